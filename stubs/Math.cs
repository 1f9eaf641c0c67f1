// Stand-in for Managed DirectX 1.1 math (Microsoft.DirectX): vectors, matrices, quaternions and planes,
// written from the engine's calls, not the real library. The math is real: D3DX conventions (row vectors,
// left-handed), with the work handed to System.Numerics where it follows the same convention.
// The structs hold exactly the public fields the engine assigns and nothing else.
using System;
using N = System.Numerics;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float valueX, float valueY)
        {
            X = valueX;
            Y = valueY;
        }

        public static Vector2 Empty => new Vector2();
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float valueX, float valueY, float valueZ)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
        }

        public static Vector3 Empty => new Vector3();
        internal N.Vector3 ToNumerics() => new N.Vector3(X, Y, Z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 left, Vector3 right) => new Vector3(left.X + right.X, left.Y + right.Y, left.Z + right.Z);
        public static Vector3 operator -(Vector3 left, Vector3 right) => new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
        public static Vector3 Cross(Vector3 left, Vector3 right) => From(N.Vector3.Cross(left.ToNumerics(), right.ToNumerics()));
        public static float Dot(Vector3 left, Vector3 right) => N.Vector3.Dot(left.ToNumerics(), right.ToNumerics());

        // A zero vector stays zero rather than turning into NaN.
        public static Vector3 Normalize(Vector3 source)
        {
            N.Vector3 v = source.ToNumerics();
            float length = v.Length();
            return length == 0f ? new Vector3() : From(v / length);
        }

        public void Normalize() => this = Normalize(this);

        // (x, y, z, 1) times the matrix, without dividing by w.
        public static Vector4 Transform(Vector3 source, Matrix sourceMatrix)
        {
            N.Vector4 v = N.Vector4.Transform(source.ToNumerics(), sourceMatrix.ToNumerics());
            return new Vector4(v.X, v.Y, v.Z, v.W);
        }

        // (x, y, z, 1) times the matrix, then divided by w.
        public static Vector3 TransformCoordinate(Vector3 source, Matrix sourceMatrix)
        {
            N.Vector4 v = N.Vector4.Transform(source.ToNumerics(), sourceMatrix.ToNumerics());
            return new Vector3(v.X / v.W, v.Y / v.W, v.Z / v.W);
        }

        public void TransformCoordinate(Matrix sourceMatrix) => this = TransformCoordinate(this, sourceMatrix);

        // World space to screen: pixels in X and Y, MinZ..MaxZ in Z. The viewport is a Direct3D.Viewport.
        public void Project(object viewport, Matrix projection, Matrix view, Matrix world)
        {
            Direct3D.Viewport vp = (Direct3D.Viewport)viewport;
            Vector3 v = TransformCoordinate(this, world * view * projection);
            X = vp.X + (1f + v.X) * vp.Width / 2f;
            Y = vp.Y + (1f - v.Y) * vp.Height / 2f;
            Z = vp.MinZ + v.Z * (vp.MaxZ - vp.MinZ);
        }

        // Screen to world space, the inverse of Project.
        public static Vector3 Unproject(Vector3 v, object viewport, Matrix projection, Matrix view, Matrix world)
        {
            Direct3D.Viewport vp = (Direct3D.Viewport)viewport;
            Vector3 ndc = new Vector3(
                2f * (v.X - vp.X) / vp.Width - 1f,
                1f - 2f * (v.Y - vp.Y) / vp.Height,
                (v.Z - vp.MinZ) / (vp.MaxZ - vp.MinZ));
            return TransformCoordinate(ndc, Matrix.Invert(world * view * projection));
        }
    }

    public struct Vector4
    {
        public float X, Y, Z, W;

        public Vector4(float valueX, float valueY, float valueZ, float valueW)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
            W = valueW;
        }

        public void Multiply(float s)
        {
            X *= s;
            Y *= s;
            Z *= s;
            W *= s;
        }
    }

    public struct Quaternion
    {
        public float X, Y, Z, W;

        public Quaternion(float valueX, float valueY, float valueZ, float valueW)
        {
            X = valueX;
            Y = valueY;
            Z = valueZ;
            W = valueW;
        }

        internal N.Quaternion ToNumerics() => new N.Quaternion(X, Y, Z, W);
        internal static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);
        public static Quaternion Slerp(Quaternion q1, Quaternion q2, float t) => From(N.Quaternion.Slerp(q1.ToNumerics(), q2.ToNumerics(), t));
        public static Quaternion RotationYawPitchRoll(float yaw, float pitch, float roll) => From(N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, roll));
    }

    // Row-vector convention: a point is transformed as v * M, and A * B applies A first.
    // The instance methods Translate, Scale, RotateY, RotateZ and RotateYawPitchRoll replace the matrix;
    // Invert() and Multiply(m) work in place (this = this * m).
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;
        internal N.Matrix4x4 ToNumerics() => new N.Matrix4x4(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);

        internal static Matrix From(N.Matrix4x4 m)
        {
            Matrix r;
            r.M11 = m.M11; r.M12 = m.M12; r.M13 = m.M13; r.M14 = m.M14;
            r.M21 = m.M21; r.M22 = m.M22; r.M23 = m.M23; r.M24 = m.M24;
            r.M31 = m.M31; r.M32 = m.M32; r.M33 = m.M33; r.M34 = m.M34;
            r.M41 = m.M41; r.M42 = m.M42; r.M43 = m.M43; r.M44 = m.M44;
            return r;
        }

        public static Matrix Identity => From(N.Matrix4x4.Identity);
        public static Matrix Multiply(Matrix left, Matrix right) => From(left.ToNumerics() * right.ToNumerics());
        public static Matrix operator *(Matrix left, Matrix right) => Multiply(left, right);
        public static Matrix operator +(Matrix left, Matrix right) => From(left.ToNumerics() + right.ToNumerics());
        public static Matrix operator -(Matrix left, Matrix right) => From(left.ToNumerics() - right.ToNumerics());
        public static bool operator ==(Matrix left, Matrix right) => left.ToNumerics() == right.ToNumerics();
        public static bool operator !=(Matrix left, Matrix right) => !(left == right);
        public override bool Equals(object obj) => obj is Matrix && this == (Matrix)obj;
        public override int GetHashCode() => ToNumerics().GetHashCode();

        // A singular matrix has no inverse; it is returned unchanged.
        public static Matrix Invert(Matrix source)
        {
            N.Matrix4x4 result;
            return N.Matrix4x4.Invert(source.ToNumerics(), out result) ? From(result) : source;
        }

        public static Matrix Scaling(float x, float y, float z) => From(N.Matrix4x4.CreateScale(x, y, z));
        public static Matrix Scaling(Vector3 v) => Scaling(v.X, v.Y, v.Z);
        public static Matrix Translation(float x, float y, float z) => From(N.Matrix4x4.CreateTranslation(x, y, z));
        public static Matrix Translation(Vector3 v) => Translation(v.X, v.Y, v.Z);

        // Roll about Z, then pitch about X, then yaw about Y.
        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll) => From(N.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        public static Matrix RotationQuaternion(Quaternion q) => From(N.Matrix4x4.CreateFromQuaternion(q.ToNumerics()));

        // Left-handed view matrix: the camera looks down +Z.
        public static Matrix LookAtLH(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUpVector)
        {
            N.Vector3 eye = cameraPosition.ToNumerics();
            N.Vector3 zaxis = N.Vector3.Normalize(cameraTarget.ToNumerics() - eye);
            N.Vector3 xaxis = N.Vector3.Normalize(N.Vector3.Cross(cameraUpVector.ToNumerics(), zaxis));
            N.Vector3 yaxis = N.Vector3.Cross(zaxis, xaxis);
            return From(new N.Matrix4x4(
                xaxis.X, yaxis.X, zaxis.X, 0f,
                xaxis.Y, yaxis.Y, zaxis.Y, 0f,
                xaxis.Z, yaxis.Z, zaxis.Z, 0f,
                -N.Vector3.Dot(xaxis, eye), -N.Vector3.Dot(yaxis, eye), -N.Vector3.Dot(zaxis, eye), 1f));
        }

        // Left-handed perspective: z maps zn..zf to 0..1 and w = z.
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
        {
            float yScale = 1f / (float)Math.Tan(fieldOfViewY / 2f);
            float depth = zfarPlane / (zfarPlane - znearPlane);
            Matrix m = new Matrix();
            m.M11 = yScale / aspectRatio;
            m.M22 = yScale;
            m.M33 = depth;
            m.M34 = 1f;
            m.M43 = -znearPlane * depth;
            return m;
        }

        // Left-handed orthographic projection: z maps zn..zf to 0..1.
        public static Matrix OrthoLH(float width, float height, float znearPlane, float zfarPlane)
        {
            Matrix m = Identity;
            m.M11 = 2f / width;
            m.M22 = 2f / height;
            m.M33 = 1f / (zfarPlane - znearPlane);
            m.M43 = znearPlane / (znearPlane - zfarPlane);
            return m;
        }

        public void Translate(float x, float y, float z) => this = Translation(x, y, z);
        public void Translate(Vector3 v) => this = Translation(v);
        public void Scale(float x, float y, float z) => this = Scaling(x, y, z);
        public void Scale(Vector3 v) => this = Scaling(v);
        public void RotateY(float angle) => this = From(N.Matrix4x4.CreateRotationY(angle));
        public void RotateZ(float angle) => this = From(N.Matrix4x4.CreateRotationZ(angle));
        public void RotateYawPitchRoll(float yaw, float pitch, float roll) => this = RotationYawPitchRoll(yaw, pitch, roll);
        public void Invert() => this = Invert(this);
        public void Multiply(Matrix source) => this = Multiply(this, source);
    }

    // Points p with A*x + B*y + C*z + D = 0.
    public struct Plane
    {
        public float A, B, C, D;

        public Plane(float valueA, float valueB, float valueC, float valueD)
        {
            A = valueA;
            B = valueB;
            C = valueC;
            D = valueD;
        }

        public static Plane Empty => new Plane();

        // The normal is the normalised cross product of (point2 - point1) and (point3 - point1).
        public static Plane FromPoints(Vector3 point1, Vector3 point2, Vector3 point3)
        {
            N.Plane p = N.Plane.CreateFromVertices(point1.ToNumerics(), point2.ToNumerics(), point3.ToNumerics());
            return new Plane(p.Normal.X, p.Normal.Y, p.Normal.Z, p.D);
        }

        // Scales the plane so its normal has length 1; a zero normal is left as it is.
        public void Normalize()
        {
            float length = (float)Math.Sqrt(A * A + B * B + C * C);
            if (length == 0f)
                return;
            A /= length;
            B /= length;
            C /= length;
            D /= length;
        }

        // Where the line through point1 and point2 meets the plane; (0,0,0) when the line is parallel to it.
        public static Vector3 IntersectLine(Plane p, Vector3 point1, Vector3 point2)
        {
            N.Vector3 normal = new N.Vector3(p.A, p.B, p.C);
            N.Vector3 start = point1.ToNumerics();
            N.Vector3 direction = point2.ToNumerics() - start;
            float denominator = N.Vector3.Dot(normal, direction);
            if (denominator == 0f)
                return new Vector3();
            float t = -(N.Vector3.Dot(normal, start) + p.D) / denominator;
            return Vector3.From(start + t * direction);
        }
    }

    // What VertexBuffer.Lock hands out. Nothing is stored: there is no renderer to read it.
    public class GraphicsStream : IDisposable
    {
        public void Write(object value) { }
        public void Dispose() { }
    }

    public class DirectXException : Exception
    {
        public DirectXException() { }
        public DirectXException(string message) : base(message) { }
    }
}
