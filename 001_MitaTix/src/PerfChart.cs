/*
 * Draws a scrolling line chart of decimal samples in a Windows Forms control and tracks threshold
 * alarms against the same samples. Callers push values with AddValue, which queues them and runs
 * every alarm setpoint's Update. Unless the chart is paused, each refresh timer tick drains the
 * queue into drawValues according to TimerMode, newest sample at index 0, and the control repaints
 * from the right edge leftwards. Each AlarmSetpoint keeps a list of flags aligned with drawValues,
 * so DrawChart can draw alarmed segments with their own pen, and its events are relayed through
 * the chart, which records every raised alarm in the Alarms list. Setpoint and alarm access is
 * guarded with Monitor on the list objects themselves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using System.Threading;

using System.Diagnostics;

using System.Media;

using System.IO;

namespace MitaTix
{
    public partial class PerfChart : UserControl
    {
        #region Globals
        /// <summary>
        /// Upper bound on stored samples: ChartAppend trims drawValues to it and caps the scroll
        /// maximum at it, and MaxNumValues pushes a new value to every registered setpoint.
        /// </summary>
        private int max_value_count = MAX_VALUE_COUNT;  //no more than 1024 points at a time
        #endregion

        #region Private variables

        /// <summary>
        /// Distance in pixels between grid lines in both directions; it is also the modulus that
        /// keeps gridScrollOffset small.
        /// </summary>
        private int grid_spacing = 8; //pixels
        /// <summary>
        /// Count of samples drawn in the current paint. DrawChart sets it first, and the min, max
        /// and average helpers read it, so they only give meaningful results after that assignment.
        /// </summary>
        private int visibleValues = 0;
        /// <summary>
        /// Horizontal pixels between neighbouring samples; with the control width it decides how
        /// many samples fit, e.g. a 235 px wide control shows 235 / 5 = 47 samples.
        /// </summary>
        private int valueSpacing = 5; //pixels

        /// <summary>
        /// Largest visible sample, recomputed on each paint; in Relative mode it is the value that
        /// maps to the top of the plot in CalcViewableVerticalPosition.
        /// </summary>
        private decimal currentMaxValueViewable = 0;
        /// <summary>
        /// Largest sample over all stored values, the Relative-mode reference for
        /// CalcTotalVerticalPosition and the source of the "A" max label.
        /// </summary>
        private decimal maxValueTotal = 0;

        /// <summary>
        /// Lowest visible and lowest overall sample, recomputed on each paint and used only for the
        /// two min labels.
        /// </summary>
        private decimal currentMinValueViewable = 0;
        private decimal minValueTotal = 0;

        /// <summary>
        /// Pixel shift of the vertical grid lines, advanced by valueSpacing for each appended
        /// sample so the grid moves left together with the plotted data.
        /// </summary>
        private int gridScrollOffset = 0;

        /// <summary>
        /// Average accumulators: the draw helpers add samples straight into these fields, so
        /// DrawChart sets each to 0 before calling its helper.
        /// </summary>
        private decimal averageValueViewable = 0;
        private decimal averageValueTotal = 0;

        private System.Windows.Forms.Border3DStyle b3dstyle = System.Windows.Forms.Border3DStyle.Sunken;    // Type of border

        /// <summary>
        /// Absolute expects raw samples between 0 and 100, and AddValue rejects anything above 100;
        /// Relative scales the plot against the largest sample.
        /// </summary>
        private ScaleMode scaleMode = ScaleMode.Absolute;
        /// <summary>
        /// Decides how queued samples become chart points on each tick; Disabled stops both
        /// queueing and appending.
        /// </summary>
        private TimerMode timerMode;

        /// <summary>
        /// Holds pens, colours, label switches and the Paused flag; the constructor subscribes to
        /// its PauseChanged event.
        /// </summary>
        private PerfChartStyle perfChartStyle;

        /// <summary>
        /// Stored samples, newest first; the sample drawn at position i from the right edge is at
        /// index HorizontalScroll.Value + i.
        /// </summary>
        private List<decimal> drawValues = new List<decimal>(MAX_VALUE_COUNT);
        /// <summary>
        /// Samples added since the last tick, waiting to be turned into chart points by
        /// ChartAppendFromQueue.
        /// </summary>
        private Queue<decimal> waitingValues = new Queue<decimal>();

        /// <summary>
        /// scaling is the Scaling setter's value divided by 100 and multiplies samples for alarm
        /// checks and labels; scaling100 keeps the raw setter value for the Relative-mode setpoint
        /// line. Setting 250 gives 2.5 and 250.
        /// </summary>
        private decimal scaling = 1; //1.00m
        private decimal scaling100 = 1; //1.00m

        /// <summary>
        /// Master switch for setpoint lines: a line is drawn only while this and the setpoint's own
        /// RenderSetpoint are both true.
        /// </summary>
        private bool masterrenderalarmsetpointlines = false;

        /// <summary>
        /// Registered setpoints; the list object also serves as the lock for setpoint access.
        /// </summary>
        private List<AlarmSetpoint> alarmSetpoints;
        /// <summary>
        /// One Alarm record is added each time a setpoint raises NewAlarm, so several records may
        /// refer to the same setpoint.
        /// </summary>
        private List<Alarm> alarms;
        #endregion

        #region Global Constants

        private const int MAX_VALUE_COUNT = 1024;
        /// <summary>
        /// Lower bound in milliseconds that the TimerInterval setter enforces.
        /// </summary>
        private const int MINIMUM_TIMER_REFRESH = 10; //ms

        #endregion

        #region Delegates / Events

        public delegate void GetValue();
        /// <summary>
        /// Raised on each tick before the queue is drained, so values a handler passes to AddValue
        /// are charted on that same tick.
        /// </summary>
        public event GetValue TimerTickGetValueForChart;

        public delegate void RaiseAlarm(AlarmSetpoint a);
        /// <summary>
        /// Relayed from any registered setpoint: NewAlarm when it enters alarm, AlarmCleared when
        /// it leaves.
        /// </summary>
        public event RaiseAlarm NewAlarm;
        public event RaiseAlarm AlarmCleared;

        public delegate void ClearAlarm(AlarmSetpoint a);
        /// <summary>
        /// Relayed when a non-rearming setpoint clears and stops evaluating.
        /// </summary>
        public event ClearAlarm AlarmCompleted;

        /// <summary>
        /// Raised by RemoveAlarm with the setpoint passed in, whether or not it was registered.
        /// </summary>
        public event ClearAlarm AlarmDeleted;

        #endregion



        #region Public Methods

        /// <summary>
        /// The refresh timer is started at the end of construction, so ticks begin once the message
        /// loop runs; the tick handler ignores them in design mode.
        /// </summary>
        public PerfChart()
        {
            InitializeComponent();

            perfChartStyle = new PerfChartStyle(this);
            // Pausing needs every setpoint to swap its flag lists, which
            // perfChartStyle_PauseChanged does.
            perfChartStyle.PauseChanged += new PerfChartStyle.ChangedPause(perfChartStyle_PauseChanged);

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer make OnPaint draw the
            // whole control off-screen in one pass; ResizeRedraw repaints on every size change.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            this.Font = SystemInformation.MenuFont;

            // The scroll range starts empty; ChartAppend raises Maximum as samples arrive, so
            // larger scroll values bring older samples to the right edge.
            this.HorizontalScroll.Maximum = 0;
            this.HorizontalScroll.Minimum = 0;
            this.HorizontalScroll.LargeChange = 1;
            this.HorizontalScroll.SmallChange = 1;
            this.HorizontalScroll.Enabled = true;
            this.HorizontalScroll.Visible = true;

            alarmSetpoints = new List<AlarmSetpoint>();

            alarms = new List<Alarm>();

            tmrRefresh.Start();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Appearance"), Description("Appearance and Style")]
        public PerfChartStyle PerfChartStyle
        {
            get { return perfChartStyle; }
            set
            {
                perfChartStyle = value;
                this.Invalidate();
            }
        }

        [Category("Appearance"), Description("BorderStyle"), DefaultValue(Border3DStyle.Sunken)]
        public Border3DStyle BorderStyle
        {
            get { return b3dstyle; }
            set
            {
                b3dstyle = value;
                Invalidate();
            }
        }

        public int GridSpacing
        {
            get { return grid_spacing; }
            set
            {
                grid_spacing = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Rebuilds the list keeping the first value entries, which are the newest: shrinking from
        /// 1024 to 100 drops the 924 oldest samples. Each setpoint trims its flag lists the same
        /// way, so flag indexes still match sample indexes.
        /// </summary>
        public int MaxNumValues
        {
            get { return max_value_count; }
            set
            {
                max_value_count = value;

                List<decimal> templist = new List<decimal>(value);

                for (int i = 0; (i < drawValues.Count && i < value); i++)
                {
                    templist.Add(drawValues[i]);
                }

                drawValues = templist;

                if (alarmSetpoints != null)
                {
                    foreach (AlarmSetpoint asp in alarmSetpoints)
                    {
                        asp.MaxValueCount = value;
                    }
                }

                this.Invalidate();
            }
        }

        public ScaleMode ScaleMode
        {
            get { return scaleMode; }
            set
            {
                scaleMode = value;
                this.Invalidate();
            }
        }

        public TimerMode TimerMode
        {
            get { return timerMode; }
            set
            {
                // Turning to Disabled first drains the queue under the old mode, because
                // ChartAppend ignores samples once the mode reads Disabled; setting Disabled when
                // already Disabled changes nothing.
                if (value == TimerMode.Disabled)
                {
                    if (timerMode != TimerMode.Disabled)
                    {
                        ChartAppendFromQueue();
                        timerMode = value;
                    }
                }
                else
                {
                    timerMode = value;
                }
            }
        }

        public int TimerInterval
        {
            get { return tmrRefresh.Interval; }
            set
            {
                // Anything under 10 ms throws before the timer is touched, so the interval keeps
                // its previous value.
                if (value < MINIMUM_TIMER_REFRESH) throw (new ArgumentOutOfRangeException("TimerInterval", value, "The Timer interval must be greater than " + MINIMUM_TIMER_REFRESH));

                tmrRefresh.Interval = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The lock is held only while the reference is returned; callers receive the live list,
        /// not a copy.
        /// </summary>
        public List<AlarmSetpoint> AlarmSetpoints
        {
            get
            {
                Monitor.Enter(alarmSetpoints);
                try
                {
                    return alarmSetpoints;
                }
                finally
                {
                    Monitor.Exit(alarmSetpoints);
                }
            }
        }

        public List<Alarm> Alarms
        {
            get
            {
                Monitor.Enter(alarms);
                try
                {
                    return alarms;
                }
                finally
                {
                    Monitor.Exit(alarms);
                }
            }
        }

        /// <summary>
        /// Exposes the live queue; values enqueued here directly skip the Absolute-mode range check
        /// and alarm evaluation done by AddValue.
        /// </summary>
        public Queue<decimal> WaitingValues { get { return waitingValues; } }

        public decimal Scaling
        {
            get { return scaling; }
            set
            {
                // Stored as a fraction: Scaling = 150 gives scaling 1.5, and the getter returns
                // that fraction rather than 150.
                scaling = value / 100;
                scaling100 = value;
            }
        }

        public bool MasterRenderAlarmSetpointLines
        {
            get { return masterrenderalarmsetpointlines; }
            set
            {
                masterrenderalarmsetpointlines = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Live sample list, newest first, as drawn by DrawChart.
        /// </summary>
        public List<decimal> DrawValues { get { return drawValues; } }

        /// <summary>
        /// Empties the samples and each setpoint's live flag list so highlights restart together
        /// with the data; queued samples, the paused flag lists and the scroll maximum are left as
        /// they are.
        /// </summary>
        public void Clear()
        {
            drawValues.Clear();

            foreach (AlarmSetpoint asp in alarmSetpoints)
            {
                if (asp == null) continue;

                asp.ClearAlarmValues();
            }
            this.Invalidate();
        }

        public void AddValue(decimal value)
        {
            // In Absolute mode a sample such as 100.5 throws before it is queued or checked; a
            // Disabled chart returns without queueing and without alarm evaluation.
            if ((scaleMode == ScaleMode.Absolute) && (value > 100)) throw (new Exception(String.Format("Values greater than 100 not allowed in ScaleMode: Absolute ({0})", value)));

            switch (timerMode)
            {
                case TimerMode.Disabled:
                    return;

                case TimerMode.Simple:
                case TimerMode.Simple_Last:
                case TimerMode.SynchronizedAverage:
                case TimerMode.SynchronizedSum:

                    AddValueToQueue(value);

                    break;

                default: throw (new Exception(String.Format("Unsupported TimerMode: {0}", timerMode)));
            }

            // Alarms see every sample, scaled: with Scaling 200 a sample of 40 reaches the
            // setpoints as 80, even in modes that later merge several samples into one chart
            // point.
            CheckForAlarms(value * scaling);
        }

        /// <summary>
        /// Adding the same setpoint twice is ignored, so its events are subscribed only once.
        /// </summary>
        public void AddAlarmSetPoint(AlarmSetpoint alarmsetpoint)
        {
            Monitor.Enter(alarmSetpoints);
            try
            {
                if (!alarmSetpoints.Contains(alarmsetpoint))
                {
                    alarmsetpoint.NewAlarm += new RaiseAlarm(PerfChart_NewAlarm);
                    alarmsetpoint.AlarmCompleted += new ClearAlarm(PerfChart_AlarmCompleted);
                    alarmsetpoint.AlarmCleared += new RaiseAlarm(PerfChart_AlarmCleared);

                    alarmSetpoints.Add(alarmsetpoint);
                }
            }
            finally
            {
                Monitor.Exit(alarmSetpoints);
            }
        }

        public void RemoveAlarm(AlarmSetpoint alarmsetpoint)
        {
            if (alarmSetpoints != null)
            {
                Monitor.Enter(alarmSetpoints);
                try
                {
                    // Fresh delegates unsubscribe correctly because delegates with the same target
                    // and method compare equal.
                    if (alarmSetpoints.Contains(alarmsetpoint))
                    {
                        alarmsetpoint.NewAlarm -= new RaiseAlarm(PerfChart_NewAlarm);
                        alarmsetpoint.AlarmCompleted -= new ClearAlarm(PerfChart_AlarmCompleted);
                        alarmsetpoint.AlarmCleared -= new RaiseAlarm(PerfChart_AlarmCleared);
                        alarmSetpoints.Remove(alarmsetpoint);
                    }
                }
                finally
                {
                    Monitor.Exit(alarmSetpoints);
                }
            }

            if (alarms != null)
            {
                Monitor.Enter(alarms);
                try
                {
                    // Walks forward and steps i back after each removal, so the record shifted
                    // into slot i is checked as well.
                    for (int i = 0; i < alarms.Count; i++)
                    {
                        if (alarms[i].AS == alarmsetpoint)
                        {
                            alarms.RemoveAt(i);
                            i--;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(alarms);
                }
            }

            if (AlarmDeleted != null)
            {
                AlarmDeleted(alarmsetpoint);
            }
        }

        public void RemoveAllAlarms()
        {
            Monitor.Enter(alarmSetpoints);
            try
            {
                // Runs backwards because RemoveAlarm removes from this same list; Monitor is
                // reentrant, so the nested lock in RemoveAlarm succeeds on the thread already
                // holding it.
                for (int i = alarmSetpoints.Count - 1; i >= 0; i--)
                {
                    RemoveAlarm(alarmSetpoints[i]);
                }

                alarmSetpoints.Clear();
            }
            finally
            {
                Monitor.Exit(alarmSetpoints);
            }
        }

        /// <summary>
        /// Only marks the setpoints; the lines appear while MasterRenderAlarmSetpointLines is also
        /// true.
        /// </summary>
        public void ShowAllAlarmSetpoints()
        {
            if (alarmSetpoints != null)
            {
                foreach (AlarmSetpoint asp in alarmSetpoints)
                {
                    asp.RenderSetpoint = true;
                }
            }
        }

        public void HideAllAlarmSetpoints()
        {
            if (alarmSetpoints != null)
            {
                foreach (AlarmSetpoint asp in alarmSetpoints)
                {
                    asp.RenderSetpoint = false;
                }
            }
        }

        #endregion

        #region Private Methods

        private void AddValueToQueue(decimal value)
        {
            // With the chart Disabled nothing is queued and only a repaint is requested.
            if (timerMode == TimerMode.Disabled)
            {
                this.Invalidate();
                return;
            }

            waitingValues.Enqueue(value);
        }

        /// <summary>
        /// Inserts at index 0, so index 0 is always the newest point; negative samples are stored
        /// as 0, and the oldest sample drops off once the count exceeds max_value_count.
        /// </summary>
        private void ChartAppend(decimal value)
        {
            if (timerMode == TimerMode.Disabled)
            {
                this.Invalidate();
                return;
            }

            drawValues.Insert(0, Math.Max(value, 0));

            if (drawValues.Count > max_value_count) drawValues.RemoveAt(max_value_count);

            // With spacing 5 and grid 8 the offset runs 5, 10→2, 7, 12→4, 9→1, 6, 11→3, then 8,
            // which stays 8 because the test is strictly greater.
            gridScrollOffset += valueSpacing;
            if (gridScrollOffset > grid_spacing) gridScrollOffset %= grid_spacing;

            // The scroll maximum follows the sample count while it grows and is never left above
            // max_value_count.
            if (drawValues.Count > this.HorizontalScroll.Maximum)
            {
                this.HorizontalScroll.Maximum = drawValues.Count;
            }

            if (this.HorizontalScroll.Maximum > max_value_count)
            {
                this.HorizontalScroll.Maximum = max_value_count;
            }
        }

        private void ChartAppendFromQueue()
        {
            // While paused, samples stay in the queue and are appended after resume; the drawn
            // data does not move.
            if (perfChartStyle.Paused)
            {
                this.Invalidate();
                return;
            }

            decimal tempValue;

            if (waitingValues.Count > 0)
            {
                switch (timerMode)
                {
                    case TimerMode.Simple:
                        {
                            // Simple turns every queued sample into its own chart point, oldest
                            // first, so the newest ends at index 0.
                            while (waitingValues.Count > 0)
                                ChartAppend(waitingValues.Dequeue());

                            break;
                        }
                    case TimerMode.Simple_Last:
                        {
                            // Only the newest survives: queue 3, 7, 5 becomes a single point 5.
                            while (waitingValues.Count > 1)
                                waitingValues.Dequeue();

                            ChartAppend(waitingValues.Dequeue());

                            break;
                        }
                    case TimerMode.SynchronizedAverage:
                    case TimerMode.SynchronizedSum:
                        {
                            // The count is taken before dequeuing because the loop empties the
                            // queue; queue 2, 4, 9 gives 15 for Sum and 5 for Average, and the
                            // outer Count > 0 test keeps the division safe.
                            tempValue = 0;
                            int tempCount = waitingValues.Count;

                            while (waitingValues.Count > 0)
                                tempValue += waitingValues.Dequeue();

                            if (timerMode == TimerMode.SynchronizedAverage) tempValue /= tempCount;

                            ChartAppend(tempValue);

                            break;
                        }
                }
            }

            // Repaints on every tick, even when nothing new was appended.
            this.Invalidate();
        }

        /// <summary>
        /// Converts a sample to a pixel row, reserving 20 px and placing the baseline at Height −
        /// 18. With Height 120 in Absolute mode, 50 → 50 × 100 / 100 = 50 → row 52; 0 → row 102;
        /// 100 → row 2. Relative mode divides by the visible maximum instead of 100, so that
        /// maximum lands on row 2; with a maximum of 0 every point sits at Height − 18.
        /// </summary>
        private int CalcViewableVerticalPosition(decimal value)
        {
            decimal yPos = 0;

            if (scaleMode == ScaleMode.Absolute)
                yPos = value * (decimal)(this.Height - 20) / 100;
            else if (scaleMode == ScaleMode.Relative)
                yPos = currentMaxValueViewable > 0 ? value * (decimal)(this.Height - 20) / currentMaxValueViewable : 0;

            yPos = (decimal)this.Height - yPos - 18;

            return Convert.ToInt32(Math.Round(yPos));
        }

        /// <summary>
        /// Same mapping, but Relative mode divides by the overall maximum, matching the overall
        /// average line that uses it.
        /// </summary>
        private int CalcTotalVerticalPosition(decimal value)
        {
            decimal yPos = 0;

            if (scaleMode == ScaleMode.Absolute)
                yPos = value * (decimal)(this.Height - 20) / 100;
            else if (scaleMode == ScaleMode.Relative)
                yPos = maxValueTotal > 0 ? value * (decimal)(this.Height - 20) / maxValueTotal : 0;

            yPos = (decimal)this.Height - yPos - 18;

            return Convert.ToInt32(Math.Round(yPos));
        }

        /// <summary>
        /// Relative mode divides by the raw Scaling value instead of the data maximum: with Scaling
        /// 200 and a setpoint of 100, DrawChart passes 100 / 2 = 50, giving 50 × (Height − 20) /
        /// 200.
        /// </summary>
        private int CalcAlarmSetpointVerticalPosition(decimal value)
        {
            decimal yPos = 0;

            if (scaleMode == ScaleMode.Absolute)
                yPos = value * (decimal)(this.Height - 20) / 100;
            else if (scaleMode == ScaleMode.Relative)
                yPos = scaling100 > 0 ? value * (decimal)(this.Height - 20) / scaling100 : 0;

            yPos = (decimal)this.Height - yPos - 18;

            return Convert.ToInt32(Math.Round(yPos));
        }

        private decimal GetHighestValueViewableForRelativeMode()
        {
            decimal d = 0;

            // Starting at 0 takes in the point at the scroll position, which DrawChart draws
            // scaled against this maximum. The bound is the scroll maximum, which tracks
            // drawValues.Count up to the limit.
            for (int i = 0; i < visibleValues; i++)
            {
                if (this.HorizontalScroll.Value + i >= this.HorizontalScroll.Maximum)
                {
                    break;
                }

                if (drawValues[this.HorizontalScroll.Value + i] > d)
                {
                    d = drawValues[this.HorizontalScroll.Value + i];
                }
            }

            return d;
        }

        /// <summary>
        /// Overall maximum; 0 for an empty list, and never below 0 because ChartAppend clamps
        /// negative samples.
        /// </summary>
        private decimal GetHighestValueTotalForRelativeMode()
        {
            decimal d = 0;

            for (int i = 0; i < drawValues.Count; i++)
            {
                if (drawValues[i] > d)
                {
                    d = drawValues[i];
                }
            }

            return d;
        }

        private decimal GetLowestValueViewableForRelativeMode()
        {
            // An empty view yields 0.
            decimal d = decimal.MaxValue;
            bool flagFound = false;

            // Scans from offset 1, so the sample at the scroll position is not part of the
            // minimum; with visibleValues of 1 the loop does not run.
            for (int i = 1; i < visibleValues; i++)
            {
                flagFound = true;

                if (this.HorizontalScroll.Value + i >= this.HorizontalScroll.Maximum)
                {
                    // When the first offset checked is already past the scroll maximum, d would
                    // still hold decimal.MaxValue, so 0 is used.
                    if (i == 1)
                    {
                        d = 0;
                    }
                    break;
                }

                if (drawValues[this.HorizontalScroll.Value + i] < d)
                {
                    d = drawValues[this.HorizontalScroll.Value + i];
                }
            }

            if (!flagFound)
            {
                d = 0;
            }

            return d;
        }

        /// <summary>
        /// Overall minimum over every stored sample, shown by the "A" min label.
        /// </summary>
        private decimal GetLowestValueTotalForRelativeMode()
        {
            // Returns 0 when there are no values at all.
            decimal d = decimal.MaxValue;
            bool flagFound = false;

            for (int i = 0; i < drawValues.Count; i++)
            {
                flagFound = true;

                if (drawValues[i] < d)
                {
                    d = drawValues[i];
                }
            }

            if (!flagFound)
            {
                d = 0;
            }

            return d;

        }

        private void CheckForAlarms(decimal value)
        {
            // Setpoints are updated from the last registered to the first and null entries are
            // skipped; NewAlarm handlers run inside Update while this lock is held.
            Monitor.Enter(alarmSetpoints);
            try
            {
                if ((alarmSetpoints == null) || (alarmSetpoints.Count == 0))
                    return;

                for (int i = alarmSetpoints.Count - 1; i >= 0; i--)
                {
                    if (alarmSetpoints[i] == null) continue;

                    alarmSetpoints[i].Update(value);
                }
            }
            finally
            {
                Monitor.Exit(alarmSetpoints);
            }
        }

        private void perfChartStyle_PauseChanged()
        {
            // Each setpoint swaps between its live and paused flag lists; the trace line only logs
            // the event.
            Trace.WriteLine("Pause changed!");

            if (alarmSetpoints != null)
            {
                foreach (AlarmSetpoint asp in alarmSetpoints)
                {
                    asp.PCPausedChanged();
                }
            }
        }

        private void DrawChart(Graphics g)
        {
            // Number of points that fit, limited by samples left after the scroll offset: width
            // 235 with 100 samples at scroll 10 gives min(47, 90) = 47. After Clear the scroll
            // value can exceed the count, making this zero or negative, and nothing is plotted.
            visibleValues = Math.Min(this.Width / valueSpacing, drawValues.Count - this.HorizontalScroll.Value);
            visibleValues = Math.Min(visibleValues, drawValues.Count);
            currentMaxValueViewable = GetHighestValueViewableForRelativeMode();
            maxValueTotal = GetHighestValueTotalForRelativeMode();
            currentMinValueViewable = GetLowestValueViewableForRelativeMode();
            minValueTotal = GetLowestValueTotalForRelativeMode();

            // The first segment starts one spacing beyond the right edge at row Height − 20, so
            // the newest point, at X = Width, is joined from outside the view; each later point
            // sits valueSpacing further left.
            Point lastPoint = new Point(this.Width + valueSpacing, this.Height - 20);
            Point newPoint = new Point();

            // The averages are drawn only with at least one visible sample, which also means
            // drawValues is not empty for the division in DrawAverageLineTotal.
            if (visibleValues > 0)
            {
                //Reset the average values
                averageValueViewable = 0;
                DrawAverageLineViewable(g);

                averageValueTotal = 0;
                DrawAverageLineTotal(g);
            }

            bool flagAlarm = false;

            //Draw the actual chart
            for (int i = 0; i < visibleValues; i++)
            {
                if ((this.HorizontalScroll.Value + i) >= drawValues.Count)
                {
                    break;
                }

                flagAlarm = false;
                newPoint.X = lastPoint.X - valueSpacing;
                newPoint.Y = CalcViewableVerticalPosition(drawValues[this.HorizontalScroll.Value + i]);

                if (alarms != null)
                {
                    Monitor.Enter(alarms);
                    try
                    {
                        // A segment takes the alarm pen if any recorded alarm's setpoint flags
                        // that sample index; the first match ends the scan, since several records
                        // may point to the same setpoint.
                        for (int j = alarms.Count - 1; j >= 0; j--)
                        {
                            if (alarms[j].AS.CheckInAlarm(this.HorizontalScroll.Value + i))
                            {
                                flagAlarm = true;

                                g.DrawLine(perfChartStyle.AlarmChartLinePen.Pen, lastPoint, newPoint);
                                break;
                            }
                        }
                    }
                    finally
                    {
                        Monitor.Exit(alarms);
                    }
                }

                if (!flagAlarm)
                {
                    g.DrawLine(perfChartStyle.ChartLinePen.Pen, lastPoint, newPoint);
                }

                lastPoint = newPoint;
            }

            //Draw the alarm setpoint lines if they are on & we're supposed to
            Monitor.Enter(alarmSetpoints);
            try
            {
                if (masterrenderalarmsetpointlines && alarmSetpoints != null)
                {
                    int iYPos = -1;

                    foreach (AlarmSetpoint asp in alarmSetpoints)
                    {
                        if (asp.RenderSetpoint)
                        {

                            // Setpoints hold scaled values, so dividing by scaling puts the line
                            // back into raw sample units before positioning.
                            iYPos = CalcAlarmSetpointVerticalPosition(asp.Setpoint / scaling);
                            g.DrawLine(perfChartStyle.AlarmSetpointLinePen.Pen, 0, iYPos, this.Width, iYPos);
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(alarmSetpoints);
            }

            //Draw the chart labels if turned on
            SolidBrush temppen = new SolidBrush(perfChartStyle.ChartLinePen.Color);

            // Labels: "V" covers the visible samples and "A" all stored ones; max values sit at
            // the top, min values near the bottom, all shown in scaled units with two decimals.
            if (perfChartStyle.ShowMaxValueViewableText)
            {
                g.DrawString("V " + (currentMaxValueViewable * scaling).ToString("F2"), this.Font, temppen, 4, 2);
            }

            if (perfChartStyle.ShowMaxValueTotalText)
            {
                g.DrawString("A " + (maxValueTotal * scaling).ToString("F2"), this.Font, temppen, 4, 18);
            }

            if (perfChartStyle.ShowMinValueViewableText)
            {
                g.DrawString("V " + (currentMinValueViewable * scaling).ToString("F2"), this.Font, temppen, 4, this.Height - 52);
            }

            if (perfChartStyle.ShowMinValueTotalText)
            {
                g.DrawString("A " + (minValueTotal * scaling).ToString("F2"), this.Font, temppen, 4, this.Height - 36);
            }

            temppen.Dispose();

            //Draw the beveled border
            ControlPaint.DrawBorder3D(g, 0, 0, this.Width, this.Height, b3dstyle);
        }

        /// <summary>
        /// Averages the visible samples from offset 1: at scroll 0 with 10, 2, 4 visible it
        /// averages 2 and 4 to get 3; with a single visible sample the result is 0.
        /// </summary>
        private void DrawAverageLineViewable(Graphics g)
        {
            int averageCount = 0;

            for (int i = 1; i < visibleValues; i++)
            {
                if ((this.HorizontalScroll.Value + i) >= drawValues.Count)
                {
                    break;
                }

                ++averageCount;
                averageValueViewable += drawValues[this.HorizontalScroll.Value + i];
            }

            if (averageCount == 0)
            {
                averageValueViewable = 0;
            }
            else
            {
                averageValueViewable /= averageCount;
            }

            if (perfChartStyle.ShowAverageLineViewable)
            {
                int temppos = CalcViewableVerticalPosition(averageValueViewable);
                g.DrawLine(perfChartStyle.AvgLineViewablePen.Pen, 0, temppos, this.Width, temppos);
            }

            if (perfChartStyle.ShowAverageLineViewableText)
            {
                SolidBrush temppen = new SolidBrush(perfChartStyle.AvgLineViewablePen.Color);
                g.DrawString("V " + (averageValueViewable * scaling).ToString("F2"), this.Font, temppen, this.Width / 2 - 8, 2f);
                temppen.Dispose();
            }
        }

        /// <summary>
        /// Sums every stored sample and divides by the count: 2, 4, 9 gives 5. DrawChart calls it
        /// only when there is a visible sample, so the count is not zero.
        /// </summary>
        private void DrawAverageLineTotal(Graphics g)
        {
            for (int i = 0; i < drawValues.Count; i++)
            {
                averageValueTotal += drawValues[i];
            }

            averageValueTotal /= drawValues.Count;

            if (perfChartStyle.ShowAverageLineTotal)
            {
                int temppos = CalcTotalVerticalPosition(averageValueTotal);
                g.DrawLine(perfChartStyle.AvgLineTotalPen.Pen, 0, temppos, this.Width, temppos);
            }

            if (perfChartStyle.ShowAverageLineTotalText)
            {
                SolidBrush temppen = new SolidBrush(perfChartStyle.AvgLineTotalPen.Color);
                g.DrawString("A " + (averageValueTotal * scaling).ToString("F2"), this.Font, temppen, this.Width / 2 - 8, 18f);
                temppen.Dispose();
            }
        }

        /// <summary>
        /// Fills a vertical gradient, draws vertical lines from Width − gridScrollOffset leftwards
        /// so they scroll with the data, and fixed horizontal lines downward from the top.
        /// </summary>
        private void DrawBackgroundAndGrid(Graphics g)
        {
            Rectangle backgroundRect = new Rectangle(0, 0, this.Width, this.Height);

            using (Brush b = new LinearGradientBrush(backgroundRect, perfChartStyle.BackgroundColorTop, perfChartStyle.BackgroundColorBottom, LinearGradientMode.Vertical))
            {
                g.FillRectangle(b, backgroundRect);
            }

            if (perfChartStyle.ShowVerticalGridLines)
            {
                int j = this.Width - gridScrollOffset;

                while (j >= 0)
                {
                    g.DrawLine(perfChartStyle.VerticalGridPen.Pen, j, 0, j, this.Height);
                    j -= grid_spacing;
                }
            }

            if (perfChartStyle.ShowHorizontalGridLines)
            {
                int j = 0;

                while (j < this.Height)
                {
                    g.DrawLine(perfChartStyle.HorizontalGridPen.Pen, 0, j, this.Width, j);
                    j += grid_spacing;
                }
            }
        }

        #endregion

        #region Overrides

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (perfChartStyle.AntiAliasing) e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Background and grid go first so the chart, labels and border paint over them.
            DrawBackgroundAndGrid(e.Graphics);
            DrawChart(e.Graphics);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            this.Invalidate();
        }

        /// <summary>
        /// Moves the scroll position to the new value and discards any exception from that
        /// assignment.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            try
            {
                if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                {
                    this.HorizontalScroll.Value = se.NewValue;
                }
            }
            catch { }
        }

        #endregion

        #region Event Handlers

        private void colorSet_ColorSetChanged(object sender, EventArgs e)
        {
            // Requests a repaint whenever the colour set it is attached to changes.
            this.Invalidate();
        }

        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            // Skips all work in the designer, so neither data requests nor queue draining happen
            // there.
            if (this.DesignMode)
                return;

            if (timerMode == TimerMode.Disabled)
            {
                this.Invalidate();
                return;
            }

            // The value request comes before draining so samples added by handlers land in this
            // tick's point.
            if (TimerTickGetValueForChart != null)
            {
                TimerTickGetValueForChart();
            }

            ChartAppendFromQueue();
        }

        /// <summary>
        /// Records the alarm with the local time and relays it while holding the alarms lock;
        /// Monitor is reentrant, so handlers on this thread can still read Alarms.
        /// </summary>
        void PerfChart_NewAlarm(AlarmSetpoint a)
        {
            Monitor.Enter(alarms);
            try
            {
                alarms.Add(new Alarm(DateTime.Now, a));

                if (NewAlarm != null)
                {
                    NewAlarm(a);
                }
            }
            finally
            {
                Monitor.Exit(alarms);
            }
        }

        /// <summary>
        /// Hides the setpoint line once a non-rearming setpoint is finished, then relays the event.
        /// </summary>
        private void PerfChart_AlarmCompleted(AlarmSetpoint a)
        {
            Monitor.Enter(alarmSetpoints);
            try
            {
                a.RenderSetpoint = false;

                if (AlarmCompleted != null)
                {
                    AlarmCompleted(a);
                }
            }
            finally
            {
                Monitor.Exit(alarmSetpoints);
            }
        }

        /// <summary>
        /// Relays AlarmCleared; the matching Alarm records stay in the list until RemoveAlarm
        /// removes them.
        /// </summary>
        private void PerfChart_AlarmCleared(AlarmSetpoint a)
        {
            Monitor.Enter(alarms);
            try
            {
                if (AlarmCleared != null)
                {
                    AlarmCleared(a);
                }
            }
            finally
            {
                Monitor.Exit(alarms);
            }
        }

        #endregion

        #region Alarm Class

        /// <summary>
        /// Evaluates one threshold against each scaled sample and records per sample whether its
        /// chart segment is drawn as alarmed. alarm_time can require the condition to hold for that
        /// many milliseconds before NewAlarm, hysteresis keeps the alarm on until the value moves
        /// clearly back, and rearm decides whether the setpoint keeps evaluating after it clears.
        /// </summary>
        public class AlarmSetpoint
        {
            #region Enums

            public enum enumAlarmType
            {
                low = 0,
                high = 1,
            }

            #endregion

            #region Variables

            /// <summary>
            /// True from NewAlarm until the value leaves range; set either directly in Update or by
            /// the delay timer.
            /// </summary>
            private bool alarmed = false;

            private decimal setpoint;
            private decimal hysteresis;
            private enumAlarmType alarmType;

            private string sound;
            private string message;
            private bool rearm;
            private int alarm_time;

            /// <summary>
            /// Newest-first flags parallel to the chart's samples; the paused list receives the
            /// flags while the chart is paused and replaces the live list on resume.
            /// </summary>
            private List<bool> drawvaluesalarm = null;
            private List<bool> drawvaluesalarmpaused = null;
            /// <summary>
            /// Number of in-range samples recorded as false while the delay runs; they are
            /// back-filled to true once the alarm has fired.
            /// </summary>
            private int drawvaluesalarmwaiting = 0;

            /// <summary>
            /// One-shot delay timer, created at the first in-range sample when alarm_time is above
            /// 0 and released by DestroyTimer.
            /// </summary>
            private System.Windows.Forms.Timer alarmtimer = null;

            private bool rendersetpoint = false;

            private int max_value_count = MAX_VALUE_COUNT;

            /// <summary>
            /// Cleared when a non-rearming setpoint clears; afterwards Update pushes only false
            /// flags.
            /// </summary>
            private bool active = true;

            private PerfChart pc;

            #endregion

            #region Properties

            public decimal Setpoint { get { return setpoint; } }
            public decimal Hysteresis { get { return hysteresis; } }
            public enumAlarmType AlarmType { get { return alarmType; } }
            public string Sound { get { return sound; } }
            public string Message { get { return message; } }
            public bool ReArm { get { return rearm; } }
            public int AlarmTime { get { return alarm_time; } }
            public bool Alarmed { get { return alarmed; } }
            /// <summary>
            /// Casts the owning chart's Tag to string.
            /// </summary>
            public string PCName { get { return (string)pc.Tag; } }
            public bool RenderSetpoint { get { return rendersetpoint; } set { rendersetpoint = value; } }
            internal List<bool> DrawValuesAlarm { get { return drawvaluesalarm; } }
            internal List<bool> DrawValuesAlarmPaused { get { return drawvaluesalarmpaused; } }

            public int MaxValueCount
            {
                get { return max_value_count; }
                set
                {
                    max_value_count = value;

                    // The old list is held in a local for Monitor.Exit because the field is
                    // replaced inside the lock; exiting on the new list would throw
                    // SynchronizationLockException.
                    List<bool> lockAlarm = drawvaluesalarm;
                    Monitor.Enter(lockAlarm);
                    try
                    {
                        List<bool> templist = new List<bool>(value);

                        for (int i = 0; i < drawvaluesalarm.Count && i < value; i++)
                        {
                            templist.Add(drawvaluesalarm[i]);
                        }

                        drawvaluesalarm = templist;
                    }
                    finally
                    {
                        Monitor.Exit(lockAlarm);
                    }

                    List<bool> lockPaused = drawvaluesalarmpaused;
                    Monitor.Enter(lockPaused);
                    try
                    {
                        List<bool> templist = new List<bool>(value);

                        for (int i = 0; i < drawvaluesalarmpaused.Count && i < value; i++)
                        {
                            templist.Add(drawvaluesalarmpaused[i]);
                        }

                        drawvaluesalarmpaused = templist;
                    }
                    finally
                    {
                        Monitor.Exit(lockPaused);
                    }
                }
            }

            public bool Active { get { return active; } }

            #endregion

            #region Events & Delegates

            public event RaiseAlarm NewAlarm;
            public event RaiseAlarm AlarmCleared;
            public event ClearAlarm AlarmCompleted;

            #endregion

            #region Constructors

            public AlarmSetpoint(PerfChart pcpassed, decimal setpointpassed, decimal hysteresispassed, enumAlarmType at, string soundpassed, string messagepassed, bool rearmpassed, int alarmtimepassed, bool rendersetpointpassed)
            {
                pc = pcpassed;

                setpoint = setpointpassed;
                // Negative hysteresis or delay values act as their positive counterparts, e.g. −5
                // behaves as 5.
                hysteresis = Math.Abs(hysteresispassed);
                alarmType = at;

                sound = soundpassed;
                // The sound path is replaced with null when no file exists at it.
                if (!File.Exists(soundpassed)) { sound = null; }

                message = messagepassed;
                rearm = rearmpassed;
                alarm_time = Math.Abs(alarmtimepassed);

                drawvaluesalarm = new List<bool>(MAX_VALUE_COUNT);
                drawvaluesalarmpaused = new List<bool>(MAX_VALUE_COUNT);
                drawvaluesalarmwaiting = 0;

                rendersetpoint = rendersetpointpassed;
            }

            #endregion

            #region Methods

            internal void PCPausedChanged()
            {
                Trace.WriteLine("PC paused changed!");

                // Both lists are captured before locking since one of the fields is replaced
                // inside.
                List<bool> lockAlarm = drawvaluesalarm;
                Monitor.Enter(lockAlarm);
                try
                {
                    List<bool> lockPaused = drawvaluesalarmpaused;
                    Monitor.Enter(lockPaused);
                    try
                    {
                        // When Paused reads true, the live flags are copied so the drawn
                        // highlights stay frozen while new flags go to the copy; on resume the
                        // copy, which kept growing, becomes the live list.
                        if (pc.perfChartStyle.Paused)
                        {
                            drawvaluesalarmpaused = new List<bool>();

                            foreach (bool b in drawvaluesalarm)
                            {
                                drawvaluesalarmpaused.Add(b);
                            }
                        }
                        else
                        {
                            drawvaluesalarm = new List<bool>();

                            foreach (bool b in drawvaluesalarmpaused)
                            {
                                drawvaluesalarm.Add(b);
                            }
                        }

                    }
                    finally
                    {
                        Monitor.Exit(lockPaused);
                    }
                }
                finally
                {
                    Monitor.Exit(lockAlarm);
                }
            }

            /// <summary>
            /// Writes to the paused list while the chart is paused and to the live list otherwise.
            /// Every branch inserts exactly one flag at index 0, so there is one flag per evaluated
            /// sample.
            /// </summary>
            internal void Update(decimal value)
            {
                if (!active)
                {
                    if (pc.perfChartStyle.Paused)
                    {
                        Monitor.Enter(drawvaluesalarmpaused);
                        try
                        {
                            drawvaluesalarmpaused.Insert(0, false);
                            if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                        }
                        finally
                        {
                            Monitor.Exit(drawvaluesalarmpaused);
                        }
                    }
                    else
                    {
                        Monitor.Enter(drawvaluesalarm);
                        try
                        {
                            drawvaluesalarm.Insert(0, false);
                            if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                        }
                        finally
                        {
                            Monitor.Exit(drawvaluesalarm);
                        }
                    }

                    return;
                }

                // High setpoints count a value equal to the setpoint as in range, as low ones do:
                // setpoint 80 high alarms at 80.
                if ((alarmType == enumAlarmType.high && value >= setpoint) || (alarmType == enumAlarmType.low && value <= setpoint))
                {
                    if (alarm_time == 0)
                    {
                        if (pc.perfChartStyle.Paused)
                        {
                            Monitor.Enter(drawvaluesalarmpaused);
                            try
                            {
                                // On entering alarm, the previous sample's flag is set too, so the
                                // segment leading to the crossing is highlighted.
                                if (!alarmed && drawvaluesalarmpaused.Count > 0)
                                {
                                    drawvaluesalarmpaused[0] = true;
                                }

                                drawvaluesalarmpaused.Insert(0, true);
                                if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                            }
                            finally
                            {
                                Monitor.Exit(drawvaluesalarmpaused);
                            }
                        }
                        else
                        {
                            Monitor.Enter(drawvaluesalarm);
                            try
                            {
                                if (!alarmed && drawvaluesalarm.Count > 0)
                                {
                                    drawvaluesalarm[0] = true;
                                }

                                drawvaluesalarm.Insert(0, true);
                                if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                            }
                            finally
                            {
                                Monitor.Exit(drawvaluesalarm);
                            }
                        }

                        if (!alarmed)
                        {
                            alarmed = true;

                            if (NewAlarm != null)
                            {
                                NewAlarm(this);
                            }
                        }
                    }
                    else
                    {
                        // The delay has elapsed. With three waiting samples, indexes 0 to 2 become
                        // true, index 3 (the sample just before the crossing) too if present, then
                        // true is pushed for this sample.
                        if (alarmed)
                        {
                            if (pc.perfChartStyle.Paused)
                            {
                                Monitor.Enter(drawvaluesalarmpaused);
                                try
                                {
                                    for (int i = 0; i < drawvaluesalarmwaiting; i++)
                                    {
                                        drawvaluesalarmpaused[i] = true;
                                    }

                                    if (drawvaluesalarmpaused.Count >= (drawvaluesalarmwaiting + 1))
                                    {
                                        drawvaluesalarmpaused[drawvaluesalarmwaiting] = true;
                                    }

                                    drawvaluesalarmwaiting = 0;

                                    drawvaluesalarmpaused.Insert(0, true);
                                    if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                                }
                                finally
                                {
                                    Monitor.Exit(drawvaluesalarmpaused);
                                }
                            }
                            else
                            {
                                Monitor.Enter(drawvaluesalarm);
                                try
                                {
                                    for (int i = 0; i < drawvaluesalarmwaiting; i++)
                                    {
                                        drawvaluesalarm[i] = true;
                                    }

                                    if (drawvaluesalarm.Count >= (drawvaluesalarmwaiting + 1))
                                    {
                                        drawvaluesalarm[drawvaluesalarmwaiting] = true;
                                    }

                                    drawvaluesalarmwaiting = 0;

                                    drawvaluesalarm.Insert(0, true);
                                    if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                                }
                                finally
                                {
                                    Monitor.Exit(drawvaluesalarm);
                                }
                            }

                        }
                        else
                        {
                            // Delay still running: this sample is recorded as false for now and
                            // counted for back-filling.
                            ++drawvaluesalarmwaiting;

                            if (pc.perfChartStyle.Paused)
                            {
                                drawvaluesalarmpaused.Insert(0, false);
                                if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                            }
                            else
                            {
                                drawvaluesalarm.Insert(0, false);
                                if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                            }

                            // Only one timer is created; after firing it stays stopped but not
                            // null until DestroyTimer, so no second delay starts while alarmed.
                            if (alarmtimer == null)
                            {
                                alarmtimer = new System.Windows.Forms.Timer();
                                alarmtimer.Stop();
                                alarmtimer.Interval = alarm_time;
                                alarmtimer.Tick += new EventHandler(AlarmTime_Tick);
                                alarmtimer.Start();
                            }
                        }
                    }
                }
                else if (alarmed)
                {
                    // Without hysteresis the first out-of-range sample clears the alarm.
                    if (hysteresis == 0)
                    {
                        if (pc.perfChartStyle.Paused)
                        {
                            Monitor.Enter(drawvaluesalarmpaused);
                            try
                            {
                                if (drawvaluesalarmpaused.Count > 0) drawvaluesalarmpaused[0] = true;

                                for (int i = 0; i < drawvaluesalarmwaiting; i++)
                                {
                                    drawvaluesalarmpaused[i] = true;
                                }

                                if (drawvaluesalarmpaused.Count >= (drawvaluesalarmwaiting + 1))
                                {
                                    drawvaluesalarmpaused[drawvaluesalarmwaiting] = true;
                                }

                                drawvaluesalarmwaiting = 0;

                                drawvaluesalarmpaused.Insert(0, false);
                                if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                            }
                            finally
                            {
                                Monitor.Exit(drawvaluesalarmpaused);
                            }
                        }
                        else
                        {
                            Monitor.Enter(drawvaluesalarm);
                            try
                            {
                                // Index 0, unless cleared, holds the last in-alarm sample. Marking
                                // it, and back-filling any waiting entries, keeps the highlight up to
                                // the crossing before the false flag for this sample is pushed.
                                if (drawvaluesalarm.Count > 0) drawvaluesalarm[0] = true;

                                for (int i = 0; i < drawvaluesalarmwaiting; i++)
                                {
                                    drawvaluesalarm[i] = true;
                                }

                                if (drawvaluesalarm.Count >= (drawvaluesalarmwaiting + 1))
                                {
                                    drawvaluesalarm[drawvaluesalarmwaiting] = true;
                                }

                                drawvaluesalarmwaiting = 0;

                                drawvaluesalarm.Insert(0, false);
                                if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                            }
                            finally
                            {
                                Monitor.Exit(drawvaluesalarm);
                            }
                        }

                        // Cancels any delay timer, clears state, raises AlarmCleared, and a
                        // non-rearming setpoint then deactivates and raises AlarmCompleted.
                        DestroyTimer();

                        alarmed = false;

                        if (AlarmCleared != null)
                        {
                            AlarmCleared(this);
                        }

                        if (!rearm)
                        {
                            active = false;

                            if (AlarmCompleted != null)
                            {
                                AlarmCompleted(this);
                            }
                        }
                    }
                    else if ((alarmType == enumAlarmType.high && value + hysteresis < setpoint) || (alarmType == enumAlarmType.low && value - hysteresis > setpoint))
                    {
                        // Clears only past the band: for a high setpoint 80 with hysteresis 5, a
                        // value of 74 clears (79 < 80) while 76 does not (81).
                        if (pc.perfChartStyle.Paused)
                        {
                            Monitor.Enter(drawvaluesalarmpaused);
                            try
                            {
                                if (drawvaluesalarmpaused.Count > 0) drawvaluesalarmpaused[0] = true;

                                for (int i = 0; i < drawvaluesalarmwaiting; i++)
                                {
                                    drawvaluesalarmpaused[i] = true;
                                }

                                if (drawvaluesalarmpaused.Count >= (drawvaluesalarmwaiting + 1))
                                {
                                    drawvaluesalarmpaused[drawvaluesalarmwaiting] = true;
                                }

                                drawvaluesalarmwaiting = 0;

                                drawvaluesalarmpaused.Insert(0, false);
                                if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                            }
                            finally
                            {
                                Monitor.Exit(drawvaluesalarmpaused);
                            }
                        }
                        else
                        {
                            Monitor.Enter(drawvaluesalarm);
                            try
                            {
                                if (drawvaluesalarm.Count > 0) drawvaluesalarm[0] = true;

                                for (int i = 0; i < drawvaluesalarmwaiting; i++)
                                {
                                    drawvaluesalarm[i] = true;
                                }

                                if (drawvaluesalarm.Count >= (drawvaluesalarmwaiting + 1))
                                {
                                    drawvaluesalarm[drawvaluesalarmwaiting] = true;
                                }

                                drawvaluesalarmwaiting = 0;

                                drawvaluesalarm.Insert(0, false);
                                if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                            }
                            finally
                            {
                                Monitor.Exit(drawvaluesalarm);
                            }
                        }

                        DestroyTimer();

                        alarmed = false;

                        if (AlarmCleared != null)
                        {
                            AlarmCleared(this);
                        }

                        if (!rearm)
                        {
                            active = false;

                            if (AlarmCompleted != null)
                            {
                                AlarmCompleted(this);
                            }
                        }
                    }
                    else
                    {
                        // Inside the hysteresis band: still alarmed, so this sample is flagged
                        // true.
                        if (pc.perfChartStyle.Paused)
                        {
                            drawvaluesalarmpaused.Insert(0, true);
                            if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                        }
                        else
                        {
                            drawvaluesalarm.Insert(0, true);
                            if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                        }
                    }
                }
                else
                {
                    //Don't register the values and delete old values from our draw list
                    DestroyTimer();

                    // Leaving range before the delay fired cancels the pending alarm: with
                    // alarm_time 500, two in-range samples followed by one below the setpoint
                    // raise no NewAlarm.
                    alarmed = false;

                    drawvaluesalarmwaiting = 0;

                    if (pc.perfChartStyle.Paused)
                    {
                        drawvaluesalarmpaused.Insert(0, false);
                        if (drawvaluesalarmpaused.Count > max_value_count) drawvaluesalarmpaused.RemoveAt(max_value_count);
                    }
                    else
                    {
                        drawvaluesalarm.Insert(0, false);
                        if (drawvaluesalarm.Count > max_value_count) drawvaluesalarm.RemoveAt(max_value_count);
                    }
                }
            }

            private void AlarmTime_Tick(object sender, EventArgs e)
            {
                // The timer is stopped so it fires once; waiting samples stay false until the next
                // in-range sample back-fills them.
                alarmtimer.Stop();

                alarmed = true;

                if (NewAlarm != null)
                {
                    NewAlarm(this);
                }
            }

            /// <summary>
            /// Reads the live list by chart index; a length mismatch is only traced, and indexes
            /// beyond the list return false.
            /// </summary>
            internal bool CheckInAlarm(int index)
            {
                if (drawvaluesalarm.Count != pc.drawValues.Count)
                {
                    Trace.WriteLine("drawvaluesalarm.Count (" + drawvaluesalarm.Count + ") != pc.drawValues.Count (" + pc.drawValues.Count + ")");
                }

                if (index >= drawvaluesalarm.Count)
                {
                    Trace.WriteLine("index (" + index + ") >= drawvaluesalarm.Count (" + drawvaluesalarm.Count + ")");
                    return false;
                }

                return drawvaluesalarm[index];
            }

            /// <summary>
            /// Clears the live flags and the waiting count; the paused list and the alarmed state
            /// are left unchanged.
            /// </summary>
            internal void ClearAlarmValues()
            {
                if (drawvaluesalarm == null)
                {
                    drawvaluesalarm = new List<bool>();
                }
                else
                {
                    drawvaluesalarm.Clear();
                }

                drawvaluesalarmwaiting = 0;
            }

            /// <summary>
            /// Detaches the handler before disposing; setting the field to null lets a later
            /// delayed entry create a new timer.
            /// </summary>
            internal void DestroyTimer()
            {
                if (alarmtimer != null)
                {
                    alarmtimer.Stop();
                    alarmtimer.Tick -= new EventHandler(AlarmTime_Tick);
                    alarmtimer.Dispose();
                    alarmtimer = null;
                }
            }

            /// <summary>
            /// Drops the AlarmCompleted and AlarmCleared subscribers and the live flags; NewAlarm
            /// subscribers stay attached.
            /// </summary>
            internal void Destroy()
            {
                DestroyTimer();

                AlarmCompleted = null;
                AlarmCleared = null;

                drawvaluesalarm.Clear();
                drawvaluesalarmwaiting = 0;
            }

            #endregion
        }

        #endregion

        #region Alarm helper Class

        /// <summary>
        /// Timestamped record of one raised alarm and the setpoint that raised it.
        /// </summary>
        public class Alarm
        {
            private DateTime dt;
            private AlarmSetpoint alarm;

            internal DateTime DT { get { return dt; } }
            internal AlarmSetpoint AS { get { return alarm; } }

            internal Alarm(DateTime dtpassed, AlarmSetpoint aspassed)
            {
                dt = dtpassed;
                alarm = aspassed;
            }

            /// <summary>
            /// Tears down the referenced setpoint and drops the reference, so a second call does
            /// nothing.
            /// </summary>
            internal void Destroy()
            {
                if (alarm != null)
                {
                    alarm.Destroy();
                    alarm = null;
                }
            }
        }

        #endregion
    }
}
