/*
 * Runs the strategy map screen: each call of Main_0 reads the game mode from CL7G, lets the map be
 * dragged, draws the map, points, cards, interface windows and text, and then runs the logic for
 * that mode. Turns after the player's own actions run as a state machine. GAMEDATA.E_TurnData.Mode
 * indexes the E_Func delegate array, and Main_0 keeps calling the chosen step while
 * E_TurnData.IsLoop stays true, then switches to E_TurnData.NextGameMode. The steps share no
 * arguments and pass everything through static GAMEDATA state: P_Data for points, S_Data for
 * sides, E_TurnData for the sequence and T_Data for the player's turn. A step that waits for a
 * click, a timer or a scroll clears IsLoop so it resumes on the next call. When the rotation of
 * sides comes back to the player, CARDGET_7 applies the round's upkeep and LastInfo_8 steps
 * through the closing messages until control returns to ML_MAIN.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using Jalvirix;
using Jalvirix.Object3D;

namespace RendaVia
{

    /// <summary>
    /// Derives from Task and registers Main_0 as its only main function; End releases what the
    /// constructor creates, including the static controllers it stores on CL7G.
    /// </summary>
    public class Main : Task
    {
        /// <summary>
        /// Signature of every step stored in E_Func. Steps take no arguments and return nothing;
        /// they read and write GAMEDATA.E_TurnData and choose their successor by setting its Mode.
        /// </summary>
        public delegate void EnemyTurnFunc();

        #region 変数
        /// <summary>
        /// Map, point, card and event controllers are created once in the constructor and released
        /// in End; Main_0 draws them every call, so they must exist before the first call.
        /// </summary>
        Map MapController;
        MapPoint PointController;
        public CardSystem CardController;
        EventSystem EventController;

        /// <summary>
        /// Two TextDraw objects that differ only in colour: index 1 (black) is drawn four times at
        /// one-pixel offsets and index 0 (white) once on top, which gives the button labels an
        /// outline. Index 1 also draws the credit text, which changes its alpha.
        /// </summary>
        TextDraw[] ButtonText;
        /// <summary>
        /// A single TextDraw reused for many strings per call; each ChangePosition, SetMessage,
        /// Draw sequence overwrites the previous position and text, so the order of those three
        /// calls matters.
        /// </summary>
        TextDraw MainMessegeText;
        TextDraw SeiryokuSetumeiText;

        /// <summary>
        /// Draws the bottom status strip (player name, Sisan and SisanPerTurn) and the header that
        /// names the side currently acting.
        /// </summary>
        TextDraw TextBoxText;

        /// <summary>
        /// Written only by SetEnemyTurnMessage, which copies E_TurnData.Message after the step loop
        /// in the ML_NOTMYTURN_M, ML_NAISEIKEKKA, ML_NEWUNIT and ED_LAST modes.
        /// </summary>
        string EnemyTurnMessage = "";

        /// <summary>
        /// Indexed by (int)GAMEDATA.E_TurnData.Mode, so the array order must match the numbering of
        /// ENEMYTURNMODE; an out-of-range Mode throws when the step loop indexes it.
        /// </summary>
        EnemyTurnFunc[] E_Func;

        #endregion

        public Main()
        {
            // Main_0 is the only function in the task's MainFunc array, so all per-call work for
            // this screen starts there.
            MainFunc = new taskMainFunc[1] { Main_0 };
            ButtonText = new TextDraw[2];
            ButtonText[0] = new TextDraw(false, 16, Color.White, 7, 2, 50, false);
            ButtonText[1] = new TextDraw(false, 16, Color.Black, 7, 2, 50, false);

            // MainMessegeText and SeiryokuSetumeiText are built with the same arguments except the
            // last one; the positions passed here are replaced by ChangePosition before every
            // draw.
            MainMessegeText = new TextDraw(false, 14, Color.White, 100, 395, 100, false);
            SeiryokuSetumeiText = new TextDraw(false, 14, Color.White, 100, 395, 33, false);

            TextBoxText = new TextDraw(false, 14, Color.White, 70, 440, 25, false);

            // マップコントローラの初期化
            MapController = new Map();
            EventController = new EventSystem();
            // ポイントコントローラの初期化
            PointController = new RendaVia.MapPoint();

            CardController = new CardSystem();

            // The number and mark controllers live on CL7G rather than on Main, so other code can
            // reach them; CL7G.End in End releases them.
            CL7G.SuujiController = new SuujiSystem();
            CL7G.MojiController = new MojiSystem();

            CL7G.A_Interface = new AnotherInterface();

            // The numeric suffix of each step name equals its index: GetData_0 sits at 0, ATTACK_3
            // at 3 and WaitForUnitSet_11 at 11, the same suffixes that the ENEMYTURNMODE values
            // used in this class carry. Inserting or reordering an entry shifts every later step
            // to the wrong mode.
            E_Func = new EnemyTurnFunc[12]
               {GetData_0,    THINK_1,  CARDSET_2    ,ATTACK_3,ATTACK_EFFECT_4,ATTACK_WAIT_5,
                   NEXTTURN_6,CARDGET_7,LastInfo_8,GameOver_9,GameClear_10,WaitForUnitSet_11};

            // Starts the background track with the second argument true; StartNextEvent restarts
            // the same track the same way, and the credits end restarts it with false.
            GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3", true);
            // CL7M owns the sound effects played throughout this class (button click, battle,
            // confusion and others), so it is initialised before the first Main_0 call can play
            // one.
            CL7M.Init();

        }


        /// <summary>
        /// The order per call is fixed: map drag input, drawing back to front, text chosen by mode,
        /// then mode logic. Because drawing happens before the logic, a mode change made here is
        /// first drawn on the next call.
        /// </summary>
        public void Main_0()
        {
            GAMEMODE mode = CL7G.GetGameMode();
            #region クリックされた座標によって動かす処理
            // The map can be dragged only on the player's main map and on the side selection
            // screen; every other mode keeps MoveData under the control of the turn steps.
            if (mode == GAMEMODE.ML_MAIN || mode == GAMEMODE.CH_SEIRYOKU)
            {
                GetMouseMove();
            }
            #endregion

            // 描画処理
            MapController.Draw(mode);

            PointController.Draw(mode);
            CL7G.MojiController.Draw();
            CL7G.SuujiController.DrawMapSuuji();

            CardController.Draw(mode);

            #region 独自画面

            // A_Interface is drawn after the cards and before every CL7GG window, so those windows
            // cover it.
            CL7G.A_Interface.Draw();
            #endregion

            #region インターフェース関連
            // The seven CL7GG windows are drawn every call regardless of mode; each window chooses
            // for itself whether it shows anything.
            CL7GG.MainTexWindowIF.Draw();
            CL7GG.EventMessageIF.Draw();
            CL7GG.NaiseiKekkaIF.Draw();
            CL7GG.NewUnitIF.Draw();
            CL7GG.S_ChoiseIF.Draw();
            CL7GG.EndingIF.Draw();
            CL7GG.JH_ChoiseIF.Draw();
            #endregion
            EventController.Draw();

            // The second card-related draw of this call; only the unit marks are redrawn, above
            // the windows drawn just before.
            CardController.DrawOnlyUnitMark(mode);
            #region　テキスト描画関連
            // Exactly one text routine runs per call. Side selection and placement confirmation
            // have their own layouts, and Text handles the map and turn modes and draws nothing
            // for any other mode.
            if (mode == GAMEMODE.CH_SEIRYOKU || mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
            {
                TextForChoiseSeiryoku(mode);
            }
            else if (mode == GAMEMODE.ML_SENTAKU)
            {
                TextForML_SENTKAU(mode);
            }
            else
            {
                Text(mode);
            }
            #endregion
            // モード別処理
            switch (mode)
            {

                // Both side selection modes share one handler, which branches on mode to tell
                // browsing points apart from confirming the choice.
                case GAMEMODE.CH_SEIRYOKU:
                    Func_CH_SEIRYOKU(mode); break;
                case GAMEMODE.CH_SEIRYOKU_KETTEI:
                    Func_CH_SEIRYOKU(mode); break;
                case GAMEMODE.ML_MAIN:
                    Func_ML_MAIN(); break;
                case GAMEMODE.ML_SENTAKU:
                    Func_ML_SENTAKU(mode); break;
                case GAMEMODE.EV_MAIN:
                    Func_EV(mode); break;
                // FuncBeforeLoop runs first, then the while loop calls steps until one clears
                // IsLoop. Several instant steps can therefore chain within one call (for example
                // NEXTTURN_6, GetData_0, THINK_1, CARDSET_2), while steps that wait for input, a
                // timer or a scroll stop the chain until the next call.
                case GAMEMODE.ML_NOTMYTURN:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    // The game mode changes only when the steps asked for a different one, so an
                    // unchanged mode is never set again.
                    if (mode != GAMEDATA.E_TurnData.NextGameMode)
                    {
                        CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    }
                    break;
                // The same step loop as ML_NOTMYTURN, followed by a copy of the step's message.
                // Text draws E_TurnData.Message in this mode and in ED_LAST.
                case GAMEMODE.ML_NOTMYTURN_M:
                    {
                        GAMEDATA.E_TurnData.FuncBeforeLoop();
                        while (GAMEDATA.E_TurnData.IsLoop)
                        {
                            E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                        }
                        if (mode != GAMEDATA.E_TurnData.NextGameMode)
                        {
                            CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                        }
                        SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    }
                    break;
                // Reached when LastInfo_8 sets NextGameMode to ML_NAISEIKEKKA; the loop keeps
                // LastInfo_8 running while Text draws the per-side result table.
                case GAMEMODE.ML_NAISEIKEKKA:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode)
                    {
                        CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    }
                    SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;

                // Reached when CARDGET_7 or LastInfo_8 choose ML_NEWUNIT for the unit unlock and
                // level-up messages; Text draws them at (162, 237).
                case GAMEMODE.ML_NEWUNIT:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode)
                    {
                        CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    }
                    SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;
                // GameClear_10 switches to ED_LAST once the ending stage number passes 1; the
                // credits then run in the same step loop.
                case GAMEMODE.ED_LAST:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode)
                    {
                        CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    }
                    SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;

            }
        }

        /// <summary>
        /// Controllers are released without null checks because the constructor always assigns
        /// them; the TextDraw fields are checked individually. CL7G.End comes last, after every
        /// object that may still use the static controllers.
        /// </summary>
        public override void End()
        {
            MapController.End();
            PointController.End();
            CardController.End();
            EventController.End();
            if (ButtonText != null)
            {
                for (int i = 0; i < ButtonText.Length; i++)
                {
                    if (ButtonText[i] != null)
                    {
                        ButtonText[i].End();
                    }
                }
            }
            if (MainMessegeText != null)
            {
                MainMessegeText.End();
            }
            if (SeiryokuSetumeiText != null)
            {
                SeiryokuSetumeiText.End();
            }
            if (TextBoxText != null)
            {
                TextBoxText.End();
            }

            CL7G.End();
        }
        #region モード別処理
        #region 推奨勢力選択関連
        /// <summary>
        /// In CH_SEIRYOKU only point input runs, and it selects a side. In CH_SEIRYOKU_KETTEI
        /// button 0 confirms and button 1 returns to browsing. Each button is checked for
        /// OnPushButton once per call, and button 0 takes precedence.
        /// </summary>
        public void Func_CH_SEIRYOKU(GAMEMODE mode)
        {
            if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
            {
                if (CL7GG.S_ChoiseIF.Button[0].GetButtonStatus() == JalvirixButton.ButtonStatus.OnPushButton)
                {
                    CL7M.ButtonClickSound.Play();

                    // Confirming starts event 0 only while it has not been marked done. If
                    // IsEventEnd[0] is already true, the button sound plays but the mode stays
                    // CH_SEIRYOKU_KETTEI.
                    if(!GAMEDATA.IsEventEnd[0])
                    {
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.EV_MAIN;
                        // The two values read here for event 0 are the ones Func_EV later passes
                        // to EventController.Input; StartNextEvent fills the same fields for later
                        // events.
                        GAMEDATA.E_TurnData.EventTex_Init = MD.GetInt(DDT.EVENT, 0, (int)EVENT.EVENT_TEX_INIT_0);
                        GAMEDATA.E_TurnData.NumEventGraph = MD.GetInt(DDT.EVENT, 0, (int)EVENT.EVENT_NUM_EVENT_GRAPH_1);

                        CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                        // All four SelectMainIF buttons are set to status 0 before the event
                        // starts.
                        for (int i = 0; i < 4; i++)
                        {
                            CL7GG.SelectMainIF.Button[i].SetButtonStatus(0);
                        }
                    }

                }
                else if (CL7GG.S_ChoiseIF.Button[1].GetButtonStatus() == JalvirixButton.ButtonStatus.OnPushButton)
                {
                    CL7M.ButtonClickSound.Play();
                    CL7G.SetGameMode(GAMEMODE.CH_SEIRYOKU);
                }

            }
            else
            {
                PointController.GetInput_ForCH_Seiryoku();
            }
        }
        #endregion
        #region ユニット配置確認関連
        /// <summary>
        /// Handles the yes or no prompt shown after the player picks a hand card and a point. Yes
        /// skips THINK_1 and enters the shared placement path at CARDSET_2 with the player's own
        /// choice; no drops the selected card and returns to the map.
        /// </summary>
        public void Func_ML_SENTAKU(GAMEMODE mode)
        {
            if (CL7GG.JH_ChoiseIF.Button[0].GetButtonStatus() == JalvirixButton.ButtonStatus.OnPushButton)
            {
                // Clears IsTurnEnd on every occupied point the player owns. WaitForUnitSet_11 sets
                // it again only on the point that receives the new card.
                for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count; i++)
                {
                    int tar = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum[i];
                    if (GAMEDATA.P_Data[tar].Card.Type != CARDTYPE.NO)
                    {
                        GAMEDATA.P_Data[tar].Card.IsTurnEnd = false;
                    }
                }

                GAMEDATA.IsCurSeiryokuNotNaisei = true;
                // CurSeiryoku is set to the player, so CARDSET_2 skips the map scroll and goes
                // straight to POINTBLINK_1, since the chosen point is already on screen.
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
                GAMEDATA.E_TurnData.SetCardPointNum = GAMEDATA.CurSelectPoint;
                GAMEDATA.E_TurnData.SetCardNum = GAMEDATA.CurSelectedCardNum;
                CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                // WaitForUnitSet_11 resets CurCardButtonStatus to -1 when the placement fade
                // finishes.
                GAMEDATA.CurCardButtonStatus = 2;
            }
            else if (CL7GG.JH_ChoiseIF.Button[1].GetButtonStatus() == JalvirixButton.ButtonStatus.OnPushButton)
            {
                // With CurSelectedCardNum at -1, Text shows the map point text again instead of
                // the card details.
                GAMEDATA.CurSelectedCardNum = -1;
                CL7G.SetGameMode(GAMEMODE.ML_MAIN);
            }
        }
        #endregion
        #region イベント関連

        /// <summary>
        /// EventTex_Init and NumEventGraph are set before EV_MAIN is entered, either by
        /// Func_CH_SEIRYOKU for event 0 or by StartNextEvent.
        /// </summary>
        public void Func_EV(GAMEMODE mode)
        {
            EventController.Input(
                mode,
                GAMEDATA.E_TurnData.EventTex_Init,
                GAMEDATA.E_TurnData.NumEventGraph);
        }
        #endregion
        #region プレイヤーターン関連
        /// <summary>
        /// Runs the player's free phase: hand card input, the two main window buttons, then point
        /// input. Button 0 ends the turn and button 1 opens SL_MAIN.
        /// </summary>
        public void Func_ML_MAIN()
        {
            CardController.GetInput();
            for (int i = 0; i < 2; i++)
            {
                if (CL7GG.MainTexWindowIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.OnPushButton)
                {
                    if (i == 0)
                    {
                        // IsMyTurnEnd decides where NEXTTURN_6 goes. While it is false, every
                        // attack the player makes returns to ML_MAIN; once it is true, NEXTTURN_6
                        // walks on through the remaining points and sides.
                        GAMEDATA.T_Data.IsMyTurnEnd = true;
                        GAMEDATA.CalcBeforeFrameData();
                        List<int> pointList = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum;

                        // Every point the player owns, empty or not, gets IsTurnEnd set. ATTACK_3
                        // then passes over each of them, and the player's list is stepped through
                        // without attacks until the next side begins.
                        for (int j = 0; j < pointList.Count; j++)
                        {
                            GAMEDATA.P_Data[pointList[j]].Card.IsTurnEnd = true;
                        }

                        GAMEDATA.IsCurSeiryokuNotNaisei = true;
                        // The sequence starts at ATTACK_3 for the player's own side, at the first
                        // list entry if CurPointListNum is 0; GetData_0 and THINK_1 are not run
                        // for the player.
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                        GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
                        CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                    }
                    else if (i == 1)
                    {
                        CL7G.SetGameMode(GAMEMODE.SL_MAIN);
                    }
                }
            }

            // Point input runs after the buttons in the same call and receives this Main, so it
            // can start the player's actions that use the step functions.
            PointController.GetInput(this);
        }
        #endregion
        #region テキスト関連
        /// <summary>
        /// Draws the side selection texts. In CH_SEIRYOKU this is a fixed prompt. In
        /// CH_SEIRYOKU_KETTEI it shows the chosen side's name, the MS_S_LIST.SYSTEM_6 text for that
        /// side, and the two button labels.
        /// </summary>
        public void TextForChoiseSeiryoku(GAMEMODE mode)
        {
            if (mode == GAMEMODE.CH_SEIRYOKU)
            {
                MainMessegeText.ChangePosition(20, 12);
                MainMessegeText.SetMessage("★★勢力選択★★\nプレイする勢力を選んで下さい。", false);
                MainMessegeText.Draw();
            }
            else if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
            {
                string syozokuName = MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku);
                // The x position is picked from the name length so that names of 4 to 8 characters
                // sit roughly centred: 4 characters start at 295, each extra character moves about
                // 10 pixels left, and 8 characters start at 260. A name of any other length is
                // drawn wherever MainMessegeText was last positioned, which after an earlier call
                // is (350, 354).
                if (syozokuName.Length == 4)
                {
                    MainMessegeText.ChangePosition(295, 107);
                }
                else if (syozokuName.Length == 5)
                {
                    MainMessegeText.ChangePosition(285, 107);
                }
                else if (syozokuName.Length == 6)
                {
                    MainMessegeText.ChangePosition(275, 107);
                }
                else if (syozokuName.Length == 7)
                {
                    MainMessegeText.ChangePosition(265, 107);
                }
                else if (syozokuName.Length == 8)
                {
                    MainMessegeText.ChangePosition(260, 107);
                }
                MainMessegeText.SetMessage(syozokuName, false);
                MainMessegeText.Draw();

                SeiryokuSetumeiText.ChangePosition(72, 138);
                SeiryokuSetumeiText.SetMessage(MD.GetString(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku, (int)MS_S_LIST.SYSTEM_6), false);
                SeiryokuSetumeiText.Draw();

                // Labels for S_ChoiseIF buttons 0 and 1, in the same order that Func_CH_SEIRYOKU
                // tests them: start the game, then choose again.
                MainMessegeText.ChangePosition(213, 354);
                MainMessegeText.SetMessage("ゲーム開始", false);
                MainMessegeText.Draw();

                MainMessegeText.ChangePosition(350, 354);
                MainMessegeText.SetMessage("勢力を選び直す", false);
                MainMessegeText.Draw();
            }
        }

        /// <summary>
        /// Draws the placement confirmation screen: the outlined button labels, the player's status
        /// strip, the selected card's details, the prompt from E_TurnData.Message, and the yes and
        /// no labels.
        /// </summary>
        public void TextForML_SENTKAU(GAMEMODE mode)
        {
            // The four offsets (-1,-1), (1,-1), (-1,1) and (1,1) draw the black copy around the
            // white one. For example, the Turn End label is drawn black at (9,404), (11,404),
            // (9,406) and (11,406), then white at (10,405).
            int[] x = new int[4] { -1, 1, -1, 1 };
            int[] y = new int[4] { -1, -1, 1, 1 };
            #region ButtonText
            // This method is called only for ML_SENTAKU, so the condition always holds here; the
            // block matches the button text in Text.
            if (mode != GAMEMODE.ED_LAST)
            {
                // The alpha is restored because the credit branch in Text changes ButtonText[1]'s
                // alpha through EndingMojiAlpha.
                if (ButtonText[1].GetAlpha() != 255)
                {
                    ButtonText[1].SetAlpha(255);
                }
                for (int i = 0; i < 4; i++)
                {
                    ButtonText[1].ChangePosition(10 + x[i], 405 + y[i]);
                    ButtonText[1].SetMessage("Turn End", false);
                    ButtonText[1].Draw();

                    ButtonText[1].ChangePosition(18 + x[i], 447 + y[i]);
                    ButtonText[1].SetMessage("Option", false);
                    ButtonText[1].Draw();
                }
                ButtonText[0].ChangePosition(10, 405);
                ButtonText[0].SetMessage("Turn End", false);
                ButtonText[0].Draw();

                ButtonText[0].ChangePosition(18, 447);
                ButtonText[0].SetMessage("Option", false);
                ButtonText[0].Draw();
            }
            #endregion
            #region TextBoxText
            TextBoxText.ChangePosition(100, 460);
            TextBoxText.SetMessage("プレイヤー：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Name, false);
            TextBoxText.Draw();

            TextBoxText.ChangePosition(415, 460);
            TextBoxText.SetMessage("資産：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan.ToString(), false);
            TextBoxText.Draw();

            TextBoxText.ChangePosition(507, 460);
            TextBoxText.SetMessage("収入：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].SisanPerTurn.ToString() + "/ターン", false);
            TextBoxText.Draw();


            #endregion
            #region メインメッセージテキスト

            // GetCardUnitMessageFunc indexes the hand with CurSelectedCardNum, so this screen
            // relies on the card selection made before entering ML_SENTAKU.
            MainMessegeText.ChangePosition(380, 395);
            MainMessegeText.SetMessage(GetCardUnitMessageFunc(), false);
            MainMessegeText.Draw();

            MainMessegeText.ChangePosition(67, 207);
            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.Message, false);
            MainMessegeText.Draw();

            // Labels for JH_ChoiseIF buttons 0 and 1, in the order Func_ML_SENTAKU checks them:
            // button 0 confirms the placement and button 1 cancels it.
            MainMessegeText.ChangePosition(213, 284);
            MainMessegeText.SetMessage("それでいい", false);
            MainMessegeText.Draw();

            MainMessegeText.ChangePosition(372, 284);
            MainMessegeText.SetMessage("考え直す", false);
            MainMessegeText.Draw();

            #endregion
        }

        /// <summary>
        /// Draws all text for the map and turn modes listed in the switch; any other mode falls
        /// through the switch and nothing is drawn here.
        /// </summary>
        public void Text(GAMEMODE mode)
        {

            switch (mode)
            {
                case GAMEMODE.ML_MAIN:
                case GAMEMODE.EV_MAIN:
                case GAMEMODE.ML_SENTAKU:
                case GAMEMODE.ML_NOTMYTURN:
                case GAMEMODE.ML_NOTMYTURN_M:
                case GAMEMODE.ML_NAISEIKEKKA:
                case GAMEMODE.ML_NEWUNIT:
                case GAMEMODE.ED_LAST:
                    {
                        #region ButtonText
                        int[] x = new int[4] { -1, 1, -1, 1 };
                        int[] y = new int[4] { -1, -1, 1, 1 };

                        // In ED_LAST the Turn End and Option labels are not drawn, which leaves
                        // the screen to the credits.
                        if (mode != GAMEMODE.ED_LAST)
                        {
                            if (ButtonText[1].GetAlpha() != 255)
                            {
                                ButtonText[1].SetAlpha(255);
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                ButtonText[1].ChangePosition(10 + x[i], 405 + y[i]);
                                ButtonText[1].SetMessage("Turn End", false);
                                ButtonText[1].Draw();

                                ButtonText[1].ChangePosition(18 + x[i], 447 + y[i]);
                                ButtonText[1].SetMessage("Option", false);
                                ButtonText[1].Draw();
                            }
                            ButtonText[0].ChangePosition(10, 405);
                            ButtonText[0].SetMessage("Turn End", false);
                            ButtonText[0].Draw();

                            ButtonText[0].ChangePosition(18, 447);
                            ButtonText[0].SetMessage("Option", false);
                            ButtonText[0].Draw();
                        }


                        #endregion
                        #region 左上の独自メッセージテキスト
                        // IsEnemyCardDraw values 0 and 1 show the side info block at the top left.
                        // Any other value instead draws E_TurnData.Message at (230, 200) in
                        // ButtonText[1], faded by EndingMojiAlpha.
                        if (GAMEDATA.IsEnemyCardDraw == 0 || GAMEDATA.IsEnemyCardDraw == 1)
                        {
                            int syozoku = -1;
                            // With no point selected, the block describes the player's own side;
                            // otherwise it describes the side that owns the selected point.
                            if (GAMEDATA.CurSelectPoint == -1)
                            {
                                syozoku = GAMEDATA.PlayerSyozoku;
                            }
                            else
                            {
                                syozoku = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku;
                            }

                            MainMessegeText.ChangePosition(10, 73);
                            MainMessegeText.SetMessage("★" + MD.GetName(DDT.SEIRYOKU, syozoku), false);
                            MainMessegeText.Draw();

                            string eff = "";
                            // Only four sides get an extra skill line. These lines match the
                            // bonuses in CardGet_ForCARDGET_7: +4 attack for SAMURAI and MAKENSI,
                            // a higher base income for TYUUOU_GIKAI, faster SOUHEI cards with cost
                            // reduced by 70 for WAOL_SYUU, and +10% HP on upper units for
                            // NOTU_KOU.
                            switch ((S_List)syozoku)
                            {
                                case S_List.BRAMEN_KISIDAN:
                                    eff += "\n 技能：魔剣士と侍の攻撃力 +4";
                                    break;
                                case S_List.TYUUOU_GIKAI:
                                    eff += "\n 技能：基本ユニット出現率 高";
                                    break;
                                case S_List.WAOL_SYUU:
                                    eff += "\n 技能：僧兵出現率 高\n 技能：僧兵雇用コスト -70";
                                    break;
                                case S_List.NOTU_KOU:
                                    eff += "\n 技能：上級ユニットのHP +10%";
                                    break;
                            }
                            MainMessegeText.ChangePosition(10, 90);
                            // Side 11 shows a dash instead of a Sisan value. Index 11 is also left
                            // out of the round upkeep in CARDGET_7, of the unit unlock loop, and
                            // of the turn rotation, which wraps from 11 back to 0.
                            if (syozoku == 11)
                            {
                                MainMessegeText.SetMessage(" 資産：-", false);
                            }
                            else
                            {
                                MainMessegeText.SetMessage(" 資産：" + GAMEDATA.S_Data[syozoku].Sisan + eff, false);
                            }
                            MainMessegeText.Draw();
                        }
                        else
                        {
                            ButtonText[1].ChangePosition(230, 200);
                            ButtonText[1].SetMessage(GAMEDATA.E_TurnData.Message, false);
                            ButtonText[1].SetAlpha((int)(GAMEDATA.E_TurnData.EndingMojiAlpha));
                            ButtonText[1].Draw();
                        }
                        #endregion

                        #region TextBoxText
                        TextBoxText.ChangePosition(100, 460);
                        TextBoxText.SetMessage("プレイヤー：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Name, false);
                        TextBoxText.Draw();

                        TextBoxText.ChangePosition(415, 460);
                        TextBoxText.SetMessage("資産：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan.ToString(), false);
                        TextBoxText.Draw();

                        TextBoxText.ChangePosition(507, 460);
                        TextBoxText.SetMessage("収入：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].SisanPerTurn.ToString() + "/ターン", false);
                        TextBoxText.Draw();


                        #endregion
                        #region 自勢力以外の戦略図
                        // Names the side whose steps are running, but only when CurSeiryoku is set
                        // (not -1) and is not the player.
                        if (GAMEDATA.E_TurnData.CurSeiryoku != -1 && GAMEDATA.E_TurnData.CurSeiryoku != GAMEDATA.PlayerSyozoku)
                        {
                            TextBoxText.ChangePosition(10, 75);
                            TextBoxText.SetMessage(MD.GetName(DDT.SEIRYOKU, GAMEDATA.E_TurnData.CurSeiryoku) + " 戦略中", false);
                            TextBoxText.Draw();
                        }
                        #endregion

                        #region メインメッセージテキスト

                        // The bottom left shows point details only when no hand card is selected.
                        // The bottom right then shows, in order of priority, the selected card,
                        // the unit on the selected point, or an empty string.
                        if (GAMEDATA.CurSelectedCardNum == -1)
                        {
                            MainMessegeText.ChangePosition(100, 395);
                            MainMessegeText.SetMessage(GetMainMapMessageFunc(), false);
                            MainMessegeText.Draw();
                        }

                        if (GAMEDATA.CurSelectedCardNum != -1)
                        {
                            MainMessegeText.ChangePosition(380, 395);
                            MainMessegeText.SetMessage(GetCardUnitMessageFunc(), false);
                            MainMessegeText.Draw();
                        }
                        else if (GAMEDATA.CurSelectPoint != -1)
                        {
                            if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type != CARDTYPE.NO)
                            {
                                MainMessegeText.ChangePosition(380, 395);
                                MainMessegeText.SetMessage(GetMainUnitMessageFunc(), false);
                                MainMessegeText.Draw();
                            }
                        }
                        else
                        {
                            MainMessegeText.ChangePosition(495, 415);
                            MainMessegeText.SetMessage("", false);
                            MainMessegeText.Draw();
                        }

                        // Only ML_NOTMYTURN_M and ED_LAST show the turn message in this box;
                        // ATTACK_WAIT_5 and the end-game steps choose ML_NOTMYTURN_M when a
                        // message should be read.
                        if (mode == GAMEMODE.ML_NOTMYTURN_M || mode == GAMEMODE.ED_LAST)                              // Mを見れば最後の処理かがわかるw
                        {
                            MainMessegeText.ChangePosition(70, 325);
                            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.Message, false);
                            MainMessegeText.Draw();
                        }

                        // Draws the four-column table that LastInfo_8 builds in
                        // NaiseiKekkaMessage: side names, point counts, SisanPerTurn and Sisan,
                        // each with its change. The header is drawn at y 152 and each column
                        // starts with a newline at y 155, so the first row appears under the
                        // header.
                        if (mode == GAMEMODE.ML_NAISEIKEKKA && (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.NAISEI_KEKKA_3))
                        {
                            MainMessegeText.ChangePosition(140, 152);
                            MainMessegeText.SetMessage("     勢力名        拠点数     収入      資産", false);
                            MainMessegeText.Draw();
                            MainMessegeText.ChangePosition(140, 155);
                            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[0], false);
                            MainMessegeText.Draw();
                            MainMessegeText.ChangePosition(290, 155);
                            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[1], false);
                            MainMessegeText.Draw();
                            MainMessegeText.ChangePosition(370, 155);
                            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[2], false);
                            MainMessegeText.Draw();
                            MainMessegeText.ChangePosition(440, 155);
                            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[3], false);
                            MainMessegeText.Draw();
                        }
                        else if (mode == GAMEMODE.ML_NEWUNIT)
                        {
                            MainMessegeText.ChangePosition(162, 237);
                            MainMessegeText.SetMessage(GAMEDATA.E_TurnData.Message, false);
                            MainMessegeText.Draw();
                        }

                        #endregion
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns an empty string when no point is selected. Otherwise it returns the point's
        /// name, its owner's name, Hatten against Hatten_Max and Diffence against Diffence_Max, on
        /// three lines.
        /// </summary>
        string GetMainMapMessageFunc()
        {
            if (GAMEDATA.CurSelectPoint == -1)
            {
                return "";
            }

            PointData target = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint];

            string mes = "■" + target.Name + "\n☆支配勢力：" + GAMEDATA.S_Data[target.Syozoku].Name;
            mes += "\n発展：" + target.Hatten + "/" + target.Hatten_Max + " 防衛：" + target.Diffence + "/" + target.Diffence_Max;
            return mes;
        }

        /// <summary>
        /// Builds the details for the unit on the selected point. Level and experience are stored
        /// per side and per card type, so every unit of one type owned by a side shows the same
        /// values. The caller ensures that a point is selected and holds a card.
        /// </summary>
        string GetMainUnitMessageFunc()
        {
            PointData target = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint];
            int level = GAMEDATA.S_Data[target.Syozoku].UnitLevel[(int)GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type];
            int exp = GAMEDATA.S_Data[target.Syozoku].UnitExp[(int)GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type];

            // The experience needed is 40 + 5 × level; for example, level 3 shows a threshold of
            // 55.
            string text = "■" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type)
                + " Lv." + level + "(Exp：" + exp + "/" + (40 + 5 * level) + ")";

            text += "\n\nＨＰ：" + target.Card.HP + "/" + target.Card.HP_Max +
                " ＡＴ：" + target.Card.Attack +
                " ＤＦ：" + target.Card.Deffence;
            // Adds one line describing each type; a type without a case gets no line.
            switch (target.Card.Type)
            {
                case CARDTYPE.HOHEI:
                    text += "\n特徴：バランスの取れたステータス";
                    break;
                case CARDTYPE.MAGICIAN:
                    text += "\n能力：ＨＰ回復";
                    break;
                case CARDTYPE.YUMITUKAI:
                    text += "\n能力：反撃されない";
                    break;
                case CARDTYPE.GENJYUTUSI:
                    text += "\n能力：混乱攻撃";
                    break;
                case CARDTYPE.JYUUSOUHEI:
                    text += "\n能力：高いＨＰ";
                    break;
                case CARDTYPE.KAITAKUMIN:
                    text += "\n特徴：非常に高い開発能力";
                    break;
                case CARDTYPE.KARYUUDO:
                    text += "\n能力：反撃されない";
                    break;
                case CARDTYPE.KOUSAKUIN:
                    text += "\n能力：拠点防壁の破壊能力";
                    break;
                case CARDTYPE.MAKENSI:
                    text += "\n能力：強攻能力";
                    break;
                case CARDTYPE.SAMURAI:
                    text += "\n能力：強攻能力";
                    break;
                case CARDTYPE.SOGEKISYU:
                    text += "\n能力：反撃されない";
                    break;
                case CARDTYPE.SOUHEI:
                    text += "\n能力：ＨＰ回復";
                    break;
                case CARDTYPE.TONDENHEI:
                    text += "\n能力：高い開発能力";
                    break;

            }
            return text;
        }

        /// <summary>
        /// The same layout as GetMainUnitMessageFunc, but read from the player's hand slot
        /// CurSelectedCardNum, and it returns an empty string for an empty slot. Level and
        /// experience still come from the player's per-type tables.
        /// </summary>
        string GetCardUnitMessageFunc()
        {
            CardInfo target = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum];
            if (target.Type == CARDTYPE.NO)
            {
                return "";
            }
            int level = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].UnitLevel[(int)target.Type];
            int exp = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].UnitExp[(int)target.Type];

            string text = "■" + MD.GetName(DDT.UNIT, (int)target.Type)
                + " Lv." + level + "(Exp：" + exp + "/" + (40 + 5 * level) + ")";

            text += "\n\nＨＰ：" + target.HP + "/" + target.HP_Max +
                " ＡＴ：" + target.Attack +
                " ＤＦ：" + target.Deffence;
            switch (target.Type)
            {
                case CARDTYPE.HOHEI:
                    text += "\n特徴：バランスの取れたステータス";
                    break;
                case CARDTYPE.MAGICIAN:
                    text += "\n能力：ＨＰ回復";
                    break;
                case CARDTYPE.YUMITUKAI:
                    text += "\n能力：反撃されない";
                    break;
                case CARDTYPE.GENJYUTUSI:
                    text += "\n能力：混乱攻撃";
                    break;
                case CARDTYPE.JYUUSOUHEI:
                    text += "\n能力：高いＨＰ";
                    break;
                case CARDTYPE.KAITAKUMIN:
                    text += "\n特徴：非常に高い開発能力";
                    break;
                case CARDTYPE.KARYUUDO:
                    text += "\n能力：反撃されない";
                    break;
                case CARDTYPE.KOUSAKUIN:
                    text += "\n能力：拠点防壁の破壊能力";
                    break;
                case CARDTYPE.MAKENSI:
                    text += "\n能力：強攻能力";
                    break;
                case CARDTYPE.SAMURAI:
                    text += "\n能力：強攻能力";
                    break;
                case CARDTYPE.SOGEKISYU:
                    text += "\n能力：反撃されない";
                    break;
                case CARDTYPE.SOUHEI:
                    text += "\n能力：ＨＰ回復";
                    break;
                case CARDTYPE.TONDENHEI:
                    text += "\n能力：高い開発能力";
                    break;

            }
            return text;
        }
        #endregion
        #region 敵ターン関連
        /// <summary>
        /// Collects what THINK_1 needs for the side in CurSeiryoku. For each point the side owns,
        /// it records whether the point is occupied and whether it borders another side, and adds
        /// one CheckPoint entry for each bordering point owned by any other side. The previous
        /// ThinkData is ended first.
        /// </summary>
        public void GetData_0()
        {
            int seiryoku = GAMEDATA.E_TurnData.CurSeiryoku;
            List<int> pointList = GAMEDATA.S_Data[seiryoku].PointNum;
            if (GAMEDATA.E_TurnData.ThinkData != null)
            {
                GAMEDATA.E_TurnData.ThinkData.End();
            }
            GAMEDATA.E_TurnData.ThinkData = new ENEMYTURNSET.ThinkingData(pointList.Count);
            for (int i = 0; i < pointList.Count; i++)
            {
                int pointNum = pointList[i];
                GAMEDATA.E_TurnData.ThinkData.IsOnCard[i] = GAMEDATA.P_Data[pointNum].Card.Type != CARDTYPE.NO;
                GAMEDATA.E_TurnData.ThinkData.IsEnemyPointRinsetu[i] = false;
                // At most four links are read, from MD.GetInt columns 2 to 5; the first -1 ends
                // the scan, so links after a -1 are never seen here.
                for (int j = 0; j < 4; j++)
                {
                    int linkPoint = MD.GetInt(DDT.POINT, pointNum, 2 + j);
                    if (linkPoint == -1)
                    {
                        break;
                    }
                    // Any different owner counts, including index 11. A point with two such
                    // neighbours gives two CheckPoint entries with the same PointNum.
                    if (GAMEDATA.P_Data[linkPoint].Syozoku != seiryoku)
                    {
                        GAMEDATA.E_TurnData.ThinkData.IsEnemyPointRinsetu[i] = true;
                        ENEMYTURNSET.ThinkingData.ThinkData_Point check = new ENEMYTURNSET.ThinkingData.ThinkData_Point();
                        check.PointNum = pointNum;
                        check.LinkPointNum = linkPoint;
                        // THINK_1 treats a CardPower of -1 as an empty point, both for the side's
                        // own point and for the linked point.
                        check.CardPower = check.CalcCardPower(pointNum);
                        check.LinkPointCardPower = check.CalcCardPower(linkPoint);
                        GAMEDATA.E_TurnData.ThinkData.CheckPoint.Add(check);
                    }
                }
            }
            // IsLoop is not cleared, so THINK_1 runs in the same step loop as this method.
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.THINK_1;
        }

        /// <summary>
        /// Decides where, and whether, the current side places one hand card, trying three rules in
        /// order: a weakly held border, then an unguarded border, then any empty own point. It ends
        /// with SetCardNum, SetCardPointNum and Mode set to CARDSET_2, or with both numbers at -1
        /// and Mode set to ATTACK_3.
        /// </summary>
        public void THINK_1()
        {
            // Clears IsTurnEnd for every occupied point of the side, so each unit may attack once
            // in the ATTACK_3 pass that follows placement.
            for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count; i++)
            {
                int tar = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[i];
                if (GAMEDATA.P_Data[tar].Card.Type != CARDTYPE.NO)
                {
                    GAMEDATA.P_Data[tar].Card.IsTurnEnd = false;
                }
            }
            int seiryoku = GAMEDATA.E_TurnData.CurSeiryoku;
            CardInfo[] cards = GAMEDATA.S_Data[seiryoku].C_Data;
            List<int> targets = new List<int>();
            List<int> usableCards = new List<int>();

            // 使用可能なカードを強い順に並べる
            for (int i = 0; i < cards.Length; i++)
            {
                // A card is usable if it is not empty and its Cost is at most the side's Sisan.
                // The list is kept in descending CalcCardPower order by insertion: powers 5, 9 and
                // 7, in hand order, give [5], then [9,5], then [9,7,5]. On equal power the later
                // card is inserted in front.
                if (cards[i].Cost <= GAMEDATA.S_Data[seiryoku].Sisan && cards[i].Type != CARDTYPE.NO)
                {
                    if (usableCards.Count == 0)
                    {
                        usableCards.Add(i);
                    }
                    else
                    {
                        for (int j = 0; j < usableCards.Count; j++)
                        {
                            if (cards[usableCards[j]].CalcCardPower() <= cards[i].CalcCardPower())
                            {
                                usableCards.Insert(j, i);
                                break;
                            }
                            if (j == usableCards.Count - 1)
                            {
                                usableCards.Add(i);
                                break;
                            }
                        }
                    }
                }
            }
            // If nothing is affordable, placement is skipped and the side goes straight to
            // attacks.
            if (usableCards.Count == 0)
            {
                GAMEDATA.E_TurnData.SetCardNum = -1;
                GAMEDATA.E_TurnData.SetCardPointNum = -1;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                return;
            }

            // 空いている自拠点のうち、隣接する敵が弱い順に並べる
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> checkPoint = GAMEDATA.E_TurnData.ThinkData.CheckPoint;
            for (int i = 0; i < checkPoint.Count; i++)
            {
                if (checkPoint[i].CardPower == -1 && checkPoint[i].LinkPointCardPower != -1)
                {
                    if (targets.Count == 0)
                    {
                        targets.Add(i);
                    }
                    else
                    {
                        for (int j = 0; j < targets.Count; j++)
                        {
                            if (checkPoint[targets[j]].LinkPointCardPower >= checkPoint[i].LinkPointCardPower)
                            {
                                targets.Insert(j, i);
                                break;
                            }
                            if (j == targets.Count - 1)
                            {
                                targets.Add(i);
                                break;
                            }
                        }
                    }
                }
            }
            // For each target, weakest neighbour first, the strongest usable card is placed if its
            // power alone reaches the neighbour's power. Otherwise, if the two strongest cards
            // together reach that power and their combined cost fits Sisan, the strongest card is
            // placed. For example, powers 6 and 5 against a neighbour of 10, with costs 30 + 40
            // and Sisan 100, places the 6 card.
            for (int i = 0; i < targets.Count; i++)
            {
                if (usableCards.Count == 0)
                {
                    break;
                }
                if (cards[usableCards[0]].CalcCardPower() >= checkPoint[targets[i]].LinkPointCardPower)
                {
                    GAMEDATA.E_TurnData.SetCardNum = usableCards[0];
                    GAMEDATA.E_TurnData.SetCardPointNum = checkPoint[targets[i]].PointNum;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                    return;
                }
                // No return follows this assignment, so the loop and the later rules can still
                // replace the ATTACK_3 choice made here.
                if (usableCards.Count == 1)
                {
                    GAMEDATA.E_TurnData.SetCardNum = -1;
                    GAMEDATA.E_TurnData.SetCardPointNum = -1;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                }
                else if (cards[usableCards[0]].CalcCardPower() + cards[usableCards[1]].CalcCardPower() >= checkPoint[targets[i]].LinkPointCardPower
                    && cards[usableCards[0]].Cost + cards[usableCards[1]].Cost <= GAMEDATA.S_Data[seiryoku].Sisan)
                {
                    GAMEDATA.E_TurnData.SetCardNum = usableCards[0];
                    GAMEDATA.E_TurnData.SetCardPointNum = checkPoint[targets[i]].PointNum;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                    return;
                }
            }

            // 隣接する敵拠点にユニットがいない場合
            targets.Clear();
            for (int i = 0; i < checkPoint.Count; i++)
            {
                if (checkPoint[i].CardPower == -1 && checkPoint[i].LinkPointCardPower == -1)
                {
                    targets.Add(i);
                }
            }
            if (targets.Count != 0)
            {
                GAMEDATA.E_TurnData.SetCardNum = usableCards[JalvirixFunc.GetRandomNum(0, usableCards.Count)];
                GAMEDATA.E_TurnData.SetCardPointNum = checkPoint[targets[JalvirixFunc.GetRandomNum(0, targets.Count)]].PointNum;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                return;
            }

            // 空いている自拠点
            targets.Clear();
            for (int i = 0; i < GAMEDATA.S_Data[seiryoku].PointNum.Count; i++)
            {
                int pointNum = GAMEDATA.S_Data[seiryoku].PointNum[i];
                if (GAMEDATA.P_Data[pointNum].Card.Type == CARDTYPE.NO)
                {
                    targets.Add(pointNum);
                }
            }
            if (targets.Count != 0)
            {
                GAMEDATA.E_TurnData.SetCardNum = usableCards[JalvirixFunc.GetRandomNum(0, usableCards.Count)];
                GAMEDATA.E_TurnData.SetCardPointNum = targets[JalvirixFunc.GetRandomNum(0, targets.Count)];
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                return;
            }
            // Reached only when the side has a usable card but no empty point, so placement is
            // skipped.
            GAMEDATA.E_TurnData.SetCardNum = -1;
            GAMEDATA.E_TurnData.SetCardPointNum = -1;
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
        }

        /// <summary>
        /// Starts a placement. It computes the map offset that brings the target point to screen
        /// position (300, 200): x = 300 - pointX and y = 200 - pointY, each clamped to -384..0 and
        /// -544..0. For example, a point at (500, 100) gives (-200, 0).
        /// </summary>
        public void CARDSET_2()
        {
            // IsLoop is cleared because WaitForUnitSet_11 animates over several calls.
            GAMEDATA.E_TurnData.IsLoop = false;
            int x = -MD.GetInt(DDT.POINT, GAMEDATA.E_TurnData.SetCardPointNum, 0) + 300;
            int y = -MD.GetInt(DDT.POINT, GAMEDATA.E_TurnData.SetCardPointNum, 1) + 200;
            if (x >= 0)
            {
                x = 0;
            }
            if (y >= 0)
            {
                y = 0;
            }
            if (x <= -384)
            {
                x = -384;
            }
            if (y <= -544)
            {
                y = -544;
            }
            // The player picked the point on the current view, so there is no scroll and the
            // blinking stage starts at once; other sides first scroll to the target in MAPMOVE_0.
            if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
            {
                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.POINTBLINK_1;
            }
            else
            {
                GAMEDATA.E_TurnData.SetMoveToData(x, y);
            }
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.WAITUNITSET_11;
        }

        /// <summary>
        /// Handles the point at CurPointListNum in the current side's list. The unit there attacks
        /// its strongest foreign neighbour, unless the side has no points, the point is empty, the
        /// unit already acted (IsTurnEnd), or it is confused. Every skip goes to NEXTTURN_6.
        /// </summary>
        public void ATTACK_3()
        {
            if (GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count == 0)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            int pointNum = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[GAMEDATA.E_TurnData.CurPointListNum];
            PointData point = GAMEDATA.P_Data[pointNum];
            point.Card.CalcCardPower();
            if (point.Card.Type == CARDTYPE.NO)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            if (point.Card.IsTurnEnd)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            // Confusion costs the unit this action, then its status returns to NORMAL and its mark
            // is removed, so it can act again the next round.
            if (point.Card.Status == CardInfo.UnitStatus.KONRAN)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                point.Card.Status = CardInfo.UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(pointNum);
                return;
            }
            int strongPoint = -1;
            int strongPower = -1;
            int weakPoint = -1;
            // Unlike GetData_0, this loop does not stop at -1; it skips -1 links and checks all
            // four columns.
            for (int i = 0; i < 4; i++)
            {
                int linkPoint = MD.GetInt(DDT.POINT, pointNum, 2 + i);
                if (linkPoint != -1 && GAMEDATA.P_Data[linkPoint].Syozoku != GAMEDATA.E_TurnData.CurSeiryoku)
                {
                    int power = GAMEDATA.P_Data[linkPoint].Card.CalcCardPower();
                    // The first foreign link found sets strongPoint, strongPower and weakPoint
                    // together. A later link replaces strongPoint when its power is equal or
                    // higher, so the last link wins a tie.
                    if (strongPoint == -1 && weakPoint == -1)
                    {
                        strongPoint = linkPoint;
                        strongPower = power;
                        weakPoint = linkPoint;
                    }
                    else
                    {
                        if (power >= strongPower)
                        {
                            strongPower = power;
                            strongPoint = linkPoint;
                        }
                        if (power <= weakPoint)
                        {
                            weakPoint = linkPoint;
                        }
                    }
                }
            }
            // A point with no foreign neighbour does not attack, and the sequence moves to the
            // next point.
            if (weakPoint == -1 && strongPoint == -1)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            int syozoku = GAMEDATA.P_Data[pointNum].Syozoku;
            CARDTYPE type = GAMEDATA.P_Data[pointNum].Card.Type;
            // The attacker point and strongPoint go to CalcCombat on A_Data; ATTACK_WAIT_5 later
            // reads From_PointNum, To_PointNum, the damage values, IsKansetu and IsKonran from
            // A_Data.
            GAMEDATA.E_TurnData.A_Data.CalcCombat(pointNum, strongPoint);
            // Experience for the side and unit type is granted as soon as the attack is chosen,
            // before its outcome is known.
            CardController.GetExp(syozoku, type);
            // The camera target is the middle of the attacker and weakPoint, computed by
            // SetPoint_ForATTACK_3. IsLoop is left as it is, so the scroll can start in the same
            // loop.
            GAMEDATA.E_TurnData.SetMoveToData(SetPoint_ForATTACK_3(pointNum, weakPoint));
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_EFFECT_4;
        }

        /// <summary>
        /// Scrolls MoveData 40 pixels per call toward the target along the unit direction, with
        /// each component truncated to int. It ends when the X distance reaches zero or changes
        /// sign, then snaps both coordinates. For example, from X 0 to -100: 0, -40, -80, -120; the
        /// sign changes at -120, so X snaps to -100.
        /// </summary>
        public void ATTACK_EFFECT_4()
        {
            Vector2 dir = Vector2.Empty;
            Point target = GAMEDATA.E_TurnData.GetMoveToData();
            dir.X = target.X - GAMEDATA.MoveData.X;
            dir.Y = target.Y - GAMEDATA.MoveData.Y;
            int beforeDiff = GAMEDATA.MoveData.X - target.X;
            float length = (float)Math.Sqrt((double)(dir.X * dir.X + dir.Y * dir.Y));
            // A zero length means MoveData is already on target; X is set so afterDiff is 0 and
            // the move ends in this call.
            if (length != 0f)
            {
                dir.X = dir.X / length;
                dir.Y = dir.Y / length;
                GAMEDATA.MoveData.X += (int)(dir.X * 40f);
                GAMEDATA.MoveData.Y += (int)(dir.Y * 40f);
            }
            else
            {
                GAMEDATA.MoveData.X = target.X;
            }
            int afterDiff = GAMEDATA.MoveData.X - target.X;
            // Only X is tested, so a purely vertical move (beforeDiff 0, dir.X 0) ends after one
            // step and then jumps to the target Y.
            if (afterDiff == 0 || (afterDiff < 0 && beforeDiff > 0) || (afterDiff > 0 && beforeDiff < 0))
            {
                GAMEDATA.MoveData.X = target.X;
                GAMEDATA.MoveData.Y = target.Y;
                GAMEDATA.E_TurnData.IsLoop = false;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_WAIT_5;
                // When neither side of the fight belongs to the player, ATTACK_WAIT_5 runs the
                // automatic states starting at ATTACK_NOTPLAYER_1. Otherwise CurMessageSyoriNum
                // keeps its value, normally ATTACK_0, and the fight waits for clicks.
                if (GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Syozoku != GAMEDATA.PlayerSyozoku
                    && GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.To_PointNum].Syozoku != GAMEDATA.PlayerSyozoku)
                {
                    GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1;
                }
            }
            else
            {
                // Every call ends the loop, so the scroll advances one step per call.
                GAMEDATA.E_TurnData.IsLoop = false;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_EFFECT_4;
            }
        }

        /// <summary>
        /// Resolves one attack as a state machine on CurMessageSyoriNum. It sets Mode to itself and
        /// clears IsLoop first, so by default it waits; states that finish set Mode to NEXTTURN_6
        /// and may set IsLoop true to continue in the same call. States the player takes part in
        /// advance on a DECIDE release, and the others advance on timers.
        /// </summary>
        public void ATTACK_WAIT_5()
        {
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_WAIT_5;
            GAMEDATA.E_TurnData.IsLoop = false;
            ENEMYTURNSET.AttackData attack = GAMEDATA.E_TurnData.A_Data;
            ENEMYTURNSET.E_MES curMes = GAMEDATA.E_TurnData.CurMessageSyoriNum;

            // Every state outside the automatic group shows its message, so the next mode becomes
            // ML_NOTMYTURN_M.
            if (curMes != ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1 && curMes != ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1
                && curMes != ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1 && curMes != ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1)
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
            }
            // These three automatic end states switch back to ML_NOTMYTURN; the other automatic
            // states leave NextGameMode unchanged.
            if (curMes == ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1 || curMes == ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2
                || curMes == ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2)
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
            }

            #region メッセージ
            // The message is rebuilt every call from the state and A_Data; a state with no case
            // here keeps the previous Message.
            switch (curMes)
            {
                case ENEMYTURNSET.E_MES.ATTACK_0:
                    GAMEDATA.E_TurnData.Message = GetPointUnitName(attack.From_PointNum) + "が" + MD.GetName(DDT.POINT, attack.To_PointNum) + "に侵攻した！";
                    break;
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1:
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1:
                    GAMEDATA.E_TurnData.Message = "";
                    break;
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_3:
                    GAMEDATA.E_TurnData.Message = GetPointUnitName(attack.To_PointNum) + "は" + attack.To_Damage + "のダメージ。\n"
                        + GetPointUnitName(attack.From_PointNum) + "は" + attack.From_Damage + "のダメージ。";
                    break;
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1:
                    GAMEDATA.E_TurnData.Message = GetPointUnitName(attack.To_PointNum) + "は混乱状態に陥った。";
                    break;
                // Lists each fighter with HP of 0 or less; when both fell, both lines appear.
                // GetPointUnitName still finds the unit type because the click path clears Type
                // only after this message has been shown.
                case ENEMYTURNSET.E_MES.UNIT_TETTAI_4:
                    GAMEDATA.E_TurnData.Message = "";
                    if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP <= 0)
                    {
                        GAMEDATA.E_TurnData.Message = GetPointUnitName(attack.From_PointNum) + "は撤退した。\n";
                    }
                    if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP <= 0)
                    {
                        GAMEDATA.E_TurnData.Message += GetPointUnitName(attack.To_PointNum) + "は撤退した。\n";
                    }
                    break;
                case ENEMYTURNSET.E_MES.POINT_COMBAT_5:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, attack.To_PointNum) + "の耐久度が" + attack.To_PointDamage + "下がった。\n"
                        + GetPointUnitName(attack.From_PointNum) + "は" + attack.From_Damage + "のダメージ。";
                    break;
                case ENEMYTURNSET.E_MES.SENKYO_6:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, attack.To_PointNum) + "は陥落した。\n"
                        + MD.GetName(DDT.POINT, attack.To_PointNum) + "は" + MD.GetName(DDT.SEIRYOKU, GAMEDATA.E_TurnData.CurSeiryoku) + "の支配地となった！";
                    break;
                case ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7:
                    GAMEDATA.E_TurnData.Message = GAMEDATA.E_TurnData.TempMessage;
                    break;
            }
            #endregion

            #region プレイヤーが関わる戦闘（クリックで進行）
            // A DECIDE release advances the states the player takes part in by one step. The
            // automatic states are listed only so that a click does not reach the default message
            // box.
            if (GV.P_Input.GetButtonData(BUTTONDATA.DECIDE) == BUTTONSTATUS.RELEASE)
            {
                switch (GAMEDATA.E_TurnData.CurMessageSyoriNum)
                {
                    case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1:
                    case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1:
                    case ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1:
                    case ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2:
                    case ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1:
                    case ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2:
                    case ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1:
                        break;
                    // With no damage to the point, this is a fight between units: both units lose
                    // HP, clamped at 0, and the next state is UNIT_CONBAT_3. For an IsKansetu
                    // attack only the defender's number is shown, in style 3, although From_Damage
                    // is still subtracted. Otherwise the point's Diffence falls by To_PointDamage,
                    // clamped at 0, and the next state is POINT_COMBAT_5.
                    case ENEMYTURNSET.E_MES.ATTACK_0:
                        if (attack.To_PointDamage == 0)
                        {
                            CL7M.BattleSound.Play();
                            PointController.P_StatusList[attack.To_PointNum].CurStatus = 0;
                            PointController.P_StatusList[attack.From_PointNum].CurStatus = 0;
                            if (!attack.IsKansetu)
                            {
                                CL7G.SuujiController.SetSuuji(attack.To_PointNum, attack.To_Damage, GAMEDATA.P_Data[attack.To_PointNum].X, GAMEDATA.P_Data[attack.To_PointNum].Y, 0, false);
                                CL7G.SuujiController.SetSuuji(attack.From_PointNum, attack.From_Damage, GAMEDATA.P_Data[attack.From_PointNum].X, GAMEDATA.P_Data[attack.From_PointNum].Y, 0, false);
                            }
                            else
                            {
                                CL7G.SuujiController.SetSuuji(attack.To_PointNum, attack.To_Damage, GAMEDATA.P_Data[attack.To_PointNum].X, GAMEDATA.P_Data[attack.To_PointNum].Y, 3, false);
                            }
                            GAMEDATA.P_Data[attack.To_PointNum].Card.HP -= attack.To_Damage;
                            GAMEDATA.P_Data[attack.From_PointNum].Card.HP -= attack.From_Damage;
                            if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP < 0)
                            {
                                GAMEDATA.P_Data[attack.To_PointNum].Card.HP = 0;
                            }
                            if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP < 0)
                            {
                                GAMEDATA.P_Data[attack.From_PointNum].Card.HP = 0;
                            }
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_3;
                        }
                        else
                        {
                            CL7M.PointAttackSound.Play();
                            PointController.P_StatusList[attack.To_PointNum].CurStatus = 0;
                            PointController.P_StatusList[attack.From_PointNum].CurStatus = 0;
                            CL7G.SuujiController.SetSuuji(attack.To_PointNum, attack.To_PointDamage, GAMEDATA.P_Data[attack.To_PointNum].X, GAMEDATA.P_Data[attack.To_PointNum].Y, 1, false);
                            CL7G.SuujiController.SetSuuji(attack.From_PointNum, attack.From_Damage, GAMEDATA.P_Data[attack.From_PointNum].X, GAMEDATA.P_Data[attack.From_PointNum].Y, 0, false);
                            GAMEDATA.P_Data[attack.To_PointNum].Diffence -= attack.To_PointDamage;
                            GAMEDATA.P_Data[attack.From_PointNum].Card.HP -= attack.From_Damage;
                            if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP <= 0)
                            {
                                GAMEDATA.P_Data[attack.From_PointNum].Card.HP = 0;
                            }
                            if (GAMEDATA.P_Data[attack.To_PointNum].Diffence < 0)
                            {
                                GAMEDATA.P_Data[attack.To_PointNum].Diffence = 0;
                            }
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_COMBAT_5;
                        }
                        break;
                    // After a unit fight, the attacker is marked as done. If a unit reached 0 HP,
                    // the next state is UNIT_TETTAI_4. If the attack confuses, the defender
                    // becomes KONRAN. Otherwise the attack ends. For KYOUKOU only the mark is
                    // removed here; the status itself stays until CARDGET_7 rolls it again.
                    case ENEMYTURNSET.E_MES.UNIT_CONBAT_3:
                        if (GAMEDATA.P_Data[attack.From_PointNum].Card.Status == CardInfo.UnitStatus.KYOUKOU)
                        {
                            CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                        }
                        GAMEDATA.P_Data[attack.From_PointNum].Card.IsTurnEnd = true;
                        if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP == 0 || GAMEDATA.P_Data[attack.From_PointNum].Card.HP == 0)
                        {
                            attack.IsKonran = false;
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_TETTAI_4;
                        }
                        else if (attack.IsKonran)
                        {
                            CL7M.ConfuseSound.Play();
                            GAMEDATA.P_Data[attack.To_PointNum].Card.Status = CardInfo.UnitStatus.KONRAN;
                            CL7G.SuujiController.DeleteTargetSuuji(attack.To_PointNum);
                            CL7G.MojiController.SetMoji(0, attack.To_PointNum);
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1;
                        }
                        else
                        {
                            // IsLoop stays false, so NEXTTURN_6 runs on the next call rather than
                            // in this one.
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                            GAMEDATA.E_TurnData.IsLoop = false;
                            GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                            attack.Reset();
                        }
                        break;
                    case ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1:
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        GAMEDATA.P_Data[attack.From_PointNum].Card.IsTurnEnd = true;
                        attack.Reset();
                        break;
                    // Each fighter at 0 HP is emptied and its mark removed. A survivor gets
                    // CardStatusUp with true. If both fell, both are emptied and neither gets the
                    // bonus.
                    case ENEMYTURNSET.E_MES.UNIT_TETTAI_4:
                        if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP == 0)
                        {
                            GAMEDATA.P_Data[attack.To_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[attack.To_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(attack.To_PointNum);
                            if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP != 0)
                            {
                                CardController.CardStatusUp(GAMEDATA.P_Data[attack.From_PointNum].Syozoku, attack.From_PointNum, true);
                            }
                        }
                        if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP == 0)
                        {
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                            if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP != 0)
                            {
                                CardController.CardStatusUp(GAMEDATA.P_Data[attack.To_PointNum].Syozoku, attack.To_PointNum, true);
                            }
                        }
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = false;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        GAMEDATA.P_Data[attack.From_PointNum].Card.IsTurnEnd = true;
                        attack.Reset();
                        break;
                    // Diffence at 0 with a living attacker captures the point. It moves from the
                    // old owner's PointNum list to the end of the current side's list, takes the
                    // attacker's card through SetData, and the origin is emptied. A dead attacker
                    // leaves a retreat message in TempMessage. Otherwise the attack simply ends.
                    case ENEMYTURNSET.E_MES.POINT_COMBAT_5:
                        if (GAMEDATA.P_Data[attack.To_PointNum].Diffence == 0 && GAMEDATA.P_Data[attack.From_PointNum].Card.HP != 0)
                        {
                            CL7G.MojiController.DeleteMoji(attack.To_PointNum);
                            CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            // Because the captured point is appended to the acting side's list,
                            // NEXTTURN_6 will reach it later this round; SENKYO_6 marks its card
                            // IsTurnEnd so that ATTACK_3 skips it.
                            GAMEDATA.S_Data[GAMEDATA.P_Data[attack.To_PointNum].Syozoku].PointNum.Remove(attack.To_PointNum);
                            GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Add(attack.To_PointNum);
                            GAMEDATA.P_Data[attack.To_PointNum].Syozoku = GAMEDATA.E_TurnData.CurSeiryoku;
                            GAMEDATA.P_Data[attack.To_PointNum].Card.SetData(GAMEDATA.P_Data[attack.From_PointNum].Card);
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.SENKYO_6;
                            CardController.CardStatusUp(GAMEDATA.P_Data[attack.From_PointNum].Syozoku, attack.To_PointNum, false);
                            CL7M.AreaClearSound.Play();
                        }
                        else if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP == 0)
                        {
                            GAMEDATA.E_TurnData.TempMessage = GetPointUnitName(attack.From_PointNum) + "は撤退した。\n";
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7;
                        }
                        else
                        {
                            GAMEDATA.P_Data[attack.From_PointNum].Card.IsTurnEnd = true;
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                            GAMEDATA.E_TurnData.IsLoop = true;
                            GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                            attack.Reset();
                        }
                        break;
                    case ENEMYTURNSET.E_MES.SENKYO_6:
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.P_Data[attack.To_PointNum].Card.IsTurnEnd = true;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        attack.Reset();
                        break;
                    case ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7:
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        attack.Reset();
                        break;
                    default:
                        // Any state not listed here shows a message box naming this method and is
                        // left unchanged.
                        MessageBox.Show("登録されていない処理です：ATTACK_WAIT_5()");
                        break;
                }
            }
            #endregion

            #region プレイヤーが関わらない戦闘（自動で進行）
            // The automatic states run on every call, whether or not there was a click. They wait
            // on input state, on PointController.WakuTimer_Count, on IsAutoDamageEnd or on
            // AutoTimer.
            switch (GAMEDATA.E_TurnData.CurMessageSyoriNum)
            {
                // Waits until GetIsCursolMove returns false, then resets the blink counter and
                // moves to the next automatic stage.
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1:
                    GAMEDATA.E_TurnData.IsLoop = false;
                    if (!GV.P_Input.GetIsCursolMove())
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1;
                        PointController.WakuTimer_Count = 0;
                    }
                    break;
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1:
                    // Waits until WakuTimer_Count reaches 2; either skip flag removes the wait.
                    if (PointController.WakuTimer_Count < 2 && !GAMEDATA.E_TurnData.IsSkip && !GAMEDATA.E_TurnData.IsSkip_LEFT)
                    {
                        break;
                    }
                    CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                    PointController.WakuTimer_Count = 0;
                    // Applies the same damage rules as the click path, but the first number
                    // display passes true as its last argument. The following state then waits for
                    // IsAutoDamageEnd.
                    if (attack.To_PointDamage == 0)
                    {
                        CL7M.BattleSound.Play();
                        PointController.P_StatusList[attack.To_PointNum].CurStatus = 0;
                        PointController.P_StatusList[attack.From_PointNum].CurStatus = 0;
                        if (!attack.IsKansetu)
                        {
                            CL7G.SuujiController.SetSuuji(attack.To_PointNum, attack.To_Damage, GAMEDATA.P_Data[attack.To_PointNum].X, GAMEDATA.P_Data[attack.To_PointNum].Y, 0, true);
                            CL7G.SuujiController.SetSuuji(attack.From_PointNum, attack.From_Damage, GAMEDATA.P_Data[attack.From_PointNum].X, GAMEDATA.P_Data[attack.From_PointNum].Y, 0, false);
                        }
                        else
                        {
                            CL7G.SuujiController.SetSuuji(attack.To_PointNum, attack.To_Damage, GAMEDATA.P_Data[attack.To_PointNum].X, GAMEDATA.P_Data[attack.To_PointNum].Y, 3, true);
                        }
                        GAMEDATA.P_Data[attack.To_PointNum].Card.HP -= attack.To_Damage;
                        GAMEDATA.P_Data[attack.From_PointNum].Card.HP -= attack.From_Damage;
                        if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP < 0)
                        {
                            GAMEDATA.P_Data[attack.To_PointNum].Card.HP = 0;
                        }
                        if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP < 0)
                        {
                            GAMEDATA.P_Data[attack.From_PointNum].Card.HP = 0;
                        }
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1;
                    }
                    else
                    {
                        CL7M.PointAttackSound.Play();
                        PointController.P_StatusList[attack.To_PointNum].CurStatus = 0;
                        CL7G.SuujiController.SetSuuji(attack.From_PointNum, attack.From_Damage, GAMEDATA.P_Data[attack.From_PointNum].X, GAMEDATA.P_Data[attack.From_PointNum].Y, 0, true);
                        CL7G.SuujiController.SetSuuji(attack.To_PointNum, attack.To_PointDamage, GAMEDATA.P_Data[attack.To_PointNum].X, GAMEDATA.P_Data[attack.To_PointNum].Y, 1, false);
                        GAMEDATA.P_Data[attack.To_PointNum].Diffence -= attack.To_PointDamage;
                        GAMEDATA.P_Data[attack.From_PointNum].Card.HP -= attack.From_Damage;
                        if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP <= 0)
                        {
                            GAMEDATA.P_Data[attack.From_PointNum].Card.HP = 0;
                        }
                        if (GAMEDATA.P_Data[attack.To_PointNum].Diffence < 0)
                        {
                            GAMEDATA.P_Data[attack.To_PointNum].Diffence = 0;
                        }
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1;
                    }
                    break;
                // Waits for IsAutoDamageEnd and clears it again, so the next exchange also waits.
                // Fallen units are emptied, and the survivor gets CardStatusUp with true. A
                // confusing attack adds the KONRAN mark and a 0.25 s pause. Otherwise the attack
                // ends with IsLoop true.
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1:
                    if (!GAMEDATA.E_TurnData.IsAutoDamageEnd)
                    {
                        break;
                    }
                    GAMEDATA.E_TurnData.IsAutoDamageEnd = false;
                    if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP == 0 || GAMEDATA.P_Data[attack.From_PointNum].Card.HP == 0)
                    {
                        attack.IsKonran = false;
                        if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP == 0)
                        {
                            CL7G.MojiController.DeleteMoji(attack.To_PointNum);
                            GAMEDATA.P_Data[attack.To_PointNum].Card.Type = CARDTYPE.NO;
                            if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP != 0)
                            {
                                CardController.CardStatusUp(GAMEDATA.P_Data[attack.From_PointNum].Syozoku, attack.From_PointNum, true);
                            }
                            GAMEDATA.P_Data[attack.To_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        }
                        if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP == 0)
                        {
                            CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                            if (GAMEDATA.P_Data[attack.To_PointNum].Card.HP != 0)
                            {
                                CardController.CardStatusUp(GAMEDATA.P_Data[attack.To_PointNum].Syozoku, attack.To_PointNum, true);
                            }
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[attack.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        }
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = false;
                        attack.Reset();
                    }
                    else if (attack.IsKonran)
                    {
                        CL7M.ConfuseSound.Play();
                        GAMEDATA.P_Data[attack.To_PointNum].Card.Status = CardInfo.UnitStatus.KONRAN;
                        CL7G.MojiController.SetMoji(0, attack.To_PointNum);
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2;
                    }
                    else
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        attack.Reset();
                    }
                    break;
                // AutoTimer adds delta time each call; at 0.25 s the confusion pause ends and the
                // timer is reset for the next use.
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2:
                    GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                    if (GAMEDATA.E_TurnData.AutoTimer >= 0.25f)
                    {
                        GAMEDATA.E_TurnData.AutoTimer = 0f;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        attack.Reset();
                    }
                    break;
                // The automatic counterpart of POINT_COMBAT_5. It captures on Diffence 0 with a
                // living attacker, removes a dead attacker and pauses 0.5 s, or otherwise ends the
                // attack at once with IsLoop true.
                case ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1:
                    if (!GAMEDATA.E_TurnData.IsAutoDamageEnd)
                    {
                        break;
                    }
                    GAMEDATA.E_TurnData.IsAutoDamageEnd = false;
                    if (GAMEDATA.P_Data[attack.To_PointNum].Diffence == 0 && GAMEDATA.P_Data[attack.From_PointNum].Card.HP != 0)
                    {
                        CL7G.MojiController.DeleteMoji(attack.To_PointNum);
                        CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                        GAMEDATA.P_Data[attack.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        CardController.CardStatusUp(GAMEDATA.P_Data[attack.From_PointNum].Syozoku, attack.From_PointNum, false);
                        GAMEDATA.S_Data[GAMEDATA.P_Data[attack.To_PointNum].Syozoku].PointNum.Remove(attack.To_PointNum);
                        GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Add(attack.To_PointNum);
                        GAMEDATA.P_Data[attack.To_PointNum].Syozoku = GAMEDATA.E_TurnData.CurSeiryoku;
                        GAMEDATA.P_Data[attack.To_PointNum].Card.SetData(GAMEDATA.P_Data[attack.From_PointNum].Card);
                        GAMEDATA.P_Data[attack.From_PointNum].Card.Type = CARDTYPE.NO;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1;
                        CL7M.AreaClearSound.Play();
                    }
                    else if (GAMEDATA.P_Data[attack.From_PointNum].Card.HP == 0)
                    {
                        CL7G.MojiController.DeleteMoji(attack.From_PointNum);
                        GAMEDATA.P_Data[attack.From_PointNum].Card.Type = CARDTYPE.NO;
                        GAMEDATA.P_Data[attack.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2;
                    }
                    else
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        attack.Reset();
                    }
                    break;
                // A 0.5 s pause after the attacker's retreat before moving on.
                case ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2:
                    GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                    if (GAMEDATA.E_TurnData.AutoTimer >= 0.5f)
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        attack.Reset();
                        GAMEDATA.E_TurnData.AutoTimer = 0f;
                    }
                    break;
                // The pause after a capture is 0.5 s. IsSkip_LEFT ends it at once by setting 0.51,
                // and IsSkip triples the rate. At 0.02 s per call the normal pause lasts 25 calls
                // and IsSkip about 9.
                case ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1:
                    if (GAMEDATA.E_TurnData.IsSkip_LEFT)
                    {
                        GAMEDATA.E_TurnData.AutoTimer = 0.51f;
                    }
                    else if (GAMEDATA.E_TurnData.IsSkip)
                    {
                        GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true) * 3f;
                    }
                    else
                    {
                        GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                    }
                    if (GAMEDATA.E_TurnData.AutoTimer >= 0.5f)
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.P_Data[attack.To_PointNum].Card.IsTurnEnd = true;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        attack.Reset();
                        GAMEDATA.E_TurnData.AutoTimer = 0f;
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Moves the sequence on after each point. During the player's free phase it returns to
        /// ML_MAIN. Otherwise it moves to the next point of the current side, or to the next side.
        /// Back at the player's side it starts the round upkeep, or ends the game on 0 points (game
        /// over) or on 57 points (ending).
        /// </summary>
        public void NEXTTURN_6()
        {
            // IsMyTurnEnd is false only while the player is still in their own phase, so an attack
            // the player starts comes back here and hands control back to ML_MAIN.
            if (!GAMEDATA.T_Data.IsMyTurnEnd)
            {
                GAMEDATA.CurSelectPoint = -1;
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_MAIN;
                CL7G.SetGameMode(GAMEMODE.ML_MAIN);
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                GAMEDATA.E_TurnData.IsLoop = false;
                return;
            }
            // For a side with 3 points, CurPointListNum goes to 1 and 2 with ATTACK_3 again each
            // time; at 3 the list is finished, and the counter returns to 0 for the next side.
            GAMEDATA.E_TurnData.CurPointListNum++;
            if (GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count > GAMEDATA.E_TurnData.CurPointListNum)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                GAMEDATA.E_TurnData.IsLoop = true;
                return;
            }
            GAMEDATA.E_TurnData.CurPointListNum = 0;
            GAMEDATA.E_TurnData.A_Data.Reset();
            if (GAMEDATA.E_TurnData.ThinkData != null)
            {
                GAMEDATA.E_TurnData.ThinkData.End();
            }
            // The sides take turns in order from 0 to 10. After 10 the index becomes 11 and is
            // wrapped to 0 at once, so side 11 never acts.
            GAMEDATA.E_TurnData.CurSeiryoku++;
            if (GAMEDATA.E_TurnData.CurSeiryoku == 11)
            {
                GAMEDATA.E_TurnData.CurSeiryoku = 0;
            }
            // Reaching the player's index closes the round. Mode is set to CARDGET_7 first, then
            // possibly replaced by GAMEOVER_9 or ENDING_10.
            if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDGET_7;
                if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count == 0)
                {
                    GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                    GAMEDATA.E_TurnData.TimerForUnitGet = 0f;
                    GAMEDATA.E_TurnData.TempMessage = "";
                    GAMEDATA.E_TurnData.IsLoop = false;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.GAMEOVER_9;
                    return;
                }
                // 57 is the point count used by the upkeep loops in CARDGET_7, so owning 57 points
                // leads to ENDING_10.
                if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count == 57)
                {
                    CL7M.NextTurnSound.Play();
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ENDING_10;
                }
            }
            else
            {
                // The next side starts from GETDATA_0. IsLoop keeps its value, so when it is true
                // GetData_0, THINK_1 and CARDSET_2 follow in this same call.
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.GETDATA_0;
            }
        }

        /// <summary>
        /// Applies the round's upkeep once the rotation reaches the player again. It restores
        /// Diffence and HP, rolls KYOUKOU, unlocks unit types from owned points, picks a pending
        /// event, closes one gap in the player's hand, adds income and cards, and grows Hatten. It
        /// then chooses the first closing message for LastInfo_8.
        /// </summary>
        public void CARDGET_7()
        {
            #region 拠点の回復・状態更新
            for (int i = 0; i < 57; i++)
            {
                // An occupied point below its maximum regains 1 Diffence per round; a card with
                // nonzero Heal gains Heal HP while below HP_Max.
                if (GAMEDATA.P_Data[i].Diffence != GAMEDATA.P_Data[i].Diffence_Max && GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                {
                    GAMEDATA.P_Data[i].Diffence++;
                }
                if (GAMEDATA.P_Data[i].Card.Heal != 0 && GAMEDATA.P_Data[i].Card.HP < GAMEDATA.P_Data[i].Card.HP_Max)
                {
                    GAMEDATA.P_Data[i].Card.HP += GAMEDATA.P_Data[i].Card.Heal;
                }
                // A unit with Kyousyuu above 0 that is NORMAL or KYOUKOU is rolled each round: a
                // draw below Kyousyuu makes it KYOUKOU with mark 1, and any other draw makes it
                // NORMAL. If the draw covers 0 to 9, Kyousyuu 3 gives a 3 in 10 chance. KONRAN
                // units are not rolled.
                if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO && GAMEDATA.P_Data[i].Card.Kyousyuu != 0)
                {
                    if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.NORMAL || GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.KYOUKOU)
                    {
                        if (JalvirixFunc.GetRandomNum(0, 10) < GAMEDATA.P_Data[i].Card.Kyousyuu)
                        {
                            GAMEDATA.P_Data[i].Card.Status = CardInfo.UnitStatus.KYOUKOU;
                            CL7G.MojiController.SetMoji(1, i);
                        }
                        else
                        {
                            GAMEDATA.P_Data[i].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(i);
                        }
                    }
                }
            }
            #endregion

            #region 拠点によるユニット解禁
            // Each owned point (owner other than 11) lists up to three unit types in MD.GetInt
            // columns 12 to 14. For the player, a type still at -1 in IsUnitKoyou becomes 0, which
            // marks it for an unlock message. For any owner, a type at level 0 rises to level 1,
            // which lets CardGet_ForCARDGET_7 start counting toward cards of that type.
            for (int i = 0; i < 57; i++)
            {
                if (GAMEDATA.P_Data[i].Syozoku != 11)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        int unit = MD.GetInt(DDT.POINT, i, 12 + j);
                        if (unit != -1)
                        {
                            if (GAMEDATA.P_Data[i].Syozoku == GAMEDATA.PlayerSyozoku && GAMEDATA.IsUnitKoyou[unit] == -1)
                            {
                                GAMEDATA.IsUnitKoyou[unit] = 0;
                            }
                            if (GAMEDATA.S_Data[GAMEDATA.P_Data[i].Syozoku].UnitLevel[unit] == 0)
                            {
                                GAMEDATA.S_Data[GAMEDATA.P_Data[i].Syozoku].UnitLevel[unit] = 1;
                            }
                        }
                    }
                }
            }
            #endregion

            #region イベント判定
            // Events unlock with the share of points the player holds: pointPerEvent = points /
            // (events + 1). For example, with 57 points and 5 events this is 9.5, so 20 owned
            // points give reachedEvent 2 and events 0 to 2 are checked. The highest unfinished one
            // among them ends up in SetEventNum.
            int pointCount = MD.GetDataNum(DDT.POINT);
            int eventCount = MD.GetDataNum(DDT.EVENT);
            float pointPerEvent = (float)pointCount / (float)(eventCount + 1);
            int reachedEvent = (int)(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count / pointPerEvent);
            for (int i = 0; i < eventCount; i++)
            {
                if (i > reachedEvent)
                {
                    break;
                }
                if (!GAMEDATA.IsEventEnd[i])
                {
                    GAMEDATA.E_TurnData.SetEventNum = i;
                }
            }
            #endregion

            #region 手札を詰める
            // Finds the last empty slot that is followed by a card and shifts every later slot one
            // place left, clearing slot 14. For example, [A, NO, B, C, NO, …] becomes [A, B, C,
            // NO, …]. Only that one gap closes per round, so [NO, A, NO, B] becomes [NO, A, B,
            // NO]. The bound of 15 assumes the player's hand has 15 slots.
            CardInfo[] cards = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data;
            int gapIndex = -1;
            for (int i = 1; i < 15; i++)
            {
                if (cards[i - 1].Type == CARDTYPE.NO && cards[i].Type != CARDTYPE.NO)
                {
                    gapIndex = i;
                }
            }
            if (gapIndex != -1)
            {
                for (int i = gapIndex; i < 15; i++)
                {
                    cards[i - 1].SetData(cards[i]);
                }
                cards[14].Type = CARDTYPE.NO;
            }
            #endregion

            // Income and new cards go to sides 0 to 10 that still own at least one point.
            for (int i = 0; i < 12; i++)
            {
                if (i != 11 && GAMEDATA.S_Data[i].PointNum.Count != 0)
                {
                    CardGet_ForCARDGET_7(i);
                }
            }
            // Every occupied point gains Hatten experience; a point at full Diffence earns three
            // times as much.
            for (int i = 0; i < 57; i++)
            {
                if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                {
                    int rate = 1;
                    if (GAMEDATA.P_Data[i].Diffence == GAMEDATA.P_Data[i].Diffence_Max)
                    {
                        rate = 3;
                    }
                    CalcNaiseiUp_ForCARDGET_7(i, rate, GAMEDATA.P_Data[i].Card.Type);
                }
            }
            // The closing messages default to the result table. A pending unlock or queued
            // level-up switches them to GETUNIT_1 with ML_NEWUNIT. An event chosen above, with no
            // unit message, starts them at EVENT_2.
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.LASTINFO_8;
            GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.NAISEI_KEKKA_3;
            bool isUnitGet = false;
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                // The UnitLevelUp test does not depend on i, so any queued level-up selects
                // GETUNIT_1 as long as at least one unit type exists.
                if (GAMEDATA.IsUnitKoyou[i] == 0 || GAMEDATA.E_TurnData.UnitLevelUp.Count != 0)
                {
                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.GETUNIT_1;
                    GAMEDATA.E_TurnData.TimerForUnitGet = 0f;
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NEWUNIT;
                    isUnitGet = true;
                }
            }
            if (isUnitGet)
            {
                CL7M.UnitGetSound.Play();
            }
            if (GAMEDATA.E_TurnData.NextGameMode != GAMEMODE.ML_NEWUNIT && GAMEDATA.E_TurnData.SetEventNum != -1)
            {
                GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.EVENT_2;
            }
        }

        /// <summary>
        /// Steps through the closing messages on CurLastMessageSyoriNum: GETUNIT_1, then EVENT_2,
        /// NAISEI_KEKKA_3, NEXTYOURTURN_4 and YOURTURN_5, which hands the turn back to the player.
        /// It runs once per call, with IsLoop false, and advances on a DECIDE release.
        /// </summary>
        public void LastInfo_8()
        {
            GAMEDATA.E_TurnData.IsLoop = false;
            int newUnit = -1;
            if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.GETUNIT_1)
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NEWUNIT;
            }
            else
            {
                // An event that is waiting starts at once: StartNextEvent sets EV_MAIN, and the
                // mode switch is applied here instead of after the step loop.
                if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.EVENT_2 && GAMEDATA.E_TurnData.SetEventNum != -1)
                {
                    StartNextEvent();
                    CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    return;
                }
                if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.EVENT_2 && GAMEDATA.E_TurnData.SetEventNum == -1)
                {
                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.NAISEI_KEKKA_3;
                }
                else if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.NAISEI_KEKKA_3)
                {
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NAISEIKEKKA;
                }
                else
                {
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
                }
            }

            #region メッセージ
            switch (GAMEDATA.E_TurnData.CurLastMessageSyoriNum)
            {
                case ENEMYTURNSET.L_MES.GETUNIT_1:
                    // The timer is capped at 3 s, and clicks are ignored until it reaches 2 s, so
                    // each unit message stays up for at least 2 s of delta time.
                    GAMEDATA.E_TurnData.TimerForUnitGet += (float)GV.P_System.GetDeltaTime(false);
                    if (GAMEDATA.E_TurnData.TimerForUnitGet >= 3f)
                    {
                        GAMEDATA.E_TurnData.TimerForUnitGet = 3f;
                    }
                    // newUnit is the first type still marked 0 in IsUnitKoyou. Types 3 to 12 have
                    // fixed unlock texts, and -1 means there is no unlock left, so the first
                    // queued level-up is shown instead.
                    for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
                    {
                        if (GAMEDATA.IsUnitKoyou[i] == 0)
                        {
                            newUnit = i;
                            break;
                        }
                    }
                    switch (newUnit)
                    {
                        case 3:
                            GAMEDATA.E_TurnData.Message = "「ハルネート(北部)」の占拠により\n開拓民が雇用可能になりました！";
                            break;
                        case 4:
                            GAMEDATA.E_TurnData.Message = "「パッセ(西部)」の占拠により\n屯田兵が雇用可能になりました！";
                            break;
                        case 5:
                            GAMEDATA.E_TurnData.Message = "「ワオール寺院」の占拠により\n僧兵が雇用可能になりました！";
                            break;
                        case 6:
                            GAMEDATA.E_TurnData.Message = "「カーズの砦」の占拠により\n重装兵が雇用可能になりました！";
                            break;
                        case 7:
                            GAMEDATA.E_TurnData.Message = "「ルーマの祠」の占拠により\n工作員が雇用可能になりました！";
                            break;
                        case 8:
                            GAMEDATA.E_TurnData.Message = "「リヤノ(中部)」の占拠により\n幻術師が雇用可能になりました！";
                            break;
                        case 9:
                            GAMEDATA.E_TurnData.Message = "「南ドヴェイス」の占拠により\n狙撃手が雇用可能になりました！";
                            break;
                        case 10:
                            GAMEDATA.E_TurnData.Message = "「ランフィル(北部)」の占拠により\n狩人が雇用可能になりました！";
                            break;
                        case 11:
                            GAMEDATA.E_TurnData.Message = "「カルトル洞窟」の占拠により\n魔剣士が雇用可能になりました！";
                            break;
                        case 12:
                            GAMEDATA.E_TurnData.Message = "「ランフィル峡谷」の占拠により\n侍が雇用可能になりました！";
                            break;
                        case -1:
                            {
                                // The level-up text lists only the values that changed; for
                                // example, HP 20 to 22 with attack unchanged produces just the HP
                                // entry.
                                int level = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].UnitLevel[GAMEDATA.E_TurnData.UnitLevelUp[0]];
                                GAMEDATA.E_TurnData.Message = MD.GetName(DDT.UNIT, GAMEDATA.E_TurnData.UnitLevelUp[0]) + "のレベルが" + level + "に上昇しました！\n";
                                var before = GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0];
                                var after = GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0];
                                if (before.HP != after.HP)
                                {
                                    GAMEDATA.E_TurnData.Message += "HP:" + before.HP + "→" + after.HP + " ";
                                }
                                if (before.Attack != after.Attack)
                                {
                                    GAMEDATA.E_TurnData.Message += "攻撃:" + before.Attack + "→" + after.Attack + " ";
                                }
                                if (before.Deffence != after.Deffence)
                                {
                                    GAMEDATA.E_TurnData.Message += "防御:" + before.Deffence + "→" + after.Deffence + " ";
                                }
                                if (before.Heal != after.Heal)
                                {
                                    GAMEDATA.E_TurnData.Message += "治癒:" + before.Heal + "→" + after.Heal + " ";
                                }
                            }
                            break;
                        // A pending type outside 3 to 12 shows a message box, and Message keeps
                        // its previous text.
                        default:
                            MessageBox.Show("実装されていないユニットの種類です");
                            break;
                    }
                    break;
                // Rebuilds the four table columns for sides 0 to 10. A side without points has its
                // Sisan and SisanPerTurn set to 0 first. Each value is followed by its change
                // since the stored B_ value: 7 points against 5 shows "7(+2)", and 3 against 5
                // shows "3(-2)", since a negative difference carries its own minus sign.
                case ENEMYTURNSET.L_MES.NAISEI_KEKKA_3:
                    GAMEDATA.E_TurnData.Message = "";
                    string[] kekka = GAMEDATA.E_TurnData.NaiseiKekkaMessage;
                    for (int i = 0; i < kekka.Length; i++)
                    {
                        kekka[i] = "";
                    }
                    kekka[0] = "\n";
                    kekka[1] = "\n";
                    kekka[2] = "\n";
                    kekka[3] = " \n";
                    for (int i = 0; i < 11; i++)
                    {
                        if (GAMEDATA.S_Data[i].PointNum.Count == 0)
                        {
                            GAMEDATA.S_Data[i].SisanPerTurn = 0;
                            GAMEDATA.S_Data[i].Sisan = 0;
                        }
                        kekka[0] += MD.GetName(DDT.SEIRYOKU, i) + "\n";

                        int diff = GAMEDATA.S_Data[i].PointNum.Count - GAMEDATA.S_Data[i].B_PointNum;
                        kekka[1] += GAMEDATA.S_Data[i].PointNum.Count + (diff >= 0 ? "(+" : "(") + diff + ")\n";

                        diff = GAMEDATA.S_Data[i].SisanPerTurn - GAMEDATA.S_Data[i].B_SisanPerTurn;
                        kekka[2] += GAMEDATA.S_Data[i].SisanPerTurn + (diff >= 0 ? "(+" : "(") + diff + ")\n";

                        diff = GAMEDATA.S_Data[i].Sisan - GAMEDATA.S_Data[i].B_Sisan;
                        kekka[3] += GAMEDATA.S_Data[i].Sisan + (diff >= 0 ? "(+" : "(") + diff + ")\n";
                    }
                    break;
                case ENEMYTURNSET.L_MES.NEXTYOURTURN_4:
                    GAMEDATA.E_TurnData.Message = "あなたのターンです。";
                    break;
            }
            #endregion

            #region クリック処理
            if (GV.P_Input.GetButtonData(BUTTONDATA.DECIDE) == BUTTONSTATUS.RELEASE)
            {
                if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.GETUNIT_1 && GAMEDATA.E_TurnData.TimerForUnitGet < 2f)
                {
                    return;
                }
                // On a click, the announced type becomes 1 in IsUnitKoyou. The scan then looks for
                // another pending type; if none remains and no level-ups are queued, the messages
                // move on to the event or the table. With no unlock left, the first level-up entry
                // is removed from all three lists instead.
                if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.GETUNIT_1)
                {
                    // The timer restarts at -1, so the next unit message needs 3 s of delta time
                    // before the 2 s click threshold is reached.
                    GAMEDATA.E_TurnData.TimerForUnitGet = -1f;
                    if (newUnit != -1)
                    {
                        GAMEDATA.IsUnitKoyou[newUnit] = 1;
                        for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
                        {
                            if (GAMEDATA.IsUnitKoyou[i] == 0)
                            {
                                break;
                            }
                            if (i == MD.GetDataNum(DDT.UNIT) - 1)
                            {
                                if (GAMEDATA.E_TurnData.UnitLevelUp.Count != 0)
                                {
                                    break;
                                }
                                if (GAMEDATA.E_TurnData.SetEventNum != -1)
                                {
                                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.EVENT_2;
                                    StartNextEvent();
                                }
                                else
                                {
                                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.NAISEI_KEKKA_3;
                                }
                            }
                        }
                    }
                    else
                    {
                        GAMEDATA.E_TurnData.UnitLevelUp.RemoveAt(0);
                        GAMEDATA.E_TurnData.UnitLevelUpStatus_Before.RemoveAt(0);
                        GAMEDATA.E_TurnData.UnitLevelUpStatus_After.RemoveAt(0);
                        if (GAMEDATA.E_TurnData.UnitLevelUp.Count == 0)
                        {
                            if (GAMEDATA.E_TurnData.SetEventNum != -1)
                            {
                                GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.EVENT_2;
                                StartNextEvent();
                            }
                            else
                            {
                                GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.NAISEI_KEKKA_3;
                            }
                        }
                    }
                }
                else
                {
                    if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum != ENEMYTURNSET.L_MES.NEXTYOURTURN_4)
                    {
                        CL7M.NextTurnSound.Play();
                    }
                    // Relies on the L_MES values following each other, so an increment moves to
                    // the next message; the sound plays on every advance except the last one.
                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum++;
                }

                switch (GAMEDATA.E_TurnData.CurLastMessageSyoriNum)
                {
                    case ENEMYTURNSET.L_MES.NAISEI_KEKKA_3:
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NAISEIKEKKA;
                        break;
                    case ENEMYTURNSET.L_MES.NEXTYOURTURN_4:
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        break;
                    // Resets everything for the player's new turn: the message state, the skip
                    // flag, the NaiseiUpPoint list, the unit-set and turn-end flags, the
                    // selection, and IsTurnEnd on the player's occupied points.
                    case ENEMYTURNSET.L_MES.YOURTURN_5:
                        GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.GETUNIT_1;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_MAIN;
                        GAMEDATA.E_TurnData.IsSkip = false;
                        GAMEDATA.E_TurnData.NaiseiUpPoint.Clear();
                        GAMEDATA.T_Data.IsUnitSet = false;
                        GAMEDATA.T_Data.IsMyTurnEnd = false;
                        GAMEDATA.CurSelectPoint = -1;
                        for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count; i++)
                        {
                            int tar = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum[i];
                            if (GAMEDATA.P_Data[tar].Card.Type != CARDTYPE.NO)
                            {
                                GAMEDATA.P_Data[tar].Card.IsTurnEnd = false;
                            }
                        }
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Waits 1 s in WAIT_0 with ML_NOTMYTURN (so Text does not draw the message), then shows
        /// the two game-over messages in ML_NOTMYTURN_M. Each click moves one message on; after the
        /// last one it returns to SL_MAIN.
        /// </summary>
        public void GameOver_9()
        {
            GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
            GAMEDATA.E_TurnData.IsLoop = false;
            switch (GAMEDATA.E_TurnData.CurGameOverSyoriNum)
            {
                case ENEMYTURNSET.GO_MES.WAIT_0:
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                    GAMEDATA.E_TurnData.TimerForUnitGet += (float)GV.P_System.GetDeltaTime(true);
                    if (GAMEDATA.E_TurnData.TimerForUnitGet >= 1f)
                    {
                        GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.MES_1;
                        GAMEDATA.E_TurnData.TimerForUnitGet = -1f;
                        // The return skips the click check, so a click in the call that ends the
                        // wait does not also skip the first message.
                        return;
                    }
                    break;
                case ENEMYTURNSET.GO_MES.MES_1:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku) + "は全ての占拠地を失った！";
                    break;
                case ENEMYTURNSET.GO_MES.GAMEOVER_2:
                    // The spaces, including four ideographic spaces, only place the text inside
                    // the message box.
                    GAMEDATA.E_TurnData.Message = "\n                \u3000\u3000\u3000\u3000   Game Over";
                    break;
                default:
                    MessageBox.Show("実装されていない処理番号です：GameOver_9()");
                    break;
            }
            if (GV.P_Input.GetButtonData(BUTTONDATA.DECIDE) == BUTTONSTATUS.RELEASE && GAMEDATA.E_TurnData.CurGameOverSyoriNum != ENEMYTURNSET.GO_MES.WAIT_0)
            {
                GAMEDATA.E_TurnData.CurGameOverSyoriNum++;
                if (GAMEDATA.E_TurnData.CurGameOverSyoriNum == ENEMYTURNSET.GO_MES.LAST_3)
                {
                    GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.SL_MAIN;
                    CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.Selected);
                }
            }
        }

        /// <summary>
        /// Stage values up to 1 show the victory messages in ML_NOTMYTURN_M, one click each; once
        /// the stage passes 1 the mode becomes ED_LAST and the timed credits run. The stage is
        /// raised only while it is at most 1.
        /// </summary>
        public void GameClear_10()
        {
            if ((int)GAMEDATA.E_TurnData.CurEndingSyoriNum <= 1)
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
            }
            else
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ED_LAST;
            }
            GAMEDATA.E_TurnData.IsLoop = false;
            if (GAMEDATA.E_TurnData.NextGameMode != GAMEMODE.ED_LAST)
            {
                switch (GAMEDATA.E_TurnData.CurEndingSyoriNum)
                {
                    case ENEMYTURNSET.Ending_MES.MES_1:
                        GAMEDATA.E_TurnData.Message = MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku) + "は島内全ての拠点を支配下に置いた！";
                        break;
                    case ENEMYTURNSET.Ending_MES.MES_2:
                        GAMEDATA.E_TurnData.Message = "長きにわたる島内の混乱は収束し、平和が訪れました。";
                        break;
                    case ENEMYTURNSET.Ending_MES.ENDING_3:
                        break;
                    default:
                        MessageBox.Show("実装されていない処理番号です：GameOver_9()");
                        break;
                }
                if (GV.P_Input.GetButtonData(BUTTONDATA.DECIDE) == BUTTONSTATUS.RELEASE)
                {
                    if ((int)GAMEDATA.E_TurnData.CurEndingSyoriNum <= 1)
                    {
                        GAMEDATA.E_TurnData.CurEndingSyoriNum++;
                    }
                    if (GAMEDATA.E_TurnData.CurEndingSyoriNum == ENEMYTURNSET.Ending_MES.LAST_4)
                    {
                        GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.SL_MAIN;
                        CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.Selected);
                        return;
                    }
                    // Reaching ENDING_3 by click makes the first EndingIF texture fully opaque.
                    if (GAMEDATA.E_TurnData.CurEndingSyoriNum == ENEMYTURNSET.Ending_MES.ENDING_3)
                    {
                        CL7GG.EndingIF.Tex[0].ChangeAlpha(255);
                    }
                }
            }
            else
            {
                #region スタッフロール
                // The credits run on AutoTimer: 0 to 2 s is blank, then four 4-second blocks each
                // show one text, and each block fades through UpdateEndingMojiAlpha with the
                // seconds elapsed in that block. After 18 s the music restarts, the timers and
                // stages are reset, and the game returns to SL_MAIN.
                GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                if (GAMEDATA.E_TurnData.AutoTimer <= 2f)
                {
                    GAMEDATA.E_TurnData.Message = "";
                    return;
                }
                if (GAMEDATA.E_TurnData.AutoTimer <= 6f)
                {
                    UpdateEndingMojiAlpha(GAMEDATA.E_TurnData.AutoTimer - 2f);
                    GAMEDATA.E_TurnData.Message = "       企画・作成\n\n          Melvotor";
                    return;
                }
                if (GAMEDATA.E_TurnData.AutoTimer <= 10f)
                {
                    UpdateEndingMojiAlpha(GAMEDATA.E_TurnData.AutoTimer - 6f);
                    GAMEDATA.E_TurnData.Message = "      テストプレイ\n\n         Melvotor";
                    return;
                }
                if (GAMEDATA.E_TurnData.AutoTimer <= 14f)
                {
                    UpdateEndingMojiAlpha(GAMEDATA.E_TurnData.AutoTimer - 10f);
                    GAMEDATA.E_TurnData.Message = "    音楽・効果音素材\n\n    甘茶の音楽工房 様\n        魔王魂 様";
                    return;
                }
                if (GAMEDATA.E_TurnData.AutoTimer <= 18f)
                {
                    UpdateEndingMojiAlpha(GAMEDATA.E_TurnData.AutoTimer - 14f);
                    GAMEDATA.E_TurnData.Message = "\n\nThank You For Playing!";
                    return;
                }
                GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3", false);
                GAMEDATA.E_TurnData.CurEndingSyoriNum = ENEMYTURNSET.Ending_MES.MES_1;
                GAMEDATA.E_TurnData.AutoTimer = 0f;
                GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.SL_MAIN;
                CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.Selected);
                #endregion
            }
        }

        /// <summary>
        /// Places a hand card in three stages on CurUnitSetSyoriNum: scrolling the map to the point
        /// (other sides only), waiting for two blinks and then writing the card, and fading it in.
        /// Each call runs one stage step, with IsLoop false.
        /// </summary>
        public void WaitForUnitSet_11()
        {
            GAMEDATA.E_TurnData.IsLoop = false;
            switch (GAMEDATA.E_TurnData.CurUnitSetSyoriNum)
            {
                // This is the same 40-pixel scroll as ATTACK_EFFECT_4, but clamped after each
                // step. CARDSET_2 already clamped the target to the same bounds, so clamping
                // cannot hold MoveData away from it.
                case ENEMYTURNSET.UnitSet_MES.MAPMOVE_0:
                    {
                        GAMEDATA.E_TurnData.GetMoveToData();
                        Vector2 dir = Vector2.Empty;
                        Point target = GAMEDATA.E_TurnData.GetMoveToData();
                        dir.X = target.X - GAMEDATA.MoveData.X;
                        dir.Y = target.Y - GAMEDATA.MoveData.Y;
                        int beforeDiff = GAMEDATA.MoveData.X - target.X;
                        float length = (float)Math.Sqrt((double)(dir.X * dir.X + dir.Y * dir.Y));
                        if (length != 0f)
                        {
                            dir.X = dir.X / length;
                            dir.Y = dir.Y / length;
                            GAMEDATA.MoveData.X += (int)(dir.X * 40f);
                            GAMEDATA.MoveData.Y += (int)(dir.Y * 40f);
                            if (GAMEDATA.MoveData.X >= 0)
                            {
                                GAMEDATA.MoveData.X = 0;
                            }
                            if (GAMEDATA.MoveData.Y >= 0)
                            {
                                GAMEDATA.MoveData.Y = 0;
                            }
                            if (GAMEDATA.MoveData.X <= -384)
                            {
                                GAMEDATA.MoveData.X = -384;
                            }
                            if (GAMEDATA.MoveData.Y <= -544)
                            {
                                GAMEDATA.MoveData.Y = -544;
                            }
                        }
                        else
                        {
                            GAMEDATA.MoveData.X = target.X;
                            if (GAMEDATA.MoveData.X >= 0)
                            {
                                GAMEDATA.MoveData.X = 0;
                            }
                        }
                        int afterDiff = GAMEDATA.MoveData.X - target.X;
                        if (afterDiff == 0 || (afterDiff < 0 && beforeDiff > 0) || (afterDiff > 0 && beforeDiff < 0))
                        {
                            GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.POINTBLINK_1;
                        }
                    }
                    break;
                case ENEMYTURNSET.UnitSet_MES.POINTBLINK_1:
                    // After WakuTimer_Count reaches 2, any unit on the point is saved in a new
                    // CardInfo through SetData, and the hand card is written to the point. The new
                    // unit is marked IsTurnEnd so it cannot attack this round, and its Cost is
                    // taken from Sisan.
                    if (PointController.WakuTimer_Count >= 2)
                    {
                        int pointNum = GAMEDATA.E_TurnData.SetCardPointNum;
                        CardInfo oldCard = null;
                        if (GAMEDATA.P_Data[pointNum].Card.Type != CARDTYPE.NO)
                        {
                            oldCard = new CardInfo();
                            oldCard.SetData(GAMEDATA.P_Data[pointNum].Card);
                        }
                        CardInfo setCard = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].C_Data[GAMEDATA.E_TurnData.SetCardNum];
                        GAMEDATA.P_Data[pointNum].Card.SetData(setCard);
                        GAMEDATA.P_Data[pointNum].Card.IsTurnEnd = true;
                        GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan -= setCard.Cost;
                        GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2;
                        if (oldCard == null)
                        {
                            setCard.Type = CARDTYPE.NO;
                        }
                        else
                        {
                            // 入れ替えたユニットは3分の1のコストで手札に戻る
                            oldCard.Cost = (int)(MD.GetInt(DDT.UNIT, (int)oldCard.Type, 0) * 0.3334f);
                            GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].C_Data[GAMEDATA.E_TurnData.SetCardNum].SetData(oldCard);
                        }
                        CL7G.MojiController.DeleteMoji(pointNum);
                    }
                    break;
                case ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2:
                    // Alpha rises by 300 per second of delta time, so the fade lasts about 0.85 s
                    // (255 / 300).
                    GAMEDATA.E_TurnData.UnitSetAlpha += (float)GV.P_System.GetDeltaTime(false) * 300f;
                    if (GAMEDATA.E_TurnData.UnitSetAlpha >= 255f)
                    {
                        // The player goes back to ML_MAIN with the selection cleared and IsUnitSet
                        // true; other sides continue to ATTACK_3, with the blink counter and the
                        // stage reset.
                        if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
                        {
                            GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.MAPMOVE_0;
                            GAMEDATA.CurSelectedCardNum = -1;
                            GAMEDATA.CurCardButtonStatus = -1;
                            GAMEDATA.E_TurnData.UnitSetAlpha = 0f;
                            CL7G.SetGameMode(GAMEMODE.ML_MAIN);
                            GAMEDATA.T_Data.IsUnitSet = true;
                            GAMEDATA.CurSelectPoint = -1;
                            return;
                        }
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                        GAMEDATA.E_TurnData.UnitSetAlpha = 0f;
                        PointController.WakuTimer_Count = 0;
                        GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.MAPMOVE_0;
                    }
                    break;
                default:
                    MessageBox.Show("実装されていない処理番号です：WaitForUnitSet_11()");
                    break;
            }
        }
        #region 敵ターン関連サブ
        /// <summary>
        /// Stores the message after the step loop in the modes that show one.
        /// </summary>
        void SetEnemyTurnMessage(string str)
        {
            EnemyTurnMessage = str;
        }

        /// <summary>
        /// Returns the map offset that puts the midpoint of two points at screen position (300,
        /// 200), clamped like every other offset. For example, points at (400, 300) and (600, 500)
        /// have midpoint (500, 400), giving (-200, -200). Integer division rounds toward zero, so a
        /// sum of 1001 gives -500.
        /// </summary>
        public Point SetPoint_ForATTACK_3(int tar1, int tar2)
        {
            Point p = Point.Empty;
            p.X = -(MD.GetInt(DDT.POINT, tar1, 0) + MD.GetInt(DDT.POINT, tar2, 0)) / 2 + 300;
            p.Y = -(MD.GetInt(DDT.POINT, tar1, 1) + MD.GetInt(DDT.POINT, tar2, 1)) / 2 + 200;
            if (p.X >= 0)
            {
                p.X = 0;
            }
            if (p.Y >= 0)
            {
                p.Y = 0;
            }
            if (p.X <= -384)
            {
                p.X = -384;
            }
            if (p.Y <= -544)
            {
                p.Y = -544;
            }
            return p;
        }

        /// <summary>
        /// Runs once per round for each side that owns points. It updates MaxPointNum, adds income
        /// (the sum of the side's Hatten, capped at 3000), adds to the basic card counter, and
        /// advances one counter per upper unit type. Any card earned goes to the hand through
        /// AddCard.
        /// </summary>
        public void CardGet_ForCARDGET_7(int seiryoku)
        {
            SeiryokuData data = GAMEDATA.S_Data[seiryoku];
            if (data.MaxPointNum < data.PointNum.Count)
            {
                data.MaxPointNum = data.PointNum.Count;
            }
            if (seiryoku == (int)S_List.TYUUOU_GIKAI)
            {
                // GetPointPerTurn is 60, or 72 for TYUUOU_GIKAI, plus 1.5 per owned point
                // truncated: 7 points give 60 + 10 = 70.
                data.GetPointPerTurn = 72 + (int)(data.PointNum.Count * 1.5f);
            }
            else
            {
                data.GetPointPerTurn = 60 + (int)(data.PointNum.Count * 1.5f);
            }
            data.SisanPerTurn = 0;
            for (int i = 0; i < data.PointNum.Count; i++)
            {
                data.SisanPerTurn += GAMEDATA.P_Data[data.PointNum[i]].Hatten;
            }
            data.Sisan += data.SisanPerTurn;
            if (data.Sisan > 3000)
            {
                data.Sisan = 3000;
            }

            #region 基本ユニットの取得
            int beforeGetPoint = data.CurGetPoint;
            data.CurGetPoint += data.GetPointPerTurn;
            if (data.CurGetPoint >= 20000)
            {
                data.CurGetPoint = 0;
            }
            // A basic card is drawn whenever CurGetPoint passes a multiple of 200: 190 to 260
            // crosses 200 and draws one. The wrap to 0 at 20000 also counts, because 19950 gives
            // 99 and 0 gives 0.
            if (beforeGetPoint / 200 != data.CurGetPoint / 200)
            {
                // A basic card is one of the first three card types, chosen at random; its stats
                // are scaled by 1 + 0.1 × (level - 1), so level 3 gives 1.2 and a base HP of 50
                // becomes 60.
                CARDTYPE type = (CARDTYPE)JalvirixFunc.GetRandomNum(0, 3);
                float rate = 1f + 0.1f * (GAMEDATA.S_Data[seiryoku].UnitLevel[(int)type] - 1);
                int cost = MD.GetInt(DDT.UNIT, (int)type, 0);
                int hp = (int)(MD.GetInt(DDT.UNIT, (int)type, 1) * rate);
                int attack = (int)(MD.GetInt(DDT.UNIT, (int)type, 2) * rate);
                int deffence = (int)(MD.GetInt(DDT.UNIT, (int)type, 3) * rate);
                int value4 = (int)(MD.GetInt(DDT.UNIT, (int)type, 4) * rate);
                int value5 = MD.GetInt(DDT.UNIT, (int)type, 5);
                int value6 = MD.GetInt(DDT.UNIT, (int)type, 6);
                int value8 = MD.GetInt(DDT.UNIT, (int)type, 8);
                int value7 = MD.GetInt(DDT.UNIT, (int)type, 7);
                int random = JalvirixFunc.GetRandomNum(0, 5);
                AddCard(data, type, hp, attack, deffence, value4, value5, value6, value7, value8, random, cost);
            }
            #endregion

            #region 上級ユニットの取得
            // Each upper type from index 3 gains 1 point per round once its level is at least 1.
            // It gains 1 more when a random draw falls below points / 10: with 25 points the bonus
            // is 2, so if the draw covers 0 to 4 the chance is 2 in 5.
            for (int i = 3; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                int add = 0;
                if (GAMEDATA.S_Data[seiryoku].UnitLevel[i] >= 1)
                {
                    add = 1;
                    int bonus = GAMEDATA.S_Data[seiryoku].PointNum.Count / 10;
                    if (JalvirixFunc.GetRandomNum(0, 5) < bonus)
                    {
                        add++;
                    }
                }
                GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] += add;
                // Reaching 13 points, or 11 for WAOL_SYUU's SOUHEI, marks the type with -10; the
                // next loop turns that mark into a card and resets the counter to 0.
                if (seiryoku == (int)S_List.WAOL_SYUU && i == (int)CARDTYPE.SOUHEI)
                {
                    if (GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] >= 11)
                    {
                        GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] = -10;
                    }
                }
                else if (GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] >= 13)
                {
                    GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] = -10;
                }
            }
            for (int i = 3; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                if (GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] == -10)
                {
                    CARDTYPE type = (CARDTYPE)i;
                    float rate = 1f + 0.1f * (GAMEDATA.S_Data[seiryoku].UnitLevel[(int)type] - 1);
                    // Upper unit cards cost a fixed 10; for WAOL_SYUU's SOUHEI, Math.Max(10 - 70,
                    // 0) makes them free.
                    int cost = 10;
                    int hp = (int)(MD.GetInt(DDT.UNIT, (int)type, 1) * rate);
                    int attack = (int)(MD.GetInt(DDT.UNIT, (int)type, 2) * rate);
                    int deffence = (int)(MD.GetInt(DDT.UNIT, (int)type, 3) * rate);
                    int value4 = (int)(MD.GetInt(DDT.UNIT, (int)type, 4) * rate);
                    int value5 = MD.GetInt(DDT.UNIT, (int)type, 5);
                    int value6 = MD.GetInt(DDT.UNIT, (int)type, 6);
                    int value8 = MD.GetInt(DDT.UNIT, (int)type, 8);
                    int value7 = MD.GetInt(DDT.UNIT, (int)type, 7);
                    int random = JalvirixFunc.GetRandomNum(0, 5);
                    GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] = 0;
                    // 勢力技能
                    if (seiryoku == (int)S_List.BRAMEN_KISIDAN)
                    {
                        if (type == CARDTYPE.SAMURAI || type == CARDTYPE.MAKENSI)
                        {
                            attack += 4;
                        }
                    }
                    if (seiryoku == (int)S_List.WAOL_SYUU && type == CARDTYPE.SOUHEI)
                    {
                        cost = Math.Max(cost - 70, 0);
                    }
                    if (seiryoku == (int)S_List.NOTU_KOU)
                    {
                        // NOTU_KOU adds 10% HP, truncated: 55 becomes 60.
                        hp += (int)(hp * 0.1f);
                    }
                    AddCard(data, type, hp, attack, deffence, value4, value5, value6, value7, value8, random, cost);
                }
            }
            #endregion
        }

        /// <summary>
        /// Puts a new card in the first empty hand slot. When the hand is full, each slot takes the
        /// next slot's card through SetData, which drops slot 0, and the new card goes into the
        /// last slot.
        /// </summary>
        void AddCard(SeiryokuData data, CARDTYPE type, int hp, int attack, int deffence, int value4, int value5, int value6, int value7, int value8, int random, int cost)
        {
            int emptyIndex = -1;
            for (int i = 0; i < data.C_Data.Length; i++)
            {
                if (data.C_Data[i].Type == CARDTYPE.NO)
                {
                    emptyIndex = i;
                    break;
                }
            }
            if (emptyIndex != -1)
            {
                data.C_Data[emptyIndex].SetData(type, hp, hp, attack, deffence, value4, value5, value6, value7, value8, random, cost);
            }
            else
            {
                // 手札が一杯なら一番古いカードを捨てる
                for (int i = 1; i < data.C_Data.Length; i++)
                {
                    data.C_Data[i - 1].SetData(data.C_Data[i]);
                }
                data.C_Data[data.C_Data.Length - 1].SetData(type, hp, hp, attack, deffence, value4, value5, value6, value7, value8, random, cost);
            }
        }

        /// <summary>
        /// Hatten experience per round is 3 × rate × the card's Kaitaku: Kaitaku 2 at full Diffence
        /// (rate 3) earns 18, so Hatten rises once the total passes 50 (18, 36, 54, leaving 4). At
        /// most one level is gained per call, and Kaitaku 0 earns nothing.
        /// </summary>
        public void CalcNaiseiUp_ForCARDGET_7(int po_num, int rate, CARDTYPE type)
        {
            int exp = 3;
            exp *= rate;
            exp *= GAMEDATA.P_Data[po_num].Card.Kaitaku;
            GAMEDATA.P_Data[po_num].Hatten_Exp += exp;
            if (GAMEDATA.P_Data[po_num].Hatten_Exp >= 50)
            {
                GAMEDATA.P_Data[po_num].Hatten_Exp -= 50;
                GAMEDATA.P_Data[po_num].Hatten++;
                // Hatten is clamped at its maximum, and a point that hit the cap is not added to
                // NaiseiUpPoint.
                if (GAMEDATA.P_Data[po_num].Hatten > GAMEDATA.P_Data[po_num].Hatten_Max)
                {
                    GAMEDATA.P_Data[po_num].Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;
                    return;
                }
                if (GAMEDATA.P_Data[po_num].Syozoku == GAMEDATA.PlayerSyozoku)
                {
                    // Only the player's points are recorded; the list is cleared at YOURTURN_5 in
                    // LastInfo_8.
                    GAMEDATA.E_TurnData.NaiseiUpPoint.Add(po_num);
                }
            }
        }

        string GetPointUnitName(int pointNum)
        {
            return MD.GetName(DDT.POINT, pointNum) + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[pointNum].Card.Type);
        }

        /// <summary>
        /// Restarts the music, loads the event's texture start and graph count for Func_EV, and
        /// sets NextGameMode to EV_MAIN. The event is marked done and SetEventNum is cleared, so
        /// CARDGET_7 can later pick another event. The caller still has to apply the mode change.
        /// </summary>
        void StartNextEvent()
        {
            GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.EV_MAIN;
            GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3", true);
            GAMEDATA.E_TurnData.EventTex_Init = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)EVENT.EVENT_TEX_INIT_0);
            GAMEDATA.E_TurnData.NumEventGraph = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)EVENT.EVENT_NUM_EVENT_GRAPH_1);
            GAMEDATA.IsEventEnd[GAMEDATA.E_TurnData.SetEventNum] = true;
            GAMEDATA.E_TurnData.SetEventNum = -1;
        }

        /// <summary>
        /// Changes EndingMojiAlpha on each call rather than setting it. During the first second of
        /// a block it adds (int)(25.5 × time), for example 12 at 0.5 s, up to 255. From 3 s on it
        /// subtracts (int)(25.5 × (time - 3)), down to 0. Between 1 and 3 s it stays unchanged.
        /// </summary>
        void UpdateEndingMojiAlpha(float time)
        {
            if (time <= 1f)
            {
                GAMEDATA.E_TurnData.EndingMojiAlpha += (int)(25.5f * time);
                if (GAMEDATA.E_TurnData.EndingMojiAlpha >= 255)
                {
                    GAMEDATA.E_TurnData.EndingMojiAlpha = 255;
                }
            }
            else if (time >= 3f)
            {
                GAMEDATA.E_TurnData.EndingMojiAlpha -= (int)(25.5f * (time - 3f));
                if (GAMEDATA.E_TurnData.EndingMojiAlpha <= 0)
                {
                    GAMEDATA.E_TurnData.EndingMojiAlpha = 0;
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #region マップ動かす処理
        /// <summary>
        /// While the left button reports PUSH_FIRST, the map offset follows the cursor movement
        /// since the previous position. The offset is clamped to -384..0 horizontally and -544..0
        /// vertically, the same bounds the turn steps use.
        /// </summary>
        public void GetMouseMove()
        {
            #region マウス移動関連
            if (GV.P_Input.GetButtonData(BUTTONDATA.LEFT) == BUTTONSTATUS.PUSH_FIRST)
            {
                Point p1 = GV.P_Input.GetCurPoint();
                Point p2 = GV.P_Input.GetBeforeCurPoint();

                GAMEDATA.MoveData.X += p1.X - p2.X;
                GAMEDATA.MoveData.Y += p1.Y - p2.Y;

                if (GAMEDATA.MoveData.X >= 0)
                {
                    GAMEDATA.MoveData.X = 0;
                }
                if (GAMEDATA.MoveData.Y >= 0)
                {
                    GAMEDATA.MoveData.Y = 0;
                }

                if (GAMEDATA.MoveData.X <= -384)
                {
                    GAMEDATA.MoveData.X = -384;
                }
                if (GAMEDATA.MoveData.Y <= -544)
                {
                    GAMEDATA.MoveData.Y = -544;
                }
            }

            #endregion
        }



        #endregion
        /// <summary>
        /// Recomputes SisanPerTurn as the sum of Hatten for all 12 side indices, including 11, and
        /// adds it to Sisan with a cap of 999; CardGet_ForCARDGET_7 uses a cap of 3000.
        /// </summary>
        public void CalcSisan()
        {

            for (int i = 0; i < 12; i++)
            {
                GAMEDATA.S_Data[i].SisanPerTurn = 0;
                for (int j = 0; j < GAMEDATA.S_Data[i].PointNum.Count; j++)
                {
                    GAMEDATA.S_Data[i].SisanPerTurn += GAMEDATA.P_Data[GAMEDATA.S_Data[i].PointNum[j]].Hatten;
                }
                GAMEDATA.S_Data[i].Sisan += GAMEDATA.S_Data[i].SisanPerTurn;
                if (GAMEDATA.S_Data[i].Sisan > 999)
                {
                    GAMEDATA.S_Data[i].Sisan = 999;
                }
            }
        }
    }
}
