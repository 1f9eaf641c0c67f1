using System;
using System.IO;
using System.Text;
using Jalvirix;

namespace RendaVia
{
	//###########################################################
	//■セーブ・ロード
	//###########################################################
	/// <summary>
	/// Four slot files save/0.sav to save/3.sav (Shift_JIS). A first line of "-1" marks an empty
	/// slot; LoadData starts a new game from the data file for it.
	/// </summary>
	public class SaveLoad
	{
		static System.IO.StreamReader SR;
		static System.IO.StreamWriter SW;

		// スロットの数
		public const int SLOTNUM = 4;

		/// <summary>
		/// Builds the four slot labels; CL7SaveAndLoad compares an empty slot's label with
		/// "Data{n}： New Game". A missing slot file is created empty. GAMEDATA is not touched.
		/// </summary>
		public static String[] GetSaveDataList()
		{
			String[] SAVEDATANAME = new String[SLOTNUM];

			for (int i = 0; i < SLOTNUM; i++)
			{
				if (!File.Exists("save/" + i.ToString() + ".sav"))
				{
					SaveInitData(i);
				}

				SR = new System.IO.StreamReader("save/" + i.ToString() + ".sav", System.Text.Encoding.GetEncoding("shift_jis"));
				String buf = SR.ReadLine();

				if (buf == "-1")
				{
					//データが見つからない
					SAVEDATANAME[i] = "Data" + (i + 1).ToString() + "： New Game";
				}
				else
				{
					// The second line of a saved slot is the date label written by SaveData.
					SAVEDATANAME[i] = "Data" + (i + 1).ToString() + "： " + SR.ReadLine();
				}

				SR.Close();
				SR.Dispose();
			}

			return SAVEDATANAME;
		}

		//スロットを空にする(次のロードで新規ゲーム)
		public static void SaveInitData(int datanum)
		{
			SW = new System.IO.StreamWriter("save/" + datanum.ToString() + ".sav", false, System.Text.Encoding.GetEncoding("shift_jis"));
			SW.WriteLine("-1");
			SW.Close();
			SW.Dispose();
		}

		//ゲームのデータを保存する
		public static void SaveData(int datanum)
		{
			SW = new System.IO.StreamWriter("save/" + datanum.ToString() + ".sav", false, System.Text.Encoding.GetEncoding("shift_jis"));

			SW.WriteLine(GAMEDATA.PlayerSyozoku.ToString());		//プレイヤーの所属国

			//現在の日付
			DateTime now = DateTime.Now;
			string m = "";
			string d = "";
			string h = "";
			string min = now.Minute.ToString();
			if (now.Month < 10) m = " ";
			if (now.Day < 10) d = " ";
			if (now.Hour < 10) h = " ";
			if (now.Minute < 10) min = "0" + now.Minute.ToString();
			SW.WriteLine(m + now.Month + "/" + d + now.Day + " " + h + now.Hour + ":" + min + " " + MD.GetName(DDT.SEIRYOKU, GAMEDATA.PlayerSyozoku));

			SW.WriteLine(GAMEDATA.Turn.ToString());			//現在のターン数
			SW.WriteLine(GAMEDATA.UnitAttack.ToString());
			SW.WriteLine(GAMEDATA.UnitAttacked.ToString());

			//イベント
			for (int e = 0; e < GAMEDATA.IsEventEnd.Length; e++)
			{
				SW.WriteLine(GAMEDATA.IsEventEnd[e] ? "1" : "0");
			}

			//ユニット雇用状態
			for (int u = 0; u < MD.GetDataNum(DDT.UNIT); u++)
			{
				SW.WriteLine(GAMEDATA.IsUnitKoyou[u].ToString());
			}

			// Saving is reached only from the player's own turn, so the placement flag is all of
			// the turn state that needs keeping.
			SW.WriteLine(GAMEDATA.T_Data.IsUnitSet ? "1" : "0");

			//勢力ごとに記述
			SW.WriteLine("SEIRYOKU");
			for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
			{
				SeiryokuData s_data = GAMEDATA.S_Data[i];
				SW.WriteLine(s_data.Sisan.ToString());
				SW.WriteLine(s_data.SisanPerTurn.ToString());
				SW.WriteLine(s_data.GetPointPerTurn.ToString());
				SW.WriteLine(s_data.MaxPointNum.ToString());
				SW.WriteLine(s_data.CurGetPoint.ToString());

				for (int u = 0; u < MD.GetDataNum(DDT.UNIT); u++)
				{
					SW.WriteLine(s_data.UnitGetPoint[u].ToString());
					SW.WriteLine(s_data.UnitLevel[u].ToString());
					SW.WriteLine(s_data.UnitExp[u].ToString());
				}

				//カード情報記入
				for (int s1 = 0; s1 < ConstParam.CARD_MAX; s1++)
				{
					SW.WriteLine("CARD");
					WriteCard(s_data.C_Data[s1]);
				}
			}

			SW.WriteLine("POINT");
			for (int loop = 0; loop < ConstParam.POINTNUM; loop++)
			{
				PointData p_data = GAMEDATA.P_Data[loop];
				SW.WriteLine(p_data.Syozoku.ToString());			//所属国
				SW.WriteLine(p_data.Hatten.ToString());				//発展値
				SW.WriteLine(p_data.Hatten_Exp.ToString());			//発展値経験値
				SW.WriteLine(p_data.Diffence.ToString());			//防衛値
				SW.WriteLine(p_data.NextUnitKoyouTurn.ToString());	//独立勢力の次の雇用まで

				SW.WriteLine("P_CARD");
				WriteCard(p_data.Card);
				SW.WriteLine(p_data.Card.IsTurnEnd ? "1" : "0");	//ターンが終了しているか
			}

			SW.Close();
			SW.Dispose();
		}//ファンクションセーブデータ終わり

		// One card in the order ReadCard reads it back; Type and Status are stored as integers.
		private static void WriteCard(CardInfo card)
		{
			SW.WriteLine(((int)card.Type).ToString());
			SW.WriteLine(card.HP_Max.ToString());
			SW.WriteLine(card.HP.ToString());
			SW.WriteLine(card.Attack.ToString());
			SW.WriteLine(card.Deffence.ToString());
			SW.WriteLine(card.Heal.ToString());
			SW.WriteLine(card.Kaitaku.ToString());
			SW.WriteLine(card.Bougai.ToString());
			SW.WriteLine(card.Kyousyuu.ToString());
			SW.WriteLine(card.Break.ToString());
			SW.WriteLine(card.Aggressive.ToString());
			SW.WriteLine(card.Cost.ToString());
			SW.WriteLine(((int)card.Status).ToString());
		}

		// Reads a card as saved; the faction bonus is already in the saved values.
		private static void ReadCard(CardInfo card, int seiryoku)
		{
			CARDTYPE type = (CARDTYPE)Int32.Parse(SR.ReadLine());
			int maxhp = Int32.Parse(SR.ReadLine());
			int hp = Int32.Parse(SR.ReadLine());
			int attack = Int32.Parse(SR.ReadLine());
			int deffence = Int32.Parse(SR.ReadLine());
			int heal = Int32.Parse(SR.ReadLine());
			int kaitaku = Int32.Parse(SR.ReadLine());
			int bougai = Int32.Parse(SR.ReadLine());
			int kyousyuu = Int32.Parse(SR.ReadLine());
			int hakai = Int32.Parse(SR.ReadLine());
			int aggressive = Int32.Parse(SR.ReadLine());
			int cost = Int32.Parse(SR.ReadLine());
			card.SetData(type, maxhp, hp, attack, deffence, heal, kaitaku, bougai, kyousyuu, hakai, aggressive, cost, seiryoku, true);
			card.Status = (CardInfo.UnitStatus)Int32.Parse(SR.ReadLine());
			card.BonusCalc();
		}

		//保存したデータの読み込み(空のスロットなら新規ゲーム)
		public static void LoadData(int datanum)
		{
			SR = new System.IO.StreamReader("save/" + datanum.ToString() + ".sav", System.Text.Encoding.GetEncoding("shift_jis"));

			//プレイヤーの所属国読み込み
			int num = Int32.Parse(SR.ReadLine());

			// Everything the turn reads starts from a clean state, then is filled from the data
			// file (new game) or the slot.
			GAMEDATA.Init();
			GAMEDATA.CurSelectPoint = -1;
			GAMEDATA.CurSelectedCardNum = -1;
			GAMEDATA.CurCardButtonStatus = -1;
			GAMEDATA.IsUnitDoubleSet = false;
			for (int p = 0; p < ConstParam.POINTNUM; p++)
			{
				CL7G.MojiController.DeleteMoji(p);
				CL7G.SuujiController.DeleteTargetSuuji(p);
			}

			GAMEDATA.PlayerSyozoku = num;
			GAMEDATA.IsEventEnd = new bool[MD.GetDataNum(DDT.EVENT)];

			if (num == -1)
			{
				//新規ゲーム
				GAMEDATA.Turn = 1;
				GAMEDATA.UnitAttack = 0;
				GAMEDATA.UnitAttacked = 0;

				// Start owners come from faction fields 0 to 4 (-1 = none); points nobody lists stay
				// with the independent faction.
				for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
				{
					for (int k = (int)DSEIRYOKU.INITPOINTNUM_1; k <= (int)DSEIRYOKU.INITPOINTNUM_5; k++)
					{
						int p = MD.GetInt(DDT.SEIRYOKU, s, k);
						if (p != -1) GAMEDATA.P_Data[p].Syozoku = s;
					}

					GAMEDATA.S_Data[s].Sisan = MD.GetInt(DDT.SEIRYOKU, s, (int)DSEIRYOKU.SISAN);

					// The basic line (types 0 to 2) is usable from the start, as in the sibling
					// game.
					for (int u = 0; u < 3; u++)
					{
						GAMEDATA.S_Data[s].UnitLevel[u] = 1;
					}

					// Every faction but the independent starts with two foot soldier cards.
					if (s != ConstParam.DOKURITU_SEIRYOKU_NUM)
					{
						GAMEDATA.S_Data[s].C_Data[0].SetData(CARDTYPE.HOHEI);
						GAMEDATA.S_Data[s].C_Data[1].SetData(CARDTYPE.HOHEI);
					}
				}

				for (int p = 0; p < ConstParam.POINTNUM; p++)
				{
					GAMEDATA.P_Data[p].Hatten = MD.GetInt(DDT.POINT, p, (int)DPOINT.HATTEN_INIT);
					GAMEDATA.P_Data[p].Diffence = GAMEDATA.P_Data[p].Diffence_Max;

					// Point field 9 holds an optional start garrison (-1 = none).
					int unit = MD.GetInt(DDT.POINT, p, (int)DPOINT.UNIT);
					if (unit != -1) GAMEDATA.P_Data[p].Card.SetData((CARDTYPE)unit);
				}
			}
			else
			{
				//プレイヤーの勢力がなしでないのでマップのBGM
				Jalvirix.GV.VARIABLE.MControl.SetDataAndPlay("data/sound/irishnokaze.mp3", true);

				// Skips the date label.
				SR.ReadLine();

				GAMEDATA.Turn = Int32.Parse(SR.ReadLine());
				GAMEDATA.UnitAttack = Int32.Parse(SR.ReadLine());
				GAMEDATA.UnitAttacked = Int32.Parse(SR.ReadLine());

				for (int e = 0; e < GAMEDATA.IsEventEnd.Length; e++)
				{
					GAMEDATA.IsEventEnd[e] = (SR.ReadLine() == "1");
				}

				for (int u = 0; u < MD.GetDataNum(DDT.UNIT); u++)
				{
					GAMEDATA.IsUnitKoyou[u] = Int32.Parse(SR.ReadLine());
				}

				GAMEDATA.T_Data.IsUnitSet = (SR.ReadLine() == "1");

				// "SEIRYOKU"
				SR.ReadLine();
				for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
				{
					SeiryokuData s_data = GAMEDATA.S_Data[i];
					s_data.Sisan = Int32.Parse(SR.ReadLine());
					s_data.SisanPerTurn = Int32.Parse(SR.ReadLine());
					s_data.GetPointPerTurn = Int32.Parse(SR.ReadLine());
					s_data.MaxPointNum = Int32.Parse(SR.ReadLine());
					s_data.CurGetPoint = Int32.Parse(SR.ReadLine());

					for (int u = 0; u < MD.GetDataNum(DDT.UNIT); u++)
					{
						s_data.UnitGetPoint[u] = Int32.Parse(SR.ReadLine());
						s_data.UnitLevel[u] = Int32.Parse(SR.ReadLine());
						s_data.UnitExp[u] = Int32.Parse(SR.ReadLine());
					}

					for (int j = 0; j < ConstParam.CARD_MAX; j++)
					{
						// "CARD"
						SR.ReadLine();
						ReadCard(s_data.C_Data[j], i);
					}
				}

				// "POINT"
				SR.ReadLine();
				for (int loop = 0; loop < ConstParam.POINTNUM; loop++)
				{
					PointData p_data = GAMEDATA.P_Data[loop];
					p_data.Syozoku = Int32.Parse(SR.ReadLine());
					p_data.Hatten = Int32.Parse(SR.ReadLine());
					p_data.Hatten_Exp = Int32.Parse(SR.ReadLine());
					p_data.Diffence = Int32.Parse(SR.ReadLine());
					p_data.NextUnitKoyouTurn = Int32.Parse(SR.ReadLine());

					// "P_CARD"
					SR.ReadLine();
					ReadCard(p_data.Card, p_data.Syozoku);
					p_data.Card.IsTurnEnd = (SR.ReadLine() == "1");

					// The status marks are shown again for the loaded units.
					if (p_data.Card.Status == CardInfo.UnitStatus.KONRAN)
					{
						CL7G.MojiController.SetMoji(0, loop);
					}
					else if (p_data.Card.Status == CardInfo.UnitStatus.KYOUKOU)
					{
						CL7G.MojiController.SetMoji(1, loop);
					}
					else if (p_data.Card.Status == CardInfo.UnitStatus.SYUNSOKU)
					{
						CL7G.MojiController.SetMoji(2, loop);
					}
				}
			}

			// Each faction's point list is rebuilt from the owners in ascending point order.
			for (int p = 0; p < ConstParam.POINTNUM; p++)
			{
				GAMEDATA.S_Data[GAMEDATA.P_Data[p].Syozoku].PointNum.Add(p);
			}

			//プレイヤーの勢力の最初のポイントを中心に表示する
			if (GAMEDATA.PlayerSyozoku != -1 && GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum.Count != 0)
			{
				int first = GAMEDATA.S_Data[GAMEDATA.PlayerSyozoku].PointNum[0];
				GAMEDATA.MoveData.X = Math.Max(Math.Min(-GAMEDATA.P_Data[first].X + 320, 0), -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_WIDTH);
				GAMEDATA.MoveData.Y = Math.Max(Math.Min(-GAMEDATA.P_Data[first].Y + 240, 0), -ConstParam.MAP_SIZE_CONSTWH + ConstParam.SCREEN_HEIGHT);
			}

			SR.Close();
			SR.Dispose();
		}//ロードデータファンクション終わり
	}//クラス終わり
}//ネーム終了
