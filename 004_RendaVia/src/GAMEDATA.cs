/*
 * Holds the game state in static fields, together with the classes it is built from. MD loads the
 * master data file into AllData and gives typed access by table, row and column. GAMEDATA.Init
 * then builds one PointData per place and one SeiryokuData per faction from that data, so MD must
 * be loaded first. PointData and SeiryokuData own CardInfo objects. CardInfo derives unit stats
 * from the unit table, adds faction and HP-based bonuses, and reads the player's places through
 * GAMEDATA.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
	/// ゲーム中に作られ変更されるデータを管理するクラス
	public class GAMEDATA
	{
		/// <summary>
		/// ResultDraw shows the clear panel while this is true. The load path in CL7SaveAndLoad
		/// sets it to false before loading.
		/// </summary>
		public static bool IsCrear = false;
		public static CardInfo TempCard = null;
		// 現在処理中の勢力インデックス
		public static int CurSeiryoku = -1;

		// 現在処理中の拡張ポイントリストインデックス
		public static int CurPointListNum = 0;

		// 現在処理中の勢力が内政可能かの判定
		public static bool IsCurSeiryokuNotNaisei = false;

		// 現在処理中の勢力が何番目に処理されているか
		public static int CurSyoriSeiryokuPointNum = -1;

		// 何勢力処理したか
		public static int SyoriNum = 0;

		// プレイヤーの勢力
		public static int PlayerSyozoku = -1;

		// ターン表示
		public static int Turn = 1;

		// ユニットを倒した数、エンディング画面で成績として使う。
		public static int UnitAttack = 0;
		public static int UnitAttacked = 0;

		// データの処理
		public static void Init()
		{
			// Must run after MD is loaded, since every PointData, every SeiryokuData and the unit
			// count read from AllData. Each call replaces all these arrays.
			MoveData = new Point(0, 0);

			// 場所初期化
			P_Data = new PointData[ConstParam.POINTNUM];
			// Place i is built from row i of the POINT table.
			for (int i = 0; i < GAMEDATA.P_Data.Length; i++)
			{
				P_Data[i] = new PointData(i);
			}

			// 勢力初期化
			S_Data = new SeiryokuData[ConstParam.SEIRYOKUNUM];
			for (int i = 0; i < GAMEDATA.S_Data.Length; i++)
			{
				S_Data[i] = new SeiryokuData(i);
			}

			// 敵ターンモード初期化
			E_TurnData = new ENEMYTURNSET();

			// ターン初期化
			T_Data = new TURNDATASET();

			int maxunitnum = MD.GetDataNum(DDT.UNIT);
			// Every entry starts at -1, with one entry per row of the UNIT table.
			IsUnitKoyou = new int[maxunitnum];
			for (int i = 0; i < maxunitnum; i++)
			{
				IsUnitKoyou[i] = -1;
			}
		}

		/// <summary>
		/// 更新が入る前にやっておく処理、数値トラッキングなど
		/// </summary>
		public static void CalcBeforeFrameData()
		{
			// Copies each faction's place count, Sisan and SisanPerTurn into its B_ fields,
			// keeping the values from before the coming update. Needs S_Data from Init.
			for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
			{
				S_Data[i].B_PointNum = S_Data[i].PointNum.Count;
				S_Data[i].B_Sisan = S_Data[i].Sisan;
				S_Data[i].B_SisanPerTurn = S_Data[i].SisanPerTurn;
			}
		}

		public static Point MoveData;

		// 場所を管理するクラスセットの配列
		public static PointData[] P_Data = null;

		#region カードゲーム用
		//  現在選択中のポイント番号
		public static int CurSelectPoint = -1;

		// 現在選択しているカード
		public static int CurSelectedCardNum = -1;

		// 現在処理中のカード
		public static int CurCardButtonStatus = -1;
		#endregion

		// 敵ターンモードを管理
		public static ENEMYTURNSET E_TurnData = null;

		// ターンを管理
		public static TURNDATASET T_Data = null;

		// ユニットの供出状態を表す
		public static int[] IsUnitKoyou = null;

		// 勢力情報を管理するクラスセットの配列
		public static SeiryokuData[] S_Data = null;

		// イベントの状態
		public static bool[] IsEventEnd = null;
		public static int CurEventNum = -1;
		public static int IsEnemyCardDraw = -1;
		public static bool IsUnitDoubleSet = false;
	}

	/// <summary>
	/// すべてのデータを一気に読み込んでくれるクラス
	/// </summary>
	public class MD
	{
		/// <summary>
		/// Null until Load_cd3 runs. Every getter below dereferences it.
		/// </summary>
		public static CEdit.CD3Data AllData = null;
		public static bool IsOriginalFile = true;
		public static string CurDataPath = "";

		public static int GetDataNum(DDT type)
		{
			// The DDT value cast to int selects the table; for example, DDT.UNIT is table 2.
			return AllData.GetSubDataNum((int)type);
		}

		public static int GetInt(DDT type, int datanum, int element)
		{
			return AllData.GetIntData((int)type, datanum, element);
		}

		public static float GetFloat(DDT type, int datanum, int element)
		{
			return AllData.GetFloatData((int)type, datanum, element);
		}

		public static string GetString(DDT type, int datanum, int element)
		{
			return AllData.GetStringData((int)type, datanum, element);
		}

		public static string GetName(DDT type, int datanum)
		{
			// The name is read from the row's record, not from a numbered column.
			return AllData.Main_Data[(int)type].MDataSet[datanum].Name;
		}

		public static void LoadAndSelectData(string initfile, string folderpath, string defoltdata)
		{
			// The first line of initfile, read as Shift_JIS, chooses the data: -1 loads
			// defoltdata, and any other integer loads ParamForEdit.cd3 inside folderpath.
			// CurDataPath records the choice. int.Parse throws if that line is not an integer.
			System.IO.StreamReader cReader = new System.IO.StreamReader(initfile, System.Text.Encoding.GetEncoding("shift_jis"));
			int isUse = int.Parse(cReader.ReadLine());

			if (isUse == -1)
			{
				Load_cd3(defoltdata);
				CurDataPath = defoltdata;
			}
			else
			{
				Load_cd3(folderpath + "/ParamForEdit.cd3");
				CurDataPath = folderpath + "/ParamForEdit.cd3";
			}
			cReader.Close();
			cReader.Dispose();


		}

		public static void Load_cd3(string datapath)
		{
			// Each call swaps in a fresh CD3Data before loading, so data from an earlier call is
			// not mixed in.
			AllData = new CEdit.CD3Data();
			AllData.Load(datapath);
		}

		public class EVENTDATA
		{
			public DDT Type;
			public int Num;
			public int NextEventNum;
			public int ConditionType = -1;
			public int NeedPoint;

			public EVENTDATA()
			{

			}
		}
	}

	/// ポイント、カードセットを管理するクラス
	public class PointData
	{
		// 場所の名前
		public string Name = "";

		// 占領する勢力番号(場所初期状態)
		public int Syozoku = ConstParam.DOKURITU_SEIRYOKU_NUM;
		
		// 場所の位置
		public int X, Y;

		// 場所取得に必要な値
		public int Hatten, Hatten_Max, Hatten_Exp;

		// 場所の拡張度、反乱度
		public int Diffence, Diffence_Max;

		// このポイントを取った際にカードランダムで獲得できる回数
		public int CardGetPoint;
		public bool IsCardGet;

		// ユニットをドローさせるのに必要な回数のターン数
		public int NextUnitKoyouTurn;
		public bool IsSetYotei;

		// カードを管理する
		public CardInfo Card;

		/// <summary>
		/// The Syozoku initializer copies ConstParam.DOKURITU_SEIRYOKU_NUM when the object is
		/// built, so the value set by ConstParam.Init applies only if Init ran first; otherwise it
		/// is 16. The constructor fills position, name and the two maxima from POINT row num and
		/// gives the place an empty card of Type NO.
		/// </summary>
		public PointData(int num)
		{
			X = MD.GetInt(DDT.POINT, num, (int)DPOINT.X);
			Y = MD.GetInt(DDT.POINT, num, (int)DPOINT.Y);
			Name = MD.GetName(DDT.POINT, num);

			Hatten_Max = MD.GetInt(DDT.POINT, num, (int)DPOINT.HATTEN_MAX);
			Diffence_Max = MD.GetInt(DDT.POINT, num, (int)DPOINT.DIFFENCE);

			Card = new CardInfo();
		}
	}

	/// <summary>
	/// 勢力に関データを管理
	/// </summary>
	public class SeiryokuData
	{
		public int SeiryokuNum = -1;
		public string Name = "";

		public int Sisan;
		public int SisanPerTurn;
		public int GetPointPerTurn = 50;
		public int MaxPointNum = 1;
		/// <summary>
		/// Indices into GAMEDATA.P_Data of the places this faction holds. Its Count is the place
		/// figure shown in the results and stored in B_PointNum.
		/// </summary>
		public List<int> PointNum;



		// カードを管理する
		public CardInfo[] C_Data;
		public int CurGetPoint;

		// ユニットが獲得したポイント
		public int[] UnitGetPoint;

		// ユニットのレベル
		public int[] UnitLevel;

		// ユニットの経験値
		public int[] UnitExp;

		/// <summary>
		/// Filled by GAMEDATA.CalcBeforeFrameData.
		/// </summary>
		public int B_PointNum;
		public int B_Sisan;
		public int B_SisanPerTurn;

		/// <summary>
		/// Takes the name from SEIRYOKU row num and fills all 15 card slots with empty cards. The
		/// per-unit arrays are sized to the UNIT row count, with each entry starting at 0.
		/// </summary>
		public SeiryokuData(int num)
		{
			SeiryokuNum = num;
			Name = MD.GetName(DDT.SEIRYOKU, num);
			PointNum = new List<int>();
			C_Data = new CardInfo[ConstParam.CARD_MAX];
			for (int i = 0; i < ConstParam.CARD_MAX; i++)
			{
				C_Data[i] = new CardInfo();
			}

			int maxunitnum = MD.GetDataNum(DDT.UNIT);
			UnitGetPoint = new int[maxunitnum];
			UnitLevel = new int[maxunitnum];
			UnitExp = new int[maxunitnum];

			for (int i = 0; i < maxunitnum; i++)
			{
				UnitGetPoint[i] = 0;
				UnitLevel[i] = 0;
				UnitExp[i] = 0;
			}
		}
	}


	/// <summary>
	/// カードの中のユニットの情報を管理するクラス
	/// </summary>
	public class CardInfo
	{
		// ユニットの種類
		public int cardnum = -1;
		/// <summary>
		/// CARDTYPE.NO marks an empty card. IsDoublePlayer, SeiryokuBonumCalc and CalcCardPower
		/// return early on it.
		/// </summary>
		public CARDTYPE Type = CARDTYPE.NO;
		/// <summary>
		/// Attack and Deffence start at 3 until a SetData call replaces them.
		/// </summary>
		public int HP, HP_Max, Life, Attack = 3, Deffence = 3, Aggressive, AttackPlus, DeffencePlus;
		public int Heal, Kaitaku, Shot, Bougai, Kyousyuu, Break, Cost;
		public bool IsTurnEnd;

		/// <summary>
		/// Looks through the places held by the player's faction for a card with the same Type.
		/// GAMEDATA.PlayerSyozoku must be a valid faction index. An empty card returns false.
		/// </summary>
		public bool IsDoublePlayer()
		{
			if (Type == CARDTYPE.NO)
			{
				return false;
			}
			List<int> p_list = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum;
			for (int j = 0; j < p_list.Count; j++)
			{
				if (GAMEDATA.P_Data[p_list[j]].Card.Type == Type)
				{
					return true;       //現在の勢力の配下で他のポイントにこのユニットがいるかないか
				}
			}

			return false;
		}

		// ユニットの状態(奇襲とかのステータス異常用）
		public enum UnitStatus
		{
			NORMAL,
			KONRAN,
			KYOUKOU,
			SYUNSOKU,
		}
		public UnitStatus Status;

		public CardInfo()
		{
		}

		/// <summary>
		/// Rebuilds a card from given values; HP ends as hp and HP_Max as maxhp. With isread false,
		/// the faction bonus for seiryoku is added, then BonusCalc runs. With isread true, neither
		/// runs, AttackPlus and DeffencePlus keep their old values, and seiryoku is ignored.
		/// </summary>
		public void SetData(CARDTYPE type, int maxhp, int hp, int attack, int deffence,
			int heal, int kaitaku, int bougai, int kyousyuu, int hakai, int aggressive, int cost, int seiryoku, bool isread)
		{
			Type = type;
			HP = maxhp;
			HP_Max = maxhp;
			HP = hp;
			Attack = attack;
			Deffence = deffence;
			Heal = heal;
			Kaitaku = kaitaku;
			Bougai = bougai;
			Kyousyuu = kyousyuu;
			Break = hakai;
			Aggressive = aggressive;
			Cost = cost;
			Status = UnitStatus.NORMAL;

			if (isread == false)
			{
				SeiryokuBonumCalc(seiryoku);

				BonusCalc();
			}
		}

		/// <summary>
		/// Builds a card at full HP from UNIT table row (int)type, with Aggressive fixed at 1. Only
		/// BonusCalc runs; no faction bonus is added.
		/// </summary>
		public void SetData(CARDTYPE type)
		{
			Type = type;
			HP = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.HP);
			HP_Max = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.HP);
			Attack = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.ATTACK);
			Deffence = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.DEFFENCE);
			Aggressive = 1;
			Heal = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.HEAL);
			Kaitaku = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.KAITAKU);
			Bougai = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.BOUGAI);
			Kyousyuu = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.KYOUSYUU);
			Break = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.BREAK);
			Cost = MD.GetInt(DDT.UNIT, (int)Type, (int)DUNIT.COST);
			Status = UnitStatus.NORMAL;

			BonusCalc();
		}

		/// <summary>
		/// Sets HP and HP_Max both to maxhp and takes the given status. No faction bonus is added.
		/// </summary>
		public void SetData(CARDTYPE type, int maxhp, int attack, int deffence,
			int heal, int kaitaku, int bougai, int kyousyuu, int hakai, int aggressive, int cost, UnitStatus status)
		{
			Type = type;
			HP = maxhp;
			HP_Max = maxhp;
			Attack = attack;
			Deffence = deffence;
			Heal = heal;
			Kaitaku = kaitaku;
			Bougai = bougai;
			Kyousyuu = kyousyuu;
			Break = hakai;
			Aggressive = aggressive;
			Cost = cost;
			Status = status;

			BonusCalc();
		}

		/// <summary>
		/// Copies the stats and status from ci, but not Life, Shot, cardnum or IsTurnEnd.
		/// AttackPlus and DeffencePlus are recomputed rather than copied.
		/// </summary>
		public void SetData(CardInfo ci)
		{
			Type = ci.Type;
			HP = ci.HP;
			HP_Max = ci.HP_Max;
			Attack = ci.Attack;
			Deffence = ci.Deffence;
			Aggressive = ci.Aggressive;
			Heal = ci.Heal;
			Kaitaku = ci.Kaitaku;
			Bougai = ci.Bougai;
			Kyousyuu = ci.Kyousyuu;
			Break = ci.Break;
			Cost = ci.Cost;
			Status = ci.Status;

			BonusCalc();
		}

		/// <summary>
		/// HP残量に依存してボーナスを加算するユニットかのチェック
		/// </summary>
		public void BonusCalc()
		{
			// A zero maximum would divide by zero, so both bonuses are cleared instead.
			if (HP_Max == 0)
			{
				AttackPlus = 0;
				DeffencePlus = 0;
				return;
			}
			// rate is the share of HP above 1 against the maximum; e.g. HP 10 with max 10 gives
			// 9 / 10 = 0.9, so bonuses appear whenever HP is above 1.
			float rate = (float)(HP - 1) / HP_Max;
			// Only HP exactly 1 gives a rate of 0 and no bonus. Otherwise each bonus is a quarter
			// of the stat scaled by rate, truncated, and raised to at least 1. For example, Attack
			// 8 at HP 10 of 10 gives (int)(8 * 0.9 * 0.25) = 1, and Attack 3 at HP 5 of 10 gives
			// 0.3, which is raised to 1.
			if (rate != 0)
			{
				AttackPlus = (int)(Attack * rate * 0.25f);    
			//切り捨てなのでHP残量が1/4以下だと何もボーナスが付かないので端数の時だけ+１になるように
				if (AttackPlus == 0)
				{
					AttackPlus = 1;
				}

				DeffencePlus = (int)(Deffence * rate * 0.25f);
				if (DeffencePlus == 0)
				{
					DeffencePlus = 1;
				}
			}
			else
			{
				AttackPlus = 0;
				DeffencePlus = 0;
			}
		}

		public void LevelUp_ReCalc(int level,int seiryoku)
		{
			// The scale is 1 plus 0.1 per level above 1; level 1 keeps the base values, and level
			// 3 gives 1.2, so base HP 20 becomes 24. Only HP_Max, Attack, Deffence and Heal are
			// rebuilt from the UNIT table. The faction bonus is added next, and BonusCalc runs
			// last so it sees the new maximum.
			float hoseiatu = 1 + (float)0.1 * (level - 1);

			HP_Max = (int)(MD.GetInt(DDT.UNIT,(int)Type,(int)DUNIT.HP) * hoseiatu);
			Attack = (int)(MD.GetInt(DDT.UNIT,(int)Type,(int)DUNIT.ATTACK) * hoseiatu);
			Deffence = (int)(MD.GetInt(DDT.UNIT,(int)Type,(int)DUNIT.DEFFENCE) * hoseiatu);
			Heal = (int)(MD.GetInt(DDT.UNIT,(int)Type,(int)DUNIT.HEAL) * hoseiatu);

			SeiryokuBonumCalc(seiryoku);

			BonusCalc();
		}

		public int SeiryokuBonumCalc(int seiryoku)
		{
			if (Type == CARDTYPE.NO)
			{
				return -1;
			}
			else
			{
				// Bonus is never changed, so the method returns -1 on every path. Its effect is on
				// the fields.
				int Bonus = -1;
				for (int slot = 0; slot < 2; slot++)
				{
					// Slots 0 and 1 read KYOUKA_TAR_UNIT1 and the column after it; -1 means the
					// slot names no unit. When a slot names this card's Type, both effect pairs
					// are applied: 0 adds to Attack, 1 raises HP_Max by a percentage, 3 lowers
					// Cost, and other values do nothing. Values are added onto the current fields,
					// so callers set the base values first. If both slots name the same unit, the
					// effects apply twice.
					if (MD.GetInt(DDT.SEIRYOKU, seiryoku,
						(int)DSEIRYOKU.KYOUKA_TAR_UNIT1 + slot) != -1)
					{
						if ((int)Type == MD.GetInt(DDT.SEIRYOKU, seiryoku,
						(int)DSEIRYOKU.KYOUKA_TAR_UNIT1 + slot))
						{
							switch (MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TYPE1))
							{
								case 0:
									Attack += MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.EFFECT1);
									break;
								case 1:
									// This is a percentage of the current maximum, truncated; for
									// example, HP_Max 30 with effect 20 gives 30 * 20 * 0.01 = 6,
									// so 36.
									HP_Max += (int)((float)HP_Max * (float)
										MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.EFFECT1) * 0.01f);
									break;
								case 3:
									Cost -= MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.EFFECT1);
									break;
							}

							switch (MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TYPE2))
							{
								case 0:
									Attack += MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.EFFECT2);
									break;
								case 1:
									HP_Max += (int)((float)HP_Max * (float)
									MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.EFFECT2) * 0.01f);
									break;
								case 3:
									Cost -= MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.EFFECT2);
									break;
							}
						}
					}
				}

				return Bonus;
			}
		}

		private void SeiryokuBonusCalc_forBonusSet(DSEIRYOKU f_type, int rate)
		{
		}

		/// <summary>
		/// Starts from HP + Life / 3 with integer division; HP 10 and Life 7 give 12. Adding 1.2f
		/// and truncating adds 1 (12 to 13) for the first four types, while NINJYA multiplies
		/// instead (12 to 14). The other listed types keep the base value, and an unlisted type
		/// shows a message box and also keeps it.
		/// </summary>
		public int CalcCardPower()
		{
			if (Type == CARDTYPE.NO)
			{
				return -1;
			}
			else
			{
				int cardpower = 0;
				cardpower = HP + Life / 3;
				switch (Type)
				{
					case CARDTYPE.SOUHEI:
						cardpower = (int)(cardpower + 1.2f);
						break;

					case CARDTYPE.GENJYUTUSI:
						cardpower = (int)(cardpower + 1.2f);
						break;

					case CARDTYPE.MAKENSI:
						cardpower = (int)(cardpower + 1.2f);
						break;

					case CARDTYPE.SAMURAI:
						cardpower = (int)(cardpower + 1.2f);
						break;
					case CARDTYPE.NINJYA:
						cardpower = (int)(cardpower * 1.2f);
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
						System.Windows.Forms.MessageBox.Show("実装されていないユニットタイプです：CalcCardPower(int pointnum)");
						break;
				}
				return cardpower;
			}
		}

	}
}
