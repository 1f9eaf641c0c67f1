/*
 * Draws a translucent panel with a text summary of the current enemy turn's three technology gains
 * and the player faction's current technology. It draws only while the main mode is MAIN_ENEMY and
 * the enemy turn step is GIJYUTU_RESULT_11. The message is rebuilt on every Draw call. End
 * releases the texture and text, then calls the empty Dispose.
 */
using System;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// 技術結果画面
	/// 敵ターンの最後（GIJYUTU_RESULT_11のクリック待ち）に、このターンプレイヤーが得た技術を表示する
	/// </summary>
	public class GigyutuResultInterface : IDisposable
	{
		private Tex2D BackTex;
		public TextDraw ResultText;

		public GigyutuResultInterface()
		{
			BackTex = new Tex2D(2, 1, 192, 190, 256, 64);
			BackTex.SetTexUV(0, 0, 135, 256, 64);
			BackTex.ChangeAlpha(200);
			ResultText = new TextDraw(false, 14, Color.White, 200, 196, 100, false);
		}

		public void End()
		{
			if (BackTex != null) BackTex.End();
			if (ResultText != null) ResultText.End();
			Dispose();
		}

		public void Draw()
		{
			// E_Data is checked for null before its step is read; any other mode or step returns
			// without drawing the panel.
			if (CL8MC.GetCurMMode() != MAINMODE.MAIN_ENEMY || CL8G.E_Data == null
				|| CL8G.E_Data.CurEnemyFuncNum != ENEMY_TURN.GIJYUTU_RESULT_11)
			{
				return;
			}
			CL8G.EnemyTurn e = CL8G.E_Data;
			BackTex.Draw();
			// F1 formats each value with one decimal place, so 1.04 shows as 1.0.
			ResultText.SetMessage("技術の成果：拠点 +" + e.GijyutuUp_Point.ToString("F1") + " 技術開発 +"
				+ e.GijyutuUp_Gijyutu.ToString("F1") + " 町 +" + e.GijyutuUp_Mati.ToString("F1") + "\n"
				+ "現在の技術：" + GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu.ToString("F1") + "\nクリックで次へ", false);
			ResultText.Draw();
		}

		public void Dispose()
		{
		}
	}
}
