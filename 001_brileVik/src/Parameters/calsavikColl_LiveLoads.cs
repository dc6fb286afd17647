/*
 * A list of live loads with lookups by position, display text, UDL alone, UDL with point load, or
 * ID string. Every lookup returns null instead of throwing when nothing matches. The country
 * constructor seeds three standard loads, and the parameterless one leaves the list empty. The
 * indexers route to get_Item, and the int indexer hides List's own.
 */
using System.Collections.Generic;

namespace solsaFen.Parameters
{
    public class calsavikColl_LiveLoads : List<calsavikCS_LiveLoad>
    {

        public calsavikCS_LiveLoad get_ItemPretty(string DisplayName)
        {
            foreach (var CurrentLL in this)
            {
                // Ignores case and spaces, so "3.0kpa/2.7KN" matches "3.0 kPa/2.7 kN". The first
                // match wins.
                if (CurrentLL.ToString().ToUpper().Replace(" ", "") == DisplayName.ToUpper().Replace(" ", ""))
                    return CurrentLL;
            }
            return null;
        }

        public calsavikCS_LiveLoad get_Item(int index)
        {
            // An index past the end returns null, but a negative index reaches the base indexer
            // and throws ArgumentOutOfRangeException.
            if (index <= Count - 1)
                return base[index];
            else
                return null;
        }

        public void set_Item(int index, calsavikCS_LiveLoad Value)
        {
            // An out-of-range index is ignored without error.
            if (index >= 0 && index < Count)
            {
                RemoveAt(index);
                Insert(index, Value);
            }
        }

        public calsavikCS_LiveLoad get_Item(double UDL, double PointLoad)
        {
            // Compares formatted text, so values match after rounding to one decimal. For example,
            // asking for 2.04 and 1.8 finds a stored 2.0/1.8 entry.
            string AskedFor =  calsavikCS_LiveLoad.GetLiveLoadToString( UDL,  PointLoad);
            foreach (calsavikCS_LiveLoad CurrentLL in this)
            {
                if (CurrentLL.ToString() == AskedFor)
                    return CurrentLL;
            }
            return null;
        }

        public calsavikCS_LiveLoad get_Item(double UDL)
        {
            foreach (calsavikCS_LiveLoad CurrentLL in this)
            {
                // Uses exact double equality and returns the first match, so 2 finds the 2 kPa/1.8
                // kN entry.
                if (CurrentLL.UDL == UDL)
                    return CurrentLL;
            }
            return null;
        }
        public calsavikCS_LiveLoad get_Item(string IdToCheck)
        {
            foreach (calsavikCS_LiveLoad CurrentLL in this)
            {
                // Accepts either the ToString form "3.0 kPa/2.7 kN" or the Id form "3.0/2.7".
                // Spaces are ignored, but case is not.
                if (CurrentLL.ToString().Replace(" ", "") == IdToCheck.Replace(" ", ""))
                    return CurrentLL;
                if (CurrentLL.Id().Replace(" ", "") == IdToCheck.Replace(" ", ""))
                    return CurrentLL;
            }
            return null;
        }


        /// <summary>
        /// All four indexers are read-only and share the name LiveLoad. Reading through a
        /// List&lt;calsavikCS_LiveLoad&gt; reference still uses the base indexer, which throws when
        /// out of range.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("LiveLoad")]
        public new calsavikCS_LiveLoad this[int index]
        {
            get { return get_Item(index); }
        }

        [System.Runtime.CompilerServices.IndexerName("LiveLoad")]
        public calsavikCS_LiveLoad this[string IdToCheck]
        {
            get { return get_Item(IdToCheck); }
        }

        [System.Runtime.CompilerServices.IndexerName("LiveLoad")]
        public calsavikCS_LiveLoad this[double UDL]
        {
            get { return get_Item(UDL); }
        }

        [System.Runtime.CompilerServices.IndexerName("LiveLoad")]
        public calsavikCS_LiveLoad this[double UDL, double PointLoad]
        {
            get { return get_Item(UDL, PointLoad); }
        }

        public calsavikColl_LiveLoads(calsavikEnumCountry Country)
        {
            // Arguments run Country, UDL, point load, ShiL, ShiS, ShiSConcentrated,
            // ShiLConcentrated, so the first entry gets ShiL 0.333333 and ShiS 1. Every seeded
            // load has ShiC 0 and is not a storage floor.
            Add(new calsavikCS_LiveLoad(Country, 1.5, 1.8, 0.333333, 1, 1, 0.4));
            Add(new calsavikCS_LiveLoad(Country, 2, 1.8, 0.4, 0.7, 1, 0.6));
            Add(new calsavikCS_LiveLoad(Country, 3, 2.7, 0.4, 0.7, 1, 0.6));
        }

        public calsavikColl_LiveLoads()
        {
        }

    }

}
