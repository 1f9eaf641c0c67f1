/*
 * Wraps one DirectSound secondary buffer loaded from a file. On first use it creates the shared
 * sound device with Priority cooperation on the main window.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using System.Windows.Forms;

namespace Jalvirix
{
    public class Sound : IDisposable
    {
        private SecondaryBuffer Buffer = null;

        public Sound(String filePath, int volume)
        {
            if (GV.VARIABLE.SoundDevice == null)
            {
                GV.VARIABLE.SoundDevice = new Device();
                GV.VARIABLE.SoundDevice.SetCooperativeLevel(GV.VARIABLE.Window, CooperativeLevel.Priority);
            }

            // Any load failure is swallowed and leaves Buffer null, so Play then does nothing.
            try
            {
                Buffer = new SecondaryBuffer(filePath, GV.VARIABLE.SoundDevice);
                Buffer.Volume = volume;
            }
            catch
            {
            }
        }

        public void Play()
        {

            if (Buffer != null)
            {
                // Stopping and rewinding first makes each Play restart the sound from the
                // beginning.
                Buffer.Stop();
                Buffer.SetCurrentPosition(0);
                Buffer.Play(0, BufferPlayFlags.Default);
            }
        }
        public void End()
        {
            if (Buffer != null) Buffer.Dispose();
            Dispose();
        }
        public void Dispose()
        {
        }
    }
}
