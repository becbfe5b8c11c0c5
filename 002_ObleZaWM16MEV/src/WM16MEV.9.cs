/*
 * Loads the application's settings from a text file named after the running executable into the
 * shared cfgfileentries dictionary, then fills in each listed setting key the file did not supply.
 * Parsing goes line by line. Blank lines and lines starting with ';' are dropped, bracketed lines
 * open and close free-text sections whose lines are stored verbatim, and other lines of the form
 * key=value become entries keyed by the trimmed text before the first '='. Each key maps to a list
 * of strings, so a key written more than once keeps every value. Defaults come from constants,
 * fields and the current state of the eight chart controls, so those controls must already exist
 * when ReadCfgFile runs.
 */
using System.Windows.Forms;
using System.IO.Ports;
using MitaTix;
using System.IO;
using System.Collections.Generic;
using System;
using System.Diagnostics;

/// <summary>
/// Main class for Weber-Marelli 1_6M ECU Tools.
/// </summary>
/// <remarks>
/// Data logger-based program to monitor sensor inputs of a Weber-Marelli IAW 1_6M unit.
/// </remarks>
namespace ObleZa.WM16MEV
{
	/// <summary>
	/// Weber-Marelli IAW 1_6M ECU Tools main Form.
	/// </summary>
	public partial class WM16MEV : System.Windows.Forms.Form
	{		
		#region "Subroutines and Functions"
		/// <summary>
		/// Rebuilds cfgfileentries on each call. When it returns, each key tested in the default
		/// blocks below is present, holding either the file's values or one default string.
		/// Everything is kept as text (defaults from bool.ToString read "True"/"False", enums are
		/// written as their integer), so readers of the dictionary have to parse what they take
		/// out.
		/// </summary>
		private void ReadCfgFile()
		{
			// Clearing first means a re-read discards any entries added in memory since the last
			// read, and a key removed from the file falls back to its default instead of keeping
			// its old value.
			cfgfileentries.Clear();
			//This routine reads cfg file specific to this appliction into the cfgfileentries directory
			string ExecName = Application.ExecutablePath;
			// The executable name is taken from the full path by splitting on both slash kinds and
			// keeping the last piece; a path ending in \Tools\WM16MEV.exe gives WM16MEV.exe.
			string[] ExecNameSplitString = ExecName.Split('\\', '/');
			string ExecNameString = ExecNameSplitString[ExecNameSplitString.Length - 1];
			// Cutting at the last '.' removes only the final extension, so WM16MEV.exe becomes
			// WM16MEV and a.b.exe becomes a.b, before .cfg is appended.
			ExecNameString = ExecNameString.Remove(ExecNameString.LastIndexOf('.'));
			ExecNameString += ".cfg";
			// The cfg file is looked for beside the executable in the startup folder, and the
			// resulting path is kept in the cfgfilepath field rather than a local.
			cfgfilepath = Application.StartupPath + "\\" + ExecNameString;

			// When the file is absent, parsing is skipped entirely and every key below receives
			// its default.
			bool cfgfileexists = File.Exists(cfgfilepath);
			// The trace records the resolved path and whether it was found, which shows exactly
			// which file the settings were read from.
			Trace.WriteLine(cfgfilepath + " exists=" + cfgfileexists);

			List<string> cfgfiletext = new List<string>();
			if (cfgfileexists)
			{
				Trace.WriteLine("Reading in cfg file...");
				// Both handles start null so the cleanup after reading can tell whether opening
				// succeeded.
				FileStream cfgfile = null;
				StreamReader sr = null;
				try
				{
					// Opened read-only; any exception here is caught below, traced, and otherwise
					// ignored.
					cfgfile = File.Open(cfgfilepath, FileMode.Open, FileAccess.Read);
				}
				catch
				{
					cfgfile = null;
					Trace.WriteLine("Unable to open " + cfgfilepath + " for reading");
				}
				// A file that cannot be opened reads as empty, so the defaults below fill every
				// entry.
				sr = new StreamReader((Stream)cfgfile ?? Stream.Null);
				// The whole file is read into memory and split before any parsing, and copying the
				// pieces into a list lets the loop remove lines in place.
				string cfgfiletextfullstring = sr.ReadToEnd();
				char[] charspli = new char[] { '\r', '\n' };
				string[] cfgfilesplit = cfgfiletextfullstring.Split(charspli);
				foreach (string line in cfgfilesplit)
				{
					cfgfiletext.Add(line);
				}
				// The reader is closed and the file stream disposed before parsing starts, so the
				// file is not held open while settings are processed.
				sr.Close();
				if (cfgfile != null) cfgfile.Dispose();
				cfgfile = null;

				// Holds the bracketed line of the section currently open, or empty when outside
				// any section; it decides whether a line is stored verbatim or parsed as
				// key=value.
				string currentheader = "";
				for (int lpcnt = 0; lpcnt < cfgfiletext.Count; lpcnt++)
				{
					// DoEvents lets the form process pending window messages between lines, so the
					// window keeps responding while a long file is parsed.
					Application.DoEvents();
					// The file is split at '\r' and '\n', so a CRLF pair leaves an empty line
					// between the two that the blank test below drops.
					cfgfiletext[lpcnt] = cfgfiletext[lpcnt].Trim();
					// Only a leading ';' marks a comment; a ';' later in a line is kept, so 'a=1
					// ;x' stores the value '1 ;x'.
					if ((cfgfiletext[lpcnt] == "") || (cfgfiletext[lpcnt].StartsWith(";")))
					{
						cfgfiletext.RemoveAt(lpcnt);
						// Removing the line shifts the next one into this index, so the counter
						// steps back one to examine it on the next pass instead of skipping it.
						lpcnt--;
						continue;
					}
					// Bracket lines toggle sections: the first opens one and the next bracket
					// line, whatever its text, closes it rather than opening another. For [Notes],
					// x, [End], [Log] the code opens Notes, stores x, closes, then opens Log.
					if ((cfgfiletext[lpcnt].StartsWith("[")) && (cfgfiletext[lpcnt].EndsWith("]")))
					{
						if (currentheader != "")
						{
							currentheader = "";
						}
						else
						{
							// The section key keeps its brackets, for example "[Notes]", exactly
							// as the trimmed line reads.
							currentheader = cfgfiletext[lpcnt];
							// A section that appears again later in the file has its list cleared
							// here, so only the lines of its last occurrence survive.
							if (!cfgfileentries.ContainsKey(currentheader))
							{
								cfgfileentries[currentheader] = new List<string>();
								Trace.WriteLine("Header found: " + currentheader);
							}
							else cfgfileentries[currentheader].Clear();
						}
						continue;
					}
					// Inside an open section every remaining line is stored as it stands, even one
					// containing '='; such lines never become keys of their own.
					if (currentheader != "")
					{
						cfgfileentries[currentheader].Add(cfgfiletext[lpcnt]);
						continue;
					}
					// Outside sections a line without '=' is ignored. Otherwise only the first '='
					// splits it, so 'a=b=c' gives key a and value b=c, both trimmed.
					if (cfgfiletext[lpcnt].Contains("="))
					{
						string[] cfgsplitstr = new string[2];
						cfgsplitstr[0] = cfgfiletext[lpcnt].Substring(0, cfgfiletext[lpcnt].IndexOf('=')).Trim();
						cfgsplitstr[1] = cfgfiletext[lpcnt].Substring(cfgfiletext[lpcnt].IndexOf('=') + 1).Trim();
						// A key seen again appends to its list instead of replacing it, so 'k=1'
						// then 'k=2' leaves 1 at element 0 and 2 at element 1.
						if (!cfgfileentries.ContainsKey(cfgsplitstr[0]))
						{
							// Only the first value stored for a key has each '|' turned into CRLF,
							// so 'Note=one|two' yields two text lines; later values for the same
							// key are appended without this replacement.
							cfgsplitstr[1] = cfgsplitstr[1].Replace("|", "\r\n");
							cfgfileentries[cfgsplitstr[0]] = new List<string>();
							cfgfileentries[cfgsplitstr[0]].Add(cfgsplitstr[1]);
							Trace.WriteLine("Entry found: " + cfgfiletext[lpcnt]);
						}
						else cfgfileentries[cfgsplitstr[0]].Add(cfgsplitstr[1]);
					}
				}
			}

			// From here each key gets a one-element default list only when absent, so anything the
			// file supplied, even an empty value after '=', takes precedence.
			if (!cfgfileentries.ContainsKey(cdebugautomaticallystart))
			{
				cfgfileentries[cdebugautomaticallystart] = new List<string>() { false.ToString() };
			}

			// Splitter defaults are fixed numbers: the horizontal one uses
			// chorizontalsplitterdistance, top left and right use 245 and 246 with the top at 490,
			// and the bottom trio repeats those same three numbers.
			if (!cfgfileentries.ContainsKey(ccfgsplitterhorizontal))
			{
				cfgfileentries[ccfgsplitterhorizontal] = new List<string>() { chorizontalsplitterdistance.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgsplittertopleft))
			{
				cfgfileentries[ccfgsplittertopleft] = new List<string>() { 245.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgsplittertopright))
			{
				cfgfileentries[ccfgsplittertopright] = new List<string>() { 246.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgsplittertop))
			{
				cfgfileentries[ccfgsplittertop] = new List<string>() { 490.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgsplitterbottomleft))
			{
				cfgfileentries[ccfgsplitterbottomleft] = new List<string>() { 245.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgsplitterbottomright))
			{
				cfgfileentries[ccfgsplitterbottomright] = new List<string>() { 246.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgsplitterbottom))
			{
				cfgfileentries[ccfgsplitterbottom] = new List<string>() { 490.ToString() };
			}


			//Voltage
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagename))
			{
				// The display name defaults to the chart's Tag cast to string; the cast requires
				// Tag to hold a string or null, and a null Tag stores a null element.
				cfgfileentries[ccfgbatteryvoltagename] = new List<string>() { (string)(pcBatteryVoltage.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxbatteryvoltage))
			{
				// The maximum is formatted with usculture as its format provider, unlike the
				// integer defaults, so parsing it back should use that same provider to recover
				// the number.
				cfgfileentries[ccfgmaxbatteryvoltage] = new List<string>() { max_battery_voltage.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagechartmode))
			{
				// The scale mode is stored as its integer value, so both the file and the default
				// hold a number rather than an enum member name.
				cfgfileentries[ccfgbatteryvoltagechartmode] = new List<string>() { Convert.ToInt32(pcBatteryVoltage.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltageavglineviewable))
			{
				// The four chart-style flags default to whatever the chart currently shows, so
				// changing the chart's style before this call changes the defaults written here.
				cfgfileentries[ccfgbatteryvoltageavglineviewable] = new List<string>() { pcBatteryVoltage.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltageavglinetotal))
			{
				cfgfileentries[ccfgbatteryvoltageavglinetotal] = new List<string>() { pcBatteryVoltage.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagehorizlines))
			{
				cfgfileentries[ccfgbatteryvoltagehorizlines] = new List<string>() { pcBatteryVoltage.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagevertlines))
			{
				cfgfileentries[ccfgbatteryvoltagevertlines] = new List<string>() { pcBatteryVoltage.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltageupdatetime))
			{
				// Each sensor's update time defaults to cstarting_poll_speed, the same value used
				// for the overall graph poll speed.
				cfgfileentries[ccfgbatteryvoltageupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagetimermode))
			{
				// TimerMode.Simple is stored as its integer, matching how the chart mode is
				// stored.
				cfgfileentries[ccfgbatteryvoltagetimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagegraphspacing))
			{
				// Graph spacing defaults to the literal 8 in every one of the eight sensor groups.
				cfgfileentries[ccfgbatteryvoltagegraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltagemaxentries))
			{
				// cdefault_max_graph_entries is the shared default for every sensor group's entry
				// limit.
				cfgfileentries[ccfgbatteryvoltagemaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}
			//IAT
			if (!cfgfileentries.ContainsKey(ccfgairtempname))
			{
				// The air-temperature group repeats the eleven keys of the battery-voltage group,
				// with defaults drawn from pcAirTemp and max_air_temp.
				cfgfileentries[ccfgairtempname] = new List<string>() { (string)(pcAirTemp.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxairtemp))
			{
				cfgfileentries[ccfgmaxairtemp] = new List<string>() { max_air_temp.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempchartmode))
			{
				cfgfileentries[ccfgairtempchartmode] = new List<string>() { Convert.ToInt32(pcAirTemp.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempavglineviewable))
			{
				cfgfileentries[ccfgairtempavglineviewable] = new List<string>() { pcAirTemp.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempavglinetotal))
			{
				cfgfileentries[ccfgairtempavglinetotal] = new List<string>() { pcAirTemp.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtemphorizlines))
			{
				cfgfileentries[ccfgairtemphorizlines] = new List<string>() { pcAirTemp.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempvertlines))
			{
				cfgfileentries[ccfgairtempvertlines] = new List<string>() { pcAirTemp.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempupdatetime))
			{
				cfgfileentries[ccfgairtempupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtemptimermode))
			{
				cfgfileentries[ccfgairtemptimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempgraphspacing))
			{
				cfgfileentries[ccfgairtempgraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgairtempmaxentries))
			{
				cfgfileentries[ccfgairtempmaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}
			//CTS
			if (!cfgfileentries.ContainsKey(ccfgwatertempname))
			{
				// Same eleven keys for water temperature, defaults taken from pcWaterTemp and
				// max_water_temp.
				cfgfileentries[ccfgwatertempname] = new List<string>() { (string)(pcWaterTemp.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxwatertemp))
			{
				cfgfileentries[ccfgmaxwatertemp] = new List<string>() { max_water_temp.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempchartmode))
			{
				cfgfileentries[ccfgwatertempchartmode] = new List<string>() { Convert.ToInt32(pcWaterTemp.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempavglineviewable))
			{
				cfgfileentries[ccfgwatertempavglineviewable] = new List<string>() { pcWaterTemp.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempavglinetotal))
			{
				cfgfileentries[ccfgwatertempavglinetotal] = new List<string>() { pcWaterTemp.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertemphorizlines))
			{
				cfgfileentries[ccfgwatertemphorizlines] = new List<string>() { pcWaterTemp.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempvertlines))
			{
				cfgfileentries[ccfgwatertempvertlines] = new List<string>() { pcWaterTemp.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempupdatetime))
			{
				cfgfileentries[ccfgwatertempupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertemptimermode))
			{
				cfgfileentries[ccfgwatertemptimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempgraphspacing))
			{
				cfgfileentries[ccfgwatertempgraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgwatertempmaxentries))
			{
				cfgfileentries[ccfgwatertempmaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}

			//MAP
			if (!cfgfileentries.ContainsKey(ccfgMAPname))
			{
				// Same eleven keys for MAP, defaults taken from pcMAP and max_MAP.
				cfgfileentries[ccfgMAPname] = new List<string>() { (string)(pcMAP.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxMAP))
			{
				cfgfileentries[ccfgmaxMAP] = new List<string>() { max_MAP.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPchartmode))
			{
				cfgfileentries[ccfgMAPchartmode] = new List<string>() { Convert.ToInt32(pcMAP.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPavglineviewable))
			{
				cfgfileentries[ccfgMAPavglineviewable] = new List<string>() { pcMAP.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPavglinetotal))
			{
				cfgfileentries[ccfgMAPavglinetotal] = new List<string>() { pcMAP.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPhorizlines))
			{
				cfgfileentries[ccfgMAPhorizlines] = new List<string>() { pcMAP.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPvertlines))
			{
				cfgfileentries[ccfgMAPvertlines] = new List<string>() { pcMAP.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPupdatetime))
			{
				cfgfileentries[ccfgMAPupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPtimermode))
			{
				cfgfileentries[ccfgMAPtimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPgraphspacing))
			{
				cfgfileentries[ccfgMAPgraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgMAPmaxentries))
			{
				cfgfileentries[ccfgMAPmaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}
			//TPS
			if (!cfgfileentries.ContainsKey(ccfgthrottleanglename))
			{
				// Same eleven keys for throttle angle, defaults taken from pcThrottleAngle and
				// max_throttle_angle.
				cfgfileentries[ccfgthrottleanglename] = new List<string>() { (string)(pcThrottleAngle.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxthrottleangle))
			{
				cfgfileentries[ccfgmaxthrottleangle] = new List<string>() { max_throttle_angle.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleanglechartmode))
			{
				cfgfileentries[ccfgthrottleanglechartmode] = new List<string>() { Convert.ToInt32(pcThrottleAngle.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleangleavglineviewable))
			{
				cfgfileentries[ccfgthrottleangleavglineviewable] = new List<string>() { pcThrottleAngle.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleangleavglinetotal))
			{
				cfgfileentries[ccfgthrottleangleavglinetotal] = new List<string>() { pcThrottleAngle.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleanglehorizlines))
			{
				cfgfileentries[ccfgthrottleanglehorizlines] = new List<string>() { pcThrottleAngle.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleanglevertlines))
			{
				cfgfileentries[ccfgthrottleanglevertlines] = new List<string>() { pcThrottleAngle.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleangleupdatetime))
			{
				cfgfileentries[ccfgthrottleangleupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleangletimermode))
			{
				cfgfileentries[ccfgthrottleangletimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleanglegraphspacing))
			{
				cfgfileentries[ccfgthrottleanglegraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgthrottleanglemaxentries))
			{
				cfgfileentries[ccfgthrottleanglemaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}
			//RPM
			if (!cfgfileentries.ContainsKey(ccfgRPMname))
			{
				// Same eleven keys for RPM, defaults taken from pcRPM and max_rpm.
				cfgfileentries[ccfgRPMname] = new List<string>() { (string)(pcRPM.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxrpm))
			{
				cfgfileentries[ccfgmaxrpm] = new List<string>() { max_rpm.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMchartmode))
			{
				cfgfileentries[ccfgRPMchartmode] = new List<string>() { Convert.ToInt32(pcRPM.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMavglineviewable))
			{
				cfgfileentries[ccfgRPMavglineviewable] = new List<string>() { pcRPM.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMavglinetotal))
			{
				cfgfileentries[ccfgRPMavglinetotal] = new List<string>() { pcRPM.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMhorizlines))
			{
				cfgfileentries[ccfgRPMhorizlines] = new List<string>() { pcRPM.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMvertlines))
			{
				cfgfileentries[ccfgRPMvertlines] = new List<string>() { pcRPM.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMupdatetime))
			{
				cfgfileentries[ccfgRPMupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMtimermode))
			{
				cfgfileentries[ccfgRPMtimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMgraphspacing))
			{
				cfgfileentries[ccfgRPMgraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgRPMmaxentries))
			{
				cfgfileentries[ccfgRPMmaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}
			//INJDUR
			if (!cfgfileentries.ContainsKey(ccfginjectordurationname))
			{
				// The injector-duration keys take every chart-derived default from
				// pcHorizontalInjectorDuration and the maximum from max_injector_duration.
				cfgfileentries[ccfginjectordurationname] = new List<string>() { (string)(pcHorizontalInjectorDuration.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxinjectorduration))
			{
				cfgfileentries[ccfgmaxinjectorduration] = new List<string>() { max_injector_duration.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationchartmode))
			{
				cfgfileentries[ccfginjectordurationchartmode] = new List<string>() { Convert.ToInt32(pcHorizontalInjectorDuration.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationavglineviewable))
			{
				cfgfileentries[ccfginjectordurationavglineviewable] = new List<string>() { pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationavglinetotal))
			{
				cfgfileentries[ccfginjectordurationavglinetotal] = new List<string>() { pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationhorizlines))
			{
				cfgfileentries[ccfginjectordurationhorizlines] = new List<string>() { pcHorizontalInjectorDuration.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationvertlines))
			{
				cfgfileentries[ccfginjectordurationvertlines] = new List<string>() { pcHorizontalInjectorDuration.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationupdatetime))
			{
				cfgfileentries[ccfginjectordurationupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationtimermode))
			{
				cfgfileentries[ccfginjectordurationtimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationgraphspacing))
			{
				cfgfileentries[ccfginjectordurationgraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfginjectordurationmaxentries))
			{
				cfgfileentries[ccfginjectordurationmaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}
			//IGNADV
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancename))
			{
				// Same eleven keys for ignition advance, defaults taken from pcIgnitionAdvance and
				// max_ignition_advance.
				cfgfileentries[ccfgignitionadvancename] = new List<string>() { (string)(pcIgnitionAdvance.Tag) };
			}
			if (!cfgfileentries.ContainsKey(ccfgmaxignitionadvance))
			{
				cfgfileentries[ccfgmaxignitionadvance] = new List<string>() { max_ignition_advance.ToString(usculture) };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancechartmode))
			{
				cfgfileentries[ccfgignitionadvancechartmode] = new List<string>() { Convert.ToInt32(pcIgnitionAdvance.ScaleMode).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvanceavglineviewable))
			{
				cfgfileentries[ccfgignitionadvanceavglineviewable] = new List<string>() { pcIgnitionAdvance.PerfChartStyle.ShowAverageLineViewable.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvanceavglinetotal))
			{
				cfgfileentries[ccfgignitionadvanceavglinetotal] = new List<string>() { pcIgnitionAdvance.PerfChartStyle.ShowAverageLineTotal.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancehorizlines))
			{
				cfgfileentries[ccfgignitionadvancehorizlines] = new List<string>() { pcIgnitionAdvance.PerfChartStyle.ShowHorizontalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancevertlines))
			{
				cfgfileentries[ccfgignitionadvancevertlines] = new List<string>() { pcIgnitionAdvance.PerfChartStyle.ShowVerticalGridLines.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvanceupdatetime))
			{
				cfgfileentries[ccfgignitionadvanceupdatetime] = new List<string>() { cstarting_poll_speed.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancetimermode))
			{
				cfgfileentries[ccfgignitionadvancetimermode] = new List<string>() { Convert.ToInt32(TimerMode.Simple).ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancegraphspacing))
			{
				cfgfileentries[ccfgignitionadvancegraphspacing] = new List<string>() { 8.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgignitionadvancemaxentries))
			{
				cfgfileentries[ccfgignitionadvancemaxentries] = new List<string>() { cdefault_max_graph_entries.ToString() };
			}

			//-------
			if (!cfgfileentries.ContainsKey(ccfgmasterpollenabled))
			{
				// Master polling defaults to enabled.
				cfgfileentries[ccfgmasterpollenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgpollgraphspeed))
			{
				// The graph poll speed shares cstarting_poll_speed with every per-sensor update
				// time above.
				cfgfileentries[ccfgpollgraphspeed] = new List<string>() { cstarting_poll_speed.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgcheckforecuerrors))
			{
				// Checking for ECU errors defaults to enabled, with its interval from
				// ccheck_for_errors_timer_interval below.
				cfgfileentries[ccfgcheckforecuerrors] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgcheckforecuerrorstime))
			{
				cfgfileentries[ccfgcheckforecuerrorstime] = new List<string>() { ccheck_for_errors_timer_interval.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgappwidth))
			{
				// Window size defaults to the capp_width and capp_height values rather than the
				// form's current size.
				cfgfileentries[ccfgappwidth] = new List<string>() { capp_width.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgappheight))
			{
				cfgfileentries[ccfgappheight] = new List<string>() { capp_height.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgappX))
			{
				// Position defaults to where the form is at the moment this runs, so calling
				// before the form is placed records its initial location.
				cfgfileentries[ccfgappX] = new List<string>() { this.Location.X.ToString() };
			}
			if (!cfgfileentries.ContainsKey(ccfgappY))
			{
				cfgfileentries[ccfgappY] = new List<string>() { this.Location.Y.ToString() };
			}


			if (!cfgfileentries.ContainsKey(ccfgbatteryvoltageloggingenabled))
			{
				// Logging defaults to on for each of the eight sensors, and each flag is a
				// separate key, so the file can turn one off without touching the others.
				cfgfileentries[ccfgbatteryvoltageloggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgairtemploggingenabled))
			{
				cfgfileentries[ccfgairtemploggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgwatertemploggingenabled))
			{
				cfgfileentries[ccfgwatertemploggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgMAPloggingenabled))
			{
				cfgfileentries[ccfgMAPloggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgthrottleangleloggingenabled))
			{
				cfgfileentries[ccfgthrottleangleloggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgRPMloggingenabled))
			{
				cfgfileentries[ccfgRPMloggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfginjectordurationloggingenabled))
			{
				cfgfileentries[ccfginjectordurationloggingenabled] = new List<string>() { true.ToString() };
			}

			if (!cfgfileentries.ContainsKey(ccfgignitionadvanceloggingenabled))
			{
				// This is the last default filled; nothing in this method writes the file, so
				// defaults added here exist only in cfgfileentries.
				cfgfileentries[ccfgignitionadvanceloggingenabled] = new List<string>() { true.ToString() };
			}

		}
		#endregion
	}
}
