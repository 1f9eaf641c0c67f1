// Stand-in for the Windows Media Player ActiveX control (WMPLib, AxWMPLib), written from the engine's calls,
// not the real library. Silent: the player is a plain Control that keeps its URL, settings and play state so
// that a test can see which music is on.
using System;
using System.Windows.Forms;

namespace WMPLib
{
    public enum WMPPlayState { wmppsUndefined = 0, wmppsStopped = 1, wmppsPlaying = 3 }

    public interface IWMPSettings
    {
        bool autoStart { get; set; }
        int volume { get; set; }    // 0 to 100; values outside are clamped
        int playCount { get; set; }
    }

    public interface IWMPControls
    {
        void play();
        void stop();
    }
}

namespace AxWMPLib
{
    using WMPLib;

    public class AxWindowsMediaPlayer : Control
    {
        private readonly PlayerSettings playerSettings = new PlayerSettings();
        private readonly PlayerControls playerControls;
        private string url = "";

        public AxWindowsMediaPlayer()
        {
            playerControls = new PlayerControls(this);
        }

        public void EndInit() { }

        // Setting a new URL loads it: it starts only when autoStart is on. Null or "" unloads.
        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                playState = url.Length > 0 && playerSettings.autoStart ? WMPPlayState.wmppsPlaying : WMPPlayState.wmppsStopped;
            }
        }

        public IWMPSettings settings => playerSettings;
        public IWMPControls Ctlcontrols => playerControls;
        public WMPPlayState playState { get; private set; }
        public bool IsPlaying => playState == WMPPlayState.wmppsPlaying;

        private class PlayerSettings : IWMPSettings
        {
            private int playerVolume = 50;
            public bool autoStart { get; set; } = true;

            public int volume
            {
                get { return playerVolume; }
                set { playerVolume = Math.Max(0, Math.Min(100, value)); }
            }

            public int playCount { get; set; } = 1;
        }

        private class PlayerControls : IWMPControls
        {
            private readonly AxWindowsMediaPlayer player;

            public PlayerControls(AxWindowsMediaPlayer player)
            {
                this.player = player;
            }

            // Plays the loaded URL; with none loaded nothing happens.
            public void play()
            {
                if (player.url.Length > 0)
                    player.playState = WMPPlayState.wmppsPlaying;
            }

            public void stop()
            {
                if (player.playState != WMPPlayState.wmppsUndefined)
                    player.playState = WMPPlayState.wmppsStopped;
            }
        }
    }
}
