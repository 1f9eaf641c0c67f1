/*
 * Draws the whole-map background and the selectable points on it, and turns mouse clicks on those
 * points into selecting a point, placing a card, or starting an attack. Map.Draw places one large
 * texture at the scroll offset GAMEDATA.MoveData, and MapPoint.Draw draws each point's layers at
 * the same offset. MapPoint.Draw rebuilds P_Rinsetu every frame from the selected point, and
 * GetInput reads P_Rinsetu to decide whether a click is an attack. So the attack targets GetInput
 * accepts are the ones from the most recent Draw. Everything else is shared through GAMEDATA, and
 * End on each class releases its textures.
 */
using System;
using CEdit;
using Jalvirix;
using System.Drawing;
using System.Windows.Forms;

namespace RendaVia
{
    /// <summary>
    /// マップ全体の画像
    /// </summary>
    public class Map
    {
        /// <summary>
        /// The single map texture; it is created in the constructor and released by End.
        /// </summary>
        Jalvirix.Tex2D MapTex;

        /// <summary>
        /// 初期化
        /// </summary>
        public Map()
        {
            // Frame 0 is set to the region 0,0,1024,1024, and Draw never changes the frame, so
            // this is the only one shown.
            MapTex = new Jalvirix.Tex2D(1, 1, 0, 0, 1024, 1024);
            MapTex.SetTexUV(0, 0, 0, 1024, 1024);
        }

        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="mode">現在の状況 描画を行わない場合あり</param>
        public void Draw(GAMEMODE mode)
        {
            //モードによって描画の可不可を決める
            #region モードによって描画の可不可を決める
            GV.P_Input.GetCurPoint();

            // Whitelist of modes in which the map is drawn; any other mode returns before drawing,
            // so a new mode needs a case here or the map will not appear.
            switch (mode)
            {
                case GAMEMODE.CH_SEIRYOKU:
                    break;
                case GAMEMODE.CH_SEIRYOKU_KETTEI:
                    break;
                case GAMEMODE.ED_LAST:
                    break;
                case GAMEMODE.EV_MAIN:
                    break;
                case GAMEMODE.ML_MAIN:
                    break;
                case GAMEMODE.ML_NAISEIKEKKA:
                    break;
                case GAMEMODE.ML_NEWUNIT:
                    break;
                case GAMEMODE.ML_NOTMYTURN:
                    break;
                case GAMEMODE.ML_NOTMYTURN_M:
                    break;
                case GAMEMODE.ML_SENTAKU:
                    break;
                default:
                    return;
            }
            #endregion

            // The texture follows MoveData, the same offset MapPoint adds to every point, so
            // points stay aligned with the map while it scrolls.
            MapTex.ChangePosition((float)GAMEDATA.MoveData.X, (float)GAMEDATA.MoveData.Y);
            MapTex.Draw();
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void End()
        {
            // Only calls End when the texture exists, so calling End twice is not guarded beyond
            // this null check.
            if (MapTex != null)
            {
                MapTex.End();
            }
        }
    }

    /// <summary>
    /// マップの内、選択できる点の画像
    /// </summary>
    public class MapPoint
    {
        /// <summary>
        /// マップ上の点
        /// 描画は一番下
        /// <para>0 平常</para>
        /// <para>1 キャラセット時印0</para>
        /// <para>2 キャラセット時印1</para>
        /// <para>3 キャラセット時印2</para>
        /// <para>4 キャラセット時印3</para>
        /// <para>5 攻撃可能印0</para>
        /// <para>6 攻撃可能印1</para>
        /// <para>7 リソース獲得時印0</para>
        /// <para>8 リソース獲得時印1</para>
        /// <para>9 リソース獲得時印2</para>
        /// <para>10 リソース獲得時印3</para>
        /// <para>11 リソース獲得時印4</para>
        /// <para>12 リソース獲得時印5</para>
        /// </summary>
        Jalvirix.Tex2D MapPointTex;

        /// <summary>
        /// どっちがどこにカードを置いているのかわかるようにするための画像
        /// 描画は２番目
        /// <para>0 白</para>
        /// <para>1 ダブ侵</para>
        /// <para>2 ユイラ</para>
        /// <para>3 イヲリビニィ</para>
        /// <para>4 石</para>
        /// <para>5 結晶</para>
        /// <para>6 実り</para>
        /// <para>7 欠片</para>
        /// <para>8 円音</para>
        /// <para>9 獣</para>
        /// <para>10 藁</para>
        /// <para>11 回</para>
        /// <para>12 塔</para>
        /// <para>13 土</para>
        /// <para>14 なし</para>
        /// </summary>
        public Jalvirix.Tex2D CardMarkTex;

        /// <summary>
        /// 占領している勢力のマーク
        /// </summary>
        public Jalvirix.Tex2D SeiryokuMarkTex;

        /// <summary>
        /// テキスト描画用のクラス
        /// </summary>
        public TextDraw Text;

        /// <summary>
        /// マップの点が移動可能な際、光らせるためのタイマー
        /// </summary>
        private float WakuTimer = 0;

        /// <summary>
        /// 光っているかどうかのフラグ
        /// </summary>
        private bool WakuTimer_Flag = false;

        /// <summary>
        /// 光っていた回数
        /// </summary>
        public int WakuTimer_Count = 0;

        /// <summary>
        /// 各地点の出来事のリスト
        /// </summary>
        public PointStatus[] P_StatusList = null;

        /// <summary>
        /// 何も出来事がない場合の描画
        /// </summary>
        public Jalvirix.Tex2D MapStatusTex = null;

        /// <summary>
        /// 各勢力が選択している対象の移動先保存用
        /// 同じものがある場合は、-1を入れる
        /// </summary>
        public int[] P_Rinsetu;

        /// <summary>
        /// 初期化
        /// </summary>
        public MapPoint()
        {
            // Allocates 13 frames, and the loop gives frame i the position 32*i along row 0,
            // matching the 13 states listed above; Draw only picks states 0, 2, 3, 4, 6 and 7.
            this.MapPointTex = new Tex2D(2, 13, 0, 0, 32, 32);
            for (int i = 0; i < 13; i++)
            {
                this.MapPointTex.SetTexUV(i, 32 * i, 0, 32, 32);
            }

            // Allocates 15 frames, but the loop fills only 0 to 13 along row 32, and frame 14 is
            // set separately at 128,64. Draw uses frame 0 as the base under every point and
            // Card.Type + 1 for the card, so a CARDTYPE value k shows frame k + 1.
            this.CardMarkTex = new Tex2D(2, 15, 0, 0, 32, 32);
            for (int i = 0; i < 14; i++)
            {
                this.CardMarkTex.SetTexUV(i, 32 * i, 32, 32, 32);
            }
            this.CardMarkTex.SetTexUV(14, 128, 64, 32, 32);

            // Allocates 16 frames of 8 by 8 starting at x 870, indexed directly by Syozoku, so
            // owner numbers drawn here must fall in 0 to 15.
            this.SeiryokuMarkTex = new Tex2D(0, 16, 0, 0, 8, 8);
            for (int i = 0; i < 16; i++)
            {
                this.SeiryokuMarkTex.SetTexUV(i, 870 + 8 * i, 0, 8, 8);
            }

            // Released in End along with the textures.
            this.Text = new TextDraw(false, 10, Color.White, 0, 0, 23, false);

            // One PointStatus per point, indexed the same way as GAMEDATA.P_Data; each starts at
            // CurStatus -1, so no event mark is drawn until something sets its status.
            this.P_StatusList = new PointStatus[ConstParam.POINTNUM];
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                P_StatusList[i] = new PointStatus();
            }

            // Four frames along row 64; Draw only uses frame 0, while a point's status is 1.
            this.MapStatusTex = new Tex2D(2, 4, 0, 0, 32, 32);
            for (int i = 0; i < 4; i++)
            {
                this.MapStatusTex.SetTexUV(i, 32 * i, 64, 32, 32);
            }

            // Four slots, one per value read for the selected point in Draw; -1 means that slot
            // offers no attack target.
            this.P_Rinsetu = new int[4];
            for (int i = 0; i < 4; i++)
            {
                this.P_Rinsetu[i] = -1;
            }
        }

        /// <summary>
        /// 終了
        /// </summary>
        public void End()
        {
            // Each resource is released only if it exists; P_StatusList and P_Rinsetu hold no
            // textures and need no release.
            if (MapPointTex != null)
            {
                MapPointTex.End();
            }
            if (CardMarkTex != null)
            {
                CardMarkTex.End();
            }
            if (SeiryokuMarkTex != null)
            {
                SeiryokuMarkTex.End();
            }
            if (Text != null)
            {
                Text.End();
            }
            if (MapStatusTex != null)
            {
                MapStatusTex.End();
            }
        }

        /// <summary>
        /// 入力を調べるインターフェイス
        /// 変更する場合は、AI関係のエレメントに触るので注意
        /// </summary>
        /// <param name="main"></param>
        public void GetInput(Main main)
        {
            // The returned point is discarded; the cursor is read again below, once a left click
            // is known.
            Jalvirix.GV.P_Input.GetCurPoint();

            // A left click is handled first; the right button is only checked when the left is not
            // ON in the same call.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
            {
                Point tmp = GV.P_Input.GetCurPoint();
                #region 入力入力がマップ内かチェック
                // Only clicks with Y from 68 to 390 count as map area; for example, a click at Y
                // 400 returns before any point is tested.
                if (390 < tmp.Y || 68 > tmp.Y)
                {
                    return;
                }
                #endregion

                // Scans points in index order, and the break after the switch stops at the first
                // point hit, so overlapping boxes resolve to the lowest index.
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    #region 入力したマップの地点の判定
                    // The hit box is 32 by 32, with its top-left at the point position minus 12
                    // plus the scroll. For example, X 100 with MoveData.X -20 gives px 68, and
                    // because the comparisons are strict, only click X from 69 to 99 hits.
                    int px = GAMEDATA.P_Data[i].X - 12 + GAMEDATA.MoveData.X;
                    int py = GAMEDATA.P_Data[i].Y - 12 + GAMEDATA.MoveData.Y;

                    if (px < tmp.X && tmp.X < px + 32 &&
                        py < tmp.Y && tmp.Y < py + 32)
                    {
                        #region クリックした場所のカードを選択するための条件を代入
                        // True when the clicked point belongs to the player's side.
                        bool isDoko = false;//勢力成分が一緒か見る座標が、どこの土地に所属しているか
                        if (GAMEDATA.P_Data[i].Syozoku == GAMEDATA.PlayerSyozoku)
                        {
                            isDoko = true;
                        }

                        bool isCardSet = false;//カードを置く予定か
                        // A card from the hand is selected when CurSelectedCardNum is not -1.
                        if (GAMEDATA.CurSelectedCardNum != -1)
                        {
                            isCardSet = true;
                        }

                        bool isUnitSetMode = false;
                        // Copied from T_Data.IsUnitSet; in this mode a hand card may only go onto
                        // a point whose card has the same type.
                        if (GAMEDATA.T_Data.IsUnitSet)
                        {
                            isUnitSetMode = true;
                        }

                        // True when the clicked point already holds a card.
                        bool isUnitSet = false;//置いた事があるカードか
                        if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                        {
                            isUnitSet = true;
                        }

                        //攻撃可能判定
                        bool isAttackTo = false;
                        // An attack needs a selected point that is the player's, holds a card, has
                        // not ended its turn and is not KONRAN, and the clicked index must be in
                        // P_Rinsetu. P_Rinsetu is only filled during Draw in ML_MAIN, so outside
                        // that mode this stays false.
                        if (GAMEDATA.CurSelectPoint != -1 &&
                            GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku == GAMEDATA.PlayerSyozoku &&
                            GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type != CARDTYPE.NO &&
                            GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.IsTurnEnd == false &&
                            GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Status != CardInfo.UnitStatus.KONRAN)
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                if (this.P_Rinsetu[j] == i)
                                {
                                    isAttackTo = true;
                                    break;
                                }
                            }
                        }
                        #endregion
   
                        //クリックが正しいかどうか判断
                        int CheckResult = -1;
                        // The order of these checks decides the action: placing on own land first
                        // (0, or 4 in unit-set mode when the types differ), then selecting an own
                        // unit (1), then attacking (2), otherwise 3. A click on own land while a
                        // hand card is selected is therefore never treated as a selection.
                        if (isCardSet && isDoko)
                        {
                            if (!isUnitSetMode)
                            {
                                CheckResult = 0;
                            }
                            else
                            {
                                // Compares the hand card's type with the type already on the
                                // point; a mismatch gives 4, which leaves all state unchanged.
                                if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum].Type == GAMEDATA.P_Data[i].Card.Type)
                                {
                                    CheckResult = 0;
                                }
                                else
                                {
                                    CheckResult = 4;
                                }
                            }
                        }
                        else if (isDoko && !isCardSet && isUnitSet)
                        {
                            CheckResult = 1;
                        }
                        else if (isAttackTo)
                        {
                            CheckResult = 2;
                        }
                        else
                        {
                            CheckResult = 3;
                        }

                        switch (CheckResult)
                        {
                            case 0://正しいので、入力処理を行う
                                #region 入力処理
                                CL7M.ButtonClickSound.Play();
                                // Set before the type check below, because that check reads the
                                // point through CurSelectPoint.
                                GAMEDATA.CurSelectPoint = i;

                                CL7M.ButtonClickSound.Play();
                                // Same type means stacking: a new CardInfo copying HP, Cost and
                                // the hand index is added, and the fields are written at index 0,
                                // so DoubleSetCardNum is expected to be empty on entry.
                                if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type == GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum].Type)
                                {
                                    GAMEDATA.IsUnitDoubleSet = true;

                                    GAMEDATA.E_TurnData.DoubleSetCardNum.Add(new CardInfo());
                                    GAMEDATA.E_TurnData.DoubleSetCardNum[0].HP = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum].HP;
                                    GAMEDATA.E_TurnData.DoubleSetCardNum[0].Cost = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum].Cost;
                                    GAMEDATA.E_TurnData.DoubleSetCardNum[0].cardnum = GAMEDATA.CurSelectedCardNum;
                                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARD_DOUBLESET_2_1;
                                }
                                else
                                {
                                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                                }

                                GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
                                
                                // In both branches the hand card itself is then appended, together
                                // with the point index. After a stacking click the list therefore
                                // holds the copy at 0 and the hand card at 1.
                                GAMEDATA.E_TurnData.DoubleSetCardNum.Add(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum]);
                                GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(GAMEDATA.CurSelectPoint);

                                // Control passes to ML_NOTMYTURN with E_TurnData.Mode already set,
                                // so the turn processing that follows knows whether this was a
                                // plain placement or a stack.
                                CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                                GAMEDATA.CurCardButtonStatus = 2;
                                #endregion
                                break;
                            case 1:
                                //どっしの土地でカードを選ぶ処理をした場合
                                CL7M.ButtonClickSound.Play();
                                // Selecting an own unit clears the hand selection, so the next
                                // Draw shows this point's attack targets rather than placement
                                // marks.
                                GAMEDATA.CurCardButtonStatus = -1;
                                GAMEDATA.CurSelectedCardNum = -1;
                                GAMEDATA.CurSelectPoint = i;
                                break;
                            case 2:
                                CL7M.ButtonClickSound.Play();
                                // The attacker's type is read before CalcCombat runs, so GetExp
                                // receives the type from before the combat.
                                CARDTYPE C = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type;

                                GAMEDATA.E_TurnData.A_Data.CalcCombat(GAMEDATA.CurSelectPoint, i);

                                // 経験値獲得
                                main.CardController.GetExp(GAMEDATA.PlayerSyozoku, C);

                                GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
                                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_EFFECT_4;
                                // The target index is passed first and the attacking point second.
                                GAMEDATA.E_TurnData.SetMovetoData_Point(i, GAMEDATA.CurSelectPoint);
                                CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                                break;
                            case 3:
                                //どの行動ができない土地を押した場合
                                GAMEDATA.CurCardButtonStatus = -1;
                                GAMEDATA.CurSelectedCardNum = -1;
                                GAMEDATA.CurSelectPoint = i;
                                break;
                            case 4:
                                //置ける土地だが、カードの組み合わせができない場合
                                break;
                            default:
                                System.Windows.Forms.MessageBox.Show("未実装の処理です：GetInput()");
                                break;
                        }   
                        // Ends the point scan once a hit point has been handled.
                        break;
                    }
                    #endregion
                }
            }
            else if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
            {
                // A right click clears the selection only in ML_MAIN; in other modes it is
                // ignored.
                if (CL7G.GetGameMode() == GAMEMODE.ML_MAIN)
                {
                    GAMEDATA.CurSelectPoint = -1;//右クリックの場合
                }
            }
            
        }

        /// <summary>
        /// 入力を調べるインターフェイス 勢力紹介シーン用
        /// </summary>
        public void GetInput_ForCH_Seiryoku()
        {
            // Unlike GetInput there is no Y band check. Any point whose owner is not
            // DOKURITU_SEIRYOKU_NUM can be picked; picking one makes its owner the player's side
            // and moves to CH_SEIRYOKU_KETTEI.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
            {
                Point tmp = GV.P_Input.GetCurPoint();

                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    #region 入力したマップの地点の判定
                    int px = GAMEDATA.P_Data[i].X - 12 + GAMEDATA.MoveData.X;
                    int py = GAMEDATA.P_Data[i].Y - 12 + GAMEDATA.MoveData.Y;

                    if (px < tmp.X && tmp.X < px + 32 &&
                        py < tmp.Y && tmp.Y < py + 32 &&
                        GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU_NUM)
                    {
                        CL7G.SetGameMode(GAMEMODE.CH_SEIRYOKU_KETTEI);
                        GAMEDATA.PlayerSyozoku = GAMEDATA.P_Data[i].Syozoku;
                        GAMEDATA.CurSelectPoint = i;
                        break;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 描画関数
        /// </summary>
        /// <param name="mode">現在の状況 描画を行わない場合あり</param>
        public void Draw(GAMEMODE mode)
        {
            #region モードによって描画の可不可を判定

            // The same mode whitelist as Map.Draw; in other modes nothing is drawn, and P_Rinsetu
            // and the blink timer are not updated either.
            switch (mode)
            {
                case GAMEMODE.CH_SEIRYOKU:
                    break;
                case GAMEMODE.CH_SEIRYOKU_KETTEI:
                    break;
                case GAMEMODE.ED_LAST:
                    break;
                case GAMEMODE.EV_MAIN:
                    break;
                case GAMEMODE.ML_MAIN:
                    break;
                case GAMEMODE.ML_NAISEIKEKKA:
                    break;
                case GAMEMODE.ML_NEWUNIT:
                    break;
                case GAMEMODE.ML_NOTMYTURN:
                    break;
                case GAMEMODE.ML_NOTMYTURN_M:
                    break;
                case GAMEMODE.ML_SENTAKU:
                    break;
                default:
                    return;
            }
            #endregion

            // Cleared every frame, so attack targets exist only while the conditions below hold;
            // GetInput relies on this.
            for (int i = 0; i < 4; i++)
            {
                P_Rinsetu[i] = -1;
            }

            if (GAMEDATA.CurSelectPoint != -1)
            {
                if (mode == GAMEMODE.ML_MAIN)
                {
                    // The condition inside does not depend on i, so if the selected unit cannot
                    // act the loop stops at once. Otherwise it reads the values at columns 2 to 5
                    // for the selected point and keeps only those not owned by the player. For
                    // example, with values 3, -1, 7, -1, where point 3 is the player's and point 7
                    // is not, P_Rinsetu becomes -1, -1, 7, -1.
                    for (int i = 0; i < 4; i++)
                    {
                        if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku != GAMEDATA.PlayerSyozoku ||
                        GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type == CARDTYPE.NO ||
                        GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.IsTurnEnd == true ||
                        GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Status == CardInfo.UnitStatus.KONRAN)
                        {
                            break;
                        }
                        int num = MD.GetInt(DDT.POINT, GAMEDATA.CurSelectPoint, 2 + i);
                        if (num != -1)
                        {
                            if (GAMEDATA.P_Data[num].Syozoku != GAMEDATA.PlayerSyozoku)
                            {
                                P_Rinsetu[i] = num;
                            }
                        }
                    }
                }
            }

            #region 光っているフラグの更新
            // Adds this frame's delta time. Once the total reaches 0.5 the flag flips and the
            // timer resets to 0, dropping any excess, and WakuTimer_Count counts the flips.
            WakuTimer += (float)GV.P_System.GetDeltaTime(true);

            if (WakuTimer >= 0.5)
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
            #endregion

            bool isMyTurn = false;
            // Only ML_MAIN uses the player's-turn marks; every other allowed mode uses the attack
            // marks further down.
            if (mode == GAMEMODE.ML_MAIN)
            {
                isMyTurn = true;
            }

            bool isCardSet = false;
            // Unlike GetInput, placement marks also require that no point is selected.
            if (GAMEDATA.CurSelectedCardNum != -1 && GAMEDATA.CurSelectPoint == -1)
            {
                isCardSet = true;
            }
            //どこかの土地でカードを選択しているかどうか
            bool isHovered = false;

            // kyoutenSeiryokuNum stays -1 when nothing is selected, which the state choice below
            // uses to tell "no selection" apart from "a selection owned by someone".
            int kyoutenSeiryokuNum = -1;
            if (GAMEDATA.CurSelectPoint != -1)
            {
                PointData tmp = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint];
                if (tmp.Syozoku == GAMEDATA.PlayerSyozoku &&
                        tmp.Card.Type != CARDTYPE.NO)
                {
                    isHovered = true;
                }

                kyoutenSeiryokuNum = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku;
            }

            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                PointData PD = GAMEDATA.P_Data[i];
                bool isDoko = false;//勢力成分が一緒か見る座標が、どこの土地に所属しているか
                if (PD.Syozoku == GAMEDATA.PlayerSyozoku)
                {
                    isDoko = true;
                }
                bool isDoko_forAttack = false;//攻撃時に、選んだ点の勢力成分が一緒か見る座標が、どこの土地に所属しているか
                if (PD.Syozoku == kyoutenSeiryokuNum)
                {
                    isDoko_forAttack = true;
                }
                bool isCardSet_ = false;//カードがある場合
                if (PD.Card.Type != CARDTYPE.NO)
                {
                    isCardSet_ = true;
                }

                // False only for a point whose card has not yet ended its turn; empty points count
                // as true.
                bool isCardHit = true;
                if (isCardSet_)
                {
                    if (PD.Card.IsTurnEnd == false)
                    {
                        isCardHit = false;
                    }
                }


                int HoverState = -1;

                // HoverState is 0 for the selected point, 1 for a point listed in P_Rinsetu, and
                // -1 otherwise.
                if (GAMEDATA.CurSelectPoint == i)
                {
                    HoverState = 0;
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (this.P_Rinsetu[j] == i)
                        {
                            HoverState = 1;
                        }
                    }
                }

                // Marks the source (0) and target (1) of the attack stored in A_Data, which is
                // used outside the player's turn.
                int BeAttackedState = -1;
                if (i == GAMEDATA.E_TurnData.A_Data.From_PointNum)
                {
                    BeAttackedState = 0;
                }
                else if (i == GAMEDATA.E_TurnData.A_Data.To_PointNum)
                {
                    BeAttackedState = 1;
                }

                #region 描画座標に合わせた勢力画像の選択
                // state is the MapPointTex frame drawn on this point. For example, in ML_MAIN with
                // no hand card and no selection, an own point whose card has not ended its turn
                // gets 7, other own points get 4, and the rest get 0.
                int state = 0;

                if (isMyTurn)
                {
                    if (isCardSet)
                    {
                        if (isDoko)
                        {
                            // With a hand card selected, an own point already holding the same
                            // type gets 3. If not, and unit-set mode is off, it gets 7; otherwise
                            // it gets 0.
                            if (GAMEDATA.P_Data[i].Card.Type == GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum].Type)
                            {
                                state = 3;
                            }
                            else if (GAMEDATA.T_Data.IsUnitSet == false)
                            {
                                state = 7;
                            }
                            else
                            {
                                state = 0;
                            }
                        }
                        else
                        {
                            state = 0;
                        }
                    }
                    else
                    {
                        if (isHovered)
                        {
                            // With an own acting unit selected, the selected point blinks between
                            // 2 and 3, and its targets get 7.
                            switch (HoverState)
                            {
                                case 0:
                                    if (WakuTimer_Flag == true)
                                    {
                                        state = 2;
                                    }
                                    else
                                    {
                                        state = 3;
                                    }
                                    break;
                                case 1:
                                    state = 7;
                                    break;
                                default:
                                    state = 0;
                                    break;
                            }

                        }
                        else if (kyoutenSeiryokuNum == -1)
                        {
                            if (isDoko && isCardSet_ == true && isCardHit == false)
                            {
                                state = 7;
                            }
                            else if (isDoko)
                            {
                                state = 4;
                            }
                            else
                            {
                                state = 0;
                            }
                        }
                        else if (isDoko_forAttack && isDoko == false)//誰かの行動をしていて、その土地が相手の土地かどうか
                        {
                            state = 6;
                        }
                        else if (isDoko_forAttack)
                        {
                            state = 4;
                        }
                        else
                        {
                            state = 0;
                        }
                    }
                }
                else
                {
                    // Outside ML_MAIN, the attack source and target both blink between 2 and 3
                    // with WakuTimer_Flag, and all other points get 0.
                    switch (BeAttackedState)
                    {
                        case 0:
                            if (WakuTimer_Flag == true)
                            {
                                state = 2;
                            }
                            else
                            {
                                state = 3;
                            }
                            break;

                        case 1:
                            if (WakuTimer_Flag == true)
                            {
                                state = 2;
                            }
                            else
                            {
                                state = 3;
                            }
                            break;
                        default:
                            state = 0;
                            break;
                    }
                }


                #endregion


                bool isFadeInPoint = false;

                // During UNITFADEIN_2 the card being placed is drawn with UnitSetAlpha. That is
                // the first recorded placement point, or, on the DOKURITU side's turn with no
                // recorded point, every point in Dokuritu_UnitSetPointNum.
                if (GAMEDATA.E_TurnData.CurUnitSetSyoriNum == ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2 &&
                    GAMEDATA.E_TurnData.DoubleSetCardPointNum.Count != 0)
                {
                    if (GAMEDATA.E_TurnData.DoubleSetCardPointNum[0] == i)
                    {
                        isFadeInPoint = true;
                    }
                }
                else if (GAMEDATA.E_TurnData.CurUnitSetSyoriNum == ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2 &&
                    GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
                {
                    for (int k = 0; k < GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum.Count; k++)
                    {
                        if (i == GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum[k])
                        {
                            isFadeInPoint = true;
                            break;
                        }
                    }
                }

                #region 点についているシンボルとカードを描画
                //影的な奴の座標
                int DrawX = MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - 12 + GAMEDATA.MoveData.X + 2;
                // DrawX and DrawY sit 2 and 21 pixels from the point's top-left, and place the
                // number and the owner mark.
                int DrawY = MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - 12 + GAMEDATA.MoveData.Y + 21;
                // Points owned by DOKURITU_SEIRYOKU_NUM get no owner mark.
                if (GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU_NUM)
                {
                    SeiryokuMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].Syozoku);
                    SeiryokuMarkTex.ChangePosition(DrawX + 30, DrawY - 26);
                    SeiryokuMarkTex.Draw();
                }

                // Frame 0 is drawn under every point before its card, state frame and event mark.
                CardMarkTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - 12 + GAMEDATA.MoveData.X, MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - 12 + GAMEDATA.MoveData.Y);
                CardMarkTex.ChangeUseVertexNum(0);
                CardMarkTex.Draw();


                if (isCardSet_)
                {
                    if (isFadeInPoint)//もし描画しようとしているカードが、これから繰り出されようとしているのなら
                    {
                        CardMarkTex.ChangeAlpha((int)GAMEDATA.E_TurnData.UnitSetAlpha);
                    }
                    else
                    {
                        CardMarkTex.ChangeAlpha(255);
                    }

                    // The card frame is Card.Type + 1, with frame 0 reserved for the base drawn
                    // above.
                    CardMarkTex.ChangeUseVertexNum((int)(PD.Card.Type) + 1);
                    CardMarkTex.Draw();

                    // The alpha goes back to 255 so that the next point's base frame is not drawn
                    // faded.
                    CardMarkTex.ChangeAlpha(255);
                }

                MapPointTex.ChangeUseVertexNum(state);

                MapPointTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - 12 + GAMEDATA.MoveData.X, MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - 12 + GAMEDATA.MoveData.Y);
                MapPointTex.Draw();

                //出来事
                this.P_StatusList[i].CalcSyori();

                // CalcSyori is advanced once per point on each Draw, so the event animation counts
                // draws rather than time; frame 0 is shown only while the status is 1.
                if (this.P_StatusList[i].CurStatus == 1)
                {
                    this.MapStatusTex.ChangeUseVertexNum(0);
                    this.MapStatusTex.ChangePosition(MD.GetInt(DDT.POINT, i, (int)DPOINT.X) - 12 + GAMEDATA.MoveData.X, MD.GetInt(DDT.POINT, i, (int)DPOINT.Y) - 12 + GAMEDATA.MoveData.Y);
                    this.MapStatusTex.Draw();
                }

                #region 体力・コスト等を表示するけど、勢力紹介のときは関係ないので、表示しない

                // Numbers are skipped in the two CH_SEIRYOKU modes and when DrawY is at most 57 or
                // at least 389. For example, a point at Y 40 with no scroll gives DrawY 49 and
                // shows no number.
                if (mode == GAMEMODE.CH_SEIRYOKU || mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
                {

                }
                else if (DrawY <= 57 || DrawY >= 389)
                {
                }
                else
                {
                    //本来のＨＰ、コストを描画している
                    if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                    {
                        // A point with a card shows the card's HP; an empty point shows its
                        // Diffence value, with the fourth argument set to false instead of true.
                        CL7G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].Card.HP,
                                     DrawX, DrawY + 1, true, true);
                    }
                    else
                    {
                        CL7G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].Diffence,
                                     DrawX, DrawY + 1, false, true);
                    }

                    // When numbers are shown, the owner mark is drawn again after the number.
                    if (GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU_NUM)
                    {
                        SeiryokuMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].Syozoku);
                        SeiryokuMarkTex.ChangePosition(DrawX + 30, DrawY - 26);
                        SeiryokuMarkTex.Draw();
                    }

                }
                #endregion

                #endregion

            }
        }

        /// <summary>
        /// 各ポイントに対して、出来事を付与するためのクラス
        /// <para>0 平常</para>
        /// <para>1 出来事あり</para>
        /// </summary>
        public class PointStatus
        {
            /// <summary>
            /// -1 means idle. Setting 0 or 1 from outside starts a cycle of 30 CalcSyori calls,
            /// after which the status returns to -1.
            /// </summary>
            public int CurStatus = -1;

            /// <summary>
            /// Counts calls within the current cycle; it is reset to 0 when the cycle ends.
            /// </summary>
            private int FrameForCalc;

            public void CalcSyori()
            {

                // While idle, the counter does not advance, so each new cycle starts from count 0.
                if (this.CurStatus == -1)
                {
                    return;
                }
                else if (this.CurStatus == 0 ||
                    this.CurStatus == 1)
                {

                    // Status is 1 at counts 2, 3, 8, 9, 14 and 15, which gives three two-call
                    // flashes, and 0 otherwise. For example, starting from status 0, calls 1 to 4
                    // give 0, 1, 1, 0.
                    this.FrameForCalc++;

                    if (FrameForCalc == 2 ||
                        FrameForCalc == 3 ||
                        FrameForCalc == 8 ||
                        FrameForCalc == 9 ||
                        FrameForCalc == 14 ||
                        FrameForCalc == 15)
                    {
                        this.CurStatus = 1;
                    }
                    else
                    {
                        this.CurStatus = 0;
                    }

                    // At the thirtieth call the cycle ends; that call's status is overwritten to
                    // -1, so the mark is not drawn on it.
                    if (FrameForCalc == 30)
                    {
                        FrameForCalc = 0;
                        this.CurStatus = -1;
                    }
                }
            }
        }
    }
}
