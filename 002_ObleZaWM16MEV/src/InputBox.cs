/*
 * The OK handler parses the text as the chosen inputtype and sets DialogResult only when parsing
 * succeeds, which closes the modal box. Cancel closes the box through its own DialogResult. Parsed
 * numbers stay in fields that FValue and IValue return, while StrValue reads the text box
 * directly.
 */
using System;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// Asks for one float, int or text value. OK closes the box only when the text parses as the
    /// type asked for; the caller then reads FValue, IValue or StrValue.
    /// </summary>
    public class InputBox : System.Windows.Forms.Form
    {
        public enum inputtype { floatvalue, strvalue, intvalue }

        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private inputtype type;
        /// <summary>
        /// A failed parse also sets this back to 0, because TryParse always writes its out
        /// argument.
        /// </summary>
        private float fvalue = 0;
        private int ivalue = 0;

        public float FValue
        {
            get { return fvalue; }
        }

        public int IValue
        {
            get { return ivalue; }
        }

        public string StrValue
        {
            get { return tbValue.Text; }
        }

        public InputBox(inputtype typepassed, string prompt)
        {
            InitializeComponent();
            type = typepassed;
            lblPrompt.Text = prompt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Text that does not parse keeps the box open with the text selected for retyping.
            if ((type == inputtype.floatvalue && !float.TryParse(tbValue.Text, out fvalue)) ||
                (type == inputtype.intvalue && !int.TryParse(tbValue.Text, out ivalue)))
            {
                tbValue.SelectAll();
                tbValue.Focus();
                return;
            }
            // Text input gets no check here, so any text, including empty, is accepted.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Enter clicks OK through AcceptButton, and Escape clicks Cancel through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPrompt = new System.Windows.Forms.Label();
            this.tbValue = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new System.Drawing.Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(360, 20);
            this.lblPrompt.TabIndex = 0;
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point(12, 34);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size(360, 23);
            this.tbValue.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(104, 68);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(200, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // InputBox
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 103);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.lblPrompt);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Input";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
