/*
 * Builds a per-frame transform and alpha from sparse keyframes. Each of the ten KEYTYPE channels
 * is a MotionKeyData track that keeps its keys sorted by frame. CalcData interpolates every track
 * linearly, wrapping from the last key back to the first across the motion length, and combines
 * the results into a matrix and alpha. The tracks share the controller's frame count, which
 * SetNumFrame and LoadDataFromAdFile push down to them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.DirectX;
/// <summary>
/// MotionController (用意したキーからモーションを補間して作ってくれる奴)
/// </summary>
namespace Jalvirix
{
	/// <summary>
	/// モーションコントローラ
	/// </summary>
	public class MotionController
	{
		/// <summary>
		/// キーの種類
		/// </summary>
		public enum KEYTYPE
		{
			/// <summary>
			/// Values 0 to 9 double as indices into MainKey and the CalcData array, so this order
			/// must match the order in which tracks are built.
			/// </summary>
			POSITION_X = 0,
			POSITION_Y,
			POSITION_Z,
			ROTE_YAW,
			ROTE_PITCH,
			ROTE_ROLL,
			SCALE_X,
			SCALE_Y,
			SCALE_Z,
			ALPHA,
		}

		/// <summary>
		/// 計算に必要なデータの集合体
		/// </summary>
		private List<MotionKeyData> MainKey = null;			

		/// <summary>
		/// モーションのフレーム数
		/// </summary>
		private int NumFrame = 0;

		/// <summary>
		/// 現在のモーションデータを元に計算したマトリックス
		/// </summary>
		private Matrix CalcedMat = Matrix.Identity;
		
		/// <summary>
		/// 現在のモーションデータを元に計算したアルファ値
		/// </summary>
		private int CalcedAlpha = 0;
		
		/// <summary>
		/// キーデータを作ってからコンストラクタを呼んでください
		/// </summary>
		public MotionController(int numframe)
		{
			NumFrame = numframe;
			MainKey = new List<MotionKeyData>();
			// One track is built per enum value, in order, so MainKey[(int)type] is the track for
			// that type.
			for(int i = 0; i < 10; i++)
				MainKey.Add(new MotionKeyData((KEYTYPE)i,numframe));
		}
		
		/// <summary>
		/// 指定したフレーム数のデータを計算
		/// </summary>
		public void CalcData(int framenum,float time)
		{
			float[] Data = new float[MainKey.Count];
			for(int i = 0; i < MainKey.Count; i++)
			{
				// Unkeyed channels take neutral values (scale 1, alpha 255, everything else 0), so
				// a motion with no keys yields an identity transform at full alpha.
				if(MainKey[i].IsExistKeyData())
					Data[i] = MainKey[i].GetCalcedKey(framenum,time);
				else
				if(((KEYTYPE)i == KEYTYPE.SCALE_X) || ((KEYTYPE)i == KEYTYPE.SCALE_Y) || ((KEYTYPE)i == KEYTYPE.SCALE_Z))
					Data[i] = 1.0f;
				else
				if((KEYTYPE)i == KEYTYPE.ALPHA)
					Data[i] = 255.0f;
				else
					Data[i] = 0.0f;
			}
			Matrix mat;	
			mat = Matrix.Identity;	
			// Scale overwrites CalcedMat with a pure scaling matrix, dropping the previous result.
			// With DirectX row vectors, multiplying by rotation and then translation applies scale
			// first, then rotation, then translation.
			CalcedMat.Scale( Data[(int)(KEYTYPE.SCALE_X)],
							 Data[(int)(KEYTYPE.SCALE_Y)],
							 Data[(int)(KEYTYPE.SCALE_Z)]);

			mat.RotateYawPitchRoll( Data[(int)(KEYTYPE.ROTE_YAW)],
									Data[(int)(KEYTYPE.ROTE_PITCH)],
									Data[(int)(KEYTYPE.ROTE_ROLL)]);
			CalcedMat *= mat;
			mat.Translate( Data[(int)(KEYTYPE.POSITION_X)],
						   Data[(int)(KEYTYPE.POSITION_Y)],
						   Data[(int)(KEYTYPE.POSITION_Z)]);
			CalcedMat *= mat;
			
			// The cast truncates, so an interpolated 127.9 becomes 127.
			CalcedAlpha = (int)Data[(int)(KEYTYPE.ALPHA)];
		}

		/// <summary>
		/// 指定したタイプのキーデータを取得
		/// </summary>
		public MotionKeyData.Key[] GetKeyData(KEYTYPE type)
		{
			// The array is new, but the Key objects in it are the track's own. Editing FrameNum
			// through it can break the sorted order that interpolation relies on.
			return MainKey[(int)type].GetKey();
		}

		/// <summary>
		/// 計算したマトリックスを取得
		/// </summary>
		public Matrix GetCalcedMatrix()
		{
			return CalcedMat;
		}

		/// <summary>
		/// 計算したアルファ値を取得
		/// </summary>
		public int GetCalcedAlpha()
		{
			return CalcedAlpha;
		}

		/// <summary>
		/// フレーム数のセット
		/// </summary>
		public void SetNumFrame(int numframe)
		{
			// Existing keys keep their frames; only the wrap-around span used in GetCalcedKey
			// changes.
			NumFrame = numframe;
			for(int i = 0; i < MainKey.Count; i++)
				MainKey[i].SetNumFrame(numframe);
		}

		/// <summary>
		/// フレーム数のゲット
		/// </summary>
		public  int GetNumFrame()
		{
			return NumFrame;
		}

		/// <summary>
		/// アドファイルのためのデータセーブ
		/// </summary>
		public void SaveDataForAdFile(ref StreamWriter sw)
		{
			// The layout is the frame count line, then ten track blocks in KEYTYPE order.
			// LoadDataFromAdFile reads them back in the same order.
			sw.WriteLine(NumFrame.ToString());
			for(int i = 0; i < MainKey.Count; i++)
			{
				MainKey[i].Save(ref sw);
			}
		}

		/// <summary>
		/// アドファイルのためのデータロード
		/// </summary>
		public void LoadDataFromAdFile(ref StreamReader sr)
		{
			NumFrame = int.Parse(sr.ReadLine());
			for(int i = 0; i < MainKey.Count; i++)
			{
				MainKey[i].Load(NumFrame,ref sr);
			}
		}

		/// <summary>
		/// 全てのキーを削除
		/// </summary>
		public void DeleteAllKey()
		{
			// Tracks are rebuilt rather than only cleared, so there is still one per KEYTYPE,
			// using the current frame count.
			for(int i = 0; i < MainKey.Count; i++)
				MainKey[i].End();
			MainKey.Clear();
			for(int i = 0; i < 10; i++)
				MainKey.Add(new MotionKeyData((KEYTYPE)i,NumFrame));
		}

		/// <summary>
		/// キーを手動セット
		/// </summary>
		public void SetKey(KEYTYPE type,int framenum,float data)
		{
			MainKey[(int)type].SetKey(framenum,data);
		}

		/// <summary>
		/// キーデータのクラス
		/// </summary>
		public class MotionKeyData : IDisposable
		{
			public class Key
			{
				public int FrameNum = -1;
				public float Data = 0.0f;
				public Key(int framenum,float data)
				{
					FrameNum = framenum;
					Data	 = data;
				}
			}


			/// <summary>
			/// キーの種類
			/// </summary>
			public KEYTYPE KeyType = KEYTYPE.POSITION_X;
			
			/// <summary>
			/// 値
			/// </summary>
			List<Key> KeyData = null;

			/// <summary>
			/// モーションのフレーム数
			/// </summary>
			private int NumFrame = 0;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="keytype">キーの種類</param>
			/// <param name="numframe">モーションフレーム数</param>
			public MotionKeyData(KEYTYPE keytype,int numframe)
			{
				KeyType = keytype;
				NumFrame = numframe;
				KeyData = new List<Key>();
			}

			/// <summary>
			/// モーションフレーム数のセット
			/// </summary>
			public void SetNumFrame(int numframe)
			{
				NumFrame = numframe;
			}

			/// <summary>
			/// キーデータの取得
			/// </summary>
			public Key[] GetKey()
			{
				return KeyData.ToArray();
			}

			/// <summary>
			/// データロード
			/// </summary>
			public void Load(int numframe,ref StreamReader sr)
			{
				string data = "";
				NumFrame = numframe;
				KeyData.Clear();

				data = sr.ReadLine();
				string[] s_data;
				// Expects a count line, then that many "frame value" lines split on one space.
				// Keys go through SetKey, so unsorted lines end up sorted and a repeated frame
				// keeps its last value.
				int num = int.Parse(data);
				for(int i = 0; i < num; i++)
				{
					data = sr.ReadLine();
					s_data = data.Split(' ');
					SetKey(int.Parse(s_data[0]),float.Parse(s_data[1]));
				}
			}

			/// <summary>
			/// データセーブ
			/// </summary>
			public void Save(ref StreamWriter sw)
			{
				sw.WriteLine(KeyData.Count.ToString());
				for(int i = 0; i < KeyData.Count; i++)
				{
					sw.WriteLine(KeyData[i].FrameNum.ToString() + " " + KeyData[i].Data.ToString());
				}
			}

			/// <summary>
			/// 指定したフレーム数のキーデータを変更
			/// </summary>
			public void SetKey(int framenum,float data)
			{
				// Keeps KeyData sorted by ascending frame with one key per frame. An equal frame
				// overwrites its value; otherwise the key is inserted before the first larger
				// frame, or appended. For example, with keys at 10 and 50, SetKey(30) inserts at
				// index 1.
				int size = KeyData.Count;
				int insert_num = 0;
				bool f_add = true;
				for(int i = 0; i < size; i++)
				{
					if(framenum == KeyData[i].FrameNum)
					{
						KeyData[i].Data = data;
						return;
					}

					if(framenum < KeyData[i].FrameNum)
					{
						insert_num = i;
						f_add = false;
						break;
					}
				}
				if(f_add)
					KeyData.Add(new Key(framenum,data));
				else
					KeyData.Insert(insert_num,new Key(framenum,data));
			}

			/// <summary>
			/// キーデータを保持しているか
			/// </summary>
			public bool IsExistKeyData()
			{
				if(KeyData.Count != 0)
					return true;

				return false;
			}

			/// <summary>
			/// 指定したフレーム数のキーデータを補間して作ってくれる奴
			/// </summary>
			public float GetCalcedKey(int framenum,float time)
			{
				if(KeyData.Count == 1)
					return KeyData[0].Data;

				int num = 0;
				float rate = 0;
				int first = -1;
				int second = -1;
				// Finds the pair where first.FrameNum <= framenum < second.FrameNum; time adds
				// fractional progress. With keys 10→0 and 50→40, framenum 30 and time 0.5 give
				// rate 20.5/40, so the value is 20.5.
				for(int i = 0; i < KeyData.Count-1; i++)
				{
					if((KeyData[i].FrameNum <= framenum) && (framenum < KeyData[i+1].FrameNum))
					{
						first = i;
						second = i+1;
					}
				}
				// Outside every pair, the value runs from the last key to the first across the end
				// of the motion. With NumFrame 60 and the same keys, num = 10 + 10 = 20. Framenum
				// 55 gives rate 0.25 (value 30), and framenum 5 gives rate 0.75 (value 10).
				if(first == -1)
				{
					first = KeyData.Count-1;
					second = 0;
					num = (KeyData[second].FrameNum + (NumFrame - KeyData[first].FrameNum));
					if(framenum < KeyData[second].FrameNum)
					{
						rate = (NumFrame - KeyData[first].FrameNum + framenum + time)/num;
					}
					else
					{
						rate = (framenum - KeyData[first].FrameNum+time)/num;			
					}
				}
				else
				{
					num = KeyData[second].FrameNum - KeyData[first].FrameNum;
					rate = (framenum - KeyData[first].FrameNum+time)/num;			
				}
				return KeyData[first].Data + (KeyData[second].Data - KeyData[first].Data)*rate;
			}

			/// <summary>
			/// キーを全て削除
			/// </summary>
			public void End()
			{
				KeyData.Clear();
				this.Dispose();
			}

			
			/// <summary>
			/// 全てのリソースの解放
			/// </summary>
			public void Dispose()
			{
			}
		}

	}
}
