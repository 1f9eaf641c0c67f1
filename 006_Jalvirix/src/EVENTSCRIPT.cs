/*
 * Reads an event script file in Shift-JIS and plays it back one entry at a time. Load passes the
 * file to DataReadAndSet. That method first reads header lines that register textures (TexPath)
 * and graphs cut from them (Graph). It then turns every later line into a Text or Change entry.
 * Each Next call applies the following entry: Text sets the on-screen message, and Change places a
 * numbered graph at a position in a buffer slot. Draw renders the placed graphs and the message,
 * and End frees the textures and graphs before another script is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Jalvirix
{
    /// <summary>
    /// ScriptData holds the body entries and GraphList holds the graphs in Graph-line order.
    /// GraphBuffer holds the graphs placed so far, keyed by slot. CurrentNum is the index of the
    /// last applied entry and stays -1 until the first Next.
    /// </summary>
    public class EVENTSCRIPT
    {
        //イベントスクリプトデータ
        List<EventScriptData> ScriptData = null;
        //ストリームリーダー
        StreamReader SR = null;
        //一時文字路
        string tempstring = "";
        //Graph命令で作ったグラフ
        List<Tex2D> GraphList = null;
        //Change命令でバッファに置かれたグラフ
        SortedDictionary<int, Tex2D> GraphBuffer = null;
        //現在のデータ番号
        int CurrentNum = -1;

        //スクリプトを実行して文字列配列取得
        //一文づつ判別してそれにあった行為を行う
        public void Load(string datapath)
        {
            if(ScriptData != null)
            {
                ScriptData.Clear();
                ScriptData = new List<EventScriptData>();
            }
            SR = new StreamReader(datapath, Encoding.GetEncoding("shift_jis"));
            DataReadAndSet();
            SR.Close();
            SR.Dispose();
        }

        /// <summary>
        /// Ends the script textures and installs a fresh Script_Varuable, then ends each graph once
        /// through GraphList. GraphBuffer only holds entries taken from that list, so it is just
        /// cleared. Before any Load, GraphList is null and only the texture reset runs.
        /// </summary>
        public void End()
        {
            //スクリプト用のテクスチャ等を開放
            GV.Script_V.End();
            GV.Script_V = new Script_Varuable();
            if (GraphList != null)
            {
                for (int i = 0; i < GraphList.Count; i++)
                    GraphList[i].End();
                GraphList.Clear();
                GraphBuffer.Clear();
            }
        }

        //データ読み込みと代入 Writeする
        private void DataReadAndSet()
        {
            //とりあえず読め
            tempstring = SR.ReadLine();

            string[] data = null;
            string[] data2 = null;

            // True while header lines are read. The first line that is neither TexPath nor Graph,
            // including a blank one, switches to body parsing for the rest of the file.
            bool use = true;

            GV.Script_V.Tex.Clear();
            GV.Script_V.Tex = new List<TexData>();

            ScriptData = new List<EventScriptData>();
            GraphList = new List<Tex2D>();
            GraphBuffer = new SortedDictionary<int, Tex2D>();
            CurrentNum = -1;

            //nullになるまでループさせる
            while (tempstring != null)
            {
                if (use)
                {
                    //データを前文字列とその後ろで分類
                    data = tempstring.Split(' ');

                    if (data[0] == "TexPath")
                    {
                        // Each texture gets the fixed arguments 512 and 512, and its path is
                        // data[1], so a path is cut at its first space.
                        TexData td = new TexData(data[1],512,512);
                        GV.Script_V.Tex.Add(td);
                        tempstring = SR.ReadLine();
                        continue;
                    }
                    if (data[0] == "Graph")
                    {
                        // For example, "Graph 0,64,0,32,32" gives texnum 0, start (64,0) and
                        // texmagnify 32 and 32. int.Parse throws on a missing or non-numeric
                        // field.
                        data2 = data[1].Split(',');

                        int texnum = int.Parse(data2[0]);
                        int texstartx = int.Parse(data2[1]);
                        int texstarty = int.Parse(data2[2]);
                        int texmagnifyx = int.Parse(data2[3]);
                        int texmagnifyy = int.Parse(data2[4]);

                        // Graphs are numbered in header order; Change picks them by that number.
                        Tex2D t = new Tex2D(texnum, 1, 0, 0, texmagnifyx, texmagnifyy, true);
                        t.SetTexUV(0, texstartx, texstarty, texmagnifyx, texmagnifyy);
                        GraphList.Add(t);

                        tempstring = SR.ReadLine();

                        continue;
                    }
                    else
                    {
                        // No new line is read here. The loop comes back with the same line, and
                        // the body branch parses it as the first entry.
                        use = false;
                        continue;
                    }
                }
                
                if(use == false)
                {
                    //データを前文字列とその後ろで分類
                    data = tempstring.Split(' ');
                    // Split on an empty line yields one empty element, so the split above does not
                    // throw, but the line must be skipped before data[1] is read.
                    if (tempstring.Length == 0)
                    {
                        tempstring = SR.ReadLine();
                        continue;
                    }
                    // Every non-empty body line must contain a space, even a Text line, or data[1] throws
                    // IndexOutOfRangeException.
                    data2 = data[1].Split(',');
                    //どのような命令か判定
                    switch (data[0])
                    {
                        case "Text":
                            EventScriptData esdt = new EventScriptData();
                            esdt.IsText = true;
                            // Text keeps the whole rest of the line after "Text ".
                            esdt.Text = tempstring.Substring(data[0].Length + 1);
                            ScriptData.Add(esdt);
                            tempstring = SR.ReadLine();
                            break;
                        case "Change":
                            EventScriptData esdc = new EventScriptData();
                            // For example, "Change 2,0,100,50" records that graph 0 goes to slot 2
                            // at (100,50) once Next reaches this entry.
                            int setbuffernum = int.Parse(data2[0]);
                            int graphnum = int.Parse(data2[1]);
                            int x = int.Parse(data2[2]);
                            int y = int.Parse(data2[3]);
                            esdc.GraphData = new EventScriptData.GraphChangeData(setbuffernum, graphnum, x, y);
                            ScriptData.Add(esdc);
                            tempstring = SR.ReadLine();
                            break;
                        default:
                            System.Windows.Forms.MessageBox.Show("この命令には未対応です:DataReadAndSet()");
                            tempstring = SR.ReadLine();
                            break;
                    }
                }
            }
        }

        public void Draw()
        {
            //置かれたグラフをバッファ番号順に描画
            foreach (Tex2D t in GraphBuffer.Values)
                t.Draw();
            GV.P_FontAndText.DrawEventMessage();
        }

        //次のデータへ
        public void Next()
        {
            // Playback stops at the last entry instead of wrapping, so later calls leave the
            // message and graphs unchanged.
            if (CurrentNum + 1 >= ScriptData.Count)
                return;
            CurrentNum++;
            EventScriptData esd = ScriptData[CurrentNum];
            if (esd.IsText)
                GV.P_FontAndText.SetEventMessage(esd.Text);
            else
            {
                // GraphNum indexes GraphList, so it must be lower than the number of Graph header
                // lines. Assigning into the slot replaces any graph already there.
                Tex2D t = GraphList[esd.GraphData.GraphNum];
                t.ChangePosition(esd.GraphData.GraphPoint.X, esd.GraphData.GraphPoint.Y);
                GraphBuffer[esd.GraphData.GraphBufferNum] = t;
            }
        }

        //一データの子クラス
        public class EventScriptData:IDisposable
        {
            public bool IsText = false;

            public GraphChangeData GraphData = null;

            public string Text = "";

            public class GraphChangeData
            {
                public System.Drawing.Point GraphPoint;
                public int GraphBufferNum = -1;
                public int GraphNum = -1;
                public GraphChangeData(int setbuffernum, int graphnum, int x, int y)
                {
                    GraphBufferNum = setbuffernum;
                    GraphNum = graphnum;
                    GraphPoint.X = x;
                    GraphPoint.Y = y;
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
