/*
 * Runs a four-page wizard dialog that gathers settings for appending columns from a second
 * worksheet onto a given first worksheet; it does not move any data itself. Page one picks the
 * second worksheet, page two pairs first-worksheet columns with second-worksheet columns and
 * chooses all-or-any matching, page three picks second-worksheet columns to copy, and the final
 * page closes with DialogResult.OK. The caller reads the public properties after the dialog
 * closes. Pages two and three are rebuilt every time they are shown, and the checkbox-to-dropdown
 * dictionary is kept in step with the page-two panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;
using System.Text.RegularExpressions;

namespace SelneRen.Gardadex.Stats.CarrierScrub
{
    public class AppendScrubData : Form
    {
        /// <summary>
        /// The worksheet that receives the appended data; the constructor sets it, and it is
        /// disabled in the page-one selector so it cannot also be chosen as the source.
        /// </summary>
        private WorkSheet selectedWorksheet;
        private List<WorkBook> WorkBooks;

        /// <summary>
        /// InitializeComponent runs after both fields are stored, although the fields are first
        /// read by the page Load and PageShown handlers.
        /// </summary>
        public AppendScrubData(WorkSheet SelectedWorksheet, List<WorkBook> WorkBooks)
        {
            this.WorkBooks = WorkBooks;
            this.selectedWorksheet = SelectedWorksheet;
            this.InitializeComponent();
        }
        private System.ComponentModel.IContainer components;
        private WizardForm AppendVisionDataWizardControl;
        WizardPageBase wizardPageBase1;
        WizardPageBase wizardPageBase2;
        Panel panel2;
        WorksheetSelector worksheet2Selector;
        Panel ContentPanel;
        WizardPageBase wizardPageBase3;
        Panel panel1;
        Panel ColumnsToAddContentPanel;
        WizardFinalPage wizardFinalPage1;
        RadioButton matchAny = new RadioButton();
        RadioButton matchAll = new RadioButton();
        /// <summary>
        /// Holds one dropdown for each currently checked page-two checkbox; a checkbox is added
        /// when checked and removed when unchecked, and the whole map is cleared whenever page two
        /// is rebuilt.
        /// </summary>
        Dictionary<CheckBox, ComboBox> ComboBoxesByCheckBox = new Dictionary<CheckBox,ComboBox>();
        /// <summary>
        /// Get the first worksheet
        /// </summary>
        public WorkSheet Worksheet1
        {
            get { return selectedWorksheet; }
        }

        /// <summary>
        /// Get the second worksheet
        /// </summary>
        public WorkSheet Worksheet2
        {
            // Stays null until a worksheet is picked on page one; that page's Next handler blocks
            // moving on while it is null.
            get { return worksheet2Selector.SelectedWorksheet; }
        }

        /// <summary>
        /// Whether all criteria must be met or just one in order for a match to occur
        /// </summary>
        public bool RequiresAllToMatch
        {
            // Both radio buttons sit in the same panel, so Windows Forms keeps exactly one
            // checked, and false here means any single criterion is enough.
            get { return this.matchAll.Checked; }
        }

        /// <summary>
        /// Get the comparison column mappings from the dialog
        /// </summary>
        public Hashtable ComparisonValues
        {
            get
            {
                // Keys are first-worksheet column names and values are the chosen second-worksheet
                // column names. Indexing by SelectedIndex depends on page two's Next check, which
                // makes every checked box have a selection.
                Hashtable result = new Hashtable();
                foreach (Control control in this.ContentPanel.Controls)
                {
                    if (control is CheckBox)
                    {
                        CheckBox cb = (CheckBox)control;
                        if (cb.Checked)
                        {
                            ComboBox comboBox = ComboBoxesByCheckBox[cb];
                            result.Add(cb.Text, comboBox.Items[comboBox.SelectedIndex]);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Get the list of columns to append or copy from the second worksheet 
        /// to the first
        /// </summary>
        public List<string> ColumnsToImportFromWorksheet2
        {
            get
            {
                List<string> result = new List<string>();
                // Only checkboxes are collected, so the header label on page three is skipped.
                foreach (Control control in this.ColumnsToAddContentPanel.Controls)
                {
                    if (control is CheckBox)
                    {
                        CheckBox cb = (CheckBox)control;
                        if (cb.Checked)
                        {
                            result.Add(cb.Text);
                        }
                    }
                }
                return result;
            }
        }

        private void wizardPageBase1_Load(object sender, EventArgs e)
        {
            // Only the first worksheet is disabled, so any other worksheet in any of the workbooks
            // can be chosen.
            worksheet2Selector.WorkBooks = this.WorkBooks;

            List<WorkSheet> DisabledWorksheets = new List<WorkSheet>();
            DisabledWorksheets.Add(this.selectedWorksheet);
            worksheet2Selector.DisabledWorksheets = DisabledWorksheets;
        }

        private void AppendVisionDataWizardControl_WizardClosed(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void AppendVisionDataWizardControl_Cancel(object sender, WizardForm.EventWizardCancelArgs e)
        {
            // Supplies the text carried by the wizard's cancel event arguments.
            e.Message = "Are you sure?";
        }
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox box = (CheckBox)sender;
                if (box.Checked)
                {
                    AddDropdownBox(box);
                }
                else
                {
                    // Removes the paired dropdown from the panel and from the map together, so a
                    // later check of the same box can add a new pair without a duplicate key.
                    ContentPanel.Controls.Remove(ComboBoxesByCheckBox[box]);
                    ComboBoxesByCheckBox.Remove(box);
                }
            }
        }

        private void AddDropdownBox(CheckBox checkBox)
        {
            ComboBox comboBox = new ComboBox();
            ComboBoxesByCheckBox.Add(checkBox, comboBox);
            // DropDownList stops free text, so SelectedIndex stays -1 until a column is picked,
            // which is the case page two's Next check looks for.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            foreach (string s in this.Worksheet2.Parent.Columns)
            {
                comboBox.Items.Add(s);
            }
            // The dropdown sits at the checkbox's right edge on the same row. Checkboxes are
            // columnWidth wide, so it lines up under the Worksheet2 heading.
            comboBox.Location = new System.Drawing.Point(checkBox.Width, checkBox.Top);
            this.ContentPanel.Controls.Add(comboBox);
        }
        private void wizardPageBase1_PageShown(object sender, EventArgs e)
        {
            // Fix the page description after the appropriate worksheet has been selected.
            wizardPageBase1.Description = wizardPageBase1.Description.Replace("WORKSHEET_NAME", this.selectedWorksheet.WorksheetName);
        }
        private void wizardPageBase1_NextClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Worksheet2 == null)
            {
                MessageBox.Show("Please choose a worksheet before continuing");
                // Eat the event
                e.Cancel = true;
            }
        }
        private void wizardPageBase2_NextClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The loop stops at the first checked box that has no selection. For example, if one
            // box is checked with no selection, the first message appears, Cancel is set, and the
            // loop exits; the !e.Cancel test below then stops a second message.
            bool hasCheckedCriteria = false;
            foreach (Control control in this.ContentPanel.Controls)
            {
                if (control is CheckBox)
                {
                    CheckBox checkBox = (CheckBox)control;
                    if (checkBox.Checked)
                    {
                        ComboBox comboBox = ComboBoxesByCheckBox[checkBox];
                        if (comboBox.SelectedIndex == -1)
                        {
                            MessageBox.Show("Please select a corresponding column to match " + checkBox.Text);
                            // Eat the event
                            e.Cancel = true;
                            break;
                        }
                        else
                        {
                            hasCheckedCriteria = true;
                        }
                    }
                }
            }
            if (!hasCheckedCriteria && !e.Cancel)
            {
                MessageBox.Show("Please select at least one column to match on");
                // Eat the event!
                e.Cancel = true;
            }
        }
        private void wizardPageBase2_PageShown(object sender, EventArgs e)
        {
            // Clearing both the panel and the map drops any earlier selections, so returning to
            // this page after changing worksheet two starts over with every box unchecked.
            this.ContentPanel.Controls.Clear();
            this.ComboBoxesByCheckBox.Clear();
            // With the designer width of 445, columnWidth is 222 and the right-hand column gets
            // the remaining 223.
            int columnWidth = ContentPanel.Width / 2;
            int currentTop = 0;
            // Create heading for comparison columns dropdown list
            var headerStyleLabel1 = new HeaderStyleLabel() { Text = "Columns to Match", Width = this.ContentPanel.Width}; 
            headerStyleLabel1.Location = new System.Drawing.Point(0, currentTop);

            currentTop += headerStyleLabel1.Height;

            // Create radio buttons for selecting whether matching needs to
            // occur with on or all of the criteria selected
            HeaderStyleLabel headerStyleLabel2 = new HeaderStyleLabel() {
                Text = "Matching Method", Location = new System.Drawing.Point(0, currentTop),
                Width = this.ContentPanel.Width, HeadingStyle = HeaderStyleLabel.HeadingStyleEnum.Subheading
            };
            this.ContentPanel.Controls.Add(headerStyleLabel2);

            currentTop += headerStyleLabel2.Height;

            matchAll.Text = "Match ALL Selected Criteria";
            matchAny.Text = "Match ANY Selected Criteria";
            matchAll.Width = columnWidth;
            matchAny.Width = this.ContentPanel.Width - columnWidth;
            matchAll.Location = new System.Drawing.Point(0, currentTop);
            matchAny.Location = new System.Drawing.Point(columnWidth, currentTop);
            // Resets to ALL every time the page is rebuilt, even if ANY was chosen before.
            matchAll.Checked = true;

            ContentPanel.Controls.Add(matchAll);
            ContentPanel.Controls.Add(matchAny);

            currentTop += matchAll.Height;

            HeaderStyleLabel headerStyleLabel3 = new HeaderStyleLabel() {
                Text = this.Worksheet1.WorksheetName + " Column", Location = new System.Drawing.Point(0, currentTop),
                Width = columnWidth, HeadingStyle = HeaderStyleLabel.HeadingStyleEnum.Subheading
            };
            this.ContentPanel.Controls.Add(headerStyleLabel3);

            HeaderStyleLabel headerStyleLabel4 = new HeaderStyleLabel() {
                 Text = this.Worksheet2.WorksheetName + " Column", Location = new System.Drawing.Point(columnWidth, currentTop),
                 Width = this.ContentPanel.Width - columnWidth, HeadingStyle = HeaderStyleLabel.HeadingStyleEnum.Subheading
            };
            this.ContentPanel.Controls.Add(headerStyleLabel4);

            currentTop += headerStyleLabel3.Height;

            // This label was positioned at the top before the others but is added to the panel
            // only now.
            ContentPanel.Controls.Add(headerStyleLabel1);

            foreach (string s in this.Worksheet1.Parent.Columns)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.Text = s;
                checkBox.Width = columnWidth;
                // Each box starts unchecked, so no dropdown exists until the user checks it.
                checkBox.CheckedChanged +=new EventHandler(checkBox_CheckedChanged);
                checkBox.Location = new System.Drawing.Point(0, currentTop);
                checkBox.Top = currentTop;
                ContentPanel.Controls.Add(checkBox);
                currentTop += checkBox.Height;
            }
            // Growing the top-docked panel to fit all rows lets the AutoScroll parent panel2 show
            // a scrollbar when the columns do not fit.
            this.ContentPanel.Height = currentTop;
        }

        private void wizardPageBase3_PageShown(object sender, EventArgs e)
        {
            this.ColumnsToAddContentPanel.Controls.Clear();
            int currentTop = 0;

            // The label is docked to the top, so the checkboxes are placed starting just below its
            // height.
            HeaderStyleLabel headerStyleLabel2 = new HeaderStyleLabel() {
                Text = "Columns to Append", Dock = DockStyle.Top }; 
            currentTop += headerStyleLabel2.Height;
            this.ColumnsToAddContentPanel.Controls.Add(headerStyleLabel2);

            foreach (string s in this.Worksheet2.Parent.Columns)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.Text = s;
                checkBox.Width = this.ColumnsToAddContentPanel.Width;
                checkBox.Location = new System.Drawing.Point(0, currentTop);
                currentTop += checkBox.Height;

                this.ColumnsToAddContentPanel.Controls.Add(checkBox);

            }
            // Sizing this panel to its content lets the AutoScroll parent panel1 scroll through
            // long column lists.
            this.ColumnsToAddContentPanel.Height = currentTop;
        }

        private void AppendVisionDataWizardControl_Finish(object sender, WizardForm.EventNextArgs e)
        {
            // The OK result is how the caller tells a finished wizard from one closed through
            // WizardClosed, which sets Cancel.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }




        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base Form
        /// release its own resources.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        /// <summary>
        /// Builds the wizard with pages in the order picker, match criteria, append columns,
        /// finish, and wires the Load, PageShown, NextClicked, Finish, Cancel and WizardClosed
        /// handlers that drive the steps above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppendScrubData));
            this.AppendVisionDataWizardControl = new WizardForm();
            this.wizardPageBase1 = new WizardPageBase();
            this.worksheet2Selector = new WorksheetSelector();
            this.wizardPageBase2 = new WizardPageBase();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.wizardPageBase3 = new WizardPageBase();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ColumnsToAddContentPanel = new System.Windows.Forms.Panel();
            this.wizardFinalPage1 = new WizardFinalPage();
            this.wizardPageBase1.SuspendLayout();
            this.wizardPageBase2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.wizardPageBase3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // AppendVisionDataWizardControl
            // 
            this.AppendVisionDataWizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AppendVisionDataWizardControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.AppendVisionDataWizardControl.Location = new System.Drawing.Point(0, 0);
            this.AppendVisionDataWizardControl.Name = "AppendVisionDataWizardControl";
            this.AppendVisionDataWizardControl.PageIndex = 0;
            this.AppendVisionDataWizardControl.Pages.AddRange(new WizardPageBase[] {
            this.wizardPageBase1,
            this.wizardPageBase2,
            this.wizardPageBase3,
            this.wizardFinalPage1});
            this.AppendVisionDataWizardControl.Size = new System.Drawing.Size(577, 444);
            this.AppendVisionDataWizardControl.TabIndex = 1;
            this.AppendVisionDataWizardControl.WizardClosed += new System.EventHandler(this.AppendVisionDataWizardControl_WizardClosed);
            this.AppendVisionDataWizardControl.Finish += new WizardForm.WizardNextEventHandler(this.AppendVisionDataWizardControl_Finish);
            this.AppendVisionDataWizardControl.Cancel += new WizardForm.WizardCancelEventHandler(this.AppendVisionDataWizardControl_Cancel);
            // 
            // wizardPageBase1
            // 
            this.wizardPageBase1.Controls.Add(this.worksheet2Selector);
            this.wizardPageBase1.Description = "The worksheet you choose will be used to append data to WORKSHEET_NAME";
            this.wizardPageBase1.Index = 0;
            this.wizardPageBase1.Name = "wizardPageBase1";
            this.wizardPageBase1.Size = new System.Drawing.Size(561, 333);
            this.wizardPageBase1.TabIndex = 0;
            this.wizardPageBase1.Title = "Choose a worksheeet with data you want to append";
            this.wizardPageBase1.WizardPageParent = this.AppendVisionDataWizardControl;
            this.wizardPageBase1.NextClicked += new System.ComponentModel.CancelEventHandler(this.wizardPageBase1_NextClicked);
            this.wizardPageBase1.Load += new System.EventHandler(this.wizardPageBase1_Load);
            this.wizardPageBase1.PageShown += new System.EventHandler(this.wizardPageBase1_PageShown);
            // 
            // worksheet2Selector
            // 
            this.worksheet2Selector.Location = new System.Drawing.Point(57, 17);
            this.worksheet2Selector.Name = "worksheet2Selector";
            this.worksheet2Selector.Size = new System.Drawing.Size(446, 302);
            this.worksheet2Selector.TabIndex = 0;
            // 
            // wizardPageBase2
            // 
            this.wizardPageBase2.Controls.Add(this.panel2);
            this.wizardPageBase2.Description = "Pick which columns will be used to find matching rows to append.  Matching can be" +
                " on any or all rows.";
            this.wizardPageBase2.Index = 1;
            this.wizardPageBase2.Name = "wizardPageBase2";
            this.wizardPageBase2.Size = new System.Drawing.Size(561, 333);
            this.wizardPageBase2.TabIndex = 0;
            this.wizardPageBase2.Title = "Choose the columns to match on";
            this.wizardPageBase2.WizardPageParent = this.AppendVisionDataWizardControl;
            this.wizardPageBase2.NextClicked += new System.ComponentModel.CancelEventHandler(this.wizardPageBase2_NextClicked);
            this.wizardPageBase2.PageShown += new System.EventHandler(this.wizardPageBase2_PageShown);
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.ContentPanel);
            this.panel2.Location = new System.Drawing.Point(58, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(445, 309);
            this.panel2.TabIndex = 109;
            // 
            // ContentPanel
            // 
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ContentPanel.Location = new System.Drawing.Point(0, 0);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(445, 100);
            this.ContentPanel.TabIndex = 104;
            // 
            // wizardPageBase3
            // 
            this.wizardPageBase3.Controls.Add(this.panel1);
            this.wizardPageBase3.Description = "Select the fields from the append from worksheet that you would like to append";
            this.wizardPageBase3.Index = 2;
            this.wizardPageBase3.Name = "wizardPageBase3";
            this.wizardPageBase3.Size = new System.Drawing.Size(561, 333);
            this.wizardPageBase3.TabIndex = 0;
            this.wizardPageBase3.Title = "Select the fields you would like to append";
            this.wizardPageBase3.WizardPageParent = this.AppendVisionDataWizardControl;
            this.wizardPageBase3.PageShown += new System.EventHandler(this.wizardPageBase3_PageShown);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.ColumnsToAddContentPanel);
            this.panel1.Location = new System.Drawing.Point(58, 10);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(447, 310);
            this.panel1.TabIndex = 0;
            // 
            // ColumnsToAddContentPanel
            // 
            this.ColumnsToAddContentPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ColumnsToAddContentPanel.Location = new System.Drawing.Point(0, 0);
            this.ColumnsToAddContentPanel.Name = "ColumnsToAddContentPanel";
            this.ColumnsToAddContentPanel.Size = new System.Drawing.Size(447, 79);
            this.ColumnsToAddContentPanel.TabIndex = 0;
            // 
            // wizardFinalPage1
            // 
            this.wizardFinalPage1.BackColor = System.Drawing.Color.White;
            this.wizardFinalPage1.Description = "Ready to append data";
            this.wizardFinalPage1.Description2 = "To complete the appending process click finish.\n\nDepending on how much data you" +
                " are appending this can take some time and may appear as if the scrubber is not " +
                "responding.  Please be patient.";
            this.wizardFinalPage1.FinishPage = true;
            this.wizardFinalPage1.Index = 3;
            this.wizardFinalPage1.Name = "wizardFinalPage1";
            this.wizardFinalPage1.Size = new System.Drawing.Size(577, 397);
            this.wizardFinalPage1.TabIndex = 0;
            this.wizardFinalPage1.Title = "";
            this.wizardFinalPage1.WelcomePage = true;
            this.wizardFinalPage1.WizardPageParent = this.AppendVisionDataWizardControl;
            // 
            // AppendScrubData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(577, 444);
            this.Controls.Add(this.AppendVisionDataWizardControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.Name = "AppendScrubData";
            this.Text = "AppendScrubData";
            this.wizardPageBase1.ResumeLayout(false);
            this.wizardPageBase2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.wizardPageBase3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
