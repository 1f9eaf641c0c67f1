/*
 * Keeps keyframe tracks for translation, scale and rotation over a fixed number of frames, turns
 * them into per-frame matrices, and blends those at playback. Each track is a PosiData per axis
 * (0, 1, 2) that holds sorted keys and fills CalcedKeyData with a linear ramp between them.
 * CalcMat then builds a translation matrix, a scaling matrix and a yaw-pitch-roll quaternion for
 * every frame, so it must run after keys change and before GetEffectMatrix. Separately, the
 * Rotate, Size and Position grids record which frame and axis have an entered key, and
 * GetCalcDataSet searches them for the keys around a frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    /// <summary>
    /// One cell of the key grids: the entered value and whether a key exists there.
    /// </summary>
    public class FlameCalcData
    {
        public float param = 0;
        public bool isenable = false;
    }

    public class ObjectPosition
    {
        #region public変数
        /*時間ごとに変化する可能性のある座標を増やす場合はここを修正*/
        public FlameCalcData[,] Rotate = null;
        /// <summary>
        /// Indexed as [frame, axis] with axis 0 to 2. The constructor creates one object per cell,
        /// so no cell is null.
        /// </summary>
        public FlameCalcData[,] Size   = null;
        public FlameCalcData[,] Position = null;

        /// <summary>
        /// Indices 0, 1 and 2 are the X, Y and Z tracks for translation and scale; for rotation,
        /// CalcMat passes them as yaw, pitch and roll.
        /// </summary>
        public PosiData[] TransKey = null;
        public PosiData[] ScaleKey = null;
        public PosiData[] RotaKey  = null;

        /// <summary>
        /// One entry per frame, filled by CalcMat and read by GetEffectMatrix.
        /// </summary>
        public Microsoft.DirectX.Matrix[] TransMat = null;
        public Microsoft.DirectX.Matrix[] ScaleMat = null;
        public Microsoft.DirectX.Quaternion[] RotaQuat = null;

        public Microsoft.DirectX.Matrix Mat = Matrix.Identity;
        #endregion

        #region　private変数
        /// <summary>
        /// Frame count fixed at construction; every per-frame array has this length.
        /// </summary>
        int NumFlame = 0;
        #endregion

        public ObjectPosition(int numflame)
        {
            NumFlame = numflame;

            Rotate   = new FlameCalcData[NumFlame, 3];
            Size     = new FlameCalcData[NumFlame, 3];
            Position = new FlameCalcData[NumFlame, 3];
            for (int i = 0; i < NumFlame; i++)
                for (int j = 0; j < 3; j++)
                {
                    Rotate[i, j] = new FlameCalcData();
                    Size[i, j] = new FlameCalcData();
                    Position[i, j] = new FlameCalcData();
                }

            TransKey = new PosiData[3];
            ScaleKey = new PosiData[3];
            RotaKey  = new PosiData[3];

            for (int i = 0; i < 3; i++)
            {
                TransKey[i] = new PosiData(numflame);
                ScaleKey[i] = new PosiData(numflame);
                RotaKey[i]  = new PosiData(numflame);
            }

            TransMat = new Microsoft.DirectX.Matrix[numflame];
            ScaleMat = new Microsoft.DirectX.Matrix[numflame];
            RotaQuat = new Quaternion[numflame];

        }

        //オブジェクトのエフェクト用行列取得(ポイント計算)
        public Matrix GetEffectMatrix(int frame, float time)
        {
			// time is the blend weight toward the next frame. The translation and scale matrices
			// of the two frames are weighted by 1 - time and time and summed, and rotation uses
			// Slerp. Example: time 0.25 takes 75 percent of this frame and 25 percent of the next.
			Matrix pos = new Matrix();
			Matrix sca = new Matrix();
			Quaternion rot;
			Matrix rotation = new Matrix();
			Matrix answer = Microsoft.DirectX.Matrix.Identity;
			
			// Frame 59 blends toward frame 0; any other frame reads frame + 1, which must be below
			// NumFlame.
			if (frame != 59)
            { 
                pos = (GV.P_Graphic.MatrixMultipltWithFloat(TransMat[frame],   1 - time)) +
                         (GV.P_Graphic.MatrixMultipltWithFloat(TransMat[frame + 1], time));
                sca = (GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[frame],   1 - time)) +
                         (GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[frame + 1], time));
                rot = Quaternion.Slerp(RotaQuat[frame], RotaQuat[frame + 1], time);
            }
            else
            {
                pos = (GV.P_Graphic.MatrixMultipltWithFloat(TransMat[frame],   1 - time)) +
                        (GV.P_Graphic.MatrixMultipltWithFloat(TransMat[0], time));
                sca = (GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[frame],   1 - time)) +
                        (GV.P_Graphic.MatrixMultipltWithFloat(ScaleMat[0], time));
                rot = Quaternion.Slerp(RotaQuat[frame], RotaQuat[0], time);
            }

            rotation = Matrix.RotationQuaternion(rot);

			// Composes scale, then rotation, then translation, following the DirectX row-vector
			// order where the left matrix applies first.
			answer = Matrix.Multiply(sca, rotation);
			answer = Matrix.Multiply(answer, pos);

			return answer;
		}

        //行列の計算
        public void CalcMat()
        {
            // Reads CalcedKeyData, so each PosiData must be up to date (Add recalculates it).
            // GetEffectMatrix sees key changes only after this runs.
            for (int i = 0; i < NumFlame; i++)
            {
                TransMat[i] = Matrix.Translation(TransKey[0].CalcedKeyData[i], TransKey[1].CalcedKeyData[i], TransKey[2].CalcedKeyData[i]);
                ScaleMat[i] = Matrix.Scaling(ScaleKey[0].CalcedKeyData[i], ScaleKey[1].CalcedKeyData[i], ScaleKey[2].CalcedKeyData[i]);
                // RotaKey[0], [1] and [2] are passed as yaw, pitch and roll.
                RotaQuat[i] = Quaternion.RotationYawPitchRoll(RotaKey[0].CalcedKeyData[i], RotaKey[1].CalcedKeyData[i], RotaKey[2].CalcedKeyData[i]);
            }
        }

        //入力された値でフレーム数に値を追加
        public void AddFrame(int flamenum,DATATYPE type, DATAVEC vec, float param)
        {
            // Marks the key at this frame and axis and stores its value; the PosiData tracks and
            // matrices are not touched.
            switch (type)
            {
                case DATATYPE.ROTE:
                    Rotate[flamenum, (int)vec].param = param;
                    Rotate[flamenum, (int)vec].isenable = true;
                    break;
                case DATATYPE.SIZE:
                    Size[flamenum, (int)vec].param = param;
                    Size[flamenum, (int)vec].isenable = true;
                    break;
                case DATATYPE.POSI:
                    Position[flamenum, (int)vec].param = param;
                    Position[flamenum, (int)vec].isenable = true;
                break;
            default:
                    // Any other DATATYPE only shows a message box and changes nothing.
                    System.Windows.Forms.MessageBox.Show("入力した値に未対応です ObjectPosition::AddFrame()");
                    break;
            }
        }

        public void DeleteFrame(int flamenum)
        {
            // Clears the key flag and value for all three axes of rotation, size and position at
            // this frame.
            for (int i = 0; i < 3; i++)
            {
                Rotate[flamenum, i].param = 0;
                Rotate[flamenum, i].isenable = false;
                Size[flamenum, i].param = 0;
                Size[flamenum, i].isenable = false;
                Position[flamenum, i].param = 0;
                Position[flamenum, i].isenable = false;
            }
        }

		/// <summary>
		/// Frame indices of the key pair found by GetCalcDataSet; both default to 0.
		/// </summary>
		public struct IntSet
		{
			public int Low;
			public int High;
		};
		//指定のキー番号に一番近いキー番号の数値を取得
		public IntSet GetCalcDataSet(DATATYPE type, DATAVEC vec,int keynum)
		{
			// Low is the last enabled frame strictly before keynum, or 0 if there is none. High is
			// the first enabled frame after Low, or 0 if there is none, and it can equal keynum.
			// Example: keys at 0, 10 and 30 with keynum 20 give Low 10 and High 30; keynum 10
			// gives Low 0 and High 10.
			IntSet intset;
			intset.High = 0;
			intset.Low = 0;
			FlameCalcData[,] phead = new FlameCalcData[0, 0];

			switch (type)
			{
				case DATATYPE.POSI:
					phead = Position;
					break;
				case DATATYPE.ROTE:
					phead = Rotate;
					break;
				case DATATYPE.SIZE:
					phead = Size;
					break;
				default:
					break;
			}

			///指定のキー番号に一番近い下限キー番号を取得
			//キー番号のデータ入ってる
			for (int i = 0; i < NumFlame; i++)
			{
				if (phead[i,(int)vec].isenable == false)
				{
					continue;
				}

				//指定のキー番号より高い所で値が入って無かったら終わり
				if (i >= keynum)
				{
					// The first enabled frame at or after keynum ends the search, so Low stays
					// below keynum.
					break;
				}

				intset.Low = i;
			}

			///指定のキー番号に一番近い上限キー番号を取得
			//キー番号の入力データを終わりまで探して一番近い番号を取得
			for (int i = intset.Low + 1; i < NumFlame; i++)
			{
				//キー番号のデータが入っていなければ無視
				if (phead[i, (int)vec].isenable == false)
				{
					continue;
				}

				//所でキー番号のデータ入ってたら設定
				intset.High = i;
				//ループ終了
				break;
			}
			return intset;
		}

        //位置、サイズ、角度のキー平均化
        public class PosiData : IDisposable
        {
            //入力されたキー番号
            public List<int> KeyNum = new List<int>();
            //入力されたキーのパラメータ
            public List<float> Data = new List<float>();
            //全番号に対して計算して出したパラメータ
            public float[] CalcedKeyData = null;

            //コンストラクタ
            public PosiData(int numkey)
            {
                // Seeds two keys, at frame 0 and frame numkey - 1, both with value 0. Every frame
                // then lies between keys, and Add finds a slot for any in-range key.
                CalcedKeyData = new float[numkey];
                for (int i = 0; i < numkey; i++) CalcedKeyData[i] = 0;

                KeyNum.Add(0);
                Data.Add(0);
                KeyNum.Add(numkey - 1);
                Data.Add(0);

            }

            //キー番号を追加
            public void Add(int keynum, float param)
            {
                //目標データ(全体の値)
                if (KeyNum.Count == 0)
                {
                    // Reached only after End has emptied the lists.
                    KeyNum.Add(keynum);
                    Data.Add(param);
                }
                else
                {
                    // Keeps KeyNum strictly increasing: an existing frame is overwritten,
                    // otherwise the key is inserted before the first larger one. A frame above
                    // every stored key is not added.
                    for (int i = 0; i < KeyNum.Count; i++)
                    {
                        //すでに入っているキーの番号と今回の番号が同じなら上書き
                        if (KeyNum[i] == keynum)
                        {
                            Data[i] = param;
                            break;
                        }
                        //入力したキー番号より小さい番号の所まで来ていたら+に項目追加
                        if (KeyNum[i] > keynum)
                        {
                            KeyNum.Insert(i, keynum);
                            Data.Insert(i, param);
                            break;
                        }
                    }
                }

                //キー番号→パラメータの平均化を行う
                CalcKeyData();

            }

            ///キー番号から値の配列を計算
            public void CalcKeyData()
            {
                // Fills each frame from one key up to the next along a straight line. Example:
                // keys 0→0 and 10→5 give a step of 0.5, so frames 0 to 9 get 0, 0.5, … 4.5 and
                // frame 10 gets 5. Keys are strictly increasing, so the divisor is never zero.
                for (int i = 0; i < KeyNum.Count - 1; i++)
                {

                    float tmp = (Data[i + 1] - Data[i]) / (KeyNum[i + 1] - KeyNum[i]);

                    int tmpnum = 0;
                    // The loop stops before the next key's frame; that frame is written by the
                    // following segment, and the final key's frame after the loop.
                    for (int j = KeyNum[i]; j < KeyNum[i + 1]; j++)
                    {
                        CalcedKeyData[j] = Data[i] + tmp * tmpnum;
                        tmpnum++;
                    }

                }
                // Writes the last key's value, which no segment loop covers; skipped when End has
                // emptied the lists.
                if (KeyNum.Count > 0)
                    CalcedKeyData[KeyNum[KeyNum.Count - 1]] = Data[Data.Count - 1];
            }

            public void GetKeyData(int numkey,float time)
            {

            }

            public void Dispose()
            {
            }

            public void End()
            {
                // After this, Add rebuilds from empty lists without the seeded end keys.
                KeyNum.Clear();
                Data.Clear();
            }


        }
    }
}
