/*
 * Keeps global counts as static fields. Init replaces the defaults with counts from the MD master
 * data, so it needs MD.AllData loaded first.
 */
using Jalvirix;

namespace RendaVia
{
	// とりあえず定数。元はファイルから読み込んだりいろいろしてたが仕様変更で消えたかたまり。
	public class ConstParam
	{
		public static void Init ()
		{
			SEIRYOKUNUM = MD.GetDataNum (DDT.SEIRYOKU);
			POINTNUM = MD.GetDataNum (DDT.POINT);
			// UNIT_NO excludes one unit. The loop stores the first unit index whose NAISEI_TYPE is
			// not -1, and leaves the old value if there is none.
			UNIT_NO = MD.GetDataNum (DDT.UNIT) - 1; // プレイヤーの勢力を除く
			DOKURITU_SEIRYOKU = MD.GetDataNum (DDT.SEIRYOKU) - 1;

			// 浪人ユニット番号抽出
			for (int i = 0; i < UNIT_NO; i++) {
				// -1 無
				if (MD.GetInt (DDT.UNIT, i, (int)DUNIT.NAISEI_TYPE) != -1) {
					NAISEI_UNIT_INITNUM = i;
					break;
				}
			}
		}

		// 勢力数
		public static int SEIRYOKUNUM = 12;
		// 領地数
		public static int POINTNUM = 143;
		public static int POINT_HOSEI = 12;
		// カードの最大所持枚数
		public static int CARD_MAX = 24;

		// ユニットの数プレイヤー所属除く
		public static int UNIT_NO = 0;
		public static int NAISEI_UNIT_INITNUM = 0;

		// 独立勢力の最初のナンバー＋１　（簡易的な独立勢力判定）
		public static int DOKURITU_SEIRYOKU = 0;
	}
}
