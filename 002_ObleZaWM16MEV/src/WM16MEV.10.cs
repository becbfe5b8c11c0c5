/*
 * Applies a saved configuration to the main monitoring form and keeps that configuration in a
 * key-to-values dictionary, `cfgfileentries`. `UpdateFormFromCfgFile` reads the dictionary through
 * `GetCfgFileEntry` to restore window geometry, splitter positions, chart scales, chart styles and
 * logging checkboxes. `SetCfgFileEntry` and `WriteCfgFile` fill the dictionary and write it back
 * to disk. The rest of the file plays WAV files through the DirectSound `device` and releases the
 * child forms and that device on shutdown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.DirectX.DirectSound;
using MitaTix;
using System.IO;
using System.Collections.Generic;

namespace ObleZa.WM16MEV
{
	public partial class WM16MEV : System.Windows.Forms.Form
	{
		/// <summary>
		/// Every value here is taken from element 0 of its entry, so each key read must be present
		/// with at least one value. A missing key gives an empty list, and indexing it throws.
		/// </summary>
		private void UpdateFormFromCfgFile()
		{
			Size = new Size(Convert.ToInt32( GetCfgFileEntry(ccfgappwidth)[ 0 ] ),
						 Convert.ToInt32( GetCfgFileEntry(ccfgappheight)[ 0 ] ) );
			Location = new Point(Convert.ToInt32( GetCfgFileEntry(ccfgappX)[ 0 ] ),
								  Convert.ToInt32( GetCfgFileEntry(ccfgappY)[ 0 ] ));

			loaded = true;

			// If auto-start was saved as true, the start handler is invoked directly with null
			// sender and args, as if the menu item had been clicked.
			tsmiDebugAutomaticallyStart.Checked = Convert.ToBoolean( GetCfgFileEntry(cdebugautomaticallystart)[ 0 ] );
			if( tsmiDebugAutomaticallyStart.Checked )
				tsmiDebugStart_Click( null, null );

			// The master polling flag is read twice from the same key: once into the checkbox and
			// again into `master_poll_enable` further down.
			cbMasterPollingEnabled.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgmasterpollenabled)[ 0 ] );
			nudPollSpeed.Value = Convert.ToDecimal( GetCfgFileEntry(ccfgpollgraphspeed)[ 0 ] );

			scGraphsHorizontal.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplitterhorizontal)[ 0 ] );
			scGraphsTopLeft.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplittertopleft)[ 0 ] );
			scGraphsTopRight.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplittertopright)[ 0 ] );
			scGraphsTop.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplittertop)[ 0 ] );
			scGraphsBottomLeft.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplitterbottomleft)[ 0 ] );
			scGraphsBottomRight.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplitterbottomright)[ 0 ] );
			scGraphsBottom.SplitterDistance = Convert.ToInt32( GetCfgFileEntry(ccfgsplitterbottom)[ 0 ] );

			// The limits are parsed with `usculture` as the format provider, so the decimal
			// separator in the file does not depend on the machine's regional settings.
			max_battery_voltage = Convert.ToSingle( GetCfgFileEntry(ccfgmaxbatteryvoltage)[ 0 ], usculture );
			max_air_temp = Convert.ToSingle( GetCfgFileEntry(ccfgmaxairtemp)[ 0 ], usculture );
			max_water_temp = Convert.ToSingle( GetCfgFileEntry(ccfgmaxwatertemp)[ 0 ], usculture );
			max_MAP = Convert.ToSingle( GetCfgFileEntry(ccfgmaxMAP)[ 0 ], usculture );
			max_throttle_angle = Convert.ToSingle( GetCfgFileEntry(ccfgmaxthrottleangle)[ 0 ], usculture );
			max_rpm = Convert.ToSingle( GetCfgFileEntry(ccfgmaxrpm)[ 0 ], usculture );
			max_injector_duration = Convert.ToSingle( GetCfgFileEntry(ccfgmaxinjectorduration)[ 0 ], usculture );
			max_ignition_advance = Convert.ToSingle( GetCfgFileEntry(ccfgmaxignitionadvance)[ 0 ], usculture );
			master_poll_enable = Convert.ToBoolean( GetCfgFileEntry(ccfgmasterpollenabled)[ 0 ] );
			// Runs only after all eight limits have been assigned, so the charts receive the
			// limits just loaded.
			UpdatePCMaxValues();

			// Scale and timer modes are stored as the integer value of their enum and cast back
			// here. Each style flag is stored inverted: a saved "true" turns the feature off on
			// the chart. The same block repeats for each of the eight charts.
			pcBatteryVoltage.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgbatteryvoltagechartmode)[ 0 ] ); ;
			pcBatteryVoltage.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean(GetCfgFileEntry(ccfgbatteryvoltageavglineviewable)[ 0 ]);
			pcBatteryVoltage.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean(GetCfgFileEntry(ccfgbatteryvoltageavglinetotal)[ 0 ]);
			pcBatteryVoltage.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean(GetCfgFileEntry(ccfgbatteryvoltagehorizlines)[ 0 ]);
			pcBatteryVoltage.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean(GetCfgFileEntry(ccfgbatteryvoltagevertlines)[ 0 ]);
			pcBatteryVoltage.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgbatteryvoltageupdatetime)[ 0 ] );
			pcBatteryVoltage.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgbatteryvoltagetimermode)[ 0 ] );
			pcBatteryVoltage.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgbatteryvoltagegraphspacing)[ 0 ] );
			pcBatteryVoltage.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgbatteryvoltagemaxentries)[ 0 ] );

			pcAirTemp.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgairtempchartmode)[ 0 ] ); ;
			pcAirTemp.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean(GetCfgFileEntry(ccfgairtempavglineviewable)[ 0 ]);
			pcAirTemp.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean(GetCfgFileEntry(ccfgairtempavglinetotal)[ 0 ]);
			pcAirTemp.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean(GetCfgFileEntry(ccfgairtemphorizlines)[ 0 ]);
			pcAirTemp.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean(GetCfgFileEntry(ccfgairtempvertlines)[ 0 ]);
			pcAirTemp.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgairtempupdatetime)[ 0 ] );
			pcAirTemp.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgairtemptimermode)[ 0 ] );
			pcAirTemp.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgairtempgraphspacing)[ 0 ] );
			pcAirTemp.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgairtempmaxentries)[ 0 ] );

			pcWaterTemp.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgwatertempchartmode)[ 0 ] ); ;
			pcWaterTemp.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean( GetCfgFileEntry(ccfgwatertempavglineviewable)[ 0 ] );
			pcWaterTemp.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean( GetCfgFileEntry(ccfgwatertempavglinetotal)[ 0 ] );
			pcWaterTemp.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgwatertemphorizlines)[ 0 ] );
			pcWaterTemp.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgwatertempvertlines)[ 0 ] );
			pcWaterTemp.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgwatertempupdatetime)[ 0 ] );
			pcWaterTemp.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgwatertemptimermode)[ 0 ] );
			pcWaterTemp.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgwatertempgraphspacing)[ 0 ] );
			pcWaterTemp.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgwatertempmaxentries)[ 0 ] );

			pcMAP.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgMAPchartmode)[ 0 ] ); ;
			pcMAP.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean( GetCfgFileEntry(ccfgMAPavglineviewable)[ 0 ] );
			pcMAP.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean( GetCfgFileEntry(ccfgMAPavglinetotal)[ 0 ] );
			pcMAP.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgMAPhorizlines)[ 0 ] );
			pcMAP.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgMAPvertlines)[ 0 ] );
			pcMAP.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgMAPupdatetime)[ 0 ] );
			pcMAP.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgMAPtimermode)[ 0 ] );
			pcMAP.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgMAPgraphspacing)[ 0 ] );
			pcMAP.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgMAPmaxentries)[ 0 ] );

			pcThrottleAngle.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgthrottleanglechartmode)[ 0 ] ); ;
			pcThrottleAngle.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean(GetCfgFileEntry(ccfgthrottleangleavglineviewable)[ 0 ]);
			pcThrottleAngle.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean(GetCfgFileEntry(ccfgthrottleangleavglinetotal)[ 0 ]);
			pcThrottleAngle.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean(GetCfgFileEntry(ccfgthrottleanglehorizlines)[ 0 ]);
			pcThrottleAngle.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean(GetCfgFileEntry(ccfgthrottleanglevertlines)[ 0 ]);
			pcThrottleAngle.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgthrottleangleupdatetime)[ 0 ] );
			pcThrottleAngle.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgthrottleangletimermode)[ 0 ] );
			pcThrottleAngle.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgthrottleanglegraphspacing)[ 0 ] );
			pcThrottleAngle.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgthrottleanglemaxentries)[ 0 ] );

			pcRPM.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgRPMchartmode)[ 0 ] ); ;
			pcRPM.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean( GetCfgFileEntry(ccfgRPMavglineviewable)[ 0 ] );
			pcRPM.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean( GetCfgFileEntry(ccfgRPMavglinetotal)[ 0 ] );
			pcRPM.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgRPMhorizlines)[ 0 ] );
			pcRPM.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgRPMvertlines)[ 0 ] );
			pcRPM.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgRPMupdatetime)[ 0 ] );
			pcRPM.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgRPMtimermode)[ 0 ] );
			pcRPM.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgRPMgraphspacing)[ 0 ] );
			pcRPM.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgRPMmaxentries)[ 0 ] );

			pcHorizontalInjectorDuration.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfginjectordurationchartmode)[ 0 ] ); ;
			pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean( GetCfgFileEntry(ccfginjectordurationavglineviewable)[ 0 ] );
			pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean( GetCfgFileEntry(ccfginjectordurationavglinetotal)[ 0 ] );
			pcHorizontalInjectorDuration.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfginjectordurationhorizlines)[ 0 ] );
			pcHorizontalInjectorDuration.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfginjectordurationvertlines)[ 0 ] );
			pcHorizontalInjectorDuration.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfginjectordurationupdatetime)[ 0 ] );
			pcHorizontalInjectorDuration.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfginjectordurationtimermode)[ 0 ] );
			pcHorizontalInjectorDuration.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfginjectordurationgraphspacing)[ 0 ] );
			pcHorizontalInjectorDuration.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfginjectordurationmaxentries)[ 0 ] );

			pcIgnitionAdvance.ScaleMode = (ScaleMode)Convert.ToInt32( GetCfgFileEntry(ccfgignitionadvancechartmode)[ 0 ] ); ;
			pcIgnitionAdvance.PerfChartStyle.ShowAverageLineViewable = !Convert.ToBoolean( GetCfgFileEntry(ccfgignitionadvanceavglineviewable)[ 0 ] );
			pcIgnitionAdvance.PerfChartStyle.ShowAverageLineTotal = !Convert.ToBoolean( GetCfgFileEntry(ccfgignitionadvanceavglinetotal)[ 0 ] );
			pcIgnitionAdvance.PerfChartStyle.ShowHorizontalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgignitionadvancehorizlines)[ 0 ] );
			pcIgnitionAdvance.PerfChartStyle.ShowVerticalGridLines = !Convert.ToBoolean( GetCfgFileEntry(ccfgignitionadvancevertlines)[ 0 ] );
			pcIgnitionAdvance.TimerInterval = Convert.ToInt32( GetCfgFileEntry(ccfgignitionadvanceupdatetime)[ 0 ] );
			pcIgnitionAdvance.TimerMode = (TimerMode)Convert.ToInt32( GetCfgFileEntry(ccfgignitionadvancetimermode)[ 0 ] );
			pcIgnitionAdvance.GridSpacing = Convert.ToInt32( GetCfgFileEntry(ccfgignitionadvancegraphspacing)[ 0 ] );
			pcIgnitionAdvance.MaxNumValues = Convert.ToInt32( GetCfgFileEntry(ccfgignitionadvancemaxentries)[ 0 ] );

			cbBatteryVoltage.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgbatteryvoltageloggingenabled)[ 0 ] );
			cbAirTemp.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgairtemploggingenabled)[ 0 ] );
			cbWaterTemp.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgwatertemploggingenabled)[ 0 ] );
			cbMAP.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgMAPloggingenabled)[ 0 ] );
			cbThrottleAngle.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgthrottleangleloggingenabled)[ 0 ] );
			cbRPM.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgRPMloggingenabled)[ 0 ] );
			cbHorizontalInjectorDuration.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfginjectordurationloggingenabled)[ 0 ] );
			cbIgnitionAdvance.Checked = Convert.ToBoolean( GetCfgFileEntry(ccfgignitionadvanceloggingenabled)[ 0 ] );

			// These five checkboxes have no saved state. They are cleared on every load, whatever
			// the file holds.
			cbFuelTrimPowerOn.Checked = false;
			cbFuelTrimRaw.Checked = false;
			cbHorizontalInjectionTiming.Checked = false;
			cbVerticalInjectorDuration.Checked = false;
			cbStartEnrichment.Checked = false;

			// Runs before the per-chart loop, which then reapplies each chart's interval and other
			// settings through the SetNewPC helpers.
			SetPCsTimerMode( true );

			foreach(PerfChart pc in perfcharts)
			{
				// The scale mode is passed by its enum name, for example its `ToString()` text,
				// rather than its integer value.
				SetNewPCChartMode( pc, pc.ScaleMode.ToString() );
				SetNewPCAvgLineViewable( pc );
				SetNewPCAvgLineTotal( pc );
				SetNewPCHorizLines( pc );
				SetNewPCVertLines( pc );
				SetNewPCTimerInterval( pc, pc.TimerInterval );
				SetNewPCGraphSpacing( pc, pc.GridSpacing );
				SetNewPCMaxEntries( pc, pc.MaxNumValues );
				pc.HorizontalScroll.Enabled = true;
				pc.HorizontalScroll.Visible = true;
				// Clearing last empties any samples held before the new settings took effect.
				pc.Clear();
			}

			// The field is reset to false before the menu handler runs, so the handler starts from
			// the unchecked state. After that, the handler alone decides the final value.
			check_for_ecu_errors_when_connected = Convert.ToBoolean( GetCfgFileEntry(ccfgcheckforecuerrors)[ 0 ] );
			if( check_for_ecu_errors_when_connected )
			{
				check_for_ecu_errors_when_connected = false;
				tsmiECUErrorsCheckForECUErrorsAtInit_Click( null, null );
			}

			check_for_errors = false;
			// The "D" format writes the timer interval as a whole number. For example, 500 gives
			// "...errors present 500ms after...".
			tsmiECUErrorsCheckForECUErrorsAtInit.ToolTipText = "When checked the ECU will be interrogated for any errors present " + check_for_errors_timer.Interval.ToString( "D" ) + "ms after it has been initialized";

		}

		/// <summary>
		/// Returns the dictionary's own list, so changing the result changes the stored entry. A
		/// missing key gives a new empty list that is not added to the dictionary.
		/// </summary>
		private List<string> GetCfgFileEntry(string key)
		{
		    if(cfgfileentries.ContainsKey(key))
		    {
		        return cfgfileentries[key];
		    }
		    else
		    {
		        return new List<string>();
		    }
		}

		/// <summary>
		/// The net effect is that `values` itself is stored under `entry`, replacing any earlier
		/// list. The empty list made for a new key is overwritten at once.
		/// </summary>
		private void SetCfgFileEntry( string entry, List<string> values )
		{
		    if(!cfgfileentries.ContainsKey( entry ))
		    {
		        cfgfileentries[ entry ] = new List<string>();
		    }
			cfgfileentries[ entry ] = values;
		}

		/// <summary>
		/// Returns true when there is no path, because nothing needs to be written. Returns false
		/// if the file cannot be opened or a write throws; each failure is traced.
		/// </summary>
		private bool WriteCfgFile()
		{
			if(cfgfilepath == null || cfgfilepath == "")
			{
				return true;
			}

			FileStream cfgfile = null;
			try
			{
				// `FileMode.Create` truncates an existing file. If a later write throws, the file
				// may be left holding only part of the entries.
				cfgfile = File.Open( cfgfilepath, FileMode.Create, FileAccess.ReadWrite );
			}
			catch( Exception exc )
			{
				Trace.WriteLine( "Unable to open " + cfgfilepath + " to update entries\r\nException is:\r\n" + exc.Message );
				return false;
			}
		
			StreamWriter outfile = new StreamWriter( cfgfile );
			try
			{
				// Entries come out in the dictionary's enumeration order. A key with an empty list
				// writes no lines unless it is a bracketed section.
				foreach(string entry in cfgfileentries.Keys)
				{
				    // A key wrapped in brackets is a section. Its header line comes first, then
				    // each value on its own line, then a closing tag.
				    if(entry.StartsWith("[") && entry.EndsWith("]"))
				    {
				        outfile.WriteLine(entry);
				        
				        foreach(string host_name in cfgfileentries[entry])
				        {
				            string temp = host_name;
				            outfile.WriteLine(temp);
				        }
				        
				        // Every "]" is replaced, so "[HOSTS]" becomes "[HOSTS_END]". The variable
				        // is named `start_tag` but holds this closing line.
				        string start_tag = entry.Replace("]","_END]");
				        
				        outfile.WriteLine(start_tag);
				    }
				    else
				    {
						// Plain keys are written one "key=value" line per value. A key with three
						// values therefore repeats the key on three lines.
						foreach(string host_name in cfgfileentries[entry])
						{
							string temp = host_name;
							outfile.WriteLine( entry + "=" + temp );
						}
				    }
				    
				}
			}
			catch( Exception exc )
			{
				Trace.WriteLine( "Exception while writing cfg file\r\nException is " + exc.Message );
				return false;
			}
			finally
			{
				// The writer is closed before the stream is disposed, so buffered text is flushed
				// first. This also runs on the exception path before false is returned.
				if( outfile != null )
				{
					outfile.Close();
					outfile = null;
				}
				if( cfgfile != null )
				{
					cfgfile.Dispose();
					cfgfile = null;
				}
			}

			Trace.WriteLine( cfgfilepath + " updated" );
			return true;
		}

		/// <summary>
		/// Returns false without trying to play if the file does not exist or no DirectSound device
		/// was created. Any exception while loading or playing also returns false.
		/// </summary>
		public bool PlaySound( string soundpath, float volume )
		{
			if( !File.Exists( soundpath ) || (device == (Device)null))
				return false;

			try
			{
				BufferDescription bd = new BufferDescription();
				// With global focus off, DirectSound plays this buffer only while the application
				// has focus. Volume control must be requested in the description before `Volume`
				// can be set.
				bd.GlobalFocus = false;
				bd.ControlVolume = true;
				Microsoft.DirectX.DirectSound.Buffer buffer = new Microsoft.DirectX.DirectSound.Buffer( soundpath, bd, device );
				
				// The volume is clamped to the range 0 to 1 before it is converted.
				if( volume < 0.0f )
					volume = 0.0f;
				else if( volume > 1.0f )
					volume = 1.0f;
				
				// DirectSound volume is in hundredths of a decibel, from -10000 (silent) to 0
				// (full). For example, 0.5 gives -10000 + 5000 = -5000, which is 50 dB of
				// attenuation, and 1.0 gives 0.
				int vol = -10000 + Convert.ToInt32( volume * 10000.0f );
				buffer.Volume = vol;
				
				// Play returns without waiting for the sound to finish, so true means playback
				// started, not that it completed.
				buffer.Play( 0, BufferPlayFlags.Default );
			}
			catch
			{
				//Couldn't play WAV file
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same checks and return values as the overload above, but it uses a default buffer
		/// description and leaves the volume at the buffer's default.
		/// </summary>
		public bool PlaySound( string soundpath )
		{
			if( !File.Exists( soundpath ) || (device == (Device)null))
				return false;

			try
			{
				Microsoft.DirectX.DirectSound.Buffer buffer = new Microsoft.DirectX.DirectSound.Buffer( soundpath, device );
				
				
				buffer.Play( 0, BufferPlayFlags.Default );
			}
			catch
			{
				//Couldn't play WAV file
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each resource is disposed only if it exists and is then set to null, so a second call
		/// does nothing. The logger form is closed before it is disposed; the viewer is only
		/// disposed.
		/// </summary>
		private void Destroy()
		{
			if( frmhsdl_viewer != null )
			{
				frmhsdl_viewer.Dispose();
				frmhsdl_viewer = null;
			}
			if( frmhsdl_logger != null )
			{
				frmhsdl_logger.Close();
				frmhsdl_logger.Dispose();
				frmhsdl_logger = null;
			}
			if( device != (Device)null )
			{
				device.Dispose();
				device = null;
			}		
		}

		#region protected_internal_Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
	    protected override void Dispose( bool disposing )
		{
			// `components` is released only on an explicit dispose. The base form's cleanup runs
			// in every case.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

	}
}
