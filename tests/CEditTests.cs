/*
 * Checks the CD3Data model and the CEditWindow form of the CEdit editor. Data tests build sets in
 * memory with Field and Entry, where a field's LinkNum names another set by index and an entry
 * holds one string value per field. They then call the model's move, erase and repair methods and
 * compare flat snapshots of names, links and values. A move comes first and its LinkRepair call
 * after it, while an erase calls LinkRepair before the removal, so the repair still sees the old
 * indices. Window tests add controls, show the form, pump messages once and close it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CEdit;
using Xunit;

namespace Tests
{
    public class CEditTests
    {
        /// <summary>
        /// A GUID in "N" form gives each call its own file in the temp folder, so tests do not
        /// share a file; nothing here deletes it.
        /// </summary>
        public static string TempFile()
        {
            return Path.Combine(Path.GetTempPath(), "cedit-" + Guid.NewGuid().ToString("N") + ".cd3");
        }

        /// <summary>
        /// One field description: its format, the index of the set it links to (-1 for none, as
        /// these tests use it) and its initial value as text.
        /// </summary>
        public static CD3Data.SubData Field(string name, CD3Data.DATAFORMAT format, int linknum, string init)
        {
            CD3Data.SubData f = new CD3Data.SubData(name);
            f.Format = format;
            f.LinkNum = linknum;
            f.InitParam = init;
            return f;
        }

        /// <summary>
        /// One entry whose values are given as strings in field order; numbers are stored as text
        /// too, e.g. "300".
        /// </summary>
        public static CD3Data.MainDataSet Entry(string name, params string[] values)
        {
            CD3Data.MainDataSet e = new CD3Data.MainDataSet(name);
            e.Data.AddRange(values);
            return e;
        }

        [Fact]
        public void SaveAndLoadKeepSetsFieldsEntriesMultiLineValuesAndShiftJisNames()
        {
            CD3Data d = new CD3Data();
            // The set names use characters such as ① and ～ that the save encoding must carry.
            d.AddMainData("地点①");
            d.AddMainData("勢力～");
            d.Main_Data[0].SubDataSet.Add(Field("所属", CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT, 1, "-1"));
            d.Main_Data[0].SubDataSet.Add(Field("説明", CD3Data.DATAFORMAT.SUBTEXTBOX, -1, "なし"));
            // The second value has a CRLF inside and the next entry ends with an empty value; both
            // must come back unchanged.
            d.Main_Data[0].MDataSet.Add(Entry("城下町", "1", "一行目\r\n二行目"));
            d.Main_Data[0].MDataSet.Add(Entry("港", "-1", ""));
            d.Main_Data[1].SubDataSet.Add(Field("資産", CD3Data.DATAFORMAT.NUMBERSETTEXTBOX, -1, "0"));
            d.Main_Data[1].MDataSet.Add(Entry("東軍", "300"));
            d.Main_Data[1].MDataSet.Add(Entry("西軍", "12"));
            string path = TempFile();
            d.Save(path);

            CD3Data r = new CD3Data();
            // The reader already holds one set, so a count of 2 after Load shows that loading
            // replaces the sets rather than appending.
            r.AddMainData("前の内容");
            r.Load(path);
            Assert.Equal(2, r.GetMainDataNum());
            Assert.Equal("勢力～", r.GetMainDataName(1));
            CD3Data.SubData f = r.Main_Data[0].SubDataSet[0];
            Assert.Equal(new object[] { CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT, "所属", 1, "-1" }, new object[] { f.Format, f.Name, f.LinkNum, f.InitParam });
            Assert.Equal("なし", r.Main_Data[0].SubDataSet[1].InitParam);
            Assert.Equal(2, r.GetSubDataNum(0));
            Assert.Equal("城下町", r.GetSubDataName(0, 0));
            // The typed getters parse the stored text: set 0, entry 0, value 0 is "1", and set 1,
            // entry 1, value 0 is "12", read back as 12f.
            Assert.Equal(1, r.GetIntData(0, 0, 0));
            Assert.Equal("一行目\r\n二行目", r.GetStringData(0, 0, 1));
            Assert.Equal("", r.GetStringData(0, 1, 1));
            Assert.Equal(12f, r.GetFloatData(1, 1, 0));
            // A '$' in a field's initial value comes back whole.
            r.Main_Data[0].SubDataSet[1].InitParam = "$5";
            r.Save(path);
            r.Load(path);
            Assert.Equal("$5", r.Main_Data[0].SubDataSet[1].InitParam);
            r.Clear();
            Assert.Equal(0, r.GetMainDataNum());
        }

        [Fact]
        public void MenuIsMadeOnlyWhenAskedAndItemsGoWhereTheyArePut()
        {
            CEditWindow w = new CEditWindow(true);
            Assert.Same(w.MMenu, w.Menu);
            // AddMenuItems inserts at the given index: 保存 goes in at 0, 開く at 0 pushes it to 1,
            // and 終了 at 2 lands last, giving 開く, 保存, 終了.
            w.AddMenuItems(0, new MenuItem("保存"));
            w.AddMenuItems(0, new MenuItem("開く"));
            w.AddMenuItems(2, new MenuItem("終了"));
            Assert.Equal(new[] { "開く", "保存", "終了" }, new[] { w.Menu.MenuItems[0].Text, w.Menu.MenuItems[1].Text, w.Menu.MenuItems[2].Text });
            w.Show();
            Application.DoEvents();
            w.Close();
            Assert.Null(new CEditWindow(false).Menu);
        }

        [Fact]
        public void GridsOfSeveralColumnsAreBuiltAndShown()
        {
            CEditWindow w = new CEditWindow(false);
            ListBox pages;
            TextBox pagename;
            w.AddListBox(out pages, 0, 0, 100, 100, null);
            w.AddTextBox(out pagename, 0, 100, 100, 20, false);
            DataGridView_Original o;
            // The returned int is the grid's index in w.Controls.
            int at = w.AddGridView_Original(out o, 100, 0, 300, 200, 3, new[] { "名前", "リンク", "初期値" }, pages, pagename);
            Assert.Same(o.GridView, w.Controls[at]);
            Assert.Equal("リンク", o.GridView.Columns[1].HeaderText);
            DataGridView g;
            w.AddGridView(out g, 100, 200, 300, 200, 2, new[] { "A", "B" });
            // The rows exist before the extra columns are added, so the combo column must fill
            // existing rows with its first item: g[2, 1] is column 2 of row 1. Two columns plus
            // the combo and text columns make 4.
            g.Rows.Add();
            g.Rows.Add();
            w.AddComboBoxToDataGridView(ref g, new[] { "数値", "文字" }, "書式");
            w.AddTextBoxToDataGridView(ref g, "メモ");
            Assert.Equal(4, g.ColumnCount);
            Assert.Equal("数値", g[2, 1].Value);
            Assert.Equal("メモ", g.Columns[3].HeaderText);
            w.Show();
            Application.DoEvents();
            w.Close();
        }

        /// <summary>Sets A, B, C; C's OUT fields link to A, B, C and to nothing.</summary>
        [Fact]
        public void MovingAndErasingSetsRepairsOutLinks()
        {
            CD3Data d = new CD3Data();
            foreach (string n in new[] { "A", "B", "C" }) d.AddMainData(n);
            for (int i = -1; i < 3; i++)
                d.Main_Data[2].SubDataSet.Add(Field("to" + i, CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT, i, "-1"));
            CD3Data.MainData c = d.Main_Data[2];
            // The snapshot reads C's fields through the reference c, so it still finds C after C's
            // index changes.
            Func<int[]> links = () => c.SubDataSet.ConvertAll(f => f.LinkNum).ToArray();

            // Moving the first set up and the last set down change nothing, and the repairs after
            // them (type 1 after a move up, type 2 after a move down) leave every link as it was.
            d.MoveUpMainData(0);
            d.LinkRepair_MainDataMoveOrErase(0, 1);
            d.MoveDownMainData(2);
            d.LinkRepair_MainDataMoveOrErase(2, 2);
            Assert.Equal(new[] { -1, 0, 1, 2 }, links());

            // B moves up past A, and the repair swaps links to 0 and 1: [-1, 0, 1, 2] becomes [-1,
            // 1, 0, 2]. Moving B back down and repairing restores it.
            d.MoveUpMainData(1);
            d.LinkRepair_MainDataMoveOrErase(1, 1);
            Assert.Equal("B", d.GetMainDataName(0));
            Assert.Equal(new[] { -1, 1, 0, 2 }, links());
            d.MoveDownMainData(0);
            d.LinkRepair_MainDataMoveOrErase(0, 2);
            Assert.Equal(new[] { -1, 0, 1, 2 }, links());

            // Type 0 repairs before set 1 is erased: the link to 1 becomes -1 and the link to 2
            // drops to 1, since C moves from index 2 to 1.
            d.LinkRepair_MainDataMoveOrErase(1, 0);
            d.RemoveMainData(1);
            Assert.Same(c, d.Main_Data[1]);
            Assert.Equal(new[] { -1, 0, -1, 1 }, links());
            d.SetMainDataName(1, "新C");
            Assert.Equal("新C", d.GetMainDataName(1));
        }

        /// <summary>Set A's IN field and set B's OUT field (to A) hold entry indices of A.</summary>
        [Fact]
        public void AddingMovingRenamingAndErasingEntriesRepairsInAndOutValues()
        {
            CD3Data d = new CD3Data();
            d.AddMainData("A");
            d.AddMainData("B");
            // A's IN field holds indices of A's own entries, and B's OUT field links to set 0, so
            // B's values are indices of A's entries too.
            d.Main_Data[0].SubDataSet.Add(Field("in", CD3Data.DATAFORMAT.DATALINKTEXTBOX_IN, -1, "-1"));
            d.Main_Data[1].SubDataSet.Add(Field("out", CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT, 0, "-1"));
            d.Main_Data[0].MDataSet.Add(Entry("a0", "-1"));
            d.Main_Data[0].MDataSet.Add(Entry("a1", "0"));
            d.Main_Data[0].MDataSet.Add(Entry("a2", "2"));
            d.Main_Data[1].MDataSet.Add(Entry("b0", "0"));
            d.Main_Data[1].MDataSet.Add(Entry("b1", "2"));
            // 新しいエントリ: 数値の初期値 -1 と SetData_int の値は文字列として読める
            CD3Data.MainDataSet b2 = new CD3Data.MainDataSet("b2");
            b2.AddData(true);
            d.Main_Data[1].MDataSet.Add(b2);
            Assert.Equal(-1, d.GetIntData(1, 2, 0));
            b2.SetData_int(0, 1);
            Assert.Equal("1", d.GetStringData(1, 2, 0));
            Func<string> values = () => string.Join(",", d.Main_Data[0].MDataSet.ConvertAll(e => e.Name + "=" + e.Data[0]))
                + "|" + string.Join(",", d.Main_Data[1].MDataSet.ConvertAll(e => (string)e.Data[0]));
            // Each change to set 0's entries is followed by both repairs: IN values inside A, OUT
            // values in sets linking to A.
            Action<int, int> repair = (e, type) => { d.LinkRepair_SubDataMoveOrErase_In(0, e, type); d.LinkRepair_SubDataMoveOrErase_Out(0, e, type); };

            d.MoveUpSubData(0, 0);
            repair(0, 1);
            d.MoveDownSubData(0, 2);
            repair(2, 2);
            Assert.Equal("a0=-1,a1=0,a2=2|0,2,1", values());

            // a0 moves down past a1, and repair type 2 at 0 swaps values 0 and 1: a1's 0 becomes 1
            // and B's 0,2,1 becomes 1,2,0.
            d.MoveDownSubData(0, 0);
            repair(0, 2);
            Assert.Equal("a1=1,a0=-1,a2=2|1,2,0", values());
            d.MoveUpSubData(0, 2);
            repair(2, 1);
            Assert.Equal("a1=2,a2=1,a0=-1|2,1,0", values());

            d.SetSubDataName(0, 1, "a2'");
            Assert.Equal("a2'", d.GetSubDataName(0, 1));
            // Type 0 runs before entry 0 (a1) is removed: values equal to 0 become -1 and higher
            // ones drop by one, so a2' goes 1→0 and B's 2,1,0 becomes 1,0,-1.
            repair(0, 0);
            d.RemoveSubData(0, 0);
            Assert.Equal("a2'=0,a0=-1|1,0,-1", values());
        }

        [Fact]
        public void MovingAddingAndRemovingFieldsCarriesEachEntrysValues()
        {
            CD3Data d = new CD3Data();
            d.AddMainData("A");
            d.Main_Data[0].SubDataSet.Add(Field("p", CD3Data.DATAFORMAT.NUMBERSETTEXTBOX, -1, "0"));
            d.Main_Data[0].SubDataSet.Add(Field("q", CD3Data.DATAFORMAT.SUBTEXTBOX, -1, ""));
            d.Main_Data[0].MDataSet.Add(Entry("e0", "1", "x"));
            d.Main_Data[0].MDataSet.Add(Entry("e1", "2", "y"));
            // Field names, then each entry's values joined by spaces, so a field swap must also
            // swap the values in every entry.
            Func<string> all = () => string.Join(",", d.Main_Data[0].SubDataSet.ConvertAll(f => f.Name))
                + "|" + string.Join(",", d.Main_Data[0].MDataSet.ConvertAll(e => string.Join(" ", e.Data)));

            // Moving the first field up and the last down change nothing; moving p down swaps
            // names and values, and moving q up swaps them back.
            d.DataFormatMoveUp(0, 0);
            d.DataFormatMoveDown(0, 1);
            Assert.Equal("p,q|1 x,2 y", all());
            d.DataFormatMoveDown(0, 0);
            Assert.Equal("q,p|x 1,y 2", all());
            d.DataFormatMoveUp(0, 1);
            Assert.Equal("p,q|1 x,2 y", all());

            // Adding a field takes two calls: the field goes into the list, then SubDataSizeUp
            // appends its initial value "9" to each entry.
            d.Main_Data[0].SubDataSet.Add(Field("r", CD3Data.DATAFORMAT.NUMBERSETTEXTBOX, -1, "9"));
            d.SubDataSizeUp(0);
            Assert.Equal("p,q,r|1 x 9,2 y 9", all());
            // Removal is split the same way: SubDataSizeDown drops value 1 from each entry and
            // RemoveAt drops field 1, keeping names and values aligned.
            d.SubDataSizeDown(0, 1);
            d.Main_Data[0].SubDataSet.RemoveAt(1);
            Assert.Equal("p,r|1 9,2 9", all());
        }
    }
}
