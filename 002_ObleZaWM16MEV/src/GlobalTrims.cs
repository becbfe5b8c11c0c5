/*
 * A Windows Forms dialog that shows and changes four global trims (fuel, vertical cylinder, spark
 * and injection timing) held in the ECU, working only through the WM16MEV object passed to the
 * constructor. The constructor reads the enable bits from RALSADEXGlobalTrims and one signed byte
 * per trim, and disables whole groups when ECUFlags lacks the matching capability bit. After that,
 * each checkbox, up-down arrow or reset button sends one command, reads the ECU's value back, and
 * shows that value instead of what the user asked for. The shared loaded flag is cleared during
 * each exchange, so control updates made by the code do not start another exchange, and each
 * exchange sits between a DisplayDialog show and hide. The current* fields keep the last value
 * read back, so the next arrow click can be turned into an increase or a decrease, and any control
 * whose exchange reports a failure is disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
    /// <summary>
    /// GlobalTrims allows the viewing and setting of the global trim which affects
    /// Fuel values, Vertical Cylinder values, Spark values and Injection timing values.
    /// 
    /// Certain command are enabled/disabled depending the ECU identity
    /// </summary>
    public class GlobalTrims : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each of the four trims has the same set of controls: an outer group, an Enabled
        /// checkbox, a read-only NumericUpDown (range -30 to 30) inside a nested "Trim value"
        /// group, and a Reset button. The three buttons in gbFuelVertCylSpark act on all trims at
        /// once.
        /// </summary>
        System.Windows.Forms.GroupBox gbFuel;
        System.Windows.Forms.GroupBox gbFuelTrimValue;
        System.Windows.Forms.CheckBox cbFuelEnabled;
        System.Windows.Forms.NumericUpDown nudFuelTrim;
        System.Windows.Forms.GroupBox gbVerticalCylinder;
        System.Windows.Forms.GroupBox gbVerticalCylinderTrimValue;
        System.Windows.Forms.NumericUpDown nudVerticalCylinderTrim;
        System.Windows.Forms.CheckBox cbVerticalCylinderEnabled;
        System.Windows.Forms.GroupBox gbSpark;
        System.Windows.Forms.GroupBox gbSparkTrimValue;
        System.Windows.Forms.NumericUpDown nudSparkTrim;
        System.Windows.Forms.CheckBox cbSparkEnabled;
        System.Windows.Forms.ToolTip toolTip1;
        System.Windows.Forms.Button btnFuelReset;
        System.Windows.Forms.Button btnVertCylinderReset;
        System.Windows.Forms.Button btnSparkReset;
        System.Windows.Forms.GroupBox gbFuelVertCylSpark;
        System.Windows.Forms.Button btnFuelVertCylSparkResetAll;
        System.Windows.Forms.Button btnFuelVertCylSparkDisableAll;
        System.Windows.Forms.Button btnFuelVertCylSparkEnableAll;
        System.Windows.Forms.GroupBox gbInjectionTiming;
        System.Windows.Forms.Button btnInjectionTimingReset;
        System.Windows.Forms.GroupBox gbInjectionTimingTrimValue;
        System.Windows.Forms.NumericUpDown nudInjectionTimingTrim;
        System.Windows.Forms.CheckBox cbInjectionTimingEnabled;
        // The wm16ev object
        private WM16MEV wm16ev = null;
        // Used to track the current trim
        int currentfueltrim = 0;
        /// <summary>
        /// These hold the value last read back from the ECU, in signed display form. A ValueChanged
        /// handler compares the control's new value with them to decide whether to ask the ECU to
        /// step up or down, then overwrites them with the value read back.
        /// </summary>
        int currentvertcyltrim = 0;
        int currentsparktrim = 0;
        int currentinjectiontimingtrim = 0;
        // Set to true once loaded
        bool loaded = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates the dialog and loads the current global trims from the ECU
        /// </summary>
        /// <param name="wm16evpassed">The ECU connection object</param>
        public GlobalTrims(WM16MEV wm16evpassed)
        {
            // Required to designer support.
            InitializeComponent();
            // Save the passed object
            this.wm16ev = wm16evpassed;
            // Get the current setttings

            System.Collections.BitArray ba = wm16ev.RALSADEXGlobalTrims;
            // Only bits 2 and 6 of this array are used here. Bit 2 gates every trim group and bit
            // 6 gates injection timing on top of that.
            System.Collections.BitArray ecuflags = wm16ev.ECUFlags;
            // Scratch for each raw trim byte read from the ECU before it is turned into a signed
            // value.
            byte temp = 0;
            // Make sure that the ECU supports these features
            // otherwise they are disabled for the behaviour to
            // be consistent
            if (ecuflags[2])
            {
                // The enable state of each trim is one bit of RALSADEXGlobalTrims: bit 1 is fuel,
                // 2 is spark, 3 is vertical cylinder and 4 is injection timing. The CheckedChanged
                // handlers read back the same indices. Setting Checked here fires CheckedChanged,
                // but loaded is still false, so that handler returns at once.
                cbFuelEnabled.Checked = ba[1];
                // Get the actually value then used that to get the
                // real trim value
                temp = wm16ev.RALSADEXGlobalFuelTrimValue;
                // The raw byte is read as two's complement. For example 0x05 gives 5, and 0xFB
                // (251) gives -(256 - 251) = -5. Setting Value here fires
                // nudFuelTrim_ValueChanged, which only refreshes the tooltip because loaded is
                // still false.
                if (temp > 128)
                {
                    nudFuelTrim.Value = - (256 - temp);
                }
                else
                {
                    nudFuelTrim.Value = temp;
                }
                // This seeds the baseline that the first arrow click is compared against.
                currentfueltrim = (int)nudFuelTrim.Value;
                // The tooltip shows the raw byte in hex and the value times 0.06452 in mS. For -5
                // it reads "0xFB" then "-0.32mS" (-5 × 0.06452 = -0.3226).
                toolTip1.SetToolTip(nudFuelTrim, "0x" + temp.ToString("X2") + "\r\n" + ((float)nudFuelTrim.Value * 0.06452f).ToString("F2") + "mS");

                // Vertical cylinder uses bit 3 for its enable state and the same signed-byte
                // decoding and mS scale as fuel.
                cbVerticalCylinderEnabled.Checked = ba[3];
                temp = wm16ev.RALSADEXGlobalVertCylTrimValue;
                if (temp > 128)
                {
                    nudVerticalCylinderTrim.Value = -(256 - temp);
                }
                else
                {
                    nudVerticalCylinderTrim.Value = temp;
                }
                currentvertcyltrim = (int)nudVerticalCylinderTrim.Value;
                // One step is 0.06452 mS, as in the step and reset handlers.
                toolTip1.SetToolTip(nudVerticalCylinderTrim, "0x" + temp.ToString("X2") + "\r\n" + ((float)nudVerticalCylinderTrim.Value * 0.06452f).ToString("F2") + "mS");

                // Spark uses bit 2 for its enable state. Its value is decoded the same way.
                cbSparkEnabled.Checked = ba[2];
                temp = wm16ev.RALSADEXGlobalSparkTrimValue;
                if (temp > 128)
                {
                    nudSparkTrim.Value = - (256 - temp);
                }
                else
                {
                    nudSparkTrim.Value = temp;
                }
                currentsparktrim = (int)nudSparkTrim.Value;
                // Spark is scaled by 0.5 degrees BTDC per step instead of mS. For example 0x04
                // shows "4" and "2.00 degrees BTDC".
                toolTip1.SetToolTip(nudSparkTrim, "0x" + temp.ToString("X2") + "\r\n" + ((float)nudSparkTrim.Value * 0.5f).ToString("F2") + " degrees BTDC");

                // This group might be missing due to the ECU not supporting the feature
                if (ecuflags[6])
                {
                    // Injection timing is only read when capability bit 6 is also set. Otherwise
                    // its controls keep their designer defaults: unchecked, with value 0.
                    cbInjectionTimingEnabled.Checked = ba[4];
                    temp = wm16ev.RALSADEXGlobalTimingTrimValue;
                    if (temp > 128)
                    {
                        nudInjectionTimingTrim.Value = - (256 - temp);
                    }
                    else
                    {
                        nudInjectionTimingTrim.Value = temp;
                    }
                    // Left at 0 when the feature is unsupported, because this line is then never
                    // reached.
                    currentinjectiontimingtrim = (int)nudInjectionTimingTrim.Value;
                    toolTip1.SetToolTip(nudInjectionTimingTrim, "0x" + temp.ToString("X2") + "\r\n" + ((float)nudInjectionTimingTrim.Value * 0.06452f).ToString("F2") + "mS");
                }
                else
                {
                    // Disabling the outer group disables its checkbox, up-down and reset button
                    // together. The Enable all and Reset all handlers test this Enabled flag to
                    // skip injection timing.
                    this.gbInjectionTiming.Enabled = false;
                    toolTip1.SetToolTip(gbInjectionTiming, "Disabled because ECU does not support feature");
                }
            }
            else
            {
                // When bit 2 is clear no trim is read from the ECU, and every group, including the
                // one with the all-trims buttons, is disabled. As a result no handler here can be
                // triggered by the user.
                this.gbFuel.Enabled = false;
                toolTip1.SetToolTip(gbFuel, "Disabled because ECU does not support feature");
                this.gbInjectionTiming.Enabled = false;
                toolTip1.SetToolTip(gbInjectionTiming, "Disabled because ECU does not support feature");
                this.gbSpark.Enabled = false;
                toolTip1.SetToolTip(gbSpark, "Disabled because ECU does not support feature");
                this.gbVerticalCylinder.Enabled = false;
                toolTip1.SetToolTip(gbVerticalCylinder, "Disabled because ECU does not support feature");
                this.gbFuelVertCylSpark.Enabled = false;
                toolTip1.SetToolTip(gbFuelVertCylSpark, "Disabled because ECU does not support feature");
            }
            // From here on, a user change to any control starts an ECU exchange. Until this line,
            // the value and checkbox assignments above only refreshed tooltips or returned early.
            loaded = true;
        }

        /// <summary>
        /// Drops this form's reference to the ECU object. Every handler below calls through wm16ev,
        /// so none of them may run after this.
        /// </summary>
        internal void Destroy()
        {
            this.wm16ev = null;
        }

        /// <summary>
        /// This handler runs for every change to the value, whether an arrow click or an assignment
        /// made by the code. The loaded flag tells the two apart.
        /// </summary>
        private void nudFuelTrim_ValueChanged(object sender, System.EventArgs e)
        {
            byte nudvalue = 0;
            // The not-loaded branch covers the constructor and the read-back assignment in the
            // loaded branch below. It only re-encodes the shown value as a byte for the tooltip
            // and sends nothing.
            if (!loaded)
            {
                // Get the actually value to be displayed on the box tooltip
                if (nudFuelTrim.Value < 0)
                {
                    // This reverses the signed decoding. For example -5 + 256 = 251, which the
                    // tooltip shows as "0xFB".
                    nudvalue = (byte)(nudFuelTrim.Value + 256);
                }
                else
                {
                    nudvalue = (byte)(nudFuelTrim.Value);
                }
                toolTip1.SetToolTip(nudFuelTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((float)nudFuelTrim.Value * 0.06452f).ToString("F2") + "mS");
            }
            else
            {
                // loaded is cleared before anything else. The read-back assignment to Value below
                // re-enters this handler, and with loaded false it lands in the tooltip-only
                // branch instead of sending a second step.
                loaded = false;

                // The progress dialog is shown before the exchange and always hidden in the
                // finally block, even if a call throws.
                wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

                try
                {
                    // Update the data in the ECU
                    bool result = wm16ev.IncreaseDecreaseRALSADEXGlobalFuelTrim(
                                                (int)nudFuelTrim.Value - currentfueltrim > 0);

                    // Get the actually value to be displayed on the screen and the box tooltip
                    nudvalue = wm16ev.RALSADEXGlobalFuelTrimValue;
                    // The ECU's own value replaces what the user clicked to. For example, if the
                    // box went from 3 to 4 but the ECU reports 0x03, the box snaps back to 3.
                    if (nudvalue > 128)
                    {
                        nudFuelTrim.Value = -(256 - nudvalue);
                    }
                    else
                    {
                        nudFuelTrim.Value = nudvalue;
                    }
                    // Check the transmit/received byte result. If one issue if we misread the
                    // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                    // byte the field is disabled.
                    if (result)
                    {
                        // A command that reports success can still be disabled if either
                        // byte-level transfer flag on the ECU object is false. Nothing in this
                        // form enables the control again.
                        if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                        {
                            this.nudFuelTrim.Enabled = false;
                        }
                    }
                    else
                    {
                        // When the command itself reports failure, the control is disabled without
                        // checking the byte flags.
                        this.nudFuelTrim.Enabled = false;
                    }
                }
                finally
                {
                    // Clear up the dislay dialog
                    wm16ev.DisplayDialog("", false);

                    // Restore
                    loaded = true;
                }
                // This runs only when the try block completed. If a call threw, the finally block
                // still restores loaded, but the tooltip and currentfueltrim are left as they
                // were. The (int) cast gives the same result as the float cast used elsewhere,
                // because the control holds whole numbers.
                toolTip1.SetToolTip(nudFuelTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudFuelTrim.Value * 0.06452f).ToString("F2") + "mS");
                // The next arrow click is compared against the value the ECU reported, not the one
                // the user chose.
                currentfueltrim = (int)nudFuelTrim.Value;
            }
        }

        /// <summary>
        /// Same flow as nudFuelTrim_ValueChanged: tooltip only while not loaded, otherwise one step
        /// command in the direction of the change, followed by a read-back.
        /// </summary>
        private void nudVerticalCylinderTrim_ValueChanged(object sender, System.EventArgs e)
        {
            byte nudvalue = 0;
            // The constructor and the read-back assignment below both arrive here with loaded
            // false.
            if (!loaded)
            {
                // Get the actually value to be displayed on the box tooltip
                if (nudVerticalCylinderTrim.Value < 0)
                {
                    nudvalue = (byte)(nudVerticalCylinderTrim.Value + 256);
                }
                else
                {
                    nudvalue = (byte)(nudVerticalCylinderTrim.Value);
                }
                toolTip1.SetToolTip(nudVerticalCylinderTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudVerticalCylinderTrim.Value * 0.06452f).ToString("F2") + "mS");
            }
            else
            {
                // Cleared so that assigning the read-back value below does not send another step.
                loaded = false;
                // Update the display
                wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

                try
                {
                    // Update the data in the ECU
                    bool result = wm16ev.IncreaseDecreaseRALSADEXGlobalVertCylTrim(
                                                (int)nudVerticalCylinderTrim.Value - currentvertcyltrim > 0);

                    // Get the actually value to be displayed on the screen and the box tooltip
                    nudvalue = wm16ev.RALSADEXGlobalVertCylTrimValue;
                    // Decoded the same way as fuel: 0xFE (254) gives -2.
                    if (nudvalue > 128)
                    {
                        nudVerticalCylinderTrim.Value = -(256 - nudvalue);
                    }
                    else
                    {
                        nudVerticalCylinderTrim.Value = nudvalue;
                    }
                    // Check the transmit/received byte result. If one issue if we misread the
                    // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                    // byte the field is disabled.
                    if (result)
                    {
                        // Either byte-transfer flag being false disables the up-down, just as an
                        // outright failed command does.
                        if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                        {
                            this.nudVerticalCylinderTrim.Enabled = false;
                        }
                    }
                    else
                    {
                        this.nudVerticalCylinderTrim.Enabled = false;
                    }
                }
                finally
                {
                    // Clear up the dislay dialog
                    wm16ev.DisplayDialog("", false);

                    // Restore
                    loaded = true;
                }
                toolTip1.SetToolTip(nudVerticalCylinderTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudVerticalCylinderTrim.Value * 0.06452f).ToString("F2") + "mS");
                // This becomes the baseline for the next up or down decision.
                currentvertcyltrim = (int)nudVerticalCylinderTrim.Value;
            }
        }

        /// <summary>
        /// Same flow as the fuel handler, but the tooltip unit is 0.5 degrees BTDC per step.
        /// </summary>
        private void nudSparkTrim_ValueChanged(object sender, System.EventArgs e)
        {
            byte nudvalue = 0;
            if (!loaded)
            {
                // Get the actually value to be displayed on the box tooltip
                if (nudSparkTrim.Value < 0)
                {
                    nudvalue = (byte)(nudSparkTrim.Value + 256);
                }
                else
                {
                    nudvalue = (byte)(nudSparkTrim.Value);
                }
                // For example -3 encodes to 0xFD and shows "-1.50 degrees BTDC".
                toolTip1.SetToolTip(nudSparkTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudSparkTrim.Value * 0.5f).ToString("F2") + " degrees BTDC");
            }
            else
                {
                // Cleared so that the read-back assignment of Value lands in the tooltip-only
                // branch above.
                loaded = false;
                // Update the display
                wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

                try
                {
                    // Update the data in the ECU
                    bool result = wm16ev.IncreaseDecreaseRALSADEXGlobalSparkTrim(
                                                (int)nudSparkTrim.Value - currentsparktrim > 0);

                    // Get the actually value to be displayed on the screen and the box tooltip
                    nudvalue = wm16ev.RALSADEXGlobalSparkTrimValue;
                    if (nudvalue > 128)
                    {
                        nudSparkTrim.Value = -(256 - nudvalue);
                    }
                    else
                    {
                        nudSparkTrim.Value = nudvalue;
                    }
                    // Check the transmit/received byte result. If one issue if we misread the
                    // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                    // byte the field is disabled.
                    if (result)
                    {
                        if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                        {
                            this.nudSparkTrim.Enabled = false;
                        }
                    }
                    else
                    {
                        this.nudSparkTrim.Enabled = false;
                    }
                }
                finally
                {
                    // Clear up the dislay dialog
                    wm16ev.DisplayDialog("", false);

                    // Restore
                    loaded = true;
                }
                // Tooltip and baseline are updated only after a normal exit from the try block.
                toolTip1.SetToolTip(nudSparkTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudSparkTrim.Value * 0.5f).ToString("F2") + " degrees BTDC");
                currentsparktrim = (int)nudSparkTrim.Value;
            }
        }

        /// <summary>
        /// Same flow as the fuel handler, using the timing trim value and the same mS scale per
        /// step.
        /// </summary>
        private void nudInjectionTimingTrim_ValueChanged(object sender, System.EventArgs e)
        {
            byte nudvalue = 0;
            // While the group is unsupported this branch is the only one that can run, because the
            // up-down is inside a disabled group.
            if (!loaded)
            {
                // Get the actually value to be displayed on the box tooltip
                if (nudInjectionTimingTrim.Value < 0)
                {
                    nudvalue = (byte)(nudInjectionTimingTrim.Value + 256);
                }
                else
                {
                    nudvalue = (byte)(nudInjectionTimingTrim.Value);
                }
                toolTip1.SetToolTip(nudInjectionTimingTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((float)nudInjectionTimingTrim.Value * 0.06452f).ToString("F2") + "mS");
            }
            else
            {
                // Cleared so that assigning the read-back value does not start another step.
                loaded = false;

                wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

                try
                {
                    // Update the data in the ECU
                    bool result = wm16ev.IncreaseDecreaseRALSADEXGlobalInjectionTimingTrim(
                                                (int)nudInjectionTimingTrim.Value - currentinjectiontimingtrim > 0);

                    // Get the actually value to be displayed on the screen and the box tooltip
                    nudvalue = wm16ev.RALSADEXGlobalTimingTrimValue;
                    if (nudvalue > 128)
                    {
                        nudInjectionTimingTrim.Value = -(256 - nudvalue);
                    }
                    else
                    {
                        nudInjectionTimingTrim.Value = nudvalue;
                    }
                    // Check the transmit/received byte result. If one issue if we misread the
                    // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                    // byte the field is disabled.
                    if (result)
                    {
                        if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                        {
                            this.nudInjectionTimingTrim.Enabled = false;
                        }
                    }
                    else
                    {
                        this.nudInjectionTimingTrim.Enabled = false;
                    }
                }
                finally
                {
                    // Clear up the dislay dialog
                    wm16ev.DisplayDialog("", false);

                    // Restore
                    loaded = true;
                }
                // Example: a read-back of 0x02 shows "0x02" and "0.13mS" (2 × 0.06452 = 0.129).
                toolTip1.SetToolTip(nudInjectionTimingTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudInjectionTimingTrim.Value * 0.06452f).ToString("F2") + "mS");
                currentinjectiontimingtrim = (int)nudInjectionTimingTrim.Value;
            }
        }

        /// <summary>
        /// Sends the checkbox's new state as an enable or disable command, then shows the bit the
        /// ECU reports.
        /// </summary>
        private void cbFuelEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            // Programmatic Checked assignments made while loaded is false, in the constructor or
            // in the read-back below, end here with no ECU traffic.
            if (!loaded)
            {
                // Do nothing
                return;
            }
            // Clearing loaded matters for the read-back line below. If the ECU state differs from
            // the click, that assignment flips Checked again and re-enters this handler, which
            // must return instead of sending the opposite command.
            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            // Bit 1 of RALSADEXGlobalTrims is read again after the command, so the box shows what
            // the ECU holds even if the command did not take effect.
            try
            {
                // Update the data in the ECU
                bool result = wm16ev.EnableDisableRALSADEXGlobalFuelTrim(
                                            this.cbFuelEnabled.Checked);
                // Get the actual state and update the display
                this.cbFuelEnabled.Checked = wm16ev.RALSADEXGlobalTrims[1];
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    // Both byte-level flags must be true for the checkbox to stay usable after a
                    // successful command.
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        this.cbFuelEnabled.Enabled = false;
                    }
                }
                else
                {
                    // A failed command disables the checkbox for the rest of this form's life, as
                    // nothing here enables it again.
                    this.cbFuelEnabled.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
        }

        /// <summary>
        /// Same flow as the fuel checkbox, reading back bit 3 of RALSADEXGlobalTrims.
        /// </summary>
        private void cbVerticalCylinderEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            // Returns at once during the constructor and during the read-back assignment inside
            // this handler.
            if (!loaded)
            {
                // Do nothing
                return;
            }
            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.EnableDisableRALSADEXGlobalVertCylTrim(
                                            this.cbVerticalCylinderEnabled.Checked);
                // Get the actual state and update the display
                this.cbVerticalCylinderEnabled.Checked = wm16ev.RALSADEXGlobalTrims[3];
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        this.cbVerticalCylinderEnabled.Enabled = false;
                    }
                }
                else
                {
                    this.cbVerticalCylinderEnabled.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
        }

        /// <summary>
        /// Same flow as the fuel checkbox, reading back bit 2 of RALSADEXGlobalTrims.
        /// </summary>
        private void cbSparkEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loaded)
            {
                // Do nothing
                return;
            }
            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.EnableDisableRALSADEXGlobalSparkTrim(
                                            this.cbSparkEnabled.Checked);
                // Get the actual state and update the display
                this.cbSparkEnabled.Checked = wm16ev.RALSADEXGlobalTrims[2];
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        this.cbSparkEnabled.Enabled = false;
                    }
                }
                else
                {
                    this.cbSparkEnabled.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
        }

        /// <summary>
        /// Same flow as the fuel checkbox, reading back bit 4 of RALSADEXGlobalTrims.
        /// </summary>
        private void cbInjectionTimingEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!loaded)
            {
                // Do nothing
                return;
            }
            loaded = false;

            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.EnableDisableRALSADEXGlobalInjectionTimingTrim(
                                            this.cbInjectionTimingEnabled.Checked);
                // Get the actual state and update the display
                this.cbInjectionTimingEnabled.Checked = wm16ev.RALSADEXGlobalTrims[4];
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        this.cbInjectionTimingEnabled.Enabled = false;
                    }
                }
                else
                {
                    this.cbInjectionTimingEnabled.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
        }

        /// <summary>
        /// Each assignment that actually changes a box fires its CheckedChanged handler, so there
        /// is one full ECU exchange per box, in fuel, vertical cylinder, spark, injection timing
        /// order. A box that is already unchecked raises no event and sends nothing.
        /// </summary>
        private void btnFuelVertCylSparkDisableAll_Click(object sender, System.EventArgs e)
        {
            // If the ECU reports the trim still enabled, the read-back in the handler checks this
            // box again.
            cbFuelEnabled.Checked = false;
            cbVerticalCylinderEnabled.Checked = false;
            cbSparkEnabled.Checked = false;
            // With the feature unsupported this box was never checked, so this assignment changes
            // nothing and sends no command.
            cbInjectionTimingEnabled.Checked = false;
        }

        /// <summary>
        /// As with Disable all, only boxes whose state changes cause an ECU exchange, one per box,
        /// in this order. Injection timing is left alone when its group is disabled.
        /// </summary>
        private void btnFuelVertCylSparkEnableAll_Click(object sender, System.EventArgs e)
        {
            // Each assignment runs a full exchange in the CheckedChanged handler when the box
            // changes. The shown state afterwards is the bit the ECU returns.
            cbFuelEnabled.Checked = true;
            cbVerticalCylinderEnabled.Checked = true;
            cbSparkEnabled.Checked = true;
            if (gbInjectionTiming.Enabled) cbInjectionTimingEnabled.Checked = true;
        }

        /// <summary>
        /// Asks the ECU to reset the fuel trim, then shows and records the value it reports. It
        /// does not assume the result is zero.
        /// </summary>
        private void btnFuelReset_Click(object sender, System.EventArgs e)
        {
            // Skipped while another exchange has loaded cleared. This also covers the direct calls
            // from btnFuelVertCylSparkResetAll_Click.
            if (!loaded)
            {
                // Do nothing
                return;
            }
            byte nudvalue = 0;

            // Cleared so that assigning the read-back value fires nudFuelTrim_ValueChanged in its
            // tooltip-only branch, not as a step command.
            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.ResetRALSADEXGlobalFuelTrim();
                // Get the actually value to be displayed on the screen and the box tooltip
                nudvalue = wm16ev.RALSADEXGlobalFuelTrimValue;
                // For example, a read-back of 0x00 sets the box to 0, and the tooltip below shows
                // "0x00" and "0.00mS". If the box was already 0, no ValueChanged event fires.
                if (nudvalue > 128)
                {
                    nudFuelTrim.Value = -(256 - nudvalue);
                }
                else
                {
                    nudFuelTrim.Value = nudvalue;
                }
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        this.nudFuelTrim.Enabled = false;
                    }
                }
                else
                {
                    this.nudFuelTrim.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
            // Done after finally, so a thrown exception leaves the tooltip and baseline unchanged.
            toolTip1.SetToolTip(nudFuelTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudFuelTrim.Value * 0.06452f).ToString("F2") + "mS");
            // Keeps the baseline in step with the reset value, so the next arrow click from 0 to 1
            // is sent as an increase.
            currentfueltrim = (int)nudFuelTrim.Value;
        }

        /// <summary>
        /// Same flow as the fuel reset, using the vertical cylinder reset command and read-back
        /// value.
        /// </summary>
        private void btnVertCylinderReset_Click(object sender, System.EventArgs e)
        {
            if (!loaded)
            {
                // Do nothing
                return;
            }
            byte nudvalue = 0;

            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.ResetRALSADEXGlobalVertCylTrim();
                // Get the actually value to be displayed on the screen and the box tooltip
                nudvalue = wm16ev.RALSADEXGlobalVertCylTrimValue;
                if (nudvalue > 128)
                {
                    nudVerticalCylinderTrim.Value = -(256 - nudvalue);
                }
                else
                {
                    nudVerticalCylinderTrim.Value = nudvalue;
                }
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        nudVerticalCylinderTrim.Enabled = false;
                    }
                }
                else
                {
                    nudVerticalCylinderTrim.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
            toolTip1.SetToolTip(nudVerticalCylinderTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudVerticalCylinderTrim.Value * 0.06452f).ToString("F2") + "mS");
            currentvertcyltrim = (int)nudVerticalCylinderTrim.Value;
        }

        /// <summary>
        /// Same flow as the fuel reset. The tooltip uses 0.5 degrees BTDC per step.
        /// </summary>
        private void btnSparkReset_Click(object sender, System.EventArgs e)
        {
            if (!loaded)
            {
                // Do nothing
                return;
            }
            byte nudvalue = 0;

            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.ResetRALSADEXGlobalSparkTrim();
                // Get the actually value to be displayed on the screen and the box tooltip
                nudvalue = wm16ev.RALSADEXGlobalSparkTrimValue;
                if (nudvalue > 128)
                {
                    nudSparkTrim.Value = -(256 - nudvalue);
                }
                else
                {
                    nudSparkTrim.Value = nudvalue;
                }
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        nudSparkTrim.Enabled = false;
                    }
                }
                else
                {
                    nudSparkTrim.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
            toolTip1.SetToolTip(nudSparkTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudSparkTrim.Value * 0.5f).ToString("F2") + " degrees BTDC");
            currentsparktrim = (int)nudSparkTrim.Value;
        }

        /// <summary>
        /// Same flow as the fuel reset. It is only reachable when the injection timing group is
        /// enabled, or through Reset all, which checks that first.
        /// </summary>
        private void btnInjectionTimingReset_Click(object sender, System.EventArgs e)
        {
            if (!loaded)
            {
                // Do nothing
                return;
            }
            byte nudvalue = 0;

            loaded = false;
            // Update the display
            wm16ev.DisplayDialog("Updating Global trims in ECU...", true);

            try
            {
                // Update the data in the ECU
                bool result = wm16ev.ResetRALSADEXGlobalInjectionTimingTrim();
                // Get the actually value to be displayed on the screen and the box tooltip
                nudvalue = wm16ev.RALSADEXGlobalTimingTrimValue;
                if (nudvalue > 128)
                {
                    nudInjectionTimingTrim.Value = -(256 - nudvalue);
                }
                else
                {
                    nudInjectionTimingTrim.Value = nudvalue;
                }
                // Check the transmit/received byte result. If one issue if we misread the
                // ECU we could set a byte to the wrong value. Thus since we cannot trust the
                // byte the field is disabled.
                if (result)
                {
                    if (!wm16ev.ReceivedByteResult || !wm16ev.TransmitByteResult)
                    {
                        nudInjectionTimingTrim.Enabled = false;
                    }
                }
                else
                {
                    nudInjectionTimingTrim.Enabled = false;
                }
            }
            finally
            {
                // Clear up the dislay dialog
                wm16ev.DisplayDialog("", false);

                // Restore
                loaded = true;
            }
            toolTip1.SetToolTip(nudInjectionTimingTrim, "0x" + nudvalue.ToString("X2") + "\r\n" + ((int)nudInjectionTimingTrim.Value * 0.06452f).ToString("F2") + "mS");
            currentinjectiontimingtrim = (int)nudInjectionTimingTrim.Value;
        }

        /// <summary>
        /// Runs the individual reset handlers one after another, each with its own progress dialog
        /// and exchange. The handlers do not use the null sender or event arguments.
        /// </summary>
        private void btnFuelVertCylSparkResetAll_Click(object sender, System.EventArgs e)
        {
            // Each call checks loaded itself, so a reset is skipped if an exchange is still marked
            // as running.
            btnFuelReset_Click(null, null);
            btnVertCylinderReset_Click(null, null);
            btnSparkReset_Click(null, null);
            // Injection timing is reset only when its group is enabled, which requires both
            // capability bits 2 and 6 at construction.
            if (gbInjectionTiming.Enabled) btnInjectionTimingReset_Click(null, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, which InitializeComponent created with this container, so
            // disposing it also releases the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalTrims));
            this.gbFuel = new System.Windows.Forms.GroupBox();
            this.btnFuelReset = new System.Windows.Forms.Button();
            this.gbFuelTrimValue = new System.Windows.Forms.GroupBox();
            this.nudFuelTrim = new System.Windows.Forms.NumericUpDown();
            this.cbFuelEnabled = new System.Windows.Forms.CheckBox();
            this.gbVerticalCylinder = new System.Windows.Forms.GroupBox();
            this.btnVertCylinderReset = new System.Windows.Forms.Button();
            this.gbVerticalCylinderTrimValue = new System.Windows.Forms.GroupBox();
            this.nudVerticalCylinderTrim = new System.Windows.Forms.NumericUpDown();
            this.cbVerticalCylinderEnabled = new System.Windows.Forms.CheckBox();
            this.gbSpark = new System.Windows.Forms.GroupBox();
            this.btnSparkReset = new System.Windows.Forms.Button();
            this.gbSparkTrimValue = new System.Windows.Forms.GroupBox();
            this.nudSparkTrim = new System.Windows.Forms.NumericUpDown();
            this.cbSparkEnabled = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnFuelVertCylSparkResetAll = new System.Windows.Forms.Button();
            this.btnFuelVertCylSparkDisableAll = new System.Windows.Forms.Button();
            this.btnFuelVertCylSparkEnableAll = new System.Windows.Forms.Button();
            this.gbFuelVertCylSpark = new System.Windows.Forms.GroupBox();
            this.gbInjectionTiming = new System.Windows.Forms.GroupBox();
            this.btnInjectionTimingReset = new System.Windows.Forms.Button();
            this.gbInjectionTimingTrimValue = new System.Windows.Forms.GroupBox();
            this.nudInjectionTimingTrim = new System.Windows.Forms.NumericUpDown();
            this.cbInjectionTimingEnabled = new System.Windows.Forms.CheckBox();
            this.gbFuel.SuspendLayout();
            this.gbFuelTrimValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFuelTrim)).BeginInit();
            this.gbVerticalCylinder.SuspendLayout();
            this.gbVerticalCylinderTrimValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVerticalCylinderTrim)).BeginInit();
            this.gbSpark.SuspendLayout();
            this.gbSparkTrimValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSparkTrim)).BeginInit();
            this.gbFuelVertCylSpark.SuspendLayout();
            this.gbInjectionTiming.SuspendLayout();
            this.gbInjectionTimingTrimValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInjectionTimingTrim)).BeginInit();
            this.SuspendLayout();
            // 
            // gbFuel
            // 
            this.gbFuel.Controls.Add(this.btnFuelReset);
            this.gbFuel.Controls.Add(this.gbFuelTrimValue);
            this.gbFuel.Controls.Add(this.cbFuelEnabled);
            this.gbFuel.Location = new System.Drawing.Point(13, 13);
            this.gbFuel.Margin = new System.Windows.Forms.Padding(4);
            this.gbFuel.Name = "gbFuel";
            this.gbFuel.Padding = new System.Windows.Forms.Padding(4);
            this.gbFuel.Size = new System.Drawing.Size(103, 137);
            this.gbFuel.TabIndex = 0;
            this.gbFuel.TabStop = false;
            this.gbFuel.Text = "Fuel";
            this.toolTip1.SetToolTip(this.gbFuel, "This global trim is applied to the fuel value retrieved from the fuel table befor" +
        "e any calculations are done it");
            // 
            // btnFuelReset
            // 
            this.btnFuelReset.Location = new System.Drawing.Point(7, 107);
            this.btnFuelReset.Name = "btnFuelReset";
            this.btnFuelReset.Size = new System.Drawing.Size(89, 23);
            this.btnFuelReset.TabIndex = 3;
            this.btnFuelReset.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnFuelReset, "Resets the fuel trim value to 0");
            this.btnFuelReset.UseVisualStyleBackColor = true;
            this.btnFuelReset.Click += new System.EventHandler(this.btnFuelReset_Click);
            // 
            // gbFuelTrimValue
            // 
            this.gbFuelTrimValue.Controls.Add(this.nudFuelTrim);
            this.gbFuelTrimValue.Location = new System.Drawing.Point(7, 50);
            this.gbFuelTrimValue.Name = "gbFuelTrimValue";
            this.gbFuelTrimValue.Size = new System.Drawing.Size(89, 51);
            this.gbFuelTrimValue.TabIndex = 1;
            this.gbFuelTrimValue.TabStop = false;
            this.gbFuelTrimValue.Text = "Trim value";
            // 
            // nudFuelTrim
            // 
            this.nudFuelTrim.Location = new System.Drawing.Point(6, 22);
            this.nudFuelTrim.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudFuelTrim.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.nudFuelTrim.Name = "nudFuelTrim";
            this.nudFuelTrim.ReadOnly = true;
            this.nudFuelTrim.Size = new System.Drawing.Size(77, 23);
            this.nudFuelTrim.TabIndex = 1;
            this.nudFuelTrim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudFuelTrim.ValueChanged += new System.EventHandler(this.nudFuelTrim_ValueChanged);
            // 
            // cbFuelEnabled
            // 
            this.cbFuelEnabled.AutoSize = true;
            this.cbFuelEnabled.Location = new System.Drawing.Point(7, 23);
            this.cbFuelEnabled.Name = "cbFuelEnabled";
            this.cbFuelEnabled.Size = new System.Drawing.Size(79, 21);
            this.cbFuelEnabled.TabIndex = 0;
            this.cbFuelEnabled.Text = "Enabled";
            this.toolTip1.SetToolTip(this.cbFuelEnabled, "When checked the fuel global trim is enabled");
            this.cbFuelEnabled.UseVisualStyleBackColor = true;
            this.cbFuelEnabled.CheckedChanged += new System.EventHandler(this.cbFuelEnabled_CheckedChanged);
            // 
            // gbVerticalCylinder
            // 
            this.gbVerticalCylinder.Controls.Add(this.btnVertCylinderReset);
            this.gbVerticalCylinder.Controls.Add(this.gbVerticalCylinderTrimValue);
            this.gbVerticalCylinder.Controls.Add(this.cbVerticalCylinderEnabled);
            this.gbVerticalCylinder.Location = new System.Drawing.Point(124, 13);
            this.gbVerticalCylinder.Margin = new System.Windows.Forms.Padding(4);
            this.gbVerticalCylinder.Name = "gbVerticalCylinder";
            this.gbVerticalCylinder.Padding = new System.Windows.Forms.Padding(4);
            this.gbVerticalCylinder.Size = new System.Drawing.Size(103, 137);
            this.gbVerticalCylinder.TabIndex = 1;
            this.gbVerticalCylinder.TabStop = false;
            this.gbVerticalCylinder.Text = "Vert cylinder";
            this.toolTip1.SetToolTip(this.gbVerticalCylinder, "This global trim is applied to the vertical cylinder offset value retrieved from t" +
        "he vertical cylinder offset table before any calculations are done it");
            // 
            // btnVertCylinderReset
            // 
            this.btnVertCylinderReset.Location = new System.Drawing.Point(7, 107);
            this.btnVertCylinderReset.Name = "btnVertCylinderReset";
            this.btnVertCylinderReset.Size = new System.Drawing.Size(89, 23);
            this.btnVertCylinderReset.TabIndex = 4;
            this.btnVertCylinderReset.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnVertCylinderReset, "Resets the fuel trim value to 0");
            this.btnVertCylinderReset.UseVisualStyleBackColor = true;
            this.btnVertCylinderReset.Click += new System.EventHandler(this.btnVertCylinderReset_Click);
            // 
            // gbVerticalCylinderTrimValue
            // 
            this.gbVerticalCylinderTrimValue.Controls.Add(this.nudVerticalCylinderTrim);
            this.gbVerticalCylinderTrimValue.Location = new System.Drawing.Point(7, 50);
            this.gbVerticalCylinderTrimValue.Name = "gbVerticalCylinderTrimValue";
            this.gbVerticalCylinderTrimValue.Size = new System.Drawing.Size(89, 51);
            this.gbVerticalCylinderTrimValue.TabIndex = 1;
            this.gbVerticalCylinderTrimValue.TabStop = false;
            this.gbVerticalCylinderTrimValue.Text = "Trim value";
            // 
            // nudVerticalCylinderTrim
            // 
            this.nudVerticalCylinderTrim.Location = new System.Drawing.Point(6, 22);
            this.nudVerticalCylinderTrim.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudVerticalCylinderTrim.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.nudVerticalCylinderTrim.Name = "nudVerticalCylinderTrim";
            this.nudVerticalCylinderTrim.ReadOnly = true;
            this.nudVerticalCylinderTrim.Size = new System.Drawing.Size(77, 23);
            this.nudVerticalCylinderTrim.TabIndex = 1;
            this.nudVerticalCylinderTrim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudVerticalCylinderTrim.ValueChanged += new System.EventHandler(this.nudVerticalCylinderTrim_ValueChanged);
            // 
            // cbVerticalCylinderEnabled
            // 
            this.cbVerticalCylinderEnabled.AutoSize = true;
            this.cbVerticalCylinderEnabled.Location = new System.Drawing.Point(7, 23);
            this.cbVerticalCylinderEnabled.Name = "cbVerticalCylinderEnabled";
            this.cbVerticalCylinderEnabled.Size = new System.Drawing.Size(79, 21);
            this.cbVerticalCylinderEnabled.TabIndex = 0;
            this.cbVerticalCylinderEnabled.Text = "Enabled";
            this.toolTip1.SetToolTip(this.cbVerticalCylinderEnabled, "When checked the vertical cylinder global trim is enabled");
            this.cbVerticalCylinderEnabled.UseVisualStyleBackColor = true;
            this.cbVerticalCylinderEnabled.CheckedChanged += new System.EventHandler(this.cbVerticalCylinderEnabled_CheckedChanged);
            // 
            // gbSpark
            // 
            this.gbSpark.Controls.Add(this.btnSparkReset);
            this.gbSpark.Controls.Add(this.gbSparkTrimValue);
            this.gbSpark.Controls.Add(this.cbSparkEnabled);
            this.gbSpark.Location = new System.Drawing.Point(235, 13);
            this.gbSpark.Margin = new System.Windows.Forms.Padding(4);
            this.gbSpark.Name = "gbSpark";
            this.gbSpark.Padding = new System.Windows.Forms.Padding(4);
            this.gbSpark.Size = new System.Drawing.Size(103, 137);
            this.gbSpark.TabIndex = 2;
            this.gbSpark.TabStop = false;
            this.gbSpark.Text = "Spark";
            this.toolTip1.SetToolTip(this.gbSpark, "This global trim is applied to the spark value retrieved from the spark table bef" +
        "ore any calculations are done it");
            // 
            // btnSparkReset
            // 
            this.btnSparkReset.Location = new System.Drawing.Point(7, 107);
            this.btnSparkReset.Name = "btnSparkReset";
            this.btnSparkReset.Size = new System.Drawing.Size(89, 23);
            this.btnSparkReset.TabIndex = 5;
            this.btnSparkReset.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnSparkReset, "Resets the fuel trim value to 0");
            this.btnSparkReset.UseVisualStyleBackColor = true;
            this.btnSparkReset.Click += new System.EventHandler(this.btnSparkReset_Click);
            // 
            // gbSparkTrimValue
            // 
            this.gbSparkTrimValue.Controls.Add(this.nudSparkTrim);
            this.gbSparkTrimValue.Location = new System.Drawing.Point(7, 50);
            this.gbSparkTrimValue.Name = "gbSparkTrimValue";
            this.gbSparkTrimValue.Size = new System.Drawing.Size(89, 51);
            this.gbSparkTrimValue.TabIndex = 1;
            this.gbSparkTrimValue.TabStop = false;
            this.gbSparkTrimValue.Text = "Trim value";
            // 
            // nudSparkTrim
            // 
            this.nudSparkTrim.Location = new System.Drawing.Point(6, 22);
            this.nudSparkTrim.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudSparkTrim.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.nudSparkTrim.Name = "nudSparkTrim";
            this.nudSparkTrim.ReadOnly = true;
            this.nudSparkTrim.Size = new System.Drawing.Size(77, 23);
            this.nudSparkTrim.TabIndex = 1;
            this.nudSparkTrim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudSparkTrim.ValueChanged += new System.EventHandler(this.nudSparkTrim_ValueChanged);
            // 
            // cbSparkEnabled
            // 
            this.cbSparkEnabled.AutoSize = true;
            this.cbSparkEnabled.Location = new System.Drawing.Point(7, 23);
            this.cbSparkEnabled.Name = "cbSparkEnabled";
            this.cbSparkEnabled.Size = new System.Drawing.Size(79, 21);
            this.cbSparkEnabled.TabIndex = 0;
            this.cbSparkEnabled.Text = "Enabled";
            this.toolTip1.SetToolTip(this.cbSparkEnabled, "When checked the spark global trim is enabled");
            this.cbSparkEnabled.UseVisualStyleBackColor = true;
            this.cbSparkEnabled.CheckedChanged += new System.EventHandler(this.cbSparkEnabled_CheckedChanged);
            // 
            // btnFuelVertCylSparkResetAll
            // 
            this.btnFuelVertCylSparkResetAll.Location = new System.Drawing.Point(7, 79);
            this.btnFuelVertCylSparkResetAll.Name = "btnFuelVertCylSparkResetAll";
            this.btnFuelVertCylSparkResetAll.Size = new System.Drawing.Size(422, 23);
            this.btnFuelVertCylSparkResetAll.TabIndex = 4;
            this.btnFuelVertCylSparkResetAll.Text = "Reset all";
            this.toolTip1.SetToolTip(this.btnFuelVertCylSparkResetAll, "Resets the fuel, vertical cylinder, and spark global trims to 0");
            this.btnFuelVertCylSparkResetAll.UseVisualStyleBackColor = true;
            this.btnFuelVertCylSparkResetAll.Click += new System.EventHandler(this.btnFuelVertCylSparkResetAll_Click);
            // 
            // btnFuelVertCylSparkDisableAll
            // 
            this.btnFuelVertCylSparkDisableAll.Location = new System.Drawing.Point(7, 21);
            this.btnFuelVertCylSparkDisableAll.Name = "btnFuelVertCylSparkDisableAll";
            this.btnFuelVertCylSparkDisableAll.Size = new System.Drawing.Size(422, 23);
            this.btnFuelVertCylSparkDisableAll.TabIndex = 5;
            this.btnFuelVertCylSparkDisableAll.Text = "Disable all";
            this.toolTip1.SetToolTip(this.btnFuelVertCylSparkDisableAll, "Disables the fuel, vertical cylinder, and spark global trims");
            this.btnFuelVertCylSparkDisableAll.UseVisualStyleBackColor = true;
            this.btnFuelVertCylSparkDisableAll.Click += new System.EventHandler(this.btnFuelVertCylSparkDisableAll_Click);
            // 
            // btnFuelVertCylSparkEnableAll
            // 
            this.btnFuelVertCylSparkEnableAll.Location = new System.Drawing.Point(7, 50);
            this.btnFuelVertCylSparkEnableAll.Name = "btnFuelVertCylSparkEnableAll";
            this.btnFuelVertCylSparkEnableAll.Size = new System.Drawing.Size(422, 23);
            this.btnFuelVertCylSparkEnableAll.TabIndex = 6;
            this.btnFuelVertCylSparkEnableAll.Text = "Enable all";
            this.toolTip1.SetToolTip(this.btnFuelVertCylSparkEnableAll, "Enables the fuel, vertical cylinder, and spark global trims");
            this.btnFuelVertCylSparkEnableAll.UseVisualStyleBackColor = true;
            this.btnFuelVertCylSparkEnableAll.Click += new System.EventHandler(this.btnFuelVertCylSparkEnableAll_Click);
            // 
            // gbFuelVertCylSpark
            // 
            this.gbFuelVertCylSpark.Controls.Add(this.btnFuelVertCylSparkEnableAll);
            this.gbFuelVertCylSpark.Controls.Add(this.btnFuelVertCylSparkDisableAll);
            this.gbFuelVertCylSpark.Controls.Add(this.btnFuelVertCylSparkResetAll);
            this.gbFuelVertCylSpark.Location = new System.Drawing.Point(13, 157);
            this.gbFuelVertCylSpark.Name = "gbFuelVertCylSpark";
            this.gbFuelVertCylSpark.Size = new System.Drawing.Size(436, 111);
            this.gbFuelVertCylSpark.TabIndex = 3;
            this.gbFuelVertCylSpark.TabStop = false;
            this.gbFuelVertCylSpark.Text = "Fuel, Vert cylinder, Spark, and Injection timing";
            // 
            // gbInjectionTiming
            // 
            this.gbInjectionTiming.Controls.Add(this.btnInjectionTimingReset);
            this.gbInjectionTiming.Controls.Add(this.gbInjectionTimingTrimValue);
            this.gbInjectionTiming.Controls.Add(this.cbInjectionTimingEnabled);
            this.gbInjectionTiming.Location = new System.Drawing.Point(346, 13);
            this.gbInjectionTiming.Margin = new System.Windows.Forms.Padding(4);
            this.gbInjectionTiming.Name = "gbInjectionTiming";
            this.gbInjectionTiming.Padding = new System.Windows.Forms.Padding(4);
            this.gbInjectionTiming.Size = new System.Drawing.Size(103, 137);
            this.gbInjectionTiming.TabIndex = 4;
            this.gbInjectionTiming.TabStop = false;
            this.gbInjectionTiming.Text = "Timing";
            this.toolTip1.SetToolTip(this.gbInjectionTiming, "This global trim is applied to the injection timing value retrieved from the inje" +
        "ction timing table before any calculations are done it");
            // 
            // btnInjectionTimingReset
            // 
            this.btnInjectionTimingReset.Location = new System.Drawing.Point(7, 107);
            this.btnInjectionTimingReset.Name = "btnInjectionTimingReset";
            this.btnInjectionTimingReset.Size = new System.Drawing.Size(89, 23);
            this.btnInjectionTimingReset.TabIndex = 5;
            this.btnInjectionTimingReset.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnInjectionTimingReset, "Resets the fuel trim value to 0");
            this.btnInjectionTimingReset.UseVisualStyleBackColor = true;
            this.btnInjectionTimingReset.Click += new System.EventHandler(this.btnInjectionTimingReset_Click);
            // 
            // gbInjectionTimingTrimValue
            // 
            this.gbInjectionTimingTrimValue.Controls.Add(this.nudInjectionTimingTrim);
            this.gbInjectionTimingTrimValue.Location = new System.Drawing.Point(7, 50);
            this.gbInjectionTimingTrimValue.Name = "gbInjectionTimingTrimValue";
            this.gbInjectionTimingTrimValue.Size = new System.Drawing.Size(89, 51);
            this.gbInjectionTimingTrimValue.TabIndex = 1;
            this.gbInjectionTimingTrimValue.TabStop = false;
            this.gbInjectionTimingTrimValue.Text = "Trim value";
            // 
            // nudInjectionTimingTrim
            // 
            this.nudInjectionTimingTrim.Location = new System.Drawing.Point(6, 22);
            this.nudInjectionTimingTrim.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudInjectionTimingTrim.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            -2147483648});
            this.nudInjectionTimingTrim.Name = "nudInjectionTimingTrim";
            this.nudInjectionTimingTrim.ReadOnly = true;
            this.nudInjectionTimingTrim.Size = new System.Drawing.Size(77, 23);
            this.nudInjectionTimingTrim.TabIndex = 1;
            this.nudInjectionTimingTrim.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudInjectionTimingTrim.ValueChanged += new System.EventHandler(this.nudInjectionTimingTrim_ValueChanged);
            // 
            // cbInjectionTimingEnabled
            // 
            this.cbInjectionTimingEnabled.AutoSize = true;
            this.cbInjectionTimingEnabled.Location = new System.Drawing.Point(7, 23);
            this.cbInjectionTimingEnabled.Name = "cbInjectionTimingEnabled";
            this.cbInjectionTimingEnabled.Size = new System.Drawing.Size(79, 21);
            this.cbInjectionTimingEnabled.TabIndex = 0;
            this.cbInjectionTimingEnabled.Text = "Enabled";
            this.toolTip1.SetToolTip(this.cbInjectionTimingEnabled, "When checked the spark global trim is enabled");
            this.cbInjectionTimingEnabled.UseVisualStyleBackColor = true;
            this.cbInjectionTimingEnabled.CheckedChanged += new System.EventHandler(this.cbInjectionTimingEnabled_CheckedChanged);
            // 
            // GlobalTrims
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 280);
            this.Controls.Add(this.gbInjectionTiming);
            this.Controls.Add(this.gbFuelVertCylSpark);
            this.Controls.Add(this.gbSpark);
            this.Controls.Add(this.gbVerticalCylinder);
            this.Controls.Add(this.gbFuel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalTrims";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Global trims";
            this.gbFuel.ResumeLayout(false);
            this.gbFuel.PerformLayout();
            this.gbFuelTrimValue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFuelTrim)).EndInit();
            this.gbVerticalCylinder.ResumeLayout(false);
            this.gbVerticalCylinder.PerformLayout();
            this.gbVerticalCylinderTrimValue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVerticalCylinderTrim)).EndInit();
            this.gbSpark.ResumeLayout(false);
            this.gbSpark.PerformLayout();
            this.gbSparkTrimValue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSparkTrim)).EndInit();
            this.gbFuelVertCylSpark.ResumeLayout(false);
            this.gbInjectionTiming.ResumeLayout(false);
            this.gbInjectionTiming.PerformLayout();
            this.gbInjectionTimingTrimValue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudInjectionTimingTrim)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
