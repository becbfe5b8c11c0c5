// Stand-in for the WM1.6M ECU at the other end of the serial line, reached through the
// stand-in port (stubs/SerialPort). It answers the program's requests as SerialComms and WM16MEV
// send them: the wakeup frame after DTR rises and the 0xCC init at 1200 baud, then echoed one-byte
// requests with the value asked for (sensors, errors, flags, trims, repair code, EEPROM and byte
// dumps), diagnostic tests, baud changes and the logging frames started by 0xD1. Its state is read
// from a text file when the port opens: the file named by WM16MEV_ECU_FILE, else sample-ecu.txt
// beside the program. Lines are name=value, ';' starts a comment; see that sample.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace ObleZa.WM16MEV
{
    internal class Ecu
    {
        internal const string PortName = "COM1";

        // The logging frame in the order the logging thread reads it, little-endian; names ending
        // in ":2" take two bytes.
        static readonly string[] frame = ("interval:2 rpm_inst:2 rpm_period:2 throttle o2_trim co_trim:2 h_fuel:2 h_inj:2 v_fuel:2 v_inj:2 " +
            "h_advance v_advance h_timing v_timing start_enrich crank_count pressure air water battery " +
            "verr_in verr_out verr_fun err_in sign_in err_out sign_out err_fun sign_fun ralsadex porta portd fgstat injector_flags " +
            "flag04 flag10 flag11 flag13 flag15 flag17 flag18 flag20 flag34 flag35 o2_flags flag01 flag02 flag03 flag05 flag06 flag14 flag22").Split(' ');
        // Requests answered with echo + one byte of the named value; a ":h"/":l" name sends its high/low byte.
        static readonly Dictionary<int, string> values = new Dictionary<int, string> {
            {0x29, "flags"}, {0x2A, "ralsadex"}, {0x27, "disable_trims"}, {0x28, "trims"}, {0x13, "fgstat"},
            {0x0A, "battery"}, {0x09, "throttle"}, {0x06, "pressure"}, {0x07, "air"}, {0x08, "water"}, {0x0F, "tps"},
            {0x01, "rpm_period:h"}, {0x02, "rpm_period:l"}, {0x03, "h_inj:h"}, {0x04, "h_inj:l"}, {0x05, "h_advance"},
            {0x22, "fuel_trim_raw"}, {0x23, "fuel_trim_on"}, {0x24, "start_enrich"}, {0x25, "h_timing"}, {0xCE, "v_inj:h"}, {0xCF, "v_inj:l"},
            {0x10, "err_in"}, {0x11, "err_out"}, {0x12, "err_fun"}, {0x14, "verr_in"}, {0x15, "verr_out"}, {0x16, "verr_fun"},
            {0x2B, "sign_in"}, {0x2C, "sign_out"}, {0x2D, "sign_fun"}, {0x2E, "vsign_in"}, {0x2F, "vsign_out"}, {0x30, "vsign_fun"},
            {0xC3, "fuel_trim"}, {0xC4, "spark_trim"}, {0xC5, "vertcyl_trim"}, {0xCD, "timing_trim"} };
        // Global trims: enable, disable, +1, -1, clear from each base code; the enable bit in "trims".
        static readonly int[] trimbase = { 0xAE, 0xB3, 0xB8, 0xC8 };
        static readonly string[] trimname = { "fuel_trim", "spark_trim", "vertcyl_trim", "timing_trim" };

        readonly SerialPort port;
        readonly Dictionary<string, int> state = new Dictionary<string, int>();
        readonly byte[] iso = new byte[4], eeprom = Enumerable.Repeat((byte)0xFF, 512).ToArray();
        readonly string part = "";
        readonly Stopwatch clock = Stopwatch.StartNew();
        int link, baud, eepromindex = -1, address, expect; // expect: 1 test code, 2/3 address high/low
        long wakeupat = -1, testend = -1, nextframe = -1, lastframe;

        internal Ecu(SerialPort port)
        {
            this.port = port;
            string file = Environment.GetEnvironmentVariable("WM16MEV_ECU_FILE") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-ecu.txt");
            int k = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                string[] nv = raw.Split(';')[0].Split('=');
                if (nv.Length != 2) continue;
                string name = nv[0].Trim(), v = nv[1].Trim();
                if (name == "part") part = v;
                else if (name == "iso") iso = Bytes(v);
                else if (name == "eeprom") foreach (byte b in Bytes(v)) eeprom[k++] = b;
                else state[name] = v.StartsWith("0x") ? Convert.ToInt32(v.Substring(2), 16) : int.Parse(v);
            }
            part = part.PadRight(11);
            link = Get("link");
            baud = link == 2 ? 7812 : 1200;
        }

        static byte[] Bytes(string v)
        {
            return v.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => Convert.ToByte(s, 16)).ToArray();
        }

        int Get(string name)
        {
            int v;
            switch (name)
            {
                case "interval": return (int)Math.Min(65535, (clock.ElapsedMilliseconds - lastframe) * 500);
                case "rpm_inst": return Get("rpm_period") / 12;
            }
            state.TryGetValue(name, out v);
            // RALSADEX flags 2 (dumping memory) and 6 (logging active) follow what the ECU is doing.
            return name != "ralsadex" ? v : v & 0xBB | (eepromindex >= 0 ? 4 : 0) | (nextframe >= 0 ? 0x40 : 0);
        }

        // Memory seen by the byte dump: the EEPROM at 0xB600, the logging channel count at 0xFE7F.
        int Memory(int a)
        {
            if (a == 0xFE7F) return Math.Max(60, Get("channels"));
            return a >= 0xB600 && a < 0xB800 ? eeprom[a - 0xB600] : Get("mem_" + a.ToString("X4"));
        }

        void Send(params int[] bytes)
        {
            port.Deliver(bytes.Select(b => (byte)b).ToArray());
        }

        internal void DtrRaised()
        {
            lock (this) if (link == 0) wakeupat = clock.ElapsedMilliseconds + 100;
        }

        // Runs the ECU's timed work: the wakeup frame, the end of a diagnostic test, logging frames.
        internal void Tick()
        {
            lock (this)
            {
                long now = clock.ElapsedMilliseconds;
                if (wakeupat >= 0 && now >= wakeupat)
                {
                    wakeupat = -1;
                    link = 1;
                    Send(0x55, iso[0], iso[1], iso[2], iso[3], ~iso[3]);
                }
                if (testend >= 0 && now >= testend)
                {
                    testend = -1;
                    Send(0xEE);
                }
                if (nextframe >= 0 && now >= nextframe)
                {
                    List<byte> f = new List<byte>();
                    foreach (string n in frame)
                    {
                        int v = Get(n.Split(':')[0]);
                        f.Add((byte)v);
                        if (n.EndsWith(":2")) f.Add((byte)(v >> 8));
                    }
                    while (f.Count < Memory(0xFE7F)) f.Add(0);
                    port.Deliver(f.ToArray());
                    lastframe = now;
                    nextframe = now + 130;
                }
            }
        }

        // A byte from the PC; bytes sent at another baud rate than the ECU's are lost.
        internal void Receive(byte b, int portbaud)
        {
            lock (this)
            {
                if (link == 0 || portbaud != baud) return;
                if (link == 1)
                {
                    Send(b);
                    if (b == 0xCC) { link = 2; baud = 7812; }
                    return;
                }
                int t = Array.FindIndex(trimbase, x => b >= x && b < x + 5);
                string name;
                if (expect == 1)
                {
                    expect = 0;
                    Send(b, b);
                    testend = clock.ElapsedMilliseconds + (b == 0x80 ? 30000 : b == 0x84 ? 1000 : b == 0x86 ? 2000 : 5000);
                    if (b == 0x84) foreach (string e in new[] { "err_in", "err_out", "err_fun", "verr_in", "verr_out", "verr_fun" }) state[e] = 0;
                }
                else if (expect == 3)
                {
                    expect = 0;
                    Send(b, Memory(address | b));
                }
                else if (expect == 2)
                {
                    expect = 3;
                    address = b << 8;
                    Send(b);
                }
                else if (b == 0xAD) { expect = 2; Send(b); }
                else if (b == 0xAA) { expect = 1; Send(b, b); }
                else if (b == 0xFF) { if (testend >= 0) Send(b); testend = -1; } // stops a running test
                else if (b == 0xD0) Send(0xD0, 0x55, iso[0], iso[1], iso[2], iso[3], ~iso[3]);
                else if (b == 0xD1) { Send(b); nextframe = clock.ElapsedMilliseconds; lastframe = nextframe; }
                else if (b == 0xD2) nextframe = -1;
                else if (b == 0xC7 || b == 0xC6) { Send(b); baud = b == 0xC7 ? 250000 : 7812; }
                else if (b >= 0x17 && b <= 0x21) Send(b, part[b - 0x17]);
                else if (b == 0xAB) { eepromindex = -1; Send(b); }
                else if (b == 0xAC)
                {
                    if (eepromindex < 0) { eepromindex = 0; Send(b); }
                    else { Send(b, eeprom[eepromindex++]); if (eepromindex == 512) eepromindex = -1; }
                }
                else if (b >= 0xBD && b <= 0xC2)
                {
                    int bit = 1 << (1 + (b - 0xBD) / 2);
                    state["disable_trims"] = (b - 0xBD) % 2 == 1 ? Get("disable_trims") | bit : Get("disable_trims") & ~bit;
                    Send(b);
                }
                else if (t >= 0)
                {
                    int op = b - trimbase[t], bit = 2 << t, v = (sbyte)Get(trimname[t]);
                    if (op < 2) state["trims"] = op == 0 ? Get("trims") | bit : Get("trims") & ~bit;
                    else state[trimname[t]] = op == 4 ? 0 : Math.Max(-30, Math.Min(30, v + (op == 2 ? 1 : -1)));
                    Send(b);
                }
                else if (values.TryGetValue(b, out name))
                {
                    int v = Get(name.Split(':')[0]);
                    Send(b, name.EndsWith(":h") ? v >> 8 : v);
                }
                else Send(b);
            }
        }
    }
}
