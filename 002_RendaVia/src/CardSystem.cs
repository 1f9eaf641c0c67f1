/*
 * Draws the row of fifteen card slots across the top of the screen, turns left clicks on those
 * slots into a card selection, and levels up unit types from experience. GetInput and Draw share
 * their state through GAMEDATA. A click sets CurSelectedCardNum and CurCardButtonStatus and clears
 * CurSelectPoint, and Draw reads those same fields to pick each slot's background frame. GetExp
 * and CardStatusUp apply one level-up rule, record before and after stats for the player's
 * faction, then recalculate matching cards in hand and on the faction's points.
 */
using Jalvirix;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RendaVia
{
	public class CardSystem
	{
		//--以下変数--//


		//カード描画に必要なテクスチャ
		public Tex2D BlankCardTex = null;
		/// <summary>
		/// Frames are picked by casting a CARDTYPE to int, so the frame order follows the enum
		/// order.
		/// </summary>
		public Tex2D CardMarkTex = null;
		public Tex2D CardMarkWakuTex = null;
		/// <summary>
		/// Styles as Draw uses them: 0 for AT and DF, 2 for cost, 4 for full HP and 5 for HP below
		/// its maximum.
		/// </summary>
		public TextDraw[]  CardText = null;

		//--以下メソッド--//

		//------コンストラクタ------//
		public CardSystem()
		{
			//カード系
			BlankCardTex = new Tex2D(0, 6, 0, 0, 64, 64);
			// Draw picks frame 0 for an empty, unaffordable or unselected slot. It picks 2 for the
			// selected card, 4 for another faction's cards and 5 for an affordable card.
			BlankCardTex.SetTexUV(0, 804, 0, 64, 64);
			BlankCardTex.SetTexUV(1, 804, 64, 64, 64);
			BlankCardTex.SetTexUV(2, 804, 128, 64, 64);
			BlankCardTex.SetTexUV(3, 869, 64, 64, 64);
			BlankCardTex.SetTexUV(4, 869, 128, 64, 64);
			BlankCardTex.SetTexUV(5, 805, 192, 64, 64);

			// Frame i sits at x = 32 + 32*i on the row at y = 32, so frame 2 starts at x 96.
			CardMarkTex = new Tex2D(2, 13, 0f, 0f, 32, 32);
			for (int i = 0; i < 13; i++) 
				CardMarkTex.SetTexUV(i, 32 + 32 * i, 32, 32, 32);
			
			CardMarkWakuTex = new Tex2D(2, 1, 0, 0, 32, 32);
			CardMarkWakuTex.SetTexUV(0, 0, 0, 32, 32);

			CardText = new TextDraw[6];
			CardText[0] = new TextDraw(false, 10, Color.Black,	  0, 0, 23, false);	//ATとDF
			CardText[1] = new TextDraw(false, 10, Color.Gray,	  0, 0, 23, false);	//無効
			CardText[2] = new TextDraw(false, 10, Color.Red,		  0, 0, 23, false);	//コスト
			CardText[3] = new TextDraw(false, 10, Color.DarkRed,  0, 0, 23, false);	//赤色コスト
			CardText[4] = new TextDraw(false, 10, Color.White,	  0, 0, 23, false);	//HP
			CardText[5] = new TextDraw(false, 10, Color.PaleGreen, 0, 0, 23, false);	//緑色のHP
		}

		//------解放------//
		public void End()
		{
			if (BlankCardTex != null)BlankCardTex.End();
			if (CardMarkTex != null)CardMarkTex.End();
			if (CardMarkWakuTex != null) CardMarkWakuTex.End();
			if (CardText != null) for (int x = 0; x < CardText.Length; x++) if (CardText[x] != null) CardText[x].End();
		}

		//------入力------//
		public int GetInput()
		{
			//----カードセットボタン----//
			Point point = GV.P_Input.GetCurPoint();

			//まずはカードボタンが押されたかどうかチェック
			for (int i = 0; i < 15; i++)
			{
				// Slot i is hit when the cursor lies strictly between x = 5+42i and 45+42i and
				// between y = 2 and 64, so slot 3 spans x 131 to 171. Empty slots (CARDTYPE.NO)
				// are ignored, and Draw uses the same 42-pixel pitch.
				if (point.X > 5 + 42 * i && point.X < 45 + 42 * i && point.Y > 2 && point.Y < 64 && GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[i].Type != CARDTYPE.NO)
				{
					switch(GV.P_Input.GetButtonData(BUTTONDATA.LEFT))
					{
						case BUTTONSTATUS.ON:
							// Once a card is selected (status 2), holding or releasing over a slot
							// no longer changes the status. Otherwise 0 marks the button as held
							// and 1 as released.
							if (GAMEDATA.CurCardButtonStatus != 2) GAMEDATA.CurCardButtonStatus = 0;
							break;

						case BUTTONSTATUS.OFF:
							if(GAMEDATA.CurCardButtonStatus != 2) GAMEDATA.CurCardButtonStatus = 1;
							break;

						case BUTTONSTATUS.DOWN:
							// The click is refused when the card costs more than the faction's
							// Sisan, while a unit is being set, or while another faction's point
							// is selected.
							if (GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data[i].Cost > GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].Sisan || GAMEDATA.T_Data.IsUnitSet || ((GAMEDATA.CurSelectPoint != -1 && GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku != GAMEDATA.PlayerSyozoku))) break;
							CL7M.ButtonClickSound.Play();
							GAMEDATA.CurSelectedCardNum = i;
							// The right-click cancel checks for status 2. Clearing CurSelectPoint
							// makes Draw show the player's own cards.
							GAMEDATA.CurCardButtonStatus = 2;
							GAMEDATA.CurSelectPoint = -1;					//カードを選択したらポインタを解除
							GAMEDATA.CalcBeforeFrameData();	//たまに色が変わらないことがあるので
							break;

						default:
							break;
					}
				}
			}

			//----キャンセル----//
			if(GV.P_Input.GetButtonData(BUTTONDATA.RIGHT) == BUTTONSTATUS.DOWN && GV.P_Input.GetButtonData(BUTTONDATA.LEFT) != BUTTONSTATUS.ON && GAMEDATA.CurCardButtonStatus == 2)
				GAMEDATA.CurSelectedCardNum = -1;	//カード解除

			// The cancel clears only the selected card and leaves CurCardButtonStatus at 2. Every
			// path returns 0.
			return 0;
		}

		//------描画------//
		public void  Draw(GAMEMODE mode)
		{
			// This is reset on each call; only ML_SENTAKU and ML_MAIN set it, to 0 for another
			// faction's cards or 1 for the player's.
			GAMEDATA.IsEnemyCardDraw = -1;

			//描画モードによって分ける
			if (mode != GAMEMODE.EV_MAIN && mode != GAMEMODE.ML_SENTAKU && mode != GAMEMODE.ML_MAIN && mode != GAMEMODE.ML_NOTMYTURN && mode != GAMEMODE.ML_NOTMYTURN_M &&
				mode != GAMEMODE.ML_NAISEIKEKKA && mode != GAMEMODE.ML_NEWUNIT) return;

			//----初期化----//
			int szk = 0;		//描画陣営
			CardInfo[] c_dt = null;	//カードのデータ
			int status = -1;		//カードの状態を表す。
			bool issel = false;		//カードが選択されているかどうか
			bool isc = false;		//カードを持っているかどうか
			bool iscost = false;	//カードのコストをはらえるかどうか。
			// This is declared outside the slot loop, so when status is -1 the switch leaves it
			// holding the previous slot's frame, starting from 0.
			int bk_num = 0;		//画像番号

			//描画陣営を確定させる。
			if (GAMEDATA.CurSelectPoint == -1) szk = GAMEDATA.PlayerSyozoku;
			else if (GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku == GAMEDATA.PlayerSyozoku) szk = GAMEDATA.PlayerSyozoku;
			else szk = GAMEDATA.P_Data[GAMEDATA.CurSelectPoint].Syozoku;

			//カードの状態データの値を保管
			if (GAMEDATA.CurSelectedCardNum == -1 && !GAMEDATA.T_Data.IsUnitSet) status = 0;	//カードを選択していない場合
			else if (GAMEDATA.CurSelectedCardNum != -1 && !GAMEDATA.T_Data.IsUnitSet) status = 1;//カードを選択している場合
			else status = -1;	//ユニットセット中の場合

			//カードのデータをセットする
			if (mode == GAMEMODE.ML_NOTMYTURN || mode == GAMEMODE.ML_NOTMYTURN_M || mode == GAMEMODE.EV_MAIN || mode == GAMEMODE.ML_NAISEIKEKKA || mode == GAMEMODE.ML_NEWUNIT)			//敵ターン時でも、プレイヤーのカードは表示できるように
			{
				// These modes show the player's cards, yet szk may still name another faction,
				// which selects frame 4 and compares costs against that faction's Sisan.
				c_dt = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].C_Data;
			}
			else
			{
				if (GAMEDATA.PlayerSyozoku != szk) GAMEDATA.IsEnemyCardDraw = 0;
				else if (GAMEDATA.PlayerSyozoku == szk) GAMEDATA.IsEnemyCardDraw = 1;

				c_dt = GAMEDATA.S_Data[szk].C_Data;
			}

			//----描画----//
			for(int i = 0; i < 15; i++)
			{
				//----コスト描画データの初期化----//
				if (c_dt[i].Type != CARDTYPE.NO)
				{
					isc = true;

				}
				else
				{
					isc = false;
				}

				if (c_dt[i].Cost > GAMEDATA.S_Data[szk].Sisan)
				{
					iscost = false;
				}
				else
				{
					iscost = true;
				}

				if (GAMEDATA.CurSelectedCardNum == i)
				{
					issel = true;
				}
				else
				{
					issel = false;
				}

				//画像番号の処理の場合わけ
				if (szk == GAMEDATA.PlayerSyozoku)
				{
					// A status of 0 means no card is selected, 1 means a card is selected, and -1
					// means a unit is being set.
					switch (status)
					{
						case 0:
							if (!isc) bk_num = 0;	//カードが無い場合
							else if(iscost)bk_num = 5;//カードをコストを払ってつかえる場合は、白く	
							else bk_num = 0;		//コストを払えない場合
							break;

						case 1:
							if (issel) bk_num = 2;	//カードが選択されてる場合は、カードは赤くなる。
							else bk_num = 0;		//選択されていない場合
							break;

						default:
							break;
					}
				}
				else
				{
					bk_num = 4;	//黒く
				}

				//描画処理
				BlankCardTex.ChangeUseVertexNum(bk_num);
				BlankCardTex.ChangePosition(i * 42 + 5, 2);
				BlankCardTex.Draw();

				if (isc)
				{
					//カードマークと枠を描画
					CardMarkTex.ChangeUseVertexNum((int)c_dt[i].Type);
					CardMarkTex.ChangePosition(i * 42 + 10, 6);
					CardMarkTex.Draw();

					CardMarkWakuTex.ChangePosition(i * 42 + 10, 6);
					CardMarkWakuTex.Draw();

					// num stays 0, so AT and DF use style 0 and the cost uses style 2.
					int num = 0;

					//ATとDFを描画
					CardText[num].ChangePosition(i * 42 + 10, 40);
					// Values under 10 get an extra space, so 7 shows as "AT  7" and 12 as "AT 12".
					if (c_dt[i].Attack >= 10) CardText[num].SetMessage("AT " + c_dt[i].Attack, false);
					else CardText[num].SetMessage("AT  " + c_dt[i].Attack, false);
					CardText[num].Draw();

					CardText[num].ChangePosition(i * 42 + 10, 52);
					if (c_dt[i].Deffence >= 10) CardText[num].SetMessage("DF " + c_dt[i].Deffence, false);
					else CardText[num].SetMessage("DF  " + c_dt[i].Deffence, false);
					CardText[num].Draw();

					int num2 = 0;

					//HPを描画
					if (c_dt[i].HP < c_dt[i].HP_Max)
					{
						num2 = 1;
					}
					CardText[4 + num2].ChangePosition(i * 42 + 18 - 6, 26);
					CardText[4 + num2].SetMessage(c_dt[i].HP.ToString(), false);
					CardText[4 + num2].Draw();

					//ここで、コストを描画
					if (c_dt[i].Cost < 100)
					{
						CardText[2 + num].ChangePosition(i * 42 + 28, 7);
					}
					else
					{
						// Costs of 100 or more start 6 pixels further left to fit the third digit.
						CardText[2 + num].ChangePosition(i * 42 + 28 - 6, 7);
					}

					CardText[2 + num].SetMessage(c_dt[i].Cost.ToString(), false);
					CardText[2 + num].Draw();
				}
			}
		}

		//ユニットマーク描画
		public void DrawOnlyUnitMark(GAMEMODE mode)
		{
			//どこを描画するかを確定させる
			if (mode != GAMEMODE.ML_NEWUNIT) return;

			// Only ML_NEWUNIT draws a mark; it shows the first unit index whose IsUnitKoyou entry
			// is 0.
			int type = -1;

			//描画するユニットを決める
			for(int j = 0; j < MD.GetDataNum(DDT.UNIT); j++)
			{
				if(GAMEDATA.IsUnitKoyou[j] == 0)
				{
					type = j;
					break;
				}
			}
			// If every entry is nonzero, the first recorded level-up type is used, which needs
			// UnitLevelUp to hold at least one item.
			if (type == -1) type = GAMEDATA.E_TurnData.UnitLevelUp[0];

			CardMarkTex.ChangeUseVertexNum(type);
			CardMarkTex.ChangePosition(125, 235);
			CardMarkTex.Draw();

			CardMarkWakuTex.ChangePosition(125, 235);
			CardMarkWakuTex.Draw();

		}

		//------カードセットまでの経験値を稼ぐ------//
		public void GetExp(int seiryoku, CARDTYPE unittype)
		{
			GAMEDATA.S_Data[seiryoku].UnitExp[(int)unittype]++;

			// The threshold is 40 + 5*level. At level 3 it is 55, so exp reaching 55 drops to 0
			// and the level becomes 4. At most one level is gained per call.
			if (GAMEDATA.S_Data[seiryoku].UnitExp[(int)unittype] >= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype])
			{
				GAMEDATA.S_Data[seiryoku].UnitExp[(int)unittype] -= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype];
				GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype]++;

				// A level of 51 is pulled back to cap it at 50, and then nothing is recorded or
				// recalculated.
				if (GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype] == 51)
				{
					GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype] = 50;
				}
				else
				{
					if (seiryoku == GAMEDATA.PlayerSyozoku)
					{
						// UnitLevelUp, UnitLevelUpStatus_Before and UnitLevelUpStatus_After are
						// appended together, so equal indexes describe the same level-up.
						GAMEDATA.E_TurnData.UnitLevelUp.Add((int)unittype);

						//レベルアップ時のなりたてのステータスを記録
						CARDTYPE addunit = unittype;
						//レベルアップした時のステータス
						int level = GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype];
						// The multiplier grows by 0.1 per level, and the before stats use keisu -
						// 0.1, the previous level's multiplier. At level 2 a base value of 20
						// gives 20 before and 22 after.
						float keisu = 1 + 0.1f * (level - 1);
						CardInfo status_before = new CardInfo();
						CardInfo status_after = new CardInfo();
						status_before.HP = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 1) *( keisu - 0.1f));
						status_before.Attack = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 2) * (keisu - 0.1f));
						status_before.Deffence = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 3) * (keisu - 0.1f));
						status_before.Heal = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 4) * (keisu - 0.1f));
						status_after.HP = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 1) * (keisu));
						status_after.Attack = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 2) * (keisu));
						status_after.Deffence = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 3) * (keisu));
						status_after.Heal = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 4) * (keisu));

						// Faction 0 adds 4 attack to SAMURAI and MAKENSI. Faction 3 adds a
						// truncated 10% HP to every type except NINZYA, YUMITUKAI and MAGICIAN, so
						// 22 becomes 24.
						if ((addunit == CARDTYPE.SAMURAI || addunit == CARDTYPE.MAKENSI) && GAMEDATA.PlayerSyozoku == 0)
						{
							status_before.Attack += 4;
							status_after.Attack += 4;
						}
						else if (addunit != CARDTYPE.NINZYA && addunit != CARDTYPE.YUMITUKAI && addunit != CARDTYPE.MAGICIAN && GAMEDATA.PlayerSyozoku == 3)
						{
							status_before.HP += (int)(status_before.HP * 0.10f);
							status_after.HP += (int)(status_after.HP * 0.10f);
						}

						GAMEDATA.E_TurnData.UnitLevelUpStatus_Before.Add(status_before);
						GAMEDATA.E_TurnData.UnitLevelUpStatus_After.Add(status_after);
					}

					//カードとポイントのデータを再計算
					for (int i = 0; i < GAMEDATA.S_Data[seiryoku].C_Data.Length; i++)
					{
						// This runs for any faction, not just the player's, and passes the new
						// level to every in-hand card of this type.
						if (GAMEDATA.S_Data[seiryoku].C_Data[i].Type == unittype)
						{
							GAMEDATA.S_Data[seiryoku].C_Data[i].LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype], seiryoku);
						}
					}

					// PointNum lists this faction's P_Data indexes; the cards on those points are
					// recalculated too.
					for (int i = 0; i < GAMEDATA.S_Data[seiryoku].PointNum.Count; i++)
					{
						int p_num = GAMEDATA.S_Data[seiryoku].PointNum[i];

						if (GAMEDATA.P_Data[p_num].Card.Type == unittype)
						{
							GAMEDATA.P_Data[p_num].Card.LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[(int)unittype], seiryoku);
						}
					}
				}
			}
		}

		//------カード経験値稼ぎ（戦闘時に呼ばれる）------//
		public void CardStatusUp(int seiryoku, int unit_po, bool isunit_win)
		{
			// This is the battle counterpart of GetExp: the type comes from the card on point
			// unit_po, and the level-up below repeats GetExp's rule.
			bool f = false;

			//戦闘時の経験値蓄積のデータを出す。
			int type = (int)GAMEDATA.P_Data[unit_po].Card.Type;

			//カードの体力を回復させる
			for (int i = 0; i < 15; i++)
			{
				CardInfo c = GAMEDATA.S_Data[seiryoku].C_Data[i];

				if (c.Type != CARDTYPE.NO)
				{


					//カードのHPが最大HPより少ない場合
					if (c.HP < c.HP_Max)
					{
						f = true;
					}
					else
					{
						f = false;
					}

					//ここでカードのHPが最大HPより低かったら4回復
					if (f) 
					{
						// Each non-empty slot below HP_Max gains 4, capped at the maximum, so 18
						// of 20 becomes 20.
						c.HP += 4;

						if (c.HP > c.HP_Max) c.HP = c.HP_Max;
					}
				}
			}

			//カードの経験値をアップさせる。
			if (isunit_win)  GAMEDATA.S_Data[seiryoku].UnitExp[type] += 20;
			else GAMEDATA.S_Data[seiryoku].UnitExp[type] += 5;

			//カードがレベルアップしそうな状態ならレベルアップの処理へ移動
			if (GAMEDATA.S_Data[seiryoku].UnitExp[type] >= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[type])
			{
				// A win adds 20 exp and anything else adds 5. At level 1 the threshold is 45, so a
				// win from 30 reaches 50, leaving 5 at level 2.
				GAMEDATA.S_Data[seiryoku].UnitExp[type] -= 40 + 5 * GAMEDATA.S_Data[seiryoku].UnitLevel[type];
				GAMEDATA.S_Data[seiryoku].UnitLevel[type]++;

				//カードのレベルが50だったらリミッターをかける
				if (GAMEDATA.S_Data[seiryoku].UnitLevel[type] == 51)
				{
					GAMEDATA.S_Data[seiryoku].UnitLevel[type] = 50;
				}
				else
				{
					//プレイヤー陣営のみに起こるイベントの時限定
					if (seiryoku == GAMEDATA.PlayerSyozoku)
					{
						//レベルアップした表示をセットする
						GAMEDATA.E_TurnData.UnitLevelUp.Add(type);

						//レベルアップ時のなりたてのステータスを記録
						CARDTYPE addunit = (CARDTYPE)type;
						//レベルアップした時のステータス
						int level = GAMEDATA.S_Data[seiryoku].UnitLevel[type];
						float keisu = 1 + 0.1f * (level - 1);
						CardInfo status_before = new CardInfo();
						CardInfo status_after = new CardInfo();
						status_before.HP = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 1) * ( keisu - 0.1f));
						status_before.Attack = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 2) * (keisu - 0.1f));
						status_before.Deffence = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 3) * (keisu - 0.1f));
						status_before.Heal = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 4) * (keisu - 0.1f));
						status_after.HP = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 1) * (keisu ));
						status_after.Attack = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 2) * (keisu));
						status_after.Deffence = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 3) * (keisu));
						status_after.Heal = (int)(MD.GetInt(DDT.UNIT, (int)addunit, 4) * (keisu));

						if ((addunit == CARDTYPE.SAMURAI || addunit == CARDTYPE.MAKENSI) && GAMEDATA.PlayerSyozoku == 0)
						{
							status_before.Attack += 4;
							status_after.Attack += 4;
						}
						else if (addunit != CARDTYPE.NINZYA && addunit != CARDTYPE.YUMITUKAI && addunit != CARDTYPE.MAGICIAN && GAMEDATA.PlayerSyozoku == 3)
						{
							status_before.HP += (int)(status_before.HP * 0.10f);
							status_after.HP += (int)(status_after.HP * 0.10f);
						}

						GAMEDATA.E_TurnData.UnitLevelUpStatus_Before.Add(status_before);
						GAMEDATA.E_TurnData.UnitLevelUpStatus_After.Add(status_after);
					}


					//----カード、ポイント上のカードなどの要素を再計算----//
					for (int i = 0; i < GAMEDATA.S_Data[seiryoku].C_Data.Length; i++)
					{
						if ((int)GAMEDATA.S_Data[seiryoku].C_Data[i].Type == type)
						{
							GAMEDATA.S_Data[seiryoku].C_Data[i].LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[type], seiryoku);
						}
					}

					for (int i = 0; i < GAMEDATA.S_Data[seiryoku].PointNum.Count; i++)
					{
						int p_num = GAMEDATA.S_Data[seiryoku].PointNum[i];

						if ((int)GAMEDATA.P_Data[p_num].Card.Type == type)
						{
							GAMEDATA.P_Data[p_num].Card.LevelUp_ReCalc(GAMEDATA.S_Data[seiryoku].UnitLevel[type], seiryoku);
						}
					}
				}
			}
		}
	}
}
