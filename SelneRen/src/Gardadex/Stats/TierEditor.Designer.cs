using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Summary description for TierEditor.
	/// </summary>
	public class TierEditor : Form
	{
        private FlexCell.Grid dataGrid1;
        public string RowId;
        private string TierCodes;
        private string[] tierList;
        private string[] tierFields;
        public string FinalTiers;

        private bool StopClose = false;

        private System.ComponentModel.Container components = null;

        public TierEditor(string rowId, string tierCodes)
        {
            //get the tiers from the object and add them to the data grid
            this.RowId = rowId;
            TierCodes = tierCodes;
            InitializeComponent();
            if (TierCodes != "")
            {
                tierList = TierCodes.Split(',');
                dataGrid1.Rows = tierList.Length + 2;
                for (int i = 0; i < tierList.Length; i++)
                {
                    tierFields = tierList[i].Split(';');
                    dataGrid1.Cell(i + 1, 0).Text = tierFields[0];
                    dataGrid1.Cell(i + 1, 1).Text = tierFields[1];
                    dataGrid1.Cell(i + 1, 2).Text = tierFields[2];
                }
            }

        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TierEditor));
            this.dataGrid1 = new FlexCell.Grid();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AccessibleName = "Rep Cost";
            this.dataGrid1.AllowUserResizing = false;
            this.dataGrid1.AllowUserSort = true;
            this.dataGrid1.AutoScroll = true;
            this.dataGrid1.BackColor2 = System.Drawing.Color.WhiteSmoke;
            this.dataGrid1.BackColorActiveCellSel = System.Drawing.Color.Snow;
            this.dataGrid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("dataGrid1.CheckedImage")));
            this.dataGrid1.Cols = 3;
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.ExtendLastCol = true;
            this.dataGrid1.LastErrorMessage = null;
            this.dataGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataGrid1.MultiSelect = false;
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Rows = 2;
            this.dataGrid1.Size = new System.Drawing.Size(168, 334);
            this.dataGrid1.TabIndex = 2;
            this.dataGrid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("dataGrid1.UncheckedImage")));
            this.dataGrid1.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.dataGrid1_CellChange);
            this.dataGrid1.Load += new System.EventHandler(this.dataGrid1_Load);
            // 
            // TierEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(168, 334);
            this.Controls.Add(this.dataGrid1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.Name = "TierEditor";
            this.Text = "TierEditor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.TierEditor_Closing);
            this.Load += new System.EventHandler(this.TierEditor_Load);
            this.Deactivate += new System.EventHandler(this.TierEditor_Deactivate);
            this.ResumeLayout(false);

        }
        #endregion

        #region Windows Form Events
        private void TierEditor_Deactivate(object sender, System.EventArgs e)
		{
			if(!StopClose && this.checkForm())
			{
				this.dataGrid1.Column(1).Sort();
				this.Close();
			}
			
		}

		//ensures that all rows are filled
		private bool checkForm()
		{
			//top loose rows first
			for(int i = 1; i < dataGrid1.Rows; i++)
			{
				if(dataGrid1.Cell(i, 1).Text == "")
				{
					dataGrid1.Range(i, 0, i, 2).DeleteByRow();
					i--;
				}
			}
			//ensure that more are blank
			setRows();
			return true;
		}

		private void setRows()
		{
			for(int i = 1; i < dataGrid1.Rows; i++)
			{
				if(dataGrid1.Cell(i, 1).Text == "" || dataGrid1.Cell(i, 2).Text == "")
				{
					return;
				}
			}
			//we havnt returned yet so there are no blank rows, we need to add one
			addRow();
		}

		private void addRow()
		{
			this.dataGrid1.Rows++;
		}

		private void TierEditor_Load(object sender, System.EventArgs e)
		{
			this.Text = RowId;
		}

		private void dataGrid1_Load(object sender, System.EventArgs e)
		{
			dataGrid1.DisplayFocusRect = false;
			dataGrid1.ExtendLastCol = true;
			dataGrid1.BorderStyle = FlexCell.Grid.BorderStyleEnum.FixedSingle;
			dataGrid1.Cell(0, 0).Text = "commission_period_tier_id"; 
			dataGrid1.Cell(0, 1).Text = "Minimum";
			dataGrid1.Cell(0, 2).Text = "% Share";
			dataGrid1.Column(1).Alignment = FlexCell.Grid.AlignmentEnum.Center;
			dataGrid1.Column(2).Alignment = FlexCell.Grid.AlignmentEnum.Center;
			dataGrid1.Column(1).CellType = FlexCell.Grid.CellTypeEnum.String;
			dataGrid1.Column(2).CellType = FlexCell.Grid.CellTypeEnum.String;
            dataGrid1.DateFormat = FlexCell.Grid.DateFormatEnum.MonthDayYear4digitYear;
			dataGrid1.Column(0).Visible = false;
		}

		private void dataGrid1_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e)
		{
			//set Rows
			this.setRows();			
		}

		private void TierEditor_Closing(object sender, CancelEventArgs e)
		{
			if(this.checkForm())
			{
				string deliminator = "";

				int j = 1;
				for(int i = 1; i < dataGrid1.Rows; i++)
				{
					string id = dataGrid1.Cell(i, 0).Text;
					int n;
					if(id.StartsWith("t") && int.TryParse(id.Substring(1), out n) && n >= j)
					{
						j = n + 1;
					}
				}
				for(int i = 1; i < dataGrid1.Rows; i++)
				{
					if(dataGrid1.Cell(i, 1).Text != "")
					{
						if(dataGrid1.Cell(i, 0).Text == "")
						{
							dataGrid1.Cell(i, 0).Text = "t"+j;
							j++;							
						}
						this.FinalTiers = 
							this.FinalTiers
							+deliminator
							+dataGrid1.Cell(i, 0).Text+";"
							+dataGrid1.Cell(i, 1).Text+";"
							+dataGrid1.Cell(i, 2).Text;
						try
						{
							this.FinalTiers = this.FinalTiers + ";" + dataGrid1.Cell(i+1, 1).Text;
						}
						catch(Exception except) 
						{
							ShellLib.Globals.HandleUnexpectedError (except);

							MessageBox.Show("there was no cell found for next\n"+except.Message);
						}

						deliminator = ",";
					}
				}
			}
		}
		#endregion

	}
}
