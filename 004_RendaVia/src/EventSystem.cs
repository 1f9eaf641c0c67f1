// これがクラスだよん

namespace RendaVia
{
        /// <summary>
        /// Plays an event picture sequence as a state machine held in IsCurEvent. State -1 loads
        /// textures, 0 fades in, 1 waits for a left click, 2 fades out and picks the next picture,
        /// 3 pauses briefly, and 4 waits, then leaves the event mode. Input advances it once per
        /// call, and Draw shows the current picture.
        /// </summary>
        public class EventSystem
        {
                /// <summary>
                /// Picture sheets loaded in state -1, with one slot more than the sheet count so
                /// the closing slot can be filled.
                /// </summary>
                private Jalvirix.Tex2D[] EventTex;
                private int CurGraphNum;
                private int CurTexNum;
                /// <summary>
                /// Fade level, moved by 800 per unit of delta time and held within 0..255 once a
                /// sequence starts; Draw casts it to int.
                /// </summary>
                private float Alpha = -100.0f;
                private float WaitTimer;
                /// <summary>
                /// Current state of the machine; -1 also makes Draw skip drawing.
                /// </summary>
                private int IsCurEvent = -1;
                private int InitTexNum = -1;
                /// <summary>
                /// Slot of the closing picture: the last slot when the sequence starts past sheet
                /// 0, otherwise 1.
                /// </summary>
                private int CloseTexNum = 1;

                public EventSystem()
                {
                }

                /// <summary>
                /// Ends every loaded sheet, skipping empty slots.
                /// </summary>
                public void End()
                {
                        if (this.EventTex != null)
                        {
                                for (int i = 0; i < this.EventTex.Length; ++i)
                                {
                                        if (this.EventTex[i] != null) this.EventTex[i].End();
                                }
                        }
                }

                public void Draw()
                {
                        if (this.IsCurEvent == -1) return;

                        this.EventTex[CurTexNum].ChangeAlpha((int)this.Alpha);
                        this.EventTex[CurTexNum].Draw();
                }

                public void Input(GAMEMODE mode, int inittex, int allgranum)
                {
                        // In any other mode the state is left untouched, so a sequence resumes
                        // where it stopped when EV_MAIN returns.
                        if (mode != GAMEMODE.EV_MAIN) return;

                        switch (IsCurEvent)
                        {
                                case -1:
                                        this.CurTexNum = 0;
                                        this.CurGraphNum = 0;
                                        this.WaitTimer = 0.0f;
                                        this.InitTexNum = inittex;
                                        // Each sheet holds eight pictures, so this is allgranum/8
                                        // rounded up: 12 pictures give (11/8)+1 = 2 sheets, 8 give
                                        // 1, and 9 give 2.
                                        int gra_texnum = ((allgranum - 1) / 8) + 1;
                                        // One extra slot is kept so the last index can hold sheet 0
                                        // as the closing picture sheet.
                                        this.EventTex = new Jalvirix.Tex2D[gra_texnum + 1];
                                        // Example: inittex 3 with 12 pictures loads 3.png and
                                        // 4.png into slots 0 and 1, and slot 2 gets 0.png as the
                                        // closing sheet.
                                        this.CloseTexNum = (inittex != 0) ? gra_texnum : 1;
                                        for (int i = 0; i < gra_texnum; ++i)
                                        {
                                                // Slot i loads the file named inittex + i.
                                                this.EventTex[i] = new Jalvirix.Tex2D(8, "data/tex/event/" + (inittex + i).ToString() + ".png", 1024, 1024, 65.0f, 100.0f, 512, 256);

                                                //画像番号設定
                                                for (int i2 = 0; i2 < 8; ++i2)
                                                {
                                                        // Splits the 1024 by 1024 sheet into two columns of
                                                        // four 512 by 256 cells. Indices 0–3 run down the
                                                        // left column and 4–7 down the right. Example: index
                                                        // 5 gives x 512, y 256.
                                                        int iti_t1 = 0;
                                                        if (i2 >= 4) iti_t1 = 1;
                                                        int iti_t2 = i2 % 4;
                                                        this.EventTex[i].SetTexUV(i2, iti_t1 * 512, iti_t2 * 256, 512, 256);
                                                }
                                        }
                                        // For sequences that do not start at sheet 0, the extra
                                        // slot holds sheet 0 so the closing picture is drawn from
                                        // it.
                                        if (inittex != 0)
                                        {
                                                this.EventTex[this.CloseTexNum] = new Jalvirix.Tex2D(8, "data/tex/event/0.png", 1024, 1024, 65.0f, 100.0f, 512, 256);

                                                //画像番号設定
                                                for (int i3 = 0; i3 < 8; ++i3)
                                                {
                                                        int iti_t1 = 0;
                                                        if (i3 >= 4) iti_t1 = 1;
                                                        int iti_t2 = i3 % 4;
                                                        this.EventTex[this.CloseTexNum].SetTexUV(i3, iti_t1 * 512, iti_t2 * 256, 512, 256);
                                                }
                                        }
                                        this.IsCurEvent = 0;
                                        this.Alpha = 0.0f;
                                break;

                                case 0:
                                        // Going from 0 to 255 takes about 255/800 ≈ 0.32 units of
                                        // delta time; the value is capped at 255 before moving to
                                        // state 1.
                                        this.Alpha += (float)Jalvirix.GV.P_System.GetDeltaTime(true) * 800.0f;
                                        if (this.Alpha >= 255.0f)
                                        {
                                                this.Alpha = 255.0f;
                                                this.IsCurEvent = 1;
                                        }
                                break;

                                case 1:
                                        // Only a left mouse reading of LEFT moves on; until then
                                        // the picture stays.
                                        if (Jalvirix.GV.P_Input.GetButtonData(Jalvirix.BUTTONDATA.MOUSELEFT) == Jalvirix.BUTTONSTATUS.LEFT)
                                        {
                                                this.IsCurEvent = 2;
                                        }
                                break;

                                case 2:
                                        this.Alpha -= (float)Jalvirix.GV.P_System.GetDeltaTime(true) * 800.0f;

                                        if (this.Alpha <= 0.0f)
                                        {
                                                this.Alpha = 0.0f;
                                                // The picture counter advances once the picture is
                                                // fully faded out, before the checks below decide
                                                // where it lands.
                                                this.CurGraphNum++;

                                                // Ends after a closing picture (closing slot), or after
                                                // picture 6 when the sequence is sheet 0 itself.
                                                if (this.CurTexNum == this.CloseTexNum ||
                                                    (this.InitTexNum == 0 && this.CurGraphNum == 6))
                                                {
                                                        // Draw still runs in state 4 at alpha 0, using slot
                                                        // 0.
                                                        this.IsCurEvent = 4;
                                                        this.CurTexNum = 0;
                                                        return;
                                                }

                                                // CurTexNum * 8 + CurGraphNum counts the pictures
                                                // shown so far, so this is true once all have been
                                                // shown. Example: with 12 pictures, slot 1 and
                                                // CurGraphNum now 4, the count is 12, so the closing
                                                // picture comes next. Its index is 7 when InitTexNum
                                                // is 15 and 6 otherwise.
                                                if (allgranum <= this.CurTexNum * 8 + this.CurGraphNum)
                                                {
                                                        this.CurTexNum = this.CloseTexNum;
                                                        if (InitTexNum == 15) this.CurGraphNum = 7;
                                                        else this.CurGraphNum = 6;
                                                        this.IsCurEvent = 3;
                                                        this.WaitTimer = 0.0f;
                                                        this.EventTex[this.CurTexNum].ChangeUseVertexNum(this.CurGraphNum);
                                                        return;
                                                }

                                                // Past index 7, the next sheet starts at index 0.
                                                if (this.CurGraphNum >= 8)
                                                {
                                                        this.CurTexNum++;
                                                        this.CurGraphNum = 0;
                                                }

                                                this.IsCurEvent = 3;
                                                this.WaitTimer = 0.0f;
                                                // The next picture is chosen while alpha is still 0,
                                                // so the switch is not seen before the fade-in.
                                                this.EventTex[this.CurTexNum].ChangeUseVertexNum(this.CurGraphNum);
                                        }
                                break;

                                case 3:
                                        WaitTimer += (float)Jalvirix.GV.P_System.GetDeltaTime(true);

                                        // Pauses for 0.3 units of delta time between pictures,
                                        // then fades in again.
                                        if (this.WaitTimer >= 0.3f)
                                        {
                                                this.WaitTimer = 0.0f;
                                                this.IsCurEvent = 0;
                                        }
                                break;

                                case 4:
                                        this.WaitTimer += (float)Jalvirix.GV.P_System.GetDeltaTime(true);
                                        // After 1.5 units of delta time the music is changed and a
                                        // game mode is set. The new mode takes effect only when
                                        // CL7G.GameModeCalcForFirst next runs.
                                        if (this.WaitTimer >= 1.5f)
                                        {
                                                Jalvirix.GV.VARIABLE.MControl.SetDataAndPlay("data/sound/irishnokaze.mp3", true);
                                                // While flag 0 of IsEventEnd is unset, the event
                                                // sets it and leads to ML_MAIN; once it is set,
                                                // later runs lead to ML_NOTMYTURN. Both paths reset
                                                // the state to -1, so the next EV_MAIN call loads
                                                // textures again.
                                                if (!GAMEDATA.IsEventEnd[0])
                                                {
                                                        GAMEDATA.IsEventEnd[0] = true;
                                                        CL7G.SetGameMode(GAMEMODE.ML_MAIN);
                                                        this.IsCurEvent = -1;
                                                        return;
                                                }
                                                else
                                                {
                                                        this.IsCurEvent = -1;
                                                        this.CurTexNum = 0;
                                                        this.CurTexNum = 0;
                                                        CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                                                        return;
                                                }
                                        }
                                break;

                                default:
                                        // Any state outside -1..4 shows a message box and stays as
                                        // it is, so the box appears again on the next call.
                                        System.Windows.Forms.MessageBox.Show("実装されていない処理です：EventSystem:Input()");
                                break;
                        }
                }
        }
}
