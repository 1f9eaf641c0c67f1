/*
 * Keeps the save-slot table and two unlock flags mirrored in save/main.sav, a Shift_JIS text file.
 * The constructor loads the file, and IsDataUse, GetContinueNum and the flag getters read the
 * in-memory copy. Update and Delete change one slot and rewrite the whole file from memory, while
 * the two SetOK methods patch a single flag line in the file. The layout is one hard-mode flag
 * line, one added-scenario flag line, then one count@text line per slot, where text is nodata for
 * an empty slot.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Jalvirix
{
    public class SAVESYSTEM
    {
        private int NumData = 0;
        private bool[] IsUse = null;
        private String[] DateInfo = null;
        /// <summary>
        /// A counter for each slot; Update either increments it or copies it from another slot.
        /// </summary>
        private int[] ContinueNum = null;
        private bool IsHardOK;
        private bool IsAddScenario = false;


        public SAVESYSTEM(int numdata)
        {
            StreamReader sr;
            String word = "";
            String[] Array = null;
            int x;

            NumData = numdata;

            IsUse = new bool[NumData];
            DateInfo = new String[NumData];
            ContinueNum = new int[NumData];

            for (int i = 0; i < NumData; i++)
            {
                IsUse[i] = false;
                DateInfo[i] = "";
                ContinueNum[i] = 0;
            }


            sr = new StreamReader("save/main.sav", Encoding.GetEncoding("shift_jis"));
            // int.Parse throws on a non-numeric line, and any nonzero value counts as true.
            x = int.Parse(sr.ReadLine());
            if (x == 0) IsHardOK = false;
            else IsHardOK = true;
            x = int.Parse(sr.ReadLine());
            if (x == 0) IsAddScenario = false;
            else IsAddScenario = true;

            for (int i = 0; i < NumData; i++)
            {
                // The file must hold at least NumData slot lines. A missing line makes ReadLine
                // return null so that Split throws, and a line without '@' fails on Array[1].
                word = sr.ReadLine();
                Array = word.Split('@');
                if (Array[1] == "nodata")
                {
                    ContinueNum[i] = int.Parse(Array[0]);
                    IsUse[i] = false;
                    // Empty slots get this placeholder text, but IsDataUse returns its own text
                    // for them.
                    DateInfo[i] = "New Data";
                }
                else
                {
                    ContinueNum[i] = int.Parse(Array[0]);
                    IsUse[i] = true;

                    DateInfo[i] = Array[1];
                }

            }
            sr.Close();
        }
        public bool IsHardModeOK()
        {
            return IsHardOK;
        }
        public bool IsScenario()
        {
            return IsAddScenario;
        }
        public String IsDataUse(int num)
        {
            if (num >= NumData || num < 0)
            {
                MessageBox.Show("数字が異常です:SAVESYSTEM:IsDataUse");
            }

            if (IsUse[num])
            {
                return DateInfo[num];
            }
            else
            {
                return "New Game";
            }
        }
        public void SetOKHardMode()
        {
            List<String> MainDateList = new List<String>();
            String Word ="";
            StreamReader sr = new StreamReader("save/main.sav", Encoding.GetEncoding("shift_jis"));
            while (true)
            {
                Word = sr.ReadLine();
                if (Word == null || Word == "") break;

                MainDateList.Add(Word);
            }
            sr.Close();
            sr.Dispose();
            StreamWriter sw = new StreamWriter("save/main.sav", false, Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < MainDateList.Count; i++)
            {
                if (i == 0) sw.WriteLine("1");
                else sw.WriteLine(MainDateList[i]);
            }
            sw.Close();
            sr.Dispose();
            IsHardOK = true;
        }
        public void SetOKAddScenario()
        {
            List<String> MainDateList = new List<String>();
            String Word = "";
            StreamReader sr = new StreamReader("save/main.sav", Encoding.GetEncoding("shift_jis"));
            while (true)
            {
                Word = sr.ReadLine();
                if (Word == null || Word == "") break;

                MainDateList.Add(Word);
            }
            sr.Close();
            sr.Dispose();
            StreamWriter sw = new StreamWriter("save/main.sav", false, Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < MainDateList.Count; i++)
            {
                if (i == 1) sw.WriteLine("1");
                else sw.WriteLine(MainDateList[i]);
            }
            sw.Close();
            sr.Dispose();
            IsAddScenario = true;
        }
        public int GetContinueNum(int num)
        {
            return ContinueNum[num];
        }
        public void Update(int changedatanum,bool iscontinue,int currentdatanum)
        {
            // With iscontinue true, this slot counts one more. With false, it copies the counter
            // of slot currentdatanum; for example, saving into slot 2 from slot 0, whose counter
            // is 5, gives slot 2 a counter of 5.
            if (iscontinue)ContinueNum[changedatanum]++;
            else ContinueNum[changedatanum] = ContinueNum[currentdatanum];

            DateTime CurrentDate = DateTime.Now;

            IsUse[changedatanum] = true;
            String Mes3 = "";

            // The text has the form month/day hour:minute. A one-digit month adds a space before
            // the hour, and minutes under 10 get a leading zero, so 7 minutes shows as :07. The
            // day and the hour are not padded.
            if (CurrentDate.Month >= 10) Mes3 = "";
            else Mes3 = " ";

            if (CurrentDate.Minute < 10)
            {
                DateInfo[changedatanum] = CurrentDate.Month.ToString() + "/" + CurrentDate.Day.ToString() + " " + Mes3 + CurrentDate.Hour.ToString() + ":0" + CurrentDate.Minute.ToString();
            }
            else
            {
                DateInfo[changedatanum] = CurrentDate.Month.ToString() + "/" + CurrentDate.Day.ToString() + " " + Mes3 + CurrentDate.Hour.ToString() + ":" + CurrentDate.Minute.ToString();
            }


            StreamWriter sw = new StreamWriter("save/main.sav", false, System.Text.Encoding.GetEncoding("shift_jis"));

            // Written in the same layout the constructor reads, so unused slots go out as nodata
            // and load back as empty.
            sw.WriteLine(IsHardOK ? "1" : "0");
            sw.WriteLine(IsAddScenario ? "1" : "0");

            for (int i = 0; i < NumData; i++)
            {
                sw.WriteLine(ContinueNum[i] + "@" + (IsUse[i] ? DateInfo[i] : "nodata"));
            }

            sw.Close();
            sw.Dispose();
        }
        public void Delete(int deletedatanum)
        {
            // Resets the slot in memory, then rewrites the whole file, flags included.
            ContinueNum[deletedatanum] = 0;
            DateInfo[deletedatanum] = "New Data";
            IsUse[deletedatanum] = false;


            StreamWriter sw = new StreamWriter("save/main.sav", false, System.Text.Encoding.GetEncoding("shift_jis"));

            sw.WriteLine(IsHardOK ? "1" : "0");
            sw.WriteLine(IsAddScenario ? "1" : "0");

            for (int i = 0; i < NumData; i++)
            {
                sw.WriteLine(ContinueNum[i] + "@" + (IsUse[i] ? DateInfo[i] : "nodata"));
            }

            sw.Close();
            sw.Dispose();
        }

    }
}
