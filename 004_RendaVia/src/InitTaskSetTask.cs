/*
 * One-shot startup task. Its single main function loads the data files and adds the TaskFirst,
 * CL7SaveAndLoad and Main tasks with the values 1, 13 and 14. It then loads the interface file
 * before CL7GG.Init builds the interfaces, requests the SL_MAIN mode and initialises GAMEDATA.
 * Finally it removes itself with TargetKill. The mode request becomes current only when TaskFirst
 * runs CL7G.GameModeCalcForFirst.
 */
using Jalvirix;

// これがタスクだよん
// InitTaskSetとついたファイルは一個のみ
// ゲームを始める前にいるタスクのこと

namespace RendaVia
{
        public class InitTaskSetTask : Jalvirix.Task
        {
                public InitTaskSetTask()
                {
                        //メイン関数配列のメモリ確保
                        //Mainだけ使う場合の宣言, 使いたい関数の数に合わせる
                        this.MainFunc = new Jalvirix.taskMainFunc[1];
                        // Index 0 of the one-entry function array is the only step, so Init_0 is
                        // all this task does.
                        this.MainFunc[0] = new Jalvirix.taskMainFunc(this.Init_0);
                }

                /// <summary>
                /// ゲーム開始できるようにするゲームの設定
                /// </summary>
                public void Init_0()
                {
                        //初期化ファイル読み込み
                        MD.LoadAndSelectData("data/obj/init.ini", "data/obj", "data/obj/Param.cd3");

                        //ゲームスタート前に必ずおこなうタスク
                        TaskFirst p_tf = new TaskFirst();
                        Jalvirix.TaskManager.Add(p_tf, Jalvirix.TaskType.GAMEPARTS, 1);

                        //データ読み込みタスク生成
                        CL7SaveAndLoad p_save = new CL7SaveAndLoad();
                        Jalvirix.TaskManager.Add(p_save, Jalvirix.TaskType.GAMEPARTS, 13);

                        //メイン処理タスク生成
                        RendaVia.Main main = new RendaVia.Main();
                        Jalvirix.TaskManager.Add(main, Jalvirix.TaskType.GAMEPARTS, 14);
                        
                        //インターフェイスファイル登録
                        Jalvirix.GV.P_Graphic.LoadInterfaceFile("obj/Interface.txt");

                        //ゲーム共通設定
                        CL7GG.Init();
                        
                        //ゲーム設定
                        CL7G.SetGameMode(RendaVia.GAMEMODE.SL_MAIN);
                        GAMEDATA.Init();
                        
                        //TargetKill(削除したいタスク)
                        //処理終了したら使ってね
                        Jalvirix.TaskManager.TargetKill(this);
                }
        }
}
