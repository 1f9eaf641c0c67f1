/*
 * Runs the per-point attack blink and the rising damage and break numbers, driven by delta time
 * inside Draw. SetData and SetAttackEffect start the timers, Draw advances them, and
 * IsOkNextEffect reports when both timers are idle.
 */
using System;
using Jalvirix;

// CL8_G
namespace RendaVia
{
	//CL5 _UI
	public class GraphEffectData : IDisposable
	{
		public bool AttackFlag = false;
		public int AttackTimer2 = 0;// CL5.cs.DamageDraw()_この仕様って

		// 前から消してたが、loadgraphでしか使ってないので-1で立ち上げる。
		public int PointNum = -1;
		public int Po_X = -1;
		public int Po_Y = -1;

		public int Damage_Suuji = -1;
		// 非探索情報
		public int Break_Suuji = -1;
		// cs184.cs->cl_efect.cs
		private bool IsUnitDamageDraw = true;

		// ----------------------------------------------
		private float Timer = -1;
		// 変数に余裕が無いので、これを使う。
		public float AttackTimer = -1;

		// 1/8<-破壊文字を下げる
		private Tex2D DefDownMesTex;

		public GraphEffectData(int p_num)
		{
			PointNum = p_num;

			DefDownMesTex = new Tex2D(2, 1, 0, 0, 32, 16);
			DefDownMesTex.SetTexUV(0, 450, 82, 32, 16);
		}
		public void SetData(int b_suuji,int d_suuji)
		{
			this.IsUnitDamageDraw = true;

			// A value of 0 or -1 means there is nothing to show.
			if( 0 !=  b_suuji  && -1 !=  b_suuji ){
				this.Timer = 0;
					// cl184
				this.Break_Suuji = b_suuji;
			}else{
				// 非表示
				this.Break_Suuji = -1;
			}

			if( 0 !=  d_suuji  && -1 !=  d_suuji ){
				// 即時表示
				this.Timer = 0;
				this.Damage_Suuji = d_suuji;
			}else{
				this.Damage_Suuji = -1;
				// 非表示
				this.IsUnitDamageDraw = false;
			}
		} // SetDATA

			// 4/8清書 GetEffect情報
		public bool IsOkNextEffect()
		{
			// Timers of -1 mean idle, so the next effect can start only when both are -1.
			if( this.AttackTimer != -1)
				    return false;
			if( this.Timer != -1)
				    return false;
			return true;
		}
		public void SetAttackEffect()
		{
			this.AttackFlag  = false;
				this.AttackTimer = 0;
		}

		public void Draw(int x, int y, Tex2D attack_tex)
		{
			float gosa = 0;
				int alpha = 255;

				if (this.AttackTimer != -1) {
					this.AttackTimer += (float)GV.P_System.GetDeltaTime (true);
					if (this.AttackFlag) {
						attack_tex.ChangeUseVertexNum (0);
						attack_tex.ChangePosition (x - 9, y + 9);
						attack_tex.Draw ();
					}
					// The flag toggles every 0.05 s. Starting from false, toggles 1, 3 and 5 turn
					// it on, so the texture flashes three times. At the sixth count the blink
					// stops and AttackTimer returns to -1.
					if (this.AttackTimer >= 0.05f) {
						this.AttackTimer2++;
						this.AttackFlag = !this.AttackFlag;
						this.AttackTimer = 0;
						if (this.AttackTimer2 > 5) {
							this.AttackTimer2 = 0;
							this.AttackFlag = false;
							this.AttackTimer = -1;
						}
					}
				}

				if (this.Timer == -1)
					return;
				Timer += (float)GV.P_System.GetDeltaTime (true);
				// The number rises for 0.5 s, then holds, then rises again while fading. At Timer
				// 0.25, gosa is 5 and alpha is 155; at Timer 1.25, gosa is -5 and alpha is 155.
				if (this.Timer < 0.5f) {
					gosa = -Timer * 20 + 10;
					alpha = (int)(55 + 400 * Timer);
				} else if (Timer < 1.0f) {
					gosa = 0;
				} else if (Timer < 1.5f) {
					gosa = -Timer * 20 + 20;
					alpha = 255 - (int)(400 * (Timer - 1));
				} else {
					// The first 1.5 s pass shows damage. It then restarts the timer for a second
					// pass showing the break value, and that pass ends the effect by setting both
					// numbers and the timer back to -1.
					Timer = 0;
					if (IsUnitDamageDraw) { 
						IsUnitDamageDraw = false;
						return;
					}
					Damage_Suuji = -1;
					Break_Suuji = -1;
					Timer = -1;
				} // else{

				if (alpha > 255) {
					alpha = 255;
				} else if( alpha < 0 ){
					alpha = 0;
				}

				if (IsUnitDamageDraw) {
					if (Damage_Suuji != -1) {
						CL8G.SuujiController.OnlyDraw (Damage_Suuji, x, y + (int)gosa, alpha, 1, false);
					}
				} else {
					if (Break_Suuji != -1) {
						DefDownMesTex.ChangePosition (x - 10, y + (int)gosa);
						DefDownMesTex.ChangeAlpha (alpha);
						DefDownMesTex.Draw ();
						CL8G.SuujiController.OnlyDraw (Break_Suuji, x + 10, y + (int)gosa, alpha, 2, false);
					}
				}
			}

			public void Dispose()
			{
			}

			/// <summary>
			/// Releases the texture and then calls Dispose.
			/// </summary>
			public void End()
			{
			if (DefDownMesTex != null)
				DefDownMesTex.End ();
				Dispose ();
			}
	}
}
