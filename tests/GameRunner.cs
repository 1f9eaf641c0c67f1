using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Jalvirix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs the engine's game loop in this process, as a program's Main does, from a fresh copy
    /// of the runtime files, and drives it between frames with steps run from a UI timer.
    /// A step returns true when it is done; the next one then starts.
    /// </summary>
    public static class GameRunner
    {
        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "RendaVia.sln")))
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        /// <summary>Copies data/ and save/ of a folder of the repository into a new temporary folder and makes it current.</summary>
        public static string UseFilesOf(string folder)
        {
            string dest = Path.Combine(Path.GetTempPath(), "rendavia-" + Guid.NewGuid().ToString("N"));
            foreach (string sub in new[] { "data", "save" })
            {
                string src = Path.Combine(RepoRoot, folder, sub);
                if (!Directory.Exists(src)) continue;
                foreach (string f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
                {
                    string to = Path.Combine(dest, sub, f.Substring(src.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to);
                }
            }
            Directory.CreateDirectory(dest);
            Directory.SetCurrentDirectory(dest);
            return dest;
        }

        /// <summary>Runs start (which calls GV.GameStart) in the files of folder, with the steps in order.</summary>
        public static void Run(string folder, Action start, int timeoutSeconds, params Func<bool>[] steps)
        {
            UseFilesOf(folder);
            int step = 0;
            Exception error = null;
            Stopwatch watch = Stopwatch.StartNew();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 10;
            timer.Tick += (s, e) =>
            {
                if (GV.VARIABLE == null || GV.VARIABLE.Window == null || !GV.VARIABLE.Window.Created) return;
                try
                {
                    if (step < steps.Length && steps[step]()) step++;
                }
                catch (Exception ex)
                {
                    error = ex;
                    step = steps.Length;
                }
                if (step >= steps.Length || watch.Elapsed.TotalSeconds > timeoutSeconds)
                    GV.P_System.SetEndFlag();
            };
            timer.Start();
            try
            {
                start();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            Assert.True(step >= steps.Length, "the run ended at step " + step + " of " + steps.Length);
        }

        /// <summary>A step that runs action once.</summary>
        public static Func<bool> Do(Action action)
        {
            return () => { action(); return true; };
        }

        /// <summary>A step that waits for seconds.</summary>
        public static Func<bool> Wait(double seconds)
        {
            Stopwatch watch = null;
            return () =>
            {
                if (watch == null) watch = Stopwatch.StartNew();
                return watch.Elapsed.TotalSeconds >= seconds;
            };
        }

        /// <summary>Moves the pointer to a point of the game window's client area.</summary>
        public static void MoveTo(int x, int y)
        {
            Cursor.Position = GV.VARIABLE.Window.PointToScreen(new Point(x, y));
        }

        /// <summary>Presses a mouse button at a point of the game window, as a user does.</summary>
        public static void Press(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            MoveTo(x, y);
            Raise("OnMouseDown", new MouseEventArgs(button, 1, x, y, 0));
        }

        /// <summary>Releases a mouse button at a point of the game window.</summary>
        public static void Release(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            MoveTo(x, y);
            Raise("OnMouseUp", new MouseEventArgs(button, 1, x, y, 0));
        }

        /// <summary>Clicks at a point of the game window: the press and the release arrive together.</summary>
        public static void Click(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Press(x, y, button);
            Release(x, y, button);
        }

        /// <summary>Presses and releases a key on the game window.</summary>
        public static void Key(Keys key)
        {
            Raise("OnKeyDown", new KeyEventArgs(key));
            Raise("OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>Holds a key down on the game window (KeyUp releases it).</summary>
        public static void KeyDown(Keys key)
        {
            Raise("OnKeyDown", new KeyEventArgs(key));
        }

        public static void KeyUp(Keys key)
        {
            Raise("OnKeyUp", new KeyEventArgs(key));
        }

        static void Raise(string method, EventArgs args)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { args.GetType() }, null).Invoke(GV.VARIABLE.Window, new object[] { args });
        }
    }
}
