/*
 * Rows come from a log file read in the constructor (viewer), or from the logging thread through
 * StartLogging and LoggingAddLine, which post their work to the UI thread (logger). Each kept row
 * stores its time text in times and its other fields as doubles in rows. BuildLines turns each
 * checked channel into coloured vertices plus the row of each, the eRender handler draws them as
 * line strips, and a left click maps a picked point back to its row. Every mouse, key, paint and
 * menu handler does nothing while graphics is null, which it stays until Shown creates one that
 * initializes Direct3D.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;


namespace ObleZa.WM16MEV
{
    /// <summary>
    /// Shows high speed data logging rows as lines through Graphics: a log file read back (viewer)
    /// or the rows of a running logging as they arrive (logger). Time runs along Z, each checked
    /// channel is scaled to its own min..max along Y.
    /// </summary>
    public class HighSpeedDataLogging : System.Windows.Forms.Form
    {
        /// <summary>
        /// In logger mode the channel names stay those of ccolumns; in viewer mode a file's
        /// ";Time," header replaces them.
        /// </summary>
        internal enum enummode { logger, viewer }

        // The columns as the logging thread writes them in the log's ";Time, ..." header line.
        const string ccolumns = "Time, Sample time, Instantaneous RPM, RPM, Throttle position, O2 trim, CO trimmer fuel adjustment, Horiz fuel value, Horiz inj dur, Vert fuel value, Vert inj dur, Horiz advance, Vert advance, Horiz timing, Vert timing, Start enrichment, Crank trigger count, Pressure (mmHg), Air temp (C), Water temp (C), Battery V, FirstTimeSensorErrors, FirstTimeOutputErrors, FirstTimeFunctionErrors, NonValidatedInputErrors, SensorHiLowErrors, NonValidatedOutputErrors, OutputHiLowErrors, NonValidatedFunctionalityErrors, FunctionErrorFlags, RALSADEX_Flags, PORTA, PORTD, FGSTAT, InjectorFlags, Flag04, Flag10, Flag11, Flag13, Flag15, Flag17, Flag18, Flag20, Flag34, Flag35, O2Flags, Flag01, Flag02, Flag03, Flag05, Flag06, Flag14, Flag22";

        /// <summary>
        /// Channel c uses colours[c % 8], so channels 0 and 8, for example, share red.
        /// </summary>
        static readonly Color[] colours = { Color.Red, Color.Lime, Color.Yellow, Color.Cyan, Color.Magenta, Color.Orange, Color.White, Color.DodgerBlue };

        private System.Windows.Forms.CheckedListBox clbChannels;
        private System.Windows.Forms.Panel pnl3D;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblPoint;
        private System.Windows.Forms.ContextMenuStrip cmsPlot;
        private System.Windows.Forms.ToolStripMenuItem tsmiResetView;
        private System.Windows.Forms.ToolStripMenuItem tsmiSavePlot;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveProgramWindow;
        private System.ComponentModel.IContainer components = null;

        WM16MEV wm16mev;
        enummode mode;
        string filepath;
        Graphics graphics = null;

        /// <summary>
        /// names[0] is Time; list box item c, values column c of a row and names[c + 1] all refer
        /// to the same channel.
        /// </summary>
        List<string> names = new List<string>(ccolumns.Split(new string[] { ", " }, StringSplitOptions.None));
        /// <summary>
        /// times[i] and rows[i] are the same row; both are added only together in AddRow and
        /// cleared together.
        /// </summary>
        List<string> times = new List<string>();
        List<double[]> rows = new List<double[]>();
        /// <summary>
        /// Keyed by channel name and rebuilt from scratch by BuildLines; a point's index differs
        /// from its row once a non-finite value is skipped.
        /// </summary>
        Dictionary<string, List<CustomVertex.PositionColored>> lines = new Dictionary<string, List<CustomVertex.PositionColored>>();
        // The row of each point of a line.
        Dictionary<string, List<int>> linerows = new Dictionary<string, List<int>>();

        internal HighSpeedDataLogging(WM16MEV wm16mevpassed, enummode modepassed, string filepathpassed)
        {
            InitializeComponent();
            wm16mev = wm16mevpassed;
            mode = modepassed;
            filepath = filepathpassed;

            if (mode == enummode.viewer)
            {
                if (filepath == null)
                {
                    using (OpenFileDialog ofd = new OpenFileDialog())
                    {
                        ofd.InitialDirectory = WM16MEV.dataloggingfolderpath;
                        ofd.Filter = "All files|*.*|TXT files|*.txt";
                        ofd.Title = "Open high speed data logging file...";
                        // Cancelling leaves filepath null, so nothing is read and the Load handler
                        // closes the form.
                        if (ofd.ShowDialog() == DialogResult.OK)
                            filepath = ofd.FileName;
                    }
                }

                if (filepath != null)
                {
                    Text = "High speed data log - " + filepath;
                    try
                    {
                        using (StreamReader sr = new StreamReader(filepath))
                        {
                            string line;
                            // Comments are read too: the column names are the ";Time, ..." comment.
                            while ((line = RALSADEXFileUtils.ReadALine(sr, false, true, false, ";")) != null)
                            {
                                // Rows are checked against the current names count, so data lines
                                // before this header are matched to ccolumns and stay after it.
                                if (line.StartsWith(";Time,"))
                                    names = new List<string>(line.Substring(1).Split(new string[] { ", " }, StringSplitOptions.None));
                                else if (!line.StartsWith(";"))
                                    AddRow(line);
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show("Cannot read " + filepath + ". Exception is " + x.Message);
                    }
                }
            }

            // Time is not a channel, so the list starts at names[1]; it is filled after reading,
            // so it follows the file's header.
            clbChannels.Items.AddRange(names.GetRange(1, names.Count - 1).ToArray());
        }

        /// <summary>
        /// Called from the logging thread when logging starts: clears the rows on the UI thread.
        /// </summary>
        internal void StartLogging()
        {
            // Runs on the UI thread; with no rows BuildLines leaves every checked line empty.
            Post(delegate { times.Clear(); rows.Clear(); BuildLines(); });
        }

        /// <summary>
        /// Called from the logging thread with each row written to the log file.
        /// </summary>
        internal void LoggingAddLine(string csvrow)
        {
            // A rejected row causes no rebuild; each accepted row rebuilds every checked line from
            // all rows.
            Post(delegate { if (AddRow(csvrow)) BuildLines(); });
        }

        // The logging thread must never fail here, also when the window has been closed.
        void Post(MethodInvoker m)
        {
            try
            {
                // BeginInvoke does not wait, so drawing does not hold up the logging thread; rows
                // sent before the handle exists or after disposal are dropped, and the catch
                // covers closing between the check and the call.
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(m);
            }
            catch
            {
            }
        }

        // A row needs one field per column and numbers after the time text; rows with other text
        // are skipped. "Infinity" (RPM with a zero period) is kept, and left out of its channel's line.
        bool AddRow(string line)
        {
            // With names Time, RPM and Throttle position, the row 0.10,3000,12.5 gives three
            // fields: time text 0.10 and values 3000 and 12.5.
            string[] fields = line.Split(',');
            if (fields.Length != names.Count)
                return false;

            double[] values = new double[fields.Length - 1];
            for (int i = 1; i < fields.Length; i++)
                if (!double.TryParse(fields[i], out values[i - 1]))
                    return false;

            // Appended only after every field parsed, so a rejected row leaves both lists
            // unchanged and of equal length.
            times.Add(fields[0]);
            rows.Add(values);
            return true;
        }

        static bool Finite(double v)
        {
            return !double.IsInfinity(v) && !double.IsNaN(v);
        }

        // Z runs 0.5..20.5 over the rows, Y 0..18 over the channel's min..max, inside the camera's
        // initial view of Z 0..21 and Y -1.5..19.5. A value that is not finite gets no point.
        void BuildLines()
        {
            lines.Clear();
            linerows.Clear();
            foreach (int c in clbChannels.CheckedIndices)
            {
                // Limits come from finite values only; a channel with none keeps these extremes,
                // and the loop below then adds no point for it.
                double min = double.MaxValue, max = double.MinValue;
                foreach (double[] r in rows)
                    if (Finite(r[c]))
                    {
                        min = Math.Min(min, r[c]);
                        max = Math.Max(max, r[c]);
                    }

                List<CustomVertex.PositionColored> l = new List<CustomVertex.PositionColored>();
                List<int> lr = new List<int>();
                for (int i = 0; i < rows.Count; i++)
                    if (Finite(rows[i][c]))
                    {
                        // With min 800 and max 6000 a value of 3400 gets Y (3400 - 800) / 5200 *
                        // 18 = 9; with 101 rows row 50 gets Z 0.5 + 20 * 50 / 100 = 10.5. Z
                        // follows the row index, so skipped rows leave gaps; a flat channel
                        // divides by 1 and lies at Y 0, and X is 0 for every point.
                        l.Add(new CustomVertex.PositionColored(0, (float)((rows[i][c] - min) / (max > min ? max - min : 1) * 18), 0.5f + 20.0f * i / Math.Max(rows.Count - 1, 1), colours[c % colours.Length].ToArgb()));
                        lr.Add(i);
                    }
                lines[names[c + 1]] = l;
                linerows[names[c + 1]] = lr;
            }

            lblStatus.Text = rows.Count + " rows read, " + lines.Count + " lines built" + (graphics == null ? " (Direct3D not initialized)" : "");
            if (graphics != null)
                graphics.Render();
        }

        void graphics_eRender(Device d)
        {
            // A strip of n points draws n - 1 segments, so a one-point line stays in lines but is
            // not drawn.
            foreach (List<CustomVertex.PositionColored> l in lines.Values)
                if (l.Count > 1)
                    d.DrawUserPrimitives(PrimitiveType.LineStrip, l.Count - 1, l.ToArray());
        }

        private void HighSpeedDataLogging_Load(object sender, EventArgs e)
        {
            if (mode == enummode.viewer && filepath == null)
                Close();
        }

        // The device takes the panel's size when it is created, so that waits for the laid out form.
        private void HighSpeedDataLogging_Shown(object sender, EventArgs e)
        {
            Graphics g = new Graphics(wm16mev, pnl3D, false, 0.1f, 25000.0f);
            // Kept only when Direct3D started; otherwise the object is destroyed, graphics stays
            // null and the status line says so.
            if (g.DXInitialized)
            {
                g.eRender += new Graphics.DRender(graphics_eRender);
                graphics = g;
            }
            else
                g.Destroy();

            BuildLines();
        }

        private void HighSpeedDataLogging_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (graphics != null)
            {
                // Unhooked and nulled so a BuildLines still posted by the logging thread after
                // closing no longer renders.
                graphics.eRender -= new Graphics.DRender(graphics_eRender);
                graphics.Destroy();
                graphics = null;
            }
        }

        private void clbChannels_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // The checked state changes after this event, so the lines are built afterwards.
            BeginInvoke(new MethodInvoker(BuildLines));
        }

        private void pnl3D_Paint(object sender, PaintEventArgs e)
        {
            if (graphics != null)
                graphics.Render();
        }

        private void pnl3D_MouseMove(object sender, MouseEventArgs e)
        {
            if (graphics != null)
                graphics.MouseMove(e);
        }

        private void pnl3D_MouseDown(object sender, MouseEventArgs e)
        {
            if (graphics != null)
                graphics.UpdateMouse(e);
        }

        private void pnl3D_MouseClick(object sender, MouseEventArgs e)
        {
            if (graphics == null || e.Button != MouseButtons.Left)
                return;

            Graphics.structDataLinePicking p = graphics.GetUserSelectedLinePoint(e, lines);
            if (p != null)
            {
                // p.Index counts points of the line and linerows turns it into the row.
                // names.IndexOf(key) - 1 is the values column: RPM at names index 3 reads
                // values[2], and with duplicate names the first wins. The raw value is shown, not
                // the scaled Y.
                int row = linerows[p.Key][p.Index];
                lblPoint.Text = p.Key + "   time " + times[row] + "   value " + rows[row][names.IndexOf(p.Key) - 1];
            }
        }

        private void HighSpeedDataLogging_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (graphics == null)
                return;

            // KeyPreview lets the form receive keys even while the channel list has focus.
            graphics.camera.TranslateRotateCamera(e);
            graphics.Render();
        }

        private void HighSpeedDataLogging_KeyDownUp(object sender, KeyEventArgs e)
        {
            // KeyDown and KeyUp both arrive here, so shiftpressed follows the Shift key.
            if (graphics != null)
                graphics.camera.shiftpressed = e.Shift;
        }

        private void tsmiResetView_Click(object sender, EventArgs e)
        {
            if (graphics == null)
                return;

            graphics.Reset(true);
            graphics.Render();
        }

        private void tsmiSavePlot_Click(object sender, EventArgs e)
        {
            if (graphics != null)
                graphics.TakeWindowScreenshot();
        }

        private void tsmiSaveProgramWindow_Click(object sender, EventArgs e)
        {
            if (graphics != null)
                graphics.TakeAppScreenshot();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns cmsPlot, so this disposes the context menu with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.clbChannels = new System.Windows.Forms.CheckedListBox();
            this.pnl3D = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblPoint = new System.Windows.Forms.Label();
            this.cmsPlot = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiResetView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSavePlot = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveProgramWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsPlot.SuspendLayout();
            this.SuspendLayout();
            // 
            // clbChannels
            // 
            this.clbChannels.CheckOnClick = true;
            this.clbChannels.Dock = System.Windows.Forms.DockStyle.Left;
            this.clbChannels.IntegralHeight = false;
            this.clbChannels.Name = "clbChannels";
            this.clbChannels.Size = new System.Drawing.Size(220, 500);
            this.clbChannels.TabIndex = 0;
            this.clbChannels.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbChannels_ItemCheck);
            // 
            // pnl3D
            // 
            this.pnl3D.BackColor = System.Drawing.Color.Black;
            this.pnl3D.ContextMenuStrip = this.cmsPlot;
            this.pnl3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl3D.Name = "pnl3D";
            this.pnl3D.TabIndex = 1;
            this.pnl3D.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl3D_Paint);
            this.pnl3D.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnl3D_MouseMove);
            this.pnl3D.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnl3D_MouseDown);
            this.pnl3D.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnl3D_MouseClick);
            // 
            // lblStatus
            // 
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(800, 22);
            this.lblStatus.TabIndex = 2;
            // 
            // lblPoint
            // 
            this.lblPoint.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPoint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblPoint.Name = "lblPoint";
            this.lblPoint.Size = new System.Drawing.Size(800, 22);
            this.lblPoint.TabIndex = 3;
            this.lblPoint.Text = "Click a point of a line";
            // 
            // cmsPlot
            // 
            this.cmsPlot.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiResetView,
            this.tsmiSavePlot,
            this.tsmiSaveProgramWindow});
            this.cmsPlot.Name = "cmsPlot";
            // 
            // tsmiResetView
            // 
            this.tsmiResetView.Name = "tsmiResetView";
            this.tsmiResetView.Text = "Reset view";
            this.tsmiResetView.Click += new System.EventHandler(this.tsmiResetView_Click);
            // 
            // tsmiSavePlot
            // 
            this.tsmiSavePlot.Name = "tsmiSavePlot";
            this.tsmiSavePlot.Text = "Save plot...";
            this.tsmiSavePlot.Click += new System.EventHandler(this.tsmiSavePlot_Click);
            // 
            // tsmiSaveProgramWindow
            // 
            this.tsmiSaveProgramWindow.Name = "tsmiSaveProgramWindow";
            this.tsmiSaveProgramWindow.Text = "Save program window...";
            this.tsmiSaveProgramWindow.Click += new System.EventHandler(this.tsmiSaveProgramWindow_Click);
            // 
            // HighSpeedDataLogging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 544);
            this.Controls.Add(this.pnl3D);
            this.Controls.Add(this.clbChannels);
            this.Controls.Add(this.lblPoint);
            this.Controls.Add(this.lblStatus);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.KeyPreview = true;
            this.Name = "HighSpeedDataLogging";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "High speed data logging";
            this.Load += new System.EventHandler(this.HighSpeedDataLogging_Load);
            this.Shown += new System.EventHandler(this.HighSpeedDataLogging_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HighSpeedDataLogging_FormClosed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HighSpeedDataLogging_KeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HighSpeedDataLogging_KeyDownUp);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HighSpeedDataLogging_KeyDownUp);
            this.cmsPlot.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

}
