/*
 * Builds one column per main data set, 250 pixels apart, each with a name list, a name box and one
 * control per sub-field. Every control is tied to its field through a DataLinker. ListClick and
 * SaveClick pass the copying between controls and data to the linkers. SaveClick then relabels
 * each list's current entry and saves the whole data set to the path given at start.
 * GD.CurSelectedSubData holds the current record of each column, indexed like Lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CEdit;
using RendaVia;

namespace EditorForPRIBEVO
{
    /// <summary>
    /// データの種類(DDT)ごとに、データ名のリストと各項目のコントロールを一列に並べる窓
    /// </summary>
    public class EditorWindow : CEditWindow
    {
        public string DataPath = "";
        public ListBox[] Lists = null;
        public List<DataLinker> Linkers = new List<DataLinker>();

        public EditorWindow(string path) : base(true)
        {
            DataPath = path;
            Text = "EditorForPRIBEVO  " + path;
            ClientSize = new System.Drawing.Size(1010, 610);
            AddMenuItems(0, new MenuItem("ファイル", new MenuItem[] { new MenuItem("保存", SaveClick) }));

            // Columns sit at x = 10 + 250i, so column 2 starts at x 510.
            int setnum = GD.AllData.GetMainDataNum();
            // The selection array is allocated here, so its entries start at 0, matching the first
            // display below.
            GD.CurSelectedSubData = new int[setnum];
            Lists = new ListBox[setnum];
            for (int i = 0; i < setnum; i++)
            {
                int x = 10 + 250 * i;
                AddLabel(x, 5, 240, 20, GD.AllData.GetMainDataName(i));
                AddListBox(out Lists[i], x, 25, 240, 150, ListClick);
                for (int k = 0; k < GD.GetDataNum((DDT)i); k++)
                    Lists[i].Items.Add(GD.GetName((DDT)i, k));

                TextBox name;
                AddLabel(x, 180, 110, 20, "名前");
                AddTextBox(out name, x + 110, 180, 130, 20, false);
                // The name box is linked with sub-number -1, apart from the sub-fields, which use
                // 0 upward.
                Linkers.Add(new DataLinker((DDT)i, -1, name));
                for (int j = 0; j < GD.AllData.Main_Data[i].SubDataSet.Count; j++)
                {
                    AddLabel(x, 204 + 24 * j, 110, 20, GD.AllData.Main_Data[i].SubDataSet[j].Name);
                    // Rows step 24 pixels from y 204, so sub-field 3 sits at y 276.
                    Linkers.Add(new DataLinker((DDT)i, j, AddField(i, j, x + 110, 204 + 24 * j)));
                }
            }
            // 最初は各リストの0番を表示する
            foreach (DataLinker l in Linkers)
                l.SetDataToForm((int)l.MainNum, 0);
        }

        /// <summary>
        /// 項目の書式からコントロールを作る。フラグはCheckBox、マップ上の座標はHScrollBar、リンクはComboBox(最後は「なし」=-1)
        /// </summary>
        Control AddField(int i, int j, int x, int y)
        {
            CD3Data.SubData sd = GD.AllData.Main_Data[i].SubDataSet[j];
            if (i == (int)DDT.UNIT && j == (int)DUNIT.ISKIHON)
            {
                CheckBox check = new CheckBox();
                check.SetBounds(x, y, 130, 20);
                Controls.Add(check);
                return check;
            }
            if (i == (int)DDT.POINT && (j == (int)DPOINT.X || j == (int)DPOINT.Y))
            {
                HScrollBar bar = new HScrollBar();
                bar.SetBounds(x, y, 130, 20);
                // A scroll bar's highest reachable value is Maximum - LargeChange + 1, so this
                // makes 1023 reachable; with the default LargeChange of 10, Maximum becomes 1032.
                bar.Maximum = 1023 + bar.LargeChange - 1;
                Controls.Add(bar);
                return bar;
            }
            // DATALINKTEXTBOX_IN links to the same main set i and DATALINKTEXTBOX_OUT links to
            // sd.LinkNum; any other format gives -1 and falls through to a text box.
            int link = sd.Format == CD3Data.DATAFORMAT.DATALINKTEXTBOX_IN ? i : sd.Format == CD3Data.DATAFORMAT.DATALINKTEXTBOX_OUT ? sd.LinkNum : -1;
            if (link != -1)
            {
                ComboBox combo;
                AddComboBox(out combo, x, y, 130, 20);
                for (int k = 0; k < GD.AllData.GetSubDataNum(link); k++)
                    combo.Items.Add(GD.AllData.GetSubDataName(link, k));
                // The extra entry's index equals the linked set's name count, because it is added
                // after all the names.
                combo.Items.Add("なし");
                return combo;
            }
            TextBox text;
            // The last argument is true only for the SUBTEXTBOX format.
            AddTextBox(out text, x, y, 130, 20, sd.Format == CD3Data.DATAFORMAT.SUBTEXTBOX);
            return text;
        }

        void ListClick(object sender, EventArgs e)
        {
            // The sender's position in Lists is also its DDT number.
            int listnum = Array.IndexOf(Lists, sender);
            int rec = Lists[listnum].SelectedIndex;
            // SelectedIndex is -1 when nothing is selected, and then nothing is changed.
            if (rec == -1) return;
            // old is read before the selection changes, so the relabel below targets the record
            // just left.
            int old = GD.CurSelectedSubData[listnum];
            // 前のデータに書き戻してから新しいデータを表示し、その後で選択番号を変える
            foreach (DataLinker l in Linkers)
                l.ListClickFunc(listnum, rec);
            GD.CurSelectedSubData[listnum] = rec;
            // Relabelling from GD.GetName makes the list show whatever name that record now holds.
            Lists[listnum].Items[old] = GD.GetName((DDT)listnum, old);
        }

        void SaveClick(object sender, EventArgs e)
        {
            // Only the selected record of each column is taken from the form before saving.
            foreach (DataLinker l in Linkers)
                l.SetDataToDataSet(l.MainNum, GD.CurSelectedSubData[(int)l.MainNum]);
            for (int i = 0; i < Lists.Length; i++)
                Lists[i].Items[GD.CurSelectedSubData[i]] = GD.GetName((DDT)i, GD.CurSelectedSubData[i]);
            GD.AllData.Save(DataPath);
        }
    }
}
