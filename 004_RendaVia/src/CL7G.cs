/*
 * Keeps the game mode in two steps. SetGameMode only stores the next mode, and GetGameMode keeps
 * returning the current one. GameModeCalcForFirst, run by TaskFirst, then copies the next mode
 * into the current one and passes it to Jalvirix as an int. The class also holds shared
 * controllers that End shuts down if they are set.
 */
using Jalvirix;

// これがクラスだよん

namespace RendaVia
{
        public static class CL7G
        {
                private static GAMEMODE CurGameMode;
                private static GAMEMODE NextGameMode;
                public static SuujiSystem SuujiController;
                public static MojiSystem MojiController;
                public static AnotherInterface A_Interface;

                //終了
                public static void End()
                {
                        //インスタンス破棄
                        if (CL7G.MojiController != null) CL7G.MojiController.End();
                        if (CL7G.SuujiController != null) CL7G.SuujiController.End();
                        if (CL7G.A_Interface != null) CL7G.A_Interface.End();
                }

                //ゲームモード設定
                public static void SetGameMode(GAMEMODE mode)
                {
						CL7G.NextGameMode = mode;
                }

                //ゲームモード取得
                public static GAMEMODE GetGameMode()
                {
						return CL7G.CurGameMode;
                }

                /// <summary>
                /// モード切替
                /// ほかの計算をするの前に実行する
                /// </summary>
                public static void GameModeCalcForFirst()
                {
                        // Running this before other work means every reader sees one mode for the
                        // whole pass, even when SetGameMode is called partway through.
                        CurGameMode = NextGameMode;
                        Jalvirix.JalvirixFunc.SetIFMode((int)CurGameMode);
                }
        }
}
