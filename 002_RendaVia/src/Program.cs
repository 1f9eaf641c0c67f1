using System;
using System.Windows.Forms;
using Jalvirix;

namespace RendaVia
{
	static class Program
	{
		
		[STAThread]
		static void Main()
		{
			// Ten ints handed to the engine's start-up parameter; their meaning lies in Jalvirix, so
			// change them only together with it.
			InitTaskParam p = new Jalvirix.InitTaskParam(0, new int[]{4, 5, 7, 12, 21, 22, 27, 28, 29, 32});
			
			// Relative paths such as "data/obj/Param.cd3" and the image names resolve against the
			// executable's folder, whatever the launch directory.
			System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
			string[] s = new string[]{"cr0.png", "Map.png","cr1.png","ending.png"};
			InitTaskSetTask t=new InitTaskSetTask();
			Jalvirix.GV.GameStart(640, 480, true, p, s, t, 1, null, true, "はるかぜのマホウ");
		}
		
	}
	
	
	public class InitTaskSetTask : Task
	{
		/// <summary>
		/// Cobjの使用準備をここでしてね☆
		/// </summary>
		public InitTaskSetTask()
		{
			this.MainFunc = new taskMainFunc[1];
			this.MainFunc[0] = new taskMainFunc(this.Init_0);
		}
		
		/// <summary>
		/// Cobjの使用準備をここでしてね☆
		/// </summary>
		public void Init_0()
		{
			MD.Load_cd3("data/obj/Param.cd3");
			
			/* なるべく上のほうに */
			TaskFirst TestFirstTask = new TaskFirst();
			// Registered as First with priority 1 so the pending game mode is applied before any
			// CalcView task reads it this frame.
			TaskManager.Add(TestFirstTask, TaskType.First, 1);
			
			/* セーブロードモード用 */
			CL7SaveAndLoad SaveAndLoadTask = new CL7SaveAndLoad();
			TaskManager.Add(SaveAndLoadTask, TaskType.CalcView, 13);
			
			/* 割と下のほうで  */
			Main MainTask = new Main();
			// Main sits after the save/load task (14 after 13) within CalcView.
			TaskManager.Add(MainTask, TaskType.CalcView, 14);
			
			GV.P_Graphic.LoadInterfaceFile("obj/Interface.txt");
			
			/* インターフェイスの初期化 */
			CL7GG.Init();
			
			// Only queues the mode; TaskFirst applies it on its next run, so GetGameMode still
			// returns the old mode until then.
			CL7G.SetGameMode(GAMEMODE.SL_MAIN);
			
			/* ゲー夢の初期化 */
			GAMEDATA.Init();
			
			// One-shot task: it removes itself after setting everything up, so Init_0 runs exactly
			// once.
			TaskManager.TargetKill(this);
		}
	}
	
	
	public class TaskFirst : Task
	{
		/// <summary>
		///モード管理 
		/// </summary>
		public TaskFirst()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = this.MainFunc_0;
		}
		
		/// <summary>
		/// 控えさせられたモード計算
		/// </summary>
		public void MainFunc_0()
		{
			CL7G.GameModeCalcForFirst();
		}
		
	}
	
}
