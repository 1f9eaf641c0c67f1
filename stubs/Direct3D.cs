// Stand-in for Managed DirectX 1.1 Direct3D (Microsoft.DirectX.Direct3D), written from the engine's calls,
// not the real library. No renderer: drawing is a no-op and nothing reaches the window. The Device keeps the
// state the engine reads back (transforms, viewport, render targets) and Present paces the loop at 60 fps.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1 }
    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20 }
    public enum SwapEffect { Discard = 1 }
    public enum DepthFormat { D16 = 80 }
    public enum Format { Unknown = 0, X8R8G8B8 = 22 }
    public enum Cull { None = 1, Clockwise = 2, CounterClockwise = 3 }
    public enum Blend { One = 2, SourceAlpha = 5, InvSourceAlpha = 6, DestinationAlpha = 7 }
    public enum Compare { GreaterEqual = 7 }
    [Flags] public enum ColorWriteEnable { RedGreenBlueAlpha = 0xF }
    public enum TextureOperation { Modulate = 4 }
    public enum TextureArgument { Diffuse = 0, TextureColor = 2, TFactor = 3 }
    public enum VertexBlend { Disable = 0, ThreeWeights = 3 }
    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum SamplerStageStates { MinFilter = 6, MipFilter = 7 }
    [Flags] public enum Usage { None = 0 }
    public enum Pool { Default = 0, Managed = 1 }
    [Flags] public enum Filter { Linear = 3 }
    [Flags] public enum LockFlags { None = 0 }
    public enum PrimitiveType { LineList = 2, TriangleList = 4, TriangleStrip = 5 }
    public enum FontWeight { Bold = 700 }

    [Flags]
    public enum VertexFormats
    {
        Position = 0x002,
        Transformed = 0x004,
        PositionBlend4 = 0x00C,
        Normal = 0x010,
        Diffuse = 0x040,
        Texture1 = 0x100,
        Texture2 = 0x200,
        LastBetaUByte4 = 0x1000
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;
    }

    public struct DisplayMode
    {
        public int Width, Height, RefreshRate;
        public Format Format;
    }

    public class AdapterInformation
    {
        public DisplayMode[] SupportedDisplayModes { get; internal set; }
    }

    // One adapter offering the common 60 Hz desktop modes, for the full-screen lookup.
    public static class Manager
    {
        /// <summary>
        /// The real Manager.Adapters lists the adapters installed in the machine and the modes each
        /// one reports; this fixed list is the same on every machine.
        /// </summary>
        public static readonly AdapterInformation[] Adapters = { new AdapterInformation { SupportedDisplayModes = CommonModes() } };

        private static DisplayMode[] CommonModes()
        {
            int[,] sizes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 }, { 1920, 1080 } };
            DisplayMode[] modes = new DisplayMode[sizes.GetLength(0)];
            for (int i = 0; i < modes.Length; i++)
            {
                modes[i].Width = sizes[i, 0];
                modes[i].Height = sizes[i, 1];
                modes[i].RefreshRate = 60;
                modes[i].Format = Format.X8R8G8B8;
            }
            return modes;
        }
    }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public bool EnableAutoDepthStencil;
        public DepthFormat AutoDepthStencilFormat;
        public int BackBufferWidth;
        public int BackBufferHeight;
        public Format BackBufferFormat;
        public int FullScreenRefreshRateInHz;
    }

    // World, View and Projection keep what is set; all start as identity.
    public class Transforms
    {
        private readonly Matrix[] worlds = new Matrix[256];

        internal Transforms()
        {
            for (int i = 0; i < worlds.Length; i++)
                worlds[i] = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        public Matrix World
        {
            get { return worlds[0]; }
            set { worlds[0] = value; }
        }

        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void SetWorldMatrixByIndex(int index, Matrix matrix)
        {
            worlds[index] = matrix;
        }
    }

    public class RenderStateManager
    {
        public bool IndexedVertexBlendEnable { get; set; }
        public Cull CullMode { get; set; }
        public bool ZBufferEnable { get; set; }
        public bool Lighting { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool AlphaTestEnable { get; set; }
        public int ReferenceAlpha { get; set; }
        public Compare AlphaFunction { get; set; }
        public ColorWriteEnable ColorWriteEnable { get; set; }
        public VertexBlend VertexBlend { get; set; }
        public int TextureFactor { get; set; }
    }

    public class TextureStateManager
    {
        public TextureOperation ColorOperation { get; set; }
        public TextureArgument ColorArgument1 { get; set; }
        public TextureArgument ColorArgument2 { get; set; }
        public TextureOperation AlphaOperation { get; set; }
        public TextureArgument AlphaArgument1 { get; set; }
        public int TextureCoordinateIndex { get; set; }
    }

    public class TextureStateManagerCollection
    {
        private readonly TextureStateManager[] stages = new TextureStateManager[8];

        public TextureStateManager this[int index]
        {
            get
            {
                if (stages[index] == null)
                    stages[index] = new TextureStateManager();
                return stages[index];
            }
        }
    }

    public class Device : IDisposable
    {
        private static readonly TimeSpan FrameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        private readonly Control renderWindow;
        private readonly PresentParameters presentParameters;
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private TimeSpan nextFrame = TimeSpan.Zero;
        public static bool IsUsingEventHandlers { get; set; } = true;

        /// <summary>
        /// Creation never fails in this stub, whatever the adapter, device type or parameters,
        /// whereas the real constructor throws when the device cannot be created.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
        {
            this.renderWindow = renderWindow;
            presentParameters = presentationParameters != null && presentationParameters.Length > 0 ? presentationParameters[0] : new PresentParameters();
            Transform = new Transforms();
            RenderState = new RenderStateManager();
            TextureState = new TextureStateManagerCollection();
            // A full-screen device takes the display with its window, at the back buffer's size.
            Form form = renderWindow as Form;
            if (form != null && !presentParameters.Windowed)
            {
                form.Location = new System.Drawing.Point(0, 0);
                form.ClientSize = new System.Drawing.Size(presentParameters.BackBufferWidth, presentParameters.BackBufferHeight);
                form.Show();
            }
        }

        public Transforms Transform { get; private set; }
        public RenderStateManager RenderState { get; private set; }
        public TextureStateManagerCollection TextureState { get; private set; }
        public VertexFormats VertexFormat { get; set; }
        public IndexBuffer Indices { get; set; }

        // The whole client area of the render window (or the back buffer when there is no window).
        public Viewport Viewport
        {
            // This stub reads the window's current client size on every call, so the value follows
            // any resize. The real device returns the viewport it was given, or the back buffer
            // size set when it was created or reset.
            get
            {
                Viewport vp = new Viewport();
                if (renderWindow != null && !renderWindow.IsDisposed)
                {
                    vp.Width = renderWindow.ClientSize.Width;
                    vp.Height = renderWindow.ClientSize.Height;
                }
                else
                {
                    vp.Width = presentParameters.BackBufferWidth;
                    vp.Height = presentParameters.BackBufferHeight;
                }
                vp.MaxZ = 1f;
                return vp;
            }
        }

        // A new Surface on each call: the engine disposes what it gets back.
        public Surface DepthStencilSurface => new Surface();
        public Surface GetRenderTarget(int renderTargetIndex) => new Surface();
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { }
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil) { }
        public void BeginScene() { }
        public void EndScene() { }

        // Waits out the rest of the 1/60 s frame, as a device presenting on vertical sync does.
        public void Present()
        {
            TimeSpan now = clock.Elapsed;
            if (now < nextFrame)
            {
                Thread.Sleep(nextFrame - now);
                nextFrame += FrameTime;
            }
            else
            {
                nextFrame = now + FrameTime;
            }
        }

        public void SetTexture(int stage, BaseTexture texture) { }
        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { }
        public void SetSamplerState(int stage, SamplerStageStates state, int value) { }
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount) { }
        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primCount) { }
        public void Dispose() { }
    }

    public class Surface : IDisposable
    {
        public void Dispose() { }
    }

    public class BaseTexture : IDisposable
    {
        public void Dispose() { }
    }

    public class Texture : BaseTexture { }

    // No decoding: nothing reads a texture's size or pixels back.
    public static class TextureLoader
    {
        /// <summary>
        /// Any non-null stream gives a texture here, even one holding no image, whereas D3DX fails
        /// on data it cannot decode.
        /// </summary>
        public static Texture FromStream(Device device, Stream stream, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            return new Texture();
        }
    }

    public class VertexBuffer : IDisposable
    {
        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) { }
        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags) => new GraphicsStream();
        public void Unlock() { }
        public void Dispose() { }
    }

    public class IndexBuffer : IDisposable
    {
        public IndexBuffer(Type typeIndexType, int numberIndices, Device device, Usage usage, Pool pool) { }
        public void SetData(object data, int lockAtOffset, LockFlags flags) { }
        public void Dispose() { }
    }

    public struct FontDescription
    {
        public int Height;
        public FontWeight Weight;
        public string FaceName;
    }

    public class Sprite { }

    // Never fails to create, whatever the face name; drawing is a no-op.
    public class Font : IDisposable
    {
        public Font(Device device, FontDescription description) { }
        /// <summary>
        /// The real DrawText returns the height of the drawn text. This stub returns the character
        /// count instead, and 0 for null, so a caller that lays out by the return value gets other
        /// numbers.
        /// </summary>
        public int DrawText(Sprite sprite, string text, int x, int y, Color color) => text == null ? 0 : text.Length;
        public void Dispose() { }
    }

    public static class Geometry
    {
        // True when the ray from rayPosition along rayDirection (t >= 0) touches the sphere.
        public static bool SphereBoundProbe(Vector3 center, float radius, Vector3 rayPosition, Vector3 rayDirection)
        {
            Vector3 m = rayPosition - center;
            float a = Vector3.Dot(rayDirection, rayDirection);
            float b = Vector3.Dot(m, rayDirection);
            float c = Vector3.Dot(m, m) - radius * radius;
            if (c <= 0f)
                return true;
            if (a == 0f)
                return false;
            float discriminant = b * b - a * c;
            return discriminant >= 0f && -b + (float)Math.Sqrt(discriminant) >= 0f;
        }
    }

    public static class CustomVertex
    {
        public struct PositionColored
        {
            public float X, Y, Z;
            public int Color;
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
        }

        public struct PositionColoredTextured
        {
            public float X, Y, Z;
            public int Color;
            public float Tu, Tv;
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
        }

        public struct PositionTextured
        {
            public float X, Y, Z;
            public float Tu, Tv;
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Texture1;
        }

        public struct TransformedColoredTextured
        {
            public float X, Y, Z, Rhw;
            public int Color;
            public float Tu, Tv;
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
        }
    }
}
