/*
 * Fills the four checkboxes from RALSADEXDisableTrims only when ECUFlags[3] is set, and otherwise
 * disables the group box with a tooltip. The three trim boxes share one CheckedChanged handler. It
 * calls the matching WM16MEV method behind the busy dialog, then sets the box from the bit read
 * back. cbDisableTrimsEnabled is disabled and has no handler, so it only displays bit 0.
 */
using System;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// DisableTrims shows the RALSADEX disable trims (bit 0 whether they are enabled, bits 1-3 the
    /// air temperature, water temperature and altitude fuel trims) and switches bits 1-3 in the
    /// ECU. Sibling of GlobalTrims.
    /// </summary>
    public class DisableTrims : System.Windows.Forms.Form
    {
        System.Windows.Forms.GroupBox gbDisableTrims;
        System.Windows.Forms.CheckBox cbDisableTrimsEnabled;
        System.Windows.Forms.CheckBox cbAirTemp;
        System.Windows.Forms.CheckBox cbWaterTemp;
        System.Windows.Forms.CheckBox cbAltitude;
        System.Windows.Forms.ToolTip toolTip1;
        private WM16MEV wm16ev = null;
        // Set to true once loaded; until then the checkbox handlers send nothing
        bool loaded = false;
        private System.ComponentModel.IContainer components = null;

        public DisableTrims(WM16MEV wm16evpassed)
        {
            InitializeComponent();
            this.wm16ev = wm16evpassed;
            // ecuflags[3] tells whether the ECU supports disable trims, as in the poll loop
            if (wm16ev.ECUFlags[3])
            {
                System.Collections.BitArray ba = wm16ev.RALSADEXDisableTrims;
                cbDisableTrimsEnabled.Checked = ba[0];
                cbAirTemp.Checked = ba[1];
                cbWaterTemp.Checked = ba[2];
                cbAltitude.Checked = ba[3];
            }
            else
            {
                this.gbDisableTrims.Enabled = false;
                toolTip1.SetToolTip(gbDisableTrims, "Disabled because ECU does not support feature");
            }
            loaded = true;
        }

        internal void Destroy()
        {
            // Call only when no more clicks can arrive: the handler uses wm16ev without a null
            // check.
            this.wm16ev = null;
        }

        /// <summary>
        /// Sends the new state of the clicked trim to the ECU, then shows the bit read back. As in
        /// GlobalTrims, a failed exchange disables the box for the rest of the dialog's life.
        /// </summary>
        private void cbTrim_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loaded) return;
            CheckBox cb = (CheckBox)sender;
            // Cleared so that writing cb.Checked back below, which raises this event again,
            // returns at the first check instead of sending a second time.
            loaded = false;
            wm16ev.DisplayDialog("Updating disable trims in ECU...", true);

            try
            {
                bool result;
                int bit;
                // The last branch is reached by cbAltitude, the only other box wired to this
                // handler.
                if (cb == cbAirTemp)
                {
                    result = wm16ev.EnableDisableRALSADEXDisableFuelAirTempTrim(cb.Checked);
                    bit = 1;
                }
                else if (cb == cbWaterTemp)
                {
                    result = wm16ev.EnableDisableRALSADEXDisableFuelWaterTempTrim(cb.Checked);
                    bit = 2;
                }
                else
                {
                    result = wm16ev.EnableDisableRALSADEXDisableFuelAltitudeTrim(cb.Checked);
                    bit = 3;
                }
                // Shows the ECU's bit, not the click: if the user checks Water temperature and bit
                // 2 reads back clear, the box unchecks itself.
                cb.Checked = wm16ev.RALSADEXDisableTrims[bit];
                if (!result || !wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                {
                    cb.Enabled = false;
                }
            }
            finally
            {
                wm16ev.DisplayDialog("", false);
                loaded = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so this releases the tooltip with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gbDisableTrims = new System.Windows.Forms.GroupBox();
            this.cbDisableTrimsEnabled = new System.Windows.Forms.CheckBox();
            this.cbAirTemp = new System.Windows.Forms.CheckBox();
            this.cbWaterTemp = new System.Windows.Forms.CheckBox();
            this.cbAltitude = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbDisableTrims.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbDisableTrims
            // 
            this.gbDisableTrims.Controls.Add(this.cbDisableTrimsEnabled);
            this.gbDisableTrims.Controls.Add(this.cbAirTemp);
            this.gbDisableTrims.Controls.Add(this.cbWaterTemp);
            this.gbDisableTrims.Controls.Add(this.cbAltitude);
            this.gbDisableTrims.Location = new System.Drawing.Point(13, 13);
            this.gbDisableTrims.Name = "gbDisableTrims";
            this.gbDisableTrims.Size = new System.Drawing.Size(260, 140);
            this.gbDisableTrims.TabIndex = 0;
            this.gbDisableTrims.TabStop = false;
            this.gbDisableTrims.Text = "Disable fuel trims";
            // 
            // cbDisableTrimsEnabled
            // 
            this.cbDisableTrimsEnabled.AutoSize = true;
            this.cbDisableTrimsEnabled.Enabled = false;
            this.cbDisableTrimsEnabled.Location = new System.Drawing.Point(10, 24);
            this.cbDisableTrimsEnabled.Name = "cbDisableTrimsEnabled";
            this.cbDisableTrimsEnabled.TabIndex = 0;
            this.cbDisableTrimsEnabled.Text = "Disable trims enabled";
            this.toolTip1.SetToolTip(this.cbDisableTrimsEnabled, "Read from the ECU only");
            // 
            // cbAirTemp
            // 
            this.cbAirTemp.AutoSize = true;
            this.cbAirTemp.Location = new System.Drawing.Point(10, 52);
            this.cbAirTemp.Name = "cbAirTemp";
            this.cbAirTemp.TabIndex = 1;
            this.cbAirTemp.Text = "Air temperature trim";
            this.toolTip1.SetToolTip(this.cbAirTemp, "When checked the fuel air temperature trim is disabled");
            this.cbAirTemp.CheckedChanged += new System.EventHandler(this.cbTrim_CheckedChanged);
            // 
            // cbWaterTemp
            // 
            this.cbWaterTemp.AutoSize = true;
            this.cbWaterTemp.Location = new System.Drawing.Point(10, 80);
            this.cbWaterTemp.Name = "cbWaterTemp";
            this.cbWaterTemp.TabIndex = 2;
            this.cbWaterTemp.Text = "Water temperature trim";
            this.toolTip1.SetToolTip(this.cbWaterTemp, "When checked the fuel water temperature trim is disabled");
            this.cbWaterTemp.CheckedChanged += new System.EventHandler(this.cbTrim_CheckedChanged);
            // 
            // cbAltitude
            // 
            this.cbAltitude.AutoSize = true;
            this.cbAltitude.Location = new System.Drawing.Point(10, 108);
            this.cbAltitude.Name = "cbAltitude";
            this.cbAltitude.TabIndex = 3;
            this.cbAltitude.Text = "Altitude trim";
            this.toolTip1.SetToolTip(this.cbAltitude, "When checked the fuel altitude trim is disabled");
            this.cbAltitude.CheckedChanged += new System.EventHandler(this.cbTrim_CheckedChanged);
            // 
            // DisableTrims
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(286, 166);
            this.Controls.Add(this.gbDisableTrims);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisableTrims";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Disable trims";
            this.gbDisableTrims.ResumeLayout(false);
            this.gbDisableTrims.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
