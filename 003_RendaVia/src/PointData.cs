/*
 * Holds the state of one point on the map. The constructor reads the point's position, name,
 * maximums, three terrain values and area from MD for index num. It also creates an empty CardInfo
 * slot and a GraphEffectData for the point. The remaining fields hold display timers and the
 * values used for experience calculations.
 */
namespace RendaVia
{
    /// <summary>
    /// 各拠点用データ
    /// </summary>
    public class PointData
    {
        /// <summary>
        /// すべてのぽにんとから見て何番目の拠点か
        /// </summary>
        public int PointNum = -1;
        /// <summary>
        /// 拠点X座標
        /// </summary>
        public int X;
        /// <summary>
        /// 拠点Y座標
        /// </summary>
        public int Y;
        /// <summary>
        /// 拠点所属ID（無所属ならIDはboonと同値になり、ほかの変数もぜんぶクリア）
        /// </summary>
        public int Syozoku = 11;
        /// <summary>
        /// 各孔鉄度
        /// </summary>
        public int Hatten, Hatten_Max, Gijyutu, Gijyutu_Max;
        /// <summary>
        /// 各硬直経験値
        /// </summary>
        public int Hatten_Exp, Diffence_Exp;
        /// <summary>
        /// 拠点防御力
        /// </summary>
        public int Diffence, Diffence_Max;
        /// <summary>
        /// カード獲得のためのポイント（ポイントが100になればカードを配給）
        /// </summary>
        public int CardGetPoint;
        /// <summary>
        /// 拠点所属エリアID
        /// </summary>
        public int AreaSyozoku = -1;
        /// <summary>
        /// カード取得フラグ
        /// </summary>
        public bool IsCardGet;


        /// <summary>
        /// 拠点名
        /// </summary>
        public string Name = "";


        /// <summary>
        /// 拠点の地形（Main配列の位置）
        /// </summary>
        public int[] Tikei;

        public int AlphaForFadeIn = 255;
        public GraphEffectData Effect;

        public float WaitTimer;

        public int BeforeHP;
        /// <summary>
        /// The constructor replaces this UNIT_NO initializer.
        /// </summary>
        public int BeforeCardType =ConstParam.UNIT_NO;

        /// <summary>
        /// 防衛成功か失敗かの表示に使う大矢印の赤枠
        /// </summary>
        public bool IsAttackArea;
        public float WaitTimer_ForAttackWaku;

        /// <summary>
        /// そえ付けのカード
        /// </summary>
        public CardInfo Card;


        /// <summary>
        /// 獲得経験値計算時に使用
        /// </summary>
        public int Diffence_ForExpCalc;
        public int Hatten_ForExpCalc;
        public float Gijyutu_ForExpCalc;

        
        public PointData(int num)
        {
            // Set to one less than MD.GetDataNum(DDT.UNIT), which replaces the field initializer.
            this.BeforeCardType =MD.GetDataNum(DDT.UNIT)-1;
            PointNum = num;

            //現状
            X = MD.GetInt(DDT.POINT, num, (int)DPOINT.X);
            Y = MD.GetInt(DDT.POINT, num, (int)DPOINT.Y);
            Name = MD.GetName(DDT.POINT, num);
            Hatten_Max = MD.GetInt(DDT.POINT, num, (int)DPOINT.HATTEN_MAX);
            Diffence_Max = MD.GetInt(DDT.POINT, num, (int)DPOINT.DIFFENCE);

            // Exactly three terrain slots, taken from TIKEI1 to TIKEI3 in that order.
            Tikei = new int[3];
            Tikei[0] = MD.GetInt(DDT.POINT, num,(int)DPOINT.TIKEI1);
            Tikei[1] = MD.GetInt(DDT.POINT, num,(int)DPOINT.TIKEI2);
            Tikei[2] = MD.GetInt(DDT.POINT, num,(int)DPOINT.TIKEI3);


            AreaSyozoku = MD.GetInt(DDT.POINT, num, (int)DPOINT.SYOZOKU_AREA);

            Gijyutu_Max = 100;
            Gijyutu_Max = 250;

            // Starts with a UNIT_NO card whose HP is 0, while Attack and Deffence stay at 3 until
            // a SetData call.
            Card = new CardInfo(ConstParam.UNIT_NO,0,0,0);

            // Each point gets its own effect, built from the same index num.
            Effect = new GraphEffectData(num);
        }

    }

}
