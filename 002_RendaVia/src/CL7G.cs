/*
 * Holds game-wide shared state in three static classes: a deferred game-mode switch with a few
 * shared drawing helpers (CL7G), the shared sound effects (CL7M) and the shared interface screens
 * (CL7GG). SetGameMode only records a requested mode. GameModeCalcForFirst, which TaskFirst runs,
 * copies that request into the current mode and hands it to the engine. A mode requested during a
 * frame therefore takes effect only when that copy next runs. CL7M.Init and CL7GG.Init must run
 * before their fields are used.
 */
using System.Windows.Forms;
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// ゲーム全般で使用するかもしれないもの
	/// </summary>
	public static class CL7G
	{
		/// <summary>
		/// 現在のゲームモード
		/// </summary>
		static GAMEMODE CurGameMode;
		/// <summary>
		/// 次のゲームモード
		/// </summary>
		static GAMEMODE NextGameMode;
		
		/// <summary>
		/// 戦力点描画用インスタンス
		/// </summary>
		public static SuujiSystem SuujiController;
		/// <summary>
		/// ステータス描画用インスタンス
		/// </summary>
		public static MojiSystem MojiController;
		/// <summary>
		/// 読み込み式xmlを弄る用
		/// </summary>
		public static AnotherInterface A_Interface;
		
		/// <summary>
		/// モード変更
		/// </summary>
		/// <param name="mode"></param>
		public static void SetGameMode(GAMEMODE mode)
		{
			// Only the request is stored. GetGameMode keeps returning the old mode until
			// GameModeCalcForFirst runs, so any handler that calls this still sees the previous
			// mode for the rest of the pass.
			NextGameMode = mode;
		}
		
		/// <summary>
		///終了時処理 
		/// </summary>
		public static void End()
		{
			// Each helper is null-checked, so End skips any that was never assigned and can run at
			// any point.
			if(MojiController != null)
				MojiController.End();
			if(SuujiController != null)
				SuujiController.End();
			if(A_Interface != null)
				A_Interface.End();
		}
		
		/// <summary>
		/// モードを得る
		/// </summary>
		/// <returns></returns>
		public static GAMEMODE GetGameMode()
		{
			return CurGameMode;
		}
		
		/// <summary>
		/// ゲームモードを次のゲームモードに変更する
		/// </summary>
		public static void GameModeCalcForFirst()
		{
			CurGameMode = NextGameMode;
			// The enum is passed as its int value, so reordering GAMEMODE members changes what the
			// engine receives.
			Jalvirix.JalvirixFunc.SetIFMode((int)CurGameMode);
		}
	}
	
	public static class CL7M
	{
		public static Jalvirix.Sound ButtonClickSound;
		public static Jalvirix.Sound BattleSound;
		public static Jalvirix.Sound PointAttackSound;
		public static Jalvirix.Sound AreaClearSound;
		public static Jalvirix.Sound ConfuseSound;
		public static Jalvirix.Sound NextTurnSound;
		public static Jalvirix.Sound UnitGetSound;
		public static void Init()
		{
			ButtonClickSound= new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system48.wav", -1000);
			BattleSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_battle17.wav", -1000);
			PointAttackSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_battle16.wav", -1000);
			AreaClearSound= new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system29.wav", -1200);
			ConfuseSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system08.wav", -1000);
			NextTurnSound= new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system47.wav",  -1000);
			UnitGetSound =new Jalvirix.Sound("data/sound/effect/se_maoudamashii_onepoint08.wav", -500);
		}
		/// <summary>
		/// Calls End on every sound without a null check, so it assumes Init has already run.
		/// </summary>
		public static void End()
		{
			ButtonClickSound.End();
			BattleSound.End();
			PointAttackSound.End();
			AreaClearSound.End();
			ConfuseSound.End();
			NextTurnSound.End();
			UnitGetSound.End();
		}
	}
	
	public static class CL7GG
	{
		public static Jalvirix.JalvirixInterface SelectMainIF;
		public static Jalvirix.JalvirixInterface SelectDataIF;
		public static Jalvirix.JalvirixInterface MainTexWindowIF;
		public static Jalvirix.JalvirixInterface EventMessageIF;
		public static Jalvirix.JalvirixInterface NaiseiKekkaIF;
		public static Jalvirix.JalvirixInterface NewUnitIF;
		public static Jalvirix.JalvirixInterface S_ChoiseIF;
		public static Jalvirix.JalvirixInterface EndingIF;
		public static Jalvirix.JalvirixInterface JH_ChoiseIF;
		public static void Init()
		{
			// Each screen is built from a name string. Program.cs loads obj/Interface.txt before
			// calling this Init.
			SelectMainIF = new JalvirixInterface("SELECTMAIN");
			// Button 1 starts in NONE. Func_SL_MAIN refuses the right-click return while this
			// button is NONE, so it stays disabled until a load or save sets the button to ONLOOP.
			SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NONE);
			SelectDataIF = new JalvirixInterface("SELECTDATA");
			MainTexWindowIF = new JalvirixInterface("MAINWINDOW");
			EventMessageIF = new JalvirixInterface("EVENTMESSAGE");
			NaiseiKekkaIF = new JalvirixInterface("NAISEIKEKKA");
			NewUnitIF = new JalvirixInterface("UNITGET");
			S_ChoiseIF= new JalvirixInterface("SEIRYOKU");
			EndingIF = new JalvirixInterface("ENDING");
			JH_ChoiseIF = new JalvirixInterface("UNITOK");
		}
	}
}
