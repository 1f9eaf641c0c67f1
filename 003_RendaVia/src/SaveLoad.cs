/*
 * Reads and writes the numbered save slots under save/ as Shift-JIS text with one value per line.
 * SaveInitData builds a fresh slot from the master tables (MD) and data/obj/CardList.txt. SaveData
 * dumps the live GAMEDATA and CL8G state, and LoadData reads a slot back into those same objects.
 * The writers and the reader must list fields in exactly the same order, because nothing but
 * position ties a line to its field. Marker lines (EVENT, SEIRYOKU, UnitLevel, CARD, POINT,
 * P_CARD) are checked on load only by showing a message box, and reading then continues.
 * GetSaveDataList reads just the first two lines of each slot to label a slot menu.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
namespace RendaVia
{
	//###########################################################
	//■セーブ・ロード
	//###########################################################
	public class SaveLoad
	{
	    /// <summary>
	    /// Shared by every method; each call reassigns it and closes it before returning, so calls
	    /// must not overlap.
	    /// </summary>
	    static System.IO.StreamReader SR;
	    static System.IO.StreamWriter SW;

		/// <summary>
		/// Builds labels for slots 0 to 6 from each file's first line, the player faction, and its
		/// second line, the label SaveData writes. A first line of -1 means an empty slot.
		/// Numbering starts at 1, so slot 0 shows as Dt1.
		/// </summary>
		public static String[] GetSaveDataList()
		{

			String[] SAVEDATANAME = new String[7];

			for(int i=0;i<7;i++)
			{

			    SR = new System.IO.StreamReader( "save/" + i.ToString() + ".sav", System.Text.Encoding.GetEncoding("shift_jis"));
				String buf = SR.ReadLine();

				// Parsing throws if the first line is not an integer, and opening throws if the
				// slot file is absent, so all seven files must exist.
				int num = Int32.Parse(buf);
				if ( buf == "-1" )
				{
					//データが見つからない
					SAVEDATANAME[i] = "Dt" + (i+1).ToString() +  ": No Data";

				}
				else
				{
					SAVEDATANAME[i] = "Dt" + (i+1).ToString() +  ": " + SR.ReadLine();
				}

	      		SR.Close();
	      		SR.Dispose();
			}

			return SAVEDATANAME;

		}



		//新規ゲームの時の初期化処理
		public static void SaveInitData(int datanum )
		{
		    // The false argument truncates the slot, so any earlier save in it is replaced.
		    SW = new System.IO.StreamWriter( "save/" + datanum.ToString() + ".sav", false, System.Text.Encoding.GetEncoding("shift_jis") );

			StreamReader SR = new StreamReader("data/obj/CardList.txt",System.Text.Encoding.GetEncoding("shift_jis"));

			// Skips the header line; after it, each faction takes two lines, card names and card
			// numbers.
			SR.ReadLine();

			int num = 0;
			String buf ="";
			String[] CardList = null;
			String[] CardInfoList = null;

			// Player faction -1: GetSaveDataList shows the slot as No Data, and LoadData skips the
			// BGM and the map centering.
			SW.WriteLine("-1");

			// This second line is read back by nothing; LoadData skips it. The next two lines land
			// in LoadData's game level and turn fields.
			SW.WriteLine("10000");

			//勢力占有ポイント数　初期化
			SW.WriteLine("1");

			//勢力使用ポイント数
			SW.WriteLine("0");

			//ユニット雇用状態初期化
			int i;
			// One value per unit type, read back into GAMEDATA.IsUnitKoyou.
			for(i=0;i<MD.GetDataNum(DDT.UNIT);i++)
			{
				SW.WriteLine("-1");
			}


			SW.WriteLine("EVENT");
			//発生しているイベント情報初期化
			SW.WriteLine("-1");
			//イベントのタイマー
			float timer = 0.0f;
			// A float 0 prints as "0", which float.Parse accepts on load.
			SW.WriteLine(timer.ToString());

			//点問わず勢力ごとに記述
			SW.WriteLine("SEIRYOKU");

			for (int loop=0;loop<ConstParam.SEIRYOKUNUM;loop++)
			{
				buf = SR.ReadLine();
				// Both lists are indexed by num, which starts at 1 and steps by 2, so card k uses
				// column 1+2k for its name and rank and column 2+2k for its last value. Column 0
				// is never read.
				CardList = buf.Split(',');
				buf = SR.ReadLine();
				CardInfoList = buf.Split(',');

				num = 1;

				//資産初期設定
				int Sisan = MD.GetInt(DDT.SEIRYOKU,loop,(int)DSEIRYOKU.SISAN);
				SW.WriteLine(Sisan.ToString());

				//技術初期設定
				int Gijyutu = MD.GetInt(DDT.SEIRYOKU,loop,(int)DSEIRYOKU.GIJYUTU);
				SW.WriteLine(Gijyutu.ToString());

				//資産増加加算量
				int SisanPlus = 0;
				int TempPoint = 0;
				// Sums the initial development of the faction's first five placement columns,
				// skipping -1. Example: points with HATTEN_INIT 3 and 5 and three -1 entries give
				// 8, saved as SisanPerTurn.
				for(int r =0;r<5;r++)
				{
					TempPoint = MD.GetInt(DDT.SEIRYOKU,loop,r);

					if(TempPoint != -1)
					{
						SisanPlus += MD.GetInt(DDT.POINT,TempPoint,(int)DPOINT.HATTEN_INIT);
					}
				}
				SW.WriteLine(SisanPlus.ToString());

				//獲得ポイント
				SW.WriteLine("0");

				//部隊の数
				for(int tknum =0;tknum<MD.GetDataNum(DDT.UNIT);tknum++)
				{
					SW.WriteLine("0");
				}

				//ユニットレベル・経験値データ
				SW.WriteLine("UnitLevel");
				// Unit types 0 to 2 start at level 1 and all others at level 0. Each level is
				// followed by an experience line of 0, two lines per type.
				for(int level =0;level<MD.GetDataNum(DDT.UNIT);level++)
				{
					if ( level < 3 )
					{
						SW.WriteLine("1");
					}
					else
					{
						SW.WriteLine("0");
					}
					SW.WriteLine("0");
				}

				//カード
				CardInfo[,] CardData = new CardInfo[2,ConstParam.CARD_MAX];

				// Only row 0 of the array is filled and written.
				for(int CardCnt = 0;CardCnt<CardData.GetLength(1);CardCnt++)
				{
					CardData[0,CardCnt] = new CardInfo(0,0,0,0);

					int Type = -1;

				     	  // Maps a card name to its unit type index 0 to 25. An unknown name shows
				     	  // a message and leaves Type at -1, which is then passed to the MD
				     	  // lookups below.
				     	  switch(CardList[num])
						{
					    		case "歩兵":
				     				Type = 0;
				     				break;
					    		case "弓使い":
				    				Type = 1;
				     				break;
					    		case "魔術師":
				    				Type = 2;
				     				break;
					    		case "開拓民":
				    				Type = 3;
				     				break;
					    		case "屯田兵":
				    				Type = 4;
				     				break;
					    		case "僧兵":
				    				Type = 5;
				     				break;
					    		case "重装兵":
				    				Type = 6;
				     				break;
					    		case "工作員":
				    				Type = 7;
				     				break;
					    		case "幻術師":
				    				Type = 8;
				     				break;
					    		case "狙撃手":
				    				Type = 9;
				     				break;
					    		case "狩人":
				    				Type = 10;
				     				break;
					    		case "魔剣士":
				    				Type = 11;
				     				break;
					    		case "侍":
				    				Type = 12;
				     				break;
					    		case "忍者":
				    				Type = 13;
				     				break;
					    		case "町(単)":
				    				Type = 14;
				     				break;
					    		case "町(複)":
				    				Type = 15;
				     				break;
					    		case "町(全)":
				    				Type = 16;
				     				break;
					    		case "農地(単)":
				    				Type = 17;
				     				break;
					    		case "農地(複)":
				    				Type = 18;
				     				break;
					    		case "農地(全)":
				    				Type = 19;
				     				break;
					    		case "技術(単)":
				    				Type = 20;
				     				break;
					    		case "技術(複)":
				    				Type = 21;
				     				break;
					    		case "技術(全)":
				    				Type = 22;
				     				break;
					    		case "同盟":
				    				Type = 23;
				     				break;
					    		case "停戦":
				    				Type = 24;
				     				break;
					    		case "なし":
				    				Type = 25;
				     				break;

							default:
				   		    	      MessageBox.Show("登録されていないユニット名です：" + CardList[num]);
							      break;
						}

					int rank = int.Parse(CardInfoList[num]);

					// Rank 0 gives a time of 0; any other rank gives 100.
					int time = 100;
					// A rank of 0 sets time to 0; any other rank gives 100.
					if ( rank == 0 )
					{
						time = 0;
					}

					int HP = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.HP);
					int oldHP = HP;
					int Atk = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.ATTACK);
					int Def = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.DEFFENCE);
					// Integer division runs first. HP 250 with HEAL 4 gives 250/100*4 = 8, and any
					// HP under 100 gives 0.
					int Heal = HP / 100 * MD.GetInt(DDT.UNIT,Type,(int)DUNIT.HEAL);
					int Kaitaku = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.KAITAKU);
					int Bougai = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.BOUGAI);
					int Kyousyuu = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.KYOUSYUU);
					int Break = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.BREAK);
					int Cost = MD.GetInt(DDT.UNIT,Type,(int)DUNIT.COST);

					int level = 1;
					int exp = 0;

		               	// By position, in the order LoadData uses: HP becomes HP_Max and oldHP
		               	// becomes HP. The 3 goes to Aggressive, 0 to CurNumUnitSetted, CardCnt to
		               	// BaseCardListNum, rank to OldSetLevel, and the next column to Kyouka.
		               	CardData[0,CardCnt].SetData(Type,
         		                               HP,oldHP,Atk,Def,Heal,Kaitaku,
          	                          		Bougai,Kyousyuu,Break,3,
							Cost,level,exp,time,
							0,CardCnt,rank,int.Parse(CardInfoList[num+1]));

					num+=2;
				}//CardCntのためのループ終わり

				//カード情報記入
				for(int s1=0;s1<ConstParam.CARD_MAX;s1++)
				{
					// Marker line that LoadData checks before each card's 19 values.
					SW.WriteLine("CARD");				//これはゲームで使わないのであったほうがわかりやすい
					SW.WriteLine(CardData[0,s1].Type.ToString());
					SW.WriteLine(CardData[0,s1].HP_Max.ToString());
					SW.WriteLine(CardData[0,s1].HP.ToString());
					SW.WriteLine(CardData[0,s1].Attack.ToString());
					SW.WriteLine(CardData[0,s1].Deffence.ToString());
					SW.WriteLine(CardData[0,s1].Heal.ToString());
					SW.WriteLine(CardData[0,s1].Kaitaku.ToString());
					SW.WriteLine(CardData[0,s1].Bougai.ToString());
					SW.WriteLine(CardData[0,s1].Kyousyuu.ToString());
					SW.WriteLine(CardData[0,s1].Break.ToString());
					SW.WriteLine(CardData[0,s1].Aggressive.ToString());
					SW.WriteLine(CardData[0,s1].Cost.ToString());
					SW.WriteLine(CardData[0,s1].SetLevel.ToString());
					SW.WriteLine(CardData[0,s1].Exp.ToString());
					SW.WriteLine(CardData[0,s1].Time.ToString());
					SW.WriteLine(CardData[0,s1].CurNumUnitSetted.ToString());
					SW.WriteLine(CardData[0,s1].BaseCardListNum.ToString());
					// SetLevel is written a second time; this line is what LoadData reads as
					// OldSetLevel.
					SW.WriteLine(CardData[0,s1].SetLevel.ToString());
					SW.WriteLine(CardData[0,s1].Kyouka.ToString());
				}
			}

			SW.WriteLine("POINT");

			// Every point starts owned by DOKURITU_SEIRYOKU. Each faction then claims the points
			// in its placement columns before SISAN, all sixteen, not the five summed above. A
			// point listed by two factions goes to the later one.
			int[] pointSyozoku = new int[ConstParam.POINTNUM];

			for(int sz=0;sz<ConstParam.POINTNUM;sz++)
			{
				pointSyozoku[sz] = ConstParam.DOKURITU_SEIRYOKU;
			}

			for(int sz=0;sz<ConstParam.SEIRYOKUNUM;sz++)
			{
				int buf2 = 0;
				for(int pt=0;pt<(int)DSEIRYOKU.SISAN;pt++)
				{
					buf2 = MD.GetInt(DDT.SEIRYOKU,sz,pt);

					if ( buf2 != -1 )
					{
						pointSyozoku[buf2] = sz;
					}
				}
			}

			// Five lines per point: owner, initial development, its experience 0, initial defence,
			// and its experience 0.
			for (int loop=0; loop<ConstParam.POINTNUM; loop++)
			{
				//所属国
				SW.WriteLine(pointSyozoku[loop].ToString());

				//発展値
				SW.WriteLine(MD.GetInt(DDT.POINT,loop,(int)DPOINT.HATTEN_INIT) );

				//発展値経験値
				SW.WriteLine("0");

				//防衛値
				SW.WriteLine(MD.GetInt(DDT.POINT,loop,(int)DPOINT.DIFFENCE) );

				//防衛値経験値
				SW.WriteLine("0");

				// Each point then gets an empty card of 16 values, the same count LoadData reads
				// after this marker.
				SW.WriteLine("P_CARD");

				//ポイントのカード情報
				SW.WriteLine(ConstParam.UNIT_NO.ToString() ); 	//カードタイプ
				SW.WriteLine("0" ); 	//HP_MAX
				SW.WriteLine("0" ); 	//HP
				SW.WriteLine("0" ); 	//Attack
				SW.WriteLine("0" ); 	//Deffence
				SW.WriteLine("0" ); 	//回復速度
				SW.WriteLine("0" ); 	//開拓
				SW.WriteLine("0" ); 	//防害
				SW.WriteLine("0" ); 	//教宗
				SW.WriteLine("0" ); 	//破壊工作
				SW.WriteLine("0" ); 	//戦闘性
				SW.WriteLine("0" );		//状態
				// These two unlabeled zeros are read by LoadData as SetLevel and Exp.
				SW.WriteLine("0" );
				SW.WriteLine("0" );

				SW.WriteLine("-4" ); 	//戦術配置番号

				SW.WriteLine("0" );		//ターンが終了しているか
			}


			// Closes the reader of CardList.txt, the local one that hides the static field, then
			// the slot writer.
			SR.Close();
			SR.Dispose();

	      	SW.Close();
	      	SW.Dispose();
		}



		//ゲームのデータを保存する
		public static void SaveData(int datanum)
		{


	     	      // Overwrites the slot with the current game state, in the same layout
	     	      // SaveInitData produces.
	     	      SW = new System.IO.StreamWriter( "save/" + datanum.ToString() + ".sav", false, System.Text.Encoding.GetEncoding("shift_jis") );

			// First line: the player faction, which GetSaveDataList and LoadData both test against
			// -1.
			SW.WriteLine(CL8G.PlayerSyozoku.ToString() );					//プレイヤーの所属国指定

//ゲーム側の勢力データセーブは操作中のデータを保存するのでここではしない。
//基本設定の読み込みは新規ゲームのときに初期化される情報でいい。

			//現在の日付
			DateTime now = DateTime.Now;
			// Month, day and hour get a leading space when they are one digit and minutes get a
			// leading zero, which keeps labels aligned. Example: 3/5 at 9:07 on normal gives " 3/
			// 5  9:07(普)". mi stays empty.
			string m = "";
			string d = "";
			string h = "";
			string mi = "";

			if ( now.Month < 10 )
			{
				m = " ";
			}

			if ( now.Day < 10 )
			{
				d = " ";
			}

			if ( now.Hour < 10 )
			{
				h = " ";
			}

			string min = "";
			min = now.Minute.ToString();
			if ( now.Minute < 10 )
			{
				min = "0" + now.Minute.ToString();
			}

			string gamelevel = "";
			// Difficulty label: 0 is easy, 1 is normal, and any other value is hard.
			if ( CL8G.GameLevel == 0 )
			{
				gamelevel = "(易)";
			}
			else if( CL8G.GameLevel == 1 )
			{
				gamelevel = "(普)";
			}
			else
			{
				gamelevel = "(難)";
			}

			// Second line: the display label that GetSaveDataList shows and LoadData skips.
			SW.WriteLine( m  + now.Month + "/" + d + now.Day + " " + h + now.Hour + ":" + mi + min + gamelevel);

			// Third line: the numeric difficulty that LoadData restores.
			SW.WriteLine(CL8G.GameLevel.ToString());

			SW.WriteLine( GAMEDATA.Turn.ToString() );		//現在のターン数

       			for(int u=0;u<MD.GetDataNum(DDT.UNIT);u++)
       			{
				SW.WriteLine(GAMEDATA.IsUnitKoyou[u].ToString());
			}


			SW.WriteLine("EVENT");

			//発生しているイベントの番号
			SW.WriteLine(GAMEDATA.CurEventNum.ToString() );
			//イベントのタイマー
			SW.WriteLine(GAMEDATA.CurEventTime.ToString() );

			//点問わず勢力ごとに記述
			SW.WriteLine("SEIRYOKU");

			// Per faction: assets, technology, assets per turn, acquired points, one value per
			// unit type, then levels and cards.
			for(int i=0;i<ConstParam.SEIRYOKUNUM;i++)
			{

             			SW.WriteLine(GAMEDATA.S_Data[i].Sisan.ToString() );
				SW.WriteLine(GAMEDATA.S_Data[i].Gijyutu.ToString() );
				SW.WriteLine(GAMEDATA.S_Data[i].SisanPerTurn.ToString() );
				SW.WriteLine(GAMEDATA.S_Data[i].CurGetPoint.ToString() );

				for(int u=0;u<MD.GetDataNum(DDT.UNIT);u++)
				{
                				//byte型にしても１６ユニットのユニットタイプと
                				//対応しているマップが８個　となっているのでスタンダードとかで代用可能
					SW.WriteLine(GAMEDATA.S_Data[i].UnitGetPoint[u].ToString() );
				}


				// Two lines per unit type, level then experience, matching LoadData's loop.
				SW.WriteLine("UnitLevel");
				for(int l=0;l<MD.GetDataNum(DDT.UNIT);l++)
				{
					SW.WriteLine(GAMEDATA.S_Data[i].UnitLevel[l].ToString() );
					SW.WriteLine(GAMEDATA.S_Data[i].UnitExp[l].ToString() );
				}

				//カード情報記入
				for(int s1=0;s1<ConstParam.CARD_MAX;s1++)
				{
					SW.WriteLine("CARD");
					// 19 values per card; their order must match the SetData call in LoadData.
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Type.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].HP_Max.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].HP.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Attack.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Deffence.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Heal.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Kaitaku.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Bougai.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Kyousyuu.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Break.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Aggressive.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Cost.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].SetLevel.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Exp.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Time.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].CurNumUnitSetted.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].BaseCardListNum.ToString());
					// SetLevel again, in the position LoadData reads as OldSetLevel.
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].SetLevel.ToString());
					SW.WriteLine(GAMEDATA.S_Data[i].C_Data[s1].Kyouka.ToString());
				}
			}

			SW.WriteLine("POINT");

			for (int loop=0; loop<ConstParam.POINTNUM; loop++)
			{
            			// Owner first; LoadData uses it straight away as an index to rebuild each
            			// faction's point list.
            			SW.WriteLine(GAMEDATA.P_Data[loop].Syozoku.ToString() ); 		//所属国
            			SW.WriteLine(GAMEDATA.P_Data[loop].Hatten.ToString() ); 		//発展値
				SW.WriteLine(GAMEDATA.P_Data[loop].Hatten_Exp.ToString() ); 	//発展値経験値

				SW.WriteLine(GAMEDATA.P_Data[loop].Diffence.ToString() ); 	//防衛値
				SW.WriteLine(GAMEDATA.P_Data[loop].Diffence_Exp.ToString() ); //防衛値経験値

				SW.WriteLine("P_CARD");

				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Type.ToString() ); 	//カードタイプ
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.HP_Max.ToString() ); 	//HP_MAX
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.HP.ToString() ); 		//HP
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Attack.ToString() ); 	//Attack
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Deffence.ToString() ); 	//Deffence
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Heal.ToString() ); 	//回復速度
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Kaitaku.ToString() );		//開拓
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Bougai.ToString() ); 	//防害
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Kyousyuu.ToString() ); 	//教宗
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Break.ToString() ); 	//破壊工作
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Aggressive.ToString() ); 	//戦闘性
				// Status is stored as its integer value and cast back to CardInfo.UnitStatus on
				// load.
				SW.WriteLine(((int)GAMEDATA.P_Data[loop].Card.Status).ToString() );//状態
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.SetLevel.ToString() );

				SW.WriteLine(GAMEDATA.P_Data[loop].Card.Exp.ToString() );
				SW.WriteLine(GAMEDATA.P_Data[loop].Card.BaseCardListNum.ToString() ); 	//戦術配置番号
				// The flag is written as 1 or 0, and LoadData treats only 1 as true.
				if ( GAMEDATA.P_Data[loop].Card.IsTurnEnd == true )		//ターンが終了しているか
				{
					SW.WriteLine("1");
				}
				else
				{
					SW.WriteLine("0");
				}

			}

	      	SW.Close();
	      	SW.Dispose();
		}//ファンクションセーブデータ終わり







		//保存したデータの読み込み
		public static void LoadData(int datanum)
		{
		    // Reads a slot in SaveData's order and restores GAMEDATA and CL8G; LoadData has no
		    // defaults, so a short file throws while parsing.
		    SR = new System.IO.StreamReader( "save/" + datanum.ToString() + ".sav", System.Text.Encoding.GetEncoding("shift_jis") );

			//プレイヤーの所属国読み込み
			int num = Int32.Parse(SR.ReadLine());

			// The player faction also becomes the current faction for GAMEDATA and
			// E_Data.CurSeiryoku.
			CL8G.PlayerSyozoku = num;

			//プレイヤーの勢力に設定
			GAMEDATA.CurSeiryoku = CL8G.PlayerSyozoku;
			CL8G.E_Data.CurSeiryoku = CL8G.PlayerSyozoku;





			//プレイヤーの勢力がなしになっていたらBGMをかけない。
			if ( num != -1 )
			{
				//点選択時のBGMの開始
				Jalvirix.GV.VARIABLE.MControl.SetDataAndPlay("data/sound/tampi04.mp3",true);
			}

            		// Skips the display label.
            		SR.ReadLine();

			//ゲームのレベル
			CL8G.GameLevel = int.Parse( SR.ReadLine() );

			//現在のターン数
			GAMEDATA.Turn = Int32.Parse(SR.ReadLine());

			for(int u=0;u<MD.GetDataNum(DDT.UNIT);u++)
			{
				GAMEDATA.IsUnitKoyou[u] = Int32.Parse(SR.ReadLine());
			}



			String buf2 = SR.ReadLine();
			// A missing marker only shows a message; the next lines are still parsed as event
			// data.
			if ( buf2 != "EVENT" )
			{
				MessageBox.Show("イベント情報開始の合図がありません。:LoadData(int datanum)");
			}

			//発生しているイベントの番号
			GAMEDATA.CurEventNum =  Int32.Parse(SR.ReadLine());
			//イベントのタイマー
			GAMEDATA.CurEventTime = float.Parse(SR.ReadLine());

			String buf = SR.ReadLine();
			if ( buf != "SEIRYOKU" )
			{
				MessageBox.Show("勢力情報開始の合図がありません。:LoadData(int datanum)");
			}

			//点問わず勢力ごとに記述
			for(int i=0;i<ConstParam.SEIRYOKUNUM;i++)
			{
				GAMEDATA.S_Data[i].Sisan = Int32.Parse(SR.ReadLine());
				// Technology is parsed as a float, and integer text written by SaveInitData parses
				// the same way.
				GAMEDATA.S_Data[i].Gijyutu = float.Parse(SR.ReadLine());
				GAMEDATA.S_Data[i].SisanPerTurn = Int32.Parse(SR.ReadLine());
				GAMEDATA.S_Data[i].CurGetPoint = Int32.Parse(SR.ReadLine());

				for(int u=0;u<MD.GetDataNum(DDT.UNIT);u++)
				{
					GAMEDATA.S_Data[i].UnitGetPoint[u] = Int32.Parse(SR.ReadLine());
				}

				buf = SR.ReadLine();
				if ( buf != "UnitLevel" )
				{
					MessageBox.Show("ユニットレベル開始の合図がありません。：LoadData(int datanum)");
				}

				for(int l=0;l<MD.GetDataNum(DDT.UNIT);l++)
				{
					GAMEDATA.S_Data[i].UnitLevel[l] = Int32.Parse(SR.ReadLine());
					GAMEDATA.S_Data[i].UnitExp[l] = Int32.Parse(SR.ReadLine());
				}


				// Clears the point list of the faction owning point i. All point lists are cleared
				// again below before they are rebuilt.
				GAMEDATA.S_Data[ GAMEDATA.P_Data[i].Syozoku ].PointNum.Clear();


				for(int j=0;j<ConstParam.CARD_MAX;j++)
				{
					buf = SR.ReadLine();
					if ( buf != "CARD" )
					{
						MessageBox.Show("カード情報開始の合図がありません。：LoadData(int datanum)");
					}

					int Type = Int32.Parse(SR.ReadLine());
					int HP_Max = Int32.Parse(SR.ReadLine());
					int HP = Int32.Parse(SR.ReadLine());
					int Attack = Int32.Parse(SR.ReadLine());
					int Deffence = Int32.Parse(SR.ReadLine());
					int Heal = Int32.Parse(SR.ReadLine());
					int Kaitaku = Int32.Parse(SR.ReadLine());
					int Bougai = Int32.Parse(SR.ReadLine());
					int Kyousyuu = Int32.Parse(SR.ReadLine());
					int Break = Int32.Parse(SR.ReadLine());
					int Aggressive= Int32.Parse(SR.ReadLine());
					int Cost = Int32.Parse(SR.ReadLine());
					int SetLevel = Int32.Parse(SR.ReadLine());
					int Exp = Int32.Parse(SR.ReadLine());
					int Time = Int32.Parse(SR.ReadLine());
					int CurNumUnitSetted = Int32.Parse(SR.ReadLine());
					int BaseCardListNum = Int32.Parse(SR.ReadLine());
					int OldSetLevel = Int32.Parse(SR.ReadLine());
					int Kyouka = Int32.Parse(SR.ReadLine());
					// Positions match the 19 values written after each CARD marker.
					GAMEDATA.S_Data[i].C_Data[j].SetData(Type,
							HP_Max,HP,Attack,Deffence,Heal,
							Kaitaku,Bougai,Kyousyuu,Break,Aggressive,
							Cost,SetLevel,Exp,Time,CurNumUnitSetted,
							BaseCardListNum ,OldSetLevel,Kyouka );
				}
			}//勢力ごとに記述

			buf = SR.ReadLine();
			if ( buf != "POINT" )
			{
				MessageBox.Show("勢力情報開始の合図がありません。:LoadData(int datanum)");
			}

			// Each point's owner is used directly as an index into S_Data, so every stored owner,
			// including DOKURITU_SEIRYOKU, must fall within its range. Points are added in rising
			// order, so PointNum[0] is each faction's lowest-numbered point.
			for(int sing =0;sing<ConstParam.SEIRYOKUNUM;sing++)
			{
				GAMEDATA.S_Data[sing].PointNum.Clear();
			}

			for (int loop=0; loop<ConstParam.POINTNUM; loop++)
			{
				GAMEDATA.P_Data[loop].Syozoku = Int32.Parse(SR.ReadLine());

				GAMEDATA.S_Data[ GAMEDATA.P_Data[loop].Syozoku ].PointNum.Add(loop);

				GAMEDATA.P_Data[loop].Hatten = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Hatten_Exp = Int32.Parse(SR.ReadLine() );

				GAMEDATA.P_Data[loop].Diffence = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Diffence_Exp = Int32.Parse(SR.ReadLine() );

				buf = SR.ReadLine();
				if ( buf != "P_CARD" )
				{
					MessageBox.Show("P_CARDの合図がありません。:LoadData(int datanum)");
				}

				GAMEDATA.P_Data[loop].Card.Type = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.HP_Max = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.HP = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Attack = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Deffence = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Heal = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Kaitaku = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Bougai = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Kyousyuu = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Break = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Aggressive = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.Status = (CardInfo.UnitStatus)Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.SetLevel = Int32.Parse(SR.ReadLine() );

				GAMEDATA.P_Data[loop].Card.Exp = Int32.Parse(SR.ReadLine() );
				GAMEDATA.P_Data[loop].Card.BaseCardListNum = Int32.Parse(SR.ReadLine() );

				// Only 1 means the unit's turn is over; any other number means it is not.
				int buf3 = Int32.Parse(SR.ReadLine() );
				if ( buf3 == 1 )
				{
					GAMEDATA.P_Data[loop].Card.IsTurnEnd = true;
				}
				else
				{
					GAMEDATA.P_Data[loop].Card.IsTurnEnd = false;
				}

				// Clears the point's marker, then sets one by status: KONRAN 0, KYOUKOU 1,
				// SYUNSOKU 2, ISSEN 3, TEPPEKI 4, RAIKOU 5. Other statuses get none.
				CL7G.MojiController.DeleteMoji(loop);

				if  ( GAMEDATA.P_Data[loop].Card.Status == CardInfo.UnitStatus.KONRAN )
				{
					CL7G.MojiController.SetMoji(0,loop);
				}
				else if ( GAMEDATA.P_Data[loop].Card.Status == CardInfo.UnitStatus.KYOUKOU )
				{
					CL7G.MojiController.SetMoji(1,loop);
				}
				else if ( GAMEDATA.P_Data[loop].Card.Status == CardInfo.UnitStatus.SYUNSOKU )
				{
					CL7G.MojiController.SetMoji(2,loop);
				}
				else if ( GAMEDATA.P_Data[loop].Card.Status == CardInfo.UnitStatus.ISSEN )
				{
					CL7G.MojiController.SetMoji(3,loop);
				}
				else if ( GAMEDATA.P_Data[loop].Card.Status == CardInfo.UnitStatus.TEPPEKI )
				{
					CL7G.MojiController.SetMoji(4,loop);
				}
				else if ( GAMEDATA.P_Data[loop].Card.Status == CardInfo.UnitStatus.RAIKOU )
				{
					CL7G.MojiController.SetMoji(5,loop);
				}
			}//ロードループここまで




			//プレイヤーの勢力の最初のポイントを中心に表示する
			if ( CL8G.PlayerSyozoku != -1 )
			{

				// Offsets the map so the player's first point sits at (320,240), then clamps X to
				// -960..0 and Y to -1320..0. Example: point (100,500) gives (220,-260), clamped to
				// (0,-260). Indexing PointNum[0] needs the faction to own a point, and
				// CurSelectPoint is reset to -1 after its use here.
				CL8G.CurSelectPoint = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum[0];
				float tempx = (-MD.GetInt( DDT.POINT, CL8G.CurSelectPoint,(int)DPOINT.X) + 320);
				float tempy = (-MD.GetInt( DDT.POINT, CL8G.CurSelectPoint,(int)DPOINT.Y ) + 240);
				GAMEDATA.MoveData.X = (int)tempx;
				GAMEDATA.MoveData.Y = (int)tempy;
				CL8G.CurSelectPoint = -1;

				if ( GAMEDATA.MoveData.X >= 0 )
				{
					GAMEDATA.MoveData.X = 0;
				}

				if ( GAMEDATA.MoveData.Y >= 0 )
				{
					GAMEDATA.MoveData.Y = 0;
				}

				if ( GAMEDATA.MoveData.X <= -960 )
				{
					GAMEDATA.MoveData.X = -960;
				}

				if ( GAMEDATA.MoveData.Y <= -1320 )
				{
					GAMEDATA.MoveData.Y = -1320;
				}
			}




	      		// The reader is closed only after the whole file has been read, since the marker
	      		// checks never stop early.
	      		SR.Close();
	      		SR.Dispose();



		}//ロードデータファンクション終わり




	}//クラス終わり





}//ネーム終了
