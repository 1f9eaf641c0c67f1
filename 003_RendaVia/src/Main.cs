/*
 * Runs one game screen as a task with two per-frame handlers. Main_0 serves the player's turn,
 * game start and the selection, event and ending modes. EnemyTurn_1 serves the enemy phase. Each
 * handler checks the mode reported by CL8MC; when the mode belongs to the other handler, it sets
 * FuncNumber and calls that handler directly, so the frame is not lost. The enemy phase is a state
 * machine: E_Func is indexed by CL8G.E_Data.CurEnemyFuncNum, each step stores the next step there,
 * and a step clears IsFuncLoop when it must wait for a later frame. Game state lives in shared
 * static holders such as GAMEDATA and CL8G, which these methods change in place.
 */
using System;
using System.Collections.Generic;
using Jalvirix;
using System.Drawing;
using System.Windows.Forms;
using CEdit;

namespace RendaVia
{
	public class Main : Task
	{
		/// <summary>
		/// Signature shared by every enemy-turn step: the faction index being processed and the
		/// E_Data.IsInit flag. The steps in this class do not read the second argument.
		/// </summary>
		public delegate void EnemyTurnFunc(int seiryoku, bool isfirst);

		private Map MapController;
		private MapPoint PointController;
		private MapPointInfo PointInfoController;
		public CardSystem CardController;
		private EventSystem EventController;
		private TextDraw MainMessegeText;
		private TextDraw SeiryokuSetumeiText;
		private TextDraw TextBoxText;
		private TextDraw TextBoxText2;
		/// <summary>
		/// The slot used is the integer value of CurEnemyFuncNum, so slot order must match that
		/// enumeration. From slot 4 on, the number in a step's name differs from its slot; for
		/// example, slot 4 holds AttackFunc_5.
		/// </summary>
		private EnemyTurnFunc[] E_Func;
		/// <summary>
		/// Accumulated delta time while the opening sub-mode (1) of the player's turn is shown; it
		/// is reset to zero when it passes 1.3.
		/// </summary>
		private float OpeningMesTimer;
		private string EnemyTurnMessage = "";

		public Main()
		{
			//マスターボリューム設定
			GV.VARIABLE.MControl.SetMasterVolume(0.3f);
			ConstParam.Init();

			// Slots 0 and 1 match the FuncNumber values 0 and 1 that Main_0 and EnemyTurn_1 set
			// when they hand over to each other.
			MainFunc=new taskMainFunc[2];
			MainFunc[0]=new taskMainFunc(Main_0);
			MainFunc[1]=new taskMainFunc(EnemyTurn_1);

			MainMessegeText=new TextDraw(false,14,Color.White,100,395,100,false);
			SeiryokuSetumeiText=new TextDraw(false,14,Color.White,100,395,33,false);
			TextBoxText = new TextDraw(false,14,	Color.White,70,440,26,false);
			TextBoxText2 = new TextDraw(false,14,	Color.White,70,440,26,false);

			CL7M.Init();

			//初期化
			MapController			= new Map();
			PointInfoController		= new MapPointInfo();
			EventController			= new EventSystem();
			PointController			= new MapPoint();
			CardController			= new CardSystem();
			CL8G.SuujiController	= new SuujiSystem();
			CL7G.MojiController		= new MojiSystem();
			CL7G.A_Interface		= new AnotherInterface();
			CL7G.G_Interface		= new GigyutuResultInterface();
			CL7G.Unit_Interface		= new UnitInfoInterface();


			// The enemy turn runs through these steps in the order the steps themselves choose,
			// not in array order.
			E_Func=new EnemyTurnFunc[10];
			E_Func[0]=new EnemyTurnFunc(InitHantei_0);
			E_Func[1]=new EnemyTurnFunc(MapMove_1);
			E_Func[2]=new EnemyTurnFunc(GetData_2);
			E_Func[3]=new EnemyTurnFunc(UnitSet_3);
			E_Func[4]=new EnemyTurnFunc(AttackFunc_5);
			E_Func[5]=new EnemyTurnFunc(NaiseiFunc_6);
			E_Func[6]=new EnemyTurnFunc(GameOver_9);
			E_Func[7]=new EnemyTurnFunc(SeiryokuChange_10);
			E_Func[8]=new EnemyTurnFunc(Gijyutu_Hyouji_11);
			E_Func[9]=new EnemyTurnFunc(EndFunc_12);

			GV.VARIABLE.MControl.SetDataAndPlay("data/sound/harukaze.mp3",true);
		}

		/// <summary>
		/// Per-frame handler for every mode except the enemy phase. It updates the mode controller,
		/// hands over when the mode is MAIN_ENEMY, and applies right-drag scrolling. It then draws
		/// every layer in a fixed order, draws the status text and handles input for MAIN_MY or
		/// GAMESTART.
		/// </summary>
		public void Main_0()
		{
			// Runs before the mode reads below, so they see this frame's mode.
			CL8MC.Calc();

			MAINMODE  m_mode		= CL8MC.GetCurMMode();
			int			s_mode		= CL8MC.GetCurSMode();
			MAINMODE  m_before_mode	= CL8MC.GetBeforeMMode();

			if(m_mode == MAINMODE.MAIN_MY)
			{
				//敵の最後の行動表示
				if(m_before_mode == MAINMODE.MAIN_ENEMY)
				{
					// On the first frame after the enemy phase, the selected point is set to -1 so
					// no selection carries into the player's turn.
					int temp= CL8G.CurSelectPoint;
					CL8G.CurSelectPoint = -1;
				}
				// Opening sub-mode: once the accumulated delta passes 1.3, the game moves to the
				// INIT sub-mode and switches the looping track. For example, with frames of 0.02
				// the switch happens on the 66th frame, when the total reaches 1.32.
				if(s_mode==1) //開幕時
				{
					OpeningMesTimer += (float)GV.P_System.GetDeltaTime(true);
					if(OpeningMesTimer > 1.3)
					{
						CL8MC.SetNextMode(MAINMODE.MAIN_MY,(int)DMAIN_MY.INIT);
						OpeningMesTimer = 0.0F;
						GV.VARIABLE.MControl.SetDataAndPlay("data/sound/tampi04.mp3",true);
					}
				}
			}
			
			// Hands over to the enemy handler and runs it in this same frame. The return keeps
			// this handler's drawing from also running.
			if(m_mode == MAINMODE.MAIN_ENEMY)
			{
				CL8MC.Recall();
				FuncNumber=1;
				EnemyTurn_1();
				return;
			}
		
			// && binds tighter than ||, so this reads as (MAIN_MY and not the opening sub-mode) or
			// MAIN_ENEMY or GAMESTART.
			if(m_mode == MAINMODE.MAIN_MY && s_mode!=1 || 
				m_mode==MAINMODE.MAIN_ENEMY || m_mode==MAINMODE.GAMESTART)	
				GetMouseMove();

			//何もモードが無ければ終わる
			if(m_mode==MAINMODE.SELECT)
				return;

			//マップの描画
			MapController.Draw(m_mode);
			//ポイントの描画
			PointController.Draw(m_mode);
			//ポイント情報の描画
			PointInfoController.Draw(m_mode);
			//ダメージポップアップの描画
			PointController.DrawDamageSuuji(m_mode);
			//文字の描画
			CL7G.MojiController.Draw();
			//数字の描画
			CL8G.SuujiController.DrawMapSuuji();
			//カードの描画
			CardController.Draw(m_mode);
			//ユニット情報画面の描画
			CL7G.Unit_Interface.Draw(m_mode,s_mode);
			//一般情報画面の描画
			CL7G.A_Interface.Draw();
			//技術情報画面の描画
			CL7G.G_Interface.Draw();
			//メインのテキスト窓の描画
			CL7GG.MainTexWindowIF.Draw();
			//イベントメッセージ画面の描画
			CL7GG.EventMessageIF.Draw();
			//内政結果画面の描画
			CL7GG.NaiseiKekkaIF.Draw();
			//新ユニット画面の描画
			CL7GG.NewUnitIF.Draw();
			//勢力選択画面の描画
			CL7GG.S_ChoiseIF.Draw(); 
			//エンディング画面の描画
			CL7GG.EndingIF.Draw();
			//技術選択画面 設置の描画
			CL7GG.JH_ChoiseIF.Draw();
			//イベント
			EventController.Draw();

			for(int i=0;i<GAMEDATA.P_Data.Length;i++)
			{
				if(GAMEDATA.P_Data[i].Card.Type!=ConstParam.UNIT_NO)
				{
				}
			}
			
			//テキスト
			Text(m_mode);

			// Only MAIN_MY and GAMESTART take input here. SELECT, OP_ED_EVENT and ENDING only
			// draw. Any other mode shows a message box naming the mode, and does so on every frame
			// that mode stays current.
			switch (m_mode)
			{
				case MAINMODE.MAIN_MY:

					for(int i=0;i<ConstParam.POINTNUM;i++)
					{
						if(GAMEDATA.P_Data[i].Card.Type!=ConstParam.UNIT_NO)
						{
							if(GAMEDATA.P_Data[i].Card.BaseCardListNum==3)
							{
							}

						}
					}
					Func_ML_MAIN();
					break;
				case MAINMODE.GAMESTART:
					Func_GAMESTART();
					break;
				case MAINMODE.SELECT:
					break;

				//オープニング イベント表示画面
				case MAINMODE.OP_ED_EVENT:
					break;

				//エンディング画面 イベント表示画面
				case MAINMODE.ENDING:
					break;
				default:
					MessageBox.Show("登録されていないメイン処理です："+m_mode.ToString());
					break;
			}
			
		}
		/// <summary>
		/// Per-frame handler for the enemy phase. It returns control to Main_0 once the mode is
		/// MAIN_MY. Otherwise it draws the same layers as Main_0, except the unit info screen and
		/// the status text, and then runs enemy steps.
		/// </summary>
		public void EnemyTurn_1()
		{
			
			CL8MC.Calc();

			MAINMODE m_mode =CL8MC.GetCurMMode();

			if(m_mode == MAINMODE.MAIN_MY)
			{
				CL8MC.Recall();
				FuncNumber=0;
				Main_0();
				return;
			}
	
			//マップの描画
			MapController.Draw(m_mode);
			//ポイントの描画
			PointController.Draw(m_mode);
			//ポイント情報の描画
			PointInfoController.Draw(m_mode);
			//ダメージポップアップの描画
			PointController.DrawDamageSuuji(m_mode);
			//文字の描画
			CL7G.MojiController.Draw();
			//数字の描画
			CL8G.SuujiController.DrawMapSuuji();
			//カードの描画
			CardController.Draw(m_mode);
			//一般情報画面の描画
			CL7G.A_Interface.Draw();
			//技術情報画面の描画
			CL7G.G_Interface.Draw();
			//メインのテキスト窓の描画
			CL7GG.MainTexWindowIF.Draw();
			//イベントメッセージ画面の描画
			CL7GG.EventMessageIF.Draw();
			//内政結果画面の描画
			CL7GG.NaiseiKekkaIF.Draw();
			//新ユニット画面の描画
			CL7GG.NewUnitIF.Draw();
			//勢力選択画面の描画
			CL7GG.S_ChoiseIF.Draw();
			//エンディング画面の描画
			CL7GG.EndingIF.Draw();
			//技術選択画面 設置の描画
			CL7GG.JH_ChoiseIF.Draw();
			//イベント
			EventController.Draw();

			// Runs at least one step per frame. Steps that finish at once leave IsFuncLoop true,
			// so the next step runs in the same frame; a step that must wait clears it. After each
			// step, IsEnding == 1 switches to the ENDING mode and moves IsEnding to 2 so the
			// switch happens once.
			do
			{
				E_Func[(int)CL8G.E_Data.CurEnemyFuncNum](CL8G.E_Data.CurSeiryoku,CL8G.E_Data.IsInit);
				if(CL8G.IsEnding==1)
				{
					CL8MC.SetNextMode(MAINMODE.ENDING,0);
					FuncNumber=0;
					CL8G.IsEnding = 2;
				}
			}
			while(CL8G.E_Data.IsFuncLoop);
			// Checked after the steps, so CurSeiryoku is the value they left, which
			// SeiryokuChange_10 may already have advanced. For example, with the player as faction
			// 3, IsInit is cleared while faction 2 is current.
			if(CL8G.E_Data.CurSeiryoku + 1 == CL8G.PlayerSyozoku)
			{
				CL8G.E_Data.IsInit = false;
			}
			// Re-armed for the next frame so its first step may chain again.
			CL8G.E_Data.IsFuncLoop = true;
			// EndFunc_12 sets IsToPlayerTurn after its delay. If no ending has been started
			// (IsEnding is not 2), the player's turn begins at INIT. Otherwise the mode set
			// earlier is kept and IsEnding becomes -1.
			if(CL8G.E_Data.IsToPlayerTurn)
			{
				if(CL8G.IsEnding!=2)
				{
					CL8MC.SetNextMode(MAINMODE.MAIN_MY,(int)DMAIN_MY.INIT);
				}
				else
				{
					CL8G.IsEnding = -1;
				}
				CL8G.E_Data.IsToPlayerTurn = false;
			}
			

		}

		public override void End()
			{
			MapController.End();
			PointController.End();
			CardController.End();
			EventController.End();
			// E_Data and the four text objects are null-checked before End; the subsystem objects
			// above are not.
			if(CL8G.E_Data != null)
				CL8G.E_Data.End();
			if(MainMessegeText!=null)
				MainMessegeText.End();
			if(SeiryokuSetumeiText!=null)
				SeiryokuSetumeiText.End();
			if(TextBoxText!=null)
				TextBoxText.End();
			if(TextBoxText2!=null)
				TextBoxText2.End();

			CL8GG.End();
			CL8G.End();
			CL7G.End();
			}

		/// <summary>
		///実際のゲームメイン処理
		/// </summary>
		public void Func_ML_MAIN()
			{
			CardController.GetInput();
			// PointController receives this instance, which gives it access to public members such
			// as CardController.
			PointController.GetInput(this);
			}

		/// <summary>
		/// Faction choice at the start of a game. A right-button status of LEFT cancels the current
		/// choice by restarting GAMESTART at sub-mode 0 with no point selected. A selected point
		/// draws the confirmation text. With no selection, clicks choose a faction until a switch
		/// to MAIN_MY is queued.
		/// </summary>
		public void Func_GAMESTART()
			{
			
			if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT)==BUTTONSTATUS.LEFT)
			{
				CL8MC.SetNextMode(MAINMODE.GAMESTART,0);
				CL8G.CurSelectPoint=-1;
			}
			
			if(CL8G.CurSelectPoint!=-1)
			{
				TextForChoiseSeiryoku(GAMEMODE.CH_SEIRYOKU_KETTEI);
			}
			
			// Tested after the cancel above, so a cancelled choice takes new input in the same
			// frame.
			if(CL8G.CurSelectPoint==-1)
			{
				if(CL8MC.GetNextMMode() != MAINMODE.MAIN_MY)
				{
					PointController.GetInput_ForCH_Seiryoku(GAMEMODE.CH_SEIRYOKU);
				}
			}
			}
	
		/// <summary>
		///ジュンビ
		/// </summary>
		public void TextForChoiseSeiryoku(GAMEMODE mode)
		{

			// CH_SEIRYOKU draws whatever message MainMessegeText already holds, at (20,12).
			// CH_SEIRYOKU_KETTEI draws the chosen faction's name, its description and the two
			// button labels.
			if(mode==GAMEMODE.CH_SEIRYOKU)
			{
				MainMessegeText.ChangePosition(20,12);
				MainMessegeText.Draw();
			}
			else if(mode==GAMEMODE.CH_SEIRYOKU_KETTEI)
			{
				//先頭位置を変更----------------
				string str;
				str=MD.GetName(DDT.SEIRYOKU,CL8G.PlayerSyozoku);
				// The x position follows the name length: 4 characters give 56, then 49, 39, 29,
				// 19 and 9 for 5 through 9 characters. Any other length keeps the previous
				// position.
				if(str.Length==4)
				{
					MainMessegeText.ChangePosition(56,18);
					
				}
				else if(str.Length==5)
				{
					MainMessegeText.ChangePosition(49,18);
					
				}
				else if(str.Length==6)
				{
					MainMessegeText.ChangePosition(39,18);
					
				}
				else if(str.Length==7)
				{
					MainMessegeText.ChangePosition(29,18);
					
				}
				else if(str.Length==8)
				{
					MainMessegeText.ChangePosition(19,18);
					
				}
				else if(str.Length==9)
				{
					MainMessegeText.ChangePosition(9,18);
					
				}
				//--------------------------------
				str="★★ "+MD.GetName(DDT.SEIRYOKU,CL8G.PlayerSyozoku)+" ★★";
				MainMessegeText.SetMessage(str,false);
				MainMessegeText.Draw();

				SeiryokuSetumeiText.ChangePosition(9,40);
				SeiryokuSetumeiText.SetMessage(MD.GetString(DDT.SEIRYOKU,CL8G.PlayerSyozoku,(int)DSEIRYOKU.TEXT),false);
				SeiryokuSetumeiText.Draw();
		
	
				// The same text object is moved, given a new message and drawn once for each
				// label, so each Draw must follow its own SetMessage.
				MainMessegeText.ChangePosition(98,190);
				MainMessegeText.SetMessage("ゲーム開始",false);
				MainMessegeText.Draw();

				MainMessegeText.ChangePosition(229,190);
				MainMessegeText.SetMessage("勢力を選び直す",false);
				MainMessegeText.Draw();
			}
		}


		/// <summary>
		///テキスト表示
		/// </summary>
		public void Text(MAINMODE m_mode)
					{
				// CL8G.MainMessage is drawn, even when empty, and then cleared. A message set
				// during a frame therefore shows on the next frame's call only. The prompts
				// assigned at the end of this method are shown the following frame and must be
				// assigned again each frame.
				if(CL8G.MainMessage!="")
				{
					this.TextBoxText.ChangePosition(10, 459);
				}
				TextBoxText.SetMessage(CL8G.MainMessage,false);
				TextBoxText.Draw();
				CL8G.MainMessage="";
			// TextBoxText is reused for the faction name at (470,459) after the main message, so
			// its earlier position does not carry over.
			if(m_mode==MAINMODE.MAIN_MY || m_mode==MAINMODE.MAIN_ENEMY)
			{

				this.TextBoxText.ChangePosition(470, 459);
				TextBoxText.SetMessage(GAMEDATA.S_Data[CL8G.PlayerSyozoku].Name,false);
				TextBoxText.Draw();

				this.TextBoxText2.ChangePosition(550, 436);
				// Shows the technology value truncated to one decimal. For example, 3.47 becomes
				// 34.7, floors to 34, and shows as 3.4.
				float temp2 =GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu*10;
				temp2=(int)Math.Floor(temp2);
				TextBoxText2.SetMessage("技術:"+(temp2/10).ToString(),false);
				TextBoxText2.Draw();
			}
			// The sub-mode is cast to DMAIN_MY, so the switch only runs when the main mode is
			// MAIN_MY.
			DMAIN_MY s_m_mode=(DMAIN_MY)CL8MC.GetCurSMode();
			MAINMODE mainmode =CL8MC.GetCurMMode();
			if(mainmode==MAINMODE.MAIN_MY)
			{
				switch(s_m_mode)
				{
					case DMAIN_MY.UNIT_SET:	
						CL8G.MainMessage = "ユニットをセットするポイントを選択してください";
						break;
					case DMAIN_MY.POINTUNIT_SELECT:
						CL8G.MainMessage = "攻撃先エリア・移動先エリアを選択してください";
						break;
					case DMAIN_MY.UNIT_CUSTOM:
						CL8G.MainMessage = "雇用可能化もしくは強化したいユニットを選択して下さい";
						break;
					default:
						break;
				}
			}
			}

		private void SetEnemyTurnMessage(string str)
		{
			EnemyTurnMessage = str;
		}

		/// <summary>
		///マップのドラッグ移動
		/// </summary>
		public void GetMouseMove()
		{
			// While the right button is ON, the cursor movement since the last frame is added to
			// the map offset. X is then clamped to [-960, 0] and Y to [-1320, 0]. For example, X
			// at -950 dragged 20 further left gives -970, which is clamped to -960.
			if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT)==BUTTONSTATUS.ON)
			{
				Point cur = GV.P_Input.GetCurPoint();
				Point before = GV.P_Input.GetBeforeCurPoint();
				GAMEDATA.MoveData.X += cur.X - before.X;
				GAMEDATA.MoveData.Y += cur.Y - before.Y;
				if(GAMEDATA.MoveData.X >= 0)
				{
					GAMEDATA.MoveData.X = 0;
				}
				if(GAMEDATA.MoveData.Y >= 0)
				{
					GAMEDATA.MoveData.Y = 0;
				}
				if(GAMEDATA.MoveData.X <= -960)
				{
					GAMEDATA.MoveData.X = -960;
				}
				if(GAMEDATA.MoveData.Y <= -1320)
				{
					GAMEDATA.MoveData.Y = -1320;
				}
			}
		}

		/// <summary>
		///資産計算
		/// </summary>
		public void CalcSisan()
		{
			// For each faction, SisanPerTurn is the sum of Hatten over its points and is added to
			// Sisan, which is capped at 999. For example, Hatten values of 120 and 80 give 200,
			// and 850 plus 200 is capped to 999.
			for(int s=0;s<ConstParam.SEIRYOKUNUM;s++)
			{
				SeiryokuData data = GAMEDATA.S_Data[s];
				data.SisanPerTurn = 0;
				for(int p=0;p<data.PointNum.Count;p++)
				{
					data.SisanPerTurn += GAMEDATA.P_Data[data.PointNum[p]].Hatten;
				}
				data.Sisan += data.SisanPerTurn;
				if(data.Sisan > 999)
				{
					data.Sisan = 999;
				}
			}
		}

		/// <summary>
		/// First step for each faction. The player's faction goes straight to NAISEI and increases
		/// GAMEDATA.Turn, so the turn counts once per round. A faction with no points also goes to
		/// NAISEI. The last faction index goes to GETDATA without moving the map. Every other
		/// faction gets a map target and then MAPMOVE.
		/// </summary>
		public void InitHantei_0(int s_num, bool isfirst)
		{
			if(s_num == CL8G.PlayerSyozoku)
			{
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
				GAMEDATA.Turn++;
				return;
			}
			if(GAMEDATA.S_Data[s_num].PointNum.Count == 0)
			{
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
				return;
			}
			if(s_num == ConstParam.SEIRYOKUNUM - 1)
			{
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GETDATA_2;
				return;
			}

			//勢力の中心へマップを移動
			CL8G.E_Data.MapMoveTarget = CL8Func.GetSeiryokuCenter(s_num);
			// For example, a center of (1000, 500) gives a target of (-600, -200), and a center of
			// (300, 200) gives (100, 100), clamped to (0, 0). Only the upper bound 0 is applied
			// here.
			CL8G.E_Data.MapMoveTarget.X = -(CL8G.E_Data.MapMoveTarget.X - 400);
			if(CL8G.E_Data.MapMoveTarget.X >= 0)
			{
				CL8G.E_Data.MapMoveTarget.X = 0;
			}
			CL8G.E_Data.MapMoveTarget.Y = -(CL8G.E_Data.MapMoveTarget.Y - 300);
			if(CL8G.E_Data.MapMoveTarget.Y >= 0)
			{
				CL8G.E_Data.MapMoveTarget.Y = 0;
			}
			CL8G.E_Data.IsFuncLoop = false;
			CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.MAPMOVE_1;
		}

		/// <summary>
		/// Two phases share E_Data.Timer. A value of -1 means the map is still moving toward
		/// MapMoveTarget. Arrival sets the timer to 0, and once it passes 0.25 it goes back to -1
		/// and the next step is GETDATA. The step always stops the frame loop.
		/// </summary>
		public void MapMove_1(int s_num, bool isfirst)
		{
			CL8G.E_Data.IsFuncLoop = false;
			CL8G.E_Data.IsPlayTurnSound = false;

			//移動完了後の待ち
			if(CL8G.E_Data.Timer != -1f)
			{
				CL8G.E_Data.Timer += (float)GV.P_System.GetDeltaTime(true);
				if(CL8G.E_Data.Timer > 0.25f)
				{
					CL8G.E_Data.Timer = -1f;
					CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GETDATA_2;
				}
				return;
			}

			Point diff = Point.Empty;
			bool plusX = true;
			bool plusY = true;
			diff.X = CL8G.E_Data.MapMoveTarget.X - GAMEDATA.MoveData.X;
			diff.Y = CL8G.E_Data.MapMoveTarget.Y - GAMEDATA.MoveData.Y;
			if(diff.X < 0)
			{
				plusX = false;
			}
			if(diff.Y < 0)
			{
				plusY = false;
			}
			// Within 2 pixels of the target, the offset snaps to it and the wait begins.
			float distance = (float)Math.Sqrt((double)(diff.X * diff.X + diff.Y * diff.Y));
			if(distance < 2f)
			{
				GAMEDATA.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
				GAMEDATA.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
				CL8G.E_Data.Timer = 0f;
				return;
			}
			// Moves along the unit direction by 15 × delta × 100, truncated to int. For example, a
			// difference of (300, 400) at delta 0.016 gives a step of 24, so X moves 14 (from
			// 14.4) and Y moves 19 (from 19.2).
			GAMEDATA.MoveData.X += (int)(diff.X / distance * 15f * (float)GV.P_System.GetDeltaTime(false) * 100f);
			GAMEDATA.MoveData.Y += (int)(diff.Y / distance * 15f * (float)GV.P_System.GetDeltaTime(false) * 100f);

			//行き過ぎたら目標で止める
			Point after = Point.Empty;
			bool afterPlusX = true;
			bool afterPlusY = true;
			after.X = CL8G.E_Data.MapMoveTarget.X - GAMEDATA.MoveData.X;
			after.Y = CL8G.E_Data.MapMoveTarget.Y - GAMEDATA.MoveData.Y;
			if(after.X < 0)
			{
				afterPlusX = false;
			}
			if(after.Y < 0)
			{
				afterPlusY = false;
			}
			// A zero difference counts as positive. If the sign of the remaining difference flips
			// on either axis, the move overshot, so the offset snaps to the target and the wait
			// starts.
			if(plusX != afterPlusX || plusY != afterPlusY)
			{
				GAMEDATA.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
				GAMEDATA.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
				CL8G.E_Data.Timer = 0f;
			}
		}

		/// <summary>
		/// Runs the E_Data analysis in a fixed order: CalcForFirst, Hantei, Think.
		/// Gijyutu_UseHantei is skipped when NinjyaTurn is 1. IsFuncLoop stays set, so UnitSet_3
		/// runs in the same frame.
		/// </summary>
		public void GetData_2(int s_num, bool isfirst)
		{
			CL8G.E_Data.CalcForFirst(s_num);
			CL8G.E_Data.Hantei(s_num);
			CL8G.E_Data.Think(s_num);
			if(CL8G.E_Data.NinjyaTurn != 1)
			{
				CL8G.E_Data.Gijyutu_UseHantei(s_num);
			}
			CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.UNITSET_3;
		}

		/// <summary>
		/// Carries out OrderList from CurResultSetNum, which persists between frames so the work
		/// can resume. Order types are 0 place, 1 move, 2 attack and 4 release. An order whose
		/// IsResultSyoriOk is false stops the frame without being counted, and it is retried next
		/// frame.
		/// </summary>
		public void UnitSet_3(int s_num, bool isfirst)
		{
			bool soundPlayed = false;
			SeiryokuData seiryoku = GAMEDATA.S_Data[CL8G.E_Data.CurSeiryoku];
			List<CL8G.EnemyTurn.Order> orders = CL8G.E_Data.OrderList;

			for(int n=CL8G.E_Data.CurResultSetNum;n<CL8G.E_Data.OrderList.Count;n++)
			{
				if(!CL8G.E_Data.OrderList[n].IsResultSyoriOk())
				{
					CL8G.E_Data.IsFuncLoop = false;
					return;
				}

				switch(CL8G.E_Data.OrderList[n].Type)
				{
					//ユニット設置
					case 0:
					{
						// The independent faction places nothing while GAMEDATA.Turn is 1 or less.
						if(s_num == ConstParam.DOKURITU_SEIRYOKU && GAMEDATA.Turn <= 1)
						{
							break;
						}
						// Short-circuit order: a nonzero level always places. At level 0, a roll
						// below 9 places. Otherwise placement happens only after turns 0 and 1.
						if(CL8G.GameLevel != 0 || JalvirixFunc.GetRandomNum(0,10) < 9 ||
							GAMEDATA.Turn != 0 && GAMEDATA.Turn != 1)
						{
							PointData basePoint = GAMEDATA.P_Data[orders[n].BasePoint];
							// An occupied base point is cleared first: the old card type's placed
							// count is lowered, the unit is removed, its status is reset and its
							// label is deleted.
							if(basePoint.Card.Type != ConstParam.UNIT_NO)
							{
								CardInfo oldCard = basePoint.Card;
								GAMEDATA.S_Data[s_num].C_Data[oldCard.BaseCardListNum].CurNumUnitSetted--;
								oldCard.ToNoUnit();
								oldCard.Status = CardInfo.UnitStatus.NORMAL;
								CL7G.MojiController.DeleteMoji(orders[n].BasePoint);
							}
							basePoint.Card.SetData(seiryoku.C_Data[orders[n].TargetCardNum]);
							basePoint.Card.IsTurnEnd = true;
							// The card's cost is taken from the point's Hatten, floored at 0. For
							// example, Hatten 30 with cost 50 gives 0.
							basePoint.Hatten -= seiryoku.C_Data[orders[n].TargetCardNum].Cost;
							if(basePoint.Hatten < 0)
							{
								basePoint.Hatten = 0;
							}
							GAMEDATA.S_Data[s_num].C_Data[orders[n].TargetCardNum].Time = 0;
							GAMEDATA.S_Data[s_num].C_Data[orders[n].TargetCardNum].CurNumUnitSetted++;
							basePoint.AlphaForFadeIn = 60;
							seiryoku.C_Data[orders[n].TargetCardNum].IsTurnEnd = true;
							// The placement sound plays at most once per call, however many units
							// are placed.
							if(!soundPlayed)
							{
								CL7M.UnitSetSound.Play();
								soundPlayed = true;
							}

							//同盟ユニット 隣接勢力を同盟に加える
							if(basePoint.Card.Type == 23 || basePoint.Card.Type == 24)
							{
								// Neighbours come from columns 2 to 5 of the point's data, where
								// -1 means none. Neighbours owned by this faction or the
								// independent faction are skipped, and duplicates are not added.
								// Factions in the list are exempt from this faction's attacks.
								for(int k=0;k<4;k++)
								{
									int neighbor = MD.GetInt(DDT.POINT,orders[n].BasePoint,2+k);
									if(neighbor == -1 ||
										GAMEDATA.P_Data[neighbor].Syozoku == s_num ||
										GAMEDATA.P_Data[neighbor].Syozoku == ConstParam.DOKURITU_SEIRYOKU)
									{
										continue;
									}
									if(!CL8G.E_Data.DoumeiSeiryokuList.Contains(GAMEDATA.P_Data[neighbor].Syozoku))
									{
										CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[neighbor].Syozoku);
									}
								}
							}
						}
						// Only the last setter wins. The last order sets a wait of 0.6, and a
						// placement followed by another order type sets 1.2. Consecutive
						// placements set no wait.
						if(CL8G.E_Data.OrderList.Count - 1 == n)
						{
							CL8G.E_Data.WaitTimer = 0.6f;
						}
						else if(CL8G.E_Data.OrderList[n+1].Type != 0)
						{
							CL8G.E_Data.WaitTimer = 1.2f;
						}
						break;
					}
					//移動
					case 1:
					{
						// The last faction index never moves or attacks.
						if(s_num == ConstParam.SEIRYOKUNUM - 1)
						{
							break;
						}
						CardInfo card = GAMEDATA.P_Data[orders[n].BasePoint].Card;
						// A move needs an empty destination and a unit that has not ended its
						// turn. The status label follows the unit, with index 1 to 5 taken from
						// KYOUKOU through RAIKOU. Other statuses get no label at the destination.
						if(GAMEDATA.P_Data[orders[n].ToPoint].Card.Type == ConstParam.UNIT_NO &&
							card.Type != ConstParam.UNIT_NO && !card.IsTurnEnd)
						{
							if(card.Status == CardInfo.UnitStatus.KYOUKOU)
							{
								CL7G.MojiController.SetMoji(1,orders[n].ToPoint);
							}
							else if(card.Status == CardInfo.UnitStatus.SYUNSOKU)
							{
								CL7G.MojiController.SetMoji(2,orders[n].ToPoint);
							}
							else if(card.Status == CardInfo.UnitStatus.ISSEN)
							{
								CL7G.MojiController.SetMoji(3,orders[n].ToPoint);
							}
							else if(card.Status == CardInfo.UnitStatus.TEPPEKI)
							{
								CL7G.MojiController.SetMoji(4,orders[n].ToPoint);
							}
							else if(card.Status == CardInfo.UnitStatus.RAIKOU)
							{
								CL7G.MojiController.SetMoji(5,orders[n].ToPoint);
							}
							CL7G.MojiController.DeleteMoji(orders[n].BasePoint);
							CL8Func.MoveSet(orders[n].BasePoint,orders[n].ToPoint);
						}
						break;
					}
					//攻撃
					case 2:
					{
						if(s_num == ConstParam.SEIRYOKUNUM - 1)
						{
							break;
						}
						int target = GAMEDATA.P_Data[orders[n].ToPoint].Syozoku;
						// Points owned by this faction or by allies are never attacked. At level
						// 0, a roll of 9 or more skips the battle, but the 1.2 wait is still set.
						if(target != s_num && !CL8G.E_Data.DoumeiSeiryokuList.Contains(target))
						{
							if(CL8G.GameLevel != 0 || JalvirixFunc.GetRandomNum(0,10) < 9)
							{
								CL8Func.BattleCalc(CL8G.E_Data.CurSeiryoku,orders[n]);
								CL7M.PointAttackSound.Play();
								CL8Func.BattleResultSet(s_num,n,
									GAMEDATA.P_Data[CL8G.E_Data.OrderList[n].BasePoint],
									GAMEDATA.P_Data[CL8G.E_Data.OrderList[n].ToPoint]);
							}
							if(CL8G.E_Data.OrderList.Count - 1 == n)
							{
								CL8G.E_Data.WaitTimer = 1.2f;
							}
							else if(CL8G.E_Data.OrderList[n+1].Type != 2)
							{
								CL8G.E_Data.WaitTimer = 1.2f;
							}
						}
						break;
					}
					//ユニット解除
					case 4:
					{
						CardInfo card = GAMEDATA.P_Data[orders[n].BasePoint].Card;
						// Only a unit that has not ended its turn is released, which lowers its
						// type's placed count.
						if(card.Type != ConstParam.UNIT_NO && !card.IsTurnEnd)
						{
							GAMEDATA.S_Data[s_num].C_Data[card.BaseCardListNum].CurNumUnitSetted--;
							card.ToNoUnit();
							card.Status = CardInfo.UnitStatus.NORMAL;
							CL7G.MojiController.DeleteMoji(orders[n].BasePoint);
							CL7M.UnitResetSound.Play();
						}
						break;
					}
				}
				// Skipped orders are counted too, so a resumed call never repeats one.
				CL8G.E_Data.CurResultSetNum++;
			}

			// A zero WaitTimer means all orders are done with no wait pending. When NinjyaTurn is
			// 0, a second GETDATA pass runs with NinjyaTurn set to 1. Otherwise the step moves on
			// to NAISEI.
			if(CL8G.E_Data.WaitTimer == 0f)
			{
				if(CL8G.E_Data.NinjyaTurn == 0)
				{
					CL8G.E_Data.NinjyaTurn = 1;
					CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GETDATA_2;
					CL8G.E_Data.CurResultSetNum = 0;
					return;
				}
				CL8G.E_Data.CurResultSetNum = 0;
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.NAISEI_6;
				return;
			}
			// The wait counts down over later frames and is clamped to 0, so the branch above
			// fires on the frame after it expires.
			if(CL8G.E_Data.CurResultSetNum == CL8G.E_Data.OrderList.Count)
			{
				CL8G.E_Data.IsFuncLoop = false;
				CL8G.E_Data.WaitTimer -= (float)GV.P_System.GetDeltaTime(true);
				if(CL8G.E_Data.WaitTimer < 0f)
				{
					CL8G.E_Data.WaitTimer = 0f;
				}
			}
		}

		public void AttackFunc_5(int s_num, bool isfirst)
		{
		}

		/// <summary>
		/// Domestic phase for one faction. It clears the per-point support and expectation fields,
		/// resets the player's technology gains when this is the player's faction, and resets every
		/// point's N_Result. NaiseiUnitCalc then runs for all points before any NaiseiResultSet, so
		/// every unit is computed before any result is applied. Income is then calculated, and the
		/// next step is faction change.
		/// </summary>
		public void NaiseiFunc_6(int s_num, bool isfirst)
		{
			List<int> points = GAMEDATA.S_Data[s_num].PointNum;
			for(int n=0;n<points.Count;n++)
			{
				GAMEDATA.P_Data[points[n]].Card.Support = 0;
				GAMEDATA.P_Data[points[n]].Diffence_ForExpCalc = 0;
				GAMEDATA.P_Data[points[n]].Hatten_ForExpCalc = 0;
				GAMEDATA.P_Data[points[n]].Gijyutu_ForExpCalc = 0f;
			}
			if(s_num == CL8G.PlayerSyozoku)
			{
				CL8G.E_Data.GijyutuUp_Point = 0f;
				CL8G.E_Data.GijyutuUp_Gijyutu = 0f;
				CL8G.E_Data.GijyutuUp_Mati = 0f;
			}
			for(int n=0;n<ConstParam.POINTNUM;n++)
			{
				CL8G.E_Data.N_Result[n].Reset();
			}
			for(int n=0;n<points.Count;n++)
			{
				CL8Func.NaiseiUnitCalc(s_num,points[n]);
			}
			for(int n=0;n<points.Count;n++)
			{
				CL8Func.NaiseiResultSet(s_num,points[n]);
			}
			CL8Func.CalcSyuunyuu(s_num);
			CL8G.E_Data.IsFuncLoop = false;
			CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.SEIRYOKUCHANGE_10;
		}

		/// <summary>
		/// Accumulates delta time from the 0 set by EndFunc_12. After 3, it switches to SELECT
		/// sub-mode 1, returns FuncNumber to 0, sets IsEnding to 2 and resets the map offset.
		/// </summary>
		public void GameOver_9(int s_num, bool isfirst)
		{
			CL8G.E_Data.IsFuncLoop = false;
			CL8G.E_Data.Timer += (float)GV.P_System.GetDeltaTime(true);
			if(CL8G.E_Data.Timer > 3f)
			{
				CL8MC.SetNextMode(MAINMODE.SELECT,1);
				FuncNumber = 0;
				CL8G.IsEnding = 2;
				GAMEDATA.MoveData.X = 0;
				GAMEDATA.MoveData.Y = 0;
			}
		}

		/// <summary>
		/// Advances to the next faction, wrapping to 0, and sets NinjyaTurn to -1 and the next step
		/// to INITHANTEI. The status and turn-start work below still uses s_num, the faction that
		/// just finished, so its units are ready for that faction's next turn.
		/// </summary>
		public void SeiryokuChange_10(int s_num, bool isfirst)
		{
			CL8G.E_Data.IsFuncLoop = false;
			CL8G.E_Data.IsInit = false;
			CL8G.E_Data.CurSeiryoku++;
			CL8G.E_Data.NinjyaTurn = -1;
			CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
			if(CL8G.E_Data.CurSeiryoku == ConstParam.SEIRYOKUNUM)
			{
				CL8G.E_Data.CurSeiryoku = 0;
			}

			List<int> points = GAMEDATA.S_Data[s_num].PointNum;
			for(int n=0;n<points.Count;n++)
			{
				GAMEDATA.P_Data[points[n]].Card.StatusCalc(false,points[n]);
			}

			//ユニットのターン開始処理
			for(int n=0;n<ConstParam.POINTNUM;n++)
			{
				CardInfo card = GAMEDATA.P_Data[n].Card;
				// Skips points of other factions, empty points and KONRAN units. Other units get
				// IsTurnEnd cleared. Type 13 becomes SYUNSOKU with label 2. Type 2 heals 20% of
				// max HP, truncated (max 55 heals 11). Other units heal by Heal. Both heals are
				// capped at HP_Max.
				if(GAMEDATA.P_Data[n].Syozoku != s_num || card.Type == ConstParam.UNIT_NO ||
					card.Status == CardInfo.UnitStatus.KONRAN)
				{
					continue;
				}
				if(card.Status == CardInfo.UnitStatus.KONRAN)
				{
					card.Status = CardInfo.UnitStatus.NORMAL;
					CL7G.MojiController.DeleteMoji(n);
				}
				card.IsTurnEnd = false;
				if(card.Type == 13)
				{
					card.Status = CardInfo.UnitStatus.SYUNSOKU;
					CL7G.MojiController.SetMoji(2,n);
				}
				if(card.Type == 2)
				{
					card.HP += (int)(card.HP_Max * 0.2f);
					if(card.HP > card.HP_Max)
					{
						card.HP = card.HP_Max;
					}
				}
				else if(card.Heal != 0)
				{
					card.HP += card.Heal;
					if(card.HP > card.HP_Max)
					{
						card.HP = card.HP_Max;
					}
				}
			}

			// When the player's faction is next, the map target is set to its center with the same
			// formula as InitHantei_0. The round then goes through the technology result and
			// EndFunc_12 instead of INITHANTEI.
			if(CL8G.E_Data.CurSeiryoku == CL8G.PlayerSyozoku)
			{
				CL8G.E_Data.MapMoveTarget = CL8Func.GetSeiryokuCenter(CL8G.E_Data.CurSeiryoku);
				CL8G.E_Data.MapMoveTarget.X = -(CL8G.E_Data.MapMoveTarget.X - 400);
				if(CL8G.E_Data.MapMoveTarget.X >= 0)
				{
					CL8G.E_Data.MapMoveTarget.X = 0;
				}
				CL8G.E_Data.MapMoveTarget.Y = -(CL8G.E_Data.MapMoveTarget.Y - 300);
				if(CL8G.E_Data.MapMoveTarget.Y >= 0)
				{
					CL8G.E_Data.MapMoveTarget.Y = 0;
				}
				CL8G.E_Data.IsFuncLoop = false;
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GIJYUTU_RESULT_11;
			}
		}

		/// <summary>
		/// Waits, one frame at a time, for a left-button status of LEFT. It then moves to ENDFUNC
		/// and clears the selected point and card.
		/// </summary>
		public void Gijyutu_Hyouji_11(int s_num, bool isfirst)
		{
			CL8G.E_Data.IsFuncLoop = false;
			if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT)==BUTTONSTATUS.LEFT)
			{
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.ENDFUNC_12;
				CL8G.CurSelectPoint = -1;
				CL8G.CurSelectedCardNum = -1;
			}
		}

		/// <summary>
		/// If the player owns every point, IsEnding is set to 0. If the player owns none, the
		/// game-over step is queued with its timer at 0 and the mode set to MAIN_ENEMY sub-mode 1.
		/// Otherwise the map moves to MapMoveTarget as in MapMove_1.
		/// </summary>
		public void EndFunc_12(int s_num, bool isfirst)
		{
			CL8G.E_Data.IsFuncLoop = false;
			int playerPoints = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count;
			if(playerPoints == ConstParam.POINTNUM)
			{
				CL8G.IsEnding = 0;
			}
			else if(playerPoints == 0)
			{
				CL8G.E_Data.Timer = 0f;
				CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.GAMEOVER_9;
				CL8MC.SetNextMode(MAINMODE.MAIN_ENEMY,1);
			}

			//移動完了後の待ち
			if(CL8G.E_Data.Timer != -1f)
			{
				CL8G.E_Data.Timer += (float)GV.P_System.GetDeltaTime(true);
				if(CL8G.E_Data.Timer > 0.25f && CL8G.E_Data.Timer < 1.5f)
				{
					return;
				}
				if(CL8G.E_Data.Timer >= 1.5f)
				{
					CL8G.E_Data.Timer = -1f;
					if(GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count == ConstParam.POINTNUM)
					{
						CL8G.IsEnding = 1;
					}
					CL8G.E_Data.IsToPlayerTurn = true;
					CL8G.E_Data.CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
				}
				return;
			}

			Point diff = Point.Empty;
			bool plusX = true;
			bool plusY = true;
			diff.X = CL8G.E_Data.MapMoveTarget.X - GAMEDATA.MoveData.X;
			diff.Y = CL8G.E_Data.MapMoveTarget.Y - GAMEDATA.MoveData.Y;
			if(diff.X < 0)
			{
				plusX = false;
			}
			if(diff.Y < 0)
			{
				plusY = false;
			}
			float distance = (float)Math.Sqrt((double)(diff.X * diff.X + diff.Y * diff.Y));
			if(distance < 2f)
			{
				GAMEDATA.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
				GAMEDATA.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
				CL8G.E_Data.Timer = 0f;
				return;
			}
			GAMEDATA.MoveData.X += (int)(diff.X / distance * 15f * (float)GV.P_System.GetDeltaTime(false) * 100f);
			GAMEDATA.MoveData.Y += (int)(diff.Y / distance * 15f * (float)GV.P_System.GetDeltaTime(false) * 100f);

			//行き過ぎたら目標で止める
			Point after = Point.Empty;
			bool afterPlusX = true;
			bool afterPlusY = true;
			after.X = CL8G.E_Data.MapMoveTarget.X - GAMEDATA.MoveData.X;
			after.Y = CL8G.E_Data.MapMoveTarget.Y - GAMEDATA.MoveData.Y;
			if(after.X < 0)
			{
				afterPlusX = false;
			}
			if(after.Y < 0)
			{
				afterPlusY = false;
			}
			if(plusX != afterPlusX || plusY != afterPlusY)
			{
				GAMEDATA.MoveData.X = CL8G.E_Data.MapMoveTarget.X;
				GAMEDATA.MoveData.Y = CL8G.E_Data.MapMoveTarget.Y;
				CL8G.E_Data.Timer = 0f;
			}
		}
	}
}
