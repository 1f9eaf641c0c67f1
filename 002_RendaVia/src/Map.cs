/*
 * Draws one 1024x1024 map texture shifted by the shared scroll offset GAMEDATA.MoveData, but only
 * in the listed game modes; End releases it.
 */
using Jalvirix;
using System.Windows.Forms;
namespace RendaVia
{
	public class Map
	{
		// クラス内変数宣言
		private Tex2D MapTex;// マップ描画用

		public Map()
		{
			MapTex = new Tex2D(1, 1, 0, 0, 1024, 1024);
			MapTex.SetTexUV(0, 0, 0, 1024, 1024);
		}

		public void Draw(GAMEMODE mode)
		{
			// Listed modes fall through to break and draw; any other mode returns without drawing.
			switch (mode)
			{
				case GAMEMODE.EV_MAIN:
				// 戦闘モード
				case GAMEMODE.ML_SENTAKU:
				case GAMEMODE.CH_SEIRYOKU:
				case GAMEMODE.CH_SEIRYOKU_KETTEI:
				case GAMEMODE.ML_MAIN:

				case GAMEMODE.ML_NOTMYTURN:
				case GAMEMODE.ML_NOTMYTURN_M:
				case GAMEMODE.ML_NAISEIKEKKA:
				case GAMEMODE.ML_NEWUNIT:
				case GAMEMODE.ED_LAST:
					break;
				default:
					return;
			}
			// 位置調整・描画。
			MapTex.ChangePosition((int)GAMEDATA.MoveData.X, (int)GAMEDATA.MoveData.Y);
			MapTex.Draw();
		}

		public void End()
		{
			// テクスチャの解放
			if (MapTex != null) MapTex.End();
		}
	}
}
