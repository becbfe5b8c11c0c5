/*
 * Runs the ECU serial features of the WM16MEV form: a worker loop that streams fixed-layout high
 * speed logging frames into a comma-separated text file, requests that switch the link speed,
 * one-byte command senders for the RALSADEX trims, readers that expand RALSADEX status bytes into
 * BitArrays, and alarm and timer handlers. The request/reply methods call Transmit with a command
 * byte, then Receive, and accept the answer only when its first byte echoes that command. The trim
 * and dump methods instead pass bytes to other code through the shared send_byte, byte_to_send and
 * result fields, and pump the message loop until send_byte is cleared. Capability checks read bits
 * of ecuflags before anything is sent, and decoded values land in form fields that other code
 * reads.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Security.AccessControl;
using System.Collections.Generic;

using MitaTix;

namespace ObleZa.WM16MEV
{
	public partial class WM16MEV : System.Windows.Forms.Form
	{
		/// <summary>
		/// Worker body for one logging session. It creates or truncates the file named by
		/// high_speed_data_logging and writes a timestamp, the user's note and a commented legend.
		/// It then sends command 0xD1 to start the stream and decodes one frame per pass. The loop
		/// ends on the abort flag, form_closing, a dead update_values thread, a short frame or an
		/// exception. Each frame is parsed in a fixed byte order that must match the column list
		/// written at the top, so adding a channel means changing the parse, the header and the row
		/// string together.
		/// </summary>
		private void HighSpeedDataLoggingThread()
		{
			// Declared outside the try so the finally can close whatever was opened. An exception
			// thrown outside the inner loop's catch, such as while opening the file, showing the
			// dialog or writing the header, leaves this method after the finally runs.
			FileStream filestream_hsdl = null;
			StreamWriter streamwriter_hsdl = null;

			try
			{
				// FileMode.Create replaces any earlier log of the same name.
				filestream_hsdl = System.IO.File.Open(high_speed_data_logging.Name, FileMode.Create, FileAccess.Write);
				streamwriter_hsdl = new StreamWriter(filestream_hsdl);

				// This value starts as wall-clock time and afterwards is advanced by each frame's
				// sampling time, so row timestamps come from the ECU's sample intervals rather
				// than from the PC clock.
				DateTime datetime_start_time = System.DateTime.Now;
				streamwriter_hsdl.WriteLine(";" + datetime_start_time.ToLongDateString() + " " + datetime_start_time.ToLongTimeString() + "\r\n\r\n");                                        

                // The dialog is modal, so the header block and the ECU request wait until the user
                // closes it; whatever is entered is written verbatim under the start timestamp.
                // It is shown, as the status text and menu check below are set, on the UI thread:
                // under Mono, drawing from this thread beside the UI thread corrupts memory.
                using (HSDLUserInput userinput = new HSDLUserInput())
                {
                    Invoke((MethodInvoker)delegate { userinput.ShowDialog(); });
                    streamwriter_hsdl.WriteLine(userinput.UserInput + "\r\n");
                }

				// Lines beginning with ';' are the file's comment lines; this column list must
				// stay in the same order as the fields joined into each row below.
				streamwriter_hsdl.WriteLine(";Time, Sample time, Instantaneous RPM, RPM, Throttle position, O2 trim, CO trimmer fuel adjustment, Horiz fuel value, Horiz inj dur, Vert fuel value, Vert inj dur, Horiz advance, Vert advance, Horiz timing, Vert timing, Start enrichment, Crank trigger count, Pressure (mmHg), Air temp (C), Water temp (C), Battery V, FirstTimeSensorErrors, FirstTimeOutputErrors, FirstTimeFunctionErrors, NonValidatedInputErrors, SensorHiLowErrors, NonValidatedOutputErrors, OutputHiLowErrors, NonValidatedFunctionalityErrors, FunctionErrorFlags, RALSADEX_Flags, PORTA, PORTD, FGSTAT, InjectorFlags, Flag04, Flag10, Flag11, Flag13, Flag15, Flag17, Flag18, Flag20, Flag34, Flag35, O2Flags, Flag01, Flag02, Flag03, Flag05, Flag06, Flag14, Flag22\r\n");
				streamwriter_hsdl.WriteLine(";RALSADEX_Flags:\r\n;%00100000 - Current revs averaged active\r\n;%00010000 - Staged injection on\r\n\r\n");
                streamwriter_hsdl.WriteLine(";PORTA - flags:\r\n;%10000000 - Crank trigger\r\n;%01000000 - Coil1 on/off\r\n;%00100000 - Vertical cylinder injector on/off\r\n;%00010000 - Coil2 on/off\r\n;%00001000 - Horizontal cylinder injector on/off\r\n;%00000100 - Input capture 1\r\n;%00000010 - Input capture 2 - Coil 1 and 2\r\n;%00000001 - Input capture 3\r\n\r\n");
                streamwriter_hsdl.WriteLine(";PORTD - flags:\r\n;%10000000 - doesn't exist\r\n;%01000000 - doesn't exist\r\n;%00100000 - SS not - enable signal to CA3262A\r\n;%00010000 - SCK\r\n;%00001000 - MOSI\r\n;%00000100 - MISO\r\n;%00000010 - TxD (SCI)\r\n;%00000001 - RxD (SCI)\r\n\r\n");
				streamwriter_hsdl.WriteLine(";O2Flags:\r\n;%00010000 - O2 closed loop operation\r\n\r\n");
                streamwriter_hsdl.WriteLine(";InjectorFlags:\r\n;%01000000 - Timer131ms\r\n;%00100000 - Motor running for injectors\r\n;%00001000 - Vertical injector off time pending\r\n;%00000010 - Horizontal injector off time pending\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag06:\r\n;%10000000 - O2 closed loop operation\r\n;%00000010 - Enable injectors RPM ok\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag11:\r\n;%01000000 - Accelerator pump vertical injector enabled\r\n;%00010000 - Accelerator pump horizontal injector enabled\r\n");
                streamwriter_hsdl.WriteLine(";Flag13:\r\n;%00100000 - Something with start enrichment\r\n;%00010000 - Enable RPM filter\r\n;%00000100 - Injectors disabled\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag14:\r\n;%00010000 - Above rev limiter\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag15:\r\n;%10000000 - TPS wide open\r\n;%01000000 - TPS closed\r\n;%00000010 - Motor running 2\r\n;%00000001 - Motor running 1\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag17:\r\n;%00010000 - Crank trigger pickup sensor ok\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag20:\r\n;%00010000 - Start enrichment active\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Flag34:\r\n;%01000000 - FuelPump not ok\r\n;%00100000 - Vertical injector not ok\r\n;%00001000 - Stepper not ok\r\n;%00000001 - Horizontal injector not ok\r\n\r\n");
                streamwriter_hsdl.WriteLine(";Crank trigger engine phasing:\r\n;crank trigger has 46 teeth with 2 missing. Tooth one is one of those missing teeth.\r\n\r\n;6 - Vertical BDC exhaust\r\n;12 - Horizontal BDC compression\r\n;18 - Vertical TDC exhaust\r\n;24 - Horizontal TDC compression\r\n;30 - Vertical BDC compression\r\n;36 - Horizontal BDC exhaust\r\n;42 - Vertical TDC compression\r\n;48 - Horizontal TDC exhaust\r\n\r\n;engine rotates anti-clockwise when viewed from left-hand side of engine\r\n;each tooth is 7.5 degrees cam rotation or 15 degrees crank rotation\r\n\r\n");



				// Stays false until the first frame is requested; that first request asks for one
				// byte more than the channel count.
				bool received_number_of_channels = false;
				int number_of_channels_to_receive = 0;

				int bytes_index = 0;

				int o2_trim = 0;
				int co_trimmer_fuel_adjustment = 0;

				float fsamplingtime = 0.0F;

				List<byte> bytes_result = null;

                //uint16
				byte[] bytes_2 = new byte[2];

                byte uint8_bits = 0x00;
				
				int i_bits = 0;

				// When the viewer window is enabled and exists, it is told a session is starting
				// and later receives every row written to the file.
				if(viewhighspeeddatalogging && frmhsdl_logger != null)
				{
					frmhsdl_logger.StartLogging();
				}

                sbtemp = new StringBuilder(cdt_termination_listener_timeout);

                // Emptying both buffers before sending the start command keeps stale bytes from
                // earlier exchanges out of the first frame.
                this.DiscardInBuffer();
                this.DiscardOutBuffer();

				// If the start command cannot be sent, the menu check is cleared on the UI thread
				// and the thread sleeps for the listener timeout. The loop below still runs, and
				// its first receive decides whether logging goes on.
				if(!high_speed_data_logging_abort)
					if(!this.Transmit(0xD1, false))
					{
						Invoke((MethodInvoker)delegate { tsmiHighSpeedDataLogging.Checked = false; });
						Thread.Sleep(cdt_termination_listener_timeout);
					}

				Invoke((MethodInvoker)delegate { tsslHighSpeedDataLogging.Text = "Data logging"; });

				while(!form_closing)
				{
                    // The abort request is consumed here, resetting the flag so the next session
                    // does not stop at once.
                    if (high_speed_data_logging_abort)
					{
						high_speed_data_logging_abort = false;
						break;
					}

					try
					{
						if(update_values == null || !update_values.IsAlive)
						{
                            Trace.WriteLine("Update values == NULL || !Alive");
							break; // the thread has quit after a previous crash
						}

                        // Read on every pass, so a changed channel count is used by the next
                        // frame.
                        number_of_channels_to_receive = high_speed_data_logging_number_of_channels;

                        if (!received_number_of_channels)
                        {
                            number_of_channels_to_receive++;

                            received_number_of_channels = true;
                        }

						// retrieve the data
                        bytes_result = Receive(number_of_channels_to_receive, cPID_receive_timeout);

						// A null or short reply ends the session. The finally below still closes
						// the file, so rows already written are kept.
						if(bytes_result == null || bytes_result.Count != number_of_channels_to_receive)
						{
                            DisplayMessage("High speed data logging: failed to receive data from ECU", true, true);

                            break;
						}

                        // After the first pass each request is for the channel count alone, so
                        // this drop applies to the first frame. Removing its leading byte makes
                        // index 0 the sample time in every frame.
                        if (bytes_result.Count == high_speed_data_logging_number_of_channels + 1)
                        {
                            bytes_result.RemoveAt(0);
                        }

                        bytes_index = 0;
                        
                        // The earlier byte of each pair goes to bytes_2[0]. BitConverter uses the
                        // host's byte order, so on a little-endian machine that byte is the low
                        // one: 0x10 then 0x27 gives 0x2710 = 10000.
                        bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        // Unsigned tick count times cecu_clock_cycle; AddSeconds below treats the
                        // result as seconds.
                        fsamplingtime = (BitConverter.ToUInt16(bytes_2, 0)) * cecu_clock_cycle;

                        datetime_start_time = datetime_start_time.AddSeconds(fsamplingtime);

                        bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        // Signed read: raw values of 0x8000 and above come out negative and fall
                        // into the zero branch.
                        int iinstantaneousrpm = BitConverter.ToInt16(bytes_2, 0);

                        if (iinstantaneousrpm <= 0)
                        {
                            this.rpm_instantaneous = 0.0F;
                        }
                        else
                        {
                            // The expression reduces to 2.5 / (count × cecu_clock_cycle); the
                            // check above keeps a zero count from dividing by zero.
                            this.rpm_instantaneous = 1.0F / (iinstantaneousrpm * cecu_clock_cycle * 96.0F) * 240.0F;
                        }

                        bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        irpm = BitConverter.ToInt16(bytes_2, 0);

                        // As with the instantaneous value, zero is excluded, so an irpm of 0 gives
                        // 0 rather than an infinite float.
                        if (irpm <= 0)
                        {
                            this.rpm = 0.0F;
                        }
                        else
                        {
                            // Divides crpm_conversion_factor by the raw count, so doubling the
                            // count halves the rpm.
                            this.rpm = crpm_conversion_factor / irpm;
                        }
                        
						// Linear scaling of the raw byte: 100 gives 100 × 0.4234 − 2.9638 = 39.38,
						// and 0 gives −2.96, so low raw values log as negative.
						throttle_angle = Convert.ToSingle(bytes_result[bytes_index++]) * 0.4234F - 2.9638F;
                        
                        o2_trim = Convert.ToInt32(bytes_result[bytes_index++]);

                        bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        co_trimmer_fuel_adjustment = BitConverter.ToInt16(bytes_2, 0);

                        bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        // All four signed words (horizontal and vertical fuel value and injector
                        // duration) are divided by the same factor.
                        horizontal_fuel_value = BitConverter.ToInt16(bytes_2, 0) / cfuelvalue_injectorduration_conversion_factor;

						bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        horizontal_injector_duration = BitConverter.ToInt16(bytes_2, 0) / cfuelvalue_injectorduration_conversion_factor;

						bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
                        vertical_fuel_value = BitConverter.ToInt16(bytes_2, 0) / cfuelvalue_injectorduration_conversion_factor;

						bytes_2[0] = bytes_result[bytes_index++];
                        bytes_2[1] = bytes_result[bytes_index++];
						vertical_injector_duration =  BitConverter.ToInt16(bytes_2, 0) / cfuelvalue_injectorduration_conversion_factor;

                        // Half-unit steps: a raw 25 gives 12.5.
                        horizontal_ignition_advance = bytes_result[bytes_index++] / 2.0F;
                        vertical_ignition_advance = bytes_result[bytes_index++] / 2.0F;

                        this.horizontalinjectiontiming = Convert.ToInt32(bytes_result[bytes_index++]);
                        this.verticalinjectiontiming = Convert.ToInt32(bytes_result[bytes_index++]);
                        
						this.start_enrichment = Convert.ToInt32(bytes_result[bytes_index++]);

                        this.crank_trigger_count = Convert.ToInt32(bytes_result[bytes_index++]);

						// Raw byte times 3, so 250 logs as 750 in the pressure column.
						this.manifold_absolute_pressure = Convert.ToInt32(bytes_result[bytes_index++]) * 3.0F;
             
                        // Offset of 55: a raw 80 logs as 25, and a raw 0 as −55.
                        this.air_temp = bytes_result[bytes_index++] - 55.0F;
                        this.water_temp = bytes_result[bytes_index++] - 55.0F;

                        battery_voltage = (float)bytes_result[bytes_index++] * cbatteryvoltage_conversion_factor;

                        // The error and flag bytes are stored unscaled and logged as decimal
                        // numbers, so a legend pattern such as %00100000 appears in the file as
                        // 32.
                        FirstTimeSensorErrors = bytes_result[bytes_index++];
                        FirstTimeOutputErrors = bytes_result[bytes_index++];
                        FirstTimeFunctionErrors = bytes_result[bytes_index++];
                        NonValidatedInputErrors = bytes_result[bytes_index++];
                        SensorHiLowErrors = bytes_result[bytes_index++];
                        NonValidatedOutputErrors = bytes_result[bytes_index++];
                        OutputHiLowErrors = bytes_result[bytes_index++];
                        NonValidatedFunctionalityErrors = bytes_result[bytes_index++];
                        FunctionErrorFlags = bytes_result[bytes_index++];

                        // This byte is both expanded into tdwflags and logged whole as the
                        // RALSADEX_Flags column.
                        uint8_bits = bytes_result[bytes_index++];

                        // Bit i of the byte goes to tdwflags[i] using the mask 2^i (1, 2, 4 …
                        // 128); 0x30 sets entries 4 and 5 only.
                        for(i_bits = 0; i_bits < 8; i_bits++)
                        {
                            tdwflags[i_bits] = (uint8_bits & Convert.ToByte(Math.Pow(0x02, i_bits))) == 0 ? false : true;
                        }

                        PortA_DataReg = bytes_result[bytes_index++];
                        PortD_DataReg = bytes_result[bytes_index++];
                        fgstat = bytes_result[bytes_index++];
                        InjectorFlags = bytes_result[bytes_index++];
                        Flag04 = bytes_result[bytes_index++];
                        Flag10 = bytes_result[bytes_index++];
                        Flag11 = bytes_result[bytes_index++];
                        Flag13 = bytes_result[bytes_index++];
                        Flag15 = bytes_result[bytes_index++];
                        Flag17 = bytes_result[bytes_index++];
                        Flag18 = bytes_result[bytes_index++];
                        Flag20 = bytes_result[bytes_index++];
                        Flag34 = bytes_result[bytes_index++];
                        Flag35 = bytes_result[bytes_index++];
                        O2Flags = bytes_result[bytes_index++];
                        Flag01 = bytes_result[bytes_index++];
                        Flag02 = bytes_result[bytes_index++];
                        Flag03 = bytes_result[bytes_index++];
                        Flag05 = bytes_result[bytes_index++];
                        Flag06 = bytes_result[bytes_index++];
                        Flag14 = bytes_result[bytes_index++];
                        Flag22 = bytes_result[bytes_index++];

                        // The builder is empty here, so inserting at 0 builds the whole row. The
                        // time has six fractional-second digits on a 12-hour clock with an AM/PM
                        // marker.
                        sbtemp.Insert(0, datetime_start_time.ToString("hh:mm:ss:ffffff tt") + "," +
                            fsamplingtime.ToString("F6") + "," + rpm_instantaneous.ToString("F2") + "," + rpm.ToString("F2") + "," + throttle_angle.ToString("F2") + "," + o2_trim + "," + co_trimmer_fuel_adjustment + "," +
                            horizontal_fuel_value.ToString("F2") + "," + horizontal_injector_duration.ToString("F2") + "," + vertical_fuel_value.ToString("F2") + "," + vertical_injector_duration.ToString("F2") + "," +
                            horizontal_ignition_advance.ToString("F2") + "," + vertical_ignition_advance.ToString("F2") + "," + horizontalinjectiontiming + "," + verticalinjectiontiming + "," +
                            start_enrichment + "," + crank_trigger_count + "," + manifold_absolute_pressure + "," + air_temp + "," + water_temp + "," +
                            battery_voltage + "," + FirstTimeSensorErrors + "," + FirstTimeOutputErrors + "," + FirstTimeFunctionErrors + "," + NonValidatedInputErrors + "," +
                            SensorHiLowErrors + "," + NonValidatedOutputErrors + "," + OutputHiLowErrors + "," + NonValidatedFunctionalityErrors + "," +
                            FunctionErrorFlags + "," + uint8_bits + "," +
                            PortA_DataReg + "," + PortD_DataReg + "," + fgstat + "," + InjectorFlags + "," + Flag04 + "," + Flag10 + "," +
                            Flag11 + "," + Flag13 + "," + Flag15 + "," + Flag17 + "," + Flag18 + "," + Flag20 + "," +
                            Flag34 + "," + Flag35 + "," + O2Flags + "," + Flag01 + "," + Flag02 + "," + Flag03 + "," + Flag05 + "," + Flag06 + "," + Flag14 + "," + Flag22);

						// stemp is shared form state; the same text goes to the viewer and to the
						// file.
						stemp = sbtemp.ToString();

						if(viewhighspeeddatalogging && frmhsdl_logger != null)
							frmhsdl_logger.LoggingAddLine(stemp);

						streamwriter_hsdl.WriteLine(stemp);
						// Clearing the builder after each row means it holds one row at a time.
						sbtemp.Remove(0, sbtemp.Length);
					}
					catch(Exception x)
					{
						// Any failure while decoding a frame, including an index past the end of
						// the list, is reported and ends the session instead of skipping the
						// frame.
						DisplayMessage("Exception during high speed data logging. Exception is " + x.Message,true,true);

						break;
					}
				}
			}
			finally
			{
				// Closing the writer flushes buffered rows. The file stream is disposed separately
				// in case the writer was never created.
				if (streamwriter_hsdl != null)
				{
					streamwriter_hsdl.Close();
					streamwriter_hsdl.Dispose();
					streamwriter_hsdl = null;
				}

				if (filestream_hsdl != null)
				{
					filestream_hsdl.Dispose();
					filestream_hsdl = null;
				}
			}
		}


		/// <summary>
		/// Asks the ECU to switch to low speed with command 0xC6, allowed only when ecuflags[5] is
		/// set. The ECU must echo 0xC6, and that reply is read before serial_comms changes the host
		/// side, so the echo arrives at the current rate. If the command cannot be sent, the
		/// selected port entry is unchecked and the method returns.
		/// </summary>
		private void SetLowSpeedComms()
		{
			if(!ecuflags[5])
				DisplayMessage("This ECU does not support low speed comms",true,true);
			else
			{
				Trace.WriteLine("Setting low speed comms...");
				if(!this.Transmit(0xC6, true))
				{
					DisplayMessage("Failed to transmit byte for low speed comms",true,true);

					if(clbAvailable_Comm_Ports.SelectedIndex > -1)
					{
						DisplayMessage("Closing comm port",true,true);
						clbAvailable_Comm_Ports.SetItemChecked(clbAvailable_Comm_Ports.SelectedIndex, false);
					}

					return;
				}
				else
				{
					// Only the first byte is checked; any other value leaves the host speed
					// unchanged.
					bytes_received = this.Receive(1, cPID_receive_timeout); 

					if(bytes_received == null || bytes_received[0] != 0xC6)
					{
						DisplayMessage("Failed to set low speed comms",true,true);
					}
					else
					{
						if(!serial_comms.SetLowSpeedComms())
							DisplayMessage("Failed to set low speed comms",true,true);
						else
							DisplayMessage("Low speed comms set",true,true);
					}
				}
			}
		}


		/// <summary>
		/// Mirror of SetLowSpeedComms with command 0xC7 and the same ecuflags[5] gate and echo
		/// check. The ECU reply is still read before the host switches speed.
		/// </summary>
		private void SetHighSpeedComms()
		{
			if(!ecuflags[5])
				DisplayMessage("This ECU does not support high speed comms",true,true);
			else
			{
				Trace.WriteLine("Setting high speed comms...");
				if(!this.Transmit(0xC7, true))
				{
					DisplayMessage("Failed to transmit byte for high speed comms",true,true);

					if(clbAvailable_Comm_Ports.SelectedIndex > -1)
					{
						DisplayMessage("Closing comm port",true,true);
						clbAvailable_Comm_Ports.SetItemChecked(clbAvailable_Comm_Ports.SelectedIndex, false);
					}

					return;
				}
				else
				{
					bytes_received = this.Receive(1, cPID_receive_timeout); 

					if(bytes_received == null || bytes_received[0] != 0xC7)
					{
						DisplayMessage("Failed to set high speed comms",true,true);
					}
					else
					{
						if(!serial_comms.SetHighSpeedComms())
							DisplayMessage("Failed to set high speed comms",true,true);
						else
							DisplayMessage("High speed comms set",true,true);
					}
				}
			}
		}


		/// <summary>
		/// Sends the dump command 0xAD, then the address high byte, then the low byte, using the
		/// send_byte handshake. This method sets byte_to_send and send_byte; other code clears
		/// send_byte and sets the two result flags. Only the last byte expects a reply, and only
		/// the low 16 bits of address are used, so 0x1234 goes out as 0x12 then 0x34. Returns false
		/// when ecuflags[4] is clear, when any step fails, or on an exception, which is also shown
		/// in a message box.
		/// </summary>
		internal bool DumpECUByte(int address)
		{
            if (!ecuflags[4])
                return false;
			
			// Held true for the whole exchange; the finally clears it on every exit path,
			// including the early returns.
			dump_Byte = true;

                try
                {
                    // send dump command
                    byte_to_receive_expected = false;
                    byte_to_send = 0xAD;
                    send_byte = true;

                    // Application.DoEvents keeps the caller's message queue running while it
                    // waits. The loop has no timeout, so it ends only when send_byte is cleared.
                    while (send_byte)
                        Application.DoEvents();
                    
                    if (!byte_to_send_result || !byte_to_receive_result)
                        return false;

                    byte_to_send = Convert.ToByte((address & 0xFF00) >> 8);
                    send_byte = true;

                    while (send_byte)
                        Application.DoEvents();

                    if (!byte_to_send_result || !byte_to_receive_result)
                        return false;

                    // send second byte of address
                    byte_to_receive_expected = true;
                    byte_to_send = Convert.ToByte(address & 0x00FF);
                    send_byte = true;

                    while (send_byte)
                        Application.DoEvents();

                    if (!byte_to_send_result || !byte_to_receive_result)
                        return false;
                }
                catch (Exception x)
                {
                    MessageBox.Show("Exception while dumping byte. Exception is " + x.Message);
                    return false;
                }
                finally
                {
                    dump_Byte = false;
                }
			
			return true;
		}
		

		/// <summary>
		/// Reads the disable-trims byte: it resets the array to all false, checks ecuflags[3],
		/// sends 0x27, requires the echo 0x27, then reads one data byte and expands bit i into
		/// tdwdisabletrims[i]. Any failure leaves all eight entries false and shows a message. Each
		/// bit value is also written to the trace.
		/// </summary>
		private void GetRALSADEXDisableTrims()
		{
			tdwdisabletrims = new BitArray(8, false);

            if (!ecuflags[3])
                DisplayMessage("ECU does not support disable trims", true, true);
				
		    else if(!this.Transmit(0x27, true))
		    {
                DisplayMessage("Failed to transmit byte for disable trims", true, true);
		    }
		    else
		    {
				this.bytes_received = this.Receive(1, cPID_receive_timeout); 

                if (this.bytes_received == null || this.bytes_received[0] != 0x27)
                {
                    DisplayMessage("Failed to receive byte for disable trims", true, true);
                }
                else
                {
				    this.bytes_received = this.Receive(1, cPID_receive_timeout); 

				    if(this.bytes_received == null)
				    {
                        DisplayMessage("Failed to receive disable trims", true, true);
				    }
				    else
				    {
					    Trace.WriteLine("RALSADEX disable trims:");

					    for(int i_bits = 0; i_bits < 8; i_bits++)
					    {
						    tdwdisabletrims[i_bits] = (bytes_received[0] & Convert.ToByte(Math.Pow(0x02, i_bits))) == 0 ? false : true;

						    Trace.WriteLine(tdwdisabletrims[i_bits].ToString());
					    }

					    Trace.WriteLine("");
				    }
                }
		    }
		}

		/// <summary>
		/// Same sequence as GetRALSADEXDisableTrims, with command 0x28, gate ecuflags[2] and target
		/// tdwglobaltrims.
		/// </summary>
		private void GetRALSADEXGlobalTrims()
		{
			tdwglobaltrims = new BitArray(8, false);

		    if (!ecuflags[2])
				DisplayMessage("ECU does not support global trims", true, true);
			
		    else if(!this.Transmit(0x28, true))
		    {
				DisplayMessage("Failed to transmit byte for global trims", true, true);
		    }
		    else
		    {
				this.bytes_received = this.Receive(1, cPID_receive_timeout); 

                if (this.bytes_received == null || this.bytes_received[0] != 0x28)
                {
                    DisplayMessage("Failed to receive byte for global trims", true, true);
                }
                else
                {
				    this.bytes_received = this.Receive(1, cPID_receive_timeout); 

				    if(this.bytes_received == null)
				    {
					    DisplayMessage("Failed to receive global trims",true,true);
				    }
				    else
				    {
					    Trace.WriteLine("RALSADEX global trims:");

					    for(int i_bits = 0; i_bits < 8; i_bits++)
					    {
						    tdwglobaltrims[i_bits] = (bytes_received[0] & Convert.ToByte(Math.Pow(0x02, i_bits))) == 0 ? false : true;

						    Trace.WriteLine(tdwglobaltrims[i_bits].ToString());
					    }

					    Trace.WriteLine("");
					}
				}
		    }
		}


		/// <summary>
		/// Sends 0xB0 to raise or 0xB1 to lower the global fuel trim, with no reply expected. It
		/// reports success only when both handshake result flags are true after send_byte clears.
		/// The trim methods below follow the same pattern with their own command bytes.
		/// </summary>
		internal bool IncreaseDecreaseRALSADEXGlobalFuelTrim(bool increase)
		{
			byte_to_receive_expected = false;

			if(increase)
				byte_to_send = 0xB0;
			else
				byte_to_send = 0xB1;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Single command 0xB2 through the same handshake.
		/// </summary>
		internal bool ResetRALSADEXGlobalFuelTrim()
		{
			byte_to_receive_expected = false;

				byte_to_send = 0xB2;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Enable sends 0xAE and disable sends 0xAF; the RALSADEXGlobalTrims property is read after
		/// success.
		/// </summary>
		internal bool EnableDisableRALSADEXGlobalFuelTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xAE;
			else
				byte_to_send = 0xAF;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXGlobalTrims = RALSADEXGlobalTrims;

				return true;
			}
		}


		/// <summary>
		/// Vertical cylinder trim: 0xBA raises, 0xBB lowers.
		/// </summary>
		internal bool IncreaseDecreaseRALSADEXGlobalVertCylTrim(bool increase)
		{
			byte_to_receive_expected = false;

			if(increase)
				byte_to_send = 0xBA;
			else
				byte_to_send = 0xBB;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Reset uses 0xBC.
		/// </summary>
		internal bool ResetRALSADEXGlobalVertCylTrim()
		{
			byte_to_receive_expected = false;

				byte_to_send = 0xBC;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 0xB8 enables, 0xB9 disables, and RALSADEXGlobalTrims is read after success.
		/// </summary>
		internal bool EnableDisableRALSADEXGlobalVertCylTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xB8;
			else
				byte_to_send = 0xB9;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXGlobalTrims = RALSADEXGlobalTrims;

				return true;
			}
		}


		/// <summary>
		/// Spark trim: 0xB5 raises, 0xB6 lowers.
		/// </summary>
		internal bool IncreaseDecreaseRALSADEXGlobalSparkTrim(bool increase)
		{
			byte_to_receive_expected = false;

			if(increase)
				byte_to_send = 0xB5;
			else
				byte_to_send = 0xB6;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Spark trim reset uses 0xB7.
		/// </summary>
		internal bool ResetRALSADEXGlobalSparkTrim()
		{
			byte_to_receive_expected = false;

				byte_to_send = 0xB7;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}


		/// <summary>
		/// Injection timing trim: 0xCA raises, 0xCB lowers.
		/// </summary>
		internal bool IncreaseDecreaseRALSADEXGlobalInjectionTimingTrim(bool increase)
		{
			byte_to_receive_expected = false;

			if(increase)
				byte_to_send = 0xCA;
			else
				byte_to_send = 0xCB;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 0xCC resets the injection timing trim.
		/// </summary>
		internal bool ResetRALSADEXGlobalInjectionTimingTrim()
		{
			byte_to_receive_expected = false;

			byte_to_send = 0xCC;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 0xC8 enables, 0xC9 disables, and RALSADEXGlobalTrims is read after success.
		/// </summary>
		internal bool EnableDisableRALSADEXGlobalInjectionTimingTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xC8;
			else
				byte_to_send = 0xC9;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXGlobalTrims = RALSADEXGlobalTrims;

				return true;
			}
		}


		/// <summary>
		/// Spark trim enable is 0xB3 and disable is 0xB4; it uses the same handshake as the other
		/// spark methods above.
		/// </summary>
		internal bool EnableDisableRALSADEXGlobalSparkTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xB3;
			else
				byte_to_send = 0xB4;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXGlobalTrims = RALSADEXGlobalTrims;

				return true;
			}
		}


		/// <summary>
		/// For the three disable-trim switches, the enable code is the higher byte of each pair
		/// (here 0xBE, with 0xBD for disable), the reverse of the global trim methods.
		/// RALSADEXDisableTrims is read after success.
		/// </summary>
		internal bool EnableDisableRALSADEXDisableFuelAirTempTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xBE;
			else
				byte_to_send = 0xBD;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXDisableTrims = RALSADEXDisableTrims;

				return true;
			}
		}


		/// <summary>
		/// 0xC0 enables, 0xBF disables.
		/// </summary>
		internal bool EnableDisableRALSADEXDisableFuelWaterTempTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xC0;
			else
				byte_to_send = 0xBF;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXDisableTrims = RALSADEXDisableTrims;

				return true;
			}
		}


		/// <summary>
		/// 0xC2 enables, 0xC1 disables.
		/// </summary>
		internal bool EnableDisableRALSADEXDisableFuelAltitudeTrim(bool enable)
		{
			byte_to_receive_expected = false;

			if(enable)
				byte_to_send = 0xC2;
			else
				byte_to_send = 0xC1;

			send_byte = true;

			while (send_byte)
				Application.DoEvents();

			if(!byte_to_send_result || !byte_to_receive_result)
				return false;
			else
			{
				BitArray ba_RALSADEXDisableTrims = RALSADEXDisableTrims;

				return true;
			}
		}


		/// <summary>
		/// Reads the RALSADEX flag byte with command 0x2A, gated on ecuflags[0], using the same
		/// echo-then-data sequence as the trim readers.
		/// </summary>
		private void GetRALSADEXFlags()
		{
			// Reset first so a failed read leaves every RALSADEX flag false; the logging thread
			// overwrites the same array on each frame.
			tdwflags = new BitArray(8, false);

		    if (!ecuflags[0])
                DisplayMessage("ECU does not support RALSADEX flags", true, true);
			
		    else if(!this.Transmit(0x2A, true))
		    {
				DisplayMessage("Failed to transmit byte for RALSADEX flags", true, true);
		    }
		    else
		    {
				this.bytes_received = this.Receive(1, cPID_receive_timeout); 

				if(this.bytes_received == null || this.bytes_received[0] != 0x2A)
                {
                    DisplayMessage("Failed to receive byte for RALSADEX flags", true, true);
                }
                else
                {
                    this.bytes_received = this.Receive(1, cPID_receive_timeout);

                    if (this.bytes_received == null)
                    {
                        DisplayMessage("Failed to receive RALSADEX flags", true, true);
                    }
                    else
                    {
                        Trace.WriteLine("RALSADEX flags:");

                        for (int i_bits = 0; i_bits < 8; i_bits++)
                        {
                            tdwflags[i_bits] = (bytes_received[0] & Convert.ToByte(Math.Pow(0x02, i_bits))) == 0 ? false : true;

                            Trace.WriteLine(tdwflags[i_bits].ToString());
                        }

                        Trace.WriteLine("");
                    }
                }
            }
		}
	
		/*
		 *  PerfChart event handlers
		 */


		// write alarm to terminal
		private void pc_NewAlarm(MitaTix.PerfChart.AlarmSetpoint a)
		{
			// Both terminal-writing alarm handlers lock on the alarm object, so they do not
			// interleave their writes for the same alarm. A new alarm is the only event here that
			// plays its sound, passing 1.0F as the second argument.
			lock (a)
			{
				rtbAlarms.AppendText(System.DateTime.Now.ToShortTimeString() + " SET " + a.PCName + " - " + 
					a.Message + "\r\n");

				PlaySound(a.Sound, 1.0F);
				
				// Scrolling after the append keeps the newest line visible.
				rtbAlarms.ScrollToCaret();
			}
		}

		// write cleared alarm to terminal
		private void pc_AlarmCleared(MitaTix.PerfChart.AlarmSetpoint a)
		{
			lock (a)
			{
				rtbAlarms.AppendText(System.DateTime.Now.ToShortTimeString() + " CLEARED " + a.PCName + " - " + 
					a.Message + "\r\n");
				rtbAlarms.ScrollToCaret();
			}
		}

		// write completed alarm to terminal
		private void pc_AlarmCompleted(MitaTix.PerfChart.AlarmSetpoint a)
		{
			lock (a)
			{
				rtbAlarms.AppendText(System.DateTime.Now.ToShortTimeString() + " COMPLETED " + a.PCName + " - " + 
					a.Message + "\r\n");
				rtbAlarms.ScrollToCaret();
			}
		}

		// write deleted alarm to other device list
		private void pc_AlarmDeleted(MitaTix.PerfChart.AlarmSetpoint a)
		{
			// Deleted alarms go to the message output rather than rtbAlarms, and no timestamp is
			// added here.
			DisplayMessage("Alarm " + a.PCName + " - " + a.Message + " deleted",true,true);
		}

		/// <summary>
		/// One-shot handler: it unhooks itself and stops the timer before setting check_for_errors,
		/// so the flag is raised once each time the timer is armed. Removing a new delegate works
		/// because delegates for the same method and target compare equal.
		/// </summary>
		private void CheckForErrorsTimerTick(object sender, System.EventArgs e)
		{
			check_for_errors_timer.Tick -= new System.EventHandler(CheckForErrorsTimerTick);
			check_for_errors_timer.Stop();
			this.check_for_errors = true;
		}
	}
}
