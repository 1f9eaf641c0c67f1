/*
 * Keeps a list of status marks, each tied to a map point and holding that point's coordinates and
 * a mark type, and draws them through one shared six-frame texture. SetMoji appends a mark and
 * DeleteMoji drops every mark of a point. Draw repositions and switches the frame of the same
 * Tex2D once per mark, shifted by the scroll offset in GAMEDATA.MoveData.
 */
using System.Collections.Generic;
using Jalvirix;

namespace RendaVia
{
	// 実行中画面に出る状態異常の文字を総括するシステム
	// 種類は CardInfo.UnitStatus - 1 (0:混乱 1:強攻 2:俊足 3:一閃 4:鉄壁 5:雷攻)
	public class MojiSystem
	{
		public Tex2D MojiTex;
		// 存在する文字のリスト
		private List<Moji> MojiList;

		public MojiSystem()
		{
			MojiList = new List<Moji>();
			// 32x16 の枠を6つ、3つずつ2列に並べる
			MojiTex = new Tex2D(2, 6, 0, 0, 32, 16);
			for (int i = 0; i < 6; i++)
			{
				// Frames 0 to 2 take UV x 540 and frames 3 to 5 take x 680, with y 0, 16 or 32;
				// for example, i = 4 gives (680, 16).
				MojiTex.SetTexUV(i, 540 + 140 * (i / 3), 16 * (i % 3), 32, 16);
			}
		}

		// 破棄
		public void End()
		{
			if (MojiTex != null)
			{
				MojiTex.End();
			}
		}

		// 描画
		public void Draw()
		{
			for (int i = 0; i < MojiList.Count; i++)
			{
				// The offsets reduce to X - 6 and Y - 23 once the map scroll is added.
				MojiTex.ChangePosition(MojiList[i].X - 12 + GAMEDATA.MoveData.X + 6, MojiList[i].Y - 12 + GAMEDATA.MoveData.Y - 11);
				// Type picks the frame, so it must lie in 0 to 5.
				MojiTex.ChangeUseVertexNum(MojiList[i].Type);
				MojiTex.Draw();
			}
		}

		// 新たにセット
		public void SetMoji(int type, int po_num)
		{
			// Nothing is deduplicated: adding the same type twice for one point draws two marks in
			// the same place.
			MojiList.Add(new Moji(type, po_num));
		}

		// その土地の文字をすべて消去
		public void DeleteMoji(int po_num)
		{
			MojiList.RemoveAll(m => m.PointNum == po_num);
		}

		// 中身の文字
		public class Moji
		{
			public Moji(int type, int po_num)
			{
				PointNum = po_num;
				// The point's coordinates are read once, when the mark is created.
				X = MD.GetInt(DDT.POINT, po_num, (int)DPOINT.X);
				Y = MD.GetInt(DDT.POINT, po_num, (int)DPOINT.Y);
				Type = type;
			}

			public int X;
			public int Y;
			public int Type;
			public int PointNum = -1;
		}
	}
}
