// Stand-in for Managed DirectX math (namespace Microsoft.DirectX): the vectors, matrices and planes the
// program's camera and point picking use, computed with the left-handed, row-vector conventions of
// Direct3D (a point is a row vector multiplied on the left of a matrix).
using System;
using Microsoft.DirectX.Direct3D;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        internal static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>The vector scaled to length 1; a zero vector stays zero.</summary>
        public static Vector3 Normalize(Vector3 v)
        {
            float l = (float)Math.Sqrt(Dot(v, v));
            return l == 0 ? v : new Vector3(v.X / l, v.Y / l, v.Z / l);
        }

        /// <summary>The point (x, y, z, 1) times m, divided by the resulting w.</summary>
        public static Vector3 TransformCoordinate(Vector3 v, Matrix m)
        {
            Vector4 r = Vector4.Transform(new Vector4(v.X, v.Y, v.Z, 1), m);
            return new Vector3(r.X / r.W, r.Y / r.W, r.Z / r.W);
        }

        public void TransformCoordinate(Matrix m) { this = TransformCoordinate(this, m); }

        /// <summary>The direction (x, y, z, 0) times m: rotation and scale, no translation.</summary>
        public static Vector3 TransformNormal(Vector3 v, Matrix m)
        {
            Vector4 r = Vector4.Transform(new Vector4(v.X, v.Y, v.Z, 0), m);
            return new Vector3(r.X, r.Y, r.Z);
        }

        /// <summary>
        /// Screen point (pixels, depth MinZ..MaxZ) back to object space: to normalized device
        /// coordinates (y up), then through the inverse of world * view * projection.
        /// </summary>
        public static Vector3 Unproject(Vector3 v, Viewport viewport, Matrix projection, Matrix view, Matrix world)
        {
            Vector3 ndc = new Vector3((v.X - viewport.X) * 2 / viewport.Width - 1, 1 - (v.Y - viewport.Y) * 2 / viewport.Height,
                (v.Z - viewport.MinZ) / (viewport.MaxZ - viewport.MinZ));
            return TransformCoordinate(ndc, Matrix.Invert(world * view * projection));
        }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        /// <summary>The row vector v times m.</summary>
        public static Vector4 Transform(Vector4 v, Matrix m) => new Vector4(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + v.W * m.M41,
            v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + v.W * m.M42,
            v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + v.W * m.M43,
            v.X * m.M14 + v.Y * m.M24 + v.Z * m.M34 + v.W * m.M44);
    }

    public struct Plane
    {
        public float A, B, C, D;

        /// <summary>The plane scaled so that its normal (A, B, C) has length 1.</summary>
        public static Plane Normalize(Plane p)
        {
            float l = (float)Math.Sqrt(p.A * p.A + p.B * p.B + p.C * p.C);
            return new Plane { A = p.A / l, B = p.B / l, C = p.C / l, D = p.D / l };
        }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        float[] ToArray() => new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        static Matrix FromArray(float[] a) => new Matrix
        {
            M11 = a[0], M12 = a[1], M13 = a[2], M14 = a[3], M21 = a[4], M22 = a[5], M23 = a[6], M24 = a[7],
            M31 = a[8], M32 = a[9], M33 = a[10], M34 = a[11], M41 = a[12], M42 = a[13], M43 = a[14], M44 = a[15]
        };

        public static Matrix Identity => new Matrix { M11 = 1, M22 = 1, M33 = 1, M44 = 1 };

        /// <summary>Row-vector product: a point goes through l first, then r.</summary>
        public static Matrix operator *(Matrix l, Matrix r)
        {
            float[] a = l.ToArray(), b = r.ToArray(), c = new float[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        c[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
            return FromArray(c);
        }

        public static Matrix Invert(Matrix m)
        {
            float d = 0;
            return Invert(ref d, m);
        }

        /// <summary>Inverse by Gauss-Jordan elimination with partial pivoting; determinant gets det(m).</summary>
        public static Matrix Invert(ref float determinant, Matrix m)
        {
            float[] s = m.ToArray();
            double[,] a = new double[4, 8];
            for (int i = 0; i < 16; i++) a[i / 4, i % 4] = s[i];
            for (int i = 0; i < 4; i++) a[i, i + 4] = 1;
            double det = 1;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (p != c)
                {
                    det = -det;
                    for (int k = 0; k < 8; k++) { double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t; }
                }
                double pv = a[c, c];
                det *= pv;
                for (int k = 0; k < 8; k++) a[c, k] /= pv;
                for (int r = 0; r < 4; r++)
                {
                    double f = a[r, c];
                    if (r != c)
                        for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k];
                }
            }
            determinant = (float)det;
            for (int i = 0; i < 16; i++) s[i] = (float)a[i / 4, i % 4 + 4];
            return FromArray(s);
        }

        /// <summary>Left-handed view matrix: camera at eye looking at at, rows hold -eye in camera axes.</summary>
        public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(at - eye), x = Vector3.Normalize(Vector3.Cross(up, z)), y = Vector3.Cross(z, x);
            return new Matrix
            {
                M11 = x.X, M12 = y.X, M13 = z.X, M21 = x.Y, M22 = y.Y, M23 = z.Y, M31 = x.Z, M32 = y.Z, M33 = z.Z,
                M41 = -Vector3.Dot(x, eye), M42 = -Vector3.Dot(y, eye), M43 = -Vector3.Dot(z, eye), M44 = 1
            };
        }

        /// <summary>Left-handed orthographic projection of a w x h view, depth zn..zf to 0..1.</summary>
        public static Matrix OrthoLH(float w, float h, float zn, float zf) =>
            new Matrix { M11 = 2 / w, M22 = 2 / h, M33 = 1 / (zf - zn), M43 = zn / (zn - zf), M44 = 1 };

        /// <summary>Roll about Z, then pitch about X, then yaw about Y.</summary>
        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            float cy = (float)Math.Cos(yaw), sy = (float)Math.Sin(yaw), cp = (float)Math.Cos(pitch), sp = (float)Math.Sin(pitch);
            float cr = (float)Math.Cos(roll), sr = (float)Math.Sin(roll);
            Matrix z = Identity, x = Identity, y = Identity;
            z.M11 = cr; z.M12 = sr; z.M21 = -sr; z.M22 = cr;
            x.M22 = cp; x.M23 = sp; x.M32 = -sp; x.M33 = cp;
            y.M11 = cy; y.M13 = -sy; y.M31 = sy; y.M33 = cy;
            return z * x * y;
        }

        public static Matrix Translation(Vector3 v)
        {
            Matrix m = Identity;
            m.M41 = v.X; m.M42 = v.Y; m.M43 = v.Z;
            return m;
        }

        public static Matrix Scaling(Vector3 v) => new Matrix { M11 = v.X, M22 = v.Y, M33 = v.Z, M44 = 1 };
    }
}
