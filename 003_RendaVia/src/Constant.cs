using System.Windows.Forms;
namespace RendaVia
{
	//データタイプ
	public enum DDT
	{
		AREA,		//地域
		POINT,		//ポイント
		SEIRYOKU,	//初期勢力配置
		UNIT,		//ユニット
		EVENT,		//イベント
		NAISEI,	//内政相談
	}


	//大陸ポイント
	//大陸ポイント情報
	public enum DPOINT
	{
		X,			//マップ表示上のＰＯＩＮＴの位置
		Y,			//マップ表示上のＰＯＩＮＴの位置
		LINK_1,			//ポイントのリンク情報
		/// <summary>
		/// Each LINK value is a linked point number, or −1 when there is no link.
		/// </summary>
		LINK_2,			//リンク情報はポイントごとに違い、-1の場合リンクなし
		LINK_3,
		LINK_4,
		/// <summary>
		/// Column 6; SaveInitData reads this column as the starting development value.
		/// </summary>
		HATTEN_INIT,	//発展値初期値
		HATTEN_MAX,		//発展値最大値
		ATTACK,			//攻撃値
		/// <summary>
		/// Column 9; SaveInitData reads this column as the starting defence value.
		/// </summary>
		DIFFENCE,		//防衛値
		SYOZOKU_AREA,	//地域
		UNITCOST_UP,	//ユニットコストアップ量
		UNITHP_UP,		//ユニットＨＰアップ量
		UNIT_1,			//採用していいユニットの番号情報
		UNIT_2,			//ユニットの番号情報はポイントごとに違い、-1の場合無し
		UNIT_3,
		UNIT_4,
		TIKEI1,			//地形上影響を与えるもの
		TIKEI2,			//輸送ユニット以外の進路を作りにくくする（騎馬ユニットだけ通る）
		TIKEI3,			//柵・関所・要塞のどの設備が作れるか、地形効果アップのタイプ
		MAX_DIFFENCE,	//防衛値最大値
	}	//大陸ポイント情報終わり
///////////////////////////////////////////////////////////





	//地域データタイプ
	public enum DAREA
	{
		BONUS,		//クリアしたときのボーナス
	}//地域データタイプ終わり



	/// <summary>
	/// Faction table columns. The 16 start-point columns come first, so (int)SISAN = 16 is both the
	/// starting-assets column and the count of start-point columns.
	/// </summary>
	public enum DSEIRYOKU
	{
		INITPOINTNUM_1,		//初期配置ポイント番号 1
		INITPOINTNUM_2,		//初期配置ポイント番号 2
		INITPOINTNUM_3,		//初期配置ポイント番号 3
		INITPOINTNUM_4,		//初期配置ポイント番号 4
		INITPOINTNUM_5,		//初期配置ポイント番号 5
		INITPOINTNUM_6,		//初期配置ポイント番号 6
		INITPOINTNUM_7,		//初期配置ポイント番号 7
		INITPOINTNUM_8,		//初期配置ポイント番号 8
		INITPOINTNUM_9,		//初期配置ポイント番号 9
		INITPOINTNUM_10,	//初期配置ポイント番号 10
		INITPOINTNUM_11,	//初期配置ポイント番号 11
		INITPOINTNUM_12,	//初期配置ポイント番号 12
		INITPOINTNUM_13,	//初期配置ポイント番号 13
		INITPOINTNUM_14,	//初期配置ポイント番号 14
		INITPOINTNUM_15,	//初期配置ポイント番号 15
		INITPOINTNUM_16,	//初期配置ポイント番号 16
		/// <summary>
		/// Column 16, read by SaveInitData as the starting assets.
		/// </summary>
		SISAN,				//初期資産
		/// <summary>
		/// Column 17, read by SaveInitData as the starting technology.
		/// </summary>
		GIJYUTU,			//初期技術
		TEXT,
	}	//初期配置情報終わり



	//ユニットデータタイプ
	public enum DUNIT
	{
		/// <summary>
		/// Unit table columns; SaveInitData reads COST, HP, ATTACK, DEFFENCE, HEAL, KAITAKU,
		/// BOUGAI, KYOUSYUU and BREAK to build the starting cards.
		/// </summary>
		COST,			//ユニットコスト
		ISKIHON,		//ユニット戦法
		GIJYUTU,		//技術必要有無
		HP,				//ユニットＨＰ
		ATTACK,			//ユニット攻撃力
		DEFFENCE,		//ユニット防御力
		KANSETU,		//どれだけ地形の影響を受けるか
		HEAL,			//回復速度
		KAITAKU,		//開拓度
		BOUGAI,			//防害度
		KYOUSYUU,		//教宗度
		BREAK,			//破壊工作度
		ZOKUSEI,
		BONUS,
		NAISEI_EFFECT,
		NAISEI_HANI,
		NAISEI_TYPE,	//内政結果の効力の範囲　0:現在の勢力　1:現在のポイント
		SETUMEI,		//ユニット説明
	}	//ユニットデータ終わり


	//イベントデータタイプ
	public enum DEVENT
	{
		START_TEX,		//開始時のテクスチャ名
		GRA_NUM,		//開始時の背景画像
	}	//イベントデータ終わり



	//イベント名前データタイプ
	public enum DOD_ED_EVENT
	{   
		OPENING,		//OP名前データ
	}//イベント名前データ終わり



					//内政相談データタイプ
					public enum DNAISEI
					{
						LEVEL,					//ユニットレベル
						COST,					//カードコスト
						COMMENT,				//相談内容文
						AREA1,					//条件に当てはまるエリア1
						AREA2,					//条件に当てはまるエリア2 キーワードがOnlyAreaのときは必要なし
						ATUKAI,					//相談に必要な扱い属性
						KAITAKUMIN,				//開拓民がカードに含まれていること
						SYOYUU_AREA,			//所有地域
						SYOYUU_AREA_PARAM,		//所有地域の内訳
						EFFECT1,				//内政結果のタイプ1 		ユニットを数を増やすであれば、増やす種類を指定。
						EFFECT2,				//内政結果のタイプ2
						EFFECT3,				//内政結果のタイプ3
						UP_PARAM1,				//内政結果タイポで使うパラメータ
						UP_PARAM2,
						UP_PARAM3,
						RAMDOM,					//どれかに当てはまる。
						RAMDOM_UP_PARAM,
						BOUNS,					//ボーナスターン
						ADDTURN,				//次に内政相談が発生するまでのターン
					}	//内政相談データ終わり



	public enum ENEMYTURNMODE
	{
		GETDATA_0,		//敵のターンの起動
		THINK_1,		//敵のターンの行動アルゴリズム
		CARDSET_2,		//カードのセットと移動
		ATTACK_3,		//攻撃系アクションたち
		ATTACK_EFFECT_4,		//攻撃演出
		ATTACK_WAIT_5,		//演出完了待ち
		NEXTTURN_6,		//ターン終了
		CARDGET_7,
		LASTINFO_8,
		GAMEOVER_9,
		ENDING_10,
		WAITUNITSET_11,
		NOTENEMYTURN,
	}






	public enum ENEMY_TURN
	{
		INITHANTEI_0,		//エネミーターンの初期化	戦況判定	始まることがないキーワード
		MAPMOVE_1,		//マップ移動
		GETDATA_2,		//取得データ整理
		UNITSET_3,		//ユニットの移動
		ATTACK_5,		//戦闘関連	戦闘アップ所属地域 戦闘アップターン
		NAISEI_6,		//内政相談
		GAMEOVER_9,		//ゲームオーバー
		SEIRYOKUCHANGE_10,	//勢力の交代 内政相談の結果から失い、征服されたわけだから。
		GIJYUTU_RESULT_11,
		ENDFUNC_12,		//ファンクションエンド
	}	//エネミーターン終わり







	/// <summary>
	/// Faction order; these values are the faction indices used by S_Data and by Syozoku.
	/// </summary>
	public enum S_List
	{
		BRAMEN_KISIDAN,
		RANFIL,
		GEL_DOUMEI,
		NOTU_KOU,     
		WAOL_SYUU,
		DORAU,
		TYUUOU_GIKAI,
		KAZU,
		HOWEI,
		REGNIDO,
		SURETO,	//フリー都市
		/// <summary>
		/// An independent point is marked with a faction number that no real faction uses.
		/// </summary>
		DOKURITU,	//あり得ない勢力番号
	}




	//敵のターンの状態　1エネミーターンに主に１回発生するイベント。
	//ユニットの移動など、繰り返し行われるイベントでは使用しない。
	public enum DMAIN_ENEMY
	{
		START_THINK,
		GAMEOVER,
		GIJYUTU_RESULT,
	}	//敵のターンの状態終わり


	//プレイヤーのターンの状態
	public enum DMAIN_MY
	{
		INIT,
		GAMESTART_MES,
		UNIT_INFO,
		UNIT_CUSTOM,
		UNIT_SET,
		UNIT_SETTING,
		AFTER_HENSYUU,
		POINT_SELECT,
		POINTUNIT_SELECT,
		POINTUNIT_MOVE,
		POINTUNIT_ATTACK,
	}



	//ゲームスタート時のアニメーション状態
	public enum DGAMESTART
	{
		INIT,
		ISOK,
	}

	//セレクトデータタイプ
	public enum DSELECT
	{
		TITLELOGO,
		UNLIMITED,
		INIT,		//新規でゲームを始める
		LOAD,		//前にゲームでSAVEしたゲームを読み込む
		SAVE,		//ゲームを保存する

		DELETE,		//データを削除する
		NANIDO,		//難易度を選ぶ
		END,		//ゲームを終了する
	}	//セレクトデータタイプ終わり

	//エンディング状態
	public enum DENDING
	{
		INIT,
	}	//エンディング状態終わり




	//表裏のモード
	public enum MAINMODE
	{
		SELECT,
		GAMESTART,      
		MAIN_MY,
		MAIN_ENEMY,
		OP_ED_EVENT,
		ENDING,
	}





	//ゲームのモード
	public enum GAMEMODE
	{
		CH_SEIRYOKU,
		CH_SEIRYOKU_KETTEI,
		EV_MAIN,
		ML_MAIN_BUNIT,
		ML_SENTAKU,
		ML_NOTMYTURN,
		ML_NOTMYTURN_M,
		ML_NAISEIKEKKA,	//10ターン生き残ると発生する結果表示中
		ML_NEWUNIT,
		ED_LAST,
	}	//メインモード終わり






}//ネーム終了
