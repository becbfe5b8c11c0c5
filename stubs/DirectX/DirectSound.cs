// Stand-in for Managed DirectSound (namespace Microsoft.DirectX.DirectSound): a sound device that plays
// silently. A buffer loads only a RIFF/WAVE file (anything else throws, as DirectSound does), takes a
// volume only when its description asked for volume control, and plays only on a device that has a
// cooperative level.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel { Normal = 1 }
    public enum BufferPlayFlags { Default = 0 }

    public class Device : IDisposable
    {
        internal Control owner;

        public void SetCooperativeLevel(Control owner, CooperativeLevel level) { this.owner = owner; }

        public void Dispose() { owner = null; }
    }

    public class BufferDescription
    {
        public bool GlobalFocus { get; set; }
        public bool ControlVolume { get; set; }
    }

    public class Buffer
    {
        readonly BufferDescription description;
        readonly Device device;

        public Buffer(string fileName, Device parent) : this(fileName, new BufferDescription(), parent) { }

        public Buffer(string fileName, BufferDescription desc, Device parent)
        {
            byte[] h = new byte[12];
            using (FileStream f = File.OpenRead(fileName))
                f.Read(h, 0, 12);
            if (Encoding.ASCII.GetString(h, 0, 4) != "RIFF" || Encoding.ASCII.GetString(h, 8, 4) != "WAVE")
                throw new ArgumentException(fileName + " is not a RIFF/WAVE file.", nameof(fileName));
            description = desc;
            device = parent;
        }

        /// <summary>Hundredths of a decibel, -10000 (silent) to 0 (full).</summary>
        public int Volume
        {
            set
            {
                if (!description.ControlVolume)
                    throw new InvalidOperationException("The buffer was created without volume control.");
                if (value < -10000 || value > 0)
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        public void Play(int priority, BufferPlayFlags flags)
        {
            if (device.owner == null)
                throw new InvalidOperationException("The device has no cooperative level.");
        }
    }
}
