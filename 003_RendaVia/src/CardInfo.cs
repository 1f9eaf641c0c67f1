/*
 * Holds one unit card's stats and its game state. The SetData overloads fill a card from explicit
 * values, from another card, or from the MD values for a type. LevelSet scales HP_Max and Heal by
 * level, and AddAttack turns HP above the type's base HP into an attack or defence bonus.
 * StatusCalc runs once per call for the point po_num: it may clear, roll or keep a UnitStatus, and
 * it shows or deletes the matching moji through CL7G.MojiController. Types 23 and 24 lose HP on
 * each call and finally become an empty slot through ToNoUnit.
 */
using System;
using Jalvirix;

namespace RendaVia
{
    public class CardInfo
    {
        /// <summary>
        /// StatusCalc only ever sets KYOUKOU, ISSEN and TEPPEKI, and TEPPEKI is the only state it
        /// keeps from one call to the next unless allreset is true.
        /// </summary>
        public enum UnitStatus
        {
            NORMAL = 0,
            KONRAN,
            KYOUKOU,
            SYUNSOKU,
            ISSEN,
            TEPPEKI,
            RAIKOU
        }

        /// <summary>
        /// カード種別
        /// </summary>
        public int Type;

        /// <summary>
        /// HP,HPMax
        /// </summary>
        public int HP, HP_Max;

        /// <summary>
        /// 防御力,攻撃力
        /// </summary>
        public int Life, Aggressive;
        /// <summary>
        /// Attack and Deffence stay at 3 after the constructor until a SetData overload or ToNoUnit
        /// overwrites them.
        /// </summary>
        public int Attack = 3, Deffence = 3;

        /// <summary>
        /// コスト
        /// </summary>
        public int Cost;

        /// <summary>
        /// 回復度
        /// </summary>
        public int Heal;

        /// <summary>
        /// 開拓度
        /// </summary>
        public int Kaitaku;

        /// <summary>
        /// 破壊度
        /// </summary>
        public int Shot;

        /// <summary>
        /// 防戦度
        /// </summary>
        public int Bougai;

        /// <summary>
        /// 強襲度
        /// </summary>
        public int Kyousyuu;

        /// <summary>
        /// 破壊度
        /// </summary>
        public int Break;

        /// <summary>
        /// 支援度
        /// </summary>
        public int Support;

        /// <summary>
        /// ターン終了したかどうか
        /// </summary>
        public bool IsTurnEnd;

        /// <summary>
        /// 特殊なステータスフラグ
        /// 0:Nomal 1:Konran 2:kyoukou 3:syunsoku 4:issen 5:teppeki 6:raikou
        /// </summary>
        public UnitStatus Status;

        /// <summary>
        /// 強化レベル
        /// </summary>
        public int Kyouka;

        /// <summary>
        /// 経験値
        /// </summary>
        public int Exp;

        /// <summary>
        /// 技術
        /// </summary>
        public int Gijyutu;

        /// <summary>
        /// 可変型時間
        /// </summary>
        public int Time;
        /// <summary>
        /// ユニットリストのなかで当カードは何番目のカードか
        /// </summary>
        public int CurNumUnitSetted;
        /// <summary>
        /// カードリストのなかで当ユニットは何番目のユニットか
        /// </summary>
        public int BaseCardListNum = -3;

        /// <summary>
        /// 配置の際の強化レベル
        /// </summary>
        public int SetLevel;
        /// <summary>
        /// 補正値(可変型で使用)
        /// </summary>
        public int Hosei;

        /// <summary>
        /// 引数のサイズのユニットデータを生成
        /// </summary>
        public CardInfo(int type, int num_unitset, int time,int hosei)
        {
            // Only type, time, unit-set count and hosei are set here, so HP stays 0 and
            // BaseCardListNum stays -3 until SetData or ToNoUnit runs.
            this.Type = type;
            this.Time = time;
            this.CurNumUnitSetted = num_unitset;
            this.Hosei = hosei;
        }

        public void SetData(int type,int maxhp,int hp,int attack,int deffence,int heal,int kaitaku,int bougai, int kyousyuu,int hakai, int aggressive,int cost, int level, int exp,int time,int settedunitnum,int cardlistnum,int setlevel,int kyouka_hosei)
        {
            this.Type = type;
            // HP_Max takes maxhp while HP ends at hp, so a damaged unit keeps its current HP below
            // the maximum.
            this.HP = maxhp;
            this.HP_Max = maxhp;
            this.HP = hp;
            this.Attack = attack;
            this.Deffence = deffence;
            this.Heal = heal;
            this.Kaitaku = kaitaku;
            this.Bougai = bougai;
            this.Kyousyuu = kyousyuu;
            this.Break = hakai;
            this.Aggressive = aggressive;
            this.Cost = cost;
            this.SetLevel = level;
            this.Exp = exp;
            this.Status = UnitStatus.NORMAL;
            this.Time = time;
            this.CurNumUnitSetted = settedunitnum;
            this.BaseCardListNum = cardlistnum;
            this.SetLevel = setlevel;
            this.Kyouka = kyouka_hosei;
            // The MD base value is scaled by 1 + SetLevel * 0.5 and truncated, e.g. base 10 at set
            // level 1 gives (int)15.0 = 15, and at level 2 gives 20.
            this.Gijyutu = (int)(MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.GIJYUTU) * (1+this.SetLevel*0.5f));
        }
        public void SetData(int type, int maxhp,  int attack, int deffence, int heal, int kaitaku, int bougai, int kyousyuu, int hakai, int aggressive, int cost, int level, int exp, UnitStatus status)
        {
            // HP starts full at maxhp, and Time, CurNumUnitSetted, BaseCardListNum, Kyouka,
            // Support and IsTurnEnd keep their earlier values.
            this.Type = type;
            this.HP = maxhp;
            this.HP_Max = maxhp;
            this.Attack = attack;
            this.Deffence = deffence;
            this.Heal = heal;
            this.Kaitaku = kaitaku;
            this.Bougai = bougai;
            this.Kyousyuu = kyousyuu;
            this.Break = hakai;
            this.Aggressive = aggressive;
            this.Cost = cost;
            this.SetLevel = level;
            this.Exp = exp;
            this.Status = status;
            // Integer scaling by 1 + SetLevel, e.g. base 10 at level 2 gives 30.
            this.Gijyutu = MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.GIJYUTU) * (1 + this.SetLevel);
        }

        public void SetData(CardInfo ci)
        {
            // Copies another card field by field, but Support is reset to 0, Hosei is not copied,
            // and Gijyutu is computed again from Type and SetLevel rather than taken from ci.
            this.Type = ci.Type;
            this.HP = ci.HP;
            this.HP_Max = ci.HP_Max;
            this.Attack = ci.Attack;
            this.Deffence = ci.Deffence;
            this.Aggressive = ci.Aggressive;
            this.Heal = ci.Heal;
            this.Kaitaku = ci.Kaitaku;
            this.Bougai = ci.Bougai;
            this.Kyousyuu = ci.Kyousyuu;
            this.Break = ci.Break;
            this.Cost = ci.Cost;
            this.SetLevel = ci.SetLevel;
            this.Exp = ci.Exp;
            this.Status = ci.Status;
            this.Support = 0;
            this.Time = ci.Time;
            this.CurNumUnitSetted = ci.CurNumUnitSetted;
            this.BaseCardListNum = ci.BaseCardListNum;
            this.SetLevel = ci.SetLevel;
            this.Kyouka = ci.Kyouka;
            this.IsTurnEnd = ci.IsTurnEnd;
            this.Gijyutu = MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.GIJYUTU) * (1 + this.SetLevel);
        }

        /// <summary>
        /// typeからユニットデータを生成
        /// </summary>
        public void SetData(int type)
        {
            this.Type = type;
            // HP starts full. Aggressive, SetLevel, Exp, Time, CurNumUnitSetted and
            // BaseCardListNum keep their earlier values.
            this.HP = MD.GetInt(DDT.UNIT, type, (int)DUNIT.HP);
            this.HP_Max = MD.GetInt(DDT.UNIT, type, (int)DUNIT.HP);
            this.Attack = MD.GetInt(DDT.UNIT, type, (int)DUNIT.ATTACK);
            this.Deffence = MD.GetInt(DDT.UNIT, type, (int)DUNIT.DEFFENCE);
            // Heal is a percentage of HP_Max, multiplied before the integer division, e.g. a HEAL
            // of 10 with HP_Max 250 gives 2500 / 100 = 25.
            this.Heal = MD.GetInt(DDT.UNIT, Type, (int)DUNIT.HEAL) * this.HP_Max / 100;
            this.Kaitaku = MD.GetInt(DDT.UNIT, type, (int)DUNIT.KAITAKU);
            this.Bougai = MD.GetInt(DDT.UNIT, type, (int)DUNIT.BOUGAI);
            this.Kyousyuu = MD.GetInt(DDT.UNIT, type, (int)DUNIT.KYOUSYUU);
            this.Break = MD.GetInt(DDT.UNIT, type, (int)DUNIT.BREAK);
            this.Cost = MD.GetInt(DDT.UNIT, type, (int)DUNIT.COST);
            this.Status = UnitStatus.NORMAL;
            this.Support = 0;

            // Uses whatever SetLevel already holds, because this overload never sets it.
            this.Gijyutu = MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.GIJYUTU) * (1 + this.SetLevel);
        }

        public void LevelSet(int level)
        {
            //Hp増加分
            float rate = 0.8f + (0.2f * level);
            // rate grows by 0.2 per level, so level 1 gives 1.0 and level 3 gives 1.4, e.g. base
            // HP 200 becomes 280 and a HEAL of 10 becomes Heal 28.
            SetLevel = level;
            // Level 0 takes the unscaled base HP rather than rate 0.8 and leaves Heal unchanged.
            // Both branches refill HP to the new HP_Max, and Attack and Deffence are untouched.
            if (level != 0)
            {
                this.HP_Max = (int)(MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.HP) * rate);
                this.Heal = MD.GetInt(DDT.UNIT, Type, (int)DUNIT.HEAL) * this.HP_Max / 100;
                this.HP = this.HP_Max;
            }
            else
            {
                this.HP_Max = MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.HP);
                this.HP = this.HP_Max;
            }
        }

        /// <summary>
        /// 攻撃力、防御力への上昇プラス値
        /// </summary>
        /// <param name="isattack">処理を行うのがattackかどうか</param>
        public int AddAttack(bool isattack)
        {
            int ret = 0;
            // The bonus ratio is how far current HP exceeds the type's base HP, e.g. base 200 and
            // HP 280 give 0.4, so Attack 50 yields (int)20.0 / 2 = 10.
            float hp_rate = (float)(this.HP - MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.HP)) / (float)MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.HP);
            if (isattack)
            {
                ret = (int)((float)this.Attack * hp_rate)/2;                    
            }
            else
            {
                ret = (int)((float)this.Deffence * hp_rate)/2;
            }
            // HP at or below base HP gives a ratio of zero or less, and this clamp keeps the bonus
            // from going negative.
            if (ret < 0) ret = 0;
            return ret;
        }

        public void StatusCalc(bool allreset,int po_num)
        {
            //拡大パラメータによって復帰まで時間が掛かる
            //ここで拡大度をベースにしない理由は拡大度はゲームバランス上変更の可能性が高いから
            if (GAMEDATA.P_Data[po_num].Card.Status == UnitStatus.KONRAN)
            {
                if (Jalvirix.JalvirixFunc.GetRandomNum(0, 10) > 4)
                {
                    return;
                }
            }

            // Every state other than TEPPEKI is cleared on each call, and its moji is deleted
            // before any new state is rolled, so a fresh roll replaces the old state.
            if (this.Status != CardInfo.UnitStatus.TEPPEKI)
            {
                this.Status = UnitStatus.NORMAL; //状態をNormalに戻す
                CL7G.MojiController.DeleteMoji(po_num);
            }

            // allreset also clears TEPPEKI, which the step above keeps.
            if (allreset == true)
            {
                this.Status = UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(po_num);
            }

            // Whether the type has a nonzero KYOUSYUU value picks between the two groups of rolls.
            // Types 11 and 9 can roll KYOUKOU with thresholds 6 and 8, and other types in that
            // group get no state.
            if (0 != MD.GetInt(DDT.UNIT, this.Type, (int)DUNIT.KYOUSYUU))
            {
                if (this.Type == 11)
                {
                    //微量の確率で強襲状態に突入
                    if (Jalvirix.JalvirixFunc.GetRandomNum(0, 10) >= 6)
                    {
                        this.Status = UnitStatus.KYOUKOU;
                        CL7G.MojiController.SetMoji(1, po_num);
                    } 
                }
                if (this.Type == 9)
                {
                    //微量の確率で強襲状態に突入
                    if (Jalvirix.JalvirixFunc.GetRandomNum(0, 10) >= 8)
                    {
                        this.Status = UnitStatus.KYOUKOU;
                        CL7G.MojiController.SetMoji(1, po_num);
                    } 
                }
            }
            else
            {
                //エレメント
                if (this.Type == 12)
                {
                    if (Jalvirix.JalvirixFunc.GetRandomNum(0, 10) >= 6)
                    {
                        this.Status = CardInfo.UnitStatus.ISSEN;
                        CL7G.MojiController.SetMoji(3, po_num);
                    }
                }
                if (this.Type == 6)
                {
                    if (Jalvirix.JalvirixFunc.GetRandomNum(0, 10) >= 7)
                    {
                        this.Status = CardInfo.UnitStatus.TEPPEKI;
                        CL7G.MojiController.SetMoji(4, po_num);
                    }
                }
            }

            //時空破壊
            //時空修復
            if (this.Type == 23 || this.Type == 24)
            {
                HP--;
                if (HP <= 0)
                {
                    // This has to come before ToNoUnit, which overwrites BaseCardListNum with -2.
                    GAMEDATA.S_Data[GAMEDATA.P_Data[po_num].Syozoku].C_Data[BaseCardListNum].CurNumUnitSetted--;
                    ToNoUnit();
                    this.Status = CardInfo.UnitStatus.NORMAL; 
                }

            }

        }

        public void ToNoUnit()
        {
            // Turns the card into an empty slot. The markers Time -100, CurNumUnitSetted -1,
            // BaseCardListNum -2 and SetLevel -1 differ from the constructor's default of -3, and
            // Exp, Gijyutu, Hosei and IsTurnEnd keep their values.
            Type = ConstParam.UNIT_NO;
            HP = 0;
            HP_Max = 0;
            Attack = 0;
            Deffence = 0;
            Aggressive = 0;
            Heal = 0;
            Kaitaku = 0;
            Bougai = 0;
            Kyousyuu = 0;
            Break = 0;
            Cost = 0;
            Status = UnitStatus.NORMAL;
            Support = 0;
            Time = -100;
            CurNumUnitSetted = -1;
            BaseCardListNum = -2;
            SetLevel = -1;
            Kyouka = 0;
        }
    }
}
