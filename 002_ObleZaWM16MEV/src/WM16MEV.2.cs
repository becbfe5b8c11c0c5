/*
 * Builds the main window of an ECU tool. The constructor wires a SerialComms object's receive,
 * send and message events to this form, builds the lookup lists for diagnostics, error labels and
 * splitters, and creates working folders beside the executable. Load reads the configuration file
 * first, because chart names and window settings come from it, then attaches alarm handlers to
 * every chart and opens a DirectSound device. Menu handlers enable ECU actions from shared flags
 * such as dump_EEPROM, dump_Byte, highspeeddataloggingactive and the ecuflags bits. Closing saves
 * the configuration, detaches events and stops each worker thread before releasing the serial
 * link.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.DirectSound;
using MitaTix;

namespace ObleZa.WM16MEV
{
    public partial class WM16MEV : Form
    {
        #region Fields
        bool loaded = false;
        /// <summary>
        /// Created in the constructor and set to null only at the end of FormClosing. The menu
        /// handlers read ECU_Initialized and CommPortIsOpen from it without a null check, so it
        /// must exist whenever a menu can open.
        /// </summary>
        SerialComms serial_comms = null;
        /// <summary>
        /// poll_ecu_data, update_values and dt_termination_listener are each aborted and waited on,
        /// in that order, when the form closes.
        /// </summary>
        private Thread poll_ecu_data = null;
        private bool abort_poll_ecu_data = false;
        private Thread update_values = null;
        Thread dt_termination_listener = null;

        /// <summary>
        /// While true, most ECU menu items are disabled when their menu opens; the high-speed
        /// logging item itself is not.
        /// </summary>
        bool highspeeddataloggingactive = false;
        Thread high_speed_data_logging = null;
        bool high_speed_data_logging_abort = false;
        int high_speed_data_logging_number_of_channels = 0;
        bool numberofhighspeedchannelsinitialized = false;
        HighSpeedDataLogging frmhsdl_viewer = null;
        HighSpeedDataLogging frmhsdl_logger = null;
        bool viewhighspeeddatalogging = false;
        Dialog dialog = null;
        /// <summary>
        /// When non-null at close, this worker is cancelled, waited on and disposed.
        /// </summary>
        BackgroundWorker bwCommsInit = null;

        /// <summary>
        /// Set to true at the start of FormClosing and not cleared anywhere in this class.
        /// </summary>
        bool form_closing = false;

        // Data
        byte[] repair_code = null;
        List<Byte> bytes_received = null;
        /// <summary>
        /// Default maximum values for the charted readings, kept as floats alongside the readings
        /// further down.
        /// </summary>
        float max_battery_voltage = 14.0f;
        float max_air_temp = 60.0f;
        float max_water_temp = 60.0f;
        float max_MAP = 750.0f;
        float max_throttle_angle = 115.0f;
        float max_rpm = 13000.0f;
        float max_injector_duration = 15.0f;
        float max_ignition_advance = 55.0f;
        /// <summary>
        /// perfcharts, perfchartsnames and the first eight entries of pccbs are parallel lists: the
        /// same index names the same reading. Start All and Stop All depend on that order.
        /// </summary>
        List<PerfChart> perfcharts = null;
        List<string> perfchartsnames = null;
        /// <summary>
        /// splitters and splitter_defaults pair by index; both are filled in the constructor.
        /// </summary>
        List<SplitContainer> splitters = null;
        List<int> splitter_defaults = null;
        List<CheckBox> pccbs = null;
        #endregion

        #region Known Values From ECU
        float battery_voltage = 0;
        float pc_battery_voltage = 0;
        float throttle_angle = 0;
        float pc_throttle_angle = 0;
        float manifold_absolute_pressure = 0;
        float pc_manifold_absolute_pressure = 0;
        float air_temp = 0;
        float pc_air_temp = 0;
        float water_temp = 0;
        float pc_water_temp = 0;
        float trimmer_position = 0;
        float rpm = 0;
        float pc_rpm = 0;
        float rpm_instantaneous = 0;
        byte[] rpm_bytes = null;
        Int16 irpm = 0;
        float horizontal_fuel_value = 0;
        float vertical_fuel_value = 0;
        float horizontal_injector_duration = 0;
        float pc_horizontal_injector_duration = 0;
        float vertical_injector_duration = 0;
        float pc_vertical_injector_duration = 0;
        byte[] horizontal_injector_duration_bytes = null;
        byte[] vertical_injector_duration_bytes = null;
        Int16 ihorizontal_injector_duration = 0;
        Int16 ivertical_injector_duration = 0;
        float horizontal_ignition_advance = 0;
        float pc_horizontal_ignition_advance = 0;
        float vertical_ignition_advance = 0;
        float pc_vertical_ignition_advance = 0;
        Int32 fuel_trim = 0;
        Int32 fuel_trim_power_on = 0;
        Int32 start_enrichment = 0;
        Int32 horizontalinjectiontiming = 0;
        Int32 verticalinjectiontiming = 0;
        Int32 crank_trigger_count = 0;
        byte PortD_DataReg = 0;
        Int32 spare2 = 0;

        #region Errors
        byte FirstTimeSensorErrors = 0;
        byte FirstTimeOutputErrors = 0;
        byte FirstTimeFunctionErrors = 0;
        byte NonValidatedInputErrors = 0;
        byte SensorHiLowErrors = 0;
        byte NonValidatedOutputErrors = 0;
        byte OutputHiLowErrors = 0;
        byte NonValidatedFunctionalityErrors = 0;
        byte FunctionErrorFlags = 0;
        byte InjectorFlags = 0;
        byte Flag04 = 0;
        byte Flag10 = 0;
        byte Flag11 = 0;
        byte Flag13 = 0;
        byte Flag15 = 0;
        byte Flag17 = 0;
        byte Flag18 = 0;
        byte Flag20 = 0;
        byte Flag34 = 0;
        byte Flag35 = 0;
        byte O2Flags = 0;
        byte Flag01 = 0;
        byte Flag02 = 0;
        byte Flag03 = 0;
        byte Flag05 = 0;
        byte Flag06 = 0;
        byte Flag14 = 0;
        byte Flag22 = 0;
        #endregion

        #endregion

        #region Other stuff

        // Buffers
        StringBuilder sbtemp = null;
        string stemp = null;

        // Flags
        volatile bool master_poll_enable = true;

        #region Diagnostics
        /// <summary>
        /// Diagnostic state; DTcbs and DTcodes are filled in the constructor as parallel
        /// eight-entry lists.
        /// </summary>
        CheckBox diagnostic_test_in_progress = null;
        int diagnostic_test_result = 0;
        byte byte_to_transmit = 0;
        List<byte> DTcodes = null;
        List<CheckBox> DTcbs = null;
        #endregion

        #region ECU Flags
        /// <summary>
        /// Eight-bit flag sets, some with a get_ request flag beside them. Bits 0, 1, 2, 3 and 7 of
        /// ecuflags enable the TDW, Dump, Global Trim, Disable Trim and High-Speed Logging menu
        /// items.
        /// </summary>
        BitArray tdwdisabletrims = null;
        bool get_tdwdisabletrims = false;
        BitArray tdwglobaltrims = null;
        bool get_tdwglobaltrims = false;
        BitArray ecuflags = null;
        BitArray tdwflags = null;
        bool get_tdwflags = false;
        #endregion

        #region FGSTAT Flags
        byte fgstat = 0x00;
        #endregion

        #region ECU Functions

        #region Dump EEPROM
        /// <summary>
        /// dump_EEPROM works as both request and busy flag. The menu handler sets it, and it treats
        /// the dump as finished once the flag reads false again. EEPROM_contents stays null if no
        /// bytes were collected.
        /// </summary>
        bool dump_EEPROM = false;
        Int32 dump_EEPROM_byte_index = 0;
        byte[] EEPROM_contents = null;
        #endregion

        #region Dump Byte
        bool dump_Byte = false;
        #endregion

        #region Send Byte
        bool send_byte = false;
        byte byte_to_send = 0x00;
        bool byte_to_send_result = false;
        #endregion

        #region Receive Byte
        bool byte_to_receive_expected = false;
        byte byte_to_receive = 0x00;
        bool byte_to_receive_result = false;
        #endregion

        #endregion

        // Timers
        HighPrecisionTimer hpt_poll_ecu_data = null;

        // Settings
        bool check_for_ecu_errors_when_connected = true;
        /// <summary>
        /// Set to true as a request by the Check For ECU Errors menu item; it starts false.
        /// </summary>
        bool check_for_errors = false;
        #endregion

        #region ECU Errors
        /// <summary>
        /// The err_ and se_ bytes are reset to zero in the constructor, and their label lists are
        /// built there.
        /// </summary>
        byte err_co_inp = 0;
        byte err_co_out = 0;
        byte err_co_fun = 0;
        byte err_va_inp = 0;
        byte err_va_out = 0;
        byte err_va_fun = 0;
        List<string> err_co_va_inp_list = null;
        List<string> err_co_va_out_list = null;
        List<string> err_co_va_fun_list = null;

        byte se_co_inp = 0;
        byte se_co_out = 0;
        byte se_co_fun = 0;
        byte se_va_inp = 0;
        byte se_va_out = 0;
        byte se_va_fun = 0;
        List<string> se_co_va_inp_list = null;
        List<string> se_co_va_out_list = null;
        List<string> se_co_va_fun_list = null;
        #endregion

        #region Debug
        /// <summary>
        /// When non-null at close, FormClosing calls the Debug Stop handler before anything else is
        /// shut down.
        /// </summary>
        System.Diagnostics.Process dbgview = null;
        #endregion

        #region cfg
        string cfgfilepath = "";
        /// <summary>
        /// Maps each configuration key to a list of string values. The handlers here read and write
        /// element 0, so every key they use must already hold at least one value.
        /// </summary>
        Dictionary<string, List<string>> cfgfileentries = new Dictionary<string, List<string>>();
        #endregion

        #region sound
        /// <summary>
        /// Created and given its cooperative level in Load, not in the constructor.
        /// </summary>
        Device device = null;
        #endregion

        bool hasconnectedbefore = false;

        public WM16MEV()
        {
            // This static setting turns off the WinForms cross-thread check for every control in
            // the application. Control properties can then be set from threads other than the UI
            // thread without an InvalidOperationException.
            Control.CheckForIllegalCrossThreadCalls = false;

            InitializeComponent();

            rtbStatus.Clear();

            #region Comm
            serial_comms = new SerialComms();
            // New delegate instances are added here and removed in FormClosing. Delegate equality
            // compares target and method, so the later removal matches these subscriptions.
            serial_comms.OnReceiveData += new SerialComms.Receiving(ReceivingData);
            serial_comms.OnSendData += new SerialComms.Sending(SendingData);
            // ShowMessage is a static event, so the class keeps a reference to this form until
            // FormClosing removes the handler.
            SerialComms.ShowMessage += new SerialComms.Message(DisplayMessage);
            dialog = new Dialog();
            dialog.lblMessage.Text = "";
            #endregion

            #region StatusBar initial display
            tsslIsoCode.Text = ciso_code;
            // Shows Yes only when ECU_Initialized equals DialogResult.Yes; every other value shows
            // No.
            tsslECUInitialized.Text = cecu_initialized + (serial_comms.ECU_Initialized == DialogResult.Yes ? "Yes" : "No");
            tsslRepairCode.Text = crepair_code;
            UpdateAvailableCommPorts();
            #endregion

            #region Timers
            // The polling timer is created and then stopped at once, so nothing is polled until it
            // is started.
            hpt_poll_ecu_data = new HighPrecisionTimer();
            hpt_poll_ecu_data.Timer(HighPrecisionTimer.HPT.Stop);
            #endregion

            #region ECU Functions
            diagnostic_test_in_progress = null;
            EEPROM_contents = null;
            tdwdisabletrims = new BitArray(8, false);
            get_tdwdisabletrims = false;
            tdwglobaltrims = new BitArray(8, false);
            get_tdwglobaltrims = false;
            ecuflags = new BitArray(8, false);
            tdwflags = new BitArray(8, false);
            get_tdwflags = false;
            #endregion

            #region Diagnostic Stuff
            // This is the list of all available diagnostics
            DTcbs = new List<CheckBox>
            {
                cbDTFuelPump,
                cbDTHorizontalInjectorTest,
                cbDTCoil1,
                cbDTCoil2,
                cbDTClearErrors,
                null,
                cbDTTach,
                cbDTVerticalInjector
            };

            // This disables all those which are not null
            foreach (CheckBox cb in DTcbs)
            {
                // The null entry keeps DTcbs aligned by index with DTcodes, so index 5 pairs 0x85
                // with no checkbox. The null check stops that slot from throwing while every real
                // box is disabled.
                if (cb != null)
                    cb.Enabled = false;
            }

            // Each code pairs by position with the checkbox at the same index in DTcbs.
            DTcodes = new List<byte>
            {
                0x80,
                0x81,
                0x82,
                0x83,
                0x84,
                0x85,
                0x86,
                0x87
            };
            #endregion

            #region ECU Errors
            err_co_fun = 0x00;
            err_co_inp = 0x00;
            err_co_out = 0x00;
            err_va_fun = 0x00;
            err_va_inp = 0x00;
            err_va_out = 0x00;
            // The three err_ label lists hold eight strings each. The three se_ lists further down
            // hold sixteen each.
            err_co_va_inp_list = new List<string>
                {
                    "Throttle Position Sensor",
                    "Barometric pressure Sensor",
                    "Lambda Probe (KO2 outside range)",
                    "Water Temperature Sensor",
                    "Air Temperature Sensor",
                    "Battery Voltage",
                    "Estimate Error Steps (NU)",
                    "Not used"
                };
            err_co_va_out_list = new List<string>
                {
                    "Injector",
                    "Ignition Coil 1",
                    "Ignition Coil 2",
                    "ICV",
                    "Charcoal Canister",
                    "Air Conditioner",
                    "Fuel Pump",
                    "Relay (NU)"
                };
            err_co_va_fun_list = new List<string>
                {
                    "Calibration",
                    "RAM",
                    "EPROM (ROM)",
                    "EEPROM",
                    "uC (Microcontroller)",
                    "RPM / TDC Sensor",
                    "Not used",
                    "Not used"
                };

            se_co_fun = 0x00;
            se_co_inp = 0x00;
            se_co_out = 0x00;
            se_va_fun = 0x00;
            se_va_inp = 0x00;
            se_va_out = 0x00;
            se_co_va_inp_list = new List<string>
                {
                    "Throttle Position Sensor shorted to Gnd",
                    "Throttle Position Sensor shorted to Vbatt",
                    "Barometric pressure Sensor shorted to Vbatt",
                    "Barometric pressure Sensor shorted to Gnd",
                    "Not used",
                    "Not used",
                    "Water Temperature Sensor shorted to Gnd",
                    "Water Temperature Sensor shorted to Vbatt",
                    "Air Temperature Sensor shorted to Gnd",
                    "Air Temperature Sensor shorted to Vbatt",
                    "Vbatt larger than upper threshold",
                    "Vbatt lower than lower threshold",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used"
                };

            se_co_va_out_list = new List<string>
                {
                    "Injector Short circuited",
                    "Injector Open circuited",
                    "Coil 1 Shorted to Vbatt",
                    "Coil 1 Shorted to Gnd",
                    "Coil 2 Shorted to Vbatt",
                    "Coil 2 Shorted to Gnd",
                    "ICV Stepper Motor Short circuited",
                    "ICV Stepper Motor Open Circuited",
                    "Charcoal Canister shorted to Vbatt",
                    "Charcoal Canister shorted to Gnd",
                    "Air Conditioner shorted to Vbatt",
                    "Air Conditioner shorted to Gnd",
                    "Fuel pump shorted to Vbatt",
                    "Fuel pump shorted to Gnd",
                    "Generic Relay shorted to Vbatt",
                    "Generic Relay shorted to Gnd"
                };

            se_co_va_fun_list = new List<string>
                {
                    "Calibration Parameters too Rich",
                    "Calibration Parameters too Lean",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used",
                    "Not used"
                };

            // Starts false so no error check is requested until the menu item or other code sets
            // it.
            check_for_errors = false;
            #endregion

            #region Splitter
            // Pairs by index with splitter_defaults: scGraphsBottom takes 490, scGraphsBottomLeft
            // 245 and scGraphsHorizontal takes chorizontalsplitterdistance.
            splitters = new List<SplitContainer>
            {
                scGraphsBottom,
                scGraphsBottomLeft,
                scGraphsBottomRight,
                scGraphsTop,
                scGraphsTopLeft,
                scGraphsTopRight,
                scGraphsHorizontal
            };

            splitter_defaults = new List<int>
            {
                490, 245, 246, 490, 245, 246, chorizontalsplitterdistance
            };

            SetSplittersCMSs();
            #endregion

            #region Sound and Picture Folders
            // Three working folders live under the executable's folder and are created if missing.
            // Later file operations in them therefore find the folder present.
            soundfolderpath = Application.StartupPath + "\\Sounds";
            if (!Directory.Exists(soundfolderpath))
                Directory.CreateDirectory(soundfolderpath);
            picturesfolderpath = Path.Combine(Application.StartupPath, "Pictures");
            if (!Directory.Exists(picturesfolderpath))
                Directory.CreateDirectory(picturesfolderpath);
            dataloggingfolderpath = Application.StartupPath + "\\DataLogging";
            if (!Directory.Exists(dataloggingfolderpath))
                Directory.CreateDirectory(dataloggingfolderpath);
            #endregion
        }

        #region Initialization/Misc

        #region Application Closing
        /// <summary>
        /// Occurs when the Form has been closed
        /// Main thread code for closing shut down all non-main threads before the forms' closing event has completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WM16MEV_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Shutdown runs in a fixed order: stop debugging, detach the static message event,
            // save settings and clear the port check. Then it stops the serial link, the init
            // worker and each thread, and finally destroys the serial object and the form's own
            // resources.
            form_closing = true;
            if (dbgview != null)
                tsmiDebugStop_Click(null, null);
            // Detached before the closing messages below. They still appear because DisplayMessage
            // is called directly, not through the event.
            SerialComms.ShowMessage -= new SerialComms.Message(DisplayMessage);
            if (e.CloseReason == CloseReason.UserClosing)
                DisplayMessage("User asked form to close...", true, true);
            else
                DisplayMessage("Closing form...", true, true);

            // Saved while cfgfileentries holds the latest size, position and option values written
            // by the other handlers.
            WriteCfgFile();

            // SelectedIndex is -1 when no port is selected, so the uncheck runs only for a real
            // list item.
            if (clbAvailable_Comm_Ports.SelectedIndex > -1)
                clbAvailable_Comm_Ports.SetItemChecked(clbAvailable_Comm_Ports.SelectedIndex, false);

            // Serial Communications
            if (serial_comms != null)
            {
                // Once these handlers are removed, later receive or send events from the serial
                // object no longer call into this form.
                serial_comms.OnReceiveData -= new SerialComms.Receiving(ReceivingData);
                serial_comms.OnSendData -= new SerialComms.Sending(SendingData);
                serial_comms.Abort();
            }
            if (bwCommsInit != null)
            {
                // CancelAsync only requests cancellation. BackgroundWorker clears IsBusy in a
                // completion callback posted back to this UI thread, which is why the loop pumps
                // messages instead of blocking. Any exception while waiting or disposing is
                // ignored.
                bwCommsInit.CancelAsync();
                try
                {
                    while (bwCommsInit.IsBusy)
                        Application.DoEvents();

                    bwCommsInit.Dispose();
                    bwCommsInit = null;
                }
                catch (Exception)
                { }
            }

            // Polling
            if (poll_ecu_data != null)
            {
                // Abort raises a ThreadAbortException in the thread. Pumping messages while
                // waiting keeps the UI thread working through its queue until IsAlive turns false.
                poll_ecu_data.Abort();
                while (poll_ecu_data.IsAlive)
                    Application.DoEvents();
                poll_ecu_data = null;
            }

            // UI
            if (update_values != null)
            {
                update_values.Abort();
                while (update_values.IsAlive)
                    Application.DoEvents();
                update_values = null;
            }

            // Termination Listener
            if (dt_termination_listener != null)
            {
                dt_termination_listener.Abort();
                while (dt_termination_listener.IsAlive)
                    Application.DoEvents();
                dt_termination_listener = null;
            }
            // Destroyed only after all three threads and the worker have stopped.
            if (serial_comms != null)
            {
                serial_comms.Destroy();
                serial_comms = null;
            }
            this.Destroy();
        }
        #endregion

        #region Application Closed
        private void WM16MEV_FormClosed(object sender, FormClosedEventArgs e)
        {
            DisplayMessage("Exiting...", true, true);
        }
        #endregion

        #region Get App String
        /// <summary>
        /// GetEXEVersion supplies the version suffix. The same string becomes the window title and
        /// the first status message in Load.
        /// </summary>
        string GetAppString()
        {
            return "Weber-Marelli 1.6M ECU Tools by ObleZa v" + GetEXEVersion();
        }
        #endregion

        #region Load
        private void WM16MEV_Load(object sender, EventArgs e)
        {
            // Hide the form until load completes
            this.Visible = false;

            #region cfgfile
            // Read first, because the chart names below and the form settings applied later are
            // taken from cfgfileentries.
            ReadCfgFile();
            #endregion

            #region Update Charts
            // Order matters: index i of perfcharts, perfchartsnames and pccbs must name the same
            // reading.
            perfcharts = new List<PerfChart>
            {
                pcAirTemp,
                pcBatteryVoltage,
                pcIgnitionAdvance,
                pcHorizontalInjectorDuration,
                pcMAP,
                pcRPM,
                pcThrottleAngle,
                pcWaterTemp
            };

            // Each name is element 0 of its configuration entry, so a key whose list is empty
            // would throw here.
            perfchartsnames = new List<string>
            {
                GetCfgFileEntry(ccfgairtempname)[0],
                GetCfgFileEntry(ccfgbatteryvoltagename)[0],
                GetCfgFileEntry(ccfgignitionadvancename)[0],
                GetCfgFileEntry(ccfginjectordurationname)[0],
                GetCfgFileEntry(ccfgMAPname)[0],
                GetCfgFileEntry(ccfgRPMname)[0],
                GetCfgFileEntry(ccfgthrottleanglename)[0],
                GetCfgFileEntry(ccfgwatertempname)[0]
            };

            // Each chart's Tag holds the display name read from the configuration.
            for (int i = 0; i < perfcharts.Count; i++)
                perfcharts[i].Tag = perfchartsnames[i];

            // The first eight boxes match perfcharts by index. The last six have no chart in
            // perfcharts, so the Start All and Stop All menu items never touch them.
            pccbs = new List<CheckBox>
            {
                cbAirTemp,
                cbBatteryVoltage,
                cbIgnitionAdvance,
                cbHorizontalInjectorDuration,
                cbMAP,
                cbRPM,
                cbThrottleAngle,
                cbWaterTemp,

                cbFuelTrimPowerOn,
                cbFuelTrimRaw,
                cbHorizontalInjectionTiming,
                cbVerticalInjectorDuration,
                cbStartEnrichment,
                cbTPSTrim
            };

            SetPCCMSs();
            #endregion

            #region Update Tooltips
            // The loop below appends its help text to whatever tooltip each chart already has, so
            // running that loop a second time would repeat the text.
            UpdateFormFromCfgFile();

            foreach (PerfChart pc in perfcharts)
            {
                // Add to tooltips
                toolTip1.SetToolTip(pc, toolTip1.GetToolTip(pc) + "\r\n\r\nRight click for options\r\n\r\n" +
                    "Upper left V = max visible value\r\n" +
                    "Upper left A = max value of all values\r\n" +
                    "Bottom left V = min visible value\r\n" +
                    "Bottom left A = min value of all values\r\n" +
                    "Top center V = average value of the visible values\r\n" +
                    "Top center A = average value of all values");

                // All charts share these four alarm handlers.
                pc.NewAlarm += new PerfChart.RaiseAlarm(pc_NewAlarm);
                pc.AlarmCleared += new PerfChart.RaiseAlarm(pc_AlarmCleared);
                pc.AlarmCompleted += new PerfChart.ClearAlarm(pc_AlarmCompleted);
                pc.AlarmDeleted += new PerfChart.ClearAlarm(pc_AlarmDeleted);
            }

            foreach (SplitContainer sc in splitters)
            {
                // Add to tooltips
                toolTip1.SetToolTip(sc, "Drag to resize slider\r\n\r\nRight click for options");
            }
            #endregion

            #region Sound
            // DirectSound needs a cooperative level tied to a window before use; Normal is set
            // here with this form as the owner.
            device = new Microsoft.DirectX.DirectSound.Device();
            device.SetCooperativeLevel(this, CooperativeLevel.Normal);
            #endregion

            #region Debug
            // The Debug menu is enabled only when Dbgview.exe is in the startup folder.
            tsmiDebug.Enabled = File.Exists(Application.StartupPath + "\\Dbgview.exe");
            #endregion

            this.Text = GetAppString();

            DisplayMessage(GetAppString(), true, true);

            frmhsdl_viewer = null;
            frmhsdl_logger = null;

            // Show the form - Load complete
            this.Visible = true;
        }
        #endregion

        #region Shown
        /// <summary>
        /// Shown is raised only the first time the form is displayed, so this warning appears once
        /// per run.
        /// </summary>
        private void WM16MEV_Shown(object sender, EventArgs e)
        {
            MessageBox.Show("Ensure ignition switch is in the OFF position!", "Start-up", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        #endregion

        #region ResizeEnd
        private void WM16MEV_ResizeEnd(object sender, EventArgs e)
        {
            // Width and height are stored as strings in element 0 of their keys, and WriteCfgFile
            // saves them at close. A missing key throws here, because this handler has no
            // try/catch.
            cfgfileentries[ccfgappwidth][0] = this.Width.ToString();
            cfgfileentries[ccfgappheight][0] = this.Height.ToString();
        }
        #endregion

        #region LocationChanged
        private void WM16MEV_LocationChanged(object sender, EventArgs e)
        {
            // A missing key throws KeyNotFoundException, and the empty catch drops it. A move made
            // before the entries exist is therefore not recorded.
            try
            {
                cfgfileentries[ccfgappX][0] = Location.X.ToString();
                cfgfileentries[ccfgappY][0] = Location.Y.ToString();
            }
            catch
            {
            }
        }
        #endregion

        #endregion

        #region Menu methods

        #region File menu

        #region Exit
        /// <summary>
        /// Occurs when the exit menu item is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiFileExit_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so exiting from the menu takes the same shutdown path as
            // closing the window.
            Close();
        }
        #endregion

        #endregion

        #region Edit menu

        #region Clear StatusBox
        /// <summary>
        /// Occurs when the clear status box is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmiEditClearHistory_Click(object sender, EventArgs e)
        {
            rtbStatus.Clear();
        }
        #endregion

        #region Edit menu - Graph controls

        #region Pause All
        private void tsmiGraphsPauseAll_Click(object sender, EventArgs e)
        {
            // Pausing sets the flag on each chart's style and leaves its data in place; Clear All
            // is the handler that empties the charts.
            foreach (PerfChart pc in perfcharts)
                pc.PerfChartStyle.Paused = true;
        }
        #endregion

        #region Unpause All
        private void tsmiGraphsUnpauseAll_Click(object sender, EventArgs e)
        {
            foreach (PerfChart pc in perfcharts)
                pc.PerfChartStyle.Paused = false;
        }
        #endregion

        #region Clear All
        private void tsmiGraphsClearAll_Click(object sender, EventArgs e)
        {
            foreach (PerfChart pc in perfcharts)
                pc.Clear();
        }
        #endregion

        #region Start All
        private void tsmiGraphsStartAll_Click(object sender, EventArgs e)
        {
            CheckBox cb;
            foreach (PerfChart pc in perfcharts)
            {
                // IndexOf maps each chart to the checkbox at the same position, so only the first
                // eight boxes in pccbs are checked.
                cb = pccbs[perfcharts.IndexOf(pc)];
                cb.Checked = true;
            }
        }
        #endregion

        #region Stop All
        private void tsmiGraphsStopAll_Click(object sender, EventArgs e)
        {
            CheckBox cb;
            foreach (PerfChart pc in perfcharts)
            {
                // Same index mapping as Start All: only the first eight boxes are unchecked.
                cb = pccbs[perfcharts.IndexOf(pc)];
                cb.Checked = false;
            }
        }
        #endregion

        #region Alarms
        #region Render All Alarm Setpoints
        private void tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster_Click(object sender, EventArgs e)
        {
            // For each chart, finds the context-menu item whose text equals
            // ccmsrenderalarmsetpoints and runs PCCMS_Click with that item as sender. The break
            // stops at the first match, so each chart is handled at most once, and charts without
            // such an item are skipped.
            foreach (PerfChart pc in perfcharts)
            {
                foreach (ToolStripItem tsi in pc.ContextMenuStrip.Items)
                {
                    if (tsi is ToolStripMenuItem)
                    {
                        if (tsi.Text == ccmsrenderalarmsetpoints)
                        {
                            PCCMS_Click((ToolStripMenuItem)tsi, new EventArgs());
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Show All Alarm Setpoints
        private void tsmiGraphsAlarmsShowAllAlarmSetpoints_Click(object sender, EventArgs e)
        {
            foreach (PerfChart pc in perfcharts)
                pc.ShowAllAlarmSetpoints();
        }
        #endregion

        #region Hide All Alarm Setpoints
        private void tsmiGraphsAlarmsHideAllAlarmSetpoints_Click(object sender, EventArgs e)
        {
            foreach (PerfChart pc in perfcharts)
                pc.HideAllAlarmSetpoints();
        }
        #endregion

        #region Delete All Alarms
        private void tsmiGraphsAlarmsDeleteAllAlarms_Click(object sender, EventArgs e)
        {
            foreach (PerfChart pc in perfcharts)
                pc.RemoveAllAlarms();
        }
        #endregion
        #endregion

        #endregion

        #endregion

        #region ECU menu

        #region DropDownOpening
        private void tsmiECU_DropDownOpening(object sender, EventArgs e)
        {
            // Every Enabled value is recomputed from the current flags each time the menu opens.
            // For example, Dump needs no high-speed logging, no byte or EEPROM dump in progress,
            // an initialized ECU and ecuflags bit 1.
            tsmiECUDump.Enabled = ((!highspeeddataloggingactive) && (!dump_Byte) && (!dump_EEPROM) && (serial_comms.ECU_Initialized == DialogResult.Yes) && ecuflags[1]);
            tsmiECUShowECUFlags.Enabled = ((!dump_EEPROM) && (!dump_Byte) && (!highspeeddataloggingactive) && (serial_comms.ECU_Initialized == DialogResult.Yes));
            tsmiECUShowFGSTATFlags.Enabled = ((!dump_EEPROM) && (!dump_Byte) && (!highspeeddataloggingactive) && (serial_comms.ECU_Initialized == DialogResult.Yes));
            // TDW, Global Trim and Disable Trim follow the same rule as Show Flags, plus ecuflags
            // bits 0, 2 and 3 respectively.
            tsmiECUTDW.Enabled = ((!dump_EEPROM) && (!dump_Byte) && (!highspeeddataloggingactive) && (serial_comms.ECU_Initialized == DialogResult.Yes) && ecuflags[0]);
            tsmiECUGlobalTrim.Enabled = ((!dump_EEPROM) && (!dump_Byte) && (!highspeeddataloggingactive) && (serial_comms.ECU_Initialized == DialogResult.Yes) && ecuflags[2]);
            tsmiECUDisableTrim.Enabled = ((!dump_EEPROM) && (!dump_Byte) && (!highspeeddataloggingactive) && (serial_comms.ECU_Initialized == DialogResult.Yes) && ecuflags[3]);
            // Hot Connect is the one item that needs an open port and an ECU that is not yet
            // initialized.
            tsmiECUHotConnect.Enabled = (serial_comms.CommPortIsOpen && !(serial_comms.ECU_Initialized == DialogResult.Yes));
            // Unlike the other items, this one is not blocked by highspeeddataloggingactive; it
            // needs ecuflags bit 7.
            tsmiHighSpeedDataLogging.Enabled = ((!dump_EEPROM) && (!dump_Byte) && (serial_comms.ECU_Initialized == DialogResult.Yes) && ecuflags[7]);
        }
        #endregion

        #region ECU Errors
        #region DropDownOpening
        private void tsmiECUErrors_DropDownOpening(object sender, EventArgs e)
        {
            tsmiECUErrorsCheckForECUErrors.Enabled = ((!dump_Byte) && (!dump_EEPROM) && (!highspeeddataloggingactive) && (serial_comms.ECU_Initialized == DialogResult.Yes));
        }
        #endregion

        #region Check For ECU Errors (As Startup)
        private void tsmiECUErrorsCheckForECUErrorsAtInit_Click(object sender, EventArgs e)
        {
            // Toggles the option and keeps the check mark, the tooltip and the configuration value
            // in step. The value is stored through bool.ToString, so as True or False.
            check_for_ecu_errors_when_connected = !check_for_ecu_errors_when_connected;
            tsmiECUErrorsCheckForECUErrorsAtInit.Checked = check_for_ecu_errors_when_connected;
            tsmiECUErrorsCheckForECUErrorsAtInit.ToolTipText = "When checked the ECU will be interrogated for any errors present " +
                check_for_errors_timer.Interval.ToString() + "ms after it has been initialized";
            cfgfileentries[ccfgcheckforecuerrors][0] = check_for_ecu_errors_when_connected.ToString();
        }
        #endregion

        #region Check For ECU Errors
        private void tsmiECUErrorsCheckForECUErrors_Click(object sender, EventArgs e)
        {
            // While check_for_errors_timer is enabled, a second request only logs a message.
            // Otherwise check_for_errors is set as the request.
            if (check_for_errors_timer.Enabled)
                DisplayMessage("Checking for ECU errors already initiated!", true, true);
            else
                check_for_errors = true;
        }
        #endregion
        #endregion

        #region ECU Functions
        #region Dump EEPROM
        private void tsmiECUDumpEEPROM_Click(object sender, EventArgs e)
        {
            if (dump_EEPROM)
                MessageBox.Show("EEPROM is currently being dumped", "Active", MessageBoxButtons.OK);
            else
            {
                // dr starts as Cancel, so with no earlier dump the dr != Yes test below starts a
                // fresh dump. With an earlier dump, Yes skips dumping and saves the bytes already
                // held. No discards them and dumps again, and Cancel returns.
                DialogResult dr = DialogResult.Cancel;
                if (EEPROM_contents != null)
                {
                    dr = MessageBox.Show("EEPROM has been previously dumped. Save the contents of this dump?", "Dump EEPROM", MessageBoxButtons.YesNoCancel);
                    if (dr == DialogResult.Cancel)
                        return;
                    if (dr == DialogResult.No)
                    {
                        EEPROM_contents = null;
                        dump_EEPROM_byte_index = -1;
                    }
                }

                if (dr != DialogResult.Yes)
                {
                    // This loop runs on the UI thread and pumps messages until dump_EEPROM becomes
                    // false again. If EEPROM_contents is still null afterwards, there is nothing
                    // to save.
                    dump_EEPROM = true;
                    DisplayDialog("Dumping EEPROM...", true);
                    while (dump_EEPROM)
                        Application.DoEvents();
                    DisplayDialog("", false);
                    Application.DoEvents();

                    if (EEPROM_contents == null)
                        return;
                }

                FileStream fsEEPROM = null;
                BinaryWriter bwEEPROM = null;
                SaveFileDialog sfdEEPROM = null;
                // The finally block releases the dialog and the stream on every path out of the
                // try, including the early returns.
                try
                {
                    // Save the EEPROM contents to disk
                    sfdEEPROM = new SaveFileDialog();
                    sfdEEPROM.AddExtension = true;
                    sfdEEPROM.AutoUpgradeEnabled = false;
                    sfdEEPROM.CheckFileExists = false;
                    sfdEEPROM.CheckPathExists = true;
                    sfdEEPROM.CreatePrompt = false;
                    sfdEEPROM.DefaultExt = "hex";
                    sfdEEPROM.Filter = "HEX files|*.hex";
                    sfdEEPROM.FilterIndex = 0;
                    sfdEEPROM.InitialDirectory = "";
                    // OverwritePrompt asks before replacing an existing file. RestoreDirectory
                    // puts the current directory back after the dialog closes.
                    sfdEEPROM.OverwritePrompt = true;
                    sfdEEPROM.RestoreDirectory = true;
                    sfdEEPROM.ShowHelp = false;
                    sfdEEPROM.SupportMultiDottedExtensions = false;
                    sfdEEPROM.Title = "Save EEPROM dump as...";
                    sfdEEPROM.ValidateNames = true;
                    dr = sfdEEPROM.ShowDialog();
                    // A cancelled dialog or an empty file name ends the save without writing
                    // anything.
                    if ((dr != DialogResult.OK) || (sfdEEPROM.FileName == null) || (sfdEEPROM.FileName == ""))
                        return;

                    // Create the EEPROM Dump file
                    try
                    {
                        // FileMode.Create truncates an existing file. A failure to open is
                        // reported in the status box and ends the save.
                        fsEEPROM = new FileStream(sfdEEPROM.FileName, FileMode.Create, FileAccess.Write);
                    }
                    catch (Exception ex)
                    {
                        DisplayMessage("Exception while trying to create EEPROM dump file " + sfdEEPROM.FileName + ".\r\n" +
                            "Exception is " + ex.Message, true, true);
                        return;
                    }

                    bwEEPROM = new BinaryWriter(fsEEPROM);

                    // Write the EEPROM dump to file
                    foreach (byte b in EEPROM_contents)
                    {
                        // Bytes are written raw, in array order, one per Write call, with no text
                        // encoding.
                        bwEEPROM.Write(b);
                    }

                    // Close the EEPROM dump file and notify success
                    bwEEPROM.Close();

                    MessageBox.Show(sfdEEPROM.FileName + " created successfully!", "Dump EEPROM", MessageBoxButtons.OK);
                }
                finally
                {
                    if (sfdEEPROM != null)
                    {
                        sfdEEPROM.Dispose();
                        sfdEEPROM = null;
                    }
                    if (bwEEPROM != null)
                    {
                        bwEEPROM = null;
                    }
                    if (fsEEPROM != null)
                    {
                        // Close is attempted and any exception it throws is ignored; Dispose still
                        // runs afterwards.
                        try
                        { fsEEPROM.Close(); }
                        catch (Exception)
                        { }
                        fsEEPROM.Dispose();
                        fsEEPROM = null;
                    }
                }
            }
        }
        #endregion

        #region Dump Byte
        /// <summary>
        /// Shows DumpByte modally, passing this form in. Destroy and Dispose run in finally, so
        /// they happen even if ShowDialog throws.
        /// </summary>
        private void tsmiECUDumpByte_Click(object sender, EventArgs e)
        {
            DumpByte fdb = null;
            try
            {
                fdb = new DumpByte(this);
                fdb.ShowDialog();
            }
            finally
            {
                if (fdb != null)
                {
                    fdb.Destroy();
                    fdb.Dispose();
                    fdb = null;
                }
            }
        }
        #endregion
        #endregion

        #endregion

        #endregion
    }
}
