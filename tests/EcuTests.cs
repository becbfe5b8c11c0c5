/*
 * Drives the program's window against the Ecu class behind COM1. Each connect writes an ECU
 * description to a temporary file and names it in WM16MEV_ECU_FILE, and the ECU reads that file
 * when the port opens. Handlers that show a modal box start through Begin, and the test then reads
 * the box by its title. Tests that connect end with Disconnect, which waits for a closed port and
 * an empty RPM box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObleZa.WM16MEV;
using Xunit;

namespace WM16MEV.Tests
{
    // ECU jobs through the program's window and SerialComms, against the stand-in ECU behind COM1.
    public class EcuTests
    {
        /// <summary>
        /// The base ECU, which tests extend. Each name=value line overwrites its state entry, so an
        /// appended line such as battery=0xC8 wins over this one. Only four EEPROM bytes are given;
        /// the other 508 stay 0xFF.
        /// </summary>
        const string Ecu = "iso=20 6B 35 31\npart=RAL_UM999X\nbattery=0xE0\nrpm_period=3000\npressure=0xFA\nfgstat=0x06\nralsadex=0x21\n" +
            "err_in=0x10\nsign_in=0x10\nverr_out=0x02\ntrims=0x17\nfuel_trim=5\nspark_trim=-3\neeprom=52 41 4C 53\n";
        static readonly string EcuFile = Path.Combine(Path.GetTempPath(), "ecutests-ecu.txt");

        static string Text(string name)
        {
            // Status-bar labels and menu items are ToolStripItems, not Controls, so they need the
            // first branch.
            return TheProgram.Ui(() => TheProgram.Field<object>(name) is ToolStripItem t ? t.Text : TheProgram.Field<Control>(name).Text);
        }

        // Runs on the UI thread without waiting, for what shows a modal window.
        internal static void Begin(Action a)
        {
            // BeginInvoke returns at once, so the test thread stays free to find and answer the
            // modal window the action opens.
            TheProgram.Form.BeginInvoke(a);
        }

        internal static void Begin(string handler)
        {
            Begin(() => TheProgram.Form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(TheProgram.Form, new object[] { null, EventArgs.Empty }));
        }

        // Ticks COM1 with the ECU described by ecu, as a user does; wait: until values show.
        internal static void Connect(string ecu, bool wait = true)
        {
            Disconnect();
            File.WriteAllText(EcuFile, ecu);
            // The ECU constructor reads this variable when the port opens, which happens only once
            // the item is ticked below.
            Environment.SetEnvironmentVariable("WM16MEV_ECU_FILE", EcuFile);
            // The handler toggles the setting, so it is called only while the setting is on, which
            // leaves error checking at init off.
            if (TheProgram.Field<bool>("check_for_ecu_errors_when_connected")) TheProgram.Call("tsmiECUErrorsCheckForECUErrorsAtInit_Click", null, EventArgs.Empty);
            CheckedListBox clb = TheProgram.Field<CheckedListBox>("clbAvailable_Comm_Ports");
            Begin(() => { clb.SelectedIndex = 0; clb.SetItemChecked(0, true); });
            if (!wait) return;
            // The poll time shows after the first pass; the values follow on the next update.
            Assert.True(TheProgram.WaitFor(() => Text("tbPollECU").EndsWith("ms")), "no values");
            System.Threading.Thread.Sleep(100);
        }

        internal static void Disconnect()
        {
            // Unticking goes through the UI thread; when the port is already closed, only the wait
            // below runs.
            if (TheProgram.Field<SerialComms>("serial_comms").CommPortIsOpen)
                Begin(() => TheProgram.Field<CheckedListBox>("clbAvailable_Comm_Ports").SetItemChecked(0, false));
            Assert.True(TheProgram.WaitFor(() => !TheProgram.Field<SerialComms>("serial_comms").CommPortIsOpen && Text("tbRPM") == ""));
            // The connect handler's wait loop unchecks the port once more as it ends; let it end first.
            System.Threading.Thread.Sleep(300);
        }

        [Fact]
        public void Connect_ShowsIsoPartAndInitialized_UncheckCloses()
        {
            // Filling the list asks the port for its names, and the only name it gives is COM1.
            TheProgram.Call("btnSelect_Comm_Port_Click", null, EventArgs.Empty);
            Assert.Equal(new object[] { "COM1" }, TheProgram.Ui(() => TheProgram.Field<CheckedListBox>("clbAvailable_Comm_Ports").Items.Cast<object>().ToArray()));
            Connect(Ecu);
            Assert.Equal("ISO: 20-6B-35-31", Text("tsslIsoCode"));
            // The ECU pads the part number to 11 characters, one per request 0x17 to 0x21, so the
            // 10-character RAL_UM999X gains a trailing space.
            Assert.Equal("Part #: RAL_UM999X ", Text("tsslRepairCode"));
            Assert.Equal("ECU initialized: Yes", Text("tsslECUInitialized"));
            Disconnect();
            Assert.Equal("ISO: ", Text("tsslIsoCode"));
        }

        [Fact]
        public void LiveValues_ShowTheEcuValuesConverted_PollingCheckboxStops()
        {
            // The asserted values work out as follows: battery 0xC8 is 200, shown as 12.50 (200 /
            // 16); rpm_period 1500 gives 10000 (15,000,000 / 1500); the base pressure 0xFA is 250,
            // shown as 750 mmHg; h_inj 2000 gives 4.00 ms.
            Connect(Ecu + "battery=0xC8\nrpm_period=1500\nair=0x4B\nh_inj=2000\n");
            Assert.Equal("12.50Vdc", Text("tbBatteryVoltage"));
            Assert.Equal("10000.00", Text("tbRPM"));
            Assert.Equal("750.00mmHg", Text("tbMAP"));
            Assert.StartsWith("20.00", Text("tbAirTemp"));
            Assert.Equal("4.00ms", Text("tbHorizontalInjectorDuration"));
            Assert.EndsWith("ms", Text("tbPollECU"));
            // Unticking master polling makes the poll time read DISABLED; polling is ticked again
            // before the disconnect so later tests poll.
            TheProgram.Ui(() => TheProgram.Field<CheckBox>("cbMasterPollingEnabled").Checked = false);
            Assert.True(TheProgram.WaitFor(() => Text("tbPollECU") == "DISABLED"));
            TheProgram.Ui(() => TheProgram.Field<CheckBox>("cbMasterPollingEnabled").Checked = true);
            Disconnect();
        }

        [Fact]
        public void EcuErrors_ListTheEcuErrorsAndSigns()
        {
            Connect(Ecu);
            Begin("tsmiECUErrorsCheckForECUErrors_Click");
            // The base ECU sets err_in and sign_in to 0x10 and verr_out to 0x02. The other four of
            // the six error bytes are zero, and each of them gives one "no errors found".
            string s = TheProgram.Box("ECU errors");
            Assert.Contains("Input errors:\r\nAir Temperature Sensor\r\n\tAir Temperature Sensor shorted to Gnd\r\n", s);
            Assert.Contains("Output errors:\r\nIgnition Coil 1\r\n\tCoil 1 Shorted to Gnd\r\n", s);
            Assert.Equal(4, s.Split(new[] { "no errors found" }, StringSplitOptions.None).Length - 1);
            Disconnect();
        }

        [Theory]
        [InlineData("link=1", "tsmiECUHotConnectSlow_Click", "ISO: 00-00-00-00")]
        [InlineData("link=2", "tsmiECUHotConnectFast_Click", "ISO: 20-6B-35-31")]
        public void HotConnect_InitializesAnAwakeEcu(string link, string handler, string iso)
        {
            // With link 1 or 2 the ECU starts awake, and DtrRaised schedules no wakeup frame, so
            // the program waits until a hot connect is chosen. Link 2 also sets the ECU's baud
            // rate to 7812 instead of 1200.
            Connect(Ecu + link, false);
            Assert.True(TheProgram.WaitFor(() => Text("rtbStatus").TrimEnd().EndsWith("Waiting for ECU wakeup...")));
            Begin(handler);
            // The base battery 0xE0 is 224, which shows as 14.00 (224 / 16).
            Assert.True(TheProgram.WaitFor(() => Text("tbBatteryVoltage") == "14.00Vdc"));
            Assert.Equal(iso, Text("tsslIsoCode"));
            Assert.Equal("ECU initialized: Yes", Text("tsslECUInitialized"));
            Disconnect();
        }

        [Fact]
        public void Flags_ShowTheEcuBits()
        {
            Connect(Ecu + "flags=0x50\n");
            Begin("tsmiECUShowECUFlags_Click");
            Assert.Equal("ECU flags:\r\n\r\nSupports RALSADEX flags: True\r\nSupports memory dumping: True\r\nSupports global trims: True\r\n" +
                "Supports disable trims: True\r\nSupports byte dump: False\r\nSupports high speed comms: True\r\nSupports global timing trim: False\r\n" +
                "Supports high speed data logging: True", TheProgram.Box("ECU flags"));
            Begin("tsmiECUShowFGSTATFlags_Click");
            Assert.Equal("FGSTAT flags:\r\n\r\nMotor rotating\r\nSquare Wave Signal OK (crank trigger)\r\n", TheProgram.Box("FGSTAT flags"));
            Begin("tsmiECUTDWDisplay_Click");
            // RALSADEX 0x21 passes the ECU's 0xBB mask unchanged. Bit 2 (dumping) is added only
            // during an EEPROM dump, and bit 6 (logging) only after 0xD1, so both read False here.
            string s = TheProgram.Box("RALSADEX flags");
            Assert.Contains("Power-up tach performed: True\r\nCan dump memory: False\r\n", s);
            Assert.Contains("CurrentRevs averaged: True\r\nHigh speed data logging active: False", s);
            Disconnect();
        }

        static Form OpenTrims()
        {
            Begin("tsmiECUGlobalTrim_Click");
            Form gt = null;
            // The trims window is modal and opened through Begin, so it is looked up by its title
            // until it shows.
            Assert.True(TheProgram.WaitFor(() => (gt = TheProgram.Find("Global trims")) != null));
            return gt;
        }

        [Fact]
        public void GlobalTrims_ChangeTheEcuTrims()
        {
            Connect(Ecu);
            Form gt = OpenTrims();
            Func<string, object> c = n => TheProgram.Field<object>(n, gt);
            // The fuel and spark values 5 and -3 come from the base ECU; -3 travels as the one
            // byte 0xFD.
            Assert.Equal(new decimal[] { 5, -3, 0, 0 }, new[] { "nudFuelTrim", "nudSparkTrim", "nudVerticalCylinderTrim", "nudInjectionTimingTrim" }.Select(n => ((NumericUpDown)c(n)).Value));
            // One up step sends base + 2 (+1), reset sends base + 4 (clear), and Disable all sends
            // base + 1 for each trim. The ECU keeps these changes, so the reopened window reads 6,
            // 0 and no ticks.
            TheProgram.Ui(() => ((NumericUpDown)c("nudFuelTrim")).UpButton());
            TheProgram.Ui(() => ((Button)c("btnSparkReset")).PerformClick());
            TheProgram.Ui(() => ((Button)c("btnFuelVertCylSparkDisableAll")).PerformClick());
            TheProgram.Ui(() => gt.Close());
            gt = OpenTrims();
            Assert.Equal(new decimal[] { 6, 0 }, new[] { "nudFuelTrim", "nudSparkTrim" }.Select(n => ((NumericUpDown)c(n)).Value));
            Assert.DoesNotContain(true, new[] { "cbFuelEnabled", "cbSparkEnabled", "cbVerticalCylinderEnabled", "cbInjectionTimingEnabled" }.Select(n => ((CheckBox)c(n)).Checked));
            TheProgram.Ui(() => gt.Close());
            Disconnect();
        }

        // An ECU without the injection timing trim (flags bit 6): Enable all and Reset all leave it as it is.
        [Fact]
        public void GlobalTrims_GroupButtonsLeaveAnUnsupportedTimingTrim()
        {
            // trims 0x01 leaves every enable bit clear, because those are 2 << index, from 0x02
            // for fuel to 0x10 for timing. timing_trim 2 is the value that must survive both
            // buttons.
            Connect(Ecu + "flags=0x40\ntrims=0x01\ntiming_trim=2\n");
            Form gt = OpenTrims();
            foreach (string b in new[] { "btnFuelVertCylSparkEnableAll", "btnFuelVertCylSparkResetAll" })
                TheProgram.Ui(() => TheProgram.Field<Button>(b, gt).PerformClick());
            TheProgram.Ui(() => gt.Close());
            ObleZa.WM16MEV.WM16MEV f = TheProgram.Form;
            Assert.True(TheProgram.Ui(() => f.RALSADEXGlobalTrims[1]));
            Assert.False(TheProgram.Ui(() => f.RALSADEXGlobalTrims[4]));
            Assert.Equal(2, TheProgram.Ui(() => f.RALSADEXGlobalTimingTrimValue));
            Disconnect();
        }

        [Fact]
        public void EepromDump_SavesTheEcuEeprom_SecondDumpOffersThePrevious()
        {
            Connect(Ecu);
            // The expected dump is the described four bytes and then 508 bytes of 0xFF, 512 in
            // all, the ECU's answers to repeated 0xAC requests.
            byte[] eeprom = new byte[] { 0x52, 0x41, 0x4C, 0x53 }.Concat(Enumerable.Repeat((byte)0xFF, 508)).ToArray();
            string file = Path.Combine(Path.GetTempPath(), "ecutests-eeprom.hex");
            File.Delete(file);
            Begin("tsmiECUDumpEEPROM_Click");
            TheProgram.Box("Save EEPROM dump as...", file: file);
            Assert.EndsWith("created successfully!", TheProgram.Box("Dump EEPROM"));
            Assert.Equal(eeprom, File.ReadAllBytes(file));
            File.Delete(file);
            Begin("tsmiECUDumpEEPROM_Click");
            // The second dump asks about the earlier one, and Yes dumps again into the file
            // deleted above.
            Assert.StartsWith("EEPROM has been previously dumped", TheProgram.Box("Dump EEPROM", DialogResult.Yes));
            TheProgram.Box("Save EEPROM dump as...", file: file);
            TheProgram.Box("Dump EEPROM");
            Assert.Equal(eeprom, File.ReadAllBytes(file));
            Disconnect();
        }

        [Fact]
        public void ByteDump_ShowsTheEcuMemory_ErrorOnNonHex()
        {
            // channels 64 is above the ECU's floor of 60, so address 0xFE7F reads 64, shown as
            // 0x40.
            Connect(Ecu + "channels=64\n");
            Begin("tsmiECUDumpByte_Click");
            Form db = null;
            Assert.True(TheProgram.WaitFor(() => (db = TheProgram.Find("Dump ECU Byte")) != null, 60000));
            Func<string, string> value = a => TheProgram.Ui(() =>
            {
                TheProgram.Field<ComboBox>("comboAddress", db).Text = a;
                TheProgram.Field<Button>("btnGetValue", db).PerformClick();
                return TheProgram.Field<TextBox>("tbValue", db).Text;
            });
            // 0xB601 is EEPROM byte 1, which is 0x41 in the description. The address is taken with
            // or without 0x, and non-hex text gives Error.
            Assert.Equal("0x41", value("0xB601"));
            Assert.Equal("0x40", value("FE7F"));
            Assert.Equal("Error", value("0xZZ"));
            TheProgram.Ui(() => db.Close());
            Disconnect();
        }

        [Theory]
        [InlineData("cbDTTach", 2500, "Diagnostic test finished normally")]
        [InlineData("cbDTFuelPump", 0, "Diagnostic test was terminated by user or ECU")]
        public void DiagnosticTest_EndsNormallyOrIsTerminated(string cb, int wait, string result)
        {
            Connect(Ecu);
            CheckBox c = TheProgram.Field<CheckBox>(cb);
            Begin(() => c.Checked = true);
            TheProgram.Box("Diagnostic test");
            // The ECU ends a test after 1000, 2000, 5000 or 30000 ms, depending on its code. The
            // tach case sleeps 3000 ms and ends normally. The fuel pump case unticks after 500 ms,
            // before even the shortest time, so it counts as terminated.
            System.Threading.Thread.Sleep(wait + 500);
            Begin(() => c.Checked = false);
            Assert.Equal(result, TheProgram.Box("Diagnostic testing"));
            Disconnect();
        }

        // A start that cannot be sent (no ECU initialized) is reported once, and the test's box is unticked.
        [Fact]
        public void DiagnosticTest_FailedStartIsReportedOnce()
        {
            // Disconnecting first leaves no initialized ECU, so the start cannot be sent.
            Disconnect();
            CheckBox c = TheProgram.Field<CheckBox>("cbDTFuelPump");
            Begin(() => c.Checked = true);
            TheProgram.Box("Diagnostic test");
            Assert.Equal("Failed to initiate Fuel pump diagnostic test", TheProgram.Box("Error"));
            Assert.False(TheProgram.Ui(() => c.Checked));
        }

        // The ECU poll's timer: Advance moves only a stopped timer, so a running one keeps its time.
        [Fact]
        public void PollTimer_AdvanceLeavesARunningTimer()
        {
            HighPrecisionTimer t = new HighPrecisionTimer();
            t.Timer(HighPrecisionTimer.HPT.Reset);
            t.Timer(HighPrecisionTimer.HPT.Advance);
            // Reset and then an immediate Advance must leave the time read between 0 and 1.
            Assert.InRange(t.Timer(HighPrecisionTimer.HPT.GetApplicationTime), 0f, 1f);
        }

        [Fact]
        public void ClearErrors_EmptiesTheEcuErrors()
        {
            Connect(Ecu);
            CheckBox c = TheProgram.Field<CheckBox>("cbDTClearErrors");
            Begin(() => c.Checked = true);
            // Only test code 0x84 makes the ECU zero all six error bytes, and the ECU ends it
            // after 1000 ms. The 1500 ms wait lets it finish normally, and every group then
            // reports no errors.
            System.Threading.Thread.Sleep(1500);
            Begin(() => c.Checked = false);
            Assert.True(TheProgram.WaitFor(() => TheProgram.Find("Diagnostic testing") != null));
            Begin("tsmiECUErrorsCheckForECUErrors_Click");
            Assert.Equal(6, TheProgram.Box("ECU errors").Split(new[] { "no errors found" }, StringSplitOptions.None).Length - 1);
            Assert.Equal("Diagnostic test finished normally", TheProgram.Box("Diagnostic testing"));
            TheProgram.Box("Clear errors");
            Disconnect();
        }
    }
}
