/*
 * Handles the main form's ECU, logging, debug and serial-port menu and list events, and wraps
 * transmit and receive calls for the shared serial_comms object. Several handlers ask for fresh
 * ECU data by setting a request flag, then pump UI messages until that flag is cleared, and only
 * then read the matching array. Opening a port runs serial_comms.Init on a BackgroundWorker, then
 * starts the ECU polling thread. The completed handler then keeps pumping messages until polling
 * ends. Closing a port stops the logging, polling and listener threads and clears the readouts.
 * The transmit helpers do nothing and report failure until the ECU is initialized.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace ObleZa.WM16MEV
{
	public partial class WM16MEV : System.Windows.Forms.Form
	{
		void tsmiECUDisableTrim_Click(object sender, System.EventArgs e)
		{
			// The progress dialog shown here is hidden again before the trims form opens, and
			// again in both finally blocks, so it is cleared on every exit path.
			this.DisplayDialog("Reading disable trims...", true);
			DisableTrims dt = null;
			try
			{
				// Setting the flag is the request. The loop pumps messages so the UI stays live,
				// and ends only when the flag is cleared, at which point tdwdisabletrims is read
				// as refreshed. If the flag is never cleared, the loop never exits.
				this.get_tdwdisabletrims = true;
				while (this.get_tdwdisabletrims) System.Windows.Forms.Application.DoEvents();
				
				// Indexes 0 to 3 of tdwdisabletrims map in order to the four lines below. Each
				// value is turned to text by string concatenation.
				string s = "RALSADEX disable trims:\r\n\r\n";
				s += "Disable trims enabled: " + tdwdisabletrims[0] + "\r\n";
				s += "Disable fuel AirTemp trim enabled: " + tdwdisabletrims[1] + "\r\n";
				s += "Disable fuel WaterTemp trim enabled: " + tdwdisabletrims[2] + "\r\n";
				s += "Disable fuel Altitude trim enabled: " + tdwdisabletrims[3] + "\r\n";
				this.DisplayMessage (s, false, true);
				
				try
				{
					dt = new DisableTrims(this);
					// The progress dialog is hidden before ShowDialog so it is not left over the
					// modal trims form.
					this.DisplayDialog("", false);
					dt.ShowDialog();
				}
				finally
				{
					this.DisplayDialog("", false);
				}
			}
			finally
			{
				this.DisplayDialog("", false);
				// dt is still null if the constructor threw, so Destroy and Dispose run only for a
				// form that was made.
				if (dt != null) {dt.Destroy();dt.Dispose();dt = null;}
			}
		}
		
		/// <summary>
		/// pg. 22 MEV ECU Tools help file
		/// </summary>
		void tsmiECUGlobalTrim_Click(object sender, System.EventArgs e)
		{
			// Uses the same request-and-wait pattern as the disable trims handler, on
			// get_tdwglobaltrims, then lists four entries of tdwglobaltrims and opens the
			// GlobalTrims form modally.
			this.DisplayDialog("Reading global trims...", true);
			GlobalTrims gt = null;
			try
			{
				// check that the global trims have been read (retrieved from ECU)
				this.get_tdwglobaltrims = true;
				while (this.get_tdwglobaltrims) System.Windows.Forms.Application.DoEvents();
				
				string s = "RALSADEX global trims:\r\n\r\n";
				s += "Global trims initialized: " + tdwglobaltrims[0] + "\r\n";
				s += "Global fuel trim enabled: " + tdwglobaltrims[1] + "\r\n";
				s += "Global spark trim enabled: " + tdwglobaltrims[2] + "\r\n";
				s += "Global vertical cylinder trim enabled: " + tdwglobaltrims[3] + "\r\n";
				this.DisplayMessage (s, false, true);
				
				try
				{
					gt = new GlobalTrims(this);
					this.DisplayDialog("", false);
					gt.ShowDialog();
				}
				finally
				{
					this.DisplayDialog("", false);
				}
			}
			finally
			{
				this.DisplayDialog("", false);
				if (gt != null) {gt.Destroy();gt.Dispose();gt = null;}
			}
		}
		
		/// <summary>
		/// pg. 40 MEV ECU Tools help file
		/// </summary>
		void tsmiECUTDWDisplay_Click(object sender, System.EventArgs e)
		{
			// Waits for get_tdwflags to be cleared, then lists seven entries of tdwflags. The
			// dialog is hidden in finally, so an exception while waiting still removes it.
			this.DisplayDialog("Reading RALSADEX flags...", true);
			try
			{
				this.get_tdwflags = true;
				while (this.get_tdwflags) System.Windows.Forms.Application.DoEvents();
			}
			finally
			{
				this.DisplayDialog("", false);
			}
			
			// The text goes both to the message log and to a message box. Entry 6 has no trailing
			// line break, so the box does not end with a blank line.
			string s = "RALSADEX flags:\r\n\r\n";
			s += "Power-up tach performed: " + tdwflags[0] + "\r\n";
			s += "Can dump memory: " + tdwflags[1] + "\r\n";
			s += "Dumping memory: " + tdwflags[2] + "\r\n";
			s += "Dumping byte: " + tdwflags[3] + "\r\n";
			s += "Staged injection active: " + tdwflags[4] + "\r\n";
			s += "CurrentRevs averaged: " + tdwflags[5] + "\r\n";
			s += "High speed data logging active: " + tdwflags[6];
			this.DisplayMessage (s, false, true);
			
			System.Windows.Forms.MessageBox.Show (s,
			                                      "RALSADEX flags",
			                                      System.Windows.Forms.MessageBoxButtons.OK);
		}
		
		/// <summary>
		/// pg. 21 of MEV ECU Tools help file
		/// </summary>
		void tsmiECUShowECUFlags_Click(object sender, System.EventArgs e)
		{
			// No request is made here. ecuflags is read as it stands, entries 0 to 7 in order.
			string s = "ECU flags:\r\n\r\n";
			s += "Supports RALSADEX flags: " + ecuflags[0] + "\r\n";
			s += "Supports memory dumping: " + ecuflags[1] + "\r\n";
			s += "Supports global trims: " + ecuflags[2] + "\r\n";
			s += "Supports disable trims: " + ecuflags[3] + "\r\n";
			s += "Supports byte dump: " + ecuflags[4] + "\r\n";
			s += "Supports high speed comms: " + ecuflags[5] + "\r\n";
			s += "Supports global timing trim: " + ecuflags[6] + "\r\n";
			s += "Supports high speed data logging: " + ecuflags[7];
			this.DisplayMessage (s, false, true);
			
			System.Windows.Forms.MessageBox.Show (s,
			                                      "ECU flags",
			                                      System.Windows.Forms.MessageBoxButtons.OK);
		}

		/// <summary>
		/// pg 24 of MEV ECU Tools documentation.
		/// </summary>
		void tsmiECUShowFGSTATFlags_Click(object sender, System.EventArgs e)
		{
			string s = "FGSTAT flags:\r\n\r\n";

			// Each test masks one bit of fgstat. Math.Pow(2, n) gives 1, 2, 4 … 128, which
			// converts to the byte mask. For example, fgstat 0x12 (18) has bits 1 and 4 set, so
			// only "Motor rotating" and the closed-loop line are added. A zero fgstat leaves just
			// the header.
			if ((fgstat & Convert.ToByte (Math.Pow (2, 0))) != 0)
				s += "Diagnostics OK, stepper in Run and water temp OK\r\n";

			if ((fgstat & Convert.ToByte (Math.Pow (2, 1))) != 0)
				s += "Motor rotating\r\n";

			if ((fgstat & Convert.ToByte (Math.Pow (2, 2))) != 0)
				s += "Square Wave Signal OK (crank trigger)\r\n";

			if ((fgstat & Convert.ToByte (Math.Pow (2, 3))) != 0)
				s += "throttle angle at minimum or maximum opening\r\n";

			if ((fgstat & Convert.ToByte (Math.Pow (2, 4))) != 0)
				s += "O2 - Operating in Closed Loop\r\n";
			
			if ((fgstat & Convert.ToByte (Math.Pow (2, 5))) != 0)
				s += "Air Conditionion on - always on on a motorcycle!\r\n";
			
			if ((fgstat & Convert.ToByte (Math.Pow (2, 6))) != 0)
				s += "Autotrim - System Calibration OK\r\n";

			if ((fgstat & Convert.ToByte (Math.Pow (2, 7))) != 0)
				s += "execution of stepper test is active - Testing Stepper Motor\r\n";
			
			
			this.DisplayMessage (s, false, true);
			
			System.Windows.Forms.MessageBox.Show (s,
			                                      "FGSTAT flags",
			                                      System.Windows.Forms.MessageBoxButtons.OK);
		}
		
		/// <summary>
		/// Clears the buffers, drops the port to its uninitialized speed, then asks serial_comms
		/// for the ISO code. The local Discard wrappers do nothing unless the ECU is already
		/// initialized. ThreadAbortException is caught silently, and other exceptions are logged.
		/// </summary>
		void tsmiECUHotConnectSlow_Click(object sender, System.EventArgs e)
		{
			try
			{
				DiscardInBuffer();
				DiscardOutBuffer();
				serial_comms.SetUnitializedCommSpeed();
				serial_comms.HotConnectingSetISOCode();
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (System.Exception ex)
			{
				DisplayMessage("Hot connect exception: " + ex.Message, true, true);
			}
		}
		
		/// <summary>
		/// Switches to low-speed comms before clearing the buffers. It then sends 0xD0 with the
		/// transmit delay, calling serial_comms directly, so the initialized check in the local
		/// Transmit wrapper is not applied.
		/// </summary>
		void tsmiECUHotConnectFast_Click(object sender, System.EventArgs e)
		{
			try
			{
				serial_comms.SetLowSpeedComms();
				DiscardInBuffer();
				DiscardOutBuffer();
				serial_comms.Transmit(0xD0, true);
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
			catch (System.Exception ex)
			{
				DisplayMessage("Hot connect (fast) exception: " + ex.Message, true, true);
			}
		}

		#region "High speed data logging"
		/// <summary>
		/// Toggles high speed data logging. On the first attempt after a port is opened, it reads
		/// the channel count from the ECU once. The menu check state then decides whether a logging
		/// thread is started or the running one is stopped.
		/// </summary>
		void tsmiHighSpeedDataLogging_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The count is read only when the item is about to be turned on.
				// numberofhighspeedchannelsinitialized is reset when the port closes, so each
				// connection reads it again.
				if (!numberofhighspeedchannelsinitialized && !tsmiHighSpeedDataLogging.Checked)
				{
					numberofhighspeedchannelsinitialized = true;
					DisplayDialog("Determining number of data logging channels available...", true);
					System.Windows.Forms.Application.DoEvents();
					// Zero is stored before any reads. If the ECU lacks the HSDL flag or
					// DumpECUByte fails, the count stays 0 and the check below refuses logging.
					this.high_speed_data_logging_number_of_channels = 0; // set to zero to keep HSDataLogging from trying this again
					if (this.ecuflags[Convert.ToInt32(SerialComms.ecu_flags_3.SupportsHSDL)])
					{
						if(DumpECUByte (highspeeddatalogging_number_of_channels_address))
						{
							this.high_speed_data_logging_number_of_channels = Convert.ToInt32(byte_to_receive);
						}
					}
				}
				
				// With no channels, the item is disabled and unchecked, and the method returns.
				// The finally still hides the progress dialog.
				if (!(this.high_speed_data_logging_number_of_channels > 0))
				{
					System.Windows.Forms.MessageBox.Show("ECU reports number of data channels available as 0. High speed data logging not available",
					                                     "Data logging",
					                                     System.Windows.Forms.MessageBoxButtons.OK,
					                                     System.Windows.Forms.MessageBoxIcon.Stop);
					this.tsmiHighSpeedDataLogging.Enabled = false;
					this.tsmiHighSpeedDataLogging.Checked = false;
					return;
				}
			}
			finally
			{
				DisplayDialog("", false);
			}

			// The toggle happens only after the channel check passes. The branch below acts on the
			// new state.
			this.tsmiHighSpeedDataLogging.Checked = !this.tsmiHighSpeedDataLogging.Checked;
			
			try
			{
				if (tsmiHighSpeedDataLogging.Checked)
				{
					SaveFileDialog sfd = null;
					try
					{
						sfd = new SaveFileDialog();
						sfd.AddExtension = true;
						sfd.AutoUpgradeEnabled = false;
						sfd.CheckPathExists = true;
						sfd.DefaultExt = "txt";
						sfd.Filter = "All files|*.*|TXT files|*.txt";
						sfd.FilterIndex = 1;
						sfd.OverwritePrompt = true;
						sfd.RestoreDirectory = true;
						sfd.ShowHelp = false;
						sfd.SupportMultiDottedExtensions = false;
						sfd.Title = "Create high speed data logging file...";
						sfd.ValidateNames = true;
						System.Windows.Forms.DialogResult r = sfd.ShowDialog();
						// A cancelled dialog or an empty name undoes the toggle. The inner finally
						// disposes the dialog, and the outer finally hides the progress dialog.
						if (r != System.Windows.Forms.DialogResult.OK || sfd.FileName == null || sfd.FileName == "")
						{
							tsmiHighSpeedDataLogging.Checked = false;
							return;
						}
						
						// The live logger form below is made only if this field is set true again
						// before it is tested.
						viewhighspeeddatalogging = false;
												
						DisplayDialog("Enabling high speed data logging...", true);
						System.Windows.Forms.Application.DoEvents();

						// Set before the logging thread starts. The stop path returns at once
						// while this is false.
						highspeeddataloggingactive = true;
						
						// Blocks the UI thread for 2000 ms. No messages are pumped during this
						// wait.
						System.Threading.Thread.Sleep(2000);
						
						// if a logging form already exists, close and destroy
						if (frmhsdl_logger != null)
						{
							frmhsdl_logger.Close();
							frmhsdl_logger.Dispose();
							frmhsdl_logger = null;
						}

						if (viewhighspeeddatalogging)
						{
							frmhsdl_logger = new HighSpeedDataLogging(this, HighSpeedDataLogging.enummode.logger, null);
							frmhsdl_logger.Show();
							System.Windows.Forms.Application.DoEvents();
						}
						
						// The thread's Name holds the chosen file path, and the stop path reads it
						// back to offer viewing. IsBackground keeps the thread from holding the
						// process open.
						high_speed_data_logging = new Thread(this.HighSpeedDataLoggingThread);
						high_speed_data_logging.Name = sfd.FileName;
						high_speed_data_logging.IsBackground = true;
						high_speed_data_logging.Start();
					}
					finally
					{
						if (sfd != null){sfd.Dispose();sfd = null;}
					}
				}
				else // !Checked
				{
					// Unchecking with no active logging does nothing beyond the finally.
					if (!this.highspeeddataloggingactive) return;
					DisplayDialog("Disabling high speed data logging...", true);
					
					// save the path to the output file
					string s = null;
					
					if (high_speed_data_logging != null)
					{
						// save the path to the output file
						s = high_speed_data_logging.Name;
					
						// Stop handshake. The flag is raised, and the UI pumps until the logging
						// thread clears it. Only then is the thread aborted and awaited. If the
						// flag is never cleared, this waits forever.
						this.high_speed_data_logging_abort = true;
						while (this.high_speed_data_logging_abort)
						{
							System.Windows.Forms.Application.DoEvents();
						}
						high_speed_data_logging.Abort();
						while (high_speed_data_logging.IsAlive) System.Windows.Forms.Application.DoEvents();
						high_speed_data_logging = null;
					}

					// Sends 0xD2 through the wrapper, which returns false without sending when the
					// ECU is not initialized. Each pass of the loop waits 2 s, flushes both
					// buffers and tries to read one byte. The loop ends only on a pass where
					// nothing arrives, so a stop takes at least 2 s plus cPID_receive_timeout.
					Transmit(0xD2, false);
					while(true)
					{
						// give 2 seconds for high speed data to stop being transmitted
						System.Threading.Thread.Sleep(2000);
						DiscardInBuffer();
						DiscardOutBuffer();
						// checking for response...
						bytes_received = Receive (1, cPID_receive_timeout);
						if (bytes_received == null || bytes_received.Count == 0) break;
					}
					
					
					tsslHighSpeedDataLogging.Text = "";
					highspeeddataloggingactive = false;
					
					// Viewing is offered only when no live logger form was used and a file path is
					// known.
					if ((!viewhighspeeddatalogging) && (s != null) && (s != ""))
					{
						DisplayDialog("", false);
						System.Windows.Forms.Application.DoEvents();
						System.Windows.Forms.DialogResult r = System.Windows.Forms.MessageBox.Show("View the high speed data capture?",
						                                                                           "High speed data logging",
						                                                                           System.Windows.Forms.MessageBoxButtons.YesNo,
						                                                                           System.Windows.Forms.MessageBoxIcon.Question);
						if (r == System.Windows.Forms.DialogResult.Yes)
						{
							ViewHighSpeedDataLog(s);
						}
					}
				}
			}
			finally
			{
				DisplayDialog ("", false);
			}
		}
		
		/// <summary>
		/// "View high speed data log..." menu item click event handler
		/// </summary>
		void tsmiViewHighSpeedDataLog_Click(object sender, System.EventArgs e)
		{
			// A null path opens the viewer form with no file passed in.
			ViewHighSpeedDataLog (null);
		}
		
		/// <summary>
		/// Instantiates the HighSpeedDataLogging viewer form
		/// </summary>
		/// <param name="filepathpassed"></param>
		void ViewHighSpeedDataLog(string filepathpassed)
		{
			// Any viewer form left from before is closed and disposed before a new one opens
			// modally. The finally disposes the form once the dialog returns, so frmhsdl_viewer is
			// null after every call.
			try
			{
				// if a viewer form already exists, close and destroy
				if (frmhsdl_viewer != null)
				{
					frmhsdl_logger.Close();
					frmhsdl_viewer.Dispose();
					frmhsdl_viewer = null;
				}

				frmhsdl_viewer = new HighSpeedDataLogging(this, HighSpeedDataLogging.enummode.viewer, filepathpassed);
				frmhsdl_viewer.ShowDialog();
			}
			finally
			{
				if (frmhsdl_viewer != null)
				{
					frmhsdl_viewer.Dispose();
					frmhsdl_viewer = null;
				}
			}
		}
		#endregion
		
		/// <summary>
		/// The Start item is disabled only when Dbgview.exe is missing from the startup folder. If
		/// the file exists, both items keep their current states.
		/// </summary>
		void tsmiDebug_DropDownOpening(object sender, System.EventArgs e)
		{
			if (!System.IO.File.Exists (Application.StartupPath + @"\Dbgview.exe"))
			{
				tsmiDebugStart.Enabled = false;
				tsmiDebugStop.Enabled = (this.dbgview != null);
			}
		}
		
		void tsmiDebugStart_Click(object sender, System.EventArgs e)
		{
			// If a viewer process is already tracked, only the menu states are set. Otherwise the
			// process is started minimized and tracked.
			if (this.dbgview != null)
			{
				this.tsmiDebugStart.Enabled = false;
				this.tsmiDebugStop.Enabled = true;
			}
			else
			{
				ProcessStartInfo si = new ProcessStartInfo(Application.StartupPath + @"\Dbgview.exe");
				si.WindowStyle = ProcessWindowStyle.Minimized;
				this.dbgview = Process.Start(si);
				// Exited fires only once EnableRaisingEvents is true. The handler is attached
				// first, so no exit is missed, and runs on this form's thread.
				this.dbgview.SynchronizingObject = this;
				this.dbgview.Exited += new EventHandler(this.dbgview_Exited);
				this.dbgview.EnableRaisingEvents = true;
				this.tsmiDebugStart.Enabled = (this.dbgview == null);
				this.tsmiDebugStop.Enabled = (this.dbgview != null);
			}
		}
		
		void tsmiDebugStop_Click(object sender, System.EventArgs e)
		{
			// With no process tracked, the menus are reset, and the drop-down check runs again to
			// disable Start if the exe is missing.
			if (this.dbgview == null)
			{
				this.tsmiDebugStart.Enabled = true;
				this.tsmiDebugStop.Enabled = false;
				this.tsmiDebug_DropDownOpening(null, null);
			}
			else // dbgview != null
			{
				// If the process has already exited, the Exited handler is called directly to
				// dispose it and reset the menus.
				if (this.dbgview.HasExited)
				{
					this.dbgview_Exited(null, null);
				}
				else
				{
					try
					{
						// Any exception from Kill is ignored. Because EnableRaisingEvents was set,
						// a successful kill raises Exited, which does the cleanup.
						dbgview.Kill();
					}
					catch {}
				}
			}
		}
		
		void tsmiDebugAutomaticallyStart_Click(object sender, System.EventArgs e)
		{
			this.tsmiDebugAutomaticallyStart.Checked = !this.tsmiDebugAutomaticallyStart.Checked;
			// Stores "True" or "False", the text of bool.ToString, in the first slot of that
			// config entry.
			cfgfileentries[cdebugautomaticallystart][0] = this.tsmiDebugAutomaticallyStart.Checked.ToString();
		}
		
		/// <summary>
		/// Disposes and forgets the tracked process, enables Start and disables Stop, then reruns
		/// the drop-down check.
		/// </summary>
		void dbgview_Exited(object sender, EventArgs e)
		{
			if (this.dbgview != null)
			{
				this.dbgview.Dispose();
				this.dbgview = null;
			}
			this.tsmiDebugStart.Enabled = true;
			this.tsmiDebugStop.Enabled = false;
			this.tsmiDebug_DropDownOpening(null, null);
		}
		
		#region "Comm Port Selecting/Init Events/etc"
		/// <summary>
		/// Clears the list, which also drops any checked state, then refills it from
		/// SerialComms.Available_Comm_Ports after GetAvailableCommPorts(false) refreshes that list.
		/// </summary>
		void UpdateAvailableCommPorts()
		{
			this.clbAvailable_Comm_Ports.Items.Clear();
			SerialComms.GetAvailableCommPorts (false);
			foreach (string s in SerialComms.Available_Comm_Ports)
			{
				this.clbAvailable_Comm_Ports.Items.Add(s);
			}
		}
		
		void btnSelect_Comm_Port_Click(object sender, EventArgs e)
		{
			// Clears the selection before the list is refilled.
			this.clbAvailable_Comm_Ports.SelectedIndex = -1; // deselect every item
			UpdateAvailableCommPorts();
		}
		
		/// <summary>
		/// Handle the event that this command comm port was double clicked / checked
		/// </summary>
		void clbAvailable_Comm_Ports_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// if nothing is selected, return
			if (this.clbAvailable_Comm_Ports.SelectedIndex < 0)
			{
				return;
			}
			// else, select the item. If it is checked, it will be deselected, and vice versa!
			this.clbAvailable_Comm_Ports.SetItemChecked (this.clbAvailable_Comm_Ports.SelectedIndex,
			                                       !this.clbAvailable_Comm_Ports.GetItemChecked (this.clbAvailable_Comm_Ports.SelectedIndex));
		}
		
		/// <summary>
		/// ItemCheck fires before the check state changes, so CurrentValue is the old state:
		/// Unchecked means open, Checked means close. Both paths first stop the error-check timer
		/// and remove its Tick handler. That handler is added again only after a successful
		/// connect, so it is never subscribed twice.
		/// </summary>
		void clbAvailable_Comm_Ports_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			string s = (string) clbAvailable_Comm_Ports.Items[e.Index];
			Trace.WriteLine(s + " selected");
			this.check_for_errors_timer.Stop();
			this.check_for_errors_timer.Tick -= new System.EventHandler(this.CheckForErrorsTimerTick);
			this.check_for_errors = false;
			
			if (e.CurrentValue == CheckState.Unchecked) // user wants comm port opened
			{
				this.abort_poll_ecu_data = false;
				this.tsslIsoCode.Text = ciso_code;
				tsslECUInitialized.Text = cecu_initialized + "No";
				tsslRepairCode.Text = crepair_code;

				// A new worker is made for each open. DoWork runs Init on a pool thread, and
				// RunWorkerCompleted runs back on the UI thread.
				this.bwCommsInit = new System.ComponentModel.BackgroundWorker();
				this.bwCommsInit.WorkerReportsProgress = true;
				this.bwCommsInit.WorkerSupportsCancellation = true;
				this.bwCommsInit.DoWork += new System.ComponentModel.DoWorkEventHandler(bwCommsInit_DoWork);
				this.bwCommsInit.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bwCommsInit_RunWorkerCompleted);
				Trace.WriteLine("Turn ignition switch to ON position");
				this.DisplayDialog("Turn ignition switch to ON position" ,true);
				// The port name passes to DoWork as e.Argument.
				this.bwCommsInit.RunWorkerAsync(s);
			}
			else if (e.CurrentValue == CheckState.Checked) // user wants comm port closed
			{
				// need to end diagnostic test in progress
				if (this.diagnostic_test_in_progress != null)
				{
					// 0xFF ends a running diagnostic test. A failure is reported, but the close
					// still goes ahead.
					if (this.Transmit (0xFF, false) == false)
					{
						Trace.WriteLine("Failed to terminate diagnostic test in progress");
						System.Windows.Forms.MessageBox.Show ("Failed to terminate diagnostic test in progress",
						                                      "Error",
						                                      System.Windows.Forms.MessageBoxButtons.OK);
					}
				}
				
				// disable(gray out) all diagnostic related checkboxes
				foreach (System.Windows.Forms.CheckBox cb in this.DTcbs)
				{
					// Null entries in DTcbs are skipped.
					if (cb != null) {cb.Enabled = false;}
				}
				
				// Removing these delegates stops the charts from pulling fresh values on their
				// timers.
				this.pcBatteryVoltage.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateBatteryVoltagePC);
				this.pcThrottleAngle.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateThrottleAnglePC);
				this.pcMAP.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateMAPPC);
				this.pcAirTemp.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateAirTempPC);
				this.pcWaterTemp.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateWaterTempPC);
				this.pcRPM.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateRPMPC);
				this.pcHorizontalInjectorDuration.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateInjectorDurationPC);
				this.pcIgnitionAdvance.TimerTickGetValueForChart -= new MitaTix.PerfChart.GetValue(this.UpdateIgnitionAdvancePC);
				
				if (this.poll_ecu_data != null)
				{
					// The flag is raised before Abort. That flag, together with the field being
					// nulled, also ends the wait loop in bwCommsInit_RunWorkerCompleted.
					this.abort_poll_ecu_data = true;
					this.poll_ecu_data.Abort();
					while (poll_ecu_data.IsAlive) Application.DoEvents();
					this.poll_ecu_data = null;
				}
				if (this.update_values != null)
				{
					this.update_values.Abort();
					while (update_values.IsAlive) Application.DoEvents();
					this.update_values = null;
				}
				// Lets the values and poll time the two threads handed to this thread last be shown
				// now, before they are cleared.
				Application.DoEvents();

				tsslIsoCode.Text = ciso_code;
				tsslECUInitialized.Text = cecu_initialized + "No";
				tsslRepairCode.Text = crepair_code;
				this.repair_code = null;

				this.tbAirTemp.Text = "";
				this.tbBatteryVoltage.Text = "";
				this.tbMAP.Text = "";
				this.tbThrottleAngle.Text = "";
				this.tbTrimmerPos.Text = "";
				this.tbWaterTemp.Text = "";
				this.tbRPM.Text = "";
				this.tbHorizontalInjectorDuration.Text = "";
				this.tbIgnitionAdvance.Text = "";
				
				pcIgnitionAdvance.Clear();
				pcAirTemp.Clear();
				pcBatteryVoltage.Clear();
				pcHorizontalInjectorDuration.Clear();
				pcMAP.Clear();
				pcRPM.Clear();
				pcThrottleAngle.Clear();
				pcWaterTemp.Clear();
				
				this.tbPollECU.Text = "";
				// Forces the channel count to be read again the next time logging is enabled.
				this.numberofhighspeedchannelsinitialized = false;
				
				if (this.dialog != null)
				{
					DisplayDialog("", false);
				}
				
				// Aborts the listener thread and pumps messages until it has stopped.
				if (this.dt_termination_listener != null)
				{
					this.dt_termination_listener.Abort();
					while (dt_termination_listener.IsAlive) Application.DoEvents();
					this.dt_termination_listener = null;
				}
				
				if (this.serial_comms != null)
				{
					// This runs only on an initialized link. The Discard and SetLowSpeedComms
					// calls here go through the local wrappers.
					if (this.serial_comms.ECU_Initialized == System.Windows.Forms.DialogResult.Yes)
					{
						// if logging data, abort logging data etc.
						DiscardInBuffer();
						DiscardOutBuffer();
						
						// Calling the handler while the item is checked toggles it off and runs
						// the stop path, which sends 0xD2 and drains the link.
						if (this.tsmiHighSpeedDataLogging.Checked)
						{
							this.tsmiHighSpeedDataLogging_Click(null, null);
						}

						DiscardInBuffer();
						DiscardOutBuffer();
						SetLowSpeedComms();
						DiscardInBuffer();
						DiscardOutBuffer();
					}
				}

				DisplayMessage("Closing comm port", true, true);

				// if we are trying to comm with the ecu, then un-block the background thread
				if (this.bwCommsInit != null)
				{
					if (this.bwCommsInit.IsBusy)
					{
						// CancelAsync only sets a flag. serial_comms.Abort is what lets a blocked
						// Init return. While this loop pumps, the completed handler can run,
						// dispose and null bwCommsInit. The next access would then throw, and the
						// empty catch absorbs that case.
						this.bwCommsInit.CancelAsync(); // it's busy, so this is a request to cancel the background worker
						// we need to get the background worker to exit
						serial_comms.Abort();
						if (bwCommsInit != null)
						{
							try
							{
								while (bwCommsInit.IsBusy) Application.DoEvents();
								bwCommsInit.Dispose();
								bwCommsInit = null;
							}
							catch {}
						}
					}
				}
				
				// The port is closed last, after every thread that uses it has stopped.
				if (this.serial_comms.CommPortIsOpen)
				{
					this.serial_comms.CloseCommPort();
				}
				
				this.SetPCsTimerMode(false);
			}
		}
		
		void bwCommsInit_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Init's bool result is boxed into e.Result. The completed handler casts it back.
			e.Result = this.serial_comms.Init ((string)e.Argument);
			if ((bool)e.Result == false)
			{
				this.DisplayMessage ("Failed to initialize comms", true, true);
			}
		}
		
		void bwCommsInit_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// get rid of background worker
			this.bwCommsInit.Dispose();
			this.bwCommsInit = null;
			
			this.DisplayDialog("", false);
			this.poll_ecu_data = null;
			this.update_values = null;
			
			if ((bool)e.Result) // comms were initialized
			{
				if (this.serial_comms.InitComms())
				{
					// tsslIsoCode already holds the ciso_code prefix, so the bytes are appended.
					// For example, ISO bytes {0x08, 0x3A} add "08-3A": each byte is two hex
					// digits, with a dash between bytes but not after the last.
					if (this.serial_comms.ISOCode == null)
					{
						Trace.WriteLine ("ISOCode == NULL");
						tsslIsoCode.Text = @"ISO: Error";
					}
					else
					{
						for (int i = 0; i < this.serial_comms.ISOCode.Length; i++)
						{
							tsslIsoCode.Text += serial_comms.ISOCode[i].ToString ("X2");
							if (i < this.serial_comms.ISOCode.Length - 1)
							{
								tsslIsoCode.Text += "-";
							}
						}
					}

					// Pumps until ECU_Initialized is Yes or No. On No, unchecking the port raises
					// ItemCheck with CurrentValue Checked, which runs the close path. Any other
					// value keeps the loop waiting.
					while (true)
					{
						if (this.serial_comms.ECU_Initialized == System.Windows.Forms.DialogResult.Yes)
						{
							break;
						}
						else if (this.serial_comms.ECU_Initialized == System.Windows.Forms.DialogResult.No)
						{
							// uncheck the comm port selected
							if (this.clbAvailable_Comm_Ports.SelectedIndex > -1)
							{
								this.clbAvailable_Comm_Ports.SetItemChecked(this.clbAvailable_Comm_Ports.SelectedIndex, false);
							}
							return;
						}
						else // still waiting for user response...
						{
							System.Windows.Forms.Application.DoEvents();
						}
					}
					
					// The loop above leaves only on Yes, so this reads "Yes" whenever it is
					// reached.
					tsslECUInitialized.Text = cecu_initialized + ((this.serial_comms.ECU_Initialized == System.Windows.Forms.DialogResult.Yes) ? "Yes" : "No");
					
					if (this.serial_comms.ECU_Initialized == System.Windows.Forms.DialogResult.Yes) // init done
					{
						hasconnectedbefore = true;
						
						Trace.WriteLine ("Initializing ECU polling...");
						// Polling runs on a background thread, so it does not keep the process
						// alive.
						this.poll_ecu_data = new Thread(this.PollECUData);
						this.poll_ecu_data.IsBackground = true;
						this.poll_ecu_data.Start();
					}
					
					// if config file mandates it, start bw to check for ecu errors
					if (this.check_for_ecu_errors_when_connected)
					{
						Trace.WriteLine("Checking for ECU errors at connected");
						// The interval, in milliseconds, comes from the first slot of the config
						// entry, converted from text.
						this.check_for_errors_timer.Interval =
							System.Convert.ToInt32(this.GetCfgFileEntry(ccfgcheckforecuerrorstime)[0]);
						this.check_for_errors_timer.Tick += new System.EventHandler(this.CheckForErrorsTimerTick);
						this.check_for_errors_timer.Start();
					}
				}
				else
				{
					Trace.WriteLine ("SerialComms was not initialized");
					if (this.clbAvailable_Comm_Ports.SelectedIndex > -1)
					{
						this.clbAvailable_Comm_Ports.SetItemChecked(this.clbAvailable_Comm_Ports.SelectedIndex, false);
					}
					return;
				}
			}
			else // comms had an error
			{
				Trace.WriteLine("Background worker thread completed in error");
				if (this.clbAvailable_Comm_Ports.SelectedIndex > -1)
				{
					this.clbAvailable_Comm_Ports.SetItemChecked(this.clbAvailable_Comm_Ports.SelectedIndex, false);
				}
				return;
			}
			
			
			
			// If no polling thread exists, unchecking the port runs the close path.
			if (poll_ecu_data == null)
			{
				DisplayMessage ("poll ECU data == NULL", true, true);
				if (this.clbAvailable_Comm_Ports.SelectedIndex > -1)
				{
					this.clbAvailable_Comm_Ports.SetItemChecked(this.clbAvailable_Comm_Ports.SelectedIndex, false);
				}
			}
			else
			{
				// Waits on the UI thread, pumping messages, while the polling thread runs or has yet
				// to start. It ends when the thread is nulled, has stopped, the form is closing, or
				// abort_poll_ecu_data is set. Because the loop checks poll_ecu_data for null, a
				// close request that nulls the field lets this method return without showing the
				// lost-communications message.
				while (poll_ecu_data != null &&
				       (poll_ecu_data.IsAlive || ((poll_ecu_data.ThreadState & System.Threading.ThreadState.Stopped) == 0)) &&
				       this.form_closing == false)
				{
					System.Windows.Forms.Application.DoEvents();
					if (this.abort_poll_ecu_data == true)
					{
						break;
					}
				}
				// Under Mono, a close of the main window from inside this loop lost its quit message
				// to the loop's DoEvents, and the closed window can be sent no other, so the program
				// ends here, its settings written and threads stopped by the close.
				if (this.form_closing) Environment.Exit(0);
				// Unchecking a still-checked port raises ItemCheck and runs the close path, which
				// aborts the polling thread and nulls poll_ecu_data.
				if (this.clbAvailable_Comm_Ports.SelectedIndex > -1)
				{
					this.clbAvailable_Comm_Ports.SetItemChecked(this.clbAvailable_Comm_Ports.SelectedIndex, false);
				}
				Trace.WriteLine("Poll ECU data ended");
				
				// if the serial_comms.abort() has been called, we can avoid the code below
				if (this.poll_ecu_data == null) return;

				if (this.form_closing == true)
				{
					Trace.WriteLine("Form closing");
				}
				else
				{
					// Reached only when polling stopped on its own while poll_ecu_data is still
					// set and the form is not closing.
					DisplayMessage("Communications lost with ECU! Closing COM port", true, true);
					System.Windows.Forms.MessageBox.Show ("Communications lost with ECU! Closing COM port", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
					if (this.clbAvailable_Comm_Ports.SelectedIndex > -1)
					{
						this.clbAvailable_Comm_Ports.SetItemChecked(this.clbAvailable_Comm_Ports.SelectedIndex, false);
					}
				}
			}
		}
		#endregion
		
		#region "Transmit/Receive functions & events"
		/// <summary>
		/// Does nothing unless serial_comms exists and the ECU is initialized. Callers can
		/// therefore flush at any time without checking first.
		/// </summary>
		private void DiscardInBuffer()
		{
			if (serial_comms == null || serial_comms.ECU_Initialized != System.Windows.Forms.DialogResult.Yes)
			{
				return;
			}
			else
			{
				serial_comms.DiscardInBuffer();
			}
		}
		
		/// <summary>
		/// Uses the same guard as DiscardInBuffer, for the output buffer.
		/// </summary>
		private void DiscardOutBuffer()
		{
			if (serial_comms == null || serial_comms.ECU_Initialized != System.Windows.Forms.DialogResult.Yes)
			{
				return;
			}
			else
			{
				serial_comms.DiscardOutBuffer();
			}
		}
		
		/// <summary>
		/// Returns false when there is no initialized link or when sending throws. A
		/// ThreadAbortException is caught quietly, and the runtime raises it again at the end of
		/// the catch, so the thread still ends.
		/// </summary>
		bool Transmit(byte byte_to_transmit, bool add_transmit_delay)
		{
			if (serial_comms == null || serial_comms.ECU_Initialized != System.Windows.Forms.DialogResult.Yes)
			{
				return false;
			}
			try
			{
				serial_comms.Transmit (byte_to_transmit, add_transmit_delay);
			}
			catch (System.Threading.ThreadAbortException)
			{
				// application is terminating
			}
			catch (Exception ex)
			{
				DisplayMessage("Transmit exception: " + ex.Message, true, true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Array form of Transmit, with the same guard and results. The gap between bytes is passed
		/// on to serial_comms.
		/// </summary>
		bool Transmit(byte[] bytes_to_transmit,  int time_between_bytes_in_ms)
		{
			if (serial_comms == null || serial_comms.ECU_Initialized != System.Windows.Forms.DialogResult.Yes)
			{
				return false;
			}
			try
			{
				serial_comms.Transmit (bytes_to_transmit, time_between_bytes_in_ms);
			}
			catch (ThreadAbortException)
			{
				// application is terminating
			}
			catch(Exception ex)
			{
				DisplayMessage("Transmit exception: " + ex.Message, true, true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sends the given byte to the ECU
		/// </summary>
		/// <param name="b"></param>
		/// <returns>bool: whether successful transmit</returns>
		internal bool TransmitByte (byte b, bool expecting_return_byte)
		{
			// Returns false at once unless the port is open and the ECU is initialized.
			if (serial_comms.CommPortIsOpen == false ||
			    serial_comms.ECU_Initialized != System.Windows.Forms.DialogResult.Yes)
			{
				return false;
			}
			// The byte and the expected-reply flag are stored before send_byte is raised. The
			// other thread reads them once it sees send_byte. It reports back through
			// byte_to_send_result and signals completion by clearing send_byte, which ends the
			// wait below.
			byte_to_receive_expected = expecting_return_byte;
			byte_to_send = b;
			send_byte = true; // telling the background thread to send the byte
			while (send_byte != false)
			{
				System.Windows.Forms.Application.DoEvents(); // just wait for the background thread to finish
			}
			return this.byte_to_send_result;
		}

		
		/// <summary>
		///
		/// </summary>
		/// <param name="number_of_bytes_to_receive"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		System.Collections.Generic.List<byte> Receive(int number_of_bytes_to_receive, int timeout)
		{
			// The result is also stored in the bytes_received field, and the same list is
			// returned. On an exception, or during a thread abort, the method returns null.
			try
			{
				bytes_received = this.serial_comms.Receive (number_of_bytes_to_receive, timeout);
				// Adds a 5 ms pause after every receive.
				Thread.Sleep(5);
				return bytes_received;
			}
			catch (System.Threading.ThreadAbortException)
			{
				// applicaton is shutting down
			}
			catch (Exception ex)
			{
				DisplayMessage("Receive exception: " + ex.Message, true, true);
			}
			return null;
		}
		#endregion

		#region General Functions
		/// <summary>
		/// Index i of the result holds bit i of b, with the least significant bit at index 0. For
		/// example, 0x05 sets indexes 0 and 2.
		/// </summary>
		internal System.Collections.BitArray ConvertByteToBitArray(byte b)
		{
			System.Collections.BitArray ba = new System.Collections.BitArray(8, false);
			for (int i = 0; i < 8; i++)
			{
				// Math.Pow(2, i) builds the mask 1, 2, 4 … 128 for each of the 8 bits.
				ba[i] = ((b & Convert.ToByte(Math.Pow(2, i))) == 0) ? false : true;
			}
			return ba;
		}
		#endregion
	}
}
