/*
 * Builds four ten-digit texture sets, one per digit style, and draws a number by placing one digit
 * frame at a time with Put, the digits stepping 6 pixels apart. DrawMapSuuji has an empty body.
 */
using Jalvirix;

namespace RendaVia
{
	// 実行中画面に出る数字を総括するシステム
	public class SuujiSystem
	{
		// 数字の絵柄 0:HP(白) 1:ダメージ 2:破壊・技術 3:小
		public Tex2D[] SuujiTex;

		public SuujiSystem()
		{
			// v gives each style's UV row and h gives its height; for example, style 1 uses rows
			// 24 to 39.
			int[] v = { 0, 24, 8, 40 };
			int[] h = { 8, 16, 16, 8 };
			SuujiTex = new Tex2D[4];
			for (int i = 0; i < 4; i++)
			{
				SuujiTex[i] = new Tex2D(2, 10, 0, 0, 8, h[i]);
				for (int j = 0; j < 10; j++)
				{
					// Digit j of every style starts at UV x 450 + 8j, so digit 7 starts at 506.
					SuujiTex[i].SetTexUV(j, 450 + 8 * j, v[i], 8, h[i]);
				}
			}
		}

		public void End()
		{
			for (int i = 0; i < SuujiTex.Length; i++)
			{
				SuujiTex[i].End();
			}
		}

		// マップ上に浮かぶ数字（003ではダメージはGraphEffectDataが出すので、ここに積まれる数字は無い）
		public void DrawMapSuuji()
		{
		}

		/// <summary>
		/// 座標指定で数値を表示するだけ（3桁まで）
		/// </summary>
		/// <param name="colorset">数字の絵柄</param>
		/// <param name="left_shift">左詰めするならtrue</param>
		public void OnlyDraw(int num, int x, int y, int alpha, int colorset, bool left_shift)
		{
			Tex2D t = SuujiTex[colorset];
			// The alpha stays on the shared style texture for later draws of that style.
			t.ChangeAlpha(alpha);
			// For 347 this gives hyaku 3, jyuu 4 and iti 7.
			int hyaku = num / 100;
			int jyuu = (num - 100 * hyaku) / 10;
			int iti = num % 10;
			if (left_shift)
			{
				// Left-aligned: 5 is drawn at x, 50 at x and x+6, and a lone 0 at x+1.
				if (hyaku > 0)
				{
					Put(t, hyaku, x, y);
					Put(t, jyuu, x + 6, y);
					Put(t, iti, x + 12, y);
				}
				else if (jyuu > 0)
				{
					Put(t, jyuu, x, y);
					Put(t, iti, x + 6, y);
				}
				else
				{
					// 0だけのときは1ドット右
					Put(t, iti, iti == 0 ? x + 1 : x, y);
				}
			}
			else
			{
				// Right-aligned: the tens digit is drawn only when it is nonzero, and the units
				// always go at x+6, so 7 and 47 end in the same column.
				if (jyuu > 0)
				{
					Put(t, jyuu, x, y);
				}
				Put(t, iti, x + 6, y);
			}
		}

		private void Put(Tex2D t, int n, int x, int y)
		{
			t.ChangePosition(x, y);
			t.ChangeUseVertexNum(n);
			t.Draw();
		}
	}
}
