/*
 * Builds and draws a screen layout of textures, buttons and a button overlay from rows of the
 * global table GV.VARIABLE.InterfaceData. Each frame it decides which of them appear by looking up
 * InterfaceFlagData with the current interface mode. The name-based constructor takes the rows
 * whose first column matches the name, creates one object per row by its type column, and records
 * which InterfaceFlagData row controls that object. Draw shows textures, polls or only draws
 * buttons, and places the one overlay texture on each button that has an overlay slot assigned.
 * GetInput copies the buttons' stored states into ButtonInputData.
 */
using System;
using System.Collections.Generic;

namespace Jalvirix
{
    /// <summary>
    /// インターフェースのクラス
    /// </summary>
    public class JalvirixInterface : IDisposable
    {
        /// <summary>
        /// Tex2Dクラスのリスト
        /// </summary>
        public List<Tex2D> Tex = null;

        /// <summary>
        /// Buttonクラスのリスト
        /// </summary>
        public List<JalvirixButton> Button = null;       

        /// <summary>
        /// UpperTex2Dクラスのリスト
        /// </summary>
        public List<Tex2D> UpperTex = null;

        /// <summary>
        /// インターフェースTexの表示番号(基本的にはint[]と同じだが、表示フラグデータが存在している場合は*4する必要がある)
        /// </summary>
        public List<int> TexFlagNum = null;

        /// <summary>
        /// インターフェースButtonの表示番号(基本的にはint[]と同じだが、表示フラグデータが存在している場合は*4する必要がある)
        /// </summary>
        public List<int> ButtonFlagNum = null;         

        /// <summary>
        /// インターフェースButtonの１つ前のフレームの状態
        /// </summary>
        public List<int> BeforeButtonFlag = null;

        /// <summary>
        /// UpperTex2Dの表示フラグ番号
        /// </summary>
        public int UpperTexFlagNum = -1;

        /// <summary>
        /// UpperTex2Dの表示頂点番号
        /// </summary>
        public List<int> UpperTexVertexNum = null;

        /// <summary>
        /// 入力データ
        /// </summary>
        public List<JalvirixButton.ButtonStatus> ButtonInputData = null;  

        /// <summary>
        /// インターフェースクラス
        /// </summary>
        /// <param name="tex">Tex2Dのリスト</param>
        /// <param name="button">Buttonのリスト</param>
        /// <param name="Uppertex">UpperTex2Dのリスト</param>
        public JalvirixInterface(List<Tex2D> tex, List<JalvirixButton> button, List<Tex2D> Uppertex)
        {
            // No flag indexes are built here, so TexFlagNum, ButtonFlagNum and UpperTexFlagNum
            // keep their initial values.
            Tex = tex;
            Button = button;
            UpperTex = Uppertex;

            if(Button != null)
            {
                ButtonInputData = new List<JalvirixButton.ButtonStatus>(Button.Count);
                for (int i = 0; i < Button.Count; i++)
                    ButtonInputData.Add(JalvirixButton.ButtonStatus.NORMAL);
            }
        }//JalvirixInterface

        public JalvirixInterface(string name, Sound click)
        {
            // Finds the first row whose fifth column is "$$$" and sets headnum to the row after
            // it. If no such row exists, indexing past the table throws.
            int headnum = 0;
            while (true)
            {
                if (GV.VARIABLE.InterfaceData[headnum][4] == "$$$")
                {
                    headnum++;
                    break;
                }
                headnum++;
            }
            int jv = 0;

            TexFlagNum = new List<int>();
            ButtonFlagNum = new List<int>();
            BeforeButtonFlag = new List<int>();

            // The flag row is i - headnum + jv, where jv counts the "-" rows of this name met so
            // far. Example: with "$$$" on row 2 (headnum 3) and one earlier "-" row, a Tex row at
            // i = 5 uses flag row 3.
            for(int i=0;i < GV.VARIABLE.InterfaceData.Count;i++)
            {
                if(GV.VARIABLE.InterfaceData[i][0] == name)
                {
                    switch (GV.VARIABLE.InterfaceData[i][1])
                    {
                        case "Tex":
                            {
                                SetIFTex(i);
                                TexFlagNum.Add(i - headnum + jv);
                                break;
                            }
                        case "Button":
                            {
                                SetIFButton(i, click);
                                ButtonFlagNum.Add(i - headnum + jv);
                                // One -1 entry per button keeps BeforeButtonFlag index-aligned
                                // with Button.
                                BeforeButtonFlag.Add(-1);
                                break;
                            }
                        case "ButtonUpper":
                            {
                                // A ButtonUpper row must come after this name's Button rows,
                                // because SetButtonUpper reads the buttons that exist at that
                                // point; a later ButtonUpper row replaces the overlay flag index.
                                SetButtonUpper(i);
                                UpperTexFlagNum = i - headnum + jv;
                                break;
                            }
                        case "-":
                            {
                                jv++;
                                break;
                            }
                        default:
                            {
                                // An unknown type shows a message box, and the row is skipped.
                                System.Windows.Forms.MessageBox.Show("定義されていないデータ定義です.:JalvirixInterface");
                                break;
                            }
                    }//サブswitch
                }//ifの後
            }
        }//JalvirixInterface

        /// <summary>
        /// Tex2Dの生成
        /// </summary>
        /// <param name="basedatanum">基データ番号</param>
        public void SetIFTex(int basedatanum)
        {
            if (Tex == null)
                Tex = new List<Tex2D>();

            string[] text = GV.VARIABLE.InterfaceData[basedatanum];

            // Columns: 5-6 position, 7-8 drawn size, 9 texture number, 10-11 UV origin. int.Parse
            // throws on any non-numeric field. The texture gets one slot covering the full drawn
            // size.
            int texnum = int.Parse(text[9]);
            
            //ワールド座標位置
            int posi_x = int.Parse(text[5]);
            int posi_y = int.Parse(text[6]);

            //描画サイズ
            int w = int.Parse(text[7]);
            int h = int.Parse(text[8]);

            int u = int.Parse(text[10]);
            int v = int.Parse(text[11]);

            Tex2D t = new Tex2D(texnum,1, (float)posi_x , (float)posi_y, w, h);
            t.SetTexUV(0, u, v, w, h);
            Tex.Add(t);
        }//SetIFTex_Class

        /// <summary>
        /// ボタンテクスチャを登録する
        /// </summary>
        /// <param name="basedatanum">基データ番号</param>
        public void SetIFButton(int basedatanum, Sound click)
        {
            // Button and ButtonInputData are created together so their indexes stay aligned.
            if (Button == null)
            {
                Button = new List<JalvirixButton>();
                ButtonInputData = new List<JalvirixButton.ButtonStatus>();
            }

            string[] text = GV.VARIABLE.InterfaceData[basedatanum];

            int texnum = int.Parse(text[9]);
                      
            //ワールド座標位置
            int posi_x = int.Parse(text[5]);
            int posi_y = int.Parse(text[6]);

            //描画サイズ
            int w = int.Parse(text[7]);
            int h = int.Parse(text[8]);

            int u = int.Parse(text[10]);
            int v = int.Parse(text[11]);

            // Columns 12 to 25 hold UV pairs for ON, DOWN, SELECTED, NOUSE_0, NOUSE_1, NORMAL2 and
            // NORMAL3, and columns 26-27 hold the hit-area size. No UV is set for the CLICK slot.
            int n_u = int.Parse(text[12]);
            int n_v = int.Parse(text[13]);

            int d_u = int.Parse(text[14]);
            int d_v = int.Parse(text[15]);

            int s_u = int.Parse(text[16]);
            int s_v = int.Parse(text[17]);

            int nu_u = int.Parse(text[18]);
            int nu_v = int.Parse(text[19]);

            int nu_u2 = int.Parse(text[20]);
            int nu_v2 = int.Parse(text[21]);

            int n2_u = int.Parse(text[22]);
            int n2_v = int.Parse(text[23]);

            int n3_u = int.Parse(text[24]);
            int n3_v = int.Parse(text[25]);

            int bw = int.Parse(text[26]);
            int bh = int.Parse(text[27]);

            // Every button of this interface gets the same click Sound instance.
            JalvirixButton a_button = new JalvirixButton(texnum, posi_x, posi_y, w, h, bw, bh,click);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.NORMAL, u, v);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.ON, n_u, n_v);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.DOWN, d_u, d_v);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.SELECTED, s_u, s_v);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.NOUSE_0, nu_u, nu_v);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.NOUSE_1, nu_u2, nu_v2);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.NORMAL2, n2_u, n2_v);
            a_button.SetTexUV(JalvirixButton.ButtonStatus.NORMAL3, n3_u, n3_v);
            Button.Add(a_button);
            ButtonInputData.Add(JalvirixButton.ButtonStatus.NORMAL);
        }//SetIFButton

        /// <summary>
        /// ボタンクラス専用インターフェースを設定する
        /// </summary>
        /// <param name="basedatanum">基データ番号</param>
        public void SetButtonUpper(int basedatanum)
        {
            if(UpperTex == null)
                UpperTex = new List<Tex2D>();

            string[] text = GV.VARIABLE.InterfaceData[basedatanum];

            int texnum = int.Parse(text[9]);

            //ワールド座標位置
            int posi_x = int.Parse(text[5]);
            int posi_y = int.Parse(text[6]);

            //描画サイズ
            int w = int.Parse(text[7]);
            int h = int.Parse(text[8]);

            int u = int.Parse(text[10]);
            int v = int.Parse(text[11]);

            //頂点数取得
            int id = int.Parse(text[28]);

            // Column 28 gives the slot count. Slot 0 comes from this row, and slot i from columns
            // 10-11 of row basedatanum + i, all using this row's size. Example: with 3 slots on
            // row 40, slots 1 and 2 read rows 41 and 42.
            Tex2D t = new Tex2D(texnum, id, (float)posi_x, (float)posi_y, w, h);
            t.SetTexUV(0, u, v, w, h);

            for (int i = 1; i < id; i++)
            {
                u = int.Parse(GV.VARIABLE.InterfaceData[basedatanum + i][10]);
                v = int.Parse(GV.VARIABLE.InterfaceData[basedatanum + i][11]);

                t.SetTexUV(i, u, v, w, h);
            }


            UpperTex.Add(t);

            // Rebuilt with one -1, meaning no overlay, per existing button. Button must already
            // exist, and a button added afterwards gets no entry.
            UpperTexVertexNum = new List<int>();
            for (int i = 0; i < Button.Count; i++)
            {
                UpperTexVertexNum.Add(-1);
            }

        }//SetButtonUpper

        /// <summary>
        /// ボタンクラスインターフェース頂点番号を設定する
        /// </summary>
        /// <param name="buttonnum">ボタン番号</param>
        /// <param name="vertnum">使用したい頂点番号</param>
        public void SetButtonUpperVert(int buttonnum, int vertnum)
        {
            // There is no range check; vertnum picks a slot of the overlay texture, and -1 hides
            // the overlay again.
            UpperTexVertexNum[buttonnum] = vertnum;
        }

        /// <summary>
        /// 入力データを取得
        /// </summary>
        public void GetInput()
        {
            // Copies the states stored by each button's last poll without polling, so only Draw
            // changes what is read here.
            for (int i = 0; i < Button.Count; i++)
            {
                ButtonInputData[i] = Button[i].GetButtonStatus();
            }
        }

        /// <summary>
        /// インターフェースのアルファ値を変更
        /// </summary>
        /// <param name="alpha">アルファ値</param>
        public void ChangeAlpha(int alpha)
        {
            // Overlay textures and the buttons' own interface textures keep their alpha.
            if (Tex != null)
            {
                for (int i = 0; i < Tex.Count; i++)
                {
                    Tex[i].ChangeAlpha(alpha);
                }
            }
            if (Button != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    Button[i].ChangeAlpha(alpha);
                }
            }
        }//ChangeAlpha

        /// <summary>
        /// インターフェースを描画する
        /// </summary>
        public void Draw()
        {
            //フラグ番号
            int num = JalvirixFunc.GetIFMode();

            //描画
            if (Tex != null)
            {
                // The current interface mode selects a column of InterfaceFlagData; a texture is
                // drawn only when its flag there is 1.
                for (int i = 0; i < Tex.Count; i++)
                {
                    if (GV.VARIABLE.InterfaceFlagData[TexFlagNum[i]][num] == 1)
                        Tex[i].Draw();
                }
            }
            if (Button != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    // Flag 1 polls and draws the button, updating its stored status. Flag 2 draws
                    // it without reading input. Any other value hides it and leaves its status as
                    // it was.
                    switch (GV.VARIABLE.InterfaceFlagData[ButtonFlagNum[i]][num])
                    {
                        case 1:
                            {
                                Button[i].GetButtonStatusAndDraw();
                                break;
                            }
                        case 2:
                            {
                                Button[i].OnlyDraw();
                                break;
                            }
                    }
                }
            }

            if (UpperTex != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    // The single overlay texture UpperTex[0] is moved onto each button that has a
                    // slot and drawn there after all buttons, so it lies on top. It is left at the
                    // last such button's position.
                    if (GV.VARIABLE.InterfaceFlagData[UpperTexFlagNum][num] == 1 || GV.VARIABLE.InterfaceFlagData[UpperTexFlagNum][num] == 2)
                    {
                        if (UpperTexVertexNum[i] != -1)
                        {
                            UpperTex[0].ChangePosition(Button[i].Posi_X, Button[i].Posi_Y);
                            UpperTex[0].ChangeUseVertexNum(UpperTexVertexNum[i]);
                            UpperTex[0].Draw();
                        }
                    }
                }
            }        
        }//Draw

        /// <summary>
        /// 終了
        /// </summary>
        public void End()
        {
            // Objects are ended and the lists cleared but not set to null, so a later Draw finds
            // nothing in them to draw.
            if (Tex != null)
            {
                for (int i = 0; i < Tex.Count; i++)
                {
                    Tex[i].End();
                }
                Tex.Clear();
            }
            if (Button != null)
            {
                for (int i = 0; i < Button.Count; i++)
                {
                    Button[i].End();
                }
                Button.Clear();
            }
            if (UpperTex != null)
            {
                for (int i = 0; i < UpperTex.Count; i++)
                {
                    UpperTex[i].End();
                }
                UpperTex.Clear();
            }

            if(ButtonInputData != null)
                ButtonInputData.Clear();

            Dispose();
        }//End

        /// <summary>
        /// Holds nothing to release; End does the cleanup and calls this.
        /// </summary>
        public void Dispose()
        {
                        
        }//Dispose

    }//class JalvirixInterface
}
