/*
 * Keeps an editable table document in memory and reads and writes it as a Shift_JIS text file.
 * CD3Data holds a list of MainData. Each MainData has column definitions (SubDataSet) and entries
 * (MDataSet), and each entry's Data list holds one string per column, in column order. The move
 * methods shift a column's definition together with its cells, so the two stay aligned. The
 * LinkRepair methods rewrite link numbers, which are indices into Main_Data or into a MainData's
 * entries, after an item is moved or erased. Load and Save walk down to MainDataSet through the
 * static reader and writer in CD3DataGlobal, so the nested Load and Save calls work only while the
 * outer call has that stream open.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace CEdit
{
    /// <summary>
    /// Static reader and writer shared by the nested Load and Save methods. CD3Data.Load and
    /// CD3Data.Save open them and close and dispose them at the end, so only one load or save can
    /// use them at a time.
    /// </summary>
    public class CD3DataGlobal
    {
        public static StreamReader SR = null;
        public static StreamWriter SW = null;
    }

    public class CD3Data
    {

        /// <summary>
        /// Set to 0 by the constructor and by Clear; no other method here changes it.
        /// </summary>
        public int numDataControl = 0;
        /// <summary>
        /// DATALINKTEXTBOX_OUT columns store indices into this list in LinkNum, so reordering or
        /// removing items here must be paired with LinkRepair_MainDataMoveOrErase.
        /// </summary>
        public List<MainData> Main_Data = null;//メインデータ(Main_Data[0])から

        public CD3Data() 
        {
            Main_Data = new List<MainData>();
            numDataControl = 0;
        }

        public void AddMainData(string name)
        {
            Main_Data.Add(new MainData(name));
        }

        /// <summary>
        /// Removes the item without repairing links. LinkRepair_MainDataMoveOrErase with type 0
        /// must run first, while num is still a valid index for its range check.
        /// </summary>
        public void RemoveMainData(int num) 
        {
            Main_Data.RemoveAt(num);
        }

        /// <summary>
        /// Swaps the item at num with the one above it, and index 0 stays put. Example: with A,B,C
        /// and num 2, C is removed and reinserted at 1, giving A,C,B.
        /// </summary>
        public void MoveUpMainData(int num) 
        {
            if (num == 0) return;
            if (Main_Data.Count == 1) return; 
            MainData md = Main_Data[num];
            Main_Data.RemoveAt( num );
            Main_Data.Insert( num-1 , md );
        }
        /// <summary>
        /// Mirrors MoveUpMainData: the last item stays put, otherwise items num and num+1 swap, so
        /// A,B,C with num 0 gives B,A,C.
        /// </summary>
        public void MoveDownMainData(int num) 
        {
            if (Main_Data.Count-1 == num) return;
            if (Main_Data.Count == 1) return; 
            MainData md = Main_Data[num];
            Main_Data.RemoveAt(num);
            Main_Data.Insert(num + 1, md);
        }

        /// <summary>
        /// Moves an entry, not a column, up one place inside one MainData. Only the entry list
        /// changes, so cells that link to entries need LinkRepair_SubDataMoveOrErase_In and _Out
        /// with type 1. A bad mainnum shows a message box and changes nothing.
        /// </summary>
        public void MoveUpSubData(int mainnum, int subnum)
        {
            if ( mainnum < 0  || mainnum >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("対象のメインデータ番号が異常です：MoveupSubData() メインデータ番号: " + mainnum);
            }
            else
            {
                if (subnum == 0) return;
                if (Main_Data[mainnum].MDataSet.Count == 1) return;
                MainDataSet mds = Main_Data[mainnum].MDataSet[subnum];
                Main_Data[mainnum].MDataSet.RemoveAt(subnum);
                Main_Data[mainnum].MDataSet.Insert(subnum - 1, mds);
            }

         }
        /// <summary>
        /// Moves an entry down one place; the last entry stays put. The matching link repair uses
        /// type 2.
        /// </summary>
        public void MoveDownSubData(int mainnum, int subnum)
        {
            if (mainnum < 0 || mainnum >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("対象のメインデータ番号が異常です：MoveupSubData() メインデータ番号: " + mainnum);
            }
            else
            {
                if (subnum == Main_Data[mainnum].MDataSet.Count - 1) return;
                if (Main_Data[mainnum].MDataSet.Count == 1) return;
                MainDataSet mds = Main_Data[mainnum].MDataSet[subnum];
                Main_Data[mainnum].MDataSet.RemoveAt(subnum);
                Main_Data[mainnum].MDataSet.Insert(subnum + 1, mds);
            }

        }

        /// <summary>
        /// Moves a column up one place. The column's SubData and every entry's cell at the same
        /// index move together, so Data[k] keeps matching SubDataSet[k]. Out-of-range indices show
        /// a message box and return, and the first column stays put.
        /// </summary>
        public void DataFormatMoveUp(int main_num, int form_num)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                System.Windows.Forms.MessageBox.Show("main_num値が異常です：DataFormatMoveUp() main_num = " + main_num);
                return;
            }
            if (form_num < 0 || form_num >= Main_Data[main_num].SubDataSet.Count)
            {
                System.Windows.Forms.MessageBox.Show("form_num値が異常です：DataFormatMoveUp() form_num = " + form_num);
                return;
            }

            if (form_num == 0 || Main_Data[main_num].SubDataSet.Count == 1) return; 
            SubData sd = Main_Data[main_num].SubDataSet[form_num];

            Main_Data[main_num].SubDataSet.RemoveAt(form_num);
            Main_Data[main_num].SubDataSet.Insert(form_num - 1, sd );

            // Example: form_num 2 with columns A,B,C gives A,C,B, and an entry's cells x,y,z
            // become x,z,y.
            for (int i = 0; i < Main_Data[main_num].MDataSet.Count; i++)
            {
                System.Object o = Main_Data[main_num].MDataSet[i].Data[form_num];
                Main_Data[main_num].MDataSet[i].Data.RemoveAt(form_num);
                Main_Data[main_num].MDataSet[i].Data.Insert(form_num - 1, o);                
            }
        }

        /// <summary>
        /// Moves a column down one place, keeping the cells aligned as in DataFormatMoveUp; the
        /// last column stays put.
        /// </summary>
        public void DataFormatMoveDown(int main_num, int form_num)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("main_num値が異常です：DataFormatMoveUp() main_num = " + main_num);
                return;
            }
            if (form_num < 0 || form_num >= Main_Data[main_num].SubDataSet.Count)
            {
                 System.Windows.Forms.MessageBox.Show("form_num値が異常です：DataFormatMoveUp() form_num = " + form_num);
                return;
            }

            if (form_num == Main_Data[main_num].SubDataSet.Count - 1 || Main_Data[main_num].SubDataSet.Count == 1) return; 

            SubData sd = Main_Data[main_num].SubDataSet[form_num];

            Main_Data[main_num].SubDataSet.RemoveAt(form_num);
            Main_Data[main_num].SubDataSet.Insert(form_num + 1, sd );

            for (int i = 0; i < Main_Data[main_num].MDataSet.Count; i++)
            {
                System.Object o = Main_Data[main_num].MDataSet[i].Data[form_num];
                Main_Data[main_num].MDataSet[i].Data.RemoveAt(form_num);
                Main_Data[main_num].MDataSet[i].Data.Insert(form_num + 1, o);                
            }
        }

        //<parameter><value></value></parameter>の見た目　<value>のSetなど
        public void SubDataSizeUp(int main_num)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("main_num値が異常です：SubDataSizeUp() main_num = " + main_num);
                return;
            }

            // Appends one cell to every entry, filled with the InitParam of the last column, so
            // the new SubData must already be added to SubDataSet. If SubDataSet is empty and
            // there is at least one entry, the index -1 throws.
            for (int i = 0; i < Main_Data[main_num].MDataSet.Count; i++)
            {
                Main_Data[main_num].MDataSet[i].Data.Add(Main_Data[main_num].SubDataSet[ Main_Data[main_num].SubDataSet.Count - 1].InitParam);
            }
        }

        //<parameter><value></value></parameter>の見た目　<value>のSetなど
        public void SubDataSizeDown(int main_num, int format_num)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("main_num値が異常です：SubDataSizeDown() main_num = " + main_num);
                return;
            }

            // Removes the cell at format_num from every entry. format_num is not range-checked
            // here, and this method does not touch SubDataSet, so keeping the columns aligned also
            // needs the matching SubData removed.
            for (int i = 0; i < Main_Data[main_num].MDataSet.Count; i++)
            {
                Main_Data[main_num].MDataSet[i].Data.RemoveAt(format_num);
            }
        }
        /// <summary>
        /// Type 0 is erase, 1 is a move up from main_num, and 2 is a move down. A move swaps two
        /// adjacent set indices, so links to either one are swapped. Erase runs before the RemoveAt.
        /// </summary>
        public void LinkRepair_MainDataMoveOrErase(int main_num, int type)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("main_num値が異常です：LinkRepair_MainDataMoveOrErase() main_num = " + main_num);
                return;
            }

            // A move repairs links only when a neighbour exists: type 1 at index 0 and type 2 at
            // the last index do nothing, just as MoveUpMainData and MoveDownMainData do nothing
            // there.
            switch (type)
            {
                case 0:
                   LinkDeleteMainData(main_num);
                   break;
                case 1:
                    if (main_num == 0) break;
                    LinkRepairMainData(main_num - 1, main_num);
                    break;
                case 2:
                    if (main_num == Main_Data.Count - 1) break;
                    LinkRepairMainData( main_num, main_num + 1);
                    break;
                default :
                     System.Windows.Forms.MessageBox.Show( "登録されていない処理です：LinkRepair_MainDataMoveOrErase()" );
                    break;
            }
        }

        /// <summary>
        /// Swaps the two indices in the LinkNum of every DATALINKTEXTBOX_OUT column of every
        /// MainData. Example: moving item 3 up passes 2 and 3, so links to 2 become 3 and links to
        /// 3 become 2; other links and -1 are unchanged.
        /// </summary>
        private void LinkRepairMainData(int main_data1, int main_data2)
        {
            for ( int main = 0 ; main < Main_Data.Count; main++ )
            {
                for (int sub = 0; sub < Main_Data[main].SubDataSet.Count; sub++)
                {
                    if (Main_Data[main].SubDataSet[sub].Format == DATAFORMAT.DATALINKTEXTBOX_OUT)
                    {
                        if (Main_Data[main].SubDataSet[sub].LinkNum == main_data1)
                            Main_Data[main].SubDataSet[sub].LinkNum = main_data2;
                        else if(Main_Data[main].SubDataSet[sub].LinkNum == main_data2)
                            Main_Data[main].SubDataSet[sub].LinkNum = main_data1;
                    }
                }
            }
        }

        /// <summary>
        /// Links to the erased set index are cleared to -1, and links to higher indices move down
        /// by one.
        /// </summary>
        private void LinkDeleteMainData(int del_data)
        {
            for (int main = 0; main < Main_Data.Count; main++)
            {
                for (int sub = 0; sub < Main_Data[main].SubDataSet.Count; sub++)
                {
                    if (Main_Data[main].SubDataSet[sub].Format == DATAFORMAT.DATALINKTEXTBOX_OUT)
                    {
                        // Example: with del_data 2, a link of 2 becomes -1, a link of 5 becomes 4,
                        // and links of 0, 1 and -1 stay as they are.
                        if (Main_Data[main].SubDataSet[sub].LinkNum == del_data)
                        {
                            Main_Data[main].SubDataSet[sub].LinkNum = -1;
                        }
                        else if (Main_Data[main].SubDataSet[sub].LinkNum > del_data) Main_Data[main].SubDataSet[sub].LinkNum--;
                    }
                }
            }
        }

        /// <summary>
        /// Repairs the DATALINKTEXTBOX_IN cells of main_num after its entry sub_data is erased
        /// (type 0), moved up (1) or moved down (2). These cells hold entry indices of the same
        /// MainData. Type 1 on the first entry and type 2 on the last do nothing.
        /// </summary>
        public void LinkRepair_SubDataMoveOrErase_In(int main_num, int sub_data, int type)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("main_num値が異常です：LinkRepair_SubDataMoveOrErase() main_num = " + main_num);
                return;
            }

            // MainData is a class, so maindata refers to the stored object and the edits land in
            // Main_Data[main_num].
            MainData maindata = Main_Data[main_num];
            switch (type)
            {
                case 0:
                   LinkDelete_In(ref maindata, sub_data);
                   break;
                case 1:
                    if (sub_data == 0) break;
                    LinkRepair_In(ref maindata, sub_data - 1, sub_data);
                    break;
                case 2:
                    if (sub_data == maindata.MDataSet.Count - 1) break;
                    LinkRepair_In(ref maindata, sub_data, sub_data + 1);
                    break;
                default :
                     System.Windows.Forms.MessageBox.Show("登録されていない処理です：LinkRepair_SubDataMoveOrErase()");
                    break;
            }
        }

        /// <summary>
        /// Repairs the cells of every DATALINKTEXTBOX_OUT column, in any MainData, whose LinkNum
        /// equals main_num, because those cells hold entry indices of main_num. The type values and
        /// the edge cases match LinkRepair_SubDataMoveOrErase_In.
        /// </summary>
        public void LinkRepair_SubDataMoveOrErase_Out(int main_num, int sub_data, int type)
        {
            if (main_num < 0 || main_num >= Main_Data.Count)
            {
                 System.Windows.Forms.MessageBox.Show("main_num値が異常です：LinkRepair_SubDataMoveOrErase() main_num = " + main_num);
                return;
            }

            switch (type)
            {
                case 0:
                     LinkDelete_Out(main_num, sub_data);
                    break;
                case 1:
                     if (sub_data == 0) break;
                     LinkRepair_Out(main_num,sub_data - 1, sub_data);
                    break;
                case 2:
                     if (sub_data == Main_Data[main_num].MDataSet.Count - 1) break;
                     LinkRepair_Out(main_num, sub_data, sub_data + 1);
                    break;
                default :
                     System.Windows.Forms.MessageBox.Show("登録されていない処理です：LinkRepair_SubDataMoveOrErase()");
                    break;
            }
        }

        /// <summary>
        /// Swaps sub_data1 and sub_data2 in every DATALINKTEXTBOX_IN cell of maindata. Each such
        /// cell must hold an integer string, or int.Parse throws. A cell of -1 never matches,
        /// because both indices are at least 0 when the public method calls this.
        /// </summary>
        private void LinkRepair_In( ref MainData maindata , int sub_data1,int sub_data2)
        {
            for (int i = 0; i < maindata.SubDataSet.Count; i++)
            {
                if (maindata.SubDataSet[i].Format == DATAFORMAT.DATALINKTEXTBOX_IN)
                {
                    for (int content = 0; content < maindata.MDataSet.Count; content++)
                    {
                        int num = int.Parse((string)maindata.MDataSet[content].Data[i]);
                        if (num == sub_data1) maindata.MDataSet[content].Data[i] = sub_data2.ToString();
                        else if (num == sub_data2) maindata.MDataSet[content].Data[i] = sub_data1.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the swap from LinkRepair_In to OUT columns in any MainData that link to
        /// main_num. Columns that link elsewhere are skipped, because their numbers refer to other
        /// MainData.
        /// </summary>
        private void LinkRepair_Out( int main_num, int sub_data1, int sub_data2)
        {
            for (int main = 0; main < Main_Data.Count; main++)
            {
                for (int sub = 0; sub < Main_Data[main].SubDataSet.Count; sub++)
                {
                    if (Main_Data[main].SubDataSet[sub].Format !=  DATAFORMAT.DATALINKTEXTBOX_OUT ) continue;
                    if (Main_Data[main].SubDataSet[sub].LinkNum != main_num) continue;
                    for (int content = 0; content < Main_Data[main].MDataSet.Count; content++)
                    {
                        int num = int.Parse((string)Main_Data[main].MDataSet[content].Data[sub]);
                        if (num == sub_data1) Main_Data[main].MDataSet[content].Data[sub] = sub_data2.ToString();
                        else if (num == sub_data2) Main_Data[main].MDataSet[content].Data[sub] = sub_data1.ToString();
                    }
                }
            }
        }

        private void LinkDelete_In ( ref MainData maindata, int del_data )
        {
           for( int i = 0 ; i< maindata.SubDataSet.Count; i++)
           {
              if( maindata.SubDataSet[i].Format == DATAFORMAT.DATALINKTEXTBOX_IN )
              {
                   for( int content = 0; content < maindata.MDataSet.Count; content++)
                   {
                      int num = int.Parse( (string)maindata.MDataSet[content].Data[i]);
                      // Values equal to the erased entry index become "-1", and higher ones move down. The
                      // same "-1" is the no-link value used by SubData.InitParam.
                      if( num == del_data ) maindata.MDataSet[content].Data[i] = "-1";
                      else if( num > del_data ) maindata.MDataSet[content].Data[i] = (num - 1).ToString();
                   }
              }
           }
        }

        /// <summary>
        /// Erase counterpart of LinkRepair_Out: in OUT columns linking to main_num, a value equal
        /// to del_data becomes "-1" and higher values drop by one. Example: with del_data 1, the
        /// values 1, 2 and 0 become -1, 1 and 0.
        /// </summary>
        private void LinkDelete_Out(int main_num, int del_data)
        {
            for (int main = 0; main < Main_Data.Count; main++)
            {
                for (int sub = 0; sub < Main_Data[main].SubDataSet.Count; sub++)
                {
                    if (Main_Data[main].SubDataSet[sub].Format != DATAFORMAT.DATALINKTEXTBOX_OUT)
                        continue;

                    if (Main_Data[main].SubDataSet[sub].LinkNum != main_num)
                        continue;

                    for (int content = 0; content < Main_Data[main].MDataSet.Count; content++)
                    {
                        int num = int.Parse((string)Main_Data[main].MDataSet[content].Data[sub]);
                        if (num == del_data) Main_Data[main].MDataSet[content].Data[sub] = "-1";
                        else if (num > del_data) Main_Data[main].MDataSet[content].Data[sub] = (num - 1).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Removes one entry by index. subnum is not range-checked, and link cells that point at
        /// entries are left unchanged, so the type 0 link repairs are needed for them.
        /// </summary>
        public void RemoveSubData(int mainnum,int subnum)
        {
           if(mainnum < 0 || Main_Data.Count <= mainnum )
           {
                System.Windows.Forms.MessageBox.Show("メインデータ番号が異常です：RemoveSubData() mainnum =" + mainnum + ", subnum = " + subnum);
               return;
           }

           Main_Data[mainnum].MDataSet.RemoveAt(subnum);
        }

        public int GetMainDataNum()
        {
            return Main_Data.Count;
        }
        /// <summary>
        /// These accessors cast the cell to string, so a cell that is not a string throws
        /// InvalidCastException. GetIntData and GetFloatData also throw FormatException on text
        /// that is not a number, and float.Parse follows the current culture.
        /// </summary>
        public int GetIntData(int main_num, int sub_num, int content_num)
        {
            return int.Parse((string)Main_Data[main_num].MDataSet[sub_num].Data[content_num]);
        }
        public string GetStringData(int main_num, int sub_num, int content_num)
        {
            return (string)Main_Data[main_num].MDataSet[sub_num].Data[content_num];
        }
        public float GetFloatData(int main_num, int sub_num, int content_num)
        {
            return float.Parse((string)Main_Data[main_num].MDataSet[sub_num].Data[content_num]);
        }
        public int GetSubDataNum(int maindatanum)
        {
            return Main_Data[maindatanum].MDataSet.Count;
        }

        /// <summary>
        /// Drops all data by replacing the list; any other reference to the old list still sees its
        /// contents.
        /// </summary>
        public void Clear()
        {
            Main_Data = new List<MainData>();
            numDataControl = 0;
        }

        /// <summary>
        /// Reads the layout that Save writes: a count line, that many MainData names, a separator
        /// line, then each MainData body in the same order.
        /// </summary>
        public void Load( string path )
        {
            Clear();
            CD3DataGlobal.SR = new StreamReader(path, System.Text.Encoding.GetEncoding("shift_jis")); 

            // If the first line is missing or not a number, int.Parse throws here, after Clear has
            // already dropped the previous data.
            int num = int.Parse(CD3DataGlobal.SR.ReadLine());

            Main_Data = new List<MainData>();
            for( int i = 0 ; i < num; i++) 
            {
                 Main_Data.Add(new MainData(CD3DataGlobal.SR.ReadLine()));
            }
            // Skips the "--1" separator line without checking its text.
            CD3DataGlobal.SR.ReadLine();

            for( int i = 0; i < num; i++) 
            {
                Main_Data[i].Load();                
            }
            CD3DataGlobal.SR.Close();
            CD3DataGlobal.SR.Dispose();
        }

        /// <summary>
        /// Overwrites the file, since append is false. The layout mirrors Load: count, names,
        /// "--1", then each MainData.Save, which writes its name again.
        /// </summary>
        public void Save(string path)
        {
            CD3DataGlobal.SW = new StreamWriter(path, false, System.Text.Encoding.GetEncoding("shift_jis"));

            CD3DataGlobal.SW.WriteLine(Main_Data.Count.ToString());
            for (int i = 0; i < Main_Data.Count; i++)
            {
                CD3DataGlobal.SW.WriteLine(Main_Data[i].GetName());                
            }
            CD3DataGlobal.SW.WriteLine("--1");
            for( int i = 0;i < Main_Data.Count; i++)
            {
                Main_Data[i].Save();                
            }
            CD3DataGlobal.SW.Close();
            CD3DataGlobal.SW.Dispose();
        }
        public string GetMainDataName(int main_num)
        {
            return Main_Data[main_num].GetName();
        }
        public string GetSubDataName(int main_num, int sub_num)
        {
            return Main_Data[main_num].MDataSet[sub_num].Name;
        }

        public void SetMainDataName(int main_num,string name)
        {
            Main_Data[main_num].Name = name;
        }
        public void SetSubDataName(int main_num, int sub_num, string name)
        {
            Main_Data[main_num].MDataSet[sub_num].Name = name;
        }

        /// <summary>
        /// Column kinds, stored as integers in the file. Only the two link kinds get special
        /// handling here. For DATALINKTEXTBOX_OUT, LinkNum names a Main_Data index and the cells
        /// hold entry indices of that MainData. For DATALINKTEXTBOX_IN, the cells hold entry
        /// indices of the MainData that owns the column.
        /// </summary>
        public enum DATAFORMAT
        {
            NOSET = 0,
            MAINTEXTBOX = 1, //タイトルなどに使われるテキストボックス 番号をあたえられるデータの本体
            SUBTEXTBOX = 2,   //<parameter name=""＞<value>name</value></parameter>みたいなとこに使われるデータ
            NUMBERSETTEXTBOX = 3,  //<parameter name=""＞<value>10</value></parameter>みたいなとこに使われるデータ SetNumberData
            DATALINKTEXTBOX_OUT = 4,//メインデータのリンク番号を指定する。
            DATALINKTEXTBOX_IN = 5//リンクされたデータ
        }

        /// <summary>
        /// Base class for MainData, SubData and MainTextBox that holds the name and the column
        /// kind; its Dispose body is empty.
        /// </summary>
        public class DataFormat : IDisposable
        {
            public int ControlNum = -1;
            public String Name = "";
            public DATAFORMAT Format = DATAFORMAT.NOSET;

            public DataFormat()
            {
                Name = "";
                ControlNum = -1;
            }

            public string GetName()
            {
                return Name;
            }
            #region IDisposable メンバ

            public void Dispose()
            {
            }

            #endregion
        }

        /// <summary>
        /// One table: SubDataSet holds the columns, MDataSet holds the entries, and each entry's
        /// Data is indexed by column position.
        /// </summary>
        public class MainData : DataFormat
        {
            public List<SubData> SubDataSet = null;
            public List<MainDataSet> MDataSet = null;

            public MainData(string name)
            {
                Name = name;
                SubDataSet = new List<SubData>();
                MDataSet = new List<MainDataSet>();
            }
            /// <summary>
            /// Writes the name, the column count, one line per column, "--2", the entry count, then
            /// each entry; Load reads these back in exactly this order.
            /// </summary>
            public void Save()
            {
                CD3DataGlobal.SW.WriteLine(GetName());

                int size = SubDataSet.Count;
                CD3DataGlobal.SW.WriteLine(size.ToString());
                for (int i = 0; i < size; i++)
                {
                    SubDataSet[i].Save();
                }
                CD3DataGlobal.SW.WriteLine("--2");

                CD3DataGlobal.SW.WriteLine(MDataSet.Count.ToString());
                for (int i = 0; i < MDataSet.Count; i++)
                {
                    MDataSet[i].Save();
                }
            }

            public void Load()
            {
                // This name line is read only to move the reader forward; the name was already set
                // from the header list read by CD3Data.Load.
                string str = CD3DataGlobal.SR.ReadLine();

                str = CD3DataGlobal.SR.ReadLine();
                int num = int.Parse(str);

                SubDataSet = new List<SubData>();
                for (int i = 0; i < num; i++)
                {
                    SubDataSet.Add(new SubData(""));
                    SubDataSet[i].Load();
                }
                // Skips the "--2" separator line.
                CD3DataGlobal.SR.ReadLine();

                int num2 = int.Parse(CD3DataGlobal.SR.ReadLine());
                MDataSet = new List<MainDataSet>(num2);
                for (int i = 0; i < num2; i++)
                {
                    MDataSet.Add(new MainDataSet(""));
                    MDataSet[i].Load();
                }
            }
        }

        public class SubData : DataFormat
        {
            public int LinkNum = -1; // DATALINKTEXTBOXの時のデータリンク番号を指定する　他データのサブデータはInitParamと共に存在する
            public String InitParam = "-1";   //サブデータの初期数値　Link時には-1が入っている

            public SubData( String name )
            {
                LinkNum = -1;
                Name = name;
            }

            public void SetName( String name )
            {
                Name = name;
            }

            public void Save()
            {
                // The line has four '$'-separated fields: format number, name, link index and
                // initial value. Load splits the line into at most four fields, so a '$' inside the
                // value is kept; a '$' inside the name shifts the fields.
                CD3DataGlobal.SW.WriteLine(((int)Format).ToString() + "$" + GetName() + "$" + LinkNum.ToString() + "$" + InitParam);
            }

            /// <summary>
            /// A line with fewer than three '$' gives fewer than four fields, and indexing strarr
            /// then throws IndexOutOfRangeException.
            /// </summary>
            public void Load()
            {
                string str = CD3DataGlobal.SR.ReadLine();
                string[] strarr = str.Split(new char[] { '$' }, 4);
                Format = (CD3Data.DATAFORMAT)int.Parse(strarr[0]);
                Name = strarr[1];
                LinkNum = int.Parse(strarr[2]);
                InitParam = strarr[3];
            }

        }

        /// <summary>
        /// One entry: a name plus one cell per column of its MainData, each cell stored as a
        /// string.
        /// </summary>
        public class MainDataSet : IDisposable
        {
            public String Name = "";
            public List<Object> Data = null;

            public MainDataSet(string name)
            {
                Name = name;
                Data = new List<Object>();
            }

            /// <summary>
            /// Appends a blank cell: "-1" when isnumber is true, otherwise an empty string.
            /// </summary>
            public void AddData(bool isnumber)
            {
                if (isnumber)
                {
                    Data.Add((-1).ToString());
                }
                else
                {
                    Data.Add("");
                }
            }

            public void SetData_int(int num, int setnumdata)
            {
                Data[num] = setnumdata.ToString();
            }

            public void SetData_string(int num, string setstringdata)
            {
                Data[num] = setstringdata;
            }

            public void Save()
            {
                CD3DataGlobal.SW.WriteLine(Name);

                CD3DataGlobal.SW.WriteLine(Data.Count);
                for (int i = 0; i < Data.Count; i++)
                    CD3DataGlobal.SW.WriteLine(Data[i].ToString() + "@k");

                CD3DataGlobal.SW.WriteLine("--3");
            }

            public void Load()
            {
                Name = CD3DataGlobal.SR.ReadLine();
                int num = int.Parse(CD3DataGlobal.SR.ReadLine());
                Data = new List<object>();
                for (int i = 0; i < num; i++)
                {
                    string str = "";
                    string str2 = "";
                    // Lines are joined until one ends with "@k". Example: a cell "a", newline, "b"
                    // is written as the lines "a" and "b@k" and read back as "a\r\nb". A text line
                    // that itself ends in "@k" ends the cell early. At end of file ReadLine
                    // returns null, and EndsWith then throws.
                    while (true)
                    {
                        str2 = CD3DataGlobal.SR.ReadLine();
                        if (str2.EndsWith("@k"))
                        {
                            str += str2.Substring(0, str2.Length - 2);
                            Data.Add(str);
                            break;
                        }
                        else
                            str = str + str2 + "\r\n";
                    }
                }
                // Skips the "--3" line.
                CD3DataGlobal.SR.ReadLine();
            }
            #region IDisposable メンバ

            public void Dispose()
            {
            }

            #endregion
        }

        /// <summary>
        /// Column definition whose kind is preset to MAINTEXTBOX.
        /// </summary>
        public class MainTextBox : DataFormat
        {

            public MainTextBox()
            {
                Format = DATAFORMAT.MAINTEXTBOX;
            }
        }

    }
}
