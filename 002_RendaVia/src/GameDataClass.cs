/*
 * Keeps the game's shared mutable state in GAMEDATA's static fields, plus two helper objects that
 * Init creates: TURNDATASET for player-turn flags and ENEMYTURNSET for the enemy turn.
 * GAMEDATA.Init must run after MD.Load_cd3, because it sizes arrays from MD record counts and
 * SeiryokuData reads names from MD; Program.cs keeps that order. ENEMYTURNSET holds the enemy
 * turn's step enums and flags, works out combat results from the cards stored in GAMEDATA.P_Data,
 * computes a clamped view target, and sets skip flags from mouse input before each pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// ゲーム中で常に使用する変数をまとめたクラス
	/// </summary>
	public class GAMEDATA
	{
		/// <summary>
		/// //描画する画像の移動データ
		/// </summary>
		public static Point MoveData;
		
		/// <summary>
		/// ゲー夢の初期化 
		/// </summary>
		public static void Init()
		{
			MoveData = new Point(0, 0);
			// Builds 57 PointData and 12 SeiryokuData entries, each constructed with its own
			// index. CalcBeforeFrameData loops exactly 12 times and relies on this size.
			P_Data = new PointData[57];
			for(int i = 0; i < P_Data.Length; i ++)
				P_Data[i] = new PointData(i);
			S_Data = new SeiryokuData[12];
			for(int i = 0; i < S_Data.Length; i ++)
				S_Data[i] = new SeiryokuData(i);
			E_TurnData = new ENEMYTURNSET();
			T_Data = new TURNDATASET();
			// One slot per UNIT record, each starting at -1.
			IsUnitKoyou = new int[MD.GetDataNum(DDT.UNIT)];
			for(int i = 0; i < MD.GetDataNum(DDT.UNIT); i ++)
				IsUnitKoyou[i] = -1;
		}
		
		

		public static CardInfo TempCard = null;
		public static int CurSeiryoku = -1;
		public static int CurPointListNum = 0;
		
		
		public static bool IsCurSeiryokuNotNaisei = false;
		public static int CurSyoriSeiryokuPointNum = -1;
		
		public static int SyoriNum = 0;
		
		public static int PlayerSyozoku = 0;
		public static int Turn = 0;
		
		public static int CurSelectPoint = -1;
		public static int CurSelectedCardNum = -1;
		public static int CurCardButtonStatus = -1;
		
		public static SeiryokuData[] S_Data=null;
		public static PointData[] P_Data=null;
		public static ENEMYTURNSET E_TurnData = null;
		public static TURNDATASET T_Data = null;
		public static int[] IsUnitKoyou = null;
		public static bool[] IsEventEnd;
		public static int CurEventNum = -1;
		public static int IsEnemyCardDraw = -1;
		
		/// <summary>
		/// ask数用退避 
		/// </summary>
		public static void CalcBeforeFrameData()
		{
			// Copies each entry's current point count, Sisan and SisanPerTurn into its B_ fields.
			// Calling it before a frame's changes keeps the previous values available for
			// comparison.
			for(int i = 0; i < 12; i ++)
			{
				// Stores the list's Count, not the list itself, so later changes to PointNum do
				// not alter B_PointNum.
				S_Data[i].B_PointNum = S_Data[i].PointNum.Count;
				S_Data[i].B_Sisan = S_Data[i].Sisan;
				S_Data[i].B_SisanPerTurn = S_Data[i].SisanPerTurn;
			}
		}
		
	}
	
	public class TURNDATASET
	{	
		public bool IsUnitSet;
		public bool IsTurnEndButtonPush;
		/// <summary>
		/// IsMyTurnEnd starts true; the other two flags start false.
		/// </summary>
		public bool IsMyTurnEnd = true;
	}
	
	/// <summary>
	/// 敵ターン処理
	/// </summary>
	public class ENEMYTURNSET{
		
		/// <summary>
		/// Starts in NOTENEMYTURN. CurGameOverSyoriNum below starts at MES_1, not WAIT_0.
		/// </summary>
		public ENEMYTURNMODE Mode = ENEMYTURNMODE.NOTENEMYTURN;
		public int CurPointListNum;
		public int CurSeiryoku = -1;
		
		public E_MES CurMessageSyoriNum;
		public L_MES CurLastMessageSyoriNum;
		public UnitSet_MES CurUnitSetSyoriNum;
		public Ending_MES CurEndingSyoriNum;
		public GO_MES CurGameOverSyoriNum = GO_MES.MES_1;
		
		public ThinkingData ThinkData;
		public string[] NaiseiKekkaMessage;
		/// <summary>
		/// Private; it is read and written only through SetMoveToData and GetMoveToData.
		/// </summary>
		Point MoveToData;
		public AttackData A_Data;
		
		public bool IsLoop = true;
		public bool IsAutoDamageEnd;
		public float AutoTimer;
		public bool IsSkip;
		public bool IsSkip_LEFT;
		
		public GAMEMODE NextGameMode = GAMEMODE.ML_MAIN;
		public int SetEventNum = -1;
		
		public string Message = "";
		public string TempMessage = "";
		
		public int SetCardNum = -1;
		public int SetCardPointNum = -1;
		
		public List<int> NaiseiUpPoint;
		public int EventTex_Init = -1;
		public int NumEventGraph = -1;
		public int EndingMojiAlpha;
		public float UnitSetAlpha;
		
		public float TimerForUnitGet =-1;
		
		
		//レベルアップの簡易的な情報
		public List<int> UnitLevelUp;
		public List<CardInfo> UnitLevelUpStatus_Before;
		public List<CardInfo> UnitLevelUpStatus_After;
		
		/// <summary>
		/// ThinkData stays null until code that knows the point count builds one. The lists start
		/// empty, and all four result messages are empty strings.
		/// </summary>
		public ENEMYTURNSET()
		{
			ThinkData = null;
			A_Data = new AttackData();
			NaiseiUpPoint = new List<int>();
			NaiseiKekkaMessage = new string[4];
			for(int i = 0; i < NaiseiKekkaMessage.Length; i ++)
				NaiseiKekkaMessage[i] = "";
			UnitLevelUp = new List<int>();
			UnitLevelUpStatus_Before = new List<CardInfo>();
			UnitLevelUpStatus_After = new List<CardInfo>();
		}
		
		/// <summary>
		/// 思考用クラス
		/// </summary>
		public class ThinkingData : IDisposable
		{
			public class ThinkData_Point{
				public int PointNum=-1;
				public int LinkPointNum =-1;
				public int CardPower = -1;
				public int LinkPointCardPower;
				public int CalcCardPower(int pointnum)
				{
					// Ignores the instance's own fields and reads the card currently on the given
					// point in GAMEDATA.P_Data.
					return GAMEDATA.P_Data[pointnum].Card.CalcCardPower();
				}
				public ThinkData_Point()
				{
					
				}
			}
			public List<bool> IsOnCard;
			public List<bool> IsEnemyPointRinsetu;
			public List<ThinkData_Point> CheckPoint;
			/// <summary>
			/// Both bool lists are filled with false up to pointlistnum entries, so they can be
			/// indexed at once; the capacity argument alone would leave them empty.
			/// </summary>
			public ThinkingData(int pointlistnum)
			{
				IsOnCard = new List<bool>(pointlistnum);
				IsEnemyPointRinsetu = new List<bool>(pointlistnum);
				for(int i =0;i < pointlistnum;i ++)
				{
					IsOnCard.Add(false);
					IsEnemyPointRinsetu.Add(false);
				}
				CheckPoint = new List<ThinkData_Point>();
			}
			/// <summary>
			/// Empties all three lists before the empty Dispose.
			/// </summary>
			public void End()
			{
				IsOnCard.Clear();
				IsEnemyPointRinsetu.Clear();
				CheckPoint.Clear();
				Dispose();
			}
			
			public void Dispose()
			{
				
			}
		}
		
		/// <summary>
		/// 攻撃用
		/// </summary>
		public class AttackData{
			public int From_PointNum = -1;
			public int To_PointNum = -1;
			public int From_Damage = -1;
			public int To_Damage = -1;
			public int To_PointDamage;
			public bool IsPointClear;
			public bool IsKansetu;
			public bool IsKonran;
			/// <summary>
			/// Resets the point numbers and unit damages to -1, but To_PointDamage to 0 and all
			/// flags to false.
			/// </summary>
			public void Reset()
			{
				From_PointNum = -1;
				To_PointNum = -1;
				From_Damage = -1;
				To_Damage = -1;
				To_PointDamage = 0;
				IsPointClear = false;
				IsKansetu = false;
				IsKonran = false;
			}

			/// <summary>
			/// 攻撃の計算用
			/// </summary>
			/// <param name="from_ponum"></param>
			/// <param name="to_ponum"></param>
			public void CalcCombat(int from_ponum, int to_ponum)
			{
				// Reset runs first so that flags from an earlier combat do not carry over. Both
				// cards are read from GAMEDATA.P_Data by point index, so both indices must be
				// valid.
				Reset();
				From_PointNum = from_ponum;
				To_PointNum = to_ponum;
				
				CardInfo card1 = GAMEDATA.P_Data[from_ponum].Card;
				CardInfo card2 = GAMEDATA.P_Data[to_ponum].Card;
				
				// A target card of type NO means no unit is there, so the else branch attacks the
				// point itself.
				if(card2.Type != CARDTYPE.NO)
				{
					// Ranged types are tested before any status, so they always deal their Attack,
					// take 0 back and set IsKansetu, whatever state the target is in.
					if(card1.Type == CARDTYPE.YUMITUKAI
					   ||	card1.Type == CARDTYPE.SOGEKISYU
					   ||	card1.Type == CARDTYPE.KARYUUDO)
					{
						
						//攻撃側が弓騎兵衛兵火竜の場合　必中攻撃
						this.To_Damage = card1.Attack;
						this.From_Damage = 0;
						this.IsKansetu = true;
					}
					else if(card1.Status == CardInfo.UnitStatus.KYOUKOU)
					{
						//攻撃側が突撃状態の場合
						if(card2.Status == CardInfo.UnitStatus.KONRAN)
						{
							//かつ敵混乱状態 防御を無視+防御攻撃2倍ダメージ
							this.To_Damage = card1.Attack * 2;
							this.From_Damage = 0;
						}
						else
						{
							//かつ敵通常状態 防御攻撃2倍ダメージ
							this.To_Damage = card1.Attack * 2;
							// Example: an attacker in KYOUKOU with Attack 5 against a defender
							// with Deffence 3 gives To_Damage 10 and From_Damage 3. Against a
							// KONRAN defender, From_Damage would be 0.
							this.From_Damage = card2.Deffence;
						}
					}
					else if(card1.Type == CARDTYPE.GENJYUTUSI)
					{
						//50%で混乱 混乱させた場合は防御を無視する
						
						if(JalvirixFunc.GetRandomNum(0, 10) < 5)
						{
							this.IsKonran = true;
							this.To_Damage = card1.Attack;
							this.From_Damage = 0;
						}
						else
						{
							this.To_Damage = card1.Attack;
							this.From_Damage = card2.Deffence;
						}
					}
					else
					{
						//通常の場合
						if(card2.Status == CardInfo.UnitStatus.KONRAN)
						{
							this.To_Damage = card1.Attack;
							this.From_Damage = 0;
						}
						else
						{
							this.To_Damage = card1.Attack;
							this.From_Damage = card2.Deffence;
						}
					}
				}
				else
				{
					//攻撃側が弓騎兵衛兵火竜の場合　反撃がダメージ8
					if(card1.Type == CARDTYPE.YUMITUKAI
					   ||	card1.Type == CARDTYPE.SOGEKISYU
					   ||	card1.Type == CARDTYPE.KARYUUDO)
						this.From_Damage = 8;
					else if(card1.Type == CARDTYPE.KOUSAKUIN)
						this.From_Damage = 0;
					else
						this.From_Damage = 4;
					
					// Return damage is 8 for ranged types, 0 for KOUSAKUIN and 4 otherwise. Point
					// damage is 3 for KOUSAKUIN and 1 for all others.
					if(card1.Type == CARDTYPE.KOUSAKUIN)
						this.To_PointDamage = 3;
					else
						this.To_PointDamage = 1;
					
					// The point is cleared only if its defence is at most the point damage and the
					// attacker survives the return damage. Example: an attacker with HP 4 takes 4,
					// leaving 0, so even a point with defence 1 is not cleared. A KOUSAKUIN with
					// HP 1 takes 0 and clears any point whose defence is 3 or less.
					if(GAMEDATA.P_Data[to_ponum].Diffence
					   <= this.To_PointDamage	
					   &&	card1.HP - this.From_Damage > 0)
					{
						this.IsPointClear = true;
					}
				}
				
			}
		}
		/// <summary>
		/// 敵ターンの目線備蓄計画
		/// </summary>
		public void SetMovetoData_Point(int po1, int po2)
		{
			// Takes the midpoint of columns 0 and 1 of the two points' records, negates it and
			// adds 300/200, then clamps x to -384…0 and y to -544…0. Example: points at (900,900)
			// and (1100,1100) give a midpoint of 1000, so x=-700 is clamped to -384 and y=-800 is
			// clamped to -544.
			int x = -(MD.GetInt(DDT.POINT, po1, 0)
			          + MD.GetInt(DDT.POINT, po2, 0)) / 2+300;
			int y = -(MD.GetInt(DDT.POINT, po1, 1)
			          + MD.GetInt(DDT.POINT, po2, 1)) / 2+200;
			
			if(x >= 0)
				x = 0;
			if(y >= 0)
				y = 0;
			
			if(x <= -384)
				x = -384;
			
			if(y <= -544)
				y = -544;
			
			SetMoveToData(x, y);
		}
		
		/// <summary>
		/// 敵ターン用目線備蓄計画
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void SetMoveToData(int x, int y)
		{
			MoveToData.X = x;
			MoveToData.Y = y;
		}
		
		/// <summary>
		/// 敵ターン用目線備蓄計画
		/// </summary>
		/// <param name="po"></param>
		public void SetMoveToData(Point po)
		{
			MoveToData = po;
		}
		
		/// <summary>
		/// 敵ターン用目線備蓄計画
		/// </summary>
		/// <returns></returns>
		public Point GetMoveToData()
		{
			return MoveToData;
		}
		
		
		/// <summary>
		/// switchの前にすること
		/// </summary>
		public void FuncBeforeLoop()
		{
			// IsLoop is reset and NextGameMode is set to the current mode before each step.
			// IsSkip_LEFT ends false on every path. IsSkip is set on GAMEDATA.E_TurnData, not on
			// this instance, and is true only when the left button is not OFF and the right button
			// is ON.
			IsLoop = true;
			NextGameMode = CL7G.GetGameMode();
			if(GV.P_Input.GetButtonData(BUTTONDATA.MouseLeft)==BUTTONSTATUS.OFF)
			{
				IsSkip_LEFT = false;
				GAMEDATA.E_TurnData.IsSkip = false;
				return;
			}
			else
			{
				IsSkip_LEFT = false;
				if(GV.P_Input.GetButtonData(BUTTONDATA.MouseRight)==BUTTONSTATUS.ON)
				{
					GAMEDATA.E_TurnData.IsSkip = true;
					return;
				}
				else
				{
					GAMEDATA.E_TurnData.IsSkip = false;
				}
			}
		}
		
		
		public enum E_MES
		{
			ATTACK_0,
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
		
		public enum L_MES
		{
			GETUNIT_1,
			EVENT_2,
			NAISEI_KEKKA_3,
			NEXTYOURTURN_4,
			YOURTURN_5
		}
		
		public enum UnitSet_MES
		{
			MAPMOVE_0,
			POINTBLINK_1,
			UNITFADEIN_2,
		}
		
		public enum Ending_MES
		{
			MES_1,
			MES_2,
			ENDING_3,
			LAST_4
		}
		
		public enum GO_MES
		{
			WAIT_0,
			MES_1,
			GAMEOVER_2,
			LAST_3
		}
	}
}
