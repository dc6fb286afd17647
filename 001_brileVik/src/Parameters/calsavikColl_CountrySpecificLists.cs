/*
 * Caches per-country data in arrays indexed by the country enum's integer value. Most getters
 * build an entry on first call and then return the cached instance, and setters replace entries
 * directly. The wind-class and snow-zone getters rebuild on every call and overwrite what is
 * stored. The product collection is created first and its client products are loaded
 * synchronously. Plywood sections are built from that collection, so GetPlyWoodSections also
 * triggers product loading.
 */
using System.Threading.Tasks;

namespace solsaFen.Parameters
{
    public class calsavikColl_CountrySpecificLists
    {
        /// <summary>
        /// Every array has this length, so only country values 0 and 1 are usable, and any other
        /// value throws IndexOutOfRangeException.
        /// </summary>
        private const int mNumCountries = 2;
        private calsavikColl_LiveLoads[] mLiveLoadList = new calsavikColl_LiveLoads[mNumCountries];
        private calsavikCS_Factors[] mFactors = new calsavikCS_Factors[mNumCountries];
        private calsavikColl_WindClasses[] mWindClassList = new calsavikColl_WindClasses[mNumCountries];
        private calsavikColl_SnowZones[] mSnowZoneList = new calsavikColl_SnowZones[mNumCountries];
        private calsavikCS_SystemInfo[] mSystemInfo = new calsavikCS_SystemInfo[mNumCountries];
        /// <summary>
        /// The initializer already fills both slots, and the constructor then reassigns slot 0 to
        /// the same text.
        /// </summary>
        private string[] mDefaultProduct = new string[mNumCountries]
        {
            "hySPAN",
            "hySPAN",
        };
        private calsavikColl_Brackets[] mBracketList = new calsavikColl_Brackets[mNumCountries];
        private calsavikColl_Sections[] mPlyWoodSections = new calsavikColl_Sections[mNumCountries];

        private calsavikColl_Products[] mProdColl = new calsavikColl_Products[mNumCountries];

        public calsavikColl_CountrySpecificLists()
        {
            mDefaultProduct[0] = "hySPAN";
        }

        public calsavikColl_Products GetAllProducts(calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            // Region is used only when the entry is first built. A later call with a different
            // Region gets the collection built for the first one.
            if (mProdColl[(int)Country] == null)
            {
                mProdColl[(int)Country] = new calsavikColl_Products(Country, Region);
                SetClientResourcesPath(Country);
            }
            return mProdColl[(int)Country];
        }

        private void SetClientResourcesPath(calsavikEnumCountry Country)
        {
            try
            {
                // Runs GetClientProducts on a task and waits for it, so the call finishes before
                // returning. Wait wraps any failure in an AggregateException, which the empty
                // catch absorbs, and the product collection stays cached either way.
                Task ts = new Task(mProdColl[(int)Country].GetClientProducts);
                ts.Start();
                ts.Wait();
            }
            catch (System.Exception)
            {
            }
        }

        public calsavikColl_Sections GetPlyWoodSections(calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            if (mPlyWoodSections[(int)Country] == null)
            {
                string thisError = "";
                // Builds from this country's product collection, which GetAllProducts creates and
                // loads first if needed.
                mPlyWoodSections[(int)Country] = new calsavikColl_Sections(GetAllProducts(Country, Region));
                mPlyWoodSections[(int)Country].PopulatePlywoodList(Country, Region);
                if (thisError != "")
                    throw new calsavikCS_Exception(thisError, "BracketList");
            }
            return mPlyWoodSections[(int)Country];
        }

        public calsavikColl_Brackets GetBracketList(calsavikEnumCountry Country)
        {
            if (mBracketList[(int)Country] == null)
            {
                string thisError = "";
                // Bracket construction reports problems through the ref string. The instance is
                // stored before the check, so a later call returns it without throwing.
                mBracketList[(int)Country] = new calsavikColl_Brackets(Country, ref thisError);
                if (thisError != "")
                    throw new calsavikCS_Exception(thisError, "BracketList");
            }
            return mBracketList[(int)Country];
        }

        public string GetDefaultProduct(calsavikEnumCountry Country)
        {
            return mDefaultProduct[(int)Country];
        }

        public void SetDefaultProduct(calsavikEnumCountry Country,string Value)
        {
            mDefaultProduct[(int)Country] = Value;
        }

        public calsavikCS_SystemInfo GetSystemInfo(calsavikEnumCountry Country)
        {
            // Created empty on first request. Setting null through SetSystemInfo makes the next
            // call create a fresh one.
            if (mSystemInfo[(int)Country] == null)
            {
                mSystemInfo[(int)Country] = new calsavikCS_SystemInfo();
            }
            return mSystemInfo[(int)Country];
        }

        public void SetSystemInfo(calsavikEnumCountry Country,calsavikCS_SystemInfo Value)
        {
            mSystemInfo[(int)Country] = Value;
        }

        public calsavikColl_WindClasses GetWindClassList(calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            // Builds a new collection on every call, replacing whatever was stored before,
            // including a value passed to SetWindClassList.
            mWindClassList[(int)Country] = new calsavikColl_WindClasses(Country, Region);
            return mWindClassList[(int)Country];
        }

        public void SetWindClassList(calsavikEnumCountry Country, calsavikColl_WindClasses Value )
        {
            mWindClassList[(int)Country] = Value;
        }

        public calsavikColl_SnowZones GetSnowZoneList(calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            // As with wind classes, this is rebuilt on each call and replaces the stored value.
            mSnowZoneList[(int)Country] = new calsavikColl_SnowZones(Country, Region);
            return mSnowZoneList[(int)Country];
        }

        public void SetSnowZoneList(calsavikEnumCountry Country, calsavikColl_SnowZones Value)
        {
            mSnowZoneList[(int)Country] = Value;
        }

        public calsavikCS_Factors GetFactors(calsavikEnumCountry Country)
        {
            // Built on first request per country, independent of region.
            if (mFactors[(int)Country] == null)
            {
                mFactors[(int)Country] = new calsavikCS_Factors(Country);
            }
            return mFactors[(int)Country];
        }

        public calsavikColl_LiveLoads GetLiveLoadList(calsavikEnumCountry Country)
        {
            // Built on first request and seeded with the country's three standard loads.
            if (mLiveLoadList[(int)Country] == null)
            {
                mLiveLoadList[(int)Country] = new calsavikColl_LiveLoads(Country);

            }
            return mLiveLoadList[(int)Country];
        }


        public void SetLiveLoadList(calsavikEnumCountry Country, calsavikColl_LiveLoads Value)
        {
            mLiveLoadList[(int)Country] = Value;
        }

    }
}
