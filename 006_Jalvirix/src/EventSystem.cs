/*
 * Shows a paged viewer of event entries. A comma-separated control file gives each page an event
 * number, a title, an index into the sorted image files of a folder, and body text. The
 * constructor loads that data and page 0's image. Draw, called once per frame, draws background
 * textures, the page image, the previous and next page buttons, foreground textures and the text,
 * and turns the page when a button reports a click. Paging forward stops once the next page's
 * event number is above the unlocked limit in CurMaxEventNum.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Jalvirix
{
    /// <summary>
    /// Holds the page state and releases every texture, button and text object it was given or made
    /// when End is called.
    /// </summary>
    public class EventSystem
    {
        #region　変数達

        /// <summary>
        /// テクスチャ描画ベース位置
        /// </summary>
        private System.Drawing.Point EveTexPosi;

        /// <summary>
        /// データパス
        /// </summary>
        private string DataPath = "";

        /// <summary>
        /// 背面テクスチャ
        /// </summary>
        private Tex2D[] BackTex = null;

        /// <summary>
        /// 前面テクスチャ
        /// </summary>
        private Tex2D[] FrontTex = null;

        /// <summary>
        /// ページ切り替えボタン
        /// </summary>
        private JalvirixButton[] ChangePageButton = null;

        /// <summary>
        /// イベントのグラフィックファイルパス達
        /// </summary>
        private string[] EventGraphPath = null;

        /// <summary>
        /// ページ最大値
        /// </summary>
        private int MaxPageNum = 0;

        /// <summary>
        /// 現在いけるイベントの最大値
        /// </summary>
        private int CurMaxEventNum = 0;

        /// <summary>
        /// 現在のページ数
        /// </summary>
        private int CurPageNum = 0;

        /// <summary>
        /// 現在のイベントテクスチャ
        /// </summary>
        private Tex2D EventGraph = null;

        /// <summary>
        /// テクスチャの長さ
        /// </summary>
        private int EveTexSize_X = 0;

        /// <summary>
        /// テクスチャの高さ
        /// </summary>
        private int EveTexSize_Y = 0;

        /// <summary>
        /// イベントタイトル
        /// </summary>
        private System.Drawing.Point EventTitlePoint;

        /// <summary>
        /// イベント文章
        /// </summary>
        private System.Drawing.Point EventMojiPoint;

        /// <summary>
        /// タイトル
        /// </summary>
        private TextDraw EventTitleText = null;

        /// <summary>
        /// 文字
        /// </summary>
        private TextDraw EventText = null;

        /// <summary>
        /// データ
        /// </summary>
        private EventControlData MainDataSet = null;
        #endregion
        /// <summary>
        /// Needs at least one data row and a valid TexNum for every page, because page 0's image is
        /// loaded here. Button 0 acts as previous page and button 1 as next page.
        /// </summary>
        public EventSystem(string eve_texfolderpath,
            Tex2D[] backtex,Tex2D[] fronttex,JalvirixButton[] button,
            System.Drawing.Point e_setposi,
            int evetexsize_x, int evetexsize_y,
            System.Drawing.Point mojipoint,System.Drawing.Point titlepoint,
            string eventcontrollfilepath)
        {
            MainDataSet = new EventControlData();
            // Load must run first, since the page 0 image is chosen through TexNum below.
            MainDataSet.Load(eventcontrollfilepath);

            EveTexPosi = e_setposi;
            EveTexSize_X = evetexsize_x;
            EveTexSize_Y = evetexsize_y;
            DataPath = eve_texfolderpath;
            BackTex = backtex;
            FrontTex = fronttex;
            ChangePageButton = button;

            EventGraphPath = System.IO.Directory.GetFiles(DataPath);
            // Sorting fixes the order TexNum refers to. For example, files b.png and a.png sort to
            // a.png at 0 and b.png at 1, so TexNum 1 selects b.png. Every file in the folder
            // counts, whatever its type.
            System.Array.Sort(EventGraphPath);

            EventGraph = new Tex2D(1, EventGraphPath[MainDataSet.TexNum[CurPageNum]], 
                EveTexSize_X, EveTexSize_Y, 
                EveTexPosi.X, EveTexPosi.Y, 
                EveTexSize_X, EveTexSize_Y);

            // Pages run from 0 to MaxPageNum, so three data rows give a MaxPageNum of 2.
            MaxPageNum = MainDataSet.EveNum.Count - 1;
            CurMaxEventNum = 1;
            EventTitlePoint = titlepoint;
            EventMojiPoint = mojipoint;

            EventText = new TextDraw(false, 14, System.Drawing.Color.Black, 0, 0, 30, false);
            // The positions set here are replaced in Draw, which moves both texts to
            // EventTitlePoint and EventMojiPoint every frame.
            EventTitleText = new TextDraw(false, 14, System.Drawing.Color.White, 327, 338, 30, "data/font/cinecaption227.TTF", "しねきゃぷしょん");
        }

        /// <summary>
        /// クリアしている最大値を取得
        /// </summary>
        /// <returns></returns>
        public int GetCurEventMax()
        {
            return CurMaxEventNum;
        }//GetCurEventMax

        /// <summary>
        /// クリアしている最大値を設定
        /// </summary>
        public void SetCurEventMax(int maxnum)
        {
            // There is no range check; the value is compared with EveNum entries on the next Draw.
            CurMaxEventNum = maxnum;
        }//SetCurEventMax

        /// <summary>
        /// 現在のイベント番号を取得
        /// </summary>
        /// <returns></returns>
        public int GetCurEventNun()
        {
            // Returns the page index, not that page's EveNum value.
            return CurPageNum;
        }//GetCurEventNun

        /// <summary>
        /// 描画
        /// </summary>
        public int Draw()
        {
            // The draw order sets layering: background, page image, buttons, foreground, then text
            // on top.
            if (BackTex != null)
            {
                for (int i = 0; i < BackTex.Length; i++)
                {
                    BackTex[i].Draw();
                }
            }

            EventGraph.Draw();

            if (ChangePageButton != null)
            {
                //もし現在のページ数が0だったら
                if (CurPageNum == 0)
                    ChangePageButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                else
                {
                    // Re-enables the button only if it is disabled. Its ON, DOWN and CLICK states
                    // carry over between frames, and SetButtonStatus would ignore NORMAL from them
                    // anyway.
                    if (ChangePageButton[0].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
                        ChangePageButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
                }

                //もし最大ページ数だったら、もしくは上限イベントに達していたら
                if (CurPageNum == MaxPageNum || MainDataSet.IsNextPageOverLimit(CurPageNum, CurMaxEventNum))
                    ChangePageButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                else
                {
                    // Example: with EveNum 1, 2, 5 and CurMaxEventNum 2, the next page from page 1
                    // holds event 5, so the next button stays disabled until the limit reaches 5.
                    if (ChangePageButton[1].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
                        ChangePageButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
                }


                // The page guard keeps the TexNum index in range even if a CLICK is reported.
                if (ChangePageButton[0].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK && CurPageNum != 0)
                {
                    CurPageNum--;
                    // The old image is released before it is replaced. The new one first shows on
                    // the next Draw, because this frame's image was already drawn, while the title
                    // and text below already follow the new page.
                    EventGraph.End();

                    EventGraph = new Tex2D(1, EventGraphPath[MainDataSet.TexNum[CurPageNum]],
                        EveTexSize_X, EveTexSize_Y,
                        EveTexPosi.X, EveTexPosi.Y,
                        EveTexSize_X, EveTexSize_Y);
                }

                if (ChangePageButton[1].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK && CurPageNum != MaxPageNum)
                {
                    CurPageNum++;
                    EventGraph.End();

                    EventGraph = new Tex2D(1, EventGraphPath[MainDataSet.TexNum[CurPageNum]],
                        EveTexSize_X, EveTexSize_Y,
                        EveTexPosi.X, EveTexPosi.Y,
                        EveTexSize_X, EveTexSize_Y);
                }
            }
            
            if (FrontTex != null)
            {
                for (int i = 0; i < FrontTex.Length; i++)
                {
                    FrontTex[i].Draw();
                }
            }

            // Overrides the position given when the text object was created.
            EventTitleText.ChangePosition(EventTitlePoint.X, EventTitlePoint.Y);
            EventTitleText.SetMessage(MainDataSet.Title[CurPageNum], false);
            EventTitleText.Draw();

            EventText.ChangePosition(EventMojiPoint.X, EventMojiPoint.Y);
            EventText.SetMessage(MainDataSet.MainText[CurPageNum], false);
            EventText.Draw();
            // Always returns -1.
            return -1;
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void End()
        {
            // Each group is checked for null because the arrays may be passed in as null.
            if (BackTex != null)
            {
                for (int i = 0; i < BackTex.Length; i++)
                {
                    BackTex[i].End();
                }
            }
            if (FrontTex != null)
            {
                for (int i = 0; i < FrontTex.Length; i++)
                {
                    FrontTex[i].End();
                }
            }
            if (EventGraph != null)
                EventGraph.End();
            if (ChangePageButton != null)
            {
                for (int i = 0; i < ChangePageButton.Length; i++)
                {
                    ChangePageButton[i].End();
                }
            }
            if (EventTitleText != null)
                EventTitleText.End();
            if (EventText != null)
                EventText.End();

            // The data lists are emptied but not set to null, so a Draw after End fails when it
            // indexes Title.
            MainDataSet.End();
        }//End

        /// <summary>
        /// Four parallel lists with one entry per data row: EveNum[i], Title[i], TexNum[i] and
        /// MainText[i] describe page i.
        /// </summary>
        public class EventControlData
        {
            public System.Collections.Generic.List<int> EveNum = null;
            public System.Collections.Generic.List<string> Title = null;
            public System.Collections.Generic.List<int> TexNum = null;
            public System.Collections.Generic.List<string> MainText = null;

            public void Load(string datapath)
            {
                // Each Load starts new lists, so loading again replaces earlier data.
                EveNum = new System.Collections.Generic.List<int>();
                Title = new System.Collections.Generic.List<string>();
                TexNum = new System.Collections.Generic.List<int>();
                MainText = new System.Collections.Generic.List<string>();

                System.IO.StreamReader sr =
                    new System.IO.StreamReader(datapath, System.Text.Encoding.GetEncoding("shift_jis"));
                string textline;

                // The header line is discarded. A file holding only a header leaves every list
                // empty.
                textline = sr.ReadLine();   //一行目は項目
                textline = sr.ReadLine();
                while (textline != null)
                {
                    // Splits on every comma with no quote handling, so titles and text cannot
                    // contain commas. Example: the row 3,"Opening",2,A\nB gives EveNum 3, Title
                    // Opening, TexNum 2 and a two-line body.
                    string[] textbuff = textline.Split(',');

                    // A wrong field count only shows a message box and parsing goes on. Fewer than
                    // four fields then throw on the indexing below, and any extra fields are
                    // ignored.
                    if(textbuff.Length != 4)
                        System.Windows.Forms.MessageBox.Show("データ数に以上があります:EventControlData:Load()");

                    // int.Parse throws on an empty or non-numeric field.
                    EveNum.Add(int.Parse(textbuff[0]));

                    textbuff[1] = textbuff[1].Replace("\"", "");
                    Title.Add(textbuff[1]);

                    TexNum.Add(int.Parse(textbuff[2]));

                    // The two characters backslash and n become a line break.
                    textbuff[3] = textbuff[3].Replace("\\n", "\n");
                    MainText.Add(textbuff[3]);
                    textline = sr.ReadLine();
                }

                sr.Close();
                sr.Dispose();
            }//Load

            /// <summary>
            /// 次のイベントページにいけるか？
            /// </summary>
            /// <param name="curpage">現在のページ</param>
            /// <param name="maxevent">現在の上限</param>
            /// <returns>次のページのイベント番号が上限を超えていればtrue</returns>
            public bool IsNextPageOverLimit(int curpage, int maxevent)
            {
                // The last page never reports over-limit; Draw blocks it through its own
                // MaxPageNum check.
                if (EveNum.Count - 1 == curpage)
                    return false;

                // Example: with EveNum 1, 2, 3, curpage 0 and maxevent 1, EveNum[1] is 2, which is
                // above 1, so the result is true.
                if (EveNum[curpage + 1] <= maxevent)
                    return false; 
                
                return true;
            }//IsNextPageOverLimit

            public void End()
            {
                EveNum.Clear();
                Title.Clear();
                TexNum.Clear();
                MainText.Clear();
            }
        }
    }

}
