/*
 * Bundles the state of the computer's turn: the faction and point being handled, a step counter
 * for each message sequence, work lists, and skip and loop flags. Two nested helpers sit inside
 * it. ThinkingData holds the AI's per-point flags, sized to the number of points. AttackData's
 * CalcCombat works out the damage for one attack and bumps the battle counters in GAMEDATA.
 * SetMovetoData_Point turns two points into a clamped map scroll, stored in MoveToData and read
 * back with GetMoveToData, while FuncBeforeLoop resets the per-pass flags and reads mouse and key
 * input to set skipping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
        //---------------------------
        /// <summary>
        /// パソコンのターンのデータ
        /// </summary>
        public class ENEMYTURNSET
        {
                //ターンモード
                public ENEMYTURNMODE Mode = ENEMYTURNMODE.NOTENEMYTURN;

                //選んだ勢力の数値
                public int CurSeiryoku = -1;
                public int CurPointListNum;

                //スキップ
                public bool IsSyunsoku;

                //バトルメッセージ用
                public E_MES CurMessageSyoriNum = E_MES.ATTACK_0;

                //次メッセージ用
                public L_MES CurLastMessageSyoriNum = L_MES.GETUNIT_1;

                //ユニット配置用
                public UnitSet_MES CurUnitSetSyoriNum = UnitSet_MES.MAPMOVE_0;

                //エンディング用
                public Ending_MES CurEndingSyoriNum = Ending_MES.MES_1;

                //ゲームオーバー用
                public GO_MES CurGameOverSyoriNum = GO_MES.MES_1;

                //AIを思考させるやつ
                public ThinkingData ThinkData;

                /// <summary>
                /// Always holds four entries; the constructor replaces each null with an empty
                /// string, so readers need no null checks.
                /// </summary>
                public string[] NaiseiKekkaMessage = new string[4];

                /// <summary>
                /// Map scroll target. It is private, so it changes only through the SetMoveToData
                /// overloads, and as a struct it is copied in and out.
                /// </summary>
                private Point MoveToData = new Point(0, 0);
                public List<CardInfo> DoubleSetCardNum = new List<CardInfo>();
                public List<int> DoubleSetCardPointNum = new List<int>();

                /// <summary>
                /// Created once in the constructor and reused; CalcCombat resets it at the start of
                /// every call.
                /// </summary>
                public AttackData A_Data;

                public bool IsAutoDamageEnd = false;
                public float AutoTimer;
                public bool IsSkip = false;
                public bool IsSkip_LEFT = false;
                public bool IsLoop = true;
                /// <summary>
                /// FuncBeforeLoop refreshes this to the current mode on every call.
                /// </summary>
                public GAMEMODE NextGameMode = GAMEMODE.ML_MAIN;

                public int SetCardNum = -1, SetCardPointNum = -1;
                public List<int> NaiseiUpPoint = new List<int>();
                public int EndingMojiAlpha = 0;
                public float UnitSetAlpha = 0;

                public int SetEventNum = -1;
                public string Message = "", TempMessage = "";

                public List<int> UnitLevelUp = new List<int>();
                public List<CardInfo> UnitLevelUpStatus_Before = new List<CardInfo>();
                public List<CardInfo> UnitLevelUpStatus_After = new List<CardInfo>();

                public List<int> Dokuritu_UnitSetPointNum = new List<int>();
                public List<CARDTYPE> Dokuritu_UnitType = new List<CARDTYPE>();

                public int EventTex_Init = -1;
                public int NumEventGraph = -1;

                public float TimerForUnitGet = -1;

                /// <summary>
                /// ThinkData starts null and must be built with a point count before anything reads
                /// it.
                /// </summary>
                public ENEMYTURNSET()
                {
                        this.ThinkData = null;
                        this.A_Data = new AttackData();
			
                        for (int i = 0; i < NaiseiKekkaMessage.Length; i++)
                        {
                                this.NaiseiKekkaMessage[i] = "";
                        }
                }
		
                //---------------------------
                /// <summary>
                /// マップ移動データをPointを管理して算出
                /// </summary>
                /// <param name="po1"></param>
                /// <param name="po2"></param>
                public void SetMovetoData_Point(int po1, int po2)
                {
                        // Takes the midpoint of the two points' X values with integer division,
                        // negates it and adds 300; Y does the same with 200. Example: X values of
                        // 400 and 601 give 1001/2 = 500, so s1 = -500 + 300 = -200. Y values of
                        // 100 and 200 give 150, so s2 = 50, which the checks below clamp to 0.
                        int s1 = -((MD.GetInt(DDT.POINT, po1, (int)DPOINT.X) + MD.GetInt(DDT.POINT, po2, (int)DPOINT.X)) / 2) + 300;
                        int s2 = -((MD.GetInt(DDT.POINT, po1, (int)DPOINT.Y) + MD.GetInt(DDT.POINT, po2, (int)DPOINT.Y)) / 2) + 200;

                        // Keeps X within -384..0 and Y within -544..0. Example: a midpoint X of
                        // 900 gives -600, which is clamped to -384. The two ranges do not overlap,
                        // so the order of the checks does not matter.
                        if (s1 >= 0)
                        {
                                s1 = 0;
                        }

                        if (s2 >= 0)
                        {
                                s2 = 0;
                        }

                        if (s1 <= -384)
                        {
                                s1 = -384;
                        }

                        if (s2 <= -544)
                        {
                                s2 = -544;
                        }

                        SetMoveToData(s1, s2);
                }

                /// <summary>
                /// マップ移動データをセット
                /// </summary>
                /// <param name="x"></param>
                /// <param name="y"></param>
                public void SetMoveToData(int x, int y)
                {
                        this.MoveToData.X = x;
                        this.MoveToData.Y = y;
                }

                //データセット用
                public void SetMoveToData(Point po)
                {
						// Stores a copy of the Point, so later changes to the caller's variable do
						// not reach this field.
						this.MoveToData = po;
                }

                //---------------------------
                /// <summary>
                /// マップ移動データを取得
                /// </summary>
                /// <returns></returns>
                public Point GetMoveToData()//データ取得用
                {
						// Returns a copy, so changing the result does not move the stored target;
						// use SetMoveToData for that.
						return this.MoveToData;
                }

                /// <summary>
                /// ループ前の準備
                /// 現在のゲームモードを次のゲームモードにセットし、スキップ状態を更新する
                /// </summary>
                public void FuncBeforeLoop()
                {
                        // IsLoop and NextGameMode are reset on every call, so each pass starts
                        // from these values and any change must come after this call.
                        this.IsLoop = true;
                        this.NextGameMode = CL7G.GetGameMode();
                        // IsSkip_LEFT is cleared on both paths. A left-click clears skipping.
                        // Otherwise skipping holds only while the cancel key reads ON, so
                        // releasing the key ends the skip on the next call. The flag written is
                        // the one on GAMEDATA.E_TurnData, not this instance's IsSkip.
                        if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                        {
                                this.IsSkip_LEFT = false;
                                GAMEDATA.E_TurnData.IsSkip = false;
                        }
                        else
                        {
                                this.IsSkip_LEFT = false;
                                if (GV.P_Input.GetKeybordData(KEYBOARDDATA.CANCEL, false) == BUTTONSTATUS.ON)//L1ボタンの代わりにXキー
                                {
                                        GAMEDATA.E_TurnData.IsSkip = true;
                                }
                                else {
                                        GAMEDATA.E_TurnData.IsSkip = false;
                                }
                        }

                }
                //---------------------
                /// <summary>
                /// AIが思考する時に使うデータ
                /// </summary>
                public class ThinkingData : IDisposable
                {
                        /// <summary>
                        /// After construction, this list and IsEnemyPointRinsetu both hold exactly
                        /// pointlistnum entries, so they share indices.
                        /// </summary>
                        public List<bool> IsOnCard;
                        public List<bool> IsEnemyPointRinsetu;
                        public List<ThinkData_Point> CheckPoint;
                        //--------------------------------------
                        //おBjectが在るかどうかを調べる
                        //コンストラクタ、エリア数に合わせて
                        //IsOnCard[エリアナンバー]でアクセスできる
                        public ThinkingData(int pointlistnum)
                        {
                                // Sets both capacity and contents to pointlistnum entries, each
                                // false. With 0 the lists are empty, and any index throws.
                                this.IsOnCard = new List<bool>(pointlistnum);
                                this.IsEnemyPointRinsetu = new List<bool>(pointlistnum);
                                for (int i = 0; i < pointlistnum; i++)
                                {
                                        this.IsOnCard.Add(false);
                                        this.IsEnemyPointRinsetu.Add(false);
                                }
                                this.CheckPoint = new List<ThinkData_Point>();
                        }
                        //--------------------------------------
                        //終了、破棄用
                        public void End()
                        {
                                // After End the lists are empty, so reading any index throws
                                // ArgumentOutOfRangeException until a new ThinkingData is built.
                                this.IsOnCard.Clear();
                                this.IsEnemyPointRinsetu.Clear();
                                this.CheckPoint.Clear();
                                this.Dispose();
                        }
                        //これをしないとエラー
                        public void Dispose()
                        {
                        }
                        //--------------------------------------
                        //クラス
                        public class ThinkData_Point
                        {
                                /// <summary>
                                /// PointNum, LinkPointNum and CardPower start at -1;
                                /// LinkPointCardPower starts at 0.
                                /// </summary>
                                public int PointNum = -1;
                                public int LinkPointNum = -1;
                                public int CardPower = -1;
                                public int LinkPointCardPower;
                                //--------------------------------------
                                ///カード情報からカードの強さを算出
                                public int CalcCardPower(int pointnum)
                                {
                                        // Ignores this object's fields. It reads the card at the
                                        // given point in GAMEDATA.P_Data and returns that card's
                                        // own result without storing it.
                                        return GAMEDATA.P_Data[pointnum].Card.CalcCardPower();
                                }
                        }
                }
                //-----------------------
                /// <summary>
                /// 攻撃する際に色々差し引いて最終ダメージを算出する構造体
                /// </summary>
                public class AttackData
                {
                        public int From_PointNum = -1;
                        public int To_PointNum = -1;
                        public int From_Damage = -1;
                        public int To_Damage = -1;
                        public int To_PointDamage;
                        /// <summary>
                        /// IsPointClear can only be set when the target holds no unit; IsKansetu
                        /// and IsKonran only when it holds one.
                        /// </summary>
                        public bool IsPointClear;
                        public bool IsKansetu;
                        public bool IsKonran;

                        public AttackData()
                        {
                        }

                        //---------------------------
                        /// <summary>
                        /// 戦闘データのリセット
                        /// </summary>
                        public void Reset()
                        {
                                // To_PointDamage goes back to 0 rather than -1, so an attack on a
                                // unit leaves point damage at 0.
                                this.From_PointNum = -1;
                                this.To_PointNum = -1;
                                this.From_Damage = -1;
                                this.To_Damage = -1;
                                this.To_PointDamage = 0;
                                this.IsPointClear = false;
                                this.IsKansetu = false;
                                this.IsKonran = false;//混乱
                        }

                        /// <summary>
                        ///ダメージ計算の本体
                        /// </summary>
                        /// <param name="from_ponum"></param>
                        /// <param name="to_ponum"></param>
                        public void CalcCombat(int from_ponum, int to_ponum)
                        {
                                // Reset first, so flags from the previous attack, such as
                                // IsPointClear, cannot carry over; on the no-unit path To_Damage
                                // stays -1 from here. HP is only read, never written. The GAMEDATA
                                // counters UnitAttack and UnitAttacked are bumped from the
                                // predicted HP, and only when the player owns the attacking or the
                                // target point.
                                this.Reset();
                                this.From_PointNum = from_ponum;
                                this.To_PointNum = to_ponum;

                                CardInfo p_frompoint_card = GAMEDATA.P_Data[from_ponum].Card;
                                CardInfo p_topoint_card = GAMEDATA.P_Data[to_ponum].Card;

                                // A target type other than CARDTYPE.NO takes the unit-combat
                                // branch; NO takes the point-attack branch.
                                if (p_topoint_card.Type != CARDTYPE.NO)
                                {
                                        // The checks run in order and the first match wins: the
                                        // attacker type's KANSETU flag, then attacker status
                                        // KYOUKOU, then type GENJYUTUSI, then target status
                                        // KONRAN. So a KANSETU unit in KYOUKOU status still deals
                                        // single damage and takes none back.
                                        if (MD.GetInt(DDT.UNIT, (int)p_frompoint_card.Type, (int)DUNIT.KANSETU) == 1)
                                        {
                                                    this.To_Damage = (p_frompoint_card.Attack + p_frompoint_card.AttackPlus);
                                                    this.From_Damage = 0;
                                                    this.IsKansetu = true;
                                        }
                                        else if (p_frompoint_card.Status == CardInfo.UnitStatus.KYOUKOU)//クリティカル判定
                                        {
                                                if (p_topoint_card.Status == CardInfo.UnitStatus.KONRAN)//敵混乱判定
                                                {
                                                        this.To_Damage = (p_frompoint_card.Attack + p_frompoint_card.AttackPlus) * 2;
                                                        this.From_Damage = 0;
                                                }
                                                else
                                                {
                                                        // Example: Attack 5 plus AttackPlus 1 gives
                                                        // To_Damage 12. Against a target not in KONRAN with
                                                        // Deffence 3 and DeffencePlus 1, From_Damage is 4.
                                                        this.To_Damage = (p_frompoint_card.Attack + p_frompoint_card.AttackPlus) * 2;
                                                        this.From_Damage = p_topoint_card.Deffence + p_topoint_card.DeffencePlus;
                                                }
                                        }
                                        else if (p_frompoint_card.Type == CARDTYPE.GENJYUTUSI)//幻術士
                                        {
                                                // CalcCombat only sets IsKonran here; it changes no
                                                // card status itself.
                                                if (Jalvirix.JalvirixFunc.GetRandomNum(0, 10) < 5)//5割で敵を混乱させる
                                                {
                                                        this.IsKonran = true;
                                                        this.To_Damage = p_frompoint_card.Attack + p_frompoint_card.AttackPlus;
                                                        this.From_Damage = 0;
                                                }
                                                else
                                                {
                                                        this.To_Damage = p_frompoint_card.Attack + p_frompoint_card.AttackPlus;
                                                        this.From_Damage = p_topoint_card.Deffence + p_topoint_card.DeffencePlus;
                                                }
                                        }
                                        else if (p_topoint_card.Status == CardInfo.UnitStatus.KONRAN)//敵混乱判定その２
                                        {
                                                // A target in KONRAN returns no damage to any
                                                // attacker that reaches this check.
                                                this.To_Damage = p_frompoint_card.Attack + p_frompoint_card.AttackPlus;
                                                this.From_Damage = 0;
                                        }
                                        else
                                        {
                                                this.To_Damage = p_frompoint_card.Attack + p_frompoint_card.AttackPlus;
                                                // To_Damage is the attacker's full attack with no
                                                // defense taken off, and From_Damage is the target's
                                                // full defense total.
                                                this.From_Damage = p_topoint_card.Deffence + p_topoint_card.DeffencePlus;
                                        }
                                }
                                else
                                {
                                        // KANSETU is checked before BREAK, so a type with both
                                        // flags gets From_Damage 8 here but To_PointDamage 3
                                        // below.
                                        if (MD.GetInt(DDT.UNIT, (int)p_frompoint_card.Type, (int)DUNIT.KANSETU) == 1)
                                        {
                                                this.From_Damage = 8;
                                        }
                                        else if (MD.GetInt(DDT.UNIT, (int)p_frompoint_card.Type, (int)DUNIT.BREAK) == 1)
                                        {
                                                this.From_Damage = 0;
                                        }
                                        else
                                        {
                                                this.From_Damage = 4;
                                        }

                                        if (MD.GetInt(DDT.UNIT, (int)p_frompoint_card.Type, (int)DUNIT.BREAK) == 1)
                                        {
                                                // BREAK raises the point damage from 1 to 3.
                                                this.To_PointDamage = 3;
                                        }
                                        else
                                        {
                                                this.To_PointDamage = 1;
                                        }

                                        // The point falls only when its Diffence is at most the
                                        // point damage and the attacker would survive. Example: a
                                        // BREAK attacker with HP 5 takes 0 and deals 3, so it
                                        // clears a point with Diffence 3. A plain attacker with HP
                                        // 4 takes 4, leaving 0, so it clears nothing even against
                                        // Diffence 1.
                                        if (GAMEDATA.P_Data[to_ponum].Diffence <= this.To_PointDamage &&
                                            p_frompoint_card.HP - this.From_Damage > 0)
                                        {
                                                this.IsPointClear = true;
                                        }
                                }
                                //---------------------------------
                                //バトルログ用処理
                                //---------------------------------
                                if (GAMEDATA.P_Data[from_ponum].Syozoku == GAMEDATA.PlayerSyozoku)//攻撃をしている側がプレイヤー
                                {
                                        //------------
                                        if (p_topoint_card.Type != CARDTYPE.NO && p_topoint_card.HP - this.To_Damage <= 0)
                                        {
                                                //敵ユニットを倒した
                                                GAMEDATA.UnitAttack++;
                                        }
                                        //------------
                                        if (p_frompoint_card.HP - this.From_Damage <= 0)
                                        {
                                                //自軍のユニットがやられた
                                                GAMEDATA.UnitAttacked++;
                                        }
                                        //------------
                                }
                                else if (GAMEDATA.P_Data[to_ponum].Syozoku == GAMEDATA.PlayerSyozoku)
                                {
                                        //------------
                                        if (p_topoint_card.Type != CARDTYPE.NO && p_topoint_card.HP - this.To_Damage <= 0)
                                        {
                                                //自軍のユニットがやられた
                                                GAMEDATA.UnitAttacked++;
                                        }
                                        //------------
                                        if (p_frompoint_card.HP - this.From_Damage <= 0)
                                        {
                                                //攻撃してきた敵ユニットを倒した
                                                GAMEDATA.UnitAttack++;
                                        }
                                        //------------
                                }
                        }
                }
                //--------------------------
                /// <summary>
                /// バトルメッセージ用の列挙型
                /// </summary>
                public enum E_MES
                {
                        /// <summary>
                        /// Values count from 0 whatever the numeric suffixes in the names say:
                        /// ATTACK_NOTPLAYER_1_1 is 2 and UNIT_CONBAT_3 is 3.
                        /// </summary>
                        ATTACK_0,//攻撃モードなら
                        ATTACK_NOTPLAYER_1,
			ATTACK_NOTPLAYER_1_1,
                        UNIT_CONBAT_3,
                        UNIT_CONBAT_NOTPLAYER_3_1,
                        UNIT_CONBAT_3_1,
                        UNIT_CONBAT_NOTPLAYER_3_2,
                        UNIT_TETTAI_4,
                        POINT_COMBAT_5,
                        POINT_CONBAT_NOTPLAYER_5_1,
                        POINT_CONBAT_NOTPLAYER_TETTAI_5_2,
                        SENKYO_6,
                        SENKYO_NOTPLAYER_6_1,
                        POINT_UNITTETTAI_7,
                }
                //-----------------------
                /// <summary>
                /// 次ターンメッセージ用の列挙型
                /// </summary>
                public enum L_MES
                {
                        /// <summary>
                        /// GETUNIT_1 has the value 0 and is where CurLastMessageSyoriNum starts.
                        /// </summary>
                        GETUNIT_1,
                        EVENT_2,
                        NAISEI_KEKKA_3,
                        NEXTYOURTURN_4,
                        YOURTURN_5
                }
                //-----------------------
                /// <summary>
                /// ユニット配置メッセージ用の列挙型
                /// </summary>
                public enum UnitSet_MES
                {
                        MAPMOVE_0,
                        POINTBLINK_1,
                        UNITFADEIN_2
                }
                //-----------------------
                /// <summary>
                /// エンディングメッセージ用の列挙型
                /// </summary>
                public enum Ending_MES
                {
                        /// <summary>
                        /// MES_1 has the value 0 and is where CurEndingSyoriNum starts.
                        /// </summary>
                        MES_1,
                        MES_2,
                        ENDING_3,
                        LAST_4
                }
                //---------------------------
                //ゲームオーバー
                public enum GO_MES
                {
                        /// <summary>
                        /// CurGameOverSyoriNum starts at MES_1, whose value is 1, not at WAIT_0.
                        /// </summary>
                        WAIT_0,
                        MES_1,
                        GAMEOVER_2,
                        LAST_3
                }
        }
}
