/*
 * Gives static typed access to two CD3Data sets. Most getters read AllData; GetInt_H reads
 * HardModeData. Each Load method replaces its set, so the getters need the matching load to have
 * run first.
 */
using System;
using CEdit;
using System.Windows.Forms;

namespace RendaVia
{
	// 元々はLOADで直接定数で書いていたがめんどくなったので書き直した。
	public class MD
	{
		public static CD3Data AllData;
		public static CD3Data HardModeData;

		public static int GetDataNum(DDT type)
		{
			return AllData.GetSubDataNum ((int)type);
		}

		public static int GetInt(DDT type, int datanum, int element)
		{
			return AllData.GetIntData ((int)type, datanum, element);
		}

		public static int GetInt_H(DDT type, int datanum, int element)
		{
			return HardModeData.GetIntData ((int)type, datanum, element);
		}

		public static float GetFloat(DDT type, int datanum, int element)
		{
			return AllData.GetFloatData ((int)type, datanum, element);
		}

		public static String GetString(DDT type, int datanum, int element)
		{
			return AllData.GetStringData ((int)type, datanum, element);
		}

		public static String GetName(DDT type, int datanum)
		{
			// Reads the entry name straight from Main_Data, with no check on type or index.
			return AllData.Main_Data [(int)type].MDataSet [datanum].Name;
		}

		// ローカル変数より外部メソッドでのみ使う前提になったので、ここでLoadするようにした。
		public static void Load_cd3 (String datapath)
		{
			// Each call builds a new CD3Data, so values read from the previous set are not kept.
			AllData = new CD3Data ();
			AllData.Load (datapath);
		}

		public static void Load_HardModeData_cd3 (String datapath)
		{
			HardModeData = new CD3Data ();
			HardModeData.Load (datapath);
		}

		////////////////////////////////////
		// EventData<140524
		// 方法もあるが、他のデータと似たような書き方をしてる。
		public class EVENTDATA
		{
			// event_num
			public DDT Type;
			public int Num;
			// 次からのイベントの番号
			public int NextEventNum;
			public int NeedPoint;
			// -1: 無し
			public int ConditionType = -1;
		}
	}
}
