/*
 * Draws the overlays that sit on top of the map, chosen each frame from the current main mode and
 * sub mode read from CL8MC. During game start it shows the scenario buttons and the faction-choice
 * prompts, and during the enemy turn it shows the acting faction's name. Otherwise it can show a
 * card owner's name and the turn-start or end-of-game banners. Draw also handles clicks, writing
 * choices into CL8G and requesting mode changes through CL8MC.SetNextMode. Most messages share the
 * single EnemySeiryokuNameText, so each use moves it and resets its text before drawing.
 */
using System;
using System.Drawing;

using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// その他のインターフェースクラス
	/// 敵ターンのカード表示・ターンチェンジ
	/// </summary>
	public class AnotherInterface : IDisposable
	{
		private Tex2D ChoiseSeiryokuBackTex;				//勢力選択背景
		private Tex2D IsOKChoiseSeiryokuBackTex;			//勢力確認背景
		private TextDraw EnemySeiryokuNameText;				//プレイヤー名前表示テキスト
		private TextDraw EnemySeiryokuNameText2;
		private Tex2D YourTurnMessageWaku;					//ユーアートーンメッセージ
		/// <summary>
		/// Two buttons: index 0 confirms the chosen faction and index 1 goes back to faction
		/// selection.
		/// </summary>
		private JalvirixButton[] ChoiseUnitFinalButton;
		private Tex2D EnemySeiryokuNameBackTex;				//カード表示用の背景(仮)
		private JalvirixButton[] ScenarioChoiseButton;			//シナリオ選択
		/// <summary>
		/// Indexed by the numst value in Draw: 0 is white for an idle button, 1 is black for a
		/// hovered, pressed or selected one, and 2 is dark gray for the unavailable second
		/// scenario.
		/// </summary>
		private TextDraw[] ScenarioNameText;				//シナリオボタン文字列
		
		/// <summary>
		///「その他」クラスのコンストラクタ関数
		/// 各テクスチャ・テキストデータを初期化する
		/// </summary>
		public AnotherInterface()
		{
			//敵カード表示用背景画像の初期化
			EnemySeiryokuNameBackTex = new Tex2D(0, 1, 0, 84, 256, 32);
			EnemySeiryokuNameBackTex.SetTexUV(0, 626, 868, 256, 32);
			EnemySeiryokuNameBackTex.ChangeAlpha(200);

			EnemySeiryokuNameText = new TextDraw(false, 14, Color.White, 425, 453, 500, false);

			YourTurnMessageWaku = new Tex2D(2, 1, 220, 220, 256, 64);
			YourTurnMessageWaku.SetTexUV(0, 0, 135, 256, 64);
			YourTurnMessageWaku.ChangeAlpha(200);

			ChoiseSeiryokuBackTex = new Tex2D(0, 1, 5, 5, 512, 64);
			ChoiseSeiryokuBackTex.SetTexUV(0, 256, 512, 512, 64);

			IsOKChoiseSeiryokuBackTex = new Tex2D(0, 1, 5, 5, 512, 256);
			IsOKChoiseSeiryokuBackTex.SetTexUV(0, 256, 576, 512, 256);

			ChoiseUnitFinalButton = new JalvirixButton[2];
			for (int i = 0; i < 2; i ++) {
				// The buttons sit side by side at x 74 and 219 (74 + 145), both at y 181. ON, DOWN
				// and CLICK share one UV, so only NORMAL looks different.
				ChoiseUnitFinalButton[i] = new JalvirixButton(0, 74 + 145 * i, 181, 128,  32, 122, 28, CL7M.ButtonClickSound);
				ChoiseUnitFinalButton[i].SetTexUV(JalvirixButton.ButtonStatus.NORMAL,			0,   384);
				ChoiseUnitFinalButton[i].SetTexUV(JalvirixButton.ButtonStatus.ON,			128, 384);
				ChoiseUnitFinalButton[i].SetTexUV(JalvirixButton.ButtonStatus.DOWN,			128, 384);
				ChoiseUnitFinalButton[i].SetTexUV(JalvirixButton.ButtonStatus.CLICK,		128, 384);
			}

			ScenarioChoiseButton = new JalvirixButton[2];
			for (int i = 0; i < 2; i ++) {
				// Two scenario buttons are stacked 26 pixels apart in the top right corner, and
				// SELECTED marks the one that is selected.
				ScenarioChoiseButton[i] = new JalvirixButton(2, 460, 5 + i * 26, 256, 32, 174, 25, CL7M.ButtonClickSound);
				ScenarioChoiseButton[i].SetTexUV(JalvirixButton.ButtonStatus.NORMAL,			198, 448);
				ScenarioChoiseButton[i].SetTexUV(JalvirixButton.ButtonStatus.ON,			198, 480);
				ScenarioChoiseButton[i].SetTexUV(JalvirixButton.ButtonStatus.DOWN,			198, 480);
				ScenarioChoiseButton[i].SetTexUV(JalvirixButton.ButtonStatus.NOUSE_0,	198, 512);
				ScenarioChoiseButton[i].SetTexUV(JalvirixButton.ButtonStatus.SELECTED,	198, 544);
			}

			ScenarioNameText = new TextDraw[3];
			ScenarioNameText[0] = new TextDraw(false, 12, Color.White, 0, 0, 100, false);
			ScenarioNameText[1] = new TextDraw(false, 12, Color.Black, 0, 0, 100, false);
			ScenarioNameText[2] = new TextDraw(false, 12, Color.DarkGray, 0, 0, 100, false);
		}

		/// <summary>
		/// テクスチャ・テキストデータ破棄
		/// </summary>
		public void End()
		{
			if(ChoiseSeiryokuBackTex != null)		ChoiseSeiryokuBackTex.End();
			if(IsOKChoiseSeiryokuBackTex != null)	IsOKChoiseSeiryokuBackTex.End();
			EnemySeiryokuNameText.End();
			if(YourTurnMessageWaku != null)			YourTurnMessageWaku.End();
			if(EnemySeiryokuNameBackTex != null)	EnemySeiryokuNameBackTex.End();

			if(ChoiseUnitFinalButton != null)
				for(int i=0;i<2;i++)ChoiseUnitFinalButton[i].End();

			for(int i=0;i<ScenarioChoiseButton.Length;i++)ScenarioChoiseButton[i].End();

			for(int i=0;i<ScenarioNameText.Length;i++)ScenarioNameText[i].End();

			// Dispose is empty, so the releasing above is all the cleanup this class does.
			Dispose();
		}

		/// <summary>
		/// 描画
		/// </summary>
		public void Draw()
		{
			MAINMODE    MainMode	= CL8MC.GetCurMMode();

			if (MainMode == MAINMODE.GAMESTART)			//ゲーム開始中？
			{
				DGAMESTART	GStartMode	= (DGAMESTART)CL8MC.GetCurSMode();
				if (GStartMode == DGAMESTART.INIT)
				{
					// A NumScenario of -1 makes button 0 SELECTED and sets NumScenario to 0,
					// without calling ChangeScenario.
					if (CL8G.NumScenario == -1) {
						ScenarioChoiseButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.SELECTED);
						CL8G.NumScenario = 0;
					}

					// This check runs every frame while IsAddScenario is false. It undoes the
					// NORMAL that a click on button 0 gives button 1, so the second scenario stays
					// unavailable.
					if (CL8G.IsAddScenario == false)
						ScenarioChoiseButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);

					// numst picks which text object labels the button. Hovered, pressed or
					// selected gives 1, and idle stays 0.
					int numst = 0;
					JalvirixButton.ButtonStatus bst = ScenarioChoiseButton[0].GetButtonStatusAndDraw();
					if (bst == JalvirixButton.ButtonStatus.ON || bst == JalvirixButton.ButtonStatus.DOWN || bst == JalvirixButton.ButtonStatus.SELECTED)
						numst = 1;
					else if (bst == JalvirixButton.ButtonStatus.CLICK) {
						ScenarioChoiseButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.SELECTED);
						ScenarioChoiseButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
						CL8G.NumScenario = 0;
						CL8Func.ChangeScenario(0);
						numst = 1;
					}
					// The label sits 6 pixels right of and 8 below the button's corner at (460,
					// 5). The second label at y 39 follows the same rule, 5 + 26 + 8.
					ScenarioNameText[numst].ChangePosition(466, 13);
					ScenarioNameText[numst].SetMessage("シナリオ1:戦乱の夜明け", false);
					ScenarioNameText[numst].Draw();

					numst = 0;
					bst = ScenarioChoiseButton[1].GetButtonStatusAndDraw();
					if (bst == JalvirixButton.ButtonStatus.ON || bst == JalvirixButton.ButtonStatus.DOWN || bst == JalvirixButton.ButtonStatus.SELECTED)
						numst = 1;
					else if (bst == JalvirixButton.ButtonStatus.CLICK) {
						ScenarioChoiseButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.SELECTED);
						ScenarioChoiseButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
						CL8G.NumScenario = 1;
						CL8Func.ChangeScenario(1);
						numst = 1;
					}
					else if (bst == JalvirixButton.ButtonStatus.NOUSE_0)
						numst = 2;
					ScenarioNameText[numst].ChangePosition(466, 39);
					if (bst != JalvirixButton.ButtonStatus.NOUSE_0)
						ScenarioNameText[numst].SetMessage("シナリオ2:迎撃開始", false);
					else
						ScenarioNameText[numst].SetMessage("シナリオ2:？？？？？？？", false);
					ScenarioNameText[numst].Draw();


					ChoiseSeiryokuBackTex.Draw();
					EnemySeiryokuNameText.ChangePosition(10, 12);
					EnemySeiryokuNameText.SetMessage("プレイする勢力を選択して下さい。\n(プレイする勢力の拠点を左クリックして下さい)", false);
					EnemySeiryokuNameText.Draw();
				}
				else
				{
					// Any sub mode other than INIT is treated as the confirmation step.
					IsOKChoiseSeiryokuBackTex.Draw();
					if (ChoiseUnitFinalButton[0].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK)
					{
						// Confirming switches to the player's main mode in its GAMESTART_MES sub
						// mode. It makes the player's faction current and clears the selected
						// point. It also resets the scenario buttons but leaves NOUSE_0 on a
						// disabled second button.
						CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.GAMESTART_MES);
						CL8G.E_Data.CurSeiryoku = CL8G.PlayerSyozoku;
						CL8G.CurSelectPoint = -1;
						ScenarioChoiseButton[0].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
						if (ScenarioChoiseButton[1].GetButtonStatus() != JalvirixButton.ButtonStatus.NOUSE_0)
							ScenarioChoiseButton[1].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
					}

					if (ChoiseUnitFinalButton[1].GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK)
					{
						// Going back requests GAMESTART sub mode 0 and clears the current faction
						// and the selected point.
						CL8MC.SetNextMode(MAINMODE.GAMESTART, 0);
						CL8G.E_Data.CurSeiryoku = -1;
						CL8G.CurSelectPoint     = -1;
					}
				}
				// Returning here keeps the turn banners below from drawing during game start.
				return;
			}
			//敵ターンモード中の場合はそれ用の表示を行う
			else if(MainMode == MAINMODE.MAIN_ENEMY)
			{
				// The name is skipped when the acting faction has the last faction index,
				// SEIRYOKUNUM-1, or is the player's own.
				if(CL8G.E_Data.CurSeiryoku != ConstParam.SEIRYOKUNUM-1 && CL8G.E_Data.CurSeiryoku != CL8G.PlayerSyozoku)
				{
					EnemySeiryokuNameText.ChangePosition(425, 453);
					EnemySeiryokuNameText.SetMessage(MD.GetName(DDT.SEIRYOKU, CL8G.E_Data.CurSeiryoku) + "　戦略中",false);
					EnemySeiryokuNameText.Draw();
				}
			}
			else if (CL8G.EnemyCardDraw != -1)
			{
				// Outside game start and the enemy turn, a CL8G.EnemyCardDraw other than -1 is the
				// faction whose name is drawn over the card background at (10, 90).
				EnemySeiryokuNameBackTex.Draw();
				EnemySeiryokuNameText.ChangePosition(10, 90);
				EnemySeiryokuNameText.SetMessage(MD.GetName(DDT.SEIRYOKU, CL8G.EnemyCardDraw), false);
				EnemySeiryokuNameText.Draw();
			}

			//プレイヤーターン開始の表示をする
			if (CL8MC.GetCurMMode() == MAINMODE.MAIN_MY && CL8MC.GetCurSMode() == (int)DMAIN_MY.GAMESTART_MES)
			{
				// The mode is read again here. A game-start return can't reach this point, so only
				// the MAIN_MY check matters.
				YourTurnMessageWaku.Draw();
				EnemySeiryokuNameText.ChangePosition(228, 228);
				EnemySeiryokuNameText.SetMessage("それではゲームスタートです！",false);
				EnemySeiryokuNameText.Draw();
			}
			else if(CL8G.E_Data.Timer > 0.25f && CL8MC.GetCurSMode() != 1)
			{
				// An IsEnding of -1 shows the ordinary turn message. Any other value shows the
				// all-bases-captured message instead.
				if (CL8G.IsEnding == -1)
				{
					// Setting IsPlayTurnSound right after playing keeps the turn sound from
					// repeating on later frames while the banner stays up.
					if(CL8G.E_Data.IsPlayTurnSound == false)
					{
						CL7M.NextTurnSound.Play();
						CL8G.E_Data.IsPlayTurnSound = true;								//再生しました！
					}
					YourTurnMessageWaku.Draw();
					EnemySeiryokuNameText.ChangePosition(228, 228);
					EnemySeiryokuNameText.SetMessage("あなたのターンです。",false);
					EnemySeiryokuNameText.Draw();
				}
				else
				{
					if(CL8G.E_Data.IsPlayTurnSound == false)
					{
						CL7M.NextTurnSound.Play();
						CL8G.E_Data.IsPlayTurnSound = true;								//再生しました！
					}
					YourTurnMessageWaku.Draw();
					EnemySeiryokuNameText.ChangePosition(228, 228);
					EnemySeiryokuNameText.SetMessage("あなたの勢力は全拠点を\n制圧しました！",false);
					EnemySeiryokuNameText.Draw();
				}
			}
			else if(CL8MC.GetCurSMode() == 1)
			{
				// Sub mode 1 is left out of the timer branch above, so the all-bases-lost message
				// shows whatever the timer holds. This check is not tied to a particular main
				// mode.
				YourTurnMessageWaku.Draw();
				EnemySeiryokuNameText.ChangePosition(228, 228);
				EnemySeiryokuNameText.SetMessage("あなたの勢力は全拠点を\n失ってしまいました…",false);
				EnemySeiryokuNameText.Draw();
			}
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Dispose()
		{
		}
	}
}
