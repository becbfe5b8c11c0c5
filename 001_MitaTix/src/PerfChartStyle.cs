/*
 * Holds the settings a PerfChart draws with, together with two mode enums. ChartPen wraps one Pen
 * so a property grid can edit its color, dash style and width. PerfChartStyle keeps flags,
 * background colors and seven ChartPens. All its setters go through Set, which stores the value
 * and invalidates the owning chart. Paused also raises PauseChanged, and does so only when its
 * value differs from before.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MitaTix
{
    // How values are scaled: Absolute takes 0..100 as they are, Relative scales to the largest value seen.
    public enum ScaleMode
    {
        Absolute,
        Relative
    }

    // How queued values are merged into the chart on each timer tick.
    public enum TimerMode
    {
        Disabled,
        Simple,
        Simple_Last,
        SynchronizedAverage,
        SynchronizedSum
    }

    /// <summary>
    /// ExpandableObjectConverter lets a property grid open a ChartPen property into its Color,
    /// DashStyle and Width entries.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartPen
    {
        /// <summary>
        /// Created once per ChartPen and never replaced, so the properties below act on this same
        /// Pen, which starts black, 1 wide and solid.
        /// </summary>
        private Pen pen;

        public ChartPen()
        {
            pen = new Pen(Color.Black);
        }

        public Color Color
        {
            get { return pen.Color; }
            set { pen.Color = value; }
        }

        public DashStyle DashStyle
        {
            get { return pen.DashStyle; }
            set { pen.DashStyle = value; }
        }

        public float Width
        {
            get { return pen.Width; }
            set { pen.Width = value; }
        }

        /// <summary>
        /// Hidden from the property grid so only the three editable entries show; it returns the
        /// live Pen, not a copy.
        /// </summary>
        [Browsable(false)]
        public Pen Pen
        {
            get { return pen; }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PerfChartStyle
    {
        private PerfChart owner;

        /// <summary>
        /// A new style starts with these values: not paused, anti-aliasing on, and every line, grid
        /// and text overlay shown.
        /// </summary>
        private bool paused = false;
        private bool antiAliasing = true;
        private bool showAverageLineTotal = true;
        private bool showAverageLineTotalText = true;
        private bool showAverageLineViewable = true;
        private bool showAverageLineViewableText = true;
        private bool showHorizontalGridLines = true;
        private bool showVerticalGridLines = true;
        private bool showMaxValueTotalText = true;
        private bool showMaxValueViewableText = true;
        private bool showMinValueTotalText = true;
        private bool showMinValueViewableText = true;

        private Color backgroundColorTop = Color.DarkGreen;
        private Color backgroundColorBottom = Color.DarkGreen;

        /// <summary>
        /// Each field gets its own ChartPen, so the seven pens share no Pen object and all start
        /// black.
        /// </summary>
        private ChartPen chartLinePen = new ChartPen();
        private ChartPen alarmChartLinePen = new ChartPen();
        private ChartPen alarmSetpointLinePen = new ChartPen();
        private ChartPen avgLineTotalPen = new ChartPen();
        private ChartPen avgLineViewablePen = new ChartPen();
        private ChartPen horizontalGridPen = new ChartPen();
        private ChartPen verticalGridPen = new ChartPen();

        /// <summary>
        /// Handlers get no arguments and read Paused for the new state.
        /// </summary>
        public delegate void ChangedPause();
        public event ChangedPause PauseChanged;

        public PerfChartStyle(PerfChart owner)
        {
            this.owner = owner;
        }

        // Every change repaints the chart that owns this style.
        private void Set<T>(ref T field, T value)
        {
            // Assigns and invalidates even when the value is unchanged, so setting AntiAliasing to
            // true while it is already true still requests a repaint.
            field = value;
            if (owner != null) owner.Invalidate();
        }

        public bool Paused
        {
            get { return paused; }
            set
            {
                // Compared before Set, because afterwards paused equals value in every case and
                // the test would never be true.
                bool changed = (paused != value);
                Set(ref paused, value);
                // Raised after the field is stored and the repaint requested, so handlers see the
                // new value; setting Paused to true twice in a row raises it once.
                if (changed && (PauseChanged != null)) PauseChanged();
            }
        }

        public bool AntiAliasing { get { return antiAliasing; } set { Set(ref antiAliasing, value); } }
        public bool ShowAverageLineTotal { get { return showAverageLineTotal; } set { Set(ref showAverageLineTotal, value); } }
        public bool ShowAverageLineTotalText { get { return showAverageLineTotalText; } set { Set(ref showAverageLineTotalText, value); } }
        public bool ShowAverageLineViewable { get { return showAverageLineViewable; } set { Set(ref showAverageLineViewable, value); } }
        public bool ShowAverageLineViewableText { get { return showAverageLineViewableText; } set { Set(ref showAverageLineViewableText, value); } }
        public bool ShowHorizontalGridLines { get { return showHorizontalGridLines; } set { Set(ref showHorizontalGridLines, value); } }
        public bool ShowVerticalGridLines { get { return showVerticalGridLines; } set { Set(ref showVerticalGridLines, value); } }
        public bool ShowMaxValueTotalText { get { return showMaxValueTotalText; } set { Set(ref showMaxValueTotalText, value); } }
        public bool ShowMaxValueViewableText { get { return showMaxValueViewableText; } set { Set(ref showMaxValueViewableText, value); } }
        public bool ShowMinValueTotalText { get { return showMinValueTotalText; } set { Set(ref showMinValueTotalText, value); } }
        public bool ShowMinValueViewableText { get { return showMinValueViewableText; } set { Set(ref showMinValueViewableText, value); } }

        public Color BackgroundColorTop { get { return backgroundColorTop; } set { Set(ref backgroundColorTop, value); } }
        public Color BackgroundColorBottom { get { return backgroundColorBottom; } set { Set(ref backgroundColorBottom, value); } }

        /// <summary>
        /// Assigning a ChartPen, null included, stores that object as it is; later changes through
        /// its Color, DashStyle or Width do not invalidate the chart.
        /// </summary>
        public ChartPen ChartLinePen { get { return chartLinePen; } set { Set(ref chartLinePen, value); } }
        public ChartPen AlarmChartLinePen { get { return alarmChartLinePen; } set { Set(ref alarmChartLinePen, value); } }
        public ChartPen AlarmSetpointLinePen { get { return alarmSetpointLinePen; } set { Set(ref alarmSetpointLinePen, value); } }
        public ChartPen AvgLineTotalPen { get { return avgLineTotalPen; } set { Set(ref avgLineTotalPen, value); } }
        public ChartPen AvgLineViewablePen { get { return avgLineViewablePen; } set { Set(ref avgLineViewablePen, value); } }
        public ChartPen HorizontalGridPen { get { return horizontalGridPen; } set { Set(ref horizontalGridPen, value); } }
        public ChartPen VerticalGridPen { get { return verticalGridPen; } set { Set(ref verticalGridPen, value); } }
    }
}
