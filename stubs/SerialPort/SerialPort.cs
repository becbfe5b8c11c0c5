// Stand-in for System.IO.Ports.SerialPort (System.dll) where the OS is not Windows: a port wired to
// the stand-in ECU (stubs/Ecu/Ecu.cs). Written bytes go to the ECU; its replies wait in a
// thread-safe queue, and DataReceived fires from the port's own thread. Only the members the
// program uses.
using System.Collections.Concurrent;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
    }

    public class SerialPort : IDisposable
    {
        ConcurrentQueue<byte> input = new ConcurrentQueue<byte>();
        ObleZa.WM16MEV.Ecu ecu;
        Thread thread;
        volatile bool arrived;
        bool dtr;

        public SerialPort(string portName) { PortName = portName; }

        public static string[] GetPortNames() { return new string[] { ObleZa.WM16MEV.Ecu.PortName }; }

        public event SerialDataReceivedEventHandler DataReceived;
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }
        public Handshake Handshake { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteBufferSize { get; set; }
        public int ReadBufferSize { get; set; }
        public int ReceivedBytesThreshold { get; set; } = 1;
        public bool RtsEnable { get; set; }
        public bool IsOpen { get { return ecu != null; } }
        public int BytesToRead { get { return input.Count; } }

        public bool DtrEnable
        {
            get { return dtr; }
            set
            {
                ObleZa.WM16MEV.Ecu e = ecu;
                if (value && !dtr && e != null) e.DtrRaised();
                dtr = value;
            }
        }

        public void Open()
        {
            if (PortName != ObleZa.WM16MEV.Ecu.PortName) throw new IOException("The port '" + PortName + "' does not exist.");
            if (IsOpen) throw new InvalidOperationException("The port is already open.");
            ecu = new ObleZa.WM16MEV.Ecu(this);
            thread = new Thread(Run) { IsBackground = true, Name = PortName };
            thread.Start();
        }

        // Ticks the ECU's clock and raises DataReceived when new bytes reach the threshold.
        void Run()
        {
            ObleZa.WM16MEV.Ecu e;
            while ((e = ecu) != null)
            {
                e.Tick();
                SerialDataReceivedEventHandler h = DataReceived;
                if (arrived && h != null && input.Count >= ReceivedBytesThreshold)
                {
                    arrived = false;
                    h(this, new SerialDataReceivedEventArgs());
                }
                Thread.Sleep(2);
            }
        }

        // Called by the ECU: its bytes arrive at the PC.
        internal void Deliver(params byte[] bytes)
        {
            foreach (byte b in bytes) input.Enqueue(b);
            arrived = true;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            ObleZa.WM16MEV.Ecu e = ecu;
            if (e == null) throw new InvalidOperationException("The port is closed.");
            for (int i = offset; i < offset + count; i++) e.Receive(buffer[i], BaudRate);
        }

        public int ReadByte()
        {
            byte b;
            return input.TryDequeue(out b) ? b : -1;
        }

        public string ReadExisting()
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = ReadByte()) >= 0) sb.Append((char)b);
            return sb.ToString();
        }

        public void DiscardInBuffer() { ReadExisting(); }

        // Written bytes reach the ECU at once, so nothing waits to be discarded.
        public void DiscardOutBuffer() { }

        public void Close() { ecu = null; }

        public void Dispose() { Close(); }
    }
}
