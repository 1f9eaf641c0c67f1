/*
 * Holds per-unit card stats and per-map-point data, both filled from MD tables. A CardInfo is
 * loaded through one of its SetData overloads, rescaled by LevelUp_ReCalc from base rows chosen by
 * its Type, and scored by CalcCardPower. Each PointData reads its coordinates, name and maxima
 * from the POINT row given to its constructor and owns one CardInfo, which starts empty with Type
 * NO.
 */
using System;
using System.Windows.Forms;

namespace RendaVia
{
	public class CardInfo
	{
		public enum UnitStatus {
			NORMAL = 0,
			KONRAN,
			KYOUKOU,
		}
		//ステータス
		public int			HP;
		public int			HP_Max;
		public int			Life;
		public int			Aggressive;
		public int			Cost;
		public UnitStatus	Status;

		//スキル
		public int			Heal;
		public int			Kaitaku;
		public int			Shot;
		public int			Bougai;
		public int			Kyousyuu;
		public int			Break;

		public bool			IsTurnEnd;

		public CARDTYPE		Type = CARDTYPE.NO;
		public int			Attack = 3;
		public int			Deffence = 3;

		public CardInfo()
		{
		}
		/// <summary>
		/// HP is first set to maxhp and then overwritten by hp, so the card can start below its
		/// maximum; Status is always reset to NORMAL.
		/// </summary>
		public void SetData(CARDTYPE type, int maxhp, int hp, int attack, int deffence, int heal, int kaitaku, int bougai, int kyousyuu, int hakai, int aggressive, int cost)
		{
			this.Type = type;
			this.HP = maxhp;
			HP_Max = maxhp;
			this.HP = hp;
			this.Attack = attack;
			this.Deffence = deffence;
			
			this.Heal = heal;
			this.Kaitaku = kaitaku;
			this.Bougai = bougai;
			this.Kyousyuu = kyousyuu;
			this.Break = hakai;
			this.Aggressive = aggressive;
			Cost = cost;

			Status = UnitStatus.NORMAL;
		}
		/// <summary>
		/// Starts the card at full HP and takes Status from the caller instead of resetting it.
		/// </summary>
		public void SetData(CARDTYPE type, int maxhp, int attack, int deffence,int heal, int kaitaku, int bougai, int kyousyuu, int hakai, int aggressive, int cost, UnitStatus status)
		{
			this.Type = type;
			this.HP = maxhp;
			HP_Max = maxhp;
			this.Attack = attack;
			this.Deffence = deffence;
			this.Heal = heal;
			this.Kaitaku = kaitaku;
			this.Bougai = bougai;
			this.Kyousyuu = kyousyuu;
			this.Break = hakai;
			this.Aggressive = aggressive;
			Cost = cost;

			this.Status = status;
		}
		/// <summary>
		/// Copies another card's stats; Life, Shot and IsTurnEnd are not copied and keep their
		/// current values.
		/// </summary>
		public void SetData(CardInfo ci)
		{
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
			this.Status = ci.Status;
		}

		//カードのレベルアップに伴って呼ぶ補正処理
		public void LevelUp_ReCalc(int level, int seiryoku)
		{
			// Level 1 gives 1.0 and each further level adds 10%: level 3 gives 1.2, so a base
			// attack of 10 becomes 12, with the int casts truncating. Current HP is not changed.
			float mag = 1.0f + 0.1f*(level-1);
			HP_Max = (int)(MD.GetInt(DDT.UNIT, (int)Type, 1) * mag);
			Attack = (int)(MD.GetInt(DDT.UNIT, (int)Type, 2) * mag);
			Deffence = (int)(MD.GetInt(DDT.UNIT, (int)Type, 3) * mag);
			Heal = (int)(MD.GetInt(DDT.UNIT, (int)Type, 4) * mag);

			//聖帝のサンドル補正
			if (seiryoku == 0)
			{
				if (Type == CARDTYPE.MAKENSI || Type == CARDTYPE.SAMURAI)
				{
					Attack += 4;
				}
			}
			//報酬の農民補正
			if (seiryoku == 3 && (int)Type != 0 && Type != CARDTYPE.YUMITUKAI && Type != CARDTYPE.MAGICIAN)
			{
				// Adds 10% of the already level-scaled maximum, truncated: HP_Max 25 gains 2 and
				// becomes 27.
				HP_Max += (int)(HP_Max * 0.1f);
			}
			
		}

		//カードの戦闘力（相性を考慮しない基礎戦闘力）を計算する
		public int CalcCardPower()
		{
            // An empty card scores -1 instead of a power value.
            if (Type == CARDTYPE.NO) return -1;
			
			// Life is integer-divided by 3, so HP 20 and Life 7 give 22.
			int power = 0;
			//共通項
			power = HP + ((Life) / 3);

			//個別項
			switch(Type){
			case CARDTYPE.SOUHEI:
				// Adding 1.2 and truncating adds exactly 1, so these four types score one more,
				// e.g. 22 becomes 23.
				power = (int)(power + (1.2f));
				break;
			case CARDTYPE.GENJYUTUSI:
				power = (int)(power + (1.2f));
				break;
			case CARDTYPE.MAKENSI:
				power = (int)(power + (1.2f));
				break;
			case CARDTYPE.SAMURAI:
				power = (int)(power + (1.2f));
				break;
			case CARDTYPE.HOHEI:
				break;
			case CARDTYPE.YUMITUKAI:
				break;
			case CARDTYPE.MAGICIAN:
				break;
			case CARDTYPE.KAITAKUMIN:
				break;
			case CARDTYPE.TONDENHEI:
				break;
			case CARDTYPE.JYUUSOUHEI:
				break;
			case CARDTYPE.KOUSAKUIN:
				break;
			case CARDTYPE.SOGEKISYU:
				break;
			case CARDTYPE.KARYUUDO:
				break;
			default:
				// An unknown type shows a message box but still returns the common power.
				System.Windows.Forms.MessageBox.Show("実装されていないユニットタイプです：CalcCardPower(int pointnum)");
				break;
			}
			return power;
		}
	}

	public class PointData
	{
		public int X;
		public int Y;
		public int Hatten;
		public int Hatten_Max;
		public int Hatten_Exp;
		public int Diffence;
		public int Diffence_Max;
		public int CardGetPoint;

		public bool IsCardGet;

		public string Name = "";
		public CardInfo Card;
		public int Syozoku = 11;

		/// <summary>
		/// Hatten and Diffence stay 0; only their maxima are read, from columns 7 and 8 of row num.
		/// </summary>
		public PointData(int num) {
			X = MD.GetInt(DDT.POINT, num, 0);
			Y = MD.GetInt(DDT.POINT, num, 1);
			
			Name = MD.GetName(DDT.POINT, num);
			Hatten_Max = MD.GetInt(DDT.POINT, num, 7);
			Diffence_Max = MD.GetInt(DDT.POINT, num, 8);
			Card = new CardInfo();
		}
	}
}
