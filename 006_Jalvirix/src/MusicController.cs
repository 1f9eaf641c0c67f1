/*
 * Plays background music through a hidden Windows Media Player control attached to the main
 * window, and keeps one pending file path. Play starts that path at once, while FadeOutCalc, which
 * MusicTask runs on each of its calls, lowers the volume during a fade. Once the volume reaches
 * zero, FadeOutCalc stops the track and starts the pending path. When no fade is running, it
 * starts any pending path at full volume.
 */
using System;
using AxWMPLib;
using System.Windows.Forms;

namespace Jalvirix
{
    public class MusicController
    {
        private AxWindowsMediaPlayer Player;
        private String FilePath = null;
        private float MasterVolume = 1.0f;
        private int Volume = 100;
        private bool IsFadeOut = false;

        public MusicController()
        {
            Player = new AxWindowsMediaPlayer();
            GV.VARIABLE.Window.Controls.Add(Player);
            Player.Visible = false;
            Player.EndInit();
            Player.settings.autoStart = false;

        }

        public void SetDataAndPlay(String path, bool isfadein)
        {
            // True asks for the current track to fade out before the pending path starts. False
            // leaves the pending path to start on the next FadeOutCalc.
            if (isfadein) IsFadeOut = true;
            else
            {
                Volume = 10;
                IsFadeOut = false;
            }

            FilePath = path;
        }
        public void Play()
        {
            if (!IsFadeOut) Volume = 100;
            SetVolume(Volume);
            Player.URL = FilePath;
            Player.Ctlcontrols.play();
        }
        public void SetMasterVolume(float volume)
        {
            MasterVolume = volume;
        }
        public void Stop()
        {

            Player.URL = null;

        }
        public void FadeOutEnd()
        {
            IsFadeOut = true;
        }
        public void SetVolume(int vol)
        {
            // Volume stores the value after scaling, so repeated SetVolume(Volume) calls scale it
            // again. With MasterVolume 0.8, the stored volume during a fade goes 80, 62, 48, 36,
            // falling faster than 2 per step.
            Volume = (int)((float)vol * MasterVolume);
            Player.settings.volume = Volume;
        }
        public bool FadeOutCalc()
        {
            if (IsFadeOut)
            {
                SetVolume(Volume - 2);
                if (Volume <= 0)
                {
                    Player.Ctlcontrols.stop();
                    Volume = 100;
                    SetVolume(Volume);
                    if (FilePath != null)
                    {
                        Player.URL = FilePath;
                        Player.Ctlcontrols.play();
                        FilePath = null;
                    }
                    // The play count is set to 20000 so that the new track repeats; the branch
                    // below does the same.
                    Player.settings.playCount = 20000;
                    IsFadeOut = false;
                    return true;
                }
            }
            else
            {
                if (FilePath != null)
                {
                    IsFadeOut = false;
                    Player.URL = FilePath;
                    FilePath = null;
                    Volume = 100;
                    SetVolume(Volume);
                    Player.settings.playCount = 20000;
                    Player.Ctlcontrols.play();
                }
            }
            return false;
        }
    }
}
