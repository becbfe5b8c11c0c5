/*
 * Handles the context menus on the form's split containers and performance charts, and keeps chart
 * settings in step with the configuration entries. SetPCCMSs gives every chart in perfcharts its
 * own menu. Each item's Tag holds the chart, and most items route to PCCMS_Click, which picks an
 * action by comparing the item's Text with the ccms* strings. The SetNewPC* methods change the
 * chart, set the matching menu item's check mark, and write the new value into cfgfileentries
 * under the key for whichever of the eight named chart fields the chart is. While the form is
 * visible they also report the change through DisplayMessage, so menu texts must stay exactly
 * equal to the ccms* constants.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

using MitaTix;

namespace ObleZa.WM16MEV
{
    public partial class WM16MEV : Form
    {
        // splitcontainer context options
        private void CMSSplitters_Click(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException unless this handler is attached only to
            // ToolStripMenuItem clicks.
            ToolStripMenuItem menu = (System.Windows.Forms.ToolStripMenuItem)sender;

            // c stays null when the item has no Tag, so a reset item must carry its SplitContainer
            // in Tag; reset-all never reads c.
            SplitContainer c = null;
            if (menu.Tag != null) c = (System.Windows.Forms.SplitContainer)menu.Tag;

            string menu_string = menu.Text;

            // Matching is by exact menu text, so an item whose Text differs from both constants
            // does nothing.
            if (menu_string == ccmsreset)
            {
                // splitter_defaults is indexed in parallel with splitters: if c is splitters[2],
                // its distance becomes splitter_defaults[2]. c must be in splitters, because
                // IndexOf returns -1 otherwise and the indexer then throws.
                c.SplitterDistance = splitter_defaults[splitters.IndexOf(c)];
            }
            else if (menu_string == ccmsresetall)
            {
                // Each container gets the default stored at its own position; if a container were
                // listed twice, IndexOf would return its first position both times.
                foreach (SplitContainer s in splitters)
                {
                    s.SplitterDistance = splitter_defaults[splitters.IndexOf(s)];
                }
            }
        }

        // gbGraphs_Leave needed to remove 'dotted' line around groupbox when user leaves the perfcharts or stream graph control while using them
        private void gbGraphs_Leave(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// The sender is cast to PerfChart, so this handler must only be attached to chart
        /// MouseEnter events; focusing the chart under the pointer lets gbGraphs_Leave fire when
        /// focus later moves out of the group.
        /// </summary>
        private void PCsMouseEnter(object sender, EventArgs e)
        {
            ((PerfChart)sender).Focus();
        }

        /// <summary>
        /// Applies SetNewPCTimerMode to every chart in perfcharts order and passes updatecfg
        /// through unchanged to each call.
        /// </summary>
        private void SetPCsTimerMode(bool updatecfg)
        {
            foreach (PerfChart pc in perfcharts)
            {
                SetNewPCTimerMode(pc, updatecfg);
            }
        }

        /// <summary>
        /// Each call builds a new menu for every chart and replaces the chart's ContextMenuStrip.
        /// The SetNewPC* methods later find items in that menu by their Text.
        /// </summary>
        private void SetPCCMSs()
        {
            // set up performance charts context menus
            foreach (PerfChart pc in perfcharts)
            {
                // The strip's Tag also holds the chart, although PCCMS_Click reads the chart from
                // the clicked item's Tag.
                ContextMenuStrip menu = new System.Windows.Forms.ContextMenuStrip();
                menu.Tag = pc;

                // The item's Text doubles as its command key in PCCMS_Click, and its Tag tells the
                // handler which chart to act on.
                ToolStripMenuItem menu1 = new System.Windows.Forms.ToolStripMenuItem(ccmschangename);
                menu1.ToolTipText = "Changes the name displayed for the graph\r\nClick to change name";
                menu1.Click += new EventHandler(PCCMS_Click);
                menu1.Tag = pc;
                menu.Items.Add(menu1);

                ToolStripMenuItem menu6 = new System.Windows.Forms.ToolStripMenuItem(ccmssetmax);
                menu6.ToolTipText = "Sets the maximum value allowed for this graph\r\nClick to change maximum value";
                menu6.Click += new System.EventHandler(PCCMS_Click);
                menu6.Tag = pc;
                menu.Items.Add(menu6);

                ToolStripMenuItem menu7 = new System.Windows.Forms.ToolStripMenuItem(ccmscleargraph);
                menu7.ToolTipText = "clears all the entries from the graph";
                menu7.Click += new System.EventHandler(PCCMS_Click);
                menu7.Tag = pc;
                menu.Items.Add(menu7);

                ToolStripMenuItem menuTakePicture = new System.Windows.Forms.ToolStripMenuItem(ccmstakepicture);
                menuTakePicture.ToolTipText = "Takes a picture of the graph in BMP format";
                menuTakePicture.Click += new System.EventHandler(PCCMS_Click);
                menuTakePicture.Tag = pc;
                menu.Items.Add(menuTakePicture);

                ToolStripSeparator st0 = new System.Windows.Forms.ToolStripSeparator();
                menu.Items.Add(st0);

                // The parent chart-mode item has no Click handler; only its two children act.
                // SetNewPCChartMode finds these children again by their texts to move the check
                // mark.
                ToolStripMenuItem menu5 = new System.Windows.Forms.ToolStripMenuItem(ccmschartmode);
                menu5.ToolTipText = "Selects the graph's mode (absolute or relative)";
                menu5.Tag = pc;
                ToolStripMenuItem menusub1m5 = new System.Windows.Forms.ToolStripMenuItem(ccmschartmodeabsolute);
                menusub1m5.ToolTipText = "Absolute graph mode (0-100)\r\nClick to select this graph mode";
                menusub1m5.Click += new System.EventHandler(PCCMS_Click);
                menusub1m5.Tag = pc;
                menu5.DropDownItems.Add(menusub1m5);
                ToolStripMenuItem menusub2m5 = new System.Windows.Forms.ToolStripMenuItem(ccmschartmoderelative);
                menusub2m5.ToolTipText = "Relative graph mode\r\nClick to select this graph mode";
                menusub2m5.Click += new System.EventHandler(PCCMS_Click);
                menusub2m5.Tag = pc;
                menu5.DropDownItems.Add(menusub2m5);
                menu.Items.Add(menu5);

                ToolStripSeparator st1 = new System.Windows.Forms.ToolStripSeparator();
                menu.Items.Add(st1);

                ToolStripMenuItem menu8 = new System.Windows.Forms.ToolStripMenuItem(ccmsavglineviewable);
                menu8.ToolTipText = "Displays a line that is the average of all the visible values currently shown on the chart\r\nClick to enable/disable";
                menu8.Click += new System.EventHandler(PCCMS_Click);
                menu8.Tag = pc;
                menu.Items.Add(menu8);

                ToolStripMenuItem menu9 = new System.Windows.Forms.ToolStripMenuItem(ccmsavglinetotal);
                menu9.ToolTipText = "Displays a line that is the average of all the values in chart\r\nClick to enable/disable";
                menu9.Click += new System.EventHandler(PCCMS_Click);
                menu9.Tag = pc;
                menu.Items.Add(menu9);

                ToolStripMenuItem menu10 = new System.Windows.Forms.ToolStripMenuItem(ccmshorizlines);
                menu10.ToolTipText = "Displays horizontal grid lines\r\nClick to enable/disable";
                menu10.Click += new System.EventHandler(PCCMS_Click);
                menu10.Tag = pc;
                menu.Items.Add(menu10);

                ToolStripMenuItem menu11 = new System.Windows.Forms.ToolStripMenuItem(ccmsvertlines);
                menu11.ToolTipText = "Displays vertical grid lines\r\nClick to enable/disable";
                menu11.Click += new System.EventHandler(PCCMS_Click);
                menu11.Tag = pc;
                menu.Items.Add(menu11);

                ToolStripMenuItem menu14 = new System.Windows.Forms.ToolStripMenuItem(ccmsrenderalarmsetpoints);
                menu14.ToolTipText = "Master enable for rendering alarm setpoints";
                menu14.Click += new EventHandler(PCCMS_Click);
                menu14.Tag = pc;
                menu.Items.Add(menu14);

                ToolStripSeparator st2 = new System.Windows.Forms.ToolStripSeparator();
                menu.Items.Add(st2);

                // The parent opens the interval prompt. Its child only shows the interval as it
                // was when this menu was built; the child has no Click handler, and this method
                // does not refresh its text later.
                ToolStripMenuItem menu2 = new System.Windows.Forms.ToolStripMenuItem(ccmsupdatetime);
                menu2.ToolTipText = "Frequency the graph adds new values (in ms)\r\nClick to change";
                menu2.Click += new System.EventHandler(PCCMS_Click);
                menu2.Tag = pc;
                ToolStripMenuItem menuInterval2 = new System.Windows.Forms.ToolStripMenuItem(pc.TimerInterval.ToString());
                menuInterval2.ToolTipText = "value is in ms";
                menuInterval2.Tag = pc;
                menu2.DropDownItems.Add(menuInterval2);
                menu.Items.Add(menu2);

                // Same layout as the update-time item: the parent prompts for a new spacing, and
                // the child shows GridSpacing as it was at build time.
                ToolStripMenuItem menu3 = new System.Windows.Forms.ToolStripMenuItem(ccmsgraphspacing);
                menu3.ToolTipText = "spacing (in pixels) between each graph point";
                menu3.Click += new System.EventHandler(PCCMS_Click);
                menu3.Tag = pc;
                ToolStripMenuItem menuInterval3 = new System.Windows.Forms.ToolStripMenuItem(pc.GridSpacing.ToString());
                menuInterval3.ToolTipText = "value is in pixels";
                menuInterval3.Tag = pc;
                menu3.DropDownItems.Add(menuInterval3);
                menu.Items.Add(menu3);

                // The parent prompts for a new entry limit, and the child shows MaxNumValues as
                // read when the menu was built.
                ToolStripMenuItem menu4 = new System.Windows.Forms.ToolStripMenuItem(ccmsmaxentries);
                menu4.ToolTipText = "max # of graph entries";
                menu4.Click += new System.EventHandler(PCCMS_Click);
                menu4.Tag = pc;
                ToolStripMenuItem menuInterval4 = new System.Windows.Forms.ToolStripMenuItem(pc.MaxNumValues.ToString());
                menuInterval4.Tag = pc;
                menu4.DropDownItems.Add(menuInterval4);
                menu.Items.Add(menu4);

                ToolStripSeparator st3 = new System.Windows.Forms.ToolStripSeparator();
                menu.Items.Add(st3);

                ToolStripMenuItem menu12 = new System.Windows.Forms.ToolStripMenuItem(ccmsaddalarm);
                menu12.ToolTipText = "adds a new alarm";
                menu12.Click += new EventHandler(PCCMS_Click);
                menu12.Tag = pc;
                menu.Items.Add(menu12);

                ToolStripMenuItem menu13 = new System.Windows.Forms.ToolStripMenuItem(ccmsdeletealarm);
                menu13.ToolTipText = "deletes an existing alarm";
                menu13.Click += new EventHandler(PCCMS_Click);
                menu13.Tag = pc;
                menu.Items.Add(menu13);

                ToolStripMenuItem menu15 = new System.Windows.Forms.ToolStripMenuItem(ccmsviewalarms);
                menu15.ToolTipText = "view all the alarms defined";
                menu15.Click += new EventHandler(PCCMS_Click);
                menu15.Tag = pc;
                menu.Items.Add(menu15);

                ToolStripSeparator st4 = new System.Windows.Forms.ToolStripSeparator();
                menu.Items.Add(st4);

                // Stop and start do not touch the chart directly; PCCMS_Click turns them into a
                // change of the chart's checkbox in pccbs.
                ToolStripMenuItem menu16 = new System.Windows.Forms.ToolStripMenuItem(ccmsstopgraph);
                menu16.ToolTipText = "stops the graph";
                menu16.Click += new EventHandler(PCCMS_Click);
                menu16.Tag = pc;
                menu.Items.Add(menu16);

                ToolStripMenuItem menu17 = new System.Windows.Forms.ToolStripMenuItem(ccmsstartgraph);
                menu17.ToolTipText = "starts the graph";
                menu17.Click += new EventHandler(PCCMS_Click);
                menu17.Tag = pc;
                menu.Items.Add(menu17);

                // Pause has its own branch in PCCMS_Click, which toggles a style flag and mirrors
                // it in this item's check mark.
                ToolStripMenuItem menu18 = new System.Windows.Forms.ToolStripMenuItem(ccmspausegraph);
                menu18.ToolTipText = "pauses the graph. Values will still be recorded but graph will not be updated";
                menu18.Click += new EventHandler(PCCMS_Click);
                menu18.Tag = pc;
                menu.Items.Add(menu18);
                // Attaching the menu is what makes it appear on right-click. The toggle setters
                // search pc.ContextMenuStrip.Items, so they depend on this assignment having been
                // made.
                pc.ContextMenuStrip = menu;
            }
        }

        private void PCCMS_Click(object sender, EventArgs e)
        {
            // Every item built in SetPCCMSs carries its chart in Tag, so both casts hold for those
            // items; any other sender with a different Tag would make the cast throw.
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            PerfChart pc = (PerfChart)menu.Tag;
            // The chart's Tag holds its display name, which SetNewPCName replaces. That name is
            // used in every prompt and message below.
            string pcname = (string)pc.Tag;
            // ib and dr are declared outside the try so the outer finally can dispose whichever
            // InputBox a branch created, including after an early return on Cancel.
            InputBox ib = null;
            DialogResult dr = DialogResult.Cancel;

            int pcindex = perfcharts.IndexOf(pc);

            string menu_string = menu.Text;
            try
            {

                // Only the first branch whose constant equals the item text runs; text that
                // matches none falls through and does nothing.
                if (menu_string == ccmssetmax)
                {
                    ib = new InputBox(InputBox.inputtype.floatvalue, "Enter new max value for " + pcname);
                    dr = ib.ShowDialog();
                    // Returning here still runs the outer finally, so the InputBox is disposed
                    // whether the user confirms or cancels.
                    if (dr != DialogResult.OK) return;

                    SetNewPCMaxValue(pc, ib.FValue);
                }
                else if (menu_string == ccmschangename)
                {
                    ib = new InputBox(InputBox.inputtype.strvalue, "Enter new name for " + pcname);
                    dr = ib.ShowDialog();
                    if (dr != DialogResult.OK) return;

                    SetNewPCName(pc, ib.StrValue);
                }
                else if (menu_string == ccmschartmodeabsolute || menu_string == ccmschartmoderelative)
                {
                    // The menu text itself serves as the mode selector; SetNewPCChartMode compares
                    // it with the same two constants.
                    SetNewPCChartMode(pc, menu_string);
                }
                else if (menu_string == ccmsavglineviewable)
                {
                    SetNewPCAvgLineViewable(pc);
                }
                else if (menu_string == ccmsavglinetotal)
                {
                    SetNewPCAvgLineTotal(pc);
                }
                else if (menu_string == ccmshorizlines)
                {
                    SetNewPCHorizLines(pc);
                }
                else if (menu_string == ccmsvertlines)
                {
                    SetNewPCVertLines(pc);
                }
                else if (menu_string == ccmsupdatetime)
                {
                    ib = new InputBox(InputBox.inputtype.intvalue, "Enter new update time interval for " + pcname);
                    dr = ib.ShowDialog();
                    if (dr != DialogResult.OK) return;

                    // Math.Abs turns a negative entry into a positive one, e.g. -250 becomes 250,
                    // and 0 passes through as 0. Math.Abs(int.MinValue) throws OverflowException,
                    // which propagates after the finally runs.
                    SetNewPCTimerInterval(pc, Math.Abs(ib.IValue));
                }
                else if (menu_string == ccmsgraphspacing)
                {
                    ib = new InputBox(InputBox.inputtype.intvalue, "Enter new graph spacing for " + pcname);
                    dr = ib.ShowDialog();
                    if (dr != DialogResult.OK) return;

                    // Negative spacings are made positive in the same way, e.g. -4 becomes 4.
                    SetNewPCGraphSpacing(pc, Math.Abs(ib.IValue));
                }
                else if (menu_string == ccmsmaxentries)
                {
                    ib = new InputBox(InputBox.inputtype.intvalue, "Enter new max # of graph entries for " + pcname);
                    dr = ib.ShowDialog();
                    if (dr != DialogResult.OK) return;

                    // The entry limit gets the same Math.Abs treatment, e.g. -500 becomes 500.
                    SetNewPCMaxEntries(pc, Math.Abs(ib.IValue));
                }
                else if (menu_string == ccmscleargraph)
                {
                    pc.Clear();
                }
                else if (menu_string == ccmsstartgraph || menu_string == ccmsstopgraph)
                {
                    // The start item ticks the chart's checkbox and the stop item unticks it.
                    // pccbs must be in the same order as perfcharts, because the chart's index is
                    // used to find its checkbox.
                    CheckBox cb = pccbs[perfcharts.IndexOf(pc)];
                    cb.Checked = menu_string == ccmsstartgraph;
                }
                else if (menu_string == ccmspausegraph)
                {
                    // The flag is toggled rather than set, so the check mark on the next line
                    // stays in step only as long as nothing else changes Paused.
                    pc.PerfChartStyle.Paused = !pc.PerfChartStyle.Paused;
                    menu.Checked = pc.PerfChartStyle.Paused;
                }
                else if (menu_string == ccmsaddalarm)
                {
                    AddViewAlarm av = null;
                    try
                    {
                        // The dialog is given null and the chart name; the new setpoint is built
                        // from the properties the dialog exposes after the user confirms.
                        av = new AddViewAlarm(null, pcname);
                        DialogResult s = av.ShowDialog();
                        if (s != DialogResult.OK) return;

                        PerfChart.AlarmSetpoint a = new PerfChart.AlarmSetpoint(pc, av.Setpoint, av.Hystersis, av.AlarmType, av.Sound, av.Message, av.Rearm, av.AlarmTime, av.RenderSetpoint);
                        // The new setpoint is added to the chart and the chart is invalidated so
                        // the next paint can include it.
                        pc.AddAlarmSetPoint(a);
                        pc.Invalidate();
                    }
                    finally
                    {
                        // The finally runs even after the early return on a cancelled dialog, so
                        // Destroy and Dispose always follow a successful construction.
                        if (av != null)
                        {
                            av.Destroy();
                            av.Dispose();
                            av = null;
                        }
                    }
                }
                else if (menu_string == ccmsdeletealarm || menu_string == ccmsviewalarms)
                {
                    // Delete and view both need at least one alarm; a null or empty list shows a
                    // message and opens no dialog.
                    if (pc.AlarmSetpoints == null || pc.AlarmSetpoints.Count == 0)
                    {
                        MessageBox.Show(pcname + " has no alarms defined");
                        return;
                    }

                    ViewAlarms va = null;
                    try
                    {
                        // The first argument is true for viewing and false for deleting, so one
                        // dialog class serves both items.
                        va = new ViewAlarms(menu_string == ccmsviewalarms, pc);
                        if (va.ShowDialog() == DialogResult.OK)
                        {
                            // The chart is repainted only when the dialog returns OK.
                            pc.Invalidate();
                        }
                    }
                    finally
                    {
                        if (va != null)
                        {
                            va.Destroy();
                            va.Dispose();
                            va = null;
                        }
                    }
                }
                else if (menu_string == ccmsrenderalarmsetpoints)
                {
                    // The item's own check state is the source of truth: it is flipped and then
                    // copied to the chart. Unlike the other toggles, this setting is not written
                    // to cfgfileentries here.
                    menu.Checked = !menu.Checked;
                    pc.MasterRenderAlarmSetpointLines = menu.Checked;
                }
                else if (menu_string == ccmstakepicture)
                {
                    SaveFileDialog sfd = null;
                    Bitmap bmp = null;
                    try
                    {
                        sfd = new SaveFileDialog();
                        sfd.AddExtension = true;
                        sfd.AutoUpgradeEnabled = false;
                        sfd.CheckFileExists = false;
                        sfd.CheckPathExists = true;
                        sfd.CreatePrompt = false;
                        sfd.DefaultExt = "bmp";
                        sfd.Filter = "BMP|*.bmp|JPEG|*.jpg|PNG|*.png|TGA|*.tga|TIF|*.tif|DDS|*.dds";
                        sfd.FilterIndex = 0;
                        // The dialog opens in picturesfolderpath, and RestoreDirectory puts the
                        // process's current directory back after the dialog closes.
                        sfd.InitialDirectory = picturesfolderpath;
                        sfd.OverwritePrompt = true;
                        sfd.RestoreDirectory = true;
                        sfd.ShowHelp = false;
                        sfd.SupportMultiDottedExtensions = false;
                        sfd.Title = "Save " + (string)pc.Tag + " to...";
                        sfd.ValidateNames = true;

                        DialogResult result = sfd.ShowDialog();
                        // A cancelled dialog or an empty file name returns before any bitmap is
                        // created, and the finally still disposes the dialog.
                        if (result != DialogResult.OK || sfd.FileName == null || sfd.FileName == "") return;

                        // The bitmap has the chart's current on-screen size, and DrawToBitmap
                        // renders the whole client area from the origin into it.
                        bmp = new Bitmap(pc.Width, pc.Height);
                        pc.DrawToBitmap(bmp, new Rectangle(new Point(0, 0), new Size(pc.Width, pc.Height)));
                        // If Save throws, the exception is not caught here; the finally blocks
                        // still dispose the bitmap, the dialog and any InputBox.
                        bmp.Save(sfd.FileName);
                        MessageBox.Show("Saved successfully to " + sfd.FileName, "Take picture", MessageBoxButtons.OK);
                    }
                    finally
                    {
                        if (sfd != null)
                        {
                            sfd.Dispose();
                            sfd = null;
                        }
                        if (bmp != null)
                        {
                            bmp.Dispose();
                            bmp = null;
                        }
                    }
                }
            }
            finally
            {
                // Only the prompt branches create an InputBox; for every other branch ib is still
                // null and nothing is disposed.
                if (ib != null)
                {
                    ib.Dispose();
                    ib = null;
                }
            }
        }

        /// <summary>
        /// Writes a new maximum for one of the eight named charts into both its max_* field and its
        /// config entry, then reapplies the maxima through UpdatePCMaxValues.
        /// </summary>
        private void SetNewPCMaxValue(PerfChart pc, float newvalue)
        {
            // A null chart returns at once, and so does any chart that is not one of the eight
            // named fields (see the final else).
            if (pc == null) return;

            // maxvalue keeps the previous maximum so the change message is shown only when the
            // value really differs.
            float maxvalue = -1.0f;

            if (pc == pcAirTemp)
            {
                maxvalue = max_air_temp;
                max_air_temp = newvalue;
                // Only the first element of the entry's value array is replaced. The number is
                // formatted with usculture rather than the current culture, e.g. 12.5 is stored
                // with that culture's decimal separator.
                cfgfileentries[ccfgmaxairtemp][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcBatteryVoltage)
            {
                maxvalue = max_battery_voltage;
                max_battery_voltage = newvalue;
                cfgfileentries[ccfgmaxbatteryvoltage][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcIgnitionAdvance)
            {
                maxvalue = max_ignition_advance;
                max_ignition_advance = newvalue;
                cfgfileentries[ccfgmaxignitionadvance][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcHorizontalInjectorDuration)
            {
                maxvalue = max_injector_duration;
                max_injector_duration = newvalue;
                cfgfileentries[ccfgmaxinjectorduration][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcMAP)
            {
                maxvalue = max_MAP;
                max_MAP = newvalue;
                cfgfileentries[ccfgmaxMAP][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcRPM)
            {
                maxvalue = max_rpm;
                max_rpm = newvalue;
                cfgfileentries[ccfgmaxrpm][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcThrottleAngle)
            {
                maxvalue = max_throttle_angle;
                max_throttle_angle = newvalue;
                cfgfileentries[ccfgmaxthrottleangle][0] = newvalue.ToString(usculture);
            }
            else if (pc == pcWaterTemp)
            {
                maxvalue = max_water_temp;
                max_water_temp = newvalue;
                cfgfileentries[ccfgmaxwatertemp][0] = newvalue.ToString(usculture);
            }
            else
            {
                // An unrecognised chart leaves every field and config entry unchanged and skips
                // both the message and UpdatePCMaxValues.
                return;
            }

            // F2 rounds the message to two decimals, e.g. 12.345 is shown as 12.35. While the form
            // is hidden, changes are applied without a message.
            if (newvalue != maxvalue && this.Visible) DisplayMessage((string)pc.Tag + " max changed to " + newvalue.ToString("F2"), true, true);

            // UpdatePCMaxValues runs even when the new maximum equals the old one.
            UpdatePCMaxValues();
        }

        /// <summary>
        /// Renames a chart by replacing its Tag and, for the eight named charts, stores the new
        /// name in that chart's config entry.
        /// </summary>
        private void SetNewPCName(PerfChart pc, string newname)
        {
            if (pc == null) return;

            string oldname = (string)pc.Tag;
            // The Tag is replaced before the chart is identified, so an unrecognised chart is
            // still renamed but gets no config write, message or UpdatePCMaxValues call.
            pc.Tag = newname;

            if (pc == pcAirTemp)
            {
                cfgfileentries[ccfgairtempname][0] = newname;
            }
            else if (pc == pcBatteryVoltage)
            {
                cfgfileentries[ccfgbatteryvoltagename][0] = newname;
            }
            else if (pc == pcIgnitionAdvance)
            {
                cfgfileentries[ccfgignitionadvancename][0] = newname;
            }
            else if (pc == pcHorizontalInjectorDuration)
            {
                cfgfileentries[ccfginjectordurationname][0] = newname;
            }
            else if (pc == pcMAP)
            {
                cfgfileentries[ccfgMAPname][0] = newname;
            }
            else if (pc == pcRPM)
            {
                cfgfileentries[ccfgRPMname][0] = newname;
            }
            else if (pc == pcThrottleAngle)
            {
                cfgfileentries[ccfgthrottleanglename][0] = newname;
            }
            else if (pc == pcWaterTemp)
            {
                cfgfileentries[ccfgwatertempname][0] = newname;
            }
            else
            {
                return;
            }

            // The message is skipped when the name is unchanged or the form is hidden; the
            // comparison is ordinal string equality.
            if (oldname != newname && this.Visible) DisplayMessage(oldname + " changed to " + newname, true, true);

            // UpdatePCMaxValues is also called after a rename, not only after a change of maximum.
            UpdatePCMaxValues();
        }

        /// <summary>
        /// Sets a chart's scale mode from one of the two chart-mode menu texts, moves the check
        /// mark between the two submenu items, and stores the mode in the config entry.
        /// </summary>
        private void SetNewPCChartMode(PerfChart pc, string newchartmode)
        {
            if (pc == null) return;

            ToolStripMenuItem m = null;
            ToolStripMenuItem mabsolute = null;
            ToolStripMenuItem mrelative = null;
            // Finds the two submenu items created by SetPCCMSs. The inner foreach casts each
            // dropdown entry to ToolStripMenuItem, so that submenu must hold only menu items, as
            // it does now.
            foreach (Object o in pc.ContextMenuStrip.Items)
            {
                if (o is System.Windows.Forms.ToolStripMenuItem)
                {
                    m = (System.Windows.Forms.ToolStripMenuItem)o;
                    if (m.Text == ccmschartmode)
                    {
                        foreach (ToolStripMenuItem m2 in m.DropDownItems)
                        {
                            if (m2.Text == ccmschartmodeabsolute)
                            {
                                mabsolute = m2;
                                continue;
                            }
                            else if (m2.Text == ccmschartmoderelative)
                            {
                                mrelative = m2;
                                continue;
                            }
                        }
                    }
                    // The search stops once both children are found; if either is missing, the
                    // Checked assignments below throw NullReferenceException.
                    if (mabsolute != null && mrelative != null) break;
                }
            }

            // The old mode's name is captured before the change so the message can be limited to a
            // real switch.
            string oldchartmodestring = pc.ScaleMode.ToString();

            if (newchartmode == ccmschartmodeabsolute)
            {
                pc.ScaleMode = ScaleMode.Absolute;
                mabsolute.Checked = true;
                mrelative.Checked = false;
            }
            else if (newchartmode == ccmschartmoderelative)
            {
                pc.ScaleMode = ScaleMode.Relative;
                mabsolute.Checked = false;
                mrelative.Checked = true;
            }
            else
            {
                // Any other text leaves the mode and config untouched, even though the submenu
                // search has already run.
                return;
            }

            // The config stores the enum's integer value, while the message below shows its name;
            // the two formats must not be mixed when reading the entry back.
            string newchartmodestring = Convert.ToInt32(pc.ScaleMode).ToString();

            if (pc == pcAirTemp)
            {
                cfgfileentries[ccfgairtempchartmode][0] = newchartmodestring;
            }
            else if (pc == pcBatteryVoltage)
            {
                cfgfileentries[ccfgbatteryvoltagechartmode][0] = newchartmodestring;
            }
            else if (pc == pcIgnitionAdvance)
            {
                cfgfileentries[ccfgignitionadvancechartmode][0] = newchartmodestring;
            }
            else if (pc == pcHorizontalInjectorDuration)
            {
                cfgfileentries[ccfginjectordurationchartmode][0] = newchartmodestring;
            }
            else if (pc == pcMAP)
            {
                cfgfileentries[ccfgMAPchartmode][0] = newchartmodestring;
            }
            else if (pc == pcRPM)
            {
                cfgfileentries[ccfgRPMchartmode][0] = newchartmodestring;
            }
            else if (pc == pcThrottleAngle)
            {
                cfgfileentries[ccfgthrottleanglechartmode][0] = newchartmodestring;
            }
            else if (pc == pcWaterTemp)
            {
                cfgfileentries[ccfgwatertempchartmode][0] = newchartmodestring;
            }
            else
            {
                return;
            }

            // The change is detected by comparing mode names, so choosing the mode that is already
            // checked gives no message, although the config entry is still rewritten.
            if (oldchartmodestring != pc.ScaleMode.ToString() && this.Visible) DisplayMessage((string)pc.Tag + "'s chart mode changed to " + pc.ScaleMode.ToString(), true, true);
        }

        /// <summary>
        /// Toggles the chart's average-of-visible-values line, updates its check mark, and stores
        /// the new state in the config entry.
        /// </summary>
        private void SetNewPCAvgLineViewable(PerfChart pc)
        {
            if (pc == null) return;

            // bool.ToString yields "True" or "False", and that text is what goes into the config
            // entry.
            string oldstring = pc.PerfChartStyle.ShowAverageLineViewable.ToString();
            // The flag is flipped, never set to a given value, so each click reverses the previous
            // state.
            pc.PerfChartStyle.ShowAverageLineViewable = !pc.PerfChartStyle.ShowAverageLineViewable;
            string newstring = pc.PerfChartStyle.ShowAverageLineViewable.ToString();

            ToolStripMenuItem m = null;
            // The check mark is found by item text and set from the chart's flag, so it follows
            // the flag even if the two had drifted apart.
            foreach (Object o in pc.ContextMenuStrip.Items)
            {
                if (o is System.Windows.Forms.ToolStripMenuItem)
                {
                    m = (System.Windows.Forms.ToolStripMenuItem)o;
                    if (m.Text == ccmsavglineviewable)
                    {
                        m.Checked = pc.PerfChartStyle.ShowAverageLineViewable;
                        break;
                    }
                }
            }

            if (pc == pcAirTemp)
            {
                cfgfileentries[ccfgairtempavglineviewable][0] = newstring;
            }
            else if (pc == pcBatteryVoltage)
            {
                cfgfileentries[ccfgbatteryvoltageavglineviewable][0] = newstring;
            }
            else if (pc == pcIgnitionAdvance)
            {
                cfgfileentries[ccfgignitionadvanceavglineviewable][0] = newstring;
            }
            else if (pc == pcHorizontalInjectorDuration)
            {
                cfgfileentries[ccfginjectordurationavglineviewable][0] = newstring;
            }
            else if (pc == pcMAP)
            {
                cfgfileentries[ccfgMAPavglineviewable][0] = newstring;
            }
            else if (pc == pcRPM)
            {
                cfgfileentries[ccfgRPMavglineviewable][0] = newstring;
            }
            else if (pc == pcThrottleAngle)
            {
                cfgfileentries[ccfgthrottleangleavglineviewable][0] = newstring;
            }
            else if (pc == pcWaterTemp)
            {
                cfgfileentries[ccfgwatertempavglineviewable][0] = newstring;
            }
            else
            {
                // An unrecognised chart keeps the toggled flag and check mark, but nothing is
                // written to config and no message is shown.
                return;
            }

            // Because the flag was just flipped, oldstring and newstring always differ, so a named
            // chart always gets a message while the form is visible.
            if (oldstring != newstring && this.Visible) DisplayMessage((string)pc.Tag + "'s show average line viewable changed to " + newstring, true, true);
        }

        /// <summary>
        /// Same pattern as SetNewPCAvgLineViewable, applied to the chart's average-of-all-values
        /// line and its own config keys.
        /// </summary>
        private void SetNewPCAvgLineTotal(PerfChart pc)
        {
            if (pc == null) return;

            string oldstring = pc.PerfChartStyle.ShowAverageLineTotal.ToString();
            // Each call flips ShowAverageLineTotal, e.g. false becomes true, and the config then
            // stores "True".
            pc.PerfChartStyle.ShowAverageLineTotal = !pc.PerfChartStyle.ShowAverageLineTotal;
            string newstring = pc.PerfChartStyle.ShowAverageLineTotal.ToString();

            ToolStripMenuItem m = null;
            // The loop stops at the first item whose text matches, and that item's check mark is
            // set to match the flag just toggled.
            foreach (Object o in pc.ContextMenuStrip.Items)
            {
                if (o is System.Windows.Forms.ToolStripMenuItem)
                {
                    m = (System.Windows.Forms.ToolStripMenuItem)o;
                    if (m.Text == ccmsavglinetotal)
                    {
                        m.Checked = pc.PerfChartStyle.ShowAverageLineTotal;
                        break;
                    }
                }
            }

            if (pc == pcAirTemp)
            {
                cfgfileentries[ccfgairtempavglinetotal][0] = newstring;
            }
            else if (pc == pcBatteryVoltage)
            {
                cfgfileentries[ccfgbatteryvoltageavglinetotal][0] = newstring;
            }
            else if (pc == pcIgnitionAdvance)
            {
                cfgfileentries[ccfgignitionadvanceavglinetotal][0] = newstring;
            }
            else if (pc == pcHorizontalInjectorDuration)
            {
                cfgfileentries[ccfginjectordurationavglinetotal][0] = newstring;
            }
            else if (pc == pcMAP)
            {
                cfgfileentries[ccfgMAPavglinetotal][0] = newstring;
            }
            else if (pc == pcRPM)
            {
                cfgfileentries[ccfgRPMavglinetotal][0] = newstring;
            }
            else if (pc == pcThrottleAngle)
            {
                cfgfileentries[ccfgthrottleangleavglinetotal][0] = newstring;
            }
            else if (pc == pcWaterTemp)
            {
                cfgfileentries[ccfgwatertempavglinetotal][0] = newstring;
            }
            else
            {
                // The flag stays toggled for an unrecognised chart, but its state is not stored in
                // the config.
                return;
            }

            // A flip always produces a different string, so this message appears on every toggle
            // of a named chart while the form is visible.
            if (oldstring != newstring && this.Visible) DisplayMessage((string)pc.Tag + "'s show average line total changed to " + newstring, true, true);
        }

        /// <summary>
        /// Toggles the chart's horizontal grid lines, sets the matching check mark, and records
        /// "True" or "False" under that chart's horizontal-lines config key.
        /// </summary>
        private void SetNewPCHorizLines(PerfChart pc)
        {
            if (pc == null) return;

            string oldstring = pc.PerfChartStyle.ShowHorizontalGridLines.ToString();
            // Like the other toggles, this reverses the current value rather than setting it, so
            // two clicks restore the original state.
            pc.PerfChartStyle.ShowHorizontalGridLines = !pc.PerfChartStyle.ShowHorizontalGridLines;
            string newstring = pc.PerfChartStyle.ShowHorizontalGridLines.ToString();

            ToolStripMenuItem m = null;
            foreach (Object o in pc.ContextMenuStrip.Items)
            {
                if (o is System.Windows.Forms.ToolStripMenuItem)
                {
                    m = (System.Windows.Forms.ToolStripMenuItem)o;
                    // Items are matched on ccmshorizlines; if that text changed, the check mark
                    // would stop following the flag, though the flag and config would still
                    // update.
                    if (m.Text == ccmshorizlines)
                    {
                        m.Checked = pc.PerfChartStyle.ShowHorizontalGridLines;
                        break;
                    }
                }
            }

            if (pc == pcAirTemp)
            {
                cfgfileentries[ccfgairtemphorizlines][0] = newstring;
            }
            else if (pc == pcBatteryVoltage)
            {
                cfgfileentries[ccfgbatteryvoltagehorizlines][0] = newstring;
            }
            else if (pc == pcIgnitionAdvance)
            {
                cfgfileentries[ccfgignitionadvancehorizlines][0] = newstring;
            }
            else if (pc == pcHorizontalInjectorDuration)
            {
                cfgfileentries[ccfginjectordurationhorizlines][0] = newstring;
            }
            else if (pc == pcMAP)
            {
                cfgfileentries[ccfgMAPhorizlines][0] = newstring;
            }
            else if (pc == pcRPM)
            {
                cfgfileentries[ccfgRPMhorizlines][0] = newstring;
            }
            else if (pc == pcThrottleAngle)
            {
                cfgfileentries[ccfgthrottleanglehorizlines][0] = newstring;
            }
            else if (pc == pcWaterTemp)
            {
                cfgfileentries[ccfgwatertemphorizlines][0] = newstring;
            }
            else
            {
                // Charts other than the eight named fields return here with the toggle applied but
                // nothing stored.
                return;
            }

            // The order of the comparison is reversed here, but the result is the same: it is true
            // after every toggle, so the message depends only on the form being visible.
            if (newstring != oldstring && this.Visible) DisplayMessage((string)pc.Tag + "'s show horizontal grid lines changed to " + newstring, true, true);
        }
    }
}
