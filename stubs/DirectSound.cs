// Stand-in for Managed DirectX 1.1 DirectSound (Microsoft.DirectX.DirectSound), written from the engine's calls,
// not the real library. Silent: a buffer checks that its file exists and otherwise plays nothing.
using System;
using System.IO;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel { Priority = 2 }

    [Flags]
    public enum BufferPlayFlags { Default = 0 }

    public class Device : IDisposable
    {
        public void SetCooperativeLevel(Control owner, CooperativeLevel level) { }
        public void Dispose() { }
    }

    public class SecondaryBuffer : IDisposable
    {
        // A missing file throws FileNotFoundException, as loading it would.
        public SecondaryBuffer(string fileName, Device parent)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("Sound file not found.", fileName);
            FileName = fileName;
        }

        public string FileName { get; private set; }

        // Hundredths of a decibel: 0 is full volume, negative is quieter.
        public int Volume { get; set; }
        public bool IsPlaying { get; private set; }

        public void Play(int priority, BufferPlayFlags flags) => IsPlaying = true;
        public void Stop() => IsPlaying = false;
        public void SetCurrentPosition(int newPosition) { }
        public void Dispose() => IsPlaying = false;
    }
}
