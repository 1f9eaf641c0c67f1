using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX;
using Jalvirix;

namespace RendaVia
{
    /// <summary>
    /// Owns the map, point, card and event controllers, the text renderers and the step table. The
    /// game state they draw and change lives in the static GAMEDATA, so apart from these objects
    /// and EnemyTurnMessage this instance holds little state of its own.
    /// </summary>
    public class Main : Task
    {
        /// <summary>
        /// Only Draw and End are called on it here. In Main_0 it is drawn before everything else.
        /// </summary>
        private Map MapController;
        /// <summary>
        /// Besides drawing and point input, the attack and placement steps read and reset its
        /// WakuTimer_Count and P_StatusList. They wait for WakuTimer_Count to reach 2 before acting
        /// on a highlighted point.
        /// </summary>
        private MapPoint PointController;
        /// <summary>
        /// Public, and reachable through the Main instance that Func_ML_MAIN passes to
        /// PointController.GetInput. The attack steps call its GetExp and CardStatusUp after a
        /// battle.
        /// </summary>
        public CardSystem CardController;
        /// <summary>
        /// Handles EV_MAIN. Func_EV feeds it the first texture index and the image count stored in
        /// E_TurnData when the event mode was entered.
        /// </summary>
        private EventSystem EventController;
        /// <summary>
        /// Two renderers for one caption. Index 1 (black) is drawn at four diagonal one-pixel
        /// offsets and index 0 (white) is drawn on top, which gives outlined button labels. Text
        /// also reuses index 1 for the ending message with a changing alpha.
        /// </summary>
        private TextDraw[] ButtonText;
        /// <summary>
        /// A single renderer that is moved several times per frame. Each use is ChangePosition,
        /// SetMessage, Draw, so text drawn without a ChangePosition appears wherever the previous
        /// use left the object.
        /// </summary>
        private TextDraw MainMessegeText;
        /// <summary>
        /// Used only on the faction confirmation screen, for the description string of the chosen
        /// faction.
        /// </summary>
        private TextDraw SeiryokuSetumeiText;
        /// <summary>
        /// Draws the footer line (player faction, Sisan, income per turn) and the name of the
        /// faction that is currently acting.
        /// </summary>
        private TextDraw TextBoxText;
        /// <summary>
        /// Written by SetEnemyTurnMessage after the step loop in four of the step-driven modes.
        /// Text draws E_TurnData.Message directly rather than this copy.
        /// </summary>
        private string EnemyTurnMessage = "";
        /// <summary>
        /// Sets up the constants, the per-frame entry point, the renderers, the controllers and the
        /// shared CL7G helpers, and builds the step table. It then starts the background music and
        /// calls CL7M.Init; the input handlers and steps play CL7M's sounds.
        /// </summary>
        public Main()
        {
            ConstParam.Init();
            // MainFunc has one slot, so Main_0 is the only per-frame function of this task.
            this.MainFunc = new taskMainFunc[1];
            this.MainFunc[0] = new taskMainFunc(this.Main_0);

            this.ButtonText = new TextDraw[2];
            this.ButtonText[0] = new TextDraw(false, 16, Color.White, 7, 2, 50, false);
            this.ButtonText[1] = new TextDraw(false, 16, Color.Black, 7, 2, 50, false);
            this.MainMessegeText = new TextDraw(false, 14, Color.White, 100, 395, 100, false);
            this.SeiryokuSetumeiText = new TextDraw(false, 14, Color.White, 100, 395, 33, false);
            this.TextBoxText = new TextDraw(false, 14, Color.White, 70, 440, 25, false);
            // Class Creates
            this.MapController = new Map();
            this.EventController = new EventSystem();
            this.PointController = new MapPoint();
            this.CardController = new CardSystem();
            // These three are stored in static CL7G fields rather than on this instance. Main_0
            // draws them, the steps call SetSuuji, SetMoji and DeleteMoji on them, and End
            // finishes with CL7G.End.
            CL7G.SuujiController = new SuujiSystem();
            CL7G.MojiController = new MojiSystem();
            CL7G.A_Interface = new AnotherInterface();

            // Main_0 calls E_Func[(int)E_TurnData.Mode], so each slot must match the numeric value
            // of its ENEMYTURNMODE member. The numeric suffix in a method name is not its slot:
            // GameOver_9 sits at 10, GameClear_10 at 11 and WaitForUnitSet_11 at 12. Adding a mode
            // means adding a slot at the enum's value and growing the array.
            this.E_Func = new EnemyTurnFunc[13];
            this.E_Func[0] = new EnemyTurnFunc(this.GetData_0);
            this.E_Func[1] = new EnemyTurnFunc(this.THINK_1);
            this.E_Func[2] = new EnemyTurnFunc(this.CARDSET_2);
            this.E_Func[3] = new EnemyTurnFunc(this.CARD_DOUBLESET_2_1);
            this.E_Func[4] = new EnemyTurnFunc(this.ATTACK_3);
            this.E_Func[5] = new EnemyTurnFunc(this.ATTACK_EFFECT_4);
            this.E_Func[6] = new EnemyTurnFunc(this.ATTACK_WAIT_5);
            this.E_Func[7] = new EnemyTurnFunc(this.NEXTTURN_6);
            this.E_Func[8] = new EnemyTurnFunc(this.CARDGET_7);
            this.E_Func[9] = new EnemyTurnFunc(this.LastInfo_8);
            this.E_Func[10] = new EnemyTurnFunc(this.GameOver_9);
            this.E_Func[11] = new EnemyTurnFunc(this.GameClear_10);
            this.E_Func[12] = new EnemyTurnFunc(this.WaitForUnitSet_11);

            // The second argument is true here and in LastInfo_8. The ending sequence in
            // GameClear_10 passes false when it returns to SL_MAIN.
            GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3",true);
            CL7M.Init();
        }

        /// <summary>
        /// Per-frame entry. It optionally scrolls the map by right-drag, draws in a fixed order,
        /// draws the mode's text, and finally runs the mode's input handler or step loop. The mode
        /// is read once at the top, so a SetGameMode made by a handler during this frame changes
        /// the drawing only from the next frame.
        /// </summary>
        public void Main_0()
        {
            // Every draw call, text call and switch case below uses this single copy. A mode
            // change made later in the frame does not reroute the rest of this frame.
            GAMEMODE mode = CL7G.GetGameMode();
            // Right-drag scrolling applies only in ML_MAIN and CH_SEIRYOKU. In the step-driven
            // modes, MoveData is moved by ATTACK_EFFECT_4 and WaitForUnitSet_11.
            if (mode == GAMEMODE.ML_MAIN || mode == GAMEMODE.CH_SEIRYOKU) this.GetMouseMove();

            // Draw
            // Base Draw
            this.MapController.Draw(mode);
            this.PointController.Draw(mode);
            CL7G.MojiController.Draw();
            CL7G.SuujiController.DrawMapSuuji();
            this.CardController.Draw(mode);
            CL7G.A_Interface.Draw();

            // Interface Draw
            CL7GG.MainTexWindowIF.Draw();
            CL7GG.EventMessageIF.Draw();
            CL7GG.NaiseiKekkaIF.Draw();
            CL7GG.NewUnitIF.Draw();
            CL7GG.S_ChoiseIF.Draw();
            CL7GG.EndingIF.Draw();
            CL7GG.JH_ChoiseIF.Draw();
            this.EventController.Draw();
            // Unit marks are drawn after all interface windows and after the event layer.
            this.CardController.DrawOnlyUnitMark(mode);

            // Exactly one of the three text routines runs per frame. Text also returns early for
            // modes outside its own list.
            if (mode == GAMEMODE.CH_SEIRYOKU || mode == GAMEMODE.CH_SEIRYOKU_KETTEI) TextForChoiseSeiryoku(mode);
            else if (mode == GAMEMODE.ML_SENTAKU) TextForML_SENTKAU(mode);
            else this.Text(mode);

            // The player-facing modes call an input handler. The five remaining listed modes run
            // the step loop, so the turn sequence keeps going whichever of those modes a step
            // switched to. Modes not listed, such as SL_MAIN, do nothing here.
            switch (mode)
            {
                // Both faction-choice modes share one handler, which branches on the mode itself.
                case GAMEMODE.CH_SEIRYOKU:
                    this.Func_CH_SEIRYOKU(mode);
                    break;
                case GAMEMODE.CH_SEIRYOKU_KETTEI:
                    this.Func_CH_SEIRYOKU(mode);
                    break;
                case GAMEMODE.ML_MAIN:
                    this.Func_ML_MAIN();
                    break;
                case GAMEMODE.ML_SENTAKU:
                    this.Func_ML_SENTAKU(mode);
                    break;
                case GAMEMODE.EV_MAIN:
                    this.Func_EV(mode);
                    break;
                // FuncBeforeLoop runs once per frame, then steps run back to back while IsLoop is
                // true. A step that does not write IsLoop, such as GetData_0 or THINK_1, lets the
                // next step run in the same frame, while waiting steps set it false. With no step
                // clearing IsLoop the while loop would not end, so every waiting step must clear
                // it.
                case GAMEMODE.ML_NOTMYTURN:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        this.E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    // The mode is changed only when NextGameMode differs from the mode read at the
                    // top of the frame. A step therefore stays in the current mode simply by
                    // leaving NextGameMode unchanged.
                    if (mode != GAMEDATA.E_TurnData.NextGameMode) CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    break;
                // Same loop as ML_NOTMYTURN. This mode and the next three also copy the step's
                // Message into EnemyTurnMessage after the loop.
                case GAMEMODE.ML_NOTMYTURN_M:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        this.E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode) CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    // The copy is taken after all steps of this frame, so it holds the last
                    // Message any step wrote.
                    this.SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;
                // Same loop while the end-of-round table is on screen. LastInfo_8 keeps running
                // from here until a click moves it on.
                case GAMEMODE.ML_NAISEIKEKKA:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        this.E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode) CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    this.SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;
                // Same loop while a unit announcement is on screen, driven by LastInfo_8's
                // GETUNIT_1 state.
                case GAMEMODE.ML_NEWUNIT:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        this.E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode) CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    this.SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;
                // Same loop during the credits. GameClear_10 keeps switching NextGameMode between
                // ED_LAST and SL_MAIN.
                case GAMEMODE.ED_LAST:
                    GAMEDATA.E_TurnData.FuncBeforeLoop();
                    while (GAMEDATA.E_TurnData.IsLoop)
                    {
                        this.E_Func[(int)GAMEDATA.E_TurnData.Mode]();
                    }
                    if (mode != GAMEDATA.E_TurnData.NextGameMode) CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                    this.SetEnemyTurnMessage(GAMEDATA.E_TurnData.Message);
                    break;
            }
        }

        /// <summary>
        /// Releases the four controllers and the text renderers, checking each renderer for null.
        /// CL7G.End runs last.
        /// </summary>
        public override void End()
        {
            this.MapController.End();
            this.PointController.End();
            this.CardController.End();
            this.EventController.End();
            if (this.ButtonText != null)
            {
                for (int i = 0; i < this.ButtonText.Length; i++)
                {
                    if (this.ButtonText[i] != null) this.ButtonText[i].End();
                }
            }
            if (this.MainMessegeText != null) this.MainMessegeText.End();
            if (this.SeiryokuSetumeiText != null) this.SeiryokuSetumeiText.End();
            if (this.TextBoxText != null) this.TextBoxText.End();

            CL7G.End();
        }

        // Input Function
        public void Func_CH_SEIRYOKU(GAMEMODE mode)
        {
            // On the confirmation screen, button 0 starts the game and button 1 returns to the
            // faction list; in CH_SEIRYOKU itself, clicks go to the map points. Only one button is
            // handled per frame, and button 0 wins if both report CLICK.
            if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
            {
                if (CL7GG.S_ChoiseIF.Button[0].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
                {
                    CL7M.ButtonClickSound.Play();
                    // Event 0 is shown first when the game starts and it has not been marked
                    // ended. If it is already marked, the click only plays the sound and the mode
                    // stays as it is.
                    if (!GAMEDATA.IsEventEnd[0])
                    {
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.EV_MAIN;
                        // EventTex_Init and NumEventGraph are read by Func_EV on every EV_MAIN
                        // frame, so they must be set before the mode changes.
                        GAMEDATA.E_TurnData.EventTex_Init = MD.GetInt(DDT.EVENT, 0, (int)DEVENT.START_TEX);
                        GAMEDATA.E_TurnData.NumEventGraph = MD.GetInt(DDT.EVENT, 0, (int)DEVENT.GRA_NUM);
                        CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);

                        // Puts the four SelectMainIF buttons back to NORMAL when play begins.
                        for (int i = 0; i < 4; i++)
                            CL7GG.SelectMainIF.Button[i].SetButtonStatus(JalvirixButton.ButtonStatus.NORMAL);
                    }

                }
                else if (CL7GG.S_ChoiseIF.Button[1].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
                {
                    CL7M.ButtonClickSound.Play();
                    CL7G.SetGameMode(GAMEMODE.CH_SEIRYOKU);
                }
            }
            else
            {
                // In CH_SEIRYOKU, the point controller handles choosing a faction from the map.
                this.PointController.GetInput_ForCH_Seiryoku();
            }
        }

        /// <summary>
        /// Confirm or cancel for placing the selected hand card on CurSelectPoint. Confirming
        /// reuses the step machine's placement path for the player's own faction instead of placing
        /// the card directly.
        /// </summary>
        public void Func_ML_SENTAKU(GAMEMODE mode)
        {
            // Confirm. This needs CurSelectedCardNum and CurSelectPoint to be valid, because both
            // are queued below and read by WaitForUnitSet_11.
            if (CL7GG.JH_ChoiseIF.Button[0].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
            {
                // Clears IsTurnEnd on every unit the player holds before the placement runs
                // through the step machine.
                for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count; i++)
                {
                    int pointnum = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum[i];
                    if (GAMEDATA.P_Data[pointnum].Card.Type != CARDTYPE.NO) GAMEDATA.P_Data[pointnum].Card.IsTurnEnd = false;
                }

                // Set on both routes into the step machine from the player's turn, here and in
                // Func_ML_MAIN's turn-end branch.
                GAMEDATA.IsCurSeiryokuNotNaisei = true;

                // Starting at CARDSET_2 skips the planning steps. With CurSeiryoku equal to the
                // player, CARDSET_2 goes straight to POINTBLINK_1 without scrolling, and
                // WaitForUnitSet_11 returns to ML_MAIN once the fade-in ends.
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
                // The hand entry is queued as the CardInfo object itself, so when
                // WaitForUnitSet_11 calls SetData on the queued entry, the player's hand slot
                // changes too.
                GAMEDATA.E_TurnData.DoubleSetCardNum.Add(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum]);
                GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(GAMEDATA.CurSelectPoint);
                CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                // WaitForUnitSet_11 resets this to -1 after the fade-in.
                GAMEDATA.CurCardButtonStatus = 2;
            }
            else if (CL7GG.JH_ChoiseIF.Button[1].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
            {
                // -1 marks "no card selected", which Text checks before choosing which detail
                // panel to draw.
                GAMEDATA.CurSelectedCardNum = -1;
                CL7G.SetGameMode(GAMEMODE.ML_MAIN);
            }
        }

        /// <summary>
        /// Forwards EV_MAIN input to the event system with the texture start and count stored in
        /// E_TurnData when the event was entered (in Func_CH_SEIRYOKU or LastInfo_8).
        /// </summary>
        public void Func_EV(GAMEMODE mode)
        {
            this.EventController.Input(
                mode,
                GAMEDATA.E_TurnData.EventTex_Init,
                GAMEDATA.E_TurnData.NumEventGraph
                );
        }
        /// <summary>
        /// Player's free turn: card input first, then the two main window buttons, then point
        /// input. Point input still runs in a frame where a button was clicked.
        /// </summary>
        public void Func_ML_MAIN()
        {
            this.CardController.GetInput();
            for (int i = 0; i < 2; i++)
            {
                // Button 0 ends the turn and button 1 switches to SL_MAIN.
                if (CL7GG.MainTexWindowIF.Button[i].GetButtonStatus() == JalvirixButton.ButtonStatus.CLICK)
                {
                    if (i == 0)
                    {
                        // Must be set before the step machine starts: NEXTTURN_6 returns straight
                        // to ML_MAIN while IsMyTurnEnd is false.
                        GAMEDATA.T_Data.IsMyTurnEnd = true;
                        // Called once here, before any other faction acts in this round.
                        GAMEDATA.CalcBeforeFrameData();

                        // Start-of-walk recovery for the player's confused units, done here
                        // because the walk below skips every player unit.
                        for (int j = 0; j < GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count; j++)
                        {
                            int pointnum = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum[j];
                            if (GAMEDATA.P_Data[pointnum].Card.Type != CARDTYPE.NO)
                            {
                                if (GAMEDATA.P_Data[pointnum].Card.Status == CardInfo.UnitStatus.KONRAN)
                                {
                                    // GetRandomNum's upper bound is exclusive (it is used
                                    // elsewhere in this class as a list index, e.g.
                                    // point[randomValue]), so the roll is 0 to 9 and values 0 to 5
                                    // recover: 6 chances in 10. A recovered unit also loses its
                                    // on-map mark.
                                    if (JalvirixFunc.GetRandomNum(0, 10) < 6)
                                    {
                                        GAMEDATA.P_Data[pointnum].Card.Status = CardInfo.UnitStatus.NORMAL;
                                        CL7G.MojiController.DeleteMoji(pointnum);
                                    }
                                }
                            }
                        }

                        // Marking every player unit IsTurnEnd makes ATTACK_3 send each of them
                        // straight to NEXTTURN_6. The walk over the player's points therefore only
                        // advances CurPointListNum until it passes the last point and moves on to
                        // the next faction.
                        List<int> playerPoints = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum;
                        for (int j = 0; j < playerPoints.Count; j++) GAMEDATA.P_Data[playerPoints[j]].Card.IsTurnEnd = true;
                        GAMEDATA.IsCurSeiryokuNotNaisei = true;
                        // Trace with the player at index 2 holding 3 points: ATTACK_3 and
                        // NEXTTURN_6 alternate three times with no battle, then NEXTTURN_6 sets
                        // CurSeiryoku to 3 and Mode to GETDATA_0, all in one frame when no step on
                        // this path clears IsLoop.
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                        GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
                        CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
                    }
                    else
                    {
                        // Button 1 switches to SL_MAIN without touching the turn state.
                        CL7G.SetGameMode(GAMEMODE.SL_MAIN);
                    }
                }
            }
            // Runs every ML_MAIN frame after the buttons, with this instance passed along.
            this.PointController.GetInput(this);
        }

        // Drawing Function
        public void TextForChoiseSeiryoku(GAMEMODE mode)
        {
            // Faction list screen: only the prompt is drawn, at the top left.
            if (mode == GAMEMODE.CH_SEIRYOKU)
            {
                this.MainMessegeText.ChangePosition(20, 12);
                this.MainMessegeText.SetMessage("★★勢力選択★★\nプレイする勢力を選んで下さい。", false);
                this.MainMessegeText.Draw();
            }
            else if (mode == GAMEMODE.CH_SEIRYOKU_KETTEI)
            {
                // Name of the faction chosen so far; PlayerSyozoku is read as the pending choice.
                string str = MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku);

                // The x position moves left as the name gets longer, roughly centring it: 4
                // characters start at 295 and 9 at 255. For any other length no ChangePosition
                // runs, so the name appears wherever MainMessegeText was last placed.
                if (str.Length == 4) this.MainMessegeText.ChangePosition(295, 107);
                else if (str.Length == 5) this.MainMessegeText.ChangePosition(285, 107);
                else if (str.Length == 6) this.MainMessegeText.ChangePosition(275, 107);
                else if (str.Length == 7) this.MainMessegeText.ChangePosition(265, 107);
                else if (str.Length == 8) this.MainMessegeText.ChangePosition(260, 107);
                else if (str.Length == 9) this.MainMessegeText.ChangePosition(255, 107);

                this.MainMessegeText.SetMessage(str, false);
                this.MainMessegeText.Draw();
                // The description string comes from the faction's TEXT column.
                this.SeiryokuSetumeiText.ChangePosition(72, 138);
                this.SeiryokuSetumeiText.SetMessage(MD.GetString(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku, (int)DSEIRYOKU.TEXT), false);
                this.SeiryokuSetumeiText.Draw();
                // The two captions that follow are drawn at y 354, at x 213 and 350.
                this.MainMessegeText.ChangePosition(213, 354);
                this.MainMessegeText.SetMessage("ゲーム開始", false);
                this.MainMessegeText.Draw();
                this.MainMessegeText.ChangePosition(350, 354);
                this.MainMessegeText.SetMessage("勢力を選び直す", false);
                this.MainMessegeText.Draw();
            }
        }

        /// <summary>
        /// Text for the placement confirmation (ML_SENTAKU): outlined buttons, footer, the selected
        /// card's details, E_TurnData.Message and two captions at y 284.
        /// </summary>
        public void TextForML_SENTKAU(GAMEMODE mode)
        {
            // The four diagonal one-pixel offsets used for the black outline copies: (-1,-1),
            // (1,-1), (-1,1), (1,1).
            int[] shiftX = { -1, 1, -1, 1 };
            int[] shiftY = { -1, -1, 1, 1 };

            if (mode != GAMEMODE.ED_LAST)
            {
                // Text sets ButtonText[1]'s alpha to EndingMojiAlpha in its ending branch, so full
                // opacity is restored before it is used for outlines.
                if (this.ButtonText[1].GetAlpha() != 255) this.ButtonText[1].SetAlpha(255);

                for (int i = 0; i < 4; i++)
                {
                    // Each offset draws both captions in black. The white copies drawn afterwards
                    // at the unshifted positions sit in the middle of the four.
                    this.ButtonText[1].ChangePosition(10 + shiftX[i], 405 + shiftY[i]);
                    this.ButtonText[1].SetMessage("Turn End", false);
                    this.ButtonText[1].Draw();
                    this.ButtonText[1].ChangePosition(18 + shiftX[i], 447 + shiftY[i]);
                    this.ButtonText[1].SetMessage("Option", false);
                    this.ButtonText[1].Draw();
                }
                // White captions drawn last, at the exact positions the outline copies surround.
                this.ButtonText[0].ChangePosition(10, 405);
                this.ButtonText[0].SetMessage("Turn End", false);
                this.ButtonText[0].Draw();
                this.ButtonText[0].ChangePosition(18, 447);
                this.ButtonText[0].SetMessage("Option", false);
                this.ButtonText[0].Draw();
            }

            // Footer line at y 460: player faction name, Sisan, and SisanPerTurn labelled per
            // turn.
            this.TextBoxText.ChangePosition(100, 460);
            this.TextBoxText.SetMessage("プレイヤー：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Name, false);
            this.TextBoxText.Draw();

            this.TextBoxText.ChangePosition(415, 460);
            this.TextBoxText.SetMessage("資産：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan.ToString(), false);
            this.TextBoxText.Draw();
            this.TextBoxText.ChangePosition(507, 460);
            this.TextBoxText.SetMessage("収入：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].SisanPerTurn.ToString() + "/ターン", false);
            this.TextBoxText.Draw();

            // Needs CurSelectedCardNum to be a valid hand index, because GetCardUnitMessageFunc
            // indexes C_Data with it.
            this.MainMessegeText.ChangePosition(380, 395);
            this.MainMessegeText.SetMessage(GetCardUnitMessageFunc(), false);
            this.MainMessegeText.Draw();

            // The confirmation text comes from E_TurnData.Message rather than from a fixed string.
            this.MainMessegeText.ChangePosition(67, 207);
            this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.Message, false);
            this.MainMessegeText.Draw();

            this.MainMessegeText.ChangePosition(213, 284);
            this.MainMessegeText.SetMessage("それでいい", false);
            this.MainMessegeText.Draw();

            this.MainMessegeText.ChangePosition(372, 284);
            this.MainMessegeText.SetMessage("考え直す", false);
            this.MainMessegeText.Draw();
        }

        /// <summary>
        /// Text for the main map modes: outlined buttons (except in ED_LAST), a faction panel or
        /// the ending text, the footer, the acting faction, the point or unit detail panels and the
        /// mode-specific message boxes.
        /// </summary>
        public void Text(GAMEMODE mode)
        {
            // Any mode not named here, such as SL_MAIN or the faction-choice modes, draws no text
            // from this routine.
            if (mode != GAMEMODE.EV_MAIN && mode != GAMEMODE.ML_SENTAKU &&
                mode != GAMEMODE.ED_LAST && mode != GAMEMODE.ML_MAIN &&
                mode != GAMEMODE.ML_NOTMYTURN && mode != GAMEMODE.ML_NOTMYTURN_M &&
                mode != GAMEMODE.ML_NAISEIKEKKA && mode != GAMEMODE.ML_NEWUNIT) return;


            int[] shiftX = { -1, 1, -1, 1 };
            int[] shiftY = { -1, -1, 1, 1 };

            // ED_LAST draws no buttons, which leaves the screen to the credits text.
            if (mode != GAMEMODE.ED_LAST)
            {

                // Resets the alpha the ending branch below may have set on the same renderer.
                if (this.ButtonText[1].GetAlpha() != 255) this.ButtonText[1].SetAlpha(255);

                for (int i = 0; i < 4; i++)
                {
                    this.ButtonText[1].ChangePosition(10 + shiftX[i], 405 + shiftY[i]);
                    this.ButtonText[1].SetMessage("Turn End", false);
                    this.ButtonText[1].Draw();
                    this.ButtonText[1].ChangePosition(18 + shiftX[i], 447 + shiftY[i]);
                    this.ButtonText[1].SetMessage("Option", false);
                    this.ButtonText[1].Draw();
                }

                this.ButtonText[0].ChangePosition(10, 405);
                this.ButtonText[0].SetMessage("Turn End", false);
                this.ButtonText[0].Draw();

                this.ButtonText[0].ChangePosition(18, 447);
                this.ButtonText[0].SetMessage("Option", false);
                this.ButtonText[0].Draw();
            }
            // Values 0 and 1 show the faction panel. Any other value draws E_TurnData.Message
            // through ButtonText[1] with EndingMojiAlpha instead, so GameClear_10's fading credits
            // only appear through this branch.
            if (GAMEDATA.IsEnemyCardDraw == 0 || GAMEDATA.IsEnemyCardDraw == 1)
            {
                // The panel shows the owner of the selected point, or the player's own faction
                // when no point is selected (-1).
                int cur_seiryoku = -1;
                if (GAMEDATA.CurSelectPoint == -1)
                    cur_seiryoku = GAMEDATA.PlayerSyozoku;
                else
                    cur_seiryoku = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku;

                this.MainMessegeText.ChangePosition(10, 73);
                this.MainMessegeText.SetMessage("★" + MD.GetName(DDT.SEIRYOKU, cur_seiryoku), false);
                this.MainMessegeText.Draw();

                // Collects up to two skill lines from the faction's string columns 7 and 8. A
                // column holding the text "-1" is skipped, so a faction with only column 7 set
                // gets one line.
                string kyounuu = "";
                for (int i = 0; i < 2; i++)
                {
                    string buf = MD.GetString(DDT.SEIRYOKU, cur_seiryoku, 7 + i);
                    if (buf != "-1") kyounuu += "\n 技能：" + buf;
                }

                this.MainMessegeText.ChangePosition(10, 90);
                // The faction at DOKURITU_SEIRYOKU_NUM shows a dash instead of Sisan and no skill
                // lines.
                if (cur_seiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM) this.MainMessegeText.SetMessage(" 資産：-", false);
                else this.MainMessegeText.SetMessage(" 資産：" + GAMEDATA.S_Data[cur_seiryoku].Sisan + kyounuu, false);
                this.MainMessegeText.Draw();
            }
            else
            {
                // Alternative to the panel: E_TurnData.Message drawn through the black renderer
                // with the fading alpha.
                this.ButtonText[1].ChangePosition(230, 200);
                this.ButtonText[1].SetMessage(GAMEDATA.E_TurnData.Message, false);
                this.ButtonText[1].SetAlpha(GAMEDATA.E_TurnData.EndingMojiAlpha);
                this.ButtonText[1].Draw();
            }

            // Same footer as TextForML_SENTKAU, always for PlayerSyozoku whatever point is
            // selected.
            this.TextBoxText.ChangePosition(100, 460);
            this.TextBoxText.SetMessage("プレイヤー：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Name, false);
            this.TextBoxText.Draw();

            this.TextBoxText.ChangePosition(415, 460);
            this.TextBoxText.SetMessage("資産：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan.ToString(), false);
            this.TextBoxText.Draw();
            this.TextBoxText.ChangePosition(507, 460);
            this.TextBoxText.SetMessage("収入：" + GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].SisanPerTurn.ToString() + "/ターン", false);
            this.TextBoxText.Draw();

            // The "acting" line appears only while another faction's index is in CurSeiryoku. -1
            // and the player's own index show nothing.
            if (GAMEDATA.E_TurnData.CurSeiryoku != -1 && GAMEDATA.E_TurnData.CurSeiryoku != GAMEDATA.PlayerSyozoku)
            {
                this.TextBoxText.ChangePosition(10, 75);
                this.TextBoxText.SetMessage(MD.GetName(DDT.SEIRYOKU, GAMEDATA.E_TurnData.CurSeiryoku) + " 戦略中", false);
                this.TextBoxText.Draw();
            }
            // With no card selected, the point detail goes in the left column. It is an empty
            // string when no point is selected either.
            if (GAMEDATA.CurSelectedCardNum == -1)
            {
                this.MainMessegeText.ChangePosition(100, 395);
                this.MainMessegeText.SetMessage(GetMainMapMessageFunc(), false);
                this.MainMessegeText.Draw();
            }
            // The right column shows the selected card if there is one, otherwise the unit on the
            // selected point. With no card selected and a unit on the point, both columns are
            // drawn in the same frame.
            if (GAMEDATA.CurSelectedCardNum != -1)
            {
                this.MainMessegeText.ChangePosition(380, 395);
                this.MainMessegeText.SetMessage(GetCardUnitMessageFunc(), false);
                this.MainMessegeText.Draw();
            }
            else if (GAMEDATA.CurSelectPoint != -1)
            {
                // A selected point with no unit draws nothing in the right column.
                if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type != CARDTYPE.NO)
                {
                    this.MainMessegeText.ChangePosition(380, 395);
                    this.MainMessegeText.SetMessage(GetMainUnitMessageFunc(), false);
                    this.MainMessegeText.Draw();
                }
            }
            else
            {
                // Draws an empty string when neither a card nor a point is selected.
                this.MainMessegeText.ChangePosition(495, 415);
                this.MainMessegeText.SetMessage("", false);
                this.MainMessegeText.Draw();
            }

            // Message box for the step-driven message modes and the ending.
            if (mode == GAMEMODE.ML_NOTMYTURN_M || mode == GAMEMODE.ED_LAST)
            {
                this.MainMessegeText.ChangePosition(70, 325);
                this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.Message, false);
                this.MainMessegeText.Draw();
            }
            // Table drawn only while LastInfo_8 is at NAISEI_KEKKA_3. The header sits at y 112 and
            // the four columns at y 115, and each column string starts with a line break, so its
            // first row falls one line below the header.
            if (mode == GAMEMODE.ML_NAISEIKEKKA && GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.NAISEI_KEKKA_3)
            {
                this.MainMessegeText.ChangePosition(140, 112);
                this.MainMessegeText.SetMessage("     勢力名        拠点数     収入      資産", false);
                this.MainMessegeText.Draw();
                this.MainMessegeText.ChangePosition(140, 115);
                this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[0], false);
                this.MainMessegeText.Draw();

                this.MainMessegeText.ChangePosition(290, 115);
                this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[1], false);
                this.MainMessegeText.Draw();

                this.MainMessegeText.ChangePosition(370, 115);
                this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[2], false);
                this.MainMessegeText.Draw();

                this.MainMessegeText.ChangePosition(440, 115);
                this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.NaiseiKekkaMessage[3], false);
                this.MainMessegeText.Draw();
            }
            // Unit announcement text built by LastInfo_8's GETUNIT_1 state.
            if (mode == GAMEMODE.ML_NEWUNIT)
            {
                this.MainMessegeText.ChangePosition(162, 237);
                this.MainMessegeText.SetMessage(GAMEDATA.E_TurnData.Message, false);
                this.MainMessegeText.Draw();
            }
        }

        /// <summary>
        /// Builds the point panel: point name, owner's faction name, then Hatten and Diffence each
        /// over its maximum. Returns an empty string when CurSelectPoint is -1.
        /// </summary>
        private string GetMainMapMessageFunc()
        {
            if (GAMEDATA.CurSelectPoint == -1) return "";
            else
            {
                // Indexes P_Data with the selection and S_Data with the point's Syozoku, so both
                // must be in range.
                PointData po_data = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint];
                string po_message = "■" + po_data.Name + "\n☆支配勢力：" + GAMEDATA.S_Data[po_data.Syozoku].Name;
                po_message += "\n発展：" + po_data.Hatten.ToString() + "/" + po_data.Hatten_Max.ToString()
                            + " 防衛：" + po_data.Diffence.ToString() + "/" + po_data.Diffence_Max.ToString();
                return po_message;
            }
        }

        /// <summary>
        /// Builds the unit panel for the unit on CurSelectPoint. The caller must have checked that
        /// a point is selected and that it holds a unit, because the card type is used as an index
        /// into UnitLevel and UnitExp.
        /// </summary>
        private string GetMainUnitMessageFunc()
        {
            PointData po_data = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint];
            // Level and experience are kept per faction and per unit type, not per card: every
            // unit of that type in the owner's faction shows the same values.
            int lvel = GAMEDATA.S_Data[po_data.Syozoku].UnitLevel[(int)GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type];
            int nowexp = GAMEDATA.S_Data[po_data.Syozoku].UnitExp[(int)GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type];
            // The shown experience target is 40 + 5 × level: level 3 shows "/55".
            string un_message = "■" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type)
                                    + " Lv." + lvel.ToString()
                                    + "(Exp：" + nowexp.ToString()
                                    + "/" + (40 + 5 * lvel).ToString() + ")";
            // Bonuses are appended only when non-zero: Attack 12 with AttackPlus 3 shows
            // "AT：12+3", and with AttackPlus 0 just "AT：12".
            string att_plus = "";
            if (po_data.Card.AttackPlus != 0)
                att_plus = "+" + po_data.Card.AttackPlus.ToString();

            string def_plus = "";
            if (po_data.Card.DeffencePlus != 0)
                def_plus = "+" + po_data.Card.DeffencePlus.ToString();

            un_message += "\n\nHP：" + po_data.Card.HP.ToString() + "/" + po_data.Card.HP_Max.ToString()
                        + " AT：" + po_data.Card.Attack.ToString() + att_plus
                        + " DF：" + po_data.Card.Deffence + def_plus;

            un_message += "\n特徴：" + MD.GetString(DDT.UNIT, (int)po_data.Card.Type, (int)DUNIT.COMMENT);
            return un_message;
        }

        /// <summary>
        /// Same panel as GetMainUnitMessageFunc, built from the player's hand card at
        /// CurSelectedCardNum instead of a unit on the map.
        /// </summary>
        private string GetCardUnitMessageFunc()
        {
            // CurSelectedCardNum must be a valid index here. Callers only reach this when it is
            // not -1.
            CardInfo card = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[GAMEDATA.CurSelectedCardNum];
            // An empty hand slot yields an empty string.
            if (card.Type == CARDTYPE.NO) return "";
            int lvel = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].UnitLevel[(int)card.Type];
            int nowexp = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].UnitExp[(int)card.Type];
            string un_message = "■" + MD.GetName(DDT.UNIT, (int)card.Type)
                                    + " Lv." + lvel.ToString()
                                    + "(Exp：" + nowexp.ToString()
                                    + "/" + (40 + 5 * lvel).ToString() + ")";
            string att_plus = "";
            if (card.AttackPlus != 0)
                att_plus = "+" + card.AttackPlus.ToString();

            string def_plus = "";
            if (card.DeffencePlus != 0)
                def_plus = "+" + card.DeffencePlus.ToString();

            un_message += "\n\nHP：" + card.HP.ToString() + "/" + card.HP_Max.ToString()
                        + " AT：" + card.Attack.ToString() + att_plus
                        + " DF：" + card.Deffence + def_plus;

            un_message += "\n特徴：" + MD.GetString(DDT.UNIT, (int)card.Type, (int)DUNIT.COMMENT);
            return un_message;
        }

        /// <summary>
        /// Called from Main_0 after the step loop in four of the step-driven modes.
        /// </summary>
        private void SetEnemyTurnMessage(string str)
        {
            this.EnemyTurnMessage = str;
        }


        /// <summary>
        /// While the right button is held, moves the map offset by the cursor movement since the
        /// previous frame, then clamps it.
        /// </summary>
        public void GetMouseMove()
        {
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
            {
                Point pnow = GV.P_Input.GetCurPoint();
                Point pbef = GV.P_Input.GetBeforeCurPoint();

                // MoveData follows the cursor directly: dragging 30 pixels right adds 30 to X.
                GAMEDATA.MoveData.X += (pnow.X - pbef.X);
                GAMEDATA.MoveData.Y += (pnow.Y - pbef.Y);
                // The offset is never positive. From X = -10, a 30-pixel drag gives 20, which is
                // clamped to 0.
                if (GAMEDATA.MoveData.X >= 0)
                {
                    GAMEDATA.MoveData.X = 0;
                }
                if (GAMEDATA.MoveData.Y >= 0)
                {
                    GAMEDATA.MoveData.Y = 0;
                }
                // Lower bound: the offset cannot go past the map size minus the screen size. The
                // same clamp appears in CARDSET_2, WaitForUnitSet_11 and SetPoint_ForATTACK_3.
                if (GAMEDATA.MoveData.X <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH)
                {
                    GAMEDATA.MoveData.X = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH;
                }
                if (GAMEDATA.MoveData.Y <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT)
                {
                    GAMEDATA.MoveData.Y = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT;
                }
            }
        }

        /// <summary>
        /// Recomputes every faction's per-turn income as the sum of Hatten over its points, adds it
        /// to Sisan and caps Sisan at 999. CardGet_ForCARDGET_7 repeats the same sum with its own
        /// cap.
        /// </summary>
        public void CalcSisan()
        {
            for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
            {
                // Reset first so the loop rebuilds the sum from the current point list.
                GAMEDATA.S_Data[i].SisanPerTurn = 0;
                for (int j = 0; j < GAMEDATA.S_Data[i].PointNum.Count; j++)
                {
                    GAMEDATA.S_Data[i].SisanPerTurn += GAMEDATA.P_Data[GAMEDATA.S_Data[i].PointNum[j]].Hatten;
                }
                GAMEDATA.S_Data[i].Sisan += GAMEDATA.S_Data[i].SisanPerTurn;
                // Points with Hatten 3, 5 and 2 give 10 per turn, so Sisan 995 becomes 1005 and is
                // capped to 999.
                if (GAMEDATA.S_Data[i].Sisan > 999) GAMEDATA.S_Data[i].Sisan = 999;
            }
        }

        // Enemy Func Data
        public delegate void EnemyTurnFunc();
        /// <summary>
        /// Indexed by (int)E_TurnData.Mode in Main_0 and filled once in the constructor.
        /// </summary>
        EnemyTurnFunc[] E_Func;
        /// <summary>
        /// Builds ThinkData for the faction in CurSeiryoku. It records which of its points hold
        /// units, which of them border another faction, and one ThinkData_Point per (own point,
        /// foreign neighbour) pair, with both sides' card powers. Then it moves on to THINK_1 in
        /// the same frame.
        /// </summary>
        public void GetData_0()
        {
            int cs = GAMEDATA.E_TurnData.CurSeiryoku;
            List<int> po_list = GAMEDATA.S_Data[cs].PointNum;
            // The previous faction's ThinkData is ended before it is replaced. NEXTTURN_6 also
            // ends it when a faction finishes.
            if (GAMEDATA.E_TurnData.ThinkData != null) GAMEDATA.E_TurnData.ThinkData.End();
            GAMEDATA.E_TurnData.ThinkData = new ENEMYTURNSET.ThinkingData(po_list.Count);

            // IsOnCard and IsEnemyPointRinsetu are indexed like po_list, the faction's own
            // PointNum, not like CheckPoint.
            for (int i = 0; i < po_list.Count; i++)
            {
                int nowcheckpoint = po_list[i];

                if (GAMEDATA.P_Data[nowcheckpoint].Card.Type == CARDTYPE.NO) GAMEDATA.E_TurnData.ThinkData.IsOnCard[i] = false;
                else GAMEDATA.E_TurnData.ThinkData.IsOnCard[i] = true;

                // Reset before the neighbour scan so that a point with no foreign neighbour stays
                // false.
                GAMEDATA.E_TurnData.ThinkData.IsEnemyPointRinsetu[i] = false;
                // Up to four neighbours come from POINT columns 2 to 5. The scan stops at the
                // first -1, so neighbours listed after a gap are not read here (ATTACK_3 skips
                // gaps instead).
                for (int j = 0; j < 4; j++)
                {
                    int po_num = MD.GetInt(DDT.POINT, nowcheckpoint, 2 + j);
                    if (po_num == -1) break;
                    // One entry per foreign neighbour: an own point with three foreign neighbours
                    // adds three entries to CheckPoint. Later searches therefore mark points with
                    // IsSetYotei so they are not planned twice.
                    if (GAMEDATA.P_Data[po_num].Syozoku != cs)
                    {
                        GAMEDATA.E_TurnData.ThinkData.IsEnemyPointRinsetu[i] = true;
                        ENEMYTURNSET.ThinkingData.ThinkData_Point buf = new ENEMYTURNSET.ThinkingData.ThinkData_Point();
                        buf.PointNum = nowcheckpoint;
                        buf.LinkPointNum = po_num;
                        // Both powers are stored. The planning searches branch on whether each
                        // equals -1 and sort by the neighbour's value.
                        buf.CardPower = buf.CalcCardPower(nowcheckpoint);
                        buf.LinkPointCardPower = buf.CalcCardPower(po_num);
                        GAMEDATA.E_TurnData.ThinkData.CheckPoint.Add(buf);
                    }
                }
            }
            // Mode only. IsLoop is left as it is, so THINK_1 runs in the same frame.
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.THINK_1;
        }

        /// <summary>
        /// Plans this faction's placements. The independent faction queues random units through
        /// THINK_1_DokurituSeiryoku. The others queue hand cards and target points into
        /// DoubleSetCardNum and DoubleSetCardPointNum through a chain of searches, each given the
        /// Sisan left after the cost already committed. Costs are only planned here;
        /// WaitForUnitSet_11 deducts them when a card is placed.
        /// </summary>
        public void THINK_1()
        {
            // Every own unit gets a fresh turn, and every own point loses the planning mark from
            // the previous turn.
            for (int j = 0; j < GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count; j++)
            {
                int pointnum = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[j];
                if (GAMEDATA.P_Data[pointnum].Card.Type != CARDTYPE.NO) GAMEDATA.P_Data[pointnum].Card.IsTurnEnd = false;
                GAMEDATA.P_Data[pointnum].IsSetYotei = false;
            }
            // cardnum records each hand card's slot, so WaitForUnitSet_11 can clear
            // C_Data[cardnum] when a queued card is stacked onto a unit.
            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].C_Data[i].cardnum = i;
            }
            // Placement is CARDSET_2 only when at least one point queued a unit. This also
            // guarantees CARDSET_2's averaging divides by a non-zero count.
            if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
            {
                bool setcard = false;
                GAMEDATA.E_TurnData.SetCardPointNum = -1;
                for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count; i++)
                {
                    if (THINK_1_DokurituSeiryoku(GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[i]))
                    {
                        setcard = true;
                    }
                }
                if (setcard) GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                else GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
            }
            else
            {
                int cs = GAMEDATA.E_TurnData.CurSeiryoku;

                // Affordable non-empty cards, strongest first by CalcCardPower. With none, the
                // faction goes straight to attacking.
                List<CardInfo> cardlist = this.SearchSetOkCardLinst();
                if (cardlist.Count == 0)
                {
                    GAMEDATA.E_TurnData.SetCardNum = -1;
                    GAMEDATA.E_TurnData.SetCardPointNum = -1;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                    return;
                }

                // Empty own points that border a foreign point whose power is not -1, weakest
                // neighbour first.
                List<ENEMYTURNSET.ThinkingData.ThinkData_Point> pointlist = this.SearchPointList();

                int return_value = 0;

                // The strongest card goes onto the first of those points. return_value holds the
                // cost committed so far.
                if (pointlist.Count != 0 && cardlist.Count != 0)
                    return_value += this.SearchForNotUnitSetPoint(cardlist, pointlist);

                // Nothing placed so far: try stacking, then an empty quiet border point, and
                // finally stacking on units whose foreign neighbours report -1.
                if (return_value == 0)
                {
                    // Budget passed on is Sisan minus what has been committed: with Sisan 100 and
                    // nothing committed, the whole 100.
                    pointlist = this.SearchPointList_ForDoubleSet();
                    return_value += this.SearchForUnitDoubleSetPoint(cardlist, pointlist, GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan - return_value);

                    // The quiet border points are own and neighbour entries that both report -1.
                    pointlist = this.SearchPointList_ForNotUnitKyoukai();
                    return_value += this.SerchForNotUnitSetPoint_ForNotUnitKyoukai(cardlist, pointlist, GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan - return_value);

                    // The second stacking search runs only when neither earlier search in this
                    // branch committed any cost.
                    if (return_value == 0)
                    {
                        // Units facing neighbours that report -1 are considered only as a last
                        // resort.
                        pointlist = this.SearchPointList_ForDoubleSet2();
                        return_value += this.SearchForUnitDoubleSetPoint2(cardlist, pointlist, GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan - return_value);
                    }
                }
                else
                {
                    // After a first placement, only same-type stacking is tried, with the rest of
                    // the budget: Sisan 100 and a first card costing 40 leaves 60.
                    pointlist = this.SearchPointList_ForDoubleSet();
                    return_value += this.SearchForUnitDoubleSetPoint(cardlist, pointlist, GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan - return_value);
                }
                // Any committed cost means something was queued, so placement runs before
                // attacking.
                if (return_value != 0) GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                else GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
            }
        }

        public List<CardInfo> SearchSetOkCardLinst()
        {
            int cs = GAMEDATA.E_TurnData.CurSeiryoku;
            CardInfo[] c_data = GAMEDATA.S_Data[cs].C_Data;
            List<CardInfo> cardlist = new List<CardInfo>();
            for (int i = 0; i < c_data.Length; i++)
            {
                // Only affordable, non-empty cards qualify. The list is ordered by
                // descending card power so that index 0 is the strongest.
                if (c_data[i].Cost <= GAMEDATA.S_Data[cs].Sisan
                    && c_data[i].Type != CARDTYPE.NO)
                {
                    if (cardlist.Count == 0) cardlist.Add(c_data[i]);
                    else
                    {
                        // Insertion sort: a card goes in front of the first entry whose power is
                        // less than or equal to its own, so it lands before equal ones. Powers 5,
                        // 9, 7 give [5], then [9,5], then [9,7,5].
                        for (int j = 0; j < cardlist.Count; j++)
                        {
                            if (cardlist[j].CalcCardPower() <= c_data[i].CalcCardPower())
                            {
                                cardlist.Insert(j, c_data[i]);
                                break;
                            }
                            else if (j == cardlist.Count - 1)
                            {
                                cardlist.Add(c_data[i]);
                                break;
                            }
                        }
                    }
                }
            }
            return cardlist;
        }
        /// <summary>
        /// Filters CheckPoint for entries whose own CardPower is -1 and whose LinkPointCardPower is
        /// not, sorted by LinkPointCardPower ascending. An own point bordering several foreign
        /// units appears once per neighbour.
        /// </summary>
        public List<ENEMYTURNSET.ThinkingData.ThinkData_Point> SearchPointList()
        {
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point = GAMEDATA.E_TurnData.ThinkData.CheckPoint;
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> pointlist = new List<ENEMYTURNSET.ThinkingData.ThinkData_Point>();
            for (int i = 0; i < point.Count; i++)
            {
                if (point[i].CardPower == -1)
                {
                    if (point[i].LinkPointCardPower != -1)
                    {
                        if (pointlist.Count == 0) pointlist.Add(point[i]);
                        else
                        {
                            // A new entry goes before the first whose neighbour power is greater
                            // than or equal to its own: 8, 3, 5 give [8], then [3,8], then
                            // [3,5,8].
                            for (int j = 0; j < pointlist.Count; j++)
                            {
                                if (pointlist[j].LinkPointCardPower >= point[i].LinkPointCardPower)
                                {
                                    pointlist.Insert(j, point[i]);
                                    break;
                                }
                                else if (j == pointlist.Count - 1)
                                {
                                    pointlist.Add(point[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return pointlist;
        }
        /// <summary>
        /// Candidates for stacking a same-type card: own points with a unit (CardPower not -1), not
        /// already planned, facing a neighbour whose power is not -1, ascending by that power.
        /// </summary>
        public List<ENEMYTURNSET.ThinkingData.ThinkData_Point> SearchPointList_ForDoubleSet()
        {
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point = GAMEDATA.E_TurnData.ThinkData.CheckPoint;
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> pointlist = new List<ENEMYTURNSET.ThinkingData.ThinkData_Point>();
            for (int i = 0; i < point.Count; i++)
            {
                PointData buf = GAMEDATA.P_Data[point[i].PointNum];

                // IsSetYotei is checked when the list is built, so a point planned earlier in this
                // THINK_1 is left out.
                if (!GAMEDATA.P_Data[point[i].PointNum].IsSetYotei && point[i].CardPower != -1)
                {
                    // The HP limit depends on the unit's ISKIHON column. With 1, a unit above
                    // HP_Max is skipped; otherwise up to 9 × HP_Max passes, so with HP_Max 10, HP
                    // 85 is kept and HP 95 skipped.
                    if (MD.GetInt(DDT.UNIT, (int)buf.Card.Type, (int)DUNIT.ISKIHON) == 1)
                    {
                        if (buf.Card.HP > buf.Card.HP_Max) continue;
                    }
                    else
                    {
                        if (buf.Card.HP > (buf.Card.HP_Max * 9)) continue;
                    }

                    if (point[i].LinkPointCardPower != -1)
                    {
                        if (pointlist.Count == 0) pointlist.Add(point[i]);
                        else
                        {
                            for (int j = 0; j < pointlist.Count; j++)
                            {
                                if (pointlist[j].LinkPointCardPower >= point[i].LinkPointCardPower)
                                {
                                    pointlist.Insert(j, point[i]);
                                    break;
                                }
                                else if (j == pointlist.Count - 1)
                                {
                                    pointlist.Add(point[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return pointlist;
        }
        /// <summary>
        /// Same filter as SearchPointList_ForDoubleSet, but for units whose neighbour entry reports
        /// LinkPointCardPower -1.
        /// </summary>
        public List<ENEMYTURNSET.ThinkingData.ThinkData_Point> SearchPointList_ForDoubleSet2()
        {
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point = GAMEDATA.E_TurnData.ThinkData.CheckPoint;
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> pointlist = new List<ENEMYTURNSET.ThinkingData.ThinkData_Point>();
            for (int i = 0; i < point.Count; i++)
            {
                PointData buf = GAMEDATA.P_Data[point[i].PointNum];

                if (!GAMEDATA.P_Data[point[i].PointNum].IsSetYotei && point[i].CardPower != -1)
                {
                    if (MD.GetInt(DDT.UNIT, (int)buf.Card.Type, (int)DUNIT.ISKIHON) == 1)
                    {
                        if (buf.Card.HP > buf.Card.HP_Max) continue;
                    }
                    else
                    {
                        if (buf.Card.HP > (buf.Card.HP_Max * 9)) continue;
                    }

                    // Every key here is -1, so the >= test always inserts at index 0 and the list
                    // ends in reverse CheckPoint order: A, B, C give [A], [B,A], [C,B,A].
                    if (point[i].LinkPointCardPower == -1)
                    {
                        if (pointlist.Count == 0) pointlist.Add(point[i]);
                        else
                        {
                            for (int j = 0; j < pointlist.Count; j++)
                            {
                                if (pointlist[j].LinkPointCardPower >= point[i].LinkPointCardPower)
                                {
                                    pointlist.Insert(j, point[i]);
                                    break;
                                }
                                else if (j == pointlist.Count - 1)
                                {
                                    pointlist.Add(point[i]);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return pointlist;
        }
        /// <summary>
        /// Own points and neighbours that both report -1 and that are not yet planned, kept in
        /// CheckPoint order. A point with several such neighbours appears several times.
        /// </summary>
        public List<ENEMYTURNSET.ThinkingData.ThinkData_Point> SearchPointList_ForNotUnitKyoukai()
        {
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point = GAMEDATA.E_TurnData.ThinkData.CheckPoint;
            List<ENEMYTURNSET.ThinkingData.ThinkData_Point> pointlist = new List<ENEMYTURNSET.ThinkingData.ThinkData_Point>();
            for (int i = 0; i < point.Count; i++)
            {
                if (point[i].CardPower == -1 && point[i].LinkPointCardPower == -1 && !GAMEDATA.P_Data[point[i].PointNum].IsSetYotei)
                {
                    pointlist.Add(point[i]);
                }
            }
            return pointlist;
        }

        /// <summary>
        /// Queues the first card (the strongest) onto the first point (the weakest neighbour). Both
        /// lists must be non-empty, which THINK_1 checks. The cost is not checked again, since
        /// every card in the list was filtered as affordable and nothing is committed before this
        /// call.
        /// </summary>
        public int SearchForNotUnitSetPoint(List<CardInfo> card, List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point)
        {
            // The two queues grow in step: index i of DoubleSetCardNum goes onto the point at
            // index i of DoubleSetCardPointNum.
            GAMEDATA.E_TurnData.DoubleSetCardNum.Add(card[0]);
            GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(point[0].PointNum);
            int return_value = card[0].Cost;
            // The mark keeps the stacking searches away from this point, since its unit will only
            // arrive later.
            GAMEDATA.P_Data[point[0].PointNum].IsSetYotei = true;
            // Removed so that no later search in this THINK_1 queues the same card twice.
            card.RemoveAt(0);

            return return_value;
        }
        /// <summary>
        /// Queues at most one card onto a random quiet border point: the first card, in strength
        /// order, whose cost fits cost_nokori.
        /// </summary>
        public int SerchForNotUnitSetPoint_ForNotUnitKyoukai(List<CardInfo> card, List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point, int cost_nokori)
        {
            int targetCardNum = -1;
            int return_value = 0;

            // The list is strongest-first, so this picks the strongest card that fits.
            for (int i = 0; i < card.Count; i++)
            {
                if (card[i].Cost <= cost_nokori)
                {
                    targetCardNum = i;
                    break;
                }
            }

            if (targetCardNum != -1 && point.Count != 0)
            {
                // The upper bound is exclusive, so the index stays within point.
                int randomValue = JalvirixFunc.GetRandomNum(0, point.Count);
                GAMEDATA.E_TurnData.DoubleSetCardNum.Add(card[targetCardNum]);
                GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(point[randomValue].PointNum);
                return_value = card[targetCardNum].Cost;
                GAMEDATA.P_Data[point[randomValue].PointNum].IsSetYotei = true;
                card.RemoveAt(targetCardNum);
            }
            return return_value;
        }
        /// <summary>
        /// For each candidate point, queues a hand card of the same type as the unit already there,
        /// as long as the running total stays within cost_nokori. Returns the total cost queued.
        /// </summary>
        public int SearchForUnitDoubleSetPoint(List<CardInfo> card, List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point, int cost_nokori)
        {
            int return_value = 0;
            for (int i = 0; i < point.Count; i++)
            {
                // A point can appear once per foreign neighbour. Skipping planned points stops a
                // second card from being stacked on it in the same pass.
                if (GAMEDATA.P_Data[point[i].PointNum].IsSetYotei) continue;

                int CardNum = -1;
                // The scan does not stop at the first match, so the last matching card wins, which
                // is the weakest affordable one because the list is strongest-first. With cards of
                // cost 40 and 20 and a budget of 50, the 20 is taken, and a second point of the
                // same type then needs 20 + 40 ≤ 50 and gets nothing.
                for (int j = 0; j < card.Count; j++)
                {
                    if (GAMEDATA.P_Data[point[i].PointNum].Card.Type == card[j].Type
                    && cost_nokori >= return_value + card[j].Cost)
                    {
                        CardNum = j;
                    }
                }

                if (CardNum != -1)
                {
                    return_value += card[CardNum].Cost;
                    GAMEDATA.E_TurnData.DoubleSetCardNum.Add(card[CardNum]);
                    GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(point[i].PointNum);
                    GAMEDATA.P_Data[point[i].PointNum].IsSetYotei = true;
                    card.RemoveAt(CardNum);
                    continue;
                }
            }

            return return_value;
        }
        public int SearchForUnit_NotUnitKyoukai(List<CardInfo> card, List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point, int cost_nokori)
        {
            MessageBox.Show("未実装です");
            return 0;
        }
        /// <summary>
        /// Same as SearchForUnitDoubleSetPoint, used on the list of units facing -1 neighbours. It
        /// does not re-check IsSetYotei inside the loop; the list was filtered for it when built.
        /// </summary>
        public int SearchForUnitDoubleSetPoint2(List<CardInfo> card, List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point, int cost_nokori)
        {
            int return_value = 0;
            for (int i = 0; i < point.Count; i++)
            {
                int CardNum = -1;
                for (int j = 0; j < card.Count; j++)
                {
                    if (GAMEDATA.P_Data[point[i].PointNum].Card.Type == card[j].Type
                    && cost_nokori >= return_value + card[j].Cost)
                    {
                        CardNum = j;
                    }
                }

                if (CardNum != -1)
                {
                    return_value += card[CardNum].Cost;
                    GAMEDATA.E_TurnData.DoubleSetCardNum.Add(card[CardNum]);
                    GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(point[i].PointNum);
                    GAMEDATA.P_Data[point[i].PointNum].IsSetYotei = true;
                    card.RemoveAt(CardNum);
                    continue;
                }
            }

            return return_value;
        }

        /// <summary>
        /// Alternative planner that writes SetCardNum and SetCardPointNum. It is not one of the
        /// E_Func entries. The independent faction follows the same path as in THINK_1.
        /// </summary>
        public void THINK_1_Before()
        {
            for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count; i++)
            {
                int pointnum = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[i];
                if (GAMEDATA.P_Data[pointnum].Card.Type != CARDTYPE.NO) GAMEDATA.P_Data[pointnum].Card.IsTurnEnd = false;
            }

            // Same independent-faction queueing as in THINK_1.
            if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
            {
                bool setcard = false;
                GAMEDATA.E_TurnData.SetCardPointNum = -1;
                for (int i = 0; i < GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count; i++)
                {
                    if (THINK_1_DokurituSeiryoku(GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[i]))
                    {
                        setcard = true;
                    }
                }
                if (setcard) GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                else GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
            }
            else
            {
                int cs = GAMEDATA.E_TurnData.CurSeiryoku;

                CardInfo[] c_data = GAMEDATA.S_Data[cs].C_Data;
                List<int> cardlistNum = new List<int>();
                List<int> MaxCardNums = new List<int>();

                // Collects hand indices (not CardInfo objects) of affordable non-empty cards,
                // placed by comparing CalcCardPower values.
                for (int i = 0; i < c_data.Length; i++)
                {
                    if (c_data[i].Cost <= GAMEDATA.S_Data[cs].Sisan
                        && c_data[i].Type != CARDTYPE.NO)
                    {
                        if (MaxCardNums.Count == 0) MaxCardNums.Add(i);
                        else
                        {
                            for (int j = 0; j < MaxCardNums.Count; j++)
                            {
                                if (c_data[MaxCardNums[j]].CalcCardPower() <= c_data[i].CalcCardPower())
                                {
                                    MaxCardNums.Insert(j, i);
                                    break;
                                }
                                else if (j == MaxCardNums.Count - 1)
                                {
                                    MaxCardNums.Add(i);
                                }
                            }
                        }
                    }
                }

                // Nothing affordable: no card or point is chosen and the faction goes to
                // attacking.
                if (MaxCardNums.Count == 0)
                {
                    GAMEDATA.E_TurnData.SetCardNum = -1;
                    GAMEDATA.E_TurnData.SetCardPointNum = -1;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                    return;
                }

                // Builds a list of CheckPoint indices for empty own points that face a neighbour
                // whose power is not -1.
                List<ENEMYTURNSET.ThinkingData.ThinkData_Point> point = GAMEDATA.E_TurnData.ThinkData.CheckPoint;
                for (int i = 0; i < point.Count; i++)
                {
                    if (point[i].CardPower == -1)
                    {
                        if (point[i].LinkPointCardPower != -1)
                        {
                            if (cardlistNum.Count == 0) cardlistNum.Add(i);
                            else
                            {
                                for (int j = 0; j < cardlistNum.Count; j++)
                                {
                                    if (point[j].LinkPointCardPower >= point[i].LinkPointCardPower)
                                    {
                                        cardlistNum.Insert(j, i);
                                        break;
                                    }
                                    else if (j == cardlistNum.Count - 1)
                                    {
                                        cardlistNum.Add(i);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                int now_power = 0;
                for (int i = 0; i < cardlistNum.Count; i++)
                {
                    if (MaxCardNums.Count == 0) break;

                    // If the first card in MaxCardNums is at least as strong as the neighbour,
                    // that point is queued. When the card's type also matches the point's unit,
                    // the point is queued a second time and the mode becomes CARD_DOUBLESET_2_1.
                    if (c_data[MaxCardNums[0]].CalcCardPower() >= point[cardlistNum[i]].LinkPointCardPower)
                    {
                        now_power += c_data[MaxCardNums[0]].Cost;
                        GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(point[cardlistNum[i]].PointNum);
                        if (c_data[MaxCardNums[0]].Type == GAMEDATA.P_Data[point[cardlistNum[i]].PointNum].Card.Type)
                        {
                            GAMEDATA.E_TurnData.DoubleSetCardPointNum.Add(point[cardlistNum[i]].PointNum);
                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARD_DOUBLESET_2_1;
                        }
                        return;
                    }
                    else
                    {
                        // With only one affordable card too weak for the neighbour, the plan is
                        // cleared and the mode set to ATTACK_3, and the loop goes on to the next
                        // point.
                        if (MaxCardNums.Count == 1)
                        {
                            GAMEDATA.E_TurnData.SetCardNum = -1;
                            GAMEDATA.E_TurnData.SetCardPointNum = -1;
                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                        }
                        else if (c_data[MaxCardNums[0]].CalcCardPower() + c_data[MaxCardNums[1]].CalcCardPower() >= point[cardlistNum[i]].LinkPointCardPower
                            && c_data[MaxCardNums[0]].Cost + c_data[MaxCardNums[1]].Cost <= GAMEDATA.S_Data[cs].Sisan)
                        {
                            // Chosen when the two leading cards together match the neighbour's
                            // power and their combined cost fits Sisan.
                            GAMEDATA.E_TurnData.SetCardNum = MaxCardNums[0];
                            GAMEDATA.E_TurnData.SetCardPointNum = point[cardlistNum[i]].PointNum;
                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                            return;
                        }
                    }
                }
                // The index list is reused for the quiet border fallback.
                cardlistNum.Clear();

                for (int i = 0; i < point.Count; i++)
                {
                    if (point[i].CardPower == -1 && point[i].LinkPointCardPower == -1) cardlistNum.Add(i);
                }

                // A random card from MaxCardNums onto a random quiet border point.
                if (cardlistNum.Count != 0)
                {
                    GAMEDATA.E_TurnData.SetCardNum = MaxCardNums[JalvirixFunc.GetRandomNum(0, MaxCardNums.Count)];
                    GAMEDATA.E_TurnData.SetCardPointNum = point[cardlistNum[JalvirixFunc.GetRandomNum(0, cardlistNum.Count)]].PointNum;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                    return;
                }
                else
                {
                    // Last fallback when the faction has empty points: a random card and the
                    // PointNum of a random CheckPoint entry.
                    cardlistNum.Clear();
                    for (int i = 0; i < GAMEDATA.S_Data[cs].PointNum.Count; i++)
                    {
                        int pointnum = GAMEDATA.S_Data[cs].PointNum[i];
                        if (GAMEDATA.P_Data[pointnum].Card.Type == CARDTYPE.NO) cardlistNum.Add(pointnum);
                    }
                    if (cardlistNum.Count != 0)
                    {
                        GAMEDATA.E_TurnData.SetCardNum = MaxCardNums[JalvirixFunc.GetRandomNum(0, MaxCardNums.Count)];
                        GAMEDATA.E_TurnData.SetCardPointNum = point[JalvirixFunc.GetRandomNum(0, point.Count)].PointNum;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
                        return;
                    }
                }
                // Nothing chosen: clears the plan and goes to attacking.
                GAMEDATA.E_TurnData.SetCardNum = -1;
                GAMEDATA.E_TurnData.SetCardPointNum = -1;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
            }
        }
        /// <summary>
        /// Decides whether an empty independent point gets a new unit this turn. It returns true
        /// and queues a random unit type for the point, or returns false while the point is
        /// occupied or its countdown is still running.
        /// </summary>
        public bool THINK_1_DokurituSeiryoku(int pointnum)
        {
            // Occupied points are skipped and keep their countdown.
            if (GAMEDATA.P_Data[pointnum].Card.Type != CARDTYPE.NO) return false;
            // The countdown is decremented once per call. A point set to 2 waits two of its turns
            // before it can recruit again.
            if (GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn != 0)
            {
                GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn--;
                return false;
            }

            // Range of types and countdown depend on how many points the independent faction
            // holds. Above 25 only types 0 to 2 appear, with a new wait of 0 to 4 (above 35) or 0
            // to 3 (above 25).
            if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 35)
            {
                GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 3));
                GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn = JalvirixFunc.GetRandomNum(0, 5);
            }
            else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 25)
            {
                GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 3));
                GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn = JalvirixFunc.GetRandomNum(0, 4);
            }
            else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 15)
            {
                // Between 16 and 25 points, 2 rolls in 3 give types 0 to 2 and the rest give types
                // 0 to 9. The new wait is 0 to 2.
                if (JalvirixFunc.GetRandomNum(0, 3) != 0) GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 3));
                else GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 10));
                GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn = JalvirixFunc.GetRandomNum(0, 3);
            }
            else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 5)
            {
                // Between 6 and 15 points, half the rolls give types 0 to 2 and half give 0 to 11.
                // With 5 or fewer, every roll gives 0 to 11. Both tiers wait 0 or 1.
                if (JalvirixFunc.GetRandomNum(0, 2) != 0) GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 3));
                else GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 12));
                GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn = JalvirixFunc.GetRandomNum(0, 2);
            }
            else
            {
                GAMEDATA.E_TurnData.Dokuritu_UnitType.Add((CARDTYPE)JalvirixFunc.GetRandomNum(0, 12));
                GAMEDATA.P_Data[pointnum].NextUnitKoyouTurn = JalvirixFunc.GetRandomNum(0, 2);
            }
            // The type and the point are added together, so index i in Dokuritu_UnitType belongs
            // to index i in Dokuritu_UnitSetPointNum. WaitForUnitSet_11 reads them as pairs.
            GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum.Add(pointnum);
            return true;
        }

        /// <summary>
        /// Picks the map offset to scroll to before a placement, then hands over to
        /// WaitForUnitSet_11. The player's own placement skips the scroll.
        /// </summary>
        public void CARDSET_2()
        {
            int point_x = 0, point_y = 0;
            // The independent faction places all its queued units in one go, so the view centres
            // on the average position of all its points rather than on one target.
            if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
            {
                for (int k = 0; k < GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count; k++)
                {
                    point_x += -MD.GetInt(DDT.POINT, GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum[k], (int)DPOINT.X);
                    point_y += -MD.GetInt(DDT.POINT, GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum[k], (int)DPOINT.Y);
                }
                // The divisor is at least 1 on this path, because THINK_1 reaches CARDSET_2 for
                // this faction only after it queued a point.
                point_x /= GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count;
                point_y /= GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count;
                // The offset is the negated point coordinate plus 300 and 200: a point at (900,
                // 500) gives (-600, -300).
                point_x += 300;
                point_y += 200;
            }
            else
            {
                // IsLoop is cleared only for the other factions, so the scroll starts next frame.
                // The independent faction's WaitForUnitSet_11 runs in the same frame and clears it
                // there.
                GAMEDATA.E_TurnData.IsLoop = false;
                // Always aims at the first queued point. WaitForUnitSet_11 removes the head of the
                // queue after each placement and comes back here for the next one.
                point_x = -MD.GetInt(DDT.POINT, GAMEDATA.E_TurnData.DoubleSetCardPointNum[0], (int)DPOINT.X) + 300;
                point_y = -MD.GetInt(DDT.POINT, GAMEDATA.E_TurnData.DoubleSetCardPointNum[0], (int)DPOINT.Y) + 200;
            }
            // Same clamping as GetMouseMove: a point at x 100 would give 200, which becomes 0.
            if (point_x >= 0) point_x = 0;
            if (point_y >= 0) point_y = 0;
            if (point_x <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH)
                point_x = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH;
            if (point_y <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT)
                point_y = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT;
            // For the player's own placement the scroll target is not set, and the highlight phase
            // starts at once.
            if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
            {
                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.POINTBLINK_1;
            }
            else
            {
                GAMEDATA.E_TurnData.SetMoveToData(point_x, point_y);
            }
            // The waiting step advances through scroll, highlight and fade-in over several frames.
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.WAITUNITSET_11;
        }
        /// <summary>
        /// Same scroll set-up as CARDSET_2 for the first queued point. The independent faction is
        /// not expected here and only gets a message box.
        /// </summary>
        public void CARD_DOUBLESET_2_1()
        {
            int point_x = 0, point_y = 0;
            if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
            {
                MessageBox.Show("エラー:CARD_DOUBLESET2_1");
            }
            else
            {
                GAMEDATA.E_TurnData.IsLoop = false;
                point_x = -MD.GetInt(DDT.POINT, GAMEDATA.E_TurnData.DoubleSetCardPointNum[0], (int)DPOINT.X) + 300;
                point_y = -MD.GetInt(DDT.POINT, GAMEDATA.E_TurnData.DoubleSetCardPointNum[0], (int)DPOINT.Y) + 200;
            }
            if (point_x >= 0) point_x = 0;
            if (point_y >= 0) point_y = 0;
            if (point_x <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH)
                point_x = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH;
            if (point_y <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT)
                point_y = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT;
            if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
            {
                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.POINTBLINK_1;
            }
            else
            {
                GAMEDATA.E_TurnData.SetMoveToData(point_x, point_y);
            }
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.WAITUNITSET_11;
        }

        /// <summary>
        /// Resolves one point of the acting faction: it skips empty, finished or confused units and
        /// points with no foreign neighbour, rolls the independent faction's reluctance, and
        /// otherwise fills A_Data with the combat result against the strongest foreign neighbour.
        /// It then aims the camera and moves on to ATTACK_EFFECT_4.
        /// </summary>
        public void ATTACK_3()
        {
            // A faction with no points left goes straight to NEXTTURN_6, which moves on to the
            // next faction.
            if (GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count == 0)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            // CurPointListNum walks PointNum in order. Captured points are appended, so this walk
            // reaches them later in the same turn.
            int pointnum = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[GAMEDATA.E_TurnData.CurPointListNum];
            PointData po_data = GAMEDATA.P_Data[pointnum];

            po_data.Card.CalcCardPower();

            if (po_data.Card.Type == CARDTYPE.NO)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            int curSeiryoku = GAMEDATA.E_TurnData.CurSeiryoku;
            int dokuritu = ConstParam.DOKURITU_SEIRYOKU_NUM;
            // IsTurnEnd is set after an attack, on placement and on capture, so each unit normally
            // acts once per turn.
            if (po_data.Card.IsTurnEnd)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                return;
            }
            else
            {
                // A confused unit rolls for recovery (6 in 10, as in Func_ML_MAIN) and does not
                // attack this turn either way.
                if (po_data.Card.Status == CardInfo.UnitStatus.KONRAN)
                {
                    if (JalvirixFunc.GetRandomNum(0, 10) < 6)
                    {
                        po_data.Card.Status = CardInfo.UnitStatus.NORMAL;
                        CL7G.MojiController.DeleteMoji(pointnum);
                    }
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                    return;
                }

                // max_po tracks the foreign neighbour with the highest CalcCardPower, taking the
                // later one on ties because of >=. min_po is only used to aim the camera between
                // the two points.
                int max_po = -1;
                int max_power = -1;
                int min_po = -1;
                for (int i = 0; i < 4; i++)
                {
                    int linkpo_num = MD.GetInt(DDT.POINT, pointnum, 2 + i);
                    // Unlike GetData_0, a -1 column is skipped rather than ending the scan.
                    if (linkpo_num == -1) continue;
                    if (GAMEDATA.P_Data[linkpo_num].Syozoku != GAMEDATA.E_TurnData.CurSeiryoku)
                    {
                        int link_power = GAMEDATA.P_Data[linkpo_num].Card.CalcCardPower();
                        if (max_po == -1 && min_po == -1)
                        {
                            max_po = linkpo_num;
                            max_power = link_power;
                            min_po = linkpo_num;
                        }
                        else
                        {
                            if (link_power >= max_power)
                            {
                                max_power = link_power;
                                max_po = linkpo_num;
                            }
                            if (link_power <= min_po) min_po = linkpo_num;
                        }
                    }
                }
                // No foreign neighbour means there is nothing to attack from here.
                if (min_po == -1 && max_po == -1)
                {
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                    return;
                }

                // The independent faction attacks less often the more points it holds: it attacks
                // only when the roll is 0, so 1 chance in rate. With 22 points rate is 4 (1 in 4);
                // with 10 or fewer rate is 1 and it always attacks.
                if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
                {
                    int rate = 1;
                    if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 40) rate = 7;
                    else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 35) rate = 6;
                    else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 30) rate = 5;
                    else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 20) rate = 4;
                    else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 15) rate = 3;
                    else if (GAMEDATA.S_Data[ConstParam.DOKURITU_SEIRYOKU_NUM].PointNum.Count > 10) rate = 2;
                    if (JalvirixFunc.GetRandomNum(0, rate) != 0)
                    {
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        return;
                    }
                }

                // NEXTTURN_6 reads IsSyunsoku and brings the walk back to this same point once
                // more instead of advancing.
                if (GAMEDATA.P_Data[pointnum].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
                    GAMEDATA.E_TurnData.IsSyunsoku = true;
                int atk_seiryoku = GAMEDATA.P_Data[pointnum].Syozoku;
                CARDTYPE unittype = GAMEDATA.P_Data[pointnum].Card.Type;
                // CalcCombat fills A_Data with the two points and the damage values that
                // ATTACK_WAIT_5 applies later. Nothing is subtracted yet.
                GAMEDATA.E_TurnData.A_Data.CalcCombat(pointnum, max_po);
                // Faction and type were read before CalcCombat and are used for the experience
                // call.
                CardController.GetExp(atk_seiryoku, unittype);
                // The camera target is the clamped midpoint of this point and min_po.
                GAMEDATA.E_TurnData.SetMoveToData(this.SetPoint_ForATTACK_3(pointnum, min_po));
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_EFFECT_4;
            }
        }
        /// <summary>
        /// Scrolls MoveData 40 pixels per frame toward the target offset, along the unit direction
        /// vector. It stops when the X distance reaches zero or changes sign.
        /// </summary>
        public void ATTACK_EFFECT_4()
        {
            // The X distance before the step is kept in oldX to detect overshooting the target.
            Vector2 vec = Vector2.Empty;
            Point buf = GAMEDATA.E_TurnData.GetMoveToData();
            vec.X = buf.X - GAMEDATA.MoveData.X;
            vec.Y = buf.Y - GAMEDATA.MoveData.Y;

            // Trace: X at -100 with target -170 and equal Y gives oldX 70; the first step gives
            // -140 (nowX 30), the next gives -180 (nowX -10), the sign changes, and X snaps to
            // -170.
            int oldX = GAMEDATA.MoveData.X - buf.X;

            float length = (float)Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y);
            if (length != 0.0f)
            {
                vec.X /= length;
                vec.Y /= length;
                // Casting to int truncates each component: a direction of (0.6, 0.8) moves 24 and
                // 32.
                GAMEDATA.MoveData.X += (int)(vec.X * 40.0f);
                GAMEDATA.MoveData.Y += (int)(vec.Y * 40.0f);
            }
            else
            {
                // Zero distance: X is set to the target, so nowX is 0 and the step finishes below.
                GAMEDATA.MoveData.X = buf.X;
            }
            int nowX = GAMEDATA.MoveData.X - buf.X;

            // Only X is tested. For a move that is purely vertical, oldX and nowX are both 0, so
            // the first frame arrives and Y snaps to the target.
            if (nowX == 0 || (nowX < 0 && oldX > 0) || (nowX > 0 && oldX < 0))
            {
                GAMEDATA.MoveData.X = buf.X;
                GAMEDATA.MoveData.Y = buf.Y;
                GAMEDATA.E_TurnData.IsLoop = false;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_WAIT_5;
                // The owners are checked before any damage or capture. Battles that involve
                // neither side of the player go through the automatic ATTACK_NOTPLAYER_1 states;
                // otherwise CurMessageSyoriNum stays at ATTACK_0, as set by NEXTTURN_6.
                if (GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Syozoku != GAMEDATA.PlayerSyozoku
                    && GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.To_PointNum].Syozoku != GAMEDATA.PlayerSyozoku)
                {
                    GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1;
                }
            }
            else
            {
                GAMEDATA.E_TurnData.IsLoop = false;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_EFFECT_4;
            }
        }
        /// <summary>
        /// Shows and resolves one battle. Battles that involve the player advance one message per
        /// left click, with damage applied on the first click. Battles between other factions
        /// advance by themselves through WakuTimer_Count, IsAutoDamageEnd and AutoTimer. Every path
        /// ends by resetting A_Data and moving to NEXTTURN_6.
        /// </summary>
        public void ATTACK_WAIT_5()
        {
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_WAIT_5;
            // Stays in this step with IsLoop false unless a branch below changes it, so it re-runs
            // once per frame until the battle is resolved.
            GAMEDATA.E_TurnData.IsLoop = false;
            ENEMYTURNSET.AttackData atdata = GAMEDATA.E_TurnData.A_Data;
            // Message states that do not involve the player show on ML_NOTMYTURN_M. The automatic
            // states listed below switch back to ML_NOTMYTURN so that no text box stays open.
            if (GAMEDATA.E_TurnData.CurMessageSyoriNum != ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1
                && GAMEDATA.E_TurnData.CurMessageSyoriNum != ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1
                && GAMEDATA.E_TurnData.CurMessageSyoriNum != ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1
                && GAMEDATA.E_TurnData.CurMessageSyoriNum != ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1)
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
            }
            if (GAMEDATA.E_TurnData.CurMessageSyoriNum == ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1
                || GAMEDATA.E_TurnData.CurMessageSyoriNum == ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2
                || GAMEDATA.E_TurnData.CurMessageSyoriNum == ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2)
            {
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
            }

            // Neither NextGameMode assignment above runs for ATTACK_NOTPLAYER_1,
            // ATTACK_NOTPLAYER_1_1, POINT_CONBAT_NOTPLAYER_5_1 or UNIT_CONBAT_NOTPLAYER_3_1, so
            // those keep the previous mode. This switch rebuilds Message each frame from A_Data
            // and the current point data. The two ATTACK_NOTPLAYER states blank it, and states not
            // listed keep their last text.
            switch (GAMEDATA.E_TurnData.CurMessageSyoriNum)
            {
                // Announcement shown before any damage is applied.
                case ENEMYTURNSET.E_MES.ATTACK_0:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.From_PointNum)
                                                + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Card.Type)
                                                + "が" + MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum) + "に侵攻した！";
                    break;
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1:
                    GAMEDATA.E_TurnData.Message = "";
                    break;
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1:
                    GAMEDATA.E_TurnData.Message = "";
                    break;
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_3:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum)
                                                + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.To_PointNum].Card.Type)
                                                + "は" + GAMEDATA.E_TurnData.A_Data.To_Damage.ToString() + "のダメージ。\n";
                    GAMEDATA.E_TurnData.Message += (MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.From_PointNum)
                                                + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Card.Type)
                                                + "は" + GAMEDATA.E_TurnData.A_Data.From_Damage.ToString() + "のダメージ。");
                    break;
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum)
                                                + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.To_PointNum].Card.Type)
                                                + "は混乱状態に陥った。";
                    break;
                // Names only units at 0 HP. They still have their Type at this point, because the
                // click handler below clears it only when leaving this state.
                case ENEMYTURNSET.E_MES.UNIT_TETTAI_4:
                    GAMEDATA.E_TurnData.Message = "";
                    if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP <= 0)
                    {
                        GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.From_PointNum)
                                  + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Card.Type)
                                   + "は撤退した。\n";
                    }
                    if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP <= 0)
                    {
                        GAMEDATA.E_TurnData.Message += MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum)
                                  + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.To_PointNum].Card.Type)
                                   + "は撤退した。\n";
                    }
                    break;
                // Reports the point's Diffence loss and the attacking unit's damage.
                case ENEMYTURNSET.E_MES.POINT_COMBAT_5:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum) + "の耐久度が"
                                                + atdata.To_PointDamage.ToString() + "下がった。\n";
                    GAMEDATA.E_TurnData.Message += (MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.From_PointNum) + "の"
                                                + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Card.Type)
                                                + "は" + GAMEDATA.E_TurnData.A_Data.From_Damage.ToString() + "のダメージ。");
                    break;
                // Uses CurSeiryoku as the new owner, which is the attacker's faction.
                case ENEMYTURNSET.E_MES.SENKYO_6:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum) + "は陥落した。\n";
                    GAMEDATA.E_TurnData.Message += (MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.To_PointNum)
                                                        + "は" + MD.GetName(DDT.SEIRYOKU, GAMEDATA.E_TurnData.CurSeiryoku) + "の支配地となった！");
                    break;
                // TempMessage is written by the POINT_COMBAT_5 click handler just before it
                // switches to this state.
                case ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7:
                    GAMEDATA.E_TurnData.Message = GAMEDATA.E_TurnData.TempMessage;
                    break;
            }

            // A click advances only the player-involved states. The automatic states ignore it
            // here and are driven by the switch further down.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                // Each case applies the effects of the message just shown and picks the next
                // state.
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
                    // First click: applies the damage computed in ATTACK_3. To_PointDamage 0 means
                    // a unit-against-unit battle; otherwise the point itself is attacked.
                    case ENEMYTURNSET.E_MES.ATTACK_0:
                        // Unit battle: play the sound, reset both points' highlight status, show
                        // the damage numbers, and subtract the damage from both units.
                        if (atdata.To_PointDamage == 0)
                        {
                            CL7M.BattleSound.Play();
                            this.PointController.P_StatusList[atdata.To_PointNum].CurStatus = 0;
                            this.PointController.P_StatusList[atdata.From_PointNum].CurStatus = 0;
                            // With IsKansetu only the defender's number is shown (kind 3), but
                            // From_Damage is still subtracted from the attacker below.
                            if (!atdata.IsKansetu)
                            {
                                CL7G.SuujiController.SetSuuji(atdata.To_PointNum, atdata.To_Damage,
                                    GAMEDATA.P_Data[atdata.To_PointNum].X, GAMEDATA.P_Data[atdata.To_PointNum].Y, 0, false);
                                CL7G.SuujiController.SetSuuji(atdata.From_PointNum, atdata.From_Damage,
                                    GAMEDATA.P_Data[atdata.From_PointNum].X, GAMEDATA.P_Data[atdata.From_PointNum].Y, 0, false);
                            }
                            else
                            {
                                CL7G.SuujiController.SetSuuji(atdata.To_PointNum, atdata.To_Damage,
                                    GAMEDATA.P_Data[atdata.To_PointNum].X, GAMEDATA.P_Data[atdata.To_PointNum].Y, 3, false);
                            }

                            // HP is clamped at 0, and the later states test for exactly 0 to
                            // decide who leaves the map.
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.HP -= atdata.To_Damage;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.HP -= atdata.From_Damage;
                            if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP < 0)
                                GAMEDATA.P_Data[atdata.To_PointNum].Card.HP = 0;
                            if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP < 0)
                                GAMEDATA.P_Data[atdata.From_PointNum].Card.HP = 0;

                            // BonusCalc runs after HP changes, for both units.
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.BonusCalc();
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.BonusCalc();
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_3;
                        }
                        else
                        {
                            // Point battle: the defence value is lowered and only the attacker
                            // takes unit damage.
                            CL7M.PointAttackSound.Play();
                            this.PointController.P_StatusList[atdata.To_PointNum].CurStatus = 0;
                            this.PointController.P_StatusList[atdata.From_PointNum].CurStatus = 0;
                            CL7G.SuujiController.SetSuuji(atdata.To_PointNum, atdata.To_PointDamage,
                                GAMEDATA.P_Data[atdata.To_PointNum].X, GAMEDATA.P_Data[atdata.To_PointNum].Y, 1, false);
                            CL7G.SuujiController.SetSuuji(atdata.From_PointNum, atdata.From_Damage,
                                GAMEDATA.P_Data[atdata.From_PointNum].X, GAMEDATA.P_Data[atdata.From_PointNum].Y, 0, false);
                            // Diffence is clamped at 0. POINT_COMBAT_5 tests for 0 to decide on a
                            // capture.
                            GAMEDATA.P_Data[atdata.To_PointNum].Diffence -= atdata.To_PointDamage;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.HP -= atdata.From_Damage;
                            if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP <= 0)
                                GAMEDATA.P_Data[atdata.From_PointNum].Card.HP = 0;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.BonusCalc();
                            if (GAMEDATA.P_Data[atdata.To_PointNum].Diffence < 0) GAMEDATA.P_Data[atdata.To_PointNum].Diffence = 0;
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_COMBAT_5;
                        }
                        break;
                    // Second click after a unit battle: settles the attacker's status, then either
                    // removes the defeated units, confuses the defender, or ends the battle.
                    case ENEMYTURNSET.E_MES.UNIT_CONBAT_3:
                        // A KYOUKOU attacker loses its on-map mark here, but its status is not
                        // changed.
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.Status == CardInfo.UnitStatus.KYOUKOU)
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);

                        // A SYUNSOKU attacker gives up that status instead of ending its turn, so
                        // it can act again when NEXTTURN_6 revisits its point.
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
                        {
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                        }
                        else
                        {
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.IsTurnEnd = true;
                        }

                        // Either side at 0 HP goes through UNIT_TETTAI_4, and confusion is dropped
                        // since one of the units is leaving.
                        if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP == 0
                            || GAMEDATA.P_Data[atdata.From_PointNum].Card.HP == 0)
                        {
                            atdata.IsKonran = false;
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_TETTAI_4;
                        }
                        else
                        {
                            // IsKonran comes from CalcCombat and only takes effect when both units
                            // survived.
                            if (atdata.IsKonran)
                            {
                                CL7M.ConfuseSound.Play();
                                GAMEDATA.P_Data[atdata.To_PointNum].Card.Status = CardInfo.UnitStatus.KONRAN;
                                CL7G.SuujiController.DeleteTargetSuuji(atdata.To_PointNum);
                                CL7G.MojiController.SetMoji(0, atdata.To_PointNum);
                                GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1;
                            }
                            else
                            {
                                // No further message: NEXTTURN_6 runs next frame because IsLoop is
                                // false, and the view returns to ML_NOTMYTURN.
                                GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                                GAMEDATA.E_TurnData.IsLoop = false;
                                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                                atdata.Reset();
                            }
                        }
                        break;
                    // Third click after a confusion message. IsLoop true lets NEXTTURN_6 run in
                    // the same frame.
                    case ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1:
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        // This end, and those after SENKYO_6, POINT_UNITTETTAI_7 and a
                        // non-capturing point battle, keep the step loop running. The ends after
                        // UNIT_CONBAT_3 and UNIT_TETTAI_4 yield a frame first.
                        GAMEDATA.E_TurnData.IsLoop = true;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.IsTurnEnd = true;
                        atdata.Reset();

                        break;
                    // Removes each unit at 0 HP. A survivor gets CardStatusUp with true, and no
                    // one does when both fell.
                    case ENEMYTURNSET.E_MES.UNIT_TETTAI_4:
                        if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP == 0)
                        {
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(atdata.To_PointNum);
                            // The defender fell: the attacker gets the gain only if it also
                            // survived.
                            if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP != 0)
                                CardController.CardStatusUp(GAMEDATA.P_Data[atdata.From_PointNum].Syozoku, atdata.From_PointNum, true);
                        }
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP == 0)
                        {
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                            if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP != 0)
                                CardController.CardStatusUp(GAMEDATA.P_Data[atdata.To_PointNum].Syozoku, atdata.To_PointNum, true);
                        }
                        // Resets to ATTACK_0 so that the next battle starts from its announcement.
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = false;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;

                        // Same SYUNSOKU rule as in UNIT_CONBAT_3, applied again on leaving. A
                        // SYUNSOKU attacker that was already set to NORMAL there gets IsTurnEnd
                        // here.
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
                        {
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                        }
                        else
                        {
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.IsTurnEnd = true;
                        }
                        atdata.Reset();
                        break;
                    // Capture when Diffence reached 0 and the attacker survived; the attacker
                    // leaves if it fell; otherwise the battle simply ends.
                    case ENEMYTURNSET.E_MES.POINT_COMBAT_5:
                        if (GAMEDATA.P_Data[atdata.To_PointNum].Diffence == 0
                            && GAMEDATA.P_Data[atdata.From_PointNum].Card.HP != 0)
                        {
                            CL7G.MojiController.DeleteMoji(atdata.To_PointNum);
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;

                            // The point is removed from the old owner's list before Syozoku is
                            // changed, because the old owner is read from that Syozoku. Swapping
                            // these two steps would remove it from the attacker's own list.
                            GAMEDATA.S_Data[GAMEDATA.P_Data[atdata.To_PointNum].Syozoku].PointNum.Remove(atdata.To_PointNum);
                            GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Add(atdata.To_PointNum);

                            GAMEDATA.P_Data[atdata.To_PointNum].Syozoku = GAMEDATA.E_TurnData.CurSeiryoku;
                            // The attacking card is copied onto the captured point before its own
                            // slot is emptied, so the unit moves rather than being lost.
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.SetData(GAMEDATA.P_Data[atdata.From_PointNum].Card);
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Type = CARDTYPE.NO;

                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.SENKYO_6;
                            // From_PointNum keeps the attacker's Syozoku (only its card was
                            // cleared), so the call is made for the attacker's faction on the
                            // captured point, where the unit now stands.
                            CardController.CardStatusUp(GAMEDATA.P_Data[atdata.From_PointNum].Syozoku, atdata.To_PointNum, false);

                            CL7M.AreaClearSound.Play();
                        }
                        else if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP == 0)
                        {
                            // The message is built before Type is cleared, while the unit's name
                            // is still available.
                            GAMEDATA.E_TurnData.TempMessage = MD.GetName(DDT.POINT, GAMEDATA.E_TurnData.A_Data.From_PointNum)
                                                + "の" + MD.GetName(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.A_Data.From_PointNum].Card.Type)
                                                 + "は撤退した。\n";
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7;
                        }
                        else
                        {
                            // The attack ended without a capture or a loss: the SYUNSOKU rule
                            // applies, then the next point is processed in the same frame.
                            if (GAMEDATA.P_Data[atdata.From_PointNum].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
                            {
                                GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                                CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                            }
                            else
                            {
                                GAMEDATA.P_Data[atdata.From_PointNum].Card.IsTurnEnd = true;
                            }
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                            GAMEDATA.E_TurnData.IsLoop = true;
                            GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                            atdata.Reset();
                        }
                        break;
                    // The unit on the captured point finishes its turn. Since that point is
                    // appended to PointNum, the walk will reach it and skip it.
                    case ENEMYTURNSET.E_MES.SENKYO_6:
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.P_Data[atdata.To_PointNum].Card.IsTurnEnd = true;

                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        atdata.Reset();
                        break;
                    // Ends after the attacker's retreat message.
                    case ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7:
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        atdata.Reset();
                        break;
                    // Shows a message box for any state not handled above.
                    default:
                        MessageBox.Show("登録されていない処理です：ATTACK_WAIT_5()");
                        break;
                }
            }
            // Runs every frame whether or not there was a click. It drives the automatic states,
            // while the player-involved states are listed at the end with empty bodies so they
            // wait for a click.
            switch (GAMEDATA.E_TurnData.CurMessageSyoriNum)
            {
                // Stays here while GetIsCursolMove returns true, then starts the highlight count
                // from 0.
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1:
                    GAMEDATA.E_TurnData.IsLoop = false;
                    if (GV.P_Input.GetIsCursolMove()) { }
                    else
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1;
                        this.PointController.WakuTimer_Count = 0;
                    }
                    break;
                // Applies the damage once WakuTimer_Count reaches 2, or at once when either skip
                // flag is set.
                case ENEMYTURNSET.E_MES.ATTACK_NOTPLAYER_1_1:
                    // Returning leaves Mode and IsLoop as set at the top, so this state is checked
                    // again next frame.
                    if (this.PointController.WakuTimer_Count < 2 && !GAMEDATA.E_TurnData.IsSkip && !GAMEDATA.E_TurnData.IsSkip_LEFT) return;

                    // The attacker's mark is removed before the numbers appear.
                    CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                    this.PointController.WakuTimer_Count = 0;

                    // Same damage application as the ATTACK_0 click. The true passed to SetSuuji
                    // on one number differs from the player path.
                    if (atdata.To_PointDamage == 0)
                    {
                        CL7M.BattleSound.Play();
                        this.PointController.P_StatusList[atdata.To_PointNum].CurStatus = 0;
                        this.PointController.P_StatusList[atdata.From_PointNum].CurStatus = 0;
                        if (!atdata.IsKansetu)
                        {
                            CL7G.SuujiController.SetSuuji(atdata.To_PointNum, atdata.To_Damage,
                                GAMEDATA.P_Data[atdata.To_PointNum].X, GAMEDATA.P_Data[atdata.To_PointNum].Y, 0, true);
                            CL7G.SuujiController.SetSuuji(atdata.From_PointNum, atdata.From_Damage,
                                GAMEDATA.P_Data[atdata.From_PointNum].X, GAMEDATA.P_Data[atdata.From_PointNum].Y, 0, false);
                        }
                        else
                        {
                            CL7G.SuujiController.SetSuuji(atdata.To_PointNum, atdata.To_Damage,
                                GAMEDATA.P_Data[atdata.To_PointNum].X, GAMEDATA.P_Data[atdata.To_PointNum].Y, 3, true);
                        }

                        GAMEDATA.P_Data[atdata.To_PointNum].Card.HP -= atdata.To_Damage;
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.HP -= atdata.From_Damage;
                        if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP < 0)
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.HP = 0;
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP < 0)
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.HP = 0;

                        GAMEDATA.P_Data[atdata.To_PointNum].Card.BonusCalc();
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.BonusCalc();

                        // UNIT_CONBAT_NOTPLAYER_3_1 then waits for IsAutoDamageEnd.
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1;
                    }
                    else
                    {
                        // Point battle without the player. Only the target point's highlight
                        // status is reset here.
                        CL7M.PointAttackSound.Play();
                        this.PointController.P_StatusList[atdata.To_PointNum].CurStatus = 0;

                        CL7G.SuujiController.SetSuuji(atdata.From_PointNum, atdata.From_Damage,
                            GAMEDATA.P_Data[atdata.From_PointNum].X, GAMEDATA.P_Data[atdata.From_PointNum].Y, 0, true);
                        CL7G.SuujiController.SetSuuji(atdata.To_PointNum, atdata.To_PointDamage,
                            GAMEDATA.P_Data[atdata.To_PointNum].X, GAMEDATA.P_Data[atdata.To_PointNum].Y, 1, false);

                        GAMEDATA.P_Data[atdata.To_PointNum].Diffence -= atdata.To_PointDamage;
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.HP -= atdata.From_Damage;
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP <= 0)
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.HP = 0;
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.BonusCalc();

                        if (GAMEDATA.P_Data[atdata.To_PointNum].Diffence < 0) GAMEDATA.P_Data[atdata.To_PointNum].Diffence = 0;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1;
                    }
                    break;
                // Settles an automatic unit battle once IsAutoDamageEnd is set: removes defeated
                // units, or confuses the defender, or ends the battle.
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_1:
                    // The flag is cleared right away so that the next automatic battle waits for
                    // it again.
                    if (!GAMEDATA.E_TurnData.IsAutoDamageEnd) return;
                    GAMEDATA.E_TurnData.IsAutoDamageEnd = false;

                    // Casualties are removed at once here, without the separate retreat message
                    // the player path shows. The battle then ends with IsLoop false.
                    if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP == 0
                        || GAMEDATA.P_Data[atdata.From_PointNum].Card.HP == 0)
                    {
                        atdata.IsKonran = false;
                        if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP == 0)
                        {
                            CL7G.MojiController.DeleteMoji(atdata.To_PointNum);
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.Type = CARDTYPE.NO;
                            if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP != 0)
                                CardController.CardStatusUp(GAMEDATA.P_Data[atdata.From_PointNum].Syozoku, atdata.From_PointNum, true);
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        }
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP == 0)
                        {
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                            if (GAMEDATA.P_Data[atdata.To_PointNum].Card.HP != 0)
                                CardController.CardStatusUp(GAMEDATA.P_Data[atdata.To_PointNum].Syozoku, atdata.To_PointNum, true);
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        }
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = false;

                        atdata.Reset();
                    }
                    else
                    {
                        // A confused defender gets a short pause in UNIT_CONBAT_NOTPLAYER_3_2;
                        // otherwise the next point runs in the same frame.
                        if (atdata.IsKonran)
                        {
                            CL7M.ConfuseSound.Play();
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.Status = CardInfo.UnitStatus.KONRAN;
                            CL7G.MojiController.SetMoji(0, atdata.To_PointNum);
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2;
                        }
                        else
                        {
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                            GAMEDATA.E_TurnData.IsLoop = true;
                            atdata.Reset();
                        }
                    }
                    break;
                // Pause after confusion: AutoTimer accumulates GetDeltaTime(true) until it reaches
                // 0.25, then the battle ends.
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_NOTPLAYER_3_2:
                    GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                    if (GAMEDATA.E_TurnData.AutoTimer >= 0.25f)
                    {
                        GAMEDATA.E_TurnData.AutoTimer = 0.0f;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        atdata.Reset();
                    }
                    break;
                // Settles an automatic point battle once IsAutoDamageEnd is set.
                case ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_5_1:
                    if (!GAMEDATA.E_TurnData.IsAutoDamageEnd) return;
                    GAMEDATA.E_TurnData.IsAutoDamageEnd = false;
                    // Capture. Unlike the player path, CardStatusUp is credited to the attacker's
                    // own point before its card is copied onto the captured point, so the copy
                    // carries the gain.
                    if (GAMEDATA.P_Data[atdata.To_PointNum].Diffence == 0
                        && GAMEDATA.P_Data[atdata.From_PointNum].Card.HP != 0)
                    {
                        CL7G.MojiController.DeleteMoji(atdata.To_PointNum);
                        CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                        CardController.CardStatusUp(GAMEDATA.P_Data[atdata.From_PointNum].Syozoku, atdata.From_PointNum, false);
                        GAMEDATA.S_Data[GAMEDATA.P_Data[atdata.To_PointNum].Syozoku].PointNum.Remove(atdata.To_PointNum);
                        GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Add(atdata.To_PointNum);

                        GAMEDATA.P_Data[atdata.To_PointNum].Syozoku = GAMEDATA.E_TurnData.CurSeiryoku;
                        GAMEDATA.P_Data[atdata.To_PointNum].Card.SetData(GAMEDATA.P_Data[atdata.From_PointNum].Card);
                        GAMEDATA.P_Data[atdata.From_PointNum].Card.Type = CARDTYPE.NO;

                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1;
                        CL7M.AreaClearSound.Play();
                    }
                    else
                    {
                        // The attacker fell: it is removed and a 0.5 pause follows in
                        // POINT_CONBAT_NOTPLAYER_TETTAI_5_2.
                        if (GAMEDATA.P_Data[atdata.From_PointNum].Card.HP == 0)
                        {
                            CL7G.MojiController.DeleteMoji(atdata.From_PointNum);
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Type = CARDTYPE.NO;
                            GAMEDATA.P_Data[atdata.From_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2;
                        }
                        else
                        {
                            GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                            GAMEDATA.E_TurnData.IsLoop = true;
                            atdata.Reset();
                        }
                    }
                    break;
                // Pause after the attacker's retreat, then the battle ends and AutoTimer is reset
                // for the next pause.
                case ENEMYTURNSET.E_MES.POINT_CONBAT_NOTPLAYER_TETTAI_5_2:

                    GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                    if (GAMEDATA.E_TurnData.AutoTimer >= 0.50f)
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;

                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        atdata.Reset();
                        GAMEDATA.E_TurnData.AutoTimer = 0.0f;
                    }
                    break;
                // Pause after a capture. IsSkip_LEFT jumps past the 0.5 threshold at once, and
                // IsSkip makes AutoTimer accumulate three times as fast, so the pause takes a
                // third of the time.
                case ENEMYTURNSET.E_MES.SENKYO_NOTPLAYER_6_1:
                    if (GAMEDATA.E_TurnData.IsSkip_LEFT)
                        GAMEDATA.E_TurnData.AutoTimer = 0.510f;
                    else if (GAMEDATA.E_TurnData.IsSkip)
                        GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true) * 3.0f;
                    else
                        GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);

                    // The captured unit keeps SYUNSOKU as a chance to act again, otherwise it ends
                    // its turn.
                    if (GAMEDATA.E_TurnData.AutoTimer >= 0.5f)
                    {
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        if (GAMEDATA.P_Data[atdata.To_PointNum].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
                        {
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.Status = CardInfo.UnitStatus.NORMAL;
                            CL7G.MojiController.DeleteMoji(atdata.To_PointNum);
                        }
                        else
                        {
                            GAMEDATA.P_Data[atdata.To_PointNum].Card.IsTurnEnd = true;
                        }
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.NEXTTURN_6;
                        GAMEDATA.E_TurnData.IsLoop = true;
                        atdata.Reset();
                        GAMEDATA.E_TurnData.AutoTimer = 0.0f;
                    }
                    break;
                // Player-involved states do nothing without a click.
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_3:
                case ENEMYTURNSET.E_MES.UNIT_CONBAT_3_1:
                case ENEMYTURNSET.E_MES.UNIT_TETTAI_4:
                case ENEMYTURNSET.E_MES.POINT_COMBAT_5:
                case ENEMYTURNSET.E_MES.SENKYO_6:
                    break;
            }

        }

        /// <summary>
        /// Advances the walk. It returns to the player when the player's turn is still open,
        /// revisits a SYUNSOKU point once, moves to the next point, or moves to the next faction.
        /// When the index reaches the player, it checks for defeat or victory before CARDGET_7.
        /// </summary>
        public void NEXTTURN_6()
        {
            int curSeiryoku = GAMEDATA.E_TurnData.CurSeiryoku;
            int dokuritu = ConstParam.DOKURITU_SEIRYOKU_NUM;

            // IsMyTurnEnd is false only while the player's own turn is open, since Func_ML_MAIN
            // sets it before starting the turn-end walk. A sequence that started during the
            // player's turn therefore returns to ML_MAIN, increments Turn and leaves Mode ready at
            // ATTACK_3.
            if (!GAMEDATA.T_Data.IsMyTurnEnd)
            {
                GAMEDATA.CurSelectPoint = -1;
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_MAIN;
                GAMEDATA.Turn++;
                CL7G.SetGameMode(GAMEMODE.ML_MAIN);
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                GAMEDATA.E_TurnData.IsLoop = false;
                return;
            }

            // The extra visit does not advance CurPointListNum, and the unit's status is set to
            // NORMAL so that it does not loop a third time.
            if (GAMEDATA.E_TurnData.IsSyunsoku)
            {
                int pointnum = GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum[GAMEDATA.E_TurnData.CurPointListNum];
                GAMEDATA.P_Data[pointnum].Card.Status = CardInfo.UnitStatus.NORMAL;
                GAMEDATA.E_TurnData.IsSyunsoku = false;
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                GAMEDATA.E_TurnData.IsLoop = true;
                return;
            }
            // Points captured during this walk were appended to PointNum, so the count tested here
            // includes them.
            GAMEDATA.E_TurnData.CurPointListNum++;
            if (GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].PointNum.Count > GAMEDATA.E_TurnData.CurPointListNum)
            {
                GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                GAMEDATA.E_TurnData.IsLoop = true;
                return;
            }
            else
            {
                // The faction is finished: the point index, attack data and planning data are
                // reset for the next faction.
                GAMEDATA.E_TurnData.CurPointListNum = 0;
                GAMEDATA.E_TurnData.A_Data.Reset();
                if (GAMEDATA.E_TurnData.ThinkData != null) GAMEDATA.E_TurnData.ThinkData.End();

                // Faction indices wrap at SEIRYOKUNUM, so after the last index the round continues
                // at 0.
                GAMEDATA.E_TurnData.CurSeiryoku++;

                if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.SEIRYOKUNUM) GAMEDATA.E_TurnData.CurSeiryoku = 0;
                // Reaching the player's index ends the round. Mode is set to CARDGET_7, and with
                // IsLoop unchanged CARDGET_7 runs next in the same frame.
                if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
                {
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDGET_7;
                    // Checked before income and upkeep: a player with no points goes to GAMEOVER_9
                    // and one holding all POINTNUM points goes to ENDING_10.
                    if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count == 0)
                    {
                        GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                        GAMEDATA.E_TurnData.TimerForUnitGet = 0.0f;
                        GAMEDATA.E_TurnData.TempMessage = "";
                        GAMEDATA.E_TurnData.IsLoop = false;
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.GAMEOVER_9;
                    }
                    else if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count == ConstParam.POINTNUM)
                    {
                        // Sound played when the mode is set to ENDING_10.
                        CL7M.NextTurnSound.Play();
                        GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ENDING_10;
                    }
                    else return;
                }
                else
                {
                    // Any other faction starts its turn with GetData_0.
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.GETDATA_0;
                }
            }
        }

        /// <summary>
        /// Round upkeep for every point and faction: Diffence and HP regeneration, status rolls,
        /// unlocking unit types and levels, choosing an event, compacting the player's hand, income
        /// and new cards, and Hatten growth. Then it selects the first LastInfo_8 message.
        /// </summary>
        public void CARDGET_7()
        {
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // Diffence regenerates by 1 per round, and only on points that hold a unit.
                if (GAMEDATA.P_Data[i].Diffence != GAMEDATA.P_Data[i].Diffence_Max
                    && GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                    GAMEDATA.P_Data[i].Diffence++;
                if (GAMEDATA.P_Data[i].Card.Heal != 0
                    && GAMEDATA.P_Data[i].Card.HP < GAMEDATA.P_Data[i].Card.HP_Max)
                {
                    GAMEDATA.P_Data[i].Card.HP += GAMEDATA.P_Data[i].Card.Heal;
                }
                // Units with Kyousyuu roll each round between KYOUKOU and NORMAL. The roll is 0 to
                // 9, so Kyousyuu 3 gives KYOUKOU 3 times in 10. Units in other statuses, such as
                // KONRAN, are left as they are.
                if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO && GAMEDATA.P_Data[i].Card.Kyousyuu != 0)
                {
                    if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.NORMAL
                        || GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.KYOUKOU)
                    {
                        // The mark follows the status, set for KYOUKOU and removed for NORMAL.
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
                // This runs after the Kyousyuu roll, so a unit that just became KYOUKOU is not
                // made SYUNSOKU this round.
                if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                {
                    if (MD.GetInt(DDT.UNIT, (int)GAMEDATA.P_Data[i].Card.Type, (int)DUNIT.SYUNSOKU) == 1)
                        if (GAMEDATA.P_Data[i].Card.Status == CardInfo.UnitStatus.NORMAL)
                        {
                            GAMEDATA.P_Data[i].Card.Status = CardInfo.UnitStatus.SYUNSOKU;
                            CL7G.MojiController.SetMoji(2, i);
                        }
                }
            }

            // Each point not held by the independent faction unlocks up to three unit types listed
            // in its POINT columns 12 to 14 for its owner.
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                if (GAMEDATA.P_Data[i].Syozoku != ConstParam.DOKURITU_SEIRYOKU_NUM)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        int unitType = MD.GetInt(DDT.POINT, i, 12 + j);
                        if (unitType != -1)
                        {
                            // Only for the player: -1 becomes 0, meaning unlocked but not yet
                            // announced. LastInfo_8 announces the 0 entries and then sets them to
                            // 1.
                            if (GAMEDATA.P_Data[i].Syozoku == GAMEDATA.PlayerSyozoku)
                                if (GAMEDATA.IsUnitKoyou[unitType] == -1)
                                    GAMEDATA.IsUnitKoyou[unitType] = 0;


                            // Any owner gets level 1 for a listed type it had at level 0.
                            if (GAMEDATA.S_Data[GAMEDATA.P_Data[i].Syozoku].UnitLevel[unitType] == 0)
                                GAMEDATA.S_Data[GAMEDATA.P_Data[i].Syozoku].UnitLevel[unitType] = 1;
                        }
                    }
                }
            }

            // Event threshold: setrate is points per event slot, and the player's point count
            // divided by it gives the highest event index allowed.
            int maxpoint_num = MD.GetDataNum(DDT.POINT);
            int maxevent_num = MD.GetDataNum(DDT.EVENT);
            // Example: 60 points and 5 events give setrate 10. A player holding 23 points gets
            // setpoint 2, so events 0 to 2 are considered.
            float setrate = (float)maxpoint_num / (maxevent_num + 1);
            int setpoint = (int)(GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count / setrate);

            for (int i = 0; i < maxevent_num; i++)
            {
                // The loop keeps overwriting SetEventNum, so the highest index up to setpoint that
                // is not yet ended wins. If 0 is ended and 1 and 2 are not, 2 is chosen. With none
                // available, SetEventNum keeps its earlier value.
                if (i > setpoint) break;
                if (!GAMEDATA.IsEventEnd[i])
                {
                    GAMEDATA.E_TurnData.SetEventNum = i;
                }
            }

            // Compacts the player's hand toward the front, keeping card order: [A, -, B, -, C]
            // becomes [A, B, C, -, -].
            CardInfo[] c_data = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data;
            for (int i = 1; i < ConstParam.CARD_MAX; i++)
            {
                for (int j = 0; j < i; j++)
                {
                    if (c_data[j].Type == CARDTYPE.NO)
                    {
                        c_data[j].SetData(c_data[i]);
                        c_data[i].Type = CARDTYPE.NO;
                        break;
                    }
                }
            }

            // Only factions other than the independent one that still hold points gain income and
            // cards.
            for (int cur_seiryoku = 0; cur_seiryoku < ConstParam.SEIRYOKUNUM; cur_seiryoku++)
            {
                if (cur_seiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM || GAMEDATA.S_Data[cur_seiryoku].PointNum.Count == 0) continue;
                else CardGet_ForCARDGET_7(cur_seiryoku);
            }

            // Every point with a unit grows its Hatten. A point at full Diffence grows three times
            // as fast.
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
                {
                    int rate = 1;
                    if (GAMEDATA.P_Data[i].Diffence == GAMEDATA.P_Data[i].Diffence_Max)
                        rate = 3;
                    this.CalcNaiseiUp_ForCARDGET_7(i, rate, GAMEDATA.P_Data[i].Card.Type);
                }
            }

            // NAISEI_KEKKA_3 is the default first message. It is replaced below by GETUNIT_1 when
            // there is a unit to announce, or by EVENT_2 when an event was chosen.
            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.LASTINFO_8;
            GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.NAISEI_KEKKA_3;
            bool unitflag = false;
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                // Any unlocked-but-unannounced type, or any pending UnitLevelUp entry, starts with
                // the unit announcements and ML_NEWUNIT.
                if (GAMEDATA.IsUnitKoyou[i] == 0 || GAMEDATA.E_TurnData.UnitLevelUp.Count != 0)
                {
                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.GETUNIT_1;
                    GAMEDATA.E_TurnData.TimerForUnitGet = 0.0f;
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NEWUNIT;
                    unitflag = true;
                }
            }
            if (unitflag)
                CL7M.UnitGetSound.Play();

            // An event waits until the unit announcements are done, at which point LastInfo_8
            // hands over to it.
            if (GAMEDATA.E_TurnData.NextGameMode != GAMEMODE.ML_NEWUNIT)
            {
                if (GAMEDATA.E_TurnData.SetEventNum != -1)
                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.EVENT_2;
            }
        }
        /// <summary>
        /// End-of-round message sequence. It steps through L_MES values GETUNIT_1, EVENT_2,
        /// NAISEI_KEKKA_3, NEXTYOURTURN_4 and YOURTURN_5 on left clicks, and YOURTURN_5 restores
        /// the player's turn state. It runs once per frame with IsLoop false.
        /// </summary>
        public void LastInfo_8()
        {
            GAMEDATA.E_TurnData.IsLoop = false;
            int unit_for_mes = -1;

            // The mode is chosen from the state at the start of each frame. Clicks below may
            // change the state, and the new mode follows on the next frame.
            if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.GETUNIT_1)
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NEWUNIT;
            else if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.EVENT_2
                && GAMEDATA.E_TurnData.SetEventNum != -1)
            {
                // An event starts as soon as this state is reached: the music is set, the event is
                // marked ended, SetEventNum is cleared and the mode changes at once.
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.EV_MAIN;
                GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3",true);
                GAMEDATA.E_TurnData.EventTex_Init = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)DEVENT.START_TEX);
                GAMEDATA.E_TurnData.NumEventGraph = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)DEVENT.GRA_NUM);
                GAMEDATA.IsEventEnd[GAMEDATA.E_TurnData.SetEventNum] = true;
                GAMEDATA.E_TurnData.SetEventNum = -1;
                CL7G.SetGameMode(GAMEDATA.E_TurnData.NextGameMode);
                return;
            }
            else if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.EVENT_2
                && GAMEDATA.E_TurnData.SetEventNum == -1)
            {
                // EVENT_2 with no event chosen falls through to the table.
                GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.NAISEI_KEKKA_3;
            }
            else if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.NAISEI_KEKKA_3)
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NAISEIKEKKA;
            else
                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;

            // Builds the text for the current state every frame.
            switch (GAMEDATA.E_TurnData.CurLastMessageSyoriNum)
            {
                case ENEMYTURNSET.L_MES.GETUNIT_1:
                    // TimerForUnitGet is capped at 3. The click handler requires it to be at least
                    // 2 before an announcement can be dismissed.
                    GAMEDATA.E_TurnData.TimerForUnitGet += (float)GV.P_System.GetDeltaTime(false);
                    if (GAMEDATA.E_TurnData.TimerForUnitGet >= 3.0f)
                        GAMEDATA.E_TurnData.TimerForUnitGet = 3.0f;

                    // The first unlocked-but-unannounced type is announced first, before any
                    // level-ups.
                    for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
                    {
                        if (GAMEDATA.IsUnitKoyou[i] == 0)
                        {
                            unit_for_mes = i;
                            break;
                        }
                    }
                    if (unit_for_mes != -1)
                    {
                        int pointNum = -1;
                        // Names the first point whose UNIT_1 column lists that type.
                        for (int i = 0; i < ConstParam.POINTNUM; i++)
                        {
                            if (MD.GetInt(DDT.POINT, i, (int)DPOINT.UNIT_1) == unit_for_mes)
                            {
                                pointNum = i;
                                break;
                            }
                        }

                        GAMEDATA.E_TurnData.Message = "「" + MD.GetName(DDT.POINT, pointNum) + "」の占拠により\n"
                                                + MD.GetName(DDT.UNIT, unit_for_mes) + "が雇用可能になりました！";
                    }
                    else
                    {
                        // Level-up messages come in order from the head of UnitLevelUp, with only
                        // the stats that changed between the before and after entries.
                        int levelup_lvel = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].UnitLevel[GAMEDATA.E_TurnData.UnitLevelUp[0]];
                        GAMEDATA.E_TurnData.Message = MD.GetName(DDT.UNIT, GAMEDATA.E_TurnData.UnitLevelUp[0]) + "のレベルが"
                                                    + levelup_lvel.ToString() + "に上昇しました！\n";
                        if (GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].HP != GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].HP)
                            GAMEDATA.E_TurnData.Message += ("HP:" + GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].HP + "→" + GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].HP + " ");
                        if (GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].Attack != GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].Attack)
                            GAMEDATA.E_TurnData.Message += ("攻撃:" + GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].Attack + "→" + GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].Attack + " ");
                        if (GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].Deffence != GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].Deffence)
                            GAMEDATA.E_TurnData.Message += ("防御:" + GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].Deffence + "→" + GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].Deffence + " ");
                        if (GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].Heal != GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].Heal)
                            GAMEDATA.E_TurnData.Message += ("治癒:" + GAMEDATA.E_TurnData.UnitLevelUpStatus_Before[0].Heal + "→" + GAMEDATA.E_TurnData.UnitLevelUpStatus_After[0].Heal + " ");
                    }
                    break;
                // Rebuilds the four table columns. Each starts with a line break so that the rows
                // sit below the header Text draws above them.
                case ENEMYTURNSET.L_MES.NAISEI_KEKKA_3:
                    GAMEDATA.E_TurnData.Message = "";
                    for (int i = 0; i < GAMEDATA.E_TurnData.NaiseiKekkaMessage.Length; i++) GAMEDATA.E_TurnData.NaiseiKekkaMessage[i] = "";
                    GAMEDATA.E_TurnData.NaiseiKekkaMessage[0] = "\n";
                    GAMEDATA.E_TurnData.NaiseiKekkaMessage[1] = "\n";
                    GAMEDATA.E_TurnData.NaiseiKekkaMessage[2] = "\n";
                    GAMEDATA.E_TurnData.NaiseiKekkaMessage[3] = " \n";

                    int uptemp = 0;
                    for (int i = 0; i < 16; i++)
                    {
                        // Factions with no points have Sisan and income zeroed before being
                        // listed.
                        if (GAMEDATA.S_Data[i].PointNum.Count == 0)
                        {
                            GAMEDATA.S_Data[i].SisanPerTurn = 0;
                            GAMEDATA.S_Data[i].Sisan = 0;
                        }
                        GAMEDATA.E_TurnData.NaiseiKekkaMessage[0] += (MD.GetName(DDT.SEIRYOKU, i) + "\n");
                        // Each column shows the current value and the change since the B_ values.
                        // Zero or a gain gets a plus sign, and a loss shows its own minus: 12
                        // against 10 gives "12(+2)", 8 against 10 gives "8(-2)".
                        uptemp = GAMEDATA.S_Data[i].PointNum.Count - GAMEDATA.S_Data[i].B_PointNum;
                        if (uptemp >= 0) GAMEDATA.E_TurnData.NaiseiKekkaMessage[1] += (GAMEDATA.S_Data[i].PointNum.Count + "(+" + uptemp + ")" + "\n");
                        else GAMEDATA.E_TurnData.NaiseiKekkaMessage[1] += (GAMEDATA.S_Data[i].PointNum.Count + "(" + uptemp + ")" + "\n");
                        uptemp = GAMEDATA.S_Data[i].SisanPerTurn - GAMEDATA.S_Data[i].B_SisanPerTurn;
                        if (uptemp >= 0) GAMEDATA.E_TurnData.NaiseiKekkaMessage[2] += (GAMEDATA.S_Data[i].SisanPerTurn + "(+" + uptemp + ")" + "\n");
                        else GAMEDATA.E_TurnData.NaiseiKekkaMessage[2] += (GAMEDATA.S_Data[i].SisanPerTurn + "(" + uptemp + ")" + "\n");
                        uptemp = GAMEDATA.S_Data[i].Sisan - GAMEDATA.S_Data[i].B_Sisan;
                        if (uptemp >= 0) GAMEDATA.E_TurnData.NaiseiKekkaMessage[3] += (GAMEDATA.S_Data[i].Sisan + "(+" + uptemp + ")" + "\n");
                        else GAMEDATA.E_TurnData.NaiseiKekkaMessage[3] += (GAMEDATA.S_Data[i].Sisan + "(" + uptemp + ")" + "\n");
                    }

                    break;
                // Text shown when the state reaches NEXTYOURTURN_4.
                case ENEMYTURNSET.L_MES.NEXTYOURTURN_4:
                    GAMEDATA.E_TurnData.Message = "あなたのターンです。";
                    break;
            }

            // A left click advances the sequence or, during GETUNIT_1, dismisses the current
            // announcement.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                // An announcement cannot be dismissed until TimerForUnitGet reaches 2.
                if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.GETUNIT_1
                    && GAMEDATA.E_TurnData.TimerForUnitGet < 2.0f) return;
                if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum == ENEMYTURNSET.L_MES.GETUNIT_1)
                {
                    // Set to -1, so the next announcement needs 3 of accumulated GetDeltaTime
                    // (from -1 up to 2) before a click counts.
                    GAMEDATA.E_TurnData.TimerForUnitGet = -1.0f;
                    if (unit_for_mes != -1)
                    {
                        // Marks the announced type so that it is not shown again. If another type
                        // is still at 0, the loop breaks and the state stays GETUNIT_1 for that
                        // one.
                        GAMEDATA.IsUnitKoyou[unit_for_mes] = 1;
                        // The handover runs only when the last type index is reached without
                        // finding a 0 and no level-ups are pending. It then starts the chosen
                        // event, or falls back to the table.
                        for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
                        {
                            if (GAMEDATA.IsUnitKoyou[i] == 0) break;
                            if (i == MD.GetDataNum(DDT.UNIT) - 1)
                            {
                                if (GAMEDATA.E_TurnData.UnitLevelUp.Count != 0) break;

                                if (GAMEDATA.E_TurnData.SetEventNum != -1)
                                {
                                    GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3",true);
                                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.EVENT_2;
                                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.EV_MAIN;
                                    GAMEDATA.E_TurnData.EventTex_Init = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)DEVENT.START_TEX);
                                    GAMEDATA.E_TurnData.NumEventGraph = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)DEVENT.GRA_NUM);
                                    GAMEDATA.IsEventEnd[GAMEDATA.E_TurnData.SetEventNum] = true;
                                    GAMEDATA.E_TurnData.SetEventNum = -1;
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
                        // The three level-up lists are kept in step and consumed together from the
                        // front.
                        GAMEDATA.E_TurnData.UnitLevelUp.RemoveAt(0);
                        GAMEDATA.E_TurnData.UnitLevelUpStatus_Before.RemoveAt(0);
                        GAMEDATA.E_TurnData.UnitLevelUpStatus_After.RemoveAt(0);

                        if (GAMEDATA.E_TurnData.UnitLevelUp.Count == 0)
                        {
                            if (GAMEDATA.E_TurnData.SetEventNum != -1)
                            {
                                GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3",true);
                                GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.EVENT_2;
                                GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.EV_MAIN;
                                GAMEDATA.E_TurnData.EventTex_Init = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)DEVENT.START_TEX);
                                GAMEDATA.E_TurnData.NumEventGraph = MD.GetInt(DDT.EVENT, GAMEDATA.E_TurnData.SetEventNum, (int)DEVENT.GRA_NUM);
                                GAMEDATA.IsEventEnd[GAMEDATA.E_TurnData.SetEventNum] = true;
                                GAMEDATA.E_TurnData.SetEventNum = -1;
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
                    // Outside GETUNIT_1, each click plays the turn sound (except when leaving
                    // NEXTYOURTURN_4) and moves to the next numeric L_MES value, so the
                    // declaration order of L_MES is the order of the messages.
                    if (GAMEDATA.E_TurnData.CurLastMessageSyoriNum != ENEMYTURNSET.L_MES.NEXTYOURTURN_4)
                        CL7M.NextTurnSound.Play();

                    // Example: NAISEI_KEKKA_3 becomes NEXTYOURTURN_4 and the one after that
                    // becomes YOURTURN_5.
                    GAMEDATA.E_TurnData.CurLastMessageSyoriNum = (ENEMYTURNSET.L_MES)((int)GAMEDATA.E_TurnData.CurLastMessageSyoriNum + 1);
                }

                switch (GAMEDATA.E_TurnData.CurLastMessageSyoriNum)
                {
                    case ENEMYTURNSET.L_MES.GETUNIT_1:
                    case ENEMYTURNSET.L_MES.EVENT_2:
                        break;
                    case ENEMYTURNSET.L_MES.NAISEI_KEKKA_3:
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NAISEIKEKKA;
                        break;
                    case ENEMYTURNSET.L_MES.NEXTYOURTURN_4:
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                        break;
                    // Restores everything the player's turn needs. Mode is left as it is because
                    // Func_ML_MAIN sets it to ATTACK_3 when the player next ends a turn.
                    case ENEMYTURNSET.L_MES.YOURTURN_5:
                        // Resetting the state and CurMessageSyoriNum makes the next round and the
                        // next battle start from their first message.
                        GAMEDATA.E_TurnData.CurLastMessageSyoriNum = ENEMYTURNSET.L_MES.GETUNIT_1;
                        GAMEDATA.E_TurnData.CurMessageSyoriNum = ENEMYTURNSET.E_MES.ATTACK_0;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_MAIN;
                        GAMEDATA.Turn++;
                        GAMEDATA.E_TurnData.IsSkip = false;
                        GAMEDATA.E_TurnData.NaiseiUpPoint.Clear();

                        // IsUnitSet and IsMyTurnEnd are cleared, the selection is removed and the
                        // player's units get a fresh turn.
                        GAMEDATA.T_Data.IsUnitSet = false;
                        GAMEDATA.T_Data.IsMyTurnEnd = false;
                        GAMEDATA.CurSelectPoint = -1;
                        for (int j = 0; j < GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count; j++)
                        {
                            int pointnum = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum[j];
                            if (GAMEDATA.P_Data[pointnum].Card.Type != CARDTYPE.NO) GAMEDATA.P_Data[pointnum].Card.IsTurnEnd = false;
                        }
                        GAMEDATA.CurSelectPoint = -1;
                        break;
                }
            }
        }

        /// <summary>
        /// Game-over sequence: a wait, then two messages dismissed by click, then back to SL_MAIN.
        /// </summary>
        public void GameOver_9()
        {
            GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
            GAMEDATA.E_TurnData.IsLoop = false;

            switch (GAMEDATA.E_TurnData.CurGameOverSyoriNum)
            {
                // Keeps ML_NOTMYTURN for about 1 unit of GetDeltaTime before the first message,
                // and ignores clicks meanwhile.
                case ENEMYTURNSET.GO_MES.WAIT_0:
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN;
                    GAMEDATA.E_TurnData.TimerForUnitGet += (float)GV.P_System.GetDeltaTime(true);
                    if (GAMEDATA.E_TurnData.TimerForUnitGet >= 1.0f)
                    {
                        GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.MES_1;
                        GAMEDATA.E_TurnData.TimerForUnitGet = -1.0f;
                        return;
                    }
                    break;
                case ENEMYTURNSET.GO_MES.MES_1:
                    GAMEDATA.E_TurnData.Message = MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku) + "は全ての占拠地を失った！";
                    break;
                case ENEMYTURNSET.GO_MES.GAMEOVER_2:
                    GAMEDATA.E_TurnData.Message = "\n                \u3000\u3000\u3000\u3000   Game Over";
                    break;
                default:
                    MessageBox.Show("実装されていない処理番号です：GameOver_9()");
                    break;
            }
            // Each click advances to the next GO_MES value. Reaching LAST_3 resets the sequence to
            // WAIT_0 and leaves to SL_MAIN.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT && GAMEDATA.E_TurnData.CurGameOverSyoriNum != ENEMYTURNSET.GO_MES.WAIT_0)
            {
                GAMEDATA.E_TurnData.CurGameOverSyoriNum++;
                // SelectMainIF button 1 is set to NOUSE_0 on leaving, as in GameClear_10.
                if (GAMEDATA.E_TurnData.CurGameOverSyoriNum == ENEMYTURNSET.GO_MES.LAST_3)
                {
                    GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.SL_MAIN;
                    CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                }
            }
        }

        /// <summary>
        /// Victory sequence. It sets IsCrear, shows two clicked messages, then runs timed credits
        /// in ED_LAST before returning to SL_MAIN.
        /// </summary>
        public void GameClear_10()
        {
            GAMEDATA.IsCrear = true;
            // The state picks the mode: up to MES_2 it is a message in ML_NOTMYTURN_M, and after
            // that ED_LAST.
            if (GAMEDATA.E_TurnData.CurEndingSyoriNum <= ENEMYTURNSET.Ending_MES.MES_2) GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ML_NOTMYTURN_M;
            else GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.ED_LAST;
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
                // Clicks only increment the state while it is at most MES_2. Reaching ENDING_3
                // sets alpha 255 on EndingIF's first texture.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                {
                    if (GAMEDATA.E_TurnData.CurEndingSyoriNum <= ENEMYTURNSET.Ending_MES.MES_2)
                        GAMEDATA.E_TurnData.CurEndingSyoriNum++;
                    if (GAMEDATA.E_TurnData.CurEndingSyoriNum == ENEMYTURNSET.Ending_MES.LAST_4)
                    {
                        GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                        GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.SL_MAIN;
                        CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                    }
                    else if (GAMEDATA.E_TurnData.CurEndingSyoriNum == ENEMYTURNSET.Ending_MES.ENDING_3)
                    {
                        CL7GG.EndingIF.Tex[0].ChangeAlpha(255);
                    }
                }
            }
            else
            {
                // Credits timeline by AutoTimer: blank up to 2, then four windows of 4 each (2–6,
                // 6–10, 10–14, 14–18), then return to SL_MAIN.
                float timer = 0.0f;
                GAMEDATA.E_TurnData.AutoTimer += (float)GV.P_System.GetDeltaTime(true);
                // The first 2 units show nothing.
                if (GAMEDATA.E_TurnData.AutoTimer <= 2.0f)
                {
                    GAMEDATA.E_TurnData.Message = "";
                }
                else if (GAMEDATA.E_TurnData.AutoTimer <= 6.0f)
                {
                    // timer is the time within the window: each window fades in during its first
                    // unit, holds, and fades out from its third unit on.
                    timer = GAMEDATA.E_TurnData.AutoTimer - 2.0f;
                    if (timer <= 1.0f)
                    {
                        // The alpha grows by an amount that rises with timer on every frame, so
                        // the fade speed depends on the frame rate: at timer 0.5 each frame adds
                        // (int)12.75 = 12. It is clamped at 255.
                        GAMEDATA.E_TurnData.EndingMojiAlpha += (int)(255.0f / 10.0f * timer);
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha >= 255) GAMEDATA.E_TurnData.EndingMojiAlpha = 255;
                    }
                    else if (timer >= 3.0f)
                    {
                        // Fade-out mirrors the fade-in, measured from timer 3, and is clamped at
                        // 0.
                        GAMEDATA.E_TurnData.EndingMojiAlpha -= (int)(255.0f / 10.0f * (timer - 3.0f));
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha <= 0) GAMEDATA.E_TurnData.EndingMojiAlpha = 0;
                    }
                    GAMEDATA.E_TurnData.Message = "       企画・作成\n\n          Melvotor";
                }
                else if (GAMEDATA.E_TurnData.AutoTimer <= 10.0f)
                {
                    timer = GAMEDATA.E_TurnData.AutoTimer - 6.0f;
                    if (timer <= 1.0f)
                    {
                        GAMEDATA.E_TurnData.EndingMojiAlpha += (int)(255.0f / 10.0f * timer);
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha >= 255) GAMEDATA.E_TurnData.EndingMojiAlpha = 255;
                    }
                    else if (timer >= 3.0f)
                    {
                        GAMEDATA.E_TurnData.EndingMojiAlpha -= (int)(255.0f / 10.0f * (timer - 3.0f));
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha <= 0) GAMEDATA.E_TurnData.EndingMojiAlpha = 0;
                    }
                    GAMEDATA.E_TurnData.Message = "      テストプレイ\n\n         Melvotor";
                }
                else if (GAMEDATA.E_TurnData.AutoTimer <= 14.0f)
                {
                    timer = GAMEDATA.E_TurnData.AutoTimer - 10.0f;
                    if (timer <= 1.0f)
                    {
                        GAMEDATA.E_TurnData.EndingMojiAlpha += (int)(255.0f / 10.0f * timer);
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha >= 255) GAMEDATA.E_TurnData.EndingMojiAlpha = 255;
                    }
                    else if (timer >= 3.0f)
                    {
                        GAMEDATA.E_TurnData.EndingMojiAlpha -= (int)(255.0f / 10.0f * (timer - 3.0f));
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha <= 0) GAMEDATA.E_TurnData.EndingMojiAlpha = 0;
                    }
                    GAMEDATA.E_TurnData.Message = "    音楽・効果音素材\n\n    甘茶の音楽工房 様\n        魔王魂 様";
                }
                else if (GAMEDATA.E_TurnData.AutoTimer <= 18.0f)
                {
                    timer = GAMEDATA.E_TurnData.AutoTimer - 14.0f;
                    if (timer <= 1.0f)
                    {
                        GAMEDATA.E_TurnData.EndingMojiAlpha += (int)(255.0f / 10.0f * timer);
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha >= 255) GAMEDATA.E_TurnData.EndingMojiAlpha = 255;
                    }
                    else if (timer >= 3.0f)
                    {
                        GAMEDATA.E_TurnData.EndingMojiAlpha -= (int)(255.0f / 10.0f * (timer - 3.0f));
                        if (GAMEDATA.E_TurnData.EndingMojiAlpha <= 0) GAMEDATA.E_TurnData.EndingMojiAlpha = 0;
                    }
                    GAMEDATA.E_TurnData.Message = "\n\nThank You For Playing!";
                }
                else
                {
                    // After 18 units the music call is made with false, the ending states and
                    // AutoTimer are reset, and the mode goes to SL_MAIN.
                    GV.VARIABLE.MControl.SetDataAndPlay("data/sound/game_maoudamashii_8_orgel03.mp3",false);
                    GAMEDATA.E_TurnData.CurEndingSyoriNum = ENEMYTURNSET.Ending_MES.MES_1;
                    GAMEDATA.E_TurnData.AutoTimer = 0.0f;
                    GAMEDATA.E_TurnData.CurGameOverSyoriNum = ENEMYTURNSET.GO_MES.WAIT_0;
                    GAMEDATA.E_TurnData.NextGameMode = GAMEMODE.SL_MAIN;
                    CL7GG.SelectMainIF.Button[1].SetButtonStatus(JalvirixButton.ButtonStatus.NOUSE_0);
                }

            }
        }

        /// <summary>
        /// Waits through the placement phases one frame at a time: scroll to the target, wait for
        /// the highlight, place the unit, fade it in. The independent faction places all its queued
        /// units at once, while other factions place the queue's head and come back through
        /// CARDSET_2 for the rest.
        /// </summary>
        public void WaitForUnitSet_11()
        {
            GAMEDATA.E_TurnData.IsLoop = false;
            // The independent faction uses the paired Dokuritu lists filled by
            // THINK_1_DokurituSeiryoku rather than the card queues.
            if (GAMEDATA.E_TurnData.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU_NUM)
            {
                switch (GAMEDATA.E_TurnData.CurUnitSetSyoriNum)
                {
                    // Same 40-pixel step and X-only arrival test as ATTACK_EFFECT_4, but MoveData
                    // is clamped after every step.
                    case ENEMYTURNSET.UnitSet_MES.MAPMOVE_0:
                        Vector2 vec = Vector2.Empty;
                        Point buf = GAMEDATA.E_TurnData.GetMoveToData();
                        vec.X = buf.X - GAMEDATA.MoveData.X;
                        vec.Y = buf.Y - GAMEDATA.MoveData.Y;
                        int oldX = GAMEDATA.MoveData.X - buf.X;

                        float length = (float)Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y);
                        if (length != 0f)
                        {
                            vec.X /= length;
                            vec.Y /= length;
                            GAMEDATA.MoveData.X += (int)(vec.X * 40.0f);
                            GAMEDATA.MoveData.Y += (int)(vec.Y * 40.0f);
                            // Clamping each step keeps MoveData inside the map at every frame.
                            if (GAMEDATA.MoveData.X >= 0)
                            {
                                GAMEDATA.MoveData.X = 0;
                            }
                            if (GAMEDATA.MoveData.Y >= 0)
                            {
                                GAMEDATA.MoveData.Y = 0;
                            }
                            if (GAMEDATA.MoveData.X <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH)
                            {
                                GAMEDATA.MoveData.X = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH;
                            }
                            if (GAMEDATA.MoveData.Y <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT)
                            {
                                GAMEDATA.MoveData.Y = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT;
                            }
                        }
                        else
                        {
                            GAMEDATA.MoveData.X = buf.X;
                            if (GAMEDATA.MoveData.X >= 0) GAMEDATA.MoveData.X = 0;
                        }

                        int nowX = GAMEDATA.MoveData.X - buf.X;
                        // Arrival starts the highlight phase.
                        if (nowX == 0 || (nowX < 0 && oldX > 0) || (nowX > 0 && oldX < 0))
                        {
                            GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.POINTBLINK_1;
                        }
                        break;
                    // Waits for WakuTimer_Count to reach 2, then places every queued independent
                    // unit on its paired point, already turn-ended so it will not attack this
                    // turn.
                    case ENEMYTURNSET.UnitSet_MES.POINTBLINK_1:
                        if (this.PointController.WakuTimer_Count >= 2)
                        {
                            // Index i of Dokuritu_UnitType goes onto index i of
                            // Dokuritu_UnitSetPointNum.
                            for (int i = 0; i < GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum.Count; i++)
                            {
                                GAMEDATA.P_Data[GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum[i]].Card.SetData(GAMEDATA.E_TurnData.Dokuritu_UnitType[i]);
                                GAMEDATA.P_Data[GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum[i]].Card.IsTurnEnd = true;

                                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2;

                                CL7G.MojiController.DeleteMoji(GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum[i]);
                            }
                        }
                        break;
                    // Fade-in: UnitSetAlpha grows by 300 per unit of GetDeltaTime(false) and
                    // reaches 255 after 0.85 units. Then the queues are cleared and the faction
                    // moves on to attacking.
                    case ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2:
                        GAMEDATA.E_TurnData.UnitSetAlpha += (float)GV.P_System.GetDeltaTime(false) * 300.0f;
                        if (GAMEDATA.E_TurnData.UnitSetAlpha >= 255.0f)
                        {
                            GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                            GAMEDATA.E_TurnData.UnitSetAlpha = 0.0f;
                            this.PointController.WakuTimer_Count = 0;
                            GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.MAPMOVE_0;
                            GAMEDATA.E_TurnData.Dokuritu_UnitSetPointNum.Clear();
                            GAMEDATA.E_TurnData.Dokuritu_UnitType.Clear();
                        }
                        break;
                    default:
                        MessageBox.Show("実装されていない処理です：WaitForUnitSet_11()");
                        break;
                }

            }
            else
            {
                // Other factions, including the player's placement started from Func_ML_SENTAKU:
                // the same scroll, then one placement from the head of DoubleSetCardNum and
                // DoubleSetCardPointNum.
                switch (GAMEDATA.E_TurnData.CurUnitSetSyoriNum)
                {
                    case ENEMYTURNSET.UnitSet_MES.MAPMOVE_0:

                        Vector2 vec = Vector2.Empty;
                        Point buf = GAMEDATA.E_TurnData.GetMoveToData();
                        vec.X = buf.X - GAMEDATA.MoveData.X;
                        vec.Y = buf.Y - GAMEDATA.MoveData.Y;

                        int oldX = GAMEDATA.MoveData.X - buf.X;
                        float length = (float)Math.Sqrt(vec.X * vec.X + vec.Y * vec.Y);
                        if (length != 0f)
                        {
                            vec.X /= length;
                            vec.Y /= length;
                            GAMEDATA.MoveData.X += (int)(vec.X * 40.0f);
                            GAMEDATA.MoveData.Y += (int)(vec.Y * 40.0f);
                            if (GAMEDATA.MoveData.X >= 0)
                            {
                                GAMEDATA.MoveData.X = 0;
                            }
                            if (GAMEDATA.MoveData.Y >= 0)
                            {
                                GAMEDATA.MoveData.Y = 0;
                            }
                            if (GAMEDATA.MoveData.X <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH)
                            {
                                GAMEDATA.MoveData.X = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH;
                            }
                            if (GAMEDATA.MoveData.Y <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT)
                            {
                                GAMEDATA.MoveData.Y = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT;
                            }
                        }
                        else
                        {
                            GAMEDATA.MoveData.X = buf.X;
                            if (GAMEDATA.MoveData.X >= 0) GAMEDATA.MoveData.X = 0;
                        }

                        int nowX = GAMEDATA.MoveData.X - buf.X;
                        if (nowX == 0 || (nowX < 0 && oldX > 0) || (nowX > 0 && oldX < 0))
                        {
                            GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.POINTBLINK_1;
                        }
                        break;
                    // Once WakuTimer_Count reaches 2, the head card is either placed (replacing
                    // any unit) or stacked onto a unit of the same type, and its cost is deducted
                    // now.
                    case ENEMYTURNSET.UnitSet_MES.POINTBLINK_1:
                        if (this.PointController.WakuTimer_Count >= 2)
                        {

                            // nowpoint holds the head point of the queue.
                            int nowpoint = GAMEDATA.E_TurnData.DoubleSetCardPointNum[0];
                            CardInfo doublecardsave = null;
                            // A copy of the unit currently on the point is kept, so a replaced
                            // unit can be returned to the hand.
                            if (GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.Type != CARDTYPE.NO)
                            {
                                doublecardsave = new CardInfo();
                                doublecardsave.SetData(GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card);
                            }
                            // A queued card of the same type as the unit on the point means
                            // stacking, not replacing.
                            if (GAMEDATA.E_TurnData.DoubleSetCardNum[0].Type == GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.Type)
                                GAMEDATA.IsUnitDoubleSet = true;
                            // Replacement: the card is placed already turn-ended, and its cost
                            // leaves Sisan.
                            if (!GAMEDATA.IsUnitDoubleSet)
                            {
                                GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.SetData(GAMEDATA.E_TurnData.DoubleSetCardNum[0]);
                                GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.IsTurnEnd = true;
                                GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan -= GAMEDATA.E_TurnData.DoubleSetCardNum[0].Cost;

                                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2;

                                // The queued entry is the hand's own CardInfo object. An empty
                                // point empties that hand slot; otherwise the slot receives the
                                // replaced unit.
                                if (doublecardsave == null)
                                    GAMEDATA.E_TurnData.DoubleSetCardNum[0].Type = CARDTYPE.NO;
                                else
                                {
                                    // The returned unit's cost is a third of its type's COST
                                    // column, truncated: 90 gives 30 and 100 gives 33.
                                    doublecardsave.Cost = (int)(MD.GetInt(DDT.UNIT, (int)doublecardsave.Type, (int)DUNIT.COST) * 0.3334f);
                                    GAMEDATA.E_TurnData.DoubleSetCardNum[0].SetData(doublecardsave);
                                }
                            }
                            else
                            {
                                // Stacking: the card's HP is added to the existing unit and capped
                                // at maxhp, which is derived from HP_Max and the unit's ISKIHON
                                // column. BonusCalc runs afterwards.
                                GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.HP += GAMEDATA.E_TurnData.DoubleSetCardNum[0].HP;
                                int maxhp = GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.HP_Max * 2;
                                if (MD.GetInt(DDT.UNIT, (int)GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.Type, (int)DUNIT.ISKIHON) == 0)
                                    maxhp *= GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.HP_Max * 10;


                                if (GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.HP >= maxhp)
                                    GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.HP = maxhp;

                                GAMEDATA.P_Data[GAMEDATA.E_TurnData.DoubleSetCardPointNum[0]].Card.BonusCalc();
                                GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].Sisan -= GAMEDATA.E_TurnData.DoubleSetCardNum[0].Cost;
                                // The stacked card leaves the hand through its cardnum, the slot
                                // index THINK_1 wrote.
                                GAMEDATA.S_Data[GAMEDATA.E_TurnData.CurSeiryoku].C_Data[GAMEDATA.E_TurnData.DoubleSetCardNum[0].cardnum].Type = CARDTYPE.NO;
                                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2;
                            }
                            CL7G.MojiController.DeleteMoji(GAMEDATA.E_TurnData.SetCardPointNum);
                        }
                        break;
                    // Fade-in at 300 per unit of GetDeltaTime(false). Afterwards the player
                    // returns to ML_MAIN, while other factions pop the head of the queue and
                    // continue.
                    case ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2:
                        int seiryoku = GAMEDATA.E_TurnData.CurSeiryoku;
                        GAMEDATA.E_TurnData.UnitSetAlpha += (float)GV.P_System.GetDeltaTime(false) * 300.0f;
                        if (GAMEDATA.E_TurnData.UnitSetAlpha >= 255.0f)
                        {
                            // The player's queues are cleared along with the selection. Only a
                            // non-stacking placement sets IsUnitSet; a stack just clears
                            // IsUnitDoubleSet.
                            if (GAMEDATA.E_TurnData.CurSeiryoku == GAMEDATA.PlayerSyozoku)
                            {
                                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.MAPMOVE_0;
                                GAMEDATA.CurSelectedCardNum = -1;
                                GAMEDATA.CurCardButtonStatus = -1;
                                GAMEDATA.E_TurnData.UnitSetAlpha = 0.0f;
                                GAMEDATA.E_TurnData.DoubleSetCardPointNum.Clear();
                                GAMEDATA.E_TurnData.DoubleSetCardNum.Clear();
                                CL7G.SetGameMode(GAMEMODE.ML_MAIN);

                                if (GAMEDATA.IsUnitDoubleSet == false) GAMEDATA.T_Data.IsUnitSet = true;
                                else GAMEDATA.IsUnitDoubleSet = false;
                                GAMEDATA.CurSelectPoint = -1;
                            }
                            else
                            {
                                // Another queued card sends the faction back through CARDSET_2 to
                                // scroll to the next point. An empty queue goes to attacking.
                                GAMEDATA.E_TurnData.DoubleSetCardPointNum.RemoveAt(0);
                                GAMEDATA.E_TurnData.DoubleSetCardNum.RemoveAt(0);
                                if (GAMEDATA.E_TurnData.DoubleSetCardNum.Count == 0)
                                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_3;
                                else
                                    GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;

                                GAMEDATA.E_TurnData.UnitSetAlpha = 0.0f;
                                this.PointController.WakuTimer_Count = 0;
                                GAMEDATA.E_TurnData.CurUnitSetSyoriNum = ENEMYTURNSET.UnitSet_MES.MAPMOVE_0;
                                GAMEDATA.IsUnitDoubleSet = false;
                            }
                        }
                        break;
                    default:
                        MessageBox.Show("実装されていない処理番号です：WaitForUnitSet_11()");
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the clamped map offset that centres the midpoint of two points at (300, 200):
        /// points at x 400 and 600 give -(1000)/2 + 300 = -200.
        /// </summary>
        public Point SetPoint_ForATTACK_3(int tar1, int tar2)
        {
            Point ret = Point.Empty;
            // Integer division truncates toward zero, so an odd sum of 1001 gives -500.
            ret.X = -(MD.GetInt(DDT.POINT, tar1, (int)DPOINT.X) + MD.GetInt(DDT.POINT, tar2, (int)DPOINT.X)) / 2 + 300;
            ret.Y = -(MD.GetInt(DDT.POINT, tar1, (int)DPOINT.Y) + MD.GetInt(DDT.POINT, tar2, (int)DPOINT.Y)) / 2 + 200;

            if (ret.X >= 0) ret.X = 0;
            if (ret.Y >= 0) ret.Y = 0;
            if (ret.X <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH)
                ret.X = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH;
            if (ret.Y <= -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT)
                ret.Y = -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT;
            return ret;
        }

        // For Card Get Func
        public void CardGet_ForCARDGET_7(int seiryoku)
        {
            // Income and new cards for one faction, called from CARDGET_7 once per eligible
            // faction each round.
            SeiryokuData s_data = GAMEDATA.S_Data[seiryoku];

            // MaxPointNum keeps the largest point count this faction has held.
            if (s_data.MaxPointNum < s_data.PointNum.Count) s_data.MaxPointNum = s_data.PointNum.Count;
            // Card points per turn are 60 plus 1.5 per point, or 72 plus 1.5 per point when one of
            // the faction's KYOUKA_TYPE columns is 2 and its target unit type has ISKIHON 1. With
            // 10 points that gives 75 or 87, and with 11 points the 16.5 is truncated to 16.
            if (MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TYPE1) == 2
                && MD.GetInt(DDT.UNIT, MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TAR_UNIT1), (int)DUNIT.ISKIHON) == 1)
            {
                s_data.GetPointPerTurn = 72 + (int)(s_data.PointNum.Count * 1.5f);
            }
            else if (MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TYPE2) == 2
                && MD.GetInt(DDT.UNIT, MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TAR_UNIT2), (int)DUNIT.ISKIHON) == 1)
            {
                s_data.GetPointPerTurn = 72 + (int)(s_data.PointNum.Count * 1.5f);
            }
            else
                s_data.GetPointPerTurn = 60 + (int)(s_data.PointNum.Count * 1.5f);

            // Income is rebuilt from the Hatten of every point held, then added to Sisan and
            // capped.
            s_data.SisanPerTurn = 0;
            for (int j = 0; j < s_data.PointNum.Count; j++)
            {
                s_data.SisanPerTurn += GAMEDATA.P_Data[s_data.PointNum[j]].Hatten;
            }
            s_data.Sisan += s_data.SisanPerTurn;
            if (s_data.Sisan > 3001) s_data.Sisan = 3000;

            // CurGetPoint wraps to 0 once it reaches 20000.
            int beforeGetPoint = s_data.CurGetPoint;
            s_data.CurGetPoint += s_data.GetPointPerTurn;
            if (s_data.CurGetPoint >= 20000) s_data.CurGetPoint = 0;

            // A card is drawn whenever the running total crosses into a new block of 200. From
            // 150, adding 75 gives 225, so the block changes from 0 to 1 and a card is drawn. The
            // wrap also counts: 19950 + 75 wraps to 0, and block 99 differs from block 0.
            int old = beforeGetPoint / 200;
            int now = s_data.CurGetPoint / 200;

            if (old != now)
            {
                // The basic card is one of types 0 to 2.
                CARDTYPE type = (CARDTYPE)JalvirixFunc.GetRandomNum(0, 3);
                int enemy_unit_lvel = GAMEDATA.S_Data[seiryoku].UnitLevel[(int)type];
                // Stats grow 10% per level above 1: at level 3, an HP column of 50 gives (int)(50
                // × 1.2) = 60. Cost, Kaitaku, Bougai, Break and Kyousyuu are not scaled.
                float level_rate = 1 + 0.1f * (enemy_unit_lvel - 1);

                int baseCost = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.COST);
                int baseHP = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.HP) * level_rate);
                int baseAttack = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.ATTACK) * level_rate);
                int baseDeffence = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.DEFFENCE) * level_rate);
                int baseHeal = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.HEAL) * level_rate);
                int baseKaitaku = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.KAITAKU);
                int baseBougai = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.BOUGAI);
                int baseBreak = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.BREAK);
                int baseKyousyuu = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.KYOUSYUU);
                // rank is 0 to 4.
                int rank = JalvirixFunc.GetRandomNum(0, 5);

                // The new card goes into the first empty slot.
                int old_cursor = -1;
                for (int i = 0; i < s_data.C_Data.Length; i++)
                {
                    if (s_data.C_Data[i].Type == CARDTYPE.NO)
                    {
                        old_cursor = i;
                        break;
                    }
                }
                if (old_cursor != -1)
                {
                    s_data.C_Data[old_cursor].SetData(type, baseHP, baseHP, baseAttack, baseDeffence, baseHeal, baseKaitaku, baseBougai, baseKyousyuu, baseBreak, rank, baseCost, seiryoku, false);
                }
                else
                {
                    // With a full hand, every card shifts one slot toward the front, dropping slot
                    // 0, and the new card takes the last slot.
                    for (int i = 1; i < s_data.C_Data.Length; i++)
                    {
                        s_data.C_Data[i - 1].SetData(s_data.C_Data[i]);
                    }
                    s_data.C_Data[s_data.C_Data.Length - 1].SetData(type, baseHP, baseHP, baseAttack, baseDeffence, baseHeal, baseKaitaku, baseBougai, baseKyousyuu, baseBreak, rank, baseCost, seiryoku, false);
                }
            }
            // Per-type counters for unit types whose ISKIHON is not 1. A counter that reaches its
            // threshold is set to -10, and the loop further down turns it into a card.
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                // Unit types whose flag is not 1 build up UnitGetPoint by 10 per turn once
                // unlocked. There is a chance of +1 that grows with territory: bonus_chance out of 5,
                // e.g. 25 points gives 2 in 5.
                if (MD.GetInt(DDT.UNIT, i, (int)DUNIT.ISKIHON) != 1)
                {
                    // Nothing accumulates for a type whose level in this faction is still 0.
                    int rate = 0;
                    if (GAMEDATA.S_Data[seiryoku].UnitLevel[i] >= 1)
                    {
                        rate = 10;
                        int bonus_chance = GAMEDATA.S_Data[seiryoku].PointNum.Count / 10;
                        if (JalvirixFunc.GetRandomNum(0, 5) < bonus_chance)
                        {
                            rate++;
                        }
                    }

                    GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] += rate;
                    // The threshold is 13, so at 10 per turn a card comes on the second turn (10,
                    // then 20).
                    int maxUnitGetPoint = 13;
                    bool bunruiFlag = false;
                    // bunruiFlag is set when either KYOUKA_TYPE column is 2 with a target unit
                    // type whose ISKIHON is 0.
                    if (MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TYPE1) == 2
                        && MD.GetInt(DDT.UNIT, MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TAR_UNIT1), (int)DUNIT.ISKIHON) == 0)
                    {
                        bunruiFlag = true;
                    }
                    if (MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TYPE2) == 2
                         && MD.GetInt(DDT.UNIT, MD.GetInt(DDT.SEIRYOKU, seiryoku, (int)DSEIRYOKU.KYOUKA_TAR_UNIT2), (int)DUNIT.ISKIHON) == 0)
                    {
                        bunruiFlag = true;
                    }
                    // With the flag, each of the faction's columns 9 and 10 that names this type
                    // lowers the threshold by 2. At 11, a turn with the +1 bonus reaches it at
                    // once (11), and at 9 every turn does.
                    if (bunruiFlag)
                    {
                        for (int j = 0; j < 2; j++)
                        {
                            if (MD.GetInt(DDT.SEIRYOKU, seiryoku, 9 + j) == i)
                                maxUnitGetPoint -= 2;
                        }
                    }
                    // -10 marks the type for the card loop below. The loop resets it to 0, so the
                    // count starts over next turn.
                    if (GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] >= maxUnitGetPoint)
                    {
                        GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] = -10;
                    }
                }
            }
            // Scans types from index 3 upward and builds one card for each marked type. It uses
            // the same stat scaling and slot rule as the basic card above.
            for (int i = 3; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                if (GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] == -10)
                {
                    CARDTYPE type = (CARDTYPE)i;
                    int enemy_unit_lvel = GAMEDATA.S_Data[seiryoku].UnitLevel[(int)type];
                    float level_rate = 1 + 0.1f * (enemy_unit_lvel - 1);

                    int baseCost = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.COST);
                    int baseHP = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.HP) * level_rate);
                    int baseAttack = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.ATTACK) * level_rate);
                    int baseDeffence = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.DEFFENCE) * level_rate);
                    int baseHeal = (int)(MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.HEAL) * level_rate);
                    int baseKaitaku = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.KAITAKU);
                    int baseBougai = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.BOUGAI);
                    int baseBreak = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.BREAK);
                    int baseKyousyuu = MD.GetInt(DDT.UNIT, (int)type, (int)DUNIT.KYOUSYUU);
                    int rank = JalvirixFunc.GetRandomNum(0, 5);

                    // The counter is reset before and again after the card is created.
                    GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] = 0;
                    int old_cursor = -1;
                    for (int j = 0; j < s_data.C_Data.Length; j++)
                    {
                        if (s_data.C_Data[j].Type == CARDTYPE.NO)
                        {
                            old_cursor = j;
                            break;
                        }
                    }
                    if (old_cursor != -1)
                    {
                        s_data.C_Data[old_cursor].SetData(type, baseHP, baseHP, baseAttack, baseDeffence, baseHeal, baseKaitaku, baseBougai, baseKyousyuu, baseBreak, rank, baseCost, seiryoku, false);
                    }
                    else
                    {
                        for (int j = 1; j < s_data.C_Data.Length; j++)
                        {
                            s_data.C_Data[j - 1].SetData(s_data.C_Data[j]);
                        }
                        s_data.C_Data[s_data.C_Data.Length - 1].SetData(type, baseHP, baseHP, baseAttack, baseDeffence, baseHeal, baseKaitaku, baseBougai, baseKyousyuu, baseBreak, rank, baseCost, seiryoku, false);
                    }
                    GAMEDATA.S_Data[seiryoku].UnitGetPoint[i] = 0;
                }
            }
        }
        /// <summary>
        /// Adds development experience to a point: 3 × rate × the unit's Kaitaku per call. Every 50
        /// raises Hatten by one, up to Hatten_Max.
        /// </summary>
        public void CalcNaiseiUp_ForCARDGET_7(int po_num, int rate, CARDTYPE type)
        {
            // With Kaitaku 2 at full Diffence (rate 3), 18 is added per round. From 40, Hatten_Exp
            // reaches 58, becomes 8 and Hatten rises by one. Kaitaku 0 adds nothing.
            int kakudaiPoint = 3;
            kakudaiPoint *= rate;
            kakudaiPoint *= GAMEDATA.P_Data[po_num].Card.Kaitaku;
            GAMEDATA.P_Data[po_num].Hatten_Exp += kakudaiPoint;
            // At most one Hatten step per call, even when Hatten_Exp is 100 or more.
            if (GAMEDATA.P_Data[po_num].Hatten_Exp >= 50)
            {
                GAMEDATA.P_Data[po_num].Hatten_Exp -= 50;
                GAMEDATA.P_Data[po_num].Hatten++;
                // At Hatten_Max the value is held and the point is not recorded. Below it, a
                // player point is added to NaiseiUpPoint, which LastInfo_8's YOURTURN_5 clears.
                if (GAMEDATA.P_Data[po_num].Hatten > GAMEDATA.P_Data[po_num].Hatten_Max)
                {
                    GAMEDATA.P_Data[po_num].Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;
                }
                else if (GAMEDATA.P_Data[po_num].Syozoku == GAMEDATA.PlayerSyozoku)
                {
                    GAMEDATA.E_TurnData.NaiseiUpPoint.Add(po_num);
                }
            }
        }
    }
}
