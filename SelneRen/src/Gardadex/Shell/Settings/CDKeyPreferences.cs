/*
 * Lets the user list, add, rename and delete installation keys held in CDKey.CDKeys, with the
 * combo box showing the key objects themselves. Renaming is a small state machine: Edit switches
 * the combo box from a fixed list to editable text, and finishKeyRename commits the typed name and
 * switches it back. A commit can come from the Done button, from focus leaving the combo box or
 * from opening its list. EditedKeyObject holds the key being renamed between these calls. Deleting
 * the last key forces a new key to be entered, or the program closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Shell.Settings
{
    public class CDKeyPreferences : GardadexControl
	{
        private ComboBox comboBox1;

        private bool SkipTextBoxChange = false;

		#region Designer Code
		
		private SelneRen.Gardadex.UI.HeaderStyleLabel label1;
		private SelneRen.Gardadex.UI.AquaButton AddKeyButton;		
        private SelneRen.Gardadex.UI.AquaButton aquaButton2;
        private SelneRen.Gardadex.UI.AquaButton DeleteKeyButton;
        private SelneRen.Gardadex.UI.AquaButton CancelButton;
        private SelneRen.Gardadex.UI.AquaButton EditButton;
		
		/// <summary>
		/// Edit starts disabled and is enabled only by comboBox1_SelectedIndexChanged once a key is
		/// selected.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.AddKeyButton = new SelneRen.Gardadex.UI.AquaButton();
			this.DeleteKeyButton = new SelneRen.Gardadex.UI.AquaButton();
            this.aquaButton2 = new SelneRen.Gardadex.UI.AquaButton();
            this.CancelButton = new SelneRen.Gardadex.UI.AquaButton();
            this.EditButton = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(0, 26);
			this.comboBox1.MaxLength = 64;
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(416, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.Leave += new System.EventHandler(this.comboBox1_Leave);
			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            this.comboBox1.DropDown += new System.EventHandler(this.comboBox1_DropDown);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.label1.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.label1.LabelText = "Installation Keys :";
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(416, 25);
			this.label1.TabIndex = 3;
			this.label1.Text = "Installation Keys :";
			this.label1.ToolTip = null;
			// 
			// AddKeyButton
			// 
			this.AddKeyButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.AddKeyButton.Location = new System.Drawing.Point(186, 50);
			this.AddKeyButton.Name = "AddKeyButton";
			this.AddKeyButton.Size = new System.Drawing.Size(75, 30);
            this.AddKeyButton.TabIndex = 4;
			this.AddKeyButton.Text = "Add";
            this.AddKeyButton.Width = 75;
			this.AddKeyButton.Click += new System.EventHandler(this.AddKeyButton_Click);
			// 
			// DeleteKeyButton
			// 
			this.DeleteKeyButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.DeleteKeyButton.Location = new System.Drawing.Point(340, 50);
			this.DeleteKeyButton.Name = "DeleteKeyButton";
			this.DeleteKeyButton.Size = new System.Drawing.Size(75, 30);
            this.DeleteKeyButton.TabIndex = 3;
			this.DeleteKeyButton.Text = "Delete";
			this.DeleteKeyButton.Width = 75;
			this.DeleteKeyButton.Click += new System.EventHandler(this.DeleteKeyButton_Click);
			// 
			// aquaButton2
			// 
			this.aquaButton2.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.aquaButton2.Location = new System.Drawing.Point(0, 0);
			this.aquaButton2.Name = "aquaButton2";
			this.aquaButton2.Size = new System.Drawing.Size(80, 30);
			this.aquaButton2.TabIndex = 0;
            this.aquaButton2.Width = 80;
			// 
			// CancelButton
			// 
			this.CancelButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelButton.Location = new System.Drawing.Point(330, 296);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(80, 30);
			this.CancelButton.TabIndex = 1;
			this.CancelButton.Text = "Close";
            this.CancelButton.Width = 80;
			this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// EditButton
			// 
			this.EditButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.EditButton.Enabled = false;
			this.EditButton.Location = new System.Drawing.Point(263, 50);
			this.EditButton.Name = "EditButton";
			this.EditButton.Size = new System.Drawing.Size(75, 30);
            this.EditButton.TabIndex = 6;
			this.EditButton.Text = "Edit";
			this.EditButton.Width = 75;
			this.EditButton.Click += new System.EventHandler(this.EditButton_Click);
			// 
			// CDKeyPreferences
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((Int32)(((Byte)(240)))), ((Int32)(((Byte)(240)))), ((Int32)(((Byte)(240)))));
			this.Controls.Add(this.EditButton);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.DeleteKeyButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.AddKeyButton);
			this.Controls.Add(this.CancelButton);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.Name = "CDKeyPreferences";
			this.Size = new System.Drawing.Size(416, 336);
			this.Load += new System.EventHandler(this.CDKeyPreferences_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public CDKeyPreferences()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // The list is filled with no selection, so Edit stays disabled until
            // CDKeyPreferences_Load selects the first key.
            ReloadKeyNameBox();
		}

        private void ReloadKeyNameBox()
        {
            // The static flag is false only while the list is being rebuilt.
            resetBox = false;
            comboBox1.Items.Clear();
            foreach (CDKey.CDKeyObject key in CDKey.CDKeys.Keys)
            {
                comboBox1.Items.Add(key);
            }
            comboBox1.SelectedIndex = -1;
            resetBox = true;
        }

		public Settings ParentForm
		{
			// Assumes this control sits three container levels inside a Settings form; any other
			// nesting makes the cast throw.
			get { return (Settings) this.Parent.Parent.Parent; }
		}

		/// <summary>
		/// Renames a key.
		/// </summary>
		/// <param name="cdKeyObject"></param>
		/// <param name="newKeyName"></param>
		/// <returns></returns>
        private bool renameKey(CDKey.CDKeyObject cdKeyObject, string newKeyName)
        {
            return cdKeyObject.RenameKey(newKeyName);
        }

        private void AddKeyButton_Click(object sender, EventArgs e)
        {
            CDKey.CDKeyDialog cdd = new CDKey.CDKeyDialog();
            if (cdd.ShowDialog() == DialogResult.OK)
            {
                ReloadKeyNameBox();
            }
            ReloadKeyNameBox();
        }

        private void DeleteKeyButton_Click(object sender, EventArgs e)
        {
            if(comboBox1.SelectedItem is CDKey.CDKeyObject)
            {
                CDKey.CDKeyObject cdKeyObject = (CDKey.CDKeyObject)comboBox1.SelectedItem;
                CDKey.CDKeys.DeleteKey(cdKeyObject);
                // Removing the same object from the list keeps the combo box in step without a
                // full reload.
                comboBox1.Items.Remove(cdKeyObject);
            }

            // If there are no more keys, show the CDKexDialog.  If the user hits
            // cancel, force the program to close.
            if (CDKey.CDKeys.Keys.Count == 0)
            {
                // With no keys left, the user must enter one: Cancel ends the program, and OK
                // refills the list with the new key.
                CDKey.CDKeyDialog cdkeyDialog = new SelneRen.Gardadex.CDKey.CDKeyDialog();
                if (cdkeyDialog.ShowDialog() == DialogResult.Cancel)
                {
                    Application.Exit();
                    if (ShellLib.Globals.HasMainWindow)
                    {
                        // The WinForms exit alone does not stop a WPF main window, so that
                        // application is shut down as well.
                        ShutDownShell();
                    }
                    return;
                }
                else
                {
                    ReloadKeyNameBox();
                }
            }
        }

        /// <summary>
        /// Ends the WPF program that shows the shell window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShutDownShell()
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            ParentForm.Close();
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            if (comboBox1.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                if (comboBox1.SelectedIndex == -1)
                    MessageBox.Show("Please Select a key to edit");
                else
                {
                    EditedKeyObject = (CDKey.CDKeyObject)comboBox1.SelectedItem;
                    // The DropDown style makes the text editable so the user can type the new name
                    // over the selected key.
                    comboBox1.DropDownStyle = ComboBoxStyle.DropDown;
                    comboBox1.Focus();
                    comboBox1.SelectAll();
                    ((Settings)ParentForm).AcceptButton = EditButton;
                    this.AddKeyButton.Enabled = false;
                    this.DeleteKeyButton.Enabled = false;
                    EditButton.Text = "Done";
                }
            }
            else
            {
                // The text must change before finishKeyRename runs, or its Done guard would return
                // without committing.
                EditButton.Text = "Edit";
                finishKeyRename();
            }
        }

        private void comboBox1_Leave(object sender, System.EventArgs e)
        {
            // Also runs when the user clicks Done, because focus leaves the combo box before the
            // click is handled.
            finishKeyRename();
        }

        /// <summary>
        /// Set when editing starts. finishKeyRename reads it only while the style is DropDown,
        /// which is only after EditButton_Click has set it.
        /// </summary>
        private CDKey.CDKeyObject EditedKeyObject;

        private void finishKeyRename()
        {
            // Skips the Leave commit caused by clicking Done; EditButton_Click then commits after
            // resetting the text.
            if (EditButton.Focused && EditButton.Text == "Done")
                return;
            ((Settings)ParentForm).AcceptButton = null;
            this.AddKeyButton.Enabled = true;
            this.DeleteKeyButton.Enabled = true;
            EditButton.Text = "Edit";
            // No rename is attempted if no edit is in progress, the name is unchanged or the text
            // is empty; the short-circuit keeps EditedKeyObject from being read outside an edit.
            if (comboBox1.DropDownStyle == ComboBoxStyle.DropDownList
              || comboBox1.Text == EditedKeyObject.KeyName
              || comboBox1.Text.Length == 0)
            {
                comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
                return;
            }
            if (renameKey(EditedKeyObject, comboBox1.Text))
            {
                // Re-adding the object makes the list redraw it under its new name; it moves to
                // the end of the list and stays selected.
                comboBox1.Items.Remove(EditedKeyObject);
                comboBox1.Items.Add(EditedKeyObject);
                comboBox1.SelectedItem = EditedKeyObject;
            }
            else
            {
                MessageBox.Show("Unable to rename Instalation Key");
            }
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        private void comboBox1_DropDown(object sender, System.EventArgs e)
        {
            // Opening the list while editing commits the typed name first.
            if (comboBox1.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                finishKeyRename();
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboBox1.SelectedIndex == -1)
                this.EditButton.Enabled = false;
            else
                this.EditButton.Enabled = true;
        }

        private void CDKeyPreferences_Load(object sender, System.EventArgs e)
        {
            // Selecting the first key here raises SelectedIndexChanged, which enables Edit.
            if (comboBox1.Items.Count > 0)
                comboBox1.SelectedIndex = 0;
        }
        public static bool resetBox = true;

		}
}
