/*
 * Extends MD with the editor's per-column selection and two setters that write a name or a string
 * value into AllData by data type and record number.
 */
using RendaVia;

namespace EditorForPRIBEVO
{
    /// <summary>
    /// PRIBEVOのデータ(MD)に、エディタが使う選択番号と書き込みを足したもの
    /// </summary>
    public class GD : MD
    {
        // リストごとの選択中のデータ番号 (int)DDTが添字
        public static int[] CurSelectedSubData = null;

        public static void SetName(DDT type, int datanum, string name)
        {
            AllData.SetSubDataName((int)type, datanum, name);
        }

        public static void SetData(DDT type, int datanum, int element, string data)
        {
            AllData.Main_Data[(int)type].MDataSet[datanum].SetData_string(element, data);
        }
    }
}
