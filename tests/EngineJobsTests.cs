/*
 * Exercises engine services that the games leave unused. Most tests start the engine on a fresh
 * copy of tests/engine and hand GameRunner a list of steps. The runner calls the current step on
 * each timer tick between frames until it returns true. A test's frame action runs inside the game
 * loop, so work that needs the running engine, such as building the gallery, happens there, while
 * the steps make the assertions. The chart test runs no loop, and the timer and keyframe tests
 * build their objects before the loop starts. Field reads private state by reflection, and Click
 * fires a control's Click handlers without a pointer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Jalvirix;
using Xunit;

namespace Tests
{
    /// <summary>The engine's jobs that neither game calls: event script, gallery, fade, dialogs, save, folders, small helpers.</summary>
    public class EngineJobsTests
    {
        /// <summary>
        /// The script, the gallery table and the save file are written and read with this code
        /// page, so the Japanese text the tests write and compare is encoded the same way on both
        /// sides.
        /// </summary>
        static readonly Encoding Sjis = Encoding.GetEncoding("shift_jis");

        /// <summary>
        /// Starts the engine as EngineTests.RunEngine does (windowed or full screen, with an optional sub-window),
        /// with tests/galleryfont laid over tests/engine: its font's family is "しねきゃぷしょん", the name EventSystem asks for.
        /// </summary>
        static void Run(bool iswindow, JalvirixDialog dialog, Action frame, int timeoutSeconds, params Func<bool>[] steps)
        {
            // GameRunner.Run first copies data/ and save/ of tests/engine into a new temporary
            // folder and makes it current, so every relative path below, including the files the
            // tests write, lands in that folder.
            GameRunner.Run("tests/engine", () =>
            {
                // Each overlay file goes to the same relative path in the current folder and
                // overwrites the copy from tests/engine; Substring(over.Length + 1) drops the
                // overlay folder and its separator. File.Copy creates no folders, so each folder
                // of galleryfont must already exist in the copied tree.
                string over = Path.Combine(GameRunner.RepoRoot, "tests", "galleryfont");
                foreach (string f in Directory.GetFiles(over, "*", SearchOption.AllDirectories))
                    File.Copy(f, f.Substring(over.Length + 1), true);
                // The runner's timer ends this call by setting the end flag once every step is
                // done, a step throws, or the timeout passes.
                GV.GameStart(640, 480, iswindow, new InitTaskParam(0, 4, 5, 7, 12, 21, 22, 27, 28, 29, 32), new[] { "sys0.png" },
                    new ActionTask(frame), 1, dialog, true, "test");
            }, timeoutSeconds, steps);
        }

        /// <summary>
        /// Reads a private instance field by name, looked up on the object's runtime type; a
        /// misspelled name or a field declared only on a base class makes GetField return null and
        /// GetValue throw.
        /// </summary>
        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void Click(Control c)
        {
            // Control.OnClick is protected, so reflection invokes it to fire the control's Click
            // handlers directly, with no pointer position or focus involved.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void EventScriptShowsItsTextsAndPlacedPicturesAndEndReleasesItsTextures()
        {
            // Drawing waits for this flag so no frame draws before the script is loaded and its
            // first text reached, and it is cleared again before End releases the textures.
            bool loaded = false;
            List<TexData> tex = null;
            Run(true, null, () => { if (loaded) GV.P_Event.Draw(); }, 15,
                GameRunner.Do(() =>
                {
                    // The script names one texture, so Load leaves one entry in Script_V.Tex; a
                    // blank line and the Change line sit between the two Text lines.
                    File.WriteAllText("ev.txt", "TexPath data/tex/sys0.png\nGraph 0,0,0,64,64\nText こんにちは\n\nChange 1,0,100,50\nText good bye\n", Sjis);
                    GV.P_Event.Load("ev.txt");
                    // The list itself is kept so that, after End, the test can check this same
                    // instance was emptied, not only that Script_V now holds an empty list.
                    tex = GV.Script_V.Tex;
                    Assert.Single(tex);
                    // The first Next runs the script up to its first Text, which the frame then
                    // shows.
                    GV.P_Event.Next();
                    loaded = true;
                    Assert.Equal("こんにちは", GV.VARIABLE.EventText.GetMessage());
                }),
                GameRunner.Do(() =>
                {
                    GV.P_Event.Next();
                    // GraphBuffer holds the placed pictures by key; after the second Next it holds
                    // only key 1, at (100, 50), the position the Change line gives.
                    SortedDictionary<int, Tex2D> placed = (SortedDictionary<int, Tex2D>)Field(GV.P_Event, "GraphBuffer");
                    Assert.Equal(new[] { 1 }, placed.Keys.ToArray());
                    Assert.Equal(new[] { 100, 50 }, new[] { placed[1].GetPosi_X(), placed[1].GetPosi_Y() });
                    // This Next starts the switch to the second text, and the polling step that
                    // follows waits frames until the first text has faded and the second appears.
                    GV.P_Event.Next();
                }),
                // The second text replaces the first once the first has faded out.
                () => GV.VARIABLE.EventText.GetMessage() == "good bye",
                GameRunner.Do(() =>
                {
                    // A further Next while the last text shows leaves that text in place.
                    GV.P_Event.Next();
                    Assert.Equal("good bye", GV.VARIABLE.EventText.GetMessage());
                    loaded = false;
                    // End runs after drawing is switched off, so no frame touches the textures it
                    // releases.
                    GV.P_Event.End();
                    Assert.Empty(tex);
                    Assert.Empty(GV.Script_V.Tex);
                }));
        }

        [Fact]
        public void GalleryShowsThePicturesItsControlFileNamesAndPagesWithItsButtons()
        {
            // Built on the first frame, inside the running loop, and read by later steps through
            // this captured variable.
            EventSystem gallery = null;
            JalvirixButton next = null;
            // Follows private fields from the gallery to the shown picture's source texture and
            // returns that file's name; the name alone identifies the picture because the files
            // hold no real image.
            Func<string> picture = () => Path.GetFileName((string)Field(((Tex2D)Field(gallery, "EventGraph")).OrigTexture, "Path"));
            Run(true, null, () =>
            {
                if (gallery == null)
                {
                    Directory.CreateDirectory("ev");
                    // The files are written as c, a, b, yet the asserts below fit a tex column
                    // that counts names in sorted order: event 0 has tex 1 and shows b.png, event
                    // 1 has tex 2 and shows c.png, event 2 has tex 0 and shows a.png.
                    foreach (string n in new[] { "c", "a", "b" })
                        File.WriteAllText("ev/" + n + ".png", n);
                    File.WriteAllText("ev.csv", "no,title,tex,text\n0,\"はじめ\",1,one\\ntwo\n1,\"つぎ\",2,three\n2,\"おわり\",0,four\n", Sjis);
                    // Clicks at (520, 410) fall on this button and clicks at (30, 410) on the one
                    // built at (10, 400); the gallery takes the two buttons in that order.
                    next = new JalvirixButton(0, 500, 400, 64, 32, 64, 32, null);
                    gallery = new EventSystem("ev", null, null, new[] { new JalvirixButton(0, 10, 400, 64, 32, 64, 32, null), next },
                        new Point(0, 0), 256, 256, new Point(0, 300), new Point(0, 280), "ev.csv");
                }
                // Draw is called on every frame, and the steps poll GetCurEventNun instead of
                // assuming a click took effect within the same tick.
                gallery.Draw();
            }, 15,
                () => gallery != null,
                GameRunner.Do(() => { Assert.Equal("b.png", picture()); GameRunner.Click(520, 410); }),
                () => gallery.GetCurEventNun() == 1,
                GameRunner.Wait(0.1),
                GameRunner.Do(() =>
                {
                    // At event 1, the default limit, c.png shows and the next button is disabled.
                    Assert.Equal("c.png", picture());
                    Assert.Equal(JalvirixButton.ButtonStatus.NOUSE_0, next.GetButtonStatus());
                    GameRunner.Click(30, 410);
                }),
                () => gallery.GetCurEventNun() == 0,
                // Event 2 is past the default limit 1 above; once it is reached, pages 1 and 2 open.
                GameRunner.Do(() => { Assert.Equal("b.png", picture()); gallery.SetCurEventMax(2); GameRunner.Click(520, 410); }),
                () => gallery.GetCurEventNun() == 1,
                GameRunner.Wait(0.1),
                GameRunner.Do(() => GameRunner.Click(520, 410)),
                () => gallery.GetCurEventNun() == 2,
                GameRunner.Wait(0.1),
                GameRunner.Do(() =>
                {
                    // Event 2 shows a.png, and as the raised limit it again leaves the next button
                    // disabled.
                    Assert.Equal("a.png", picture());
                    Assert.Equal(JalvirixButton.ButtonStatus.NOUSE_0, next.GetButtonStatus());
                }));
        }

        [Fact]
        public void ScreenFadeGoesOutAndInAndReportsItsEnd()
        {
            // Holds each fade status once per run of equal values, so the list records transitions
            // rather than frames.
            List<int> seen = new List<int>();
            Stopwatch watch = new Stopwatch();
            double outSeconds = 0;
            Run(true, null, () =>
            {
                int s = GV.P_Graphic.GetFadeOutInStatus();
                if (seen.Count > 0 && seen[seen.Count - 1] == s) return;
                seen.Add(s);
                // Measures the time from the SetFadeOutIn call to the first status 2; the watch
                // starts in the same step as that call.
                if (s == 2 && outSeconds == 0) outSeconds = watch.Elapsed.TotalSeconds;
            }, 15,
                GameRunner.Wait(0.5),
                GameRunner.Do(() => { seen.Clear(); watch.Start(); GV.P_Graphic.SetFadeOutIn(255, 1); }),
                () => seen.Contains(-1),
                GameRunner.Do(() => GV.P_Graphic.SetFadeOutIn(-1, 0)),
                () => seen.Count == 6);
            // The transitions 1, 2, -1 come from the fade started with 255, and 0, 2, -1 come from
            // the call with -1 and 0; -1 closes each of them, which is why the earlier step waits
            // for it.
            Assert.Equal(new[] { 1, 2, -1, 0, 2, -1 }, seen);
            // 255 at 500 a second.
            Assert.InRange(outSeconds, 0.3, 1.5);
        }

        [Fact]
        public void DialogOpensAsTheGamesSubWindowAndItsBuildersWireTheirHandlers()
        {
            // Passed to GameStart as the sub-window, and checked after the run to be disposed.
            JalvirixDialog dialog = new JalvirixDialog();
            List<string> fired = new List<string>();
            Run(true, dialog, () => { }, 15, GameRunner.Do(() =>
            {
                Assert.Same(dialog, GV.VARIABLE.Dialog);
                Assert.Same(GV.VARIABLE.Window, dialog.Owner);
                Assert.True(dialog.Visible);
                // Each builder hands back the control it creates through out, so the test can
                // drive it afterwards.
                Button b; TextBox t; ComboBox c; TreeView tv; ListBox l; TrackBar tb; CheckBox cb; DataGridView g;
                dialog.AddButton(out b, 0, 0, 80, 20, (s, e) => fired.Add("button"), "OK");
                dialog.AddTextBox(out t, 0, 20, 80, 20, true);
                dialog.AddLabel("label", 0, 40, 80, 20);
                dialog.AddLabel(new Label(), 0, 50, 80, 10);
                dialog.AddComboBox(out c, 0, 60, 80, 20, new[] { "x", "y" }, (s, e) => fired.Add("combo"));
                dialog.AddTreeView(out tv, 0, 80, 80, 60, (s, e) => fired.Add("tree"));
                dialog.AddListBox(out l, 0, 140, 80, 40, (s, e) => fired.Add("list"));
                dialog.AddTrackBar(out tb, 0, 180, 80, 20, 0, 10, (s, e) => fired.Add("track"));
                dialog.AddCheckBox(out cb, 0, 200, (s, e) => fired.Add("check"));
                dialog.AddGridView(out g, 100, 0, 200, 100, 2, new[] { "a", "b" });
                // The grid goes by reference and keeps the two columns it was built with, then
                // gains c as a combo column and d as a text column.
                dialog.AddComboBoxToDataGridView(ref g, new[] { "p", "q" }, "c");
                dialog.AddTextBoxToDataGridView(ref g, "d");
                // The click, the selection change, the tree and list clicks, the track value and
                // the check each fire one handler, in the order of the expected list below.
                Click(b);
                c.SelectedIndex = 1;
                Click(tv);
                Click(l);
                tb.Value = 5;
                cb.Checked = true;
                Assert.Equal(new[] { "button", "combo", "tree", "list", "track", "check" }, fired);
                // Ten controls: button, text box, two labels, combo box, tree view, list box,
                // track bar, check box and grid.
                Assert.Equal(10, dialog.Controls.Count);
                Assert.True(t.Multiline);
                Assert.Equal(new[] { "a", "b", "c", "d" }, g.Columns.Cast<DataGridViewColumn>().Select(col => col.HeaderText).ToArray());
                // Cell (2, 0) is column c in the first row and holds p, the first of its choices.
                Assert.Equal("p", g[2, 0].Value);
            }));
            // GV.End closes the sub-window with the game.
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void ChartObjectDrawsItsBoxOnTheChartOfADialog()
        {
            // Needs no running engine; the using block disposes the dialog at the end.
            using (JalvirixDialog dialog = new JalvirixDialog())
            {
                // The chart places a picture box on the dialog, reached below as its first
                // control.
                JalvirixChartGraph chart = new JalvirixChartGraph(10, 10, 200, 100, dialog);
                new ChartObject(0, "a", 20, 30).Draw(chart);
                Bitmap image = (Bitmap)((PictureBox)dialog.Controls[0]).Image;
                // The box ends at (119, 69): that pixel is orange, and the next one diagonally is
                // fully transparent, ARGB 0.
                Assert.Equal(Color.Orange.ToArgb(), image.GetPixel(119, 69).ToArgb());
                Assert.Equal(0, image.GetPixel(120, 70).ToArgb());
            }
        }

        [Fact]
        public void SaveSystemKeepsItsFlagsAndSlotsInMainSav()
        {
            Run(true, null, () => { }, 15, GameRunner.Do(() =>
            {
                // GV.Save works on save/main.sav in the fresh copy, so both flags start off.
                SAVESYSTEM save = GV.Save;
                Assert.False(save.IsHardModeOK() || save.IsScenario());
                Assert.Equal("New Game", save.IsDataUse(2));
                save.SetOKHardMode();
                save.SetOKAddScenario();
                // The second Update for slot 2 replaces the first; slot 5 is written and then
                // deleted, which puts its line back in the empty form.
                save.Update(2, false, 0);
                save.Update(2, true, 2);
                save.Update(5, true, 5);
                save.Delete(5);
                string[] lines = File.ReadAllLines("save/main.sav", Sjis);
                Assert.Equal(new[] { "1", "1", "0@nodata", "0@nodata" }, lines.Take(4).ToArray());
                // A used slot is 1@ followed by a date and time stamp whose hour may be padded
                // with a space.
                Assert.Matches(@"^1@\d{1,2}/\d{1,2}  ?\d{1,2}:\d\d$", lines[4]);
                Assert.Equal(new[] { "0@nodata", "0@nodata", "0@nodata", "0@nodata", "0@nodata" }, lines.Skip(5).ToArray());
                // A second instance for eight slots reads the file back, showing that the flags
                // and slots persist beyond the object that wrote them.
                SAVESYSTEM again = new SAVESYSTEM(8);
                Assert.True(again.IsHardModeOK() && again.IsScenario());
                Assert.Equal(1, again.GetContinueNum(2));
                // IsDataUse returns the slot's line without its 1@ prefix.
                Assert.Equal(lines[4].Substring(2), again.IsDataUse(2));
                Assert.Equal("New Game", again.IsDataUse(5));
            }));
        }

        [Fact]
        public void FolderCopiesAndEmptyingWorkWithThePlatformsSeparator()
        {
            Run(true, null, () => { }, 15, GameRunner.Do(() =>
            {
                // The source holds a file and a subfolder; dst starts with a folder and a file of
                // its own, which the copy has to remove.
                Directory.CreateDirectory("src/sub");
                File.WriteAllText("src/a.txt", "A");
                File.WriteAllText("src/sub/b.txt", "B");
                Directory.CreateDirectory("dst/old");
                File.WriteAllText("dst/old.txt", "old");
                // After this copy dst mirrors src: only a.txt and sub are left, the old entries
                // are gone, and the nested file came along.
                GV.P_System.CopyInretFolderData("src", "dst");
                Assert.Equal(new[] { "a.txt" }, Directory.GetFiles("dst").Select(Path.GetFileName).ToArray());
                Assert.Equal(new[] { "sub" }, Directory.GetDirectories("dst").Select(Path.GetFileName).ToArray());
                Assert.Equal("B", File.ReadAllText("dst/sub/b.txt"));
                // CopyFolder puts the contents of src/sub under the new folder dst/copy.
                GV.P_System.CopyFolder("src/sub", "dst", "copy");
                Assert.Equal("B", File.ReadAllText("dst/copy/b.txt"));
                // Emptying dst removes everything inside it but keeps dst itself, and src is left
                // as it was.
                GV.P_System.DeleteAllFolderAndFileInTaegetFolder("dst");
                Assert.Empty(Directory.GetFileSystemEntries("dst"));
                Assert.Equal(new[] { "a.txt" }, Directory.GetFiles("src").Select(Path.GetFileName).ToArray());
            }));
        }

        [Fact]
        public void SuujiLaysOutTheDigitsOfANumber()
        {
            Run(true, null, () => { }, 15, GameRunner.Do(() =>
            {
                // Each Draw leaves this sheet's frame number and position at the last digit it
                // drew, which is what the asserts read.
                Tex2D sheet = new Tex2D(0, 10, 0, 0, 16, 16);
                JalvirixSuuji suuji = new JalvirixSuuji(sheet, 16, 16, 12);
                // The last digit drawn: 5 at the right end, or 3 at the left end when x is the last digit's place.
                suuji.Draw(345, 200, 10, false);
                // Digits are 12 apart: drawn from x 200, the 5 is the third digit and lands at 200
                // + 2 * 12 = 224.
                Assert.Equal(new[] { 5, 224, 10 }, new[] { sheet.GetVertNum(), sheet.GetPosi_X(), sheet.GetPosi_Y() });
                suuji.Draw(345, 200, 10, true);
                // With the flag set, the 3 is placed at 200 - 2 * 12 = 176.
                Assert.Equal(new[] { 3, 176 }, new[] { sheet.GetVertNum(), sheet.GetPosi_X() });
                suuji.Draw(0, 50, 0, false);
                // Zero still draws one digit, 0, at the given x.
                Assert.Equal(new[] { 0, 50 }, new[] { sheet.GetVertNum(), sheet.GetPosi_X() });
            }));
        }

        [Fact]
        public void GageDrawsItsShareOfTheWidthInHalvingSegments()
        {
            Run(true, null, () => { }, 15, GameRunner.Do(() =>
            {
                // 50 of a maximum of 100 over a width of 300 gives the 150 px broken down below.
                JalvirixGage gage = new JalvirixGage(0, 1, 10, 20, 300, 8, 100);
                gage.SetValue(50);
                gage.Draw();
                // 150 px = 128 + 16 + 4 + 2: the last segment, 2 wide, ends at 10 + 150 less the 1 px overlap.
                Assert.Equal(157, ((Tex2D)Field(gage, "GageTex")).GetPosi_X());
                // A negative value draws nothing.
                gage.SetValue(-10);
                gage.Draw();
                // The position is still the one the earlier draw left, so no segment was drawn.
                Assert.Equal(157, ((Tex2D)Field(gage, "GageTex")).GetPosi_X());
            }));
        }

        [Fact]
        public void TimerSwingsBetweenItsLimits()
        {
            // Built before the engine starts; Calc advances it once per frame.
            JalvirixTimer timer = new JalvirixTimer(5, 10, 0, 60);
            List<float> values = new List<float>();
            // Sixty frames are enough for it to reach both 0 and 10, each hit exactly.
            Run(true, null, () => values.Add(timer.Calc()), 15, () => values.Count >= 60);
            Assert.True(values[0] < 5);
            Assert.All(values, v => Assert.InRange(v, 0f, 10f));
            Assert.Contains(0f, values);
            Assert.Contains(10f, values);
            // GetData returns the value the last Calc produced.
            Assert.Equal(values.Last(), timer.GetData());
        }

        [Fact]
        public void KeyframedFloatsPlayOnceOrLoop()
        {
            JalvirixVector3 once = new JalvirixVector3();
            JalvirixVector2 loop = new JalvirixVector2();
            List<float> xs = new List<float>(), ys = new List<float>();
            // Frames skip Calc until the data is set, so the first recorded value already follows
            // SetData.
            bool go = false;
            Run(true, null, () =>
            {
                if (!go) return;
                once.X.Calc();
                loop.Y.Calc();
                xs.Add(once.X.GetValue());
                ys.Add(loop.Y.GetValue());
            }, 15,
                GameRunner.Wait(0.5),
                GameRunner.Do(() =>
                {
                    // Two keys with values 0 and 10; a repeat count of 0 plays X once, while Y
                    // keeps its default and loops.
                    once.X.SetData(new[] { 0.4f, 0.4f }, new[] { 0f, 10f });
                    once.X.SetRepeatNum(0);
                    loop.Y.SetData(new[] { 0.4f, 0.4f }, new[] { 0f, 10f });
                    // Z gets a plain value with no keys and is never given a Calc, yet it keeps 3.
                    once.Z.SetValue(3);
                    go = true;
                }),
                GameRunner.Wait(2.0));
            // X passed above 8 on its way to 10.
            Assert.True(xs.Max() > 8);
            // Played once, it rests on the first value.
            Assert.All(xs.Skip(xs.Count - 20), x => Assert.Equal(0f, x));
            // Over the last 30 frames Y still spans more than 3, so it is still moving.
            List<float> last = ys.Skip(ys.Count - 30).ToList();
            Assert.True(last.Max() - last.Min() > 3);
            Assert.Equal(3f, once.Z.GetValue());
        }

        [Fact]
        public void FuncGivesModesDistancesAndRandomNumbersInRange()
        {
            Run(true, null, () => { }, 15, GameRunner.Do(() =>
            {
                // The mode is static, so the value written here is the one read back.
                JalvirixFunc.SetIFMode(2);
                Assert.Equal(2, JalvirixFunc.GetIFMode());
                // A 3-4-5 triangle, so both overloads give 5.
                Assert.Equal(5f, JalvirixFunc.GetDistance(new Microsoft.DirectX.Vector2(0, 0), new Microsoft.DirectX.Vector2(3, 4)));
                // (1, 1) to (4, 5) differs by 3 and 4.
                Assert.Equal(5f, JalvirixFunc.GetDistance(1, 1, 4, 5));
                // Two hundred draws from GetRandomNum(2, 5) give exactly 2, 3 and 4, so the upper
                // bound is never drawn.
                int[] draws = Enumerable.Range(0, 200).Select(i => JalvirixFunc.GetRandomNum(2, 5)).ToArray();
                Assert.Equal(new[] { 2, 3, 4 }, draws.Distinct().OrderBy(i => i).ToArray());
            }));
        }

        [Fact]
        public void FullScreenFindsTheDisplayModeAndRunsTheLoop()
        {
            int frames = 0;
            // False asks for full screen; the first step waits for more than 30 frames, which
            // shows the loop runs.
            Run(false, null, () => frames++, 15, () => frames > 30, GameRunner.Do(() =>
            {
                // In full screen the window has no border and a 640 by 480 client area, and the
                // viewport matches that width.
                Assert.Equal(FormBorderStyle.None, GV.VARIABLE.Window.FormBorderStyle);
                Assert.Equal(new Size(640, 480), GV.VARIABLE.Window.ClientSize);
                Assert.Equal(640, GV.P_Graphic.GetViewPort().Width);
            }));
        }
    }
}
