/*
 * Shows commission periods in a grid, loads them from the server when the form opens and saves
 * them back when it closes. Each row holds an id, a start date, a frequency, a unit, a tier string
 * and a button that opens a TierEditor. The editor's result is written back to the row whose id
 * matches. The grid keeps a blank row at the end, which setRows adds once every row has a date,
 * frequency and unit. Closing runs checkForm and then SaveToServer, and cancels the close if
 * either fails, unless the load failed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using System.Collections.Specialized;
using ShellLib;
using System.Xml;

namespace SelneRen.Gardadex.Stats.CommissionViewer
{
	public class CommissionPeriods : System.Windows.Forms.Form
	{
		private FlexCell.Grid dataGrid1;
		/// <summary>
		/// Counter for temporary ids ("t1", "t2", …) given to rows created on the client; it is
		/// incremented after each use so ids stay distinct.
		/// </summary>
		private int tempId = 1;
		/// <summary>
		/// Set when the server returns an error during load, so Closing skips validation and saving
		/// and the form can close.
		/// </summary>
		private bool loadFailed = false;
		/// <summary>
		/// The four accepted units; they fill the unit combo box and are checked again for the last
		/// row in checkForm.
		/// </summary>
		private ArrayList unitTypes = new ArrayList();
		
		private System.ComponentModel.Container components = null;
		public CommissionPeriods()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CommissionPeriods));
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
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.ExtendLastCol = true;
			this.dataGrid1.LastErrorMessage = null;
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.MultiSelect = false;
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Rows = 2;
			this.dataGrid1.Size = new System.Drawing.Size(172, 534);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("dataGrid1.UncheckedImage")));
			this.dataGrid1.CellChange += new FlexCell.Grid.CellChangeEventHandler(this.dataGrid1_CellChange);
			this.dataGrid1.ButtonClick += new FlexCell.Grid.ButtonClickEventHandler(this.dataGrid1_ButtonClick);
			this.dataGrid1.Load += new System.EventHandler(this.dataGrid1_Load);
			// 
			// CommissionPeriods
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(172, 534);
			this.Controls.Add(this.dataGrid1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.MaximumSize = new System.Drawing.Size(180, 9999);
			this.MinimumSize = new System.Drawing.Size(180, 0);
			this.Name = "CommissionPeriods";
			this.Text = "CommissionPeriods";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.CommissionPeriods_Closing);
			this.Load += new System.EventHandler(this.CommissionPeriods_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets up headers, column types and alignment, then gives each existing data row a
		/// temporary id, frequency "1" and unit "MONTH". Columns 0, 2, 3 and 4 are then hidden, but
		/// checkForm and SaveToServer still read their values.
		/// </summary>
		private void dataGrid1_Load(object sender, System.EventArgs e)
		{
			unitTypes.Add("DAY");
			unitTypes.Add("WEEK");
			unitTypes.Add("MONTH");
			unitTypes.Add("YEAR");

			dataGrid1.DisplayFocusRect = false;
			dataGrid1.ExtendLastCol = true;
			dataGrid1.BorderStyle = Grid.BorderStyleEnum.None;

			dataGrid1.Cell(0,0).Text = "tier_id";
			dataGrid1.Cell(0,1).Text = "Start Date";
			dataGrid1.Cell(0,2).Text = "Frequency";
			dataGrid1.Cell(0,3).Text = "Unit";
			dataGrid1.Cell(0,4).Text = "tier_string";
			dataGrid1.Cell(0,5).Text = "Tiers";

			dataGrid1.Column(1).Alignment = Grid.AlignmentEnum.CenterCenter;
			dataGrid1.Column(2).Alignment = Grid.AlignmentEnum.CenterCenter;
			dataGrid1.Column(3).Alignment = Grid.AlignmentEnum.CenterCenter;
			dataGrid1.Column(4).Alignment = Grid.AlignmentEnum.CenterCenter;
			dataGrid1.Column(5).Alignment = Grid.AlignmentEnum.CenterCenter;

			dataGrid1.Column(1).CellType = Grid.CellTypeEnum.Calendar;
			dataGrid1.Column(2).CellType = Grid.CellTypeEnum.TextBox;
			dataGrid1.Column(3).CellType = Grid.CellTypeEnum.ComboBox;
			dataGrid1.Column(1).CellType = Grid.CellTypeEnum.Calendar;
			dataGrid1.Column(4).CellType = Grid.CellTypeEnum.TextBox;
			dataGrid1.Column(5).CellType = Grid.CellTypeEnum.Button;

			dataGrid1.DateFormat = Grid.DateFormatEnum.MDY;

			System.Windows.Forms.ListBox.ObjectCollection col = dataGrid1.ComboBox(3).Items;
			// Starts at 1 because row 0 is the header row.
			for(int i = 1; i < dataGrid1.Rows; i++){
				dataGrid1.Cell(i,0).Text = "t" + tempId.ToString();
				dataGrid1.Cell(i,2).Text = "1";
				dataGrid1.Cell(i,3).Text = "MONTH";
				tempId++;
			}
			for (int i = 0; i < unitTypes.Count; i++){
				col.Add(unitTypes[i]);
			}

			dataGrid1.Column(0).Visible = false;
			dataGrid1.Column(2).Visible = false;
			dataGrid1.Column(3).Visible = false;
			dataGrid1.Column(4).Visible = false;

			dataGrid1.Column(1).Width = 80;
			dataGrid1.Column(4).Width = 1;
		}

		/// <summary>
		/// Passes the row's id and tier string to the editor; the result comes back through
		/// TierEditor_Closed, which finds the row by id rather than by index.
		/// </summary>
		private void dataGrid1_ButtonClick(object Sender, FlexCell.Grid.ButtonClickEventArgs e){
			string rowId = dataGrid1.Cell(e.Row,0).Text;
			string tiers = dataGrid1.Cell(e.Row,4).Text;

			TierEditor tierEditor = new TierEditor(rowId, tiers);
			tierEditor.Closed += new System.EventHandler(this.TierEditor_Closed);
			Globals.MainWindow.AddSubWindow(tierEditor,this);
		}

		/// <summary>
		/// Returns early if any data row lacks a date, frequency or unit; otherwise it appends one
		/// blank row. Example: rows 1 and 2 are filled, so row 3 is added; row 3 is empty, so the
		/// next call adds nothing.
		/// </summary>
		private void setRows(){

			for(int i = 1; i < dataGrid1.Rows; i++){
				if(dataGrid1.Cell(i,1).Text == "" ||
					dataGrid1.Cell(i,2).Text == "" ||
					dataGrid1.Cell(i,3).Text == ""){

					return;
				}
			}

			addRow();
		}

		/// <summary>
		/// Appends a row with the next temporary id and the same defaults that dataGrid1_Load
		/// gives: frequency "1", unit "MONTH".
		/// </summary>
		private void addRow(){

			dataGrid1.Rows += 1;
			dataGrid1.Cell(dataGrid1.Rows - 1,0).Text = "t" + tempId;
			dataGrid1.Cell(dataGrid1.Rows - 1,2).Text = "1";
			dataGrid1.Cell(dataGrid1.Rows - 1,3).Text = "MONTH";
			tempId++;

		}

		/// <summary>
		/// Sorts by start date, deletes rows with no date, restores the trailing blank row, then
		/// checks each pair of neighbouring periods against the earlier row's unit and frequency.
		/// It returns false after showing a message and focusing a cell.
		/// </summary>
		private bool checkForm(){

			dataGrid1.Column(1).Sort(Grid.SortEnum.Ascending);
			setRows();

			for(int j = 1; j < dataGrid1.Rows; j++){
				if(dataGrid1.Cell(j,1).Text == ""){
					dataGrid1.Range(j,0,j,5).DeleteByRow();
					// Steps back so the row that shifted up into position j is checked too.
					j--;
				}
			}

			setRows();

			int i = 1;
			// Row Rows-1 is the trailing blank row, so the last pair compared is Rows-3 and
			// Rows-2. Example: with Rows = 4 (header, two periods, blank), only rows 1 and 2 are
			// compared.
			for(; i < dataGrid1.Rows - 2; i++){

				if(dataGrid1.Cell(i,1).Text == dataGrid1.Cell(i + 1,1).Text){
					MessageBox.Show("You can not have two of the same start date");
					dataGrid1.Cell(i + 1,1).SetFocus();
					return false;
				}

				// Dates are read as month-day-year split on '-': "3-15-2020" gives month 3, day
				// 15, year 2020.
				String[] startParts = dataGrid1.Cell(i,1).Text.Split('-');
				DateTime start = new DateTime(Convert.ToInt16(startParts[2]),Convert.ToInt16(startParts[0]),Convert.ToInt16(startParts[1]));
				String[] nextStartParts = dataGrid1.Cell(i+1,1).Text.Split('-');
				DateTime nextStart = new DateTime(Convert.ToInt16(nextStartParts[2]),Convert.ToInt16(nextStartParts[0]),Convert.ToInt16(nextStartParts[1]));
				TimeSpan difference = nextStart - start;

				String unit = dataGrid1.Cell(i,3).Text;
				
				if(unit == "DAY"){
					// The gap in days must be a multiple of the frequency. Example: frequency 7,
					// gap 14, and 14 % 7 = 0, so the pair passes.
					if(difference.Days % Convert.ToInt32(dataGrid1.Cell(i,2).Text) != 0){
						MessageBox.Show("Entered Date Does not fall on the end of a commission period");
						dataGrid1.Cell(i + 1,1).SetFocus();
						return false;
					}
				}else if(unit == "WEEK"){
					// The gap in days must be a multiple of frequency × 7.
					if(difference.Days % (Convert.ToInt32(dataGrid1.Cell(i,2).Text) * 7) != 0){
						MessageBox.Show("Entered Date Does not fall on the end of a commission period");
						dataGrid1.Cell(i + 1,1).SetFocus();
						return false;
					}
				}else if(unit == "MONTH"){
					if(Convert.ToInt16(startParts[1]) > 28){
						MessageBox.Show("A Monthly Frequency can not start on a day of the month after the 28th");
						dataGrid1.Cell(i + 1,1).SetFocus();
						return false;
					}
					// The month gap counts 12 months per year. Example: from 11-10-2020 to
					// 2-10-2021 with frequency 3, (2 + 12) − 11 = 3 and 3 % 3 = 0, and the day
					// matches, so the pair passes.
					int yearsAsMonths = (Convert.ToInt16(nextStartParts[2]) - Convert.ToInt16(startParts[2])) * 12;
					if((((Convert.ToInt16(nextStartParts[0]) + yearsAsMonths) - Convert.ToInt16(startParts[0])) % Convert.ToInt32(dataGrid1.Cell(i,2).Text)) != 0 || startParts[1] != nextStartParts[1]){
						MessageBox.Show("Entered Date Does not fall on the end of a commission period");
						dataGrid1.Cell(i + 1,1).SetFocus();
						return false;
					}
				}else if(unit == "YEAR"){
					if(startParts[0] == "2" && startParts[1] == "29"){
						MessageBox.Show("Febuary 29th is not a Valid start date if Unit is set to YEAR");
						dataGrid1.Cell(i + 1,1).SetFocus();
						return false;
					}
					else if((Convert.ToInt16(nextStartParts[2]) - Convert.ToInt16(startParts[2])) % Convert.ToInt32(dataGrid1.Cell(i,2).Text) != 0 || startParts[1] != nextStartParts[1] || startParts[0] != nextStartParts[0]){
						MessageBox.Show("Entered Date Does not fall on the end of a commission period");
						dataGrid1.Cell(i + 1,1).SetFocus();
						return false;
					}
				}else{
					MessageBox.Show("You have an invalid Unit, Please Select from the box");
					dataGrid1.Cell(i,3).SetFocus();
					return false;
				}
			}
			
			// After the loop, i is the last filled row, whose unit the loop never reads; an empty
			// unit is allowed here.
			if(unitTypes.IndexOf(dataGrid1.Cell(i,3).Text) == -1 && dataGrid1.Cell(i,3).Text != ""){
				MessageBox.Show("You have an invalid Unit, Please Select from the box");
				dataGrid1.Cell(i,3).SetFocus();
				return false;
			}
			return true;
		}

		private void dataGrid1_CellChange(object Sender, FlexCell.Grid.CellChangeEventArgs e){

			setRows();
		}

		private void CommissionPeriods_Closing(object sender, System.ComponentModel.CancelEventArgs e){

			if(loadFailed)
				return;
			// The || stops at the first failure, so nothing is saved when validation fails;
			// checkForm also sorts and cleans the rows before they are sent.
			if(!checkForm() || !SaveToServer())
			e.Cancel = true;
		}
		/// <summary>
		/// Posts every row except the trailing blank one, using zero-based indexes. A row's end
		/// date is the next row's start date, and it is left out when that date is empty. Any
		/// non-empty reply is shown as an error, and the save counts as failed.
		/// </summary>
		private bool SaveToServer(){

			NameValueCollection nvcData = new NameValueCollection();
			String reply = "";

			nvcData.Add("set_periods","true");
			for(int i = 1; i < dataGrid1.Rows - 1; i++){
				nvcData.Add ( "commission_period[" + (i - 1) +  "][commission_period_id]", dataGrid1.Cell(i,0).Text  ) ;
				nvcData.Add ( "commission_period[" + (i - 1) +  "][start_date]", dataGrid1.Cell(i,1).Text  ) ;
				nvcData.Add ( "commission_period[" + (i - 1) +  "][frequency]", dataGrid1.Cell(i,2).Text  ) ;
				nvcData.Add ( "commission_period[" + (i - 1) +  "][units]", dataGrid1.Cell(i,3).Text  ) ;
				if(dataGrid1.Cell(i + 1, 1).Text != ""){
					nvcData.Add ( "commission_period[" + (i - 1) +  "][end_date]", dataGrid1.Cell(i + 1,1).Text  ) ;	
				}
				nvcData.Add ( "commission_period[" + (i - 1) +  "][tier_string]", dataGrid1.Cell(i,4).Text  ) ;

			}
			reply = Globals.uploadData(false,"stats/commission_periods.php",nvcData, this);

			if ( reply.Length > 0 ) {
				MessageBox.Show(reply);
				return false;
			}
			else {
				return true;	
			}
		}

		/// <summary>
		/// Requests "get_periods" and walks the XML. An "error" element shows its decoded text,
		/// sets loadFailed and closes the form; each "commission_period" element fills row i.
		/// </summary>
		private void CommissionPeriods_Load(object sender, System.EventArgs e)
		{
			NameValueCollection nvcData = new NameValueCollection();
			nvcData.Add("get_periods","true");
			XmlTextReader xtrResult  = Globals.uploadDataGetXml(false, false,"stats/commission_periods.php",nvcData, this);

			xtrResult.MoveToFirstAttribute();
			int i = 1;
			while ( !xtrResult.EOF ) {
				if ( xtrResult.Name == "error" && xtrResult.IsStartElement() ) {
					//display the error and get out of here
					MessageBox.Show ( Globals.FromBase64(xtrResult.ReadString()) );
					loadFailed = true;
					this.Close();
					return;
				}
				else {
					if ( xtrResult.Name == "commission_period" && xtrResult.IsStartElement() ){
						dataGrid1.Cell(i,0).Text = xtrResult.GetAttribute("commission_period_id");
						dataGrid1.Cell(i,1).Text = xtrResult.GetAttribute("start_date");
						dataGrid1.Cell(i,2).Text = xtrResult.GetAttribute("frequency");
						dataGrid1.Cell(i,3).Text = xtrResult.GetAttribute("units");
						dataGrid1.Cell(i,4).Text = xtrResult.GetAttribute("tier_string");
						dataGrid1.Cell(i,5).Text = "···";
					}
				}

				// Runs for every node read, not only period elements, so empty rows build up; the
				// checkForm call at the end deletes rows without a start date and sorts the rest.
				dataGrid1.Rows += 1;
				i++;
				xtrResult.Read();
			}

			checkForm();
		}

		/// <summary>
		/// Writes the editor's FinalTiers into the row with the matching id and marks its button
		/// "edited"; if no row has that id, it shows a message instead.
		/// </summary>
		private void TierEditor_Closed(object sender, EventArgs e){
			string id = ((TierEditor)sender).RowId;
			for(int i = 1; i < dataGrid1.Rows; i++){
				if(dataGrid1.Cell(i,0).Text == id){
					dataGrid1.Cell(i,4).Text = ((TierEditor)sender).FinalTiers;
					dataGrid1.Cell(i,5).Text = "edited";
					return;
				}
			}
			MessageBox.Show("Appropriate Row not found (" + id + ")");
		}
	}
}
