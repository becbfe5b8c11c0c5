/*
 * Builds the main form: COM port picker, read-only PID boxes with logging checkboxes, diagnostic
 * toggle buttons whose Tag holds a hex code, and eight PerfChart graphs in nested split
 * containers, all wired to handlers defined elsewhere in the class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using MitaTix;

 namespace ObleZa.WM16MEV
{


  public partial class WM16MEV : Form
    {
        /// <summary>
        /// Holds the tooltip and the error-check timer, which are both created with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;



        #region Component Designer generated code
     
        /// <summary>
        /// Layout stays suspended while every control is configured, then resumes once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            MitaTix.ChartPen chartPen1 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen2 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen3 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen4 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen5 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen6 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen7 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen8 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen9 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen10 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen11 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen12 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen13 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen14 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen15 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen16 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen17 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen18 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen19 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen20 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen21 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen22 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen23 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen24 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen25 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen26 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen27 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen28 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen29 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen30 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen31 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen32 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen33 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen34 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen35 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen36 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen37 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen38 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen39 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen40 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen41 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen42 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen43 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen44 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen45 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen46 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen47 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen48 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen49 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen50 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen51 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen52 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen53 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen54 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen55 = new MitaTix.ChartPen();
            MitaTix.ChartPen chartPen56 = new MitaTix.ChartPen();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WM16MEV));
            this.clbAvailable_Comm_Ports = new System.Windows.Forms.CheckedListBox();
            this.btnSelect_Comm_Port = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.rtbStatus = new System.Windows.Forms.RichTextBox();
            this.nudPollSpeed = new System.Windows.Forms.NumericUpDown();
            this.tbStartEnrichment = new System.Windows.Forms.TextBox();
            this.lblStartEnrichment = new System.Windows.Forms.Label();
            this.tbFuelTrimPowerOn = new System.Windows.Forms.TextBox();
            this.lblFuelTrimPowerOn = new System.Windows.Forms.Label();
            this.tbFuelTrim = new System.Windows.Forms.TextBox();
            this.lblFuelTrim = new System.Windows.Forms.Label();
            this.cbBatteryVoltage = new System.Windows.Forms.CheckBox();
            this.cbThrottleAngle = new System.Windows.Forms.CheckBox();
            this.cbMAP = new System.Windows.Forms.CheckBox();
            this.cbRPM = new System.Windows.Forms.CheckBox();
            this.cbIgnitionAdvance = new System.Windows.Forms.CheckBox();
            this.cbFuelTrimPowerOn = new System.Windows.Forms.CheckBox();
            this.cbHorizontalInjectionTiming = new System.Windows.Forms.CheckBox();
            this.cbAirTemp = new System.Windows.Forms.CheckBox();
            this.cbWaterTemp = new System.Windows.Forms.CheckBox();
            this.cbTPSTrim = new System.Windows.Forms.CheckBox();
            this.cbHorizontalInjectorDuration = new System.Windows.Forms.CheckBox();
            this.cbFuelTrimRaw = new System.Windows.Forms.CheckBox();
            this.cbStartEnrichment = new System.Windows.Forms.CheckBox();
            this.cbVerticalInjectorDuration = new System.Windows.Forms.CheckBox();
            this.cbDTFuelPump = new System.Windows.Forms.CheckBox();
            this.cbMasterPollingEnabled = new System.Windows.Forms.CheckBox();
            this.cbDTHorizontalInjectorTest = new System.Windows.Forms.CheckBox();
            this.cbDTCoil1 = new System.Windows.Forms.CheckBox();
            this.cbDTCoil2 = new System.Windows.Forms.CheckBox();
            this.cbDTClearErrors = new System.Windows.Forms.CheckBox();
            this.cbDTTach = new System.Windows.Forms.CheckBox();
            this.cbDTVerticalInjector = new System.Windows.Forms.CheckBox();
            this.tbVerticalInjectorDuration = new System.Windows.Forms.TextBox();
            this.lblVerticalInjectorDuration = new System.Windows.Forms.Label();
            this.tbHorizontalInjectionTiming = new System.Windows.Forms.TextBox();
            this.lblHorizontalInjectionTiming = new System.Windows.Forms.Label();
            this.scGraphsHorizontal = new System.Windows.Forms.SplitContainer();
            this.scGraphsTop = new System.Windows.Forms.SplitContainer();
            this.scGraphsTopLeft = new System.Windows.Forms.SplitContainer();
            this.gbBatteryVoltageGraph = new System.Windows.Forms.GroupBox();
            this.pcBatteryVoltage = new MitaTix.PerfChart();
            this.gbAirTempGraph = new System.Windows.Forms.GroupBox();
            this.pcAirTemp = new MitaTix.PerfChart();
            this.scGraphsTopRight = new System.Windows.Forms.SplitContainer();
            this.gbWaterTempGraph = new System.Windows.Forms.GroupBox();
            this.pcWaterTemp = new MitaTix.PerfChart();
            this.gbMAPGraph = new System.Windows.Forms.GroupBox();
            this.pcMAP = new MitaTix.PerfChart();
            this.scGraphsBottom = new System.Windows.Forms.SplitContainer();
            this.scGraphsBottomLeft = new System.Windows.Forms.SplitContainer();
            this.gbThrottleAngleGraph = new System.Windows.Forms.GroupBox();
            this.pcThrottleAngle = new MitaTix.PerfChart();
            this.gbRPMGraph = new System.Windows.Forms.GroupBox();
            this.pcRPM = new MitaTix.PerfChart();
            this.scGraphsBottomRight = new System.Windows.Forms.SplitContainer();
            this.gbHorizontalInjectorDuationGraph = new System.Windows.Forms.GroupBox();
            this.pcHorizontalInjectorDuration = new MitaTix.PerfChart();
            this.gbIgnitionAdvanceGraph = new System.Windows.Forms.GroupBox();
            this.pcIgnitionAdvance = new MitaTix.PerfChart();
            this.rtbAlarms = new System.Windows.Forms.RichTextBox();
            this.lblHorizontalInjectorDuration = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslIsoCode = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslECUInitialized = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslRepairCode = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslComms = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslHighSpeedDataLogging = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsslLicense = new System.Windows.Forms.ToolStripStatusLabel();
            this.gbStatus = new System.Windows.Forms.GroupBox();
            this.gbPIDs = new System.Windows.Forms.GroupBox();
            this.tbIgnitionAdvance = new System.Windows.Forms.TextBox();
            this.lblIgnitionAdvance = new System.Windows.Forms.Label();
            this.tbHorizontalInjectorDuration = new System.Windows.Forms.TextBox();
            this.tbRPM = new System.Windows.Forms.TextBox();
            this.lblRPM = new System.Windows.Forms.Label();
            this.tbTrimmerPos = new System.Windows.Forms.TextBox();
            this.lblTPSTrim = new System.Windows.Forms.Label();
            this.tbWaterTemp = new System.Windows.Forms.TextBox();
            this.lblWaterTemp = new System.Windows.Forms.Label();
            this.tbAirTemp = new System.Windows.Forms.TextBox();
            this.lblAirTemp = new System.Windows.Forms.Label();
            this.tbMAP = new System.Windows.Forms.TextBox();
            this.lblMAP = new System.Windows.Forms.Label();
            this.tbThrottleAngle = new System.Windows.Forms.TextBox();
            this.lblThrottleAngle = new System.Windows.Forms.Label();
            this.tbBatteryVoltage = new System.Windows.Forms.TextBox();
            this.lblBatteryVoltage = new System.Windows.Forms.Label();
            this.gbScanTimes = new System.Windows.Forms.GroupBox();
            this.tbPollECU = new System.Windows.Forms.TextBox();
            this.gbPollGraphSpeed = new System.Windows.Forms.GroupBox();
            this.lblMS = new System.Windows.Forms.Label();
            this.gbDiagnostics = new System.Windows.Forms.GroupBox();
            this.check_for_errors_timer = new System.Windows.Forms.Timer(this.components);
            this.gbGraphs = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEditClearHistory = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphs = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsPauseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsUnpauseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsClearAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsStartAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsStopAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiGraphsAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsAlarmsHideAllAlarmSetpoints = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGraphsAlarmsDeleteAllAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECU = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUErrors = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUErrorsCheckForECUErrorsAtInit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUErrorsCheckForECUErrors = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiECUDump = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUDumpEEPROM = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUDumpByte = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiECUShowECUFlags = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUShowFGSTATFlags = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUTDW = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUTDWDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUGlobalTrim = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUDisableTrim = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiECUHotConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUHotConnectSlow = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiECUHotConnectFast = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiHighSpeedDataLogging = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewHighSpeedDataLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDebugStart = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDebugStop = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDebugAutomaticallyStart = new System.Windows.Forms.ToolStripMenuItem();
            this.gbAlarms = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudPollSpeed)).BeginInit();
            this.scGraphsHorizontal.Panel1.SuspendLayout();
            this.scGraphsHorizontal.Panel2.SuspendLayout();
            this.scGraphsHorizontal.SuspendLayout();
            this.scGraphsTop.Panel1.SuspendLayout();
            this.scGraphsTop.Panel2.SuspendLayout();
            this.scGraphsTop.SuspendLayout();
            this.scGraphsTopLeft.Panel1.SuspendLayout();
            this.scGraphsTopLeft.Panel2.SuspendLayout();
            this.scGraphsTopLeft.SuspendLayout();
            this.gbBatteryVoltageGraph.SuspendLayout();
            this.gbAirTempGraph.SuspendLayout();
            this.scGraphsTopRight.Panel1.SuspendLayout();
            this.scGraphsTopRight.Panel2.SuspendLayout();
            this.scGraphsTopRight.SuspendLayout();
            this.gbWaterTempGraph.SuspendLayout();
            this.gbMAPGraph.SuspendLayout();
            this.scGraphsBottom.Panel1.SuspendLayout();
            this.scGraphsBottom.Panel2.SuspendLayout();
            this.scGraphsBottom.SuspendLayout();
            this.scGraphsBottomLeft.Panel1.SuspendLayout();
            this.scGraphsBottomLeft.Panel2.SuspendLayout();
            this.scGraphsBottomLeft.SuspendLayout();
            this.gbThrottleAngleGraph.SuspendLayout();
            this.gbRPMGraph.SuspendLayout();
            this.scGraphsBottomRight.Panel1.SuspendLayout();
            this.scGraphsBottomRight.Panel2.SuspendLayout();
            this.scGraphsBottomRight.SuspendLayout();
            this.gbHorizontalInjectorDuationGraph.SuspendLayout();
            this.gbIgnitionAdvanceGraph.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.gbStatus.SuspendLayout();
            this.gbPIDs.SuspendLayout();
            this.gbScanTimes.SuspendLayout();
            this.gbPollGraphSpeed.SuspendLayout();
            this.gbDiagnostics.SuspendLayout();
            this.gbGraphs.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.gbAlarms.SuspendLayout();
            this.SuspendLayout();
            // 
            // clbAvailable_Comm_Ports
            // 
            this.clbAvailable_Comm_Ports.FormattingEnabled = true;
            this.clbAvailable_Comm_Ports.Location = new System.Drawing.Point(12, 51);
            this.clbAvailable_Comm_Ports.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.clbAvailable_Comm_Ports.Name = "clbAvailable_Comm_Ports";
            this.clbAvailable_Comm_Ports.ScrollAlwaysVisible = true;
            this.clbAvailable_Comm_Ports.Size = new System.Drawing.Size(137, 58);
            this.clbAvailable_Comm_Ports.TabIndex = 0;
            this.clbAvailable_Comm_Ports.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.clbAvailable_Comm_Ports_MouseDoubleClick);
            this.clbAvailable_Comm_Ports.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbAvailable_Comm_Ports_ItemCheck);
            // 
            // btnSelect_Comm_Port
            // 
            this.btnSelect_Comm_Port.Location = new System.Drawing.Point(12, 26);
            this.btnSelect_Comm_Port.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.btnSelect_Comm_Port.Name = "btnSelect_Comm_Port";
            this.btnSelect_Comm_Port.Size = new System.Drawing.Size(137, 25);
            this.btnSelect_Comm_Port.TabIndex = 1;
            this.btnSelect_Comm_Port.Text = "Select COM port";
            this.toolTip1.SetToolTip(this.btnSelect_Comm_Port, "Click to rescan available COM ports");
            this.btnSelect_Comm_Port.UseVisualStyleBackColor = true;
            this.btnSelect_Comm_Port.Click += new System.EventHandler(this.btnSelect_Comm_Port_Click);
            // 
            // rtbStatus
            // 
            this.rtbStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbStatus.Location = new System.Drawing.Point(3, 19);
            this.rtbStatus.Name = "rtbStatus";
            this.rtbStatus.ReadOnly = true;
            this.rtbStatus.Size = new System.Drawing.Size(483, 104);
            this.rtbStatus.TabIndex = 0;
            this.rtbStatus.Text = "";
            this.toolTip1.SetToolTip(this.rtbStatus, "Double click to clear");
            this.rtbStatus.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.rtbStatus_MouseDoubleClick);
            // 
            // nudPollSpeed
            // 
            this.nudPollSpeed.Location = new System.Drawing.Point(9, 24);
            this.nudPollSpeed.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudPollSpeed.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudPollSpeed.Name = "nudPollSpeed";
            this.nudPollSpeed.Size = new System.Drawing.Size(94, 23);
            this.nudPollSpeed.TabIndex = 18;
            this.toolTip1.SetToolTip(this.nudPollSpeed, "How fast the PIDs are updated and new points added to graphs (global)");
            this.nudPollSpeed.Value = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudPollSpeed.ValueChanged += new System.EventHandler(this.nudPollSpeed_ValueChanged);
            // 
            // tbStartEnrichment
            // 
            this.tbStartEnrichment.Location = new System.Drawing.Point(212, 51);
            this.tbStartEnrichment.Name = "tbStartEnrichment";
            this.tbStartEnrichment.ReadOnly = true;
            this.tbStartEnrichment.Size = new System.Drawing.Size(105, 23);
            this.tbStartEnrichment.TabIndex = 25;
            this.toolTip1.SetToolTip(this.tbStartEnrichment, "only for UM999X");
            // 
            // lblStartEnrichment
            // 
            this.lblStartEnrichment.Location = new System.Drawing.Point(6, 54);
            this.lblStartEnrichment.Name = "lblStartEnrichment";
            this.lblStartEnrichment.Size = new System.Drawing.Size(200, 18);
            this.lblStartEnrichment.TabIndex = 24;
            this.lblStartEnrichment.Text = "Start enrichment ($24):";
            this.lblStartEnrichment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.lblStartEnrichment, "only for UM999X");
            // 
            // tbFuelTrimPowerOn
            // 
            this.tbFuelTrimPowerOn.Location = new System.Drawing.Point(212, 109);
            this.tbFuelTrimPowerOn.Name = "tbFuelTrimPowerOn";
            this.tbFuelTrimPowerOn.ReadOnly = true;
            this.tbFuelTrimPowerOn.Size = new System.Drawing.Size(105, 23);
            this.tbFuelTrimPowerOn.TabIndex = 23;
            this.toolTip1.SetToolTip(this.tbFuelTrimPowerOn, "only for UM999X");
            // 
            // lblFuelTrimPowerOn
            // 
            this.lblFuelTrimPowerOn.Location = new System.Drawing.Point(6, 112);
            this.lblFuelTrimPowerOn.Name = "lblFuelTrimPowerOn";
            this.lblFuelTrimPowerOn.Size = new System.Drawing.Size(200, 18);
            this.lblFuelTrimPowerOn.TabIndex = 22;
            this.lblFuelTrimPowerOn.Text = "Fuel trim power on ($23):";
            this.lblFuelTrimPowerOn.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.lblFuelTrimPowerOn, "only for UM999X");
            // 
            // tbFuelTrim
            // 
            this.tbFuelTrim.Location = new System.Drawing.Point(212, 138);
            this.tbFuelTrim.Name = "tbFuelTrim";
            this.tbFuelTrim.ReadOnly = true;
            this.tbFuelTrim.Size = new System.Drawing.Size(105, 23);
            this.tbFuelTrim.TabIndex = 21;
            this.toolTip1.SetToolTip(this.tbFuelTrim, "only for UM999X");
            // 
            // lblFuelTrim
            // 
            this.lblFuelTrim.Location = new System.Drawing.Point(6, 141);
            this.lblFuelTrim.Name = "lblFuelTrim";
            this.lblFuelTrim.Size = new System.Drawing.Size(200, 18);
            this.lblFuelTrim.TabIndex = 20;
            this.lblFuelTrim.Text = "Fuel Trim raw ($22):";
            this.lblFuelTrim.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.lblFuelTrim, "Only for UM999X");
            // 
            // cbBatteryVoltage
            // 
            this.cbBatteryVoltage.AutoSize = true;
            this.cbBatteryVoltage.Location = new System.Drawing.Point(323, 27);
            this.cbBatteryVoltage.Name = "cbBatteryVoltage";
            this.cbBatteryVoltage.Size = new System.Drawing.Size(15, 14);
            this.cbBatteryVoltage.TabIndex = 30;
            this.toolTip1.SetToolTip(this.cbBatteryVoltage, "Enables/Disables logging of battery voltage");
            this.cbBatteryVoltage.UseVisualStyleBackColor = true;
            this.cbBatteryVoltage.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbThrottleAngle
            // 
            this.cbThrottleAngle.AutoSize = true;
            this.cbThrottleAngle.Location = new System.Drawing.Point(655, 85);
            this.cbThrottleAngle.Name = "cbThrottleAngle";
            this.cbThrottleAngle.Size = new System.Drawing.Size(15, 14);
            this.cbThrottleAngle.TabIndex = 31;
            this.toolTip1.SetToolTip(this.cbThrottleAngle, "Enables/Disables logging of throttle angle");
            this.cbThrottleAngle.UseVisualStyleBackColor = true;
            this.cbThrottleAngle.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbMAP
            // 
            this.cbMAP.AutoSize = true;
            this.cbMAP.Location = new System.Drawing.Point(323, 172);
            this.cbMAP.Name = "cbMAP";
            this.cbMAP.Size = new System.Drawing.Size(15, 14);
            this.cbMAP.TabIndex = 32;
            this.toolTip1.SetToolTip(this.cbMAP, "Enables/Disables logging of MAP");
            this.cbMAP.UseVisualStyleBackColor = true;
            this.cbMAP.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbRPM
            // 
            this.cbRPM.AutoSize = true;
            this.cbRPM.Location = new System.Drawing.Point(655, 114);
            this.cbRPM.Name = "cbRPM";
            this.cbRPM.Size = new System.Drawing.Size(15, 14);
            this.cbRPM.TabIndex = 33;
            this.toolTip1.SetToolTip(this.cbRPM, "Enables/Disables logging of RPM");
            this.cbRPM.UseVisualStyleBackColor = true;
            this.cbRPM.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbIgnitionAdvance
            // 
            this.cbIgnitionAdvance.AutoSize = true;
            this.cbIgnitionAdvance.Location = new System.Drawing.Point(655, 143);
            this.cbIgnitionAdvance.Name = "cbIgnitionAdvance";
            this.cbIgnitionAdvance.Size = new System.Drawing.Size(15, 14);
            this.cbIgnitionAdvance.TabIndex = 34;
            this.toolTip1.SetToolTip(this.cbIgnitionAdvance, "Enables/Disables logging of ignition advance");
            this.cbIgnitionAdvance.UseVisualStyleBackColor = true;
            this.cbIgnitionAdvance.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbFuelTrimPowerOn
            // 
            this.cbFuelTrimPowerOn.AutoSize = true;
            this.cbFuelTrimPowerOn.Location = new System.Drawing.Point(323, 114);
            this.cbFuelTrimPowerOn.Name = "cbFuelTrimPowerOn";
            this.cbFuelTrimPowerOn.Size = new System.Drawing.Size(15, 14);
            this.cbFuelTrimPowerOn.TabIndex = 35;
            this.toolTip1.SetToolTip(this.cbFuelTrimPowerOn, "Enables/Disables logging of fuel trim power on");
            this.cbFuelTrimPowerOn.UseVisualStyleBackColor = true;
            this.cbFuelTrimPowerOn.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbHorizontalInjectionTiming
            // 
            this.cbHorizontalInjectionTiming.AutoSize = true;
            this.cbHorizontalInjectionTiming.Location = new System.Drawing.Point(323, 201);
            this.cbHorizontalInjectionTiming.Name = "cbHorizontalInjectionTiming";
            this.cbHorizontalInjectionTiming.Size = new System.Drawing.Size(15, 14);
            this.cbHorizontalInjectionTiming.TabIndex = 31;
            this.toolTip1.SetToolTip(this.cbHorizontalInjectionTiming, "Enables/Disables logging of injection timing");
            this.cbHorizontalInjectionTiming.UseVisualStyleBackColor = true;
            this.cbHorizontalInjectionTiming.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbAirTemp
            // 
            this.cbAirTemp.AutoSize = true;
            this.cbAirTemp.Location = new System.Drawing.Point(655, 27);
            this.cbAirTemp.Name = "cbAirTemp";
            this.cbAirTemp.Size = new System.Drawing.Size(15, 14);
            this.cbAirTemp.TabIndex = 31;
            this.toolTip1.SetToolTip(this.cbAirTemp, "Enables/Disables logging of air temp");
            this.cbAirTemp.UseVisualStyleBackColor = true;
            this.cbAirTemp.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbWaterTemp
            // 
            this.cbWaterTemp.AutoSize = true;
            this.cbWaterTemp.Location = new System.Drawing.Point(655, 56);
            this.cbWaterTemp.Name = "cbWaterTemp";
            this.cbWaterTemp.Size = new System.Drawing.Size(15, 14);
            this.cbWaterTemp.TabIndex = 36;
            this.toolTip1.SetToolTip(this.cbWaterTemp, "Enables/Disables logging of water temp");
            this.cbWaterTemp.UseVisualStyleBackColor = true;
            this.cbWaterTemp.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbTPSTrim
            // 
            this.cbTPSTrim.AutoSize = true;
            this.cbTPSTrim.Location = new System.Drawing.Point(323, 85);
            this.cbTPSTrim.Name = "cbTPSTrim";
            this.cbTPSTrim.Size = new System.Drawing.Size(15, 14);
            this.cbTPSTrim.TabIndex = 31;
            this.toolTip1.SetToolTip(this.cbTPSTrim, "Enables/Disables logging of TPS trim");
            this.cbTPSTrim.UseVisualStyleBackColor = true;
            this.cbTPSTrim.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbHorizontalInjectorDuration
            // 
            this.cbHorizontalInjectorDuration.AutoSize = true;
            this.cbHorizontalInjectorDuration.Location = new System.Drawing.Point(655, 172);
            this.cbHorizontalInjectorDuration.Name = "cbHorizontalInjectorDuration";
            this.cbHorizontalInjectorDuration.Size = new System.Drawing.Size(15, 14);
            this.cbHorizontalInjectorDuration.TabIndex = 31;
            this.toolTip1.SetToolTip(this.cbHorizontalInjectorDuration, "Enables/Disables logging of injector duration");
            this.cbHorizontalInjectorDuration.UseVisualStyleBackColor = true;
            this.cbHorizontalInjectorDuration.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbFuelTrimRaw
            // 
            this.cbFuelTrimRaw.AutoSize = true;
            this.cbFuelTrimRaw.Location = new System.Drawing.Point(323, 143);
            this.cbFuelTrimRaw.Name = "cbFuelTrimRaw";
            this.cbFuelTrimRaw.Size = new System.Drawing.Size(15, 14);
            this.cbFuelTrimRaw.TabIndex = 37;
            this.toolTip1.SetToolTip(this.cbFuelTrimRaw, "Enables/Disables logging of fuel trim raw");
            this.cbFuelTrimRaw.UseVisualStyleBackColor = true;
            this.cbFuelTrimRaw.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbStartEnrichment
            // 
            this.cbStartEnrichment.AutoSize = true;
            this.cbStartEnrichment.Location = new System.Drawing.Point(323, 56);
            this.cbStartEnrichment.Name = "cbStartEnrichment";
            this.cbStartEnrichment.Size = new System.Drawing.Size(15, 14);
            this.cbStartEnrichment.TabIndex = 31;
            this.toolTip1.SetToolTip(this.cbStartEnrichment, "Enables/Disables logging of start enrichment");
            this.cbStartEnrichment.UseVisualStyleBackColor = true;
            this.cbStartEnrichment.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbVerticalInjectorDuration
            // 
            this.cbVerticalInjectorDuration.AutoSize = true;
            this.cbVerticalInjectorDuration.Location = new System.Drawing.Point(655, 201);
            this.cbVerticalInjectorDuration.Name = "cbVerticalInjectorDuration";
            this.cbVerticalInjectorDuration.Size = new System.Drawing.Size(15, 14);
            this.cbVerticalInjectorDuration.TabIndex = 38;
            this.toolTip1.SetToolTip(this.cbVerticalInjectorDuration, "Enables/Disables logging of vertical injector duration");
            this.cbVerticalInjectorDuration.UseVisualStyleBackColor = true;
            this.cbVerticalInjectorDuration.CheckedChanged += new System.EventHandler(this.LoggingCBsCheckChanged);
            // 
            // cbDTFuelPump
            // 
            this.cbDTFuelPump.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTFuelPump.Location = new System.Drawing.Point(6, 22);
            this.cbDTFuelPump.Name = "cbDTFuelPump";
            this.cbDTFuelPump.Size = new System.Drawing.Size(150, 23);
            this.cbDTFuelPump.TabIndex = 0;
            this.cbDTFuelPump.Tag = "0x80";
            this.cbDTFuelPump.Text = "Fuel pump";
            this.cbDTFuelPump.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTFuelPump, "click to enable/disable the fuel pump diagnostic test. Test lasts for ~30 secs");
            this.cbDTFuelPump.UseVisualStyleBackColor = true;
            this.cbDTFuelPump.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // cbMasterPollingEnabled
            // 
            this.cbMasterPollingEnabled.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbMasterPollingEnabled.Location = new System.Drawing.Point(9, 51);
            this.cbMasterPollingEnabled.Name = "cbMasterPollingEnabled";
            this.cbMasterPollingEnabled.Size = new System.Drawing.Size(120, 25);
            this.cbMasterPollingEnabled.TabIndex = 20;
            this.cbMasterPollingEnabled.Text = "Polling disabled";
            this.cbMasterPollingEnabled.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbMasterPollingEnabled, "Click to enable/disable polling");
            this.cbMasterPollingEnabled.UseVisualStyleBackColor = true;
            this.cbMasterPollingEnabled.CheckedChanged += new System.EventHandler(this.cbMasterPollingEnabled_CheckedChanged);
            // 
            // cbDTHorizontalInjectorTest
            // 
            this.cbDTHorizontalInjectorTest.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTHorizontalInjectorTest.Location = new System.Drawing.Point(6, 51);
            this.cbDTHorizontalInjectorTest.Name = "cbDTHorizontalInjectorTest";
            this.cbDTHorizontalInjectorTest.Size = new System.Drawing.Size(150, 23);
            this.cbDTHorizontalInjectorTest.TabIndex = 1;
            this.cbDTHorizontalInjectorTest.Tag = "0x81";
            this.cbDTHorizontalInjectorTest.Text = "Horizontal Injector";
            this.cbDTHorizontalInjectorTest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTHorizontalInjectorTest, "click to enable/disable the horizontal injector diagnostic test");
            this.cbDTHorizontalInjectorTest.UseVisualStyleBackColor = true;
            this.cbDTHorizontalInjectorTest.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // cbDTCoil1
            // 
            this.cbDTCoil1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTCoil1.Location = new System.Drawing.Point(6, 80);
            this.cbDTCoil1.Name = "cbDTCoil1";
            this.cbDTCoil1.Size = new System.Drawing.Size(150, 23);
            this.cbDTCoil1.TabIndex = 2;
            this.cbDTCoil1.Tag = "0x82";
            this.cbDTCoil1.Text = "Coil 1";
            this.cbDTCoil1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTCoil1, "click to enable/disable the coil 1 diagnostic test");
            this.cbDTCoil1.UseVisualStyleBackColor = true;
            this.cbDTCoil1.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // cbDTCoil2
            // 
            this.cbDTCoil2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTCoil2.Location = new System.Drawing.Point(6, 109);
            this.cbDTCoil2.Name = "cbDTCoil2";
            this.cbDTCoil2.Size = new System.Drawing.Size(150, 23);
            this.cbDTCoil2.TabIndex = 3;
            this.cbDTCoil2.Tag = "0x83";
            this.cbDTCoil2.Text = "Coil 2";
            this.cbDTCoil2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTCoil2, "click to enable/disable the coil 2 diagnostic test");
            this.cbDTCoil2.UseVisualStyleBackColor = true;
            this.cbDTCoil2.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // cbDTClearErrors
            // 
            this.cbDTClearErrors.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTClearErrors.Location = new System.Drawing.Point(6, 138);
            this.cbDTClearErrors.Name = "cbDTClearErrors";
            this.cbDTClearErrors.Size = new System.Drawing.Size(150, 23);
            this.cbDTClearErrors.TabIndex = 4;
            this.cbDTClearErrors.Tag = "0x84";
            this.cbDTClearErrors.Text = "Clear errors";
            this.cbDTClearErrors.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTClearErrors, "click to enable/disable the clear erros diagnostic test - clears all the diagnost" +
                    "ic errors");
            this.cbDTClearErrors.UseVisualStyleBackColor = true;
            this.cbDTClearErrors.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // cbDTTach
            // 
            this.cbDTTach.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTTach.Location = new System.Drawing.Point(6, 167);
            this.cbDTTach.Name = "cbDTTach";
            this.cbDTTach.Size = new System.Drawing.Size(150, 23);
            this.cbDTTach.TabIndex = 5;
            this.cbDTTach.Tag = "0x86";
            this.cbDTTach.Text = "Tach";
            this.cbDTTach.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTTach, "click to enable/disable the tach diagnostic test");
            this.cbDTTach.UseVisualStyleBackColor = true;
            this.cbDTTach.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // cbDTVerticalInjector
            // 
            this.cbDTVerticalInjector.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbDTVerticalInjector.Location = new System.Drawing.Point(6, 196);
            this.cbDTVerticalInjector.Name = "cbDTVerticalInjector";
            this.cbDTVerticalInjector.Size = new System.Drawing.Size(150, 23);
            this.cbDTVerticalInjector.TabIndex = 6;
            this.cbDTVerticalInjector.Tag = "0x87";
            this.cbDTVerticalInjector.Text = "Vertical injector";
            this.cbDTVerticalInjector.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbDTVerticalInjector, "click to enable/disable the vertical injector diagnostic test");
            this.cbDTVerticalInjector.UseVisualStyleBackColor = true;
            this.cbDTVerticalInjector.CheckedChanged += new System.EventHandler(this.Execute_Diagnostic_Test);
            // 
            // tbVerticalInjectorDuration
            // 
            this.tbVerticalInjectorDuration.Location = new System.Drawing.Point(544, 196);
            this.tbVerticalInjectorDuration.Name = "tbVerticalInjectorDuration";
            this.tbVerticalInjectorDuration.ReadOnly = true;
            this.tbVerticalInjectorDuration.Size = new System.Drawing.Size(105, 23);
            this.tbVerticalInjectorDuration.TabIndex = 29;
            this.toolTip1.SetToolTip(this.tbVerticalInjectorDuration, "only for UM999X");
            // 
            // lblVerticalInjectorDuration
            // 
            this.lblVerticalInjectorDuration.Location = new System.Drawing.Point(338, 199);
            this.lblVerticalInjectorDuration.Name = "lblVerticalInjectorDuration";
            this.lblVerticalInjectorDuration.Size = new System.Drawing.Size(200, 18);
            this.lblVerticalInjectorDuration.TabIndex = 28;
            this.lblVerticalInjectorDuration.Text = "V Injector Duration ($CE,$CF):";
            this.lblVerticalInjectorDuration.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.lblVerticalInjectorDuration, "vertical cylinder injector duration - only for UM999X");
            // 
            // tbHorizontalInjectionTiming
            // 
            this.tbHorizontalInjectionTiming.Location = new System.Drawing.Point(212, 196);
            this.tbHorizontalInjectionTiming.Name = "tbHorizontalInjectionTiming";
            this.tbHorizontalInjectionTiming.ReadOnly = true;
            this.tbHorizontalInjectionTiming.Size = new System.Drawing.Size(105, 23);
            this.tbHorizontalInjectionTiming.TabIndex = 27;
            this.toolTip1.SetToolTip(this.tbHorizontalInjectionTiming, "only for UM999X");
            // 
            // lblHorizontalInjectionTiming
            // 
            this.lblHorizontalInjectionTiming.Location = new System.Drawing.Point(6, 199);
            this.lblHorizontalInjectionTiming.Name = "lblHorizontalInjectionTiming";
            this.lblHorizontalInjectionTiming.Size = new System.Drawing.Size(200, 18);
            this.lblHorizontalInjectionTiming.TabIndex = 26;
            this.lblHorizontalInjectionTiming.Text = "Horiz Injection Timing ($25):";
            this.lblHorizontalInjectionTiming.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.lblHorizontalInjectionTiming, "Horizontal injector timing - only for UM999X");
            // 
            // scGraphsHorizontal
            // 
            this.scGraphsHorizontal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsHorizontal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsHorizontal.Location = new System.Drawing.Point(3, 19);
            this.scGraphsHorizontal.Name = "scGraphsHorizontal";
            this.scGraphsHorizontal.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scGraphsHorizontal.Panel1
            // 
            this.scGraphsHorizontal.Panel1.Controls.Add(this.scGraphsTop);
            // 
            // scGraphsHorizontal.Panel2
            // 
            this.scGraphsHorizontal.Panel2.Controls.Add(this.scGraphsBottom);
            this.scGraphsHorizontal.Size = new System.Drawing.Size(981, cPID_receive_timeout);
            this.scGraphsHorizontal.SplitterDistance = chorizontalsplitterdistance;
            this.scGraphsHorizontal.SplitterWidth = 2;
            this.scGraphsHorizontal.TabIndex = 9;
            this.toolTip1.SetToolTip(this.scGraphsHorizontal, "Drag to resize slider");
            this.scGraphsHorizontal.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // scGraphsTop
            // 
            this.scGraphsTop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsTop.Location = new System.Drawing.Point(0, 0);
            this.scGraphsTop.Name = "scGraphsTop";
            // 
            // scGraphsTop.Panel1
            // 
            this.scGraphsTop.Panel1.Controls.Add(this.scGraphsTopLeft);
            // 
            // scGraphsTop.Panel2
            // 
            this.scGraphsTop.Panel2.Controls.Add(this.scGraphsTopRight);
            this.scGraphsTop.Size = new System.Drawing.Size(981, chorizontalsplitterdistance);
            this.scGraphsTop.SplitterDistance = 490;
            this.scGraphsTop.SplitterWidth = 2;
            this.scGraphsTop.TabIndex = 0;
            this.toolTip1.SetToolTip(this.scGraphsTop, "Drag to resize slider");
            this.scGraphsTop.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // scGraphsTopLeft
            // 
            this.scGraphsTopLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsTopLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsTopLeft.Location = new System.Drawing.Point(0, 0);
            this.scGraphsTopLeft.Name = "scGraphsTopLeft";
            // 
            // scGraphsTopLeft.Panel1
            // 
            this.scGraphsTopLeft.Panel1.Controls.Add(this.gbBatteryVoltageGraph);
            // 
            // scGraphsTopLeft.Panel2
            // 
            this.scGraphsTopLeft.Panel2.Controls.Add(this.gbAirTempGraph);
            this.scGraphsTopLeft.Size = new System.Drawing.Size(490, chorizontalsplitterdistance);
            this.scGraphsTopLeft.SplitterDistance = 245;
            this.scGraphsTopLeft.SplitterWidth = 2;
            this.scGraphsTopLeft.TabIndex = 0;
            this.toolTip1.SetToolTip(this.scGraphsTopLeft, "Drag to resize slider");
            this.scGraphsTopLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // gbBatteryVoltageGraph
            // 
            this.gbBatteryVoltageGraph.Controls.Add(this.pcBatteryVoltage);
            this.gbBatteryVoltageGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbBatteryVoltageGraph.Location = new System.Drawing.Point(0, 0);
            this.gbBatteryVoltageGraph.Name = "gbBatteryVoltageGraph";
            this.gbBatteryVoltageGraph.Size = new System.Drawing.Size(241, 144);
            this.gbBatteryVoltageGraph.TabIndex = 7;
            this.gbBatteryVoltageGraph.TabStop = false;
            this.gbBatteryVoltageGraph.Text = "Battery Voltage";
            // 
            // pcBatteryVoltage
            // 
            this.pcBatteryVoltage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcBatteryVoltage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcBatteryVoltage.GridSpacing = 8;
            this.pcBatteryVoltage.Location = new System.Drawing.Point(3, 19);
            this.pcBatteryVoltage.MasterRenderAlarmSetpointLines = false;
            this.pcBatteryVoltage.MaxNumValues = cdefault_max_graph_entries;
            this.pcBatteryVoltage.Name = "pcBatteryVoltage";
            chartPen1.Color = System.Drawing.Color.Red;
            chartPen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen1.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.AlarmChartLinePen = chartPen1;
            chartPen2.Color = System.Drawing.Color.GhostWhite;
            chartPen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen2.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.AlarmSetpointLinePen = chartPen2;
            this.pcBatteryVoltage.PerfChartStyle.AntiAliasing = true;
            chartPen3.Color = System.Drawing.Color.Fuchsia;
            chartPen3.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen3.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.AvgLineTotalPen = chartPen3;
            chartPen4.Color = System.Drawing.Color.Orange;
            chartPen4.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen4.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.AvgLineViewablePen = chartPen4;
            this.pcBatteryVoltage.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcBatteryVoltage.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen5.Color = System.Drawing.Color.Cyan;
            chartPen5.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen5.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.ChartLinePen = chartPen5;
            chartPen6.Color = System.Drawing.Color.Black;
            chartPen6.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen6.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.HorizontalGridPen = chartPen6;
            this.pcBatteryVoltage.PerfChartStyle.Paused = false;
            this.pcBatteryVoltage.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcBatteryVoltage.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen7.Color = System.Drawing.Color.Black;
            chartPen7.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen7.Width = 1F;
            this.pcBatteryVoltage.PerfChartStyle.VerticalGridPen = chartPen7;
            this.pcBatteryVoltage.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcBatteryVoltage.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcBatteryVoltage.Size = new System.Drawing.Size(235, 122);
            this.pcBatteryVoltage.TabIndex = 6;
            this.pcBatteryVoltage.Tag = "Battery Voltage";
            this.pcBatteryVoltage.TimerInterval = cdt_transmit_delay;
            this.pcBatteryVoltage.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcBatteryVoltage, "Battery voltage log");
            this.pcBatteryVoltage.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // gbAirTempGraph
            // 
            this.gbAirTempGraph.Controls.Add(this.pcAirTemp);
            this.gbAirTempGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAirTempGraph.Location = new System.Drawing.Point(0, 0);
            this.gbAirTempGraph.Name = "gbAirTempGraph";
            this.gbAirTempGraph.Size = new System.Drawing.Size(239, 144);
            this.gbAirTempGraph.TabIndex = 8;
            this.gbAirTempGraph.TabStop = false;
            this.gbAirTempGraph.Text = "Air Temp";
            // 
            // pcAirTemp
            // 
            this.pcAirTemp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcAirTemp.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcAirTemp.GridSpacing = 8;
            this.pcAirTemp.Location = new System.Drawing.Point(3, 19);
            this.pcAirTemp.MasterRenderAlarmSetpointLines = false;
            this.pcAirTemp.MaxNumValues = cdefault_max_graph_entries;
            this.pcAirTemp.Name = "pcAirTemp";
            chartPen8.Color = System.Drawing.Color.Red;
            chartPen8.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen8.Width = 1F;
            this.pcAirTemp.PerfChartStyle.AlarmChartLinePen = chartPen8;
            chartPen9.Color = System.Drawing.Color.GhostWhite;
            chartPen9.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen9.Width = 1F;
            this.pcAirTemp.PerfChartStyle.AlarmSetpointLinePen = chartPen9;
            this.pcAirTemp.PerfChartStyle.AntiAliasing = true;
            chartPen10.Color = System.Drawing.Color.Fuchsia;
            chartPen10.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen10.Width = 1F;
            this.pcAirTemp.PerfChartStyle.AvgLineTotalPen = chartPen10;
            chartPen11.Color = System.Drawing.Color.Orange;
            chartPen11.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen11.Width = 1F;
            this.pcAirTemp.PerfChartStyle.AvgLineViewablePen = chartPen11;
            this.pcAirTemp.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcAirTemp.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen12.Color = System.Drawing.Color.Cyan;
            chartPen12.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen12.Width = 1F;
            this.pcAirTemp.PerfChartStyle.ChartLinePen = chartPen12;
            chartPen13.Color = System.Drawing.Color.Black;
            chartPen13.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen13.Width = 1F;
            this.pcAirTemp.PerfChartStyle.HorizontalGridPen = chartPen13;
            this.pcAirTemp.PerfChartStyle.Paused = false;
            this.pcAirTemp.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcAirTemp.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcAirTemp.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcAirTemp.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcAirTemp.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcAirTemp.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcAirTemp.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcAirTemp.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcAirTemp.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcAirTemp.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen14.Color = System.Drawing.Color.Black;
            chartPen14.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen14.Width = 1F;
            this.pcAirTemp.PerfChartStyle.VerticalGridPen = chartPen14;
            this.pcAirTemp.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcAirTemp.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcAirTemp.Size = new System.Drawing.Size(233, 122);
            this.pcAirTemp.TabIndex = 6;
            this.pcAirTemp.Tag = "Air Temp";
            this.pcAirTemp.TimerInterval = cdt_transmit_delay;
            this.pcAirTemp.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcAirTemp, "Air temp log");
            this.pcAirTemp.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // scGraphsTopRight
            // 
            this.scGraphsTopRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsTopRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsTopRight.Location = new System.Drawing.Point(0, 0);
            this.scGraphsTopRight.Name = "scGraphsTopRight";
            // 
            // scGraphsTopRight.Panel1
            // 
            this.scGraphsTopRight.Panel1.Controls.Add(this.gbWaterTempGraph);
            // 
            // scGraphsTopRight.Panel2
            // 
            this.scGraphsTopRight.Panel2.Controls.Add(this.gbMAPGraph);
            this.scGraphsTopRight.Size = new System.Drawing.Size(489, chorizontalsplitterdistance);
            this.scGraphsTopRight.SplitterDistance = 246;
            this.scGraphsTopRight.SplitterWidth = 2;
            this.scGraphsTopRight.TabIndex = 0;
            this.toolTip1.SetToolTip(this.scGraphsTopRight, "Drag to resize slider");
            this.scGraphsTopRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // gbWaterTempGraph
            // 
            this.gbWaterTempGraph.Controls.Add(this.pcWaterTemp);
            this.gbWaterTempGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbWaterTempGraph.Location = new System.Drawing.Point(0, 0);
            this.gbWaterTempGraph.Name = "gbWaterTempGraph";
            this.gbWaterTempGraph.Size = new System.Drawing.Size(242, 144);
            this.gbWaterTempGraph.TabIndex = 9;
            this.gbWaterTempGraph.TabStop = false;
            this.gbWaterTempGraph.Text = "Water Temp";
            // 
            // pcWaterTemp
            // 
            this.pcWaterTemp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcWaterTemp.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcWaterTemp.GridSpacing = 8;
            this.pcWaterTemp.Location = new System.Drawing.Point(3, 19);
            this.pcWaterTemp.MasterRenderAlarmSetpointLines = false;
            this.pcWaterTemp.MaxNumValues = cdefault_max_graph_entries;
            this.pcWaterTemp.Name = "pcWaterTemp";
            chartPen15.Color = System.Drawing.Color.Red;
            chartPen15.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen15.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.AlarmChartLinePen = chartPen15;
            chartPen16.Color = System.Drawing.Color.GhostWhite;
            chartPen16.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen16.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.AlarmSetpointLinePen = chartPen16;
            this.pcWaterTemp.PerfChartStyle.AntiAliasing = true;
            chartPen17.Color = System.Drawing.Color.Fuchsia;
            chartPen17.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen17.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.AvgLineTotalPen = chartPen17;
            chartPen18.Color = System.Drawing.Color.Orange;
            chartPen18.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen18.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.AvgLineViewablePen = chartPen18;
            this.pcWaterTemp.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcWaterTemp.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen19.Color = System.Drawing.Color.Cyan;
            chartPen19.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen19.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.ChartLinePen = chartPen19;
            chartPen20.Color = System.Drawing.Color.Black;
            chartPen20.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen20.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.HorizontalGridPen = chartPen20;
            this.pcWaterTemp.PerfChartStyle.Paused = false;
            this.pcWaterTemp.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcWaterTemp.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcWaterTemp.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcWaterTemp.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcWaterTemp.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcWaterTemp.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcWaterTemp.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcWaterTemp.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcWaterTemp.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcWaterTemp.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen21.Color = System.Drawing.Color.Black;
            chartPen21.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen21.Width = 1F;
            this.pcWaterTemp.PerfChartStyle.VerticalGridPen = chartPen21;
            this.pcWaterTemp.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcWaterTemp.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcWaterTemp.Size = new System.Drawing.Size(236, 122);
            this.pcWaterTemp.TabIndex = 6;
            this.pcWaterTemp.Tag = "Water Temp";
            this.pcWaterTemp.TimerInterval = cdt_transmit_delay;
            this.pcWaterTemp.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcWaterTemp, "Water temp log");
            this.pcWaterTemp.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // gbMAPGraph
            // 
            this.gbMAPGraph.Controls.Add(this.pcMAP);
            this.gbMAPGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbMAPGraph.Location = new System.Drawing.Point(0, 0);
            this.gbMAPGraph.Name = "gbMAPGraph";
            this.gbMAPGraph.Size = new System.Drawing.Size(237, 144);
            this.gbMAPGraph.TabIndex = 10;
            this.gbMAPGraph.TabStop = false;
            this.gbMAPGraph.Text = "Baro press";
            // 
            // pcMAP
            // 
            this.pcMAP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcMAP.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcMAP.GridSpacing = 8;
            this.pcMAP.Location = new System.Drawing.Point(3, 19);
            this.pcMAP.MasterRenderAlarmSetpointLines = false;
            this.pcMAP.MaxNumValues = cdefault_max_graph_entries;
            this.pcMAP.Name = "pcMAP";
            chartPen22.Color = System.Drawing.Color.Red;
            chartPen22.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen22.Width = 1F;
            this.pcMAP.PerfChartStyle.AlarmChartLinePen = chartPen22;
            chartPen23.Color = System.Drawing.Color.GhostWhite;
            chartPen23.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen23.Width = 1F;
            this.pcMAP.PerfChartStyle.AlarmSetpointLinePen = chartPen23;
            this.pcMAP.PerfChartStyle.AntiAliasing = true;
            chartPen24.Color = System.Drawing.Color.Fuchsia;
            chartPen24.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen24.Width = 1F;
            this.pcMAP.PerfChartStyle.AvgLineTotalPen = chartPen24;
            chartPen25.Color = System.Drawing.Color.Orange;
            chartPen25.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen25.Width = 1F;
            this.pcMAP.PerfChartStyle.AvgLineViewablePen = chartPen25;
            this.pcMAP.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcMAP.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen26.Color = System.Drawing.Color.Cyan;
            chartPen26.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen26.Width = 1F;
            this.pcMAP.PerfChartStyle.ChartLinePen = chartPen26;
            chartPen27.Color = System.Drawing.Color.Black;
            chartPen27.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen27.Width = 1F;
            this.pcMAP.PerfChartStyle.HorizontalGridPen = chartPen27;
            this.pcMAP.PerfChartStyle.Paused = false;
            this.pcMAP.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcMAP.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcMAP.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcMAP.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcMAP.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcMAP.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcMAP.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcMAP.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcMAP.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcMAP.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen28.Color = System.Drawing.Color.Black;
            chartPen28.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen28.Width = 1F;
            this.pcMAP.PerfChartStyle.VerticalGridPen = chartPen28;
            this.pcMAP.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcMAP.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcMAP.Size = new System.Drawing.Size(231, 122);
            this.pcMAP.TabIndex = 6;
            this.pcMAP.Tag = "Baro press";
            this.pcMAP.TimerInterval = cdt_transmit_delay;
            this.pcMAP.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcMAP, "Barometric pressure log");
            this.pcMAP.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // scGraphsBottom
            // 
            this.scGraphsBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsBottom.Location = new System.Drawing.Point(0, 0);
            this.scGraphsBottom.Name = "scGraphsBottom";
            // 
            // scGraphsBottom.Panel1
            // 
            this.scGraphsBottom.Panel1.Controls.Add(this.scGraphsBottomLeft);
            // 
            // scGraphsBottom.Panel2
            // 
            this.scGraphsBottom.Panel2.Controls.Add(this.scGraphsBottomRight);
            this.scGraphsBottom.Size = new System.Drawing.Size(981, 150);
            this.scGraphsBottom.SplitterDistance = 490;
            this.scGraphsBottom.SplitterWidth = 2;
            this.scGraphsBottom.TabIndex = 0;
            this.toolTip1.SetToolTip(this.scGraphsBottom, "Drag to resize slider");
            this.scGraphsBottom.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // scGraphsBottomLeft
            // 
            this.scGraphsBottomLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsBottomLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsBottomLeft.Location = new System.Drawing.Point(0, 0);
            this.scGraphsBottomLeft.Name = "scGraphsBottomLeft";
            // 
            // scGraphsBottomLeft.Panel1
            // 
            this.scGraphsBottomLeft.Panel1.Controls.Add(this.gbThrottleAngleGraph);
            // 
            // scGraphsBottomLeft.Panel2
            // 
            this.scGraphsBottomLeft.Panel2.Controls.Add(this.gbRPMGraph);
            this.scGraphsBottomLeft.Size = new System.Drawing.Size(490, 150);
            this.scGraphsBottomLeft.SplitterDistance = 245;
            this.scGraphsBottomLeft.SplitterWidth = 2;
            this.scGraphsBottomLeft.TabIndex = 0;
            this.toolTip1.SetToolTip(this.scGraphsBottomLeft, "Drag to resize slider");
            this.scGraphsBottomLeft.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // gbThrottleAngleGraph
            // 
            this.gbThrottleAngleGraph.Controls.Add(this.pcThrottleAngle);
            this.gbThrottleAngleGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbThrottleAngleGraph.Location = new System.Drawing.Point(0, 0);
            this.gbThrottleAngleGraph.Name = "gbThrottleAngleGraph";
            this.gbThrottleAngleGraph.Size = new System.Drawing.Size(241, 146);
            this.gbThrottleAngleGraph.TabIndex = 11;
            this.gbThrottleAngleGraph.TabStop = false;
            this.gbThrottleAngleGraph.Text = "Throttle Angle";
            // 
            // pcThrottleAngle
            // 
            this.pcThrottleAngle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcThrottleAngle.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcThrottleAngle.GridSpacing = 8;
            this.pcThrottleAngle.Location = new System.Drawing.Point(3, 19);
            this.pcThrottleAngle.MasterRenderAlarmSetpointLines = false;
            this.pcThrottleAngle.MaxNumValues = cdefault_max_graph_entries;
            this.pcThrottleAngle.Name = "pcThrottleAngle";
            chartPen29.Color = System.Drawing.Color.Red;
            chartPen29.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen29.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.AlarmChartLinePen = chartPen29;
            chartPen30.Color = System.Drawing.Color.GhostWhite;
            chartPen30.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen30.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.AlarmSetpointLinePen = chartPen30;
            this.pcThrottleAngle.PerfChartStyle.AntiAliasing = true;
            chartPen31.Color = System.Drawing.Color.Fuchsia;
            chartPen31.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen31.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.AvgLineTotalPen = chartPen31;
            chartPen32.Color = System.Drawing.Color.Orange;
            chartPen32.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen32.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.AvgLineViewablePen = chartPen32;
            this.pcThrottleAngle.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcThrottleAngle.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen33.Color = System.Drawing.Color.Cyan;
            chartPen33.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen33.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.ChartLinePen = chartPen33;
            chartPen34.Color = System.Drawing.Color.Black;
            chartPen34.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen34.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.HorizontalGridPen = chartPen34;
            this.pcThrottleAngle.PerfChartStyle.Paused = false;
            this.pcThrottleAngle.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcThrottleAngle.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcThrottleAngle.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcThrottleAngle.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcThrottleAngle.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcThrottleAngle.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcThrottleAngle.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcThrottleAngle.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcThrottleAngle.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcThrottleAngle.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen35.Color = System.Drawing.Color.Black;
            chartPen35.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen35.Width = 1F;
            this.pcThrottleAngle.PerfChartStyle.VerticalGridPen = chartPen35;
            this.pcThrottleAngle.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcThrottleAngle.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcThrottleAngle.Size = new System.Drawing.Size(235, 124);
            this.pcThrottleAngle.TabIndex = 6;
            this.pcThrottleAngle.Tag = "Throttle Angle";
            this.pcThrottleAngle.TimerInterval = cdt_transmit_delay;
            this.pcThrottleAngle.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcThrottleAngle, "Throttle angle log");
            this.pcThrottleAngle.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // gbRPMGraph
            // 
            this.gbRPMGraph.Controls.Add(this.pcRPM);
            this.gbRPMGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbRPMGraph.Location = new System.Drawing.Point(0, 0);
            this.gbRPMGraph.Name = "gbRPMGraph";
            this.gbRPMGraph.Size = new System.Drawing.Size(239, 146);
            this.gbRPMGraph.TabIndex = 12;
            this.gbRPMGraph.TabStop = false;
            this.gbRPMGraph.Text = "RPM";
            // 
            // pcRPM
            // 
            this.pcRPM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcRPM.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcRPM.GridSpacing = 8;
            this.pcRPM.Location = new System.Drawing.Point(3, 19);
            this.pcRPM.MasterRenderAlarmSetpointLines = false;
            this.pcRPM.MaxNumValues = cdefault_max_graph_entries;
            this.pcRPM.Name = "pcRPM";
            chartPen36.Color = System.Drawing.Color.Red;
            chartPen36.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen36.Width = 1F;
            this.pcRPM.PerfChartStyle.AlarmChartLinePen = chartPen36;
            chartPen37.Color = System.Drawing.Color.GhostWhite;
            chartPen37.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen37.Width = 1F;
            this.pcRPM.PerfChartStyle.AlarmSetpointLinePen = chartPen37;
            this.pcRPM.PerfChartStyle.AntiAliasing = true;
            chartPen38.Color = System.Drawing.Color.Fuchsia;
            chartPen38.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen38.Width = 1F;
            this.pcRPM.PerfChartStyle.AvgLineTotalPen = chartPen38;
            chartPen39.Color = System.Drawing.Color.Orange;
            chartPen39.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen39.Width = 1F;
            this.pcRPM.PerfChartStyle.AvgLineViewablePen = chartPen39;
            this.pcRPM.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcRPM.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen40.Color = System.Drawing.Color.Cyan;
            chartPen40.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen40.Width = 1F;
            this.pcRPM.PerfChartStyle.ChartLinePen = chartPen40;
            chartPen41.Color = System.Drawing.Color.Black;
            chartPen41.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen41.Width = 1F;
            this.pcRPM.PerfChartStyle.HorizontalGridPen = chartPen41;
            this.pcRPM.PerfChartStyle.Paused = false;
            this.pcRPM.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcRPM.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcRPM.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcRPM.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcRPM.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcRPM.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcRPM.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcRPM.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcRPM.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcRPM.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen42.Color = System.Drawing.Color.Black;
            chartPen42.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen42.Width = 1F;
            this.pcRPM.PerfChartStyle.VerticalGridPen = chartPen42;
            this.pcRPM.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcRPM.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcRPM.Size = new System.Drawing.Size(233, 124);
            this.pcRPM.TabIndex = 6;
            this.pcRPM.Tag = "RPM";
            this.pcRPM.TimerInterval = cdt_transmit_delay;
            this.pcRPM.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcRPM, "RPM log");
            this.pcRPM.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // scGraphsBottomRight
            // 
            this.scGraphsBottomRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.scGraphsBottomRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraphsBottomRight.Location = new System.Drawing.Point(0, 0);
            this.scGraphsBottomRight.Name = "scGraphsBottomRight";
            // 
            // scGraphsBottomRight.Panel1
            // 
            this.scGraphsBottomRight.Panel1.Controls.Add(this.gbHorizontalInjectorDuationGraph);
            // 
            // scGraphsBottomRight.Panel2
            // 
            this.scGraphsBottomRight.Panel2.Controls.Add(this.gbIgnitionAdvanceGraph);
            this.scGraphsBottomRight.Size = new System.Drawing.Size(489, 150);
            this.scGraphsBottomRight.SplitterDistance = 246;
            this.scGraphsBottomRight.SplitterWidth = 2;
            this.scGraphsBottomRight.TabIndex = 0;
            this.toolTip1.SetToolTip(this.scGraphsBottomRight, "Drag to resize slider");
            this.scGraphsBottomRight.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitterDistanceChanged);
            // 
            // gbHorizontalInjectorDuationGraph
            // 
            this.gbHorizontalInjectorDuationGraph.Controls.Add(this.pcHorizontalInjectorDuration);
            this.gbHorizontalInjectorDuationGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbHorizontalInjectorDuationGraph.Location = new System.Drawing.Point(0, 0);
            this.gbHorizontalInjectorDuationGraph.Name = "gbHorizontalInjectorDuationGraph";
            this.gbHorizontalInjectorDuationGraph.Size = new System.Drawing.Size(242, 146);
            this.gbHorizontalInjectorDuationGraph.TabIndex = 13;
            this.gbHorizontalInjectorDuationGraph.TabStop = false;
            this.gbHorizontalInjectorDuationGraph.Text = "Horiz Inj Duration";
            // 
            // pcHorizontalInjectorDuration
            // 
            this.pcHorizontalInjectorDuration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcHorizontalInjectorDuration.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcHorizontalInjectorDuration.GridSpacing = 8;
            this.pcHorizontalInjectorDuration.Location = new System.Drawing.Point(3, 19);
            this.pcHorizontalInjectorDuration.MasterRenderAlarmSetpointLines = false;
            this.pcHorizontalInjectorDuration.MaxNumValues = cdefault_max_graph_entries;
            this.pcHorizontalInjectorDuration.Name = "pcHorizontalInjectorDuration";
            chartPen43.Color = System.Drawing.Color.Red;
            chartPen43.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen43.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.AlarmChartLinePen = chartPen43;
            chartPen44.Color = System.Drawing.Color.GhostWhite;
            chartPen44.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen44.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.AlarmSetpointLinePen = chartPen44;
            this.pcHorizontalInjectorDuration.PerfChartStyle.AntiAliasing = true;
            chartPen45.Color = System.Drawing.Color.Fuchsia;
            chartPen45.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen45.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.AvgLineTotalPen = chartPen45;
            chartPen46.Color = System.Drawing.Color.Orange;
            chartPen46.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen46.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.AvgLineViewablePen = chartPen46;
            this.pcHorizontalInjectorDuration.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcHorizontalInjectorDuration.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen47.Color = System.Drawing.Color.Cyan;
            chartPen47.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen47.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ChartLinePen = chartPen47;
            chartPen48.Color = System.Drawing.Color.Black;
            chartPen48.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen48.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.HorizontalGridPen = chartPen48;
            this.pcHorizontalInjectorDuration.PerfChartStyle.Paused = false;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcHorizontalInjectorDuration.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen49.Color = System.Drawing.Color.Black;
            chartPen49.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen49.Width = 1F;
            this.pcHorizontalInjectorDuration.PerfChartStyle.VerticalGridPen = chartPen49;
            this.pcHorizontalInjectorDuration.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcHorizontalInjectorDuration.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcHorizontalInjectorDuration.Size = new System.Drawing.Size(236, 124);
            this.pcHorizontalInjectorDuration.TabIndex = 6;
            this.pcHorizontalInjectorDuration.Tag = "Horizontal Injector Duration";
            this.pcHorizontalInjectorDuration.TimerInterval = cdt_transmit_delay;
            this.pcHorizontalInjectorDuration.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcHorizontalInjectorDuration, "Horizontal Injector duration log");
            this.pcHorizontalInjectorDuration.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // gbIgnitionAdvanceGraph
            // 
            this.gbIgnitionAdvanceGraph.Controls.Add(this.pcIgnitionAdvance);
            this.gbIgnitionAdvanceGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbIgnitionAdvanceGraph.Location = new System.Drawing.Point(0, 0);
            this.gbIgnitionAdvanceGraph.Name = "gbIgnitionAdvanceGraph";
            this.gbIgnitionAdvanceGraph.Size = new System.Drawing.Size(237, 146);
            this.gbIgnitionAdvanceGraph.TabIndex = 14;
            this.gbIgnitionAdvanceGraph.TabStop = false;
            this.gbIgnitionAdvanceGraph.Text = "Ignition Advance";
            // 
            // pcIgnitionAdvance
            // 
            this.pcIgnitionAdvance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pcIgnitionAdvance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.pcIgnitionAdvance.GridSpacing = 8;
            this.pcIgnitionAdvance.Location = new System.Drawing.Point(3, 19);
            this.pcIgnitionAdvance.MasterRenderAlarmSetpointLines = false;
            this.pcIgnitionAdvance.MaxNumValues = cdefault_max_graph_entries;
            this.pcIgnitionAdvance.Name = "pcIgnitionAdvance";
            chartPen50.Color = System.Drawing.Color.Red;
            chartPen50.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen50.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.AlarmChartLinePen = chartPen50;
            chartPen51.Color = System.Drawing.Color.GhostWhite;
            chartPen51.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen51.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.AlarmSetpointLinePen = chartPen51;
            this.pcIgnitionAdvance.PerfChartStyle.AntiAliasing = true;
            chartPen52.Color = System.Drawing.Color.Fuchsia;
            chartPen52.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen52.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.AvgLineTotalPen = chartPen52;
            chartPen53.Color = System.Drawing.Color.Orange;
            chartPen53.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            chartPen53.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.AvgLineViewablePen = chartPen53;
            this.pcIgnitionAdvance.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.DarkGreen;
            this.pcIgnitionAdvance.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.DarkGreen;
            chartPen54.Color = System.Drawing.Color.Cyan;
            chartPen54.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen54.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.ChartLinePen = chartPen54;
            chartPen55.Color = System.Drawing.Color.Black;
            chartPen55.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen55.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.HorizontalGridPen = chartPen55;
            this.pcIgnitionAdvance.PerfChartStyle.Paused = false;
            this.pcIgnitionAdvance.PerfChartStyle.ShowAverageLineTotal = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowAverageLineTotalText = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowAverageLineViewable = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowAverageLineViewableText = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowHorizontalGridLines = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowMaxValueTotalText = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowMaxValueViewableText = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowMinValueTotalText = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowMinValueViewableText = true;
            this.pcIgnitionAdvance.PerfChartStyle.ShowVerticalGridLines = false;
            chartPen56.Color = System.Drawing.Color.Black;
            chartPen56.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            chartPen56.Width = 1F;
            this.pcIgnitionAdvance.PerfChartStyle.VerticalGridPen = chartPen56;
            this.pcIgnitionAdvance.ScaleMode = MitaTix.ScaleMode.Relative;
            this.pcIgnitionAdvance.Scaling = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.pcIgnitionAdvance.Size = new System.Drawing.Size(231, 124);
            this.pcIgnitionAdvance.TabIndex = 6;
            this.pcIgnitionAdvance.Tag = "Ignition Advance";
            this.pcIgnitionAdvance.TimerInterval = cdt_transmit_delay;
            this.pcIgnitionAdvance.TimerMode = MitaTix.TimerMode.Simple;
            this.toolTip1.SetToolTip(this.pcIgnitionAdvance, "Ignition advance log");
            this.pcIgnitionAdvance.MouseEnter += new System.EventHandler(this.PCsMouseEnter);
            // 
            // rtbAlarms
            // 
            this.rtbAlarms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbAlarms.Location = new System.Drawing.Point(3, 19);
            this.rtbAlarms.Name = "rtbAlarms";
            this.rtbAlarms.ReadOnly = true;
            this.rtbAlarms.Size = new System.Drawing.Size(483, 104);
            this.rtbAlarms.TabIndex = 0;
            this.rtbAlarms.Text = "";
            this.toolTip1.SetToolTip(this.rtbAlarms, "Double click to clear");
            this.rtbAlarms.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.rtbAlarms_MouseDoubleClick);
            // 
            // lblHorizontalInjectorDuration
            // 
            this.lblHorizontalInjectorDuration.Location = new System.Drawing.Point(338, 170);
            this.lblHorizontalInjectorDuration.Name = "lblHorizontalInjectorDuration";
            this.lblHorizontalInjectorDuration.Size = new System.Drawing.Size(200, 18);
            this.lblHorizontalInjectorDuration.TabIndex = 14;
            this.lblHorizontalInjectorDuration.Text = "H Injector Duration ($03, $04):";
            this.lblHorizontalInjectorDuration.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip1.SetToolTip(this.lblHorizontalInjectorDuration, "horizontal cylinder injector duration");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslIsoCode,
            this.tsslECUInitialized,
            this.tsslRepairCode,
            this.tsslComms,
            this.tsslHighSpeedDataLogging,
            this.tsslLicense});
            this.statusStrip1.Location = new System.Drawing.Point(15, 722);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(987, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsslIsoCode
            // 
            this.tsslIsoCode.AutoSize = false;
            this.tsslIsoCode.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslIsoCode.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.tsslIsoCode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslIsoCode.Name = "tsslIsoCode";
            this.tsslIsoCode.Size = new System.Drawing.Size(130, 17);
            this.tsslIsoCode.Text = "ISO:";
            this.tsslIsoCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslECUInitialized
            // 
            this.tsslECUInitialized.AutoSize = false;
            this.tsslECUInitialized.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslECUInitialized.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.tsslECUInitialized.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslECUInitialized.Name = "tsslECUInitialized";
            this.tsslECUInitialized.Size = new System.Drawing.Size(130, 17);
            this.tsslECUInitialized.Text = "ECU Initialized";
            this.tsslECUInitialized.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslRepairCode
            // 
            this.tsslRepairCode.AutoSize = false;
            this.tsslRepairCode.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslRepairCode.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.tsslRepairCode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslRepairCode.Name = "tsslRepairCode";
            this.tsslRepairCode.Size = new System.Drawing.Size(260, 17);
            this.tsslRepairCode.Text = "Part #:";
            this.tsslRepairCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslComms
            // 
            this.tsslComms.AutoSize = false;
            this.tsslComms.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslComms.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.tsslComms.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslComms.Name = "tsslComms";
            this.tsslComms.Size = new System.Drawing.Size(15, 17);
            this.tsslComms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsslComms.ToolTipText = "Serial Send/Receive";
            // 
            // tsslHighSpeedDataLogging
            // 
            this.tsslHighSpeedDataLogging.AutoSize = false;
            this.tsslHighSpeedDataLogging.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsslHighSpeedDataLogging.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.tsslHighSpeedDataLogging.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsslHighSpeedDataLogging.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsslHighSpeedDataLogging.Name = "tsslHighSpeedDataLogging";
            this.tsslHighSpeedDataLogging.Size = new System.Drawing.Size(130, 17);
            this.tsslHighSpeedDataLogging.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsslLicense
            // 
            this.tsslLicense.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsslLicense.Name = "tsslLicense";
            this.tsslLicense.Size = new System.Drawing.Size(281, 17);
            this.tsslLicense.Text = "MAY NOT BE USED FOR COMMERCIAL PURPOSES";
            // 
            // gbStatus
            // 
            this.gbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbStatus.Controls.Add(this.rtbStatus);
            this.gbStatus.Location = new System.Drawing.Point(15, 588);
            this.gbStatus.Name = "gbStatus";
            this.gbStatus.Size = new System.Drawing.Size(489, 126);
            this.gbStatus.TabIndex = 3;
            this.gbStatus.TabStop = false;
            this.gbStatus.Text = "History";
            // 
            // gbPIDs
            // 
            this.gbPIDs.Controls.Add(this.cbVerticalInjectorDuration);
            this.gbPIDs.Controls.Add(this.cbStartEnrichment);
            this.gbPIDs.Controls.Add(this.cbFuelTrimRaw);
            this.gbPIDs.Controls.Add(this.cbHorizontalInjectorDuration);
            this.gbPIDs.Controls.Add(this.cbTPSTrim);
            this.gbPIDs.Controls.Add(this.cbWaterTemp);
            this.gbPIDs.Controls.Add(this.cbAirTemp);
            this.gbPIDs.Controls.Add(this.cbHorizontalInjectionTiming);
            this.gbPIDs.Controls.Add(this.cbFuelTrimPowerOn);
            this.gbPIDs.Controls.Add(this.cbIgnitionAdvance);
            this.gbPIDs.Controls.Add(this.cbRPM);
            this.gbPIDs.Controls.Add(this.cbMAP);
            this.gbPIDs.Controls.Add(this.cbThrottleAngle);
            this.gbPIDs.Controls.Add(this.cbBatteryVoltage);
            this.gbPIDs.Controls.Add(this.tbVerticalInjectorDuration);
            this.gbPIDs.Controls.Add(this.lblVerticalInjectorDuration);
            this.gbPIDs.Controls.Add(this.tbHorizontalInjectionTiming);
            this.gbPIDs.Controls.Add(this.lblHorizontalInjectionTiming);
            this.gbPIDs.Controls.Add(this.tbStartEnrichment);
            this.gbPIDs.Controls.Add(this.lblStartEnrichment);
            this.gbPIDs.Controls.Add(this.tbFuelTrimPowerOn);
            this.gbPIDs.Controls.Add(this.lblFuelTrimPowerOn);
            this.gbPIDs.Controls.Add(this.tbFuelTrim);
            this.gbPIDs.Controls.Add(this.lblFuelTrim);
            this.gbPIDs.Controls.Add(this.tbIgnitionAdvance);
            this.gbPIDs.Controls.Add(this.lblIgnitionAdvance);
            this.gbPIDs.Controls.Add(this.tbHorizontalInjectorDuration);
            this.gbPIDs.Controls.Add(this.lblHorizontalInjectorDuration);
            this.gbPIDs.Controls.Add(this.tbRPM);
            this.gbPIDs.Controls.Add(this.lblRPM);
            this.gbPIDs.Controls.Add(this.tbTrimmerPos);
            this.gbPIDs.Controls.Add(this.lblTPSTrim);
            this.gbPIDs.Controls.Add(this.tbWaterTemp);
            this.gbPIDs.Controls.Add(this.lblWaterTemp);
            this.gbPIDs.Controls.Add(this.tbAirTemp);
            this.gbPIDs.Controls.Add(this.lblAirTemp);
            this.gbPIDs.Controls.Add(this.tbMAP);
            this.gbPIDs.Controls.Add(this.lblMAP);
            this.gbPIDs.Controls.Add(this.tbThrottleAngle);
            this.gbPIDs.Controls.Add(this.lblThrottleAngle);
            this.gbPIDs.Controls.Add(this.tbBatteryVoltage);
            this.gbPIDs.Controls.Add(this.lblBatteryVoltage);
            this.gbPIDs.Location = new System.Drawing.Point(155, 26);
            this.gbPIDs.Name = "gbPIDs";
            this.gbPIDs.Size = new System.Drawing.Size(676, 227);
            this.gbPIDs.TabIndex = 4;
            this.gbPIDs.TabStop = false;
            this.gbPIDs.Text = "PIDs";
            // 
            // tbIgnitionAdvance
            // 
            this.tbIgnitionAdvance.Location = new System.Drawing.Point(544, 138);
            this.tbIgnitionAdvance.Name = "tbIgnitionAdvance";
            this.tbIgnitionAdvance.ReadOnly = true;
            this.tbIgnitionAdvance.Size = new System.Drawing.Size(105, 23);
            this.tbIgnitionAdvance.TabIndex = 17;
            // 
            // lblIgnitionAdvance
            // 
            this.lblIgnitionAdvance.Location = new System.Drawing.Point(338, 141);
            this.lblIgnitionAdvance.Name = "lblIgnitionAdvance";
            this.lblIgnitionAdvance.Size = new System.Drawing.Size(200, 18);
            this.lblIgnitionAdvance.TabIndex = 16;
            this.lblIgnitionAdvance.Text = "Ignition Advance ($05):";
            this.lblIgnitionAdvance.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbHorizontalInjectorDuration
            // 
            this.tbHorizontalInjectorDuration.Location = new System.Drawing.Point(544, 167);
            this.tbHorizontalInjectorDuration.Name = "tbHorizontalInjectorDuration";
            this.tbHorizontalInjectorDuration.ReadOnly = true;
            this.tbHorizontalInjectorDuration.Size = new System.Drawing.Size(105, 23);
            this.tbHorizontalInjectorDuration.TabIndex = 15;
            // 
            // tbRPM
            // 
            this.tbRPM.Location = new System.Drawing.Point(544, 109);
            this.tbRPM.Name = "tbRPM";
            this.tbRPM.ReadOnly = true;
            this.tbRPM.Size = new System.Drawing.Size(105, 23);
            this.tbRPM.TabIndex = 13;
            // 
            // lblRPM
            // 
            this.lblRPM.Location = new System.Drawing.Point(338, 112);
            this.lblRPM.Name = "lblRPM";
            this.lblRPM.Size = new System.Drawing.Size(200, 18);
            this.lblRPM.TabIndex = 12;
            this.lblRPM.Text = "RPM ($01, $02):";
            this.lblRPM.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbTrimmerPos
            // 
            this.tbTrimmerPos.Location = new System.Drawing.Point(212, 80);
            this.tbTrimmerPos.Name = "tbTrimmerPos";
            this.tbTrimmerPos.ReadOnly = true;
            this.tbTrimmerPos.Size = new System.Drawing.Size(105, 23);
            this.tbTrimmerPos.TabIndex = 11;
            // 
            // lblTPSTrim
            // 
            this.lblTPSTrim.Location = new System.Drawing.Point(6, 83);
            this.lblTPSTrim.Name = "lblTPSTrim";
            this.lblTPSTrim.Size = new System.Drawing.Size(200, 18);
            this.lblTPSTrim.TabIndex = 10;
            this.lblTPSTrim.Text = "TPS Trim ($0F):";
            this.lblTPSTrim.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbWaterTemp
            // 
            this.tbWaterTemp.Location = new System.Drawing.Point(544, 51);
            this.tbWaterTemp.Name = "tbWaterTemp";
            this.tbWaterTemp.ReadOnly = true;
            this.tbWaterTemp.Size = new System.Drawing.Size(105, 23);
            this.tbWaterTemp.TabIndex = 9;
            // 
            // lblWaterTemp
            // 
            this.lblWaterTemp.Location = new System.Drawing.Point(338, 54);
            this.lblWaterTemp.Name = "lblWaterTemp";
            this.lblWaterTemp.Size = new System.Drawing.Size(200, 18);
            this.lblWaterTemp.TabIndex = 8;
            this.lblWaterTemp.Text = "Water Temp ($08):";
            this.lblWaterTemp.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbAirTemp
            // 
            this.tbAirTemp.Location = new System.Drawing.Point(544, 22);
            this.tbAirTemp.Name = "tbAirTemp";
            this.tbAirTemp.ReadOnly = true;
            this.tbAirTemp.Size = new System.Drawing.Size(105, 23);
            this.tbAirTemp.TabIndex = 7;
            // 
            // lblAirTemp
            // 
            this.lblAirTemp.Location = new System.Drawing.Point(338, 25);
            this.lblAirTemp.Name = "lblAirTemp";
            this.lblAirTemp.Size = new System.Drawing.Size(200, 18);
            this.lblAirTemp.TabIndex = 6;
            this.lblAirTemp.Text = "Air Temp ($07):";
            this.lblAirTemp.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbMAP
            // 
            this.tbMAP.Location = new System.Drawing.Point(212, 167);
            this.tbMAP.Name = "tbMAP";
            this.tbMAP.ReadOnly = true;
            this.tbMAP.Size = new System.Drawing.Size(105, 23);
            this.tbMAP.TabIndex = 5;
            // 
            // lblMAP
            // 
            this.lblMAP.Location = new System.Drawing.Point(6, 170);
            this.lblMAP.Name = "lblMAP";
            this.lblMAP.Size = new System.Drawing.Size(200, 18);
            this.lblMAP.TabIndex = 4;
            this.lblMAP.Text = "Barometric pressure ($06):";
            this.lblMAP.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbThrottleAngle
            // 
            this.tbThrottleAngle.Location = new System.Drawing.Point(544, 80);
            this.tbThrottleAngle.Name = "tbThrottleAngle";
            this.tbThrottleAngle.ReadOnly = true;
            this.tbThrottleAngle.Size = new System.Drawing.Size(105, 23);
            this.tbThrottleAngle.TabIndex = 3;
            // 
            // lblThrottleAngle
            // 
            this.lblThrottleAngle.Location = new System.Drawing.Point(338, 83);
            this.lblThrottleAngle.Name = "lblThrottleAngle";
            this.lblThrottleAngle.Size = new System.Drawing.Size(200, 18);
            this.lblThrottleAngle.TabIndex = 2;
            this.lblThrottleAngle.Text = "Throttle Angle ($09):";
            this.lblThrottleAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbBatteryVoltage
            // 
            this.tbBatteryVoltage.Location = new System.Drawing.Point(212, 22);
            this.tbBatteryVoltage.Name = "tbBatteryVoltage";
            this.tbBatteryVoltage.ReadOnly = true;
            this.tbBatteryVoltage.Size = new System.Drawing.Size(105, 23);
            this.tbBatteryVoltage.TabIndex = 1;
            // 
            // lblBatteryVoltage
            // 
            this.lblBatteryVoltage.Location = new System.Drawing.Point(6, 25);
            this.lblBatteryVoltage.Name = "lblBatteryVoltage";
            this.lblBatteryVoltage.Size = new System.Drawing.Size(200, 18);
            this.lblBatteryVoltage.TabIndex = 0;
            this.lblBatteryVoltage.Text = "Battery Voltage ($0A):";
            this.lblBatteryVoltage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // gbScanTimes
            // 
            this.gbScanTimes.Controls.Add(this.tbPollECU);
            this.gbScanTimes.Location = new System.Drawing.Point(12, 115);
            this.gbScanTimes.Name = "gbScanTimes";
            this.gbScanTimes.Size = new System.Drawing.Size(137, 50);
            this.gbScanTimes.TabIndex = 6;
            this.gbScanTimes.TabStop = false;
            this.gbScanTimes.Text = "ECU Scan Time";
            // 
            // tbPollECU
            // 
            this.tbPollECU.Location = new System.Drawing.Point(6, 19);
            this.tbPollECU.Name = "tbPollECU";
            this.tbPollECU.ReadOnly = true;
            this.tbPollECU.Size = new System.Drawing.Size(125, 23);
            this.tbPollECU.TabIndex = 2;
            this.tbPollECU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // gbPollGraphSpeed
            // 
            this.gbPollGraphSpeed.Controls.Add(this.cbMasterPollingEnabled);
            this.gbPollGraphSpeed.Controls.Add(this.lblMS);
            this.gbPollGraphSpeed.Controls.Add(this.nudPollSpeed);
            this.gbPollGraphSpeed.Location = new System.Drawing.Point(12, 171);
            this.gbPollGraphSpeed.Name = "gbPollGraphSpeed";
            this.gbPollGraphSpeed.Size = new System.Drawing.Size(137, 82);
            this.gbPollGraphSpeed.TabIndex = 7;
            this.gbPollGraphSpeed.TabStop = false;
            this.gbPollGraphSpeed.Text = "Poll/Graph Speed";
            // 
            // lblMS
            // 
            this.lblMS.Location = new System.Drawing.Point(108, 26);
            this.lblMS.Name = "lblMS";
            this.lblMS.Size = new System.Drawing.Size(26, 20);
            this.lblMS.TabIndex = 19;
            this.lblMS.Text = "ms";
            // 
            // gbDiagnostics
            // 
            this.gbDiagnostics.Controls.Add(this.cbDTVerticalInjector);
            this.gbDiagnostics.Controls.Add(this.cbDTTach);
            this.gbDiagnostics.Controls.Add(this.cbDTClearErrors);
            this.gbDiagnostics.Controls.Add(this.cbDTCoil2);
            this.gbDiagnostics.Controls.Add(this.cbDTCoil1);
            this.gbDiagnostics.Controls.Add(this.cbDTHorizontalInjectorTest);
            this.gbDiagnostics.Controls.Add(this.cbDTFuelPump);
            this.gbDiagnostics.Location = new System.Drawing.Point(837, 26);
            this.gbDiagnostics.Name = "gbDiagnostics";
            this.gbDiagnostics.Size = new System.Drawing.Size(162, 227);
            this.gbDiagnostics.TabIndex = 8;
            this.gbDiagnostics.TabStop = false;
            this.gbDiagnostics.Text = "Diagnostic tests";
            // 
            // check_for_errors_timer
            // 
            this.check_for_errors_timer.Interval = ccheck_for_errors_timer_interval;
            // 
            // gbGraphs
            // 
            this.gbGraphs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbGraphs.Controls.Add(this.scGraphsHorizontal);
            this.gbGraphs.Location = new System.Drawing.Point(12, 259);
            this.gbGraphs.Name = "gbGraphs";
            this.gbGraphs.Size = new System.Drawing.Size(987, 322);
            this.gbGraphs.TabIndex = 9;
            this.gbGraphs.TabStop = false;
            this.gbGraphs.Text = "Graphs/Logging";
            this.gbGraphs.Leave += new System.EventHandler(this.gbGraphs_Leave);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile,
            this.tsmiEdit,
            this.tsmiGraphs,
            this.tsmiECU,
            this.tsmiView,
            this.tsmiDebug});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1011, 27);
            this.menuStrip1.TabIndex = 10;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // tsmiFile
            // 
            this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFileExit});
            this.tsmiFile.Name = "tsmiFile";
            this.tsmiFile.Size = new System.Drawing.Size(41, 23);
            this.tsmiFile.Text = "&File";
            // 
            // tsmiFileExit
            // 
            this.tsmiFileExit.Name = "tsmiFileExit";
            this.tsmiFileExit.Size = new System.Drawing.Size(99, 24);
            this.tsmiFileExit.Text = "&Exit";
            this.tsmiFileExit.ToolTipText = "Closes any open com ports and exits the application";
            this.tsmiFileExit.Click += new System.EventHandler(this.tsmiFileExit_Click);
            // 
            // tsmiEdit
            // 
            this.tsmiEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiEditClearHistory});
            this.tsmiEdit.Name = "tsmiEdit";
            this.tsmiEdit.Size = new System.Drawing.Size(44, 23);
            this.tsmiEdit.Text = "&Edit";
            // 
            // tsmiEditClearHistory
            // 
            this.tsmiEditClearHistory.Name = "tsmiEditClearHistory";
            this.tsmiEditClearHistory.Size = new System.Drawing.Size(155, 24);
            this.tsmiEditClearHistory.Text = "&Clear history";
            this.tsmiEditClearHistory.ToolTipText = "Clears the history";
            this.tsmiEditClearHistory.Click += new System.EventHandler(this.tsmiEditClearHistory_Click);
            // 
            // tsmiGraphs
            // 
            this.tsmiGraphs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiGraphsPauseAll,
            this.tsmiGraphsUnpauseAll,
            this.tsmiGraphsClearAll,
            this.tsmiGraphsStartAll,
            this.tsmiGraphsStopAll,
            this.toolStripMenuItem1,
            this.tsmiGraphsAlarms});
            this.tsmiGraphs.Name = "tsmiGraphs";
            this.tsmiGraphs.Size = new System.Drawing.Size(65, 23);
            this.tsmiGraphs.Text = "&Graphs";
            // 
            // tsmiGraphsPauseAll
            // 
            this.tsmiGraphsPauseAll.Name = "tsmiGraphsPauseAll";
            this.tsmiGraphsPauseAll.Size = new System.Drawing.Size(149, 24);
            this.tsmiGraphsPauseAll.Text = "&Pause all";
            this.tsmiGraphsPauseAll.ToolTipText = "Pauses all graphs. Values will still be recorded while paused";
            this.tsmiGraphsPauseAll.Click += new System.EventHandler(this.tsmiGraphsPauseAll_Click);
            // 
            // tsmiGraphsUnpauseAll
            // 
            this.tsmiGraphsUnpauseAll.Name = "tsmiGraphsUnpauseAll";
            this.tsmiGraphsUnpauseAll.Size = new System.Drawing.Size(149, 24);
            this.tsmiGraphsUnpauseAll.Text = "&Unpause all";
            this.tsmiGraphsUnpauseAll.ToolTipText = "Unpauses all graphs";
            this.tsmiGraphsUnpauseAll.Click += new System.EventHandler(this.tsmiGraphsUnpauseAll_Click);
            // 
            // tsmiGraphsClearAll
            // 
            this.tsmiGraphsClearAll.Name = "tsmiGraphsClearAll";
            this.tsmiGraphsClearAll.Size = new System.Drawing.Size(149, 24);
            this.tsmiGraphsClearAll.Text = "&Clear all";
            this.tsmiGraphsClearAll.ToolTipText = "Clears all values from all graphs";
            this.tsmiGraphsClearAll.Click += new System.EventHandler(this.tsmiGraphsClearAll_Click);
            // 
            // tsmiGraphsStartAll
            // 
            this.tsmiGraphsStartAll.Name = "tsmiGraphsStartAll";
            this.tsmiGraphsStartAll.Size = new System.Drawing.Size(149, 24);
            this.tsmiGraphsStartAll.Text = "&Start all";
            this.tsmiGraphsStartAll.ToolTipText = "Starts all graphs";
            this.tsmiGraphsStartAll.Click += new System.EventHandler(this.tsmiGraphsStartAll_Click);
            // 
            // tsmiGraphsStopAll
            // 
            this.tsmiGraphsStopAll.Name = "tsmiGraphsStopAll";
            this.tsmiGraphsStopAll.Size = new System.Drawing.Size(149, 24);
            this.tsmiGraphsStopAll.Text = "Sto&p all";
            this.tsmiGraphsStopAll.ToolTipText = "Stops all graphs";
            this.tsmiGraphsStopAll.Click += new System.EventHandler(this.tsmiGraphsStopAll_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(146, 6);
            // 
            // tsmiGraphsAlarms
            // 
            this.tsmiGraphsAlarms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster,
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints,
            this.tsmiGraphsAlarmsHideAllAlarmSetpoints,
            this.tsmiGraphsAlarmsDeleteAllAlarms});
            this.tsmiGraphsAlarms.Name = "tsmiGraphsAlarms";
            this.tsmiGraphsAlarms.Size = new System.Drawing.Size(149, 24);
            this.tsmiGraphsAlarms.Text = "&Alarms";
            // 
            // tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster
            // 
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster.Name = "tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster";
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster.Size = new System.Drawing.Size(291, 24);
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster.Text = "Render &all alarm setpoints (Master)";
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster.ToolTipText = "Enables/disables the master render alarm setpoints for each graph";
            this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster.Click += new System.EventHandler(this.tsmiGraphsAlarmsRenderAllAlarmSetpointsMaster_Click);
            // 
            // tsmiGraphsAlarmsShowAllAlarmSetpoints
            // 
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints.Name = "tsmiGraphsAlarmsShowAllAlarmSetpoints";
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints.Size = new System.Drawing.Size(291, 24);
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints.Text = "&Show all alarm setpoints";
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints.ToolTipText = "Enables the alarm setpoint to be rendered for every alarm defined for the graph";
            this.tsmiGraphsAlarmsShowAllAlarmSetpoints.Click += new System.EventHandler(this.tsmiGraphsAlarmsShowAllAlarmSetpoints_Click);
            // 
            // tsmiGraphsAlarmsHideAllAlarmSetpoints
            // 
            this.tsmiGraphsAlarmsHideAllAlarmSetpoints.Name = "tsmiGraphsAlarmsHideAllAlarmSetpoints";
            this.tsmiGraphsAlarmsHideAllAlarmSetpoints.Size = new System.Drawing.Size(291, 24);
            this.tsmiGraphsAlarmsHideAllAlarmSetpoints.Text = "&Hide all alarm setpoints";
            this.tsmiGraphsAlarmsHideAllAlarmSetpoints.Click += new System.EventHandler(this.tsmiGraphsAlarmsHideAllAlarmSetpoints_Click);
            // 
            // tsmiGraphsAlarmsDeleteAllAlarms
            // 
            this.tsmiGraphsAlarmsDeleteAllAlarms.Name = "tsmiGraphsAlarmsDeleteAllAlarms";
            this.tsmiGraphsAlarmsDeleteAllAlarms.Size = new System.Drawing.Size(291, 24);
            this.tsmiGraphsAlarmsDeleteAllAlarms.Text = "&Delete all alarms";
            this.tsmiGraphsAlarmsDeleteAllAlarms.ToolTipText = "Deletes all the alarms for every graph";
            this.tsmiGraphsAlarmsDeleteAllAlarms.Click += new System.EventHandler(this.tsmiGraphsAlarmsDeleteAllAlarms_Click);
            // 
            // tsmiECU
            // 
            this.tsmiECU.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiECUErrors,
            this.toolStripMenuItem2,
            this.tsmiECUDump,
            this.toolStripMenuItem3,
            this.tsmiECUShowECUFlags,
            this.tsmiECUShowFGSTATFlags,
            this.tsmiECUTDW,
            this.tsmiECUGlobalTrim,
            this.tsmiECUDisableTrim,
            this.toolStripMenuItem4,
            this.tsmiECUHotConnect,
            this.toolStripMenuItem5,
            this.tsmiHighSpeedDataLogging});
            this.tsmiECU.Name = "tsmiECU";
            this.tsmiECU.Size = new System.Drawing.Size(47, 23);
            this.tsmiECU.Text = "&ECU";
            this.tsmiECU.DropDownOpening += new System.EventHandler(this.tsmiECU_DropDownOpening);
            // 
            // tsmiECUErrors
            // 
            this.tsmiECUErrors.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiECUErrorsCheckForECUErrorsAtInit,
            this.tsmiECUErrorsCheckForECUErrors});
            this.tsmiECUErrors.Name = "tsmiECUErrors";
            this.tsmiECUErrors.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUErrors.Text = "E&rrors";
            this.tsmiECUErrors.DropDownOpening += new System.EventHandler(this.tsmiECUErrors_DropDownOpening);
            // 
            // tsmiECUErrorsCheckForECUErrorsAtInit
            // 
            this.tsmiECUErrorsCheckForECUErrorsAtInit.Name = "tsmiECUErrorsCheckForECUErrorsAtInit";
            this.tsmiECUErrorsCheckForECUErrorsAtInit.Size = new System.Drawing.Size(245, 24);
            this.tsmiECUErrorsCheckForECUErrorsAtInit.Text = "&Check for ECU errors at init";
            this.tsmiECUErrorsCheckForECUErrorsAtInit.ToolTipText = "When checked the ECU will be interrogated for any errors present when it has bee" +
                "n initialized";
            this.tsmiECUErrorsCheckForECUErrorsAtInit.Click += new System.EventHandler(this.tsmiECUErrorsCheckForECUErrorsAtInit_Click);
            // 
            // tsmiECUErrorsCheckForECUErrors
            // 
            this.tsmiECUErrorsCheckForECUErrors.Enabled = false;
            this.tsmiECUErrorsCheckForECUErrors.Name = "tsmiECUErrorsCheckForECUErrors";
            this.tsmiECUErrorsCheckForECUErrors.Size = new System.Drawing.Size(245, 24);
            this.tsmiECUErrorsCheckForECUErrors.Text = "Check for ECU &errors";
            this.tsmiECUErrorsCheckForECUErrors.ToolTipText = "Checks for any errors present in the ECU";
            this.tsmiECUErrorsCheckForECUErrors.Click += new System.EventHandler(this.tsmiECUErrorsCheckForECUErrors_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(225, 6);
            // 
            // tsmiECUDump
            // 
            this.tsmiECUDump.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiECUDumpEEPROM,
            this.tsmiECUDumpByte});
            this.tsmiECUDump.Enabled = false;
            this.tsmiECUDump.Name = "tsmiECUDump";
            this.tsmiECUDump.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUDump.Text = "D&ump...";
            this.tsmiECUDump.ToolTipText = "Dumps the contents of the ECU\'s micro-processor\'s EEPROM memory";
            // 
            // tsmiECUDumpEEPROM
            // 
            this.tsmiECUDumpEEPROM.Name = "tsmiECUDumpEEPROM";
            this.tsmiECUDumpEEPROM.Size = new System.Drawing.Size(132, 24);
            this.tsmiECUDumpEEPROM.Text = "&EEPROM";
            this.tsmiECUDumpEEPROM.Click += new System.EventHandler(this.tsmiECUDumpEEPROM_Click);
            // 
            // tsmiECUDumpByte
            // 
            this.tsmiECUDumpByte.Name = "tsmiECUDumpByte";
            this.tsmiECUDumpByte.Size = new System.Drawing.Size(132, 24);
            this.tsmiECUDumpByte.Text = "&Byte...";
            this.tsmiECUDumpByte.Click += new System.EventHandler(this.tsmiECUDumpByte_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(225, 6);
            // 
            // tsmiECUShowECUFlags
            // 
            this.tsmiECUShowECUFlags.Enabled = false;
            this.tsmiECUShowECUFlags.Name = "tsmiECUShowECUFlags";
            this.tsmiECUShowECUFlags.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUShowECUFlags.Text = "Show &ECU flags";
            this.tsmiECUShowECUFlags.Click += new System.EventHandler(this.tsmiECUShowECUFlags_Click);
            // 
            // tsmiECUShowFGSTATFlags
            // 
            this.tsmiECUShowFGSTATFlags.Enabled = false;
            this.tsmiECUShowFGSTATFlags.Name = "tsmiECUShowFGSTATFlags";
            this.tsmiECUShowFGSTATFlags.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUShowFGSTATFlags.Text = "Show &FGSTAT flags";
            this.tsmiECUShowFGSTATFlags.Click += new System.EventHandler(this.tsmiECUShowFGSTATFlags_Click);
            // 
            // tsmiECUTDW
            // 
            this.tsmiECUTDW.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiECUTDWDisplay});
            this.tsmiECUTDW.Enabled = false;
            this.tsmiECUTDW.Name = "tsmiECUTDW";
            this.tsmiECUTDW.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUTDW.Text = "&RALSADEX...";
            // 
            // tsmiECUTDWDisplay
            // 
            this.tsmiECUTDWDisplay.Name = "tsmiECUTDWDisplay";
            this.tsmiECUTDWDisplay.Size = new System.Drawing.Size(122, 24);
            this.tsmiECUTDWDisplay.Text = "&Display";
            this.tsmiECUTDWDisplay.Click += new System.EventHandler(this.tsmiECUTDWDisplay_Click);
            // 
            // tsmiECUGlobalTrim
            // 
            this.tsmiECUGlobalTrim.Enabled = false;
            this.tsmiECUGlobalTrim.Name = "tsmiECUGlobalTrim";
            this.tsmiECUGlobalTrim.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUGlobalTrim.Text = "&Global trim...";
            this.tsmiECUGlobalTrim.Click += new System.EventHandler(this.tsmiECUGlobalTrim_Click);
            // 
            // tsmiECUDisableTrim
            // 
            this.tsmiECUDisableTrim.Enabled = false;
            this.tsmiECUDisableTrim.Name = "tsmiECUDisableTrim";
            this.tsmiECUDisableTrim.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUDisableTrim.Text = "&Disable trim...";
            this.tsmiECUDisableTrim.Click += new System.EventHandler(this.tsmiECUDisableTrim_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(225, 6);
            // 
            // tsmiECUHotConnect
            // 
            this.tsmiECUHotConnect.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiECUHotConnectSlow,
            this.tsmiECUHotConnectFast});
            this.tsmiECUHotConnect.Enabled = false;
            this.tsmiECUHotConnect.Name = "tsmiECUHotConnect";
            this.tsmiECUHotConnect.Size = new System.Drawing.Size(228, 24);
            this.tsmiECUHotConnect.Text = "&Hot connect";
            this.tsmiECUHotConnect.ToolTipText = "Reconnects to the ECU after disconnecting from it";
            // 
            // tsmiECUHotConnectSlow
            // 
            this.tsmiECUHotConnectSlow.Name = "tsmiECUHotConnectSlow";
            this.tsmiECUHotConnectSlow.Size = new System.Drawing.Size(152, 24);
            this.tsmiECUHotConnectSlow.Text = "&Slow";
            this.tsmiECUHotConnectSlow.ToolTipText = "attempts to connect to the ECU using the uninitialized baud rate. Use this if th" +
                "is is the first time connecting since the ECU was powered on";
            this.tsmiECUHotConnectSlow.Click += new System.EventHandler(this.tsmiECUHotConnectSlow_Click);
            // 
            // tsmiECUHotConnectFast
            // 
            this.tsmiECUHotConnectFast.Name = "tsmiECUHotConnectFast";
            this.tsmiECUHotConnectFast.Size = new System.Drawing.Size(152, 24);
            this.tsmiECUHotConnectFast.Text = "&Fast";
            this.tsmiECUHotConnectFast.ToolTipText = "attempts to connect to the ECU using the initialized (low speed) baud rate. Use " +
                "this if you have previously connected to the ECU and ECU power has not been cycl" +
                "ed";
            this.tsmiECUHotConnectFast.Click += new System.EventHandler(this.tsmiECUHotConnectFast_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(225, 6);
            // 
            // tsmiHighSpeedDataLogging
            // 
            this.tsmiHighSpeedDataLogging.Enabled = false;
            this.tsmiHighSpeedDataLogging.Name = "tsmiHighSpeedDataLogging";
            this.tsmiHighSpeedDataLogging.Size = new System.Drawing.Size(228, 24);
            this.tsmiHighSpeedDataLogging.Text = "High speed data logging";
            this.tsmiHighSpeedDataLogging.ToolTipText = "Enables/disables high speed data logging from the ECU";
            this.tsmiHighSpeedDataLogging.Click += new System.EventHandler(this.tsmiHighSpeedDataLogging_Click);
            // 
            // tsmiView
            // 
            this.tsmiView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiViewHighSpeedDataLog});
            this.tsmiView.Name = "tsmiView";
            this.tsmiView.Size = new System.Drawing.Size(50, 23);
            this.tsmiView.Text = "&View";
            // 
            // tsmiViewHighSpeedDataLog
            // 
            this.tsmiViewHighSpeedDataLog.Name = "tsmiViewHighSpeedDataLog";
            this.tsmiViewHighSpeedDataLog.Size = new System.Drawing.Size(228, 24);
            this.tsmiViewHighSpeedDataLog.Text = "High speed data logging";
            this.tsmiViewHighSpeedDataLog.Click += new System.EventHandler(this.tsmiViewHighSpeedDataLog_Click);
            // 
            // tsmiDebug
            // 
            this.tsmiDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDebugStart,
            this.tsmiDebugStop,
            this.tsmiDebugAutomaticallyStart});
            this.tsmiDebug.Name = "tsmiDebug";
            this.tsmiDebug.Size = new System.Drawing.Size(62, 23);
            this.tsmiDebug.Text = "&Debug";
            this.tsmiDebug.DropDownOpening += new System.EventHandler(this.tsmiDebug_DropDownOpening);
            // 
            // tsmiDebugStart
            // 
            this.tsmiDebugStart.Name = "tsmiDebugStart";
            this.tsmiDebugStart.Size = new System.Drawing.Size(193, 24);
            this.tsmiDebugStart.Text = "&Start";
            this.tsmiDebugStart.ToolTipText = "Starts the Dbgview app from System Internals in a minimized state";
            this.tsmiDebugStart.Click += new System.EventHandler(this.tsmiDebugStart_Click);
            // 
            // tsmiDebugStop
            // 
            this.tsmiDebugStop.Enabled = false;
            this.tsmiDebugStop.Name = "tsmiDebugStop";
            this.tsmiDebugStop.Size = new System.Drawing.Size(193, 24);
            this.tsmiDebugStop.Text = "Sto&p";
            this.tsmiDebugStop.ToolTipText = "Closes the Dbgview app from System Internals";
            this.tsmiDebugStop.Click += new System.EventHandler(this.tsmiDebugStop_Click);
            // 
            // tsmiDebugAutomaticallyStart
            // 
            this.tsmiDebugAutomaticallyStart.Name = "tsmiDebugAutomaticallyStart";
            this.tsmiDebugAutomaticallyStart.Size = new System.Drawing.Size(193, 24);
            this.tsmiDebugAutomaticallyStart.Text = "&Automatically start";
            this.tsmiDebugAutomaticallyStart.ToolTipText = "If checked then automatically launches the Dbgview app from System Internals in" +
                " a minimized state when the application starts";
            this.tsmiDebugAutomaticallyStart.Click += new System.EventHandler(this.tsmiDebugAutomaticallyStart_Click);
            // 
            // gbAlarms
            // 
            this.gbAlarms.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAlarms.Controls.Add(this.rtbAlarms);
            this.gbAlarms.Location = new System.Drawing.Point(510, 588);
            this.gbAlarms.Name = "gbAlarms";
            this.gbAlarms.Size = new System.Drawing.Size(489, 126);
            this.gbAlarms.TabIndex = 11;
            this.gbAlarms.TabStop = false;
            this.gbAlarms.Text = "Alarms";
            // 
            // WM16MEV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1011, 744);
            this.Controls.Add(this.gbAlarms);
            this.Controls.Add(this.gbGraphs);
            this.Controls.Add(this.gbDiagnostics);
            this.Controls.Add(this.gbPollGraphSpeed);
            this.Controls.Add(this.gbScanTimes);
            this.Controls.Add(this.gbPIDs);
            this.Controls.Add(this.gbStatus);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.btnSelect_Comm_Port);
            this.Controls.Add(this.clbAvailable_Comm_Ports);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(capp_width, 766);
            this.Name = "WM16MEV";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.WM16MEV_Load);
            this.Shown += new System.EventHandler(this.WM16MEV_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WM16MEV_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WM16MEV_FormClosing);
            this.LocationChanged += new System.EventHandler(this.WM16MEV_LocationChanged);
            this.ResizeEnd += new System.EventHandler(this.WM16MEV_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.nudPollSpeed)).EndInit();
            this.scGraphsHorizontal.Panel1.ResumeLayout(false);
            this.scGraphsHorizontal.Panel2.ResumeLayout(false);
            this.scGraphsHorizontal.ResumeLayout(false);
            this.scGraphsTop.Panel1.ResumeLayout(false);
            this.scGraphsTop.Panel2.ResumeLayout(false);
            this.scGraphsTop.ResumeLayout(false);
            this.scGraphsTopLeft.Panel1.ResumeLayout(false);
            this.scGraphsTopLeft.Panel2.ResumeLayout(false);
            this.scGraphsTopLeft.ResumeLayout(false);
            this.gbBatteryVoltageGraph.ResumeLayout(false);
            this.gbAirTempGraph.ResumeLayout(false);
            this.scGraphsTopRight.Panel1.ResumeLayout(false);
            this.scGraphsTopRight.Panel2.ResumeLayout(false);
            this.scGraphsTopRight.ResumeLayout(false);
            this.gbWaterTempGraph.ResumeLayout(false);
            this.gbMAPGraph.ResumeLayout(false);
            this.scGraphsBottom.Panel1.ResumeLayout(false);
            this.scGraphsBottom.Panel2.ResumeLayout(false);
            this.scGraphsBottom.ResumeLayout(false);
            this.scGraphsBottomLeft.Panel1.ResumeLayout(false);
            this.scGraphsBottomLeft.Panel2.ResumeLayout(false);
            this.scGraphsBottomLeft.ResumeLayout(false);
            this.gbThrottleAngleGraph.ResumeLayout(false);
            this.gbRPMGraph.ResumeLayout(false);
            this.scGraphsBottomRight.Panel1.ResumeLayout(false);
            this.scGraphsBottomRight.Panel2.ResumeLayout(false);
            this.scGraphsBottomRight.ResumeLayout(false);
            this.gbHorizontalInjectorDuationGraph.ResumeLayout(false);
            this.gbIgnitionAdvanceGraph.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.gbStatus.ResumeLayout(false);
            this.gbPIDs.ResumeLayout(false);
            this.gbPIDs.PerformLayout();
            this.gbScanTimes.ResumeLayout(false);
            this.gbScanTimes.PerformLayout();
            this.gbPollGraphSpeed.ResumeLayout(false);
            this.gbDiagnostics.ResumeLayout(false);
            this.gbGraphs.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.gbAlarms.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion 
    }
}
