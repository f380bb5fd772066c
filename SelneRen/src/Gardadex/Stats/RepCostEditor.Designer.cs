using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelneRen.Gardadex.Stats
{
	/// <summary>
	/// Summary description for RepCostEditor.
	/// </summary>
	public partial class RepCostEditor : System.Windows.Forms.Form
	{
        private FlexCell.Grid dataGrid1;
        private ArrayList RepCosts;
        private ArrayList UsedDates;

        private ArrayList IgnoreDates;
        private bool StopSort;
        private bool StopClose;
        private bool MakeFit;
        private bool CellChangeProcessing;
        private Point baseScreenPoint;
        private Color MissingColor;

        private System.ComponentModel.Container components;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RepCostEditor));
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
            this.dataGrid1.Size = new System.Drawing.Size(160, 224);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("dataGrid1.UncheckedImage")));
            this.dataGrid1.CellChange += new FlexCell.Grid.CellChangeEventHandler(dataGrid1_CellChange);
            this.dataGrid1.Load += new System.EventHandler(this.dataGrid1_Load);
            // 
            // RepCostEditor
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(240)), ((System.Byte)(240)), ((System.Byte)(240)));
            this.ClientSize = new System.Drawing.Size(160, 224);
            this.Controls.Add(this.dataGrid1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RepCostEditor";
            this.ShowInTaskbar = false;
            this.Text = "RepCostEditor";
            this.Load += new System.EventHandler(this.RepCostEditor_Load);
            this.Closed += new System.EventHandler(this.RepCostEditor_Closed);
            this.Deactivate += new System.EventHandler(this.RepCostEditor_Deactivate);
            this.ResumeLayout(false);

        }
        #endregion

        #region Windows Events
        private void RepCostEditor_Load(object sender, System.EventArgs e)
		{
		}

		//creates scroll bar if the box is too big
	   private void RepCostEditorShrinkForOverflow()
		{
			if(baseScreenPoint.Y + this.Height > Screen.PrimaryScreen.Bounds.Height)
			{
				this.Height = Screen.PrimaryScreen.WorkingArea.Height - this.baseScreenPoint.Y;
				if(dataGrid1.Row(0).Height *2 > this.Height)
					this.Height = dataGrid1.Row(0).Height *2;
				this.dataGrid1.ScrollBars = FlexCell.Grid.ScrollBarsEnum.Both;
				this.MakeFit = false;
			}

			if(this.MakeFit)
			{
				this.dataGrid1.Cell(1,1).SetFocus();
				this.dataGrid1.Cell(dataGrid1.Rows-1,2).SetFocus();
			}
			this.MakeFit = true;
		}

		
		private void RepCostEditor_Deactivate(object sender, System.EventArgs e)
		{
			if(!StopClose && this.isDataValid())
			{
				this.dataGrid1.Column(1).Sort();
				this.Close();
			}
			
		}

        private void RepCostEditor_Closed(object sender, EventArgs e)
        {
            RepCosts.Clear();
            for (int i = 1; i < dataGrid1.Rows; i++)
            {
                if (dataGrid1.Cell(i, 1).Text != "")
                {
                    RepCost item = new RepCost();
                    item.RepCostId = dataGrid1.Cell(i, 0).Text;
                    item.StartDate = dataGrid1.Cell(i, 1).Text;
                    item.Cost = dataGrid1.Cell(i, 2).Text;
                    RepCosts.Add(item);
                }
            }
        }

		private void dataGrid1_Load(object sender, System.EventArgs e)
		{
			//markers so we can inset new rows
			//in the data base
			dataGrid1.Cell(0, 0).Text = "rep_cost_id"; 
			dataGrid1.DisplayFocusRect = false;
			dataGrid1.ExtendLastCol = true;
			dataGrid1.BorderStyle = FlexCell.Grid.BorderStyleEnum.FixedSingle;
			dataGrid1.AllowUserSort = false;

			dataGrid1.Cell(0, 1).Text = "Date";
			dataGrid1.Column(1).Width = 80;
			dataGrid1.Column(2).Width = 1;
			dataGrid1.Column(1).Alignment = FlexCell.Grid.AlignmentEnum.Center;
			dataGrid1.Column(2).Alignment = FlexCell.Grid.AlignmentEnum.Center;
			dataGrid1.Cell(0, 2).Text = "Cost";
			dataGrid1.DateFormat = FlexCell.Grid.DateFormatEnum.MonthDayYear4digitYear;
			dataGrid1.Column(1).CellType = FlexCell.Grid.CellTypeEnum.DropDown;
			if(dataGrid1.Rows < 2)
				dataGrid1.Rows = 2;
			this.Height = dataGrid1.Row(0).Height * (dataGrid1.Rows );
			dataGrid1.Column(0).Visible = false;
			dataGrid1.Column(1).Sort();
            
			RepCostEditorShrinkForOverflow();
				
		}

		#endregion

		#region Class Methods


        private bool isDataValid()
		{
			for(int j =1; j < dataGrid1.Rows; j++)
			{
				//make sure no duplicate dates
				for(int i = 1; i < dataGrid1.Rows; i++)
				{
					if(dataGrid1.Cell(i, 1).Text != "" 
						&& dataGrid1.Cell(i, 1).Text == dataGrid1.Cell(j, 1).Text
						&& i != j)
					{
						StopClose = true;
						MessageBox.Show("You have duplicate start dates (" + dataGrid1.Cell(i, 1).Text+")");
                        StopClose = false;
                        dataGrid1.Cell(i, 1).SetFocus();
						return false;
					}
					//check dollar amount
					if (dataGrid1.Cell(i, 2).Text != "")
					{
						//verify that the value they entered is a dollar amount
						if(ShellLib.Globals.StripNonNumeric(dataGrid1.Cell(i, 2).Text, false, false) == ""
							|| dataGrid1.Cell(i, 2).Text != Convert.ToDecimal(ShellLib.Globals.StripNonNumeric(dataGrid1.Cell(i, 2).Text, true, false)).ToString("0.00")
							&& dataGrid1.Cell(i, 2).Text != ShellLib.Globals.StripNonNumeric(dataGrid1.Cell(i, 2).Text, false, false))
						{
							StopClose = true;
							MessageBox.Show("Invalid Doller value  (" + dataGrid1.Cell(i, 2).Text+")");
                            StopClose = false;
                            dataGrid1.Cell(i, 2).SetFocus();
							return false;
						}
					
					}
					
				}
			}
			return true;
		}
		#endregion



		#region Grid Methods

		//check to see if any values are missing
        private void dataGrid1_CellChange(Object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            if (!this.CellChangeProcessing)
            {//avoid event cascading
                this.CellChangeProcessing = true;
                bool CheckForBlank = true;
                int i;
                //search to make sure all available rows are filled out
                for (i = 1; i < dataGrid1.Rows; i++)
                {
                    if (dataGrid1.Cell(i, 1).Text != "" && dataGrid1.Cell(i, 2).Text == "")
                    {
                        dataGrid1.Cell(i, 2).BackColor = this.MissingColor;
                        dataGrid1.Cell(i, 1).SetFocus();
                        CheckForBlank = false; //a cost is missing so no row is added
                        MakeFit = false;
                        StopSort = true;
                    }
                    else
                    {
                        //error management
                        if (dataGrid1.Cell(i, 2).BackColor == this.MissingColor)
                        {
                            dataGrid1.Cell(i, 2).BackColor = dataGrid1.Cell(i, 1).BackColor;
                        }
                        else if (dataGrid1.Cell(i, 1).Text == "" || dataGrid1.Cell(i, 2).Text == "")
                        {
                            CheckForBlank = false; //a blank row already exists
                        }
                    }
                }
                UsedDates.Clear();
                if (!StopSort)
                {
                    dataGrid1.Column(1).Sort(); //sort the dates
                }
                StopSort = false;
                if (CheckForBlank)
                {
                    this.Height = dataGrid1.Row(0).Height * (dataGrid1.Rows + 1);
                    dataGrid1.Rows++; //add blank row
                }
                RepCostEditorShrinkForOverflow();
                this.CellChangeProcessing = false;
            }
        }
		#endregion
	}
}
