/*
 * Implements a sprite button driven by the mouse. One Tex2D holds a UV slot per ButtonStatus
 * value. Each GetButtonStatusAndDraw call works out the new status from the status stored by the
 * previous call, the cursor position and the left mouse button state, then picks the matching
 * slot, draws, and stores the result. A click therefore needs two polls: one inside the button
 * with the mouse held, giving DOWN, and a later one in state LEFT without cursor movement, giving
 * CLICK and playing the sound. SetButtonStatus forces disabled or selected states, which last
 * until NORMAL is set; optional interface textures are drawn on top.
 */
using System;
using System.Collections.Generic;

using System.Drawing;

namespace Jalvirix
{
    /// <summary>
    /// ボタンクラス
    /// </summary>
    public class JalvirixButton : IDisposable
    {
        #region 変数達
        /// <summary>
        /// テクスチャクラス
        /// </summary>
        private Tex2D ButtonGraph = null;

        /// <summary>
        /// インターフェス用Tex2Dクラス
        /// </summary>
        private List<Tex2D> InterfaceTex = null;

        /// <summary>
        /// ワールド座標X
        /// </summary>
        public int Posi_X = 0;

        /// <summary>
        /// ワールド座標Y
        /// </summary>
        public int Posi_Y = 0;

        /// <summary>
        /// テクスチャサイズX
        /// </summary>
        private int Tex_Width = 0;

        /// <summary>
        /// テクスチャサイズY
        /// </summary>
        private int Tex_Height = 0;

        /// <summary>
        /// ボタンサイズX
        /// </summary>
        public int Button_Width = 0;

        /// <summary>
        /// ボタンサイズY
        /// </summary>
        public int Button_Height = 0;

        /// <summary>
        /// インターフェス用Tex番号
        /// </summary>
        private int CurInterfaceTexNum = -1;

        /// <summary>
        /// ボタンの状態
        /// </summary>
        private ButtonStatus CurrentStatus = ButtonStatus.NORMAL;

        /// <summary>
        /// ボタンの初めて上に乗ってから何％経ったか
        /// </summary>
        private int OnFrameCount = 0;

        /// <summary>
        /// 何番の状態かの判断
        /// </summary>
        private int NoUseNum = 0;

        /// <summary>
        /// 現在の状態を示す番号
        /// </summary>
        private int CurrentNormalMode = 0;

        /// <summary>
        /// カーソルが乗っているかどうか
        /// </summary>
        private bool IsCurTurnSoundPlay = false;

        /// <summary>
        /// サウンド
        /// </summary>
        private Sound Sound = null;
        #endregion       

        /// <summary>
        /// ボタンクラス
        /// </summary>
        /// <param name="g_texnum">登録番号</param>
        /// <param name="posi_x">描画位置X(ワールド)</param>
        /// <param name="posi_y">描画位置Y(ワールド)</param>
        /// <param name="tex_width">テクスチャサイズX</param>
        /// <param name="tex_height">テクスチャサイズY</param>
        /// <param name="button_width">ボタンサイズX</param>
        /// <param name="button_height">ボタンサイズY</param>
        public JalvirixButton(int g_texnum,int posi_x,int posi_y, int tex_width,int tex_height,int button_width, int button_height, Sound sound)
        {
            // The 9 gives the texture one UV slot per status from NORMAL (0) to SELECTED (8), so
            // (int)status can be used directly as a slot index. NOTSELECTED and NOTDRAW have no
            // slot. Tex_Width and Tex_Height set the drawn size, while Button_Width and
            // Button_Height set the hit area from the same top-left corner.
            ButtonGraph = new Tex2D(g_texnum, 9, (float)posi_x, (float)posi_y, tex_width, tex_height);
            Posi_X = posi_x;
            Posi_Y = posi_y;
            Tex_Width = tex_width;
            Tex_Height = tex_height;
            Button_Width = button_width;
            Button_Height = button_height;
            this.Sound = sound;
        }

        public void SetInterfaceTex(Tex2D tex)
        {
            // Each call appends a texture and resets the shown index to 0. Texture k is drawn
            // while CurInterfaceTexNum is k, which the poll sets from CurrentNormalMode when the
            // cursor is outside the button.
            CurInterfaceTexNum = 0;
            if (InterfaceTex == null)
                InterfaceTex = new List<Tex2D>();

            InterfaceTex.Add(tex);

        }//SetInterfaceTex

        /// <summary>
        /// 描画位置のみ変更
        /// </summary>
        /// <param name="x">ワールド座標X</param>
        /// <param name="y">ワールド座標Y</param>
        public void ChangePosition(int x, int y)
        {
            // Moves the graphic and the hit area together; interface textures keep their own
            // positions. Writing Posi_X or Posi_Y directly moves only the hit area.
            Posi_X = x;
            Posi_Y = y;
            ButtonGraph.ChangePosition(x, y);
        }//ChangePosition

        /// <summary>
        /// X座標を取得
        /// </summary>
        /// <returns>X座標値</returns>
        public int GetPosiX()
        {
            return Posi_X;
        }//GetPosiX
        /// <summary>
        /// Y座標を取得
        /// </summary>
        /// <returns>Y座標値</returns>
        public int getPosiY()
        {
            return Posi_Y;
        }//getPosiY

        /// <summary>
        /// 描画位置を変更する
        /// </summary>
        /// <param name="dx">Xに足す値</param>
        /// <param name="dy">Yに足す値</param>
        public void ChangePositionPlus(int dx, int dy)
        {
            // Relative move: a button at (100, 50) moved by (10, -5) ends at (110, 45).
            Posi_X += dx;
            Posi_Y += dy;
            ButtonGraph.ChangePosition(Posi_X, Posi_Y);
        }

        /// <summary>
        /// 何番の状態かを設定する
        /// </summary>
        /// <param name="numnouse">0か1</param>
        public void SetNoUseNum(int numnouse)
        {
            // Picks which disabled graphic, NOUSE_0 or NOUSE_1, the disabled and NOTSELECTED paths
            // use.
            NoUseNum = numnouse;
        }//SetNoUseNum

        /// <summary>
        /// ボタンクラスUV座標を設定する
        /// </summary>
        /// <param name="status">ボタンクラスの状態を示す列挙型</param>
        /// <param name="u">テクスチャ座標U</param>
        /// <param name="v">テクスチャ座標V</param>
        public void SetTexUV(ButtonStatus status,int u , int v)
        {
            // The status value is the slot index. Each slot takes a Tex_Width by Tex_Height area
            // starting at (u, v).
            ButtonGraph.SetTexUV((int)status,u, v, Tex_Width, Tex_Height);
        }//SetTexUV

        /// <summary>
        /// 何番目の状態かを設定する
        /// </summary>
        /// <param name="normalmodenum">状態番号</param>
        public void SetNormalModeNum(int normalmodenum)
        {
            // Values 0 to 2 select the NORMAL, NORMAL2 or NORMAL3 slot while the cursor is outside
            // the button; other values leave the last slot. The interface texture index follows
            // only once a texture has been added.
            CurrentNormalMode = normalmodenum;
            if(InterfaceTex != null)
                CurInterfaceTexNum = normalmodenum;

        }//SetNormalModeNum

        /// <summary>
        /// 現在の状態を取得する
        /// </summary>
        /// <returns>状態番号</returns>
        public int GetNormalModeNum()
        {
            return CurrentNormalMode;
        }//GetNormalModeNum

        /// <summary>
        /// アルファ値を変更する
        /// </summary>
        /// <param name="alpha">アルファ値</param>
        public void ChangeAlpha(int alpha)
        {
            // Only the button graphic changes; interface textures keep their alpha.
            ButtonGraph.ChangeAlpha(alpha);
        }//ChangeAlpha

        /// <summary>
        /// ボタン状態を設定する
        /// </summary>
        /// <param name="bs">ボタン列挙型</param>
        public void SetButtonStatus(ButtonStatus bs)
        {
            // Any status other than NORMAL is stored at once. NORMAL is accepted only from
            // NOUSE_0, NOUSE_1 or SELECTED. It therefore releases a forced state but never cancels
            // ON, DOWN, CLICK or NOTSELECTED, which the next poll recomputes.
            if (bs != ButtonStatus.NORMAL)
                CurrentStatus = bs;
            else
            {
                if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
                    CurrentStatus = bs;
                else
                {
                    if (CurrentStatus == ButtonStatus.SELECTED)
                        CurrentStatus = bs;
                }
            }
        }//SetButtonStatus

        /// <summary>
        /// ボタンの中央のポイントを取得する
        /// </summary>
        /// <returns></returns>
        public Point GetCenterPoint()
        {
            // Integer division truncates: a button at (100, 50) with a 31 by 20 hit area has its
            // centre at (115, 60).
            Point point = new Point(Posi_X + Button_Width / 2, Posi_Y + Button_Height / 2);
            return point;
        }//GetCenterPoint

        /// <summary>
        /// 単に現在の状態で描画
        /// </summary>
        public void OnlyDraw()
        {
            // Draws without reading input or changing CurrentStatus. Disabled and SELECTED states
            // pick their own slot. NOTSELECTED picks the NoUseNum slot, or the CurrentNormalMode
            // slot for other NoUseNum values. NORMAL, ON, DOWN and CLICK pick no slot here.
            // Interface textures are not drawn by this overload.
            if (CurrentStatus == ButtonStatus.NOUSE_0)
                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
            if (CurrentStatus == ButtonStatus.NOUSE_1)
                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
            else
            {
                if (CurrentStatus == ButtonStatus.SELECTED)
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.SELECTED);
                else
                {
                    if (CurrentStatus == ButtonStatus.NOTSELECTED)
                    {
                        if (NoUseNum == 0)
                        {
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                        }
                        else
                        {
                            if (NoUseNum == 1)
                            {
                                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
                            }
                            else
                            {
                                switch (CurrentNormalMode)
                                {
                                    case 0:
                                        {
                                            ButtonGraph.ChangeUseVertexNum(0);
                                            break;
                                        }
                                    case 1:
                                        {
                                            ButtonGraph.ChangeUseVertexNum(1);
                                            break;
                                        }
                                    case 2:
                                        {
                                            ButtonGraph.ChangeUseVertexNum(2);
                                            break;
                                        }
                                }
                            }
                        }
                    }
                }
            }

            ButtonGraph.Draw();
        }//OnlyDraw⓪

        /// <summary>
        /// 単に現在の状態で描画
        /// </summary>
        public void OnlyDraw(int vertnum)
        {
            // Draws a slot chosen by the caller, whatever the stored status.
            ButtonGraph.ChangeUseVertexNum(vertnum);
            ButtonGraph.Draw();

            if (InterfaceTex != null)
            {
                // An index past the end of the list falls back to the first interface texture.
                if (InterfaceTex.Count > CurInterfaceTexNum)
                    InterfaceTex[CurInterfaceTexNum].Draw();
                else
                    InterfaceTex[0].Draw();
            }
        }//OnlyDraw①

        /// <summary>
        /// 単に現在の状態で描画
        /// </summary>
        public void OnlyDraw(int vertnum, int x, int y)
        {
            ButtonGraph.ChangeUseVertexNum(vertnum);
            // Draws once at (x, y), then moves the graphic back to Posi_X, Posi_Y so the hit area
            // and later draws are unaffected. Interface textures are drawn at their own positions.
            ButtonGraph.ChangePosition(x, y);
            ButtonGraph.Draw();
            ButtonGraph.ChangePosition(Posi_X, Posi_Y);

            if (InterfaceTex != null)
            {
                if (InterfaceTex.Count > CurInterfaceTexNum)
                    InterfaceTex[CurInterfaceTexNum].Draw();
                else
                    InterfaceTex[0].Draw();
            }
        }//OnlyDraw②

        /// <summary>
        /// ボタンの状態のみを取得
        /// </summary>
        private ButtonStatus CalcButtonStatus()
        {
            // Same decision tree as GetButtonStatusAndDraw, but with no drawing, no sound and no
            // store to CurrentStatus. It still changes OnFrameCount.
            ButtonStatus status = ButtonStatus.NORMAL;
            Point po;
            po = GV.P_Input.GetCurPoint();

            //もしボタン枠が機能停止中だったら
            if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                if (NoUseNum == 0)
                    status = ButtonStatus.NOUSE_0;
                else
                {
                    if (NoUseNum == 1)
                        status = ButtonStatus.NOUSE_1;
                }
            }
            else
            {
                //もしボタン枠選択状態だったら
                if (CurrentStatus == ButtonStatus.SELECTED)
                {
                    status = ButtonStatus.SELECTED;
                }
                else
                {
                    //もしボタン枠選択が外れていたら
                    if (CurrentStatus == ButtonStatus.NOTSELECTED)
                    {
                        if (NoUseNum == 0)
                            status = ButtonStatus.NOUSE_0;
                        else
                        {
                            if (NoUseNum == 1)
                                status = ButtonStatus.NOUSE_1;
                        }
                    }
                    else
                    {
                        //もしボタン範囲内だったら
                        if (po.X >= Posi_X && po.X <= Posi_X + Button_Width && po.Y >= Posi_Y && po.Y <= Posi_Y + Button_Height)
                        {
                            OnFrameCount++;
                            if (OnFrameCount > 10000)
                                OnFrameCount = 10000;

                            switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
                            {
                                case BUTTONSTATUS.OFF:
                                    {
                                        status = ButtonStatus.ON;
                                        break;
                                    }
                                case BUTTONSTATUS.ON:
                                    {
                                        status = ButtonStatus.DOWN;
                                        break;
                                    }
                                case BUTTONSTATUS.LEFT:
                                    {
                                        if (CurrentStatus == ButtonStatus.DOWN)
                                        {
                                            if (!GV.P_Input.GetIsCursolMove())
                                                status = ButtonStatus.CLICK;
                                            else
                                                status = ButtonStatus.ON;
                                        }
                                        else
                                            status = ButtonStatus.ON;
                                        break;
                                    }
                                default:
                                    {
                                        System.Windows.Forms.MessageBox.Show("この状態は未実装です: CalcButtonStatus()");
                                        break;
                                    }
                            }//switch
                        }//もしボタン範囲内だったら
                        else
                        {
                            status = ButtonStatus.NORMAL;
                            OnFrameCount = 0;
                        }//そのほか
                    }//そのほか
                }//機能停止数以外
            }//機能停止中だったら
            return status;
        }

        /// <summary>
        /// ボタンの状態を設定して描画をする
        /// </summary>
        public ButtonStatus GetButtonStatusAndDraw()
        {
            // Must be called every frame for clicks to be seen, since CLICK depends on the status
            // this call stored last time. A branch that assigns nothing leaves NORMAL as the
            // result.
            ButtonStatus status = ButtonStatus.NORMAL;
            Point po;

            po = GV.P_Input.GetCurPoint();

            //もしボタン枠が機能停止中だったら
            if (CurrentStatus == ButtonStatus.NOUSE_0 || CurrentStatus == ButtonStatus.NOUSE_1)
            {
                // Disabled buttons ignore the cursor. If NoUseNum is neither 0 nor 1, nothing is
                // assigned, so NORMAL is stored and the button reacts again from the next poll.
                if (NoUseNum == 0)
                {
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                    status = ButtonStatus.NOUSE_0;
                }
                else
                {
                    if (NoUseNum == 1)
                    {
                        ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
                        status = ButtonStatus.NOUSE_1;
                    }
                }
            }
            else
            {
                //もしボタン枠選択状態だったら
                if (CurrentStatus == ButtonStatus.SELECTED)
                {
                    // SELECTED ignores the cursor and is kept on every poll until
                    // SetButtonStatus(NORMAL).
                    ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.SELECTED);
                    status = ButtonStatus.SELECTED;
                }
                else
                {
                    //もしボタン枠選択が外れていたら
                    if (CurrentStatus == ButtonStatus.NOTSELECTED)
                    {
                        // NOTSELECTED is drawn and stored as a disabled status, so from the next
                        // poll the disabled branch above handles the button.
                        if (NoUseNum == 0)
                        {
                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                            status = ButtonStatus.NOUSE_0;
                        }
                        else
                        {
                            if (NoUseNum == 1)
                            {
                                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_1);
                                status = ButtonStatus.NOUSE_1;
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("未定義のNoUseNum番号です");
                                ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.NOUSE_0);
                                status = ButtonStatus.NOUSE_0;
                            }
                        }                        
                    }
                    else
                    {
                        //もしボタン範囲内だったら
                        if (po.X >= Posi_X && po.X <= Posi_X + Button_Width && po.Y >= Posi_Y && po.Y <= Posi_Y + Button_Height)
                        {
                            // The bounds are inclusive, so a 20-pixel-wide button at x 100 reacts
                            // from 100 to 120. The hover count is capped at 10000 so it cannot
                            // overflow.
                            OnFrameCount++;
                            if (OnFrameCount > 10000)
                                OnFrameCount = 10000;

                            // Inside the button, mouse state OFF means hover (ON) and a held
                            // button means DOWN.
                            switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
                            {
                                case BUTTONSTATUS.OFF:
                                    {
                                        ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.ON);
                                        status = ButtonStatus.ON;
                                        break;
                                    }
                                case BUTTONSTATUS.ON:
                                    {
                                        ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.DOWN);
                                        status = ButtonStatus.DOWN;
                                        break;
                                    }
                                case BUTTONSTATUS.LEFT:
                                    {
                                        // CLICK requires that the last poll stored DOWN and that
                                        // the cursor has not moved; a moved cursor turns the
                                        // release into plain hover. CLICK is drawn with the DOWN
                                        // slot, and the sound plays only on this path.
                                        if (CurrentStatus == ButtonStatus.DOWN)
                                        {
                                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.DOWN);
                                            if (!GV.P_Input.GetIsCursolMove())
                                            {
                                                status = ButtonStatus.CLICK;
                                                if (this.Sound != null)
                                                    this.Sound.Play();
                                            }
                                            else
                                                status = ButtonStatus.ON;
                                        }
                                        else
                                        {
                                            ButtonGraph.ChangeUseVertexNum((int)ButtonStatus.ON);
                                            status = ButtonStatus.ON;
                                        }
                                        break;
                                    }
                                default:
                                    {
                                        // Any other mouse state shows a message box and stores
                                        // NORMAL.
                                        System.Windows.Forms.MessageBox.Show("この状態は未実装です:JalvirixButton:GetButtonStatus");
                                        break;
                                    }
                            }//switch
                        }//もしボタン範囲内だったら
                        else
                        {
                            // Outside the button, both the normal slot and the interface texture
                            // index follow CurrentNormalMode; values other than 0 to 2 leave both
                            // unchanged. The reset hover count makes the next entry count as a
                            // first time again.
                            switch (CurrentNormalMode)
                            {
                                case 0:
                                    {
                                        ButtonGraph.ChangeUseVertexNum(0);
                                        CurInterfaceTexNum = 0;
                                        break;
                                    }
                                case 1:
                                    {
                                        ButtonGraph.ChangeUseVertexNum(1);
                                        CurInterfaceTexNum = 1;
                                        break;
                                    }
                                case 2:
                                    {
                                        ButtonGraph.ChangeUseVertexNum(2);
                                        CurInterfaceTexNum = 2;
                                        break;
                                    }
                            }

                            status = ButtonStatus.NORMAL;
                            OnFrameCount = 0;
                        }//そのほか
                    }//そのほか
                }//機能停止数以外
            }//機能停止中だったら
            ButtonGraph.Draw();

            // Interface textures are drawn after the button so they sit on top of it.
            if (InterfaceTex != null)
            {
                if (InterfaceTex.Count > CurInterfaceTexNum)
                    InterfaceTex[CurInterfaceTexNum].Draw();
                else
                    InterfaceTex[0].Draw();
            }

            // The stored result drives the next poll, and GetButtonStatus reports it until the
            // next poll or SetButtonStatus call.
            CurrentStatus = status;
            return status;

        }//GetButtonStatusAndDraw


        /// <summary>
        /// ボタンの状態のみを取得
        /// </summary>
        public ButtonStatus GetButtonStatus()
        {
            return CurrentStatus;
        }//GetButtonStatus

        /// <summary>
        /// カーソルが初めてボタン上にあるかどうか
        /// </summary>
        /// <returns>初めてならtrue</returns>
        public bool IsCursolOnFirstTime()
        {
            // True only on the poll where the cursor entered. The count does not advance while the
            // button is disabled, selected or NOTSELECTED.
            if (OnFrameCount == 1)
                return true;

            return false;
        }//IsCursolOnFirstTime

        /// <summary>
        /// 終了
        /// </summary>
        public void End()
        {
            // Releases the button and interface textures but not the Sound, which
            // JalvirixInterface passes to each of its buttons.
            if(ButtonGraph != null)
                ButtonGraph.End();
            if (InterfaceTex != null)
            {
                for (int i = 0; i < InterfaceTex.Count; i++)
                {
                    InterfaceTex[i].End();
                }
            }
            
            Dispose();
        }//End

        /// <summary>
        /// Holds nothing to release; End does the cleanup and calls this.
        /// </summary>
        public void Dispose()
        {

        }//Dispose

        /// <summary>
        /// ボタンクラス使用頂点番号列挙型
        /// </summary>
        public enum ButtonStatus
        {
            /// <summary>
            /// Values 0 to 8 double as UV slot indexes in the button texture, so reordering or
            /// inserting members shifts which slot each status draws.
            /// </summary>
            NORMAL = 0,
            NORMAL2,
            NORMAL3,
            ON,
            DOWN,
            NOUSE_0,
            NOUSE_1,
            CLICK,
            SELECTED,
            NOTSELECTED,
            NOTDRAW
        }//ButtonStatus

    }//class JalvirixButton
}
