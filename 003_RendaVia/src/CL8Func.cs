/*
 * Holds the static rules that the game logic calls for points, factions and unit cards: scenario
 * setup, battle outcomes, building DoumeiSeiryokuList, moving cards, card Time gains, point growth
 * and card choice. Most methods read and write the shared GAMEDATA.P_Data and S_Data arrays and
 * CL8G.E_Data directly instead of returning values. Battles take two calls in order. BattleCalc
 * stores an outcome in CL8G.E_Data.B_Result without touching HP, then BattleResultSet applies that
 * stored result to both points. Growth also takes two calls: NaiseiUnitCalc adds to the points'
 * ForExpCalc fields, and NaiseiResultSet turns them into Diffence, Hatten and faction Gijyutu.
 */
using System;
using System.Collections.Generic;
using Jalvirix;
using System.Drawing;
using RendaVia;

namespace RendaVia
{
	public class CL8Func
	{
		/// <summary>
		/// Rebuilds point ownership and faction Gijyutu from scenario data. Every point is first
		/// reset to DOKURITU_SEIRYOKU and every PointNum list is cleared, so points that no faction
		/// lists stay independent and a second call adds no duplicate entries. Scenario 1 reads
		/// through MD.GetInt_H and scenario 0 through MD.GetInt. For starting points any other
		/// scenario value reads nothing, while Gijyutu falls back to MD.GetInt.
		/// </summary>
		public static void ChangeScenario(int scenario)
		{
			// ポイントの数だけ繰り返す
			for (int i = 0; i < ConstParam.POINTNUM; i++)
			{
				// ポイントの所属を独立勢力にしておく				
                GAMEDATA.P_Data[i].Syozoku = ConstParam.DOKURITU_SEIRYOKU;
			}

			// 勢力の数だけ繰り返す
			for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
			{
				// 勢力が所属しているポイントをクリアしておく
				GAMEDATA.S_Data[i].PointNum.Clear();
			}

			// 　勢力の数だけ繰り返す
			for (int i1 = 0; i1 < ConstParam.SEIRYOKUNUM; i1++)
			{
				// 初期ポイント数の分だけ繰り返す
				for (int i2 = 0; i2 < 16; i2++)
				{
					// shokiPointを求める
					int shokiPoint = -1;
                    if (scenario == 1)
                    {
                        shokiPoint = MD.GetInt_H(DDT.SEIRYOKU, i1, i2);
                    }
                    else if (scenario == 0)
                    {
                        shokiPoint = MD.GetInt(DDT.SEIRYOKU, i1, i2);
                    }

					// -1 marks an empty slot among the 16 entries read per faction. A point listed
					// by two factions ends with Syozoku set to the later faction.
					if (shokiPoint != -1)
					{
						// そのポイントの所属勢力をこの勢力にする
						GAMEDATA.P_Data[shokiPoint].Syozoku = i1;
						// そのポイントをこの勢力の第一次所属ポイントとして記憶する
						GAMEDATA.S_Data[i1].PointNum.Add(shokiPoint);
					}
				}
			}
			// 勢力の数だけ繰り返す
			for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
			{
				// 勢力に技術を設定する
                if (scenario == 1)
                {
                    GAMEDATA.S_Data[i].Gijyutu = MD.GetInt_H(DDT.SEIRYOKU, i, (int)DSEIRYOKU.GIJYUTU);
                }
                else
                {
                    GAMEDATA.S_Data[i].Gijyutu = MD.GetInt(DDT.SEIRYOKU, i, (int)DSEIRYOKU.GIJYUTU);
                }
			}
		}

		/// <summary>
		/// Holds the settings that SetCardType_Pre derives from one hantei code. SetUnit starts at
		/// UNIT_NO, the value this file uses for a card with no unit.
		/// </summary>
		private class CardHensyuuResult:IDisposable
		{
			public int H_Type;
	
			public bool IsSinki = true;
	
			public int SetWakuNum = -1;
	
			public int SetUnit = ConstParam.UNIT_NO;

			public void SetCardType_Pre(int hantei)
			{
				// Codes 0 and 1 give H_Type 1, and codes 2 and 3 give H_Type 0. Even codes set
				// IsSinki true and odd codes set it false. Any other code shows a message box and
				// leaves both fields unchanged.
				switch (hantei)
				{
					case 0:
					this.H_Type = 1;
					this.IsSinki = true;
					return;
					case 1:
					this.H_Type = 1;
					this.IsSinki = false;
					return;
					case 2:
					this.H_Type = 0;
					this.IsSinki = true;
					return;
					case 3:
					this.H_Type = 0;
					this.IsSinki = false;
					return;
					default:
					System.Windows.Forms.MessageBox.Show("実装されていない値です：HensyuuUnitList()");
					return;
				}
			}

			/// <summary>
			/// End only calls Dispose, whose body is empty.
			/// </summary>
			public void End()
			{
				Dispose();
			}
			
			public void Dispose()
			{
				
			}
		}
		
		/// <summary>
		/// Works out the attack from order.BasePoint on order.ToPoint and stores it in
		/// CL8G.E_Data.B_Result. It changes neither card's HP nor the point's Diffence;
		/// BattleResultSet applies those afterwards. The only card fields written here are statuses
		/// and the defender's IsTurnEnd.
		/// </summary>
		public static void BattleCalc(int seiryoku, CL8G.EnemyTurn.Order order)
		{
			PointData toPointData = GAMEDATA.P_Data[order.ToPoint];
			CardInfo baseCard = GAMEDATA.P_Data[order.BasePoint].Card;
			CardInfo toCard = GAMEDATA.P_Data[order.ToPoint].Card;
			bool isUnitBattle = false;
			bool kouka = false;
			// toHP, baseHP and diffence are working copies. They only reach the points when
			// BattleResultSet reads the stored result.
			int toHP = toCard.HP;
			int baseHP = baseCard.HP;
			int diffence = toPointData.Diffence;
			int toDamage = 0;
			int baseDamage = 0;
			// There are three cases. A unit on ToPoint means a unit-against-unit fight. An empty
			// point falls at once to an attacker whose BREAK entry is 6 or more. Otherwise the
			// attacker wears down the point's Diffence in the loop below.
			if (toCard.Type != ConstParam.UNIT_NO)
			{
				isUnitBattle = true;
			}
			else if (MD.GetInt(DDT.UNIT, baseCard.Type, (int)DUNIT.BREAK) >= 6)
			{
				kouka = true;
			}
			else
			{
				diffence = toPointData.Diffence;
				baseDamage = 0;
				// Each pass lowers diffence by one and costs the attacker a share of HP_Max. The
				// share is a fifth for KYOUKOU type 9, a seventh for KYOUKOU or types 1, 9 and 10,
				// and a fifteenth otherwise. Example: HP_Max 30 gives a share of 2, so Diffence 4
				// takes four passes, giving baseDamage 8, baseHP 22 and kouka true. With HP_Max
				// under 15 a fifteenth rounds down to 0, and only Diffence ends the loop.
				while (true)
				{
					diffence--;
					if (baseCard.Status == CardInfo.UnitStatus.KYOUKOU && baseCard.Type == 9)
					{
						baseDamage += baseCard.HP_Max / 5;
						baseHP -= baseCard.HP_Max / 5;
					}
					else if (baseCard.Status == CardInfo.UnitStatus.KYOUKOU || baseCard.Type == 1 || baseCard.Type == 9 || baseCard.Type == 10)
					{
						baseDamage += baseCard.HP_Max / 7;
						baseHP -= baseCard.HP_Max / 7;
					}
					else
					{
						baseDamage += baseCard.HP_Max / 15;
						baseHP -= baseCard.HP_Max / 15;
					}
					// HP runs out first, so the attack stops with baseHP clamped to 0 and kouka
					// left false.
					if (baseHP <= 0)
					{
						baseHP = 0;
						break;
					}
					// Diffence reaches 0 while the attacker still has HP, so the point falls. A
					// starting Diffence of 0 still costs one share, because this check comes after
					// the damage.
					if (diffence <= 0)
					{
						diffence = 0;
						kouka = true;
						break;
					}
				}
			}
			if (isUnitBattle)
			{
				// Damage to the defender follows these rules. ISSEN deals at least three fifths of
				// the defender's HP_Max, a TEPPEKI defender takes none, and KYOUKOU doubles the
				// attack. Example: Attack plus AddAttack(true) of 8 under ISSEN against HP_Max 20
				// gives max(8, 12) = 12.
				if (baseCard.Status == CardInfo.UnitStatus.ISSEN)
				{
					toDamage = baseCard.Attack + baseCard.AddAttack(true);
					if (toDamage < 3 * toCard.HP_Max / 5)
					{
						toDamage = 3 * toCard.HP_Max / 5;
					}
				}
				else if (toCard.Status == CardInfo.UnitStatus.TEPPEKI)
				{
					toDamage = 0;
				}
				else if (baseCard.Status == CardInfo.UnitStatus.KYOUKOU)
				{
					toDamage = (baseCard.Attack + baseCard.AddAttack(true)) * 2;
				}
				else
				{
					toDamage = baseCard.Attack + baseCard.AddAttack(true);
				}
				// Damage is capped at the defender's remaining HP, so toDamage is what was
				// actually lost.
				if (toDamage > toCard.HP)
				{
					toDamage = toCard.HP;
					toHP = 0;
				}
				else
				{
					toHP = toCard.HP - toDamage;
				}
				// Counter damage follows these rules. An ISSEN defender hits back with its own
				// Attack, at least three fifths of the attacker's HP_Max, and a TEPPEKI attacker
				// takes nothing. A KYOUKOU attacker takes the defender's Deffence plus
				// AddAttack(false) times 1.25, truncated, so 7 becomes 8. A type 8 attacker may
				// instead put the defender into KONRAN and end its turn, taking no counter damage
				// since baseDamage is still 0.
				if (toCard.Status == CardInfo.UnitStatus.ISSEN)
				{
					baseDamage = toCard.Attack + toCard.AddAttack(true);
					if (baseDamage < 3 * baseCard.HP_Max / 5)
					{
						baseDamage = 3 * baseCard.HP_Max / 5;
					}
				}
				else if (baseCard.Status == CardInfo.UnitStatus.TEPPEKI)
				{
					baseDamage = 0;
				}
				else if (baseCard.Status == CardInfo.UnitStatus.KYOUKOU)
				{
					baseDamage = (int)((float)(toCard.Deffence + toCard.AddAttack(false)) * 1.25f);
				}
				else if (baseCard.Type == 8 && JalvirixFunc.GetRandomNum(0, 10) > 4)
				{
					toCard.Status = CardInfo.UnitStatus.KONRAN;
					toCard.IsTurnEnd = true;
					CL7G.MojiController.DeleteMoji(order.ToPoint);
					CL7G.MojiController.SetMoji(0, order.ToPoint);
				}
				else
				{
					baseDamage = toCard.Deffence + toCard.AddAttack(false);
				}
				// When the attacker's KANSETU entry is 1 and the defender is not type 10, there is
				// no counter damage and baseHP keeps the attacker's current HP. Otherwise counter
				// damage is capped at the attacker's HP, the same way as toDamage.
				if (MD.GetInt(DDT.UNIT, baseCard.Type, (int)DUNIT.KANSETU) == 1 && toCard.Type != 10)
				{
					if (toCard.Type != 10)
					{
						baseDamage = 0;
					}
				}
				else if (baseDamage > baseCard.HP)
				{
					baseDamage = baseCard.HP;
					baseHP = 0;
				}
				else
				{
					baseHP = baseCard.HP - baseDamage;
				}
				// When the defender falls and the attacker survives, the attack carries on against
				// the point. A BREAK of 6 or more takes it at once. Otherwise the same loop runs
				// from the point's full Diffence, adding its HP cost on top of the counter damage
				// already in baseDamage and baseHP.
				if (toHP == 0 && baseHP != 0)
				{
					if (MD.GetInt(DDT.UNIT, baseCard.Type, (int)DUNIT.BREAK) >= 6)
					{
						kouka = true;
					}
					else
					{
						while (true)
						{
							diffence--;
							if (baseCard.Status == CardInfo.UnitStatus.KYOUKOU && baseCard.Type == 9)
							{
								baseDamage += baseCard.HP_Max / 5;
								baseHP -= baseCard.HP_Max / 5;
							}
							else if (baseCard.Status == CardInfo.UnitStatus.KYOUKOU || baseCard.Type == 1 || baseCard.Type == 9 || baseCard.Type == 10)
							{
								baseDamage += baseCard.HP_Max / 7;
								baseHP -= baseCard.HP_Max / 7;
							}
							else
							{
								baseDamage += baseCard.HP_Max / 15;
								baseHP -= baseCard.HP_Max / 15;
							}
							if (baseHP <= 0)
							{
								baseHP = 0;
								break;
							}
							if (diffence <= 0)
							{
								diffence = 0;
								kouka = true;
								break;
							}
						}
					}
				}
			}
			// The previous result is ended before being replaced, so CL8G.E_Data holds one
			// AttackResult at a time.
			if (CL8G.E_Data.B_Result != null)
			{
				CL8G.E_Data.B_Result.End();
			}
			// The attacker's Break is passed only when the defender fell and Break is under 6. In
			// every other case 0 goes in that slot.
			if (baseCard.Break >= 6 || toHP != 0)
			{
				CL8G.E_Data.B_Result = new CL8G.EnemyTurn.AttackResult(diffence, 0, toHP, baseHP, toDamage, baseDamage, -1, kouka);
			}
			else
			{
				CL8G.E_Data.B_Result = new CL8G.EnemyTurn.AttackResult(diffence, baseCard.Break, toHP, baseHP, toDamage, baseDamage, -1, kouka);
			}
			// Statuses last one attack. The attacker returns to NORMAL unless it is KONRAN or
			// SYUNSOKU, and BattleResultSet consumes SYUNSOKU. A defender that fell is reset. One
			// that survives keeps KONRAN, SYUNSOKU or KYOUKOU, so a KONRAN set above lasts past
			// this step.
			if (baseCard.Status != CardInfo.UnitStatus.KONRAN && baseCard.Status != CardInfo.UnitStatus.SYUNSOKU)
			{
				baseCard.Status = CardInfo.UnitStatus.NORMAL;
				CL7G.MojiController.DeleteMoji(order.BasePoint);
			}
			if (toHP == 0)
			{
				toCard.Status = CardInfo.UnitStatus.NORMAL;
				CL7G.MojiController.DeleteMoji(order.ToPoint);
			}
			else if (toCard.Status != CardInfo.UnitStatus.KONRAN && toCard.Status != CardInfo.UnitStatus.SYUNSOKU && toCard.Status != CardInfo.UnitStatus.KYOUKOU)
			{
				toCard.Status = CardInfo.UnitStatus.NORMAL;
				CL7G.MojiController.DeleteMoji(order.ToPoint);
			}
		}

		/// <summary>
		/// Rebuilds CL8G.E_Data.DoumeiSeiryokuList from the player's points and their up to four
		/// neighbours, read as MD.GetInt(DDT.POINT, point, 2..5), where -1 means none. Each faction
		/// is added once, which the linear scans check.
		/// </summary>
		public static void CalcDoumeiForPlayer()
		{
			// The list is cleared first, so factions that are no longer adjacent drop out on every
			// call.
			CL8G.E_Data.DoumeiSeiryokuList.Clear();
			for (int i = 0; i < GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count; i++)
			{
				int pointNum = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum[i];
				// A player point holding a type 23 or 24 card adds the faction of each neighbour
				// held by another faction that is not DOKURITU_SEIRYOKU.
				if (GAMEDATA.P_Data[pointNum].Card.Type == 23 || GAMEDATA.P_Data[pointNum].Card.Type == 24)
				{
					for (int j = 0; j < 4; j++)
					{
						int nextPoint = MD.GetInt(DDT.POINT, pointNum, 2 + j);
						if (nextPoint != -1 && GAMEDATA.P_Data[nextPoint].Syozoku != CL8G.PlayerSyozoku && GAMEDATA.P_Data[nextPoint].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
						{
							bool isNew = true;
							for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
							{
								if (CL8G.E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[nextPoint].Syozoku)
								{
									isNew = false;
									break;
								}
							}
							if (isNew)
							{
								CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[nextPoint].Syozoku);
							}
						}
					}
				}
				// This check runs for every player point, whatever its card. A non-player
				// neighbour holding a type 23 or 24 card adds its own Syozoku. There is no
				// DOKURITU_SEIRYOKU test here, so an independent neighbour with such a card adds
				// that value.
				for (int j = 0; j < 4; j++)
				{
					int nextPoint = MD.GetInt(DDT.POINT, pointNum, 2 + j);
					if (nextPoint != -1)
					{
						bool isNew2 = true;
						if (GAMEDATA.P_Data[nextPoint].Syozoku != CL8G.PlayerSyozoku && (GAMEDATA.P_Data[nextPoint].Card.Type == 23 || GAMEDATA.P_Data[nextPoint].Card.Type == 24))
						{
							for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
							{
								if (CL8G.E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[nextPoint].Syozoku)
								{
									isNew2 = false;
									break;
								}
							}
							if (isNew2)
							{
								CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[nextPoint].Syozoku);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Applies CL8G.E_Data.B_Result, which BattleCalc must have just filled for the same two
		/// points; seiryoku is the attacking faction. SYUNSOKU is used up here: that attacker
		/// returns to NORMAL and may act again, while any other attacker ends its turn.
		/// </summary>
		public static void BattleResultSet(int seiryoku, int ordernum, PointData base_po, PointData to_po)
		{
			base_po.IsAttackArea = true;
			base_po.WaitTimer_ForAttackWaku = 0.75f;
			if (base_po.Card.Status == CardInfo.UnitStatus.SYUNSOKU)
			{
				base_po.Card.Status = CardInfo.UnitStatus.NORMAL;
				CL7G.MojiController.DeleteMoji(base_po.PointNum);
				base_po.Card.IsTurnEnd = false;
			}
			else
			{
				base_po.Card.IsTurnEnd = true;
			}
			// HP and Diffence come straight from the stored result. A unit left at 0 HP is
			// removed, and its owner's CurNumUnitSetted for that card entry drops by one. For the
			// defender the owner comes from to_po.Syozoku, so these steps must run before the
			// capture below changes it.
			base_po.Card.HP = CL8G.E_Data.B_Result.BaseArea_CardHP;
			to_po.Diffence = CL8G.E_Data.B_Result.ToArea_Diffence;
			if (base_po.Card.Type != ConstParam.UNIT_NO && base_po.Card.HP == 0)
			{
				GAMEDATA.S_Data[seiryoku].C_Data[base_po.Card.BaseCardListNum].CurNumUnitSetted--;
				base_po.Card.ToNoUnit();
				base_po.Card.Status = CardInfo.UnitStatus.NORMAL;
				CL7G.MojiController.DeleteMoji(base_po.PointNum);
			}
			to_po.Card.HP = CL8G.E_Data.B_Result.ToArea_CardHP;
			if (to_po.Card.Type != ConstParam.UNIT_NO && to_po.Card.HP == 0)
			{
				GAMEDATA.S_Data[to_po.Syozoku].C_Data[to_po.Card.BaseCardListNum].CurNumUnitSetted--;
				to_po.Card.ToNoUnit();
				to_po.Card.Status = CardInfo.UnitStatus.NORMAL;
				CL7G.MojiController.DeleteMoji(to_po.PointNum);
			}
			// On capture the point moves from its old owner's PointNum to seiryoku's, the
			// attacking card is copied onto it and base_po is emptied. base_po's BeforeHP and
			// BeforeCardType come from the copied card before base_po.Card is cleared.
			if (CL8G.E_Data.B_Result.IsAreaChange)
			{
				GAMEDATA.S_Data[to_po.Syozoku].PointNum.Remove(to_po.PointNum);
				GAMEDATA.S_Data[seiryoku].PointNum.Add(to_po.PointNum);
				to_po.Syozoku = seiryoku;
				to_po.Card.SetData(base_po.Card);
				to_po.WaitTimer = 0.75f;
				to_po.BeforeCardType = ConstParam.UNIT_NO;
				base_po.WaitTimer = 0.75f;
				base_po.BeforeHP = to_po.Card.HP;
				base_po.BeforeCardType = to_po.Card.Type;
				base_po.Card.ToNoUnit();
			}
			// Both points get effects in every case. The extra attack effect appears only when a
			// non-player faction attacked.
			base_po.Effect.SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage);
			to_po.Effect.SetData(CL8G.E_Data.B_Result.ToArea_DiffenceDown, CL8G.E_Data.B_Result.ToArea_CardDamage);
			if (seiryoku != CL8G.PlayerSyozoku)
			{
				to_po.Effect.SetAttackEffect();
			}
		}
		
		/// <summary>
		/// Moves a card by copying it to to_ponum and then emptying from_ponum, so the copy must
		/// come first. A moved SYUNSOKU card loses that status and keeps IsTurnEnd as copied; any
		/// other card ends its turn.
		/// </summary>
		public static void MoveSet(int from_ponum, int to_ponum)
		{
			GAMEDATA.P_Data[to_ponum].Card.SetData(GAMEDATA.P_Data[from_ponum].Card);
			if (GAMEDATA.P_Data[to_ponum].Card.Status == CardInfo.UnitStatus.SYUNSOKU)
			{
				GAMEDATA.P_Data[to_ponum].Card.Status = CardInfo.UnitStatus.NORMAL;
			}
			else
			{
				GAMEDATA.P_Data[to_ponum].Card.IsTurnEnd = true;
			}
			GAMEDATA.P_Data[from_ponum].Card.ToNoUnit();
		}
		
		/// <summary>
		/// Raises Time on each faction card whose SetLevel is not 0, capping it at 100. Type 23
		/// gains 3, type 24 gains 5, a card whose NAISEI_TYPE entry is not -1 gains 30, and any
		/// other card gains 15 plus Hosei. Types 23 and 24 are tested first, so their NAISEI_TYPE
		/// does not matter. Example: Hosei 5 with Time 90 gives 110, capped to 100.
		/// </summary>
		public static void CalcSyuunyuu(int s_num)
		{
			CardInfo[] cards = GAMEDATA.S_Data[s_num].C_Data;
			for (int i = 0; i < cards.Length; i++)
			{
				if (cards[i].SetLevel != 0)
				{
					if (cards[i].Type == 23)
					{
						cards[i].Time += 3;
					}
					else if (cards[i].Type == 24)
					{
						cards[i].Time += 5;
					}
					else if (MD.GetInt(DDT.UNIT, cards[i].Type, (int)DUNIT.NAISEI_TYPE) != -1)
					{
						cards[i].Time += 30;
					}
					else
					{
						cards[i].Time += 15 + cards[i].Hosei;
					}
					if (cards[i].Time > 100)
					{
						cards[i].Time = 100;
					}
				}
			}
		}

		/// <summary>
		/// Spreads the effect of the card on po_num into the ForExpCalc fields that NaiseiResultSet
		/// later reads. NAISEI_TYPE picks the kind of gain and NAISEI_HANI its reach. Reach 0 is
		/// the point alone, reach 1 adds neighbours owned by s_num, and any other value also adds
		/// every other s_num point with the same SYOZOKU_AREA. An empty point changes nothing.
		/// </summary>
		public static void NaiseiUnitCalc(int s_num, int po_num)
		{
			float total = 0f;
			float totalgijyutu = 0f;
			PointData po = GAMEDATA.P_Data[po_num];
			int range = MD.GetInt(DDT.UNIT, po.Card.Type, (int)DUNIT.NAISEI_HANI);
			int neighbor = -1;
			if (po.Card.Type != ConstParam.UNIT_NO)
			{
				// rate = 0.75 + 0.35 × SetLevel, so SetLevel 1 gives 1.1 and SetLevel 2 gives
				// 1.45. Hatten gains are truncated to int: 4 × 1.1 = 4.4 adds 4, and 8 × 1.45 =
				// 11.6 adds 11.
				float rate = 1f * (0.75f + 0.35f * (float)po.Card.SetLevel);
				switch (MD.GetInt(DDT.UNIT, po.Card.Type, (int)DUNIT.NAISEI_TYPE))
				{
					case 1:
					{
						if (range == 0)
						{
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(4f * rate);
							GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 0.5f * rate;
							totalgijyutu = 0.5f * rate;
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 3;
						}
						else if (range == 1)
						{
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(4f * rate);
							GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 0.2f * rate;
							totalgijyutu = 0.2f * rate;
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 3;
							int k = 0;
							while (k < 4)
							{
								neighbor = MD.GetInt(DDT.POINT, po_num, 2 + k);
								if (neighbor == -1 || (float)GAMEDATA.P_Data[neighbor].Syozoku != s_num)
								{
									k++;
									continue;
								}
								GAMEDATA.P_Data[neighbor].Hatten_ForExpCalc += (int)(3f * rate);
								GAMEDATA.P_Data[neighbor].Gijyutu_ForExpCalc += 0.1f * rate;
								totalgijyutu += GAMEDATA.P_Data[neighbor].Gijyutu_ForExpCalc;
								GAMEDATA.P_Data[neighbor].Diffence_ForExpCalc += 2;
								k++;
							}
						}
						else
						{
							// targets records the point and the neighbours already credited, so
							// the area pass does not credit them twice.
							List<int> targets = new List<int>();
							targets.Add(po_num);
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(4f * rate);
							GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 0.5f * rate;
							totalgijyutu = 0.5f * rate;
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 3;
							int k = 0;
							while (k < 4)
							{
								neighbor = MD.GetInt(DDT.POINT, po_num, 2 + k);
								if (neighbor == -1 || (float)GAMEDATA.P_Data[neighbor].Syozoku != s_num)
								{
									k++;
									continue;
								}
								targets.Add(neighbor);
								GAMEDATA.P_Data[neighbor].Hatten_ForExpCalc += (int)(3f * rate);
								GAMEDATA.P_Data[neighbor].Gijyutu_ForExpCalc += 0.2f * rate;
								totalgijyutu += GAMEDATA.P_Data[neighbor].Gijyutu_ForExpCalc;
								GAMEDATA.P_Data[neighbor].Diffence_ForExpCalc += 2;
								k++;
							}
							MD.GetInt(DDT.POINT, po_num, (int)DPOINT.SYOZOKU_AREA);
							for (int i = 0; i < ConstParam.POINTNUM; i++)
							{
								if ((float)GAMEDATA.P_Data[i].Syozoku != s_num || MD.GetInt(DDT.POINT, i, (int)DPOINT.SYOZOKU_AREA) != MD.GetInt(DDT.POINT, po_num, (int)DPOINT.SYOZOKU_AREA))
								{
									continue;
								}
								bool isNew = true;
								for (int j = 0; j < targets.Count; j++)
								{
									if (i == targets[j])
									{
										isNew = false;
										break;
									}
								}
								if (isNew)
								{
									GAMEDATA.P_Data[i].Hatten_ForExpCalc += (int)(3f * rate);
									GAMEDATA.P_Data[i].Gijyutu_ForExpCalc += 0.1f * rate;
									totalgijyutu += 0.1f * rate;
									GAMEDATA.P_Data[i].Diffence_ForExpCalc += 2;
								}
							}
						}
						break;
					}
					// Type 2 raises only Hatten and Diffence. Hatten gains 8 × rate on the point,
					// 6 × rate on owned neighbours and 5 × rate on the rest of the area.
					case 2:
						if (range == 0)
						{
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(8f * rate);
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 5;
						}
						else if (range == 1)
						{
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(8f * rate);
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 5;
							for (int k = 0; k < 4; k++)
							{
								neighbor = MD.GetInt(DDT.POINT, po_num, 2 + k);
								if (neighbor != -1 && (float)GAMEDATA.P_Data[neighbor].Syozoku == s_num)
								{
									GAMEDATA.P_Data[neighbor].Hatten_ForExpCalc += (int)(6f * rate);
									GAMEDATA.P_Data[neighbor].Diffence_ForExpCalc += 3;
								}
							}
						}
						else
						{
							List<int> targets2 = new List<int>();
							targets2.Add(po_num);
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(8f * rate);
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 5;
							for (int k = 0; k < 4; k++)
							{
								neighbor = MD.GetInt(DDT.POINT, po_num, 2 + k);
								if (neighbor != -1 && (float)GAMEDATA.P_Data[neighbor].Syozoku == s_num)
								{
									targets2.Add(neighbor);
									GAMEDATA.P_Data[neighbor].Hatten_ForExpCalc += (int)(6f * rate);
									GAMEDATA.P_Data[neighbor].Diffence_ForExpCalc += 3;
								}
							}
							MD.GetInt(DDT.POINT, po_num, (int)DPOINT.SYOZOKU_AREA);
							for (int l = 0; l < ConstParam.POINTNUM; l++)
							{
								if ((float)GAMEDATA.P_Data[l].Syozoku != s_num || MD.GetInt(DDT.POINT, l, (int)DPOINT.SYOZOKU_AREA) != MD.GetInt(DDT.POINT, po_num, (int)DPOINT.SYOZOKU_AREA))
								{
									continue;
								}
								bool isNew2 = true;
								for (int j = 0; j < targets2.Count; j++)
								{
									if (l == targets2[j])
									{
										isNew2 = false;
										break;
									}
								}
								if (isNew2)
								{
									GAMEDATA.P_Data[l].Hatten_ForExpCalc += (int)(5f * rate);
									GAMEDATA.P_Data[l].Diffence_ForExpCalc += 3;
								}
							}
						}
						break;
					// Type 3 raises only Gijyutu and Diffence. Each owned neighbour raises
					// po_num's own fields, not its own. At the widest reach the other area points
					// are credited directly with 0.2 × rate and 1. Example at reach 1 with rate
					// 1.1 and two owned neighbours: Gijyutu 1.1 + 2 × 0.33 = 1.76, Diffence 1 + 2
					// = 3.
					case 3:
						if (range == 0)
						{
							GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 1f * rate;
							total = 1f * rate;
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 2;
						}
						else if (range == 1)
						{
							GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 1f * rate;
							total = 1f * rate;
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc++;
							for (int k = 0; k < 4; k++)
							{
								neighbor = MD.GetInt(DDT.POINT, po_num, 2 + k);
								if (neighbor != -1 && (float)GAMEDATA.P_Data[neighbor].Syozoku == s_num)
								{
									GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 0.3f * rate;
									total += 0.3f * rate;
									GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 1;
								}
							}
						}
						else
						{
							List<int> targets3 = new List<int>();
							targets3.Add(po_num);
							GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 1f * rate;
							total = 1f * rate;
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 2;
							for (int k = 0; k < 4; k++)
							{
								neighbor = MD.GetInt(DDT.POINT, po_num, 2 + k);
								if (neighbor != -1 && (float)GAMEDATA.P_Data[neighbor].Syozoku == s_num)
								{
									targets3.Add(neighbor);
									GAMEDATA.P_Data[po_num].Gijyutu_ForExpCalc += 0.3f * rate;
									total += 0.3f * rate;
									GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 1;
								}
							}
							MD.GetInt(DDT.POINT, po_num, (int)DPOINT.SYOZOKU_AREA);
							for (int l = 0; l < ConstParam.POINTNUM; l++)
							{
								if ((float)GAMEDATA.P_Data[l].Syozoku != s_num || MD.GetInt(DDT.POINT, l, (int)DPOINT.SYOZOKU_AREA) != MD.GetInt(DDT.POINT, po_num, (int)DPOINT.SYOZOKU_AREA))
								{
									continue;
								}
								bool isNew3 = true;
								for (int j = 0; j < targets3.Count; j++)
								{
									if (l == targets3[j])
									{
										isNew3 = false;
										break;
									}
								}
								if (isNew3)
								{
									GAMEDATA.P_Data[l].Gijyutu_ForExpCalc += 0.2f * rate;
									total += 0.2f * rate;
									GAMEDATA.P_Data[l].Diffence_ForExpCalc++;
								}
							}
						}
						break;
					// Cards whose NAISEI_TYPE matches no case get a fixed bonus only for types 3
					// and 4; any other card changes nothing.
					default:
						if (po.Card.Type == 3)
						{
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(5f * rate);
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 3;
						}
						else if (po.Card.Type == 4)
						{
							GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(5f * rate);
							GAMEDATA.P_Data[po_num].Diffence_ForExpCalc += 3;
						}
						break;
				}
				// For the player only, the Gijyutu gains are also summed into E_Data: totalgijyutu
				// from type 1 into GijyutuUp_Mati, and total from type 3 into GijyutuUp_Gijyutu.
				if (s_num == CL8G.PlayerSyozoku)
				{
					CL8G.E_Data.GijyutuUp_Mati += totalgijyutu;
					CL8G.E_Data.GijyutuUp_Gijyutu += total;
				}
			}
		}
		
		/// <summary>
		/// Turns the point's ForExpCalc values into Diffence, Hatten and faction Gijyutu. Diffence
		/// rises one level per 6 experience and Hatten one per 10, with the remainder carried over.
		/// Each is then clamped to its maximum with experience cleared. Example:
		/// Diffence_ForExpCalc 5 with Diffence_Exp 3 gives 3 + 7 = 10, one level and 4 carried.
		/// </summary>
		public static void NaiseiResultSet(int s_num, int po_num)
		{
			PointData po = GAMEDATA.P_Data[po_num];
			// A point already at Diffence_Max gains no Diffence experience. With no credit and no
			// card, the point still gains 1 per call.
			if (po.Diffence != po.Diffence_Max)
			{
				if (po.Diffence_ForExpCalc != 0)
				{
					po.Diffence_Exp += po.Diffence_ForExpCalc + 2;
				}
				else if (po.Card.Type != ConstParam.UNIT_NO)
				{
					po.Diffence_ForExpCalc += 2;
				}
				else
				{
					po.Diffence_Exp++;
				}
				while (po.Diffence_Exp >= 6)
				{
					po.Diffence++;
					po.Diffence_Exp -= 6;
				}
			}
			if (po.Diffence >= po.Diffence_Max)
			{
				po.Diffence = po.Diffence_Max;
				po.Diffence_Exp = 0;
			}
			// Development is clamped to its maximum, even when several levels are gained at once.
			if (po.Hatten != po.Hatten_Max)
			{
				if (po.Hatten_ForExpCalc != 0)
				{
					// Example: Hatten_ForExpCalc 11 with Hatten_Exp 4 gives 4 + 12 = 16, one level
					// and 6 carried.
					po.Hatten_Exp += po.Hatten_ForExpCalc + 1;
				}
				else
				{
					po.Hatten_Exp++;
				}
				while (po.Hatten_Exp >= 10)
				{
					po.Hatten++;
					po.Hatten_Exp -= 10;
				}
			}
			if (po.Hatten >= po.Hatten_Max)
			{
				po.Hatten = po.Hatten_Max;
				po.Hatten_Exp = 0;
			}
			// Faction Gijyutu gains 0.1 × Hatten + 0.1 plus the point's Gijyutu credit, using
			// Hatten after the rise above, times 1.5 when GameLevel is 2. The player's
			// GijyutuUp_Point records only the Hatten part. Example: Hatten 3 with credit 0.5
			// gives 0.9, or 1.35 at GameLevel 2.
			if (s_num == CL8G.PlayerSyozoku)
			{
				CL8G.E_Data.GijyutuUp_Point += 0.1f * (float)po.Hatten + 0.1f;
			}
			if (CL8G.GameLevel != 2)
			{
				GAMEDATA.S_Data[s_num].Gijyutu += 0.1f * (float)po.Hatten + 0.1f + po.Gijyutu_ForExpCalc;
			}
			else
			{
				GAMEDATA.S_Data[s_num].Gijyutu += (0.1f * (float)po.Hatten + 0.1f + po.Gijyutu_ForExpCalc) * 1.5f;
			}
			// The Gijyutu credit is cleared here, so it counts once per call.
			po.Gijyutu_ForExpCalc = 0f;
			if (GAMEDATA.S_Data[s_num].Gijyutu > 999f)
			{
				GAMEDATA.S_Data[s_num].Gijyutu = 999f;
			}
		}

		/// <summary>
		/// Lists unit ids below UNIT_NO whose GIJYUTU requirement does not exceed the faction's
		/// Gijyutu. Units with NAISEI_TYPE -1 are kept when isbattle is true, and the rest when it
		/// is false, so the two lists never overlap.
		/// </summary>
		private static List<int> SetOkUnitTyuusyutu(int s_num, bool isbattle)
		{
			List<int> units = new List<int>();
			for (int i = 0; i < ConstParam.UNIT_NO; i++)
			{
				if (MD.GetInt(DDT.UNIT, i, (int)DUNIT.GIJYUTU) <= GAMEDATA.S_Data[s_num].Gijyutu)
				{
					int naiseiType = MD.GetInt(DDT.UNIT, i, (int)DUNIT.NAISEI_TYPE);
					if (naiseiType == -1)
					{
						if (isbattle)
						{
							units.Add(i);
						}
					}
					else if (!isbattle)
					{
						units.Add(i);
					}
				}
			}
			return units;
		}

		/// <summary>
		/// Returns 3 for every faction.
		/// </summary>
		private static int IsNewUnit(int s_num)
		{
			return 3;
		}
		
		/// <summary>
		/// Returns a random index among the faction's first CARD_MAX cards that have Gijyutu not
		/// above gijyutu and share the lowest SetLevel. A new minimum clears earlier candidates:
		/// SetLevels 2, 1, 1 give candidates 1 and 2. At least one card must qualify, or candidates
		/// is empty when indexed.
		/// </summary>
		private static int SearchLowLevelCard(int s_num, int isbattle, int gijyutu)
		{
			CardInfo[] cards = GAMEDATA.S_Data[s_num].C_Data;
			int minLevel = 10000;
			List<int> candidates = new List<int>();
			for (int i = 0; i < ConstParam.CARD_MAX; i++)
			{
				if (cards[i].SetLevel < minLevel && cards[i].Gijyutu <= gijyutu)
				{
					candidates.Clear();
					candidates.Add(i);
					minLevel = cards[i].SetLevel;
				}
				else if (cards[i].SetLevel == minLevel && cards[i].Gijyutu <= gijyutu)
				{
					candidates.Add(i);
				}
			}
			return candidates[JalvirixFunc.GetRandomNum(0, candidates.Count)];
		}

		/// <summary>
		/// Picks a random unit from card using KihonCardRate. Below 0.3 only units with ISKIHON 1
		/// are eligible, above 0.7 only those with ISKIHON 0, and in between the whole list. It
		/// returns UNIT_NO when the filter leaves nothing. Example: 2 ISKIHON cards among 10 filled
		/// give 0.2, so only ISKIHON units are offered.
		/// </summary>
		private static int ChoiseSetCard(int s_num, int isbattle, List<int> card, int gijyutu)
		{
			int result = ConstParam.UNIT_NO;
			List<int> candidates = new List<int>();
			float rate = KihonCardRate(s_num, isbattle);
			if (isbattle == 0)
			{
				int unit = ConstParam.UNIT_NO;
				if (rate < 0.3f)
				{
					for (int i = 0; i < card.Count; i++)
					{
						unit = card[i];
						if (MD.GetInt(DDT.UNIT, unit, (int)DUNIT.ISKIHON) == 1)
						{
							candidates.Add(unit);
						}
					}
				}
				else if (rate > 0.7f)
				{
					for (int i = 0; i < card.Count; i++)
					{
						unit = card[i];
						if (MD.GetInt(DDT.UNIT, unit, (int)DUNIT.ISKIHON) == 0)
						{
							candidates.Add(unit);
						}
					}
				}
				else
				{
					candidates = card;
				}
			}
			else
			{
				int unit = ConstParam.UNIT_NO;
				if (rate < 0.3f)
				{
					for (int i = 0; i < card.Count; i++)
					{
						unit = card[i];
						if (MD.GetInt(DDT.UNIT, unit, (int)DUNIT.ISKIHON) == 1)
						{
							candidates.Add(unit);
						}
					}
				}
				else if (rate > 0.7f)
				{
					for (int i = 0; i < card.Count; i++)
					{
						unit = card[i];
						if (MD.GetInt(DDT.UNIT, unit, (int)DUNIT.ISKIHON) == 0)
						{
							candidates.Add(unit);
						}
					}
				}
				else
				{
					candidates = card;
				}
			}
			if (candidates.Count == 0)
			{
				return ConstParam.UNIT_NO;
			}
			result = candidates[JalvirixFunc.GetRandomNum(0, candidates.Count)];
			return result;
		}

		/// <summary>
		/// Gives the share of the faction's filled cards (Type not UNIT_NO) whose ISKIHON entry is
		/// 1. With CARD_MAX / 3 or fewer cards filled it returns 0.5, which ChoiseSetCard treats as
		/// the middle band. This also keeps count from being 0 in the division.
		/// </summary>
		private static float KihonCardRate(int s_num, int isbattle)
		{
			int count = 0;
			int kihonCount = 0;
			CardInfo[] cards = GAMEDATA.S_Data[s_num].C_Data;
			for (int i = 0; i < ConstParam.CARD_MAX; i++)
			{
				int type = cards[i].Type;
				if (type != ConstParam.UNIT_NO)
				{
					count++;
					if (isbattle == 0)
					{
						if (MD.GetInt(DDT.UNIT, type, (int)DUNIT.ISKIHON) == 1)
						{
							kihonCount++;
						}
					}
					else if (MD.GetInt(DDT.UNIT, type, (int)DUNIT.ISKIHON) == 1)
					{
						kihonCount++;
					}
				}
			}
			if (count <= ConstParam.CARD_MAX / 3)
			{
				return 0.5f;
			}
			return (float)kihonCount / (float)count;
		}
		/// <summary>
		/// Integer mean of the map coordinates in columns 0 and 1; a faction with no points gives
		/// (0, 0).
		/// </summary>
		public static Point GetSeiryokuCenter(int s_num)
        {
            Point point = Point.Empty;
            for (int j = 0; j < GAMEDATA.S_Data[s_num].PointNum.Count; j++)
            {
                point.X += MD.GetInt(DDT.POINT, GAMEDATA.S_Data[s_num].PointNum[j], (int)DPOINT.X);
                point.Y += MD.GetInt(DDT.POINT, GAMEDATA.S_Data[s_num].PointNum[j], (int)DPOINT.Y);
            }
            if (GAMEDATA.S_Data[s_num].PointNum.Count == 0)
            {
                return point;
            }
            // Integer division truncates: X values 10 and 11 average to 10.
            point.X /= GAMEDATA.S_Data[s_num].PointNum.Count;
            point.Y /= GAMEDATA.S_Data[s_num].PointNum.Count;
            return point;
        }
	}
}
