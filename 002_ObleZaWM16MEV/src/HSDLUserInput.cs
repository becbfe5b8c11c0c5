/*
 * A modal note form whose OK and Cancel buttons close it by setting DialogResult, with Esc acting
 * as Cancel; UserInput depends on that result, so it is empty until OK has closed the form.
 */
using System;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// Asks for a note when high speed data logging starts. The logging thread writes UserInput
    /// into the log header as it is, so each line comes with ';' in front to read as a comment.
    /// </summary>
    public class HSDLUserInput : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.TextBox tbNote;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// The note as comment lines; empty after Cancel or when nothing was typed.
        /// </summary>
        public string UserInput
        {
            get
            {
                if (this.DialogResult != DialogResult.OK || tbNote.Text == "") return "";
                // Each line gets its own ';': the lines "a" and "b" give ";a", CR LF, ";b".
                return ";" + string.Join("\r\n;", tbNote.Lines);
            }
        }

        public HSDLUserInput()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new System.Windows.Forms.Label();
            this.tbNote = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new System.Drawing.Point(12, 9);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(400, 20);
            this.lblPrompt.TabIndex = 0;
            this.lblPrompt.Text = "Note to write into the log header:";
            // 
            // tbNote
            // 
            this.tbNote.AcceptsReturn = true;
            this.tbNote.Location = new System.Drawing.Point(12, 34);
            this.tbNote.Multiline = true;
            this.tbNote.Name = "tbNote";
            this.tbNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbNote.Size = new System.Drawing.Size(400, 120);
            this.tbNote.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(124, 164);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(220, 164);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // HSDLUserInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 199);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbNote);
            this.Controls.Add(this.lblPrompt);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HSDLUserInput";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "High speed data logging - note";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
