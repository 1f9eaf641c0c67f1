/*
 * Stores rotation quaternions and scale and translation matrices for each key. SetKeyData sizes
 * the three arrays from a key count read in first. It then fills them from
 * GV.VARIABLE.Model_tempCharSet after each GV.P_Graphic.GetNextLineCharSet call, in sections
 * marked R, S and T. Animation fills the same arrays directly with 60 entries instead.
 */
using System;

namespace Jalvirix
{
	/// <summary>
	/// アニメーション用のKeyData
	/// </summary>
	public class KeyData : System.IDisposable
	{
        /// <summary>
        /// Defaults to 60; SetKeyData overwrites it and allocates all three arrays with the new
        /// length.
        /// </summary>
        public int NumKey = 60;
        public Microsoft.DirectX.Quaternion[] rotaKey;
        public Microsoft.DirectX.Matrix[] scaleKey;
        public Microsoft.DirectX.Matrix[] posiKey;




        public void SetKeyData()
        {
            //更に次行へ(アニメーションキー宣言無視)
            EG.GetNextLineCharSet( " " );
            //1行取る
            GV.P_Graphic.GetNextLineCharSet(" ");

            NumKey = int.Parse(GV.VARIABLE.Model_tempCharSet[0]);

            GV.P_Graphic.GetNextLineCharSet(" ");
            // A missing R marker only shows a message box; the next NumKey entries are still
            // parsed as W, X, Y, Z rotations.
            if(GV.VARIABLE.Model_tempCharSet[0] != "R") System.Windows.Forms.MessageBox.Show("Rがありません");
            rotaKey = new Microsoft.DirectX.Quaternion[NumKey];
            posiKey = new Microsoft.DirectX.Matrix[NumKey];
            scaleKey = new Microsoft.DirectX.Matrix[NumKey];

            for(int i=0; i<NumKey; i++)
            {
                GV.P_Graphic.GetNextLineCharSet(" ");
                rotaKey[i].W = float.Parse(GV.VARIABLE.Model_tempCharSet[0]);
                rotaKey[i].X = float.Parse(GV.VARIABLE.Model_tempCharSet[1]);
                rotaKey[i].Y = float.Parse(GV.VARIABLE.Model_tempCharSet[2]);
                rotaKey[i].Z = float.Parse(GV.VARIABLE.Model_tempCharSet[3]);
            }

            GV.P_Graphic.GetNextLineCharSet(" ");
            if(GV.VARIABLE.Model_tempCharSet[0] != "S") System.Windows.Forms.MessageBox.Show("Sがありません");
            for(int i=0; i<NumKey; i++)
            {
                // Matrix is a struct, so setting Identity and then calling Scale on the array
                // element changes the stored entry in place, not a copy.
                scaleKey[i] = Microsoft.DirectX.Matrix.Identity;

                GV.P_Graphic.GetNextLineCharSet(" ");
                scaleKey[i].Scale(float.Parse(GV.VARIABLE.Model_tempCharSet[0]),
                    float.Parse(GV.VARIABLE.Model_tempCharSet[1]),
                    float.Parse(GV.VARIABLE.Model_tempCharSet[2]));
            }

            GV.P_Graphic.GetNextLineCharSet(" ");
			if(GV.VARIABLE.Model_tempCharSet[0] != "T") System.Windows.Forms.MessageBox.Show("Tがありません");
            for(int i=0; i<NumKey; i++)
            {
                // Follows the same pattern as the scale keys: start from Identity, then apply the
                // parsed X, Y, Z translation to the element itself.
                posiKey[i] = Microsoft.DirectX.Matrix.Identity;

                GV.P_Graphic.GetNextLineCharSet(" ");
                posiKey[i].Translate(float.Parse(GV.VARIABLE.Model_tempCharSet[0]),
                    float.Parse(GV.VARIABLE.Model_tempCharSet[1]),
                    float.Parse(GV.VARIABLE.Model_tempCharSet[2]));
            }

        }

        public void End()
        {
            Dispose();
        }

        #region IDisposable メンバ

		public void Dispose()
		{
		}

		#endregion

	}
}
