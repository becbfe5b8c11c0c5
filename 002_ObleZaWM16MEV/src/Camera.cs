/*
 * Keeps an orbiting camera for a Direct3D view and turns its state into the view, projection and
 * frustum data the renderer reads. Yaw, pitch, radius and a focus point are the camera state, and
 * PositionAndRotateCamera derives everything else from them. In arcball mode it places the eye on
 * a sphere round the focus, builds a left-handed view matrix and an orthographic projection,
 * stores their product and inverse, and pushes view and projection to the device. Mouse drags,
 * keypad keys and Reset change only the state, so the matrices follow only at the next
 * PositionAndRotateCamera call. A separate swap chain is created on device reset and disposed on
 * device loss or Destroy.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace ObleZa.WM16MEV
{
    class Camera
    {
        private WM16MEV wm16mev;
        private Graphics graphics;

        internal Vector3 eye
        {   get { return m_eye; }   }
        internal Vector3 focus
        {   get { return m_focus; } }
        internal float CameraYaw
        {   get { return m_alpha; } }
        internal float CameraPitch
        {   get { return m_beta; }  }
        internal float FOV
        { get { return m_fov; } }

        internal float Radius
        { get { return m_radius; } }
        
        internal Matrix ViewMatrix
        {   get { return viewmatrix; }  }
        internal Matrix ProjectionMatrix
        {   get { return projectionmatrix; }    }
        internal Matrix ViewProjectionMatrix
        {   get { return viewprojectionmatrix; }    }

        internal Matrix InverseViewProjectionMatrix
        {   get { return inverseviewprojectionmatrix; } }

        internal Matrix InverseViewMatrix
        {   get { return inverseviewmatrix; } }

        internal Vector3 Look
        {   get { return m_look; }   }

        internal Vector3 Right
        {   get { return m_right; }   }

        internal int NumberCulled
        {   get { return numberculled; }    }

        private Device device;
        private enumcameramode cameramode;

        /// <summary>
        /// Three two-point segments from the origin, each 0.4 long: X in red, Y in green, Z in
        /// blue, one pair per axis as a line list expects.
        /// </summary>
        private CustomVertex.PositionColored[] axisverticies;

        /// <summary>
        /// Yaw in radians: the angle round the Y axis, measured in the XZ plane from +X towards +Z,
        /// used to place the eye round the focus.
        /// </summary>
        private float m_alpha;
        /// <summary>
        /// Pitch in radians: the elevation of the eye above the focus's XZ plane.
        /// </summary>
        private float m_beta;
        /// <summary>
        /// Distance from the focus to the eye in arcball mode; VerifyRadius keeps it between the
        /// near and far clip distances.
        /// </summary>
        private float m_radius;
        private float m_fov;

        private Vector3 m_right;
        private Vector3 m_look;

        private Vector3 m_eye;
        
        private Vector3 m_focus;

        internal Vector2 Mouse
        {   get { return mouse; }   }

        private Vector2 mouse = new Vector2(0.0f, 0.0f);

        private Matrix viewmatrix;
        private Matrix inverseviewmatrix;
        private Matrix projectionmatrix;
        private Matrix viewprojectionmatrix;
        private Matrix inverseviewprojectionmatrix;
        private Matrix projectionmatrixaxis;
        private Matrix viewmatrixaxis;
        /// <summary>
        /// The view matrix with its translation removed: the camera's rotation alone, used to turn
        /// the axis marker and, inverted, to map camera-space moves into world space.
        /// </summary>
        private Matrix cameramatrixaxis;

        internal Matrix CameraMatrixAxis
        {   get { return cameramatrixaxis;  }   }
        internal Matrix InverseCameraMatrixAxis
        {   get { return Matrix.Invert(cameramatrixaxis);   }   }

        private const float c_initialcameraxposition = 10.5f;
        private const float c_initialcamerayposition = 9.0f;
        private const float c_initialcamerazposition = -21.0f;
        private const float c_initialcamerafov = (float)(Math.PI / 4.0);
        /// <summary>
        /// Set from the initial Z position, so the default orbit distance is 21.
        /// </summary>
        private static readonly float c_initialcameraradius = (float)Math.Abs(c_initialcamerazposition);
        private const float c_initialyaw = 0.0f;
        private const float c_initialpitch = 0.0f;

        internal float NearClip
        { get { return nearclipplane; } set { nearclipplane = value; PositionAndRotateCamera(); } }

        internal float FarClip
        { get { return farclipplane; } set { farclipplane = value; PositionAndRotateCamera(); } }

        private const float cinitial_scaling_X = 10000.0f;
        private const float cinitial_scaling_Y = 10000.0f;

        internal static float InitialCameraXPosition
        { get { return c_initialcameraxposition; } }

        internal static float InitialCameraYPosition
        { get { return c_initialcamerayposition; } }

        internal static float InitialCameraZPosition
        { get { return c_initialcamerazposition; } }

        internal static float InitialCameraZoom
        { get { return c_initialcameraradius; } }

        internal static float InitialCameraYaw
        { get { return c_initialyaw; } }

        internal static float InitialCameraPitch
        { get { return c_initialpitch; } }

        private SwapChain swapchain;
        private Surface scsurface;
        private PresentParameters presentParams;

        /// <summary>
        /// World units per pixel of drag and base step of a keypad move: a 16-pixel drag moves 16 *
        /// 0.00625 = 0.1 units.
        /// </summary>
        private float movement_speed = 0.00625f;

        private float scwidth = 0.0f;
        private float scheight = 0.0f;

        private float pnl3Dwidth = 0.0f;
        private float pnl3Dheight = 0.0f;

        private float nearclipplane = 0.1f;
        private float farclipplane = 25000.0f;

        private Plane[] frustumPlanes;
        internal bool cullingenabled;
        private int numberculled;

        /// <summary>
        /// Divisors of the panel size in the orthographic projection; Reset2DScaling sets both to
        /// 10000.
        /// </summary>
        private float scalingX;
        private float scalingY;

        internal bool ctrlpressed = false;
        internal bool shiftpressed = false;

        /// <summary>
        /// Baseline eye, focus and radius recorded by CreateShadowCopy; ResetRadius, ResetXPosition
        /// and ResetYPosition restore from them.
        /// </summary>
        private Vector3 m_eye_store = new Vector3();
        private Vector3 m_focus_store = new Vector3();
        private float m_radius_store;

        internal Camera(WM16MEV wm16mevpassed, Graphics graphicspassed, Device device, bool cullingenabledpassed, float nearclipplanepassed, float farclipplanepassed)
        {
            wm16mev = wm16mevpassed;
            graphics = graphicspassed;
            // The device comes from the Graphics object rather than from the device argument.
            device = graphics.DXDevice;

            // Seeded before Reset so that ResetRadius, called from Reset, yields the initial
            // radius 21 before any shadow copy exists.
            m_radius_store = c_initialcameraradius;

            cullingenabled = cullingenabledpassed;
            nearclipplane = nearclipplanepassed;
            farclipplane = farclipplanepassed;

            cameramode = enumcameramode.eyerotatesaroundlookat;

            
            mouse = new Vector2(0, 0);

            // Lets the message loop run between the setup steps.
            Application.DoEvents();
            
            Reset();

            Application.DoEvents();


            InitializeAxis();

            Application.DoEvents();

            // Builds the first swap chain; OnDeviceReset takes the device from its sender
            // argument.
            OnDeviceReset(device, null);

            Application.DoEvents();

            // Made only now, so any PositionAndRotateCamera before this point skips the frustum
            // planes.
            frustumPlanes = new Plane[6];
            // Records the reset eye, focus and radius as the baseline for the partial resets.
            CreateShadowCopy();
        }

        private void InitializeAxis()
        {

            this.axisverticies = new CustomVertex.PositionColored[6];

            axisverticies[0].Position = new Vector3(0, 0, 0);
            axisverticies[0].Color = System.Drawing.Color.Red.ToArgb();
            axisverticies[1].Position = new Vector3(0.4f, 0, 0);
            axisverticies[1].Color = System.Drawing.Color.Red.ToArgb();

            axisverticies[2].Position = new Vector3(0, 0, 0);
            axisverticies[2].Color = System.Drawing.Color.Green.ToArgb();
            axisverticies[3].Position = new Vector3(0, 0.4f, 0);
            axisverticies[3].Color = System.Drawing.Color.Green.ToArgb();

            axisverticies[4].Position = new Vector3(0, 0, 0);
            axisverticies[4].Color = System.Drawing.Color.Blue.ToArgb();
            axisverticies[5].Position = new Vector3(0, 0, 0.4f);
            axisverticies[5].Color = System.Drawing.Color.Blue.ToArgb();
        }

        /// <summary>
        /// Until this runs the panel size is 0, so the projection width and height are derived from
        /// eye X alone.
        /// </summary>
        internal void InitializeCamera(ref Panel pnl3D)
        {
            pnl3Dwidth = pnl3D.ClientSize.Width;
            pnl3Dheight = pnl3D.ClientSize.Height;
            PositionAndRotateCamera();
        }

        /// <summary>
        /// Left drag moves eye and focus together across the view; right drag changes the orbit
        /// radius. The middle button does nothing, and the matrices are not rebuilt here.
        /// </summary>
        internal void MouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {

            }
            else if (e.Button == MouseButtons.Left)
            {
                // e.X - mouse.X is the horizontal drag in pixels, so moving right gives a positive
                // camera-space X offset.
                Scroll(new Vector3(-(mouse.X - e.X) * movement_speed, 0, 0));
                // Screen Y grows downward, so mouse.Y - e.Y is positive when dragging up, which
                // moves along camera-space +Y.
                Scroll(new Vector3(0, (mouse.Y - e.Y) * movement_speed, 0));
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Equals (e.Y - mouse.Y) * speed: dragging down 32 pixels adds 0.2 to the radius,
                // dragging up shrinks it, clamped by VerifyRadius.
                ChangeRadius(-((mouse.Y - e.Y) * movement_speed));
            }
            
            // Runs for every button, so each drag delta is measured from the last event; callers
            // can also use UpdateMouse on button press to set the starting point.
            UpdateMouse(e);
        }

        internal void UpdateMouse(MouseEventArgs e)
        {
            mouse = new Vector2(e.X, e.Y);
        }

        /// <summary>
        /// Derives the eye, view, projection, combined matrix, inverses, right and look vectors and
        /// frustum planes from the current state. Each setter and resize path calls it.
        /// </summary>
        internal void PositionAndRotateCamera()
        {
            float upfigure = 1.0f;

            if (cameramode == enumcameramode.eyerotatesaroundlookat) //Arcball
            {
                m_look.Y = 0.0f;
                m_right.Y = 0.0f;

                m_look = Vector3.Normalize(m_look);
                m_right = Vector3.Normalize(m_right);

                // Splits the radius into a horizontal and a vertical part by pitch. With radius
                // 21, pitch 0 and yaw 0, radiusxz is 21 and radiusy is 0.
                float radiusxz = m_radius * (float)Math.Cos(m_beta);
                float radiusy = m_radius * (float)Math.Sin(m_beta);

                // With focus (0, 9, 10.5) this example puts the eye at (21, 9, 10.5); in this mode
                // any eye set earlier is replaced.
                m_eye = new Vector3(m_focus.X + radiusxz * (float)Math.Cos(m_alpha),
                    m_focus.Y + radiusy,
                    m_focus.Z + radiusxz * (float)Math.Sin(m_alpha));

                // For pitch between pi/2 and 3pi/2 the eye has passed over the top or under the
                // bottom, so up becomes -Y and LookAtLH does not get an up vector on the wrong
                // side.
                if (Math.Cos(m_beta) < 0)
                { upfigure = -1; }
            }

            viewmatrix = Matrix.LookAtLH(
                new Vector3(m_eye.X, m_eye.Y, m_eye.Z), //Position/EYE
                m_focus, //AT
                new Vector3(0, upfigure, 0)		//UP
                );
            float d = 0;
            // d receives the determinant; the inverse is what Scroll uses to map camera-space
            // moves to world space.
            inverseviewmatrix = Matrix.Invert(ref d, viewmatrix);

            // In a LookAtLH matrix the first column of the 3x3 part is the camera's right axis in
            // world space.
            m_right.X = viewmatrix.M11;
            m_right.Y = viewmatrix.M21;
            m_right.Z = viewmatrix.M31;
            m_right = Vector3.Normalize(m_right);

            // The third column is the camera's forward (look) axis in world space.
            m_look.X = viewmatrix.M13;
            m_look.Y = viewmatrix.M23;
            m_look.Z = viewmatrix.M33;
            m_look = Vector3.Normalize(m_look);

            //Camera matrix for the visible axis
            cameramatrixaxis = viewmatrix;
            // Zeroing the translation row keeps only the rotation, so the axis marker turns with
            // the camera but stays at the origin.
            cameramatrixaxis.M43 = cameramatrixaxis.M42 = cameramatrixaxis.M41 = 0; //Get Axis Out Of World...

            //3D
            projectionmatrix = Matrix.OrthoLH(pnl3Dwidth/scalingX + m_eye.X,
                pnl3Dheight/scalingY + m_eye.X, nearclipplane, farclipplane);

            // Row-vector convention: points go through the view first, then the projection.
            viewprojectionmatrix = viewmatrix * projectionmatrix;
            float f = 0;
            // This inverse maps clip-space points back to world space, as used when unprojecting
            // screen points.
            inverseviewprojectionmatrix = Matrix.Invert(ref f, viewprojectionmatrix);

            // A null device, as after Destroy, still gets the matrices computed, just not applied.
            if (device != null)
            {
                    device.Transform.View = viewmatrix;
                    device.Transform.Projection = projectionmatrix;

            }

            // Runs last because it reads the freshly built viewprojectionmatrix.
            ComputeViewFrustum();
        }

        /// <summary>
        /// Reads the six clip planes out of the combined matrix as sums and differences of its
        /// columns, so the planes are in world space. Direct3D clip depth runs from 0 to w, so the
        /// near plane uses the third column alone.
        /// </summary>
        private void ComputeViewFrustum()
        {   
            //Using Left Handed Matrix As Presumed...
            if (frustumPlanes == null)
            {   return; }

            //Left Clipping Plane
            frustumPlanes[0].A = viewprojectionmatrix.M14 + viewprojectionmatrix.M11;
            frustumPlanes[0].B = viewprojectionmatrix.M24 + viewprojectionmatrix.M21;
            frustumPlanes[0].C = viewprojectionmatrix.M34 + viewprojectionmatrix.M31;
            frustumPlanes[0].D = viewprojectionmatrix.M44 + viewprojectionmatrix.M41;

            //Right Clipping Plane
            frustumPlanes[1].A = viewprojectionmatrix.M14 - viewprojectionmatrix.M11;
            frustumPlanes[1].B = viewprojectionmatrix.M24 - viewprojectionmatrix.M21;
            frustumPlanes[1].C = viewprojectionmatrix.M34 - viewprojectionmatrix.M31;
            frustumPlanes[1].D = viewprojectionmatrix.M44 - viewprojectionmatrix.M41;

            //Top Clipping Plane
            frustumPlanes[2].A = viewprojectionmatrix.M14 - viewprojectionmatrix.M12;
            frustumPlanes[2].B = viewprojectionmatrix.M24 - viewprojectionmatrix.M22;
            frustumPlanes[2].C = viewprojectionmatrix.M34 - viewprojectionmatrix.M32;
            frustumPlanes[2].D = viewprojectionmatrix.M44 - viewprojectionmatrix.M42;

            //Bottom Clipping Plane
            frustumPlanes[3].A = viewprojectionmatrix.M14 + viewprojectionmatrix.M12;
            frustumPlanes[3].B = viewprojectionmatrix.M24 + viewprojectionmatrix.M22;
            frustumPlanes[3].C = viewprojectionmatrix.M34 + viewprojectionmatrix.M32;
            frustumPlanes[3].D = viewprojectionmatrix.M44 + viewprojectionmatrix.M42;

            //Near Clipping Plane
            frustumPlanes[4].A = viewprojectionmatrix.M13;
            frustumPlanes[4].B = viewprojectionmatrix.M23;
            frustumPlanes[4].C = viewprojectionmatrix.M33;
            frustumPlanes[4].D = viewprojectionmatrix.M43;

            //Far Clipping Plane
            frustumPlanes[5].A = viewprojectionmatrix.M14 - viewprojectionmatrix.M13;
            frustumPlanes[5].B = viewprojectionmatrix.M24 - viewprojectionmatrix.M23;
            frustumPlanes[5].C = viewprojectionmatrix.M34 - viewprojectionmatrix.M33;
            frustumPlanes[5].D = viewprojectionmatrix.M44 - viewprojectionmatrix.M43;

            // Normalizing gives unit normals, so a plane equation evaluated at a point yields its
            // distance in world units.
            for (int i = 0; i < 6; i++)
			{   frustumPlanes[i] = Plane.Normalize(frustumPlanes[i]);  }
        }

        /// <summary>
        /// vec is an offset in camera space (X right, Y up, Z forward); it is turned into world
        /// space and added to focus and eye.
        /// </summary>
        private void Scroll(Vector3 vec)
        {
            Matrix m = inverseviewmatrix;
            // Drops the inverse view's translation so only the rotation is applied to the offset.
            m.M43 = m.M42 = m.M41 = 0;
            vec.TransformCoordinate(m);
            m_focus += vec;
            m_eye += vec;
        }

        private void Pitch(float f)
        {
            m_beta += f;
            // Keeps pitch within 0 to 2pi with one wrap per call, which covers steps smaller than
            // 2pi.
            if (m_beta > 2 * Math.PI) { m_beta -= (float)(2 * Math.PI); };
            if (m_beta < 0) { m_beta += (float)(2 * Math.PI); };
        }


        private void Yaw(float f)
        {
            m_alpha += f;
            // Yaw wraps only once it passes plus or minus 2pi, so it ranges over -2pi to 2pi
            // instead of a single turn.
            if (m_alpha > 2*Math.PI) { m_alpha -= (float)(2*Math.PI); };
            if (m_alpha < -2*Math.PI) { m_alpha += (float)(2*Math.PI); };
        }

        private void Zoom(float f)
        {
            m_fov += f;
            VerifyZoomLevel();
        }

        private void VerifyZoomLevel()
        {
            // Clamps the field of view to between 0.1 and pi/2 radians.
            if (m_fov < 0.1f) { m_fov = 0.1f; }
            if (m_fov > (float)(Math.PI / 2.0)) { m_fov = (float)(Math.PI / 2.0); }
        }

        private void ChangeRadius(float f)
        {
            m_radius += f;
            VerifyRadius();
        }

        private void VerifyRadius()
        {
            // Clamps the radius to the clip range: with near 0.1, a radius of 0.05 becomes 0.1.
            if (m_radius < nearclipplane) { m_radius = nearclipplane; }
            if (m_radius > farclipplane) { m_radius = farclipplane; }
        }


        /// <summary>
        /// Number-pad keys move eye and focus together along the camera's own axes: 8 and 2 forward
        /// and back, 4 and 6 left and right, 9 and 3 up and down. Other keys change nothing, and
        /// the matrices are not rebuilt here.
        /// </summary>
        internal void TranslateRotateCamera(KeyPressEventArgs e)
        {            
            Vector3 translate = new Vector3(0, 0, 0);

            // A step is movement_speed * shiftstep: 0.0625 units normally, 0.625 with Shift held.
            int shiftstep = 10;
            if (shiftpressed)
            {  shiftstep = 100;  }
            if (e.KeyChar == '8')
            {
                // The inverse rotation-only matrix turns the camera-space direction into the
                // matching world direction.
                translate = Vector3.TransformCoordinate(new Vector3(0, 0, movement_speed * shiftstep), InverseCameraMatrixAxis);
            }
            else if (e.KeyChar == '2')
            {
                translate = Vector3.TransformCoordinate(new Vector3(0, 0, -movement_speed * shiftstep), InverseCameraMatrixAxis);
            }
            else if (e.KeyChar == '4')
            {
              
                    translate = Vector3.TransformCoordinate(new Vector3(-movement_speed * shiftstep, 0, 0), InverseCameraMatrixAxis);
            }
            else if (e.KeyChar == '6')
            {
                
                    translate = Vector3.TransformCoordinate(new Vector3(movement_speed * shiftstep, 0, 0), InverseCameraMatrixAxis);
          
            }
            else if (e.KeyChar == '9')
            {

                translate = Vector3.TransformCoordinate(new Vector3(0, movement_speed * shiftstep, 0), InverseCameraMatrixAxis);

            }
            else if (e.KeyChar == '3')
            {

                translate = Vector3.TransformCoordinate(new Vector3(0, -movement_speed * shiftstep, 0), InverseCameraMatrixAxis);

            }
            else
            {
                return;
            }
            m_eye += translate;
            m_focus += translate;
        }

        internal void SetEye(Vector3 neweye)
        {
            // In arcball mode the following rebuild computes the eye again from focus, radius, yaw
            // and pitch, so this value does not last.
            m_eye = neweye;
            PositionAndRotateCamera();
        }

        internal void SetFocus(Vector3 newfocus)
        {
            m_focus = newfocus;
            PositionAndRotateCamera();
        }

        /// <summary>
        /// Unlike SetYaw and SetPitch, this clamps its input before rebuilding.
        /// </summary>
        internal void SetRadius(float radiuslevel)
        {
            m_radius = radiuslevel;
            VerifyRadius();
            PositionAndRotateCamera();
        }

        internal void SetYaw(float newyaw)
        {
            // Taken as given, with no wrapping into a range.
            m_alpha = newyaw;
            PositionAndRotateCamera();
        }

        internal void SetPitch(float newpitch)
        {
            m_beta = newpitch;
            PositionAndRotateCamera();
        }


        /// <summary>
        /// Returns scaling, position, angles, field of view and radius to their starting values
        /// without rebuilding the matrices.
        /// </summary>
        internal void Reset()
        {
            Reset2DScaling();
            ResetPosition();
            ResetRotation();
            ResetZoom();
            ResetRadius();
   
        }

        private void Reset2DScaling()
        {
            scalingX = cinitial_scaling_X; scalingY = cinitial_scaling_Y;
        }

        internal void ResetRotation()
        {
            m_beta = c_initialpitch;
            m_alpha = c_initialyaw;
        }

        internal void ResetPitchRotation()
        {
            m_beta = c_initialpitch;
        }

        internal void ResetYawRotation()
        {
            m_alpha = c_initialyaw;
        }

        internal void ResetPosition()
        {
            m_eye = new Vector3(c_initialcameraxposition, c_initialcamerayposition, c_initialcamerazposition);
            // The focus takes the initial X position value as its Z, giving (0, 9, 10.5).
            m_focus = new Vector3(0.0f, c_initialcamerayposition, c_initialcameraxposition);
        }

        internal void ResetXPosition()
        {
            // Keeps the current X and Y and restores only the Z components of eye and focus from
            // the shadow copy; each setter rebuilds the matrices.
            SetEye(new Vector3(m_eye.X, m_eye.Y, m_eye_store.Z));
            SetFocus(new Vector3(m_focus.X, m_focus.Y, m_focus_store.Z));
        }

        internal void ResetYPosition()
        {
            // Restores only the Y components of eye and focus from the shadow copy.
            SetEye(new Vector3(m_eye.X, m_eye_store.Y, m_eye.Z));
            SetFocus(new Vector3(m_focus.X, m_focus_store.Y, m_focus.Z));
        }

        internal void ResetZoom()
        {
            m_fov = c_initialcamerafov;
        }

        internal void ResetRadius()
        {
            // Restores the radius recorded by CreateShadowCopy, or the initial 21 if no copy has
            // been taken.
            m_radius = m_radius_store;
        }

        /// <summary>
        /// Copies field by field into the stored vectors, so later changes to eye and focus leave
        /// the baseline as it is.
        /// </summary>
        internal void CreateShadowCopy()
        {
            m_eye_store.X = m_eye.X;
            m_eye_store.Y = m_eye.Y;
            m_eye_store.Z = m_eye.Z;
            m_focus_store.X = m_focus.X;
            m_focus_store.Y = m_focus.Y;
            m_focus_store.Z = m_focus.Z;
            m_radius_store = m_radius;
        }

        /// <summary>
        /// sender must be a Device, since it is cast directly. The previous swap chain and back
        /// buffer are disposed before new ones take their place.
        /// </summary>
        internal void OnDeviceReset(object sender, EventArgs e)
        {
            device = (Device)sender;

            //Define Presentation Parameters For Each Swap Chain
            this.presentParams = new PresentParameters();
            presentParams.Windowed = true;
            presentParams.SwapEffect = SwapEffect.Discard;
            presentParams.AutoDepthStencilFormat = DepthFormat.D16;
            presentParams.EnableAutoDepthStencil = true;
            // scwidth and scheight stay 0 in this class, so the back buffer size comes from these
            // zero values.
            presentParams.BackBufferWidth = Convert.ToInt32(scwidth);
            presentParams.BackBufferHeight = Convert.ToInt32(scheight);

            // Generate Each Swap Chain Object
            if (swapchain != null)
            {
                swapchain.Dispose();
                swapchain = null;
            }

            swapchain = new SwapChain(device, this.presentParams);

            // Get Pointers To Each Of The Swap Chain Back Buffers
            if (scsurface != null)
            {
                scsurface.Dispose();
                scsurface = null;
            }

            // Back buffer 0 of the new chain, as a mono buffer.
            scsurface = swapchain.GetBackBuffer(0, BackBufferType.Mono);
        }

        /// <summary>
        /// The null checks make a second call harmless, as when Destroy follows a device loss; the
        /// sender and event data are not read.
        /// </summary>
        internal void OnDeviceLost(object sender, EventArgs e)
        {
            // Dispose The Swap Chains
            if (swapchain != null)
            {
                swapchain.Dispose();
                swapchain = null;
            }


            if (scsurface != null)
            {
                scsurface.Dispose();
                scsurface = null;
            }
        }

        internal void DeviceResizing(ref Panel pnl3D)
        {
                //3D
                if (pnl3D != null)
                {
                    pnl3Dwidth = pnl3D.ClientSize.Width;
                    pnl3Dheight = pnl3D.ClientSize.Height;
                }
             

            PositionAndRotateCamera();
        }

        internal void Render()
        {
        }

        /// <summary>
        /// Frees the swap chain and surface and drops references; frustumPlanes set to null makes
        /// later rebuilds skip the plane step.
        /// </summary>
        internal void Destroy()
        {
           OnDeviceLost(null, null);
            graphics = null;
            device = null;
            presentParams = null;
            frustumPlanes = null;
        }

        /// <summary>
        /// Picks how PositionAndRotateCamera places the eye; only eyerotatesaroundlookat has a
        /// branch there, and under the other value the eye stays wherever it was set. The
        /// constructor chooses arcball mode and nothing in this class changes it.
        /// </summary>
        private enum enumcameramode
        {
            eyerotatesaroundlookat = 0,
            lookatrotatesaroundeye = 1,
        }
    }
}
