/*
 * Builds and draws the card bar, which shows up to ConstParam.CARD_MAX unit cards in two rows,
 * along with the option, custom and turn-end buttons. The constructor cuts every sprite region out
 * of the shared atlases. GetInput turns the cursor and mouse buttons into selection, mode changes
 * and card upgrades. Draw renders the bar and also acts on button clicks. Both methods use the
 * same slot geometry and pass state through shared fields such as CL8G.CurCursoledCardNum,
 * CurSelectedCardNum and EnemyCardDraw, which GetInput updates and Draw reads. End calls End on
 * the sprites and drawing objects held here.
 */
using System;
using Jalvirix;
using CEdit;
using System.Drawing;

namespace RendaVia
{
	/// <summary>
	/// Holds the sprites, buttons, digit sets and animation timers the card bar needs between
	/// frames, since Draw keeps its pulse state in fields.
	/// </summary>
	public class CardSystem
	{
		/// <summary>
		/// Eight card-back regions: Draw shows 0 and 1 for the player's own cards, and 4 and 5 when
		/// another side's cards are shown.
		/// </summary>
		public Jalvirix.Tex2D CardBackTex_Base;

		public Tex2D CardMarkTex;//ユニットのマークが存在するテクスチャ
		/// <summary>
		/// Frame overlays drawn around a card mark; Draw picks the region by card state, with 1 for
		/// hover or selection, 2 for unobtained, 3 for ready or upgradable, and 4 for the pulsing
		/// selection layer.
		/// </summary>
		public Tex2D CardMarkWakuTex;

		public TextDraw[] CardText;//カード説明欄のテキストを表示する

		JalvirixTimer TimerForGetCard;//カードを獲得したときの、金粉演出用のタイマー

		/// <summary>
		/// Three digit sets of ten glyphs each, built in the constructor from consecutive 8-pixel
		/// rows of the atlas.
		/// </summary>
		JalvirixSuuji[] SuujiSystem;

		JalvirixButton OptionButton;
		JalvirixButton CustomButton;
		JalvirixButton TurnEndButton;

		public Tex2D TimeGage;
		public JalvirixGage TimeGageBar;
		public Tex2D UnitSetSuuji;

		/// <summary>
		/// Current alpha, from 0 to 255, of the pulsing selection layer; Draw moves it at 400 per
		/// second.
		/// </summary>
		public float TimerForWakuColorAnim1;
		/// <summary>
		/// Direction of the pulse: 0 while the alpha rises, 1 while it falls.
		/// </summary>
		public int TimerForWakuColorAnim2;

		public Tex2D TexForNuritubusi;

        public Tex2D SettedUnitMarkTex;

		public CardSystem()
		{
			// Single 32x32 region drawn as a shading overlay over cards that are unobtained or
			// still recharging.
			TexForNuritubusi = new Tex2D(2, 1, 0, 0, 32, 32);
			TexForNuritubusi.SetTexUV(0, 13 * 32, 0 * 32, 32, 32);

			CardBackTex_Base = new Tex2D(0, 8, 0.0f, 0.0f, 64, 128);
			// Regions are cut in pairs 55 pixels apart; the second of each pair is the one Draw
			// puts on the last panel.
			CardBackTex_Base.SetTexUV(0, 0, 654, 64, 128);
			CardBackTex_Base.SetTexUV(1, 55, 654, 64, 128);
			CardBackTex_Base.SetTexUV(2, 0, 782, 64, 128);
			CardBackTex_Base.SetTexUV(3, 55, 782, 64, 128);
			CardBackTex_Base.SetTexUV(4, 506, 868, 64, 128);
			CardBackTex_Base.SetTexUV(5, 561, 868, 64, 128);
			CardBackTex_Base.SetTexUV(6, 506, 996, 64, 128);
			CardBackTex_Base.SetTexUV(7, 561, 996, 64, 128);

			TimeGage = new Tex2D(2, 6, 0, 0, 64, 64);
			// TimeGage holds six 64x64 regions in three rows at y 0, 48 and 96, with two per row
			// at x 860 and 924.
			for (int i = 0; i < 2; ++i) { TimeGage.SetTexUV(i, 860 + 64 * i, 0, 64, 64); }
			for (int i = 0; i < 2; ++i) { TimeGage.SetTexUV(2 + i, 860 + 64 * i, 48, 64, 64); }
			TimeGage.SetTexUV(4, 860, 96, 64, 64);
			TimeGage.SetTexUV(5, 924, 96, 64, 64);

			// One 32x32 region per unit type, 32 per row starting at y 960; type 37, for example,
			// lands at x 5*32 = 160, y 960 + 32 = 992. Draw uses a card's Type directly as the
			// region index.
			CardMarkTex = new Tex2D(2, MD.GetDataNum(DDT.UNIT), 0, 0, 32, 32);
			for (int i = 0; i < MD.GetDataNum(DDT.UNIT); ++i)
			{
				int x = i % 32;
				int y = i / 32;
				CardMarkTex.SetTexUV(i, 32 * x, 960 + y * 32, 32, 32);
			}

			// The frame regions are not in atlas order: index 5 reuses the column of index 1, and
			// indices 6 and 7 come from columns 13 and 12.
			CardMarkWakuTex = new Tex2D(2, 8, 0, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(0, 0, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(1, 32, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(2, 32 * 3, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(3, 32 * 6, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(4, 32 * 7, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(5, 32 * 1, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(6, 32 * 13, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(7, 32 * 12, 0, 32, 32);

			// Each button gets atlas offsets per status, alpha 200 and a separate label texture
			// laid over it.
			OptionButton = new JalvirixButton(0, 580, 0, 64, 32, 60, 22, CL7M.ButtonClickSound);
			OptionButton.SetTexUV(JalvirixButton.ButtonStatus.NORMAL, 119, 654);
			OptionButton.SetTexUV(JalvirixButton.ButtonStatus.NORMAL2, 119, 782);
			OptionButton.SetTexUV(JalvirixButton.ButtonStatus.DOWN, 0, 910);
			OptionButton.SetTexUV(JalvirixButton.ButtonStatus.ON, 0, 910);
			OptionButton.SetTexUV(JalvirixButton.ButtonStatus.CLICK, 0, 910);
			OptionButton.ChangeAlpha(200);
			Tex2D OptionButtonTex = new Tex2D(0, 1, 586, 1, 64, 16);
			OptionButtonTex.SetTexUV(0, 64 + 8, 444, 64, 16);
			OptionButton.SetInterfaceTex(OptionButtonTex);

			CustomButton = new JalvirixButton(0, 580, 24, 64, 32, 60, 26, CL7M.ButtonClickSound);
			CustomButton.SetTexUV(JalvirixButton.ButtonStatus.NORMAL, 0, 782);
			CustomButton.SetTexUV(JalvirixButton.ButtonStatus.NORMAL2, 0, 782);
			CustomButton.SetTexUV(JalvirixButton.ButtonStatus.DOWN, 76, 782);
			CustomButton.SetTexUV(JalvirixButton.ButtonStatus.ON, 76, 782);
			CustomButton.SetTexUV(JalvirixButton.ButtonStatus.CLICK, 76, 782);
			CustomButton.ChangeAlpha(200);
			Tex2D CustomButtonTex = new Tex2D(0, 1, 586, 27, 64, 16);
			CustomButtonTex.SetTexUV(0, 64 * 2, 444, 64, 16);
			CustomButton.SetInterfaceTex(CustomButtonTex);

			TurnEndButton = new JalvirixButton(0, 580, 48, 64, 64, 60, 34, CL7M.ButtonClickSound);
			TurnEndButton.SetTexUV(JalvirixButton.ButtonStatus.NORMAL, 119, 686);
			TurnEndButton.SetTexUV(JalvirixButton.ButtonStatus.NORMAL2, 119, 814);
			TurnEndButton.SetTexUV(JalvirixButton.ButtonStatus.DOWN, 0, 942);
			TurnEndButton.SetTexUV(JalvirixButton.ButtonStatus.ON, 0, 942);
			TurnEndButton.SetTexUV(JalvirixButton.ButtonStatus.CLICK, 0, 942);
			TurnEndButton.ChangeAlpha(200);
			Tex2D TurnEndButtonTex = new Tex2D(0, 1, 588, 52, 64, 64);
			TurnEndButtonTex.SetTexUV(0, 4, 478, 64, 64);
			TurnEndButton.SetInterfaceTex(TurnEndButtonTex);


			// Six text drawers that differ only in colour, so the index chooses the colour of a
			// description line.
			CardText = new TextDraw[6];//説明文書用のテキスト
			CardText[0] = new TextDraw(false, 10, Color.Black, 0, 0, (20 + 3), false);
			CardText[1] = new TextDraw(false, 10, Color.Gray, 0, 0, (20 + 3), false);
			CardText[2] = new TextDraw(false, 10, Color.Red, 0, 0, (20 + 3), false);
			CardText[3] = new TextDraw(false, 10, Color.DarkRed, 0, 0, (20 + 3), false);
			CardText[4] = new TextDraw(false, 10, Color.White, 0, 0, (20 + 3), false);
			CardText[5] = new TextDraw(false, 10, Color.PaleGreen, 0, 0, (20 + 3), false);

			TimerForGetCard = new JalvirixTimer(0, 255, 0, 250);


			// Digit set i takes the atlas row at y = i*8, and glyph j sits at x = 577 + 8*j, so
			// digit 3 of set 1 is at (601, 8).
			Tex2D[] SuujiTex = new Tex2D[3];
			SuujiSystem = new JalvirixSuuji[3];
			for (int i = 0; i < 3; ++i)
			{
				SuujiTex[i] = new Tex2D(2, 10, 0, 0, 8, 8);
				for (int j = 0; j < 10; ++j)
				{
					SuujiTex[i].SetTexUV(j, 577 + 8 * j, i * 8, 8, 8);
				}
				SuujiSystem[i] = new JalvirixSuuji(SuujiTex[i], 8, 8, 6);
			}

			// Two 1x4 slices stretched into the bar; Draw shows slice 1 when the card's Time is
			// full at 100 and slice 0 otherwise.
			TimeGageBar = new JalvirixGage(2, 2, 0, 0, 40, 4, 100);
			TimeGageBar.SetTexUV(0, 224, 93, 1, 4);
			TimeGageBar.SetTexUV(1, 320, 93, 1, 4);

			// Ten 8x16 digit glyphs at x 450 + 8*i; Draw indexes them by a card's Cost, so a cost
			// of 4 shows the glyph at x 482.
			UnitSetSuuji = new Tex2D(2, 10, 0, 0, 8, 16);
			for (int i = 0; i < 10; ++i)
			{
				UnitSetSuuji.SetTexUV(i, 450 + 8 * i, 66, 8, 16);
			}

			// The pulse starts dark and rising.
			TimerForWakuColorAnim1 = 0;
			TimerForWakuColorAnim2 = 0;

			SettedUnitMarkTex = new Tex2D(2, 1, 0, 0, 32, 32);
			SettedUnitMarkTex.SetTexUV(0, 541, 89, 32, 32);
		}

		/// <summary>
		/// Calls End on the sprites and drawing objects held in fields, skipping any that are null.
		/// </summary>
		public void End()
		{
			if (TexForNuritubusi != null) { TexForNuritubusi.End(); }
			if (CardBackTex_Base != null) { CardBackTex_Base.End(); }
			if (CardMarkTex != null) { CardMarkTex.End(); }
			if (CardMarkWakuTex != null) { CardMarkWakuTex.End(); }
			if (OptionButton != null) { OptionButton.End(); }
			if (TurnEndButton != null) { TurnEndButton.End(); }
			if (TimeGage != null) { TimeGage.End(); }
			if (UnitSetSuuji != null) { UnitSetSuuji.End(); }
			if (CardText != null)
			{
				for (int i = 0; i < CardText.Length; ++i)
				{
					if (CardText[i] != null) { CardText[i].End(); }
				}
			}
			if (SuujiSystem != null)
			{
				// The loop bound of 3 matches the three digit sets made in the constructor.
				for (int i = 0; i < 3; ++i) { SuujiSystem[i].End(); }
			}
			if (TimeGageBar != null) { TimeGageBar.End(); }
			if (UnitSetSuuji != null) { UnitSetSuuji.End(); }

            if (SettedUnitMarkTex != null) { SettedUnitMarkTex.End(); }
		}

		//入力を受け取る処理、テクスチャはMAINのDrawメソッドで描く
		public int GetInput()
		{
			// 本人以外が操作を始めることのないように
			if (CL8MC.GetBeforeMMode() != MAINMODE.MAIN_MY) { return 0; }

			// Cursor position, compared below against each slot's hit box.
			Point m_p;
			m_p = GV.P_Input.GetCurPoint();

			// Cleared before the slot scan so that no card stays highlighted once the cursor
			// leaves the bar; the scan sets it again for the hovered card.
			CL8G.CurCursoledCardNum = -1;


			int ox = 0;
			int oy = 0;

			int y_plus = 0;
			int x_plus = 0;

			int c_mode = CL8MC.GetCurSMode();

			// 右クリックでユニットがもつ情報を見終わった際に
			// 敵ターンのソレを出さないように
			if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) != BUTTONSTATUS.OFF)
			{
				// Any right-button state other than OFF clears the other side's view, so Draw
				// falls back to the player's own cards.
				CL8G.EnemyCardDraw = -1;
			}
			
			// In sub-mode 3, a right button in the LEFT state cancels back to INIT and drops the
			// selection.
			if((GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
				&& (c_mode == 3))
			{
				CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
				CL8G.CurSelectedCardNum = -1;
			}


			// Scans every slot; the first row holds slots 0 to 11, and later slots wrap to a
			// second row.
			for (int i = 0; i < ConstParam.CARD_MAX; ++i)
			{
				//ターンエンドしているユニットのフラグを切る処理
				if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].IsTurnEnd == true)
				{
					// Every non-empty card scanned in this call loses its turn-end flag. The scan
					// stops at the first return, so slots after a handled hovered card are cleared
					// on a later call.
					if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type != ConstParam.UNIT_NO)
					{
						GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].IsTurnEnd = false;
					}
				}

				// An x_plus of -564 is 12 slots of 47 pixels, so slot 12 starts again at x 0 on a
				// row 39 pixels lower, and slot 13 gives 13*47 - 564 = 47. The offsets are never
				// reset because slots are scanned in rising order.
				if (i >= 12)
				{
					y_plus = 39;
					x_plus = -564;
				}

				// Draw uses the same offsets, so the hit box and the drawn card stay aligned.
				ox = i * 47 + x_plus;
				oy = 2 + y_plus;

				// The hit box is 44 by 37 pixels with both edges open: slot 0 accepts x from 6 to
				// 48 and y from 3 to 38.
				if ((m_p.X > (ox + 5)) && (m_p.X < (ox + 5 + 44))
					&& (m_p.Y > (oy + 0)) && (m_p.Y < (oy + 0 + 37)))
				{
					// 手に入れたものか、ショップ画面なら
					if ((GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetLevel != 0) 
						|| ((CL8MC.GetCurSMode() == (int)DMAIN_MY.UNIT_CUSTOM) && (CL8MC.GetCurMMode() == MAINMODE.MAIN_MY)))
					{
						// Recorded before the button switch so Draw can highlight the hovered card
						// whatever the click state.
						CL8G.CurCursoledCardNum = i;

						switch (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT))
						{
							// A stored status of 2 is kept as it is; otherwise the status follows
							// the left button, 0 when it is off and 1 when it is on.
							case BUTTONSTATUS.OFF:
								if (GAMEDATA.CurCardButtonStatus != 2)
								{
									GAMEDATA.CurCardButtonStatus = 0;
								}
								return 0;
							case BUTTONSTATUS.ON:
								if (GAMEDATA.CurCardButtonStatus != 2)
								{
									GAMEDATA.CurCardButtonStatus = 1;
								}
								return 0;
							case BUTTONSTATUS.LEFT:
								// In INIT, a click selects a ready card (not turn-ended,
								// non-empty, Time at 100) and enters UNIT_SET.
								if ((CL8MC.GetCurMMode() == MAINMODE.MAIN_MY) && (CL8MC.GetCurSMode() == (int)DMAIN_MY.INIT))
								{
									if ((GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].IsTurnEnd == false)
										&& (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type != ConstParam.UNIT_NO)
										&& (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Time == 100))
									{
										CL7M.ButtonClickSound.Play();
										CL8G.CurSelectedCardNum = i;
										CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.UNIT_SET);
										return 0;
									}
									else if(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type == ConstParam.UNIT_NO)
									{
										CL7M.ButtonClickSound.Play();
										CL8G.CurSelectedCardNum = i;
									}
									return 0;
								}
								else if ((CL8MC.GetCurMMode() == MAINMODE.MAIN_MY) && (CL8MC.GetCurSMode() == (int)DMAIN_MY.UNIT_SET)
									&& (i == CL8G.CurSelectedCardNum))
								{
									// Clicking the already selected card in UNIT_SET cancels the
									// selection and also clears the chosen point.
									CL8G.CurSelectedCardNum = -1;
									CL8G.CurSelectPoint = -1;
									CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
									return 0;
								}
								else if ((CL8MC.GetCurSMode() == (int)DMAIN_MY.UNIT_CUSTOM) && (CL8MC.GetCurMMode() == MAINMODE.MAIN_MY))
								{
									// An upgrade needs enough Gijyutu for the card's price, a
									// non-empty slot, a SetLevel other than 50 and a Type other
									// than 23 or 24.
									if ((GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Gijyutu <= GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu)
											&& (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type != ConstParam.UNIT_NO)
											&& (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetLevel != 50)
											&& (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type != 23)
											&& (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type != 24))
									{
										CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);
										
										// The level goes up first, then the old price is paid,
										// then the next price is computed from the base value for
										// the Type.
										GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].LevelSet(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetLevel + 1);
										GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu -= GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Gijyutu;
										// level_t is 1 + 0.5 per level: with SetLevel 2 and a base
										// value of 40 the new price is (int)(2.0*40) = 80, and the
										// cast truncates, so 1.5*25 gives 37.
										float level_t = (1.0f + (float)(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetLevel) * 0.5f);
										GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Gijyutu = (int)(level_t * MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type, (int)DUNIT.GIJYUTU));
										// Time is set to 100, the value the INIT branch requires
										// before the card can be selected.
										GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Time = 100;
										CL7M.UnitSetSound.Play();
										return 0;
									}
								}
								else
								{
									return 0;
								}
								// Reached only when the upgrade test fails, so the scan moves on
								// to the next slot instead of returning.
								break;
							default:
								return 0;
						}
					}
				}
			}
			// Every path returns 0; results reach the rest of the game through mode changes and
			// the shared fields set above.
			return 0;
		}


		/// <summary>
		/// Draws the bar only for MAIN_MY and MAIN_ENEMY. Each card's layers are drawn in a fixed
		/// order so that frames and the selection pulse sit on top of the mark, gauge and digits.
		/// </summary>
		public void Draw(MAINMODE m_mode)
		{
			// Reset before the mode test, so it is -1 even when nothing is drawn.
			GAMEDATA.IsEnemyCardDraw = -1;

			if ((m_mode != MAINMODE.MAIN_MY) && (m_mode != MAINMODE.MAIN_ENEMY)) { return; }

			int p_num = 0;

			int syozoku = CL8G.PlayerSyozoku;

			// Shows the player's own cards unless EnemyCardDraw names another side, which GetInput
			// clears once the right button is no longer in the OFF state.
			CardInfo[] c_info = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data;

			// syozoku follows the shown side for per-card state, while the upgrade and custom
			// checks below keep reading the player's own cards.
			if (CL8G.EnemyCardDraw != -1)
			{
				c_info = GAMEDATA.S_Data[CL8G.EnemyCardDraw].C_Data;
				syozoku = CL8G.EnemyCardDraw;
			}

			int status = -1;
			bool selecteded = false;
			bool inst = false;
			bool gui_stat = false;

			if (CL8G.CurSelectedCardNum == -1)
			{
				status = 0;
			}
			else
			{
				status = 1;
			}

			int tex_add_status = 0;

			// Adds 4 to the card-back region, so another side's cards use regions 4 and 5 instead
			// of 0 and 1.
			int tex_mark_down = 0;
			if (CL8G.EnemyCardDraw != -1)
			{
				tex_mark_down = 4;
			}



			int y_plus = 0;
			int x_plus = 0;
			// 裏面の描画処理
			for (int i = 0; i < 10; ++i)
			{
				CardBackTex_Base.ChangeAlpha(200);
				// Ten 64-pixel panels placed from x -63 to 513.
				CardBackTex_Base.ChangePosition(i * 64 - 63, 0);
				if (i != 9)
				{
					CardBackTex_Base.Draw();
				}
				else
				{
					// Only the last panel switches region, and the region is set back afterwards,
					// so the other nine use the base region left from the previous frame.
					CardBackTex_Base.ChangeUseVertexNum(1 + tex_add_status + tex_mark_down);
					CardBackTex_Base.Draw();
					CardBackTex_Base.ChangeUseVertexNum(0 + tex_add_status + tex_mark_down);
				}
			}

			DMAIN_MY d_my = (DMAIN_MY)CL8MC.GetCurSMode();
			int my_mode = CL8MC.GetCurSMode();


			//オプション用のボタンなどの描画及びその判定
			#region Button
			if ((CL8G.EnemyCardDraw == -1) && (my_mode == 0) && (m_mode == MAINMODE.MAIN_MY))
			{
				//ターン終了ボタン
				if (TurnEndButton.GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK)
				{
					if ((int)d_my == 0)
					{
						// Turn end is taken only when the previous main mode was not MAIN_ENEMY.
						if (CL8MC.GetBeforeMMode() != MAINMODE.MAIN_ENEMY)
						{
							//フレーム開始新規時の時点のデータを計算するようにする
							GAMEDATA.CalcBeforeFrameData();

							// Every card standing on a point the player owns is marked turn-ended
							// before control passes to MAIN_ENEMY.
							var pointnumdata = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum;

							for (int i = 0; i < pointnumdata.Count; ++i)
							{
								GAMEDATA.P_Data[pointnumdata[i]].Card.IsTurnEnd = true;
							}

							OptionButton.SetNormalModeNum(0);
							TurnEndButton.SetNormalModeNum(0);
							CL8MC.SetNextMode(MAINMODE.MAIN_ENEMY, 0);
						}
					}
				}

				// GetButtonStatusAndDraw both draws and reports, so the buttons appear only in
				// this branch: own cards, sub-mode 0 and MAIN_MY. Option leads to SELECT sub-mode
				// 2, and Custom enters UNIT_CUSTOM.
				if (OptionButton.GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK)
				{
					if (((int)d_my == 0) && (m_mode == MAINMODE.MAIN_MY))
					{
						CL8MC.SetNextMode(MAINMODE.SELECT, 2);
					}
				}
	
				if (CustomButton.GetButtonStatusAndDraw() == JalvirixButton.ButtonStatus.CLICK)
				{
					if (((int)d_my == 0) && (m_mode == MAINMODE.MAIN_MY))
					{
						CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.UNIT_CUSTOM);
					}
				}
			}
			#endregion

			// Only non-empty slots of the shown side are drawn, using the same 47-pixel slots and
			// second-row offset as GetInput's hit boxes.
			for (int i = 0; i < ConstParam.CARD_MAX; ++i)
			{
				// フィールドにユニットがいる場合の処理
				if (c_info[i].Type != ConstParam.UNIT_NO)
				{
					inst = true;

					//自分のターンなら召喚するためのステータス効果を与える
					if (c_info[i].Cost > GAMEDATA.S_Data[p_num].Sisan)
					{
						gui_stat = false;
					}
					else
					{
						gui_stat = true;
					}

					if (CL8G.CurSelectedCardNum == i)
					{
						selecteded = true;
					}
					else
					{
						selecteded = false;
					}


					y_plus = 0;
					x_plus = 0;
					if (i >= 12)
					{
						y_plus = 39;
						x_plus = -564;
					}

					//描画処理
					if (d_my == DMAIN_MY.UNIT_CUSTOM)
					{
						// In UNIT_CUSTOM, the gauge and frame show whether an upgrade is possible:
						// region 0 when it is not, 1 under the cursor, and otherwise frame 3 with
						// gauge 2.
						if ((GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Gijyutu > GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu)
							|| (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type == ConstParam.UNIT_NO)
							|| (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type == 23)
							|| (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type == 24)
							|| (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetLevel == 9))
						{
							CardMarkWakuTex.ChangeUseVertexNum(0);
							TimeGage.ChangeUseVertexNum(0);
						}
						else
						{
							if (CL8G.CurCursoledCardNum == i)
							{
								CardMarkWakuTex.ChangeUseVertexNum(1);
								TimeGage.ChangeUseVertexNum(1);
							}
							else
							{
								CardMarkWakuTex.ChangeUseVertexNum(3);
								TimeGage.ChangeUseVertexNum(2);
							}
						}
					}
					else if ((CL8G.CurCursoledCardNum == i)
						|| (CL8G.CurSelectedCardNum == i))
					{
						// Gauge priority outside UNIT_CUSTOM: hovered or selected gets 1,
						// unobtained gets 3, ready with no unit set and Time 100 gets 2, and
						// anything else gets 0.
						TimeGage.ChangeUseVertexNum(1);
					}
					else if (GAMEDATA.S_Data[syozoku].C_Data[i].SetLevel == 0)
					{
						TimeGage.ChangeUseVertexNum(3);
					}
					else if ((GAMEDATA.S_Data[syozoku].C_Data[i].CurNumUnitSetted == 0)
						&& (GAMEDATA.S_Data[syozoku].C_Data[i].Time == 100))
					{
						TimeGage.ChangeUseVertexNum(2);
					}
					else
					{
						TimeGage.ChangeUseVertexNum(0);
					}
					TimeGage.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
					TimeGage.Draw();


					//タイムゲージ処理
					TimeGageBar.SetMaxValue(100);
					// Time is read against a maximum of 100, and only a full gauge switches to
					// slice 1.
					TimeGageBar.SetValue(GAMEDATA.S_Data[syozoku].C_Data[i].Time);
					if (GAMEDATA.S_Data[syozoku].C_Data[i].Time != 100)
					{
						TimeGageBar.ChangeUseVertexNum(0);
					}
					else
					{
						TimeGageBar.ChangeUseVertexNum(1);
					}
					TimeGageBar.SetPosition((i) * 47 + x_plus + 7, 4 + y_plus + 30);
					TimeGageBar.Draw();

					//設置コストの表示
					if ((GAMEDATA.S_Data[syozoku].C_Data[i].Cost != -1) && (GAMEDATA.S_Data[syozoku].C_Data[i].SetLevel != 0))
					{
						// Cost picks the glyph directly, and the digit is drawn only for obtained
						// cards whose Cost is not -1.
						UnitSetSuuji.ChangeUseVertexNum(GAMEDATA.S_Data[syozoku].C_Data[i].Cost);
						UnitSetSuuji.ChangePosition((i) * 47 + x_plus + 26 + 12, 4 + y_plus + 15 + 2);
						UnitSetSuuji.Draw();
					}

					//マークの描画(渡した味方ユニットデータから描画する)
					CardMarkTex.ChangeUseVertexNum(GAMEDATA.S_Data[syozoku].C_Data[i].Type);
					CardMarkTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
					CardMarkTex.Draw();

					if ((d_my != DMAIN_MY.UNIT_CUSTOM) && (GAMEDATA.S_Data[syozoku].C_Data[i].SetLevel != 0)
						&& (GAMEDATA.S_Data[syozoku].C_Data[i].HP_Max != -1))
					{
						// HP_Max is drawn for obtained cards outside UNIT_CUSTOM when it is not
						// -1; in UNIT_CUSTOM the price is drawn further down instead.
						CL8G.SuujiController.OnlyDraw(GAMEDATA.S_Data[syozoku].C_Data[i].HP_Max, i * 47
							+ 7 + x_plus, 12 + 12 + y_plus, 255, 0, true);
					}




					// Unobtained cards get the overlay at full alpha, and recharging ones (Time
					// below 100) get it at 150. The alpha is then set back to 255 because every
					// slot shares the texture.
					if ((GAMEDATA.S_Data[syozoku].C_Data[i].SetLevel == 0) && (d_my != DMAIN_MY.UNIT_CUSTOM))
					{
						TexForNuritubusi.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						TexForNuritubusi.Draw();
					}
					else if (GAMEDATA.S_Data[syozoku].C_Data[i].Time != 100)
					{
						TexForNuritubusi.ChangeAlpha(150);
						TexForNuritubusi.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						TexForNuritubusi.Draw();
						TexForNuritubusi.ChangeAlpha(255);
					}

                    // Cards with units currently set get a small marker, hidden in UNIT_CUSTOM.
                    if (GAMEDATA.S_Data[syozoku].C_Data[i].CurNumUnitSetted != 0 && (d_my != DMAIN_MY.UNIT_CUSTOM))
                    {
                        SettedUnitMarkTex.ChangePosition(i * 47 + x_plus + 9, 2 + 4 + y_plus);
                        SettedUnitMarkTex.Draw();
                    }

					//カスタムモードの説明
					if ((d_my == DMAIN_MY.UNIT_CUSTOM) && (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Gijyutu != -1))
					{
						CL8G.SuujiController.OnlyDraw(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Gijyutu,
							i * 47 + 8 + x_plus, 12 + 10 + y_plus, 255, 2, true);
					}



					CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
					CardMarkWakuTex.Draw();


					// In AFTER_HENSYUU, the selected slot fades in the HensyuuUnit mark at 500
					// alpha per second, reaching 255 in about half a second. The card then takes
					// that unit, its base Gijyutu value is paid, and the mode returns to INIT.
					if (CL8MC.GetCurSMode() == (int)DMAIN_MY.AFTER_HENSYUU && CL8G.CurSelectedCardNum == i)
					{
						CardMarkTex.ChangeUseVertexNum(CL8G.HensyuuUnit);
						CL8G.HensyuuUnit_Alpha += (float)(GV.P_System.GetDeltaTime(true) * 500);
						if (CL8G.HensyuuUnit_Alpha >= 255)
						{
							CL8G.CurSelectedCardNum = -1;
							CL8G.HensyuuUnit_Alpha = 0;
							GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].SetData(CL8G.HensyuuUnit);
							CardMarkTex.ChangeAlpha(255);
							CL8MC.SetNextMode(MAINMODE.MAIN_MY, (int)DMAIN_MY.INIT);

							GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu -= MD.GetInt(DDT.UNIT, CL8G.HensyuuUnit, (int)DUNIT.GIJYUTU);
						}
						else
						{
							CardMarkTex.ChangeAlpha((int)CL8G.HensyuuUnit_Alpha);
						}
						CardMarkTex.ChangePosition(i * 35 + 10 + x_plus, 4 + y_plus);
						CardMarkTex.Draw();
						CardMarkTex.ChangeAlpha(255);
					}

					// The first matching frame case wins: custom mode, selected, hovered,
					// unobtained, then ready. Each drawing case resets the frame region to 0 for
					// the next slot.
					if (d_my == DMAIN_MY.UNIT_CUSTOM)
					{
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeUseVertexNum(0);
					}
					// 選択時
					else if (CL8G.CurSelectedCardNum == i)
					{
						CardMarkWakuTex.ChangeUseVertexNum(1);
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeUseVertexNum(0);
					}
					// カーソルオン
					else if (CL8G.CurCursoledCardNum == i)
					{
						CardMarkWakuTex.ChangeUseVertexNum(1);
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeUseVertexNum(0);
					}
					// 未入手時の枠
					else if (GAMEDATA.S_Data[syozoku].C_Data[i].SetLevel == 0)
					{
						CardMarkWakuTex.ChangeUseVertexNum(2);
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeUseVertexNum(0);
					}
					else if ((GAMEDATA.S_Data[syozoku].C_Data[i].CurNumUnitSetted == 0)
						&& (GAMEDATA.S_Data[syozoku].C_Data[i].Time == 100))
					{
						CardMarkWakuTex.ChangeUseVertexNum(3);
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeUseVertexNum(0);
					}
					else if ((c_info[i].IsTurnEnd == true)
						&& (c_info[i].Type != ConstParam.UNIT_NO))
					{
						CardMarkWakuTex.ChangeUseVertexNum(7);
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.ChangeAlpha(255);
						CardMarkWakuTex.ChangeUseVertexNum(0);
					}



					// 選択されている時
					if (CL8G.CurSelectedCardNum == i)
					{
						// The pulse bounces between 0 and 255 at 400 per second, about 1.28
						// seconds per full cycle, and the two fields carry it across frames.
						if (TimerForWakuColorAnim2 == 0)
						{
							TimerForWakuColorAnim1 += (float)GV.P_System.GetDeltaTime(true) * 400;
							if (TimerForWakuColorAnim1 >= 255)
							{
								TimerForWakuColorAnim1 = 255;
								TimerForWakuColorAnim2 = 1;
							}
						}
						else
						{
							TimerForWakuColorAnim1 -= (float)GV.P_System.GetDeltaTime(true) * 400;
							if (TimerForWakuColorAnim1 <= 0)
							{
								TimerForWakuColorAnim1 = 0;
								TimerForWakuColorAnim2 = 0;
							}
						}
						// Drawn at the positions set earlier in this iteration, since only region
						// and alpha change here.
						CardMarkWakuTex.ChangeUseVertexNum(4);
						CardMarkWakuTex.ChangeAlpha((int)TimerForWakuColorAnim1);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeAlpha(255);
						CardMarkWakuTex.ChangeUseVertexNum(0);

						TimeGage.ChangeAlpha((int)TimerForWakuColorAnim1);
						TimeGage.ChangeUseVertexNum(4);
						TimeGage.Draw();
						TimeGage.ChangeAlpha(255);
					}
					// While a point is hovered in INIT, the card whose index matches that point
					// card's BaseCardListNum is outlined with frame 1 and gauge region 5.
					if ((CL8G.CurOnPointNum != -1) && (m_mode == MAINMODE.MAIN_MY) && (CL8MC.GetCurSMode() == (int)DMAIN_MY.INIT)
						&& (GAMEDATA.P_Data[CL8G.CurOnPointNum].Card.BaseCardListNum == i))
					{
						CardMarkWakuTex.ChangePosition(i * 47 + x_plus + 5, 2 + y_plus);
						CardMarkWakuTex.ChangeUseVertexNum(1);
						CardMarkWakuTex.Draw();
						CardMarkWakuTex.ChangeUseVertexNum(0);

						TimeGage.ChangeUseVertexNum(5);
						TimeGage.Draw();
						TimeGage.ChangeUseVertexNum(0);
					}
				}
			}
		}
	}
}
