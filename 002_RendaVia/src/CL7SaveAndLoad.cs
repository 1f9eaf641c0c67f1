/*
 * Runs the save/load screens as a task, once per frame. Main_0 draws the three shared screens and
 * the text labels, then dispatches on the current mode: SL_MAIN goes to the command menu and
 * SL_DATASELECT goes to the four-slot picker. CurSelectMain carries the chosen command (0 load, 1
 * save, 2 delete) from the menu into the slot picker; -1 means none. SaveDataList caches the slot
 * labels and is refreshed only after a save or a delete. All screen changes go through
 * CL7G.SetGameMode, so they show from the next frame.
 */
using System.Drawing;
using System.Windows.Forms;

using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// セーブ・ロード画面の処理
	/// </summary>
	public class CL7SaveAndLoad : Task
	{
		/// <summary>
		/// MainText[1] draws in black and is used for the highlighted command label; MainText[0]
		/// draws every other label in white.
		/// </summary>
		TextDraw[] MainText;
		string[] SaveDataList;
		
		/// <summary>
		/// Holds -1 when no command is chosen, otherwise the index of the pressed SelectMainIF
		/// button.
		/// </summary>
		int CurSelectMain = -1;
		
		public CL7SaveAndLoad()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = this.Main_0;
			
			MainText = new TextDraw[3];
			MainText[0] = new TextDraw(false, 15, Color.White, 7, 2, 50, false);
			MainText[1] = new TextDraw(false, 15, Color.Black, 7, 2, 50, false);
			MainText[2] = new TextDraw(false, 15, Color.Gray, 7, 2, 50, false);
			// The labels are read once here. The load branch compares against this cached copy,
			// which is only refreshed after a save or a delete.
			SaveDataList = SaveLoad.GetSaveDataList();
		}
		
		public void Main_0()
		{
			// The mode is read once so that drawing and dispatch agree within the frame, even if a
			// handler requests a new mode.
			GAMEMODE mode = CL7G.GetGameMode();
			CL7GG.SelectMainIF.Draw();
			CL7GG.SelectDataIF.Draw();
			CL7GG.EventMessageIF.Draw();
			
			// Labels are drawn before the handler runs, so a choice made this frame is highlighted
			// from the next frame.
			TextDataDraw(mode);
			switch(mode)
			{
				case GAMEMODE.SL_MAIN:
					Func_SL_MAIN();
					break;
				case GAMEMODE.SL_DATASELECT:
					Func_SL_DATASELECT();
					break;
			}
			
		}
		
		public void Func_SL_MAIN()
		{
			//戻るボタンで戻る
			if(GV.P_Input.GetButtonData(BUTTONDATA.MouseRight) == BUTTONSTATUS.OFF && CL7GG.SelectMainIF.Button[1].GetButtonStatus() != JalvirixButton.ButtonStatus.NONE && GV.P_Input.GetButtonData(BUTTONDATA.MouseLeft ) != BUTTONSTATUS.OFF)
			{
				// Right-click return to ML_MAIN. It fires only when the right button reads OFF,
				// the left button reads anything but OFF, and button 1 is not NONE. It clears the
				// selection and sets all four buttons back to ONLOOP.
				CL7G.SetGameMode(GAMEMODE.ML_MAIN);
				CurSelectMain = -1;
				for(int i = 0; i < 4; i++)
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.ONLOOP);
			}
			
			//コマンドの写像
			for(int i = 0; i < 4; i++)
			{
				// A button reporting OFFANDDRAW counts as pressed. Setting it to OFFREADY means
				// this check no longer matches it on later frames unless the engine sets it back.
				if(CL7GG.SelectMainIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.OFFANDDRAW)
				{
					CL7M.ButtonClickSound.Play();
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.OFFREADY);
					CurSelectMain = i;
					// Cases 0–2 all open the same slot screen; they differ only later, through
					// CurSelectMain. The loop keeps i within 0–3, so the default branch does not
					// run.
					switch(i)
					{
						case 0:
							CL7G.SetGameMode(GAMEMODE.SL_DATASELECT);

							break;
						case 1:
							CL7G.SetGameMode(GAMEMODE.SL_DATASELECT);

							break;
						case 2:
							CL7G.SetGameMode(GAMEMODE.SL_DATASELECT);
							break;
						case 3:
							GV.P_System.SetEndFlag();
							break;
						default:
							MessageBox.Show("登録されていない処理です：Func_SL_MAIN");
							break;
					}
				}
			}
		}
		
		public void Func_SL_DATASELECT()
		{
			//戻るボタンで戻る
			if(GV.P_Input.GetButtonData(BUTTONDATA.MouseRight) == BUTTONSTATUS.OFF)
			{
				// The back path indexes the menu button by CurSelectMain, so it needs the value
				// 0–2 left by Func_SL_MAIN. That button is set back to ONLOOP before the selection
				// is cleared.
				CL7G.SetGameMode(GAMEMODE.SL_MAIN);
				CL7GG.SelectMainIF.Button[CurSelectMain].SetButtonStatus(JalvirixButton.ButtonStatus.ONLOOP);
				CurSelectMain = -1;
				// Returning here stops a click in the same frame from also being applied to a
				// slot.
				return;
			}
			
			// Four slots, matching the four SaveDataList entries that TextDataDraw shows.
			for(int i = 0; i < 4; i++)
			{
				if(CL7GG.SelectDataIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.OFFANDDRAW)
				{
					CL7M.ButtonClickSound.Play();
					CL7GG.SelectDataIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.OFFREADY);
					switch(CurSelectMain)
					{
						//ロードの場合
						case 0:
							SaveLoad.LoadData(i);
							CurSelectMain = -1;
							//はじめからだったらゲーム開始ゲージ表示
							if(SaveDataList[i] == "Data"+(i+1) +"： New Game")
							{
								// A slot counts as fresh only if its cached label equals the built
								// text exactly. For example, slot i=0 must read "Data1： New Game"
								// (full-width colon). A fresh slot goes to CH_SEIRYOKU; any other
								// slot goes to ML_MAIN with the menu buttons reset.
								CL7G.SetGameMode(GAMEMODE.CH_SEIRYOKU);
							}
							else
							{
								CL7G.SetGameMode(GAMEMODE.ML_MAIN);
								for(int j = 0; j < 4; j++)
									CL7GG.SelectMainIF.Button[j].SetButtonStatus(JalvirixButton.ButtonStatus.ONLOOP);
							}
							break;
							
						//セーブの場合
						case 1:
							// After saving, the labels are reloaded so the new entry shows. Button
							// 1 goes back to ONLOOP, which also re-enables the right-click return
							// from the menu.
							SaveLoad.SaveData(i);
							CurSelectMain = -1;
							CL7G.SetGameMode(GAMEMODE.SL_MAIN);
							CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.ONLOOP);
							SaveDataList = SaveLoad.GetSaveDataList();
							break;
							
							//消去の場合
						case 2:
							CurSelectMain = -1;
							// Deleting writes the slot's initial data and then reloads the labels,
							// like a save.
							SaveLoad.SaveInitData(i);
							CL7G.SetGameMode(GAMEMODE.SL_MAIN);
							CL7GG.SelectMainIF.Button[2].SetButtonStatus(JalvirixButton.ButtonStatus.ONLOOP);
							SaveDataList = SaveLoad.GetSaveDataList();
							break;
						default:
							MessageBox.Show("実装されていない処理です：Func_SL_DATASELECT()");
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Draws nothing outside the two save/load modes. The command at CurSelectMain gets the
		/// black text; in the default case, including -1, all four commands are white. Slot labels
		/// sit at x=113, y=6+21*i; i=3 gives 69, the same rows (6, 27, 48, 69) as the commands.
		/// </summary>
		public void TextDataDraw(GAMEMODE mode)
		{
			if(mode != GAMEMODE.SL_MAIN && mode != GAMEMODE.SL_DATASELECT)
			   return;
			
			switch(CurSelectMain)
			{
				case 0:
					MainText[1].ChangePosition(25, 6);
					MainText[1].SetMessage("ロード", false);
					MainText[1].Draw();
					
					MainText[0].ChangePosition(25, 27);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(35, 48);
					MainText[0].SetMessage("消去", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;
				case 1:
					MainText[0].ChangePosition(25, 6);
					MainText[0].SetMessage("ロード", false);
					MainText[0].Draw();
					
					MainText[1].ChangePosition(25, 27);
					MainText[1].SetMessage("セーブ", false);
					MainText[1].Draw();
					
					MainText[0].ChangePosition(35, 48);
					MainText[0].SetMessage("消去", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;
					
				case 2:
					MainText[0].ChangePosition(25, 6);
					MainText[0].SetMessage("ロード", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(25, 27);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();
					
					MainText[1].ChangePosition(35, 48);
					MainText[1].SetMessage("消去", false);
					MainText[1].Draw();
					
					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;
					
				default:
					MainText[0].ChangePosition(25, 6);
					MainText[0].SetMessage("ロード", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(25, 27);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(35, 48);
					
					MainText[0].ChangePosition(35, 48);
					MainText[0].SetMessage("消去", false);
					MainText[0].Draw();
					
					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					
					break;
			}
			
			// Slot labels appear only once a command is chosen. The loop reads SaveDataList[0..3],
			// so the list needs at least four entries.
			if(CurSelectMain != -1)
			for(int i =0 ;i < 4 ;i ++)
			{
				MainText[0].ChangePosition(113, 6 + 21*i);
				MainText[0].SetMessage(SaveDataList[i], false);
				MainText[0].Draw();
			}
		}
	}
}
