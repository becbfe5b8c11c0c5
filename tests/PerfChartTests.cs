/*
 * Exercises the PerfChart control mostly on its own, outside any form. Values queued with AddValue
 * reach DrawValues, newest first, only when the refresh tick runs. The tests call that tick by
 * reflection, and it merges the queue according to TimerMode. Setpoints are checked as each value
 * is added, raising NewAlarm, AlarmCleared and AlarmCompleted. Hysteresis, alarm time and
 * re-arming decide when each event fires. Private drawing methods are also reached by reflection,
 * and drawing happens on the program's UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MitaTix;
using Xunit;
using AlarmSetpoint = MitaTix.PerfChart.AlarmSetpoint;

namespace WM16MEV.Tests
{
    public class PerfChartTests
    {
        /// <summary>
        /// Relative scale accepts values over 100, which Absolute refuses; Simple is the default
        /// timer mode for most tests.
        /// </summary>
        static PerfChart NewChart(TimerMode mode = TimerMode.Simple)
        {
            return new PerfChart { TimerMode = mode, ScaleMode = ScaleMode.Relative, Tag = "Test" };
        }

        // The chart's refresh timer tick, as the form's message loop runs it.
        static void Tick(PerfChart pc)
        {
            // Calling the private tick handler directly lets a test choose exactly when queued
            // values are merged, instead of waiting on the chart's timer.
            typeof(PerfChart).GetMethod("tmrRefresh_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pc, new object[] { null, EventArgs.Empty });
        }

        static AlarmSetpoint Setpoint(PerfChart pc, decimal setpoint, decimal hysteresis, AlarmSetpoint.enumAlarmType type, bool rearm = true, int alarmtime = 0)
        {
            // The null, the "alarm" text and the final true are the same for every test; only
            // setpoint, hysteresis, type, re-arming and alarm time vary.
            AlarmSetpoint asp = new AlarmSetpoint(pc, setpoint, hysteresis, type, null, "alarm", rearm, alarmtime, true);
            pc.AddAlarmSetPoint(asp);
            return asp;
        }

        [Fact]
        public void ChartingValues_TickAppendsQueuedValuesNewestFirst()
        {
            PerfChart pc = NewChart();
            // The tick asks for one more value through this event before merging. That puts 30 in
            // as the newest point, ahead of 20 and 10.
            pc.TimerTickGetValueForChart += () => pc.AddValue(30);
            pc.AddValue(10);
            pc.AddValue(20);
            Tick(pc);
            Assert.Equal(new decimal[] { 30, 20, 10 }, pc.DrawValues);
        }

        [Fact]
        public void ChartAlarm_HighSetpointCrossedRaisesNewAlarm()
        {
            PerfChart pc = NewChart();
            List<AlarmSetpoint> raised = new List<AlarmSetpoint>();
            pc.NewAlarm += a => raised.Add(a);
            AlarmSetpoint asp = Setpoint(pc, 80, 0, AlarmSetpoint.enumAlarmType.high);
            // 50 stays under the high setpoint of 80, so nothing is raised; the 90 below crosses
            // it at once, without a tick.
            pc.AddValue(50);
            Assert.Empty(raised);
            pc.AddValue(90);
            Assert.Equal(new[] { asp }, raised);
            Assert.Single(pc.Alarms);
            Assert.True(asp.Alarmed);
        }

        /// <summary>
        /// With 10, 20 and 30 queued: Simple keeps all three newest first, and Simple_Last keeps
        /// only 30. SynchronizedAverage gives one point, (10+20+30)/3 = 20, and SynchronizedSum
        /// gives one point of 60. Disabled gives none. The values are doubles because decimals
        /// cannot be attribute arguments.
        /// </summary>
        [Theory]
        [InlineData(TimerMode.Simple, new double[] { 30, 20, 10 })]
        [InlineData(TimerMode.Simple_Last, new double[] { 30 })]
        [InlineData(TimerMode.SynchronizedAverage, new double[] { 20 })]
        [InlineData(TimerMode.SynchronizedSum, new double[] { 60 })]
        [InlineData(TimerMode.Disabled, new double[] { })]
        public void TimerModes_MergeQueuedValues(TimerMode mode, double[] expected)
        {
            PerfChart pc = NewChart(mode);
            pc.AddValue(10);
            pc.AddValue(20);
            pc.AddValue(30);
            Tick(pc);
            Assert.Equal(Array.ConvertAll(expected, d => (decimal)d), pc.DrawValues);
        }

        [Fact]
        public void AbsoluteMode_RefusesValuesOver100()
        {
            PerfChart pc = NewChart();
            pc.ScaleMode = ScaleMode.Absolute;
            pc.AddValue(100);
            // Absolute mode takes 0 to 100, so 101 throws a plain Exception, and Assert.Throws
            // requires that exact type. After switching back to Relative the same value is
            // accepted.
            Assert.Throws<Exception>(() => pc.AddValue(101));
            pc.ScaleMode = ScaleMode.Relative;
            pc.AddValue(101);
            Tick(pc);
            // The 100 queued under Absolute survives the mode change and is merged together with
            // 101 at the tick.
            Assert.Equal(new decimal[] { 101, 100 }, pc.DrawValues);
        }

        [Fact]
        public void Pause_HoldsPointsUntilResume()
        {
            PerfChart pc = NewChart();
            int changes = 0;
            pc.PerfChartStyle.PauseChanged += () => changes++;
            // While paused the tick leaves queued values waiting, and the first tick after
            // unpausing draws them.
            pc.PerfChartStyle.Paused = true;
            pc.AddValue(5);
            Tick(pc);
            Assert.Empty(pc.DrawValues);
            pc.PerfChartStyle.Paused = false;
            Tick(pc);
            Assert.Equal(new decimal[] { 5 }, pc.DrawValues);
            // Setting Paused to the value it already has does not raise PauseChanged, so only two
            // changes are counted.
            pc.PerfChartStyle.Paused = false;
            Assert.Equal(2, changes);
        }

        [Fact]
        public void StyleChange_RepaintsTheChart()
        {
            PerfChart pc = NewChart();
            // Reading Handle creates the window handle, which is needed for Invalidate to raise
            // Invalidated; each of the two style changes then counts once.
            IntPtr handle = pc.Handle;
            int invalidated = 0;
            pc.Invalidated += (s, e) => invalidated++;
            pc.PerfChartStyle.ShowVerticalGridLines = false;
            pc.PerfChartStyle.ChartLinePen = new ChartPen();
            Assert.Equal(2, invalidated);
        }

        [Fact]
        public void MaxNumValues_KeepsTheNewest()
        {
            PerfChart pc = NewChart();
            for (int i = 1; i <= 5; i++) pc.AddValue(i);
            Tick(pc);
            // Lowering MaxNumValues trims at once, keeping the newest three of 5..1; the next tick
            // adds 6 and drops 3.
            pc.MaxNumValues = 3;
            Assert.Equal(new decimal[] { 5, 4, 3 }, pc.DrawValues);
            pc.AddValue(6);
            Tick(pc);
            Assert.Equal(new decimal[] { 6, 5, 4 }, pc.DrawValues);
        }

        [Fact]
        public void Setpoints_HoldInsideHysteresisThenClear()
        {
            PerfChart pc = NewChart();
            List<string> events = new List<string>();
            pc.NewAlarm += a => events.Add("new " + a.AlarmType);
            pc.AlarmCleared += a => events.Add("cleared " + a.AlarmType);
            // High at 80 and low at 20, each with hysteresis 5. 85 raises high, 76 stays within
            // 75..80 so the alarm holds, and 74 clears it. 15 raises low, 24 stays within 20..25,
            // and 26 clears it.
            Setpoint(pc, 80, 5, AlarmSetpoint.enumAlarmType.high);
            Setpoint(pc, 20, 5, AlarmSetpoint.enumAlarmType.low);
            foreach (decimal v in new decimal[] { 85, 76, 74, 15, 24, 26 }) pc.AddValue(v);
            Assert.Equal(new[] { "new high", "cleared high", "new low", "cleared low" }, events);
        }

        [Fact]
        public void DelayedAlarm_RaisedAfterAlarmTime()
        {
            PerfChart pc = NewChart();
            int raised = 0;
            pc.NewAlarm += a => raised++;
            // The alarm time holds back the alarm after 90 is added. The loop pumps messages with
            // DoEvents for up to 3 seconds, so the delayed raise gets a chance to run.
            AlarmSetpoint asp = Setpoint(pc, 80, 0, AlarmSetpoint.enumAlarmType.high, true, 50);
            pc.AddValue(90);
            Assert.Equal(0, raised);
            Stopwatch sw = Stopwatch.StartNew();
            while (raised == 0 && sw.ElapsedMilliseconds < 3000) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.Equal(1, raised);
            Assert.True(asp.Alarmed);
        }

        [Fact]
        public void Setpoint_ReArmsOrCompletes()
        {
            PerfChart pc = NewChart();
            int raised = 0, completed = 0;
            pc.NewAlarm += a => raised++;
            pc.AlarmCompleted += a => completed++;
            // 90 crosses both 80 and 50, giving two raises. 10 clears both: the re-arming setpoint
            // stays Active, while the other completes once, goes inactive and stops drawing its
            // line. The second 90 raises only the re-armed one, three raises in all.
            AlarmSetpoint rearm = Setpoint(pc, 80, 0, AlarmSetpoint.enumAlarmType.high, true);
            AlarmSetpoint once = Setpoint(pc, 50, 0, AlarmSetpoint.enumAlarmType.high, false);
            foreach (decimal v in new decimal[] { 90, 10, 90 }) pc.AddValue(v);
            Assert.Equal(3, raised);
            Assert.Equal(1, completed);
            Assert.True(rearm.Active);
            Assert.False(once.Active);
            Assert.False(once.RenderSetpoint);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(5)]
        public void Clear_WhileAlarmed_NextValueOutsideClearsTheAlarm(int hysteresis)
        {
            PerfChart pc = NewChart();
            int cleared = 0;
            pc.AlarmCleared += a => cleared++;
            Setpoint(pc, 80, hysteresis, AlarmSetpoint.enumAlarmType.high);
            pc.AddValue(90);
            pc.Clear();
            pc.AddValue(10);
            Assert.Equal(1, cleared);
        }

        [Fact]
        public void RelativeMode_NewestLargestPointIsDrawnInsideTheChart()
        {
            PerfChart pc = NewChart();
            // The size matches the bitmap drawn into below, so the range check is against the
            // drawn height of 87.
            pc.Size = new Size(235, 87);
            foreach (decimal v in new decimal[] { 10, 20, 90 }) pc.AddValue(v);
            Tick(pc);
            // Drawn on the program's UI thread, which draws its own charts: GDI+ under Mono takes one thread at a time.
            TheProgram.Ui(() =>
            {
                using (Bitmap b = new Bitmap(235, 87))
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
                    typeof(PerfChart).GetMethod("DrawChart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pc, new object[] { g });
            });
            // 90 is both the newest and the largest value; after one draw its computed vertical
            // position must fall within 0..87.
            int y = (int)typeof(PerfChart).GetMethod("CalcViewableVerticalPosition", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pc, new object[] { 90m });
            Assert.InRange(y, 0, 87);
        }

        [Fact]
        public void RemoveAlarm_RaisesAlarmDeletedAndDropsItsAlarms()
        {
            PerfChart pc = NewChart();
            AlarmSetpoint asp = Setpoint(pc, 80, 0, AlarmSetpoint.enumAlarmType.high);
            pc.AddValue(90);
            AlarmSetpoint deleted = null;
            pc.AlarmDeleted += a => deleted = a;
            // Removing the setpoint raises AlarmDeleted with that object and also drops the alarm
            // it had raised from Alarms.
            pc.RemoveAlarm(asp);
            Assert.Same(asp, deleted);
            Assert.Empty(pc.AlarmSetpoints);
            Assert.Empty(pc.Alarms);
        }
    }
}
