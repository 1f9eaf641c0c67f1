using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// イベントシステムクラス
	/// </summary>
	public class EventSystem
	{
		private Tex2D[] EventTex;				//イベント用テクスチャ
        /// <summary>
        /// Alpha stays at -100 until the first EV_MAIN frame, where case -1 resets it to 0 before
        /// any fade starts.
        /// </summary>
        private float Alpha = -100;				//フェードイン・フェードアウト
		private int CurGraphNum;				//現在のイベント画像
		private int CurTexNum;
		private float WaitTimer;
		private int IsCurEvent = -1;
		private int InitTexNum = -1;
		private int CloseTexNum = 1;

		public EventSystem()
		{
		}

		/// <summary>
		/// テクスチャ破棄
		/// </summary>
		public void End()
		{
			if(EventTex != null)
			{
				for (int i = 0; i < EventTex.Length; i ++)
				{
					if(EventTex[i] != null)EventTex[i].End();
				}
			}
		}

		/// <summary>
		/// 表示
		/// </summary>
		public void Draw()
		{
			// Nothing is drawn until Input has loaded the textures and left state -1.
			if (IsCurEvent == -1)return;
			EventTex[CurTexNum].ChangeAlpha((int)Alpha);
			EventTex[CurTexNum].Draw();
		}

		/// <summary>
		/// メイン
		/// </summary>
		public void Input(GAMEMODE mode, int inittex, int allgranum)
		{
			if(mode != GAMEMODE.EV_MAIN)return;
			switch (IsCurEvent)
			{
				case -1:
					CurTexNum = 0;
					CurGraphNum = 0;
					WaitTimer = 0;
					InitTexNum = inittex;
					// Each sheet holds 8 pictures, so this rounds up: 8 pictures give 1 sheet, 9
					// give 2, and 0 or 1 give 1.
					int texnum = (allgranum - 1) / 8 + 1;
					// One slot more than the sheet count, so the last slot can hold sheet 0 as the
					// closing picture sheet.
					EventTex = new Tex2D[texnum + 1];
					CloseTexNum = (inittex != 0) ? texnum : 1;
					for (int i = 0; i < texnum; i ++)
					{
						EventTex[i] = new Tex2D(8, "data/tex/event/" + (inittex + i).ToString() + ".png", 1024, 1024, 65, 100, 512, 256);
						for(int j = 0;j < 8;j ++)
						{
							int col = 0;
							if(j >= 4)col = 1;
							int row = j % 4;
							// The 8 cells form two columns of four: j 0-3 use the first 512-wide
							// column and j 4-7 the second, with the row stepping 256.
							EventTex[i].SetTexUV(j, col * 512, row * 256, 512, 256);
						}
					}
					// With a nonzero start image, the extra slot holds sheet 0, which holds the
					// closing pictures shown after the last one.
					if(inittex != 0)
					{
						EventTex[CloseTexNum] = new Tex2D(8, "data/tex/event/0.png", 1024, 1024, 65, 100, 512, 256);
						for(int j = 0;j < 8;j ++)
						{
							int col = 0;
							if(j >= 4)col = 1;
							int row = j % 4;
							EventTex[CloseTexNum].SetTexUV(j, col * 512, row * 256, 512, 256);
						}
					}
					IsCurEvent = 0;
					Alpha = 0;
				break;

				case 0:									//登場
					// Fading at 800 alpha per second takes about 0.32 seconds to go from 0 to 255.
					Alpha += (float)GV.P_System.GetDeltaTime(true) * 800;
					if(Alpha >= 255) {
						Alpha = 255;
						IsCurEvent = 1;
					}
				break;

				case 1:									//マウスクリック待機
					if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) IsCurEvent = 2;
				break;

				case 2:
					Alpha -= (float)GV.P_System.GetDeltaTime(true) * 800;
					if (Alpha <= 0)
					{
						Alpha = 0;
						CurGraphNum ++;
						// Reaching the closing slot means the closing picture has just faded out; the
						// sequence starting at sheet 0 instead ends after its sixth picture.
						if(CurTexNum == CloseTexNum || (InitTexNum == 0 && CurGraphNum == 6))
						{
							//最後まで行った場合は1.5秒待機をいれて仕切り直し
							IsCurEvent = 4;
							CurTexNum = 0;
						}
						else if(allgranum <= CurTexNum * 8 + CurGraphNum)
						{
							CurTexNum = CloseTexNum;
							// Start image 15 closes with cell 7 of sheet 0, and every other start
							// image with cell 6.
							if (InitTexNum == 15)
								CurGraphNum = 7;
							else
								CurGraphNum = 6;
							IsCurEvent = 3;
							WaitTimer = 0;
							EventTex[CurTexNum].ChangeUseVertexNum(CurGraphNum);
						}
						else
						{
							// After the eighth cell of a sheet, move on to cell 0 of the next
							// sheet.
							if(CurGraphNum >= 8)
							{
								CurTexNum ++;
								CurGraphNum = 0;
							}
							IsCurEvent = 3;
							WaitTimer = 0;
							EventTex[CurTexNum].ChangeUseVertexNum(CurGraphNum);
						}
					}
				break;

				case 3:									//0.3秒の待機
					WaitTimer += (float)GV.P_System.GetDeltaTime(true);
					if(WaitTimer >= 0.3f)
					{
						WaitTimer = 0;
						IsCurEvent = 0;
					}
				break;

				case 4:									//1.5秒の待機後BGM変更
					WaitTimer += (float)GV.P_System.GetDeltaTime(true);
					// Once 1.5 seconds pass, the music changes and the event starts over.
					if(WaitTimer >= 1.5f) {
						GV.VARIABLE.MControl.SetDataAndPlay("data/sound/tampi04.mp3", true);
						End();
						EventTex = null;
						IsCurEvent = -1;
					}
				break;

				default:
					System.Windows.Forms.MessageBox.Show("実装されていない処理です：EventSystem:Input()");
				break;
			}
		}
	}
}
