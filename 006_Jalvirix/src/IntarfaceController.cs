/*
 * A task that draws one 512 by 512 Tex2D interface image when it runs, but only while
 * GV.Script_V.Tex has entries; it registers Main_0 as its single main step and adds no cleanup
 * beyond the base End.
 */
namespace Jalvirix
{
    /// <summary>
    /// インターフェースを制御するためのタスクです
    /// TextUtilを起動してください
    /// </summary>
    public class IntarfaceController : Task
    {
        //独自変数

        //表示用クラス
        Tex2D tex = null;

        /// <summary>
        /// インスタンス化
        /// </summary>
        public IntarfaceController()
        {
            MainFunc = new taskMainFunc[1] { new taskMainFunc(Main_0) };
            IsRewriteTexture = 1;
            tex = new Tex2D(0, 1, 0.0f, 0.0f, 512, 512);
            tex.SetTexUV(0, 0, 0, 1024, 1024);
        }


        //メイン処理群

        /// <summary>
        /// インターフェース用描画メイン処理
        /// </summary>
        public void Main_0()
        {
            if (GV.Script_V.Tex.Count != 0)
                tex.Draw();
        }

        //終了処理群

        /// <summary>
        /// インターフェース用描画描画終了処理
        /// </summary>
        public override void End()
        {
            base.End();
        }
    }
}
