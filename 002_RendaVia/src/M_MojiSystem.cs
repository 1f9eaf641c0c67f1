/*
 * Keeps overlays tied to map points and draws them each frame, shifted by GAMEDATA.MoveData.
 * MojiSystem holds per-point labels from a two-frame texture until DeleteMoji removes them.
 * SuujiSystem draws static digits through OnlyDraw, plus animated numbers from SetSuuji that fade
 * in while rising, hold, fade out and remove themselves. A flagged number sets
 * E_TurnData.IsAutoDamageEnd once its timer passes 2.
 */
using System;
using System.Collections.Generic;
using Jalvirix;

namespace RendaVia
{
	public class MojiSystem
	{
		//テクスチャの表示
		//[Type]0の時：HASI
		//[Type]1の時：DEFENCE HEAL

		//--以下変数--//
		public Tex2D MojiTex = null;
		List<Moji> MojiList;

		//--以下メソッド--//
		//------コンストラクタ------//
		public MojiSystem()
		{
			MojiList = new List<Moji>();
			MojiTex = new Tex2D(2, 2, 0f, 0f, 32, 16);
			// The two 32x16 frames are stacked at x 540, y 0 and 16, and Moji.Type picks between
			// them.
			for (int i = 0; i < 2; i++)MojiTex.SetTexUV(i , 540, 16 * i, 32, 16);
		}
		//------解放------//
		public void End()
		{
			if (MojiTex != null)MojiTex.End();

			if (MojiList != null)for(int i = 0; i < MojiList.Count; i++)
				if(MojiList[i] != null)MojiList[i].End();
		}

		//------描画------//
		public void Draw()
		{
			//----描画するかどうか調べる----//
			GAMEMODE mode = CL7G.GetGameMode();
			// Nothing is drawn on SL_TITLE or SL_DATASELECT, and types other than 0 and 1 are
			// skipped.
			if (mode == GAMEMODE.SL_TITLE || mode == GAMEMODE.SL_DATASELECT ) return;

			//----文字を描画する事----//
			for(int i = 0; i < MojiList.Count; i++)
			{
				// The net offset is X - 6 and Y - 23, plus MoveData.
				int x = MojiList[i].X - 12 + GAMEDATA.MoveData.X + 6;
				int y = MojiList[i].Y - 12 + GAMEDATA.MoveData.Y - 11;

				if (MojiList[i].Type == 0)
				{
					MojiTex.ChangePosition(x, y);
					MojiTex.ChangeUseVertexNum(MojiList[i].Type);
					MojiTex.Draw();
				}
				else if (MojiList[i].Type == 1)
				{
					MojiTex.ChangePosition(x, y);
					MojiTex.ChangeUseVertexNum(MojiList[i].Type);
					MojiTex.Draw();
				}
			}
		}

		//------セットする------//
		public void SetMoji(int type, int po_num)
		{
			MojiList.Add(new Moji(type, po_num));
		}

		//------解除する------//
		public void DeleteMoji(int po_num)
		{
			for(int i = 0; i < MojiList.Count; i++)
			{
				if(MojiList[i].PointNum == po_num)
				{
					MojiList[i].End();
					MojiList.RemoveAt(i);
					// Stepping back after RemoveAt keeps the element that slid into slot i from
					// being skipped, so all entries for the point are removed.
					i--;
				}
			}
		}

		/// <summary>
		/// 増減文字クラス
		/// </summary>
		public class Moji : IDisposable
		{
			//--以下変数--//
			public int PointNum = -1;
			public int X = 0;
			public int Y = 0;
			public int Type = 0;
			public float Timer = 0;

			//--以下メソッド--//
			//------コンストラクタ------//
			public Moji(int type, int po_num)
			{
				PointNum = po_num;
				X = MD.GetInt(DDT.POINT, po_num, 0);
				Y = MD.GetInt(DDT.POINT, po_num, 1);
				Type = type;
			}

			//------解放------//
			public void  End()
			{
				Dispose();
			}

			public void Dispose()
			{
				
			}
			

		}
	}

	public class SuujiSystem
	{
		//文字テクスチャ
		//[Type]0の時：白文字
		//[Type]1の時：緑文字（回復）
		//[Type]2の時：黄色文字（ダメージ発生）
		//[Type]3の時：赤文字（ギャップ発生

		//--以下変数--//
		public Tex2D[] SuujiTex = null;
		List<Suuji> SuujiList;

		//--以下メソッド--//
		//------コンストラクタ------//
		public SuujiSystem()
		{
			//----テクスチャ作成----//
			SuujiTex = new Tex2D[5];
			SuujiList = new List<Suuji>();
			for (int i = 0; i < 5; i++)
			{
				// There are five digit strips, each holding ten 8-pixel-wide digits from x 450.
				// Strips 0 and 3 are 8 high at y 0 and 40, and strips 1, 2 and 4 are 16 high at y
				// 24, 8 and 48.
				if(i == 0)
				{
					//ここで白の数字登録
					SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 8);

					for (int j = 0; j < 10; j++)
					{
						SuujiTex[i].SetTexUV(j, 450 + 8 * j, 8 * i, 8, 8);
					}
				}
				else if (i == 1)
				{
					//ここで白の数字登録
					SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);

					for (int j = 0; j < 10; j++)
					{
						SuujiTex[i].SetTexUV(j, 450 + 8 * j, 24, 8, 16);
					}
				}
				else if (i == 2)
				{
					//ここで緑と黄色の数字登録
					SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);

					for (int j = 0; j < 10; j++)
					{
						SuujiTex[i].SetTexUV(j, 450 + 8 * j, 8, 8, 16);
					}
				}
				else if (i == 3)
				{
					//ここで小さいやつ
					SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 8);

					for (int j = 0; j < 10; j++)
					{
						SuujiTex[i].SetTexUV(j, 450 + 8 * j, 8 * 5, 8, 8);
					}
				}
				else if (i == 4)
				{
					//ここで赤の数字登録
					SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);

					for (int j = 0; j < 10; j++)
					{
						SuujiTex[i].SetTexUV(j, 450 + 8 * j, 8 * 6, 8, 16);
					}
				}
			}
		}


		//------解放------//
		public void End()
		{
			if(SuujiTex != null)for (int i = 0; i < SuujiTex.Length; i++) if (SuujiTex[i] != null) SuujiTex[i].End();
			if (SuujiList != null) for (int i = 0; i < SuujiList.Count; i++) if (SuujiList[i] != null) SuujiList[i].End();
		}

		//------表示のみの描画------//
		public void OnlyDraw(int num, int x, int y, bool iswhite, bool left_shift)
		{
			// Strip 0 is used when iswhite is set, strip 3 otherwise.
			int c = 3;
			
			//文字色
			if(iswhite) c = 0;

			//整数を3つの数字に分ける
			int a = num / 100;
			// For example, 207 gives a = 2, b = 0 and d = 7.
			int b = (num % 100) / 10;
			int d = num % 10;

			//左揃えかどうか。
			if (left_shift)
			{
				// Left-aligned mode drops leading zero digits and lays the rest 6 pixels apart
				// from x, so 207 draws three digits and 45 draws two. A lone 0 is nudged 1 pixel
				// right.
				if (a > 0)
				{
					SuujiTex[c].ChangePosition(x , y);
					SuujiTex[c].ChangeUseVertexNum(a);
					SuujiTex[c].Draw();

					SuujiTex[c].ChangePosition(x + 6, y);
					SuujiTex[c].ChangeUseVertexNum(b);
					SuujiTex[c].Draw();

					SuujiTex[c].ChangePosition(x + 12, y);
					SuujiTex[c].ChangeUseVertexNum(d);
					SuujiTex[c].Draw();
				}
				else if (b > 0)
				{
					SuujiTex[c].ChangePosition(x, y);
					SuujiTex[c].ChangeUseVertexNum(b);
					SuujiTex[c].Draw();

					SuujiTex[c].ChangePosition(x + 6, y);
					SuujiTex[c].ChangeUseVertexNum(d);
					SuujiTex[c].Draw();
				}
				else
				{
					if (d == 0) SuujiTex[c].ChangePosition(x + 1, y);
					else SuujiTex[c].ChangePosition(x, y);
					SuujiTex[c].ChangeUseVertexNum(d);
					SuujiTex[c].Draw();
				}
			}
			else
			{
				// Right-aligned mode never draws the hundreds digit. The tens digit appears at x
				// only if nonzero and the ones digit at x + 6, so 123 shows 23.
				if (b > 0)
				{
					SuujiTex[c].ChangePosition(x, y);
					SuujiTex[c].ChangeUseVertexNum(b);
					SuujiTex[c].Draw();
				}
				
				SuujiTex[c].ChangePosition(x + 6, y);
				SuujiTex[c].ChangeUseVertexNum(d);
				SuujiTex[c].Draw();
			}

		}

		//----マップ上に数字を描画する----//
		public void DrawMapSuuji()
		{
			for (int i = 0; i < SuujiList.Count; i++)
			{
				int pm = 0;
				int x = SuujiList[i].X - 12 + GAMEDATA.MoveData.X + 8;	//左端揃えのためにやってある。
				int y = SuujiList[i].Y - 12 + GAMEDATA.MoveData.Y - 11;

				int a = 255;

				if (GAMEDATA.E_TurnData.IsSkip_LEFT)
				{

					// IsSkip_LEFT moves a number still fading in to the start of the hold. Any
					// later number jumps to 2.51, past both the flag and removal checks in this
					// same pass.
					if (0.5f >= SuujiList[i].Timer)
						SuujiList[i].Timer = 0.5f;
					else
						SuujiList[i].Timer = 2.51f;

				}
				else if (GAMEDATA.E_TurnData.IsSkip)
				{
					SuujiList[i].Timer += (float)GV.P_System.GetDeltaTime(true) * 3;
				}
				else
				{
					SuujiList[i].Timer += (float)GV.P_System.GetDeltaTime(true);
				}



				if (SuujiList[i].Timer <= 0.5f)
				{
					// Map numbers use strip Type + 1. During the fade-in alpha is 500t and the
					// offset is 15 - 30t, so at t = 0.25 the alpha is 125 and the number sits 7
					// pixels low.
					a = (int)(500 * SuujiList[i].Timer);
					pm = (int)(15 - SuujiList[i].Timer * 30);
				}
				else if (SuujiList[i].Timer <= 1.5f)
				{
					a = 255;
				}
				else
				{
					// After 1.5 the number fades out while rising; at t = 2.0 alpha is 5 and it
					// sits 15 pixels up.
					a = 255 - (int)(500 * (SuujiList[i].Timer - 1.5f));
					pm = (int)(-(SuujiList[i].Timer - 1.5f) * 30);
				}

				y += pm;

				if (SuujiList[i].Jyuu >= 1)
				{
					SuujiTex[SuujiList[i].Type + 1].ChangeAlpha(a);
					SuujiTex[SuujiList[i].Type + 1].ChangeUseVertexNum(SuujiList[i].Jyuu);
					SuujiTex[SuujiList[i].Type + 1].ChangePosition(x, y);
					SuujiTex[SuujiList[i].Type + 1].Draw();
				}
				
				SuujiTex[SuujiList[i].Type + 1].ChangeAlpha(a);
				SuujiTex[SuujiList[i].Type + 1].ChangePosition(x + 6, y);
				SuujiTex[SuujiList[i].Type + 1].ChangeUseVertexNum(SuujiList[i].Iti);
				SuujiTex[SuujiList[i].Type + 1].Draw();
				
				// IsFlag makes the signal fire only once per number.
				if(SuujiList[i].Timer > 2 && SuujiList[i].IsFlag)
				{
					SuujiList[i].IsFlag = false;
					GAMEDATA.E_TurnData.IsAutoDamageEnd = true;
				}

				if (SuujiList[i].Timer > 2.5f)
				{
					SuujiList[i].End();
					SuujiList.RemoveAt(i);
					i--;
				}
			}

		}

		//------目標ポイントのSuujiを消す------//
		public void DeleteTargetSuuji(int po_num)
		{
			for (int i = 0; i < SuujiList.Count; i++)
			{
				if (SuujiList[i].PointNum == po_num)
				{
					SuujiList[i].End();
					SuujiList.RemoveAt(i);
					i--;
					if (SuujiList.Count == 0) break;
				}
			}
		}

		//----数字をセットする----//
		public void SetSuuji(int po_num, int num, int x, int y, int type,bool isendflag)
		{
			// The arguments are reordered, since the Suuji constructor takes type before x and y.
			SuujiList.Add(new Suuji(po_num, num, type, x, y,isendflag));
		}

		public class Suuji : IDisposable
		{
			//--以下変数--//
			public int PointNum = -1;
			public int X = 0;
			public int Y = 0;
			public int Type = 0;
			public int Jyuu = 0;
			public int Iti = 0;
			public float Timer = 0;
			public bool IsFlag=false;

			//--以下メソッド--//
			//------コンストラクタ------//
			public Suuji(int po_num, int num, int type, int x, int y,bool isflag)
			{
				PointNum = po_num;
				X = x;
				Y = y;
				Type = type;
				// At construction 37 gives Jyuu 3 and Iti 7, and DrawMapSuuji draws Jyuu only when
				// it is at least 1.
				Jyuu = num / 10;
				Iti = num % 10;
				IsFlag = isflag;
			}

			//------解放------//
			public void End()
			{
				Dispose();
			}

			public void Dispose()
			{
				
			}
			

		}

	}
}
