/*
 * Holds the per-force state as public fields. The constructor reads the force name and the unit
 * count from MD and sizes the card and unit arrays.
 */
using System.Collections.Generic;
using CEdit;

namespace RendaVia
{
	// 勢力データ
	// 簡単に弄れるようにPublicで弄る。
	public class SeiryokuData
	{
		public SeiryokuData (int num)
		{
			// Requires MD data to be loaded and ConstParam.CARD_MAX to be set.
			SeiryokuNum = num;

			this.Name = MD.GetName (DDT.SEIRYOKU, num);

			// Inc
			this.PointNum = new List<int> ();

			// Every force gets CARD_MAX empty card slots built with all-zero arguments.
			this.C_Data = new CardInfo[ConstParam.CARD_MAX];
			for (int i = 0; i < ConstParam.CARD_MAX; i++) {
				this.C_Data [i] = new CardInfo (0, 0, 0, 0);
			}
			// UnitGetPoint, UnitLevel and UnitExp are indexed by unit number, across every unit in
			// the data.
			int maxunitnum = MD.GetDataNum(DDT.UNIT);
			this.UnitGetPoint = new int[maxunitnum];
			this.UnitLevel = new int[maxunitnum];
			this.UnitExp = new int[maxunitnum];
			for (int i = 0; i < maxunitnum; i++) {
				this.UnitGetPoint [i] = 0;
				this.UnitLevel [i] = 0;
				this.UnitExp [i] = 0;
			}
		}

		public int SeiryokuNum = -1;
		public string Name = "";
		/// <summary>
		/// 勢力独自の保有資産
		/// </summary>
		public int Sisan;
		public int B_PointNum;
		public float Gijyutu;
		public int B_Sisan;
		// 武将に一定時間で加算する勢力独自の値
		public int GetPointPerTurn = 50;
		public int MaxPointNum = 1;

		public int SisanPerTurn;
		public int B_SisanPerTurn;

		// 構成領地番号
		public List<int> PointNum;

		public CardInfo[] C_Data;

		public int CurGetPoint;
		public int[] UnitGetPoint;// --現在の兵科

		public int[] UnitLevel;
		// 現在の経験値
		public int[] UnitExp;
	}
}
