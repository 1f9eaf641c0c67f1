/*
 * Lists the screen states that CL7G.GetGameMode returns and SetGameMode switches between.
 */
using Jalvirix;

namespace RendaVia
{
	/// <summary>
	/// 関数を使いやすくするためのenum
	/// </summary>
	public enum GAMEMODE
	{
		SL_MAIN,
		SL_DATASELECT,
		CH_SEIRYOKU,
		CH_SEIRYOKU_KETTEI,
		EV_MAIN,
		ML_MAIN,
		ML_SENTAKU,
		ML_NOTMYTURN,
		ML_NOTMYTURN_M,
		ML_NAISEIKEKKA,
		ML_NEWUNIT,
		ED_LAST,
	}
}
