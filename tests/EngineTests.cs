/*
 * Engine tests start the game loop through GameRunner with the tests/engine files and a first
 * task. Steps run between frames act on the game, and the frames record what they saw. The first
 * test adds three tasks with priorities and kills one of them. The second test loads an interface,
 * clicks the window, and records each button's status on every frame.
 */
using System;
using System.Collections.Generic;
using Jalvirix;
using Xunit;

namespace Tests
{
    /// <summary>A game task that runs an action every frame.</summary>
    public class ActionTask : Task
    {
        public ActionTask(Action frame)
        {
            // The given action is the task's only main function.
            MainFunc = new taskMainFunc[] { () => frame() };
        }
    }

    public class EngineTests
    {
        /// <summary>Starts the engine as the games do, with the engine's test files and first as the first task.</summary>
        internal static void RunEngine(Task first, int timeoutSeconds, params Func<bool>[] steps)
        {
            // GameStart returns only after the runner's timer sets the end flag, which happens
            // once all steps are done or the timeout has passed.
            GameRunner.Run("tests/engine", () => GV.GameStart(640, 480, true,
                new InitTaskParam(0, 4, 5, 7, 12, 21, 22, 27, 28, 29, 32), new[] { "sys0.png" },
                first, 1, null, true, "test"), timeoutSeconds, steps);
        }

        [Fact]
        public void TasksRunInPriorityOrderAndTargetKillRemovesOne()
        {
            List<string> order = new List<string>();
            ActionTask a = new ActionTask(() => order.Add("a"));
            ActionTask b = new ActionTask(() => order.Add("b"));
            ActionTask c = new ActionTask(() => order.Add("c"));
            // The first task does nothing, and the three tasks are added by a step once the window
            // exists.
            RunEngine(new ActionTask(() => { }), 10,
                GameRunner.Do(() =>
                {
                    TaskManager.Add(a, TaskType.GAMEPARTS, 20);
                    TaskManager.Add(b, TaskType.GAMEPARTS, 15);
                    TaskManager.Add(c, TaskType.GAMEPARTS, 17);
                }),
                () => order.Count >= 3,
                GameRunner.Do(() => { TaskManager.TargetKill(c); order.Clear(); }),
                () => order.Count >= 4);
            // Clearing drops frames from before the kill, so the last four entries are two frames
            // of b then a, with c absent.
            Assert.Equal(new[] { "b", "a", "b", "a" }, order.GetRange(order.Count - 4, 4).ToArray());
        }

        [Fact]
        public void AClickOnTheWindowReachesAnInterfaceButtonAsClick()
        {
            JalvirixInterface title = null;
            List<JalvirixButton.ButtonStatus>[] seen = { new List<JalvirixButton.ButtonStatus>(), new List<JalvirixButton.ButtonStatus>() };
            RunEngine(new ActionTask(() =>
            {
                // The interface is built on the first frame, inside the running engine, and the
                // title != null step waits for it.
                if (title == null)
                {
                    GV.P_Graphic.LoadInterfaceFile("obj/Interface.txt");
                    title = new JalvirixInterface("TITLE", null);
                }
                title.Draw();
                title.GetInput();
                // Both buttons' statuses are logged on every frame, so a CLICK shows up even if it
                // lasts only one frame.
                for (int i = 0; i < 2; i++) seen[i].Add(title.ButtonInputData[i]);
            }), 10,
                () => title != null,
                GameRunner.Do(() => GameRunner.Click(150, 110)),
                () => seen[0].Contains(JalvirixButton.ButtonStatus.CLICK),
                GameRunner.Do(() => GameRunner.Click(150, 210)),
                GameRunner.Wait(0.3));
            Assert.Single(title.Tex);
            Assert.Equal(2, title.Button.Count);
            // The second button is hidden in mode 0 (flag 0), so its click is not taken.
            Assert.DoesNotContain(JalvirixButton.ButtonStatus.CLICK, seen[1]);
        }
    }
}
