/*
 * Stores the per-entry state that GAMEDATA.Init builds, one object per index. The constructor
 * takes the entry's name from MD, creates 15 empty cards, and sizes three per-unit arrays to the
 * MD UNIT count, setting every element to 0.
 */
namespace RendaVia
{
	public class SeiryokuData
	{
		public int SeiryokuNum = -1;
		public string Name = "";
		public int Sisan;
		public int SisanPerTurn;
		public int GetPointPerTurn = 50;
		public int MaxPointNum = 1;
		public System.Collections.Generic.List<int> PointNum;
		public CardInfo[] C_Data;
		public int CurGetPoint;
		public int[] UnitGetPoint;
		public int[] UnitLevel;
		public int[] UnitExp;
		//DataStringBuilder用
		public int B_PointNum;
		/// <summary>
		/// GAMEDATA.CalcBeforeFrameData copies values into these B_ fields.
		/// </summary>
		public int B_Sisan;
		public int B_SisanPerTurn;
		
		/// <summary>
		/// SeiryokuDataの初期化
		/// </summary>
		/// <param name="num"></param>
		public SeiryokuData(int num)
		{
			this.SeiryokuNum = num;
			this.Name = MD.GetName(DDT.SEIRYOKU, num);
			this.PointNum = new System.Collections.Generic.List<int>();
			// Fixed at 15 cards regardless of the MD data.
			this.C_Data = new CardInfo[15];
			for(int i = 0; i < 15; i ++)
				this.C_Data[i] = new CardInfo();
			int UnitNum = MD.GetDataNum(DDT.UNIT);
			UnitGetPoint = new int[UnitNum];
			UnitLevel = new int[UnitNum];
			UnitExp = new int[UnitNum];
			for(int i = 0; i < UnitNum; i++)
			{
				UnitGetPoint[i] = 0;
				UnitLevel[i] = 0;
				UnitExp[i] = 0;
			}
		}
	}
}
