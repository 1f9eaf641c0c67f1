/*
 * Holds the shared game state as static fields. Init builds the area, point, force and unit arrays
 * sized from MD and ConstParam, so ConstParam.Init must run before it.
 */
using System.Drawing;
using CEdit;

namespace RendaVia
{
	// メインクラスで使用する変数
	public class GAMEDATA
	{
		// 移動量
		public static Point MoveData;

		// 各データの生成
		public static void Init()
		{
			A_Data = new AreaData[MD.GetDataNum(DDT.AREA)];
			for (int i = 0; i < A_Data.Length; i++) {
				A_Data[i] = new AreaData();
			}
			// 領地を地域に振り分ける
			for (int i = 0; i < ConstParam.POINTNUM; i++) {
				// Each point is appended to the area its SYOZOKU_AREA value names. A value outside
				// the area count throws.
				A_Data[MD.GetInt(DDT.POINT, i, (int)DPOINT.SYOZOKU_AREA)].PointNum.Add(i);
			}

			MoveData = new Point(0, 0);

			P_Data = new PointData[ConstParam.POINTNUM];
			for (int i = 0; i < P_Data.Length; i++) {
				P_Data[i] = new PointData(i);
			}

			S_Data = new SeiryokuData[ConstParam.SEIRYOKUNUM];
			for (int i = 0; i < S_Data.Length; i++) {
				S_Data[i] = new SeiryokuData(i);
			}

			// Every unit starts at -1, meaning it has no unit assigned.
			IsUnitKoyou = new int[MD.GetDataNum(DDT.UNIT)];
			for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++) {
				IsUnitKoyou[i] = -1;
			}
		}

		// 前フレームの値を保存
		public static void CalcBeforeFrameData()
		{
			// Copies this frame's point count and asset values into the B_ fields so later code
			// can compare against them. It only covers forces below SEIRYOKUNUM.
			for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++) {
				S_Data[i].B_PointNum = S_Data[i].PointNum.Count;
				S_Data[i].B_Sisan = S_Data[i].Sisan;
				S_Data[i].B_SisanPerTurn = S_Data[i].SisanPerTurn;
			}
		}

		// ゲーム勢力覚悟　ドウセ置くなら実験でやるなという話か。　勢力にしろ武将にしろ選択要素がでた時にデータは残そう。
		public static CardInfo TempCard = null;
		// 移動してる勢力、ポーズ関連で使用している勢力
		public static int CurSeiryoku = -1;
		// MessageIFの為にかく、当該勢力が所有するポイント数　勢力ポイント作っても良いだろう、別途・地域に紐づくとかなんか触れなに、
		public static int CurPointListNum = 0;
		// 地点チェンジの為にかく、<領地の勢力が処理してるかどうか
		// cl5
		public static AreaData[] A_Data = null;
		public static int CurSyoriSeiryokuPointNum = -1;
		public static int SyoriNum = 0; // 最大勢力数-1(プレイヤー[-1])
		public static int Turn = 0;

		public static int CurCardButtonStatus = -1;

		public static SeiryokuData[] S_Data = null;
		public static PointData[] P_Data = null;

		// 武将がユニットを未保有時-1,保有で0
		public static int[] IsUnitKoyou = null;

		public static int CurEventNum = -1;
		public static float CurEventTime = 0;

		// 勢力状況画面
		public static int IsEnemyCardDraw = -1;
	}
}
