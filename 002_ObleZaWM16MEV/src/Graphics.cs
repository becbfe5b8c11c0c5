/*
 * Drives a Managed DirectX Direct3D device that draws into a Windows Forms panel, and gives the
 * rest of the program rendering, world-transform, projection, picking and screenshot services. The
 * constructor queries the default adapter to pick a depth format, device type, vertex-processing
 * flags and multisample level, then creates the device, applies fixed-function state through
 * OnDeviceReset, and builds the font and the Camera. Each Render call clears, sets per-frame
 * states, lets the camera place itself, raises eRender for subscribers to draw, then presents.
 * Device loss is tracked in the graphicslost flag, set by OnDeviceLost or a DeviceLostException
 * and cleared only when Render resets the device. The world transform is kept as separate
 * position, rotation and scaling vectors and is rebuilt by UpdateWorldTransform after every
 * change.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using System.Threading;
using System.Runtime.CompilerServices;

namespace ObleZa.WM16MEV
{
    internal class Graphics
    {
        /// <summary>
        /// Pairs a key of the line dictionary with a vertex index inside that key's list;
        /// GetUserSelectedLinePoint returns one to name the picked vertex. Both values are fixed at
        /// construction and exposed read-only.
        /// </summary>
        internal class structDataLinePicking
        {
            string key;
            int index;

            internal string Key
            {
                get
                {
                    return key;
                }
            }

            internal int Index
            {
                get
                {
                    return index;
                }
            }

            public structDataLinePicking(string keypassed, int indexpassed)
            {
                key = keypassed;
                index = indexpassed;
            }
        }

        /// <summary>
        /// Signature for render subscribers; they receive the device after BeginScene, with
        /// lighting and depth testing off and the vertex format set to PositionColored.
        /// </summary>
        internal delegate void DRender(Device d);
    
        /// <summary>
        /// Raised at most once per Render call, only while the device is neither lost nor
        /// resetting; null when nothing has subscribed.
        /// </summary>
        internal event DRender eRender;

        const float c_initial_world_position_x = 0;
        const float c_initial_world_position_y = 0;
        const float c_initial_world_position_z = 0;
        const float c_initial_world_rotation_pitch = 0;
        const float c_initial_world_rotation_yaw = 0;
        const float c_initial_world_rotation_roll = 0;

        Microsoft.DirectX.Direct3D.Device device;
        Graphics gthis;
        PresentParameters presentParams;
        Panel pnl3D;
        WM16MEV wm16mev;

        /// <summary>
        /// graphicslost makes Render poll TestCooperativeLevel before drawing; graphicsresetting is
        /// true only while OnDeviceReset runs, and Render draws nothing while it is set.
        /// </summary>
        bool graphicslost = false;
        bool graphicsresetting = false;
        bool directxinitialized = false;

        /// <summary>
        /// Null when device creation failed in the constructor.
        /// </summary>
        internal Device DXDevice
        {
            get
            {
                return device;
            }
        }

        internal bool GraphicsLost
        {
            get
            {
                return graphicslost;
            }
        }

        internal bool DXInitialized
        {
            get
            {
                return directxinitialized;
            }
        }

        /// <summary>
        /// False only when the constructor fell back to the Reference device, which happens when
        /// the adapter reports less than vertex shader 2.0 or pixel shader 3.0. Reads the device,
        /// so it needs a created device.
        /// </summary>
        internal bool CanDoShaders
        {
            get
            {
                return device.CreationParameters.DeviceType != Microsoft.DirectX.Direct3D.DeviceType.Reference;
            }
        }

        Camera ccamera;
        /// <summary>
        /// Null until the constructor has created the device; callers such as MouseMove and Reset
        /// check for it, while OnDeviceLost, OnDeviceResizing and Render use it without a check.
        /// </summary>
        internal Camera camera
        {
            get
            {
                return ccamera;
            }
            private set
            {
                ccamera = value;
            }
        }

        Vector3 worldposition;
        Vector3 worldrotation;
        /// <summary>
        /// Starts at unit scale so the composed world transform has no scaling until
        /// SetWorldScaling is called.
        /// </summary>
        Vector3 worldscaling = new Vector3(1, 1, 1);

        /// <summary>
        /// Cached composite; it changes only through UpdateWorldTransform, which every reset and
        /// set method below calls after writing its vector.
        /// </summary>
        Matrix mworldtransform;

        internal Matrix worldtransform
        {
            get
            {
                return mworldtransform;
            }
        }

        /// <summary>
        /// Built on each read with the same rotation and translation as mworldtransform but without
        /// the scale. RotationYawPitchRoll takes yaw, pitch, roll, so the Y component is yaw, X is
        /// pitch and Z is roll.
        /// </summary>
        internal Matrix worldtransformnoscaling
        {
            get
            {
                return Matrix.RotationYawPitchRoll(worldrotation.Y, worldrotation.X, worldrotation.Z) * Matrix.Translation(worldposition);
            }
        }

        internal Vector3 WorldRotation
        {
            get
            {
                return worldrotation;
            }
        }

        /// <summary>
        /// Can be null between OnDeviceResizing disposing it and the next Render recreating it.
        /// </summary>
        internal Microsoft.DirectX.Direct3D.Font TXTFont
        {
            get
            {
                return txtfont;
            }
        }

        internal System.Drawing.Color backgroundcolor;
        
        System.Drawing.Font sfont;
        Microsoft.DirectX.Direct3D.Font txtfont;

        /// <summary>
        /// Back buffer size in pixels, copied from the panel client area at construction and again
        /// in OnDeviceResizing.
        /// </summary>
        float bbwidth = 0;
        float bbheight = 0;

        /// <summary>
        /// Default material assigned before the camera and the subscribers draw; static, so every
        /// instance shares it.
        /// </summary>
        static Microsoft.DirectX.Direct3D.Material blankmaterial = new Microsoft.DirectX.Direct3D.Material();
        
        internal bool rendertext;

        /// <summary>
        /// Base name, without folder or extension, of the last saved screenshot of each kind; the
        /// application name is pre-filled in its save dialog.
        /// </summary>
        string lastscreenshotname = "screenshot_window";
        string lastappscreenshotname = "screenshot_app";

        int rendertextheight = 10;
        int rendertextwidth = 10;

        internal float gr2evworldscalevalue = 1.0f;

        /// <summary>
        /// Writing the size updates the device render state and redraws at once; both directions
        /// need a created device.
        /// </summary>
        internal float PointsSize
        {
            get
            {
                return device.RenderState.PointSize;
            }
            set
            {
                device.RenderState.PointSize = value;
                Render();
            }
        }
                
        
        /// <summary>
        /// Steps run in a fixed order: presentation parameters must be complete before the device
        /// is made, and the font and camera need the device, so a failed creation leaves both null.
        /// </summary>
        internal Graphics(WM16MEV wm16mevpassed, Panel pnl3Dpassed, bool cameracullingenabled, float cameranearclipplane, float camerafarclipplane)
        {
            gthis = this;

            device = null;
            presentParams = null;
            
            pnl3D = pnl3Dpassed;
            
            // The back buffer is sized to the panel client area at creation; later sizes come from
            // OnDeviceResizing.
            bbwidth = pnl3D.ClientSize.Width;
            bbheight = pnl3D.ClientSize.Height;

            wm16mev = wm16mevpassed;

            directxinitialized = false;

            // worldscaling already holds (1,1,1), so after these two resets the world transform is
            // the identity.
            ResetWorldRotations();
            ResetWorldPosition();

            backgroundcolor = System.Drawing.Color.Black;
            rendertext = false;
            sfont = new System.Drawing.Font("Arial", 12.0f, FontStyle.Bold);

            // Pumps the message queue between the slow setup steps so the window keeps handling
            // its messages.
            Application.DoEvents();

            // The default adapter ordinal is used for every capability query and for device
            // creation.
            int _adapterordinal = Manager.Adapters.Default.Adapter;

            presentParams = new PresentParameters();
            presentParams.Windowed = true;
            presentParams.SwapEffect = SwapEffect.Discard;
            presentParams.EnableAutoDepthStencil = true;
            // The first depth format the hardware device accepts with an X8R8G8B8 buffer wins,
            // tried in the order D24S8, D16, L16; if none match, no automatic depth buffer is
            // created. The check always uses the Hardware device type, even if the device later
            // falls back to Reference.
            if (Manager.CheckDepthStencilMatch(_adapterordinal, Microsoft.DirectX.Direct3D.DeviceType.Hardware, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, DepthFormat.D24S8))
            {
                presentParams.AutoDepthStencilFormat = DepthFormat.D24S8;
            }
            else if (Manager.CheckDepthStencilMatch(_adapterordinal, Microsoft.DirectX.Direct3D.DeviceType.Hardware, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, DepthFormat.D16))
            {
                presentParams.AutoDepthStencilFormat = DepthFormat.D16;
            }
            else if (Manager.CheckDepthStencilMatch(_adapterordinal, Microsoft.DirectX.Direct3D.DeviceType.Hardware, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, DepthFormat.L16))
            {
                presentParams.AutoDepthStencilFormat = DepthFormat.L16;
            }
            else
            {
                presentParams.EnableAutoDepthStencil = false;
            }

            presentParams.BackBufferWidth = (int)bbwidth;
            presentParams.BackBufferHeight = (int)bbheight;
            presentParams.BackBufferFormat = Microsoft.DirectX.Direct3D.Format.X8R8G8B8;
            
            Application.DoEvents();

            Microsoft.DirectX.Direct3D.DeviceType _devicetype;
            Microsoft.DirectX.Direct3D.CreateFlags _createflags;

            _devicetype = Microsoft.DirectX.Direct3D.DeviceType.Hardware;
            // Starts from a hardware device with software vertex processing; the block below
            // upgrades the flags or switches to Reference.
            _createflags = Microsoft.DirectX.Direct3D.CreateFlags.SoftwareVertexProcessing;

            Caps _adaptercaps = Manager.GetDeviceCaps(_adapterordinal, _devicetype);

            // For example, an adapter reporting vertex shader 2.0, pixel shader 3.0, hardware
            // transform and lighting and pure-device support ends with HardwareVertexProcessing |
            // PureDevice, while one reporting pixel shader 2.0 gets a Reference device with
            // SoftwareVertexProcessing.
            if (_adaptercaps.VertexShaderVersion >= new Version(2, 0) &&
                _adaptercaps.PixelShaderVersion >= new Version(3, 0))
            {
                if (_adaptercaps.DeviceCaps.SupportsHardwareTransformAndLight)
                {
                    _createflags = Microsoft.DirectX.Direct3D.CreateFlags.HardwareVertexProcessing;
                }

                if (_adaptercaps.DeviceCaps.SupportsPureDevice)
                {
                    _createflags = (_createflags | CreateFlags.PureDevice);
                }
            }
            else
            {
                _devicetype = Microsoft.DirectX.Direct3D.DeviceType.Reference;
            }

            Application.DoEvents();
            int qualityLevels = 0;
            int result = 0;
            // Multisampling is chosen only with the Discard swap effect. The highest of 8, 6, 4 or
            // 2 samples that both the back buffer and depth formats accept is used, with quality
            // always 0 whatever qualityLevels reports.
            if (presentParams.SwapEffect == SwapEffect.Discard)
            {
                qualityLevels = 0;
                result = 0;
                if (IsDeviceMultiSampleOK(_adapterordinal, _devicetype, presentParams.BackBufferFormat, presentParams.AutoDepthStencilFormat, Microsoft.DirectX.Direct3D.MultiSampleType.EightSamples, out result, ref qualityLevels))
                {
                    presentParams.MultiSampleQuality = 0;
                    presentParams.MultiSample = MultiSampleType.EightSamples;
                }
                else if (IsDeviceMultiSampleOK(_adapterordinal, _devicetype, presentParams.BackBufferFormat, presentParams.AutoDepthStencilFormat, Microsoft.DirectX.Direct3D.MultiSampleType.SixSamples, out result, ref qualityLevels))
                {
                    presentParams.MultiSampleQuality = 0;
                    presentParams.MultiSample = MultiSampleType.SixSamples;
                }
                else if (IsDeviceMultiSampleOK(_adapterordinal, _devicetype, presentParams.BackBufferFormat, presentParams.AutoDepthStencilFormat, Microsoft.DirectX.Direct3D.MultiSampleType.FourSamples, out result, ref qualityLevels))
                {
                    presentParams.MultiSampleQuality = 0;
                    presentParams.MultiSample = MultiSampleType.FourSamples;
                }
                else if (IsDeviceMultiSampleOK(_adapterordinal, _devicetype, presentParams.BackBufferFormat, presentParams.AutoDepthStencilFormat, Microsoft.DirectX.Direct3D.MultiSampleType.TwoSamples, out result, ref qualityLevels))
                {
                    presentParams.MultiSampleQuality = 0;
                    presentParams.MultiSample = MultiSampleType.TwoSamples;
                }
                else
                {
                    presentParams.MultiSampleQuality = 0;
                    presentParams.MultiSample = MultiSampleType.None;
                }
            }
            else
            {
                presentParams.MultiSampleQuality = 0;
                presentParams.MultiSample = MultiSampleType.None;
            }

            Application.DoEvents();
            // On failure device stays null and directxinitialized is false, so the block below is
            // skipped and DXInitialized reports the failure.
            directxinitialized = InitDirectX(_adapterordinal, _devicetype, _createflags);

            Application.DoEvents();

            if (directxinitialized)
            {
                CreateDXFont();

                // Called directly with the new device as sender to apply the initial render and
                // sampler states; ccamera is still null here, so the camera part of the reset is
                // skipped and the camera initializes itself just after.
                OnDeviceReset(device, null);

                ccamera = new Camera(wm16mev, this, device, cameracullingenabled, cameranearclipplane, camerafarclipplane);
                ccamera.InitializeCamera(ref pnl3D);

                Application.DoEvents();

                device.RenderState.PointSize = 1.0f;
            }
        }


        /// <summary>
        /// Passes only when the sample type is accepted for both the back buffer format and the
        /// depth format; result and qualitylevels hold the values from the last check made. Reads
        /// presentParams.Windowed, so presentParams must exist.
        /// </summary>
        public bool IsDeviceMultiSampleOK(int adapterordinal, Microsoft.DirectX.Direct3D.DeviceType devicetype, Format backbufferFmt, DepthFormat depthFmt, MultiSampleType multisampleType, out int result, ref int qualitylevels)
        {
            if (Manager.CheckDeviceMultiSampleType(adapterordinal, devicetype, backbufferFmt, presentParams.Windowed, multisampleType, out result, out qualitylevels))
            {
                if (Manager.CheckDeviceMultiSampleType(adapterordinal, devicetype, depthFmt, presentParams.Windowed, multisampleType, out result, out qualitylevels))
                {
                    return true;
                }
            }
            return false;
        }
       

        /// <summary>
        /// True when the format can be used as a render-target texture on the adapter's current
        /// display mode and also matches the chosen automatic depth-stencil format.
        /// </summary>
        private bool IsDeviceFormatOK(int adapterordinal, Microsoft.DirectX.Direct3D.DeviceType devicetype, Format format)
        {
            DisplayMode _adapterdisplaymode = Manager.Adapters[adapterordinal].CurrentDisplayMode;
            bool _deviceformatstatus = Manager.CheckDeviceFormat(adapterordinal, devicetype, _adapterdisplaymode.Format, Usage.RenderTarget, Microsoft.DirectX.Direct3D.ResourceType.Textures, format);
            if (!_deviceformatstatus)
            {
                return false;
            }

            bool _depthstencilmatchstatus = Manager.CheckDepthStencilMatch(adapterordinal, devicetype, _adapterdisplaymode.Format, format, presentParams.AutoDepthStencilFormat);
            if (!_depthstencilmatchstatus)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Any exception from the Device constructor yields false. On success the Reset, Lost and
        /// Resizing events are hooked so the device's own notifications drive the graphics state.
        /// </summary>
        private bool InitDirectX(int adapterordinal, Microsoft.DirectX.Direct3D.DeviceType devicetype, Microsoft.DirectX.Direct3D.CreateFlags createflags)
        {
            try
            {
                device = new Device(adapterordinal, devicetype, pnl3D, createflags, presentParams);
            }
            catch (Exception)
            {
                return false;
            }

            Application.DoEvents();

            device.DeviceReset += new System.EventHandler(OnDeviceReset);
            device.DeviceLost += new System.EventHandler(OnDeviceLost);
            device.DeviceResizing += new System.ComponentModel.CancelEventHandler(OnDeviceResizing);

            Application.DoEvents();

            if (device == null)
            {
                return false;
            }
            else
            {

                Application.DoEvents();
                
                
                return true;
            }
        }

        /// <summary>
        /// Reapplies the whole fixed-function setup, since a Direct3D 9 reset discards device
        /// state. Any exception is swallowed, and the finally block always clears graphicsresetting
        /// and asks the panel to repaint.
        /// </summary>
        internal void OnDeviceReset(object sender, System.EventArgs e)
        {
            graphicsresetting = true;

            try
            {
                System.GC.Collect(0, GCCollectionMode.Forced);

                // The sender must be the Device; any other object makes the cast throw, the catch
                // swallows it, and no state is applied.
                device = (Microsoft.DirectX.Direct3D.Device)sender;

                // Antialiased lines follow the device caps, so they stay off when the hardware
                // lacks them.
                device.RenderState.AntiAliasedLineEnable = device.DeviceCaps.LineCaps.SupportsAntiAlias;
                device.RenderState.MultiSampleAntiAlias = true;
                device.RenderState.SpecularEnable = false;
                device.RenderState.Clipping = true;
                device.RenderState.NormalizeNormals = true;

                // Blend factors are prepared here with blending off; Render switches
                // AlphaBlendEnable on for each frame.
                device.RenderState.AlphaBlendEnable = false;
                device.RenderState.SourceBlend = Blend.SourceAlpha;
                device.RenderState.DestinationBlend = Blend.InvSourceAlpha;

                // Stage 0 colour is diffuse times texture colour (Modulate of arguments 1 and 2),
                // and its alpha takes argument 2, the texture alpha, through SelectArg2.
                device.TextureState[0].ColorOperation = TextureOperation.Modulate;
                device.TextureState[0].ColorArgument0 = TextureArgument.TextureColor;
                device.TextureState[0].ColorArgument1 = TextureArgument.Diffuse;
                device.TextureState[0].ColorArgument2 = TextureArgument.TextureColor;

                device.TextureState[0].AlphaOperation = TextureOperation.SelectArg2;
                device.TextureState[0].AlphaArgument0 = TextureArgument.TextureColor;
                device.TextureState[0].AlphaArgument1 = TextureArgument.Diffuse;
                device.TextureState[0].AlphaArgument2 = TextureArgument.TextureColor;

                // Stages 1 and 2 add the texture colour to the diffuse colour; stage 1 alpha is
                // diffuse alpha times texture alpha.
                device.TextureState[1].ColorOperation = TextureOperation.Add;
                device.TextureState[1].ColorArgument0 = TextureArgument.TextureColor;
                device.TextureState[1].ColorArgument1 = TextureArgument.Diffuse;
                device.TextureState[1].ColorArgument2 = TextureArgument.TextureColor;

                device.TextureState[1].AlphaOperation = TextureOperation.Modulate;
                device.TextureState[1].AlphaArgument0 = TextureArgument.TextureColor;
                device.TextureState[1].AlphaArgument1 = TextureArgument.Diffuse;
                device.TextureState[1].AlphaArgument2 = TextureArgument.TextureColor;

                device.TextureState[2].ColorOperation = TextureOperation.Add;
                device.TextureState[2].ColorArgument0 = TextureArgument.TextureColor;
                device.TextureState[2].ColorArgument1 = TextureArgument.Diffuse;
                device.TextureState[2].ColorArgument2 = TextureArgument.TextureColor;

                device.TextureState[2].AlphaOperation = TextureOperation.Modulate;
                device.TextureState[2].AlphaArgument0 = TextureArgument.TextureColor;
                // Stage 2 alpha multiplies the texture factor render state by the texture alpha.
                device.TextureState[2].AlphaArgument1 = TextureArgument.TFactor;
                device.TextureState[2].AlphaArgument2 = TextureArgument.TextureColor;

                #region Anisotropic Filtering

                // For samplers 0 to 2, each of the minify, magnify and mip filters takes the first
                // supported mode in the order anisotropic, linear, point, none (mip filtering has
                // no anisotropic step). MaxAnisotropy is set to the device maximum only where
                // anisotropic filtering is chosen.
                if (device.DeviceCaps.TextureFilterCaps.SupportsMinifyAnisotropic == true)
                {
                    device.SamplerState[0].MinFilter = TextureFilter.Anisotropic;
                    device.SamplerState[0].MaxAnisotropy = device.DeviceCaps.MaxAnisotropy;

                    device.SamplerState[1].MinFilter = TextureFilter.Anisotropic;
                    device.SamplerState[1].MaxAnisotropy = device.DeviceCaps.MaxAnisotropy;

                    device.SamplerState[2].MinFilter = TextureFilter.Anisotropic;
                    device.SamplerState[2].MaxAnisotropy = device.DeviceCaps.MaxAnisotropy;
                }
                else if (device.DeviceCaps.TextureFilterCaps.SupportsMinifyLinear == true)
                {
                    device.SamplerState[0].MinFilter = TextureFilter.Linear;

                    device.SamplerState[1].MinFilter = TextureFilter.Linear;

                    device.SamplerState[2].MinFilter = TextureFilter.Linear;
                }
                else if (device.DeviceCaps.TextureFilterCaps.SupportsMinifyPoint == true)
                {
                    device.SamplerState[0].MinFilter = TextureFilter.Point;

                    device.SamplerState[1].MinFilter = TextureFilter.Point;

                    device.SamplerState[2].MinFilter = TextureFilter.Point;
                }
                else
                {
                    device.SamplerState[0].MinFilter = TextureFilter.None;

                    device.SamplerState[1].MinFilter = TextureFilter.None;

                    device.SamplerState[2].MinFilter = TextureFilter.None;
                }
                if (device.DeviceCaps.TextureFilterCaps.SupportsMagnifyAnisotropic == true)
                {
                    device.SamplerState[0].MagFilter = TextureFilter.Anisotropic;
                    device.SamplerState[0].MaxAnisotropy = device.DeviceCaps.MaxAnisotropy;

                    device.SamplerState[1].MagFilter = TextureFilter.Anisotropic;
                    device.SamplerState[1].MaxAnisotropy = device.DeviceCaps.MaxAnisotropy;

                    device.SamplerState[2].MagFilter = TextureFilter.Anisotropic;
                    device.SamplerState[2].MaxAnisotropy = device.DeviceCaps.MaxAnisotropy;
                }
                else if (device.DeviceCaps.TextureFilterCaps.SupportsMagnifyLinear == true)
                {
                    device.SamplerState[0].MagFilter = TextureFilter.Linear;

                    device.SamplerState[1].MagFilter = TextureFilter.Linear;

                    device.SamplerState[2].MagFilter = TextureFilter.Linear;
                }
                else if (device.DeviceCaps.TextureFilterCaps.SupportsMagnifyPoint == true)
                {
                    device.SamplerState[0].MagFilter = TextureFilter.Point;

                    device.SamplerState[1].MagFilter = TextureFilter.Point;

                    device.SamplerState[2].MagFilter = TextureFilter.Point;
                }
                else
                {
                    device.SamplerState[0].MagFilter = TextureFilter.None;

                    device.SamplerState[1].MagFilter = TextureFilter.None;

                    device.SamplerState[2].MagFilter = TextureFilter.None;
                }
                if (device.DeviceCaps.TextureFilterCaps.SupportsMipMapLinear == true)
                {
                    device.SamplerState[0].MipFilter = TextureFilter.Linear;

                    device.SamplerState[1].MipFilter = TextureFilter.Linear;

                    device.SamplerState[2].MipFilter = TextureFilter.Linear;
                }
                else if (device.DeviceCaps.TextureFilterCaps.SupportsMipMapPoint == true)
                {
                    device.SamplerState[0].MipFilter = TextureFilter.Point;

                    device.SamplerState[1].MipFilter = TextureFilter.Point;

                    device.SamplerState[2].MipFilter = TextureFilter.Point;
                }
                else
                {
                    device.SamplerState[0].MipFilter = TextureFilter.None;

                    device.SamplerState[1].MipFilter = TextureFilter.None;

                    device.SamplerState[2].MipFilter = TextureFilter.None;
                }

                #endregion

                System.GC.Collect(0, GCCollectionMode.Forced);
                System.GC.Collect(0, GCCollectionMode.Forced);

                // The camera reapplies its own device state after a reset; it is null during the
                // constructor's direct call.
                if (ccamera != null)
                {
                    ccamera.OnDeviceReset(device, null);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                graphicsresetting = false;
                
                pnl3D.Update();
                pnl3D.Invalidate();
            }
        }

        /// <summary>
        /// Replaces the constructor's 12-point GDI font with a 10-point bold one and builds the
        /// Direct3D font on the current device. Called by the constructor and, whenever txtfont has
        /// been disposed, by RenderText.
        /// </summary>
        internal void CreateDXFont()
        {
            if (sfont != null)
            {
                sfont.Dispose();
                sfont = null;
            }

            sfont = new System.Drawing.Font("Arial", 10.0f, FontStyle.Bold);

            if (txtfont != null)
            {
                txtfont.Dispose();
                txtfont = null;
            }

            if (sfont != null)
            {
                txtfont = new Microsoft.DirectX.Direct3D.Font(device, sfont);
            }
            
        }

        /// <summary>
        /// Marks the device lost so the next Render polls its cooperative level, then forwards the
        /// event to the camera, which must exist.
        /// </summary>
        internal void OnDeviceLost(object sender, System.EventArgs e)
        {
            System.GC.Collect(0, GCCollectionMode.Forced);
            
            graphicslost = true;

            camera.OnDeviceLost(sender, e);
        }

        /// <summary>
        /// Disposes the Direct3D font, to be recreated by RenderText on the next frame, records the
        /// new panel size in presentParams and lets the camera adjust to the panel. Cancel is never
        /// set, so the resize proceeds.
        /// </summary>
        internal void OnDeviceResizing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtfont != null)
            {
                txtfont.Dispose();
                txtfont = null;
            }

            bbwidth = pnl3D.ClientSize.Width;
            bbheight = pnl3D.ClientSize.Height;

            presentParams.BackBufferWidth = (int)bbwidth;
            presentParams.BackBufferHeight = (int)bbheight;

            //Setting up the camera
            camera.DeviceResizing(ref pnl3D);
        }

        /// <summary>
        /// Lets the camera react to the mouse, then redraws at once; UpdateMouse below forwards the
        /// event without redrawing.
        /// </summary>
        internal void MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (camera != null)
            {
                camera.MouseMove(e);
            }

            Render();
        }

        internal void UpdateMouse(System.Windows.Forms.MouseEventArgs e)
        {
            if (camera != null)
            {
                camera.UpdateMouse(e);
            }
        }

        /// <summary>
        /// Returns scaling, position and rotation to identity; the camera is reset only when asked
        /// and only once it exists.
        /// </summary>
        internal void Reset(bool resetcamera)
        {
            ResetWorldScaling();
            ResetWorldPosition();
            ResetWorldRotations();
            UpdateWorldTransform();

            if (camera != null && resetcamera)
            {
                camera.Reset();
            }
        }

        internal void ResetWorldRotations()
        {
            worldrotation = new Vector3(0, 0, 0);

            UpdateWorldTransform();
        }

        /// <summary>
        /// Each single-axis reset zeroes one component and keeps the other two; for rotations X is
        /// pitch, Y is yaw and Z is roll.
        /// </summary>
        internal void ResetWorldPitchRotation()
        {
            worldrotation = new Vector3(0, worldrotation.Y, worldrotation.Z);
            
            UpdateWorldTransform();
        }

        internal void ResetWorldYawRotation()
        {
            worldrotation = new Vector3(worldrotation.X, 0, worldrotation.Z);
            
            UpdateWorldTransform();
        }

        internal void ResetWorldRollRotation()
        {
            worldrotation = new Vector3(worldrotation.X, worldrotation.Y, 0);
            
            UpdateWorldTransform();
        }

        internal void ResetWorldPosition()
        {
            worldposition = new Vector3(0, 0, 0);

            UpdateWorldTransform();
        }

        internal void ResetWorldXPosition()
        {
            worldposition = new Vector3(0, worldposition.Y, worldposition.Z);

            UpdateWorldTransform();
        }

        internal void ResetWorldYPosition()
        {
            worldposition = new Vector3(worldposition.X, 0, worldposition.Z);

            UpdateWorldTransform();
        }

        internal void ResetWorldZPosition()
        {
            worldposition = new Vector3(worldposition.X, worldposition.Y, 0);

            UpdateWorldTransform();
        }
        

        /// <summary>
        /// The vector is not checked; a zero component flattens geometry along that axis.
        /// </summary>
        internal void SetWorldScaling(Vector3 newscale)
        {
            worldscaling = newscale;

            UpdateWorldTransform();
        }

        internal void ResetWorldScaling()
        {
            worldscaling = new Vector3(1, 1, 1);

            UpdateWorldTransform();
        }

        internal void ResetWorldXScaling()
        {
            worldscaling = new Vector3(1, worldscaling.Y, worldscaling.Z);

            UpdateWorldTransform();
        }

        internal void ResetWorldYScaling()
        {
            worldscaling = new Vector3(worldscaling.X, 1, worldscaling.Z);

            UpdateWorldTransform();
        }

        internal void ResetWorldZScaling()
        {
            worldscaling = new Vector3(worldscaling.X, worldscaling.Y, 1);

            UpdateWorldTransform();
        }


        /// <summary>
        /// Scales first, then rotates, then translates, as DirectX row vectors apply matrices left
        /// to right. For example, scaling (2,2,2), no rotation and position (1,0,0) move the point
        /// (1,0,0) to (2,0,0) and then to (3,0,0).
        /// </summary>
        internal void UpdateWorldTransform()
        {
            mworldtransform = Matrix.Scaling(worldscaling) * Matrix.RotationYawPitchRoll(worldrotation.Y, worldrotation.X, worldrotation.Z) * Matrix.Translation(worldposition);
        }

        /// <summary>
        /// Draws one frame unless the device is lost or resetting. A lost device is polled first:
        /// DeviceLostException means it is still lost and the frame is skipped,
        /// DeviceNotResetException resets it with its own presentation parameters, clears the flag
        /// and skips this frame, and a driver internal error exits the application.
        /// </summary>
        internal void Render()
        {
            if (graphicslost)
            {
                try
                {
                    device.TestCooperativeLevel();
                }
                catch (Microsoft.DirectX.Direct3D.DeviceLostException)
                {
                    return;
                }
                catch (Microsoft.DirectX.Direct3D.DeviceNotResetException)
                {
                    device.Reset(new PresentParameters[] { device.PresentationParameters });
                    
                    graphicslost = false;

                    return;
                }
                catch (Microsoft.DirectX.Direct3D.DriverInternalErrorException)
                {
                    Application.Exit();
                    return;
                }
            }

            if (graphicsresetting)
            {
                return;
            }

            try
            {
                // Clears colour to backgroundcolor, depth to 1.0 and stencil to 0.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, backgroundcolor, 1.0f, 0);

                //Set the rendering mode to solid
                device.RenderState.FillMode = FillMode.Solid;

                //Clearing the states
                device.RenderState.ZBufferEnable = true;
                // Depth testing with Less is on while the camera positions itself, then turned off
                // below, so subscribers' geometry is drawn in submission order with no depth test.
                device.RenderState.ZBufferWriteEnable = true;
                device.RenderState.ZBufferFunction = Compare.Less;

                device.RenderState.AlphaBlendEnable = true;
                device.RenderState.AlphaBlendOperation = BlendOperation.Add;

                // With reference 0 and Greater, alpha testing drops only pixels whose alpha is
                // exactly 0.
                device.RenderState.AlphaTestEnable = true;
                device.RenderState.ReferenceAlpha = 0;
                device.RenderState.AlphaFunction = Compare.Greater;

                device.SetTexture(0, null);
                device.SetTexture(1, null);

                device.Material = blankmaterial;

                //running the pre-rendering code
                device.BeginScene();

                //Allow the camera to "set" it's specific settings
                camera.PositionAndRotateCamera();

                //Disable lighting
                device.RenderState.Lighting = false;
                // Textures and material are cleared again after the camera step so subscribers
                // start from the same state on every frame.
                device.SetTexture(0, null);
                device.SetTexture(1, null);

                device.RenderState.ZBufferEnable = false;
                device.RenderState.ZBufferWriteEnable = false;
                device.RenderState.ZBufferFunction = Compare.Less;

                device.Material = blankmaterial;
                device.RenderState.FillMode = FillMode.Solid;
                // Lighting is off and the vertex format is PositionColored, so subscribers' vertex
                // colours reach the screen unlit unless they change these states.
                device.VertexFormat = CustomVertex.PositionColored.Format;

                //call the classes rendering function
                if (eRender != null)
                {
                    eRender(device);
                }
                // Blending is switched off after subscribers draw and before the text step.
                device.RenderState.AlphaBlendEnable = false;

                //render text if told to..
                RenderText();

                //Ending and post-rendering code
                device.EndScene();

                // Present shows the finished back buffer in the panel; the camera's own Render
                // step follows it.
                device.Present();

                //Update the camera
                camera.Render();

                // Binds the back buffer as render target 0 again after the camera step.
                device.SetRenderTarget(0, device.GetBackBuffer(0, 0, BackBufferType.Mono));
            }
            catch (Microsoft.DirectX.Direct3D.DeviceLostException)
            {
                // Flags the device as lost so the next call starts recovery; any other exception
                // drops the frame silently.
                graphicslost = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recreates the Direct3D font when OnDeviceResizing or Destroy has disposed it.
        /// </summary>
        private void RenderText()
        {
            if (txtfont == null)
            {
                CreateDXFont();
            }

            if (rendertext)
            {
                rendertextheight = 10;
            }
        }

        /// <summary>
        /// Projects a point to panel pixels: it makes W equal 1, transforms by the camera
        /// view-projection matrix, returns (999999999, 999999999), far outside any panel, when the
        /// result has negative Z, then divides by W. W of 0 becomes 0.000001 to avoid dividing by
        /// zero. The ref argument is overwritten with the transformed value.
        /// </summary>
        internal System.Drawing.Point Convert3DPointTo2D(ref Vector4 _3D_point)
        {
            float _w = _3D_point.W;

            if (_w != 1.0f)
            {
                _3D_point = new Vector4(_3D_point.X / _w, _3D_point.Y / _w, _3D_point.Z / _w, 1);
            }

            _3D_point = Vector4.Transform(_3D_point, camera.ViewProjectionMatrix);

            if (_3D_point.Z < 0)
            {
                return new System.Drawing.Point(999999999, 999999999);
            }

            _w = _3D_point.W;
            Vector3 _3d_point_transformed;

            if (_w == 1.0f)
            {
                _3d_point_transformed = new Vector3(_3D_point.X, _3D_point.Y, _3D_point.Z);
            }
            else
            {
                if (_w == 0.0f)
                {
                    _w = 0.000001f;
                }

                _3d_point_transformed = new Vector3(_3D_point.X / _w, _3D_point.Y / _w, _3D_point.Z / _w);
            }

            // Maps normalized coordinates to pixels with Y flipped. For an 800 by 600 panel, (0.5,
            // 0.5) gives x = 400 × 0.5 + 400 = 600 and y = −(300 × 0.5 − 300) = 150, and (−1, 1)
            // gives the top-left corner (0, 0).
            return new System.Drawing.Point((int)((((pnl3D.Width / 2.0f) * _3d_point_transformed.X)) + (pnl3D.Width / 2.0f)), -(int)((((pnl3D.Height / 2.0f) * _3d_point_transformed.Y)) - (pnl3D.Height / 2.0f)));
        }

        /// <summary>
        /// Projects the translation row of the matrix (M41 to M44) the same way as the Vector4
        /// overload; the matrix itself is not modified.
        /// </summary>
        internal System.Drawing.Point Convert3DPointTo2D(ref Matrix m)
        {
            Vector4 _3D_point = new Vector4(m.M41, m.M42, m.M43, m.M44);

            float _w = _3D_point.W;

            if (_w != 1.0f)
            {
                _3D_point = new Vector4(_3D_point.X / _w, _3D_point.Y / _w, _3D_point.Z / _w, 1);
            }

            _3D_point = Vector4.Transform(_3D_point, camera.ViewProjectionMatrix);

            if (_3D_point.Z < 0)
            {
                return new System.Drawing.Point(999999999, 999999999);
            }

            _w = _3D_point.W;
            Vector3 _3d_point_transformed;

            if (_w == 1.0f)
            {
                _3d_point_transformed = new Vector3(_3D_point.X, _3D_point.Y, _3D_point.Z);
            }
            else
            {
                if (_w == 0.0f)
                {
                    _w = 0.000001f;
                }

                _3d_point_transformed = new Vector3(_3D_point.X / _w, _3D_point.Y / _w, _3D_point.Z / _w);
            }

            return new System.Drawing.Point((int)((((pnl3D.Width / 2.0f) * _3d_point_transformed.X)) + (pnl3D.Width / 2.0f)), -(int)((((pnl3D.Height / 2.0f) * _3d_point_transformed.Y)) - (pnl3D.Height / 2.0f)));
        }

        /// <summary>
        /// Saves the device back buffer in the format chosen by the dialog's 1-based filter index,
        /// with DDS (index 2) preselected; cancelling saves nothing.
        /// </summary>
        internal void TakeWindowScreenshot()
        {
            ImageFileFormat _imgformat = ImageFileFormat.Dds;

            SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog();
            dlgSave.AddExtension = true;
            dlgSave.AutoUpgradeEnabled = false;
            dlgSave.CheckPathExists = true;
            dlgSave.Filter = "BMP files|*.BMP|DDS files|*.DDS|JPG files|*.JPG|PNG files|*.PNG|TGA files|*.TGA";
            dlgSave.FilterIndex = 2;
            dlgSave.InitialDirectory = Application.StartupPath;
            dlgSave.OverwritePrompt = true;
            dlgSave.ShowHelp = false;
            dlgSave.SupportMultiDottedExtensions = false;
            dlgSave.Title = "Save window screenshot as...";
            dlgSave.ValidateNames = true;

            DialogResult dlgResult = dlgSave.ShowDialog();

            if (dlgResult != DialogResult.OK)
            {
                return;
            }

            if (dlgSave.FilterIndex == 1)
            {
                //bmp
                _imgformat = ImageFileFormat.Bmp;
            }
            else if (dlgSave.FilterIndex == 2)
            {
                //dds
                _imgformat = ImageFileFormat.Dds;
            }
            else if (dlgSave.FilterIndex == 3)
            {
                //jpg
                _imgformat = ImageFileFormat.Jpg;
            }
            else if (dlgSave.FilterIndex == 4)
            {
                //png
                _imgformat = ImageFileFormat.Png;
            }
            else if (dlgSave.FilterIndex == 5)
            {
                //tga
                _imgformat = ImageFileFormat.Tga;
            }

            // Keeps the name without folder or extension: "C:\shots\frame.png" becomes
            // "frame.png", then "frame".
            lastscreenshotname = dlgSave.FileName.Substring(dlgSave.FileName.LastIndexOf('\\') + 1);
            lastscreenshotname = lastscreenshotname.Remove(lastscreenshotname.LastIndexOf('.'));

            Microsoft.DirectX.Direct3D.SurfaceLoader.Save(dlgSave.FileName, _imgformat, device.GetBackBuffer(0, 0, BackBufferType.Mono));
        }

        /// <summary>
        /// Captures the screen area at the main form's location, not the device surface, so
        /// whatever is on screen there is included. The capture happens before the save dialog
        /// opens, and the bitmap, GDI+ graphics and Direct3D surface are disposed in finally even
        /// when the dialog is cancelled.
        /// </summary>
        internal void TakeAppScreenshot()
        {
            int setting_screenwidth = wm16mev.Width;
            int setting_screenheight = wm16mev.Height;

            // Both dimensions are rounded down to a multiple of 4; a 1023 by 767 form is captured
            // as 1020 by 764.
            while (setting_screenwidth % 4 != 0)
            {
                setting_screenwidth--;
            }

            while (setting_screenheight % 4 != 0)
            {
                setting_screenheight--;
            }

            System.Drawing.Bitmap map = null;
            System.Drawing.Graphics g = null;
            Microsoft.DirectX.Direct3D.Surface surface = null;

            try
            {
                Thread.Sleep(1);

                map = new System.Drawing.Bitmap(setting_screenwidth, setting_screenheight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                g = System.Drawing.Graphics.FromImage(map);
                g.CopyFromScreen(wm16mev.Location.X, wm16mev.Location.Y, 0, 0, new System.Drawing.Size(setting_screenwidth, setting_screenheight), CopyPixelOperation.SourceCopy);

                ImageFileFormat _imgformat = ImageFileFormat.Dds;

                SaveFileDialog dlgSave = new System.Windows.Forms.SaveFileDialog();
                dlgSave.AddExtension = true;
                dlgSave.AutoUpgradeEnabled = false;
                dlgSave.CheckPathExists = true;
                dlgSave.Filter = "BMP files|*.BMP|DDS files|*.DDS|JPG files|*.JPG|PNG files|*.PNG|TGA files|*.TGA";
                dlgSave.FilterIndex = 2;
                dlgSave.FileName = lastappscreenshotname;
                dlgSave.InitialDirectory = Application.StartupPath;
                dlgSave.OverwritePrompt = true;
                dlgSave.ShowHelp = false;
                dlgSave.SupportMultiDottedExtensions = false;
                dlgSave.Title = "Save application screenshot as...";
                dlgSave.ValidateNames = true;

                DialogResult dlgResult = dlgSave.ShowDialog();

                if (dlgResult != DialogResult.OK)
                {
                    return;
                }

                if (dlgSave.FilterIndex == 1)
                {
                    //bmp
                    _imgformat = ImageFileFormat.Bmp;
                }
                else if (dlgSave.FilterIndex == 2)
                {
                    //dds
                    _imgformat = ImageFileFormat.Dds;
                }
                else if (dlgSave.FilterIndex == 3)
                {
                    //jpg
                    _imgformat = ImageFileFormat.Jpg;
                }
                else if (dlgSave.FilterIndex == 4)
                {
                    //png
                    _imgformat = ImageFileFormat.Png;
                }
                else if (dlgSave.FilterIndex == 5)
                {
                    //tga
                    _imgformat = ImageFileFormat.Tga;
                }

                lastappscreenshotname = dlgSave.FileName.Substring(dlgSave.FileName.LastIndexOf('\\') + 1);
                lastappscreenshotname = lastappscreenshotname.Remove(lastappscreenshotname.LastIndexOf('.'));

                // The bitmap is copied into a Direct3D surface so SurfaceLoader can write it in
                // the same formats as the window screenshot.
                surface = Microsoft.DirectX.Direct3D.Surface.FromBitmap(device, map, Pool.Default);
                Microsoft.DirectX.Direct3D.SurfaceLoader.Save(dlgSave.FileName, _imgformat, surface);
                
            }
            finally
            {
                if (map != null)
                {
                    map.Dispose();
                    map = null;
                }

                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }

                if (surface != null)
                {
                    surface.Dispose();
                    surface = null;
                }
            }
        }

        /// <summary>
        /// Builds a view-space ray from a pixel: x in [0, width] maps to [−1, 1] and is divided by
        /// the projection's M11, and y is treated the same with a sign flip. For width 800 and x
        /// 600, 1200 / 800 − 1 = 0.5, then divided by M11. The origin is the eye and the direction
        /// has Z 1.
        /// </summary>
        private Ray Calculate_Picking_Ray(int x, int y)
        {
            float px = 0.0f;
            float py = 0.0f;

            Viewport vp = device.Viewport;
            Matrix proj_matrix = camera.ProjectionMatrix;

            px = ((((float)(2 * x) / (float)vp.Width) - 1.0f) / proj_matrix.M11);
            py = (((((float)(2 * y) / (float)vp.Height) - 1.0f) / proj_matrix.M22) * -1);

            Ray ray = new Ray();
            ray.origin = new Vector3(0, 0, 0);
            ray.direction = new Vector3(px, py, 1);

            return ray;
        }

        /// <summary>
        /// Ray with an origin point and a direction; Transform_Ray_To_Coordinate_System normalizes
        /// the direction.
        /// </summary>
        internal struct Ray
        {
            public Vector3 origin;
            public Vector3 direction;
        }

        /// <summary>
        /// The origin is transformed as a point, so translation applies, and the direction as a
        /// normal, so it does not; the direction is normalized afterwards. The matrix must map from
        /// the ray's current space to the wanted one.
        /// </summary>
        internal void Transform_Ray_To_Coordinate_System(ref Ray ray, Matrix m)
        {
            ray.origin = Vector3.TransformCoordinate(ray.origin, m);

            ray.direction = Vector3.TransformNormal(ray.direction, m);

            ray.direction = Vector3.Normalize(ray.direction);
        }

        /// <summary>
        /// Returns the key and index of a line vertex under the mouse, or null when the dictionary
        /// or every list is empty or nothing is hit. The world ray comes from unprojecting the
        /// mouse position at depths 0 and 1 with an identity world matrix, so vertex positions are
        /// taken as world coordinates.
        /// </summary>
        internal structDataLinePicking GetUserSelectedLinePoint(System.Windows.Forms.MouseEventArgs e, Dictionary<string, List<CustomVertex.PositionColored>> dictlinespassed)
        {
            structDataLinePicking _tmpdata = null;

            if (dictlinespassed == null || dictlinespassed.Count == 0)
            {
                return _tmpdata;
            }

            Vector3 _nearunprojection = Vector3.Unproject(new Vector3((float)e.X, (float)e.Y, 0.0f), device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, Matrix.Identity);
            Vector3 _farunprojection = Vector3.Unproject(new Vector3((float)e.X, (float)e.Y, 1.0f), device.Viewport, camera.ProjectionMatrix, camera.ViewMatrix, Matrix.Identity);

            Vector3 _worldorigin = _nearunprojection;
            Vector3 _worlddirection = Vector3.Normalize(_farunprojection - _nearunprojection);

            int _bounds = 0;
            List<structDataLinePicking> _linepoints = new List<structDataLinePicking>();
            Vector3 _tmppoint;

            foreach (string key in dictlinespassed.Keys)
            {
                if (dictlinespassed[key] == null || dictlinespassed[key].Count == 0)
                {
                    continue;
                }

                // The index counts every vertex of the list, hit or not, so it stays a valid index
                // into that list.
                _bounds = 0;

                foreach (CustomVertex.PositionColored p in dictlinespassed[key])
                {
                    _tmppoint = p.Position;

                    // A vertex becomes a candidate when Geometry.SphereBoundProbe returns true for
                    // a 0.015 radius around it.
                    if (Geometry.SphereBoundProbe(_tmppoint, 0.015f, _worldorigin, _worlddirection))
                    {
                        _linepoints.Add(new structDataLinePicking(key, _bounds));
                    }

                    _bounds++;
                }
            }

            int _linepointscount = _linepoints.Count;
            if (_linepointscount == 0)
            {
                return _tmpdata;
            }

            int _selectedindex = 0;
            structDataLinePicking _tmplinepoint;
            structDataLinePicking _lowestlinepoint = _linepoints[_selectedindex];

            // Starts from the first candidate and replaces the choice whenever a later candidate's
            // X is smaller, so ties keep the earlier one. Candidates with X 0.3, 0.1 and 0.2 yield
            // the one at 0.1.
            for (_bounds = 0; _bounds < _linepointscount; _bounds++)
            {
                _tmplinepoint = _linepoints[_bounds];

                if (dictlinespassed[_tmplinepoint.Key][_tmplinepoint.Index].Position.X < dictlinespassed[_lowestlinepoint.Key][_lowestlinepoint.Index].Position.X || _bounds == 0)
                {
                    _tmpdata = _tmplinepoint;
                }

                _lowestlinepoint = _tmpdata;
            }

            return _tmpdata;
        }

        /// <summary>
        /// Unhooks the device events, destroys the camera, disposes both fonts, drops the panel,
        /// parameters and form references, and disposes the device last. Removing with new
        /// delegates works because delegates compare by target and method. After this call the
        /// instance cannot render.
        /// </summary>
        internal void Destroy()
        {
            if (device != null)
            {
                device.DeviceLost -= new System.EventHandler(OnDeviceLost);
                device.DeviceReset -= new System.EventHandler(OnDeviceReset);
                device.DeviceResizing -= new System.ComponentModel.CancelEventHandler(OnDeviceResizing);
            }

            if (camera != null)
            {
                ccamera.Destroy();
                ccamera = null;
            }

            if (txtfont != null)
            {
                txtfont.Dispose();
                txtfont = null;
            }

            if (sfont != null)
            {
                sfont.Dispose();
                sfont = null;
            }

            pnl3D = null;
            presentParams = null;
            wm16mev = null;

            if (device != null)
            {
                device.Dispose();
                device = null;
            }
        }
    }
}
