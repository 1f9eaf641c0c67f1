/*
 * Keeps the game's shared static state and, in the nested EnemyTurn class, plans a computer
 * faction's turn as a list of Order objects. CalcForFirst snapshots the faction's owned points
 * into PoList, its usable cards into S_Data and the linked factions into DoumeiSeiryokuList, and
 * empties OrderList. Hantei then gives each snapshot point an attack target and a defense target,
 * and Think appends placement, attack and move orders. Most passes skip points that an earlier
 * pass already claimed in OrderList, so the call order matters. Each Order is later polled through
 * IsResultSyoriOk, which gates it on WaitTimer, the NinjyaTimer fields and point effects held on
 * CL8G.E_Data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvirix;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace RendaVia
{
    #region CL8G
    /// <summary>
    /// Every member is static, so a value stays in place across turns and modes until
    /// ResetForDataLoad or some other assignment changes it.
    /// </summary>
    public static class CL8G
    {
        /// <summary>
        /// Faction number of the human side, -1 until assigned. A new EnemyTurn copies it into
        /// CurSeiryoku when it is constructed, so it must hold the intended faction before
        /// ResetForDataLoad runs.
        /// </summary>
        public static int PlayerSyozoku = -1;

        #region メッセージ関係で使うもの
        public static string MainMessage = "";
        #endregion

        #region 各モードで使用するもの

        /// <summary>
        /// The single turn planner that nested classes reach as CL8G.E_Data, for example in
        /// CalcAttack, CalcForFirst and Order.IsResultSyoriOk. It is null until ResetForDataLoad
        /// builds one, so those paths need that call first.
        /// </summary>
        public static EnemyTurn E_Data = null;

        /// <summary>
        /// Selection state for the current mode, with -1 as the starting value. ResetForDataLoad
        /// puts only CurSelectPoint and CurSelectedCardNum back to -1; the cursor, move, attack and
        /// mode values keep whatever they held.
        /// </summary>
        public static int CurSelectPoint = -1;
        public static int CurCursoledCardNum = -1;
        public static int CurSelectedCardNum = -1;
        public static int CurMoveToPoint = -1;
        public static int CurAttackToPoint = -1;
        public static int CurAttackMode = -1;

        public static int HensyuuUnit = 0;
        public static float HensyuuUnit_Alpha = 0f;

        public static int CurOnPointNum = -1;

        public static int LevelUpUnitNum = -1;

        #endregion

        #region 拡張

        /// <summary>
        /// Optional controller; End forwards to it only after it has been assigned.
        /// </summary>
        public static SuujiSystem SuujiController = null;

        #endregion

        #region 再プレイ関係
        /// <summary>
        /// IsEnding and NumScenario start at -1 and go back to -1 in ResetForDataLoad.
        /// EnemyCardDraw, GameLevel and the two flags below keep their values across a data load.
        /// </summary>
        public static int IsEnding = -1;
        public static int EnemyCardDraw = -1;

        public static int GameLevel = 1;

        public static bool IsHardModeOK = false;

        public static bool IsAddScenario = false;

        public static int NumScenario = -1;
        #endregion

        #region データ読み込み時のリセット
        /// <summary>
        /// Replaces E_Data with a fresh EnemyTurn, so no order list, timer or DoumeiSeiryokuList
        /// carries over. It then clears the selection, message, scenario and ending values that a
        /// loaded game must not inherit.
        /// </summary>
        public static void ResetForDataLoad()
        {
            // The new planner copies PlayerSyozoku in its constructor, so that field must already
            // be correct at this point.
            E_Data = new EnemyTurn();
            CurSelectPoint = -1;
            CurSelectedCardNum = -1;
            MainMessage = "";
            NumScenario = -1;
            IsEnding = -1;
        }
        /// <summary>
        /// Only the optional controller is shut down here; E_Data and its lists are left as they
        /// are.
        /// </summary>
        public static void End()
        {
            if (SuujiController != null)
            {
                SuujiController.End();
            }
        }
        #endregion
        //================敵ターン================
        #region 敵ター表示用変数保持のCL
        public class EnemyTurn
        {


            #region Event設定用

            /// <summary>
            /// Faction whose turn is processed; it starts as PlayerSyozoku. CurEnemyFuncNum,
            /// IsInit, IsFuncLoop and IsToPlayerTurn are step flags that the constructor sets to
            /// their starting values.
            /// </summary>
            public int CurSeiryoku;
            public bool IsInit;
            public ENEMY_TURN CurEnemyFuncNum;
            public bool IsFuncLoop = true;
            public bool IsToPlayerTurn;

            #endregion

            #region 計算に使用する変数

            /// <summary>
            /// 勢力データ
            /// </summary>
            public SeiryokuForCalc S_Data;

            /// <summary>
            /// 座標データ
            /// </summary>
            public List<PointForCalc> PoList;

            /// <summary>
            /// Orders for the current turn, in the sequence the Calc passes appended them.
            /// CalcForFirst ends the old entries and replaces the list. Later passes scan it so
            /// that one point does not receive conflicting orders.
            /// </summary>
            public List<Order> OrderList;

            /// <summary>
            /// 戦争結果
            /// </summary>
            public AttackResult B_Result;

            /// <summary>
            /// 内政結果
            /// </summary>
            public NaiseiResult[] N_Result;

            public int CurResultSetNum;

            /// <summary>
            /// マップ移動地点
            /// </summary>
            public Point MapMoveTarget;


            public bool IsPlayTurnSound;
            #endregion

            #region ムーブ関係
            public float Timer = -1f;
            #endregion

            #region Setter用変数

            /// <summary>
            /// Time still to wait before IsResultSyoriOk lets any order go ahead. Each call
            /// subtracts GetDeltaTime(true), and the value is clamped to 0 once it runs out; 0
            /// means no wait.
            /// </summary>
            public float WaitTimer;

            #endregion

            #region 拡張用
            /// <summary>
            /// Grows while a type-2 order waits during NinjyaTurn 1. IsResultSyoriOk lets the order
            /// pass once the value exceeds 0.5 and then sets it back to 0.
            /// </summary>
            public float NinjyaTimer;
            /// <summary>
            /// Set after that 0.5 delay has passed, so that later type-2 orders in the same
            /// NinjyaTurn 1 pass at once. IsResultSyoriOk clears it on any call made while
            /// NinjyaTurn is not 1.
            /// </summary>
            bool NinjyaTimer2;

            /// <summary>
            /// Starts at -1. CalcAttack and CalcUnitMove move it to 0 when a type-13 unit gets an
            /// attack order or a move order. While it equals 1, CalcCardSetPoint considers only
            /// type-13 cards and IsResultSyoriOk uses the NinjyaTimer delay.
            /// </summary>
            public int NinjyaTurn = -1;

            /// <summary>
            /// 同盟の勢力リスト：攻めとかはしずらいもの
            /// </summary>
            public List<int> DoumeiSeiryokuList;

            /// <summary>
            /// 技術計算で使用する
            /// </summary>
            public float GijyutuUp_Gijyutu;
            public float GijyutuUp_Mati;
            public float GijyutuUp_Point;

            #endregion


            #region 初期化等
            /// <summary>
            /// Starts the turn sequence at INITHANTEI_0 for the player's faction and makes one
            /// NaiseiResult per map point, indexed by point number, so N_Result[p] belongs to point
            /// p. PoList, OrderList and S_Data stay null until CalcForFirst creates them.
            /// </summary>
            public EnemyTurn()
            {
                CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
                IsInit = false;
                CurSeiryoku = PlayerSyozoku;
                IsFuncLoop = true;
                IsToPlayerTurn = false;

                N_Result = new NaiseiResult[ConstParam.POINTNUM];
                for (int i = 0; i < N_Result.Length; i++)
                {
                    N_Result[i] = new NaiseiResult(i);
                }

                MapMoveTarget = new Point(-10000, -10000);

                DoumeiSeiryokuList = new List<int>();
            }

            /// <summary>
            /// Ends every per-point result and empties DoumeiSeiryokuList. PoList, OrderList and
            /// S_Data are not touched here; CalcForFirst releases them on its next run.
            /// </summary>
            public void End()
            {
                for (int i = 0; i < N_Result.Length; i++)
                {
                    N_Result[i].End();
                }

                DoumeiSeiryokuList.Clear();
            }
            #endregion

            #region 独立勢力のCardセットポイント計算
            /// <summary>
            /// The independent faction gets only this defensive combat placement, without the
            /// Naisei and Doumei passes that Think runs for other factions.
            /// </summary>
            public void CalcCardSetPointForDokuritu()
            {
                CalcCardSetPoint(ConstParam.DOKURITU_SEIRYOKU);
            }
            #endregion

            #region カードセットポイント計算(地域拡張、役立たず)


            /// <summary>
            /// Places combat cards on threatened empty points. Cards from S_Data are sorted by
            /// Power and threatened points by DiffenceTarget_Rate, both highest first. Each empty
            /// point in that order then receives the strongest unused card whose Cost its Hatten
            /// covers, as a type-0 order. S_Data and OrderList come from CalcForFirst, and the
            /// targets come from Hantei.
            /// </summary>
            public void CalcCardSetPoint(int seiryoku)
            {
                //OrderListが作られていることを前提にする
                //攻撃についても計算を行うこと
                List<PointForCalc> attacktargetlist = new List<PointForCalc>();
                List<PointForCalc> difftargetlist = new List<PointForCalc>();

                List<SeiryokuForCalc.CardForCalc> carddata = new List<SeiryokuForCalc.CardForCalc>();

                #region カードにリストをつける


                // Builds carddata from card types below 14. During NinjyaTurn 1 only type 13 is
                // considered.
                for (int i = 0; i < S_Data.C_Data.Count; i++)
                {
                    if (CL8G.E_Data.NinjyaTurn == 1)
                    {

                        if (S_Data.C_Data[i].CardType != 13)
                        {
                            continue;
                        }
                    }
                    if (S_Data.C_Data[i].CardType != 23 && S_Data.C_Data[i].CardType != 24 && S_Data.C_Data[i].CardType < 14)
                    {
                        int bunya_kata = MD.GetInt(DDT.UNIT, S_Data.C_Data[i].CardNum, (int)DUNIT.NAISEI_TYPE);
                        // Only the first card is checked against NAISEI_TYPE, and it is kept only
                        // when that value is -1. Later cards skip this check and go straight to
                        // the sorted insert.
                        if (carddata.Count == 0)
                        {
                            if (bunya_kata == -1)
                            {
                                carddata.Add(S_Data.C_Data[i]);
                            }
                            continue;
                        }

                        // Insertion into descending order: the new card goes before the first
                        // entry with lower Power, or at the end. An equal Power lands after the
                        // existing entries, so ties keep their arrival order. Example: Powers [9,
                        // 5] plus 7 give [9, 7, 5]; another 5 then gives [9, 7, 5, 5].
                        for (int j = 0; j < carddata.Count; j++)
                        {
                            if (carddata[j].Power < S_Data.C_Data[i].Power)
                            {
                                carddata.Insert(j, S_Data.C_Data[i]);
                                break;
                            }
                            if (j == carddata.Count - 1)
                            {
                                carddata.Add(S_Data.C_Data[i]);
                                break;
                            }
                        }
                    }
                }

                #endregion


                #region ポイントにリストをつける

                //防衛ポイントリスト
                for (int i = 0; i < PoList.Count; i++)
                {
                    // Collects the points that Hantei gave a defense target, using the same
                    // descending insert keyed on DiffenceTarget_Rate, so the most threatened point
                    // picks a card first.
                    if (PoList[i].DiffenceTarget != -1)
                    {
                        if (difftargetlist.Count == 0)
                        {
                            difftargetlist.Add(PoList[i]);
                            continue;
                        }

                        for (int j = 0; j < difftargetlist.Count; j++)
                        {
                            if (difftargetlist[j].DiffenceTarget_Rate < PoList[i].DiffenceTarget_Rate)
                            {
                                difftargetlist.Insert(j, PoList[i]);
                                break;
                            }
                            if (j == difftargetlist.Count - 1)
                            {
                                difftargetlist.Add(PoList[i]);
                                break;
                            }
                        }
                    }
                }

                //攻撃ポイントリスト
                for (int i = 0; i < PoList.Count; i++)
                {
                    if (PoList[i].AttackTarget_Rate != 0)
                    {
                        if (attacktargetlist.Count == 0)
                        {
                            attacktargetlist.Add(PoList[i]);
                            continue;
                        }

                        for (int j = 0; j < attacktargetlist.Count; j++)
                        {
                            if (attacktargetlist[j].AttackTarget_Rate < PoList[i].AttackTarget_Rate)
                            {
                                attacktargetlist.Insert(j, PoList[i]);
                                break;
                            }
                            if (j == attacktargetlist.Count - 1)
                            {
                                attacktargetlist.Add(PoList[i]);
                                break;
                            }
                        }
                    }
                }

                #endregion



                #region 防衛計算

                //まず防衛するＰＯ群を探して入れ替える
                List<int> dounitlist = new List<int>();
                // Threatened points are served in rank order. dounitlist holds carddata positions
                // that are already assigned, so each card is ordered onto at most one point.
                for (int i = 0; i < difftargetlist.Count; i++)
                {
                    bool ishoshitunyusen = false;
                    for (int j = 0; j < carddata.Count; j++)
                    {
                        // Only an empty point takes a card. A point that already holds a unit goes
                        // through the card loop without ordering anything.
                        if (difftargetlist[i].UnitType == ConstParam.UNIT_NO)
                        {
                            bool isdounituused = false;
                            for (int k = 0; k < dounitlist.Count; k++)
                            {
                                if (dounitlist[k] == j)
                                {
                                    isdounituused = true;
                                    break;
                                }
                            }
                            if (!isdounituused)
                            {
                                // The point's Hatten works as the budget. A card whose Cost
                                // exceeds it is skipped and the next weaker card is tried.
                                // Example: Hatten 4 with Costs [6, 3] in carddata skips the first
                                // card and orders the second.
                                if (difftargetlist[i].Hatten < carddata[j].Cost && !ishoshitunyusen)
                                {
                                    if (j - 1 == carddata.Count)
                                    {
                                        j = -1;
                                        ishoshitunyusen = true;
                                    }
                                    continue;
                                }
                                //Orderに詰め込む
                                dounitlist.Add(j);
                                // Type-0 order: place the card on this point. CardNum is the
                                // card's index in the faction's C_Data, the same index the Naisei
                                // and Doumei passes use.
                                OrderList.Add(new Order(0, difftargetlist[i].PointNum, -1, carddata[j].CardNum));
                                break;
                            }
                        }
                    }
                }

                #endregion
            }
            #endregion

            #region カードセットポイント計算(内政ユニット)(未完成)
            /// <summary>
            /// Plans cards of types 14 to 22. Free cards are shuffled, and each one is then matched
            /// to an empty point whose links all stay inside the faction and that has no order yet.
            /// Points are scored by CalcHatten_ForNaiseiSet, CalcGijyutu_ForNaiseiSet or their sum,
            /// depending on the card's type range. Ties at the best score are broken at random.
            /// Each placement becomes a type-0 order, which later cards then see and avoid.
            /// </summary>
            public void CalcCardSetPoint_ForNaisei(int seiryoku)
            {
                CardInfo[] carddata = GAMEDATA.S_Data[seiryoku].C_Data;

                List<int> naiseicardnumlist = new List<int>();

                List<PointForCalc> pointlist = new List<PointForCalc>();


                #region カードデータに内政ユニットをついかする。
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    // A card qualifies when its type is 14 to 22, no unit from it is set on the
                    // map and its Time is 100.
                    if (carddata[i].Type < 23 && carddata[i].Type > 13 && carddata[i].CurNumUnitSetted < 1 && carddata[i].Time == 100)
                    {
                        naiseicardnumlist.Add(i);
                    }
                }
                #endregion

                #region 内政セットできるＰＯを追加する
                for (int i = 0; i < PoList.Count; i++)
                {
                    bool set = true;
                    // A point qualifies only when none of its four links, read through
                    // MD.GetInt(DDT.POINT, point, 2..5), leads to another faction's point. A link
                    // of -1 is ignored.
                    for (int j = 0; j < 4; j++)
                    {
                        int rinsetupo = MD.GetInt(DDT.POINT, PoList[i].PointNum, 2 + j);
                        if (rinsetupo != -1 && GAMEDATA.P_Data[rinsetupo].Syozoku != seiryoku)
                        {
                            set = false;
                            break;
                        }
                    }
                    if (GAMEDATA.P_Data[PoList[i].PointNum].Card.Type == ConstParam.UNIT_NO)
                    {
                        if (set == true)
                        {
                            pointlist.Add(PoList[i]);
                        }
                    }
                }
                #endregion


                #region 内政場所を確定させる。
                //カードデータリストを適当に混ぜる。
                List<int> shufflesrc = naiseicardnumlist;
                // Draw-and-remove shuffle: each pass takes a random index from GetRandomNum(0,
                // Count) into the remaining cards and moves that entry across. Cards are then
                // planned in random order, and earlier cards get the first choice of points.
                naiseicardnumlist = new List<int>();
                while (shufflesrc.Count != 0)
                {
                    //今セットできるカードの数で混ぜる
                    int randomnum = JalvirixFunc.GetRandomNum(0, shufflesrc.Count);
                    naiseicardnumlist.Add(shufflesrc[randomnum]);
                    shufflesrc.RemoveAt(randomnum);
                }

                ///順番：内政のセットをして
                //歳収入＞経験値探索率＞探索率＞技術＞防御固定化　（適当です）
                //乱数で決める
                for (int i = 0; i < naiseicardnumlist.Count; i++)
                {
                    //まずはルーレット
                    int bunya = -1;
                    // HaniValue is passed as the reach to both scoring helpers. A card uses a
                    // single value for all points, so its scores can be compared with each other
                    // even though reach 0 is scored on a different scale.
                    int HaniValue = MD.GetInt(DDT.UNIT, carddata[naiseicardnumlist[i]].Type, (int)DUNIT.NAISEI_HANI);
                    List<int> ruleetlist = new List<int>();

                    // bestvalue starts at 0, so a point must score at least 0 to be listed. A
                    // point scoring 0 still joins ruleetlist as a tie.
                    int bestvalue = 0;

                    #region 計算するための数値を決める
                    //歳収入はまとめて決める
                    
                    if (carddata[naiseicardnumlist[i]].Type >= 14 && carddata[naiseicardnumlist[i]].Type <= 16)
                    {
                        //歳出量
                        bunya = 0;
                    }
                    else if (carddata[naiseicardnumlist[i]].Type >= 17 && carddata[naiseicardnumlist[i]].Type <= 19)
                    {
                        //探索率
                        bunya = 1;
                    }
                    else if (carddata[naiseicardnumlist[i]].Type >= 20 && carddata[naiseicardnumlist[i]].Type <= 22)
                    {
                        //技術
                        bunya = 2;
                    }
                    else
                    {
                        MessageBox.Show("異常なユニットタイプです：CalcCardSetPoint_ForNaisei()");
                    }
                    #endregion

                    #region 計算開始

                    for (int j = 0; j < pointlist.Count; j++)//ルーレットの計算
                    {
                        bool isuseset = true;
                        //使われていないかを探す
                        for (int k = 0; k < OrderList.Count; k++)
                        {
                            if (OrderList[k].BasePoint == pointlist[j].PointNum)
                            {
                                isuseset = false;
                                break;
                            }
                        }
                        if (!isuseset)
                        {
                            continue;
                        }

                        #region ハッテンを使用する計算
                        if (bunya == 0)
                        {
                            int hattenvalue = CalcHatten_ForNaiseiSet(seiryoku, pointlist[j].PointNum, HaniValue);
                            // A higher score restarts the tie list and an equal score joins it.
                            // Example: scores 30, 50, 50 leave ruleetlist holding the two points
                            // that scored 50.
                            if (hattenvalue > bestvalue)
                            {
                                ruleetlist.Clear();
                                bestvalue = hattenvalue;
                                ruleetlist.Add(pointlist[j].PointNum);
                            }
                            else if (hattenvalue == bestvalue)
                            {
                                ruleetlist.Add(pointlist[j].PointNum);
                            }
                        }
                        #endregion

                        #region ハッテンと技術を数値に変えてその計算
                        else if (bunya == 1)
                        {
                            int value = CalcHatten_ForNaiseiSet(seiryoku, pointlist[j].PointNum, HaniValue) + CalcGijyutu_ForNaiseiSet(seiryoku, pointlist[j].PointNum, HaniValue);
                            if (value > bestvalue)
                            {
                                ruleetlist.Clear();
                                bestvalue = value;

                                ruleetlist.Add(pointlist[j].PointNum);
                            }
                            else if (value == bestvalue)
                            {
                                ruleetlist.Add(pointlist[j].PointNum);
                            }

                        }
                        #endregion

                        #region 技術を数値に変える
                        else if (bunya == 2)
                        {
                            int value = CalcGijyutu_ForNaiseiSet(seiryoku, pointlist[j].PointNum, HaniValue);
                            if (value > bestvalue)
                            {
                                ruleetlist.Clear();
                                bestvalue = value;
                                ruleetlist.Add(pointlist[j].PointNum);
                            }
                            else if (value == bestvalue)
                            {
                                ruleetlist.Add(pointlist[j].PointNum);
                            }
                        }


                        #endregion
                    }
                    #endregion

                    #region 決まった値を決める。
                    // No order is made when every candidate point is taken or none qualified.
                    if (ruleetlist.Count != 0)
                    {
                        int goalnum = -1;
                        // One of the tied points is picked at random.
                        goalnum = JalvirixFunc.GetRandomNum(0, ruleetlist.Count);

                        OrderList.Add(new Order(0, ruleetlist[goalnum], -1, naiseicardnumlist[i]));
                    }
                    #endregion
                }

                #endregion
            }

            /// <summary>
            /// カードセット用の新制のためのハッテンの計算：ここでは=２周りに影響を及ぼしたほうが良いみたい
            /// </summary>
            /// <param name="s_num"></param>
            /// <param name="po_num"></param>
            /// <param name="hani">１隣接２全体</param>
            /// <returns></returns>
            public int CalcHatten_ForNaiseiSet(int s_num, int po_num, int hani)
            {
                // Scores the Hatten room around po_num: Hatten_Max - Hatten here, plus 0.7 of the
                // room of each own linked point and 0.5 of the room of every other own point in
                // the same AreaSyozoku. polist makes sure each point is counted once. Example with
                // a non-zero reach: room 4 here, no own links, and room 6 at one other point in
                // the area give 4 + 3 = 7, returned as 70.
                List<int> polist = new List<int>();
                polist.Add(po_num);

                float bestvalue = 0;
                bestvalue = GAMEDATA.P_Data[po_num].Hatten_Max - GAMEDATA.P_Data[po_num].Hatten;

                // Reach 0 returns the bare room without the ×10 scaling. Any non-zero reach, not
                // only 1 or 2, takes the wider sum.
                if (hani == 0)//単独なら
                {
                    return (int)bestvalue;
                }
                //隣接の開発力
                for (int i = 0; i < 4; i++)
                {
                    int rinsetupo = MD.GetInt(DDT.POINT, po_num, 2 + i);
                    if (rinsetupo != -1 && GAMEDATA.P_Data[rinsetupo].Syozoku == s_num)
                    {
                        polist.Add(rinsetupo);
                        bestvalue += (GAMEDATA.P_Data[rinsetupo].Hatten_Max - GAMEDATA.P_Data[rinsetupo].Hatten) * (float)0.7;
                    }
                }

                // The scan covers every point. po_num and its own linked points are already in
                // polist, so none of them is counted a second time.
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == s_num && GAMEDATA.P_Data[i].AreaSyozoku == GAMEDATA.P_Data[po_num].AreaSyozoku)
                    {
                        bool isok = true;
                        for (int j = 0; j < polist.Count; j++)
                        {
                            if (polist[j] == i)
                            {
                                isok = false;
                                break;
                            }
                        }

                        if (isok)
                        {
                            bestvalue += (GAMEDATA.P_Data[i].Hatten_Max - GAMEDATA.P_Data[i].Hatten) * (float)0.5;
                        }
                    }
                }

                // Multiplying by 10 and then truncating keeps one decimal of the weighted sum in
                // the integer result.
                return (int)(bestvalue * 10);
            }

            /// <summary>
            /// カードセット用の新制のための技術の計算
            /// </summary>
            /// <param name="s_num"></param>
            /// <param name="po_num"></param>
            /// <param name="hani">１隣接２全体</param>
            /// <returns></returns>
            public int CalcGijyutu_ForNaiseiSet(int s_num, int po_num, int hani)
            {
                // Same layout as CalcHatten_ForNaiseiSet, but it counts points instead of room: 1
                // for po_num, 0.7 per own linked point and 0.5 per other own point in the same
                // area. Example: no own links and two other own points in the area give 1 + 1 = 2,
                // returned as 20. Reach 0 returns 1.
                List<int> polist = new List<int>();
                polist.Add(po_num);

                float bestvalue = 0;

                bestvalue = 1;


                if (hani == 0)//単独なら
                {
                    return (int)bestvalue;
                }


                //隣接の開発力
                for (int i = 0; i < 4; i++)
                {
                    int rinsetupo = MD.GetInt(DDT.POINT, po_num, 2 + i);
                    if (rinsetupo != -1 && GAMEDATA.P_Data[rinsetupo].Syozoku == s_num)
                    {
                        polist.Add(rinsetupo);
                        bestvalue += ((float)0.7);
                    }
                }

                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == s_num && GAMEDATA.P_Data[i].AreaSyozoku == GAMEDATA.P_Data[po_num].AreaSyozoku)
                    {
                        bool isok = true;
                        for (int j = 0; j < polist.Count; j++)
                        {
                            if (polist[j] == i)
                            {
                                isok = false;
                                break;
                            }
                        }

                        if (isok)
                        {
                            bestvalue += ((float)0.5);
                        }
                    }
                }

                return (int)(bestvalue * 10);
            }
            #endregion

            #region カードセットポイント計算(同盟と連携して拡大する。)
            /// <summary>
            /// Plans type-23 and 24 cards plus ready cards whose NAISEI_TYPE is -1. It chooses a
            /// bordering faction, finds the free own point most exposed to that faction, and orders
            /// a type-23 or 24 card there when none already stands on the faction's points. Each
            /// ready card is then offered to the UnitSetThinkFunc helper picked by the string
            /// MD.GetName returns for its Type. A helper returns a point or -1.
            /// </summary>
            public void CalcCardSetPoint_ForDoumei(int seiryoku)
            {
                //開拓地をセットしてその後、領地を広げるような場合に使用する
                CardInfo[] carddata = GAMEDATA.S_Data[seiryoku].C_Data;

                List<int> doumeicardlist = new List<int>();
                List<int> naiseicardlist = new List<int>();
                List<PointForCalc> pointlist = new List<PointForCalc>();


                //１．ＹＯＴＥＩにのせる場所をきめます
                //塔ですよ

                //まず、設置可能な地域設置カードを探す
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    // A type-23 or 24 card counts only when no unit from it is set and its Time is
                    // 100.
                    if (carddata[i].Type == 23 || carddata[i].Type == 24)
                    {
                        if (carddata[i].CurNumUnitSetted < 1 && carddata[i].Time == 100)
                        {
                            doumeicardlist.Add(i);
                        }
                    }
                }

                List<int> seiryokucinou = new List<int>();
                List<int> seiryokucinou_num = new List<int>();
                List<int> seiryokupo_num = new List<int>();

                // Tallies bordering factions other than the independent one. seiryokucinou_num
                // counts links rather than distinct points: an enemy point next to two of ours
                // appears in two RP_Enemy lists and so adds 2.
                for (int i = 0; i < PoList.Count; i++)//リストの中にある隣接一覧を見る
                {
                    for (int j = 0; j < PoList[i].RP_Enemy.Count; j++)
                    {
                        if (PoList[i].RP_Enemy[j].SeiryokuNum != ConstParam.DOKURITU_SEIRYOKU)
                        {
                            int kanou = -1;
                            for (int k = 0; k < seiryokucinou.Count; k++)
                            {
                                if (PoList[i].RP_Enemy[j].SeiryokuNum == seiryokucinou[k])
                                {
                                    kanou = PoList[i].RP_Enemy[j].SeiryokuNum;
                                    seiryokucinou_num[k] += 1;
                                    break;
                                }
                            }
                            if (kanou == -1)
                            {
                                seiryokucinou.Add(PoList[i].RP_Enemy[j].SeiryokuNum);
                                seiryokucinou_num.Add(1);
                                seiryokupo_num.Add(0);
                            }
                        }
                    }
                }


                for (int i = 0; i < seiryokucinou.Count; i++)//隣接勢力のＰＯ数を調べる
                {
                    // Point totals come from the live GAMEDATA faction data, not from the
                    // snapshot.
                    seiryokupo_num[i] = GAMEDATA.S_Data[seiryokucinou[i]].PointNum.Count;
                }
                int target_seiryoku = -1;
                int maxrinsetu = -1;

                // A faction is chosen only when more than one faction borders us. The first pick
                // must own at least 8 times as many points as we do. After that, a faction with
                // strictly more links replaces it. If none qualifies, target_seiryoku stays -1 and no
                // point can match.
                if (seiryokucinou.Count > 1)//隣接勢力が１より大きい場合
                {
                    for (int i = 0; i < seiryokucinou.Count; i++)
                    {
                        if (target_seiryoku == -1)//最初はゼロの場合
                        {
                            if (seiryokupo_num[i] >= GAMEDATA.S_Data[seiryoku].PointNum.Count * 8)
                            {
                                target_seiryoku = seiryokucinou[i];
                                maxrinsetu = seiryokucinou_num[i];
                            }
                            continue;
                        }

                        //一個以上あったら
                        if (maxrinsetu < seiryokucinou_num[i])
                        {
                            target_seiryoku = seiryokucinou[i];
                            maxrinsetu = seiryokucinou_num[i];
                        }


                    }


                }

                //場所を算出する
                int naiseipo = -1;
                float value1 = 0;
                // Among own points with no order yet that touch target_seiryoku, keeps the one
                // where that faction's attack outweighs our defense the most. The value is
                // Power_AttackAll / Power_DiffenceAll, or the raw attack when our defense is 0.
                // While the best value is still 0, each match is treated as the first one and
                // replaces it. Example: attack 12 against defense 8 scores 1.5 and beats an
                // earlier 1.2.
                for (int i = 0; i < PoList.Count; i++)//隣接勢力のＰＯ数を調べる
                {
                    bool isuse_set = true;
                    for (int j = 0; j < OrderList.Count; j++)
                    {
                        if (OrderList[j].BasePoint == PoList[i].PointNum)
                        {
                            isuse_set = false;
                        }
                    }
                    if (isuse_set)
                    {
                        for (int j = 0; j < PoList[i].RP_Enemy.Count; j++)
                        {
                            if (PoList[i].RP_Enemy[j].SeiryokuNum == target_seiryoku)
                            {
                                if (value1 == 0)
                                {
                                    //最初のみ
                                    naiseipo = PoList[i].PointNum;
                                    if (PoList[i].Power_DiffenceAll == 0)
                                    {
                                        value1 = PoList[i].RP_Enemy[j].Power_AttackAll;
                                    }
                                    else
                                    {

                                        value1 = (float)PoList[i].RP_Enemy[j].Power_AttackAll / PoList[i].Power_DiffenceAll;
                                    }



                                    continue;
                                }
                                float value2 = 0;
                                if (PoList[i].Power_DiffenceAll == 0)
                                {
                                    value2 = PoList[i].RP_Enemy[j].Power_AttackAll;
                                }
                                else
                                {

                                    value2 = (float)PoList[i].RP_Enemy[j].Power_AttackAll / PoList[i].Power_DiffenceAll;
                                }
                                if (value2 > value1)
                                {
                                    naiseipo = PoList[i].PointNum;
                                    value1 = value2;
                                }
                            }
                        }
                    }
                }



                bool yoteiflg = false;
                //内政予約が無いことを確認するＦＬＧを先に作る
                for (int i = 0; i < GAMEDATA.S_Data[seiryoku].PointNum.Count; i++)
                {
                    int siteiPONum = GAMEDATA.S_Data[seiryoku].PointNum[i];
                    if (GAMEDATA.P_Data[siteiPONum].Card.Type == 23 || GAMEDATA.P_Data[siteiPONum].Card.Type == 24)
                    {
                        yoteiflg = true;
                        break;
                    }
                }
                // Requires a chosen point, at least one free type-23 or 24 card, and no such card
                // already standing.
                if (naiseipo != -1 && doumeicardlist.Count > 0 && yoteiflg == false)//順序が逆にならないようにする
                {
                    //対処方法と順番to割り込み
                    int setcardnum = doumeicardlist[0];
                    // With two or more of these cards, one becomes a type-3 order and another a
                    // type-0 order on the same point, and the type-3 order is appended first. A
                    // type-24 card in first place takes the type-3 role; otherwise the second card
                    // does. Example: [A of type 23, B] yields Order(3, p, -1, B) and then Order(0,
                    // p, -1, A). With only one card, only the type-0 order is made.
                    if (doumeicardlist.Count >= 2)
                    {
                        if (carddata[doumeicardlist[0]].Type == 24)
                        {
                            OrderList.Add(new Order(3, naiseipo, -1, doumeicardlist[0]));
                            setcardnum = doumeicardlist[1];
                        }
                        else
                        {

                            OrderList.Add(new Order(3, naiseipo, -1, doumeicardlist[1]));
                        }
                    }
                    OrderList.Add(new Order(0, naiseipo, -1, setcardnum));


                }



                #region カードデータリストを調べる

                //効果ユニットを探して急いでセットをする
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    // Collects cards for the helper calls: a unit must be present, NAISEI_TYPE
                    // must be -1, the card must not be turn-ended, and Time must be at least 100.
                    if (carddata[i].Type == ConstParam.UNIT_NO)
                    {
                        continue;
                    }
                    //アイテムカードは弾く
                    if (MD.GetInt(DDT.UNIT, carddata[i].Type, (int)DUNIT.NAISEI_TYPE) != -1)
                    {
                        continue;
                    }
                    if (carddata[i].IsTurnEnd)
                    {
                        continue;
                    }
                    if (carddata[i].Time < 100)
                    {
                        continue;
                    }
                    naiseicardlist.Add(i);
                }
                #endregion

                #region リンセツ線上のマスを探す

                // Orders the empty own points for the helpers. Points that do not border an enemy
                // go to the front, each new one ahead of the last, and border points go to the
                // back. Example: interior I1, border B1 and interior I2 in PoList order give [I2,
                // I1, B1]. The first point is appended whichever kind it is.
                for (int i = 0; i < PoList.Count; i++)
                {
                    if (GAMEDATA.P_Data[PoList[i].PointNum].Card.Type == ConstParam.UNIT_NO)
                    {
                        if (PoList[i].IsEPoLinsetu)
                        {
                            pointlist.Add(PoList[i]);
                        }
                        else if (pointlist.Count == 0)
                        {
                            pointlist.Add(PoList[i]);
                        }
                        else
                        {
                            pointlist.Insert(0, PoList[i]);
                        }
                    }

                }
                // Without an empty own point no helper is consulted, and the method ends here.
                if (pointlist.Count == 0)
                {
                    return;
                }

                #endregion

                #region セットする場所が確定している場合これを行う


                for (int i = 0; i < naiseicardlist.Count; i++)
                {
                    int goal = -1;
                    string name = MD.GetName(DDT.UNIT, carddata[naiseicardlist[i]].Type);
                    // A string that matches none of the nine cases produces no order. Each helper
                    // receives the whole card list and the whole point list, not only the current
                    // card.
                    switch (name)
                    {
                        #region 開発６種類（ハッテン３技術３）

                        case "町開発(単独)":
                            goal = UnitSetThinkFunc.Mati_Tan(naiseicardlist, pointlist);
                            break;
                        case "町開発(隣接)":
                            goal = UnitSetThinkFunc.Mati_Huku(naiseicardlist, pointlist);
                            break;
                        case "町開発(全体)":
                            goal = UnitSetThinkFunc.Mati_Zen(naiseicardlist, pointlist);
                            break;
                        case "農地開発(単独)":
                            goal = UnitSetThinkFunc.Nouti_Tan(naiseicardlist, pointlist);
                            break;
                        case "農地開発(隣接)":
                            goal = UnitSetThinkFunc.Nouti_Huku(naiseicardlist, pointlist);
                            break;
                        case "農地開発(全体)":
                            goal = UnitSetThinkFunc.Nouti_Zen(naiseicardlist, pointlist);
                            break;
                        case "技術開発(単独)":
                            goal = UnitSetThinkFunc.Gijyutu_Tan(naiseicardlist, pointlist);
                            break;
                        case "技術開発(隣接)":
                            goal = UnitSetThinkFunc.Gijyutu_Huku(naiseicardlist, pointlist);
                            break;
                        case "技術開発(全体)":
                            goal = UnitSetThinkFunc.Gijyutu_Zen(naiseicardlist, pointlist);
                            break;
                        #endregion

                        default:
                            break;
                    }

                    // A result of -1 from a helper means this card gets no placement.
                    if (goal != -1)
                    {
                        OrderList.Add(new Order(0, goal, -1, naiseicardlist[i]));
                    }

                }



                #endregion
            }

            #endregion

            #region 攻撃の計算
            /// <summary>
            /// Turns Hantei's attack targets into type-2 orders. A point is considered only when it
            /// has no defense target and holds a unit that has not ended its turn. Points holding
            /// type-23 or 24 cards or types 14 and up are skipped, as are targets owned by a
            /// faction in DoumeiSeiryokuList and points that already receive a type-0 order. A
            /// chain of tests then decides whether to attack.
            /// </summary>
            public void CalcAttack(int seiryoku)
            {
                //問題がある：習得ユニットは自分の左となりに設置してはならない。
                //内政計算の後に行われる
                for (int i = 0; i < PoList.Count; i++)
                {
                    if (PoList[i].DiffenceTarget == -1)
                    {
                        if (GAMEDATA.P_Data[PoList[i].PointNum].Card.Type != ConstParam.UNIT_NO)
                        {
                            if (GAMEDATA.P_Data[PoList[i].PointNum].Card.IsTurnEnd == false)
                            {
                                if (PoList[i].AttackTarget != -1)
                                {
                                    //アイテムポイントとアイテムカードは使用不可能
                                    if (GAMEDATA.P_Data[PoList[i].PointNum].Card.Type == 24 || GAMEDATA.P_Data[PoList[i].PointNum].Card.Type == 23
                                       || PoList[i].UnitType >= 14)
                                    {
                                        continue;
                                    }

                                    //攻撃対象地点に同盟している場合は使用できないように
                                    bool hantei = true;
                                    // The list read here is the one on CL8G.E_Data, which
                                    // CalcForFirst filled.
                                    for (int j = 0; j < E_Data.DoumeiSeiryokuList.Count; j++)
                                    {
                                        if (E_Data.DoumeiSeiryokuList[j] == GAMEDATA.P_Data[PoList[i].AttackTarget].Syozoku)
                                        {
                                            hantei = false;
                                            break;
                                        }
                                    }
                                    if (!hantei)
                                    {
                                        continue;
                                    }

                                    for (int k = 0; k < OrderList.Count; k++)
                                    {
                                        if (OrderList[k].Type == 0 && OrderList[k].BasePoint == PoList[i].PointNum)
                                        {
                                            hantei = false;
                                            break;
                                        }
                                    }

                                    if (!hantei)
                                    {
                                        continue;
                                    }

                                    //攻めに行きます。//判断が難しいな
                                    //１条件　攻撃対象の防御アップ率が２割以上か戦力が２倍以上
                                    //２条件　こちら側の勢力数が良ければ攻めに出る可能性があがる
                                    //３．条件ＣＰ数が多ければおｋ
                                    //３．条件　攻撃対象地域の技術負担値が高い（高いほど攻めこまれる可能性がある）
                                    //４　条件相手に町開発があれば落とせる可能性がさらに上がる

                                    bool ishantei = false;
                                    // a_card is the unit on the attacking point. Its
                                    // BaseCardListNum leads back to the faction's C_Data entry,
                                    // whose Time the tests below read.
                                    CardInfo a_card = GAMEDATA.P_Data[PoList[i].PointNum].Card;
                                    CardInfo z_card = GAMEDATA.P_Data[PoList[i].AttackTarget].Card;
                                    // Both point counts come from the live faction data of the
                                    // attacker and of the target's owner.
                                    int atackSeiryokuPoCount = GAMEDATA.S_Data[seiryoku].PointNum.Count;
                                    int diffSeiryokuPoCount = GAMEDATA.S_Data[GAMEDATA.P_Data[PoList[i].AttackTarget].Syozoku].PointNum.Count;




                                    // Tests run in order and the first match wins: rate above 1.2;
                                    // more points than the defender and rate above 0.5; card at
                                    // Time 100 with Hatten at least its Cost; Time at least 75 and
                                    // rate above 0.3; empty target; attacker of type 1, 9 or 10
                                    // against any target not of type 10. Hantei sets a target only
                                    // when our attack reaches the enemy defense, so a ratio rate
                                    // is at least 1. Example: attack 11 against defense 10 gives
                                    // 1.1, which fails the first test but passes the second when
                                    // we hold more points.
                                    if (PoList[i].AttackTarget_Rate > 1.2f)
                                    {
                                        ishantei = true;
                                    }
                                    else if (atackSeiryokuPoCount > diffSeiryokuPoCount &&
                                            PoList[i].AttackTarget_Rate > 0.5f)
                                    {

                                        ishantei = true;
                                    }
                                    else if (GAMEDATA.S_Data[seiryoku].C_Data[a_card.BaseCardListNum].Time == 100 &&
                                            GAMEDATA.P_Data[PoList[i].PointNum].Hatten >= a_card.Cost)
                                    {
                                        ishantei = true;
                                    }
                                    else if (GAMEDATA.S_Data[seiryoku].C_Data[a_card.BaseCardListNum].Time >= 75 &&
                                        PoList[i].AttackTarget_Rate > 0.3f) { ishantei = true; }
                                    else if (z_card.Type == ConstParam.UNIT_NO)
                                    {
                                        ishantei = true;
                                    }
                                    else if (a_card.Type == 1 || a_card.Type == 9 || a_card.Type == 10)
                                    {
                                        if (z_card.Type != 10)
                                        {
                                            ishantei = true;
                                        }
                                    }


                                    if (ishantei)
                                    {
                                        ///拡張：忍者ユニットなら
                                        if (PoList[i].UnitType == 13)
                                        {
                                            if (E_Data.NinjyaTurn == -1)
                                            {

                                                E_Data.NinjyaTurn = 0;
                                            }
                                        }
                                        //Orderにリストとして入れる
                                        OrderList.Add(new Order(2, PoList[i].PointNum, PoList[i].AttackTarget, -1));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region ユニットの移動系（Order）
            /// <summary>
            /// Plans movement. Points holding type-23 or 24 cards are skipped. Points of type 13 or
            /// below with no other faction within two links get a type-4 order. A unit with no
            /// armed enemy beside it steps onto an empty own border point, and an empty point pulls
            /// in a linked idle unit that is not on the border. Units of types 14 to 21 move to an
            /// empty own neighbor chosen by exposure and room, and the first such move ends the
            /// whole method.
            /// </summary>
            public void CalcUnitMove(int seiryoku)
            {
                for (int i = 0; i < PoList.Count; i++)
                {
                    if (PoList[i].UnitType == 23 || PoList[i].UnitType == 24) { continue; }
                    bool isunitpo = false;
                    if (PoList[i].UnitType != ConstParam.UNIT_NO)
                    {
                        isunitpo = true;
                    }
                    // Covers unit types of 13 or below, combat units among them.
                    if (PoList[i].UnitType <= 13)//綺麗なマス
                    {
                        #region ユニットマスの場合       
                        bool haveenemy = false;
                        List<int> kirei = new List<int>();

                        // Scans the four links. Any point of another faction sets haveenemy and
                        // stops the scan; empty own points are collected in kirei.
                        for (int j = 0; j < 4; j++)
                        {
                            int rinsetutarget = MD.GetInt(DDT.POINT, PoList[i].PointNum, 2 + j);
                            if (rinsetutarget != -1)
                            {
                                if (GAMEDATA.P_Data[rinsetutarget].Syozoku != seiryoku)
                                {
                                    haveenemy = true;
                                    break;
                                }
                                if (GAMEDATA.P_Data[rinsetutarget].Card.Type == ConstParam.UNIT_NO)
                                {
                                    kirei.Add(rinsetutarget);
                                }
                            }
                        }
                        // Each empty own neighbor's links are then checked as well. With no other
                        // faction within these two steps, the point gets a type-4 order and no
                        // move. Example: four own links, each empty one surrounded only by own
                        // points, give Order(4, p, -1, -1).
                        if (!haveenemy)
                        {
                            //キレイなマスの二つ隣も綺麗かをしらべる
                            for (int j = 0; j < kirei.Count; j++)
                            {
                                for (int k = 0; k < 4; k++)
                                {
                                    int rinsetu = MD.GetInt(DDT.POINT, kirei[j], 2 + k);
                                    if (rinsetu != -1)
                                    {
                                        if (GAMEDATA.P_Data[rinsetu].Syozoku != seiryoku)
                                        {
                                            haveenemy = true;
                                            break;
                                        }
                                    }
                                }
                            }//ここまで
                            if (!haveenemy)
                            {
                                OrderList.Add(new Order(4, PoList[i].PointNum, -1, -1));
                                continue;
                            }
                        }
                        //敵のマスが隣に合った場合、自分が大技持ちなら隣、周辺が綺麗なマスなら移動
                        bool n_haveenemy = false;
                        //隣接に敵がいる場合
                        for (int j = 0; j < PoList[i].RP_Enemy.Count; j++)
                        {
                            if (PoList[i].RP_Enemy[j].UnitType != ConstParam.UNIT_NO)
                            {
                                n_haveenemy = true;
                            }
                        }

                        // A unit with no armed enemy beside it moves to the first own linked point
                        // that is empty (attack 0) and borders an enemy. This is skipped when a
                        // type-0 order is placed there or when a type-1 order already leaves from
                        // this point.
                        if (isunitpo && !n_haveenemy)
                        {
                            for (int j = 0; j < PoList[i].RP_My.Count; j++)
                            {
                                if (PoList[i].RP_My[j].Power_AttackSingle == 0 && PoList[i].RP_My[j].IsEPoLinsetu)
                                {
                                    bool hantei = true;
                                    for (int k = 0; k < OrderList.Count; k++)//他にOrderが入っていないことを確認
                                    {
                                        if (OrderList[k].Type == 0 && OrderList[k].BasePoint == PoList[i].RP_My[j].PointNum)
                                        {
                                            hantei = false;
                                            break;
                                        }
                                        if (OrderList[k].Type == 1 && OrderList[k].BasePoint == PoList[i].PointNum)
                                        {
                                            hantei = false;
                                            break;
                                        }
                                    }
                                    if (hantei == true)
                                    {
                                        // A type-13 mover also moves NinjyaTurn from -1 to 0.
                                        if (PoList[i].UnitType == 13)
                                        {
                                            if (E_Data.NinjyaTurn == -1)
                                            {

                                                E_Data.NinjyaTurn = 0;
                                            }
                                        }
                                        // Type-1 order: move the unit from this point to the
                                        // linked point.
                                        OrderList.Add(new Order(1, PoList[i].PointNum, PoList[i].RP_My[j].PointNum, -1));
                                        break;
                                    }
                                }
                            }


                        }
                        else if (!isunitpo && PoList[i].RP_My.Count != 0)//自分の大技持ちユニットが付近の場合   
                        {
                            bool souhatten = true;
                            for (int k = 0; k < OrderList.Count; k++)//他にOrderが入っていないことを確認
                            {
                                if (OrderList[k].Type == 0 && OrderList[k].BasePoint == PoList[i].PointNum)
                                {
                                    souhatten = false;
                                    break;
                                }
                                if (OrderList[k].Type == 1 && OrderList[k].ToPoint == PoList[i].PointNum)
                                {
                                    souhatten = false;
                                    break;
                                }
                            }

                            if (souhatten)
                            {
                                for (int j = 0; j < PoList[i].RP_My.Count; j++)
                                {
                                    if (PoList[i].RP_My[j].Power_AttackSingle != 0 && PoList[i].RP_My[j].DiffenceTarget == -1)
                                    {
                                        for (int k = 0; k < OrderList.Count; k++)//他にOrderが入っていないことを確認
                                        {
                                            if (OrderList[k].Type == 1 && OrderList[k].BasePoint == PoList[i].RP_My[j].PointNum)
                                            {
                                                souhatten = false;
                                                break;
                                            }
                                        }
                                        if (souhatten && !PoList[i].RP_My[j].IsEPoLinsetu)
                                        {
                                            OrderList.Add(new Order(1, PoList[i].RP_My[j].PointNum, PoList[i].PointNum, -1));
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else if (PoList[i].UnitType < 22)//未踏のマス
                    {
                        #region 未踏のマスの場合
                        // Unit types 14 to 21 reach this branch. The unit's NAISEI_TYPE decides:
                        // with 1 or 2 the unit moves only once this point's Hatten has reached
                        // Hatten_Max, while 3 may always move and also accepts neighbors with no
                        // room left.
                        bool mitou = true;

                        //動かすPO策敵のリスト
                        List<int> souleepoint = new List<int>();
                        //動かす先のPO
                        List<int> hasinpoint = new List<int>();

                        PointData pdata = GAMEDATA.P_Data[PoList[i].PointNum];


                        bool hatten = false;

                        switch (MD.GetInt(DDT.UNIT, pdata.Card.Type, (int)DUNIT.NAISEI_TYPE))
                        {
                            case 1://採掘
                                if (pdata.Hatten != pdata.Hatten_Max)
                                {
                                    mitou = false;
                                }
                                break;
                            case 2://採掘＋材料置き場
                                if (pdata.Hatten != pdata.Hatten_Max)
                                {
                                    mitou = false;
                                }
                                break;
                            case 3://材料置き場
                                hatten = true;
                                break;
                            default:
                                MessageBox.Show("内政タイプが異常です");
                                break;
                        }

                        if (mitou)
                        {
                            #region リンセツマスから空き地、最大ハッテンが物足りないｐｏを探して入水区
                            // Candidates are own empty linked points that still have Hatten room,
                            // or any own empty linked point when hatten is set.
                            for (int j = 0; j < 4; j++)
                            {
                                //リンセツ座標
                                int rinsetu = MD.GetInt(DDT.POINT, PoList[i].PointNum, 2 + j);
                                if (rinsetu != -1)
                                {
                                    if (GAMEDATA.P_Data[rinsetu].Syozoku == seiryoku)
                                    {
                                        if (GAMEDATA.P_Data[rinsetu].Card.Type == ConstParam.UNIT_NO)
                                        {
                                            if (GAMEDATA.P_Data[rinsetu].Hatten_Max != GAMEDATA.P_Data[rinsetu].Hatten || hatten)
                                            {
                                                souleepoint.Add(rinsetu);
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                            #region 備考：動かすPO策敵のリストをいれてOrderが入っていないか見て入って要れば代入する。
                            // A candidate is dropped when a card is ordered onto it or another
                            // unit is already ordered to move into it.
                            for (int j = 0; j < souleepoint.Count; j++)
                            {
                                bool isfree = true;
                                for (int k = 0; k < OrderList.Count; k++)
                                {
                                    if (OrderList[k].Type == 0 && OrderList[k].BasePoint == souleepoint[j])
                                    {
                                        isfree = false;
                                        break;
                                    }
                                    if (OrderList[k].Type == 1 && OrderList[k].ToPoint == souleepoint[j])
                                    {
                                        isfree = false;
                                        break;
                                    }
                                }
                                if (isfree)
                                {
                                    hasinpoint.Add(souleepoint[j]);
                                }
                            }

                            #endregion
                            #region 上記に踏んだとき
                            if (hasinpoint.Count != 0)
                            {
                                int tennkai_num = 0;
                                int hireti = 0;
                                int linkaisiponum = -1;


                                // Chooses among the free candidates. tennkai_num counts the
                                // other-faction links around the current best and hireti holds its
                                // room. An unexposed candidate replaces an exposed best outright,
                                // and an exposed candidate never replaces an unexposed best;
                                // otherwise the larger (4 - exposure) × room wins. Example: a best
                                // with 1 exposed link and room 3 scores 9, and a candidate with 2
                                // exposed links and room 5 scores 10 and takes over.
                                for (int j = 0; j < hasinpoint.Count; j++)
                                {
                                    #region カウント

                                    if (linkaisiponum == -1)//最初
                                    {
                                        linkaisiponum = hasinpoint[j];
                                        hireti = GAMEDATA.P_Data[hasinpoint[j]].Hatten_Max - GAMEDATA.P_Data[hasinpoint[j]].Hatten;
                                        for (int k = 0; k < 4; k++)
                                        {
                                            int ninsou_rinsetu = MD.GetInt(DDT.POINT, hasinpoint[j], 2 + k);
                                            if (ninsou_rinsetu != -1)
                                            {
                                                if (GAMEDATA.P_Data[ninsou_rinsetu].Syozoku != seiryoku)
                                                {
                                                    tennkai_num++;
                                                }
                                            }
                                        }
                                        continue;
                                    }


                                    int tennkai_num2 = 0;
                                    //周りの敵勢力展開数ｎ
                                    for (int k = 0; k < 4; k++)
                                    {
                                        int toijirinsetu = MD.GetInt(DDT.POINT, hasinpoint[j], 2 + k);//リンセツチェック
                                        if (toijirinsetu != -1)
                                        {
                                            if (GAMEDATA.P_Data[toijirinsetu].Syozoku != seiryoku)
                                            {
                                                tennkai_num2++;
                                            }
                                        }
                                    }


                                    //取得予定の場所
                                    int hattenhireti = GAMEDATA.P_Data[hasinpoint[j]].Hatten_Max - GAMEDATA.P_Data[hasinpoint[j]].Hatten;


                                    if (tennkai_num != 0 && tennkai_num2 == 0)
                                    {
                                        //ブツリブツリ
                                        tennkai_num = tennkai_num2;
                                        hireti = hattenhireti;
                                        linkaisiponum = hasinpoint[j];
                                        continue;
                                    }
                                    else if (tennkai_num != 0 || tennkai_num2 == 0)
                                    {


                                        // For NAISEI_TYPE 3, the best's exposure count is also
                                        // compared with the candidate's room. When the count is
                                        // larger, the candidate is taken without the score test.
                                        if (hatten)
                                        {
                                            if (tennkai_num > hattenhireti)
                                            {

                                                tennkai_num = tennkai_num2;
                                                hireti = hattenhireti;
                                                linkaisiponum = hasinpoint[j];
                                                continue;
                                            }
                                        }

                                        //優先：全方向(開始等のリンセツが１でここに来た数値)＊ここの最大ハッテン
                                        if ((4 - tennkai_num) * hireti < (4 - tennkai_num2) * hattenhireti)
                                        {
                                            //予定値に入れる
                                            tennkai_num = tennkai_num2;
                                            hireti = hattenhireti;
                                            linkaisiponum = hasinpoint[j];
                                        }

                                    }
                                    #endregion

                                }


                                #region 決定
                                // Orders the move and returns, so no later point in PoList gets
                                // any order from this method in this call.
                                if (linkaisiponum != -1)
                                {
                                    OrderList.Add(new Order(1, PoList[i].PointNum, linkaisiponum, -1));
                                    return;
                                }


                                #endregion
                            }

                            #endregion

                            #region もし上記がなかったら

                            #region 使う場合
                            // With no free neighbor to move into, types other than NAISEI_TYPE 3
                            // get a type-4 order and type 3 gets none.
                            if (!hatten)
                            {
                                OrderList.Add(new Order(4, PoList[i].PointNum, -1, -1));
                                continue;
                            }
                            #endregion

                            #endregion

                        }


                        #endregion
                    }
                }
            }
            #endregion

            #region 次のターンの雰囲気でし、ポイント情報をだして処理を行います。
            /// <summary>
            /// Prepares a fresh snapshot for the given faction. It ends and replaces S_Data and
            /// OrderList, rebuilds PoList from each point the faction owns, adds linked own attack
            /// into points that border an enemy, and rebuilds DoumeiSeiryokuList on CL8G.E_Data. It
            /// must run before Hantei and Think, which read these lists.
            /// </summary>
            public void CalcForFirst(int seiryoku)
            {
                #region 最初に先制のある・防衛がないが攻撃対象がいるマープを探索

                #region そう戦力をつとめて計算する

                // Ending the old snapshot first releases its nested card and point entries before
                // the new ones are built.
                if (S_Data != null)
                {
                    S_Data.End();
                }
                if (OrderList != null)
                {
                    for (int i = 0; i < OrderList.Count; i++)
                    {
                        OrderList[i].End();
                    }
                    OrderList.Clear();
                }

                OrderList = new List<Order>();
                S_Data = new SeiryokuForCalc(seiryoku);

                if (PoList == null)
                {
                    PoList = new List<PointForCalc>();
                }
                else
                {
                    for (int i = 0; i < PoList.Count; i++)
                    {
                        PoList[i].End();
                    }
                    PoList.Clear();
                }

                

                // DoumeiSeiryokuList is rebuilt from nothing on each run.
                E_Data.DoumeiSeiryokuList.Clear();
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == seiryoku)
                    {

                        // Only points the faction owns enter PoList; other factions' points appear
                        // only as linked entries inside them.
                        PoList.Add(new PointForCalc(i, seiryoku));
                    }
                }





                // CalcPower runs only for points with an enemy link; the other points keep the
                // totals set by their constructor.
                for (int i = 0; i < PoList.Count; i++)
                {
                    if (PoList[i].RP_Enemy.Count != 0)
                    {
                        PoList[i].CalcPower();
                    }
                }



                #endregion

                // A faction is added when an own point holding a type-23 or 24 card links to one
                // of its points, with the independent faction excluded. It is also added when one
                // of its points beside us holds such a card. Factions already in the list are not
                // added again.
                for (int i = 0; i < PoList.Count; i++)
                {
                    //ユニットが同盟地域にある場合

                    if (GAMEDATA.P_Data[PoList[i].PointNum].Card.Type == 23 || GAMEDATA.P_Data[PoList[i].PointNum].Card.Type == 24)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            int rinsetu = MD.GetInt(DDT.POINT, PoList[i].PointNum, 2 + j);
                            if (rinsetu != -1)
                            {
                                if (GAMEDATA.P_Data[rinsetu].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                                {
                                    //合致したら追記
                                    bool ishantei = true;
                                    for (int k = 0; k < E_Data.DoumeiSeiryokuList.Count; k++)
                                    {
                                        if (E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[rinsetu].Syozoku)
                                        {
                                            ishantei = false;
                                            break;
                                        }
                                    }
                                    if (ishantei)
                                    {
                                        E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[rinsetu].Syozoku);
                                    }
                                }
                            }
                        }
                    }



                    for (int j = 0; j < PoList[i].RP_Enemy.Count; j++)
                    {
                        int pocheckpo = PoList[i].RP_Enemy[j].PointNum;
                        if (GAMEDATA.P_Data[pocheckpo].Card.Type == 23 || GAMEDATA.P_Data[pocheckpo].Card.Type == 24)
                        {
                            //あったら
                            bool flg = true;
                            for (int k = 0; k < E_Data.DoumeiSeiryokuList.Count; k++)
                            {
                                if (E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[pocheckpo].Syozoku)
                                {
                                    flg = false;
                                    break;
                                }
                            }
                            if (flg)
                            {
                                E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[pocheckpo].Syozoku);
                            }

                        }
                    }
                }



                #endregion
            }

            #endregion

            #region 攻撃対象と防衛対象を確認させます。
            /// <summary>
            /// Runs each snapshot point's own Hantei. It must follow CalcForFirst, whose totals it
            /// compares, and come before Think, which reads AttackTarget and DiffenceTarget.
            /// </summary>
            public void Hantei(int seiryoku)
            {

                for (int i = 0; i < PoList.Count; i++)
                {
                    PoList[i].Hantei();
                }
            }
            #endregion

            #region 技術の使用判断（アイテムカードは自動でしinして逃げるなどで葉を葉を）
            /// <summary>
            /// Spends the faction's Gijyutu raising card levels. Candidates are cards other than
            /// empty slots and types 23 or 24 whose own Gijyutu cost fits the faction's pool, with
            /// level-0 cards preferred. A candidate is chosen at random and levelled, its cost is
            /// paid and its next cost recomputed, and then the list is rebuilt. The loop ends when
            /// the list comes out empty.
            /// </summary>
            public void Gijyutu_UseHantei(int seiryoku)
            {
                //最初はセットレベルの低いのを狙うようにしても良いか

                CardInfo[] carddata = GAMEDATA.S_Data[seiryoku].C_Data;
                List<int> bunyaLevel0 = new List<int>();
                //分野設置数のなから1以下Levelを探して予定を作る(地域系の特別分野と内政を除く)
                for (int i = 0; i < carddata.Length; i++)
                {
                    if (carddata[i].Type == ConstParam.UNIT_NO || carddata[i].Type == 23 || carddata[i].Type == 24)
                    { continue; }


                    if (carddata[i].SetLevel == 0)
                    {
                        if (carddata[i].Gijyutu > GAMEDATA.S_Data[seiryoku].Gijyutu) { continue; }
                        //何かしらのセットをされていない
                        //ハッテン・探索・技術で外部されていることが確定
                        bunyaLevel0.Add(i);

                    }
                }

                #region レベルが上がっていないカードがない場合
                if (bunyaLevel0.Count == 0)
                {
                    //レベルの低いものから行う。
                    for (int i = 0; i < carddata.Length; i++)
                    {
                        if (carddata[i].Type == ConstParam.UNIT_NO || carddata[i].Type == 23 || carddata[i].Type == 24)
                        { continue; }
                        //設置数１だけれど１種類
                        if (carddata[i].SetLevel != 50)
                        {
                            if (carddata[i].Gijyutu > GAMEDATA.S_Data[seiryoku].Gijyutu) { continue; }
                            // In this fallback, types 14 to 22 qualify only below level 1, while
                            // other types qualify at any level except 50.
                            if (carddata[i].SetLevel < 1 || carddata[i].Type < 14 || carddata[i].Type > 22)
                            {
                                bunyaLevel0.Add(i);
                            }
                        }
                    }
                }
                #endregion

                // Each pass lowers the pool by the cost paid, and the loop stops when the rebuilt
                // list is empty.
                while (true)//セットできなくなるまで
                {



                    if (bunyaLevel0.Count == 0)
                    {
                        return;
                    }

                    int goal = bunyaLevel0[JalvirixFunc.GetRandomNum(0, bunyaLevel0.Count)];
                    // carddata refers to the same array, so the rebuilt list sees the new level
                    // and cost. Levelling also sets Time to 100.
                    GAMEDATA.S_Data[seiryoku].C_Data[goal].LevelSet(GAMEDATA.S_Data[seiryoku].C_Data[goal].SetLevel + 1);

                    GAMEDATA.S_Data[seiryoku].C_Data[goal].Time = 100;

                    // The cost paid is the value from before it is recomputed on the next line.
                    GAMEDATA.S_Data[seiryoku].Gijyutu -= GAMEDATA.S_Data[seiryoku].C_Data[goal].Gijyutu;
                    // The next cost grows by half the base GIJYUTU per level. Example: base 20
                    // with SetLevel reading 2 after LevelSet gives 20 × (1 + 1) = 40.
                    float levelrate = (float)1 + (float)GAMEDATA.S_Data[seiryoku].C_Data[goal].SetLevel * (float)0.5;
                    GAMEDATA.S_Data[seiryoku].C_Data[goal].Gijyutu = (int)((float)MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[seiryoku].C_Data[goal].Type, (int)DUNIT.GIJYUTU) * levelrate);
                    //再リストアップをしていく（大きく変わる可能性があるので）
                    bunyaLevel0.Clear();

                    //分野設置数のなから1以下Levelを探して予定を作る(地域系の特別分野と内政を除く)
                    for (int i = 0; i < carddata.Length; i++)
                    {
                        if (carddata[i].Type == ConstParam.UNIT_NO || carddata[i].Type == 23 || carddata[i].Type == 24)
                        { continue; }
                        if (carddata[i].SetLevel == 0)
                        {
                            if (carddata[i].Gijyutu > GAMEDATA.S_Data[seiryoku].Gijyutu) { continue; }
                            //何かしらのセットをされていない
                            //ハッテン・探索・技術で外部されていることが確定
                            bunyaLevel0.Add(i);
                        }
                    }

                    #region 分野のレベルが上がってないカードがない場合
                    if (bunyaLevel0.Count == 0)
                    {
                        //レベルの低いものから行う。
                        for (int i = 0; i < carddata.Length; i++)
                        {
                            if (carddata[i].Type == ConstParam.UNIT_NO || carddata[i].Type == 23 || carddata[i].Type == 24)
                            { continue; }
                            //設置数１だけれど１種類
                            if (carddata[i].SetLevel != 50)
                            {
                                if (carddata[i].Gijyutu > GAMEDATA.S_Data[seiryoku].Gijyutu) { continue; }
                                if (carddata[i].SetLevel < 1 || carddata[i].Type < 14 || carddata[i].Type > 22)
                                {
                                    bunyaLevel0.Add(i);
                                }
                            }
                        }
                    }
                    #endregion

                }
            }
            #endregion

            #region 思考計算の管理部屋*抜けヌケ二を見つけるのが得意なのは右左であるから反撃計算はおまけです。！！
            /// <summary>
            /// Fills OrderList for one faction. Placement passes run first so that CalcAttack can
            /// leave out points receiving a card and CalcUnitMove can avoid points already claimed
            /// by placements or moves. The Naisei pass runs after the combat placement and skips
            /// any point already in OrderList.
            /// </summary>
            public void Think(int seiryoku)
            {

                if (seiryoku != ConstParam.DOKURITU_SEIRYOKU)
                {
                    CalcCardSetPoint(seiryoku);
                    CalcCardSetPoint_ForNaisei(seiryoku);
                    CalcCardSetPoint_ForDoumei(seiryoku);
                }
                else
                {
                    CalcCardSetPointForDokuritu();
                }


                CalcAttack(seiryoku);
                CalcUnitMove(seiryoku);
                //Order群はついにおまかに計算できたのである。
                //ユニットムーブは最後にしたほうが良さそうだ

            }
            #endregion
            /// <summary>
            /// 内政結果を保持するシステム
            /// </summary>
            #region NaiseiResult
            public class NaiseiResult : System.IDisposable
            {
                /// <summary>
                /// Point index this result belongs to, fixed at construction to its slot in
                /// N_Result.
                /// </summary>
                public int PointNum = -1;
                //歳収入・ハッテンアップ率のために使用
                public int ZeiSyuunyuu;
                public int HattenExpUpPoint;
                public int HattenUpPoint;
                public int GijyutuUpPoint;
                public int DiffenceUpPoint;
                public int HPUp;
                public int ExpUp;
                public int Support;
                public NaiseiResult(int pointnum)
                {
                    PointNum = pointnum;
                }
                /// <summary>
                /// Clears the per-turn gains; PointNum and ZeiSyuunyuu keep their values.
                /// </summary>
                public void Reset()
                {

                    HattenUpPoint = 0;
                    HattenExpUpPoint = 0;
                    GijyutuUpPoint = 0;
                    DiffenceUpPoint = 0;
                    HPUp = 0;
                    ExpUp = 0;
                    Support = 0;
                }
                public void SetNaiseiResult(int s_num)
                {

                }

                public void Dispose()
                {

                }

                public void End()
                {

                }
            }
            #endregion

            /// <summary>
            /// 戦争の計算結果を保持するためのもの
            /// </summary>
            #region AttackResult
            public class AttackResult : System.IDisposable
            {
                public int Status = -1;

                public int ToArea_Diffence;
                public int ToArea_DiffenceDown;

                public int ToArea_CardHP;
                public int BaseArea_CardHP;

                public int ToArea_CardDamage;
                public int BaseArea_CardDamage;

                public bool IsAreaChange;
                /// <summary>
                /// Stores each argument in the matching field, with issyozokuchange kept as
                /// IsAreaChange.
                /// </summary>
                public AttackResult(int diffence, int diffencedown,
                                          int tocard_hp, int basecard_hp,
                                          int tocard_damage, int basecard_damage,
                                          int status, bool issyozokuchange)
                {
                    ToArea_DiffenceDown = diffencedown;
                    ToArea_Diffence = diffence;

                    ToArea_CardHP = tocard_hp;
                    BaseArea_CardHP = basecard_hp;

                    ToArea_CardDamage = tocard_damage;
                    BaseArea_CardDamage = basecard_damage;
                    Status = status;

                    IsAreaChange = issyozokuchange;

                }


                public void Dispose()
                {

                }

                public void End()
                {
                    Dispose();
                }
            }
            #endregion

            /// <summary>
            /// 各処理を保持する
            /// </summary>
            #region OrderData
            //種類に応じて内容が変わります。
            //０カードセット系　座標値　－１　使用カード番号
            //１ユニット移動系　座標値　ターゲット座標値　－１
            //２攻撃系　　　　　座標値　ターゲット座標値　－１
            //３同盟系　　　　　座標値　－１　使用カード番号
            //４配置予定系　　　座標値　－１　－１
            public class Order : System.IDisposable
            {
                public int Type = -1;
                public int BasePoint = -1;
                public int ToPoint = -1;
                public int TargetCardNum = -1;


                /// <summary>
                /// Arguments follow the column layout listed above for each Type, with -1 where a
                /// Type has no such value.
                /// </summary>
                public Order(int type, int po_base, int po_target, int card)
                {
                    Type = type;
                    BasePoint = po_base;
                    ToPoint = po_target;
                    TargetCardNum = card;
                }

                public void Dispose()
                {

                }

                public void End()
                {
                    Dispose();
                }

                /// <summary>
                /// Polled to ask whether this order may be carried out now; false means ask again
                /// later. A pending WaitTimer holds every order. A card placement then waits for
                /// its point's effect, and an attack waits for both points' effects or for the
                /// NinjyaTimer delay. Types 1, 3 and 4 pass at once.
                /// </summary>
                public bool IsResultSyoriOk()
                {
                    // Outside NinjyaTurn 1 the latch is cleared, so the next NinjyaTurn 1 starts
                    // with its delay again.
                    if (CL8G.E_Data.NinjyaTurn != 1)
                    {
                        CL8G.E_Data.NinjyaTimer2 = false;
                    }
                    bool ret = true;
                    #region タイマー
                    // Example: WaitTimer 0.3 with a GetDeltaTime of 0.2 returns false. The next
                    // call brings it to -0.1, clamps it to 0, and the check goes on in that same
                    // call.
                    if (CL8G.E_Data.WaitTimer != 0)
                    {
                        CL8G.E_Data.WaitTimer -= (float)GV.P_System.GetDeltaTime(true);

                        if (CL8G.E_Data.WaitTimer <= 0)
                        {
                            CL8G.E_Data.WaitTimer = 0;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    #endregion

                    switch (Type)
                    {
                        case 0:
                            ret = GAMEDATA.P_Data[BasePoint].Effect.IsOkNextEffect();
                            break;
                        case 2:                         //拡張部分：忍者ユニットの場合
                            // During NinjyaTurn 1 the first attack waits until NinjyaTimer passes
                            // 0.5 and then sets NinjyaTimer2. Later attacks return true at once
                            // without checking effects. Example: deltas of 0.2 give 0.2, 0.4 and
                            // 0.6, so the third call passes.
                            if (CL8G.E_Data.NinjyaTurn == 1 && !CL8G.E_Data.NinjyaTimer2)
                            {
                                CL8G.E_Data.NinjyaTimer += (float)GV.P_System.GetDeltaTime(true);
                                if (CL8G.E_Data.NinjyaTimer > 0.5)
                                {
                                    CL8G.E_Data.NinjyaTimer = 0;
                                    CL8G.E_Data.NinjyaTimer2 = true;
                                    return true;
                                }
                                else { return false; }

                            }
                            //忍者時計用
                            else if (CL8G.E_Data.NinjyaTimer2)
                            {
                                return true;
                            }


                            // Outside the NinjyaTurn case, both the attacking point and the target
                            // point must report IsOkNextEffect.
                            if (GAMEDATA.P_Data[BasePoint].Effect.IsOkNextEffect() &&
                                GAMEDATA.P_Data[ToPoint].Effect.IsOkNextEffect())
                            {
                                break;
                            }
                            ret = false;
                            break;
                        case 3:
                            ret = true;
                            break;
                        case 4:
                            ret = true;
                            break;
                        // A move passes with ret still true.
                        case 1:
                            break;
                        default:
                            MessageBox.Show("実装されていない処理です：IsResultSyoriOK");
                            break;
                    }

                    return ret;
                }
            }
            #endregion

            #region Point・Card用管理クラス
            /// <summary>
            /// Swapをしないので人工的に手に入れている。
            /// Seiryoku(int),Sisan(int),カードリスト（CardForCalc）　を持つ
            /// </summary>
            public class SeiryokuForCalc : System.IDisposable
            {
                public int SeiryokuNum = -1;
                public int Sisan;

                //これで抜いた分は人工的に作りましょう。
                public List<CardForCalc> C_Data;

                /// <summary>
                /// Copies Sisan and wraps each card that is present, has no unit set on the map and
                /// is at Time 100. CardNum keeps the card's index in the faction's C_Data, so
                /// orders built from it point back to the same card.
                /// </summary>
                public SeiryokuForCalc(int s_num)
                {
                    SeiryokuNum = s_num;
                    Sisan = GAMEDATA.S_Data[s_num].Sisan;
                    C_Data = new List<CardForCalc>();
                    CardInfo[] cards = GAMEDATA.S_Data[s_num].C_Data;

                    for (int i = 0; i < ConstParam.CARD_MAX; i++)
                    {
                        if (cards[i].Type != ConstParam.UNIT_NO && cards[i].CurNumUnitSetted == 0 && cards[i].Time == 100)
                        {
                            C_Data.Add(new CardForCalc(s_num, i, cards[i].Type));
                        }
                    }
                }

                public void End()
                {
                    for (int i = 0; i < C_Data.Count; i++)
                    {
                        C_Data[i].End();
                    }
                    Dispose();
                }

                public void Dispose()
                {

                }

                public class CardForCalc : System.IDisposable
                {

                    public int S_Num = -1;
                    public int CardNum = -1;
                    public int CardType = -1;
                    public int Cost = -1;
                    public int Power = -1;

                    public CardForCalc(int s_num, int cardnum, int type)
                    {
                        S_Num = s_num;
                        CardNum = cardnum;
                        CardType = type;

                        //この辺は管理上決めたものだからここで計算して入れます
                        Cost = (GAMEDATA.S_Data[s_num].C_Data[cardnum].Cost);
                        // Power is Attack plus HP, the key that CalcCardSetPoint sorts by.
                        // Example: Attack 5 and HP 12 give 17.
                        Power = (GAMEDATA.S_Data[s_num].C_Data[cardnum].Attack + GAMEDATA.S_Data[s_num].C_Data[cardnum].HP);
                    }
                    public void End() { Dispose(); }

                    public void Dispose()
                    {

                    }
                }
            }

            /// <summary>
            /// 基本
            /// </summary>
            public class PointForCalc : System.IDisposable
            {
                public int PointNum = -1;
                public int SeiryokuNum = -1;
                public int AttackTarget = -1;
                public int DiffenceTarget = -1;
                /// <summary>
                /// True when any scanned link leads to another faction's point.
                /// </summary>
                public bool IsEPoLinsetu;
                /// <summary>
                /// Entries for linked points. They are new objects, separate from the PoList
                /// entries for the same points.
                /// </summary>
                public List<PointForCalc> RP_My;
                public List<PointForCalc> RP_Enemy;

                public int Power_AttackSingle;
                public int Power_DiffenceSingle;

                public int Power_AttackAll;
                public int Power_DiffenceAll;

                public float AttackTarget_Rate;
                public float DiffenceTarget_Rate;

                public int Hatten;
                public int Max_Hatten;
                public int Gijyutu;
                public int Max_Gijyutu;
                public int Diffence;
                public int Max_Diffence;

                public bool IsUnitSet_Yotei;
                public bool IsNaiseiUnitSet_Yotei;

                public int UnitType;
                public CardInfo Card_Link;


                /// <summary>
                /// Snapshots one own point, its links and its single-unit strength. Own links get
                /// entries that list their own links to this faction. Other-faction links get
                /// entries that list their owner's links.
                /// </summary>
                public PointForCalc(int po_num, int seiryoku)
                {


                    IsNaiseiUnitSet_Yotei = false;
                    IsUnitSet_Yotei = false;
                    Power_AttackSingle = 0;
                    Power_AttackAll = 0;
                    Power_DiffenceSingle = 0;
                    Power_DiffenceAll = 0;

                    PointNum = po_num;
                    SeiryokuNum = seiryoku;

                    UnitType = GAMEDATA.P_Data[po_num].Card.Type;
                    Hatten = GAMEDATA.P_Data[po_num].Hatten;
                    Max_Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;
                    Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu;
                    Max_Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu_Max;
                    PointData pdata = GAMEDATA.P_Data[po_num];
                    Diffence = GAMEDATA.P_Data[po_num].Diffence;
                    Max_Diffence = GAMEDATA.P_Data[po_num].Diffence_Max;

                    RP_My = new List<PointForCalc>();
                    RP_Enemy = new List<PointForCalc>();

                    for (int i = 0; i < 4; i++)
                    {
                        int rinsetu = MD.GetInt(DDT.POINT, po_num, 2 + i);
                        // Link slots are read in order, and the scan stops at the first -1, so no
                        // slot after a -1 is looked at.
                        if (rinsetu == -1)//リンセツがなくなるまで自分と敵を保存→ここだけ見れば相性の良い場所が分かる
                        { break; }

                        if (GAMEDATA.P_Data[rinsetu].Syozoku == seiryoku)
                        {
                            RP_My.Add(new PointForCalc(rinsetu, seiryoku, true, true));
                        }
                        else
                        {

                            IsEPoLinsetu = true;
                            RP_Enemy.Add(new PointForCalc(rinsetu, GAMEDATA.P_Data[rinsetu].Syozoku, false, true));
                        }
                    }

                    // With a unit present, attack is HP + Attack and defense adds the point's
                    // Diffence. Example: HP 10, Attack 4 and Diffence 3 give attack 14 and defense
                    // 17. An empty point has attack 0 and defense equal to its Diffence. The All
                    // values equal the Single values until CalcPower runs.
                    if (pdata.Card.Type != ConstParam.UNIT_NO)
                    {
                        Power_AttackSingle = (pdata.Card.HP + pdata.Card.Attack);
                        Power_DiffenceSingle = (pdata.Card.HP + pdata.Card.Attack + pdata.Diffence);

                        //ユニットがある＞一番問題が少ない時の戦力を最初に計算する。
                        Power_AttackAll = Power_AttackSingle;
                        Power_DiffenceAll = Power_DiffenceSingle;

                    }
                    else
                    {
                        Power_AttackSingle = 0;
                        Power_DiffenceSingle = pdata.Diffence;
                        Power_AttackAll = 0;
                        Power_DiffenceAll = Power_DiffenceSingle;
                        //自分の値に合わせます
                    }
                }

                /// <summary>
                /// ここで、ＲＰリストがなくても追加すると呼び出し落ちが発生します。
                /// できるだけリストがあるときに呼び出すようにしましょう。
                /// </summary>
                public void CalcPower()
                {
                    //リンセツの味方の戦力を加味する
                    Power_AttackAll = Power_AttackSingle;
                    // Starts again from the single values, so repeated calls give the same totals.
                    // Both totals add each own link's single attack. Example: own attack 14 and
                    // defense 17 with linked attacks 6 and 0 give Power_AttackAll 20 and
                    // Power_DiffenceAll 23.
                    Power_DiffenceAll = Power_DiffenceSingle;

                    for (int i = 0; i < RP_My.Count; i++)
                    {
                        Power_AttackAll += RP_My[i].Power_AttackSingle;
                        Power_DiffenceAll += RP_My[i].Power_AttackSingle;
                    }
                }
                /// <summary>
                /// 無限ループになりません。注意して使ってください
                /// </summary>
                /// <param name="po_num"></param>
                /// <param name="seiryoku"></param>
                /// <param name="ismy"></param>
                /// <param name="isrinsetu_calc"></param>
                private PointForCalc(int po_num, int seiryoku, bool ismy, bool isrinsetu_calc)
                {

                    // Builds a linked entry. With isrinsetu_calc set, it lists that point's links
                    // to seiryoku with the flag cleared, so nesting stops two levels below a
                    // PoList entry. RP_Enemy is never created here and stays null, which End
                    // checks for; Hantei, which reads RP_Enemy, cannot run on these entries.
                    Power_AttackSingle = 0;
                    Power_AttackAll = 0;
                    Power_DiffenceSingle = 0;
                    Power_DiffenceAll = 0;

                    PointNum = po_num;
                    SeiryokuNum = seiryoku;

                    UnitType = GAMEDATA.P_Data[po_num].Card.Type;
                    Hatten = GAMEDATA.P_Data[po_num].Hatten;
                    Max_Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;
                    Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu;
                    Max_Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu_Max;
                    Diffence = GAMEDATA.P_Data[po_num].Diffence;
                    Max_Diffence = GAMEDATA.P_Data[po_num].Diffence_Max;
                    PointData pdata = GAMEDATA.P_Data[po_num];
                    RP_My = new List<PointForCalc>();

                    if (isrinsetu_calc)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            int rinsetu = MD.GetInt(DDT.POINT, po_num, 2 + i);
                            if (rinsetu == -1)//リンセツがなくなるまで自分と敵を保存→ここだけ見れば相性の良い場所が分かる
                            { break; }

                            if (GAMEDATA.P_Data[rinsetu].Syozoku == seiryoku)
                            {
                                RP_My.Add(new PointForCalc(rinsetu, seiryoku, true, false));
                            }
                            else
                            {

                                IsEPoLinsetu = true;
                            }
                        }
                    }

                    // Same strength formulas as the public constructor. The All values keep the
                    // Single values, because CalcPower is only called on PoList entries.
                    if (pdata.Card.Type != ConstParam.UNIT_NO)
                    {
                        Power_AttackSingle = (pdata.Card.HP + pdata.Card.Attack);
                        Power_DiffenceSingle = (pdata.Card.HP + pdata.Card.Attack + pdata.Diffence);
                        //味方はスルーして計算の中に混ぜてしまう。
                        Power_AttackAll = Power_AttackSingle;
                        Power_DiffenceAll = Power_DiffenceSingle;
                        return;
                    }
                    Power_AttackSingle = 0;
                    Power_DiffenceSingle = (pdata.Diffence);
                    //攻撃
                    Power_AttackAll = Power_AttackSingle;
                    Power_DiffenceAll = Power_DiffenceSingle;
                }

                /// <summary>
                /// Picks the best attack target and the worst threat among enemy links. A target
                /// needs the enemy's defense to be within our total attack; its rate is our attack
                /// / enemy defense, or our attack when that defense is 0, and the highest rate
                /// wins. A threat needs the enemy's attack to reach our total defense, rated the
                /// other way round. Enemy entries carry single-unit values only. Example: our 20
                /// attack and 23 defense against an enemy with defense 10 and attack 25 give a
                /// target rate of 2.0 and a threat rate near 1.09.
                /// </summary>
                public void Hantei()
                {
                    for (int i = 0; i < RP_Enemy.Count; i++)
                    {
                        //Ａ：勝てる
                        if (RP_Enemy[i].Power_DiffenceAll <= Power_AttackAll)
                        {

                            int target_num = RP_Enemy[i].PointNum;
                            //敵戦力の割合(敵戦力＝０では、無しの値から差を増やす)
                            float rate = 0;
                            if (RP_Enemy[i].Power_DiffenceAll != 0)
                            {
                                rate = (float)Power_AttackAll / RP_Enemy[i].Power_DiffenceAll;
                            }
                            else
                            {
                                rate = Power_AttackAll;
                            }

                            if (AttackTarget == -1)
                            {
                                AttackTarget = target_num;
                                AttackTarget_Rate = rate;
                            }
                            else if (AttackTarget_Rate < rate)
                            {
                                AttackTarget = target_num;
                                AttackTarget_Rate = rate;
                            }
                        }
                        //Ｂ：負ける
                        if (RP_Enemy[i].Power_AttackAll >= Power_DiffenceAll)
                        {
                            int target_num = RP_Enemy[i].PointNum;
                            float rate = 0;
                            if (Power_DiffenceAll != 0)
                            {

                                rate = (float)RP_Enemy[i].Power_AttackAll / Power_DiffenceAll;
                            }
                            else
                            {
                                rate = RP_Enemy[i].Power_AttackAll;
                            }


                            if (DiffenceTarget == -1)
                            {
                                DiffenceTarget = target_num;
                                DiffenceTarget_Rate = rate;
                            }
                            else if (DiffenceTarget_Rate < rate)
                            {
                                DiffenceTarget = target_num;
                                DiffenceTarget_Rate = rate;
                            }

                        }
                        //Ｃ：勝負数　ユニットを守るために攻撃を仕掛けたり、ユニットを守る
                        //相手リンセツ策敵の攻撃値　くらべて
                        else
                        {
                            // When a neighbor is no threat and this point is empty, the first
                            // enemy link is recorded as the defense target at rate 0.1. An empty
                            // point with any enemy link therefore ends up with a defense target
                            // either way.
                            if (Power_AttackSingle == 0 && RP_Enemy.Count != 0)
                            {
                                DiffenceTarget = RP_Enemy[0].PointNum;
                                DiffenceTarget_Rate = (float)0.1;
                            }
                        }
                    }
                }

                /// <summary>
                /// Ends the nested entries first and then empties both lists. The null checks
                /// matter because linked entries have no RP_Enemy.
                /// </summary>
                public void End()
                {
                    if (RP_My != null)
                    {
                        for (int i = 0; i < RP_My.Count; i++)
                        {
                            RP_My[i].End();
                        }
                        RP_My.Clear();
                    }
                    if (RP_Enemy != null)
                    {
                        for (int i = 0; i < RP_Enemy.Count; i++)
                        {
                            RP_Enemy[i].End();
                        }
                        RP_Enemy.Clear();
                    }
                    Dispose();
                }

                public void Dispose()
                {

                }
            }   //COREEND

            #endregion
        }
        #endregion
    }   //COREEND
    #endregion
}
