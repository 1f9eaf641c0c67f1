/*
 * Plays PRIBEVO through its real window. RunGame starts the game as its Main does and adds a first
 * step that waits for the title screen. Each test then alternates clicks at screen coordinates
 * with waits on the game mode or on static game state. Begin and Play skip the title and faction
 * screens by setting GAMEDATA directly, and setup actions such as Own, Unit, Idle and Fast shape
 * the map before the first turn. MainTask and EventState reach private state through the task
 * chain and reflection. The last test loads the data files itself and checks combat rules with no
 * window.
 */
extern alias PRIBEVO;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jalvirix;
using PRIBEVO::RendaVia;
using Xunit;
using static Tests.GameRunner;
using Button = Jalvirix.JalvirixButton.ButtonStatus;

namespace Tests
{
    /// <summary>
    /// PRIBEVO (004) started as its Program.Main starts it and driven by clicks at the places its
    /// data/obj/Interface.txt and Param.cd3 give: points p at (40+67c, 100+190r) for p = 15r+c;
    /// faction s starts on a pair of points (faction 0 on 0 and 1, faction 3 on 15 and 16);
    /// point 2 is independent, defence 1, and unlocks 開拓民.
    /// </summary>
    public class PribevoTests
    {
        /// <summary>
        /// Shorthands for the game's static state, read again on each use so they follow what the
        /// game changes.
        /// </summary>
        static GAMEMODE Mode { get { return CL7G.GetGameMode(); } }
        static PointData Pt(int p) { return GAMEDATA.P_Data[p]; }
        static SeiryokuData Fac(int s) { return GAMEDATA.S_Data[s]; }
        static ENEMYTURNSET ET { get { return GAMEDATA.E_TurnData; } }

        /// <summary>
        /// The timeout counts seconds from the start of the run, and the game ends as soon as the
        /// last step returns true.
        /// </summary>
        static void RunGame(int timeout, params Func<bool>[] steps)
        {
            // One extra slot at the front holds the wait for the title.
            Func<bool>[] all = new Func<bool>[steps.Length + 1];
            // InitTaskSetTask has run once the interface file is read; TaskFirst applies SL_MAIN next frame.
            all[0] = () => GV.VARIABLE.InterfaceFlagData != null && Mode == GAMEMODE.SL_MAIN;
            Array.Copy(steps, 0, all, 1, steps.Length);
            // The four names are the pictures loaded at start, and InitTaskSetTask is the first
            // task the loop runs.
            GameRunner.Run("004_RendaVia", () => GV.GameStart(640, 480, true,
                new InitTaskParam(0, 4, 5, 7, 12, 21, 22, 27, 28, 29, 32),
                new[] { "cr0.png", "Map.png", "cr1.png", "ending.png" }, new InitTaskSetTask(), 1,
                (JalvirixDialog)null, true, "あきかぜのマホウ  (はるかぜのマホウ Custom Version)"), timeout, all);
        }

        /// <summary>
        /// Click steps at a screen point; the form with a button is used for right-button actions.
        /// </summary>
        static Func<bool> At(int x, int y) { return Do(() => Click(x, y)); }
        static Func<bool> At(int x, int y, MouseButtons b) { return Do(() => Click(x, y, b)); }
        /// <summary>
        /// Point positions move with the map scroll held in MoveData, so the click adds it and
        /// lands 4 px inside the point's corner; before any scroll, point 16 (row 1, column 1) is
        /// at (107, 290) and is clicked at (111, 294).
        /// </summary>
        static Func<bool> AtPoint(int p)
        {
            return Do(() => Click(Pt(p).X + GAMEDATA.MoveData.X + 4, Pt(p).Y + GAMEDATA.MoveData.Y + 4));
        }
        // A click on a message; the next step waits for what it leads to.
        static Func<bool> Next() { return At(320, 240); }
        // Clicks every 0.3 s until done() (screens that take clicks only once their fade is over).
        static Func<bool> Tap(int x, int y, Func<bool> done)
        {
            // The stopwatch starts null so the first call clicks at once, and done is tested
            // before each click, so no click follows the change being waited for.
            Stopwatch w = null;
            return () =>
            {
                if (done()) return true;
                if (w == null || w.Elapsed.TotalSeconds > 0.3) { Click(x, y); w = Stopwatch.StartNew(); }
                return false;
            };
        }
        /// <summary>
        /// Same as Do; the name marks steps that only assert.
        /// </summary>
        static Func<bool> Check(Action a) { return Do(a); }
        /// <summary>
        /// Packs steps into an array so they can be joined with Concat.
        /// </summary>
        static Func<bool>[] S(params Func<bool>[] steps) { return steps; }

        // The running Main task, found behind a probe task.
        static Main MainTask()
        {
            // A throwaway task is added at GAMEPARTS priority 20, and its PrevTask links are
            // followed back until the Main task, which must be in that chain ahead of it; the
            // probe is then removed.
            ActionTask probe = new ActionTask(() => { });
            TaskManager.Add(probe, TaskType.GAMEPARTS, 20);
            Task t = probe;
            while (!(t is Main)) t = t.PrevTask;
            TaskManager.TargetKill(probe);
            return (Main)t;
        }
        // The event slideshow's state (1 = a picture shown, waiting for a click), read from the running Main task.
        static int EventState()
        {
            // EventController and its IsCurEvent are private, so both are read by reflection from
            // the live Main task on each call.
            object ev = typeof(Main).GetField("EventController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MainTask());
            return (int)ev.GetType().GetField("IsCurEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ev);
        }
        // One click on each of n pictures, each once it is shown.
        static Func<bool>[] Pictures(int n)
        {
            List<Func<bool>> l = new List<Func<bool>>();
            // Each picture takes three steps: wait until it is shown, click at the centre, wait
            // until it is gone; Pictures(5) thus gives 15 steps.
            for (int i = 0; i < n; i++) l.AddRange(S(() => EventState() == 1, At(320, 240), () => EventState() != 1));
            return l.ToArray();
        }

        // Title: load (button 0) → slot 0 → the empty slot's new game; then faction 0 as chosen and its
        // opening seen (what the faction choice and opening tests reach by clicks), setup, first turn.
        static Func<bool>[] Begin(Action setup)
        {
            // (60, 14) is the load button and (230, 14) the first slot; an empty slot leads to the
            // faction screen.
            return new Func<bool>[] {
                At(60, 14), () => Mode == GAMEMODE.SL_DATASELECT,
                At(230, 14), () => Mode == GAMEMODE.CH_SEIRYOKU,
                Do(() =>
                {
                    // Marks the opening as seen so it does not play, and enables the four title
                    // buttons, which stay disabled until a game exists.
                    GAMEDATA.PlayerSyozoku = 0;
                    GAMEDATA.IsEventEnd[0] = true;
                    for (int i = 0; i < 4; i++) CL7GG.SelectMainIF.Button[i].SetButtonStatus(Button.NORMAL);
                    // Setup runs after the new game's data is loaded and before the first turn
                    // begins.
                    if (setup != null) setup();
                    CL7G.SetGameMode(GAMEMODE.ML_MAIN);
                }),
                () => Mode == GAMEMODE.ML_MAIN };
        }
        static void Play(Action setup, int timeout, params Func<bool>[] steps)
        {
            RunGame(timeout, Begin(setup).Concat(steps).ToArray());
        }
        /// <summary>
        /// Moves point p to faction s; the old owner has to be read before Syozoku changes. If s
        /// already owns p, p is removed and added again at the end of the list.
        /// </summary>
        static void Own(int p, int s)
        {
            Fac(Pt(p).Syozoku).PointNum.Remove(p);
            Pt(p).Syozoku = s;
            Fac(s).PointNum.Add(p);
        }
        /// <summary>
        /// An hp of -1 keeps the HP that SetData gives, and any other value replaces it.
        /// </summary>
        static void Unit(int p, CARDTYPE t, int hp = -1) { Pt(p).Card.SetData(t); if (hp >= 0) Pt(p).Card.HP = hp; }
        // Computer factions without money place nothing, so a round of turns takes a few seconds.
        static void Idle() { for (int s = 1; s < 16; s++) Fac(s).Sisan = 0; }
        /// <summary>
        /// Sets both time rates to the same factor.
        /// </summary>
        static void Fast(float rate) { GV.P_System.SetTimeRate(true, rate); GV.P_System.SetTimeRate(false, rate); }

        // ---------------- title menu, new game, faction, opening, save, load, clear, quit

        [Fact]
        public void TitleMenuChoosesAnActionAndRightClickGoesBack()
        {
            // (60, 56) is the third title button; it shows SELECTED while its slot list is open,
            // and a right click returns to the title and sets it back to NORMAL.
            RunGame(20,
                // Before a game exists the save button is disabled and a right click stays on the title.
                Check(() => Assert.Equal(Button.NOUSE_0, CL7GG.SelectMainIF.Button[1].GetButtonStatus())),
                At(300, 300, MouseButtons.Right), Wait(0.2), () => Mode == GAMEMODE.SL_MAIN,
                At(60, 56), () => Mode == GAMEMODE.SL_DATASELECT,
                Check(() => Assert.Equal(Button.SELECTED, CL7GG.SelectMainIF.Button[2].GetButtonStatus())),
                At(300, 300, MouseButtons.Right), () => Mode == GAMEMODE.SL_MAIN,
                Check(() => Assert.Equal(Button.NORMAL, CL7GG.SelectMainIF.Button[2].GetButtonStatus())));
        }

        [Fact]
        public void LoadingAnEmptySlotStartsANewGameFromTheDataFile()
        {
            RunGame(20, At(60, 14), () => Mode == GAMEMODE.SL_DATASELECT,
                At(230, 14), () => Mode == GAMEMODE.CH_SEIRYOKU,
                Check(() =>
                {
                    // -1 means no faction is chosen yet.
                    Assert.Equal(-1, GAMEDATA.PlayerSyozoku);
                    Assert.Equal(new[] { 0, 1 }, Fac(0).PointNum);
                    Assert.Equal(new[] { 15, 16 }, Fac(3).PointNum);
                    // Factions 0 to 15 start with two points each, 32 in all, and faction 16 holds
                    // every other point.
                    Assert.Equal(ConstParam.POINTNUM - 32, Fac(16).PointNum.Count);
                    Assert.Equal(100, Fac(0).Sisan);
                    Assert.Equal(Pt(0).Diffence_Max, Pt(0).Diffence);
                    // Development starts at the data table's initial value for the point.
                    Assert.Equal(MD.GetInt(DDT.POINT, 0, (int)DPOINT.HATTEN_INIT), Pt(0).Hatten);
                    Assert.Equal(CARDTYPE.HOHEI, Fac(0).C_Data[1].Type);
                    Assert.Equal(CARDTYPE.NO, Fac(16).C_Data[0].Type);
                    Assert.Equal(new[] { false, false }, GAMEDATA.IsEventEnd);
                    Assert.Equal(1, GAMEDATA.Turn);
                }));
        }

        [Fact]
        public void AFactionIsChosenByClickingOneOfItsPointsAndCanBeChosenAgain()
        {
            // Point 2 belongs to faction 16 and cannot be chosen; point 16 is faction 3's, and
            // point 1 is faction 0's.
            RunGame(20, At(60, 14), () => Mode == GAMEMODE.SL_DATASELECT,
                At(230, 14), () => Mode == GAMEMODE.CH_SEIRYOKU,
                AtPoint(2), Wait(0.3), () => Mode == GAMEMODE.CH_SEIRYOKU,   // independent: not selectable
                AtPoint(16), () => Mode == GAMEMODE.CH_SEIRYOKU_KETTEI,
                Check(() => Assert.Equal(3, GAMEDATA.PlayerSyozoku)),
                At(417, 362), () => Mode == GAMEMODE.CH_SEIRYOKU,           // 勢力を選び直す
                AtPoint(1), () => Mode == GAMEMODE.CH_SEIRYOKU_KETTEI,
                At(260, 362), () => Mode == GAMEMODE.EV_MAIN,                // ゲーム開始
                Check(() =>
                {
                    Assert.Equal(0, GAMEDATA.PlayerSyozoku);
                    // The opening holds six pictures, which the opening test clicks through as
                    // five and then one more.
                    Assert.Equal(6, ET.NumEventGraph);
                    Assert.Equal(Button.NORMAL, CL7GG.SelectMainIF.Button[1].GetButtonStatus()); // saving allowed now
                }));
        }

        [Fact]
        public void TheOpeningAdvancesOnClicksOnlyAndLeadsToTheFirstTurn()
        {
            // Reaches the opening by clicks, then shows that after five clicks a picture still
            // waits and that the sixth click leads to the first turn.
            RunGame(30, S(At(60, 14), () => Mode == GAMEMODE.SL_DATASELECT,
                At(230, 14), () => Mode == GAMEMODE.CH_SEIRYOKU,
                AtPoint(0), () => Mode == GAMEMODE.CH_SEIRYOKU_KETTEI,
                At(260, 362), () => Mode == GAMEMODE.EV_MAIN)
                .Concat(Pictures(5))
                .Concat(S(Wait(1), () => Mode == GAMEMODE.EV_MAIN && EventState() == 1))  // five clicks are not enough
                .Concat(Pictures(1))
                .Concat(S(() => Mode == GAMEMODE.ML_MAIN && GAMEDATA.IsEventEnd[0])).ToArray());
        }

        [Fact]
        public void SavingIntoASlotAndLoadingItBackRestoresTheGame()
        {
            // Before saving, card 0 goes on point 0 and point 1 and UnitAttack get values only a
            // load could bring back; after saving, money, point 0's unit and point 2's owner are
            // changed so the load has something to undo.
            Play(null, 30,
                At(25, 33), () => GAMEDATA.CurSelectedCardNum == 0,
                AtPoint(0), () => Mode == GAMEMODE.ML_MAIN && GAMEDATA.T_Data.IsUnitSet,
                Do(() => { Pt(1).Card.SetData(CARDTYPE.KARYUUDO); Pt(1).Card.Status = CardInfo.UnitStatus.KONRAN; GAMEDATA.UnitAttack = 7; }),
                At(45, 456), () => Mode == GAMEMODE.SL_MAIN,                     // Option
                At(60, 35), () => Mode == GAMEMODE.SL_DATASELECT,               // セーブ
                At(230, 35), () => Mode == GAMEMODE.SL_MAIN,                    // slot 2
                Check(() => Assert.StartsWith("Data2： ", SaveLoad.GetSaveDataList()[1])),
                Check(() => Assert.NotEqual("Data2： New Game", SaveLoad.GetSaveDataList()[1])),
                Do(() => { Fac(0).Sisan = 5; Pt(0).Card.Type = CARDTYPE.NO; Own(2, 0); GAMEDATA.UnitAttack = 0; }),
                At(60, 14), () => Mode == GAMEMODE.SL_DATASELECT,               // ロード
                At(230, 35), () => Mode == GAMEMODE.ML_MAIN,
                Check(() =>
                {
                    // 60 is the starting 100 less the 40 the foot soldier card cost, as saved.
                    Assert.Equal(60, Fac(0).Sisan);
                    Assert.Equal(CARDTYPE.HOHEI, Pt(0).Card.Type);
                    // 20 is the HP of a fresh foot soldier.
                    Assert.Equal(20, Pt(0).Card.HP);
                    Assert.Equal(CARDTYPE.KARYUUDO, Pt(1).Card.Type);
                    Assert.Equal(CardInfo.UnitStatus.KONRAN, Pt(1).Card.Status);
                    Assert.Equal(16, Pt(2).Syozoku);
                    Assert.Equal(new[] { 0, 1 }, Fac(0).PointNum);
                    Assert.Equal(CARDTYPE.NO, Fac(0).C_Data[0].Type);
                    Assert.Equal(CARDTYPE.HOHEI, Fac(0).C_Data[1].Type);
                    Assert.True(GAMEDATA.T_Data.IsUnitSet);
                    Assert.True(GAMEDATA.IsEventEnd[0]);
                    Assert.Equal(7, GAMEDATA.UnitAttack);
                    Assert.Equal(0, GAMEDATA.PlayerSyozoku);
                }));
        }

        [Fact]
        public void ClearingASlotMakesItANewGameAgain()
        {
            // SaveData(3) fills the fourth slot, listed as Data4 and reached at (230, 77), which
            // the clear then resets.
            Play(null, 20, Do(() => SaveLoad.SaveData(3)),
                At(45, 456), () => Mode == GAMEMODE.SL_MAIN,
                At(60, 56), () => Mode == GAMEMODE.SL_DATASELECT,               // 初期化
                At(230, 77), () => Mode == GAMEMODE.SL_MAIN,                    // slot 4
                Check(() => Assert.Equal("Data4： New Game", SaveLoad.GetSaveDataList()[3])),
                At(60, 14), () => Mode == GAMEMODE.SL_DATASELECT,
                At(230, 77), () => Mode == GAMEMODE.CH_SEIRYOKU,
                Check(() => Assert.Equal(-1, GAMEDATA.PlayerSyozoku)));
            // After the clear, the slot's file holds only -1.
            Assert.Equal("-1", File.ReadAllText("save/3.sav").Trim());
        }

        [Fact]
        public void QuitButtonAndEscapeEndTheGame()
        {
            // Runs the game twice, quitting once with the title's fourth button and once with
            // Escape.
            foreach (Func<bool> quit in new[] { At(60, 77), Do(() => Key(Keys.Escape)) })
            {
                bool ended = false;
                // The probe task records on every frame whether the end flag is set. The last step
                // never returns true, so Run always fails with its ended at step message, and
                // Record.Exception keeps that failure for the checks below.
                Exception e = Record.Exception(() => RunGame(15,
                    Do(() => TaskManager.Add(new ActionTask(() => ended |= GV.P_System.GetEndFlag()), TaskType.GAMEPARTS, 20)),
                    quit, () => false));
                // The game ends by itself, before the steps run out.
                Assert.Contains("ended at step", e.Message);
                Assert.True(ended);
            }
        }

        // ---------------- the turn

        [Fact]
        public void CardsArePlacedOncePerTurnAndMergedOntoTheSameType()
        {
            // Card 2 becomes a bow user, so one hand card has no matching unit on the map; hand
            // cards sit 42 px apart from x 25.
            Play(() => Fac(0).C_Data[2].SetData(CARDTYPE.YUMITUKAI), 20,
                At(25, 33), () => GAMEDATA.CurSelectedCardNum == 0,
                AtPoint(0), () => Mode == GAMEMODE.ML_MAIN && Pt(0).Card.Type == CARDTYPE.HOHEI,
                Check(() =>
                {
                    // 100 less 40 for the foot soldier.
                    Assert.Equal(60, Fac(0).Sisan);
                    Assert.True(GAMEDATA.T_Data.IsUnitSet);
                    Assert.Equal(CARDTYPE.NO, Fac(0).C_Data[0].Type);
                }),
                At(25 + 84, 33), Wait(0.3), () => GAMEDATA.CurSelectedCardNum == -1,    // 弓使い: nothing to merge with
                At(25 + 42, 33), () => GAMEDATA.CurSelectedCardNum == 1,
                AtPoint(1), Wait(0.3), () => Mode == GAMEMODE.ML_MAIN && Pt(1).Card.Type == CARDTYPE.NO, // second placement refused
                AtPoint(0), () => Mode == GAMEMODE.ML_MAIN && Pt(0).Card.HP == 40,
                Check(() =>
                {
                    // The merge costs another 40, taking 60 to 20, and adds the card's 20 HP to
                    // the unit's 20.
                    Assert.Equal(20, Fac(0).Sisan);
                    Assert.Equal(CARDTYPE.NO, Fac(0).C_Data[1].Type);
                    Assert.True(GAMEDATA.T_Data.IsUnitSet);
                    // The player's merge leaves nothing in the computer's merge queue.
                    Assert.Empty(ET.DoubleSetCardNum);
                }));
        }

        [Fact]
        public void PlacingOnADifferentUnitReturnsItToTheHandAtAThirdOfItsCost()
        {
            // Point 0 holds a foot soldier and card 0 is a bow user, so the placement replaces a
            // unit of another type.
            Play(() => { Unit(0, CARDTYPE.HOHEI); Fac(0).C_Data[0].SetData(CARDTYPE.YUMITUKAI); }, 20,
                At(25, 33), () => GAMEDATA.CurSelectedCardNum == 0,
                AtPoint(0), () => Mode == GAMEMODE.ML_MAIN && Pt(0).Card.Type == CARDTYPE.YUMITUKAI,
                Check(() =>
                {
                    // The bow user cost 50, and the foot soldier goes back to slot 0 at 13, a
                    // third of 40 rounded down.
                    Assert.Equal(50, Fac(0).Sisan);
                    Assert.Equal(CARDTYPE.HOHEI, Fac(0).C_Data[0].Type);
                    Assert.Equal(13, Fac(0).C_Data[0].Cost);
                }));
        }

        [Fact]
        public void AnAttackOnAnEmptyPointCapturesItAndTheUnitMovesIn()
        {
            // Point 1 gets a foot soldier, and the target, point 2, is independent and has defence
            // 1.
            Play(() => Unit(1, CARDTYPE.HOHEI), 20,
                AtPoint(1), () => GAMEDATA.CurSelectPoint == 1, Wait(0.1),
                AtPoint(2), () => Mode == GAMEMODE.ML_NOTMYTURN_M && ET.Message.Contains("侵攻"),
                Next(), () => ET.CurMessageSyoriNum == ENEMYTURNSET.E_MES.POINT_COMBAT_5,
                Check(() => { Assert.Equal(0, Pt(2).Diffence); Assert.Equal(16, Pt(1).Card.HP); }),
                Next(), () => ET.CurMessageSyoriNum == ENEMYTURNSET.E_MES.SENKYO_6,
                Next(), () => Mode == GAMEMODE.ML_MAIN,
                Check(() =>
                {
                    // Defence fell from 1 to 0, the foot soldier took 4 damage in return, and it
                    // moved in and is marked as having acted this turn.
                    Assert.Equal(0, Pt(2).Syozoku);
                    Assert.Equal(CARDTYPE.HOHEI, Pt(2).Card.Type);
                    Assert.True(Pt(2).Card.IsTurnEnd);
                    Assert.Equal(CARDTYPE.NO, Pt(1).Card.Type);
                    Assert.Equal(new[] { 0, 1, 2 }, Fac(0).PointNum);
                    Assert.DoesNotContain(2, Fac(16).PointNum);
                }));
        }

        [Fact]
        public void AUnitFightDealsDamageAndTheLoserRetreats()
        {
            // The defender on point 15 has 5 HP, less than the 7 a foot soldier deals, and ends at
            // 0, while the attacker takes 4.
            Play(() => { Unit(0, CARDTYPE.HOHEI); Unit(15, CARDTYPE.HOHEI, 5); }, 20,
                AtPoint(0), () => GAMEDATA.CurSelectPoint == 0, Wait(0.1),
                AtPoint(15), () => Mode == GAMEMODE.ML_NOTMYTURN_M,
                Next(), () => ET.CurMessageSyoriNum == ENEMYTURNSET.E_MES.UNIT_CONBAT_3,
                Check(() => { Assert.Equal(0, Pt(15).Card.HP); Assert.Equal(16, Pt(0).Card.HP); }),
                Next(), () => ET.CurMessageSyoriNum == ENEMYTURNSET.E_MES.UNIT_TETTAI_4 && ET.Message.Contains("撤退"),
                Next(), () => Mode == GAMEMODE.ML_MAIN,
                Check(() =>
                {
                    // The defender retreats, but the point stays faction 3's.
                    Assert.Equal(CARDTYPE.NO, Pt(15).Card.Type);
                    Assert.Equal(3, Pt(15).Syozoku);        // a unit fight takes no point
                    Assert.True(Pt(0).Card.IsTurnEnd);
                    Assert.Equal(1, GAMEDATA.UnitAttack);
                }));
        }

        [Fact]
        public void AnAttackerThatFallsOnAnEmptyPointTakesNothing()
        {
            // HP 4 equals the 4 the point deals back, so the attacker falls while the point's
            // defence drops to 0.
            Play(() => Unit(1, CARDTYPE.HOHEI, 4), 20,
                AtPoint(1), () => GAMEDATA.CurSelectPoint == 1, Wait(0.1),
                AtPoint(2), () => Mode == GAMEMODE.ML_NOTMYTURN_M,
                Next(), () => ET.CurMessageSyoriNum == ENEMYTURNSET.E_MES.POINT_COMBAT_5,
                Next(), () => ET.CurMessageSyoriNum == ENEMYTURNSET.E_MES.POINT_UNITTETTAI_7,
                Next(), () => Mode == GAMEMODE.ML_MAIN,
                Check(() =>
                {
                    // Defence is 0 yet the point stays with faction 16, and the fallen attacker
                    // leaves point 1 empty.
                    Assert.Equal(16, Pt(2).Syozoku);
                    Assert.Equal(0, Pt(2).Diffence);
                    Assert.Equal(CARDTYPE.NO, Pt(1).Card.Type);
                    Assert.Equal(1, GAMEDATA.UnitAttacked);
                }));
        }

        [Fact]
        public void PointsAreInspectedDeselectedAndTheMapScrollsByRightDrag()
        {
            // Selecting faction 3's point shows its hand; a right press clears the selection, and
            // dragging with the right button from (300, 300) to (200, 250) scrolls the map by
            // (-100, -50).
            Play(null, 20,
                AtPoint(15), () => GAMEDATA.CurSelectPoint == 15 && GAMEDATA.IsEnemyCardDraw == 0, // faction 3's hand shown
                Do(() => MoveTo(300, 300)), Wait(0.1),
                Do(() => Press(300, 300, MouseButtons.Right)), () => GAMEDATA.CurSelectPoint == -1,
                Do(() => MoveTo(250, 280)), Wait(0.1), Do(() => MoveTo(200, 250)), Wait(0.1),
                Do(() => Release(200, 250, MouseButtons.Right)), Wait(0.1),
                Check(() => { Assert.Equal(-100, GAMEDATA.MoveData.X); Assert.Equal(-50, GAMEDATA.MoveData.Y); }));
        }

        [Fact]
        public void TurnEndRunsEveryFactionInOrderThenUpkeepAndTheNextTurn()
        {
            // Receives the acting faction each time it changes, and whether skip mode was ever on.
            List<int> order = new List<int>();
            bool skip = false;
            // Only faction 1 gets money, 100; the foot soldiers on 16 and 0 give faction 3 and the
            // player a unit each.
            Play(() => { Idle(); Fac(1).Sisan = 100; Unit(16, CARDTYPE.HOHEI); Unit(0, CARDTYPE.HOHEI); }, 40,
                Do(() => TaskManager.Add(new ActionTask(() =>
                {
                    // A probe task at GAMEPARTS priority 20 runs on every frame and appends the
                    // acting faction only when it differs from the last one recorded.
                    if (order.Count == 0 || order[order.Count - 1] != ET.CurSeiryoku) order.Add(ET.CurSeiryoku);
                    skip |= ET.IsSkip;
                }), TaskType.GAMEPARTS, 20)),
                Do(() => KeyDown(Keys.X)),                                          // SKIP held
                At(45, 416), () => Mode == GAMEMODE.ML_NOTMYTURN,                   // Turn End
                Check(() => Assert.True(Pt(0).Card.IsTurnEnd)),
                () => Mode == GAMEMODE.ML_NAISEIKEKKA,
                Do(() => KeyUp(Keys.X)),
                Check(() =>
                {
                    // Factions with nothing to do pass within one frame, so not every one is seen here,
                    // but those seen come in ring order, and THINK_1 numbered every computer hand.
                    List<int> seen = order.Where(s => s >= 0).ToList();
                    Assert.Equal(0, seen.Last());
                    Assert.Equal(seen.Take(seen.Count - 1).OrderBy(s => s), seen.Take(seen.Count - 1));
                    // THINK_1 gives each computer hand card its index as cardnum, seen at slot 14,
                    // while the player's hand keeps -1.
                    for (int s = 1; s < ConstParam.SEIRYOKUNUM; s++) Assert.Equal(14, Fac(s).C_Data[14].cardnum);
                    Assert.Equal(-1, Fac(0).C_Data[14].cardnum);
                    Assert.True(skip);
                    // Exactly one of faction 1's two points got a foot soldier.
                    Assert.Single(new[] { 5, 6 }.Where(p => Pt(p).Card.Type == CARDTYPE.HOHEI)); // faction 1 placed a card
                    Assert.Equal(Pt(31).Diffence_Max - 1, Pt(31).Diffence);                    // faction 3 attacked 6's point
                    Assert.Equal(18, Pt(16).Card.HP);                                           // 20 - 4, then healed 2
                    Assert.Contains(Fac(16).PointNum, p => Pt(p).Card.Type != CARDTYPE.NO);     // independents recruited
                }),
                Next(), () => Mode == GAMEMODE.ML_NOTMYTURN_M && ET.Message == "あなたのターンです。",
                Next(), () => Mode == GAMEMODE.ML_MAIN,
                Check(() =>
                {
                    // The next turn starts with the player's unit able to act again.
                    Assert.Equal(2, GAMEDATA.Turn);
                    Assert.False(Pt(0).Card.IsTurnEnd);
                    Assert.False(GAMEDATA.T_Data.IsMyTurnEnd);
                }));
        }

        [Fact]
        public void UpkeepRegainsHealsDevelopsPaysUnlocksUnitsAndEventsAndShowsResults()
        {
            // These 23 points plus points 0 and 1 give the player 25, the count the results screen
            // shows as 25(+0).
            int[] taken = { 2, 3, 4, 7, 8, 9, 12, 13, 14, 17, 18, 19, 22, 23, 24, 27, 28, 29, 32, 33, 34, 37, 38 };
            Play(() =>
                {
                    Idle();
                    foreach (int p in taken) Own(p, 0);
                    // A unit at 10 HP and a point at defence 1 make the upkeep's heal and regain
                    // visible as 12 and 2 below.
                    Unit(0, CARDTYPE.HOHEI, 10);
                    Pt(0).Diffence = 1;
                    Fac(0).Sisan = 2990;
                    Fast(3);
                }, 40, S(
                At(45, 416), () => Mode == GAMEMODE.ML_NEWUNIT,
                Check(() =>
                {
                    // Upkeep raises defence by 1, heals 2 HP and adds development experience;
                    // money goes from 2990 to 3000.
                    Assert.Equal(2, Pt(0).Diffence);
                    Assert.Equal(12, Pt(0).Card.HP);
                    Assert.Equal(3, Pt(0).Hatten_Exp);
                    Assert.Equal(3000, Fac(0).Sisan);
                    // Unit 3 has level 1 while its announcement shows, but IsUnitKoyou[3] becomes
                    // 1 only after the click.
                    Assert.Equal(0, GAMEDATA.IsUnitKoyou[3]);
                    Assert.Equal(1, Fac(0).UnitLevel[3]);
                    Assert.Contains("開拓民", ET.Message);
                }),
                // Each new unit type is announced; a click is taken after 2 s.
                () => ET.TimerForUnitGet >= 2.0f,
                Tap(320, 240, () => Mode != GAMEMODE.ML_NEWUNIT),
                () => Mode == GAMEMODE.EV_MAIN,
                Check(() => { Assert.Equal(1, GAMEDATA.IsUnitKoyou[3]); Assert.True(GAMEDATA.IsEventEnd[1]); }))
                .Concat(Pictures(3))                                            // two pictures and the closing one
                .Concat(S(() => Mode == GAMEMODE.ML_NAISEIKEKKA,
                Check(() => Assert.StartsWith("25(+0)", ET.NaiseiKekkaMessage[1].Trim())),
                Next(), () => Mode == GAMEMODE.ML_NOTMYTURN_M,
                Next(), () => Mode == GAMEMODE.ML_MAIN && GAMEDATA.Turn == 2)).ToArray());
        }

        [Fact]
        public void TheGameIsOverWhenThePlayerHoldsNoPoint()
        {
            // The player's two starting points go to faction 3, leaving the player none.
            Play(() => { Idle(); Own(0, 3); Own(1, 3); }, 30,
                At(45, 416), () => ET.Message.Contains("全ての占拠地を失った"),
                Next(), () => ET.CurGameOverSyoriNum == ENEMYTURNSET.GO_MES.GAMEOVER_2,
                Next(), () => Mode == GAMEMODE.SL_MAIN,
                Check(() => Assert.Equal(Button.NOUSE_0, CL7GG.SelectMainIF.Button[1].GetButtonStatus())));
        }

        [Fact]
        public void HoldingAllPointsClearsTheGameAndTheEndingReturnsToTheTitleWithRecords()
        {
            Play(() =>
                {
                    // Every point but 2 is the player's, so taking 2 with the unit on point 1
                    // completes the map.
                    for (int p = 0; p < ConstParam.POINTNUM; p++) if (p != 2) Own(p, 0);
                    Unit(1, CARDTYPE.HOHEI);
                    Fast(6);
                }, 40,
                AtPoint(1), () => GAMEDATA.CurSelectPoint == 1, Wait(0.1),
                AtPoint(2), () => Mode == GAMEMODE.ML_NOTMYTURN_M,
                Tap(320, 240, () => Mode == GAMEMODE.ML_MAIN && Fac(0).PointNum.Count == ConstParam.POINTNUM),
                At(45, 416), () => ET.CurEndingSyoriNum == ENEMYTURNSET.Ending_MES.MES_1 && Mode == GAMEMODE.ML_NOTMYTURN_M,
                Next(), () => ET.CurEndingSyoriNum == ENEMYTURNSET.Ending_MES.MES_2,
                Next(), () => Mode == GAMEMODE.ED_LAST,
                () => Mode == GAMEMODE.SL_MAIN,
                Check(() =>
                {
                    // After the ending, the title returns with the clear record set and the save
                    // button disabled again.
                    Assert.True(GAMEDATA.IsCrear);
                    Assert.Equal(0, GAMEDATA.PlayerSyozoku);
                    Assert.Equal(Button.NOUSE_0, CL7GG.SelectMainIF.Button[1].GetButtonStatus());
                }));
        }

        [Fact]
        public void TheComputerMergesOnlyWhatItQueuedAndLeavesNoStaleQueue()
        {
            // Faction 1 holds units on both its points and nothing hostile nearby: only the
            // second merge pass (Main.THINK_1) finds work for its two foot soldier cards.
            Play(() => { Idle(); Fac(1).Sisan = 100; Unit(5, CARDTYPE.HOHEI); Unit(6, CARDTYPE.HOHEI); }, 30,
                Do(() => KeyDown(Keys.X)),                                  // SKIP through its attacks
                At(45, 416), () => ET.CurSeiryoku == 1, () => ET.CurSeiryoku != 1,
                Do(() => KeyUp(Keys.X)),
                Check(() =>
                {
                    Assert.All(Fac(1).C_Data, c => Assert.Equal(CARDTYPE.NO, c.Type));
                    // Its 100 paid for two merges of 40 each, leaving 20.
                    Assert.Equal(20, Fac(1).Sisan);
                    Assert.True(Math.Max(Pt(5).Card.HP, Pt(6).Card.HP) > 20);   // merged (then hurt by its attack)
                    // Both queues are empty once its turn has passed.
                    Assert.Empty(ET.DoubleSetCardNum);
                    Assert.Empty(ET.DoubleSetCardPointNum);
                }));
        }

        [Fact]
        public void TheComputerRanksItsAffordableCardsStrongestFirst()
        {
            List<int> hp = null;
            Play(null, 20, Check(() =>
            {
                // Only three foot soldier cards, at 5, 20 and 10 HP, remain in faction 1's hand,
                // and 1000 makes each of them affordable.
                CardInfo[] c = Fac(1).C_Data;
                for (int i = 0; i < c.Length; i++) c[i].Type = CARDTYPE.NO;
                int[] set = { 5, 20, 10 };
                for (int i = 0; i < 3; i++) { c[i].SetData(CARDTYPE.HOHEI); c[i].HP = set[i]; }
                Fac(1).Sisan = 1000;
                int cur = ET.CurSeiryoku;
                // SearchSetOkCardLinst works for the current faction, so CurSeiryoku is switched
                // to 1 for the call and put back afterwards.
                ET.CurSeiryoku = 1;
                hp = MainTask().SearchSetOkCardLinst().Select(k => k.HP).ToList();
                ET.CurSeiryoku = cur;
            }));
            Assert.Equal(new[] { 20, 10, 5 }, hp);
        }

        [Fact]
        public void CardIncomeFollowsTheSecondSkillWhenTheFirstNamesAUnitOfTheOtherKind()
        {
            int income = -1;
            Play(null, 20, Check(() =>
            {
                // Edits faction 1's row of the loaded table in place, so the skill settings apply
                // to the call below.
                List<object> row = MD.AllData.Main_Data[(int)DDT.SEIRYOKU].MDataSet[1].Data;
                // Finds the first unit whose ISKIHON column equals k and gives its index as text.
                Func<int, string> unitOfKind = k => Enumerable.Range(0, MD.GetDataNum(DDT.UNIT)).First(u => MD.GetInt(DDT.UNIT, u, (int)DUNIT.ISKIHON) == k).ToString();
                // The first skill of type 2 targets a unit with ISKIHON 0, and the second targets
                // one with ISKIHON 1.
                row[(int)DSEIRYOKU.KYOUKA_TYPE1] = "2"; row[(int)DSEIRYOKU.KYOUKA_TAR_UNIT1] = unitOfKind(0);
                row[(int)DSEIRYOKU.KYOUKA_TYPE2] = "2"; row[(int)DSEIRYOKU.KYOUKA_TAR_UNIT2] = unitOfKind(1);
                // Reset to 0 so the value read afterwards comes only from this call.
                Fac(1).GetPointPerTurn = 0;
                MainTask().CardGet_ForCARDGET_7(1);
                income = Fac(1).GetPointPerTurn;
            }));
            Assert.Equal(72 + 3, income);                                        // two points: 72 + 2 * 1.5
        }

        // ---------------- rules without the window

        [Fact]
        public void CombatResultFollowsUnitKindStatusAndThePoint()
        {
            // Loads the same data as the game with no window: copy the files, read the data
            // tables, then initialise the constants and the game data in that order.
            UseFilesOf("004_RendaVia");
            MD.LoadAndSelectData("data/obj/init.ini", "data/obj", "data/obj/Param.cd3");
            ConstParam.Init();
            GAMEDATA.Init();
            GAMEDATA.PlayerSyozoku = -1;
            ENEMYTURNSET.AttackData a = new ENEMYTURNSET.AttackData();
            // Each fight clears both points, puts the attacker on point 0 and, unless tt is NO, a
            // defender on point 1, then returns target damage, attacker damage, point damage, the
            // ranged flag and the point-cleared flag.
            Func<CARDTYPE, CardInfo.UnitStatus, CARDTYPE, CardInfo.UnitStatus, int[]> fight = (ft, fs, tt, ts) =>
            {
                Pt(0).Card.Type = CARDTYPE.NO; Pt(1).Card.Type = CARDTYPE.NO;
                Unit(0, ft); Pt(0).Card.Status = fs;
                if (tt != CARDTYPE.NO) { Unit(1, tt); Pt(1).Card.Status = ts; }
                a.CalcCombat(0, 1);
                return new[] { a.To_Damage, a.From_Damage, a.To_PointDamage, a.IsKansetu ? 1 : 0, a.IsPointClear ? 1 : 0 };
            };
            CardInfo.UnitStatus n = CardInfo.UnitStatus.NORMAL;
            // A foot soldier deals 7 and takes 4 back.
            Assert.Equal(new[] { 7, 4, 0, 0, 0 }, fight(CARDTYPE.HOHEI, n, CARDTYPE.HOHEI, n));
            Assert.Equal(new[] { 7, 0, 0, 1, 0 }, fight(CARDTYPE.YUMITUKAI, n, CARDTYPE.HOHEI, n));     // ranged: no counter
            // KYOUKOU doubles the attacker's damage, from 7 to 14.
            Assert.Equal(new[] { 14, 4, 0, 0, 0 }, fight(CARDTYPE.HOHEI, CardInfo.UnitStatus.KYOUKOU, CARDTYPE.HOHEI, n));
            // A KONRAN defender does not strike back.
            Assert.Equal(new[] { 7, 0, 0, 0, 0 }, fight(CARDTYPE.HOHEI, n, CARDTYPE.HOHEI, CardInfo.UnitStatus.KONRAN));
            Pt(1).Diffence = 3;
            // With no defender the target damage is -1, and the attack cuts the point's defence by
            // 1 of its 3 while taking 4.
            Assert.Equal(new[] { -1, 4, 1, 0, 0 }, fight(CARDTYPE.HOHEI, n, CARDTYPE.NO, n));
            // It takes all 3 of the defence, clears the point and takes nothing back.
            Assert.Equal(new[] { -1, 0, 3, 0, 1 }, fight(CARDTYPE.KOUSAKUIN, n, CARDTYPE.NO, n));       // siege
            // SOGEKISYU takes 8 back, twice a foot soldier's 4.
            Assert.Equal(new[] { -1, 8, 1, 0, 0 }, fight(CARDTYPE.SOGEKISYU, n, CARDTYPE.NO, n));
            Pt(1).Diffence = 1;
            // Defence 1 falls to a foot soldier's 1, so the point is cleared.
            Assert.Equal(1, fight(CARDTYPE.HOHEI, n, CARDTYPE.NO, n)[4]);
            // Reuses the last fight's units with the attacker at 4 HP, the same 4 the point would
            // deal back.
            Pt(0).Card.HP = 4;
            a.CalcCombat(0, 1);
            Assert.False(a.IsPointClear);                                      // the attacker would not survive
            // GENJYUTUSI's confusion comes by chance, so fights repeat up to 100 times until one
            // confuses; the attacker in that fight takes no counter damage.
            for (int i = 0; i < 100 && !a.IsKonran; i++) fight(CARDTYPE.GENJYUTUSI, n, CARDTYPE.HOHEI, n);
            Assert.True(a.IsKonran);
            Assert.Equal(0, a.From_Damage);
        }
    }
}
