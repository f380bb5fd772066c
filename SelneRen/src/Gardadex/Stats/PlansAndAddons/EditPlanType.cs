/*
 * A dialog that collects a folder name and a ticks value for a plan type, either blank for a new
 * one or filled in from an existing PlanTypeInfo. The constructor copies the given object's name
 * and ticks into the two text boxes and remembers the starting name. After the dialog closes, the
 * caller reads PlanTypeInfo, which writes the current text back into that same object, or builds a
 * new one when none was given. Save refuses an empty folder name.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using SelneRen.Gardadex.UI;

#endregion

namespace SelneRen.Gardadex.Stats.PlansAndAddons {
    /// <summary>
    /// Dialog for adding or editing a plan type folder.
    /// </summary>
    public class EditPlanType : FadeInForm {
        private HeaderStyleLabel headerStyleLabel1;
        private HeaderStyleLabel headerStyleLabel2;
        private AquaButton CancelingButton;
        private AquaButton AddButton;
        private TextBoxChain FolderNameTextbox;
        private TextBoxChain TickTextbox;
        /// <summary>
        /// Name as it was when the dialog opened, because the PlanTypeInfo getter later overwrites
        /// the object's Name; stays null when adding.
        /// </summary>
        private string originalPlanTypeName;

        public string OriginalPlanTypeName { get { return originalPlanTypeName; } }
        public bool Editing = false;
        private PlanTypeInfo planTypeInfo = null;
        private System.ComponentModel.Container components = null;
       #region Accessors
        public PlanTypeInfo PlanTypeInfo {
            get {
                if (planTypeInfo == null) {
                    // When adding, each read builds a fresh object, so two reads give two separate
                    // instances.
                    return new PlanTypeInfo(null,null,null,FolderNameTextbox.Text,TickTextbox.Text);
                }
                // Changes the passed object in place, so reading this property updates the
                // caller's object whatever button closed the dialog.
                planTypeInfo.Name=FolderNameTextbox.Text;
                planTypeInfo.Ticks=TickTextbox.Text;
                return planTypeInfo;
            }
        }
        #endregion
    public EditPlanType() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


		public EditPlanType(PlanTypeInfo planTypeInfo) :this() {
            if (planTypeInfo != null) {
                this.FolderNameTextbox.Text=planTypeInfo.Name;
                this.TickTextbox.Text = planTypeInfo.Ticks;
            }
            // Stored even when null; null makes the getter take the new-object branch.
            this.planTypeInfo = planTypeInfo;
            if (planTypeInfo != null) { originalPlanTypeName = planTypeInfo.Name; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.FolderNameTextbox=new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel1=new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.TickTextbox=new SelneRen.Gardadex.UI.TextBoxChain();
            this.headerStyleLabel2=new SelneRen.Gardadex.UI.HeaderStyleLabel();
            this.CancelingButton=new SelneRen.Gardadex.UI.AquaButton();
            this.AddButton=new SelneRen.Gardadex.UI.AquaButton();
            this.SuspendLayout();
            //
            // FolderNameTextbox
            //
            this.FolderNameTextbox.Location=new System.Drawing.Point(0,26);
            this.FolderNameTextbox.MaxLength=50;
            this.FolderNameTextbox.Name="FolderNameTextbox";
            this.FolderNameTextbox.NextTextBox=null;
            this.FolderNameTextbox.PreviousTextBox=null;
            this.FolderNameTextbox.Size=new System.Drawing.Size(205,20);
            this.FolderNameTextbox.TabIndex=106;
            this.FolderNameTextbox.Text="";
            this.FolderNameTextbox.TextBoxStyle=SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            //
            // headerStyleLabel1
            //
            this.headerStyleLabel1.Font=new System.Drawing.Font("Times New Roman",12F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((System.Byte)(0)));
            this.headerStyleLabel1.HeadingStyle=SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel1.LabelText="Folder Name:";
            this.headerStyleLabel1.Location=new System.Drawing.Point(0,2);
            this.headerStyleLabel1.Name="headerStyleLabel1";
            this.headerStyleLabel1.Size=new System.Drawing.Size(206,22);
            this.headerStyleLabel1.TabIndex=107;
            this.headerStyleLabel1.Text="Folder Name:";
            this.headerStyleLabel1.ToolTip=null;
            //
            // TickTextbox
            //
            this.TickTextbox.Location=new System.Drawing.Point(206,26);
            this.TickTextbox.MaxLength=50;
            this.TickTextbox.Name="TickTextbox";
            this.TickTextbox.NextTextBox=null;
            this.TickTextbox.PreviousTextBox=null;
            this.TickTextbox.Size=new System.Drawing.Size(79,20);
            this.TickTextbox.TabIndex=108;
            this.TickTextbox.Text="";
            this.TickTextbox.TextBoxStyle=SelneRen.Gardadex.UI.TextBoxChain.TextBoxStyles.Normal;
            //
            // headerStyleLabel2
            //
            this.headerStyleLabel2.Font=new System.Drawing.Font("Times New Roman",12F,System.Drawing.FontStyle.Bold,System.Drawing.GraphicsUnit.Point,((System.Byte)(0)));
            this.headerStyleLabel2.HeadingStyle=SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
            this.headerStyleLabel2.LabelText="Ticks:";
            this.headerStyleLabel2.Location=new System.Drawing.Point(208,2);
            this.headerStyleLabel2.Name="headerStyleLabel2";
            this.headerStyleLabel2.Size=new System.Drawing.Size(79,22);
            this.headerStyleLabel2.TabIndex=109;
            this.headerStyleLabel2.Text="Ticks:";
            this.headerStyleLabel2.ToolTip="A multiplier used on employees tab.  Only uses the root folders value, subfolder " +
                "tick values are currently ignored.";
            //
            // CancelingButton
            //
            this.CancelingButton.Arrow=SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.CancelingButton.BackColor=System.Drawing.SystemColors.Window;
            this.CancelingButton.Cursor=System.Windows.Forms.Cursors.Hand;
            this.CancelingButton.DialogResult=System.Windows.Forms.DialogResult.Cancel;
            this.CancelingButton.Location=new System.Drawing.Point(192,82);
            this.CancelingButton.Name="CancelingButton";
            this.CancelingButton.Size=new System.Drawing.Size(96,30);
            this.CancelingButton.TabIndex=117;
            this.CancelingButton.Text="Cancel";
            this.CancelingButton.Click+=new System.EventHandler(this.CancelingButton_Click);
            //
            // AddButton
            //
            this.AddButton.Arrow=SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
            this.AddButton.Location=new System.Drawing.Point(192,50);
            this.AddButton.Name="AddButton";
            this.AddButton.Size=new System.Drawing.Size(96,30);
            this.AddButton.TabIndex=116;
            this.AddButton.Text="Save";
            this.AddButton.Click+=new System.EventHandler(this.AddButton_Click);
            //
            // EditPlanType
            //
            this.AcceptButton=this.AddButton;
            this.AutoScaleBaseSize=new System.Drawing.Size(5,13);
            this.BackColor=System.Drawing.Color.FromArgb(((System.Byte)(240)),((System.Byte)(240)),((System.Byte)(240)));
            this.CancelButton=this.CancelingButton;
            this.ClientSize=new System.Drawing.Size(288,114);
            this.Controls.Add(this.CancelingButton);
            this.Controls.Add(this.AddButton);
            this.Controls.Add(this.TickTextbox);
            this.Controls.Add(this.FolderNameTextbox);
            this.Controls.Add(this.headerStyleLabel2);
            this.Controls.Add(this.headerStyleLabel1);
            this.Name="EditPlanType";
            this.Opacity=1;
            this.Text="Add/Edit Folder";
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code



        /// <summary>
        /// Handles click event of AddButton.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddButton_Click(object sender,EventArgs e) {
            // Only an empty string is rejected: a name of spaces passes, and the ticks text is
            // never checked.
            if (FolderNameTextbox.Text.Length==0) {
                MessageBox.Show("Folder Name is a required field");
                FolderNameTextbox.Focus();
                return;
            }
            this.DialogResult=DialogResult.OK;
            Close();
        }
        
        /// <summary>
        /// Handles button click event of clicking Cancel button
        /// </summary>
        /// <param name="sender">AquaButton representing the CancelButton</param>
        /// <param name="e">EventArgs</param>
        /// <seealso cref="CancelButton"/>
        private void CancelingButton_Click(object sender, System.EventArgs e) {
            // The designer already gives this button DialogResult.Cancel, so Escape and a click
            // end the same way.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
