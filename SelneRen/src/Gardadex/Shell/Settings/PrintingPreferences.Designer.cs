using System.Drawing;
using System.Windows.Forms;
using SelneRen.Gardadex.Shell;
using SelneRen.Gardadex.UI;
using ShellLib;

namespace SelneRen.Gardadex.Shell.Settings
{
	public partial class PrintingPreferences : GardadexControl
	{
		private Label PrinterTypeLabel;

		private ComboBox SubSystem;

		private AquaButton OKButton;

		private AquaButton CancelButton;

		private AquaButton ApplyButton;

		private TextBox LeftBox;

		private Label LeftLabel;

		private TextBox RightBox;

		private Label RightLabel;

		private TextBox TopBox;

		private Label TopLabel;

		private TextBox BottomBox;

		private Label BottomLabel;

		private Label PortTypeLabel;

		private ComboBox PortType;

		private GroupBox MarginGroupBox;

		private GroupBox DrawerKickGroupBox;

		private ComboBox FontMethod;

		private TextBox PortSignal;

		private Label PortSignalLabel;

		private ComboBox PortType2;

		private Label PortTypeLabel2;

		private ComboBox PrinterModel;

		private Label PrinterModelLabel;

		private RadioButton UseDirectMethod;

		private RadioButton UseFontMethod;

		private RadioButton NoSignalRequired;

		private void InitializeComponent()
		{
			PrinterTypeLabel = new System.Windows.Forms.Label();
			SubSystem = new System.Windows.Forms.ComboBox();
			ApplyButton = new SelneRen.Gardadex.UI.AquaButton();
			CancelButton = new SelneRen.Gardadex.UI.AquaButton();
			OKButton = new SelneRen.Gardadex.UI.AquaButton();
			MarginGroupBox = new System.Windows.Forms.GroupBox();
			LeftLabel = new System.Windows.Forms.Label();
			LeftBox = new System.Windows.Forms.TextBox();
			RightLabel = new System.Windows.Forms.Label();
			RightBox = new System.Windows.Forms.TextBox();
			TopLabel = new System.Windows.Forms.Label();
			TopBox = new System.Windows.Forms.TextBox();
			BottomLabel = new System.Windows.Forms.Label();
			BottomBox = new System.Windows.Forms.TextBox();
			PortType = new System.Windows.Forms.ComboBox();
			DrawerKickGroupBox = new System.Windows.Forms.GroupBox();
			PortSignal = new System.Windows.Forms.TextBox();
			PortSignalLabel = new System.Windows.Forms.Label();
			UseDirectMethod = new System.Windows.Forms.RadioButton();
			UseFontMethod = new System.Windows.Forms.RadioButton();
			NoSignalRequired = new System.Windows.Forms.RadioButton();
			FontMethod = new System.Windows.Forms.ComboBox();
			PortTypeLabel = new System.Windows.Forms.Label();
			PrinterModelLabel = new System.Windows.Forms.Label();
			PrinterModel = new System.Windows.Forms.ComboBox();
			PortTypeLabel2 = new System.Windows.Forms.Label();
			PortType2 = new System.Windows.Forms.ComboBox();
			MarginGroupBox.SuspendLayout();
			DrawerKickGroupBox.SuspendLayout();
			SuspendLayout();
			BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			PrinterTypeLabel.Location = new System.Drawing.Point(10, 10);
			PrinterTypeLabel.Name = "PrinterTypeLabel";
			PrinterTypeLabel.Size = new System.Drawing.Size(150, 25);
			PrinterTypeLabel.TabIndex = 0;
			PrinterTypeLabel.Text = "Printing Subsystem";
			SubSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			SubSystem.Items.AddRange(new object[4]
			{
				"Standard Inkjet/Laser",
				"OPOS -- Not Available",
				"ESC/POS",
				"Citizen IDP 562 Compatible"
			});
			SubSystem.Location = new System.Drawing.Point(10, 35);
			SubSystem.Name = "SubSystem";
			SubSystem.Size = new System.Drawing.Size(200, 23);
			SubSystem.TabIndex = 1;
			SubSystem.SelectedIndexChanged += OnChangeSubSystem;
			ApplyButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			ApplyButton.Location = new System.Drawing.Point(326, 301);
			ApplyButton.Name = "ApplyButton";
			ApplyButton.TabIndex = 2;
			ApplyButton.Text = "Apply";
			ApplyButton.Click += OnApplyButtonClick;
			CancelButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			CancelButton.Location = new System.Drawing.Point(246, 301);
			CancelButton.Name = "CancelButton";
			CancelButton.TabIndex = 4;
			CancelButton.Text = "Cancel";
			CancelButton.Click += OnCancelButtonClick;
			OKButton.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.None;
			OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			OKButton.Location = new System.Drawing.Point(166, 301);
			OKButton.Name = "OKButton";
			OKButton.TabIndex = 3;
			OKButton.Text = "OK";
			OKButton.Click += OnOKButtonClick;
			MarginGroupBox.Controls.Add(LeftLabel);
			MarginGroupBox.Controls.Add(LeftBox);
			MarginGroupBox.Controls.Add(RightLabel);
			MarginGroupBox.Controls.Add(RightBox);
			MarginGroupBox.Controls.Add(TopLabel);
			MarginGroupBox.Controls.Add(TopBox);
			MarginGroupBox.Controls.Add(BottomLabel);
			MarginGroupBox.Controls.Add(BottomBox);
			MarginGroupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold);
			MarginGroupBox.Location = new System.Drawing.Point(10, 61);
			MarginGroupBox.Name = "MarginGroupBox";
			MarginGroupBox.Size = new System.Drawing.Size(150, 150);
			MarginGroupBox.TabIndex = 0;
			MarginGroupBox.TabStop = false;
			MarginGroupBox.Text = "Margins";
			LeftLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			LeftLabel.Location = new System.Drawing.Point(15, 25);
			LeftLabel.Name = "LeftLabel";
			LeftLabel.Size = new System.Drawing.Size(60, 23);
			LeftLabel.TabIndex = 0;
			LeftLabel.Text = "Left:";
			LeftBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			LeftBox.Location = new System.Drawing.Point(15, 48);
			LeftBox.Name = "LeftBox";
			LeftBox.Size = new System.Drawing.Size(40, 20);
			LeftBox.TabIndex = 1;
			LeftBox.Text = "";
			RightLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			RightLabel.Location = new System.Drawing.Point(75, 25);
			RightLabel.Name = "RightLabel";
			RightLabel.Size = new System.Drawing.Size(40, 23);
			RightLabel.TabIndex = 2;
			RightLabel.Text = "Right:";
			RightBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			RightBox.Location = new System.Drawing.Point(75, 48);
			RightBox.Name = "RightBox";
			RightBox.Size = new System.Drawing.Size(40, 20);
			RightBox.TabIndex = 3;
			RightBox.Text = "";
			TopLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			TopLabel.Location = new System.Drawing.Point(15, 68);
			TopLabel.Name = "TopLabel";
			TopLabel.Size = new System.Drawing.Size(40, 23);
			TopLabel.TabIndex = 4;
			TopLabel.Text = "Top:";
			TopBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			TopBox.Location = new System.Drawing.Point(15, 91);
			TopBox.Name = "TopBox";
			TopBox.Size = new System.Drawing.Size(40, 20);
			TopBox.TabIndex = 5;
			TopBox.Text = "";
			BottomLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			BottomLabel.Location = new System.Drawing.Point(75, 68);
			BottomLabel.Name = "BottomLabel";
			BottomLabel.Size = new System.Drawing.Size(70, 23);
			BottomLabel.TabIndex = 6;
			BottomLabel.Text = "Bottom:";
			BottomBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			BottomBox.Location = new System.Drawing.Point(75, 91);
			BottomBox.Name = "BottomBox";
			BottomBox.Size = new System.Drawing.Size(40, 20);
			BottomBox.TabIndex = 7;
			BottomBox.Text = "";
			PortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			PortType.Enabled = false;
			PortType.Items.AddRange(new object[7]
			{
				"COM1",
				"COM2",
				"COM3",
				"COM4",
				"LPT1",
				"LPT2",
				"LPT3"
			});
			PortType.Location = new System.Drawing.Point(37, 146);
			PortType.Name = "PortType";
			PortType.Size = new System.Drawing.Size(65, 23);
			PortType.TabIndex = 0;
			DrawerKickGroupBox.Controls.Add(PortSignal);
			DrawerKickGroupBox.Controls.Add(PortSignalLabel);
			DrawerKickGroupBox.Controls.Add(UseDirectMethod);
			DrawerKickGroupBox.Controls.Add(UseFontMethod);
			DrawerKickGroupBox.Controls.Add(NoSignalRequired);
			DrawerKickGroupBox.Controls.Add(FontMethod);
			DrawerKickGroupBox.Controls.Add(PortType);
			DrawerKickGroupBox.Location = new System.Drawing.Point(173, 60);
			DrawerKickGroupBox.Name = "DrawerKickGroupBox";
			DrawerKickGroupBox.Size = new System.Drawing.Size(243, 185);
			DrawerKickGroupBox.TabIndex = 0;
			DrawerKickGroupBox.TabStop = false;
			DrawerKickGroupBox.Text = "Cash Drawer Kick/Cut";
			PortSignal.Enabled = false;
			PortSignal.Location = new System.Drawing.Point(117, 146);
			PortSignal.Name = "PortSignal";
			PortSignal.Size = new System.Drawing.Size(70, 21);
			PortSignal.TabIndex = 0;
			PortSignal.Text = "";
			PortSignalLabel.Enabled = false;
			PortSignalLabel.Location = new System.Drawing.Point(117, 128);
			PortSignalLabel.Name = "PortSignalLabel";
			PortSignalLabel.TabIndex = 0;
			PortSignalLabel.Text = "Data to Send";
			UseDirectMethod.Location = new System.Drawing.Point(15, 109);
			UseDirectMethod.Name = "UseDirectMethod";
			UseDirectMethod.Size = new System.Drawing.Size(130, 24);
			UseDirectMethod.TabIndex = 2;
			UseDirectMethod.Text = "Use Direct Method";
			UseDirectMethod.CheckedChanged += OnKickTypeChanged;
			UseFontMethod.Location = new System.Drawing.Point(17, 55);
			UseFontMethod.Name = "UseFontMethod";
			UseFontMethod.Size = new System.Drawing.Size(117, 24);
			UseFontMethod.TabIndex = 1;
			UseFontMethod.Text = "Use Font Method";
			UseFontMethod.CheckedChanged += OnKickTypeChanged;
			NoSignalRequired.Location = new System.Drawing.Point(17, 25);
			NoSignalRequired.Name = "NoSignalRequired";
			NoSignalRequired.Size = new System.Drawing.Size(165, 24);
			NoSignalRequired.TabIndex = 0;
			NoSignalRequired.Text = "No Signal Required";
			NoSignalRequired.CheckedChanged += OnKickTypeChanged;
			FontMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			FontMethod.Enabled = false;
			FontMethod.Items.AddRange(new object[5]
			{
				"Control Font A",
				"Control Font B",
				"Control Font C",
				"Control Font D",
				"Control Font E"
			});
			FontMethod.Location = new System.Drawing.Point(37, 81);
			FontMethod.Name = "FontMethod";
			FontMethod.Size = new System.Drawing.Size(121, 23);
			FontMethod.TabIndex = 0;
			PortTypeLabel.Enabled = false;
			PortTypeLabel.Location = new System.Drawing.Point(0, 0);
			PortTypeLabel.Name = "PortTypeLabel";
			PortTypeLabel.Size = new System.Drawing.Size(65, 23);
			PortTypeLabel.TabIndex = 0;
			PortTypeLabel.Text = "Port:";
			PrinterModelLabel.Location = new System.Drawing.Point(10, 60);
			PrinterModelLabel.Name = "PrinterModelLabel";
			PrinterModelLabel.Size = new System.Drawing.Size(200, 23);
			PrinterModelLabel.TabIndex = 0;
			PrinterModelLabel.Text = "Driver";
			PrinterModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			PrinterModel.Location = new System.Drawing.Point(10, 83);
			PrinterModel.Name = "PrinterModel";
			PrinterModel.Size = new System.Drawing.Size(200, 20);
			PrinterModel.TabIndex = 0;
			PortTypeLabel2.Location = new System.Drawing.Point(210, 60);
			PortTypeLabel2.Name = "PortTypeLabel2";
			PortTypeLabel2.TabIndex = 0;
			PortTypeLabel2.Text = "Port";
			PortType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			PortType2.Items.AddRange(new object[7]
			{
				"COM1",
				"COM2",
				"COM3",
				"COM4",
				"LPT1",
				"LPT2",
				"LPT3"
			});
			PortType2.Location = new System.Drawing.Point(210, 83);
			PortType2.Name = "PortType2";
			PortType2.Size = new System.Drawing.Size(65, 20);
			PortType2.TabIndex = 0;
			Controls.Add(PrinterTypeLabel);
			Controls.Add(SubSystem);
			Controls.Add(ApplyButton);
			Controls.Add(OKButton);
			Controls.Add(CancelButton);
			Controls.Add(MarginGroupBox);
			Controls.Add(DrawerKickGroupBox);
			Font = new System.Drawing.Font("Microsoft Sans Serif", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			Name = "PrintingPreferences";
			Size = new System.Drawing.Size(424, 336);
			Load += PrintingPreferences_Load;
			MarginGroupBox.ResumeLayout(false);
			DrawerKickGroupBox.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
