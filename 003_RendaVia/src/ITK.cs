/*
 * Runs startup once: it loads the parameter files, registers the game-part tasks, loads the
 * interface file, initializes the game state and selects the starting mode, then kills itself.
 * TaskFirst holds a single step with an empty body.
 */
using Jalvirix;


namespace RendaVia {
    public class InitTaskSetTask : Task {
        public InitTaskSetTask() {
            // A one-entry step array, so Init_0 is the only step this task runs.
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = Init_0;
        }

        public void Init_0() {
            MD.Load_cd3("data/obj/Param.cd3");
            MD.Load_HardModeData_cd3("data/obj/Paramh.cd3");
            TaskManager.Add(new TaskFirst(), TaskType.GAMEPARTS, 1);
            TaskManager.Add(new CL7SaveAndLoad(), TaskType.GAMEPARTS, 16);
            TaskManager.Add(new Main(), TaskType.GAMEPARTS, 14);
            TaskManager.Add(new OpeningEndingController(), TaskType.GAMEPARTS, 15);
            GV.P_Graphic.LoadInterfaceFile("obj/Interface.txt");
            CL7GG.Init();
            CL8GG.Init();
            CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.INIT);
            GAMEDATA.Init();
            // Kill happens last, after all registration and initialization are done.
            TaskManager.TargetKill(this);
        }
    }

    public class TaskFirst : Task {
        public TaskFirst() {
            MainFunc = new taskMainFunc[1];
            MainFunc[0] = MainFunc_0;
        }

        public void MainFunc_0() {
        }
    }
}
