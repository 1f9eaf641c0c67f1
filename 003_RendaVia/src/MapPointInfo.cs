/*
 * Draws an info panel over every map point, except in SELECT and ENDING modes. Each panel has a
 * frame and a name tag picked by the point's Syozoku value, plus rows of defense and development
 * pips. The constructor fills the atlases with UV rectangles, Draw walks the points, and End
 * releases the textures.
 */
using System;
using Jalvirix;

namespace RendaVia
{
	public class MapPointInfo : IDisposable
	{
		private Tex2D InfoWakuTex = null;

		private Tex2D SeiryokuNameTex = null;

		private Tex2D AreaTypeTex = null;

		private Tex2D AreaDefTex = null;

		public MapPointInfo()
		{
			// Slots 0–17 come from a 3×6 grid of 64px tiles; for example, slot 7 (i=1, j=1) maps
			// to 896,119. Slots 18–20 form one column at x 960, filling all 21 slots.
			InfoWakuTex = new Tex2D(0, 21, 0f, 0f, 64, 64);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 6; j++)
				{
					InfoWakuTex.SetTexUV(i * 6 + j, 832 + 64 * i, 55 + 64 * j, 64, 64);
				}
			}
			for (int i = 0; i < 3; i++)
			{
				InfoWakuTex.SetTexUV(18 + i, 960, 439 + 64 * i, 64, 64);
			}
			SeiryokuNameTex = new Tex2D(2, ConstParam.SEIRYOKUNUM, 0f, 0f, 64, 16);
			for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
			{
				SeiryokuNameTex.SetTexUV(i, 750, 16 * i, 64, 16);
			}
			AreaTypeTex = new Tex2D(2, 11, 0f, 0f, 16, 16);
			for (int i = 0; i < 11; i++)
			{
				AreaTypeTex.SetTexUV(i, 16 + 16 * (i + 1), 32, 16, 16);
			}
			AreaDefTex = new Tex2D(0, 3, 0f, 0f, 8, 8);
			for (int i = 0; i < 3; i++)
			{
				AreaDefTex.SetTexUV(i, 832 + 8 * i, 444, 8, 8);
			}
		}

		public void Draw(MAINMODE m_mode)
		{
			if (m_mode == MAINMODE.SELECT || m_mode == MAINMODE.ENDING)
			{
				return;
			}
			for (int i = 0; i < ConstParam.POINTNUM; i++)
			{
				// Syozoku is used as the slot index for both the frame atlas and the name atlas.
				Draw_EachPoint(i, GAMEDATA.P_Data[i].Syozoku);
			}
		}

		private void Draw_EachPoint(int p_num, int seiryoku)
		{
			// The +2 is taken back when the frame is placed, so the name and pips sit 2px right of
			// the frame.
			int num = MD.GetInt(DDT.POINT, p_num, (int)DPOINT.X) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.X + 2;
			int num2 = MD.GetInt(DDT.POINT, p_num, (int)DPOINT.Y) - ConstParam.POINT_HOSEI + GAMEDATA.MoveData.Y - 32;
			InfoWakuTex.ChangeUseVertexNum(seiryoku);
			InfoWakuTex.ChangePosition((float)(num - 2), (float)num2);
			InfoWakuTex.Draw();
			SeiryokuNameTex.ChangeUseVertexNum(seiryoku);
			SeiryokuNameTex.ChangePosition((float)num, (float)(num2 + 7));
			SeiryokuNameTex.Draw();
			// Pips are 8px wide but placed 7px apart. Filled pips use slot 0 and the rest use slot
			// 2, so Diffence 2 of Diffence_Max 4 draws two filled pips, then two empty ones.
			for (int i = 0; i < GAMEDATA.P_Data[p_num].Diffence_Max; i++)
			{
				if (i < GAMEDATA.P_Data[p_num].Diffence)
				{
					AreaDefTex.ChangeUseVertexNum(0);
				}
				else
				{
					AreaDefTex.ChangeUseVertexNum(2);
				}
				AreaDefTex.ChangePosition((float)(num + 2 + 7 * i), (float)(num2 + 16));
				AreaDefTex.Draw();
			}
			for (int j = 0; j < GAMEDATA.P_Data[p_num].Hatten_Max; j++)
			{
				if (j < GAMEDATA.P_Data[p_num].Hatten)
				{
					// Development pips use slot 1 and sit 6px below the defense row.
					AreaDefTex.ChangeUseVertexNum(1);
				}
				else
				{
					AreaDefTex.ChangeUseVertexNum(2);
				}
				AreaDefTex.ChangePosition((float)(num + 2 + 7 * j), (float)(num2 + 22));
				AreaDefTex.Draw();
			}
		}

		public void End()
		{
			InfoWakuTex?.End();
			SeiryokuNameTex?.End();
			AreaTypeTex?.End();
			AreaDefTex?.End();
			Dispose();
		}

		public void Dispose()
		{
		}
	}
}
