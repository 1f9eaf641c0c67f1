/*
 * Groups point numbers for one area in a list that starts empty.
 */
using System.Collections.Generic;

namespace RendaVia
{
    public class AreaData
    {
        public List<int> PointNum;

        public AreaData()
        {
            PointNum = new List<int>();
        }
    }
}
