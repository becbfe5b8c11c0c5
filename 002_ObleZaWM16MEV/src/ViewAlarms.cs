/*
 * The constructor copies the chart's setpoints and fills the list box in the same order, so a row
 * index picks the matching setpoint in both modes. Cancel closes without touching the chart; OK
 * applies deletions in delete mode, then closes. Destroy drops the chart and the copy.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MitaTix;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// Lists a chart's alarm setpoints. In view mode View (or a double click) shows the selected
    /// one in AddViewAlarm; in delete mode OK removes the selected ones from the chart.
    /// </summary>
    public class ViewAlarms : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox lbAlarms;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private PerfChart pc = null;
        // A copy, so the list indices stay valid whatever happens to the chart's own list.
        private List<PerfChart.AlarmSetpoint> setpoints = null;
        private bool view;

        public ViewAlarms(bool viewpassed, PerfChart pcpassed)
        {
            InitializeComponent();
            view = viewpassed;
            pc = pcpassed;
            setpoints = new List<PerfChart.AlarmSetpoint>(pc.AlarmSetpoints);
            foreach (PerfChart.AlarmSetpoint a in setpoints)
            {
                // A row shows the type, then the setpoint; with setpoint 80 and message "hot" it
                // ends " 80 - hot", and a null message adds nothing.
                lbAlarms.Items.Add(a.AlarmType + " " + a.Setpoint + (a.Message == null ? "" : " - " + a.Message));
            }

            this.Text = (view ? "View alarms in " : "Delete alarms in ") + (string)pc.Tag;
            btnView.Visible = view;
            if (!view)
            {
                lbAlarms.SelectionMode = SelectionMode.MultiExtended;
            }
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            // Double click is wired in both modes, so this guard keeps delete mode from opening a
            // viewer; with no selection the index is -1.
            if (!view || lbAlarms.SelectedIndex < 0) return;

            AddViewAlarm av = null;
            try
            {
                av = new AddViewAlarm(setpoints[lbAlarms.SelectedIndex], (string)pc.Tag);
                av.ShowDialog();
            }
            finally
            {
                // Releasing in finally tears the viewer down even when showing it throws, calling
                // Destroy before Dispose.
                if (av != null)
                {
                    av.Destroy();
                    av.Dispose();
                    av = null;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!view)
            {
                // SelectedIndices refer to rows that match the copied list, so removing setpoints
                // from the chart does not shift them.
                foreach (int i in lbAlarms.SelectedIndices)
                {
                    pc.RemoveAlarm(setpoints[i]);
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        public void Destroy()
        {
            pc = null;
            setpoints = null;
        }

        private void InitializeComponent()
        {
            this.lbAlarms = new System.Windows.Forms.ListBox();
            this.btnView = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbAlarms
            // 
            this.lbAlarms.FormattingEnabled = true;
            this.lbAlarms.ItemHeight = 16;
            this.lbAlarms.Location = new System.Drawing.Point(12, 12);
            this.lbAlarms.Name = "lbAlarms";
            this.lbAlarms.Size = new System.Drawing.Size(360, 148);
            this.lbAlarms.TabIndex = 0;
            this.lbAlarms.DoubleClick += new System.EventHandler(this.btnView_Click);
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(12, 170);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(100, 25);
            this.btnView.TabIndex = 1;
            this.btnView.Text = "View";
            this.btnView.UseVisualStyleBackColor = true;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(166, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(272, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ViewAlarms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 205);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.lbAlarms);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewAlarms";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }
    }
}
