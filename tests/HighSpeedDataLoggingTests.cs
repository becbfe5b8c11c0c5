using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ObleZa.WM16MEV;
using Xunit;

namespace WM16MEV.Tests
{
    public class HighSpeedDataLoggingTests
    {
        static T Get<T>(HighSpeedDataLogging f, string name)
        {
            return TheProgram.Field<T>(name, f);
        }

        // View a log (View > High speed data logging with a file): the columns come from the
        // ";Time, ..." line, rows with a wrong field count or text are skipped, a row with
        // "Infinity" is kept without a point on that channel's line, and a click on a line shows
        // channel, time and value of its point.
        [Fact]
        public void ViewLog_ListsChannelsAndPicksPoint()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, ";Monday\r\n\r\n;my note\r\n;Time, Sample time, RPM\r\n\r\n;comment\r\n" +
                "01:00:00:000000 PM,0.13,Infinity\r\n01:00:00:130000 PM,0.13,1000\r\n01:00:00:130000 PM,0.13\r\n" +
                "01:00:00:260000 PM,0.13,abc\r\n01:00:00:260000 PM,0.13,2000\r\n01:00:00:390000 PM,0.13,2500\r\n01:00:00:520000 PM,0.13,3000\r\n");
            TheProgram.Form.BeginInvoke(new Action(() => TheProgram.Call("ViewHighSpeedDataLog", path)));
            HighSpeedDataLogging f = null;
            Assert.True(TheProgram.WaitFor(() => (f = TheProgram.Field<HighSpeedDataLogging>("frmhsdl_viewer")) != null && TheProgram.Ui(() => f.Visible)));

            CheckedListBox clb = Get<CheckedListBox>(f, "clbChannels");
            Assert.Equal("Sample time|RPM", TheProgram.Ui(() => clb.Items[0] + "|" + clb.Items[1]));
            TheProgram.Ui(() => clb.SetItemChecked(1, true));
            Label status = Get<Label>(f, "lblStatus");
            Assert.True(TheProgram.WaitFor(() => TheProgram.Ui(() => status.Text) == "5 rows read, 1 lines built"));

            // The middle row (2000 in RPM's finite 1000..3000) sits at the centre of the view.
            Panel pnl = Get<Panel>(f, "pnl3D");
            TheProgram.Ui(() => typeof(HighSpeedDataLogging).GetMethod("pnl3D_MouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f,
                new object[] { pnl, new MouseEventArgs(MouseButtons.Left, 1, pnl.ClientSize.Width / 2, pnl.ClientSize.Height / 2, 0) }));
            Assert.Equal("RPM   time 01:00:00:260000 PM   value 2000", TheProgram.Ui(() => Get<Label>(f, "lblPoint").Text));

            TheProgram.Ui(() => f.Close());
            Assert.True(TheProgram.WaitFor(() => TheProgram.Field<HighSpeedDataLogging>("frmhsdl_viewer") == null));
            File.Delete(path);
        }

        // Logger: rows passed by the logging thread are added as they arrive, one with a wrong
        // field count skipped, and calls after the window closed do not throw.
        [Fact]
        public void Logger_AddsRowsFromLoggingThread()
        {
            HighSpeedDataLogging f = TheProgram.Ui(() => new HighSpeedDataLogging(TheProgram.Form, HighSpeedDataLogging.enummode.logger, null));
            TheProgram.Ui(() => { f.Show(); Get<CheckedListBox>(f, "clbChannels").SetItemChecked(2, true); });
            string row = "01:00:00:000000 PM" + new System.Text.StringBuilder().Insert(0, ",1", 52);
            Thread t = new Thread(() =>
            {
                f.StartLogging();
                f.LoggingAddLine(row);
                f.LoggingAddLine(row.Remove(row.Length - 1) + "Infinity");
                f.LoggingAddLine(row + ",1");
                f.LoggingAddLine(row);
            });
            t.Start();
            Label status = Get<Label>(f, "lblStatus");
            Assert.True(TheProgram.WaitFor(() => TheProgram.Ui(() => status.Text) == "3 rows read, 1 lines built"));

            TheProgram.Ui(() => { f.Close(); f.Dispose(); });
            t = new Thread(() => { f.StartLogging(); f.LoggingAddLine(row); });
            t.Start();
            Assert.True(t.Join(3000));
        }

        // EcuTests' own steps: connect to the stand-in ECU, answer a dialog, disconnect.
        // Start logging: ECU > High speed data logging, file name, note; the ECU's frames become rows
        // through the logging thread's conversions; stopping offers the viewer, which reads them all.
        [Fact]
        public void StartLogging_WritesEcuFramesAsRows_StopViewsThem()
        {
            string path = Path.Combine(Path.GetTempPath(), "hsdltests-log.txt");
            File.Delete(path);
            EcuTests.Connect("iso=20 6B 35 31\npart=RAL_UM999X\nrpm_period=3000\nrpm_inst=250\nthrottle=0x64\nh_inj=2000\nair=0x4B\nbattery=0xE0\n", true);
            Action click = () => TheProgram.Call("tsmiHighSpeedDataLogging_Click", null, EventArgs.Empty);
            TheProgram.Form.BeginInvoke(click);
            TheProgram.Box("Create high speed data logging file...", DialogResult.OK, path, 30000);
            TheProgram.Box("High speed data logging - note", DialogResult.OK, null, 15000);
            Assert.True(TheProgram.WaitFor(() => TheProgram.Ui(() => TheProgram.Field<ToolStripStatusLabel>("tsslHighSpeedDataLogging").Text) == "Data logging"));
            Thread.Sleep(1500);
            TheProgram.Form.BeginInvoke(click);
            Assert.Equal("View the high speed data capture?", TheProgram.Box("High speed data logging", DialogResult.Yes, null, 30000));

            HighSpeedDataLogging f = null;
            Assert.True(TheProgram.WaitFor(() => (f = TheProgram.Field<HighSpeedDataLogging>("frmhsdl_viewer")) != null && TheProgram.Ui(() => f.Visible)));
            string[][] rows = File.ReadAllLines(path).Where(l => l.Trim() != "" && !l.StartsWith(";")).Select(l => l.Split(',')).ToArray();
            Assert.True(rows.Length > 5);
            Assert.True(TheProgram.WaitFor(() => TheProgram.Ui(() => Get<Label>(f, "lblStatus").Text) == rows.Length + " rows read, 0 lines built"));
            // RPM 15000000 / 3000, instantaneous 1250000 / 250, throttle 100 x 0.4234 - 2.9638,
            // injector 2000 / 500, air 75 - 55, battery 224 x 0.0625; the sample time is ~130 ms.
            Assert.All(rows, r => Assert.Equal("5000.00|5000.00|39.38|4.00|20|14", string.Join("|", r[2], r[3], r[4], r[8], r[18], r[20])));
            Assert.InRange(double.Parse(rows[2][1]), 0.12, 0.14);
            TheProgram.Ui(() => f.Close());
            Assert.True(TheProgram.WaitFor(() => TheProgram.Field<HighSpeedDataLogging>("frmhsdl_viewer") == null));
            EcuTests.Disconnect();
            File.Delete(path);
        }
    }
}
