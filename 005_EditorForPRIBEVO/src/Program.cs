/*
 * Loads the cd3 file named by the first argument, or the default path, into GD, then runs the
 * editor window on that same path.
 */
using System;
using System.Windows.Forms;

namespace EditorForPRIBEVO
{
    static class Program
    {
        /// <summary>
        /// 引数のcd3ファイル(なければdata/obj/ParamForEdit.cd3)を開いて編集する
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "data/obj/ParamForEdit.cd3";
            GD.Load_cd3(path);
            Application.Run(new EditorWindow(path));
        }
    }
}
