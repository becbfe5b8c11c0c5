using System;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX;
using System.Threading;
using System.IO.Ports;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;

namespace ObleZa.WM16MEV
{
  public partial class WM16MEV : Form
  {
    internal static string soundfolderpath = "";
    internal static string picturesfolderpath = "";
    internal static string dataloggingfolderpath = "";
    internal static CultureInfo usculture = new CultureInfo("en-US");
    #region "Delegates"
    private delegate void RefreshThis();
    #endregion
  } // class WM16MEV : Form

  internal class SerialComms
  {
    /// <summary>
    /// Bit numbers of the ECU flags byte (request 0x29).
    /// </summary>
    internal enum ecu_flags_3
    {
      SupportsHSDL = 7
    }
    #region "Handlers"
    internal delegate void Sending(bool value);
    internal event Sending OnSendData;

    internal delegate void Receiving(bool value);
    internal event Receiving OnReceiveData;

    internal delegate void ECUInitialized();
    internal event ECUInitialized ECUIsInitialized;
    #endregion
    #region "Trace and status bar messages handler"
    /// <summary>
    /// Defines a method that has the required signature for the serial port message handler event to show software messages 
    /// </summary>
    /// <param name="message">Message to show</param>
    /// <param name="addtostatus">flag to indicate that we must update the status bar label</param>
    /// <param name="addtrace">flag to indicate that we must update the trace window</param>
    internal delegate void Message(string message, bool addtostatus, bool addtrace);
    /// <summary>
    /// Here's the actual definition of an event to update status bar and / or trace window
    /// </summary>
    internal static event Message ShowMessage;
    #endregion
    #region "intellisense summmary"    
    /// <summary>
    /// Gets the serial port object, if initialized, else NULL is returned
    /// Even if initialized, serial port may not be open
    /// </summary>
    internal SerialPort SP
    {
      get
      {
        return serial_port;
      }
    }
    /// <summary>
    /// Gets a list of strings containing the serial port names available on the system
    /// If no serial ports are found, then list is empty!
    /// </summary>
    internal static List<string> Available_Comm_Ports
    {
      get
      {
        return available_comm_ports;
      }
    }
    /// <summary>
    /// Gets a value indicating whether the comm port has been opened
    /// </summary>
    internal bool CommPortIsOpen
    {
      get
      {
        if (serial_port == null)
          return false;
        return serial_port.IsOpen;
      }
    }
    /// <summary>
    /// Gets a value indicating whether the ECU has been initialized
    /// </summary>
    internal DialogResult ECU_Initialized
    {
      get { return ecu_initialized; }
    }

    internal byte[] ISOCode
    {
      get { return iso_code; }
    }
    #endregion
    #region "Data and communication variables"

    private int max_transmit_bytes = 256;
    private const int data_bits = 8;
    private const StopBits stop_bits = StopBits.One;
    private const Parity parity = Parity.None;
    private const Handshake handshaking = Handshake.None;
    /// <summary>
    /// These three bytes are sent one at a time, and the unit must echo them back unchanged.
    /// </summary>
    private byte[] ecu_init = new byte[] { 0x0f, 0xaa, 0xcc };
    private const int ctransmit_delay = 95;
    private int cbaud_rate_initializing = 1200;
    private int cbaud_rate_initialized = 7812;
    private int cbaud_rate_highspeed = 250000;

    private SerialPort serial_port = null;
    private List<byte> bytes_received = null;
    private byte[] iso_code = null;

    private static List<string> available_comm_ports = null;
    private DialogResult ecu_initialized = DialogResult.None;
    /// <summary>
    /// The abort flag is cleared by the wait loop that sees it, so one Abort stops only one wait.
    /// </summary>
    private bool abort = false;
    private byte[] transmit_bytes = new byte[1];
    private bool hot_connecting = false;

    #endregion

    static SerialComms()
    {
      available_comm_ports = new List<string>();
      // Silent scan: with no subscriber attached yet, only "Scan complete" is written to Trace.
      GetAvailableCommPorts(true);
    }

    public SerialComms()
    {
      // Do NOT create a serial port instance
      // this is created when the comm port is opened

      bytes_received = new List<byte>();
    }
    /// <summary>
    /// Aborts a looping process
    /// </summary>
    internal void Abort()
    {
      abort = true;
      if (ShowMessage == null)
        Trace.WriteLine("Abort set");
      else
        ShowMessage("Abort set", true, true);
    }
    /// <summary>
    /// Resets the abort flag
    /// </summary>
    internal void Reset()
    {
      // this gets called BEFORE actually looping
      abort = false;
      if (ShowMessage == null)
        Trace.WriteLine("Abort reset");
      else
        ShowMessage("Abort reset", true, true);
    }
    /// <summary>
    /// Static method to get a list of available comm ports on this system
    /// </summary>
    internal static void GetAvailableCommPorts(bool silent)
    {
      available_comm_ports.Clear();
      if (!silent)
      {
        if (ShowMessage == null)
          Trace.WriteLine("Scanning for available COM ports...");
        else
          ShowMessage("Scanning for available COM ports...", true, true);
      }
      string[] ports = SerialPort.GetPortNames();
      foreach (string port in ports)
      {
        // Names ending in "i" or longer than four characters are skipped, so only COM1 to COM9 are
        // listed. OpenCommPort rejects the same names.
        if ((port.EndsWith("i")) || (port.Length > 4))
        {
          // ignore bluetooth
          if (!silent)
          {
            if (ShowMessage == null)
              Trace.WriteLine(port + " ignored!");
            else
              ShowMessage(port + " ignored!", false, true);
          }
        }
        else
        {
          available_comm_ports.Add(port);
          if (!silent)
          {
            if (ShowMessage == null)
              Trace.WriteLine(port + " found!");
            else
              ShowMessage(port + " found!", false, true);
          }
        }
      }
      if (ShowMessage == null)
        Trace.WriteLine("Scan complete");
      else
        ShowMessage("Scan complete", true, true);
    }
    /// <summary>
    /// Initializes communication to the ECU
    /// </summary>
    /// <param name="port_name">Name of Op-com port to use to initialize the ECU upon</param>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool Init(string port_name)
    {
      Trace.WriteLine("SerialComms.Init");
      // retrieve iso code
      if (!OpenCommPort(port_name))
      {
        Trace.WriteLine("SerialComms.Init: failed to open comm port");
        return false;
      }
      Trace.WriteLine("SerialComms.Init: comm port opened");

      // initialize comm port, 1200 bauds
      if (!InitializeCommPort(cbaud_rate_initializing))
      {
        Trace.WriteLine("SerialComms.Init: failed to initialize comm port");
        return false;
      }
      Trace.WriteLine("SerialComms.Init: comm port initialized");

      // DTR and RTS are raised only after the port is set to 1200 baud, before waiting for the
      // wakeup frame.
      serial_port.DtrEnable = true;
      serial_port.RtsEnable = true;
      Thread.Sleep(1);

      if (ShowMessage == null)
        Trace.WriteLine("Waiting for ECU wakeup...");
      else
        ShowMessage("Waiting for ECU wakeup...", true, true);

      // The wakeup handler is only triggered once at least six bytes are waiting, the size of the
      // frame ECUWakeUp parses.
      serial_port.ReceivedBytesThreshold = 6;
      serial_port.DataReceived += new SerialDataReceivedEventHandler(ECUWakeUp);

      // This loop ends only when ECUWakeUp sets iso_code or Abort is called; there is no timeout.
      // Reset must be called before this loop, because an abort flag left set makes it return at
      // once.
      // Init runs on the background worker: under Mono, pumping messages there takes the UI
      // thread's display events and can hang it, so this thread only sleeps while it waits.
      while (iso_code == null)
      {
        if (abort)
        {
          Trace.WriteLine("SerialComms.Init: while retrieving ISO code an abort was received");
          abort = false;
          return false;
        }
        Thread.Sleep(1);
      }
      serial_port.DataReceived -= new SerialDataReceivedEventHandler(ECUWakeUp);
      Trace.WriteLine("SerialComms.Init: ISO code received");
      // A pause of 550 ms after the wakeup frame, before InitComms sends the init bytes.
      Thread.Sleep(550);

      return true;
    }
    /// <summary>
    /// Second function to call after init
    /// </summary>
    internal bool InitComms()
    {
      Trace.WriteLine("SerialComms.InitComms");
      // initialize ECU, change baud rate to 7812
      if (!InitializeECU())
      {
        Trace.WriteLine("SerialComms.InitComms: failed to initialize ECU");
        return false;
      }
      if (ShowMessage == null)
        Trace.WriteLine("Setting baud rate to " + cbaud_rate_initialized);
      else
        ShowMessage("Setting baud rate to " + cbaud_rate_initialized, true, true);
      // The rate changes right after the init bytes are sent, so the echo handled by
      // InitializeECUResponse is read at 7812 baud.
      serial_port.BaudRate = cbaud_rate_initialized;
      // Waits until InitializeECUResponse sets Yes or No. Application.DoEvents keeps the UI
      // responsive while the event handler runs on the serial port's thread.
      while (ecu_initialized != DialogResult.Yes)
      {
        if (abort || (ecu_initialized == DialogResult.No))
        {
          Trace.WriteLine("SerialComms.InitComms: while initializing ECU an abort was received");
          abort = false;
          return false;
        }
        Application.DoEvents();
      }
      Trace.WriteLine("SerialComms.InitComms: ECU initialized");
      return true;
    }
    /// <summary>
    /// Method to physically (re-)initialize the actual comms line, this sets the comm speed parameters
    /// </summary>
    /// <param name="baud_rate">Baud rate to set</param>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool InitializeCommPort(int baud_rate)
    {
      string port_name = "";
      if (serial_port == null)
        return false;

      port_name = serial_port.PortName;

      if (ShowMessage == null)
        Trace.WriteLine("Initializing " + port_name + " at " + baud_rate + " baud...");
      else
        ShowMessage("Initializing " + port_name + " at " + baud_rate + " baud...", true, true);

      //
      // Setup the serial port for this ECU
      //
      serial_port.BaudRate = baud_rate;
      serial_port.DataBits = 8;
      serial_port.StopBits = StopBits.One;
      serial_port.Parity = Parity.None;
      serial_port.Handshake = Handshake.None;
      // Reading and discarding clears any stale bytes, so the next Receive starts on fresh data at
      // the new rate.
      serial_port.ReadExisting();
      serial_port.DiscardInBuffer();
      serial_port.DiscardOutBuffer();
      // Reads never time out; ReadByte is only called while BytesToRead is nonzero.
      serial_port.ReadTimeout = int.MaxValue;
      if (ShowMessage == null)
      {
        Trace.WriteLine(port_name + " initialized as " + serial_port.BaudRate + "," + serial_port.DataBits + "," + serial_port.Parity + "," + serial_port.StopBits);
        Trace.WriteLine(port_name + " write buffer size=" + serial_port.WriteBufferSize);
        Trace.WriteLine(port_name + " read buffer size=" + serial_port.ReadBufferSize);
      }
      else
      {
        ShowMessage(port_name + " initialized as " + serial_port.BaudRate + "," + serial_port.DataBits + "," + serial_port.Parity + "," + serial_port.StopBits, false, true);
        ShowMessage(port_name + " write buffer size=" + serial_port.WriteBufferSize, false, true);
        ShowMessage(port_name + " read buffer size=" + serial_port.ReadBufferSize, false, true);
      }
      return true;
    }
    /// <summary>
    /// Method to open an Op-com comm port
    /// </summary>
    /// <param name="port_name">Physical serial port to open</param>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool OpenCommPort(string port_name)
    {
      // check if desired port actually is a valid COM port (starts with "COM"):
      if ((!port_name.StartsWith("COM")) || (port_name.Length > 4) || (!Char.IsDigit(port_name, port_name.Length - 1)) || (!available_comm_ports.Contains(port_name)))
      {
        if (ShowMessage == null)
          Trace.WriteLine("Invalid COM port passed: " + port_name);
        else
          ShowMessage("Invalid COM port passed: " + port_name, true, true);
        // An earlier open port is closed before serial_port is dropped.
        if ((serial_port != null) && serial_port.IsOpen)
          CloseCommPort();
        serial_port = null;
        return false;
      }
      // if another port is open then close it
      if ((serial_port != null) && serial_port.IsOpen)
        CloseCommPort();

      serial_port = new SerialPort(port_name);
      // Both buffer sizes equal max_transmit_bytes, the largest array the byte-array Transmit will
      // send.
      serial_port.WriteBufferSize = max_transmit_bytes;
      serial_port.ReadBufferSize = max_transmit_bytes;
      try
      {
        ecu_initialized = DialogResult.None;
        serial_port.Open();
        serial_port.ReadExisting();
        DiscardInBuffer();
        DiscardOutBuffer();

        if (ShowMessage == null)
          Trace.WriteLine(serial_port.PortName + " opened");
        else
          ShowMessage(serial_port.PortName + " opened", true, true);
      }
      catch (Exception ex)
      {
        // After a failed Open the field is null, so CommPortIsOpen returns false and every later
        // send or receive returns at once.
        serial_port = null;

        if (ShowMessage == null)
          Trace.WriteLine("OpenCommPort: Exception is " + ex.Message);
        else
          ShowMessage("OpenCommPort: Exception is " + ex.Message, true, true);

        MessageBox.Show(ex.Message, "Exception");
        return false;
      }
      return true;
    }
    /// <summary>
    /// Method to close an open comm port
    /// </summary>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool CloseCommPort()
    {
      if (serial_port == null)
      {

        if (ShowMessage == null)
          Trace.WriteLine("CloseCommPort: No COM port defined!");
        else
          ShowMessage("CloseCommPort: No COM port defined!", true, true);

        return false;
      }
      if (!serial_port.IsOpen)
      {

        if (ShowMessage == null)
          Trace.WriteLine(serial_port.PortName + " already closed!");
        else
          ShowMessage(serial_port.PortName + " already closed!", true, true);

        return true;
      }
      ecu_initialized = DialogResult.None;
      // Clearing iso_code and the init state means the next Init has to wait for a fresh wakeup
      // frame.
      iso_code = null;
      string port_name = serial_port.PortName;
      serial_port.ReadExisting();
      serial_port.DiscardOutBuffer();
      serial_port.DiscardInBuffer();
      serial_port.Close();
      // DTR is set after Close, so this runs on a port that is already closed.
      serial_port.DtrEnable = false;
      serial_port.Dispose();
      serial_port = null;

      if (ShowMessage == null)
        Trace.WriteLine(port_name + " closed");
      else
        ShowMessage(port_name + " closed", true, true);

      return true;
    }
    /// <summary>
    /// Discards the in buffer
    /// </summary>
    internal void DiscardInBuffer()
    {
      if (serial_port != null)
      {
        serial_port.DiscardInBuffer();
        Trace.WriteLine("SerialComms: discarded in buffer");
      }
    }
    /// <summary>
    /// Discards the out buffer
    /// </summary>
    internal void DiscardOutBuffer()
    {
      if (serial_port != null)
      {
        serial_port.DiscardOutBuffer();
        Trace.WriteLine("SerialComms: discarded out buffer");
      }
    }
    /// <summary>
    /// Method to transmit a byte
    /// </summary>
    internal bool Transmit(byte byte_to_transmit, bool add_transmit_delay)
    {
      if ((serial_port == null) || (!serial_port.IsOpen))
        return false;

      // The one-byte buffer is a shared field, so concurrent calls to this overload would
      // overwrite each other's byte.
      transmit_bytes[0] = byte_to_transmit;
      try
      {
        serial_port.Write(transmit_bytes, 0, 1);
        if (add_transmit_delay)
          Thread.Sleep(ctransmit_delay);
      }
      catch (Exception ex)
      {
        // OnSendData is called without a null check, so with no subscriber this throws from inside
        // the catch block.
        OnSendData(false);
        if (ShowMessage == null)
          Trace.WriteLine("Transmit: " + ex.Message);
        else
          ShowMessage("Transmit: " + ex.Message, true, true);
        MessageBox.Show("Transmit: " + ex.Message, "Exception");
        return false;
      }
      return true;
    }
    /// <summary>
    /// Method to transmit several bytes, one at a time, giving the ECU some time to process each message
    /// </summary>
    internal bool Transmit(byte[] bytes_to_transmit, int time_between_bytes_in_ms)
    {
      // Arrays longer than the 256 byte port buffers are refused. An empty array sends nothing and
      // returns true.
      if ((serial_port == null) || (!serial_port.IsOpen) || (bytes_to_transmit == null) || (bytes_to_transmit.Length > max_transmit_bytes))
        return false;
      try
      {
        OnSendData(true);
        // Any bytes still pending from an earlier write are dropped before this send starts.
        serial_port.DiscardOutBuffer();
        for (int i = 0; i < bytes_to_transmit.Length; i++)
        {
          // One byte per Write, with the pause after every byte, including the last one.
          serial_port.Write(bytes_to_transmit, i, 1);
          Thread.Sleep(time_between_bytes_in_ms);

        }
        OnSendData(false);
      }
      catch (Exception ex)
      {
        OnSendData(false);
        if (ShowMessage == null)
          Trace.WriteLine("Transmit: " + ex.Message);
        else
          ShowMessage("Transmit: " + ex.Message, true, true);

        MessageBox.Show("Transmit: " + ex.Message, "Exception");
        return false;
      }
      return true;
    }
    /// <summary>
    /// Method to poll for reception of X bytes during a maximum of Y mseconds
    /// </summary>
    /// <param name="bytes_expected">Number of bytes expected to be received</param>
    /// <param name="timeout">Interval in ms that we are allowed to wait for bytes</param>
    /// <returns>byteslist received or NULL depending on expected number of bytes received within timeout interval</returns>
    internal List<byte> Receive(int bytes_expected, int timeout)
    {
      if ((serial_port == null) || (!serial_port.IsOpen))
      {
        Trace.WriteLine("SerialComms.Receive: serial port == NULL || !Open");
        return null;
      }
      if (bytes_received == null)
        bytes_received = new List<byte>();
      else
        bytes_received.Clear();

      if ((serial_port != null) && (serial_port.IsOpen))
      {
        // A negative count means "collect whatever arrives": sleep for the whole timeout, then
        // drain the buffer without a count limit.
        if ((bytes_expected < 0) && (timeout > 0))
          Thread.Sleep(timeout);
        while (serial_port.BytesToRead != 0)
        {
          bytes_received.Add((byte)serial_port.ReadByte());
          if (bytes_received.Count == bytes_expected)
            break;
        }

        // With a positive count, the method polls in 1 ms steps, so timeout is a count of sleeps.
        // The real wait is at least that many ms, often longer, since Sleep(1) can take more than
        // 1 ms.
        if ((bytes_expected > 0) && (bytes_received.Count != bytes_expected))
        {
          // wait for time out
          while (timeout > 0)
          {
            Thread.Sleep(1);
            timeout--;

            if ((serial_port != null) && (serial_port.IsOpen))
            {
              while (serial_port.BytesToRead != 0)
              {
                bytes_received.Add((byte)serial_port.ReadByte());
                if (bytes_received.Count == bytes_expected)
                  break;
              }
              if (bytes_received.Count == bytes_expected)
                break;
            }
          }
          // A partial reception is cleared and reported as null, so callers never see a short
          // list.
          if (bytes_received.Count != bytes_expected)
          {
            Trace.WriteLine("SerialComms.Receive: bytes received count != number of bytes expected");
            for (int i = 0; i < bytes_received.Count; i++)
              Trace.WriteLine("\t0x" + bytes_received[i].ToString("X2"));
            bytes_received.Clear();
            return null;
          }
        }
      } // serial port is valid and open         
      // An empty result is returned as null, so null means both "nothing received" and "wrong
      // count".
      if ((bytes_received != null) && (bytes_received.Count == 0))
        bytes_received = null;
      return bytes_received;
    }
    /// <summary>
    /// Method to set ISO code to 4 bytes without doing an actual handshake with the ECU
    /// </summary>
    internal void HotConnectingSetISOCode()
    {
      // Four zero bytes stand in for the code, so the wait loop in Init sees a non-null iso_code
      // and does not block.
      iso_code = new byte[4];
    }
    #region "Methods to comm with the ECU"
    /// <summary>
    /// Method to handle ECU wakeup event. We should have only 6 bytes in the read buffer.
    /// If we received more bytes, then we simply delete them.
    /// If we received less then 6 bytes we have a problem.
    /// </summary>
    private void ECUWakeUp(object sender, SerialDataReceivedEventArgs e)
    {
      serial_port.DataReceived -= new SerialDataReceivedEventHandler(ECUWakeUp);
      // Only this frame tells whether it answers a hot connect.
      hot_connecting = false;
      // Receive refills bytes_received, so every index below reads the buffer of the latest
      // Receive call; a null result leaves it cleared, and indexing [0] of that empty list throws.
      if ((Receive(6, 300) == null) || (bytes_received[0] != 0x55))
      {
        Trace.WriteLine("SerialComms.ECUWakeUp: bytes received not as expected. Parsing...");
        for (int i = 0; i < bytes_received.Count; i++)
          Trace.Write("0x" + bytes_received[i].ToString("X2"));
        Trace.WriteLine("");

        // maybe wakeup occured after doing a "hot connection" !
        // if so, parse further
        if ((bytes_received.Count > 0) && (bytes_received[0] == 0xd0))
          hot_connecting = true;
        // A leading 0xff or 0xd0 byte means the frame is shifted by one: the 0x55 sync sits at
        // index 1, so the first byte is dropped and one extra byte is read to make six again.
        if ((bytes_received.Count > 0) && (((bytes_received[0] == 0xff) && (bytes_received[1] == 0x55)) || (hot_connecting && (bytes_received[1] == 0x55))))
        {
          // wakeup occured as expected, now shift the list
          List<byte> bytes_received_new = new List<byte>();
          for (int i = 1; i < bytes_received.Count; i++)
            bytes_received_new.Add(bytes_received[i]);
          // This Receive clears bytes_received, so the byte read here is at index 0 and is
          // appended below as the sixth byte of the shifted frame.
          if (Receive(1, 300) == null)
          {
            Trace.WriteLine("Failed to receive correct ECU wakeup! Cycle ignition switch again");
            MessageBox.Show("Failed to receive correct ECU wakeup! Cycle ignition switch again", "Error", MessageBoxButtons.OK);
            // The handler was detached on entry; re-attaching lets the next burst from the unit
            // (after the ignition is cycled) retry the wakeup.
            serial_port.DataReceived += new SerialDataReceivedEventHandler(ECUWakeUp);
            return;
          }
          bytes_received_new.Add(bytes_received[0]);
          bytes_received = bytes_received_new;
        }
        else
        {
          Trace.WriteLine("Failed to receive correct ECU wakeup! Cycle ignition switch again");
          MessageBox.Show("Failed to receive correct ECU wakeup! Cycle ignition switch again", "Error", MessageBoxButtons.OK);
          serial_port.DataReceived += new SerialDataReceivedEventHandler(ECUWakeUp);
          return;
        }
      }
      else
      {
        Trace.WriteLine("SerialComms.ECUWakeUP: bytes received:");
        for (int i = 0; i < bytes_received.Count; i++)
          Trace.Write("0x" + bytes_received[i].ToString("X2"));
        Trace.WriteLine("");
      }


      if (ShowMessage == null)
        Trace.WriteLine("ECU wakeup!");
      else
        ShowMessage("ECU wakeup!", true, true);

      // The frame is 0x55 followed by four code bytes and one more byte; only indexes 1 to 4 are
      // kept. Setting iso_code is what ends the wait loop in Init.
      iso_code = new byte[4] { bytes_received[1], bytes_received[2], bytes_received[3], bytes_received[4] };
      Trace.WriteLine("ISO code:");
      for (int i = 0; i < iso_code.Length; i++)
        Trace.Write("0x" + iso_code[i].ToString("X2"));
      Trace.WriteLine("");
    }
    /// <summary>
    /// Method to initialize the ECU
    /// </summary>
    /// <returns>Boolean to indicate success of operation</returns>
    internal bool InitializeECU()
    {
      if (hot_connecting)
      {
        hot_connecting = false;
        ecu_initialized = DialogResult.Yes;
        return true;
      }
      if (ShowMessage == null)
        Trace.WriteLine("Initializing ECU...");
      else
        ShowMessage("Initializing ECU...", true, true);
      // The response handler fires once three bytes are waiting, one echo per init byte.
      serial_port.ReceivedBytesThreshold = 3;
      serial_port.DataReceived += new SerialDataReceivedEventHandler(InitializeECUResponse);
      // Each init byte is sent on its own with a 95 ms pause after it, then 110 ms before the next
      // byte, or 150 ms after the last one. In all, about 205, 205 and 245 ms per byte.
      for (int i = 0; i < ecu_init.Length; i++)
      {
        if (!Transmit(new byte[1] { ecu_init[i] }, ctransmit_delay))
        {
          Trace.WriteLine("SerialComms.InitializeECU: failed to transmit byte to ECU");
          serial_port.DataReceived -= new SerialDataReceivedEventHandler(InitializeECUResponse);
          return false;
        }
        if (i < (ecu_init.Length - 1))
          Thread.Sleep(110);
        else
          Thread.Sleep(150);
      }
      // Returning true here only means the bytes were sent; the echo is checked later in
      // InitializeECUResponse.
      return true;
    }
    /// <summary>
    /// Method to handle event during initializing comm port, 
    /// we expect to receive back as many bytes as we sent 
    /// (each transmitted byte results in a responsebyte from ECU)
    /// </summary>
    private void InitializeECUResponse(object sender, SerialDataReceivedEventArgs e)
    {
      // The unit echoes each init byte, so success means exactly the three bytes of ecu_init, in
      // order. On failure the handler stays attached and ecu_initialized is No, which ends the
      // wait loop in InitComms.
      if ((Receive(ecu_init.Length, 300) == null) || (bytes_received.Count != ecu_init.Length)
        || (bytes_received[0] != ecu_init[0]) || (bytes_received[1] != ecu_init[1]) || (bytes_received[2] != ecu_init[2]))
      {
        ecu_initialized = DialogResult.No;
        if (ShowMessage == null)
          Trace.WriteLine("Failed to initialize ECU!");
        else
          ShowMessage("Failed to initialize ECU!", true, true);

        ecu_initialized = DialogResult.No;
        MessageBox.Show("Failed to initialize ECU!", "ECU init", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }
      serial_port.DataReceived -= new SerialDataReceivedEventHandler(InitializeECUResponse);

      if (ShowMessage == null)
        Trace.WriteLine("ECU initialized!");
      else
        ShowMessage("ECU initialized!", true, true);

      if (ECUIsInitialized != null)
      {
        Trace.WriteLine("Firing ECU is initialized event");
        ECUIsInitialized();
      }
      // Set last, after the event fires, so the wait loop in InitComms returns only once the
      // handlers of ECUIsInitialized have run.
      ecu_initialized = DialogResult.Yes;
    }
    #endregion
    #region "Communication speed and configuration methods"
    /// <summary>
    /// Method to set the baud rate of the unitialized comm port, should work any time
    /// </summary>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool SetUnitializedCommSpeed()
    {
      if (serial_port == null)
        return false;

      try
      {
        serial_port.BaudRate = cbaud_rate_initializing;
        Trace.WriteLine("SerialComms: baud rate set to " + cbaud_rate_initializing);
        // Each speed change waits 500 ms before the port is used again.
        Thread.Sleep(500);
      }
      catch
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Method to set low comm speed
    /// </summary>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool SetLowSpeedComms()
    {
      if (serial_port == null)
        return false;

      try
      {
        serial_port.BaudRate = cbaud_rate_initialized;
        Trace.WriteLine("SerialComms: baud rate set to " + cbaud_rate_initialized);
        Thread.Sleep(500);
      }
      catch
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Method to set high comm speed
    /// </summary>
    /// <returns>boolean to indicate success of operation</returns>
    internal bool SetHighSpeedComms()
    {
      if (serial_port == null)
        return false;

      try
      {
        serial_port.BaudRate = cbaud_rate_highspeed;
        Trace.WriteLine("SerialComms: baud rate set to " + cbaud_rate_highspeed);
        Thread.Sleep(500);
      }
      catch
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Method to destroy comm port object
    /// </summary>
    internal void Destroy()
    {
      if (serial_port != null)
        if (serial_port.IsOpen)
          CloseCommPort();
    }
    #endregion
  } // class SerialComms
}
