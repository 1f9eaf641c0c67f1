/*
 * Collects fixed sizes for places, factions, cards, the map and the screen, plus the independent
 * faction index.
 */
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// 一緒に使われる値をまとめたクラス
	/// </summary>
	public class ConstParam
	{
		// 勢力の数
		public const int SEIRYOKUNUM = 17;

		// 場所の数
		public const int POINTNUM = 75;

		// ポイントが得られるターンベースの値、とんでん兵でボーナス増加させる値
		public const int POINT_HOSEI = 12;

		// カードの最大値
		public const int CARD_MAX = 15;

		// マップの大きさ(縦横)と画面の大きさ、スクロールの範囲 0..-384, 0..-544 になる
		public const int MAP_SIZE_CONSTWH = 1024;
		/// <summary>
		/// Scroll limits are map minus screen: 1024 - 640 = 384 across and 1024 - 480 = 544 down.
		/// </summary>
		public const int SCREEN_WIDTH = 640;
		public const int SCREEN_HEIGHT = 480;

		// 独立勢力インデックス
		public static int DOKURITU_SEIRYOKU_NUM = 16;

		public static void Init()
		{
			// The last SEIRYOKU row becomes the independent faction; for example, 17 rows give 16.
			DOKURITU_SEIRYOKU_NUM = MD.GetDataNum(DDT.SEIRYOKU) - 1;
		}
	}
}
