/*
 * A fixed-size tool window with no taskbar button, kept above other windows and centred on screen,
 * whose only control is a label filling it with centred text.
 */
using System;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// The busy notice shown and hidden by WM16MEV.DisplayDialog. One instance lives as long as
    /// the program, so a close by the user only hides it.
    /// </summary>
    public class Dialog : System.Windows.Forms.Form
    {
        internal System.Windows.Forms.Label lblMessage;

        public Dialog()
        {
            InitializeComponent();
        }

        private void Dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other reasons, such as Application.Exit, still close it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.TabIndex = 0;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Dialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 80);
            this.Controls.Add(this.lblMessage);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Dialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please wait";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dialog_FormClosing);
            this.ResumeLayout(false);

        }
    }
}
