/*
 * Holds a fixed set of load and duration factors, chosen once when the object is built from a
 * country and the calling system. The constructor runs one of two blocks of literal values and
 * stores them in private fields. Each value is then read through an internal get-only property, so
 * the set cannot change after construction. New Zealand values are used only when the country is
 * New Zealand and the calling system is None or layITout. Every other case, including any country
 * other than New Zealand, gets the second block, which differs from the first in just four
 * factors.
 */
namespace solsaFen.Parameters
{
    /// <summary>
    /// Class to hold the load factors 
    /// </summary>
    public class calsavikCS_Factors
    {
        /// <summary>
        /// mDL_ONLY_FACTOR is the DL only factor, 1.35
        /// </summary>
        private double mDL_ONLY_FACTOR;
        /// <summary>
        /// Roof gravity duration factor: 0.8 in the New Zealand branch and 0.94 in the other. It is
        /// one of the four fields whose value depends on the branch taken in the constructor.
        /// </summary>
        private double mDLANDLL_ROOF_DURATION_FACTOR;
        /// <summary>
        /// Gravity-with-wind duration factor: 0.6 for New Zealand and 0.57 otherwise. Its fastener
        /// counterpart is 0.57 in both branches.
        /// </summary>
        private double mDL_DURATIONFACTOR;
        /// <summary>
        /// mDL_COMBINED_DOWN_FACTOR is the combined down DL factor, 1.2
        /// </summary>
        private double mDL_COMBINED_DOWN_FACTOR;
        private double mDLANDLL_FLOOR_DURATION_FACTOR;
        private double mQ_LOAD_FACTOR;
        private double mDLANDLL_FLOOR_POINT_DURATION_FACTOR;
        /// <summary>
        /// 0.8 in the New Zealand branch and 0.9 in the other, so the two countries weigh gravity
        /// differently when it is combined with low wind.
        /// </summary>
        private double mDL_LOW_LOAD_FACTOR;
        private double mDL_AND_SNOW_DURATION_FACTOR_ALPINE;

        /// <summary>
        /// 0.8 for New Zealand, the same as the alpine value, but 0.94 in the other branch. Alpine
        /// and sub-alpine therefore differ in only one branch.
        /// </summary>
        private double mDL_AND_SNOW_DURATION_FACTOR_SUBALPINE;

        private double mDL_WIND_UPLIFT_FACTOR;

        private double mWIND_DURATION_FACTOR;

        private double mQ_LOAD_FACTOR_SNOW_ROOF;
        private double mQ_LOAD_FACTOR_SNOW;
        /// <summary>
        /// This field and the seven fastener factors after it hold identical values in both
        /// constructor branches, so the country choice has no effect on them.
        /// </summary>
        private double mDL_DURATIONFACTOR_FASTENER;
        private double mDLANDLL_ROOF_DURATION_FACTOR_FASTENER;
        private double mDLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
        private double mDLANDLL_FLOOR_POINT_DURATION_FACTOR_FASTENER;
        private double mDLANDLL_ROOF_POINT_DURATION_STUD_FASTENER;
        private double mDL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
        private double mDL_AND_SNOW_DURATION_FACTOR_SUB_ALPINE_FASTENER;
        /// <summary>
        /// 1.14 in both branches; it is the only fastener factor above 1.
        /// </summary>
        private double mWIND_DURATION_FACTOR_FASTENER;


        //difference in strength and df values
        //for joist punching
        private double mJoist_Uplift_React_Strength;
        /// <summary>
        /// The joist pair is 0.6 for strength and 0.3 for deflection in both branches, so the two
        /// checks use different factors.
        /// </summary>
        private double mJoist_Uplift_React_Defl;

        /// <summary>
        /// Unlike the joist pair, both bearer uplift factors are 1 in both branches.
        /// </summary>
        private double mBearer_Uplift_React_Defl;
        private double mBearer_Uplift_React_Strength;
        /// <summary>
        /// Set to 1 in both branches.
        /// </summary>
        private double mSnowShieldingFactor;
        /// <summary>
        /// Set to 1.4 in both branches.
        /// </summary>
        private double mCeilingPointLoad;

        /// <summary>
        /// Each property below only returns its backing field and none has a setter, so every value
        /// comes from the constructor alone.
        /// </summary>
        internal double CeilingPointLoad
        {
            get
            {
                return mCeilingPointLoad;
            }
        }
        internal double SnowShieldingFactor
        {
            get
            {
                return mSnowShieldingFactor;
            }
        }
        internal double Bearer_Uplift_React_Strength
        {
            get
            {
                return mBearer_Uplift_React_Strength;
            }
        }

        internal double Bearer_Uplift_React_Defl
        {
            get
            {
                return mBearer_Uplift_React_Defl;
            }
        }

        internal double Joist_Uplift_React_Defl
        {
            get
            {
                return mJoist_Uplift_React_Defl;
            }
        }

        internal double Joist_Uplift_React_Strength
        {
            get
            {
                return mJoist_Uplift_React_Strength;
            }
        }
        internal double WIND_DURATION_FACTOR_FASTENER
        {
            get
            {
                return mWIND_DURATION_FACTOR_FASTENER;
            }
        }
        internal double DL_AND_SNOW_DURATION_FACTOR_SUBALPINE_FASTENER
        {
            get
            {
                return mDL_AND_SNOW_DURATION_FACTOR_SUB_ALPINE_FASTENER;
            }
        }

        internal double DL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER
        {
            get
            {
                return mDL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER;
            }
        }

        internal double DLANDLL_ROOF_POINT_DURATION_STUD_FASTENER
        {
            get
            {
                return mDLANDLL_ROOF_POINT_DURATION_STUD_FASTENER;
            }
        }
        internal double DLANDLL_FLOOR_POINT_DURATION_FACTOR_FASTENER
        {
            get
            {
                return mDLANDLL_FLOOR_POINT_DURATION_FACTOR_FASTENER;
            }
        }
        internal double DLANDLL_FLOOR_DURATION_FACTOR_FASTENER
        {
            get
            {
                return mDLANDLL_FLOOR_DURATION_FACTOR_FASTENER;
            }
        }
        internal double DLANDLL_ROOF_DURATION_FACTOR_FASTENER
        {
            get
            {
                return mDLANDLL_ROOF_DURATION_FACTOR_FASTENER;
            }
        }
        internal double DL_DURATIONFACTOR_FASTENER
        {
            get
            {
                return mDL_DURATIONFACTOR_FASTENER;
            }
        }
        internal double Q_LOAD_FACTOR_SNOW
        {
            get
            {
                return mQ_LOAD_FACTOR_SNOW;
            }
        }
        internal double Q_LOAD_FACTOR_SNOW_ROOF
        {
            get
            {
                return mQ_LOAD_FACTOR_SNOW_ROOF;
            }
        }
        internal double WIND_DURATION_FACTOR
        {
            get
            {
                return mWIND_DURATION_FACTOR;
            }
        }

        /// <summary>
        /// [0]=0.9, Reduction of Dead Load for Wind Uplift checks
        /// </summary>
        internal double DL_WIND_UPLIFT_FACTOR
        {
            get
            {
                return mDL_WIND_UPLIFT_FACTOR;
            }
        }
        internal double DL_AND_SNOW_DURATION_FACTOR_SUBALPINE
        {
            get
            {
                return mDL_AND_SNOW_DURATION_FACTOR_SUBALPINE;
            }
        }
        internal double DL_AND_SNOW_DURATION_FACTOR_ALPINE
        {
            get
            {
                return mDL_AND_SNOW_DURATION_FACTOR_ALPINE;
            }
        }
        internal double DL_ONLY_FACTOR
        {
            get
            {
                return mDL_ONLY_FACTOR;
            }
        }
        internal double DL_DURATIONFACTOR
        {
            get
            {
                return mDL_DURATIONFACTOR;
            }
        }

        /// <summary>
        /// [0]=1.2, Load Factor for Dead Loads when checking deflections with mechanical fasteners
        /// </summary>
        internal double DL_COMBINED_DOWN_FACTOR
        {
            get
            {
                return mDL_COMBINED_DOWN_FACTOR;
            }
        }
        internal double DLANDLL_FLOOR_DURATION_FACTOR
        {
            get
            {
                return mDLANDLL_FLOOR_DURATION_FACTOR;
            }
        }
        internal double Q_LOAD_FACTOR
        {
            get
            {
                return mQ_LOAD_FACTOR;
            }
        }
        internal double DLANDLL_FLOOR_POINT_DURATION_FACTOR
        {
            get
            {
                return mDLANDLL_FLOOR_POINT_DURATION_FACTOR;
            }
        }
        internal double DL_LOW_LOAD_FACTOR
        {
            get
            {
                return mDL_LOW_LOAD_FACTOR;
            }
        }
        internal double DLANDLL_ROOF_DURATION_FACTOR
        {
            get
            {
                return mDLANDLL_ROOF_DURATION_FACTOR;
            }
        }

        /// <summary>
        /// Builds the factor set for the given country. The argument is copied into a local so that
        /// the New Zealand case can be redirected to the other branch without reassigning the
        /// parameter.
        /// </summary>
        internal calsavikCS_Factors(calsavikEnumCountry Country)
        {
            calsavikEnumCountry mCountry = Country;

            // CallingSystem is read at this moment, so it must already hold the calling system
            // before a factors object is created; a later change does not update objects built
            // earlier. Because & binds tighter than &&, the test reads as New Zealand and (system
            // is not None and system is not layITout). Example: New Zealand with layITout or None
            // keeps the New Zealand values, while New Zealand with any other system is switched to
            // Australia.
            if (Country == calsavikEnumCountry.NewZealand && designITLists.CallingSystem != calsavikEnumSystem.None & designITLists.CallingSystem != calsavikEnumSystem.layITout)
            {
                mCountry = calsavikEnumCountry.Australia;
            }

            // Only a country still equal to NewZealand after the redirect reaches this branch.
            // Everything else falls to the else block.
            if (mCountry == calsavikEnumCountry.NewZealand)
            {
                //load and duration factors
                mDL_ONLY_FACTOR = 1.35;//gravity only action
                mDLANDLL_ROOF_DURATION_FACTOR = 0.8;//gravity only roof load
                mDL_DURATIONFACTOR = 0.6;//gravity and wind
                mDL_COMBINED_DOWN_FACTOR = 1.2;//gravity and gravity for deflections
                mDLANDLL_FLOOR_DURATION_FACTOR = 0.8;//gravity only floor load
                mQ_LOAD_FACTOR = 1.5;//fitting live load factor
                mDLANDLL_FLOOR_POINT_DURATION_FACTOR = 0.94;//gravity point load
                mDL_LOW_LOAD_FACTOR = 0.8; //combining gravity with low wind
                // Alpine and sub-alpine snow factors are both 0.8 in this branch.
                mDL_AND_SNOW_DURATION_FACTOR_ALPINE = 0.8;
                mDL_AND_SNOW_DURATION_FACTOR_SUBALPINE = 0.8;
                mDL_WIND_UPLIFT_FACTOR = 0.9;//Reduction of Dead Load for Wind Uplift checks
                mWIND_DURATION_FACTOR = 1;//wind duration factor
                mQ_LOAD_FACTOR_SNOW_ROOF = 0;
                mQ_LOAD_FACTOR_SNOW = 0.4;
                //stud to plate fasteners
                mDL_DURATIONFACTOR_FASTENER = 0.57;
                mDLANDLL_ROOF_DURATION_FACTOR_FASTENER = 0.77;
                mDLANDLL_FLOOR_DURATION_FACTOR_FASTENER = 0.69;
                mDLANDLL_FLOOR_POINT_DURATION_FACTOR_FASTENER = 0.77;
                mDLANDLL_ROOF_POINT_DURATION_STUD_FASTENER = 0.86;
                mDL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER = 0.69;
                mDL_AND_SNOW_DURATION_FACTOR_SUB_ALPINE_FASTENER = 0.77;
                mWIND_DURATION_FACTOR_FASTENER = 1.14;
                //joist uplift
                mJoist_Uplift_React_Strength = 0.6;
                mJoist_Uplift_React_Defl = 0.3;
                //bearer uplift
                mBearer_Uplift_React_Defl =1;
                mBearer_Uplift_React_Strength = 1;
                mSnowShieldingFactor = 1;
                mCeilingPointLoad = 1.4;
            }
            else
            {
                //load and duration factors
                mDL_ONLY_FACTOR = 1.35;//gravity only action
                // This block is reached for Australia, for any other country value, and for a
                // redirected New Zealand call. The roof factor here is 0.94, compared with 0.8 in
                // the New Zealand branch.
                mDLANDLL_ROOF_DURATION_FACTOR = 0.94;//gravity only area loads
                // 0.57 here against 0.6 in the New Zealand branch; it equals the fastener value
                // set below.
                mDL_DURATIONFACTOR = 0.57;//gravity and wind
                // The same 1.2 as in the New Zealand branch.
                mDL_COMBINED_DOWN_FACTOR = 1.2;
                mDLANDLL_FLOOR_DURATION_FACTOR = 0.8;//gravity only floor
                mQ_LOAD_FACTOR = 1.5;//fitting live load factor
                mDLANDLL_FLOOR_POINT_DURATION_FACTOR = 0.94;//gravity only point load
                // 0.9 here against 0.8 in the New Zealand branch.
                mDL_LOW_LOAD_FACTOR = 0.9; //combining gravity with low wind
                mDL_AND_SNOW_DURATION_FACTOR_ALPINE = 0.8;
                // 0.94 here while the alpine factor above stays 0.8, so alpine and sub-alpine
                // differ only in this branch.
                mDL_AND_SNOW_DURATION_FACTOR_SUBALPINE = 0.94;// different for alpine
                mDL_WIND_UPLIFT_FACTOR = 0.9;//Reduction of Dead Load for Wind Uplift checks
                mWIND_DURATION_FACTOR = 1;//wind duration factor
                mQ_LOAD_FACTOR_SNOW_ROOF = 0;
                mQ_LOAD_FACTOR_SNOW = 0.4;
                //stud to plate
                mDL_DURATIONFACTOR_FASTENER = 0.57;
                mDLANDLL_ROOF_DURATION_FACTOR_FASTENER = 0.77;
                mDLANDLL_FLOOR_DURATION_FACTOR_FASTENER = 0.69;
                mDLANDLL_FLOOR_POINT_DURATION_FACTOR_FASTENER = 0.77;
                mDLANDLL_ROOF_POINT_DURATION_STUD_FASTENER = 0.86;
                mDL_AND_SNOW_DURATION_FACTOR_ALPINE_FASTENER = 0.69;
                mDL_AND_SNOW_DURATION_FACTOR_SUB_ALPINE_FASTENER = 0.77;
                mWIND_DURATION_FACTOR_FASTENER = 1.14;
                //joist uplift
                mJoist_Uplift_React_Strength = 0.6;
                mJoist_Uplift_React_Defl = 0.3;
                //bearer uplift
                mBearer_Uplift_React_Defl = 1;
                mBearer_Uplift_React_Strength = 1;
                mSnowShieldingFactor = 1;
                // The last assignment in the block. Every field is set in both branches, so no
                // factor keeps its default of zero.
                mCeilingPointLoad = 1.4;
            }

        }

    }
}
