/*
 * Keeps each performance chart's display and timing settings in step with its own context menu and
 * with the cfgfileentries table, where values are stored as strings in the first slot of each
 * entry. The same file also drives ECU diagnostic tests over the serial link. Starting a test
 * turns polling off, suspends the polling and UI update threads, disables the other test
 * checkboxes, sends a two-byte request and starts a background listener. Stopping a test sends
 * 0xFF, waits briefly for that listener, then undoes those steps in reverse. The master polling
 * switch and the splitter positions are saved to cfgfileentries in the same way.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;
using System.Security;
using System.IO.Ports;
using MitaTix;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;

namespace ObleZa.WM16MEV {
    public partial class WM16MEV : Form {
        #region Private class methods

        /// <summary>
        /// Flips the chart's vertical grid lines, ticks the matching context menu item, and stores
        /// the new state as "True" or "False" in the config entry for that chart. Because the value
        /// is always negated, ov and nv always differ, so a recognised chart on a visible form
        /// always gets a message.
        /// </summary>
        private void SetNewPCVertLines(PerfChart pc) {
            // A null chart changes nothing: no menu, no config and no message.
            if(pc == null) { return; }

            // The old value is read as text before the flip so it can be compared with the new
            // text further down.
            string ov = pc.PerfChartStyle.ShowVerticalGridLines.ToString();
            pc.PerfChartStyle.ShowVerticalGridLines = !pc.PerfChartStyle.ShowVerticalGridLines;
            string nv = pc.PerfChartStyle.ShowVerticalGridLines.ToString();
            ToolStripMenuItem tsmi = null;

            // Only ToolStripMenuItem entries are checked, so separators and other strip items are
            // skipped. The search stops at the first item whose text matches.
            foreach(object o in pc.ContextMenuStrip.Items) {
                if(o is ToolStripMenuItem) {
                    tsmi = (ToolStripMenuItem)o;
                    if(tsmi.Text == WM16MEV.ccmsvertlines) {
                        tsmi.Checked = pc.PerfChartStyle.ShowVerticalGridLines;
                        break;
                    }
                }
            }

            // Charts are matched by reference against the eight chart fields. Each one writes to
            // its own config key.
            if(pc == pcAirTemp) {
                cfgfileentries[ccfgairtempvertlines][0] = nv;
            } else if(pc == pcBatteryVoltage) {
                cfgfileentries[ccfgbatteryvoltagevertlines][0] = nv;
            } else if(pc == pcIgnitionAdvance) {
                cfgfileentries[ccfgignitionadvancevertlines][0] = nv;
            } else if(pc == pcHorizontalInjectorDuration) {
                cfgfileentries[ccfginjectordurationvertlines][0] = nv;
            } else if(pc == pcMAP) {
                cfgfileentries[ccfgMAPvertlines][0] = nv;
            } else if(pc == pcRPM) {
                cfgfileentries[ccfgRPMvertlines][0] = nv;
            } else if(pc == pcThrottleAngle) {
                cfgfileentries[ccfgthrottleanglevertlines][0] = nv;
            } else if(pc == pcWaterTemp) {
                cfgfileentries[ccfgwatertempvertlines][0] = nv;
            } else {
                // Shouldn't get here as above should 
                // account for all perfcharts - return
                return;
            }
            // value changed and form is visible so show message
            if(nv != ov && this.Visible) { DisplayMessage((string)pc.Tag + "'s show vertical grid lines changed to " + nv, true, true); }
        }

        /// <summary>
        /// Sets a chart's timer interval. The new number goes into the first drop-down entry under
        /// the update-time menu item and into that chart's config entry. A message appears only if
        /// the number differs from the old interval.
        /// </summary>
        private void SetNewPCTimerInterval(PerfChart pc, int newupdateinterval) {
            if(pc == null) { return; }

            // Set context menu text for perfchart timer interval
            ToolStripMenuItem tsmi = null;
            foreach(object o in pc.ContextMenuStrip.Items) {
                if(o is ToolStripMenuItem) {
                    tsmi = (ToolStripMenuItem)o;
                    if(tsmi.Text == WM16MEV.ccmsupdatetime) {
                        // The first child of the update-time item holds the current value as its
                        // text, so the menu shows the number without any extra lookup.
                        tsmi.DropDownItems[0].Text = newupdateinterval.ToString();
                        break;
                    }
                }
            }

            // The old interval is captured before assignment. Setting 250 over an existing 250
            // stores "250" again but shows no message.
            string ov = pc.TimerInterval.ToString();
            pc.TimerInterval = newupdateinterval;
            string nv = newupdateinterval.ToString();

            // The menu text above is updated even for a chart that falls through to the early
            // return below.
            if(pc == pcAirTemp) {
                cfgfileentries[ccfgairtempupdatetime][0] = nv;
            } else if(pc == pcBatteryVoltage) {
                cfgfileentries[ccfgbatteryvoltageupdatetime][0] = nv;
            } else if(pc == pcIgnitionAdvance) {
                cfgfileentries[ccfgignitionadvanceupdatetime][0] = nv;
            } else if(pc == pcHorizontalInjectorDuration) {
                cfgfileentries[ccfginjectordurationupdatetime][0] = nv;
            } else if(pc == pcMAP) {
                cfgfileentries[ccfgMAPupdatetime][0] = nv;
            } else if(pc == pcRPM) {
                cfgfileentries[ccfgRPMupdatetime][0] = nv;
            } else if(pc == pcThrottleAngle) {
                cfgfileentries[ccfgthrottleangleupdatetime][0] = nv;
            } else if(pc == pcWaterTemp) {
                cfgfileentries[ccfgwatertempupdatetime][0] = nv;
            } else {
                // Shouldn't get here as above should 
                // account for all perfcharts - return
                return;
            }
            // value changed and form is visible so show message
            if(nv != ov && this.Visible) { DisplayMessage((string)pc.Tag + "'s update interval changed to " + nv, true, true); }
        }

        /// <summary>
        /// Same pattern as the interval setter, applied to the chart's GridSpacing and the
        /// graph-spacing menu item and config keys.
        /// </summary>
        private void SetNewPCGraphSpacing(PerfChart pc, int newgraphspacing) {
            if(pc == null) { return; }

            ToolStripMenuItem tsmi = null;
            foreach(object o in pc.ContextMenuStrip.Items) {
                if(o is ToolStripMenuItem) {
                    tsmi = (ToolStripMenuItem)o;
                    if(tsmi.Text == WM16MEV.ccmsgraphspacing) {
                        // The first drop-down child shows the new spacing as text.
                        tsmi.DropDownItems[0].Text = newgraphspacing.ToString();
                        break;
                    }
                }
            }

            // Capturing the old spacing first lets the message be skipped when the value is
            // unchanged.
            string ov = pc.GridSpacing.ToString();
            pc.GridSpacing = newgraphspacing;
            string nv = newgraphspacing.ToString();

            if(pc == pcAirTemp) {
                cfgfileentries[ccfgairtempgraphspacing][0] = nv;
            } else if(pc == pcBatteryVoltage) {
                cfgfileentries[ccfgbatteryvoltagegraphspacing][0] = nv;
            } else if(pc == pcIgnitionAdvance) {
                cfgfileentries[ccfgignitionadvancegraphspacing][0] = nv;
            } else if(pc == pcHorizontalInjectorDuration) {
                cfgfileentries[ccfginjectordurationgraphspacing][0] = nv;
            } else if(pc == pcMAP) {
                cfgfileentries[ccfgMAPgraphspacing][0] = nv;
            } else if(pc == pcRPM) {
                cfgfileentries[ccfgRPMgraphspacing][0] = nv;
            } else if(pc == pcThrottleAngle) {
                cfgfileentries[ccfgthrottleanglegraphspacing][0] = nv;
            } else if(pc == pcWaterTemp) {
                cfgfileentries[ccfgwatertempgraphspacing][0] = nv;
            } else {
                // Shouldn't get here as above should 
                // account for all perfcharts - return
                return;
            }
            // value changed and form is visible so show message
            if(nv != ov && this.Visible) { DisplayMessage((string)pc.Tag + "'s graph spacing changed to " + nv, true, true); }
        }

        /// <summary>
        /// Same pattern again, for the maximum number of plotted values, MaxNumValues, and its
        /// max-entries menu item and config keys.
        /// </summary>
        private void SetNewPCMaxEntries(PerfChart pc, int newmaxentries) {
            if(pc == null) { return; }

            ToolStripMenuItem tsmi = null;
            foreach(object o in pc.ContextMenuStrip.Items) {
                if(o is ToolStripMenuItem) {
                    tsmi = (ToolStripMenuItem)o;
                    if(tsmi.Text == WM16MEV.ccmsmaxentries) {
                        tsmi.DropDownItems[0].Text = newmaxentries.ToString();
                        break;
                    }
                }
            }

            // The old count is taken before MaxNumValues is overwritten, so an unchanged count
            // produces no message.
            string ov = pc.MaxNumValues.ToString();
            pc.MaxNumValues = newmaxentries;
            string nv = newmaxentries.ToString();

            if(pc == pcAirTemp) {
                cfgfileentries[ccfgairtempmaxentries][0] = nv;
            } else if(pc == pcBatteryVoltage) {
                cfgfileentries[ccfgbatteryvoltagemaxentries][0] = nv;
            } else if(pc == pcIgnitionAdvance) {
                cfgfileentries[ccfgignitionadvancemaxentries][0] = nv;
            } else if(pc == pcHorizontalInjectorDuration) {
                cfgfileentries[ccfginjectordurationmaxentries][0] = nv;
            } else if(pc == pcMAP) {
                cfgfileentries[ccfgMAPmaxentries][0] = nv;
            } else if(pc == pcRPM) {
                cfgfileentries[ccfgRPMmaxentries][0] = nv;
            } else if(pc == pcThrottleAngle) {
                cfgfileentries[ccfgthrottleanglemaxentries][0] = nv;
            } else if(pc == pcWaterTemp) {
                cfgfileentries[ccfgwatertempmaxentries][0] = nv;
            } else {
                // Shouldn't get here as above should 
                // account for all perfcharts - return
                return;
            }
            // value changed and form is visible so show message
            if(nv != ov && this.Visible) { DisplayMessage((string)pc.Tag + "'s max # of graph entries changed to " + nv, true, true); }
        }

        /// <summary>
        /// Sets a chart's TimerMode from its enum name, stores the name in that chart's config
        /// entry, and reports the change when the form is visible.
        /// </summary>
        private void SetNewPCTimerMode(PerfChart pc, string newvalue) {
            if(pc == null) { return; }

            // Set perfchart timer mode
            string ov = pc.TimerMode.ToString();
            // The name is looked up by position in Enum.GetNames, and that position is cast to
            // TimerMode. A name with no match leaves the chart's mode unchanged, but the name is
            // still stored and can still trigger the message.
            string[] names = Enum.GetNames(typeof(TimerMode));
            for(int i = 0; i < names.Length; i++) {
                if(names[i] == newvalue) {
                    pc.TimerMode = (TimerMode)i;
                    break;
                }
            }
            // The string as given, not the parsed mode, is what goes into config.
            if(pc == pcAirTemp) {
                cfgfileentries[ccfgairtemptimermode][0] = newvalue;
            } else if(pc == pcBatteryVoltage) {
                cfgfileentries[ccfgbatteryvoltagetimermode][0] = newvalue;
            } else if(pc == pcIgnitionAdvance) {
                cfgfileentries[ccfgignitionadvancetimermode][0] = newvalue;
            } else if(pc == pcHorizontalInjectorDuration) {
                cfgfileentries[ccfginjectordurationtimermode][0] = newvalue;
            } else if(pc == pcMAP) {
                cfgfileentries[ccfgMAPtimermode][0] = newvalue;
            } else if(pc == pcRPM) {
                cfgfileentries[ccfgRPMtimermode][0] = newvalue;
            } else if(pc == pcThrottleAngle) {
                cfgfileentries[ccfgthrottleangletimermode][0] = newvalue;
            } else if(pc == pcWaterTemp) {
                cfgfileentries[ccfgwatertemptimermode][0] = newvalue;
            } else {
                // Shouldn't get here as above should 
                // account for all perfcharts - return
                return;
            }
            // value changed and form is visible so show message
            if(newvalue != ov && this.Visible) { DisplayMessage((string)pc.Tag + "'s timer mode changed to " + newvalue, true, true); }
        }

        /// <summary>
        /// Works out whether a chart should run, from the global polling flag, the ECU state and
        /// the chart's own checkbox. Optionally saves the checkbox state as the chart's logging
        /// flag. Then ticks Start or Stop in the context menu from the saved flag.
        /// </summary>
        private void SetNewPCTimerMode(PerfChart pc, bool updatecfg) {
            if(pc == null) { return; }

            // pccbs and perfcharts are parallel lists, so a chart and its checkbox share an index.
            CheckBox cb = pccbs[perfcharts.IndexOf(pc)];
            // ov is the checkbox state, not the old timer mode. It is what gets saved as the
            // logging-enabled value when updatecfg is true.
            string ov = cb.Checked.ToString();
            TimerMode tm = TimerMode.Disabled;
            // Run only when polling enabled, ECU initialized and checkbox is checked
            if(!master_poll_enable || serial_comms.ECU_Initialized != DialogResult.Yes || cb.Checked == false) {
                /* Not polling or ECU not initialized or checkbox unchecked 
                   so timer mode is Disabled */
                tm = TimerMode.Disabled;
            } else { tm = TimerMode.Simple; }

            // graphrunstatus is read back from config, not from the checkbox. With updatecfg
            // false, a stored "True" and an unticked box give a Disabled timer but a ticked Start
            // graph item.
            bool graphrunstatus = false;
            if(cb == cbAirTemp) {
                pcAirTemp.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgairtemploggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgairtemploggingenabled][0]);
            } else if(cb == cbBatteryVoltage) {
                pcBatteryVoltage.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgbatteryvoltageloggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgbatteryvoltageloggingenabled][0]);
            } else if(cb == cbIgnitionAdvance) {
                pcIgnitionAdvance.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgignitionadvanceloggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgignitionadvanceloggingenabled][0]);
            } else if(cb == cbHorizontalInjectorDuration) {
                pcHorizontalInjectorDuration.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfginjectordurationloggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfginjectordurationloggingenabled][0]);
            } else if(cb == cbMAP) {
                pcMAP.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgMAPloggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgMAPloggingenabled][0]);
            } else if(cb == cbRPM) {
                pcRPM.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgRPMloggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgRPMloggingenabled][0]);
            } else if(cb == cbThrottleAngle) {
                pcThrottleAngle.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgthrottleangleloggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgthrottleangleloggingenabled][0]);
            } else if(cb == cbWaterTemp) {
                pcWaterTemp.TimerMode = tm;
                if(updatecfg) { cfgfileentries[ccfgwatertemploggingenabled][0] = ov; }
                graphrunstatus = Convert.ToBoolean(cfgfileentries[ccfgwatertemploggingenabled][0]);
            }

            // Start and Stop are always ticked opposite to each other. A checkbox matching none of
            // the branches leaves graphrunstatus false, so Stop ends up ticked.
            ToolStripMenuItem tsmi = null;
            foreach(object o in pc.ContextMenuStrip.Items) {
                if(o is ToolStripMenuItem) {
                    tsmi = (ToolStripMenuItem)o;
                    if(tsmi.Text == WM16MEV.ccmsstopgraph) tsmi.Checked = !graphrunstatus;
                    else if(tsmi.Text == WM16MEV.ccmsstartgraph) tsmi.Checked = graphrunstatus;
                }
            }
        }

        /// <summary>
        /// CheckedChanged handler shared by the diagnostic test checkboxes. Ticking a box starts a
        /// test and unticking it stops the test. The handler is re-entered whenever
        /// SetDiagnosticTestInProgressStatus unticks the test's box, and the
        /// diagnostic_test_in_progress check further down makes that second call return at once.
        /// </summary>
        private void Execute_Diagnostic_Test(object sender, EventArgs e) {
            CheckBox cb = (CheckBox)sender;
            if(cb == null) { return; }

            // DTcbs and DTcodes are parallel lists, so the box's index gives its test code byte.
            byte dt = DTcodes[DTcbs.IndexOf(cb)];

            if(cb.Checked == true) {
                /* Show user what is going to happen when they execute the requested diagnostic function */
                ShowDiagnosticTestStartMessage(dt);
                // Clearing the result means only a byte seen by the listener during this test can
                // trigger the end-of-test messages.
                diagnostic_test_result = 0;

                // This suspends the polling threads before any test bytes are sent, so only this
                // handler and its listener use the port during the test.
                SetDiagnosticTestInProgressStatus(true, ref cb);
                DiscardInBuffer();

                // The request is 0xAA followed by the test code. For code 0x80 the bytes sent are
                // AA 80.
                byte[] b = new byte[2];
                b[0] = 0xAA;
                b[1] = dt;
                // A failed send undoes the in-progress state, which also unticks the box through
                // diagnostic_test_in_progress.
                if(Transmit(b, cdt_transmit_delay) == false) {
                    DiscardInBuffer();
                    SetDiagnosticTestInProgressStatus(false, ref cb);
                    MessageBox.Show("Failed to initiate " + cb.Text + " diagnostic test", "Error", MessageBoxButtons.OK);
                    return;
                }

                // The ECU is expected to echo AA AA and then two more bytes that carry the test
                // code.
                bytes_received = Receive(2, cPID_receive_timeout);

                if(bytes_received != null) {
                    // If the first reply is missing or is not AA AA, no error is raised and the
                    // code falls through to start the listener.
                    if(bytes_received[0] == 0xAA && bytes_received[1] == 0xAA) {
                        // Second reply: a missing pair aborts the start. The check below rejects
                        // the pair only when neither byte equals the code, so 80 00 is accepted
                        // for test 0x80.
                        bytes_received = Receive(2, cPID_receive_timeout);
                        if(bytes_received == null) {
                            DiscardInBuffer();
                            SetDiagnosticTestInProgressStatus(false, ref cb);
                            MessageBox.Show("Failed to initiate " + cb.Text + " diagnostic test", "Error", MessageBoxButtons.OK);
                            // The status reset above has usually unticked the box already, so this
                            // assignment normally changes nothing.
                            cb.Checked = false;
                            return;
                        } else {
                            // Ok, check validity of bytes
                            if(bytes_received[0] != dt && bytes_received[1] != dt) {
                                // Incorrect response
                                DiscardInBuffer();
                                // Same cleanup as the other failure paths: resume polling,
                                // re-enable the other boxes and clear the box.
                                SetDiagnosticTestInProgressStatus(false, ref cb);
                                MessageBox.Show("Failed to initiate " + cb.Text + " diagnostic test", "Error", MessageBoxButtons.OK);
                                cb.Checked = false;
                                return;
                            }
                        }
                    }
                }
                // Leftover handshake bytes are dropped so the listener sees only the ECU's
                // end-of-test byte.
                DiscardInBuffer();
                EnableDisableDTTerminationListener(true);
            } else {
                // Simple check to make sure a DT is actually in progress (should always be true).
                if(diagnostic_test_in_progress == null) return;

                // Both buffers are emptied so the 0xFF stop byte goes out alone and no stale input
                // can be read as the ECU's answer.
                DiscardOutBuffer();
                DiscardInBuffer();

                // Transmit is called here with a single byte and false, unlike the array-and-delay
                // form used to start the test.
                if(Transmit((byte)0xFF, false) == false) {
                    SetDiagnosticTestInProgressStatus(false, ref cb);
                    MessageBox.Show("Failed to deactivate " + cb.Text + " diagnostic test", "Error", MessageBoxButtons.OK);
                } else {
                    // DoEvents keeps the UI responsive while the listener finishes. It can also
                    // re-enter handlers such as this one. An ECU that sends no end byte within the
                    // receive timeout leaves the listener to be stopped below.
                    int stopsent = Environment.TickCount;
                    // Waits at most cPID_receive_timeout milliseconds for the listener thread to
                    // end. Subtracting TickCount values in default unchecked arithmetic gives the
                    // right elapsed time even if the counter wraps.
                    while(dt_termination_listener != null && dt_termination_listener.IsAlive && Environment.TickCount - stopsent < cPID_receive_timeout) {
                        Application.DoEvents();
                    }
                    
                    // Runs whether or not the listener ended. If it is still alive, it is aborted
                    // inside this call.
                    SetDiagnosticTestInProgressStatus(false, ref cb);

                    // 0xFF means the ECU or the link aborted the test. 0xEE means it finished
                    // normally. A result still at 0 shows nothing.
                    if(diagnostic_test_result == 0xFF || diagnostic_test_result == 0xEE) {
                        if(diagnostic_test_result == 0xFF) MessageBox.Show("Diagnostic test was terminated by user or ECU", "Diagnostic testing", MessageBoxButtons.OK);
                        else MessageBox.Show("Diagnostic test finished normally", "Diagnostic testing", MessageBoxButtons.OK);
                    }

                    // Clear errors message
                    if(dt == 0x84) {
                        // Code 0x84 is the error-clearing test, which shows no start message. Only
                        // its extra reminder appears here.
                        MessageBox.Show("You must cycle the ignition switch on/off (and wait for ECU relay to drop out) before EEPROM errors are cleared", 
                            "Clear errors", MessageBoxButtons.OK);
                    }

                    // After a stop that was sent successfully, the selected entry in the port list
                    // is unticked whenever one is selected. The message tells the user the port is
                    // being closed.
                    if(clbAvailable_Comm_Ports.SelectedIndex > -1) {
                        DisplayMessage("Closing comm port", true, true);
                        clbAvailable_Comm_Ports.SetItemChecked(clbAvailable_Comm_Ports.SelectedIndex, false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a description of what the test will do before it is started. Codes not listed
        /// here, 0x84 among them, show no dialog.
        /// </summary>
        private void ShowDiagnosticTestStartMessage(byte dt) {
            string dtname = "";

            switch(dt) {
                case 0x80:
                    dtname = "This diagnostic test will operate the fuel pump for 30 seconds";
                    break;
                case 0x81:
                    dtname = "This diagnostic test will operate the horizontal injector for 4ms of every second. The diagnostic test will run for 5 seconds";
                    break;
                case 0x82:
                    dtname = "This diagnostic test will operate coil 1 for 2ms of every second. The diagnostic test will run for 5 seconds";
                    break;
                case 0x83:
                    dtname = "This diagnostic test will operate coil 2 for 2ms of every second. The diagnostic test will run for 5 seconds";
                    break;
                case 0x86:
                    dtname = "This diagnostic test will operate the tach at 125 Hz (3750rpm) for 2 seconds";
                    break;
                case 0x87:
                    dtname = "This diagnostic test will operate the vertical injector for 4ms of every second. The diagnostic test will run for 5 seconds";
                    break;
                default:
                    dtname = "";
                    break;
            }

            if(dtname != "") MessageBox.Show(dtname, "Diagnostic test", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Switches the program into or out of diagnostic mode. Start: polling off, other test
        /// boxes disabled, the test's box recorded, and the update thread and then the poll thread
        /// suspended. Stop: the listener is ended, the box is cleared and unticked, and the poll
        /// and update threads are resumed, in the reverse order.
        /// </summary>
        private void SetDiagnosticTestInProgressStatus(bool DTstarted, ref CheckBox cbpassed) {
            // Reset master polling
            master_poll_enable = !DTstarted && cbMasterPollingEnabled.Checked;
            // Reset other execute diagnostic testing buttons enable/disable. The test's checkbox is
            // unticked below, once diagnostic_test_in_progress is cleared.
            try {
                // Boxes are only enabled or disabled here, never unticked, because uncheck is
                // false. Any exception is ignored so the thread handling below still runs.
                SetDiagnosticCBsEnabledDisabled(!DTstarted, ref cbpassed, false);
            } catch { }

            if(DTstarted) {
                // Set diagnostic testing flag
                diagnostic_test_in_progress = cbpassed;
                // Each new test starts with no result recorded.
                diagnostic_test_result = 0;

                // Got this far so stop (temporarily) ECU polling by suspending the update UI and poll thread - 
                // must use suspend/resume on separate threads
                if(update_values != null && update_values.IsAlive) {
                    try {
                        // Thread.Suspend does not take effect at once. The loop below pumps UI
                        // messages until the Suspended flag is set.
                        update_values.Suspend();
                        // wait for thread to actually change state
                        while((update_values.ThreadState & ThreadState.Suspended) == 0) {
                            // DoEvents keeps the window painting while waiting, but it can also
                            // run other handlers in the meantime.
                            Application.DoEvents();
                        }
                    } catch { }
                }
                if(poll_ecu_data != null && poll_ecu_data.IsAlive) {
                    try {
                        // The poll thread is suspended second, after the update thread has already
                        // stopped.
                        poll_ecu_data.Suspend();
                        // wait for thread to actually change state
                        while((poll_ecu_data.ThreadState & ThreadState.Suspended) == 0) {
                            Application.DoEvents();
                        }
                    } catch { }
                }
            } else {
                // stop listening for ECU to terminate DT for some reason - must be done before setting diagnostic_test_in_progress to null
                EnableDisableDTTerminationListener(false);
                // Clear diagnostic testing flag
                CheckBox cb = diagnostic_test_in_progress;
                // The flag is cleared before the box is unticked. The CheckedChanged that
                // unticking raises then finds no test in progress and returns at once.
                diagnostic_test_in_progress = null;
                // uncheck the DT check-box
                if(cb != null) cb.Checked = false;
                cb = null;
                // re-enable ECU polling by resuming the poll thread and update thread
                if(poll_ecu_data != null && poll_ecu_data.IsAlive && (poll_ecu_data.ThreadState & ThreadState.Suspended) != 0) {
                    try {
                        // Each thread is resumed only if it is alive and actually suspended, and
                        // any exception from Resume is ignored.
                        poll_ecu_data.Resume();
                    } catch { }
                }
                if(update_values != null && update_values.IsAlive && (update_values.ThreadState & ThreadState.Suspended) != 0) {
                    try {
                        update_values.Resume();
                    } catch { }
                }
            }
        }

        /// <summary>
        /// Enables or disables every test checkbox except the one passed in, which keeps its
        /// Enabled state. With uncheck true, every box, the passed one included, is unticked. Null
        /// entries in DTcbs are skipped.
        /// </summary>
        private void SetDiagnosticCBsEnabledDisabled(bool enabled, ref CheckBox cbpassed, bool uncheck) {
            foreach(CheckBox cb in DTcbs) {
                if(cb == null) continue;

                if(cb == cbpassed) {
                    // The calling checkbox is only unchecked
                    if(uncheck) cb.Checked = false;
                } else {
                    // All others are unchecked and enabled/disabled
                    if(uncheck) cb.Checked = false;
                    cb.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Starting always creates a new background thread running ListenForDTTermination. As a
        /// background thread it does not keep the process alive on exit. Stopping aborts the thread
        /// if it is still running, waits until it is dead, and drops the reference.
        /// </summary>
        private void EnableDisableDTTerminationListener(bool enabled) {
            if(enabled) {
                // (re)create it
                dt_termination_listener = new Thread(new ThreadStart(ListenForDTTermination));
                dt_termination_listener.IsBackground = true;
                dt_termination_listener.Start();
            } else {
                if(dt_termination_listener != null) {
                    if(dt_termination_listener.IsAlive) {
                        // Thread.Abort raises an exception inside the listener, and it can take a
                        // while to land. The DoEvents loop keeps the UI responsive until IsAlive
                        // becomes false.
                        dt_termination_listener.Abort();
                        // Wait for thread to finish
                        while(dt_termination_listener.IsAlive) {
                            Application.DoEvents();
                        }
                    }
                    // Forcibly remove reference
                    dt_termination_listener = null;
                }
            }
        }

        /// <summary>
        /// Runs on the listener thread. It reads one byte at a time until it sees a terminating
        /// byte, the form starts closing, or the test flag is cleared. The result it stores is read
        /// by Execute_Diagnostic_Test once this thread has ended.
        /// </summary>
        private void ListenForDTTermination() {
            // Wait for either ECU to terminate normally, user to press DT button to abort or user to abort
            List<byte> rx_buffer = null;
            while(form_closing == false && diagnostic_test_in_progress != null) {
                // Receive is called with a timeout of 0, so the loop re-checks the exit conditions
                // between reads. Bytes other than 0xFF and 0xEE are ignored.
                rx_buffer = Receive(1, 0);
                if(rx_buffer != null) {
                    if(rx_buffer[0] == 0xFF) { // aborted - must be from comms/ECU
                        // Returning ends the thread, so the stop handler's IsAlive wait finishes
                        // early.
                        diagnostic_test_result = 0xFF;
                        DiscardInBuffer();
                        return;
                    } else if(rx_buffer[0] == 0xEE) { // normally
                        diagnostic_test_result = 0xEE;
                        DiscardInBuffer();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Toggles global ECU polling and saves the resulting flag. Ticking the box while a test
        /// runs unticks it straight away. That raises this handler again through the else branch,
        /// which turns polling off and sets the label. Then the outer call saves "False" a second
        /// time.
        /// </summary>
        private void cbMasterPollingEnabled_CheckedChanged(object sender, EventArgs e) {
            // Check for effect of polling timers and polling status
            if(cbMasterPollingEnabled.Checked == true) {
                // If polling checkbox is checked and no diagnostic test is in progress, enable polling
                if(diagnostic_test_in_progress == null) {
                    // Polling is turned on only when no diagnostic test holds the link.
                    master_poll_enable = true;
                    cbMasterPollingEnabled.Text = "Polling enabled";
                } else {
                    // polling checkbox is checked but DT is in progress, so disable
                    cbMasterPollingEnabled.Checked = false;
                }
            } else {
                // polling checkbox is unchecked, so stop polling
                master_poll_enable = false;
                cbMasterPollingEnabled.Text = "Polling disabled";
            }

            // Whatever branch ran, the saved value is the effective flag, not the box's state.
            cfgfileentries[ccfgmasterpollenabled][0] = master_poll_enable.ToString();
        }

        /// <summary>
        /// Stores the splitter position of whichever graph splitter was moved under its own config
        /// key.
        /// </summary>
        private void SplitterDistanceChanged(object sender, SplitterEventArgs e) {
            // Events raised before loaded is set are ignored, so splitter positions applied during
            // startup are not written back to config.
            if(!loaded) {
                return;
            }

            // The sender is cast directly, so this handler is meant only for SplitContainer
            // events.
            SplitContainer sc = (SplitContainer)sender;
            string sd = sc.SplitterDistance.ToString();

            // Any exception while storing is ignored, and a splitter not listed below stores
            // nothing.
            try {
                if(sc == scGraphsBottom) {
                    cfgfileentries[ccfgsplitterbottom][0] = sd;
                } else if(sc == scGraphsBottomLeft) {
                    cfgfileentries[ccfgsplitterbottomleft][0] = sd;
                } else if(sc == scGraphsBottomRight) {
                    cfgfileentries[ccfgsplitterbottomright][0] = sd;
                } else if(sc == scGraphsHorizontal) {
                    cfgfileentries[ccfgsplitterhorizontal][0] = sd;
                } else if(sc == scGraphsTop) {
                    cfgfileentries[ccfgsplittertop][0] = sd;
                } else if(sc == scGraphsTopLeft) {
                    cfgfileentries[ccfgsplittertopleft][0] = sd;
                } else if(sc == scGraphsTopRight) {
                    cfgfileentries[ccfgsplittertopright][0] = sd;
                }
            } catch { }
        }

        #endregion
    }
}
