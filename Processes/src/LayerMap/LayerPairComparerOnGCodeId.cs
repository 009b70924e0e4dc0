/*
 * Orders LayerPairs by ascending GCodeId, placing a null pair before any non-null pair and
 * treating two nulls as equal.
 */
using System.Collections.Generic;

namespace Processes.LayerMap
{
    public class LayerPairComparerOnGCodeId : IComparer<LayerPair>
    {
        public int Compare(LayerPair x, LayerPair y)
        {
            if (x != null)
            {
                return y != null ? x.GCodeId.CompareTo(y.GCodeId) : 1;
            }

            return y != null ? -1 : 0;
        }
    }
}
