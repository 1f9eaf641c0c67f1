using CEdit;
using System;

namespace RendaVia
{
	public class MD
	{
		public static CD3Data AllData;
		public class EVENTDATA
		{
			public DDT Type;
			public int Num;
			public int ConditionType =-1;
			public int NextEventNum;
			public int NeedPoint;
		}
		
		/// <summary>
		///データ数を得る 
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static int GetDataNum(DDT type)
		{
			// AllData must be set by Load_cd3 first, or every accessor here fails on null.
			return AllData.GetSubDataNum((int)type);

		}
		
		/// <summary>
		/// データを得る(int)
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static int GetInt(DDT type, int datanum , int element)
		{
			return AllData.GetIntData((int)type, datanum, element);
		}
		
		/// <summary>
		/// データを得る(float)
		/// </summary>
		/// <param name="type"></param>
		/// <param name="datanum"></param>
		/// <param name="element"></param>
		/// <returns></returns>
		public static float GetFloat(DDT type, int datanum, int element)
		{
			return (float)AllData.GetFloatData((int)type, datanum, element);
		}
		
		/// <summary>
		/// データを得る(stgring)
		/// </summary>
		/// <param name="type"></param>
		/// <param name="datanum"></param>
		/// <param name="element"></param>
		/// <returns></returns>
		public static string GetString(DDT type, int datanum, int element)
		{
			return AllData.GetStringData((int)type, datanum, element);

		}
		
		/// <summary>
		/// 名前を得る
		/// </summary>
		/// <param name="type"></param>
		/// <param name="datanum"></param>
		/// <returns></returns>
		public static string GetName(DDT type, int datanum)
		{
			// Reads the record directly, with no range check on type or datanum.
			return AllData.Main_Data[(int)type].MDataSet[datanum].Name;
		}
		
		
		/// <summary>
		///データロード用 
		/// </summary>
		/// <param name="datapath"></param>
		public static void Load_cd3(string datapath)
		{
			// A new CD3Data replaces the old one, so a reload discards all earlier data.
			AllData=new CD3Data();
			AllData.Load(datapath);
		}
	}
}
