/*
 * Declares the enums whose values serve as indices. DDT picks a table in the loaded data, while
 * DPOINT, DSEIRYOKU and DUNIT pick a column within a row, so each member's position must match the
 * data's column order. S_List and the enemy-turn states are declared here as well.
 */
namespace RendaVia
{
	/// <summary>
	/// 自分を好きな勢力の配列のインデックス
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
		SURETO,
		DOKURITU,
	}

	/// <summary>
	/// Cast to int as the table index in MD; for example, UNIT is table 2.
	/// </summary>
	public enum DDT
	{
		POINT,
		SEIRYOKU,
		UNIT,
		EVENT,
	}

	/// <summary>
	/// 画面上のポイントデータ配列のインデックス
	/// </summary>
	public enum DPOINT
	{
		X,
		Y,
		LINK_1,
		LINK_2,
		LINK_3,
		LINK_4,
		HATTEN_INIT,
		HATTEN_MAX,
		DIFFENCE,
		UNIT,
		UNITCOST_UP,
		UNITHP_UP,
		UNIT_1,
		UNIT_2,
		UNIT_3,
		UNIT_4,
	}

	/// <summary>
	/// 各勢力の配列のインデックス
	/// </summary>
	public enum DSEIRYOKU
	{
		INITPOINTNUM_1,
		INITPOINTNUM_2,
		INITPOINTNUM_3,
		INITPOINTNUM_4,
		INITPOINTNUM_5,

		SISAN,

		TEXT,

		NOURYOKU_COMMENT1,
		NOURYOKU_COMMENT2,

		/// <summary>
		/// Target unit fields sit at 9 and 10.
		/// </summary>
		KYOUKA_TAR_UNIT1,
		KYOUKA_TAR_UNIT2,
		/// <summary>
		/// KYOUKA_TYPE1 is 11, EFFECT1 is 12, KYOUKA_TYPE2 is 13 and EFFECT2 is 14, the columns
		/// that SeiryokuBonumCalc reads.
		/// </summary>
		KYOUKA_TYPE1,

		EFFECT1,
		KYOUKA_TYPE2,

		EFFECT2,


	}

	public enum DEVENT
	{
		START_TEX,
		GRA_NUM,
	}
	/// <summary>
	/// カードで扱うユニットデータ配列のインデックス
	/// </summary>
	public enum DUNIT
	{
		COST,
		ISKIHON,
		HP,
		ATTACK,
		DEFFENCE,
		HEAL,
		KAITAKU,
		BOUGAI,
		KYOUSYUU,
		BREAK,
		SYUNSOKU,
		KANSETU,
		COMMENT,
	}

	/// <summary>
	/// 敵ターンの処理を管理する変数
	/// </summary>
	public enum ENEMYTURNMODE
	{
		GETDATA_0,
		THINK_1,
		CARDSET_2,
		CARD_DOUBLESET_2_1,
		ATTACK_3,
		ATTACK_EFFECT_4,
		ATTACK_WAIT_5,
		NEXTTURN_6,	
		CARDGET_7,
		LASTINFO_8,
		GAMEOVER_9,
		ENDING_10,
		WAITUNITSET_11,
		NOTENEMYTURN,
	}
}
