// これがタスクだよん, 1枚のみ
// ゲームスタート前にするかもしんない処理をしているゴミみたいなタスクです

namespace RendaVia
{
        /// <summary>
        /// A task whose one main function calls CL7G.GameModeCalcForFirst, making the mode stored
        /// by CL7G.SetGameMode the current one.
        /// </summary>
        public class TaskFirst : Jalvirix.Task
        {
                public TaskFirst()
                {
                        //メイン関数の追加予定タスクを処理の分だけ用意したずねノ
                        // func = function = 関数
                        this.MainFunc = new Jalvirix.taskMainFunc[1];
                        //1番に最初に行う命令にわりあてる
                        this.MainFunc[0] = new Jalvirix.taskMainFunc(this.MainFunc_0);
                }

                /// <summary>
                /// ゲーム開始したら最初にする処理
                /// </summary>
                public void MainFunc_0()
                {
                        // InitTaskSetTask adds this task with the value 1; it adds the save and
                        // main tasks with 13 and 14.
                        CL7G.GameModeCalcForFirst();
                }
        }
}
