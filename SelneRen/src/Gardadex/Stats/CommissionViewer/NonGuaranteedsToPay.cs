/*
 * A dialog for choosing which non-guaranteed commissions to pay. It receives a string-keyed
 * Hashtable of NonGuaranteedCommission objects. On load it lists one row per entry, with a Pay
 * checkbox and locked date, amount and name cells. OK writes each checkbox back into Pay on those
 * same objects, so the caller sees the choices through its own hashtable. Cancel leaves every Pay
 * value as it was.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Stats.CommissionViewer {
  public class NonGuaranteedsToPay : System.Windows.Forms.Form
  {
    private Label label1;
    private FlexCell.Grid dataGrid;
    private Panel panel1;
    private AquaButton CancelButton;
    private AquaButton OKButton;
    /// <summary>
    /// Keys must be strings and values NonGuaranteedCommission objects, because both the load and
    /// OK handlers cast them that way.
    /// </summary>
    private Hashtable nonGuaranteedCommission; //This is the hahstable of nonguaranteeds we are going to determine what to pay on

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Only the reference is stored here. The grid is filled in the Load handler, so the table must
    /// be filled before the form is shown.
    /// </summary>
    public NonGuaranteedsToPay(Hashtable nonGuaranteedCommission)
    {
      this.nonGuaranteedCommission = nonGuaranteedCommission;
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
          components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( NonGuaranteedsToPay ) );
			this.label1 = new System.Windows.Forms.Label();
			this.dataGrid = new FlexCell.Grid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.CancelButton = new SelneRen.Gardadex.UI.AquaButton();
			this.OKButton = new SelneRen.Gardadex.UI.AquaButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( System.Byte )( 0 ) ) );
			this.label1.Location = new System.Drawing.Point( 0, 0 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 600, 34 );
			this.label1.TabIndex = 0;
			this.label1.Text = "There are a few non-guaranteed commissions.  Please help us determine which ones " +
				"to pay on.";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dataGrid
			// 
			this.dataGrid.AccessibleName = "Non guaranteed grid";
			this.dataGrid.AllowUserResizing = false;
			this.dataGrid.AllowUserSort = true;
			this.dataGrid.AutoScroll = true;
			this.dataGrid.BackColor2 = System.Drawing.Color.WhiteSmoke;
			this.dataGrid.BackColorActiveCellSel = System.Drawing.Color.Snow;
			this.dataGrid.CheckedImage = ( ( System.Drawing.Bitmap )( resources.GetObject( "dataGrid.CheckedImage" ) ) );
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.ExtendLastCol = true;
			this.dataGrid.LastErrorMessage = null;
			this.dataGrid.Location = new System.Drawing.Point( 0, 34 );
			this.dataGrid.MultiSelect = false;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Rows = 2;
			this.dataGrid.Size = new System.Drawing.Size( 600, 444 );
			this.dataGrid.TabIndex = 2;
			this.dataGrid.UncheckedImage = ( ( System.Drawing.Bitmap )( resources.GetObject( "dataGrid.UncheckedImage" ) ) );
			// 
			// panel1
			// 
			this.panel1.Controls.Add( this.CancelButton );
			this.panel1.Controls.Add( this.OKButton );
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.5F );
			this.panel1.Location = new System.Drawing.Point( 0, 448 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size( 600, 30 );
			this.panel1.TabIndex = 3;
			// 
			// CancelButton
			// 
			this.CancelButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.CancelButton.BackColor = System.Drawing.SystemColors.Window;
			this.CancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.CancelButton.Location = new System.Drawing.Point( 408, 0 );
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size( 96, 30 );
			this.CancelButton.TabIndex = 6;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.Click += new System.EventHandler( this.CancelButton_Click );
			// 
			// OKButton
			// 
			this.OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			this.OKButton.BackColor = System.Drawing.SystemColors.Window;
			this.OKButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.OKButton.Location = new System.Drawing.Point( 504, 0 );
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size( 96, 30 );
			this.OKButton.TabIndex = 7;
			this.OKButton.Text = "OK";
			this.OKButton.Click += new System.EventHandler( this.OKButton_Click );
			// 
			// NonGuaranteedsToPay
			// 
			this.AcceptButton = this.OKButton;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.BackColor = System.Drawing.Color.FromArgb( ( ( System.Byte )( 240 ) ), ( ( System.Byte )( 240 ) ), ( ( System.Byte )( 240 ) ) );
			this.ClientSize = new System.Drawing.Size( 600, 478 );
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.dataGrid );
			this.Controls.Add( this.label1 );
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.5F );
			this.Name = "NonGuaranteedsToPay";
			this.Text = "Non-Guaranteed Commissions";
			this.Load += new System.EventHandler( this.NonGuaranteedsToPay_Load );
			this.panel1.ResumeLayout( false );
			this.ResumeLayout( false );

		}
    #endregion

    private void NonGuaranteedsToPay_Load(object sender, System.EventArgs e)
    {
      dataGrid.Cols = 5;
      dataGrid.Rows = 3; //Go ahead and set the number of rows
      // A width of 1 keeps the key column practically invisible while it still holds each row's
      // hashtable key for the OK handler.
      dataGrid.Column(0).Width = 1;
      dataGrid.Column(1).CellType = FlexCell.Grid.CellTypeEnum.CheckBox;
      // Locks the header row so its titles cannot be edited.
      dataGrid.Range(0, 0, 0, 4).Locked = true;

      //Put together the header
      dataGrid.Cell(0, 1).Text = "Pay";
      dataGrid.Cell(0, 2).Text = "Date Range";
      dataGrid.Cell(0, 3).Text = "Amount";
      dataGrid.Cell(0, 4).Text = "Commission Name";

      //Resize the grids at the end
      dataGrid.Rows = nonGuaranteedCommission.Values.Count + 1;

      // Data rows start at 1, under the header row.
      int currRow = 1;
      string earliestSaleDate, latestSaleDate;
      NonGuaranteedCommission nonGuaranteed;
      // Hashtable enumeration order is unspecified, so rows do not follow insertion order. Each
      // row therefore stores its key in column 0.
      foreach (string key in nonGuaranteedCommission.Keys)
      {
        nonGuaranteed = (NonGuaranteedCommission)nonGuaranteedCommission[key];
        
        //The first cell in the row should contain the name so that we can easily map back to the hashtable
        dataGrid.Cell(currRow, 0).Text = key;
        
        //Now check or uncheck this guy based on what we've already got
        if (nonGuaranteed.Pay)
          dataGrid.Cell(currRow, 1).Text = "1";

        else
          dataGrid.Cell(currRow, 1).Text = "0";

       
        //Now we need to build the strings that denote the sales ranges
        earliestSaleDate = nonGuaranteed.EarliestSaleDate.ToShortDateString();
        latestSaleDate = nonGuaranteed.LatestSaleDate.ToShortDateString();
        // Comparing the short date strings means two sales on the same day show as one date rather
        // than a range.
        if (earliestSaleDate != latestSaleDate)
          dataGrid.Cell(currRow, 2).Text = earliestSaleDate + "-" + latestSaleDate;

        else
          dataGrid.Cell(currRow, 2).Text = earliestSaleDate;

        dataGrid.Cell(currRow, 3).Text = nonGuaranteed.Amount.ToString();
        dataGrid.Cell(currRow, 4).Text = nonGuaranteed.Text;

        // Locks the date, amount and name cells, leaving the Pay checkbox editable.
        dataGrid.Range(currRow, 2, currRow, 4).Locked = true;
        currRow++;
      }
    }

    /// <summary>
    /// OK Button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OKButton_Click(object sender, System.EventArgs e)
    {
      string currKey; 
      NonGuaranteedCommission nonGuaranteed; 
      // Visits rows 1 to Rows-1, the data rows. For example, three commissions give Rows = 4, so i
      // runs from 0 to 2 and reads rows 1 to 3.
      for (int i=0; i<dataGrid.Rows-1; i++)
      {
        // The commission is found by the key kept in column 0, not by row position.
        currKey = dataGrid.Cell(i+1, 0).Text;
        nonGuaranteed = (NonGuaranteedCommission)nonGuaranteedCommission[currKey];
        nonGuaranteed.Pay = dataGrid.Cell(i+1, 1).BooleanValue;
      }
      DialogResult = DialogResult.OK;
      this.Close();
    }
    private void CancelButton_Click(object sender, System.EventArgs e)
    {
      // No Pay value is touched, so the caller's hashtable keeps whatever it held before the
      // dialog opened.
      DialogResult = DialogResult.Cancel;
      this.Close();
    }
  }
}
