/*
 * Declares part of the main form: the constants it uses to exchange single command and reply bytes
 * with the ECU and to name its stored settings, the form's controls, and properties through which
 * other internal code runs one request and reply with the ECU. The byte-valued trim properties
 * share a handshake through fields. A caller loads byte_to_send and byte_to_receive_expected, sets
 * send_byte, pumps messages with Application.DoEvents until send_byte is false again, then reads
 * byte_to_send_result, byte_to_receive_result and byte_to_receive. The two trim bit-array
 * properties use one request flag each in the same way, but only when ECU_Initialized is
 * DialogResult.Yes; otherwise they return the array already held.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Imaging;

namespace ObleZa.WM16MEV
{
	public partial class WM16MEV : Form
	{
		// CONSTANTS
		//
		// Conversion factors
		internal const float cfueltableconversion = 0.06452F;
		internal const float csparktableconversion = 0.5F;
		/// <summary>
		/// The fuel table and injection timing table factors share the value 0.06452, and the water
		/// and air temperature factors below share 55, so each member of a pair must be changed on
		/// its own.
		/// </summary>
		internal const float cinjectiontimingtableconversion = 0.06452F;
		internal const float cwatertemp_conversion_factor = 55F;
		internal const float cairtemp_conversion_factor = 55F;
		internal const float cbatteryvoltage_conversion_factor = 0.0625F;
		internal const float cpressure_conversion_factor = 3F;
		internal const float cignitionadvance_conversion_factor = 2F;
		internal const float cfuelvalue_injectorduration_conversion_factor = 500F;
		internal const float crpm_conversion_factor = 15000000F;
		/// <summary>
		/// Evaluates to 0.000002.
		/// </summary>
		internal const float cecu_clock_cycle = 0.000001F * 2F;
		/// <summary>
		/// Unlike the float factors around it, this is a byte, so C# widens it to int and division
		/// by it truncates unless the other operand is floating point.
		/// </summary>
		internal const byte ccotrimmer_conversion_factor = 127;

		// The size of the EEPROM
		private const int cEEPROMsize = 512;


		// These bytes are passed to the device
		private const byte ctdwdisableall = 0xAB;
		/// <summary>
		/// Command bytes from 0xAA through 0xD2, including 209 and 210 written below in decimal,
		/// are each used by exactly one constant in this class, so a new command value taken from
		/// that run would collide with an existing one.
		/// </summary>
		private const byte cDumpEEPROM = 0xAC;
		private const byte cDumpByte = 0xAD;
        /// <summary>
        /// Each global trim group has enable, disable, increment, decrement and clear on five
        /// consecutive bytes: fuel 0xAE to 0xB2, spark 0xB3 to 0xB7, vertical cylinder 0xB8 to 0xBC
        /// and timing 0xC8 to 0xCC.
        /// </summary>
        internal const byte cGlobalFuelTrimEnable = 0xAE;
        internal const byte cGlobalFuelTrimDisable = 0xAF;
        internal const byte cGlobalFuelTrimIncrement = 0xB0;
        internal const byte cGlobalFuelTrimDecrement = 0xB1;
        internal const byte cGlobalFuelTrimClear = 0xB2;
		/// <summary>
		/// The Get bytes break their groups' runs: fuel, spark and vertical cylinder use 0xC3, 0xC4
		/// and 0xC5, after the disable-trim commands, while timing's Get is 0xCD, at the end of its
		/// own run. The trim value properties below send these and wait for a one-byte reply.
		/// </summary>
		internal const byte cGlobalFuelTrimGet = 0xC3;
        internal const byte cGlobalSparkTrimEnable = 0xB3;
        internal const byte cGlobalSparkTrimDisable = 0xB4;
        internal const byte cGlobalSparkTrimIncrement = 0xB5;
        internal const byte cGlobalSparkTrimDecrement = 0xB6;
        internal const byte cGlobalSparkTrimClear = 0xB7;
		internal const byte cGlobalSparkTrimGet = 0xC4;
        internal const byte cGlobalVertCylTrimEnable = 0xB8;
        internal const byte cGlobalVertCylTrimDisable = 0xB9;
        internal const byte cGlobalVertCylTrimIncrement = 0xBA;
        internal const byte cGlobalVertCylTrimDecrement = 0xBB;
        internal const byte cGlobalVertCylTrimClear = 0xBC;
		internal const byte cGlobalVertCylTrimGet = 0xC5;
        internal const byte cGlobalTimingTrimEnable = 0xC8;
        internal const byte cGlobalTimingTrimDisable = 0xC9;
        internal const byte cGlobalTimingTrimIncrement = 0xCA;
        internal const byte cGlobalTimingTrimDecrement = 0xCB;
        internal const byte cGlobalTimingTrimClear = 0xCC;
		internal const byte cGlobalTimingTrimGet = 0xCD;
        /// <summary>
        /// Three enable and disable pairs, for air temperature, water temperature and altitude fuel
        /// trims, matching by name the bit indexes 1 to 3 of the disable-trims state below.
        /// </summary>
        internal const byte cDisableTrimsEnableFuelAirTempTrim = 0xBD;
        internal const byte cDisableTrimsDisableFuelAirTempTrim = 0xBE;
        internal const byte cDisableTrimsEnableFuelWaterTempTrim = 0xBF;
        internal const byte cDisableTrimsDisableFuelWaterTempTrim = 0xC0;
        internal const byte cDisableTrimsEnableFuelAltitudeTrim = 0xC1;
        internal const byte cDisableTrimsDisableFuelAltitudeTrim = 0xC2;

		/// <summary>
		/// The byte identifiers 0x25 through 0x30 form one contiguous run: two injection timings,
		/// three state bytes, the flag byte and six dialog signs. The values 0x10 to 0x16 form
		/// another, with cfgstat at 0x13 between the two dialog groups. Every value in both runs is
		/// used once.
		/// </summary>
		private const byte ctdwdisabletrims = 0x27; // Holds the state of whether the RALSADEX MEV disable trims are on
		/// <summary>
		/// The Int32 values after each byte identifier are bit indexes into a BitArray. Here bit 0
		/// is named for the enabled state as a whole, and bits 1 to 3 give one index per fuel trim.
		/// </summary>
		internal const Int32 ctdwdisabletrims_enabled = 0;
		internal const Int32 ctdwdisabletrims_fuel_airtemp_enabled = 1;
		internal const Int32 ctdwdisabletrims_fuel_watertemp_enabled = 2;
		internal const Int32 ctdwdisabletrims_fuel_altitude_enabled = 3;

		private const byte ctdwglobaltrims = 0x28; // Holds the state of whether the RALSADEX MEV global trims are on
		/// <summary>
		/// Bits 1 to 4 give one index per global trim group, in the same order as the command
		/// groups above: fuel, spark, vertical cylinder, timing. Bit 0 stays private to this class
		/// while the other four are internal.
		/// </summary>
		private const Int32 ctdwglobaltrims_initialized = 0;
		internal const Int32 ctdwglobaltrims_fuel_enabled = 1;
		internal const Int32 ctdwglobaltrims_spark_enabled = 2;
		internal const Int32 ctdwglobaltrims_vertcyl_enabled = 3;
		internal const Int32 ctdwglobaltrims_timing_enabled = 4;

		private const byte cecuflags = 0x29; // Holds various bits about the ECU
		/// <summary>
		/// All eight indexes from 0 to 7 are used, so these flags fill a whole byte. Only the
		/// global trims and global timing trim indexes are internal; the rest are private.
		/// </summary>
		private const Int32 cecuflags_supports_tdwflags = 0;
		private const Int32 cecuflags_supports_memory_dumping = 1;
		internal const Int32 cecuflags_supports_global_trims = 2;
		private const Int32 cecuflags_supports_disable_trims = 3;
		private const Int32 cecuflags_supports_byte_dump = 4;
		private const Int32 cecuflags_supports_high_speed_comms = 5;
        internal const Int32 cecuflags_supports_global_timing_trim = 6;
        private const Int32 cecuflags_supports_high_speed_data_logging = 7;

        /// <summary>
        /// The Int32 constants below are bit positions within the ralsadex flag byte.
        /// </summary>
        private const byte ctdwflags = 0x2A;
		private const Int32 ctdwflags_powerup_tach_performed = 0; // Has the powerup tach been taken
		private const Int32 ctdwflags_can_dump_memory = 1; // We can dump the RAM memory
		private const Int32 ctdwflags_dumping_memory = 2; // It's OK to dump the memory
        private const Int32 ctdwflags_dumping_byte = 3; // We are dumping a byte to the screen
        private const Int32 ctdwflags_staged_injection_active = 4; // Whether or not staged injection is active
        private const Int32 ctdwflags_currentrevs_averaged = 5;
        /// <summary>
        /// Indexes 0 to 6 of this byte are named; bit 7 has no constant.
        /// </summary>
        private const Int32 ctdwflags_high_speed_data_logging_active = 6;

		private const byte cfgstat = 0x13;

        private const byte cactivatehighspeeddatalogging = 209;
        private const byte cdeactivatehighspeeddatalogging = 210;

        /// <summary>
        /// Declared as Int32 rather than byte because 0xFE7F (65151) lies beyond the byte range.
        /// </summary>
        private const Int32 highspeeddatalogging_number_of_channels_address = 0xFE7F;

		/// <summary>
		/// These fill 0xC6 and 0xC7 in the command run, between the vertical-cylinder Get (0xC5)
		/// and the timing group (0xC8).
		/// </summary>
		private const byte ccommslowspeed = 0xC6;
		private const byte ccommshighspeed = 0xC7;

		private const string csoundsfoldername = "Sounds";
        private const string cpicturesfoldername = "Pictures";
        private const string cdataloggingfoldername = "DataLogging";

		private const string ciso_code = "ISO: ";
		private const string cecu_initialized = "ECU initialized: ";
		private const string crepair_code = "Part #: ";

		private const string capp = "Weber-Marelli 1.6M ECU Tools by ObleZa";

		private const Int32 cnext_PID_sleep = 5;
		private const Int32 cPID_receive_timeout = 300;
		private const Int32 cstarting_poll_speed = 250; // Default to a 250ms polling speed
		private const Int32 cdt_termination_listener_timeout = 1000; // 1 second

		private const byte cperform_diagnostic_test = 0xAA; // Perform diagnostic test
		private const byte cterminate_diagnostic_test = 0xFF; // Terminates diagnostic test
		/// <summary>
		/// 0xEE, 0xFF and the fuel pump byte 0x80 lie outside the 0xAA to 0xD2 command run.
		/// </summary>
		private const byte cdiagnostictest_finished_normally = 0xEE; // Acknowledgement diagnostic test terminated normally
		private const byte cfuel_pump_dt = 0x80;
		private const Int32 cdt_transmit_delay = 100;

		private const byte cnonvalidated_input_errors = 0x10; // Identifies the dialog box that holds the ECU errors of cavers of non-validated input parameters
		private const byte cnonvalidated_output_errors = 0x11; // Identifies the dialog box that holds the ECU errors of cavers of non-validated output parameters
		private const byte cnonvalidated_functionality_errors = 0x12; // Identifies the dialog box that holds the ECU errors of cavers of non-validated functionality parameters
		private const byte cnonvalidated_input_errors_sign = 0x2B; // Identifies whether the dialog for Non-validated input errors is active for special message checking
		private const byte cnonvalidated_output_errors_sign = 0x2C; // Identifies whether the dialog for Non-validated output errors is active for special message checking
		private const byte cnonvalidated_functionality_errors_sign = 0x2D; // Identifies whether the dialog for Non-validated functionality errors is active for special message checking

		private const byte cvalidated_input_errors = 0x14; // Identifies the dialog box that holds the ECU errors of cavers of validated input parameters
		private const byte cvalidated_output_errors = 0x15; // Identifies the dialog box that holds the ECU errors of cavers of validated output parameters
		private const byte cvalidated_functionality_errors = 0x16; // Identifies the dialog box that holds the ECU errors of cavers of validated functionality parameters
		private const byte cvalidated_input_errors_sign = 0x2E; // Identifies whether the dialog for Validated input errors is active for special message checking
		private const byte cvalidated_output_errors_sign = 0x2F; // Identifies whether the dialog for Validated output errors is active for special message checking
		private const byte cvalidated_functionality_errors_sign = 0x30; // Identifies whether the dialog for Validated functionality errors is active for special message checking

		private const byte chorizontal_injection_timing = 0x25;
		private const byte cvertical_injection_timing = 0x26;
		/// <summary>
		/// 0xCE and 0xCF belong to the command run, not to the 0x25 and 0x26 run of the two timing
		/// identifiers. By name, they carry the most and least significant byte of one vertical
		/// injector duration.
		/// </summary>
		private const byte cverticalinjectorduration_msb = 0xCE;
		private const byte cverticalinjectorduration_lsb = 0xCF;
		internal const byte cdiagnostics_hot_connect = 0xD0;

		private const Int32 ccheck_for_errors_timer_interval = 10000; // 10 seconds

		private const Int32 capp_width = 1027;
		private const Int32 capp_height = 763;

		/// <summary>
		/// Defaults whose names match the per-graph timer mode, graph spacing and max entries keys
		/// below: simple timer mode, a spacing of 8 and 1024 entries.
		/// </summary>
		private const MitaTix.TimerMode cdefaulttimermode = MitaTix.TimerMode.Simple;
		private const Int32 cdefault_graph_spacing = 8;
		private const Int32 cdefault_max_graph_entries = 1024;
		private const string cdebugautomaticallystart = "AutomaticallyStartDebug";
		/// <summary>
		/// Fixed texts for chart menu items. Stopped, Started and Paused name three run states a
		/// graph can be in.
		/// </summary>
		private const string ccmssetmax = "Set max...";
		private const string ccmschangename = "Rename...";
		private const string ccmsreset = "Reset";
		private const string ccmsresetall = "Reset all splitters";
		private const string ccmschartmode = "Chart mode";
		private const string ccmschartmoderelative = "Relative";
		private const string ccmschartmodeabsolute = "Absolute";
		private const string ccmsavglineviewable = "Average line (viewable)";
		private const string ccmsavglinetotal = "Average line (all values)";
		private const string ccmshorizlines = "Horizontal grid lines";
		private const string ccmsvertlines = "Vertical grid lines";
		private const string ccmsupdatetime = "Update time interval";
		private const string ccmsgraphspacing = "Graph spacing";
		private const string ccmsmaxentries = "Max number of graph entries";
		private const string ccmscleargraph = "Clear";
		private const string ccmsstopgraph = "Stopped";
		private const string ccmsstartgraph = "Started";
		private const string ccmspausegraph = "Paused";
		private const string ccmsaddalarm = "Add alarm...";
		private const string ccmsdeletealarm = "Delete alarm...";
		private const string ccmsviewalarms = "View alarms...";
		private const string ccmsrenderalarmsetpoints = "Render alarm setpoints";
		private const string ccmstakepicture = "Take picture...";

		/// <summary>
		/// Each splitter has a key and a default distance, seven pairs in all, matching the seven
		/// SplitContainer fields. The left and right defaults of 245 and 246 differ by one, and
		/// both outer defaults are 490.
		/// </summary>
		private const string ccfgsplitterhorizontal = "horizontalsplitter";
		private const Int32 chorizontalsplitterdistance = 148;

		private const string ccfgsplittertopleft = "topleftsplitter";
		private const Int32 ctopleftsplitterdistance = 245;
		private const string ccfgsplittertopright = "toprightsplitter";
		private const Int32 ctoprightsplitterdistance = 246;
		private const string ccfgsplittertop = "topsplitter";
		private const Int32 ctopsplitterdistance = 490;

		private const string ccfgsplitterbottomleft = "bottomleftsplitter";
		private const Int32 cbottomleftsplitterdistance = 245;
		private const string ccfgsplitterbottomright = "bottomrightsplitter";
		private const Int32 cbottomrightsplitterdistance = 246;
		private const string ccfgsplitterbottom = "bottomsplitter";
		private const Int32 cbottomsplitterdistance = 490;

		/// <summary>
		/// One max key per charted value, eight in all, listed in the same order as the eight
		/// per-value key groups that follow.
		/// </summary>
		private const string ccfgmaxbatteryvoltage = "maxbatteryvoltage";
		private const string ccfgmaxairtemp = "maxairtemp";
		private const string ccfgmaxwatertemp = "maxwatertemp";
		private const string ccfgmaxMAP = "maxMAP";
		private const string ccfgmaxthrottleangle = "maxthrottleangle";
		private const string ccfgmaxrpm = "maxrpm";
		private const string ccfgmaxinjectorduration = "maxinjectorduration";
		private const string ccfgmaxignitionadvance = "maxignitionadvance";

		private const string ccfgmasterpollenabled = "masterpollenabled";
		private const string ccfgpollgraphspeed = "pollgraphspeed";
		private const string ccfgcheckforecuerrors = "checkforecuerrors";
		private const string ccfgcheckforecuerrorstime = "checkforecuerrorstime";

		/// <summary>
		/// Keys for window size and position; the default size constants above are 1027 by 763.
		/// </summary>
		private const string ccfgappwidth = "appwidth";
		private const string ccfgappheight = "appheight";
		private const string ccfgappX = "appX";
		private const string ccfgappY = "appY";

		/// <summary>
		/// Each charted value has the same eleven keys, differing only by prefix. The logging
		/// strings end in "logging", not "loggingenabled" as the constant names do, and the
		/// injector duration keys lack "horizontal". Because the strings are used by value, their
		/// text, not the constant names, is what identifies a setting.
		/// </summary>
		private const string ccfgbatteryvoltagename = "batteryvoltagename";
		private const string ccfgbatteryvoltageloggingenabled = "batteryvoltagelogging";
		private const string ccfgbatteryvoltagechartmode = "batteryvoltagechartmode";
		private const string ccfgbatteryvoltageavglineviewable = "batteryvoltageavglineviewable";
		private const string ccfgbatteryvoltageavglinetotal = "batteryvoltageavglinetotal";
		private const string ccfgbatteryvoltagehorizlines = "batteryvoltagehorizlines";
		private const string ccfgbatteryvoltagevertlines = "batteryvoltagevertlines";
		private const string ccfgbatteryvoltageupdatetime = "batteryvoltageupdatetime";
		private const string ccfgbatteryvoltagetimermode = "batteryvoltagetimermode";
		private const string ccfgbatteryvoltagegraphspacing = "batteryvoltagegraphspacing";
		private const string ccfgbatteryvoltagemaxentries = "batteryvoltagemaxentries";

		private const string ccfgairtempname = "airtempname";
		private const string ccfgairtemploggingenabled = "airtemplogging";
		private const string ccfgairtempchartmode = "airtempchartmode";
		private const string ccfgairtempavglineviewable = "airtempavglineviewable";
		private const string ccfgairtempavglinetotal = "airtempavglinetotal";
		private const string ccfgairtemphorizlines = "airtemphorizlines";
		private const string ccfgairtempvertlines = "airtempvertlines";
		private const string ccfgairtempupdatetime = "airtempupdatetime";
		private const string ccfgairtemptimermode = "airtemptimermode";
		private const string ccfgairtempgraphspacing = "airtempgraphspacing";
		private const string ccfgairtempmaxentries = "airtempmaxentries";

		private const string ccfgwatertempname = "watertempname";
		private const string ccfgwatertemploggingenabled = "watertemplogging";
		private const string ccfgwatertempchartmode = "watertempchartmode";
		private const string ccfgwatertempavglineviewable = "watertempavglineviewable";
		private const string ccfgwatertempavglinetotal = "watertempavglinetotal";
		private const string ccfgwatertemphorizlines = "watertemphorizlines";
		private const string ccfgwatertempvertlines = "watertempvertlines";
		private const string ccfgwatertempupdatetime = "watertempupdatetime";
		private const string ccfgwatertemptimermode = "watertemptimermode";
		private const string ccfgwatertempgraphspacing = "watertempgraphspacing";
		private const string ccfgwatertempmaxentries = "watertempmaxentries";

		private const string ccfgMAPname = "MAPname";
		private const string ccfgMAPloggingenabled = "MAPlogging";
		private const string ccfgMAPchartmode = "MAPchartmode";
		private const string ccfgMAPavglineviewable = "MAPavglineviewable";
		private const string ccfgMAPavglinetotal = "MAPavglinetotal";
		private const string ccfgMAPhorizlines = "MAPhorizlines";
		private const string ccfgMAPvertlines = "MAPvertlines";
		private const string ccfgMAPupdatetime = "MAPupdatetime";
		private const string ccfgMAPtimermode = "MAPtimermode";
		private const string ccfgMAPgraphspacing = "MAPgraphspacing";
		private const string ccfgMAPmaxentries = "MAPmaxentries";

		private const string ccfgthrottleanglename = "throttleanglename";
		private const string ccfgthrottleangleloggingenabled = "throttleanglelogging";
		private const string ccfgthrottleanglechartmode = "throttleanglechartmode";
		private const string ccfgthrottleangleavglineviewable = "throttleangleavglineviewable";
		private const string ccfgthrottleangleavglinetotal = "throttleangleavglinetotal";
		private const string ccfgthrottleanglehorizlines = "throttleanglehorizlines";
		private const string ccfgthrottleanglevertlines = "throttleanglevertlines";
		private const string ccfgthrottleangleupdatetime = "throttleangleupdatetime";
		private const string ccfgthrottleangletimermode = "throttleangletimermode";
		private const string ccfgthrottleanglegraphspacing = "throttleanglegraphspacing";
		private const string ccfgthrottleanglemaxentries = "throttleanglemaxentries";

		private const string ccfgRPMname = "RPMname";
		private const string ccfgRPMloggingenabled = "RPMlogging";
		private const string ccfgRPMchartmode = "RPMchartmode";
		private const string ccfgRPMavglineviewable = "RPMavglineviewable";
		private const string ccfgRPMavglinetotal = "RPMavglinetotal";
		private const string ccfgRPMhorizlines = "RPMhorizlines";
		private const string ccfgRPMvertlines = "RPMvertlines";
		private const string ccfgRPMupdatetime = "RPMupdatetime";
		private const string ccfgRPMtimermode = "RPMtimermode";
		private const string ccfgRPMgraphspacing = "RPMgraphspacing";
		private const string ccfgRPMmaxentries = "RPMmaxentries";

		private const string ccfginjectordurationname = "injectordurationname";
		private const string ccfginjectordurationloggingenabled = "injectordurationlogging";
		private const string ccfginjectordurationchartmode = "injectordurationchartmode";
		private const string ccfginjectordurationavglineviewable = "injectordurationavglineviewable";
		private const string ccfginjectordurationavglinetotal = "injectordurationavglinetotal";
		private const string ccfginjectordurationhorizlines = "injectordurationhorizlines";
		private const string ccfginjectordurationvertlines = "injectordurationvertlines";
		private const string ccfginjectordurationupdatetime = "injectordurationupdatetime";
		private const string ccfginjectordurationtimermode = "injectordurationtimermode";
		private const string ccfginjectordurationgraphspacing = "injectordurationgraphspacing";
		private const string ccfginjectordurationmaxentries = "injectordurationmaxentries";

		private const string ccfgignitionadvancename = "ignitionadvancename";
		private const string ccfgignitionadvanceloggingenabled = "ignitionadvancelogging";
		private const string ccfgignitionadvancechartmode = "ignitionadvancechartmode";
		private const string ccfgignitionadvanceavglineviewable = "ignitionadvanceavglineviewable";
		private const string ccfgignitionadvanceavglinetotal = "ignitionadvanceavglinetotal";
		private const string ccfgignitionadvancehorizlines = "ignitionadvancehorizlines";
		private const string ccfgignitionadvancevertlines = "ignitionadvancevertlines";
		private const string ccfgignitionadvanceupdatetime = "ignitionadvanceupdatetime";
		private const string ccfgignitionadvancetimermode = "ignitionadvancetimermode";
		private const string ccfgignitionadvancegraphspacing = "ignitionadvancegraphspacing";
		private const string ccfgignitionadvancemaxentries = "ignitionadvancemaxentries";

		byte PortA_DataReg;

		private CheckedListBox clbAvailable_Comm_Ports;
		private Button btnSelect_Comm_Port;
		private ToolTip toolTip1;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel tsslIsoCode;
		private ToolStripStatusLabel tsslECUInitialized;
		private ToolStripStatusLabel tsslComms;
		private GroupBox gbStatus;
		private RichTextBox rtbStatus;
		private GroupBox gbPIDs;
		/// <summary>
		/// Eight values each have a text box, label, check box, group box and PerfChart: battery
		/// voltage, throttle angle, MAP, air and water temperature, RPM, horizontal injector
		/// duration and ignition advance. Trimmer position, the fuel trims, start enrichment,
		/// horizontal injection timing and vertical injector duration have a text box, label and
		/// check box but no chart.
		/// </summary>
		private TextBox tbBatteryVoltage;
		private Label lblBatteryVoltage;
		private TextBox tbThrottleAngle;
		private Label lblThrottleAngle;
		private TextBox tbMAP;
		private Label lblMAP;
		private TextBox tbAirTemp;
		private Label lblAirTemp;
		private TextBox tbWaterTemp;
		private Label lblWaterTemp;
		private TextBox tbTrimmerPos;
		private Label lblTPSTrim;
		private TextBox tbRPM;
		private Label lblRPM;
		private TextBox tbHorizontalInjectorDuration;
		private Label lblHorizontalInjectorDuration;
		private TextBox tbIgnitionAdvance;
		private Label lblIgnitionAdvance;
		private ToolStripStatusLabel tsslRepairCode;
		private NumericUpDown nudPollSpeed;
		private ToolStripStatusLabel tsslLicense;
		private GroupBox gbBatteryVoltageGraph;
		private MitaTix.PerfChart pcBatteryVoltage;
		private GroupBox gbMAPGraph;
		private MitaTix.PerfChart pcMAP;
		private GroupBox gbWaterTempGraph;
		private MitaTix.PerfChart pcWaterTemp;
		private GroupBox gbAirTempGraph;
		private MitaTix.PerfChart pcAirTemp;
		private GroupBox gbThrottleAngleGraph;
		private MitaTix.PerfChart pcThrottleAngle;
		private GroupBox gbRPMGraph;
		private MitaTix.PerfChart pcRPM;
		private GroupBox gbHorizontalInjectorDuationGraph;
		private MitaTix.PerfChart pcHorizontalInjectorDuration;
		private GroupBox gbIgnitionAdvanceGraph;
		private MitaTix.PerfChart pcIgnitionAdvance;
		private GroupBox gbScanTimes;
		private TextBox tbPollECU;
		private TextBox tbFuelTrim;
		private Label lblFuelTrim;
		private TextBox tbStartEnrichment;
		private Label lblStartEnrichment;
		private TextBox tbFuelTrimPowerOn;
		private Label lblFuelTrimPowerOn;
		private TextBox tbHorizontalInjectionTiming;
		private Label lblHorizontalInjectionTiming;
		private GroupBox gbPollGraphSpeed;
		private CheckBox cbMAP;
		private CheckBox cbThrottleAngle;
		private CheckBox cbBatteryVoltage;
		private TextBox tbVerticalInjectorDuration;
		private Label lblVerticalInjectorDuration;
		private CheckBox cbRPM;
		private CheckBox cbVerticalInjectorDuration;
		private CheckBox cbStartEnrichment;
		private CheckBox cbFuelTrimRaw;
		private CheckBox cbHorizontalInjectorDuration;
		private CheckBox cbTPSTrim;
		private CheckBox cbWaterTemp;
		private CheckBox cbAirTemp;
		private CheckBox cbHorizontalInjectionTiming;
		private CheckBox cbFuelTrimPowerOn;
		private CheckBox cbIgnitionAdvance;
		private Label lblMS;
		private GroupBox gbDiagnostics;
		private CheckBox cbDTFuelPump;
		private CheckBox cbMasterPollingEnabled;
		private CheckBox cbDTHorizontalInjectorTest;
		private CheckBox cbDTCoil2;
		private CheckBox cbDTCoil1;
		private CheckBox cbDTClearErrors;
		private CheckBox cbDTVerticalInjector;
		private CheckBox cbDTTach;
		/// <summary>
		/// As a Windows Forms timer, its Tick runs on the UI thread; it pairs by name with the
		/// 10000 ms interval constant above.
		/// </summary>
		private System.Windows.Forms.Timer check_for_errors_timer;
		private SplitContainer scGraphsHorizontal;
		private GroupBox gbGraphs;
		private SplitContainer scGraphsTop;
		private SplitContainer scGraphsTopLeft;
		private SplitContainer scGraphsTopRight;
		private SplitContainer scGraphsBottom;
		private SplitContainer scGraphsBottomLeft;
		private SplitContainer scGraphsBottomRight;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem tsmiFile;
		private ToolStripMenuItem tsmiFileExit;
		private ToolStripMenuItem tsmiEdit;
		private ToolStripMenuItem tsmiEditClearHistory;
		private ToolStripMenuItem tsmiGraphs;
		private ToolStripMenuItem tsmiGraphsPauseAll;
		private ToolStripMenuItem tsmiGraphsUnpauseAll;
		private ToolStripMenuItem tsmiGraphsClearAll;
		private ToolStripMenuItem tsmiGraphsStartAll;
		private ToolStripMenuItem tsmiGraphsStopAll;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem tsmiGraphsAlarms;
		private GroupBox gbAlarms;
		private RichTextBox rtbAlarms;
		private ToolStripMenuItem tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster;
		private ToolStripMenuItem tsmiGraphsAlarmsDeleteAllAlarms;
		private ToolStripMenuItem tsmiGraphsAlarmsShowAllAlarmSetpoints;
		private ToolStripMenuItem tsmiGraphsAlarmsHideAllAlarmSetpoints;
		private ToolStripMenuItem tsmiECU;
		private ToolStripMenuItem tsmiECUErrors;
		private ToolStripMenuItem tsmiECUErrorsCheckForECUErrorsAtInit;
		private ToolStripMenuItem tsmiECUErrorsCheckForECUErrors;
		private ToolStripMenuItem tsmiECUDump;
		private ToolStripMenuItem tsmiECUTDW;
		private ToolStripMenuItem tsmiECUTDWDisplay;
		private ToolStripMenuItem tsmiECUShowECUFlags;
		private ToolStripMenuItem tsmiECUShowFGSTATFlags;
		private ToolStripMenuItem tsmiECUGlobalTrim;
		private ToolStripMenuItem tsmiECUDisableTrim;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem tsmiECUDumpEEPROM;
		private ToolStripMenuItem tsmiECUDumpByte;
		private ToolStripMenuItem tsmiDebug;
		private ToolStripMenuItem tsmiDebugStart;
		private ToolStripMenuItem tsmiDebugStop;
		private ToolStripMenuItem tsmiDebugAutomaticallyStart;
		private ToolStripMenuItem tsmiECUHotConnect;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripMenuItem tsmiHighSpeedDataLogging;
		private ToolStripStatusLabel tsslHighSpeedDataLogging;
		private ToolStripMenuItem tsmiView;
		private ToolStripMenuItem tsmiViewHighSpeedDataLog;
		private ToolStripMenuItem tsmiECUHotConnectSlow;
		private ToolStripMenuItem tsmiECUHotConnectFast;

        internal BitArray ECUFlags
        {
            // Returns the held ecuflags array without a request to the ECU, unlike
            // RALSADEXGlobalTrims. Callers get the same BitArray instance, so changes they make to
            // it are visible through this property.
            get { return this.ecuflags; }
        }
        /// <summary>
        /// Refreshes and returns the global-trim bit array. When ECU_Initialized is
        /// DialogResult.Yes, it raises get_tdwglobaltrims, waits until that flag is false again and
        /// returns tdwglobaltrims. In any other state it returns the array already held without any
        /// request. Its indexes are the ctdwglobaltrims_* bit positions.
        /// </summary>
        internal BitArray RALSADEXGlobalTrims
		{
			get
			{
				if (this.serial_comms.ECU_Initialized == DialogResult.Yes)
				{
					this.get_tdwglobaltrims = true;
					// Application.DoEvents keeps processing window messages, timer ticks and
					// clicks during the wait, so their handlers can run before this getter
					// returns.
					while (this.get_tdwglobaltrims == true) { Application.DoEvents(); }
					return this.tdwglobaltrims;
				}
				else return this.tdwglobaltrims;
			}
		}
		/// <summary>
		/// Reads the global fuel trim byte with one send-and-reply handshake. It returns 128 when
		/// either the send or the reply failed, so a result of 128 alone does not prove success;
		/// the caller can check TransmitByteResult and ReceivedByteResult afterwards.
		/// </summary>
		internal byte RALSADEXGlobalFuelTrimValue
		{
			get
			{
				// byte_to_receive_expected and byte_to_send are loaded before send_byte is raised,
				// so both are already in place when send_byte triggers the exchange.
				this.byte_to_receive_expected = true;
				this.byte_to_send = cGlobalFuelTrimGet;
				this.send_byte = true;
				// The wait ends only when send_byte is set back to false; the two result flags and
				// byte_to_receive are read after that.
				while (this.send_byte == true) { Application.DoEvents(); }
				// Example: a send that succeeds with no reply leaves byte_to_send_result true and
				// byte_to_receive_result false, so 128 is returned. With both flags true and a
				// reply of 0x90, the getter returns 0x90 (144).
				if ((this.byte_to_send_result == false) || (this.byte_to_receive_result == false)) return 128;
				else return this.byte_to_receive;
			}
		}
		/// <summary>
		/// Same request/reply handshake as RALSADEXGlobalFuelTrimValue, using
		/// cGlobalVertCylTrimGet. Unlike RALSADEXGlobalTrims, it does not check ECU_Initialized
		/// first.
		/// </summary>
		internal byte RALSADEXGlobalVertCylTrimValue
		{
			get
			{
				this.byte_to_receive_expected = true;
				this.byte_to_send = cGlobalVertCylTrimGet;
				this.send_byte = true;
				while (this.send_byte == true) { Application.DoEvents(); }
				if ((this.byte_to_send_result == false) || (this.byte_to_receive_result == false)) return 128;
				else return this.byte_to_receive;
			}
		}
		/// <summary>
		/// Spark trim value, read through the same handshake with cGlobalSparkTrimGet (0xC4) and
		/// the same 128 fallback. As with the fuel trim, no ECU_Initialized check comes before the
		/// request.
		/// </summary>
		internal byte RALSADEXGlobalSparkTrimValue
		{
			get
			{
				this.byte_to_receive_expected = true;
				this.byte_to_send = cGlobalSparkTrimGet;
				this.send_byte = true;
				while (this.send_byte == true) { Application.DoEvents(); }
				if ((this.byte_to_send_result == false) || (this.byte_to_receive_result == false)) return 128;
				else return this.byte_to_receive;
			}
		}
		/// <summary>
		/// Timing trim value, read through cGlobalTimingTrimGet (0xCD). Here too, 128 stands both
		/// for a failed exchange and for a genuine reply of 128.
		/// </summary>
		internal byte RALSADEXGlobalTimingTrimValue
		{
			get
			{
				this.byte_to_receive_expected = true;
				this.byte_to_send = cGlobalTimingTrimGet;
				this.send_byte = true;
				while (this.send_byte == true) { Application.DoEvents(); }
				if ((this.byte_to_send_result == false) || (this.byte_to_receive_result == false)) return 128;
				else return this.byte_to_receive;
			}
		}
		/// <summary>
		/// These read-only getters expose what the last exchange left in the shared fields, so they
		/// reflect whichever request ran most recently, including one started by the trim value
		/// properties above.
		/// </summary>
		internal bool TransmitByteResult
		{
			get { return this.byte_to_send_result; }
		}
		internal bool ReceivedByteResult
		{ get { return this.byte_to_receive_result; } }
		internal byte ReceivedByte
		{ get { return this.byte_to_receive; } }
		/// <summary>
		/// The only read-write member here. Setting it to true before triggering a send marks a
		/// request that expects a one-byte reply, as the trim value getters do with the field
		/// directly.
		/// </summary>
		internal bool ReceivedByteExpected
		{
			get { return this.byte_to_receive_expected; }
			set { this.byte_to_receive_expected = value; }
		}

		//
		// Properties
		//
		internal BitArray RALSADEXDisableTrims
		{
			// Same pattern as RALSADEXGlobalTrims, using get_tdwdisabletrims and tdwdisabletrims;
			// its indexes are the ctdwdisabletrims_* bit positions.
			get
			{
				// Only an initialized ECU is asked; in any other state the array held from earlier
				// is returned unchanged.
				if (this.serial_comms.ECU_Initialized == DialogResult.Yes)
				{
					this.get_tdwdisabletrims = true;
					// Waits for the serial side to clear get_tdwdisabletrims after refreshing
					// tdwdisabletrims. It has the same re-entrancy and never-cleared hang risks as
					// RALSADEXGlobalTrims.
					while (this.get_tdwdisabletrims == true) { Application.DoEvents(); }
					// Returned only once the flag is false again, so the array holds the refresh
					// just requested.
					return this.tdwdisabletrims;
				}
				else return this.tdwdisabletrims;
			}
		}
	}
}
