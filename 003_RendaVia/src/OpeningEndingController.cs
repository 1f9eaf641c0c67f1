/*
 * A task with a single main function, Main_0, that draws the opening picture while the main mode
 * is OP_ED_EVENT and the ending picture while it is ENDING. A left click during the opening
 * requests GAMESTART at INIT. A left click during the ending requests SELECT at TITLELOGO. In any
 * other mode it does nothing.
 */
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// オープニングとエンディングの進行（Mainの後に動く）
	/// オープニング画像はクリックで勢力選択へ、エンディング画像はクリックでタイトルへ
	/// </summary>
	public class OpeningEndingController : Task
	{
		private Tex2D OpeningTex;
		private Tex2D EndingTex;

		public OpeningEndingController()
		{
			MainFunc = new taskMainFunc[1];
			MainFunc[0] = Main_0;

			// cr2.png のオープニング画像
			OpeningTex = new Tex2D(4, 1, 20.0f, 91.0f, 512, 512);
			OpeningTex.SetTexUV(0, 0, 0, 512, 512);
			// ending.png
			EndingTex = new Tex2D(3, 1, 0, 0, 640, 480);
			EndingTex.SetTexUV(0, 0, 0, 640, 480);
		}

		public override void End()
		{
			OpeningTex.End();
			EndingTex.End();
		}

		public void Main_0()
		{
			MAINMODE m_mode = CL8MC.GetCurMMode();
			if (m_mode == MAINMODE.OP_ED_EVENT)
			{
				OpeningTex.Draw();
				// The click is tested in the same call, right after drawing, using GV.P_Input's
				// left-button state.
				if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
				{
					CL8MC.SetNextMode(MAINMODE.GAMESTART, (int)DGAMESTART.INIT);
				}
			}
			else if (m_mode == MAINMODE.ENDING)
			{
				EndingTex.Draw();
				if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
				{
					// CL7SaveAndLoadがタイトルから始め直す
					CL8MC.SetNextMode(MAINMODE.SELECT, (int)DSELECT.TITLELOGO);
				}
			}
		}
	}
}
