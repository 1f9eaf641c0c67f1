/*
 * Runs the save and load menu as a task whose one registered main function, Main_0, draws the two
 * menu panels, the message panel, the menu labels and a results summary, then hands input to a
 * handler chosen by the current game mode. In SL_MAIN the four menu buttons pick load, save, reset
 * or exit. In SL_DATASELECT the chosen action is applied to one of four save slots. CurSelectMain
 * carries the chosen menu item from the first mode into the second and also picks which label is
 * highlighted. Both paths that lead to ML_MAIN reset all four menu buttons to NORMAL.
 */
using System;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	///スタート画面
	/// </summary>
	public class CL7SaveAndLoad : Task
	{
		//タスクの色んな変数
		private TextDraw[] MainText;
		/// <summary>
		/// One label per save slot, indexed 0 to 3. It is read here and reread after each save or
		/// reset in Func_SL_DATASELECT. Loading compares against it to tell an empty slot from a
		/// saved game.
		/// </summary>
		private string[] SaveDataList;
		private ResultDraw RDraw;

		/// <summary>
		/// -1 while no menu item is chosen. Otherwise it holds the index of the clicked menu
		/// button: 0 load, 1 save, 2 reset, 3 exit. Func_SL_DATASELECT switches on it and uses it
		/// as a button index when returning.
		/// </summary>
		private int CurSelectMain = -1;

		/// <summary>
		/// セーブ・ロードタスクを生成する
		/// </summary>
		public CL7SaveAndLoad()
		{
			//タスクの設定
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = new taskMainFunc(Main_0);

			// Index 0 (white) draws ordinary labels and the slot list. Index 1 (black) draws the
			// label of the chosen menu item.
			MainText = new TextDraw[3];
			MainText[0] = new TextDraw(false, 15, Color.White, 7, 2, 50, false);
			MainText[1] = new TextDraw(false, 15, Color.Black, 7, 2, 50, false);
			MainText[2] = new TextDraw(false, 15, Color.Gray, 7, 2, 50, false);
			SaveDataList = SaveLoad.GetSaveDataList();

			RDraw = new ResultDraw();
		}

		public void Main_0()
		{
			// The mode is read once, so drawing and input handling in this call agree even if a
			// handler changes the mode partway through.
			GAMEMODE nowmode = CL7G.GetGameMode();

			//タイトル画面
			CL7GG.SelectMainIF.Draw();
			CL7GG.SelectDataIF.Draw();
			CL7GG.EventMessageIF.Draw();
			TextDataDraw(nowmode);
			RDraw.Draw(nowmode);

			// Only the two save/load modes get input handling here. Other modes reach only the
			// draw calls, and TextDataDraw and RDraw return early for those modes.
			switch (nowmode)
			{
				case GAMEMODE.SL_MAIN:
					Func_SL_MAIN();
					break;

				case GAMEMODE.SL_DATASELECT:
					Func_SL_DATASELECT();
					break;
			}
		}

		/// <summary>
		/// Handles the top menu. Buttons 0 to 2 all lead to SL_DATASELECT and differ only by the
		/// index kept in CurSelectMain, which Func_SL_DATASELECT later switches on. Button 3 sets
		/// the end flag.
		/// </summary>
		public void Func_SL_MAIN()
		{
			//右クリックされたら戻る
			if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT && CL7GG.SelectMainIF.Button[1].GetButtonStatus() != JalvirixButton.ButtonStatus.NOUSE_0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) != BUTTONSTATUS.LEFT)
			{
				// A right-button reading of LEFT returns to ML_MAIN only when the save button is
				// in use and the left button does not also read LEFT. While the save button is in
				// NOUSE_0, this way back is closed.
				CL7G.SetGameMode(GAMEMODE.ML_MAIN);
				CurSelectMain = -1;
				for (int i = 0; i < 4; i++)
				{
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
				}
			}

			// Button state CLICK is consumed here by moving it to SELECTED, so each click is
			// handled once.
			for (int i = 0; i < 4; i++)
			{
				if (CL7GG.SelectMainIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
				{
					CL7M.ButtonClickSound.Play();
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.SELECTED);
					CurSelectMain = i;
					switch (i)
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
							System.Windows.Forms.MessageBox.Show("登録されていない処理です：Func_SL_MAIN");
							break;
					}
				}
			}
		}

		/// <summary>
		/// Applies the menu item kept in CurSelectMain to the slot whose button was clicked.
		/// </summary>
		public void Func_SL_DATASELECT()
		{
			//右クリックされたら戻る
			if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
			{
				CL7G.SetGameMode(GAMEMODE.SL_MAIN);
				// CurSelectMain indexes Button here, so it must still hold the chosen item. A
				// value of -1 would be out of range.
				CL7GG.SelectMainIF.Button[CurSelectMain].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
				CurSelectMain = -1;
				return;
			}

			for (int i = 0; i < 4; i++)
			{
				if (CL7GG.SelectDataIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
				{
					CL7M.ButtonClickSound.Play();
					switch (CurSelectMain)
					{
						case 0:
							// IsCrear is cleared before LoadData(i), so ResultDraw shows the
							// progress layout unless loading sets it true again.
							GAMEDATA.IsCrear = false;
							SaveLoad.LoadData(i);
							CurSelectMain = -1;
							// The empty-slot label is built from the 1-based slot number; for
							// example, slot 0 gives "Data1： New Game" with a full-width colon. A
							// match sends the player to faction choice (CH_SEIRYOKU), and anything
							// else goes to the main screen.
							if(SaveDataList[i] == ("Data" + (i + 1).ToString() + "： New Game"))
							{
								CL7G.SetGameMode(GAMEMODE.CH_SEIRYOKU);
							}
							else
							{
								CL7G.SetGameMode(GAMEMODE.ML_MAIN);

								for (int a = 0; a < 4; a++)
								{
									CL7GG.SelectMainIF.Button[a].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
								}
							}
							break;
						case 1:
							// After saving, the list is reread so the slot's new label shows at
							// once on return to the menu.
							SaveLoad.SaveData(i);
							CurSelectMain = -1;
							CL7G.SetGameMode(GAMEMODE.SL_MAIN);
							CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
							SaveDataList = SaveLoad.GetSaveDataList();
							break;
						case 2:
							CurSelectMain = -1;
							// The slot is rewritten with initial data, and the list is reread so
							// its label updates.
							SaveLoad.SaveInitData(i);
							CL7G.SetGameMode(GAMEMODE.SL_MAIN);
							CL7GG.SelectMainIF.Button[2].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);	
							SaveDataList = SaveLoad.GetSaveDataList();
							break;

						default:
							System.Windows.Forms.MessageBox.Show("実装されていない処理です：Func_SL_DATASELECT()");
							break;
					}
				}
			}
		}

		/// <summary>
		/// Draws the four menu labels in rows 21 pixels apart at y 6, 27, 48 and 69. One TextDraw
		/// is moved and redrawn for each label. Once an item is chosen, it also lists the four slot
		/// labels at x 113 on the same rows.
		/// </summary>
		public void TextDataDraw(GAMEMODE mode)
		{
			if (mode != GAMEMODE.SL_MAIN && mode != GAMEMODE.SL_DATASELECT)
			{
				return;
			}

			string star = "ロード";
			// When the save button is in NOUSE_0, the first label reads as a start command instead
			// of load.
			if (CL7GG.SelectMainIF.Button[1].GetButtonStatus() == JalvirixButton.ButtonStatus.NOUSE_0)
			{
				star = "始める";
			}

			// CurSelectMain 0 to 2 picks which row is drawn in black. The values -1 and 3 fall to
			// default, which highlights no row.
			switch(CurSelectMain)
			{
				case 0:
					MainText[1].ChangePosition(25, 6);
					MainText[1].SetMessage(star, false);
					MainText[1].Draw();

					MainText[0].ChangePosition(25, 27);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();

					MainText[0].ChangePosition(25, 48);
					MainText[0].SetMessage("初期化", false);
					MainText[0].Draw();

					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;

				case 1:
					MainText[0].ChangePosition(25, 6);
					MainText[0].SetMessage(star, false);
					MainText[0].Draw();

					MainText[1].ChangePosition(25, 27);
					MainText[1].SetMessage("セーブ", false);
					MainText[1].Draw();

					MainText[0].ChangePosition(25, 48);
					MainText[0].SetMessage("初期化", false);
					MainText[0].Draw();

					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;

				case 2:
					MainText[0].ChangePosition(25, 6);
					MainText[0].SetMessage(star, false);
					MainText[0].Draw();

					MainText[0].ChangePosition(25, 27);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();

					MainText[1].ChangePosition(25, 48);
					MainText[1].SetMessage("初期化", false);
					MainText[1].Draw();

					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;

				default:
					MainText[0].ChangePosition(25, 6);
					MainText[0].SetMessage(star, false);
					MainText[0].Draw();

					MainText[0].ChangePosition(25, 27);
					MainText[0].SetMessage("セーブ", false);
					MainText[0].Draw();

					MainText[0].ChangePosition(35, 48);

					MainText[0].ChangePosition(25, 48);
					MainText[0].SetMessage("初期化", false);
					MainText[0].Draw();

					MainText[0].ChangePosition(35, 69);
					MainText[0].SetMessage("終了", false);
					MainText[0].Draw();
					break;

			}

			// Row i sits at y = 6 + 21 * i, so slot 3 lands at 69 beside the exit label.
			// SaveDataList needs at least four entries here.
			if (CurSelectMain != -1)
			{
				for (int i = 0; i < 4; i++)
				{
					MainText[0].ChangePosition(113, 6 + 21 * i);
					MainText[0].SetMessage(SaveDataList[i], false);
					MainText[0].Draw();
				}
			}
		}

		/// <summary>
		/// Releases the result panel's texture and text before the base task cleanup.
		/// </summary>
		public override void End()
		{
			if (RDraw != null)
			{
				RDraw.End();
			}

			base.End();
		}

		/// <summary>
		/// エンディングの表示
		/// </summary>
		public class ResultDraw : IDisposable
		{
			/// <summary>
			/// The background panel texture and one TextDraw are shared by every line of the
			/// summary; End releases both.
			/// </summary>
			private Tex2D BackTex;
			private TextDraw Text;

			public ResultDraw()
			{
				BackTex = new Tex2D(2, 1, 375, 33, 256, 512);
				BackTex.SetTexUV(0, 0, 194, 256, 512);

				Text = new TextDraw(false, 16, Color.Salmon, 380, 10, 100, false);
			}

			/// <summary>
			/// Draws nothing outside the save/load modes, or while PlayerSyozoku is -1, since the
			/// stats index S_Data by the player's faction. IsCrear chooses between the progress
			/// panel and the game-clear panel, which sit at different offsets.
			/// </summary>
			public void Draw(GAMEMODE mode)
			{
				if (mode != GAMEMODE.SL_MAIN && mode != GAMEMODE.SL_DATASELECT)
				{
					return;
				}

				if (GAMEDATA.PlayerSyozoku == -1)
				{
					return;
				}

				if (GAMEDATA.IsCrear == false)
				{
					BackTex.ChangePosition(375, 33);
					BackTex.Draw();

					Text.ChangePosition(380, 11);
					// Each value is padded to six characters by GetSpace so the numbers line up in
					// a column.
					string message = "　   ～これまでの実績～\n";
					message += "\n";
					message += "\n●ターン　　　　　： " + GetSpace(GAMEDATA.Turn);
					message += "\n●占拠エリア数　　： " + GetSpace(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count);
					message += "\n●収入／ターン　　： " + GetSpace(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].SisanPerTurn);
					message += "\n●資産　　　　　　： " + GetSpace(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan);
					message += "\n●敵ユニット撃破数： " + GetSpace(GAMEDATA.UnitAttack);
					message += "\n●被ユニット撃破数： " + GetSpace(GAMEDATA.UnitAttacked);
					Text.SetMessage(message, false);
					Text.Draw();

					Text.ChangePosition(380, 37);
					// The faction name comes from the SEIRYOKU table row of the player's faction.
					Text.SetMessage("★" + MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku), false);
					Text.Draw();
				}
				else
				{
					BackTex.ChangePosition(382, 50);
					BackTex.Draw();

					Text.ChangePosition(380, 11);
					string message = "★★★Congratulations!★★★\n\n";
					Text.SetMessage(message, false);
					Text.Draw();

					Text.ChangePosition(387, 11);
					message = "\n\n\n";
					message += "\n●ターン　　　　　： " + GetSpace(GAMEDATA.Turn);
					message += "\n●占拠エリア数　　： " + GetSpace(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count);
					message += "\n●収入／ターン　　： " + GetSpace(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].SisanPerTurn);
					message += "\n●資産　　　　　　： " + GetSpace(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan);
					message += "\n●敵ユニット撃破数： " + GetSpace(GAMEDATA.UnitAttack);
					message += "\n●被ユニット撃破数： " + GetSpace(GAMEDATA.UnitAttacked);
					Text.SetMessage(message, false);
					Text.Draw();

					Text.ChangePosition(380, 33);
					Text.SetMessage("　　　ゲームクリア成績", false);
					Text.Draw();

					Text.ChangePosition(387, 54);
					Text.SetMessage("★" + MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku), false);
					Text.Draw();
				}
			}

			/// <summary>
			/// Right-aligns num in six characters; for example, 42 gives four spaces then "42". At
			/// 999999 or above, the text is "999999". A seven-digit number gets no padding, because
			/// the loop bound 6 - 7 is negative.
			/// </summary>
			public string GetSpace(int num)
			{
				string console = num.ToString();
				string space = "";

				for (int i = 0; i < 6 - console.Length; i++)
				{
					space += " ";
				}

				if (num < 999999)
				{
					space += (num).ToString();
				}
				else
				{
					space += "999999";
				}

				return space;
			}

			/// <summary>
			/// 終了処理
			/// </summary>
			public void End()
			{
				if (BackTex != null)
				{
					BackTex.End();
				}
				if (Text != null)
				{
					Text.End();
				}
				Dispose();
			}

			//何も入っていないDispose
			public void Dispose()
			{
			}
		}
	}
}
