/*
 * Handles mouse input on the map's 32×32 point tiles and draws each point's frame, unit card mark,
 * HP number and flashes for the current mode. GetInput hit-tests the cursor and only changes
 * shared state: the sub-mode through CL8MC.SetNextMode and selection fields in CL8G such as
 * CurSelectPoint, CurMoveToPoint, CurAttackToPoint and CurSelectedCardNum. Draw runs every frame,
 * reads those fields to pick highlight frames, and runs the placement, move and attack animations.
 * When an animation finishes, Draw commits the change (card data set, CL8Func.MoveSet,
 * CL8Func.BattleResultSet) and returns to DMAIN_MY.INIT. The constructor builds the textures and
 * End releases them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Jalvirix;
using CEdit;

namespace RendaVia
{
    //指定した拠点へのポインタ
    public class MapPoint
    {
        /// <summary>
        /// Per-point flash sequence. CurStatus -1 means idle, and setting it to 0 or 1 starts a
        /// 30-call cycle in CalcSyori. CurStatus is 1 on calls 2, 3, 8, 9, 14 and 15 and 0
        /// otherwise, so Draw shows three two-frame flashes and then the state goes back to -1.
        /// </summary>
        public class PointStatus
        {
            /// <summary>
            /// -1 is idle. CalcSyori advances only while the value is 0 or 1, and Draw draws the
            /// flash only when it is 1.
            /// </summary>
            public int CurStatus = -1;
            /// <summary>
            /// Counts CalcSyori calls since the cycle started. It goes back to 0 when the cycle
            /// ends, so the next start begins at call 1 again.
            /// </summary>
            private int FrameForCalc;

            /// <summary>
            /// Called once per point in every Draw. Example: after CurStatus is set to 0, call 1
            /// gives 0, calls 2 and 3 give 1, call 4 gives 0, and call 30 ends the cycle.
            /// </summary>
            public void CalcSyori()
            {
                if (CurStatus == -1) { return; }
                if (CurStatus == 0 || CurStatus == 1)
                {
                    FrameForCalc++;
                    if (FrameForCalc == 2 || FrameForCalc == 3 ||
                        FrameForCalc == 8 || FrameForCalc == 9 ||
                        FrameForCalc == 14 || FrameForCalc == 15)
                    {
                        CurStatus = 1;
                    }
                    else
                    {
                        CurStatus = 0;
                    }

                    // Ending the cycle here overrides the 0 set just above, so call 30 leaves the
                    // point idle rather than dark.
                    if (FrameForCalc == 30)
                    {
                        FrameForCalc = 0;
                        CurStatus = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Fourteen 32×32 frames. Draw picks the frame index through uv (0, 2, 3, 4, 6, 7), and
        /// frame 13 is the dimming overlay.
        /// </summary>
        private Tex2D MapPointTex;
        /// <summary>
        /// One frame per entry counted by MD.GetDataNum(DDT.UNIT), indexed by card Type; the
        /// ConstParam.UNIT_NO frame is drawn as the empty base under every point.
        /// </summary>
        public Tex2D CardMarkTex;
        private Tex2D DoumeiMarkTex;
        public TextDraw Text;
        /// <summary>
        /// Adds up delta time in Draw. When it reaches the blink period it resets to 0 and flips
        /// WakuTimer_Flag, which switches highlighted tiles between frames 2 and 3.
        /// </summary>
        private float WakuTimer;
        private bool WakuTimer_Flag;
        /// <summary>
        /// Incremented on every blink flip and never reset within the code shown.
        /// </summary>
        public int WakuTimer_Count;
        public PointStatus[] P_StatusList;
        public Tex2D MapStatusTex;
        /// <summary>
        /// Up to four neighbour point indexes that Draw rebuilds every frame for the selected unit;
        /// -1 marks an empty slot.
        /// </summary>
        public int[] P_Rinsetu;
        /// <summary>
        /// Alpha of the card fading in during placement, rising from 0 to 255. Reaching 255 commits
        /// the placement.
        /// </summary>
        public float CurSettingAlpha;
        /// <summary>
        /// Point receiving the placement; -1 means no placement animation is running.
        /// </summary>
        public int CurSettingPointNum = -1;
        /// <summary>
        /// Card Type whose CardMarkTex frame is faded in during placement.
        /// </summary>
        public int CurSettingUnitNum = -1;
        /// <summary>
        /// Shared by both ends of a move. It runs from 255 down to 0 while the source fades out,
        /// then to -255 while the destination fades in using the negated value. It is reset to 255
        /// once the move commits.
        /// </summary>
        public float CurMoveAlpha = 255;
        /// <summary>
        /// Seconds accumulated toward the next step of Draw_BattleEffect.
        /// </summary>
        public float CurBattleTimer = 0;
        /// <summary>
        /// Step counter for Draw_BattleEffect: steps 0–7 flash, 8 waits, and 9 commits the battle.
        /// </summary>
        public int CurBattleTimer2 = 0;
        public Tex2D MapTileForSeiryokuChoise;

        public MapPoint()
        {
            // The loop below places frame i at x = 32*i, y = 0 on the sheet; frame 13 therefore
            // sits at x = 416.
            MapPointTex = new Tex2D(2, 14, 0, 0, 32, 32);

            for (int i = 0; i < 14; i++)
            {
                MapPointTex.SetTexUV(i, 32 * i, 0, 32, 32);
            }

            DoumeiMarkTex = new Tex2D(2, 1, 0, 0, 32, 32);
            DoumeiMarkTex.SetTexUV(0, 540, 32 * 3 + 28, 32, 32);

            CardMarkTex = new Tex2D(2, MD.GetDataNum(DDT.UNIT), 0, 0, 32, 32);

            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                // Card marks sit in rows of 32 starting at y = 960. Example: i = 35 gives x = 3, y
                // = 1, so UV (96, 992).
                int x = i % 32;
                int y = i / 32;
                CardMarkTex.SetTexUV(i, 32 * x, 32 * 30 + 32 * y, 32, 32);
            }

            Text = new TextDraw(false, 10, Color.White, 0, 0, 23, false);

            // One flash state per map point, indexed like GAMEDATA.P_Data.
            P_StatusList = new PointStatus[ConstParam.POINTNUM];
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                P_StatusList[i] = new PointStatus();
            }

            MapStatusTex = new Tex2D(2, 4, 0, 0, 32, 32);
            for (int i = 0; i < 4; i++)
            {
                // Four frames at y = 64 and x = 224, 256, 288, 320. Frame 0 is the flash drawn for
                // PointStatus and for the battle effect.
                MapStatusTex.SetTexUV(i, 32 * (7 + i), 32 * 2, 32, 32);
            }

            // All slots start at -1 so no point matches as a neighbour before the first Draw.
            P_Rinsetu = new int[4];

            for (int i = 0; i < 4; i++)
            {
                P_Rinsetu[i] = -1;
            }

            MapTileForSeiryokuChoise = new Tex2D(2, 1, 0, 0, 32, 32);
            // Single tile drawn on GAMESTART over every point that shares the Syozoku of the
            // selected point.
            MapTileForSeiryokuChoise.SetTexUV(0, 32 * 10, 32 * 2, 32, 32);
        }

        /// <summary>
        /// Releases every texture and the text object, skipping null fields. Call it once when the
        /// map is discarded; the object is not usable afterwards.
        /// </summary>
        public void End()
        {
            if (DoumeiMarkTex != null)
            {
                DoumeiMarkTex.End();
            }
            if (MapPointTex != null)
            {
                MapPointTex.End();
            }

            if (CardMarkTex != null)
            {
                CardMarkTex.End();
            }

            if (Text != null)
            {
                Text.End();
            }

            if (MapStatusTex != null)
            {
                MapStatusTex.End();
            }

            if (MapTileForSeiryokuChoise != null)
            {
                MapTileForSeiryokuChoise.End();
            }
        }

        /// <summary>
        /// Hover detection runs first, then a branch on the current DMAIN_MY sub-mode. UNIT_SET
        /// starts card placement, POINTUNIT_SELECT removes, moves or attacks with the selected
        /// unit, and sub-mode 0 selects a unit. Each branch only sets state and modes; Draw does
        /// the animation and the final commit.
        /// </summary>
        public void GetInput(Main main)
        {
            // Cleared on every call, so it stays -1 whenever the cursor is over no tile or outside
            // the map area.
            CL8G.CurOnPointNum = -1;

            Point mp = GV.P_Input.GetCurPoint();

            // Hover is tested only for x in 0..640 and y in 83..480.
            if (mp.X >= 0 && mp.X <= 640 && mp.Y >= 84 - 1 && mp.Y <= 480)
            {
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    // A tile's screen box starts at its P_Data position minus POINT_HOSEI plus the
                    // scroll offset in MoveData. The comparisons are strict, so the box's exact
                    // edge pixels do not count as hits.
                    int xpos = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X;
                    int ypos = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y;

                    if (xpos < mp.X && mp.X < xpos + 32 &&
                        ypos < mp.Y && mp.Y < ypos + 32)
                    {
                        // EnemyCardDraw is set only in MAIN_MY/INIT, for a point whose Syozoku is
                        // neither PlayerSyozoku nor DOKURITU_SEIRYOKU, and whose tile top is at y
                        // 84 or lower on screen.
                        if (GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku &&
                            GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU &&
                            CL8MC.GetCurMMode() == MAINMODE.MAIN_MY && 
                            CL8MC.GetCurSMode() == (int)DMAIN_MY.INIT && 
                            ypos >= 84)
                        {
                            CL8G.EnemyCardDraw = GAMEDATA.P_Data[i].Syozoku;
                        }
                           
                        CL8G.CurOnPointNum = i;
                        // The first tile in index order that contains the cursor wins.
                        break;
                    }
                }
            }

            // The sub-mode is cast to DMAIN_MY without checking the main mode, so these branches
            // react to the sub-mode number alone.
            DMAIN_MY sm = (DMAIN_MY)CL8MC.GetCurSMode();

            // In UNIT_SET, a right click cancels back to INIT and drops the selected card. A left
            // click on a player-owned tile starts placing CurSelectedCardNum there.
            if (sm == DMAIN_MY.UNIT_SET && mp.Y >= 83)
            {
                //右クリック
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                {
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
                    CL8G.CurSelectedCardNum = -1;
                    return;
                }

                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    Point mpp = GV.P_Input.GetCurPoint();

                    // Clicks above y 68 or below y 450 are ignored, in this branch and in the two
                    // that follow.
                    if (mpp.Y > 450 || mpp.Y < 68)
                    {
                        return;
                    }

                    for (int i = 0; i < ConstParam.POINTNUM; i++)
                    {
                        int xpos = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X;
                        int ypos = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y;

                        if (xpos < mpp.X && mpp.X < xpos + 32 &&
                            ypos < mpp.Y && mpp.Y < ypos + 32)
                        {
                            // Tiles whose Syozoku differs from PlayerSyozoku cannot receive a
                            // card.
                            if (GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku)
                            {
                                continue;
                            }

                            CL7M.UnitSetSound.Play();
                            
                            // If the tile already holds a unit, that unit's source card
                            // (BaseCardListNum) gets its placed count decremented and its status
                            // and moji cleared. The point's card data itself is overwritten later
                            // by SetData in Draw.
                            if (GAMEDATA.P_Data[i].Card.Type != ConstParam.UNIT_NO)
                            {
                                int bak = GAMEDATA.P_Data[i].Card.BaseCardListNum;
                                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[bak].CurNumUnitSetted--;
                                GAMEDATA.P_Data[i].Card.Status = CardInfo.UnitStatus.NORMAL;
                                CL7G.MojiController.DeleteMoji(i);
                            }

                            // Switches to UNIT_SETTING and starts the fade at alpha 0. Draw fades
                            // the card in and finalises the placement when CurSettingAlpha reaches
                            // 255.
                            CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.UNIT_SETTING);
                            CurSettingAlpha = 0;
                           
                            CurSettingPointNum = i;
                            // CurSelectedCardNum must be a valid index into the player's C_Data
                            // here; its Type picks the CardMarkTex frame used during the fade.
                            CurSettingUnitNum = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Type;
                            continue;
                        }
                    }
                    // A left click in UNIT_SET always ends here, whether or not a tile was hit.
                    return;
                }

            }
            else if (sm == DMAIN_MY.POINTUNIT_SELECT && mp.Y >= 83)
            {
                // Right click in POINTUNIT_SELECT drops the selection and returns to INIT.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                {
                    CL8G.CurSelectPoint = -1;
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);

                    return;
                }
                else if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    Point mpp = GV.P_Input.GetCurPoint();

                    if (mpp.Y > 450 || mpp.Y < 68)
                    {
                        return;
                    }

                    // CurSelectPoint must be a valid index here; the sub-mode 0 branch sets it
                    // together with POINTUNIT_SELECT.
                    int xpos = GAMEDATA.P_Data[CL8G.CurSelectPoint].X - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X;
                    int ypos = GAMEDATA.P_Data[CL8G.CurSelectPoint].Y - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y;

                    // Clicking the selected tile itself removes the unit: the source card's placed
                    // count is decremented, the point is emptied with ToNoUnit, and its status and
                    // moji are cleared.
                    if (xpos < mpp.X && mpp.X < xpos + 32 &&
                        ypos < mpp.Y && mpp.Y < ypos + 32)
                    {
                        //解除
                        int bak = GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.BaseCardListNum;
                        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[bak].CurNumUnitSetted--;

                        GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.ToNoUnit();
                        GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.Status = CardInfo.UnitStatus.NORMAL;

                        CL7G.MojiController.DeleteMoji(CL8G.CurSelectPoint);
                        CL7M.UnitResetSound.Play();

                        CL8G.CurSelectPoint = -1;
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
                        return;
                    }
                    else
                    {
                        // Otherwise the click is checked against up to four neighbours read from
                        // POINT data columns 2–5. The first -1 ends the list, so any later columns
                        // are never examined.
                        for (int i = 0; i < 4; i++)
                        {
                            int next = MD.GetInt(DDT.POINT, CL8G.CurSelectPoint, 2 + i);

                            if (next == -1)
                            {
                                return;
                            }

                            // Neighbour boxes use the same screen transform and strict bounds as
                            // the hover test.
                            int nxpos = GAMEDATA.P_Data[next].X - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X;
                            int nypos = GAMEDATA.P_Data[next].Y - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y;

                            //移動範囲にマウスがある
                            if (nxpos < mpp.X && mpp.X < nxpos + 32 &&
                                nypos < mpp.Y && mpp.Y < nypos + 32)
                            {
                                //味方拠点
                                if (GAMEDATA.P_Data[next].Syozoku == CL8G.PlayerSyozoku)
                                {
                                    //ユニットが設置されていた場合は、何もしない
                                    if (GAMEDATA.P_Data[next].Card.Type != ConstParam.UNIT_NO)
                                    {
                                        return;
                                    }

                                    // The moji of the source point is removed in both cases, since
                                    // the next call runs regardless of status.
                                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.Status ==
                                        CardInfo.UnitStatus.SYUNSOKU)
                                    {
                                        CL7G.MojiController.DeleteMoji(CL8G.CurSelectPoint);
                                    }

               
                                    //移動開始
                                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.POINTUNIT_MOVE);
                                    CL7G.MojiController.DeleteMoji(CL8G.CurSelectPoint);
                                    // Draw treats the point matching CurSelectPoint as the
                                    // fading-out source and CurMoveToPoint as the fading-in
                                    // destination. When the fade ends, it calls CL8Func.MoveSet.
                                    CL8G.CurMoveToPoint = next;
                                    return;
                                }//敵拠点
                                else
                                {
                                    //同盟軍
                                    for (int le = 0; le < CL8G.E_Data.DoumeiSeiryokuList.Count; le++)
                                    {
                                        // A neighbour whose Syozoku is in DoumeiSeiryokuList
                                        // cannot be attacked; the click is dropped.
                                        if (CL8G.E_Data.DoumeiSeiryokuList[le] == GAMEDATA.P_Data[next].Syozoku)
                                        {
                                            return;
                                        }
                                    }

                                    // Draw calls Draw_BattleEffect for the point equal to
                                    // CurAttackToPoint, and that method resolves the battle when
                                    // its animation ends.
                                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.POINTUNIT_ATTACK);

                                    CL8G.CurAttackToPoint = next;

                                    // The list is created on first use and cleared, so the single
                                    // order built here is always element 0, which BattleCalc
                                    // receives.
                                    if (CL8G.E_Data.OrderList == null)
                                    {
                                        CL8G.E_Data.OrderList = new System.Collections.Generic.List<CL8G.EnemyTurn.Order>();
                                    }
                                    CL8G.E_Data.OrderList.Clear();
                                    // Order takes 2, the attacking point, the target point and -1,
                                    // passed in that order.
                                    CL8G.E_Data.OrderList.Add(new CL8G.EnemyTurn.Order(2, CL8G.CurSelectPoint,
                                                                                CL8G.CurAttackToPoint, -1));

                                    CL7M.PointAttackSound.Play();
                                    //必殺チェックだけ
                                    CL8Func.BattleCalc(CL8G.PlayerSyozoku, CL8G.E_Data.OrderList[0]);
                                    return;
                                }
                            }
                        }
                        // A left click that hits neither the selected tile nor a listed neighbour
                        // is ignored.
                        return;
                    }
                }
            }
            else if (sm == 0 && mp.Y >= 83)
            {
                // In sub-mode 0, a left click on a player-owned tile whose unit has not ended its
                // turn selects it. The loop does not stop at a hit, so when boxes overlap the
                // highest matching index is kept.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    Point mpp = GV.P_Input.GetCurPoint();

                    if (mpp.Y > 450 || mpp.Y < 68)
                    {
                        return;
                    }

                    for (int i = 0; i < ConstParam.POINTNUM; i++)
                    {
                        int xpos = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X;
                        int ypos = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y;

                        if (xpos < mpp.X && mpp.X < xpos + 32 &&
                            ypos < mpp.Y && mpp.Y < ypos + 32)
                         {
                             if (GAMEDATA.P_Data[i].Card.Type != ConstParam.UNIT_NO &&
                                 GAMEDATA.P_Data[i].Syozoku == CL8G.PlayerSyozoku &&
                                 !GAMEDATA.P_Data[i].Card.IsTurnEnd)
                             {
                                 //x3はターンエンドしかできないよ
                                 if (GAMEDATA.P_Data[i].Card.Type == 23 ||
                                     GAMEDATA.P_Data[i].Card.Type == 24)
                                 {
                                     return;
                                 }

                                 // POINTUNIT_SELECT and CurSelectPoint together enable the
                                 // neighbour highlighting in Draw and the move and attack handling
                                 // above.
                                 CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.POINTUNIT_SELECT);
                                 CL8G.CurSelectPoint = i;
                             }
 
                         }
                    }
                }
            }
        }

        /// <summary>
        /// Used on the choice screen. A left click on any tile whose Syozoku is not
        /// DOKURITU_SEIRYOKU makes that Syozoku the PlayerSyozoku, stores the tile in
        /// CurSelectPoint and requests GAMESTART sub-mode 1. On GAMESTART, Draw highlights every
        /// point of that Syozoku.
        /// </summary>
        public void GetInput_ForCH_Seiryoku(GAMEMODE mode)
        {
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                Point mp = GV.P_Input.GetCurPoint();

                // Clicks in the top-right region (y < 58, x > 458) are left for other controls.
                if (mp.Y < 58 && mp.X > 458)
                {
                    return;
                }

                // After the choice is confirmed in CH_SEIRYOKU_KETTEI, clicks no longer change it.
                if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
                {
                    return;
                }

                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    int xpos = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X;
                    int ypos = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y;

                    if (xpos < mp.X && mp.X < xpos + 32 &&
                        ypos < mp.Y && mp.Y < ypos + 32 && GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                    {
                        CL8MC.SetNextMode(MAINMODE.GAMESTART, 1);

                        CL8G.PlayerSyozoku = GAMEDATA.P_Data[i].Syozoku;
                        CL8G.CurSelectPoint = i;

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Draws each point's Effect 9 px right of and 9 px above its tile corner, using
        /// MapStatusTex. Nothing is drawn in mode 0 or ENDING.
        /// </summary>
        public void DrawDamageSuuji(MAINMODE m_mode)
        {
            if (m_mode == 0 || m_mode == MAINMODE.ENDING)
            {
                return;
            }

            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                GAMEDATA.P_Data[i].Effect.Draw(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X+9, MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y-9, MapStatusTex);
            }
        }

        /// <summary>
        /// Per-frame renderer. It first rebuilds the neighbour list and blink state, then for each
        /// point picks a frame index uv from the mode and the selection. Next it draws the card
        /// mark with any running placement or move fade, the HP number, overlays, the frame, the
        /// battle effect and the flash. Finishing a fade here changes game data and the mode.
        /// </summary>
        public void Draw(MAINMODE m_mode)
        {
            if (m_mode == 0 || m_mode == MAINMODE.ENDING)
            {
                return;
            }

            // The ally list is recomputed only on the turn whose CurSeiryoku equals PlayerSyozoku.
            // On other turns the last computed list is kept and used for the doumei checks below.
            if (CL8G.E_Data.CurSeiryoku == CL8G.PlayerSyozoku)
            {
                CL8Func.CalcDoumeiForPlayer();
            }

            for (int i = 0; i < 4; i++)
            {
                P_Rinsetu[i] = -1;
            }

            // None of the three early checks depends on i, so when any of them fails, all four
            // neighbour slots stay -1 and no neighbour is highlighted.
            if (CL8G.CurSelectPoint != -1 && m_mode == MAINMODE.MAIN_MY)
            {
                for (int i = 0; i < 4; i++)
                {
                    //自分の領土でなければ何もなし
                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint].Syozoku != CL8G.PlayerSyozoku)
                    {
                        break;
                    }

                    //ユニットが配置されてなかったら
                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.Type == ConstParam.UNIT_NO)
                    {
                        break;
                    }

                    if (GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.IsTurnEnd)
                    {
                        break;
                    }

                    int next = MD.GetInt(DDT.POINT, CL8G.CurSelectPoint, 2 + i);

                    if (next == -1)
                    {
                        continue;
                    }

                    // Only neighbours with another Syozoku are recorded, allied ones included.
                    // Allied neighbours are later drawn with frame 0 instead of 7.
                    if (GAMEDATA.P_Data[next].Syozoku != CL8G.PlayerSyozoku)
                    {
                        P_Rinsetu[i] = next;
                    }
                }
            }

            // Blink period in seconds: 0.5 normally and 0.15 during MAIN_ENEMY.
            float frame = 0.5f;
            if (CL8MC.GetCurMMode() == MAINMODE.MAIN_ENEMY)
            {
                frame = 0.15f;
            }

            // Because the timer resets to 0 instead of subtracting the period, time beyond the
            // period is dropped and blinks can drift slightly longer than the period.
            WakuTimer += (float)GV.P_System.GetDeltaTime(true);

            if (WakuTimer >= frame)
            {
                if (WakuTimer_Flag == true)
                {
                    WakuTimer_Flag = false;
                }
                else
                {
                    WakuTimer_Flag = true;
                }
                WakuTimer = 0;
                WakuTimer_Count++;
            }

            bool flag_pm = false;
            if (m_mode == MAINMODE.MAIN_MY)
            {
                flag_pm = true;
            }

            // True while a card is chosen for placement and no point is selected. It makes player
            // tiles use frame 7 and dims every other tile with frame 13.
            bool flag_card = false;
            if (CL8G.CurSelectedCardNum != -1 && CL8G.CurSelectPoint == -1)
            {
                flag_card = true;
            }

            bool flag_point = false;
            int select_syozoku = -1;
            // select_syozoku stays -1 when nothing is selected, and that chooses the no-selection
            // highlight rules below.
            if (CL8G.CurSelectPoint != -1)
            {
                PointData pd = GAMEDATA.P_Data[CL8G.CurSelectPoint];

                if (pd.Syozoku == CL8G.PlayerSyozoku && pd.Card.Type != ConstParam.UNIT_NO)
                {
                    flag_point = true;
                }

                select_syozoku = GAMEDATA.P_Data[CL8G.CurSelectPoint].Syozoku;
            }

            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                PointData pa = GAMEDATA.P_Data[i];

                bool pm_syozku = false;

                if (pa.Syozoku == CL8G.PlayerSyozoku)
                {
                    pm_syozku = true;
                }

                bool enemy_syozoku = false;

                // True for every point sharing the selected point's Syozoku, including the
                // player's own points when a player point is selected.
                if (pa.Syozoku == select_syozoku)
                {
                    enemy_syozoku = true;
                }

                //ユニット
                bool unit_flag = false;
                bool setting_flag = false;
                int mode2 = -1;

                if (pa.Card.Type != ConstParam.UNIT_NO)
                {
                    unit_flag = true;
                }

                if (i == CurSettingPointNum)
                {
                    setting_flag = true;
                }

                // mode2 is set only in POINTUNIT_MOVE: 0 on the source point and 1 on the
                // destination.
                if (CL8MC.GetCurSMode() == (int)DMAIN_MY.POINTUNIT_MOVE)
                {
                    if (CL8G.CurSelectPoint == i)
                    {
                        mode2 = 0;
                    }
                    else if (CL8G.CurMoveToPoint == i)
                    {
                        mode2 = 1;
                    }
                }

                bool doumei = false;
                for (int lm = 0; lm < CL8G.E_Data.DoumeiSeiryokuList.Count; lm++)
                {
                    if (CL8G.E_Data.DoumeiSeiryokuList[lm] == pa.Syozoku)
                    {
                        doumei = true;
                    }
                }

                // Stays true for empty points, so only a unit that has not ended its turn counts
                // as able to act.
                bool tarn_end = true;

                if (unit_flag && !pa.Card.IsTurnEnd)
                {
                    tarn_end = false;
                }

                //選択拠点
                int seirzoku_flag = -1;
                // 0 marks the selected point, 1 marks a recorded neighbour, and -1 marks any other
                // point.
                if (CL8G.CurSelectPoint == i)
                {
                    seirzoku_flag = 0;
                }
                //隣接拠点
                else
                {
                    for (int k = 0; k < 4; k++)
                    {
                        if (P_Rinsetu[k] == i)
                        {
                            seirzoku_flag = 1;
                        }
                    }
                }
                
                int uv = 0;

                // Frame choice in MAIN_MY. Example with a unit point selected: the selected tile
                // alternates 2 and 3, non-allied neighbours get 7, and everything else gets 0.
                // With nothing selected, player tiles with a ready unit get 7, other player tiles
                // 4, the rest 0. Selecting a point of another Syozoku gives all of its tiles 6.
                if (flag_pm)
                {
                    if (flag_card)
                    {
                        if (CL8G.CurSelectedCardNum == -1)
                        {
                            uv = 0;
                        }
                        else
                        {
                            if (pm_syozku)
                            {
                                uv = 7;
                            }
                            else
                            {
                                uv = 0;
                            }
                        }
                    }
                    else
                    {
                        if (flag_point)
                        {
                            switch (seirzoku_flag)
                            {
                                case 0:
                                    if (WakuTimer_Flag)
                                    {
                                        uv = 2;
                                    }
                                    else
                                    {
                                        uv = 3;
                                    }
                                    break;
                                case 1:
                                    if (doumei)
                                    {
                                        uv = 0;
                                    }
                                    else
                                    {
                                        uv = 7;
                                    }
                                    break;
                                default:
                                    uv = 0;
                                    break;
                            }
                        }
                        else
                        {
                            if (select_syozoku == -1)
                            {
                                if (pm_syozku)
                                {
                                    if ((unit_flag == true && !tarn_end))
                                    {
                                        uv = 7;
                                    }
                                    else
                                    {
                                        uv = 4;
                                    }
                                }
                                else
                                {
                                    uv = 0;
                                }
                            }
                            else if (enemy_syozoku && !pm_syozku)
                            {
                                uv = 6;
                            }
                            else if (enemy_syozoku)
                            {
                                uv = 4;
                            }
                            else
                            {
                                uv = 0;
                            }
                        }
                    }
                }
                else
                {
                    // Outside MAIN_MY, non-player points flagged IsAttackArea blink between frames
                    // 2 and 3 while WaitTimer_ForAttackWaku counts down. Once it drops below 0,
                    // the flag is cleared, after this frame has already chosen the blink frame.
                    if (GAMEDATA.P_Data[i].IsAttackArea && 
                        GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku)
                    {
                        GAMEDATA.P_Data[i].WaitTimer_ForAttackWaku -= (float)GV.P_System.GetDeltaTime(true);

                        if (WakuTimer_Flag)
                        {
                            uv = 2;
                        }
                        else
                        {
                            uv = 3;
                        }

                        if (GAMEDATA.P_Data[i].WaitTimer_ForAttackWaku < 0)
                        {
                            GAMEDATA.P_Data[i].WaitTimer_ForAttackWaku = 0;
                            GAMEDATA.P_Data[i].IsAttackArea = false;
                        }
                    }
                }


                // Anchor for the HP number: 2 px right of and 21 px below the tile corner.
                int xpos = MD.GetInt(DDT.POINT,i,(int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X+2;
                int ypos = MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y + 21;
      
                CardMarkTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X,
                                         MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y);

                // While WaitTimer is non-zero, the empty base and the previous card type are drawn
                // at full alpha and the timer counts down. When it reaches 0 or less, it is
                // clamped to 0 and the sound plays unless the current Type is 25.
                if (GAMEDATA.P_Data[i].WaitTimer != 0)
                {
                    CardMarkTex.ChangeAlpha(255);
                    CardMarkTex.ChangeUseVertexNum(ConstParam.UNIT_NO);
                    CardMarkTex.Draw();

                    CardMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].BeforeCardType);
                    CardMarkTex.Draw();

                    GAMEDATA.P_Data[i].WaitTimer -= (float)GV.P_System.GetDeltaTime(true);
                    
                    if (GAMEDATA.P_Data[i].WaitTimer <= 0)
                    {
                        if (GAMEDATA.P_Data[i].Card.Type != 25)
                        {
                            CL7M.AreaClearSound.Play();
                        }
                        GAMEDATA.P_Data[i].WaitTimer = 0;

                    }
                }
                else
                {
                    // The UNIT_NO frame is drawn under every point that has no running WaitTimer.
                    CardMarkTex.ChangeUseVertexNum(ConstParam.UNIT_NO);
                    CardMarkTex.Draw();
                }

                //カード設置アニメ
                if (setting_flag)
                {
                    // 500 alpha per second, so the card reaches 255 after about 0.51 s.
                    CurSettingAlpha += (float)GV.P_System.GetDeltaTime(true) * 500;
                    if (CurSettingAlpha >= 255)
                    {
                        CurSettingAlpha = 255;
                    }
                    CardMarkTex.ChangeAlpha((int)CurSettingAlpha);
                    CardMarkTex.ChangeUseVertexNum(CurSettingUnitNum);
                    CardMarkTex.Draw();

                    CardMarkTex.ChangeAlpha(255);

                    // The clamp above makes the value exactly 255, so the placement commits on the
                    // first frame it is reached. CurSelectedCardNum must still hold the card
                    // chosen in UNIT_SET.
                    if (CurSettingAlpha == 255)
                    {
                        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].IsTurnEnd = true;
                        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].CurNumUnitSetted++;
                        GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Time = 0;
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);

                        GAMEDATA.P_Data[i].Card.SetData(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum]);
                        GAMEDATA.P_Data[i].Card.IsTurnEnd = true;
                        //ダメージ設定
                        //召喚を行ったので、HPは３分の１
                        if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Cost != 0 &&
                            GAMEDATA.P_Data[i].Hatten == 0)
                        {
                            GAMEDATA.P_Data[i].Card.HP = GAMEDATA.P_Data[i].Card.HP / 3;
                        }
                        //発展度が足りないので、半分のHP
                        else if (GAMEDATA.P_Data[i].Hatten < GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Cost)
                        {
                            GAMEDATA.P_Data[i].Card.HP = GAMEDATA.P_Data[i].Card.HP / 2;
                        }
                      
                        // Hatten is reduced by the cost and floored at 0. Example: Hatten 5 and
                        // Cost 3 leave 2; Hatten 1 and Cost 3 leave 0.
                        GAMEDATA.P_Data[i].Hatten -= GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[CL8G.CurSelectedCardNum].Cost;

                        if (GAMEDATA.P_Data[i].Hatten < 0)
                        {
                            GAMEDATA.P_Data[i].Hatten = 0;
                        }
                       
                        // Clearing these ends the placement animation and the card selection, so
                        // the next frame draws the point through the normal unit branch.
                        CurSettingUnitNum = -1;
                        CurSettingAlpha = 0;
                        CurSettingPointNum = -1;
                        CL8G.CurSelectedCardNum = -1;
                    }
                }// -1:移動中でない
                // 0:現拠点
                // 1:移動先
                else if (mode2 == 0)
                {
                    // The source fades out at 500 per second and stops being drawn once
                    // CurMoveAlpha goes below 0. The destination branch also subtracts from the
                    // same field each frame, so during this phase the value falls by both amounts.
                    if (CurMoveAlpha >= 0)
                    {
                        CurMoveAlpha -= (float)GV.P_System.GetDeltaTime(true) * 500;
                        CardMarkTex.ChangeUseVertexNum(pa.Card.Type);

                        if (CurMoveAlpha >= 0)
                        {
                            CardMarkTex.ChangeAlpha((int)CurMoveAlpha);
                        }
                        else
                        {
                            CardMarkTex.ChangeAlpha(0);
                        }
                        CardMarkTex.Draw();
                        CardMarkTex.ChangeAlpha(255);
                    }
                }
                else if (mode2 == 1)
                {
                    // The destination draws the source point's unit with alpha equal to
                    // -CurMoveAlpha. As the value goes from 0 to -255, the unit fades in.
                    CurMoveAlpha -= (float)GV.P_System.GetDeltaTime(true) * 500;
                    CardMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[CL8G.CurSelectPoint].Card.Type);
                    if (CurMoveAlpha < -255)
                    {
                        CurMoveAlpha = -255;
                    }
                    CardMarkTex.ChangeAlpha(-(int)CurMoveAlpha);

                    // Once the fade completes, the field resets to 255 for the next move, the mode
                    // returns to INIT, and MoveSet moves the unit. The destination's status after
                    // MoveSet then picks moji 1–5 for KYOUKOU, SYUNSOKU, ISSEN, TEPPEKI or RAIKOU.
                    if (CurMoveAlpha <= -255)
                    {
                        CurMoveAlpha = 255;
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
                        CL8Func.MoveSet(CL8G.CurSelectPoint, CL8G.CurMoveToPoint);

                        if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.KYOUKOU)
                        {
                            CL7G.MojiController.SetMoji(1, i);
                        }
                        else if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
                        {
                            CL7G.MojiController.SetMoji(2, i);
                        }
                        else if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.ISSEN)
                        {
                            CL7G.MojiController.SetMoji(3, i);
                        }
                        else if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.TEPPEKI)
                        {
                            CL7G.MojiController.SetMoji(4, i);
                        }
                        else if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.RAIKOU)
                        {
                            CL7G.MojiController.SetMoji(5, i);
                        }

                        CL8G.CurMoveToPoint = -1;
                        CL8G.CurSelectPoint = -1;
                    }
                    CardMarkTex.Draw();
                    CardMarkTex.ChangeAlpha(255);
                }
                else if (unit_flag)
                {
                    // Units fade in through AlphaForFadeIn at 350 per second, clamped to 255. The
                    // int cast truncates each step; at 60 fps, 0.0167 × 350 ≈ 5.8 adds 5.
                    if (pa.AlphaForFadeIn != 255)
                    {
                        pa.AlphaForFadeIn += (int)(GV.P_System.GetDeltaTime(true) * 350);
                    }

                    if (pa.AlphaForFadeIn >= 255)
                    {
                        pa.AlphaForFadeIn = 255;
                    }

                    CardMarkTex.ChangeAlpha(pa.AlphaForFadeIn);
                    if (GAMEDATA.P_Data[i].WaitTimer == 0)
                    {
                        CardMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].Card.Type);
                    }
                    else
                    {
                        CardMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].BeforeCardType);
                    }
                    CardMarkTex.Draw();
                    CardMarkTex.ChangeAlpha(255);
                }

                // On GAMESTART, every point whose Syozoku matches the clicked point gets the
                // choice tile.
                if (m_mode == MAINMODE.GAMESTART && CL8G.CurSelectPoint != -1 && pa.Syozoku == GAMEDATA.P_Data[CL8G.CurSelectPoint].Syozoku)
                {
                    MapTileForSeiryokuChoise.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X,
                                                            MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y);
                    MapTileForSeiryokuChoise.Draw();
                }

                if (m_mode == MAINMODE.MAIN_MY || m_mode == MAINMODE.MAIN_ENEMY)
                {
                    // HP is drawn only when the number's y anchor lies between -10 and 480. While
                    // WaitTimer runs, a point that had no unit before shows 0, and an emptied
                    // point shows BeforeHP.
                    if (ypos > -10 && ypos < 480)
                    {
                        if (GAMEDATA.P_Data[i].Card.Type != ConstParam.UNIT_NO)
                        {
                            if (GAMEDATA.P_Data[i].WaitTimer == 0)
                            {
                                CL8G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].Card.HP, xpos, ypos + 1, 255, 0, true);
                            }
                            else if (GAMEDATA.P_Data[i].BeforeCardType == ConstParam.UNIT_NO)
                            {
                                CL8G.SuujiController.OnlyDraw(0, xpos, ypos + 1, 255, 3, true);
                            }
                        }
                        else
                        {
                            if (GAMEDATA.P_Data[i].WaitTimer != 0)
                            {
                                CL8G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].BeforeHP, xpos, ypos + 1, 255, 0, true);
                            }
                        }
                    }
                }


                // && binds tighter than ||, so the first clause is (uv 4 and a unit present). The
                // other two clauses dim non-player tiles during card placement and
                // DOKURITU_SEIRYOKU tiles on GAMESTART, using frame 13 at alpha 150.
                if (uv == 4 && GAMEDATA.P_Data[i].Card.Type != ConstParam.UNIT_NO || 
                    (flag_card && GAMEDATA.P_Data[i].Syozoku != CL8G.PlayerSyozoku) ||
                    (m_mode == MAINMODE.GAMESTART && GAMEDATA.P_Data[i].Syozoku == ConstParam.DOKURITU_SEIRYOKU))
                {
                    MapPointTex.ChangeUseVertexNum(13);
                    MapPointTex.ChangeAlpha(150);
                    MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X,
                                               MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y);
                    MapPointTex.Draw();
                    MapPointTex.ChangeAlpha(255);
                }

                // The ally mark is drawn 4 px into the tile, only on the turn whose CurSeiryoku is
                // the player's, and at most once per point.
                for (int ian = 0; ian < CL8G.E_Data.DoumeiSeiryokuList.Count; ian++)
                {
                    if (CL8G.E_Data.DoumeiSeiryokuList[ian] == GAMEDATA.P_Data[i].Syozoku
                        && CL8G.E_Data.CurSeiryoku == CL8G.PlayerSyozoku)
                    {
                        DoumeiMarkTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X + 4,
                                                 MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y + 4);
                        DoumeiMarkTex.Draw();
                        break;
                    }
                }

                // The frame is drawn after the card mark and overlays, so it sits on top of them.
                MapPointTex.ChangeUseVertexNum(uv);
                MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X,
                                           MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y);
                MapPointTex.Draw();

                if (CL8G.CurAttackToPoint == i)
                {
                    Draw_BattleEffect(i);
                }

                // CalcSyori runs once per Draw for every point, so the flash cycle counts drawn
                // frames rather than seconds.
                P_StatusList[i].CalcSyori();

                if (P_StatusList[i].CurStatus == 1)
                {
                    MapStatusTex.ChangeUseVertexNum(0);
                    MapStatusTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X,
                                                MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y);
                    MapStatusTex.Draw();
                }
            }
        }

        /// <summary>
        /// Runs only in MAIN_MY sub-mode 10 and is called from Draw for the point matching
        /// CurAttackToPoint. It steps CurBattleTimer2 every 1/25 s through 0–7, flashing on even
        /// steps, then holds step 8 for 0.3 s. On the next call it resolves the battle and returns
        /// to INIT.
        /// </summary>
        private void Draw_BattleEffect(int po)
        {
            if (CL8MC.GetCurMMode() != MAINMODE.MAIN_MY)
            {
                return;
            }
            if (CL8MC.GetCurSMode() != 10)
            {
                return;
            }

            // Four flashes over about 0.32 s: steps 0, 2, 4 and 6 draw MapStatusTex frame 0 on the
            // target tile.
            if (CurBattleTimer2 < 8)
            {
                CurBattleTimer += (float)GV.P_System.GetDeltaTime(true);
                if (CurBattleTimer >= 1f / 25)
                {
                    CurBattleTimer = 0;
                    CurBattleTimer2++;
                }

                if (CurBattleTimer2 % 2 == 0)
                {
                    MapStatusTex.ChangeUseVertexNum(0);
                    MapStatusTex.ChangePosition(MD.GetInt(DDT.POINT, po, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X,
                                                MD.GetInt(DDT.POINT, po, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y);
                    MapStatusTex.Draw();
                }
            }
            else if (CurBattleTimer2 == 8)
            {
                CurBattleTimer += (float)GV.P_System.GetDeltaTime(true);
                if (CurBattleTimer >= 0.3f)
                {
                    CurBattleTimer = 0;
                    CurBattleTimer2++;
                }
            }
            else
            {
                // CurSelectPoint and CurAttackToPoint must still index the attacker and target
                // here. Both are cleared right after, together with the timers, so the next attack
                // starts again from step 0.
                CL8Func.BattleResultSet(CL8G.PlayerSyozoku, 0,GAMEDATA.P_Data[CL8G.CurSelectPoint],GAMEDATA.P_Data[CL8G.CurAttackToPoint]);
                CurBattleTimer = 0;
                CurBattleTimer2 = 0;
                CL8G.CurSelectPoint = -1;
                CL8G.CurAttackToPoint = -1;
                CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
            }
        }
    }
}
