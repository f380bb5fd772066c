/*
 * Shows one DynamicField and writes the clerk's answer back into it. When the field lists answers,
 * a drop-down list is used; otherwise a text box is used. Either one starts from the field's
 * current Value. Next stores the answer only when a required field has one.
 */
using System;
using System.Windows.Forms;
using SelneRen.Gardadex.UI;

namespace SelneRen.Gardadex.Retail
{
	/// <summary>
	/// One of the carrier's own activation questions: a choice when the carrier gives answers,
	/// else typed text.
	/// </summary>
	public class CarrierSpecificFields : RetailPaneItem
	{
		private DynamicField dynamicField;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label fieldName;
		private System.Windows.Forms.TextBox answerText;
		private System.Windows.Forms.ComboBox answerChoice;
		private SelneRen.Gardadex.UI.AquaButton back;
		private SelneRen.Gardadex.UI.AquaButton Next;

		public CarrierSpecificFields(DynamicField dynamicField)
		{
			this.dynamicField = dynamicField;
			InitializeComponent();
			fieldName.Text = dynamicField.name + (dynamicField.required ? " (required):" : ":");
			// Both controls sit at the same spot, so one is hidden here. Next_Click then reads
			// from whichever one is still visible.
			if (dynamicField.Answers.Count > 0)
			{
				answerChoice.Items.AddRange(dynamicField.Answers.ToArray());
				answerChoice.SelectedItem = dynamicField.Value;
				answerText.Visible = false;
			}
			else
			{
				answerText.Text = dynamicField.Value;
				answerChoice.Visible = false;
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.label6 = new System.Windows.Forms.Label();
			this.fieldName = new System.Windows.Forms.Label();
			this.answerText = new System.Windows.Forms.TextBox();
			this.answerChoice = new System.Windows.Forms.ComboBox();
			this.back = new SelneRen.Gardadex.UI.AquaButton();
			this.Next = new SelneRen.Gardadex.UI.AquaButton();
			this.SuspendLayout();
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Times New Roman", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(384, 32);
			this.label6.Text = "Carrier Information";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// fieldName
			// 
			this.fieldName.Location = new System.Drawing.Point(8, 48);
			this.fieldName.Name = "fieldName";
			this.fieldName.Size = new System.Drawing.Size(384, 23);
			this.fieldName.Text = "";
			// 
			// answerText
			// 
			this.answerText.Location = new System.Drawing.Point(8, 72);
			this.answerText.MaxLength = 100;
			this.answerText.Name = "answerText";
			this.answerText.Size = new System.Drawing.Size(384, 26);
			this.answerText.TabIndex = 1;
			// 
			// answerChoice
			// 
			this.answerChoice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.answerChoice.Location = new System.Drawing.Point(8, 72);
			this.answerChoice.Name = "answerChoice";
			this.answerChoice.Size = new System.Drawing.Size(384, 27);
			this.answerChoice.TabIndex = 2;
			// 
			// back
			// 
			this.back.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Left;
			this.back.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.back.Cursor = System.Windows.Forms.Cursors.Hand;
			this.back.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.back.Location = new System.Drawing.Point(8, 112);
			this.back.Name = "back";
			this.back.Size = new System.Drawing.Size(75, 30);
			this.back.Text = "Back";
			this.back.UseVisualStyleBackColor = false;
			this.back.Click += new System.EventHandler(this.back_Click);
			// 
			// Next
			// 
			this.Next.Arrow = SelneRen.Gardadex.UI.AquaButton.ArrowDirection.Right;
			this.Next.BackColor = System.Drawing.Color.FromArgb(107, 107, 228);
			this.Next.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Next.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Next.Location = new System.Drawing.Point(317, 112);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(75, 30);
			this.Next.Text = "Next";
			this.Next.UseVisualStyleBackColor = false;
			this.Next.Click += new System.EventHandler(this.Next_Click);
			// 
			// CarrierSpecificFields
			// 
			this.Controls.Add(this.label6);
			this.Controls.Add(this.fieldName);
			this.Controls.Add(this.answerText);
			this.Controls.Add(this.answerChoice);
			this.Controls.Add(this.back);
			this.Controls.Add(this.Next);
			this.Name = "CarrierSpecificFields";
			this.Size = new System.Drawing.Size(400, 152);
			this.Load += new System.EventHandler(this.CarrierSpecificFields_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void CarrierSpecificFields_Load(object sender, EventArgs e)
		{
			AcceptButton = Next;
		}

		private void Next_Click(object sender, EventArgs e)
		{
			// With no item selected, Convert.ToString of null gives an empty string, so an empty
			// choice counts as no answer. Typed text is trimmed, so blanks alone count as empty
			// too.
			string answer = answerChoice.Visible ? Convert.ToString(answerChoice.SelectedItem) : answerText.Text.Trim();
			if (dynamicField.required && answer.Length == 0)
			{
				MessageBox.Show(dynamicField.name + " is required");
				return;
			}
			// Value is written only after the required check passes. Back leaves it unchanged.
			dynamicField.Value = answer;
			FireNext();
		}

		private void back_Click(object sender, EventArgs e)
		{
			FireBack();
		}
	}
}
