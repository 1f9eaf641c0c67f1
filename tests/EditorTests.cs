extern alias EDITOR;
extern alias PRIBEVO;
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CEdit;
using Jalvirix;
using EDITOR::EditorForPRIBEVO;
using PRIBEVO::RendaVia;
using Xunit;

namespace Tests
{
    public class EditorTests
    {
        const int TEXT = 2; // SEIRYOKU's TEXT in the small file

        /// <summary>PRIBEVO's four sets in small: POINT (X, Y, LINK_1), SEIRYOKU (INITPOINTNUM_1, SISAN, TEXT), UNIT (COST, ISKIHON), EVENT (START_TEX).</summary>
        static string MakeFile(string path)
        {
            CD3Data d = new CD3Data();
            foreach (string n in new[] { "POINT", "SEIRYOKU", "UNIT", "EVENT" }) d.AddMainData(n);
            CD3Data.DATAFORMAT num = CD3Data.DATAFORMAT.NUMBERSETTEXTBOX, link = CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT;
            d.Main_Data[0].SubDataSet.AddRange(new[] { CEditTests.Field("X", num, -1, "0"), CEditTests.Field("Y", num, -1, "0"), CEditTests.Field("LINK_1", link, 0, "-1") });
            for (int k = 0; k < 3; k++) d.Main_Data[0].MDataSet.Add(CEditTests.Entry("地点" + k, (100 + k).ToString(), "200", ((k + 1) % 3).ToString()));
            d.Main_Data[1].SubDataSet.AddRange(new[] { CEditTests.Field("INITPOINTNUM_1", link, 0, "-1"), CEditTests.Field("SISAN", num, -1, "0"), CEditTests.Field("TEXT", CD3Data.DATAFORMAT.SUBTEXTBOX, -1, "") });
            d.Main_Data[1].MDataSet.Add(CEditTests.Entry("東軍", "0", "300", "東の国\r\n二行目"));
            d.Main_Data[1].MDataSet.Add(CEditTests.Entry("独立", "-1", "100", ""));
            d.Main_Data[2].SubDataSet.AddRange(new[] { CEditTests.Field("COST", num, -1, "0"), CEditTests.Field("ISKIHON", num, -1, "0") });
            d.Main_Data[2].MDataSet.Add(CEditTests.Entry("歩兵", "10", "1"));
            d.Main_Data[2].MDataSet.Add(CEditTests.Entry("騎兵", "20", "0"));
            d.Main_Data[3].SubDataSet.Add(CEditTests.Field("START_TEX", num, -1, "0"));
            d.Main_Data[3].MDataSet.Add(CEditTests.Entry("開幕", "0"));
            d.Save(path);
            return path;
        }

        /// <summary>As Program.Main: load the file into GD, then the window.</summary>
        static EditorWindow Open(string path)
        {
            GD.Load_cd3(path);
            EditorWindow w = new EditorWindow(path);
            w.Show();
            Application.DoEvents();
            return w;
        }

        static Control F(EditorWindow w, DDT set, int sub)
        {
            return w.Linkers.Find(l => l.MainNum == set && l.SubNum == sub).ControlData;
        }

        /// <summary>A click on a record of a set's list.</summary>
        static void Pick(EditorWindow w, DDT set, int rec)
        {
            w.Lists[(int)set].SelectedIndex = rec;
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w.Lists[(int)set], new object[] { EventArgs.Empty });
        }

        [Fact]
        public void OpeningAFileListsEachSetsRecordsAndShowsTheFirstOnes()
        {
            using (EditorWindow w = Open(MakeFile(CEditTests.TempFile())))
            {
                Assert.Equal(new[] { 3, 2, 2, 1 }, Array.ConvertAll(w.Lists, l => l.Items.Count));
                Assert.Equal("騎兵", w.Lists[2].Items[1]);
                Assert.Equal("保存", w.Menu.MenuItems[0].MenuItems[0].Text);
                Assert.Equal("地点0", F(w, DDT.POINT, -1).Text);
                Assert.Equal(100, ((HScrollBar)F(w, DDT.POINT, (int)DPOINT.X)).Value);
                Assert.Equal("地点1", ((ComboBox)F(w, DDT.POINT, (int)DPOINT.LINK_1)).SelectedItem);
                Assert.Equal("東の国\r\n二行目", F(w, DDT.SEIRYOKU, TEXT).Text);
                Assert.Equal("10", F(w, DDT.UNIT, (int)DUNIT.COST).Text);
                Assert.True(((CheckBox)F(w, DDT.UNIT, (int)DUNIT.ISKIHON)).Checked);
                Assert.Equal("開幕", F(w, DDT.EVENT, -1).Text);
            }
        }

        [Fact]
        public void PickingARecordShowsItsFields()
        {
            using (EditorWindow w = Open(MakeFile(CEditTests.TempFile())))
            {
                Pick(w, DDT.POINT, 2);
                Pick(w, DDT.SEIRYOKU, 1);
                Assert.Equal(new[] { 2, 1, 0, 0 }, GD.CurSelectedSubData);
                Assert.Equal("地点2", F(w, DDT.POINT, -1).Text);
                Assert.Equal(102, ((HScrollBar)F(w, DDT.POINT, (int)DPOINT.X)).Value);
                Assert.Equal("地点0", ((ComboBox)F(w, DDT.POINT, (int)DPOINT.LINK_1)).SelectedItem);
                Assert.Equal("なし", ((ComboBox)F(w, DDT.SEIRYOKU, 0)).SelectedItem);
                Assert.Equal("独立", F(w, DDT.SEIRYOKU, -1).Text);
            }
        }

        /// <summary>Edits a name, a text, a number, a flag, a position and a link, switches records and comes back.</summary>
        [Fact]
        public void EditsAreKeptWhenSwitchingRecordsAndComingBack()
        {
            using (EditorWindow w = Open(MakeFile(CEditTests.TempFile())))
            {
                Edit(w);
                Pick(w, DDT.POINT, 1);
                Pick(w, DDT.SEIRYOKU, 1);
                Pick(w, DDT.UNIT, 1);
                Assert.Equal("地点1", F(w, DDT.POINT, -1).Text);
                Assert.False(((CheckBox)F(w, DDT.UNIT, (int)DUNIT.ISKIHON)).Checked);
                Assert.Equal("本陣", w.Lists[0].Items[0]);
                AssertEdited();
                Assert.Equal(101, GD.GetInt(DDT.POINT, 1, (int)DPOINT.X));
                Pick(w, DDT.POINT, 0);
                Pick(w, DDT.SEIRYOKU, 0);
                Pick(w, DDT.UNIT, 0);
                AssertShown(w);
            }
        }

        [Fact]
        public void SavedEditsComeBackOnReopen()
        {
            string path = MakeFile(CEditTests.TempFile());
            using (EditorWindow w = Open(path))
            {
                Edit(w);
                w.Menu.MenuItems[0].MenuItems[0].PerformClick();
                Assert.Equal("本陣", w.Lists[0].Items[0]);
            }
            GD.AllData = null;
            using (EditorWindow w = Open(path))
                AssertShown(w);
            AssertEdited();
        }

        /// <summary>The editor saves the game's data as ParamForEdit.cd3; PRIBEVO, started as its Program.Main does, plays with it when init.ini says so.</summary>
        [Fact]
        public void PribevoPlaysWithTheSavedFileWhenInitIniSelectsIt()
        {
            GAMEDATA.P_Data = null;
            GameRunner.Run("004_RendaVia", () =>
            {
                File.Copy("data/obj/Param.cd3", "data/obj/ParamForEdit.cd3");
                using (EditorWindow w = Open("data/obj/ParamForEdit.cd3"))
                {
                    Pick(w, DDT.POINT, 2);
                    F(w, DDT.POINT, -1).Text = "本陣";
                    F(w, DDT.POINT, (int)DPOINT.HATTEN_MAX).Text = "77";
                    w.Menu.MenuItems[0].MenuItems[0].PerformClick();
                }
                File.WriteAllText("data/obj/init.ini", "0\r\n");
                GV.GameStart(640, 480, true, new InitTaskParam(0, 4, 5, 7, 12, 21, 22, 27, 28, 29, 32),
                    new[] { "cr0.png", "Map.png", "cr1.png", "ending.png" }, new InitTaskSetTask(), 1, null, true,
                    "あきかぜのマホウ  (はるかぜのマホウ Custom Version)");
            }, 30, () => GAMEDATA.P_Data != null);
            Assert.Equal("本陣", GAMEDATA.P_Data[2].Name);
            Assert.Equal(77, GAMEDATA.P_Data[2].Hatten_Max);
        }

        static void Edit(EditorWindow w)
        {
            F(w, DDT.POINT, -1).Text = "本陣";
            ((HScrollBar)F(w, DDT.POINT, (int)DPOINT.X)).Value = 1000;
            ((ComboBox)F(w, DDT.POINT, (int)DPOINT.LINK_1)).SelectedItem = "なし";
            F(w, DDT.SEIRYOKU, TEXT).Text = "新しい\r\n説明";
            F(w, DDT.UNIT, (int)DUNIT.COST).Text = "15";
            ((CheckBox)F(w, DDT.UNIT, (int)DUNIT.ISKIHON)).Checked = false;
        }

        static void AssertEdited()
        {
            Assert.Equal("本陣", MD.GetName(DDT.POINT, 0));
            Assert.Equal(1000, MD.GetInt(DDT.POINT, 0, (int)DPOINT.X));
            Assert.Equal(-1, MD.GetInt(DDT.POINT, 0, (int)DPOINT.LINK_1));
            Assert.Equal("新しい\r\n説明", MD.GetString(DDT.SEIRYOKU, 0, TEXT));
            Assert.Equal(15, MD.GetInt(DDT.UNIT, 0, (int)DUNIT.COST));
            Assert.Equal(0, MD.GetInt(DDT.UNIT, 0, (int)DUNIT.ISKIHON));
        }

        static void AssertShown(EditorWindow w)
        {
            Assert.Equal("本陣", F(w, DDT.POINT, -1).Text);
            Assert.Equal(1000, ((HScrollBar)F(w, DDT.POINT, (int)DPOINT.X)).Value);
            Assert.Equal("なし", ((ComboBox)F(w, DDT.POINT, (int)DPOINT.LINK_1)).SelectedItem);
            Assert.Equal("新しい\r\n説明", F(w, DDT.SEIRYOKU, TEXT).Text);
            Assert.Equal("15", F(w, DDT.UNIT, (int)DUNIT.COST).Text);
            Assert.False(((CheckBox)F(w, DDT.UNIT, (int)DUNIT.ISKIHON)).Checked);
        }
    }
}
