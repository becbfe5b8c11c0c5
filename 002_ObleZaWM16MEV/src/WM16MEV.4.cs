/*
 * Reads an 11-character repair code from the ECU one request byte at a time, and uses it to decide
 * whether to read an ECU flag byte whose bits gate the optional RALSADEX flags, disable trims and
 * global trims reads. It then zeroes the live values, enables the diagnostic test checkboxes,
 * starts the UpdateValues background thread and runs a polling loop until the form closes or that
 * thread dies. Each request follows the same pattern: send a code, expect the ECU to echo it, then
 * read the value byte. The loop also serves requests that other code raises through shared flags
 * (dump_EEPROM, dump_Byte, send_byte, check_for_errors, get_tdw*). It sets abort_poll_ecu_data on
 * every exit path.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

using MitaTix;

namespace ObleZa.WM16MEV
{
	// Weber Marelli 1.6M ECU Diagnostic Tools
	public partial class WM16MEV : Form
	{
		/// <summary>
		/// Returns early with abort_poll_ecu_data set when any step of the repair-code exchange
		/// fails, or when the flag command's echo fails. A missing flag value byte only shows a
		/// message and leaves all flags false.
		/// </summary>
		private void PollECUData()
		{
			Trace.WriteLine("Poll ECU data start");

			bytes_received = null;
			byte_to_transmit = 0;
			bool masterecu = false;

			Trace.WriteLine("Poll ECU data: clearing in and out buffers");
			// Clears stale bytes so that the first byte read is the echo of the first repair-code
			// request and not leftover traffic.
			DiscardInBuffer();
			DiscardOutBuffer();

			Trace.WriteLine("\r\nRetrieving repair code...");
			// Each of the 11 characters has its own request code, from 0x17 for i = 0 up to 0x21
			// for i = 10.
			repair_code = new byte[11];
			string repair_code_string = "";
			for (int i = 0; i < repair_code.Length; i++) {
				byte_to_transmit = (byte) (i + 0x17); // starts with 0x17
				if (!Transmit(byte_to_transmit, true)) {
					DisplayMessage("Failed to transmit byte for repair code", true, true);
					abort_poll_ecu_data = true;
					return;
				}
				// The normal reply is two bytes: the echoed request code at index 0 and the
				// character at index 1.
				bytes_received = Receive(2, cPID_receive_timeout);
				if (bytes_received == null || bytes_received[0] != byte_to_transmit) {
					if (bytes_received == null) {
						DisplayMessage("Failed to receive byte for repair code", true, true);
						abort_poll_ecu_data = true;
						return;
					}
					else {
						// When the echo does not match, the buffers are flushed and the same code
						// is resent. The echo and the character are then read as two separate
						// one-byte receives, and a second mismatch aborts.
						DisplayMessage("Failed to receive byte for repair code. Byte received=0x" + bytes_received[0].ToString("X2") + "\r\nTrying single byte...", true, true);
						Trace.WriteLine("Poll ECU data: clearing in and out buffers");
						DiscardInBuffer();
						DiscardOutBuffer();
						byte_to_transmit = (byte) (i + 0x17); // starts with 0x17
						if (!Transmit(byte_to_transmit, true)) {
							DisplayMessage("Failed to transmit byte for repair code", true, true);
							abort_poll_ecu_data = true;
							return;
						}
						bytes_received = Receive(1, cPID_receive_timeout);
						if (bytes_received == null || bytes_received[0] != byte_to_transmit) {
							DisplayMessage("Failed to receive byte for repair code - single byte", true, true);
							abort_poll_ecu_data = true;
							return;
						}
						bytes_received = Receive(1, cPID_receive_timeout);
						if (bytes_received == null) {
							DisplayMessage("Failed to receive repair code byte", true, true);
							abort_poll_ecu_data = true;
							return;
						}
						repair_code[i] = bytes_received[0];
						// Convert.ToChar turns each raw byte into the character with that code, so
						// the string always has 11 characters.
						repair_code_string = repair_code_string + Convert.ToChar(repair_code[i]);
					}
				}
				else {
					repair_code[i] = bytes_received[1];
					repair_code_string = repair_code_string + Convert.ToChar(repair_code[i]);
				}
			}
			tsslRepairCode.Text = crepair_code + repair_code_string;
			Trace.WriteLine(tsslRepairCode.Text);

			// Only this exact 11-character code, trailing space included, turns on the flag read.
			// Any other unit keeps all flags false and skips every optional RALSADEX read.
			if (repair_code_string == "RAL_UM999X ") {
				masterecu = true;
				Trace.WriteLine("Repair code of RAL_UM999X found!");
			}

			// All eight flags start false, so a unit without the matching repair code, or whose
			// flag value byte is missing, skips every gated read below.
			ecuflags = new BitArray(8, false);
			if (masterecu) {
				Trace.WriteLine("Retrieving ECU flags");
				// Command 0x29 must be echoed back before the single flag byte is read.
				if (!Transmit(0x29, true)) {  // get flags
					DisplayMessage("Failed to transmit byte for ECU flags", true, true);
					abort_poll_ecu_data = true;
					return;
				}
				bytes_received = Receive(1, cPID_receive_timeout);
				if (bytes_received == null || bytes_received[0] != 0x29) {
					DisplayMessage("Failed to receive byte for ECU flags", true, true);
					abort_poll_ecu_data = true;
					return;
				}
				bytes_received = Receive(1, cPID_receive_timeout);
				if (bytes_received == null) {
					DisplayMessage("Failed to receive ECU flags", true, true);
				}
				else {
					Trace.WriteLine("ECU flags:");
					for (int i = 0; i < 8; i++) {
						// The bits are inverted: a flag is true when its bit is 0. For example,
						// raw 0xFA (11111010) has bits 0 and 2 clear, so flags 0 and 2 are true
						// and flag 3 is false. Math.Pow(2, i) cast to byte gives the masks 1, 2,
						// 4, up to 128.
						ecuflags[i] = ((bytes_received[0] & (byte) Math.Pow(2, i)) == 0) ? true : false;
						Trace.WriteLine(ecuflags[i]);
					}
					Trace.WriteLine("");
					// Runs only after a successful flag read.
					SetHighSpeedComms();  // try to set high speed comms again in case it failed the first time
				}
			}

			// Flag 0 gates the RALSADEX flags read, flag 3 gates disable trims and flag 2 gates global
			// trims. The same mapping is used again for the on-demand requests inside the loop.
			if (ecuflags[0]) {
				Trace.WriteLine("Retrieving RALSADEX flags");
				GetRALSADEXFlags();
			}
			else {
				Trace.WriteLine("ECU does not support RALSADEX flags");
			}

			if (ecuflags[3]) {
				Trace.WriteLine("Retrieving disable trims");
				GetRALSADEXDisableTrims();
			}
			else {
				Trace.WriteLine("ECU does not support disable trims");
			}

			if (ecuflags[2]) {
				Trace.WriteLine("Retrieving global trims");
				GetRALSADEXGlobalTrims();
			}
			else {
				Trace.WriteLine("ECU does not support global trims");
			}

			// set values to zero
			battery_voltage = 0.0f;
			pc_battery_voltage = 0.0f;
			throttle_angle = 0.0f;
			pc_throttle_angle = 0.0f;
			manifold_absolute_pressure = 0.0f;
			pc_manifold_absolute_pressure = 0.0f;
			air_temp = 0.0f;
			pc_air_temp = 0.0f;
			water_temp = 0.0f;
			pc_water_temp = 0.0f;
			trimmer_position = 0.0f;
			rpm = 0.0f;
			pc_rpm = 0.0f;
			rpm_bytes = null;
			irpm = 0;
			horizontal_injector_duration = 0.0f;
			pc_horizontal_injector_duration = 0.0f;
			horizontal_injector_duration_bytes = null;
			ihorizontal_injector_duration = 0;
			horizontal_ignition_advance = 0.0f;
			pc_horizontal_ignition_advance = 0.0f;
			fuel_trim = 0;
			fuel_trim_power_on = 0;

			// Ensures that the chart handlers below are subscribed once per call, after the first
			// pass through the sensor reads.
			bool events_set = false;

			// The timer is reset here so that the first elapsed time shown is measured from the
			// start of polling.
			hpt_poll_ecu_data.Timer(HighPrecisionTimer.HPT.Reset);

			Trace.WriteLine("Enabling diagnostic test buttons");
			foreach (CheckBox cb in DTcbs)
				if (cb != null)
					cb.Enabled = true;
			
			Trace.WriteLine("Initializing updating of values...");
			// As a background thread it does not keep the process alive. The loop below stops as
			// soon as this thread is no longer alive.
			update_values = new Thread(UpdateValues);
			update_values.IsBackground = true;
			update_values.Start();

			Trace.WriteLine("Poll ECU data loop active");
			try {
				while (!form_closing) {
					try {
						if (update_values == null || !update_values.IsAlive) {
							Trace.WriteLine("Update values == NULL || !Alive");
							break;
						}
						// While high speed data logging is active, each iteration sends nothing on
						// the serial line and loops straight back to the form_closing check.
						if (highspeeddataloggingactive) { // we stay in here until high speed data logging mode is finished
							continue;  // to speed up
						}
						// An EEPROM dump takes one byte per loop iteration. The first iteration
						// allocates the buffer and sends 0xAC with the second argument true. Each
						// later iteration sends 0xAC with false and stores the byte that follows
						// the echo. On any failure the dump is cancelled, the buffer is dropped,
						// and 0xAB is sent with one byte read back.
						if (dump_EEPROM) {
							if (EEPROM_contents == null) {
								Trace.WriteLine("Dump EEPROM active");
								tbPollECU.Text = "DISABLED";
								// dump the eeprom first byte
								EEPROM_contents = new byte[cEEPROMsize];
								dump_EEPROM_byte_index = 0;
								DiscardInBuffer();
								DiscardOutBuffer();
								if (!Transmit(0xAC, true)) {  // send low byte of eeprom
									dump_EEPROM = false;
									EEPROM_contents = null;
									continue;
								}
								bytes_received = Receive(1, cPID_receive_timeout);
								if (bytes_received == null || bytes_received[0] != 0xAC) {
									dump_EEPROM = false;
									EEPROM_contents = null;
									Transmit(0xAB, false);  // send high byte of eeprom
									bytes_received = Receive(1, cPID_receive_timeout);  // receive low byte from ecu
								}
								Trace.WriteLine("Byte received = " + bytes_received[0].ToString("X"));
								continue;
							}
							// now transmitall the other eeprom bytes with only 1 transmit byte
							if (!Transmit(0xAC, false)) {  // send low byte of eeprom
								dump_EEPROM = false;
								EEPROM_contents = null;
								Transmit(0xAB, false);  // send high byte of eeprom
								bytes_received = Receive(1, cPID_receive_timeout);  // receive low byte from ecu
								continue;
							}
							bytes_received = Receive(2, cPID_receive_timeout);
							// A reply that holds only the echo, with no data byte, counts as a
							// failure just like a wrong or missing echo.
							if (bytes_received == null || bytes_received.Count == 1 || bytes_received[0] != 0xAC) {
								dump_EEPROM = false;
								EEPROM_contents = null;
								Transmit(0xAB, false);  // send high byte of eeprom
								bytes_received = Receive(1, cPID_receive_timeout);  // receive low byte from ecu
								continue;
							}
							Trace.WriteLine("Byte received = " + bytes_received[1].ToString("X"));
							EEPROM_contents[dump_EEPROM_byte_index++] = bytes_received[1];
							// When the last index is filled, the dump stops and EEPROM_contents
							// keeps the complete image. Normal polling resumes on the next
							// iteration.
							if (dump_EEPROM_byte_index == cEEPROMsize) {
								dump_EEPROM = false;
							}
							continue;
						}
						// Setting dump_Byte skips all sensor polling and on-demand reads, but a
						// pending send_byte request is still served below.
						if (!dump_Byte) {
							// Every sensor read below follows one rule: a failed transmit or a
							// null reply breaks out of the whole loop and ends polling. A reply
							// with the wrong echo or a short count is ignored, and the previous
							// value is kept.
							if (master_poll_enable) {
								if (!Transmit(0x13, false))  // FGSTAT - Status of fault generators and main relay
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 0x13) {
										fgstat = bytes_received[1];
									}
								}
							}
							if (cbBatteryVoltage.Checked && master_poll_enable) {
								if (!Transmit(0x0A, false))  // battery voltage, in volts, relative byte count of 0x4BU8, UNSIGNED  DW_BATTERIA_V
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 0x0A) {
										// The value is the raw byte times
										// cbatteryvoltage_conversion_factor.
										battery_voltage = bytes_received[1] * cbatteryvoltage_conversion_factor;
									}
								}
							}
							if (cbThrottleAngle.Checked && master_poll_enable) {
								if (!Transmit(0x09, false))  // throttle angle, in degrees, Formula: VchG * 0.4234 - 2.9638, relative byte count: 0xA8U8, UNSIGNED   AN1_CH8
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 0x09) {
										// For example, raw 100 gives 100 * 0.4234 - 2.9638 =
										// 39.3762 degrees. Raw 7 or less gives a negative angle.
										throttle_angle = bytes_received[1] * 0.4234f - 2.9638f;
									}
								}
							}
							if (cbMAP.Checked && master_poll_enable) {
								if (!Transmit(6, false))   // MAP kpa, absolute byte count 0x660004, UNSIGNED   KPA1
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 6) {
										// Each raw step is 3 kPa, so raw 33 gives 99 kPa.
										manifold_absolute_pressure = Convert.ToInt32(bytes_received[1]) * 3.0f;  // KPA
									}
								}
							}
							if (cbAirTemp.Checked && master_poll_enable) {
								if (!Transmit(7, false))   // air temp in C, deg absolute byte count 0x660008, UNSIGNED  TAR1
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 7) {
										// The offset is 55, so raw 100 gives 45 °C and raw 0 gives
										// -55 °C.
										air_temp = bytes_received[1] - 55.0f; // deg C
									}
								}
							}
							if (cbWaterTemp.Checked && master_poll_enable) {
								if (!Transmit(8, false))   // coolant temp in C, absolute byte count 0x66000c, UNSIGNED  TMH2O
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 8) {
										water_temp = bytes_received[1] - 55.0f;  // deg C
									}
								}
							}
							if (cbTPSTrim.Checked && master_poll_enable) {
								if (!Transmit(15, false))   // TPS trim position, absolute byte count 0x660010, UNSIGNED	TTPSU
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 15) {
										// The value is centred on 127: raw 127 gives 0, raw 0
										// gives -127 and raw 255 gives 128.
										trimmer_position = bytes_received[1] - 127;
									}
								}
							}
							if (cbRPM.Checked && master_poll_enable) {
								if (!Transmit(1, false))   // RPM byte count 0x660018, UNSIGNED  TGMOT2
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									// RPM takes two requests. Code 1 fills index 1 and code 2
									// fills index 0, which makes code 1 the high byte for
									// BitConverter on a little-endian host. For example, 0x01 and
									// 0x2C give 300. If the second reply is ignored, rpm keeps its
									// previous value.
									rpm_bytes = new byte[2];
									if (bytes_received.Count == 2 && bytes_received[0] == 1) {
										rpm_bytes[1] = bytes_received[1];
										if (!Transmit(2, false))
											break;
										bytes_received = Receive(2, cPID_receive_timeout);
										if (bytes_received == null) {
											break;
										}
										else {
											if (bytes_received.Count == 2 && bytes_received[0] == 2) {
												rpm_bytes[0] = bytes_received[1];
												irpm = BitConverter.ToInt16(rpm_bytes, 0);
												// Guards the division. Raw values of 0x8000 and
												// above read as negative through ToInt16, so they
												// also give 0 rpm.
												if (irpm <= 0) {
													rpm = 0.0f;
												}
												else {
													// RPM is inversely proportional to the raw period,
													// so larger raw values mean a slower engine.
													rpm = crpm_conversion_factor / irpm; // revs per minute
												}
											}
										}
									}
								}
							}
							if (cbHorizontalInjectorDuration.Checked && master_poll_enable) {
								if (!Transmit(3, false))   // fuel hor, duration time, ms, byte count 0x6B0000, UNSIGNED  T_NIU
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									// Uses the same two-request layout as RPM, with code 3 as the
									// high byte and code 4 as the low byte. The signed result is
									// clamped to 0 when negative, then divided by
									// cfuelvalue_injectorduration_conversion_factor.
									horizontal_injector_duration_bytes = new byte[2];
									if (bytes_received.Count == 2 && bytes_received[0] == 3) {
										horizontal_injector_duration_bytes[1] = bytes_received[1];
										if (!Transmit(4, false))
											break;
										bytes_received = Receive(2, cPID_receive_timeout);
										if (bytes_received == null) {
											break;
										}
										else {
											if (bytes_received.Count == 2 && bytes_received[0] == 4) {
												horizontal_injector_duration_bytes[0] = bytes_received[1];
												ihorizontal_injector_duration = BitConverter.ToInt16(horizontal_injector_duration_bytes, 0);
												if (ihorizontal_injector_duration < 0) {
													horizontal_injector_duration = 0.0f;
												}
												else {
													horizontal_injector_duration = ihorizontal_injector_duration / cfuelvalue_injectorduration_conversion_factor; // seconds
												}
											}
										}
									}
								}
							}
							if (cbIgnitionAdvance.Checked && master_poll_enable) {
								if (!Transmit(5, false))   // advance angle in degrees, byte count 0x6B0004, INTEGER	ANTICIP_OUT2
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 5) {
										// Half-degree steps: raw 30 gives 15.0 degrees.
										horizontal_ignition_advance = bytes_received[1] / 2.0f;
									}
								}
							}

							if (cbFuelTrimRaw.Checked && master_poll_enable) {  // fuel trim (raw) value, between 0 to 254, DONT KNOW THE CONVERSION TO % FUEL TRIM, absolute byte count 0x6B0016, UNSIGNED
								if (!Transmit(34, false))
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 34) {
										fuel_trim = Convert.ToInt32(bytes_received[1]);
									}
								}
							}

							if (cbFuelTrimPowerOn.Checked && master_poll_enable) {
								if (!Transmit(35, false))  // power on fuel trim (raw) value, absolute byte count 0x6B0017, UNSIGNED
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 35) {
										fuel_trim_power_on = Convert.ToInt32(bytes_received[1]);
									}
								}
							}
							if (cbStartEnrichment.Checked && master_poll_enable) {
								if (!Transmit(36, false))  // start enrichment, absolute byte count 0x6B0018
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 36) {
										start_enrichment = Convert.ToInt32(bytes_received[1]);
									}
								}
							}
							if (cbHorizontalInjectionTiming.Checked && master_poll_enable) {
								if (!Transmit(37, false))   // ineiettore 1, absolute byte count 0x6B0019
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									if (bytes_received.Count == 2 && bytes_received[0] == 37) {
										horizontalinjectiontiming = Convert.ToInt32(bytes_received[1]);
									}
								}
							}
							if (cbVerticalInjectorDuration.Checked && master_poll_enable) {
								if (!Transmit(206, false))   // vertical injection duration, ms, byte count 0x67001A, UNSIGNED   NIU_L
									break;
								bytes_received = Receive(2, cPID_receive_timeout);
								if (bytes_received == null) {
									break;
								}
								else {
									// Uses the same two-request layout, with code 206 as the high
									// byte and code 207 as the low byte, and the same negative
									// clamp and conversion factor as the horizontal injector.
									vertical_injector_duration_bytes = new byte[2];
									if (bytes_received.Count == 2 && bytes_received[0] == 206) {
										vertical_injector_duration_bytes[1] = bytes_received[1];
										if (!Transmit(207, false))	 // vertical injection duration, ms, byte count 0x67001B, UNSIGNED   NIU_H
											break;
										bytes_received = Receive(2, cPID_receive_timeout);
										if (bytes_received == null) {
											break;
										}
										else {
											if (bytes_received.Count == 2 && bytes_received[0] == 207) {
												vertical_injector_duration_bytes[0] = bytes_received[1];
												ivertical_injector_duration = BitConverter.ToInt16(vertical_injector_duration_bytes, 0);
												if (ivertical_injector_duration < 0) {
													vertical_injector_duration = 0.0f;
												}
												else {
													vertical_injector_duration = ivertical_injector_duration / cfuelvalue_injectorduration_conversion_factor; // seconds
												}
											}
										}
									}
								}
							}

							// The chart handlers are attached only after one full pass of sensor
							// reads, so the charts first pull values that have just been polled.
							if (!events_set) {
								Trace.WriteLine("Events set");
								events_set = true;
								pcBatteryVoltage.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateBatteryVoltagePC);
								pcThrottleAngle.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateThrottleAnglePC);
								pcMAP.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateMAPPC);
								pcAirTemp.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateAirTempPC);
								pcWaterTemp.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateWaterTempPC);
								pcRPM.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateRPMPC);
								pcHorizontalInjectorDuration.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateInjectorDurationPC);
								pcIgnitionAdvance.TimerTickGetValueForChart += new PerfChart.GetValue(UpdateIgnitionAdvancePC);
								SetPCsTimerMode(false);  // to use system timer instead of high performance timer
							}
							// Each on-demand request below is cleared after one pass whatever its
							// outcome. A disable-trims, global-trims or flags request whose ECU
							// flag bit is false is dropped without any traffic.
							if (check_for_errors) {
								Trace.WriteLine("Check for errors active");
								DisplayMessage("Checking ECU for errors...", true, true);
								// A null result means the retrieval failed. A string is shown
								// as-is in a message box.
								string errors_found = GetAllErrors(true);
								if (errors_found == null) {
									MessageBox.Show("Error retrieving ECU errors", "Error", MessageBoxButtons.OK);
								}
								else {
									MessageBox.Show(errors_found, "ECU errors", MessageBoxButtons.OK);
								}
								check_for_errors = false;
							}
							if (get_tdwdisabletrims) {
								Trace.WriteLine("Get RALSADEX disable trims active");
								if (ecuflags[3]) {
									GetRALSADEXDisableTrims();
								}
								get_tdwdisabletrims = false;
							}
							if (get_tdwglobaltrims) {
								Trace.WriteLine("Get RALSADEX global trims active");
								if (ecuflags[2]) {
									GetRALSADEXGlobalTrims();
								}
								get_tdwglobaltrims = false;
							}
							if (get_tdwflags) {
								Trace.WriteLine("Get RALSADEX flags active");
								if (ecuflags[0]) {
									GetRALSADEXFlags();
								}
								get_tdwflags = false;
							}
						}
						// Sends byte_to_send and checks its echo, then reads one more byte when
						// byte_to_receive_expected was set. The outcome is published through
						// byte_to_send_result, byte_to_receive_result and byte_to_receive, and
						// send_byte is cleared on every path. byte_to_receive_expected is consumed
						// only when the transmit succeeds.
						if (send_byte) {
							Trace.WriteLine("Byte to send active");
							byte_to_receive_result = false;
							byte_to_receive = 0;
							byte_to_send_result = Transmit(byte_to_send, true);
							if (!byte_to_send_result)
								send_byte = false;
							else {
								int num_bytes_to_receive = 1;
								if (byte_to_receive_expected) {
									byte_to_receive_expected = false;
									num_bytes_to_receive++;  // expected byte to receive back
								}
								bytes_received = Receive(num_bytes_to_receive, cPID_receive_timeout);
								if (bytes_received == null || bytes_received[0] != byte_to_send) {
									send_byte = false;
								}
								else {
									if (num_bytes_to_receive == 2)
										byte_to_receive = bytes_received[1];
									else
										byte_to_receive = 0;
									byte_to_receive_result = true;
									send_byte = false;  // no longer active
								}
							}
						}
						// Set on the UI thread, as UpdateValues sets the values (under Mono a cross-thread set
						// corrupts memory).
						if (master_poll_enable && !dump_EEPROM && !send_byte) {
							// The elapsed seconds are shown as milliseconds with two decimals:
							// 0.0125 s becomes "12.50ms".
							float elapsed_time_in_sec = hpt_poll_ecu_data.Timer(HighPrecisionTimer.HPT.GetElapsedTime);
							Invoke((MethodInvoker)delegate { tbPollECU.Text = (elapsed_time_in_sec * 1000.0f).ToString("F2") + "ms"; });
						}
						else {
							Invoke((MethodInvoker)delegate { tbPollECU.Text = "DISABLED"; });
						}
					}
					catch (Exception e) {
						// An exception ends only the current iteration. It is logged and the loop
						// goes on with the next pass.
						Trace.WriteLine("Poll ECU data exception: " + e.Message);
					}
				}
			}
			finally {
				Trace.WriteLine("Poll ECU data stop");
				// Runs on every way out of the loop, including a break on a serial failure, a dead
				// update thread and form closing.
				abort_poll_ecu_data = true;
			}
		}
	}
}
