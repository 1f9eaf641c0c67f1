/*
 * Builds an info text while the main mode is MAIN_MY and draws it over a translucent panel. It
 * shows a card's stats when CL8G.CurCursoledCardNum is set, otherwise the hovered point's details,
 * otherwise nothing. The card is looked up in the faction given by CL8G.EnemyCardDraw when that is
 * not -1, and in the player's faction otherwise. The card text's second line is the technology
 * needed in the UNIT_CUSTOM sub-mode and the unit description in any other sub-mode. The text is
 * rebuilt on every call.
 */
using System;
using System.Drawing;
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// ユニット情報画面
	/// カーソルの乗ったカード（敵カード表示中はその勢力のカード）、なければ拠点の情報を表示する
	/// </summary>
	public class UnitInfoInterface : IDisposable
	{
		private Tex2D BackTex;
		public TextDraw InfoText;

		public UnitInfoInterface()
		{
			BackTex = new Tex2D(2, 1, 4, 372, 256, 64);
			BackTex.SetTexUV(0, 0, 135, 256, 64);
			BackTex.ChangeAlpha(200);
			InfoText = new TextDraw(false, 12, Color.White, 10, 376, 100, false);
		}

		public void End()
		{
			if (BackTex != null) BackTex.End();
			if (InfoText != null) InfoText.End();
			Dispose();
		}

		public void Draw(MAINMODE m_mode, int s_mode)
		{
			if (m_mode != MAINMODE.MAIN_MY)
			{
				return;
			}
			string str;
			// The card check comes first, so a hovered card wins when a point is hovered as well.
			if (CL8G.CurCursoledCardNum != -1)
			{
				int syozoku = CL8G.EnemyCardDraw != -1 ? CL8G.EnemyCardDraw : CL8G.PlayerSyozoku;
				CardInfo c = GAMEDATA.S_Data[syozoku].C_Data[CL8G.CurCursoledCardNum];
				str = MD.GetName(DDT.UNIT, c.Type) + " Lv" + c.SetLevel + "　HP " + c.HP + "/" + c.HP_Max
					+ " 攻 " + c.Attack + " 防 " + c.Deffence + " コスト " + c.Cost + " 準備 " + c.Time + "\n";
				if (s_mode == (int)DMAIN_MY.UNIT_CUSTOM)
				{
					// The cast drops the fraction, so a technology of 12.8 shows as 12.
					str += "強化に必要な技術 " + c.Gijyutu + "（現在 " + ((int)GAMEDATA.S_Data[syozoku].Gijyutu) + "）";
				}
				else
				{
					str += MD.GetString(DDT.UNIT, c.Type, (int)DUNIT.SETUMEI);
				}
			}
			else if (CL8G.CurOnPointNum != -1)
			{
				PointData p = GAMEDATA.P_Data[CL8G.CurOnPointNum];
				str = p.Name + "（" + GAMEDATA.S_Data[p.Syozoku].Name + "）\n発展 " + p.Hatten + "/" + p.Hatten_Max
					+ " 防衛 " + p.Diffence + "/" + p.Diffence_Max;
				// The garrison line is added only when the point holds a card whose type is not
				// ConstParam.UNIT_NO.
				if (p.Card.Type != ConstParam.UNIT_NO)
				{
					str += "\n" + MD.GetName(DDT.UNIT, p.Card.Type) + " HP " + p.Card.HP + "/" + p.Card.HP_Max;
				}
			}
			else
			{
				// This return also skips the panel, so nothing at all is drawn when neither a card
				// nor a point is hovered.
				return;
			}
			BackTex.Draw();
			InfoText.SetMessage(str, false);
			InfoText.Draw();
		}

		public void Dispose()
		{
		}
	}
}
