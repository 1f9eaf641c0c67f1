/*
 * Runs the title fade and then the save, load, delete and difficulty menus, one frame per call.
 * MainFunc holds two frame functions, and FuncNumber selects between them. Title_0 fades the logo
 * and then requests SELECT/INIT. Main_1 reads the current main and sub mode from CL8MC, then runs
 * GetInput (mouse hit test and immediate actions), TextDataDraw (row labels) and the handler for
 * the sub mode. IsInit, MoveFlag, InitLoadDataNum, CurOnButtonNum and SaveDataList carry state
 * between these calls and between frames.
 */
using System.Drawing;
using System.Windows.Forms;
using Jalvirix;
using CEdit;

// ５つの全域主線
// Moduleはサイズ大きいので、ちょっとがまん。
namespace RendaVia
{
	// SaveAndLoad
	public class CL7SaveAndLoad : Jalvirix.Task
	{
		// 初期画像
		private Tex2D OpeningTex;
		// TOP用の画像
		private Tex2D InitTex;
		// 選択肢の画像
		private Tex2D SecondTex;
		/// <summary>
		/// Holds three label frames; Func_SL_DATASELECT picks one per sub mode with
		/// ChangeUseVertexNum before drawing.
		/// </summary>
		private Tex2D SecondTexMojiTex;
		// 難易度選択の画像
		private Tex2D ThirdTex;
		/// <summary>
		/// Drawn only by Title_0, which changes its alpha each frame for the fade.
		/// </summary>
		private Tex2D TitleLogoGraph;

		// 全域テキスト(入力前)
		private TextDraw[] MainText;

		// セーブデータレベル
		private string[] SaveDataList;
		// Move効果のフラグ変数
		private bool MoveFlag;
		// CurTurnか、BeforeTurnで入力判定の扱いが異なるのでこれフラグ。
		private bool IsCurTurnChangeData;
		// 別モードを立ち上げてリソースやすのやめた方がいいのでは・・？
		private bool IsInit = true;
		/// <summary>
		/// IsInit stays true until a slot is loaded. While it is true, save is disabled and Main_1
		/// draws OpeningTex over the menu every frame. IsInit_beforeturn lets OpeningTex be drawn
		/// once more after IsInit turns false, and is then cleared.
		/// </summary>
		private bool IsInit_beforeturn = true;

		/// <summary>
		/// -1 means the fade has not started; Title_0 sets it to 0 on its first frame and adds
		/// delta time after that.
		/// </summary>
		private float TitleTimer = -1;

		public CL7SaveAndLoad()
		{
			// Index 0 is the title fade and index 1 is the menu; the frame functions switch by
			// writing FuncNumber.
			MainFunc = new taskMainFunc[2];

			MainFunc[0] = this.Title_0;
			MainFunc[1] = this.Main_1;

			// テキスト用変数。要データ
			MainText = new TextDraw[3];
			// Text styles are picked by index in TextDataDraw: 0 white for normal rows, 1 black
			// for the hovered row, 2 gray for disabled rows.
			MainText[0] = new TextDraw(false, 15, Color.White, 7, 2, 50, false);
			MainText[1] = new TextDraw(false, 15, Color.Black, 7, 2, 50, false);
			MainText[2] = new TextDraw(false, 15, Color.Gray, 7, 2, 50, false);

			// セーブデータを読み込み
			SaveDataList = RendaVia.SaveLoad.GetSaveDataList();

			//初期用画像
			InitTex = new Tex2D(2, 1, 520, 5, 128, 128);
			InitTex.SetTexUV(0, 0, 320, 128, 128);

			//選択用画像
			SecondTex = new Tex2D(2, 1, 442, 5, 256, 256);
			SecondTex.SetTexUV(0, 0, 443, 256, 256);

			//「ロード」「セーブ」「消去」
			SecondTexMojiTex = new Tex2D(2, 3, 0, 0, 64, 16);
			SecondTexMojiTex.SetTexUV(0, 450, 98, 64, 16);
			SecondTexMojiTex.SetTexUV(1, 450, 114, 64, 16);
			SecondTexMojiTex.SetTexUV(2, 450, 130, 64, 16);

			//難易度選択用
			ThirdTex = new Tex2D(2, 1, 520, 5, 128, 128);
			ThirdTex.SetTexUV(0, 120, 320, 128, 128);

			// 機動画像
			OpeningTex = new Tex2D(4, 1, 20.0f, 91.0f, 512, 512);
			OpeningTex.SetTexUV(0, 0, 0, 512, 512);

			// タイトルロゴ画像
			TitleLogoGraph = new Tex2D(4, 1, 190.0f, 210.0f, 512, 64);
			TitleLogoGraph.SetTexUV(0, 512, 0, 512, 64);

			// 難易度に関わる処理
			CL8G.IsHardModeOK = GV.Save.IsHardModeOK();
			CL8G.IsAddScenario = GV.Save.IsScenario();
		}


		/// タスクの終了
		public override void End()
		{
			// Each texture is null-checked before End, so End can run even if construction stopped
			// partway.
			if (InitTex != null)
				InitTex.End();
			if (SecondTex != null)
				SecondTex.End();
			if (ThirdTex != null)
				ThirdTex.End();
			if (SecondTexMojiTex != null)
				SecondTexMojiTex.End();

			if (OpeningTex != null)
				OpeningTex.End();

			if (TitleLogoGraph != null)
				TitleLogoGraph.End();
		}

		#region MAIN_1

		/// <summary>
		/// Slot picked from an empty entry while the difficulty is chosen; -1 when none is pending.
		/// </summary>
		private int InitLoadDataNum = -1;
		public void Title_0()
		{
			// The first frame only sets the timer to 0 without adding delta time, so it always
			// draws the logo at full alpha.
			if (TitleTimer == -1) {
				TitleTimer = 0.0f;
			} else {
				TitleTimer += (float)GV.P_System.GetDeltaTime (true);
				if( TitleTimer >= 2.8f )
				{
					CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.INIT);
					this.FuncNumber = 1;
				}
			}
			int alpha = 255;
			// Alpha holds at 255 until 1.3 s and then drops by 255 per second. At 1.8 s it is
			// 255-127=128. It reaches 0 at about 2.3 s and is clamped there, and the mode switches
			// at 2.8 s.
			if (TitleTimer > 1.3f) {
				alpha = 255-(int)(255 * (TitleTimer - 1.3f));
				if (alpha < 0)
					alpha = 0;
			}
			TitleLogoGraph.ChangeAlpha (alpha);
			TitleLogoGraph.Draw ();

			// Resetting the timer and alpha on the switch means that a later fallback from Main_1
			// replays the whole fade.
			if (this.FuncNumber == 1)
			{
				TitleTimer = -1;
				TitleLogoGraph.ChangeAlpha (255);
			}
		}

		public void Main_1()
		{
			// GetInput's save and delete set this flag rather than reloading, so the labels are
			// refreshed at the start of the next frame.
			if (IsCurTurnChangeData)
			{
				// セーブデータを読み込み
				SaveDataList = RendaVia.SaveLoad.GetSaveDataList();
				IsCurTurnChangeData = false;
			}
			// force sukip
			{
				// After the ending, the opening image covers the menu again and save is disabled
				// until the next load.
				if (CL8MC.GetCurMMode() == MAINMODE.ENDING) {
					IsInit = true;
					IsInit_beforeturn = true;
				} else if (CL8MC.GetCurMMode () == MAINMODE.SELECT) {
					// In the UNLIMITED sub mode, this requests SELECT with sub mode 0 and runs the
					// title fade this frame instead of the menu.
					if (CL8MC.GetCurSMode () == (int)DSELECT.UNLIMITED) {
						IsInit = true;
						IsInit_beforeturn = true;
						// 速度重視で一番上のIFINTまで飛ばす。
						CL8MC.SetNextMode(MAINMODE.SELECT, 0);
						this.FuncNumber = 0;
						Title_0();
						return;
					}
				}
			}

			// 現在のモードの取得
			if (CL8MC.GetCurMMode () != MAINMODE.SELECT) {
				// Outside SELECT nothing is drawn. Only a pending move to SELECT sub mode 0 hands
				// control to the title fade.
				if (CL8MC.GetNextMMode() == MAINMODE.SELECT && CL8MC.GetNextSMode() == 0) {
					// TTLエラー回避の為に入れる。初期モードの為そこそこ重いが、次回から導入モードでなくこっちが立ち上がるので問題ない
					this.FuncNumber = 0;
					Title_0 ();
				}
				return;
			}
			DSELECT s_mode = (DSELECT)CL8MC.GetCurSMode();

			// GetInput runs before TextDataDraw, so the hover highlight uses this frame's
			// CurOnButtonNum.
			CL7GG.EventMessageIF.Draw ();

			GetInput(s_mode);

			TextDataDraw(CL8MC.GetCurMMode());

			switch (s_mode) {
			case DSELECT.INIT:
				Func_SL_MAIN();
				break;
			case DSELECT.LOAD:
				Func_SL_DATASELECT ();
				break;
			case DSELECT.SAVE:
				Func_SL_DATASELECT ();
				break;
			case DSELECT.DELETE:
				Func_SL_DATASELECT ();
				break;
			case DSELECT.NANIDO:
				Func_NANDO_MAIN ();
				break;
			}
			// OpeningTex is drawn last so that it covers everything drawn above while IsInit
			// holds.
			if (IsInit) {
				this.OpeningTex.Draw ();
			} else if( IsInit_beforeturn ){
				OpeningTex.Draw ();
				IsInit_beforeturn = false;
			}
		}

		// 基本じょうたい
		public void Func_SL_MAIN()
		{
			// モーションが正常かを確かめて。正常なら入力判定を検出。

			if (GV.P_Input.GetButtonData (BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT 
				&& IsInit == false)
			{
				CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
				for (int i = 0; i < 4; i++)
				{
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
				}
			}
			else
			{
				InitTex.Draw();
				// The CLICK states of the SelectMainIF buttons are handled here. They are set to
				// ON at once, so one click fires only once.
				for (int i = 0; i < 4; i++)
				{
					// A button fires on CLICK and is set to ON right away, so a single click
					// is handled once.
					if (CL7GG.SelectMainIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
					{
						CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.ON);
						switch (i)
						{
							case 0:
								CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.LOAD);
								break;
							case 1:
								CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.SAVE);
								break;
							case 2:
								CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.DELETE);
								break;
							case 3:
								// 終了。
								GV.P_System.SetEndFlag();
								break;
							default:
								MessageBox.Show("登録されていない処理です：Func_SL_MAIN");
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// MoveFlag was set by a load in an earlier frame. This call then leaves for MAIN_MY and
		/// resets the main buttons, and TextDataDraw draws nothing while the flag is set.
		/// </summary>
		public void Func_SL_DATASELECT()
		{
			if( MoveFlag){
				MoveFlag = false;
				CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
				for (int i = 0; i < 4; i++)
				{
					CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
				}
			} else {
				/// モードの説明をいれます。

				SecondTex.Draw ();

				// LOAD draws frame 1, SAVE draws frame 0, and DELETE draws frame 2 shifted 5
				// pixels further right.
				switch ((DSELECT)CL8MC.GetCurSMode ()) {
				case DSELECT.LOAD:
					// 画像がそうなっているので・・・もし増やす時は、x: indexの変更が可能である。
					SecondTexMojiTex.ChangeUseVertexNum (1);
					SecondTexMojiTex.ChangePosition (521 + 4, 15);
					SecondTexMojiTex.Draw ();
					break;
				case DSELECT.SAVE:
					SecondTexMojiTex.ChangeUseVertexNum (0);
					SecondTexMojiTex.ChangePosition (521 + 4, 15);
					SecondTexMojiTex.Draw ();
					break;
				case DSELECT.DELETE:
					SecondTexMojiTex.ChangeUseVertexNum (2);
					SecondTexMojiTex.ChangePosition (521 + 9, 15);
					SecondTexMojiTex.Draw ();
					break;
				case DSELECT.INIT:
					break;
				default:
					MessageBox.Show ("実装されていないセレクトモードです：Func_SL_MAIN():");
					break;
				}


				// 入力判定でモードを戻す処理
				if (GV.P_Input.GetButtonData (BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT) {
					// A right-click returns to INIT and resets the main button of the current sub
					// mode: LOAD to 0, SAVE to 1, DELETE to 2. Any other sub mode keeps index 0.
					if ((DSELECT)CL8MC.GetCurSMode () == DSELECT.NANIDO) {
						CL8MC.SetNextMode(MAINMODE.SELECT,(int)DSELECT.LOAD);
					} else {
						CL8MC.SetNextMode(MAINMODE.SELECT,(int)DSELECT.INIT);
					}
					int index = 0;
					switch ((DSELECT)CL8MC.GetCurSMode ()) {
					case DSELECT.LOAD:
						index = 0;
						break;
					case DSELECT.SAVE:
						index = 1;
						break;
					case DSELECT.DELETE:
						index = 2;
						break;
					}
					CL7GG.SelectMainIF.Button[index].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
				} else {
					// セーブかロードかいろいろな時に押すとこちらで各処理を行う。
					for (int i = 0; i < 4; i++)
					{
						// クリックされた。
						if (CL7GG.SelectDataIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
						{
							switch( (DSELECT)CL8MC.GetCurSMode() ){
							case DSELECT.LOAD:
								CL8G.ResetForDataLoad ();
								SaveLoad.LoadData(i);

								// ここを入れ忘れると困る。
								IsInit = false;
								// After the slot loads, a PlayerSyozoku of -1 sends the player to
								// difficulty selection with the slot remembered. Any other value
								// leaves through MoveFlag on the next frame.
								if (CL8G.PlayerSyozoku == -1) {
									CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.NANIDO);
									InitLoadDataNum = i;
								} else {
									MoveFlag = true;
								}
								break;
							case DSELECT.SAVE:
								// The labels are reloaded right away here. The flag makes Main_1
								// reload them again on the next frame.
								IsCurTurnChangeData = true;

								SaveLoad.SaveData(i);
								CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
								CL8MC.SetNextMode(MAINMODE.SELECT,(int)DSELECT.INIT);

								// セーブデータレベル
								SaveDataList = RendaVia.SaveLoad.GetSaveDataList();
								break;
							case DSELECT.DELETE:
								IsCurTurnChangeData = true;

								SaveLoad.SaveInitData(i);
								CL7GG.SelectMainIF.Button[2].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
								CL8MC.SetNextMode(MAINMODE.SELECT,(int)DSELECT.INIT);

								// セーブデータレベルを読み込み
								SaveDataList = RendaVia.SaveLoad.GetSaveDataList();
								break;
							default:
								MessageBox.Show ("実装されていない処理です：Func_SL_DATASELECT()");
								break;
							}
						}
					}
				}
			}
		}

		// ナンドのNANDO
		public void Func_NANDO_MAIN()
		{
			// 画像を描く
			ThirdTex.Draw ();

			/// 入力判定はGetInputで行われる。

			// 操作を省く。
			if (GV.P_Input.GetButtonData (BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT) {
				CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.LOAD);
				InitLoadDataNum = -1;
			}
		}

		/// <summary>
		/// Row under the mouse this frame, or -1 if none; GetInput writes it and TextDataDraw reads
		/// it.
		/// </summary>
		private int CurOnButtonNum = -1;
		public void GetInput(DSELECT s_mode)
		{			
				// どこがボタンなのかを入れるのが苦痛になった。めんどくさい事を続けると病んでしまう・・。
			int lr_up_knshi_x = 0;
			CurOnButtonNum = -1;
			Point p = GV.P_Input.GetCurPoint ();

			// INIT has 4 rows, NANIDO has 3 and the data lists have 7. For the lists, the left
			// edge moves by -(640-512-50) = -78, so x runs from 443 to 640.
			int button_max_num = 4;
			if (s_mode == DSELECT.NANIDO) {
				button_max_num = 3;
				lr_up_knshi_x = 0;
			} else if (s_mode != DSELECT.INIT) {
				// セーブかロードのデータ一覧レベル
				button_max_num = 7;
				// left, right button Before kinsi
				// レベルはIF_DATA画像準拠の文字ボタン
				lr_up_knshi_x = -(640 - 512 - 50);
			}
			for (int i = 0; i < button_max_num; i++) {
				// 59->58 当たり判定の評価式は<0->49.999999の判定でも良いが、大体は最後のdotまで外す。気をつけて３３～５３はしてるけど
				if (p.X > 521 + lr_up_knshi_x && p.X < 640 && p.Y > 33 + 20 * i && p.Y < 55 + 20 * i) {
						CurOnButtonNum = i;
						// A click acts on the first matching row and returns, so at most one
						// action happens per frame.
						if (GV.P_Input.GetButtonData (BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) {
							CL7M.ButtonClickSound.Play ();
							if (s_mode == DSELECT.INIT) {
								switch (i) {
								case 0:
									CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.LOAD);
									return;
								case 1:
									
									// 護身用
									if (!IsInit)
										CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.SAVE);
									return;
								case 2:
									CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.DELETE);
									return;
								case 3:
									// 終了。
									GV.P_System.SetEndFlag ();
									return;
								default:
									System.Windows.Forms.MessageBox.Show ("実装されていない処理番号です：GetInput():" + i.ToString());
									return;
								}
							} else if (s_mode == DSELECT.LOAD) {
								// 現在書いてあるデータのレベルが文字情報として持ってるので、それをムリヤリプレイヤー名で照らし合わせるようにしてる。微妙。
								if (SaveDataList [i] == "Dt" + (i + 1).ToString() + ": No Data") {
									CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.NANIDO);
									InitLoadDataNum = i;
								} else {
									CL8G.ResetForDataLoad ();
									SaveLoad.LoadData (i);
									IsInit = false;
									MoveFlag = true;
								}
							} else if (s_mode == DSELECT.SAVE) {
								// Save and delete do not reload SaveDataList here;
								// IsCurTurnChangeData makes Main_1 reload it on the next frame.
								SaveLoad.SaveData (i);
								CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
								CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.INIT);
								IsCurTurnChangeData = true;
							} else if (s_mode == DSELECT.DELETE) {
								SaveLoad.SaveInitData (i);
								CL7GG.SelectMainIF.Button[2].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
								CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.INIT);
								IsCurTurnChangeData = true;
							} 
							// 難易度選択モード
							else if (s_mode == DSELECT.NANIDO) {
								// 仕様変更により1-3ではなく0-2好感度に選ぶように変更になるので、下の計算を考慮するのをやめた。
								if (i == 2 && !CL8G.IsHardModeOK)
									return;
								// The remembered slot is reset and loaded, the game is marked as
								// started, and PlayerSyozoku is set to 4 and GameLevel to the row
								// index 0–2. The mode then moves to the opening event and the main
								// buttons are reset.
								CL8G.ResetForDataLoad ();

								SaveLoad.LoadData (InitLoadDataNum);
								InitLoadDataNum = -1;

								// ここを入れ忘れると困る。
								IsInit = false;
								// cl7_g
								// 難易度選択時に弄る為、ここに弄るのが適切だと思われる（とぬかしている）
								CL8G.PlayerSyozoku = 4;
								CL8G.GameLevel = i;

								CL8MC.SetNextMode(MAINMODE.OP_ED_EVENT,(int)DOD_ED_EVENT.OPENING);

								for (int aa = 0; aa < 4; aa++) {
									CL7GG.SelectMainIF.Button [aa].SetButtonStatus (JalvirixButton.ButtonStatus.NORMAL);
								}
							}
							return;
						} // L_CLICK_MOVED
				} // MouseRang
			} // ButtonL
		} // ---

		// One Frame draw text data
		public void TextDataDraw(MAINMODE m_mode)
		{
			if (MoveFlag) {
				// Load効果で移動する場合は上書きされない
				return;
			}
			if (m_mode != MAINMODE.SELECT)
				return;
			
			CL8MC.GetNextMMode();
			if ((DSELECT)CL8MC.GetCurSMode() == DSELECT.INIT) {

				// Each row is drawn black when hovered and white otherwise.
				if (CurOnButtonNum == 0) {
					// 現在の　ロードが押されたら
					MainText [1].ChangePosition (521 + 35, 33 + 4);
					MainText [1].SetMessage ("ロード", false);
					MainText [1].Draw ();
				} else {
					MainText [0].ChangePosition (521 + 35, 33 + 4);
					MainText [0].SetMessage ("ロード", false);
					MainText [0].Draw ();
				}

				// The save row is drawn gray while no slot is loaded, whatever the hover.
				if (IsInit) {
					// No Dataでは無いがセーブ不可
					MainText [2].ChangePosition (521 + 35, 53 + 4);
					MainText [2].SetMessage ("セーブ", false);
					MainText [2].Draw ();
				} else if (CurOnButtonNum == 1) {
					MainText [1].ChangePosition (521 + 35, 53 + 4);
					MainText [1].SetMessage ("セーブ", false);
					MainText [1].Draw ();
				} else {
					MainText [0].ChangePosition (521 + 35, 53 + 4);
					MainText [0].SetMessage ("セーブ", false);
					MainText [0].Draw ();
				}

				if (CurOnButtonNum == 2) {
					MainText [1].ChangePosition (521 + 44, 73 + 4);
					MainText [1].SetMessage ("消去", false);
					MainText [1].Draw ();
				} else {
					MainText [0].ChangePosition (521 + 44, 73 + 4);
					MainText [0].SetMessage ("消去", false);
					MainText [0].Draw ();
				}

				if (CurOnButtonNum == 3) {
					MainText [1].ChangePosition (521 + 44, 93 + 4);
					MainText [1].SetMessage ("終了", false);
					MainText [1].Draw ();
				} else {
					MainText [0].ChangePosition (521 + 44, 93 + 4);
					MainText [0].SetMessage ("終了", false);
					MainText [0].Draw ();
				}

			} else if ((DSELECT)CL8MC.GetCurSMode() == DSELECT.NANIDO) {
				// The third row is drawn gray while hard mode is locked, even when hovered.
				for (int i = 0; i < 3; i++) {
					int aa = 1;
					// 色決定(選択中は黒、それ以外は白)
					if (CurOnButtonNum != i)
						aa = 0;
					MainText [aa].ChangePosition (520 + 35, 33 + 20 * i + 4);
					if (i == 0) {
						MainText [aa].SetMessage ("易しい", false);
					} else if (i == 1) {
						MainText [aa].SetMessage ("ふつう", false);
					} else {
						// aaをgrayにする
						if (!CL8G.IsHardModeOK)
							aa = 2;
						MainText [aa].SetMessage ("難しい", false);
						MainText [aa].ChangePosition (520 + 35, 33 + 20 * i + 4);
					}
					MainText [aa].Draw ();
				}
			} else if ((DSELECT)CL8MC.GetCurSMode() != DSELECT.INIT) {
				// Indexes SaveDataList from 0 to 6, so the list must hold at least seven labels.
				for (int i = 0; i < 7; i++) {
					// 色決定(選択中は黒、それ以外は白)
					if (CurOnButtonNum != i) {
						MainText [0].ChangePosition (430 + 23, 33 + 20 * i + 4);
						MainText [0].SetMessage (SaveDataList[i], false);
						MainText [0].Draw ();
					}
					else {
						MainText [1].ChangePosition (430 + 23, 33 + 20 * i + 4);
						MainText [1].SetMessage (SaveDataList[i], false);
						MainText [1].Draw ();
					}
				}
			}
		}
		#endregion
	}
}
