/*
 * Application entry point. It builds the startup parameters, makes the executable's folder the
 * current directory and lists four texture file names. It then hands these, together with an
 * InitTaskSetTask, to GV.GameStart; that startup task sets up the rest of the game.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Jalvirix;
using RendaVia;

namespace RendaVia
{
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        static class Program
        {
                /// <summary>
                /// アプリケーションのメイン エントリ ポイントです。
                /// </summary>
                [STAThread]
                static void Main()
                {
                        //初期化情報設定
                        Jalvirix.InitTaskParam p_task = new Jalvirix.InitTaskParam(0, 4, 5, 7, 12, 21, 22, 27, 28, 29, 32);

                        //カレントディレクトリ設定
                        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

                        // Four relative texture file names, passed to GameStart in this order;
                        // relative names resolve from the current directory set just above.
                        string[] texnum = new string[4];
                        texnum[0] = "cr0.png";
                        texnum[1] = "Map.png";
                        texnum[2] = "cr1.png";
                        texnum[3] = "ending.png";

                        //タスク生成
                        InitTaskSetTask Init = new InitTaskSetTask();

                        //ゲームの初期化
                        GV.GameStart(
                                640,
                                480,
                                true,
                                p_task,
                                texnum,
                                Init,
                                1,
                                (Jalvirix.JalvirixDialog)null,   //解像度変更と窓化可能かを決めるダイアログ
                                true,
                                "あきかぜのマホウ  (はるかぜのマホウ Custom Version)"
                                );
                }
        }
}
