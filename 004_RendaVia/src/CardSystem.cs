/*
 * Draws the row of card slots for a faction, turns mouse hover and clicks on that row into the
 * shared card-selection state, and runs unit experience and level-ups. The constructor builds the
 * textures and six colored text styles that Draw reuses for every slot, and End releases them.
 * GetInput and Draw both read and write static GAMEDATA fields, chiefly CurSelectedCardNum,
 * CurCardButtonStatus and CurSelectPoint, so a pick made in GetInput changes how Draw colors the
 * cards. GetExp and CardStatusUp share one level-up rule: when experience reaches 40 plus 5 times
 * the level, that amount is spent and the level rises by one, capped at 50. For the player's
 * faction, before and after stat cards are queued on E_TurnData for display, and every matching
 * card in hand and on the faction's points is then recalculated.
 */
using System;
using Jalvirix;
using CEdit;
using System.Drawing;

namespace RendaVia {
    //カードメニュー表示システム
    public class CardSystem {
        /// <summary> 空のカード </summary>
        public Tex2D BlankCardTex;
        /// <summary> 空のカードのマーク </summary>
        public Tex2D CardMarkTex;
        /// <summary>
        /// Single-cell frame texture, drawn at the same spot right after a card mark in both Draw
        /// and DrawOnlyUnitMark so it sits on top of the mark.
        /// </summary>
        public Tex2D CardMarkWakuTex;
        /// <summary>
        /// Six text styles indexed by color: 0 black, 1 gray, 2 red, 3 dark red, 4 white, 5 pale
        /// green. Draw uses 0 for AT and DF, 2 for cost, and 4 or 5 for HP.
        /// </summary>
        public TextDraw[] CardText;    //カードテキスト


        //コンストラクタ
        public CardSystem() {
            // Six blank-card cells. Draw picks one per slot by index through ChangeUseVertexNum,
            // and the shown logic uses 0, 2, 4 or 5.
            BlankCardTex = new Tex2D(0, 6, 0, 0, 64, 64);
            BlankCardTex.SetTexUV(0, 804, 0, 64, 64);
            BlankCardTex.SetTexUV(1, 804, 64, 64, 64);
            BlankCardTex.SetTexUV(2, 804, 128, 64, 64);
            BlankCardTex.SetTexUV(3, 869, 64, 64, 64);
            BlankCardTex.SetTexUV(4, 869, 128, 64, 64);
            BlankCardTex.SetTexUV(5, 805, 192, 64, 64);

            //マークカード
            CardMarkTex = new Tex2D(2, 14, 0, 0, 32, 32);
            // Cells 0 to 12 step 32 along the second argument, and cell 13 is set on its own. Draw
            // selects a cell by casting the card's CARDTYPE to int, and DrawOnlyUnitMark by unit
            // index, so those values must stay within 0 to 13.
            for (int i = 0; i < 13; i++) {
                CardMarkTex.SetTexUV(i, 32 + 32 * i, 32, 32, 32);
            }
            CardMarkTex.SetTexUV(13, 128, 64, 32, 32);

            //カードマーク枠
            CardMarkWakuTex = new Tex2D(2, 1, 0, 0, 32, 32);
            CardMarkWakuTex.SetTexUV(0, 0, 0, 32, 32);


            //テキストフォント
            CardText = new TextDraw[6];
            CardText[0] = new TextDraw(false, 10, Color.Black, 0, 0, 23, false);
            CardText[1] = new TextDraw(false, 10, Color.Gray, 0, 0, 23, false);
            CardText[2] = new TextDraw(false, 10, Color.Red, 0, 0, 23, false);
            CardText[3] = new TextDraw(false, 10, Color.DarkRed, 0, 0, 23, false);
            CardText[4] = new TextDraw(false, 10, Color.White, 0, 0, 23, false);
            CardText[5] = new TextDraw(false, 10, Color.PaleGreen, 0, 0, 23, false);
        }

        //破棄
        public void End() {
            // Each resource is null-checked so End does not throw on a field that was never
            // assigned.
            if (BlankCardTex != null) {
                BlankCardTex.End();
            }
            if (CardMarkTex != null) {
                CardMarkTex.End();
            }
            if (CardMarkWakuTex != null) {
                CardMarkWakuTex.End();
            }
            if (CardText != null) {
                for (int i = 0; i < CardText.Length; i++) {
                    if (CardText[i] != null) {
                        CardText[i].End();
                    }
                }
            }

        }

        //インプット
        public int GetInput() {
            // The cursor is tested against each slot rectangle. Slot i spans X strictly between
            // 5+42i and 45+42i and Y strictly between 2 and 64, matching where Draw puts slot i at
            // X 42i+5. For i = 2 that is X 90 to 128 inclusive.
            Point mospos = GV.P_Input.GetCurPoint();

            for (int i = 0; i < ConstParam.CARD_MAX; i++) {
                if (mospos.X > 5 + 42 * i && mospos.X < 45 + 42 * i && mospos.Y > 2 && mospos.Y < 64) {
                    // Empty slots ignore the mouse entirely, including hover.
                    if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[i].Type != CARDTYPE.NO) {
                        // Only the first hovered non-empty slot is handled, because the break
                        // after this switch leaves the slot loop.
                        switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT)) {
                            case BUTTONSTATUS.ON://押してる
                                // CurCardButtonStatus 2 means a card has been picked. Hover press
                                // (0) and release (1) only overwrite the status when no pick is
                                // active.
                                if (GAMEDATA.CurCardButtonStatus != 2) {
                                    GAMEDATA.CurCardButtonStatus = 0;
                                }
                                break;
                            case BUTTONSTATUS.OFF://離した
                                if (GAMEDATA.CurCardButtonStatus != 2) {
                                    GAMEDATA.CurCardButtonStatus = 1;
                                }
                                break;
                            case BUTTONSTATUS.LEFT://クリック
                                // The click is ignored in three cases: the card costs more than
                                // the faction's Sisan, IsUnitSet is on and the card is not
                                // IsDoublePlayer, or a point owned by another faction is selected.
                                // Otherwise the card becomes the pick.
                                if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[i].Cost>GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan||
                                    (GAMEDATA.T_Data.IsUnitSet && !GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[i].IsDoublePlayer())||
                                    (GAMEDATA.CurSelectPoint!=-1&&GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku!=GAMEDATA.PlayerSyozoku)) {
                                } else {
                                    CL7M.ButtonClickSound.Play();
                                    GAMEDATA.CurSelectedCardNum = i;
                                    GAMEDATA.CurCardButtonStatus = 2;
                                    // Clearing the selected point makes Draw fall back to the
                                    // player's own row.
                                    GAMEDATA.CurSelectPoint = -1;
                                    GAMEDATA.CalcBeforeFrameData();
                                }
                                break;
                        }
                        //いちいちbreakしたら処理が長いからここで終了
                        break;
                    }
                }
            }

            //押して離した
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) != BUTTONSTATUS.ON && GAMEDATA.CurCardButtonStatus == 2) {
                // A right click cancels the chosen card only while the left button is not held, so
                // a drag in progress keeps its pick. CurCardButtonStatus leaves 2 here so hover presses update it again.
                GAMEDATA.CurSelectedCardNum = -1;
                GAMEDATA.CurCardButtonStatus = 1;
            }

            // The result is always 0, and callers read the outcome from the GAMEDATA fields set
            // above.
            return 0;
        }

        //描画
        public void Draw(GAMEMODE mode) {
            //カードタイプ
            GAMEDATA.IsEnemyCardDraw = -1;
            // IsEnemyCardDraw is reset first, so it stays -1 whenever Draw returns early. EV_MAIN
            // and ML_SENTAKU pass straight through. Of the other modes, only ML_MAIN,
            // ML_NOTMYTURN, ML_NOTMYTURN_M, ML_NAISEIKEKKA and ML_NEWUNIT go on to draw; any other
            // mode returns with nothing drawn.
            switch (mode) {
                case GAMEMODE.EV_MAIN:
                case GAMEMODE.ML_SENTAKU:
                    break;
                default:
                    if (mode != GAMEMODE.ML_MAIN && mode != GAMEMODE.ML_NOTMYTURN && mode != GAMEMODE.ML_NOTMYTURN_M && mode != GAMEMODE.ML_NAISEIKEKKA && mode != GAMEMODE.ML_NEWUNIT) {
                        return;
                    }
                    break;
            }
            //=====================1枚カードの描画==================
            //カードの所属
            int card_syozoku = 0;
            CardInfo[] tmp_card = null;
            int card_type = -1;
            bool iscardred = false;
            bool iscardyellow = false;
            bool iscardwhite = false;
            int card_dokuritu = 0;

            //データの確定①
            //カードの所属
            if (GAMEDATA.CurSelectPoint == -1) {
                // With no point selected, or with one of the player's own points selected, the
                // player's faction is used. Selecting another faction's point uses that faction
                // instead.
                card_syozoku = GAMEDATA.PlayerSyozoku;
            } else if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku == GAMEDATA.PlayerSyozoku) {
                card_syozoku = GAMEDATA.PlayerSyozoku;
            } else {
                card_syozoku = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku;
            }

            //カードのタイプ
            if (GAMEDATA.CurSelectedCardNum == -1 && GAMEDATA.T_Data.IsUnitSet == false) {
                //何も選択されていないのでカードを見せてもOK
                card_type = 0;
            } else if (GAMEDATA.CurSelectedCardNum != -1) {
                // card_type is 0 when nothing is picked and no unit is being set, 1 when a card is
                // picked, and -1 when no card is picked but IsUnitSet is on.
                card_type = 1;
            } else {
                card_type = -1;
            }

            //データの確定２
            if (mode == GAMEMODE.ML_NOTMYTURN || mode == GAMEMODE.ML_NOTMYTURN_M || mode == GAMEMODE.EV_MAIN|| mode== GAMEMODE.ML_NAISEIKEKKA|| mode== GAMEMODE.ML_NEWUNIT) {
                //自分のターン以外
                tmp_card = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data;
            } else {
                //自分or敵どっちの所属か
                if (GAMEDATA.PlayerSyozoku != card_syozoku) {
                    // In ML_NOTMYTURN, ML_NOTMYTURN_M, EV_MAIN, ML_NAISEIKEKKA and ML_NEWUNIT the
                    // player's own cards are read whatever point is selected, and IsEnemyCardDraw
                    // stays -1. In the other modes it becomes 0 for another faction's row and 1
                    // for the player's.
                    GAMEDATA.IsEnemyCardDraw = 0;
                } else if (GAMEDATA.PlayerSyozoku == card_syozoku) {
                    GAMEDATA.IsEnemyCardDraw = 1;
                }
                tmp_card = GAMEDATA.S_Data[card_syozoku].C_Data;
            }
            //枚数分
            for (int i = 0; i < ConstParam.CARD_MAX; i++) {
                // iscardred marks a non-empty slot, iscardyellow a slot affordable against
                // card_syozoku's Sisan, and iscardwhite the picked slot.
                if (tmp_card[i].Type != CARDTYPE.NO) {
                    //カードあり
                    iscardred = true;
                } else {
                    //空のカード
                    iscardred = false;
                }
                if (tmp_card[i].Cost > GAMEDATA.S_Data[card_syozoku].Sisan) {
                    //資金が足りないとき
                    iscardyellow = false;
                } else {
                    iscardyellow = true;
                }
                if (GAMEDATA.CurSelectedCardNum == i) {
                    //カードが選択されているとき
                    iscardwhite = true;
                } else {
                    iscardwhite = false;
                }
                // card_dokuritu is the BlankCardTex cell, and enemy rows always use 4. For the
                // player's row: with nothing picked, an affordable non-empty card uses 5. With a
                // card picked, only that slot uses 2. While a unit is being set, only affordable
                // IsDoublePlayer cards use 5. Every other slot uses 0.
                if (card_syozoku == GAMEDATA.PlayerSyozoku) {//自分
                    switch (card_type) {
                        case -1://マウスオーバーのとき
                            if (tmp_card[i].IsDoublePlayer() && tmp_card[i].Cost <= GAMEDATA.S_Data[card_syozoku].Sisan) {
                                //２択クリックカードの時
                                card_dokuritu = 5;
                            } else {
                                card_dokuritu = 0;
                            }
                            break;
                        case 0:
                            if (iscardred) {//カードがある時
                                if (iscardyellow) {
                                    card_dokuritu = 5;
                                } else {
                                    card_dokuritu = 0;
                                }
                            } else {
                                card_dokuritu = 0;
                            }
                            break;
                        case 1:
                            if (iscardwhite) {//選択されているとき
                                card_dokuritu = 2;
                            } else {
                                card_dokuritu = 0;
                            }
                            break;
                    }
                } else {//敵
                    card_dokuritu = 4;
                }
                BlankCardTex.ChangeUseVertexNum(card_dokuritu);
                // Slots are 42 pixels apart starting at X 5, the same grid GetInput hit-tests.
                BlankCardTex.ChangePosition(i * 42 + 5, 2);
                BlankCardTex.Draw();

                // Empty slots stop after the blank card. Only occupied slots get a mark, stats, HP
                // and cost.
                if (iscardred) {
                    int dokuritu = 0;//カードテキスト差し替え用
                    //カードマーク
                    CardMarkTex.ChangeUseVertexNum((int)(tmp_card[i].Type));
                    CardMarkTex.ChangePosition(i * 42 + 10, 6);
                    CardMarkTex.Draw();

                    CardMarkWakuTex.ChangePosition(i * 42 + 10, 6);
                    CardMarkWakuTex.Draw();

                    //攻撃力
                    dokuritu = 0;
                    CardText[dokuritu].ChangePosition(i * 42 + 10, 40);
                    string sgn = "";
                    // The bonus is appended only when non-zero, and the one-space or two-space
                    // prefix keeps one-digit and two-digit values aligned. Attack 7 with
                    // AttackPlus 2 gives "AT  7+2", and Attack 12 with no bonus gives "AT 12".
                    if (tmp_card[i].AttackPlus != 0) {
                        sgn = "+" + tmp_card[i].AttackPlus.ToString();
                    }
                    if (tmp_card[i].Attack >= 10) {
                        CardText[dokuritu].SetMessage("AT " + tmp_card[i].Attack.ToString() + sgn, false);
                    } else {
                        CardText[dokuritu].SetMessage("AT  " + tmp_card[i].Attack.ToString() + sgn, false);
                    }
                    CardText[dokuritu].Draw();
                    //防御力
                    CardText[dokuritu].ChangePosition(i * 42 + 10, 52);
                    // sgn is recomputed for defence so the attack bonus never carries over into
                    // the DF line.
                    if (tmp_card[i].DeffencePlus != 0) {
                        sgn = "+" + tmp_card[i].DeffencePlus.ToString();
                    } else {
                        sgn = "";
                    }
                    if (tmp_card[i].Deffence >= 10) {
                        CardText[dokuritu].SetMessage("DF " + tmp_card[i].Deffence.ToString() + sgn, false);
                    } else {
                        CardText[dokuritu].SetMessage("DF  " + tmp_card[i].Deffence.ToString() + sgn, false);
                    }
                    CardText[dokuritu].Draw();
                    //ヘルスポイント
                    int hp_dokuritu = 0;
                    // HP text is white at full HP and pale green when below HP_Max.
                    if (tmp_card[i].HP < tmp_card[i].HP_Max) {//カードのHPがマックスより少ない時
                        hp_dokuritu = 1;
                    }
                    CardText[4 + hp_dokuritu].ChangePosition(i * 42 + 18 - 6, 26);
                    CardText[4 + hp_dokuritu].SetMessage(tmp_card[i].HP.ToString(), false);
                    CardText[4 + hp_dokuritu].Draw();

                    //カードのコスト
                    if (tmp_card[i].Cost < 100) {
                        CardText[2 + dokuritu].ChangePosition(i * 42 + 28, 7);
                    } else {
                        CardText[2 + dokuritu].ChangePosition(i * 42 + 28 - 6, 7);
                    }
                    CardText[2 + dokuritu].SetMessage(tmp_card[i].Cost.ToString(), false);
                    CardText[2 + dokuritu].Draw();
                }
            }
        }

        /// <summary>
        /// 部隊登場時のモードで最初に登場した部隊の画像を表示する
        /// </summary>
        public void DrawOnlyUnitMark(GAMEMODE mode) {
            // Outside ML_NEWUNIT nothing is drawn.
            if (mode == GAMEMODE.ML_NEWUNIT) {
                int tmpnum = -1;
                //表示するユニットを決定
                for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++) {
                    if (GAMEDATA.IsUnitKoyou[i] == 0) {
                        tmpnum = i;
                        break;
                    }
                }
                if (tmpnum == -1) {
                    //全員表示済み
                    tmpnum = GAMEDATA.E_TurnData.UnitLevelUp[0];
                }

                // Drawn at a fixed 125, 235 with the frame on top, the same layering as in Draw.
                CardMarkTex.ChangeUseVertexNum(tmpnum);
                CardMarkTex.ChangePosition(125, 235);
                CardMarkTex.Draw();
                CardMarkWakuTex.ChangePosition(125, 235);
                CardMarkWakuTex.Draw();
            } else {
                return;
            }
        }




        //経験値ゲット(戦闘で見れない場面からデータ直接的に入るとき)
        /// <summary>
        /// 経験値ゲット用
        /// </summary>
        /// <param name="seiryoku">プレイヤー</param>
        /// <param name="unittype">ユニットタイプ</param>
        public void GetExp(int seiryoku, CARDTYPE unittype) {
            // Factions other than DOKURITU_SEIRYOKU_NUM gain one point per call. The threshold
            // check below still runs for that faction too.
            if (seiryoku != ConstParam.DOKURITU_SEIRYOKU_NUM) {//独立勢力ならなにもせんでOK
                GAMEDATA.S_Data[seiryoku].UnitExp[(int)(unittype)] += 1;
            }
            // The threshold is 40 + 5 × level. At level 2 it is 50, so 50 experience drops to 0
            // and the level becomes 3. Only one level is gained per call, even if enough
            // experience remains for another.
            if (GAMEDATA.S_Data[seiryoku].UnitExp[(int)(unittype)] >= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)]) {
                GAMEDATA.S_Data[seiryoku].UnitExp[(int)(unittype)] -= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)];
                GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)] += 1;
                // A level of 51 is pulled back to 50 and the method returns, so at the cap no
                // level-up entry is queued and no cards are recalculated.
                if (GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)]==51) {
                    GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)] = 50;                   
                    return;
                }

                // Only the player's faction queues display data. The type goes to UnitLevelUp, and
                // the matching before and after cards go to the two status lists, which stay
                // index-aligned with it.
                if (seiryoku == GAMEDATA.PlayerSyozoku) {
                    //自勢力のときレベルアップ画面
                    GAMEDATA.E_TurnData.UnitLevelUp.Add((int)(unittype));
                    //アップ前後のカードステ保存

                    CARDTYPE unittype2 = unittype;

                    //これから表示するレベル
                    int level = GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)];
                    // terms scales base stats by 10% per level above 1, and before uses terms −
                    // 0.1, the previous level's factor. At level 4, terms is 1.3 and before uses
                    // 1.2, so a base HP of 50 gives about 60 before and 65 after, each truncated
                    // to int.
                    float terms = 1.0f + 0.1f * (float)(level - 1);

                    CardInfo before = new CardInfo();
                    CardInfo after = new CardInfo();
                    before.Type = unittype2; after.Type = unittype2;

                    // Base values come from MD's UNIT data for this type.
                    before.HP = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.HP) * (terms - 0.1f)); after.HP = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.HP) * (terms));
                    before.Attack = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.ATTACK) * (terms - 0.1f)); after.Attack = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.ATTACK) * (terms));
                    before.Deffence = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.DEFFENCE) * (terms - 0.1f)); after.Deffence = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.DEFFENCE) * (terms));
                    before.Heal = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.HEAL) * (terms - 0.1f)); after.Heal = (int)((float)MD.GetInt(DDT.UNIT, (int)unittype2, (int)DUNIT.HEAL) * (terms));

                    //レベルアップ時の背景変化を考慮して次からは効果値をそのまま入れていく
                    before.SeiryokuBonumCalc(seiryoku);
                    // Faction bonuses are applied to both snapshots after scaling.
                    after.SeiryokuBonumCalc(seiryoku);

                    GAMEDATA.E_TurnData.UnitLevelUpStatus_Before.Add(before);
                    GAMEDATA.E_TurnData.UnitLevelUpStatus_After.Add(after);
                }
                //勢力配下のカードに影響
                for (int i = 0; i < GAMEDATA.S_Data[seiryoku].C_Data.Length; i++) {
                    // Every card of this type in the faction's hand is recalculated at the new
                    // level, followed by every matching card on the points listed in PointNum.
                    if (GAMEDATA.S_Data[seiryoku].C_Data[i].Type == unittype) {
                        GAMEDATA.S_Data[seiryoku].C_Data[i].LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)], seiryoku);
                    }
                }
                //勢力配下の場に展開したカードに影響
                for (int i = 0; i < GAMEDATA.S_Data[seiryoku].PointNum.Count; i++) {                    
                    // PointNum holds indices into P_Data.
                    int po = GAMEDATA.S_Data[seiryoku].PointNum[i];
                    if (GAMEDATA.P_Data[po].Card.Type == unittype) {
                        GAMEDATA.P_Data[po].Card.LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[(int)(unittype)], seiryoku);
                    }
                }
            }
        }

        //色々ステアップ（自陣近くのHP回復＆戦闘によって起こるレベルUp）
        /// <summary>
        /// 自陣近くのHP回復＆戦闘によって起こるレベルUp
        /// </summary>
        /// <param name="seiryoku">自身がいるプレイヤー</param>
        /// <param name="unit_po">土地</param>
        /// <param name="isunit_win">勝利事情</param>
        public void CardStatusUp(int seiryoku, int unit_po, bool isunit_win) {
            bool hp_up = false;
            // The unit type on unit_po decides which experience changes, and its int value indexes
            // UnitExp and UnitLevel.
            int tmp_num = (int)(GAMEDATA.P_Data[unit_po].Card.Type);

            //プレイヤーの回復
            for (int i = 0; i < ConstParam.CARD_MAX; i++) {
                // Every non-empty card in the faction's hand that is below HP_Max gains 4 HP,
                // clamped to HP_Max. 18 of 20 becomes 20, and 10 of 20 becomes 14.
                CardInfo tmpcard = GAMEDATA.S_Data[seiryoku].C_Data[i];
                if (tmpcard.Type != CARDTYPE.NO) {
                    if (tmpcard.HP < tmpcard.HP_Max) {//カードのHPがマックスより少ない時
                        hp_up = true;
                    } else {
                        hp_up = false;
                    }
                    //回復
                    if (hp_up) {
                        tmpcard.HP += 4;
                        if (tmpcard.HP > tmpcard.HP_Max) {
                            tmpcard.HP = tmpcard.HP_Max;
                        }
                    }
                }
            }


            //独立勢力は経験値貯めないで
            if (isunit_win && (seiryoku != ConstParam.DOKURITU_SEIRYOKU_NUM)) {
                // A win gives 20 experience and a loss 5. The DOKURITU_SEIRYOKU_NUM faction gains
                // none but still passes through the threshold check.
                GAMEDATA.S_Data[seiryoku].UnitExp[tmp_num] += 20;
            } else if (seiryoku != ConstParam.DOKURITU_SEIRYOKU_NUM) {
                GAMEDATA.S_Data[seiryoku].UnitExp[tmp_num] += 5;
            }
            // Uses the same level-up rule, cap and queueing as GetExp, keyed by tmp_num. At level
            // 3 the threshold is 55, so 50 experience plus a win's 20 makes 70, leaving 15 at
            // level 4.
            if (GAMEDATA.S_Data[seiryoku].UnitExp[tmp_num] >= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num]) {
                GAMEDATA.S_Data[seiryoku].UnitExp[tmp_num] -= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num];
                GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num] += 1;
                if (GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num] == 51) {

                    GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num] = 50;
                    return;
                }

                if (seiryoku == GAMEDATA.PlayerSyozoku) {
                    //自勢力のときレベルアップ画面
                    GAMEDATA.E_TurnData.UnitLevelUp.Add(tmp_num);
                    CARDTYPE tmp1 = (CARDTYPE)tmp_num;

                    //これから表示するレベル
                    int level = GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num];
                    float terms = 1.0f + 0.1f * (float)(level - 1);

                    CardInfo before = new CardInfo();
                    CardInfo after = new CardInfo();
                    before.Type = tmp1; after.Type = tmp1;

                    before.HP = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.HP) * (terms - 0.1f)); after.HP = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.HP) * (terms));
                    before.Attack = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.ATTACK) * (terms - 0.1f)); after.Attack = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.ATTACK) * (terms));
                    before.Deffence = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.DEFFENCE) * (terms - 0.1f)); after.Deffence = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.DEFFENCE) * (terms));
                    before.Heal = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.HEAL) * (terms - 0.1f)); after.Heal = (int)((float)MD.GetInt(DDT.UNIT, (int)tmp1, (int)DUNIT.HEAL) * (terms));

                    before.SeiryokuBonumCalc(seiryoku);
                    after.SeiryokuBonumCalc(seiryoku);

                    GAMEDATA.E_TurnData.UnitLevelUpStatus_Before.Add(before);
                    GAMEDATA.E_TurnData.UnitLevelUpStatus_After.Add(after);
                }
                //勢力配下のカードに影響
                for (int i = 0; i < GAMEDATA.S_Data[seiryoku].C_Data.Length; i++) {
                    // Matches compare integer type values against tmp_num.
                    if ((int)(GAMEDATA.S_Data[seiryoku].C_Data[i].Type) == tmp_num) {
                        GAMEDATA.S_Data[seiryoku].C_Data[i].LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num], seiryoku);
                    }
                }
                //勢力配下の場に展開したカードに影響
                for (int i = 0; i < GAMEDATA.S_Data[seiryoku].PointNum.Count; i++) {
                    int po = GAMEDATA.S_Data[seiryoku].PointNum[i];
                    if ((int)(GAMEDATA.P_Data[po].Card.Type) == tmp_num) {
                        GAMEDATA.P_Data[po].Card.LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[tmp_num], seiryoku);
                    }
                }
            }
        }
    }
}
