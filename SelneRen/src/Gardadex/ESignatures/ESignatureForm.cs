/*
 * A Windows Forms dialog that captures a signature on a Topaz signature pad control and lets the
 * user clear it and sign again. On OK, it decodes the pad's signature string from hex into
 * SigData. Loading the form and pressing Clear both reset the pad and write a signing line on its
 * LCD. Closing the form clears the pad. Callers read SigData after the dialog returns OK.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SelneRen.Gardadex.ESignatures
{
    public class ESignatureForm : Form
    {
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button ClearButton;
        private System.Windows.Forms.Button CancelButton;
        private Topaz.SigPlusNET sigPlusNET1;
        /// <summary>
        /// Stays empty unless OK is pressed.
        /// </summary>
        public string SigData = "";
        public string LastError = "";

        public ESignatureForm()
        {
            InitializeComponent();
            this.Closing += new System.ComponentModel.CancelEventHandler(ESignatureForm_Closing);
        }

        private void ClearSigWindow()
        {
            sigPlusNET1.ClearSigWindow(0);
            sigPlusNET1.LCDClear();
        }

        /// <summary>
        /// Clears the pad, then sets the tablet state and LCD capture mode both before and after
        /// writing the signing-line prompt to the LCD.
        /// </summary>
        private void ResetSigWindow()
        {
            ClearSigWindow();
            sigPlusNET1.SetTabletState(1);
            sigPlusNET1.SetLCDCaptureMode(2);
            sigPlusNET1.LCDWriteString(0, 3, 5, 35, new Font("System", 10.0F), "X______________________________");
            sigPlusNET1.SetTabletState(1);
            sigPlusNET1.SetLCDCaptureMode(2);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Decodes the hex pair starting at index position*2 into one char. Digits map by
        /// subtracting 48 and uppercase letters by a further 7, so "4A" gives 4*16+10 = 74, which
        /// is 'J'.
        /// </summary>
        public static char GetCharAt(string inString, int position)
        {
            int iCurrentPos = position*2;
            int i1 = inString[iCurrentPos] - 48;
            if (i1 > 9)
                i1 -= 7;
            int i2 = inString[iCurrentPos + 1] - 48;
            if (i2 > 9)
                i2 -= 7;
            return (char)(i1*16 + i2);
        }

        public static string HexToText(string Input)
        {
            if (Input.Length == 0) return "";
            int len = Input.Length;
            // Odd-length input returns an empty string, since every char needs two hex digits.
            if (len % 2 != 0) return "";
            StringBuilder Result = new StringBuilder();
            for (int i = 0; i < len/2; i++)
                Result.Append(GetCharAt(Input, i));
            return Result.ToString();
        }

        private void InitializeComponent()
        {
            OKButton = new System.Windows.Forms.Button();
            ClearButton = new System.Windows.Forms.Button();
            CancelButton = new System.Windows.Forms.Button();
            sigPlusNET1 = new Topaz.SigPlusNET();
            SuspendLayout();
            // 
            // OKButton
            // 
            OKButton.Location = new System.Drawing.Point(424, 104);
            OKButton.Name = "OKButton";
            OKButton.TabIndex = 0;
            OKButton.Text = "OK";
            OKButton.Click += new System.EventHandler(OKButton_Click);
            // 
            // ClearButton
            // 
            ClearButton.Location = new System.Drawing.Point(340, 104);
            ClearButton.Name = "ClearButton";
            ClearButton.TabIndex = 1;
            ClearButton.Text = "Clear";
            ClearButton.Click += new System.EventHandler(ClearButton_Click);
            // 
            // CancelButton
            // 
            CancelButton.Location = new System.Drawing.Point(256, 104);
            CancelButton.Name = "CancelButton";
            CancelButton.TabIndex = 2;
            CancelButton.Text = "Cancel";
            CancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // sigPlusNET1
            // 
            sigPlusNET1.Location = new System.Drawing.Point(0, 0);
            sigPlusNET1.Name = "sigPlusNET1";
            sigPlusNET1.Size = new System.Drawing.Size(500, 100);
            sigPlusNET1.TabIndex = 3;
            sigPlusNET1.Text = "sigPlusNET1";
            // 
            // ESignatureForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(502, 136);
            Controls.Add(sigPlusNET1);
            Controls.Add(CancelButton);
            Controls.Add(ClearButton);
            Controls.Add(OKButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "ESignatureForm";
            Text = "Signature";
            Load += new System.EventHandler(ESignatureForm_Load);
            ResumeLayout(false);

        }

        private void ESignatureForm_Load(object sender, System.EventArgs e)
        {
            ResetSigWindow();
        }

        private void ESignatureForm_Closing(object sender,
                                            System.ComponentModel.CancelEventArgs e)
        {
            // This runs on every close, including after OK, by which point the signature has
            // already been copied into SigData.
            ClearSigWindow();
        }

        private void OKButton_Click(object sender, System.EventArgs e)
        {
            SigData = HexToText(sigPlusNET1.GetSigString());
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ClearButton_Click(object sender, System.EventArgs e)
        {
            ResetSigWindow();
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

    }
}
