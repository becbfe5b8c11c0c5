// Stand-in for Managed Direct3D (namespace Microsoft.DirectX.Direct3D): a renderer that draws nothing.
// The device keeps the state the program sets and reads (render, texture and sampler states,
// transforms, presentation parameters, a viewport of the back buffer's size), clears its back buffer
// bitmap to the clear colour, raises DeviceResizing and DeviceReset when its window resizes, and
// SurfaceLoader writes a surface's bitmap as BMP, JPG, PNG, TGA or DDS. It reports no hardware
// capabilities and no multisampling.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.DirectX;

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1, Reference = 2 }
    [Flags] public enum CreateFlags { PureDevice = 0x10, SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
    public enum Format { X8R8G8B8 }
    public enum DepthFormat { D24S8, D16, L16 }
    public enum SwapEffect { Discard }
    public enum MultiSampleType { None = 0, TwoSamples = 2, FourSamples = 4, SixSamples = 6, EightSamples = 8 }
    public enum Usage { RenderTarget }
    public enum ResourceType { Textures }
    public enum Blend { SourceAlpha, InvSourceAlpha }
    public enum BlendOperation { Add }
    public enum TextureOperation { SelectArg2, Modulate, Add }
    public enum TextureArgument { Diffuse, TextureColor, TFactor }
    public enum TextureFilter { None, Point, Linear, Anisotropic }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum FillMode { Solid }
    public enum Compare { Less, Greater }
    [Flags] public enum VertexFormats { Position = 0x2, Diffuse = 0x40 }
    public enum BackBufferType { Mono }
    public enum Pool { Default }
    public enum PrimitiveType { LineStrip }
    public enum ImageFileFormat { Bmp, Jpg, Tga, Png, Dds }

    public class DeviceLostException : Exception { }
    public class DeviceNotResetException : Exception { }
    public class DriverInternalErrorException : Exception { }

    public struct Material { }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;
    }

    public struct DisplayMode
    {
        public Format Format;
    }

    public struct DeviceCreationParameters
    {
        public DeviceType DeviceType;
    }

    // The stand-in has no hardware: every capability is absent.
    public struct DeviceCaps { public bool SupportsHardwareTransformAndLight { get; } public bool SupportsPureDevice { get; } }
    public struct LineCaps { public bool SupportsAntiAlias { get; } }
    public struct FilterCaps
    {
        public bool SupportsMinifyAnisotropic { get; } public bool SupportsMinifyLinear { get; } public bool SupportsMinifyPoint { get; }
        public bool SupportsMagnifyAnisotropic { get; } public bool SupportsMagnifyLinear { get; } public bool SupportsMagnifyPoint { get; }
        public bool SupportsMipMapLinear { get; } public bool SupportsMipMapPoint { get; }
    }

    public class Caps
    {
        public Version VertexShaderVersion { get; } = new Version(0, 0);
        public Version PixelShaderVersion { get; } = new Version(0, 0);
        public DeviceCaps DeviceCaps { get; }
        public LineCaps LineCaps { get; }
        public FilterCaps TextureFilterCaps { get; }
        public int MaxAnisotropy { get; }
    }

    public class PresentParameters
    {
        public bool Windowed, EnableAutoDepthStencil;
        public SwapEffect SwapEffect;
        public DepthFormat AutoDepthStencilFormat;
        public int BackBufferWidth, BackBufferHeight, MultiSampleQuality;
        public Format BackBufferFormat;
        public MultiSampleType MultiSample;
    }

    public class AdapterInformation
    {
        public int Adapter { get; }
        // The stand-in presents 32-bit images.
        public DisplayMode CurrentDisplayMode => new DisplayMode { Format = Format.X8R8G8B8 };
    }

    /// <summary>One adapter, ordinal 0.</summary>
    public class AdapterListCollection
    {
        readonly AdapterInformation[] adapters = { new AdapterInformation() };
        public AdapterInformation Default => adapters[0];
        public AdapterInformation this[int adapter] => adapters[adapter];
    }

    public static class Manager
    {
        public static AdapterListCollection Adapters { get; } = new AdapterListCollection();

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType) => new Caps();

        // Nothing is rendered, so any format and any depth buffer will do.
        public static bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat, Usage usage, ResourceType resourceType, Format checkFormat) => true;
        public static bool CheckDepthStencilMatch(int adapter, DeviceType deviceType, Format adapterFormat, Format renderTargetFormat, DepthFormat depthStencilFormat) => true;

        public static bool CheckDeviceMultiSampleType(int adapter, DeviceType deviceType, Format surfaceFormat, bool windowed, MultiSampleType multiSampleType, out int result, out int qualityLevels) =>
            MultiSample(multiSampleType, out result, out qualityLevels);
        public static bool CheckDeviceMultiSampleType(int adapter, DeviceType deviceType, DepthFormat surfaceFormat, bool windowed, MultiSampleType multiSampleType, out int result, out int qualityLevels) =>
            MultiSample(multiSampleType, out result, out qualityLevels);

        // Only single sampling exists; other types answer D3DERR_NOTAVAILABLE.
        static bool MultiSample(MultiSampleType type, out int result, out int qualityLevels)
        {
            bool ok = type == MultiSampleType.None;
            result = ok ? 0 : unchecked((int)0x8876086A);
            qualityLevels = ok ? 1 : 0;
            return ok;
        }
    }

    public class RenderStateManager
    {
        public float PointSize { get; set; } = 1;
        public bool AntiAliasedLineEnable { get; set; }
        public bool MultiSampleAntiAlias { get; set; }
        public bool SpecularEnable { get; set; }
        public bool Clipping { get; set; }
        public bool NormalizeNormals { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public BlendOperation AlphaBlendOperation { get; set; }
        public FillMode FillMode { get; set; }
        public bool ZBufferEnable { get; set; }
        public bool ZBufferWriteEnable { get; set; }
        public Compare ZBufferFunction { get; set; }
        public bool AlphaTestEnable { get; set; }
        public int ReferenceAlpha { get; set; }
        public Compare AlphaFunction { get; set; }
        public bool Lighting { get; set; }
    }

    public class TextureStateManager
    {
        public TextureOperation ColorOperation { get; set; }
        public TextureArgument ColorArgument0 { get; set; }
        public TextureArgument ColorArgument1 { get; set; }
        public TextureArgument ColorArgument2 { get; set; }
        public TextureOperation AlphaOperation { get; set; }
        public TextureArgument AlphaArgument0 { get; set; }
        public TextureArgument AlphaArgument1 { get; set; }
        public TextureArgument AlphaArgument2 { get; set; }
    }

    public class SamplerStateManager
    {
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MagFilter { get; set; }
        public TextureFilter MipFilter { get; set; }
        public int MaxAnisotropy { get; set; }
    }

    public class Transforms
    {
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
    }

    public class Device : IDisposable
    {
        readonly Control window;
        readonly int adapter;
        Surface backbuffer;

        public event EventHandler DeviceReset;
        public event EventHandler DeviceLost;
        public event CancelEventHandler DeviceResizing;

        public DeviceCreationParameters CreationParameters { get; }
        public PresentParameters PresentationParameters { get; private set; }
        public Caps DeviceCaps => Manager.GetDeviceCaps(adapter, CreationParameters.DeviceType);
        public RenderStateManager RenderState { get; } = new RenderStateManager();
        public TextureStateManager[] TextureState { get; } = Enumerable.Range(0, 8).Select(i => new TextureStateManager()).ToArray();
        public SamplerStateManager[] SamplerState { get; } = Enumerable.Range(0, 16).Select(i => new SamplerStateManager()).ToArray();
        public Transforms Transform { get; } = new Transforms();
        public Material Material { get; set; }
        public VertexFormats VertexFormat { get; set; }
        /// <summary>
        /// Read-only here and always the whole back buffer from 0,0 with depth 0 to 1, whereas
        /// Direct3D's Device.Viewport can also be set.
        /// </summary>
        public Viewport Viewport => new Viewport { Width = backbuffer.bitmap.Width, Height = backbuffer.bitmap.Height, MaxZ = 1 };

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            this.adapter = adapter;
            CreationParameters = new DeviceCreationParameters { DeviceType = deviceType };
            window = renderWindow;
            window.Resize += OnWindowResize;
            Apply(presentationParameters[0]);
        }

        /// <summary>A width or height of 0 takes the window's client size, as windowed Direct3D does.</summary>
        internal Size BufferSize(PresentParameters p) => new Size(Math.Max(1, p.BackBufferWidth > 0 ? p.BackBufferWidth : window.ClientSize.Width),
            Math.Max(1, p.BackBufferHeight > 0 ? p.BackBufferHeight : window.ClientSize.Height));

        void Apply(PresentParameters p)
        {
            PresentationParameters = p;
            backbuffer?.Dispose();
            backbuffer = new Surface(new Bitmap(BufferSize(p).Width, BufferSize(p).Height, PixelFormat.Format32bppRgb));
        }

        // A new client size (not a minimised window) resizes the back buffer unless a handler cancels.
        void OnWindowResize(object sender, EventArgs e)
        {
            Size s = window.ClientSize;
            if (s.Width == 0 || s.Height == 0 || s == backbuffer.bitmap.Size)
                return;
            CancelEventArgs c = new CancelEventArgs();
            DeviceResizing?.Invoke(this, c);
            if (c.Cancel)
                return;
            PresentationParameters.BackBufferWidth = s.Width;
            PresentationParameters.BackBufferHeight = s.Height;
            Reset(PresentationParameters);
        }

        public void Reset(params PresentParameters[] presentationParameters)
        {
            Apply(presentationParameters[0]);
            DeviceReset?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The stand-in device is never lost.</summary>
        public void TestCooperativeLevel() { }

        /// <summary>
        /// Only the Target flag has an effect here: the ZBuffer flag, depth and stencil are
        /// ignored, whereas Direct3D also clears the depth-stencil buffer. The clear always goes to
        /// the device's own back buffer.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            if ((flags & ClearFlags.Target) != 0)
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(backbuffer.bitmap))
                    g.Clear(color);
        }

        /// <summary>
        /// Binds nothing in this stub, unlike Direct3D, which sets the texture for the stage.
        /// </summary>
        public void SetTexture(int stage, object texture) { }
        /// <summary>
        /// Ignored in this stub, unlike Direct3D, which sends later clears and drawing to the given
        /// surface, so a SwapChain's back buffer is never cleared.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { }
        public void BeginScene() { }
        public void EndScene() { }
        /// <summary>
        /// Does nothing in this stub, whereas Direct3D shows the back buffer in the window, so the
        /// window never shows the clear colour.
        /// </summary>
        public void Present() { }

        /// <summary>Draws nothing; a line strip of n lines reads n + 1 vertices, which must be there.</summary>
        public void DrawUserPrimitives(PrimitiveType primitiveType, int primitiveCount, object vertexStreamZeroData)
        {
            if (((Array)vertexStreamZeroData).Length < primitiveCount + 1)
                throw new ArgumentException("Fewer vertices than the primitives need.", nameof(vertexStreamZeroData));
        }

        /// <summary>
        /// The swap chain index, the back buffer index and the type are ignored. The one back
        /// buffer is returned, which matches Direct3D only for swap chain 0 and back buffer 0.
        /// </summary>
        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType backBufferType) => backbuffer;

        public void Dispose()
        {
            window.Resize -= OnWindowResize;
            backbuffer.Dispose();
        }
    }

    /// <summary>An extra back buffer for the device's window.</summary>
    public class SwapChain : IDisposable
    {
        readonly Surface backbuffer;

        public SwapChain(Device device, PresentParameters presentationParameters)
        {
            Size s = device.BufferSize(presentationParameters);
            backbuffer = new Surface(new Bitmap(s.Width, s.Height, PixelFormat.Format32bppRgb));
        }

        public Surface GetBackBuffer(int backBuffer, BackBufferType backBufferType) => backbuffer;

        public void Dispose() => backbuffer.Dispose();
    }

    public class Surface : IDisposable
    {
        internal readonly Bitmap bitmap;

        internal Surface(Bitmap b) { bitmap = b; }

        public static Surface FromBitmap(Device device, Bitmap image, Pool pool) => new Surface(new Bitmap(image));

        public void Dispose() => bitmap.Dispose();
    }

    public static class SurfaceLoader
    {
        /// <summary>BMP, JPG and PNG through GDI+; TGA and DDS as uncompressed 32-bit top-down images.</summary>
        public static void Save(string destFile, ImageFileFormat destFormat, Surface srcSurface)
        {
            Bitmap b = srcSurface.bitmap;
            if (destFormat == ImageFileFormat.Bmp || destFormat == ImageFileFormat.Jpg || destFormat == ImageFileFormat.Png)
            {
                b.Save(destFile, destFormat == ImageFileFormat.Bmp ? ImageFormat.Bmp : destFormat == ImageFileFormat.Jpg ? ImageFormat.Jpeg : ImageFormat.Png);
                return;
            }
            int w = b.Width, h = b.Height;
            byte[] pixels = new byte[w * h * 4];
            BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(d.Scan0, pixels, 0, pixels.Length);
            b.UnlockBits(d);
            using (BinaryWriter o = new BinaryWriter(File.Create(destFile)))
            {
                if (destFormat == ImageFileFormat.Tga)
                {
                    // Uncompressed true-colour, origin top-left.
                    o.Write(new byte[] { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
                    o.Write((short)w);
                    o.Write((short)h);
                    o.Write(new byte[] { 32, 0x20 });
                }
                else
                {
                    // "DDS ", header of 124 bytes (caps, height, width, pitch, pixel format), X8R8G8B8 pixel format, texture caps.
                    int[] header = new int[32];
                    new[] { 0x20534444, 124, 0x100F, h, w, w * 4 }.CopyTo(header, 0);
                    new[] { 32, 0x40, 0, 32, 0xFF0000, 0xFF00, 0xFF, 0, 0x1000 }.CopyTo(header, 19);
                    foreach (int i in header)
                        o.Write(i);
                }
                o.Write(pixels);
            }
        }
    }

    // Direct3D draws nothing here; the font has nothing to hold.
    public class Font : IDisposable
    {
        public Font(Device device, System.Drawing.Font font) { }

        public void Dispose() { }
    }

    public static class CustomVertex
    {
        public struct PositionColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
            public float X, Y, Z;
            public int Color;

            public PositionColored(float xvalue, float yvalue, float zvalue, int c) { X = xvalue; Y = yvalue; Z = zvalue; Color = c; }

            public Vector3 Position
            {
                get { return new Vector3(X, Y, Z); }
                set { X = value.X; Y = value.Y; Z = value.Z; }
            }
        }
    }

    public static class Geometry
    {
        /// <summary>
        /// Whether the ray from rayPosition along rayDirection meets the sphere: |p + t d - c| = r
        /// has a real root t >= 0.
        /// </summary>
        public static bool SphereBoundProbe(Vector3 center, float radius, Vector3 rayPosition, Vector3 rayDirection)
        {
            Vector3 l = center - rayPosition;
            float a = Vector3.Dot(rayDirection, rayDirection), b = Vector3.Dot(l, rayDirection);
            float disc = b * b - a * (Vector3.Dot(l, l) - radius * radius);
            return disc >= 0 && b + Math.Sqrt(disc) >= 0;
        }
    }
}
