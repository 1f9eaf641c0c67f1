/*
 * Holds three turn flags as public fields, all false until set; the constructor does nothing.
 */
using Jalvirix;

namespace RendaVia
{
        /// <summary>
        /// 構造体のつもり
        /// </summary>
        public class TURNDATASET
        {
                public bool IsUnitSet;
                public bool IsMyTurnEnd;
                public bool IsTurnEndButtonPush;

                public TURNDATASET()
                {
                }
        }
}
