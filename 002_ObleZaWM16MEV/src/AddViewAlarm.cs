/*
 * Shows a modal dialog for one alarm setpoint, in one of two modes. When the constructor gets a
 * null setpoint, the form starts blank with every field editable, and a sound is chosen by
 * double-clicking the sound box. The caller then reads the public properties after DialogResult
 * OK. When it gets an existing setpoint, the form shows that alarm's values with the fields locked
 * except Render. Accept writes only that Render choice back into the passed object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Ports;
using System.Net.Sockets;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;
using MitaTix;


namespace ObleZa.WM16MEV
{
    public class AddViewAlarm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox cbAlarmType;
        private System.Windows.Forms.GroupBox gbAlarmType;
        private System.Windows.Forms.NumericUpDown nudSetpoint;
        private System.Windows.Forms.GroupBox gbSetPoint;
        private System.Windows.Forms.GroupBox gbHysteresis;
        private System.Windows.Forms.NumericUpDown nudHysteresis;
        private System.Windows.Forms.GroupBox gbSound;
        private System.Windows.Forms.TextBox tbSound;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox gbMessage;
        private System.Windows.Forms.TextBox tbMessage;
        private System.Windows.Forms.GroupBox gbAlarmTime;
        private System.Windows.Forms.NumericUpDown nudAlarmTime;
        private System.Windows.Forms.GroupBox gbRearm;
        private System.Windows.Forms.CheckBox cbRearm;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbRender;
        private System.Windows.Forms.CheckBox cbRender;

        /// <summary>
        /// Casts the combo index straight to the enum. The combo is filled from Enum.GetNames,
        /// which lists names in value order, so index and value match only while the enum's values
        /// run 0, 1, 2 without gaps.
        /// </summary>
        public PerfChart.AlarmSetpoint.enumAlarmType AlarmType
        {
            get { return (PerfChart.AlarmSetpoint.enumAlarmType)cbAlarmType.SelectedIndex; }
        }

        public decimal Setpoint
        {
            get { return nudSetpoint.Value; }
        }

        public decimal Hystersis
        {
            get { return nudHysteresis.Value; }
        }

        public int AlarmTime
        {
            get { return (int)nudAlarmTime.Value; }
        }

        public bool Rearm
        {
            get { return cbRearm.Checked; }
        }

        /// <summary>
        /// An empty box yields null rather than an empty string, so callers see null when no sound
        /// was chosen; Message follows the same rule.
        /// </summary>
        public string Sound
        {
            get
            {
                if (tbSound.Text == "")
                {
                    return null;
                }

                return tbSound.Text;
            }
        }

        public string Message
        {
            get
            {
                if (tbMessage.Text == "")
                {
                    return null;
                }

                return tbMessage.Text;
            }
        }

        public bool RenderSetpoint
        {
            get { return cbRender.Checked; }
        }

        /// <summary>
        /// Set only in view mode. btnAccept_Click writes the Render choice into it, and Destroy
        /// clears it.
        /// </summary>
        private PerfChart.AlarmSetpoint alarmsetpoint = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first so the controls exist and the SelectedIndexChanged
        /// handler is wired before SelectedIndex is assigned below.
        /// </summary>
        public AddViewAlarm(PerfChart.AlarmSetpoint aspassed, string pcname)
        {
            InitializeComponent();
            alarmsetpoint = aspassed;
            
            //add alarm types to combo
            string[] ns = System.Enum.GetNames(typeof(PerfChart.AlarmSetpoint.enumAlarmType));
            foreach (string n in ns)
            {
                cbAlarmType.Items.Add(n);
            }

            if (aspassed == null)
            {
                this.Text = "Create new alarm for " + pcname;

                // Moving SelectedIndex off its starting -1 fires cbAlarmType_SelectedIndexChanged,
                // which sets the alarm-time tooltip.
                cbAlarmType.SelectedIndex = 0;
                nudSetpoint.Value = 0;
                nudHysteresis.Value = 0;

                toolTip1.SetToolTip(tbSound, toolTip1.GetToolTip(tbSound) + "\r\n\r\nDouble click to set");
                // tbSound is read-only from the designer, so in create mode this double-click is
                // the only way to set a sound; view mode never hooks it.
                tbSound.DoubleClick += new EventHandler(tbSound_DoubleClick);

                cbRearm.Checked = false;
                cbRender.Checked = false;

            }
            else
            {
                this.Text = "View alarm in " + pcname;

                cbAlarmType.SelectedIndex = Convert.ToInt32(aspassed.AlarmType);
                // NumericUpDown throws ArgumentOutOfRangeException for values outside its range, 0
                // to 15000 here, so a stored setpoint, hysteresis or alarm time beyond that range
                // makes the constructor fail.
                nudSetpoint.Value = aspassed.Setpoint;
                nudHysteresis.Value = aspassed.Hysteresis;
                tbSound.Text = aspassed.Sound;
                tbMessage.Text = aspassed.Message;
                nudAlarmTime.Value = aspassed.AlarmTime;
                cbRearm.Checked = aspassed.ReArm;
                cbRender.Checked = aspassed.RenderSetpoint;
               
            }

            // In view mode every field is locked except Render, which stays editable in both modes
            // and is the only change Accept saves back.
            cbAlarmType.Enabled = (aspassed == null);
            nudSetpoint.ReadOnly = !(aspassed == null);
            nudHysteresis.ReadOnly = !(aspassed == null);
            tbMessage.ReadOnly = !(aspassed == null);
            nudAlarmTime.ReadOnly = !(aspassed == null);
            cbRearm.Enabled = (aspassed == null);
            cbRender.Enabled = true;
        }


        /// <summary>
        /// CheckFileExists and CheckPathExists are off, so a name that does not exist yet is
        /// accepted. A cancelled or empty selection leaves the current text unchanged, and the
        /// finally block disposes the dialog on every path.
        /// </summary>
        void tbSound_DoubleClick(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = null;
            try
            {
                ofd = new OpenFileDialog();
                ofd.AddExtension = true;
                ofd.AutoUpgradeEnabled = false;
                ofd.CheckFileExists = false;
                ofd.CheckPathExists = false;
                ofd.DefaultExt = "wav";
                ofd.Filter = "WAV files|*.wav";
                ofd.Multiselect = false;
                ofd.ReadOnlyChecked = false;
                ofd.RestoreDirectory = true;
                ofd.ShowHelp = false;
                ofd.ShowReadOnly = false;
                ofd.SupportMultiDottedExtensions = false;
                ofd.Title = "Select sound file to play when alarm is triggered";
                ofd.ValidateNames = true;
                ofd.InitialDirectory = WM16MEV.soundfolderpath;

                DialogResult result = ofd.ShowDialog();
                if (result != DialogResult.OK || ofd.FileName == null || ofd.FileName == "") return;

                tbSound.Text = ofd.FileName;
            }
            finally
            {
                if (ofd != null)
                {
                    ofd.Dispose();
                    ofd = null;
                }
            }

        }

        /// <summary>
        /// Index 1 gets the &gt;= wording and every other index gets the &lt;= wording, describing
        /// which side of the setpoint the value must stay on for the alarm time.
        /// </summary>
        private void cbAlarmType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbAlarmType.SelectedIndex == 1)
            {
                toolTip1.SetToolTip(nudAlarmTime, "The time (in ms) that value has to be >= alarm setpoint in order to trigger the alarm");
            }
            else
            {
                toolTip1.SetToolTip(nudAlarmTime, "The time (in ms) that value has to be <= alarm setpoint in order to trigger the alarm");
            }

        }

        /// <summary>
        /// In create mode nothing is written here; the caller reads the public properties instead.
        /// Setting DialogResult closes the modal form.
        /// </summary>
        private void btnAccept_Click(object sender, EventArgs e)
        {
            if (alarmsetpoint != null) //we are readOnly but allow to change Render setting
            {
                alarmsetpoint.RenderSetpoint = cbRender.Checked;
            }
            this.DialogResult = DialogResult.OK;

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Drops the setpoint reference so a later Accept no longer writes into it.
        /// </summary>
        public void Destroy()
        {
            alarmsetpoint = null;
        }


        /// <summary>
        /// components owns toolTip1, so disposing it releases the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout, caps nudSetpoint, nudHysteresis and nudAlarmTime at 15000, and wires
        /// the combo, Accept and Cancel handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddViewAlarm));
            this.cbAlarmType = new System.Windows.Forms.ComboBox();
            this.gbAlarmType = new System.Windows.Forms.GroupBox();
            this.nudSetpoint = new System.Windows.Forms.NumericUpDown();
            this.gbSetPoint = new System.Windows.Forms.GroupBox();
            this.gbHysteresis = new System.Windows.Forms.GroupBox();
            this.nudHysteresis = new System.Windows.Forms.NumericUpDown();
            this.gbSound = new System.Windows.Forms.GroupBox();
            this.tbSound = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.nudAlarmTime = new System.Windows.Forms.NumericUpDown();
            this.cbRearm = new System.Windows.Forms.CheckBox();
            this.cbRender = new System.Windows.Forms.CheckBox();
            this.gbMessage = new System.Windows.Forms.GroupBox();
            this.gbAlarmTime = new System.Windows.Forms.GroupBox();
            this.gbRearm = new System.Windows.Forms.GroupBox();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbRender = new System.Windows.Forms.GroupBox();
            this.gbAlarmType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSetpoint)).BeginInit();
            this.gbSetPoint.SuspendLayout();
            this.gbHysteresis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHysteresis)).BeginInit();
            this.gbSound.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlarmTime)).BeginInit();
            this.gbMessage.SuspendLayout();
            this.gbAlarmTime.SuspendLayout();
            this.gbRearm.SuspendLayout();
            this.gbRender.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbAlarmType
            // 
            this.cbAlarmType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.cbAlarmType.FormattingEnabled = true;
            this.cbAlarmType.Location = new System.Drawing.Point(10, 24);
            this.cbAlarmType.Margin = new System.Windows.Forms.Padding(4);
            this.cbAlarmType.Name = "cbAlarmType";
            this.cbAlarmType.Size = new System.Drawing.Size(100, 24);
            this.cbAlarmType.TabIndex = 0;
            this.cbAlarmType.Text = "Select one...";
            this.toolTip1.SetToolTip(this.cbAlarmType, "determines whether the value has to be higher or lower than setpoint to cause an a" +
                    "larm");
            this.cbAlarmType.SelectedIndexChanged += new System.EventHandler(this.cbAlarmType_SelectedIndexChanged);
            // 
            // gbAlarmType
            // 
            this.gbAlarmType.Controls.Add(this.cbAlarmType);
            this.gbAlarmType.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.gbAlarmType.Location = new System.Drawing.Point(16, 15);
            this.gbAlarmType.Margin = new System.Windows.Forms.Padding(4);
            this.gbAlarmType.Name = "gbAlarmType";
            this.gbAlarmType.Padding = new System.Windows.Forms.Padding(4);
            this.gbAlarmType.Size = new System.Drawing.Size(120, 59);
            this.gbAlarmType.TabIndex = 1;
            this.gbAlarmType.TabStop = false;
            this.gbAlarmType.Text = "Alarm type";
            // 
            // nudSetpoint
            // 
            this.nudSetpoint.Location = new System.Drawing.Point(9, 24);
            this.nudSetpoint.Margin = new System.Windows.Forms.Padding(4);
            this.nudSetpoint.Maximum = new decimal(new int[] {
            15000,
            0,
            0,
            0});
            this.nudSetpoint.Name = "nudSetpoint";
            this.nudSetpoint.Size = new System.Drawing.Size(103, 23);
            this.nudSetpoint.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudSetpoint, "the alarm setpoint");
            // 
            // gbSetPoint
            // 
            this.gbSetPoint.Controls.Add(this.nudSetpoint);
            this.gbSetPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.gbSetPoint.Location = new System.Drawing.Point(144, 15);
            this.gbSetPoint.Margin = new System.Windows.Forms.Padding(4);
            this.gbSetPoint.Name = "gbSetPoint";
            this.gbSetPoint.Padding = new System.Windows.Forms.Padding(4);
            this.gbSetPoint.Size = new System.Drawing.Size(120, 59);
            this.gbSetPoint.TabIndex = 3;
            this.gbSetPoint.TabStop = false;
            this.gbSetPoint.Text = "Setpoint";
            // 
            // gbHysteresis
            // 
            this.gbHysteresis.Controls.Add(this.nudHysteresis);
            this.gbHysteresis.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.gbHysteresis.Location = new System.Drawing.Point(272, 15);
            this.gbHysteresis.Margin = new System.Windows.Forms.Padding(4);
            this.gbHysteresis.Name = "gbHysteresis";
            this.gbHysteresis.Padding = new System.Windows.Forms.Padding(4);
            this.gbHysteresis.Size = new System.Drawing.Size(120, 59);
            this.gbHysteresis.TabIndex = 4;
            this.gbHysteresis.TabStop = false;
            this.gbHysteresis.Text = "Hysteresis";
            // 
            // nudHysteresis
            // 
            this.nudHysteresis.Location = new System.Drawing.Point(9, 24);
            this.nudHysteresis.Margin = new System.Windows.Forms.Padding(4);
            this.nudHysteresis.Maximum = new decimal(new int[] {
            15000,
            0,
            0,
            0});
            this.nudHysteresis.Name = "nudHysteresis";
            this.nudHysteresis.Size = new System.Drawing.Size(103, 23);
            this.nudHysteresis.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudHysteresis, "The amount that value has to change in regards to setpoint in order to clear the a" +
                    "larm");
            // 
            // gbSound
            // 
            this.gbSound.Controls.Add(this.tbSound);
            this.gbSound.Location = new System.Drawing.Point(16, 81);
            this.gbSound.Name = "gbSound";
            this.gbSound.Size = new System.Drawing.Size(655, 59);
            this.gbSound.TabIndex = 5;
            this.gbSound.TabStop = false;
            this.gbSound.Text = "Sound";
            // 
            // tbSound
            // 
            this.tbSound.Location = new System.Drawing.Point(9, 24);
            this.tbSound.Name = "tbSound";
            this.tbSound.ReadOnly = true;
            this.tbSound.Size = new System.Drawing.Size(638, 23);
            this.tbSound.TabIndex = 0;
            this.toolTip1.SetToolTip(this.tbSound, "The sound file to play when alarm is triggered");
            // 
            // tbMessage
            // 
            this.tbMessage.Location = new System.Drawing.Point(9, 24);
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.Size = new System.Drawing.Size(638, 23);
            this.tbMessage.TabIndex = 0;
            this.toolTip1.SetToolTip(this.tbMessage, "The message to display when alarm is triggered");
            // 
            // nudAlarmTime
            // 
            this.nudAlarmTime.Location = new System.Drawing.Point(9, 24);
            this.nudAlarmTime.Margin = new System.Windows.Forms.Padding(4);
            this.nudAlarmTime.Maximum = new decimal(new int[] {
            15000,
            0,
            0,
            0});
            this.nudAlarmTime.Name = "nudAlarmTime";
            this.nudAlarmTime.Size = new System.Drawing.Size(103, 23);
            this.nudAlarmTime.TabIndex = 2;
            this.toolTip1.SetToolTip(this.nudAlarmTime, "how long value has to exceed setpoint (in ms) before alarm is triggered");
            // 
            // cbRearm
            // 
            this.cbRearm.AutoSize = true;
            this.cbRearm.Location = new System.Drawing.Point(25, 28);
            this.cbRearm.Name = "cbRearm";
            this.cbRearm.Size = new System.Drawing.Size(15, 14);
            this.cbRearm.TabIndex = 0;
            this.toolTip1.SetToolTip(this.cbRearm, "If checked then alarm will automatically rearm after value clears the setpoint ot" +
                    "herwise alarm is removed from alarm list");
            this.cbRearm.UseVisualStyleBackColor = true;
            // 
            // cbRender
            // 
            this.cbRender.AutoSize = true;
            this.cbRender.Location = new System.Drawing.Point(28, 28);
            this.cbRender.Name = "cbRender";
            this.cbRender.Size = new System.Drawing.Size(15, 14);
            this.cbRender.TabIndex = 0;
            this.toolTip1.SetToolTip(this.cbRender, "If checked then alarm setpoint will be rendered on graph");
            this.cbRender.UseVisualStyleBackColor = true;
            // 
            // gbMessage
            // 
            this.gbMessage.Controls.Add(this.tbMessage);
            this.gbMessage.Location = new System.Drawing.Point(16, 146);
            this.gbMessage.Name = "gbMessage";
            this.gbMessage.Size = new System.Drawing.Size(655, 59);
            this.gbMessage.TabIndex = 6;
            this.gbMessage.TabStop = false;
            this.gbMessage.Text = "Message";
            // 
            // gbAlarmTime
            // 
            this.gbAlarmTime.Controls.Add(this.nudAlarmTime);
            this.gbAlarmTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.gbAlarmTime.Location = new System.Drawing.Point(400, 15);
            this.gbAlarmTime.Margin = new System.Windows.Forms.Padding(4);
            this.gbAlarmTime.Name = "gbAlarmTime";
            this.gbAlarmTime.Padding = new System.Windows.Forms.Padding(4);
            this.gbAlarmTime.Size = new System.Drawing.Size(120, 59);
            this.gbAlarmTime.TabIndex = 7;
            this.gbAlarmTime.TabStop = false;
            this.gbAlarmTime.Text = "Alarm time";
            // 
            // gbRearm
            // 
            this.gbRearm.Controls.Add(this.cbRearm);
            this.gbRearm.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.gbRearm.Location = new System.Drawing.Point(528, 15);
            this.gbRearm.Margin = new System.Windows.Forms.Padding(4);
            this.gbRearm.Name = "gbRearm";
            this.gbRearm.Padding = new System.Windows.Forms.Padding(4);
            this.gbRearm.Size = new System.Drawing.Size(65, 59);
            this.gbRearm.TabIndex = 8;
            this.gbRearm.TabStop = false;
            this.gbRearm.Text = "Rearm";
            // 
            // btnAccept
            // 
            this.btnAccept.Location = new System.Drawing.Point(212, 218);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(134, 23);
            this.btnAccept.TabIndex = 9;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(386, 218);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(134, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbRender
            // 
            this.gbRender.Controls.Add(this.cbRender);
            this.gbRender.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.gbRender.Location = new System.Drawing.Point(601, 15);
            this.gbRender.Margin = new System.Windows.Forms.Padding(4);
            this.gbRender.Name = "gbRender";
            this.gbRender.Padding = new System.Windows.Forms.Padding(4);
            this.gbRender.Size = new System.Drawing.Size(70, 59);
            this.gbRender.TabIndex = 11;
            this.gbRender.TabStop = false;
            this.gbRender.Text = "Render";
            // 
            // AddViewAlarm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(732, 251);
            this.Controls.Add(this.gbRender);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.gbRearm);
            this.Controls.Add(this.gbAlarmTime);
            this.Controls.Add(this.gbMessage);
            this.Controls.Add(this.gbSound);
            this.Controls.Add(this.gbHysteresis);
            this.Controls.Add(this.gbSetPoint);
            this.Controls.Add(this.gbAlarmType);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddViewAlarm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.gbAlarmType.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSetpoint)).EndInit();
            this.gbSetPoint.ResumeLayout(false);
            this.gbHysteresis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHysteresis)).EndInit();
            this.gbSound.ResumeLayout(false);
            this.gbSound.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAlarmTime)).EndInit();
            this.gbMessage.ResumeLayout(false);
            this.gbMessage.PerformLayout();
            this.gbAlarmTime.ResumeLayout(false);
            this.gbRearm.ResumeLayout(false);
            this.gbRearm.PerformLayout();
            this.gbRender.ResumeLayout(false);
            this.gbRender.PerformLayout();
            this.ResumeLayout(false);

        }
    }
 

}
