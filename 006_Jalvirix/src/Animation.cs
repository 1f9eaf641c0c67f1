/*
 * Reads one animation's keys in a fixed layout: exactly 60 rotation, 60 scale and 60 translation
 * entries, each read after an EG.GetNextLineCharSet call. Rotations are stored as quaternions, and
 * scales and translations are turned into matrices in a new KeyData. Each section is found by a
 * fixed number of skipped calls followed by a header name check. A wrong header only raises a
 * message box, and parsing goes on.
 */
using System;

namespace Jalvirix
{
	/// <summary>
	/// アニメーションのデータ
	/// </summary>
	public class Animation : System.IDisposable
	{
        public FrameType frameType = FrameType.NORMAL;

        /// <summary>
        /// Null until LoadFrameDataForAnimation runs, so End must not be called before loading.
        /// </summary>
        public KeyData Key = null;

        /// <summary>
        /// COファイルから差分データを読み込み
        /// </summary>
        public void LoadFrameDataForAnimation()
        {
            Key = new KeyData();
            KeyData TempKey = new KeyData();

            //回転データを受け取る
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            // A mismatch does not stop loading; the next 60 entries are still parsed as rotations.
            if(EG.CharSet[0] != "RotaKey") 
                System.Windows.Forms.MessageBox.Show("LoadFrameDataForAnimation:RotaKeyの宣言が見つかりません");
            // The count of 60 matches the default of KeyData.NumKey, which this method never sets.
            Key.rotaKey = new Microsoft.DirectX.Quaternion[60];
            for(int i=0; i<60; i++)
            {
                EG.GetNextLineCharSet(" ");
                // Each rotation entry holds four values in W, X, Y, Z order, with W first.
                Key.rotaKey[i].W = float.Parse(EG.CharSet[0]);
                Key.rotaKey[i].X = float.Parse(EG.CharSet[1]);
                Key.rotaKey[i].Y = float.Parse(EG.CharSet[2]);
                Key.rotaKey[i].Z = float.Parse(EG.CharSet[3]);
            }   

            /***拡大データを受け取る***/
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            if(EG.CharSet[0] != "ScaleKey") 
                System.Windows.Forms.MessageBox.Show("LoadFrameDataForAnimation:ScaleKeyの宣言が見つかりません");

            Microsoft.DirectX.Vector3[] tempScale = new Microsoft.DirectX.Vector3[60];

            for(int i=0; i<60; i++)
            {
                EG.GetNextLineCharSet(" ");
                tempScale[i].X = float.Parse(EG.CharSet[0]);
                tempScale[i].Y = float.Parse(EG.CharSet[1]);
                tempScale[i].Z = float.Parse(EG.CharSet[2]);
            }
            //matrixに変換
            Key.scaleKey = new Microsoft.DirectX.Matrix[60];
            // Each scale triple becomes a scaling matrix; for example, 2 1 1 doubles X only.
            for(int i=0; i<60; i++)
            {
                Key.scaleKey[i] = 
                    Microsoft.DirectX.Matrix.Scaling(tempScale[i].X, tempScale[i].Y, tempScale[i].Z);
            }

            /***移動データを受け取る***/
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            if(EG.CharSet[0] != "TransKey") 
                System.Windows.Forms.MessageBox.Show("LoadFrameDataForAnimation:TransKeyの宣言が見つかりません");

            Microsoft.DirectX.Vector3[] tempTrans = new Microsoft.DirectX.Vector3[60];

            for(int i=0; i<60; i++)
            {
                EG.GetNextLineCharSet(" ");
                tempTrans[i].X = float.Parse(EG.CharSet[0]);
                tempTrans[i].Y = float.Parse(EG.CharSet[1]);
                tempTrans[i].Z = float.Parse(EG.CharSet[2]);
            }
            //matrixに変換
            Key.posiKey = new Microsoft.DirectX.Matrix[60];
            for(int i=0; i<60; i++)
            {
                Key.posiKey[i] = 
                    Microsoft.DirectX.Matrix.Translation(tempTrans[i].X, tempTrans[i].Y, tempTrans[i].Z);
            }
            // These two final calls consume the entries that follow the translation keys, so the
            // caller's next read starts after them.
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
        }

        public void End()
        {
            Key.End();
        }


        #region IDisposable メンバ

		public void Dispose()
		{
		}

		#endregion

	}
}
