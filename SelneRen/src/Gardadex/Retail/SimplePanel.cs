/*
 * Two WinForms controls for the retail flow. SimplePanel keeps its first child centred
 * horizontally and a quarter of the way down its free height. PlanSelection sends an asynchronous
 * plan request on Load. The XML callback parses plans and plan types, then marshals to
 * AddPlanCombos, which builds one label and drop-down per type and fills them. The plan_types
 * dictionary is shared by these steps: its values are placeholders until AddPlanCombos swaps in
 * combos, which the selection and checkbox handlers then cast.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ShellLib;
using System.Xml;
using System.Collections.Specialized;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// Summary description for SimplePanel.
	/// </summary>
	public class SimplePanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// AutoScroll lets a child larger than the panel be scrolled to; children that fit are
		/// placed by OnControlAdded.
		/// </summary>
		public SimplePanel()
		{
			AutoScroll = true;
			InitializeComponent();

			ControlAdded += new ControlEventHandler(OnControlAdded);
		}

		/// <summary>
		/// Only an axis on which the child is smaller than the panel is moved; otherwise the
		/// child's own coordinate is kept. Example: a 400x300 panel and a 200x100 child give X =
		/// (400-200)/2 = 100 and Y = (300-100)/4 = 50.
		/// </summary>
		private void OnControlAdded(object sender, ControlEventArgs cea)
		{
			Point p = cea.Control.Location;

			if (cea.Control.Width < this.Width)
			{
				p.X = (this.Width - cea.Control.Width) / 2;
			}
			if (cea.Control.Height < this.Height)
			{
				p.Y = (this.Height - cea.Control.Height) / 4;
			}
			cea.Control.Location = p;
		}

		/// <summary>
		/// Only the first child is placed again on resize, so any later children keep the positions
		/// they got when they were added.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (Controls.Count > 0)
			{
				Point p = Controls[0].Location;

				if (Controls[0].Width < this.Width)
				{
					p.X = (this.Width - Controls[0].Width) / 2;
				}
				if (Controls[0].Height < this.Height)
				{
					p.Y = (this.Height - Controls[0].Height) / 4;
				}
				Controls[0].Location = p;
			}
		}

        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Name = "SimplePanel";
        }

		/// <summary>
		/// The panel must have at least one child, since indexing an empty collection throws.
		/// </summary>
		public Control GetCurrentPanel()
		{
			return Controls[0];
		}
	}

	/// <summary>
	/// This class displays all the available plans for the current sale or upgrade
	/// </summary>

	public class PlanSelection : RetailPaneItem
	{
		/// <summary>
		/// Either the plan picked in a combo or the placeholder built by the No Activation box;
		/// Next_Click reads it.
		/// </summary>
		private Plan currentPlan;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
		public PhoneSaleItem saleItem;
        private SelneRen.Gardadex.UI.AquaButton back;
        private SelneRen.Gardadex.UI.AquaButton Next;
        private CheckBox noActivationCheckBox;
        private ArrayList DynamicFieldLocalArray = new System.Collections.ArrayList();
        /// <summary>
        /// Maps plan type strings to placeholder objects in onPlanData, then to that type's
        /// ComboBox in AddPlanCombos.
        /// </summary>
        private HybridDictionary plan_types = new HybridDictionary();
        private System.ComponentModel.Container components = null;

        public delegate void AddControlDelegate(Control control);
        private AddControlDelegate addControlDelegate;

        public PlanSelection(PhoneSaleItem saleItem)
        {
            this.saleItem = saleItem;
            InitializeComponent();
            addControlDelegate = new AddControlDelegate(AddControl);
        }

		public void AddControl(Control control)
		{
			Controls.Add(control);
		}
		/// <summary>
		/// Runs as the XML callback of LoadPlans' request and hands its results to the UI thread
		/// through Invoke. A Plan starts at each opening plan element and is appended at its
		/// closing element, and child elements fill its fields. Name and description arrive as
		/// base64 of ASCII text. saleItem.DynamicFields is reset first, and every node is also
		/// passed to Retail.ProcessDynamicFieldXmlIteration with saleItem.
		/// </summary>
		private void onPlanData(XmlTextReader xmlReader, object unused)
		{
			plan_types.Clear();

			ArrayList plans = new ArrayList();
			Plan	  thisPlan  = new Plan();

			saleItem.DynamicFields = new ArrayList();

			xmlReader.MoveToFirstAttribute();
			while (!xmlReader.EOF)
			{
				if (xmlReader.Name == "plan" && xmlReader.IsStartElement())
				{
					thisPlan = new Plan();
				}
				else if (xmlReader.Name == "plan_id")
				{
					thisPlan.Id = Convert.ToInt32(xmlReader.ReadString());
				}
				else if (xmlReader.Name == "plan_name")
				{
					thisPlan.Name = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
				}
				else if (xmlReader.Name == "description")
				{
					thisPlan.Description = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(xmlReader.ReadString()));
				}
				else if (xmlReader.Name == "points")
				{
					thisPlan.Points = Convert.ToInt32(xmlReader.ReadString());
				}
				else if (xmlReader.Name == "carrier_id")
				{
					thisPlan.CarrierId = Convert.ToInt32(xmlReader.ReadString());
				}
				else if (xmlReader.Name == "plan_type" && xmlReader.IsStartElement())
				{
					thisPlan.PlanType = xmlReader.ReadString();
					if (!plan_types.Contains(thisPlan.PlanType))
					{
						plan_types.Add(thisPlan.PlanType, new object());
					}
				}
				else if (xmlReader.Name == "plan" && !xmlReader.IsStartElement())
				{
					plans.Add(thisPlan);
				}
				Retail.ProcessDynamicFieldXmlIteration(xmlReader, saleItem);
				xmlReader.Read();
			}
			ArrayList plan_type_list = new ArrayList(plan_types.Keys);

			Invoke(new AddPlanCombosDelegate(AddPlanCombos), new object[] {plan_type_list,plans});
		}
		public delegate void AddPlanCombosDelegate(ArrayList plan_type_list, ArrayList plans);
		/// <summary>
		/// Rows are built in sorted type order, starting at y = 72 where the buttons first sit.
		/// Each row moves Next, back and the checkbox down by the combo height plus 5 and grows the
		/// control by the same amount. The label spans x 8 to 158 and the combo 158 to 612, so the
		/// control becomes 612 wide and Next moves to 612 - 75 = 537.
		/// </summary>
		private void AddPlanCombos(ArrayList plan_type_list, ArrayList plans)
		{
			plan_type_list.Sort();
			int top = 72;
			foreach (string plan_type in plan_type_list)
			{
				System.Windows.Forms.Label label = new System.Windows.Forms.Label();
				label.Text = plan_type;
				label.Location = new Point(8, top);
				label.Size = new Size(150, 27);
				label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                Invoke(addControlDelegate, new object[] { label });

				ComboBox box = new ComboBox();
				box.Location = new Point(label.Width + label.Left, top);
				box.DropDownStyle = ComboBoxStyle.DropDownList;
				box.Size = new Size(454, 27);
				box.SelectedIndexChanged += new EventHandler(plan_selection_changed);
				this.Width = box.Right;
				Next.Left = box.Right - Next.Width;
				plan_types[plan_type] = box;
                Invoke(addControlDelegate, new object[] { box });

                int lineSpacing = 5;
				int newHeight = box.Height + lineSpacing;
				top += newHeight;
				this.Height += newHeight;
				Next.Top += newHeight;
				back.Top += newHeight;
                noActivationCheckBox.Top += newHeight;
			}
			// Combos are filled only after all of them exist; the plan matching saleItem.planId is
			// preselected, which raises plan_selection_changed and enables Next.
			foreach (Plan thisPlan in plans)
			{
				ComboBox box = (ComboBox) plan_types[thisPlan.PlanType];
				box.Items.Add(thisPlan);
				if (thisPlan.Id == saleItem.planId)
				{
					box.SelectedItem = thisPlan;
				}
			}
			Controls.Remove(label1);
		}

		/// <summary>
		/// Keeps at most one combo selected across all types. Clearing another combo raises this
		/// handler for it, and that call returns at the SelectedIndex check, so it goes no further.
		/// </summary>
		private void plan_selection_changed(object sender, EventArgs e)
		{
			if (sender == null) { return; }
			if (sender.GetType() != typeof(ComboBox)) { return; }
			ComboBox box = (ComboBox) sender;
			if (box.SelectedIndex == -1) { return; }
			foreach (string plan_type in plan_types.Keys)
			{
				ComboBox box2 = (ComboBox) plan_types[plan_type];
				if (box2 != box)
				{
					if (box2.SelectedIndex >= 0)
					{
						box2.SelectedIndex = -1;
					}
				}
			}
			currentPlan = (Plan) box.Items[box.SelectedIndex];
			Next.Enabled = true;
		}

		/// <summary>
		/// The request is filtered by carrier only when one is known and the equipment is not
		/// customer provided. Exceptions thrown by the uploadDataAsync call itself are reported
		/// here.
		/// </summary>
		private void LoadPlans()
		{
			try
			{
				NameValueCollection records = new NameValueCollection();
				if (saleItem.carrierID > 0 && !saleItem.CustomerProvidedEquipment)
				{
					records.Add("carrier_id", Convert.ToString(saleItem.carrierID));
				}
				Globals.uploadDataAsync(false, "retail/get_plans.php", records, new Globals.XmlCallBack(onPlanData), true, null);
			}
			catch (Exception ex)
			{
				Globals.HandleUnexpectedError(ex);
				MessageBox.Show("Unable to lookup plans!\n" + ex.Message);
			}
		}


        #region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.back = new SelneRen.Gardadex.UI.AquaButton();
            this.Next = new SelneRen.Gardadex.UI.AquaButton();
            this.noActivationCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 23);
            this.label1.TabIndex = 12;
            this.label1.Text = "Getting Plans";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label6.Location = new System.Drawing.Point(212, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 32);
            this.label6.TabIndex = 36;
            this.label6.Text = "Plan";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // back
            // 
            this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
            this.back.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.back.Cursor = System.Windows.Forms.Cursors.Hand;
            this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.back.Location = new System.Drawing.Point(8, 72);
            this.back.Name = "back";
            this.back.Size = new System.Drawing.Size(75, 30);
            this.back.TabIndex = 63;
            this.back.Text = "Back";
            this.back.Click += new System.EventHandler(this.back_Click);
            // 
            // Next
            // 
            this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
            this.Next.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(107)), ((System.Byte)(228)));
            this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Next.Enabled = false;
            this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Next.Location = new System.Drawing.Point(416, 72);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(75, 30);
            this.Next.TabIndex = 64;
            this.Next.Text = "Next";
            this.Next.Click += new System.EventHandler(this.Next_Click);
            // 
            // noActivationCheckBox
            // 
            this.noActivationCheckBox.Location = new System.Drawing.Point(116, 72);
            this.noActivationCheckBox.Name = "noActivationCheckBox";
            this.noActivationCheckBox.Size = new System.Drawing.Size(120, 24);
            this.noActivationCheckBox.TabIndex = 65;
            this.noActivationCheckBox.Text = "No Activation";
            this.noActivationCheckBox.Visible = false;
            this.noActivationCheckBox.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // PlanSelection
            // 
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.noActivationCheckBox);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.back);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "PlanSelection";
            this.Size = new System.Drawing.Size(496, 104);
            this.Load += new System.EventHandler(this.PlanSelection_Load);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label6, 0);
            this.Controls.SetChildIndex(this.back, 0);
            this.Controls.SetChildIndex(this.Next, 0);
            this.Controls.SetChildIndex(this.noActivationCheckBox, 0);
            this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Copies the chosen plan into saleItem, then keeps only the dynamic fields whose carrierId
        /// matches that plan's carrier.
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            saleItem.planId = currentPlan.Id;
            saleItem.planName = currentPlan.Name;
            saleItem.carrierID = currentPlan.CarrierId;

            for (int i = 0; i < saleItem.DynamicFields.Count; i++)
            {
                DynamicField df = (DynamicField)saleItem.DynamicFields[i];

                if (df.carrierId == saleItem.carrierID)
                {
                    DynamicFieldLocalArray.Add(df);
                }
            }

            saleItem.DynamicFields = DynamicFieldLocalArray;

            FireNext();
        }

        private void back_Click(object sender, EventArgs e)
        {
            FireBack();
        }

        private void planSelections_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private void planSelections_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Next_Click(this, new EventArgs());
            }
        }

        /// <summary>
        /// Walks up the parent chain to the enclosing Retail control and shows the No Activation
        /// box only if that control allows it.
        /// </summary>
        private void PlanSelection_Load(object sender, EventArgs e)
        {
            LoadPlans();

            AcceptButton = Next;

            Control c = this;
            Control p = c.Parent;
            while (c.GetType() !=  typeof(Retail))
            {
                c = p;
                p = c.Parent;
                if (p == null) { break; }
            }
            if (c != null)
            {
                Retail ra = (Retail)c;
                if (ra.AllowNoAcitvaiton)
                {
                    noActivationCheckBox.Visible = true;
                }
            }
        }

        /// <summary>
        /// Checking the box clears and disables every combo and builds a placeholder plan with Id 0
        /// and the sale's current carrier, so Next can proceed. Answering No unchecks the box,
        /// which runs this handler again through the else branch, re-enabling the combos and
        /// disabling Next.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                foreach (String key in plan_types.Keys)
                {
                    ComboBox plans_combo = (ComboBox)plan_types[key];
                    plans_combo.SelectedIndex = -1;
                    plans_combo.Enabled = false;
                }
                currentPlan = new Plan();
                saleItem.planId = 0;
                currentPlan.Id = 0;
                currentPlan.CarrierId = saleItem.carrierID;
                currentPlan.Name = "No Activation";
                currentPlan.Points = 0;
                Next.Enabled = true;
                if (MessageBox.Show("Is this being sold without any type of activation?\r\n(this can NOT be changed after the sale)", "No Activation", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    noActivationCheckBox.Checked = false;
                    return;
                }
            }
            else
            {
                foreach (String key in plan_types.Keys)
                {
                    ComboBox plans_combo = (ComboBox)plan_types[key];
                    plans_combo.Enabled = true;
                }
                Next.Enabled = false;
                currentPlan = new Plan();
            }
        }
	}
}
