/*
 * Drives the CL8 game end to end: RunGame starts it through GameRunner.Run with a list of steps,
 * each a Func<bool>, where click steps report true once the click is sent and condition steps name
 * the mode or sub-mode the game must reach. Helpers build the common prefixes (speed-up and title
 * menu, new game, first turn) and change the shared static state in GAMEDATA and CL8G directly, as
 * Own and Unit do. The last tests call the game's battle, development and computer-turn functions
 * inside a Check step once the first turn has begun, so the game's data is loaded when they run.
 */
extern alias CL8;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jalvirix;
using CL8::RendaVia;
using Xunit;
using static Tests.GameRunner;

namespace Tests
{
    /// <summary>
    /// CL8 (003) started as its Program.Main starts it and driven by clicks at the places its code
    /// and data/obj/Param.cd3 give. Menu rows: x 521-640, y 33+20i..55+20i (slots from x 443).
    /// Map (scroll 0): bases 0 (60,120) 1 (200,120) 2 (340,120) 3 (60,260) 4 (200,260) ...;
    /// faction 0 holds 0, 1, 3; faction 2 holds 2, 4, 5, 7; faction 1 is far south-east.
    /// Faction 0's cards: 0, 1 歩兵, 2 弓使い, 3 町(単), 4 同盟, 5 停戦, 6 魔術師 (not yet usable).
    /// </summary>
    public class CL8Tests
    {
        /// <summary>
        /// Shorthands over the game's static state; Card always reads faction 0's card k, the
        /// faction these tests play.
        /// </summary>
        static MAINMODE Mode { get { return CL8MC.GetCurMMode(); } }
        static int Sub { get { return CL8MC.GetCurSMode(); } }
        static PointData Pt(int p) { return GAMEDATA.P_Data[p]; }
        static SeiryokuData Fac(int s) { return GAMEDATA.S_Data[s]; }
        static CardInfo Card(int k) { return Fac(0).C_Data[k]; }

        // The running task of type T (null before it is added), found by walking the task list from a probe task.
        static T TaskOf<T>() where T : Task
        {
            // The probe is added as a GAMEPARTS task with priority 32, then PrevTask is followed
            // back from it until a task of type T or the start of the list.
            ActionTask probe = new ActionTask(() => { });
            TaskManager.Add(probe, TaskType.GAMEPARTS, 32);
            Task t = probe;
            while (t != null && !(t is T)) t = t.PrevTask;
            // The probe is killed before returning, so it does not stay in the task list.
            TaskManager.TargetKill(probe);
            return (T)t;
        }
        /// <summary>
        /// The title menu counts as shown only when the save/load task is on function 1 and the
        /// mode is SELECT with sub-mode INIT.
        /// </summary>
        static bool Menu() { CL7SaveAndLoad t = TaskOf<CL7SaveAndLoad>(); return t != null && t.FuncNumber == 1 && Mode == MAINMODE.SELECT && Sub == (int)DSELECT.INIT; }

        static void RunGame(string mainSav, int timeout, params Func<bool>[] steps)
        {
            // Every run first sets both time rates to 3 and waits for the title menu, so each
            // test's own steps start at the menu.
            Func<bool>[] first = {
                Do(() => { GV.P_System.SetTimeRate(true, 3); GV.P_System.SetTimeRate(false, 3); }),
                Menu };
            GameRunner.Run("003_RendaVia", () =>
            {
                // mainSav's lines come first, then eight lines of 0@nodata; a null mainSav leaves
                // the existing file as it is.
                if (mainSav != null) File.WriteAllText("save/main.sav", mainSav + "\n" + string.Concat(Enumerable.Repeat("0@nodata\n", 8)));
                GV.GameStart(640, 480, true, new InitTaskParam(0, 4, 5, 7, 12, 22, 23, 28, 29, 30, 33),
                    new[] { "cr0.png", "Map.png", "cr1.png", "ending.png", "cr2.png" }, new InitTaskSetTask(), 1,
                    (JalvirixDialog)null, true, "はぐれどりのマホウ");
            }, timeout, first.Concat(steps).ToArray());
        }

        // A click a few frames after the last one (the engine ignores input for two frames after a click).
        static Func<bool> At(int x, int y, MouseButtons b = MouseButtons.Left) { return At(() => new System.Drawing.Point(x, y), b); }
        static Func<bool> At(Func<System.Drawing.Point> where, MouseButtons b = MouseButtons.Left)
        {
            // The stopwatch starts on the first call of this step, once the previous step has
            // finished, and the click is sent only after 0.07 s.
            Stopwatch w = null;
            return () =>
            {
                if (w == null) w = Stopwatch.StartNew();
                if (w.Elapsed.TotalSeconds < 0.07) return false;
                // where() is evaluated when the click is sent, so AtPoint's position follows any
                // scrolling done before then.
                Click(where().X, where().Y, b);
                return true;
            };
        }
        /// <summary>
        /// Base p's position plus the map scroll offset MoveData, 4 pixels inside; with scroll 0,
        /// base 1 is clicked at (204, 124).
        /// </summary>
        static Func<bool> AtPoint(int p) { return At(() => new System.Drawing.Point(Pt(p).X + GAMEDATA.MoveData.X + 4, Pt(p).Y + GAMEDATA.MoveData.Y + 4)); }
        /// <summary>
        /// Card icons are 47 pixels apart on row y 20: card 0 at x 27, card 4 at x 215.
        /// </summary>
        static Func<bool> AtCard(int k) { return At(47 * k + 27, 20); }
        /// <summary>
        /// A right-click in the middle of the screen, used to cancel a choice or step back.
        /// </summary>
        static Func<bool> Right() { return At(320, 300, MouseButtons.Right); }
        static Func<bool> Check(Action a) { return Do(a); }
        static Func<bool>[] S(params Func<bool>[] steps) { return steps; }
        static Func<bool> Option { get { return At(610, 11); } }
        static Func<bool> Custom { get { return At(610, 37); } }
        static Func<bool> TurnEnd { get { return At(610, 65); } }

        // Menu → ロード → empty slot 0 → difficulty row → opening → the faction choice.
        static Func<bool>[] NewGame(int level)
        {
            return S(At(580, 44), () => Sub == (int)DSELECT.LOAD,
                At(540, 44), () => Sub == (int)DSELECT.NANIDO,
                At(580, 44 + 20 * level), () => Mode == MAINMODE.OP_ED_EVENT,
                At(320, 240), () => Mode == MAINMODE.GAMESTART);
        }
        // ... faction 0 chosen and confirmed, the banner over, then setup.
        static Func<bool>[] FirstTurn(int level, Action setup)
        {
            // Base 0 picks faction 0 and (135, 195) confirms; setup runs once the first turn
            // reaches INIT, before the test's own steps.
            return NewGame(level).Concat(S(AtPoint(0), () => Sub == (int)DGAMESTART.ISOK,
                At(135, 195), () => Mode == MAINMODE.MAIN_MY && Sub == (int)DMAIN_MY.INIT, Do(setup ?? (() => { })))).ToArray();
        }
        static void Play(Action setup, int timeout, params Func<bool>[] steps)
        {
            // Play always starts on difficulty 1 with faction 0 and writes no main.sav.
            RunGame(null, timeout, FirstTurn(1, setup).Concat(steps).ToArray());
        }
        static void Own(int p, int s)
        {
            // The old owner is found through Syozoku, so its PointNum list loses p before Syozoku
            // changes; the new owner's list gets p at its end.
            Fac(Pt(p).Syozoku).PointNum.Remove(p);
            Pt(p).Syozoku = s;
            Fac(s).PointNum.Add(p);
        }
        // A unit from card k of faction s standing on p, ready to act (as on the turn after its placement).
        static void Unit(int p, int k, int s = 0)
        {
            // Counts the card as placed once more and sets its Time to 0, as a used card has;
            // IsTurnEnd false lets the unit act this turn.
            Fac(s).C_Data[k].CurNumUnitSetted++;
            Fac(s).C_Data[k].Time = 0;
            Pt(p).Card.SetData(Fac(s).C_Data[k]);
            Pt(p).Card.IsTurnEnd = false;
        }
        // The game ends by itself, long before the steps (which never end) time out.
        static void AssertQuits(Func<bool>[] before, Func<bool> quit)
        {
            // The last step never returns true, so the run can stop early only when the game ends,
            // which the runner reports with an "ended at step" message; finishing within 20 of the
            // 30 seconds rules out a timeout.
            Stopwatch w = Stopwatch.StartNew();
            Exception e = Record.Exception(() => RunGame(null, 30, before.Concat(S(quit, () => false)).ToArray()));
            Assert.Contains("ended at step", e.Message);
            Assert.True(w.Elapsed.TotalSeconds < 20);
        }

        // ---------------- the frame

        [Fact]
        public void TheTitleLogoLeadsToTheMenuWhereSaveIsLockedAndRightClickStays()
        {
            // Started before the run, so the first check sees all the time taken until the title
            // menu appeared.
            Stopwatch title = Stopwatch.StartNew();
            RunGame(null, 20,
                Check(() => Assert.True(title.Elapsed.TotalSeconds > 0.9)),      // 2.8 s at three times the speed
                At(580, 64), Wait(0.2), () => Mode == MAINMODE.SELECT && Sub == (int)DSELECT.INIT,   // セーブ: no game yet
                Right(), Wait(0.2), () => Mode == MAINMODE.SELECT && Sub == (int)DSELECT.INIT,
                At(580, 84), () => Sub == (int)DSELECT.DELETE,                       // 消去
                Right(), () => Sub == (int)DSELECT.INIT,
                At(580, 44), () => Sub == (int)DSELECT.LOAD,
                Check(() => Assert.Equal("Dt1: No Data", SaveLoad.GetSaveDataList()[0])));
        }

        [Fact]
        public void ANewGameOnAnEmptySlotTakesTheDifficultyAndPlaysTheOpening()
        {
            // y 104 is the fourth row from 44, slot 3; the difficulty rows use the same spacing,
            // with 難しい at y 84 and 易しい at y 44.
            RunGame(null, 20, At(580, 44), () => Sub == (int)DSELECT.LOAD,
                At(540, 104), () => Sub == (int)DSELECT.NANIDO,                       // slot 3 is empty
                Right(), () => Sub == (int)DSELECT.LOAD,
                At(540, 104), () => Sub == (int)DSELECT.NANIDO,
                At(580, 84), Wait(0.2), () => Sub == (int)DSELECT.NANIDO,              // 難しい is locked
                At(580, 44), () => Mode == MAINMODE.OP_ED_EVENT,                       // 易しい
                Check(() =>
                {
                    // 易しい sets GameLevel 0, and the starting layout and cards are already loaded
                    // while the opening is shown.
                    Assert.Equal(0, CL8G.GameLevel);
                    Assert.Equal(new[] { 0, 1, 3 }, Fac(0).PointNum);
                    Assert.Equal(new[] { 10, 11, 12 }, Fac(1).PointNum);
                    Assert.Equal(30f, Fac(0).Gijyutu);
                    Assert.Equal(100, Card(0).Time);
                    Assert.Equal(0, Card(6).SetLevel);
                }),
                Wait(0.5), () => Mode == MAINMODE.OP_ED_EVENT,                        // the opening waits for a click
                At(320, 240), () => Mode == MAINMODE.GAMESTART && Sub == (int)DGAMESTART.INIT);
        }

        [Fact]
        public void AFactionIsChosenByItsBaseConfirmedOrChosenAgainAndTheFirstTurnStarts()
        {
            // (547, 43) is the second scenario's button and base 6 is an independent base; neither
            // advances. Base 2 makes the player faction 2 until 勢力を選び直す returns to the choice.
            RunGame(null, 20, NewGame(1).Concat(S(
                At(547, 43), AtPoint(6), Wait(0.3), () => Sub == (int)DGAMESTART.INIT,   // locked scenario 2, independent base
                Check(() => Assert.Equal(0, CL8G.NumScenario)),
                AtPoint(2), () => Sub == (int)DGAMESTART.ISOK,
                Check(() => Assert.Equal(2, CL8G.PlayerSyozoku)),
                At(280, 195), () => Sub == (int)DGAMESTART.INIT,                        // 勢力を選び直す
                AtPoint(0), () => Sub == (int)DGAMESTART.ISOK,
                At(135, 195), () => Mode == MAINMODE.MAIN_MY,                           // ゲーム開始
                Check(() => Assert.Equal((int)DMAIN_MY.GAMESTART_MES, Sub)),
                () => Sub == (int)DMAIN_MY.INIT,
                Check(() =>
                {
                    Assert.Equal(0, CL8G.PlayerSyozoku);
                    Assert.Equal(0, CL8G.E_Data.CurSeiryoku);
                }))).ToArray());
        }

        [Fact]
        public void UnlockedHardModeAndSecondScenarioCanBeChosen()
        {
            // With main.sav "1\n1" the hard row (y 84, GameLevel 2) and the second scenario can be
            // chosen; (547, 17) returns to scenario 0 and its layout.
            RunGame("1\n1", 20, At(580, 44), () => Sub == (int)DSELECT.LOAD,
                At(540, 44), () => Sub == (int)DSELECT.NANIDO,
                At(580, 84), () => Mode == MAINMODE.OP_ED_EVENT,
                At(320, 240), () => Mode == MAINMODE.GAMESTART,
                At(547, 43), () => CL8G.NumScenario == 1,
                Check(() =>
                {
                    Assert.Equal(2, CL8G.GameLevel);
                    Assert.Equal(new[] { 0 }, Fac(0).PointNum);             // Paramh.cd3's layout
                    Assert.Equal(40f, Fac(0).Gijyutu);
                }),
                At(547, 17), () => CL8G.NumScenario == 0,
                Check(() => Assert.Equal(new[] { 0, 1, 3 }, Fac(0).PointNum)));
        }

        [Fact]
        public void OptionSavesIntoASlotLoadsItBackWithTheDifficultyAndErasesIt()
        {
            // The shipped slot 0 file is the reference for an empty slot; erasing slot 2 must
            // write the same content.
            string fresh = File.ReadAllText(Path.Combine(RepoRoot, "003_RendaVia/save/0.sav"));
            // Base 0's development is 4 when saved; the Do step afterwards changes development,
            // difficulty and base 2's owner, and loading must undo all three.
            RunGame(null, 30, FirstTurn(0, () => Pt(0).Hatten = 4).Concat(S(
                Option, () => Mode == MAINMODE.SELECT && Sub == (int)DSELECT.INIT,
                Right(), () => Mode == MAINMODE.MAIN_MY && Sub == (int)DMAIN_MY.INIT,                   // back to the game
                Option, () => Mode == MAINMODE.SELECT,
                At(580, 64), () => Sub == (int)DSELECT.SAVE,
                At(540, 84), () => Sub == (int)DSELECT.INIT,                          // slot 2
                Check(() => Assert.EndsWith("(易)", SaveLoad.GetSaveDataList()[2])),
                Do(() => { Pt(0).Hatten = 1; CL8G.GameLevel = 1; Own(2, 0); }),
                At(580, 44), () => Sub == (int)DSELECT.LOAD,
                At(540, 84), () => Mode == MAINMODE.MAIN_MY && Sub == (int)DMAIN_MY.INIT,
                Check(() =>
                {
                    Assert.Equal(0, CL8G.GameLevel);
                    Assert.Equal(4, Pt(0).Hatten);
                    Assert.Equal(2, Pt(2).Syozoku);
                    Assert.Equal(new[] { 0, 1, 3 }, Fac(0).PointNum);
                }),
                Option, () => Mode == MAINMODE.SELECT,
                At(580, 84), () => Sub == (int)DSELECT.DELETE,
                At(540, 84), () => Sub == (int)DSELECT.INIT,
                Check(() => Assert.Equal("Dt3: No Data", SaveLoad.GetSaveDataList()[2])))).ToArray());
            Assert.Equal(fresh, File.ReadAllText("save/2.sav"));                       // the shipped slot is a fresh one
        }

        [Fact]
        public void TheMenuEscapeAndClosingTheWindowQuit()
        {
            // Three ways out: the menu's 終了 row, Escape on the title menu, and closing the window
            // during the first turn.
            AssertQuits(S(), At(580, 104));                                            // 終了
            AssertQuits(S(), Do(() => Key(Keys.Escape)));
            AssertQuits(FirstTurn(1, null), Do(() => GV.VARIABLE.Window.Close()));
        }

        [Fact]
        public void LosingEveryBaseEndsTheGameAndANewGameStartsClean()
        {
            // Setup hands faction 0's three bases to faction 2, so the first round's tech result,
            // once clicked, leads to the game over.
            Play(() => { Own(0, 2); Own(1, 2); Own(3, 2); }, 60, S(
                TurnEnd, () => CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11,
                At(320, 240), () => Mode == MAINMODE.MAIN_ENEMY && Sub == (int)DMAIN_ENEMY.GAMEOVER,           // the "lost every base" message
                () => Mode == MAINMODE.SELECT,
                Menu,
                At(580, 64), Wait(0.2), () => Sub == (int)DSELECT.INIT)               // back to the title: save locked
                // A new game after it: its first round hands the turn back to the player.
                .Concat(FirstTurn(1, null)).Concat(S(
                TurnEnd, () => CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11,
                At(320, 240), () => Mode == MAINMODE.MAIN_MY && Sub == (int)DMAIN_MY.INIT,
                Check(() => Assert.Equal(1, GAMEDATA.Turn)))).ToArray());
        }

        [Fact]
        public void HoldingEveryBaseShowsTheEndingUntilAClickThenTheTitle()
        {
            // Every base not yet held by faction 0 is given to it, so the end of the first round
            // shows the ending.
            Play(() => { for (int p = 0; p < ConstParam.POINTNUM; p++) if (Pt(p).Syozoku != 0) Own(p, 0); }, 40,
                TurnEnd, () => CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11,
                At(320, 240), () => Mode == MAINMODE.ENDING,
                Wait(0.5), () => Mode == MAINMODE.ENDING,
                At(320, 240), () => Mode == MAINMODE.SELECT,
                Menu,
                At(580, 64), Wait(0.2), () => Sub == (int)DSELECT.INIT);
        }

        // ---------------- the turn

        [Fact]
        public void AReadyCardIsPlacedOnAnOwnBasePaidFromItsDevelopment()
        {
            // Base 0 keeps its development of 3, base 3 gets 1 and base 1 gets 0, so the three
            // placements pay the cost of 2 in full, short and not at all.
            Play(() => { Pt(3).Hatten = 1; Pt(1).Hatten = 0; }, 30,
                AtCard(2), () => Sub == (int)DMAIN_MY.UNIT_SET,
                Right(), () => Sub == (int)DMAIN_MY.INIT,                                               // right-click cancels
                AtCard(0), () => Sub == (int)DMAIN_MY.UNIT_SET && CL8G.CurSelectedCardNum == 0,
                AtPoint(2), Wait(0.2), () => Sub == (int)DMAIN_MY.UNIT_SET,            // not an own base
                AtPoint(0), () => Sub == (int)DMAIN_MY.UNIT_SETTING,
                () => Sub == (int)DMAIN_MY.INIT,
                AtCard(0), Wait(0.2), () => Sub == (int)DMAIN_MY.INIT,                                  // used: not ready now
                AtCard(1), () => Sub == (int)DMAIN_MY.UNIT_SET, AtPoint(3), () => Sub == (int)DMAIN_MY.INIT && Pt(3).Card.Type == 0,
                AtCard(2), () => Sub == (int)DMAIN_MY.UNIT_SET, AtPoint(1), () => Sub == (int)DMAIN_MY.INIT && Pt(1).Card.Type == 1,
                Check(() =>
                {
                    Assert.Equal(new[] { 30, 1 }, new[] { Pt(0).Card.HP, Pt(0).Hatten });    // cost 2 from 3
                    Assert.Equal(new[] { 15, 0 }, new[] { Pt(3).Card.HP, Pt(3).Hatten });    // development short: half HP
                    Assert.Equal(8, Pt(1).Card.HP);                                          // none left: a third
                    Assert.Equal(new[] { 0, 1 }, new[] { Card(0).Time, Card(0).CurNumUnitSetted });
                    Assert.True(Pt(0).Card.IsTurnEnd);
                }));
        }

        [Fact]
        public void ASelectedUnitWithdrawsMovesOrAttacksAndCaptures()
        {
            // Units from cards 0, 1 and 2 stand ready on bases 0, 1 and 3: clicking the selected
            // unit's own base withdraws it, an empty own base moves it there, and an enemy base
            // attacks.
            Play(() => { Unit(0, 0); Unit(1, 1); Unit(3, 2); }, 30,
                AtPoint(3), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,
                Right(), () => Sub == (int)DMAIN_MY.INIT,
                AtPoint(3), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,
                AtPoint(3), () => Sub == (int)DMAIN_MY.INIT && Pt(3).Card.Type == ConstParam.UNIT_NO,     // withdraw
                Check(() => Assert.Equal(0, Card(2).CurNumUnitSetted)),
                AtPoint(0), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,
                AtPoint(3), () => Sub == (int)DMAIN_MY.POINTUNIT_MOVE,
                () => Sub == (int)DMAIN_MY.INIT && Pt(3).Card.Type == 0,
                Check(() => Assert.True(Pt(0).Card.Type == ConstParam.UNIT_NO && Pt(3).Card.IsTurnEnd)),
                AtPoint(1), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,
                AtPoint(2), () => Sub == (int)DMAIN_MY.POINTUNIT_ATTACK,
                () => Sub == (int)DMAIN_MY.INIT,
                Check(() =>
                {
                    Assert.Equal(0, Pt(2).Syozoku);                                         // captured
                    Assert.Equal(new[] { 0, 1, 3, 2 }, Fac(0).PointNum);
                    Assert.DoesNotContain(2, Fac(2).PointNum);
                    // The attacker (card 1's unit, type 0) now stands on base 2 with 24 HP and the
                    // defence at 0, leaving base 1 empty.
                    Assert.Equal(new[] { 0, 24, 0 }, new[] { Pt(2).Card.Type, Pt(2).Card.HP, Pt(2).Diffence });
                    Assert.Equal(ConstParam.UNIT_NO, Pt(1).Card.Type);
                }));
        }

        [Fact]
        public void CustomUpgradesACardOrMakesOneUsablePaidFromTechnology()
        {
            // Faction 0 starts with 30 technology: 魔術師 costs 12 and leaves 18, becoming usable
            // with Time 100; raising 歩兵 from level 1 to 2 costs 15 and leaves 3, too little for
            // 弓使い.
            Play(null, 30,
                AtCard(0), () => Sub == (int)DMAIN_MY.UNIT_SET,
                AtCard(1), Wait(0.2), Check(() => Assert.Equal(1, Card(1).SetLevel)),  // a click on another card does not upgrade it
                AtCard(0), () => Sub == (int)DMAIN_MY.INIT,
                Custom, () => Sub == (int)DMAIN_MY.UNIT_CUSTOM,
                AtCard(6), () => Sub == (int)DMAIN_MY.INIT,                                             // 魔術師: 12
                Check(() => Assert.Equal(new[] { 1, 100, 18 }, new[] { Card(6).SetLevel, Card(6).Time, (int)Fac(0).Gijyutu })),
                Custom, () => Sub == (int)DMAIN_MY.UNIT_CUSTOM,
                AtCard(0), () => Sub == (int)DMAIN_MY.INIT,                                             // 歩兵 level 1 → 2: 15
                Check(() => Assert.Equal(new[] { 2, 36, 20, 3 }, new[] { Card(0).SetLevel, Card(0).HP_Max, Card(0).Gijyutu, (int)Fac(0).Gijyutu })),
                Custom, () => Sub == (int)DMAIN_MY.UNIT_CUSTOM,
                AtCard(1), Wait(0.2), () => Sub == (int)DMAIN_MY.UNIT_CUSTOM,         // 15 > 3
                Right(), () => Sub == (int)DMAIN_MY.INIT,
                Check(() => Assert.Equal(1, Card(1).SetLevel)));
        }

        [Fact]
        public void AnAllianceCardMakesTheNeighbourAnAllyThatCannotBeAttacked()
        {
            // A ready unit on base 1 gives the test something to attack with once faction 2 is an
            // ally.
            Play(() => Unit(1, 0), 30,
                AtCard(4), () => Sub == (int)DMAIN_MY.UNIT_SET,
                AtPoint(3), () => Sub == (int)DMAIN_MY.INIT && Pt(3).Card.Type == 23,                   // 同盟 next to faction 2's base 4
                () => CL8G.E_Data.DoumeiSeiryokuList.Contains(2),
                AtPoint(1), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,
                AtPoint(2), Wait(0.3), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,    // an ally's base: no attack
                Check(() => Assert.Equal(2, Pt(2).Syozoku)),
                AtPoint(3), Wait(0.3), () => Sub == (int)DMAIN_MY.POINTUNIT_SELECT,    // not a neighbour of base 1
                Right(), () => Sub == (int)DMAIN_MY.INIT);
        }

        [Fact]
        public void HoveringShowsEnemyCardsAndTheUnitInfoPanelAndRightDragScrolls()
        {
            // Reads the info panel's text, so each check sees what the panel shows for the hovered
            // base or card.
            Func<string> info = () => CL7G.Unit_Interface.InfoText.GetMessage();
            Play(null, 30,
                Do(() => MoveTo(Pt(2).X + 4, Pt(2).Y + 4)), () => CL8G.EnemyCardDraw == 2,
                Check(() => Assert.StartsWith("カナン（ゲル同盟）", info())),
                Do(() => MoveTo(47 * 4 + 27, 20)), () => CL8G.CurCursoledCardNum == 4,
                Wait(0.1), Check(() => Assert.StartsWith("技術開発(単独)", info())),    // faction 2's card 4
                Right(), () => CL8G.EnemyCardDraw == -1,
                Do(() => MoveTo(47 * 4 + 27, 20)), Wait(0.1), Check(() => Assert.StartsWith("同盟", info())),
                Do(() => Press(300, 300, MouseButtons.Right)), Wait(0.1),
                Do(() => MoveTo(200, 250)), Wait(0.1), Do(() => Release(200, 250, MouseButtons.Right)),
                Check(() => Assert.Equal(new System.Drawing.Point(-100, -50), GAMEDATA.MoveData)),
                Do(() => Press(200, 250, MouseButtons.Right)), Wait(0.1),
                Do(() => MoveTo(600, 400)), Wait(0.1), Do(() => Release(600, 400, MouseButtons.Right)),
                Check(() => Assert.Equal(new System.Drawing.Point(0, 0), GAMEDATA.MoveData)));
        }

        [Fact]
        public void EndingTheTurnRunsEveryFactionThenTheTechResultUntilAClick()
        {
            List<int> order = new List<int>();
            int minX = 0;
            // Card 0 starts the round at Time 40, so one round's recharge can be read off as 55.
            Play(() => Card(0).Time = 40, 60,
                Do(() => TaskManager.Add(new ActionTask(() =>
                {
                    if (Mode != MAINMODE.MAIN_ENEMY) return;
                    if (order.Count == 0 || order[order.Count - 1] != CL8G.E_Data.CurSeiryoku) order.Add(CL8G.E_Data.CurSeiryoku);
                    minX = Math.Min(minX, GAMEDATA.MoveData.X);
                }), TaskType.GAMEPARTS, 20)),
                TurnEnd, () => Mode == MAINMODE.MAIN_ENEMY,
                () => CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11,
                Wait(0.5), () => CL8G.E_Data.CurEnemyFuncNum == ENEMY_TURN.GIJYUTU_RESULT_11,
                Check(() => Assert.Contains("現在の技術：", CL7G.G_Interface.ResultText.GetMessage())),
                At(320, 240), () => Mode == MAINMODE.MAIN_MY && Sub == (int)DMAIN_MY.INIT,
                Check(() =>
                {
                    // Factions 0 to 11 take their turns in order, and 0 appears once more before
                    // the mode leaves MAIN_ENEMY.
                    Assert.Equal(Enumerable.Range(0, 12).Concat(new[] { 0 }), order);
                    Assert.True(minX < -400);                                              // scrolled to faction 1
                    Assert.Equal(1, GAMEDATA.Turn);
                    Assert.Equal(55, Card(0).Time);                                         // +15 a round
                    Assert.True(Fac(0).Gijyutu > 30);
                    Assert.Contains(new[] { 2, 4, 5, 7 }, p => Pt(p).Card.Type != ConstParam.UNIT_NO);  // faction 2 placed
                    Assert.Contains(new[] { 10 }, p => Pt(p).Card.Type != ConstParam.UNIT_NO);          // faction 1 too
                }));
        }

        // ---------------- rules the jobs rest on

        [Fact]
        public void BattleDamagesBothSidesAndABaseFallsOnlyWhenItsDefenceIsWornDown()
        {
            // The same order o is passed to every BattleCalc; fight reports whether the defending
            // base changed hands.
            CL8G.EnemyTurn.Order o = new CL8G.EnemyTurn.Order(2, 1, 2, -1);
            Func<PointData, PointData, bool> fight = (a, b) =>
            {
                CL8Func.BattleCalc(0, o);
                CL8Func.BattleResultSet(0, 0, a, b);
                return CL8G.E_Data.B_Result.IsAreaChange;
            };
            Play(null, 20, Check(() =>
            {
                Unit(1, 0); Unit(2, 0, 2);
                Assert.False(fight(Pt(1), Pt(2)));                                         // 10 dealt, 5 back
                Assert.Equal(new[] { 25, 20, 3 }, new[] { Pt(1).Card.HP, Pt(2).Card.HP, Pt(2).Diffence });
                Unit(1, 2);                                                                // 弓使い takes no counter damage
                Assert.False(fight(Pt(1), Pt(2)));
                Assert.Equal(new[] { 24, 11 }, new[] { Pt(1).Card.HP, Pt(2).Card.HP });
                Unit(1, 0); Pt(1).Card.HP = 4; Pt(2).Card.ToNoUnit();                       // worn out before the defence is
                Assert.False(fight(Pt(1), Pt(2)));
                Assert.Equal(new[] { ConstParam.UNIT_NO, 2, 1 }, new[] { Pt(1).Card.Type, Pt(2).Syozoku, Pt(2).Diffence });
                Unit(1, 1); Unit(2, 1, 2); Pt(2).Card.HP = 5;                              // the defender falls, then the defence
                Assert.True(fight(Pt(1), Pt(2)));                                          // 5 back, 2 for the last defence
                Assert.Equal(new[] { 0, 0, 23, ConstParam.UNIT_NO }, new[] { Pt(2).Syozoku, Pt(2).Card.Type, Pt(2).Card.HP, Pt(1).Card.Type });
                Assert.Equal(0, Fac(2).C_Data[1].CurNumUnitSetted);                        // the fallen unit's card is free again
            }));
        }

        [Fact]
        public void DevelopmentUnitsRaiseDevelopmentAndTechnologyAndCardsRecharge()
        {
            Play(null, 20, Check(() =>
            {
                Unit(0, 3);                                                                // 町(単) level 1: rate 1.1
                Card(1).Time = 50; Card(3).Time = 50; Card(4).Time = 50;
                // Hatten_ForExpCalc is reset before each pass, so each adds one turn of
                // experience: from development 3, two turns of 5 make 10, one level, giving 4.
                for (int turn = 0; turn < 2; turn++)
                {
                    Pt(0).Hatten_ForExpCalc = 0;
                    CL8Func.NaiseiUnitCalc(0, 0);
                    CL8Func.NaiseiResultSet(0, 0);
                }
                Assert.Equal(4, Pt(0).Hatten);                                             // (4 + 1) exp a turn, 10 a level
                Assert.Equal(30f + 0.95f + 1.05f, Fac(0).Gijyutu, 3);                       // 0.1 × development + 0.1 + 0.55
                CL8G.GameLevel = 2;
                CL8Func.NaiseiResultSet(0, 1);
                Assert.Equal(32f + 0.6f, Fac(0).Gijyutu, 3);                                // (0.3 + 0.1) × 1.5
                // One recharge adds 15 to card 1, 30 to card 3 and 3 to card 4, each from 50,
                // while card 6, not yet usable, stays at 0.
                CL8Func.CalcSyuunyuu(0);
                Assert.Equal(new[] { 65, 80, 53, 0 }, new[] { Card(1).Time, Card(3).Time, Card(4).Time, Card(6).Time });
                // One level below the maximum with 29 stored experience would give three levels,
                // so development must stop at Hatten_Max.
                Pt(0).Hatten = Pt(0).Hatten_Max - 1; Pt(0).Hatten_ForExpCalc = 29;
                CL8Func.NaiseiResultSet(0, 0);
                Assert.Equal(Pt(0).Hatten_Max, Pt(0).Hatten);                              // three levels at once stop at the maximum
            }));
        }

        [Fact]
        public void TheComputerDoesNotAttackAnAllyAndIndependentsDefendThreatenedBases()
        {
            // Runs the computer's three planning steps in order for faction s and returns its
            // plans.
            Func<int, List<CL8G.EnemyTurn.Order>> think = s =>
            {
                CL8G.E_Data.CalcForFirst(s);
                CL8G.E_Data.Hantei(s);
                CL8G.E_Data.Think(s);
                return CL8G.E_Data.OrderList;
            };
            Play(null, 20, Check(() =>
            {
                // A faction 2 unit on base 4 is expected to plan an attack (type 2) from base 4 on
                // a faction 0 base.
                Unit(4, 0, 2);
                Assert.Contains(think(2), o => o.Type == 2 && o.BasePoint == 4 && Pt(o.ToPoint).Syozoku == 0);
                Unit(3, 4);                                                                // 同盟 on base 3, next to base 4
                // Faction 2 then plans no attack at all and lists faction 0 among its allies.
                Assert.DoesNotContain(think(2), o => o.Type == 2);
                Assert.Contains(0, CL8G.E_Data.DoumeiSeiryokuList);
                Unit(1, 0);                                                                // base 2's neighbours now threaten it
                // Base 2, given to faction 11 with faction 0's unit beside it, must draw a defence
                // order (type 0) there.
                Own(2, 11);
                Assert.Contains(think(11), o => o.Type == 0 && o.BasePoint == 2);
                // The last faction's skipped attack still counts as carried out, so the step resumes after it.
                GAMEDATA.Turn = 2;
                CL8G.E_Data.CurSeiryoku = 11;
                CL8G.E_Data.WaitTimer = 0;
                CL8G.E_Data.CurResultSetNum = 0;
                CL8G.E_Data.OrderList.Clear();
                // Two orders are queued and UnitSet_3 is called directly on the running Main task,
                // found with TaskOf.
                CL8G.E_Data.OrderList.Add(new CL8G.EnemyTurn.Order(2, 2, 1, -1));
                CL8G.E_Data.OrderList.Add(new CL8G.EnemyTurn.Order(0, 2, -1, 0));
                TaskOf<Main>().UnitSet_3(11, false);
                Assert.Equal(2, CL8G.E_Data.CurResultSetNum);
            }));
        }
    }
}
