/*
 * Drives the program's small forms through its running main window. Forms are opened by queuing an
 * action on the window's thread with BeginInvoke, then polling until a visible form of the wanted
 * type appears. Controls are pressed and read through Ui, so the work happens on that thread.
 * Charts are reached by the exact text of their context-menu items. Results are read back from
 * group box captions, chart alarm lists, saved files and checkbox states. Tests that connect an
 * ECU disconnect at the end, and the busy notice is hidden again when its test finishes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MitaTix;
using ObleZa.WM16MEV;
using Xunit;
using static WM16MEV.Tests.TheProgram;

namespace WM16MEV.Tests
{
    // The small forms as the program uses them: chart menu, alarms, disable trims, busy notice.
    public class FormsTests
    {
        /// <summary>
        /// BeginInvoke keeps the calling thread free while the action runs, for example while it
        /// shows a dialog. The poll then looks for the first visible form of type T, so a hidden
        /// instance of the same type is skipped. The test fails if no such form appears.
        /// </summary>
        static T Open<T>(Action a) where T : Form
        {
            TheProgram.Form.BeginInvoke(a);
            T f = null;
            // The assignment inside the lambda keeps the last form found, so the form that
            // satisfied the wait is the one returned.
            Assert.True(WaitFor(() => (f = Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible))) != null));
            return f;
        }

        /// <summary>
        /// Matches the menu item text exactly, ellipsis included; First throws if the chart's menu
        /// has no such item.
        /// </summary>
        static T Open<T>(PerfChart pc, string item) where T : Form
        {
            return Open<T>(() => pc.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == item).PerformClick());
        }

        /// <summary>
        /// The true argument searches nested controls, so controls inside group boxes or panels are
        /// found; indexing [0] throws when no control has that name.
        /// </summary>
        static T Get<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        // Types into the InputBox and presses OK; returns whether the box took it.
        static bool Enter(InputBox ib, string text)
        {
            // Typing, clicking and reading DialogResult happen in one UI call, so the result
            // belongs to this click. The first test relies on a refused value leaving the box
            // usable for a second try.
            return Ui(() => { Get<TextBox>(ib, "tbValue").Text = text; Get<Button>(ib, "btnOK").PerformClick(); return ib.DialogResult == DialogResult.OK; });
        }

        [Fact]
        public void ChartSetMax_InputBoxRefusesTextThenSetsTheNumber()
        {
            PerfChart pc = Field<PerfChart>("pcMAP");
            InputBox ib = Open<InputBox>(pc, "Set max...");
            Assert.False(Enter(ib, "abc"));
            Assert.True(Enter(ib, "900"));
            // The caption is polled because it changes after the click is handled; 900 appears
            // with two decimals and the mmHg unit.
            Assert.True(WaitFor(() => Ui(() => Field<GroupBox>("gbMAPGraph").Text).EndsWith("(Max 900.00mmHg)")));
        }

        [Fact]
        public void ChartRename_ShowsTheNewName()
        {
            PerfChart pc = Field<PerfChart>("pcThrottleAngle");
            Assert.True(Enter(Open<InputBox>(pc, "Rename..."), "Gas"));
            // Only the start of the caption is checked: the new name comes first, followed by the
            // max part.
            Assert.True(WaitFor(() => Ui(() => Field<GroupBox>("gbThrottleAngleGraph").Text).StartsWith("Gas (Max")));
        }

        // Take picture: a name typed into the save dialog, which opens in Pictures beside the
        // program, saves the chart there at its size.
        [Fact]
        public void ChartTakePicture_SavesIntoThePicturesFolder()
        {
            PerfChart pc = Field<PerfChart>("pcRPM");
            string path = Path.Combine(Application.StartupPath, "Pictures", "takepicture-test.bmp");
            // File.Delete does nothing when the file is absent, so a leftover from an earlier run
            // is removed without error.
            File.Delete(path);
            // The click is queued rather than opened through Open because a save dialog and then a
            // message follow. Box is given the save dialog's caption, built from the chart's Tag,
            // along with OK and the file name. It is then given the caption of the message, whose
            // text it returns.
            TheProgram.Form.BeginInvoke(new Action(() => pc.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Take picture...").PerformClick()));
            Box("Save " + Ui(() => pc.Tag) + " to...", DialogResult.OK, "takepicture-test.bmp");
            Assert.StartsWith("Saved successfully to ", Box("Take picture"));
            // The Image is disposed before the final delete, since Image.FromFile keeps the file
            // locked while the image is open.
            using (Image i = Image.FromFile(path))
                Assert.Equal(Ui(() => pc.Size), i.Size);
            File.Delete(path);
        }

        [Fact]
        public void DeleteAlarm_RemovesTheChosenSetpoint()
        {
            PerfChart pc = Field<PerfChart>("pcWaterTemp");
            // Two high setpoints at 200 and 300 are built on the UI thread; selecting index 0 is
            // expected to pick the first one added.
            PerfChart.AlarmSetpoint[] a = Ui(() => new[] { 200m, 300m }.Select(v => new PerfChart.AlarmSetpoint(pc, v, 0, PerfChart.AlarmSetpoint.enumAlarmType.high, null, "hot", false, 0, false)).ToArray());
            Ui(() => { pc.AddAlarmSetPoint(a[0]); pc.AddAlarmSetPoint(a[1]); });
            ViewAlarms va = Open<ViewAlarms>(pc, "Delete alarm...");
            Ui(() => { Get<ListBox>(va, "lbAlarms").SetSelected(0, true); Get<Button>(va, "btnOK").PerformClick(); });
            // Removal is polled because the click is handled through the UI thread. Same then
            // checks that the remaining entry is the 300 setpoint object itself.
            Assert.True(WaitFor(() => Ui(() => pc.AlarmSetpoints.Count) == 1));
            Assert.Same(a[1], pc.AlarmSetpoints[0]);
        }

        [Fact]
        public void DisableTrims_SwitchesATrimInTheEcu()
        {
            // The test expects only the enable box and the air temperature box to come up checked
            // with this connection text.
            EcuTests.Connect("iso=20 6B 35 31\npart=RAL_UM999X\nrpm_period=3000\ndisable_trims=0x03\n", true);
            string[] boxes = { "cbDisableTrimsEnabled", "cbAirTemp", "cbWaterTemp", "cbAltitude" };
            DisableTrims dt = Open<DisableTrims>(() => Call("tsmiECUDisableTrim_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { true, true, false, false }, Ui(() => boxes.Select(b => Get<CheckBox>(dt, b).Checked).ToArray()));
            // The form is closed without pressing any button. A freshly opened form showing
            // altitude checked proves the change outlasted the first form.
            Ui(() => Get<CheckBox>(dt, "cbAltitude").Checked = true);
            Ui(() => dt.Close());
            dt = Open<DisableTrims>(() => Call("tsmiECUDisableTrim_Click", null, EventArgs.Empty));
            Assert.Equal(new[] { true, true, false, true }, Ui(() => boxes.Select(b => Get<CheckBox>(dt, b).Checked).ToArray()));
            Ui(() => dt.Close());
            EcuTests.Disconnect();
        }

        [Fact]
        public void BusyNotice_ClosedByTheUser_ShowsAgain()
        {
            // The notice is one Dialog held in a field of the main form. Closing it must hide it
            // rather than dispose it, so the same instance can show the next message.
            Dialog d = Field<Dialog>("dialog");
            Ui(() => TheProgram.Form.DisplayDialog("Busy", true));
            Ui(() => d.Close());
            Assert.False(Ui(() => d.Visible || d.IsDisposed));
            Ui(() => TheProgram.Form.DisplayDialog("Again", true));
            Assert.True(Ui(() => d.Visible && d.lblMessage.Text == "Again"));
            // Called with false at the end so the notice is not left up for later tests.
            Ui(() => TheProgram.Form.DisplayDialog("", false));
        }
    }
}
