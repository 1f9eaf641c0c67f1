/*
 * Holds the game's shared resources in static fields and picks a point on which to place a unit.
 * CL7G, CL7M and CL7GG keep interface objects, sound effects and UI windows. Each is filled by an
 * Init and released by an End. CL7M.Init has to run before CL7GG.Init, because CL7GG.Init reads
 * CL7M.ButtonClickSound. UnitSetThinkFunc has nine scoring functions that walk a list of candidate
 * points and give each a score from its development or technology gap. Each function marks the
 * winning entry with IsUnitSet_Yotei and returns its PointNum, or -1 when no candidate scores
 * above zero.
 */
using System.Collections.Generic;

namespace RendaVia
{
    // インターフェース管理クラス
    public static class CL7G
    {
        public static MojiSystem MojiController;
        public static AnotherInterface A_Interface;
        public static GigyutuResultInterface G_Interface;
        public static UnitInfoInterface Unit_Interface;

        /// <summary>
        /// Each interface gets End only when its field is set, so some of the four can be left null
        /// and this method still works.
        /// </summary>
        public static void End()
        {
            if (MojiController != null) MojiController.End();
            if (A_Interface != null) A_Interface.End();
            if (G_Interface != null) G_Interface.End();
            if (Unit_Interface != null) Unit_Interface.End();
        }
    }

    // マネージャークラス
    public static class CL7M
    {
        public static Jalvirix.Sound ButtonClickSound; // ボタンクリック音
        public static Jalvirix.Sound BattleSound; // エリア争奪戦
        public static Jalvirix.Sound PointAttackSound; // ポイント攻撃音
        public static Jalvirix.Sound AreaClearSound; // エリアクリア音
        public static Jalvirix.Sound ConfuseSound; // 内政画面音
        public static Jalvirix.Sound NextTurnSound; // ターン終了音
        public static Jalvirix.Sound UnitGetSound; // ユニット獲得
        public static Jalvirix.Sound UnitSetSound; // ユニットセット
        public static Jalvirix.Sound UnitResetSound; // ユニットリセット

        /// <summary>
        /// Each sound is built from a wav path under data/sound/effect and an integer second
        /// argument. AreaClearSound gets -1200 and the three unit sounds get -500, while the other
        /// five get -1000.
        /// </summary>
        public static void Init()
        {
            ButtonClickSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system48.wav", -1000);
            BattleSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_battle17.wav", -1000);
            PointAttackSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_battle16.wav", -1000);
            AreaClearSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system29.wav", -1200);
            ConfuseSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system08.wav", -1000);
            NextTurnSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_system47.wav", -1000);
            UnitGetSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_onepoint08.wav", -500);
            UnitResetSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_se_fall02.wav", -500);
            UnitSetSound = new Jalvirix.Sound("data/sound/effect/se_maoudamashii_se_switch02.wav", -500);
        }

        /// <summary>
        /// Every sound field is used without a null check, so Init must have run before this is
        /// called.
        /// </summary>
        public static void End()
        {
            ButtonClickSound.End();
            BattleSound.End();
            PointAttackSound.End();
            AreaClearSound.End();
            ConfuseSound.End();
            NextTurnSound.End();
            UnitGetSound.End();
            UnitResetSound.End();
            UnitSetSound.End();
        }
    }

    // ゲーム中の、インターフェースを扱う、ゲーム進行管理クラス
    public static class CL7GG
    {
        public static Jalvirix.JalvirixInterface SelectMainIF; // ゲームモード選択画面
        public static Jalvirix.JalvirixInterface SelectDataIF; // データロード、セレクト画面
        public static Jalvirix.JalvirixInterface MainTexWindowIF; // メイン画面上部のテキストウィンドウ
        public static Jalvirix.JalvirixInterface EventMessageIF; // 征略メッセージ（システムが進行していくにつれ、ボタンとかフレームとかは変える）
        public static Jalvirix.JalvirixInterface NaiseiKekkaIF; // 内政の結果画面（ボタンあり）（システムが進行していくにつれ、ボタンとかフレームとかは変える）
        public static Jalvirix.JalvirixInterface NewUnitIF; // 新ユニット獲得ウィンドウ
        public static Jalvirix.JalvirixInterface S_ChoiseIF; // プラス、マイナスのどっち？とか、出るよってメッセージとか
        public static Jalvirix.JalvirixInterface EndingIF; // 終了メッセージ
        public static Jalvirix.JalvirixInterface JH_ChoiseIF; // ジュゲールへ行くか、ホゥガイへ行くかの選択

        /// <summary>
        /// Each window is built from a string key and an optional click sound. Only the two
        /// selection screens get CL7M.ButtonClickSound, and that value is read at this moment. If
        /// CL7M.Init has not run yet, they receive null instead.
        /// </summary>
        public static void Init()
        {
            SelectMainIF = new Jalvirix.JalvirixInterface("SELECTMAIN", CL7M.ButtonClickSound); // ゲームモード選択画面
            // Button index 1 is put into the NOUSE_0 state right after creation, so the start
            // button is unusable until other code changes its status.
            SelectMainIF.Button[1].SetButtonStatus(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0); // ゲーム開始ボタン不可状態

            SelectDataIF = new Jalvirix.JalvirixInterface("SELECTDATA", CL7M.ButtonClickSound); // データロード、セレクト画面

            // From here on the windows pass null for the sound, unlike the two selection screens
            // above.
            MainTexWindowIF = new Jalvirix.JalvirixInterface("MAINWINDOW", null); // メイン画面上部のテキストウィンドウ
            MainTexWindowIF.ChangeAlpha(200); // 少し透過

            EventMessageIF = new Jalvirix.JalvirixInterface("EVENTMESSAGE", null); // 征略メッセージ（システムが進行していくにつれ、ボタンとかフレームとかは変える）
            NaiseiKekkaIF = new Jalvirix.JalvirixInterface("NAISEIKEKKA", null); // 内政の結果画面（ボタンあり）（システムが進行していくにつれ、ボタンとかフレームとかは変える）
            NewUnitIF = new Jalvirix.JalvirixInterface("UNITGET", null); // 新ユニット獲得ウィンドウ
            S_ChoiseIF = new Jalvirix.JalvirixInterface("SEIRYOKU", null); // プラス、マイナスのどっち？とか、出るよってメッセージとか
            EndingIF = new Jalvirix.JalvirixInterface("ENDING", null); // 終了メッセージ
            JH_ChoiseIF = new Jalvirix.JalvirixInterface("UNITOK", null); // ジュゲールへ行くか、ホゥガイへ行くかの選択

            // Two buttons share every size and sound argument and differ only in their second
            // argument, 323 versus 479. Each then gets its own texture position for each button
            // state.
            Jalvirix.JalvirixButton[] b = new Jalvirix.JalvirixButton[2];
            b[0] = new Jalvirix.JalvirixButton(4, 323, 422, 256, 32, 153, 20, CL7M.ButtonClickSound);
            // ON and DOWN are given the same texture position, so a pressed button looks like a
            // hovered one. Both buttons use the same position for NOUSE_0.
            b[0].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL, 0, 640);
            b[0].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.ON, 0, 608);
            b[0].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.DOWN, 0, 608);
            b[0].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0, 0, 576);
            b[1] = new Jalvirix.JalvirixButton(4, 479, 422, 256, 32, 153, 20, CL7M.ButtonClickSound);
            b[1].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NORMAL, 0, 512);
            b[1].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.ON, 0, 544);
            b[1].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.DOWN, 0, 544);
            b[1].SetTexUV(Jalvirix.JalvirixButton.ButtonStatus.NOUSE_0, 0, 576);

            System.Drawing.Point Stpos = new System.Drawing.Point(130, 15); // ステータスを表示する座標
            System.Drawing.Point Ev_Mespos = new System.Drawing.Point(290, 55); // 征略状況メッセージを表示する座標
            System.Drawing.Point Ev_Jyukupos = new System.Drawing.Point(135, 19); // 熟練度を表示する座標
        }
    }

    // コンフィグ用ゲームマネージャー
    public static class CL8GG
    {
        public static void Init()
        {

        }

        public static void End()
        { 

        }
    }

    /// <summary>
    /// 強種族が未設置時のときに、未設置カードから選択するためのクラス
    /// </summary>
    public class UnitSetThinkFunc
    {
        // 技術ターン
        public static int Gijyutu_Tan(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {

            // Scores every candidate by its own technology gap (Max_Gijyutu minus Gijyutu) and
            // picks the largest score. The cardnum argument plays no part in the result.
            int GoalPointNum = -1;
            int PointListNum = -1;
            // MaxNum starts at 0 and the comparison is strict. A zero or negative score can
            // therefore never win, and on a tie the entry with the lower index is kept.
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                // Entries already set aside for a domestic-affairs unit are never candidates here.
                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外
                float KeisuuEnemy = 1.0f;
                // With no enemies the factor is 1.5. For example, Max_Gijyutu 10 and Gijyutu 7
                // give 3 * 1.5 = 4.5, and the int cast makes that 4.
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Gijyutu - pointlist[i].Gijyutu) * KeisuuEnemy);
                if (MaxNum < KikenDo)
                {
                    MaxNum = KikenDo;
                    PointListNum = i;
                }
            }

            if (PointListNum != -1)
            {
                // PointForCalc must be a class, since the list indexer is assigned through. The
                // flag therefore changes the caller's own entry, and the caller sees it after the
                // call.
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        public static int Gijyutu_Huku(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {

            // Works like Gijyutu_Tan, then adds a development-gap term for each of the candidate's
            // own units in RP_My. Each added term is cast to int on its own, so fractions are
            // dropped per term, not once on the total.
            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外
                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Gijyutu - pointlist[i].Gijyutu) * KeisuuEnemy);
                // Example: a base of 4, plus one unit with Max_Hatten 8 and Hatten 5 that is not
                // IsEPoLinsetu, gives 3 * 1.25 = 3.75, cast to 3, for a total of 7. A candidate
                // with an empty RP_My keeps just its base score.
                for (int j = 0; j < pointlist[i].RP_My.Count; j++)
                {
                    float KeisuuExam = 1.0f;
                    if(!pointlist[i].RP_My[j].IsEPoLinsetu)
                        KeisuuExam += 0.25f; // 自分たちはたまたまそこにいるだけなら、加算
                    // 技術的余地
                    KikenDo += (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * KeisuuExam);
                }
                if (MaxNum < KikenDo)
                {
                    MaxNum = KikenDo;
                    PointListNum = i;
                }
            }

            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        public static int Gijyutu_Zen(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {
            // Scores like Gijyutu_Huku, then adds the technology gap of the other same-faction
            // points in the candidate's area. A candidate is allowed to win only when at least
            // three such units and points are counted.
            int KihonCheckNum = 0;

            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                // The counter is reset for each candidate, so counts from one point never carry
                // over into the next.
                KihonCheckNum = 0;

                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Gijyutu - pointlist[i].Gijyutu) * KeisuuEnemy);
                
                for (int j = 0; j < pointlist[i].RP_My.Count; j++)
                {
                    // Every entry in RP_My adds one to the count, whether or not it is
                    // IsEPoLinsetu.
                    KihonCheckNum++;

                    float KeisuuExam = 1.0f;
                    if (!pointlist[i].RP_My[j].IsEPoLinsetu)
                        KeisuuExam += 0.25f; // 自分たちはたまたまそこにいるだけなら、加算
                    // 技術的余地
                    KikenDo += (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * KeisuuExam);
                }

                // エリア内で、自己以外で、自勢力のポイントをサーチする
                AreaData Adata = GAMEDATA.A_Data[GAMEDATA.P_Data[pointlist[i].PointNum].AreaSyozoku];
                // The area is found through GAMEDATA.P_Data[PointNum].AreaSyozoku, which is then
                // used as an index into GAMEDATA.A_Data. Every point listed in that area is then
                // checked.
                for (int j = 0; j < Adata.PointNum.Count; j++)
                {
                    // KeisuuExam is never raised in this loop, so each area point adds its raw
                    // gap, cast to int.
                    float KeisuuExam = 1.0f;
                    if (GAMEDATA.P_Data[Adata.PointNum[j]].Syozoku == pointlist[i].SeiryokuNum && // 自勢力のもので
                        Adata.PointNum[j] != pointlist[i].PointNum)// 自分以外
                    { // ここなら、技術的余地を計算してもよいと思われる。
                        bool NextCheck = false;
                        // A point that already appears in RP_My was scored in the loop above. It
                        // is skipped here so that it is neither counted nor scored twice.
                        for (int k = 0; k < pointlist[i].RP_My.Count; k++)
                        {
                            if (pointlist[i].RP_My[k].PointNum == Adata.PointNum[j])
                            {
                                NextCheck = true;// 自分たちがいるなら、判断抜ける
                                break;
                            }
                        }
                        if (NextCheck) 
                            continue; 
                            
                        // Only same-faction area points that are neither the candidate itself nor
                        // in RP_My reach this count.
                        KihonCheckNum++;

                        // 技術的余地
                        KikenDo += (int)((GAMEDATA.P_Data[Adata.PointNum[j]].Gijyutu_Max - GAMEDATA.P_Data[Adata.PointNum[j]].Gijyutu) * KeisuuExam);
                    }
                }

                // Example: one RP_My entry, plus an area holding three other own points, one of
                // which is that same entry, gives 1 + 2 = 3, which passes. With only two in total,
                // the candidate is passed over whatever its score.
                if (KihonCheckNum >= 3) // そのエリア内で自勢力が珍しくない状況ならば
                {
                    if (MaxNum < KikenDo)
                    {
                        MaxNum = KikenDo;
                        PointListNum = i;
                    }
                }
            }

            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        // 能力ターン
        public static int Nouti_Tan(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {

            // Scores every candidate by its own development gap (Max_Hatten minus Hatten), with
            // the same 1.5 factor when there are no enemies. The highest positive score wins, and
            // -1 means none did.
            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外
                // A point at full development is dropped before it is scored. Any other point
                // still needs a truncated score above 0 to win.
                if(pointlist[i].Hatten == pointlist[i].Max_Hatten)
                    continue; // 発展度が最大の時は設置しなくてよいので排除

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * KeisuuEnemy);
                if (MaxNum < KikenDo)
                {
                    MaxNum = KikenDo;
                    PointListNum = i;
                }
            }

            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        public static int Nouti_Huku(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {

            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外
                // Unlike Gijyutu_Huku, this skips candidates with no units of their own, so only
                // points with at least one RP_My entry can be chosen.
                if (pointlist[i].RP_My.Count == 0)
                    continue; // ユニットが設置されていない場合は、判断除外（無駄なので）

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * KeisuuEnemy);
                // Each unit adds its own development gap, scaled by 1.25 when it is not
                // IsEPoLinsetu and cast to int on its own.
                for (int j = 0; j < pointlist[i].RP_My.Count; j++)
                {
                    float KeisuuExam = 1.0f;
                    if(!pointlist[i].RP_My[j].IsEPoLinsetu)
                        KeisuuExam += 0.25f; // 自分たちはたまたまそこにいるだけなら、加算
                    // 技術的余地
                    KikenDo += (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * KeisuuExam);
                }
                if (MaxNum < KikenDo)
                {
                    MaxNum = KikenDo;
                    PointListNum = i;
                }
            }

            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        public static int Nouti_Zen(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {
            // Same structure as Gijyutu_Zen but uses development values, and it drops candidates
            // with an empty RP_My first. Those entries would add nothing to the count of three
            // anyway.
            int KihonCheckNum = 0;

            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                KihonCheckNum = 0;

                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外

                if (pointlist[i].RP_My.Count == 0)
                    continue; // ユニットが設置されていない場合は、判断除外（無駄なので）

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * KeisuuEnemy);
                for (int j = 0; j < pointlist[i].RP_My.Count; j++)
                {
                    KihonCheckNum++;

                    float KeisuuExam = 1.0f;
                    if (!pointlist[i].RP_My[j].IsEPoLinsetu)
                        KeisuuExam += 0.25f; // 自分たちはたまたまそこにいるだけなら、加算
                    // 技術的余地
                    KikenDo += (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * KeisuuExam);
                }

                // エリア内で、自己以外で、自勢力のポイントをサーチする
                AreaData Adata = GAMEDATA.A_Data[GAMEDATA.P_Data[pointlist[i].PointNum].AreaSyozoku];
                // The area points add GAMEDATA's Hatten_Max minus Hatten, where the candidate's
                // own units use Max_Hatten minus Hatten from RP_My.
                for (int j = 0; j < Adata.PointNum.Count; j++)
                {
                    float KeisuuExam = 1.0f;
                    if (GAMEDATA.P_Data[Adata.PointNum[j]].Syozoku == pointlist[i].SeiryokuNum && // 自勢力のもので
                        Adata.PointNum[j] != pointlist[i].PointNum)// 自分以外
                    { // ここなら、技術的余地を計算してもよいと思われる。
                        bool NextCheck = false;
                        for (int k = 0; k < pointlist[i].RP_My.Count; k++)
                        {
                            if (pointlist[i].RP_My[k].PointNum == Adata.PointNum[j])
                            {
                                NextCheck = true;// 自分たちがいるなら、判断抜ける
                                break;
                            }
                        }
                        if (NextCheck) 
                            continue; 

                        // Points already in RP_My are skipped by the check above, so the count is
                        // units plus distinct extra same-faction points in the area.
                        KihonCheckNum++;

                        // 技術的余地
                        KikenDo += (int)((GAMEDATA.P_Data[Adata.PointNum[j]].Hatten_Max - GAMEDATA.P_Data[Adata.PointNum[j]].Hatten) * KeisuuExam);
                    }
                }

                // At least three are needed. For example, two units plus one extra same-faction
                // area point gives 3, which qualifies.
                if (KihonCheckNum >= 3) // そのエリア内で自勢力が珍しくない状況ならば
                {
                    if (MaxNum < KikenDo)
                    {
                        MaxNum = KikenDo;
                        PointListNum = i;
                    }
                }
            }

            // Only the single best qualifying entry is flagged. Every other entry in pointlist is
            // left unchanged.
            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        // まんべんターン
        public static int Mati_Tan(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {

            // Scores exactly as Nouti_Tan does: full-development points are skipped, and the
            // development gap is scaled by 1.5 when there are no enemies.
            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外
                if (pointlist[i].Hatten == pointlist[i].Max_Hatten)
                    continue; // 発展度が最大の時は設置しなくてよいので排除

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * KeisuuEnemy);
                if (MaxNum < KikenDo)
                {
                    MaxNum = KikenDo;
                    PointListNum = i;
                }
            }

            // When every candidate is excluded or scores 0 or less, nothing is flagged and -1 is
            // returned.
            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        public static int Mati_Huku(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {

            // Scores exactly as Nouti_Huku does: the candidate's own development gap plus a
            // per-unit gap for each RP_My entry.
            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外
                // Candidates with no units of their own are dropped before scoring.
                if (pointlist[i].RP_My.Count == 0)
                    continue; // ユニットが設置されていない場合は、判断除外（無駄なので）
                

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * KeisuuEnemy);
                for (int j = 0; j < pointlist[i].RP_My.Count; j++)
                {
                    float KeisuuExam = 1.0f;
                    if(!pointlist[i].RP_My[j].IsEPoLinsetu)
                        KeisuuExam += 0.25f; // 自分たちはたまたまそこにいるだけなら、加算
                    // 技術的余地
                    KikenDo += (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * KeisuuExam);
                }
                // Ties keep the earlier entry, because a later one must score strictly higher to
                // replace it.
                if (MaxNum < KikenDo)
                {
                    MaxNum = KikenDo;
                    PointListNum = i;
                }
            }

            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }

        public static int Mati_Zen(List<int> cardnum, List<CL8G.EnemyTurn.PointForCalc> pointlist)
        {
            // Scores exactly as Nouti_Zen does, including the requirement of three counted
            // same-faction units and points in the area.
            int KihonCheckNum = 0;

            int GoalPointNum = -1;
            int PointListNum = -1;
            int MaxNum = 0;
            for (int i = 0; i < pointlist.Count; i++)
            {
                KihonCheckNum = 0;

                if (pointlist[i].IsNaiseiUnitSet_Yotei)
                    continue; // 内政ユニット設置判断で除外

                if (pointlist[i].RP_My.Count == 0)
                    continue; // ユニットが設置されていない場合は、判断除外（無駄なので）

                float KeisuuEnemy = 1.0f;
                if (pointlist[i].RP_Enemy.Count == 0) KeisuuEnemy += 0.5f; // 敵が、そのエリア内にいなければ、加算
                // 技術的余地
                int KikenDo = (int)((pointlist[i].Max_Hatten - pointlist[i].Hatten) * KeisuuEnemy);
                for (int j = 0; j < pointlist[i].RP_My.Count; j++)
                {
                    KihonCheckNum++;

                    float KeisuuExam = 1.0f;
                    if (!pointlist[i].RP_My[j].IsEPoLinsetu)
                        KeisuuExam += 0.25f; // 自分たちはたまたまそこにいるだけなら、加算
                    // 技術的余地
                    KikenDo += (int)((pointlist[i].RP_My[j].Max_Hatten - pointlist[i].RP_My[j].Hatten) * KeisuuExam);
                }

                // エリア内で、自己以外で、自勢力のポイントをサーチする
                AreaData Adata = GAMEDATA.A_Data[GAMEDATA.P_Data[pointlist[i].PointNum].AreaSyozoku];
                // Each same-faction point in the area other than the candidate, and not already in
                // RP_My, adds one to the count and adds its raw development gap.
                for (int j = 0; j < Adata.PointNum.Count; j++)
                {
                    float KeisuuExam = 1.0f;
                    if (GAMEDATA.P_Data[Adata.PointNum[j]].Syozoku == pointlist[i].SeiryokuNum && // 自勢力のもので
                        Adata.PointNum[j] != pointlist[i].PointNum)// 自分以外
                    { // ここなら、技術的余地を計算してもよいと思われる。
                        bool NextCheck = false;
                        for (int k = 0; k < pointlist[i].RP_My.Count; k++)
                        {
                            if (pointlist[i].RP_My[k].PointNum == Adata.PointNum[j])
                            {
                                NextCheck = true;// 自分たちがいるなら、判断抜ける
                                break;
                            }
                        }
                        if (NextCheck) 
                            continue; 

                        KihonCheckNum++;

                        // 技術的余地
                        KikenDo += (int)((GAMEDATA.P_Data[Adata.PointNum[j]].Hatten_Max - GAMEDATA.P_Data[Adata.PointNum[j]].Hatten) * KeisuuExam);
                    }
                }

                // A candidate that fails the count of three is never compared, even when its score
                // is the highest in the list.
                if (KihonCheckNum >= 3) // そのエリア内で自勢力が珍しくない状況ならば
                {
                    if (MaxNum < KikenDo)
                    {
                        MaxNum = KikenDo;
                        PointListNum = i;
                    }
                }
            }

            // The flagged entry is the same object the caller holds, so IsUnitSet_Yotei stays set
            // after this returns.
            if (PointListNum != -1)
            {
                pointlist[PointListNum].IsUnitSet_Yotei = true;
                GoalPointNum = pointlist[PointListNum].PointNum;
            }

            return GoalPointNum;
        }
    }
}
