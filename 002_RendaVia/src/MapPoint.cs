/*
 * Handles the 57 map points in GAMEDATA.P_Data: hit-testing clicks and drawing each point's frame,
 * card mark, faction mark, status flash and number label. Draw rebuilds P_Rinsetu every frame from
 * the selected point, and GetInput later reads whatever the last Draw left there to decide whether
 * a click is an attack. Clicks change shared selection state in GAMEDATA (CurSelectPoint,
 * CurSelectedCardNum, CurCardButtonStatus), and a card placement or attack fills E_TurnData and
 * switches to ML_NOTMYTURN. GetInput_ForCH_Seiryoku serves faction choice, and End releases all
 * textures and the text object.
 */
using Jalvirix;
using System.Drawing;
using System.Windows.Forms;

namespace RendaVia
{
	public class MapPoint
	{
		// クラス内変数宣言
		private Tex2D MapPointTex;// マップ描画用
		public Tex2D CardMarkTex;// カードマーク描画用
		public Tex2D SeiryokuMarkTex;// 勢力マーク描画用
		public Jalvirix.TextDraw Text;
		/// <summary>
		/// Accumulates frame time in seconds; each time it reaches 0.5 it is reset, WakuTimer_Flag
		/// flips and WakuTimer_Count rises, which drives the 2/3 blink of frame tiles.
		/// </summary>
		private float WakuTimer = 0;
		private bool WakuTimer_Flag = false;
		public int WakuTimer_Count = 0;

		/// <summary>
		/// A 30-call flash animation started by setting CurStatus to 0 or 1 from outside; each
		/// CalcSyori call advances one step. Calls 2-3, 8-9 and 14-15 give CurStatus 1 (three
		/// two-step flashes), other calls give 0, and call 30 ends with CurStatus -1 and the
		/// counter back at 0.
		/// </summary>
		public class PointStatus
		{
			public int CurStatus = -1;// -1：なし
			private int FrameForCalc = 0;
			public void CalcSyori()
			{
				if (CurStatus == -1) { return; }
				if (CurStatus == 0 || CurStatus == 1)
				{
					FrameForCalc++;
					if (FrameForCalc == 2 ||
						FrameForCalc == 3 ||
						FrameForCalc == 8 ||
						FrameForCalc == 9 ||
						FrameForCalc == 14 ||
						FrameForCalc == 15) { CurStatus = 1; }
					else { CurStatus = 0; }
					if (FrameForCalc == 30) { FrameForCalc = 0; CurStatus = -1; }
				}
			}
		}

		/// <summary>
		/// One entry per map point, indexed like GAMEDATA.P_Data.
		/// </summary>
		public PointStatus[] P_StatusList;
		public Tex2D MapStatusTex;
		/// <summary>
		/// Up to four attackable neighbours of the selected point, -1 for none; slot j comes from
		/// column 2+j of the MD POINT table.
		/// </summary>
		public int[] P_Rinsetu;
		public MapPoint()
		{
			// マップ描画用テクスチャの作成
			MapPointTex = new Tex2D(2, 13, 0, 0, 32, 32);
			// テクスチャUVの設定（ひとつずつ。便宜上…）
			for (int i = 0; i < 13; i++) { MapPointTex.SetTexUV(i, 0 + 32 * i, 0, 32, 32); }

			CardMarkTex = new Tex2D(2, 14, 0, 0, 32, 32);
			// Card marks sit in the row at y=32; Draw uses tile 0 as the base mark and tile
			// Card.Type+1 for the card itself.
			for (int i = 0; i < 14; i++) { CardMarkTex.SetTexUV(i, 0 + 32 * i, 32, 32, 32); }
			SeiryokuMarkTex = new Tex2D(0, 12, 0, 0, 8, 8);
			// 8x8 faction marks start at x=870, and the tile index is the point's Syozoku value.
			for (int i = 0; i < 12; i++) { SeiryokuMarkTex.SetTexUV(i, 870 + 8 * i, 0, 8, 8); }

			Text = new TextDraw(
			false,// 太
			10,//サイズ
			System.Drawing.Color.White,
			0, 0,
			23,//幅
			false);

			P_StatusList = new PointStatus[57];
			for (int i = 0; i < 57; i++)
			{
				P_StatusList[i] = new PointStatus();
			}
			MapStatusTex = new Tex2D(2, 4, 0, 0, 32, 32);
			for (int i = 0; i < 4; i++)
			{
				MapStatusTex.SetTexUV(i, 0 + 32 * i, 64, 32, 32);
			}
			P_Rinsetu = new int[4];
			// -1 marks an empty slot, matching what GetInput and Draw test against.
			for (int i = 0; i < 4; i++) { P_Rinsetu[i] = -1; }
		}

		public void End()
		{
			// テクスチャの解放
			if (MapPointTex != null) MapPointTex.End();
			if (CardMarkTex != null) CardMarkTex.End();
			if (SeiryokuMarkTex != null) SeiryokuMarkTex.End();
			if (Text != null) Text.End();
			if (MapStatusTex != null) MapStatusTex.End();
		}

		public void GetInput(Main main)
		{
			if (GV.P_Input.GetButtonData(BUTTONDATA.P1_L) == BUTTONSTATUS.P_DOWN)
			{
				// クリックされた場所の座標を取得
				Point CurPoint = GV.P_Input.GetCurPoint();
				// Clicks are hit-tested only when y is within 68 to 390 inclusive.
				if (CurPoint.Y <= 390 && CurPoint.Y >= 68)
				{
					for (int i = 0; i < 57; i++)
					{
						// Each point's box starts 12 px up-left of its coordinates, plus the
						// scroll offset, and is 32 wide with exclusive edges; e.g. X=100 and
						// MoveData.X=-40 give CalcX=48, so clicks at x 49..79 hit.
						int CalcX = GAMEDATA.P_Data[i].X - 12 + (int)GAMEDATA.MoveData.X;
						int CalcY = GAMEDATA.P_Data[i].Y - 12 + (int)GAMEDATA.MoveData.Y;

						if (CalcX < CurPoint.X && CurPoint.X < CalcX + 32)// 横チェック
						{
							if (CalcY < CurPoint.Y && CurPoint.Y < CalcY + 32)
							{
								// 自軍かどうかのフラグ
								bool IsPlayerCardPoint = false;
								if (GAMEDATA.P_Data[i].Syozoku == GAMEDATA.PlayerSyozoku) { IsPlayerCardPoint = true; }

								// カードが最初に選ばれているかどうか
								bool IsCardFirstSelect = false;
								if (GAMEDATA.CurSelectedCardNum != -1) { IsCardFirstSelect = true; }

								// カードが選ばれているかのフラグ
								bool IsCardPoint = false;
								if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO) { IsCardPoint = true; }

								// リンセツポイントチェック
								bool IsPointForAttackable = false;
								// A click counts as an attack only while the selected point holds
								// a player card that has not ended its turn and the clicked point
								// is in P_Rinsetu.
								if (GAMEDATA.CurSelectPoint != -1)
								{
									// 仕事するのは、まず自軍の選択中駒がカードかつ行ってないこと
									if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku == GAMEDATA.PlayerSyozoku &&
										GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type != CARDTYPE.NO &&
										!GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.IsTurnEnd
										)
									{
										// リンセツポイントか
										for (int j = 0; j < 4; j++)
										{
											if (P_Rinsetu[j] == i)
											{
												IsPointForAttackable = true;
												break;
											}
										}
									}
								}

								//===========================

								int CurSelect_Num = -1;
								// Priority: a hand card chosen and an own point clicked places the
								// card (0); an own point with a card and no hand card selects it
								// (1); an attackable neighbour attacks (2); anything else just
								// selects (3).
								if (IsCardFirstSelect && IsPlayerCardPoint == true) { CurSelect_Num = 0; }
								else if (IsPlayerCardPoint && !IsCardFirstSelect && IsCardPoint == true) { CurSelect_Num = 1; }
								else if (IsPointForAttackable == true) { CurSelect_Num = 2; }
								else { CurSelect_Num = 3; }

								switch (CurSelect_Num)
								{
									// カード攻撃、進軍先選択済み、後攻撃先選択
									case 0:
										CL7M.ButtonClickSound.Play();
										// 攻撃先ポインタとして保存
										GAMEDATA.CurSelectPoint = i;
										CL7M.ButtonClickSound.Play();
										GAMEDATA.IsCurSeiryokuNotNaisei = true;
										GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.CARDSET_2;
										GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
										GAMEDATA.E_TurnData.SetCardPointNum = GAMEDATA.CurSelectPoint;
										GAMEDATA.E_TurnData.SetCardNum = GAMEDATA.CurSelectedCardNum;
										CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
										GAMEDATA.CurCardButtonStatus = 2;
										break;
									// 進軍先選択
									case 1:
										CL7M.ButtonClickSound.Play();
										GAMEDATA.CurCardButtonStatus = -1;
										GAMEDATA.CurSelectedCardNum = -1;
										GAMEDATA.CurSelectPoint = i;
										break;
									// リンセツポイントか要撃可能ポイントで攻撃だった場合：要撃可能ポイントかは呼び出しもとでチェック済み
									case 2:
										// The attacker's card type is read before CalcCombat, so
										// experience is credited for the type that started the
										// attack.
										CL7M.ButtonClickSound.Play();
										// 攻撃相手がカードかつ攻撃側がHP0の場合はカード。
										CARDTYPE SelectCardType = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type;

										// 次に攻撃で、戦わせる
										GAMEDATA.E_TurnData.A_Data.CalcCombat(GAMEDATA.CurSelectPoint, i);
										// エンド化
										main.CardController.GetExp(GAMEDATA.PlayerSyozoku, SelectCardType);
										GAMEDATA.E_TurnData.CurSeiryoku = GAMEDATA.PlayerSyozoku;
										GAMEDATA.E_TurnData.Mode = ENEMYTURNMODE.ATTACK_EFFECT_4;
										// The clicked target is passed first and the attacking
										// point second.
										GAMEDATA.E_TurnData.SetMovetoData_Point(i, GAMEDATA.CurSelectPoint);
										CL7G.SetGameMode(GAMEMODE.ML_NOTMYTURN);
										break;
									// 選択ポイントとして保存
									case 3:
										// Unlike case 1, a plain selection plays no click sound.
										GAMEDATA.CurCardButtonStatus = -1;
										GAMEDATA.CurSelectedCardNum = -1;
										GAMEDATA.CurSelectPoint = i;
										break;
									default:
										System.Windows.Forms.MessageBox.Show("未実装の処理です：GetInput()");
										break;
								}

								// Stops the scan at the first hit, so overlapping boxes resolve to
								// the lowest index.
								break;
							}
						}
					}
				}
			}
			else
			{
				// 右クリックで選択解除
				if (GV.P_Input.GetButtonData(BUTTONDATA.P1_R) == BUTTONSTATUS.P_DOWN)
				{
					// Right-click is checked only when the left button was not pressed this frame,
					// and clears the selection only in ML_MAIN.
					if (CL7G.GetGameMode() == GAMEMODE.ML_MAIN)
					{
						GAMEDATA.CurSelectPoint = -1;
					}
				}
			}
		}


		public void GetInput_ForCH_Seiryoku()
		{
			// マウス左クリック
			if (GV.P_Input.GetButtonData(BUTTONDATA.P1_L) == BUTTONSTATUS.P_DOWN)
			{
				// クリックされた場所の座標を取得
				Point CurPoint = GV.P_Input.GetCurPoint();
				// No y-range limit applies here, unlike GetInput.
				for (int i = 0; i < 57; i++)
				{
					int CalcX = GAMEDATA.P_Data[i].X - 12 + (int)GAMEDATA.MoveData.X;
					int CalcY = GAMEDATA.P_Data[i].Y - 12 + (int)GAMEDATA.MoveData.Y;

					if (CalcX < CurPoint.X && CurPoint.X < CalcX + 32)// 横チェック
					{
						if (CalcY < CurPoint.Y && CurPoint.Y < CalcY + 32)
						{
							if(GAMEDATA.P_Data[i].Syozoku == 11)// 固有可能領土なら何もさせない
							{
								// continue rather than break, so a later point overlapping the
								// same spot can still be chosen.
								continue;
							}
							// クリックされたのが自軍の地点だったら、色確定モードに行く。
							CL7G.SetGameMode(GAMEMODE.CH_SEIRYOKU_KETTEI);
							// The player's faction becomes the clicked point's Syozoku.
							GAMEDATA.PlayerSyozoku = GAMEDATA.P_Data[i].Syozoku;
							GAMEDATA.CurSelectPoint = i;
							break;
						}
					}
				}
			}
		}

		public void Draw(GAMEMODE mode)
		{

			switch (mode)
				{
					case GAMEMODE.EV_MAIN:
					// 戦闘モード
					case GAMEMODE.ML_SENTAKU:
					case GAMEMODE.CH_SEIRYOKU:
					case GAMEMODE.CH_SEIRYOKU_KETTEI:
					case GAMEMODE.ML_MAIN:

					case GAMEMODE.ML_NOTMYTURN:
					case GAMEMODE.ML_NOTMYTURN_M:
					case GAMEMODE.ML_NAISEIKEKKA:
					case GAMEMODE.ML_NEWUNIT:
					case GAMEMODE.ED_LAST:
						break;
					default:
						return;
				}


			// リンセツポイントチェックにある程度使う
			for (int i = 0; i < 4; i++) { P_Rinsetu[i] = -1; }

			if (GAMEDATA.CurSelectPoint != -1 )
			{
				if (mode == GAMEMODE.ML_MAIN)
				{
					for (int j = 0; j < 4; j++)
					{
						// 駒が味方じゃないか、無かったらブレイクでだめ。
						if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku != GAMEDATA.PlayerSyozoku ||
							GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.Type == CARDTYPE.NO ||
							GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Card.IsTurnEnd) { break; }

						// 行けるポイントがなかったら次へ
						int GetPoint = MD.GetInt(DDT.POINT, GAMEDATA.CurSelectPoint, 2 + j);
						if (GetPoint == -1) { continue; }
						// Neighbours already owned by the player are left out, so only
						// other-faction points become attack targets.
						if (GAMEDATA.P_Data[GetPoint].Syozoku != GAMEDATA.PlayerSyozoku) { P_Rinsetu[j] = GetPoint; }
					}
				}
			}

			WakuTimer += (float)GV.P_System.GetDeltaTime(true);
			if (WakuTimer >= 0.5)
			{
				if (WakuTimer_Flag == true) { WakuTimer_Flag = false; }
				else { WakuTimer_Flag = true; }

				WakuTimer = 0;
				WakuTimer_Count++;
			}

			// 枠の画像セレクト

			// 描画開始
			bool IsMyTurnNow = false;
			if (mode == GAMEMODE.ML_MAIN) { IsMyTurnNow = true; }

			bool IsCardSelect = false;
			// True when a hand card is chosen and no point is selected yet, i.e. the player is
			// placing a card.
			if (GAMEDATA.CurSelectedCardNum != -1 && GAMEDATA.CurSelectPoint == -1) { IsCardSelect = true; }
			bool IsPointSelect = false;
			int SelectSyozokuNum = -1; // 選択してるポイントの所属
			if (GAMEDATA.CurSelectPoint != -1)
			{
				PointData CurSelectPoint = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint];
				if (CurSelectPoint.Syozoku == GAMEDATA.PlayerSyozoku && CurSelectPoint.Card.Type != CARDTYPE.NO) { IsPointSelect = true; }
				// Any faction, including the player's, so IsSelectOtherSyozoku below is also true
				// for the player's own points.
				SelectSyozokuNum = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku; // 選んでなかったら-1
			}


			for (int i = 0; i < 57; i++)
			{
				PointData CurPoint = GAMEDATA.P_Data[i];

				bool IsPlayerCardPoint = false;
				if (CurPoint.Syozoku == GAMEDATA.PlayerSyozoku) { IsPlayerCardPoint = true; }

				bool IsSelectOtherSyozoku = false;
				if (CurPoint.Syozoku == SelectSyozokuNum)
				{
					IsSelectOtherSyozoku = true;
				}

				// カードがないとfalse
				bool IsThereCard = false;
				if (CurPoint.Card.Type != CARDTYPE.NO) { IsThereCard = true; }

				// 動けるカードがあるとfalse
				bool IsCardMoved = true;
				if (IsThereCard && CurPoint.Card.IsTurnEnd == false) { IsCardMoved = false; }

				// リンセツポイントチェック
				int IsRinsetu = -1;
				if (GAMEDATA.CurSelectPoint == i) { IsRinsetu = 0; }
				else
				{
					for (int p_num = 0; p_num < 4; p_num++)
					{
						if (P_Rinsetu[p_num] == i) { IsRinsetu = 1; }
					}
				}

				// 攻撃先であるかどうか
				int IsAttackRange = -1;
				if (i == GAMEDATA.E_TurnData.A_Data.From_PointNum) { IsAttackRange = 0; }
				else if (i == GAMEDATA.E_TurnData.A_Data.To_PointNum) { IsAttackRange = 1; }

				int Texnum = 0;

				// In ML_MAIN: placing a card gives own points tile 7; a selected own card blinks
				// 2/3 with neighbours at 7; with no selection, own points with an unmoved card get
				// 7 and other own points 4; selecting another point gives 6 to its faction's
				// points that are not the player's.
				if (IsMyTurnNow)
				{
					// カードを置く
					if (IsCardSelect)
					{
						if (IsPlayerCardPoint) { Texnum = 7; }
						else { Texnum = 0; }
					}
					// カード置いてない、要撃可能ポイントチェック
					else
					{
						if(IsPointSelect)
						{
							switch (IsRinsetu)
							{
								// 選択中ポイント：点滅
								case 0:
									if (WakuTimer_Flag == true) { Texnum = 2; }
									else { Texnum = 3; }
									break;
								// リンセツポイント
								case 1:
									Texnum = 7;
									break;
								case -1:
									Texnum = 0;
									break;
							}
						}
						// 選んでなかったら
						else
						{
							if (SelectSyozokuNum == -1)
							{
								// カードがあって動いてない
								if (IsPlayerCardPoint && IsThereCard == true && IsCardMoved == false)
								{
									Texnum = 7;
								}
								// 通常自勢力だけ
								else if (IsPlayerCardPoint) { Texnum = 4; }
								// 何してない
								else { Texnum = 0; }
							}
							// 通常、攻守状態
							else
							{
								if (IsSelectOtherSyozoku && !IsPlayerCardPoint)
								{
									Texnum = 6;
								}
								else if (IsSelectOtherSyozoku) { Texnum = 4; }
								else { Texnum = 0; }
							}
						}

					}
				}
				else // NotMyTurn。// 攻撃先は点滅
				{
					// 攻撃先ならば点滅
					switch (IsAttackRange)
					{
						// Outside ML_MAIN only the attacker and defender of the current A_Data
						// blink; every other point gets tile 0.
						case 0:
							if (WakuTimer_Flag == true) { Texnum = 2; }
							else { Texnum = 3; }
							break;
						case 1:
							if (WakuTimer_Flag == true) { Texnum = 2; }
							else { Texnum = 3; }
							break;
						default:
							// なしが初期値。
							Texnum = 0;
							break;
					}
				}

				//===========================
				// 旗描画
				//===========================

				// 今色確認中の軍か
				bool IsCheckingSeiryokuMode = false;
				// While the turn logic is at UNITFADEIN_2, the card mark at SetCardPointNum fades
				// in with UnitSetAlpha.
				if (GAMEDATA.E_TurnData.CurUnitSetSyoriNum == ENEMYTURNSET.UnitSet_MES.UNITFADEIN_2 && i == GAMEDATA.E_TurnData.SetCardPointNum) { IsCheckingSeiryokuMode = true; }

				

				// 描画座標計算
				int x = MD.GetInt(DDT.POINT, i, 0) - 12 + (int)GAMEDATA.MoveData.X + 2;
				int y = MD.GetInt(DDT.POINT, i, 1) - 12 + (int)GAMEDATA.MoveData.Y + 21;

				// カード無しでも表示：固有領土なら表示しない。
				if (GAMEDATA.P_Data[i].Syozoku != 11)
				{
					SeiryokuMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].Syozoku);
					SeiryokuMarkTex.ChangePosition(x + 30, y - 26);
					SeiryokuMarkTex.Draw();
				}

				// The base mark is drawn for every point, and the card tile is layered on top only
				// when a card is present.
				CardMarkTex.ChangePosition(0 + MD.GetInt(DDT.POINT, i, 0) - 12 + (int)GAMEDATA.MoveData.X, 0 + MD.GetInt(DDT.POINT, i, 1) - 12 + (int)GAMEDATA.MoveData.Y);
				CardMarkTex.ChangeUseVertexNum(0);
				CardMarkTex.Draw();

				if (IsThereCard)
				{
					if(IsCheckingSeiryokuMode)
					{
						CardMarkTex.ChangeAlpha((int)GAMEDATA.E_TurnData.UnitSetAlpha);
					}
					else
					{
						CardMarkTex.ChangeAlpha(255);
					}
					CardMarkTex.ChangeUseVertexNum((int)GAMEDATA.P_Data[i].Card.Type + 1);
					CardMarkTex.Draw();
					// Alpha is restored so the next point's base mark is drawn opaque.
					CardMarkTex.ChangeAlpha(255);
				}
				// UV切り替えて描画
				MapPointTex.ChangeUseVertexNum(Texnum);
				MapPointTex.ChangePosition(0 + MD.GetInt(DDT.POINT, i, 0) - 12 + (int)GAMEDATA.MoveData.X, 0 + MD.GetInt(DDT.POINT, i, 1) - 12 + (int)GAMEDATA.MoveData.Y);
				// The frame is drawn after the card marks, so it sits above them.
				MapPointTex.Draw();

				// ステータス状態異常
				P_StatusList[i].CalcSyori();
				if (P_StatusList[i].CurStatus == 1)
				{
					MapStatusTex.ChangeUseVertexNum(0);
					MapStatusTex.ChangePosition(0 + MD.GetInt(DDT.POINT, i, 0) - 12 + (int)GAMEDATA.MoveData.X, 0 + MD.GetInt(DDT.POINT, i, 1) - 12 + (int)GAMEDATA.MoveData.Y);
					MapStatusTex.Draw();
				}
				// 数字描画
				if (mode != GAMEMODE.CH_SEIRYOKU && mode != GAMEMODE.CH_SEIRYOKU_KETTEI)
				{
					// Labels show only for 67 < y < 384; since y = Y + 9 + MoveData.Y, a point at
					// Y=60 with no scroll gives 69 and is drawn, while Y=50 gives 59 and is
					// hidden.
					if (y > (short)240 - 173 && y < (short)240 + 144)
					{
						if (GAMEDATA.P_Data[i].Card.Type != CARDTYPE.NO)
						{
							// A point with a card shows the card's HP; an empty point shows its
							// Diffence value.
							CL7G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].Card.HP, x, y + 1, true, true);
						}
						else
						{
							CL7G.SuujiController.OnlyDraw(GAMEDATA.P_Data[i].Diffence, x, y + 1, false, true);
						}

						// 固有領土非表示
						if (GAMEDATA.P_Data[i].Syozoku != 11)
						{
							SeiryokuMarkTex.ChangeUseVertexNum(GAMEDATA.P_Data[i].Syozoku);
							SeiryokuMarkTex.ChangePosition(x + 30, y - 26);
							SeiryokuMarkTex.Draw();
						}
					}
				}
			}
		}
	}
}
