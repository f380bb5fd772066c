/*
 * CarrierInfo holds one carrier's flags and orders carriers by name. AddModifyRelationship is a
 * fixed-size dialog built from an array of CarrierInfo passed to its constructor. When the form
 * loads, it stacks a name label and a row of three radio buttons for each carrier inside
 * carriersPanel. The top of the panel holds a header with the master/sub radio pair and a dealer
 * code box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelneRen.Gardadex;

namespace SelneRen.Gardadex.Stats.MasterSubDealer
{
	public class CarrierInfo : IComparable
	{
		public string CarrierID;
		public string CarrierName;
		public DealerInfo MasterDealer;
		public bool Pending;
		public bool IsSubdealer;
        public bool HasCarrierReport;
        public bool HasFullReporting;
        public bool HasPlanSyncing;
        public bool HasPriceSyncing;
        public bool HasSalesPriceReporting;

        public CarrierInfo()
        {
        }

        #region IComparable Members

        /// <summary>
        /// Compares the two objects by their ToString text, so carriers sort by CarrierName. Any
        /// other object is compared by its own string form.
        /// </summary>
        public int CompareTo(object compareToObject)
        {
            return ToString().CompareTo(compareToObject.ToString());
        }

        #endregion
        public override string ToString()
        {
            return CarrierName;
        }
	}
	/// <summary>
	/// Summary description for AddModifyRelationship.
	/// </summary>
	public class AddModifyRelationship : System.Windows.Forms.Form
	{
		#region Form Code

		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.TextBox textBox1;
		private SelneRen.Gardadex.UI.HeaderStyleLabel headerStyleLabel3;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Panel carriersPanel;
		/// <summary>
		/// Set by the constructor and read by the Load handler, so it must be non-null before the
		/// form is shown.
		/// </summary>
		private CarrierInfo[] carriers;

		/// <summary>
		/// InitializeComponent only wires up the Load handler. The per-carrier controls are built
		/// later, when the form is shown, from the array stored here.
		/// </summary>
		public AddModifyRelationship(CarrierInfo[] carriers) : base()
		{
			// Required for Win Form Designer support
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			this.carriers = carriers;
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
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.headerStyleLabel3 = new SelneRen.Gardadex.UI.HeaderStyleLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.carriersPanel = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioButton1
			// 
			this.radioButton1.Location = new System.Drawing.Point(0, 16);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(104, 16);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.Text = "Master Dealer";
			// 
			// radioButton2
			// 
			this.radioButton2.Location = new System.Drawing.Point(104, 16);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(80, 16);
			this.radioButton2.TabIndex = 1;
			this.radioButton2.Text = "Subdealer";
			// 
			// textBox1
			// 
			this.textBox1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
			this.textBox1.Location = new System.Drawing.Point(104, 3);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(120, 26);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "";
			// 
			// headerStyleLabel3
			// 
			this.headerStyleLabel3.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerStyleLabel3.HeadingStyle = SelneRen.Gardadex.UI.HeaderStyleLabel.HeadingStyleEnum.Heading;
			this.headerStyleLabel3.LabelText = "Dealer Code:";
			this.headerStyleLabel3.Location = new System.Drawing.Point(0, 3);
			this.headerStyleLabel3.Name = "headerStyleLabel3";
			this.headerStyleLabel3.Size = new System.Drawing.Size(101, 22);
			this.headerStyleLabel3.TabIndex = 110;
			this.headerStyleLabel3.Text = "Dealer Code:";
			this.headerStyleLabel3.ToolTip = null;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.headerStyleLabel3);
			this.panel1.Controls.Add(this.textBox1);
			this.panel1.Location = new System.Drawing.Point(192, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(224, 32);
			this.panel1.TabIndex = 111;
			// 
			// headerPanel
			// 
			this.headerPanel.Controls.Add(this.panel1);
			this.headerPanel.Controls.Add(this.radioButton2);
			this.headerPanel.Controls.Add(this.radioButton1);
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(424, 40);
			this.headerPanel.TabIndex = 113;
			// 
			// carriersPanel
			// 
			this.carriersPanel.Location = new System.Drawing.Point(0, 40);
			this.carriersPanel.Name = "carriersPanel";
			this.carriersPanel.Size = new System.Drawing.Size(424, 96);
			this.carriersPanel.TabIndex = 114;
			// 
			// AddModifyRelationship
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(424, 278);
			this.Controls.Add(this.carriersPanel);
			this.Controls.Add(this.headerPanel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddModifyRelationship";
			this.Text = "AddModifyRelationship";
			this.Load += new System.EventHandler(this.AddModifyRelationship_Load);
			this.panel1.ResumeLayout(false);
			this.headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Event Handlers

		/// <summary>
		/// Lays out the carrier rows top to bottom, with curLeft (2) serving as both the left
		/// margin and the vertical gap. With a label height h and a radio height r, each carrier
		/// adds h+2+r+2 to curTop. For two carriers curTop ends at 2(h+r+4), and the panel becomes
		/// 2 pixels taller than that.
		/// </summary>
		private void AddModifyRelationship_Load(object sender, System.EventArgs e)
		{
			int curLeft = 2;
			int curTop = 0;
            for (int iCarrCounter = 0; iCarrCounter < carriers.Length; iCarrCounter++)
            {
                SelneRen.Gardadex.UI.HeaderStyleLabel label = new SelneRen.Gardadex.UI.HeaderStyleLabel();
                label.Left = curLeft;
                // Makes the label span the form's width less a 2-pixel margin on each side.
                label.Width = this.Width - curLeft * 2;
                label.Top = curTop;
                label.Text = carriers[iCarrCounter].CarrierName;
                curTop += label.Height + curLeft;
                carriersPanel.Controls.Add(label);

                // Each carrier gets its own container, so WinForms treats its three radio buttons
                // as a separate mutually exclusive group. Choosing one carrier's option does not
                // clear another carrier's.
                Panel rowPanel = new Panel();
                rowPanel.Top = curTop;
                rowPanel.Left = 0;
                rowPanel.Width = carriersPanel.Width;
                carriersPanel.Controls.Add(rowPanel);

                RadioButton rbNoRelationship = new RadioButton();
                rbNoRelationship.Text = "No Relationship";
                rbNoRelationship.Top = 0;
                rbNoRelationship.Width = 125;
                rbNoRelationship.Left = curLeft;
                rowPanel.Controls.Add(rbNoRelationship);

                RadioButton rbSubdealer = new RadioButton();
                rbSubdealer.Text = "Limited";
                rbSubdealer.Top = 0;
                rbSubdealer.Width = 100;
                rbSubdealer.Left = rbNoRelationship.Right + 2;
                rowPanel.Controls.Add(rbSubdealer);

                RadioButton rbMasterDealer = new RadioButton();
                rbMasterDealer.Text = "Partnership";
                rbMasterDealer.Top = 0;
                rbMasterDealer.Width = 150;
                rbMasterDealer.Left = rbSubdealer.Right + 2;
                rowPanel.Controls.Add(rbMasterDealer);
                // The row panel is only as tall as one radio button, and the next label starts
                // below it.
                rowPanel.Height = rbNoRelationship.Height;
                curTop += rbNoRelationship.Height + curLeft;
            }
            // The panel grows to fit every row. Because the form has AutoScroll on, rows past the
            // client area can be reached by scrolling.
            carriersPanel.Height = curTop + curLeft;
        }
		#endregion

    }
}
