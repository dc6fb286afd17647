/*
 * Holds a named set of deflection limits. For each load case (dead, live, wind, concentrated live,
 * roof live and the cantilever variants) it stores a ratio and a limit, plus a dynamic value and a
 * section count. Each value is exposed twice: through a read-write property named like the
 * constructor parameter, and through a read-only descriptive alias of the same field. The full
 * constructor fills every case, with the cantilever, roof and point values defaulting to 0. The
 * four-argument constructor builds a Custom limit with only dead-load and overhang values.
 */
using System;

namespace solsaFen.Parameters
{

    public class calsavikLimit
    {
        /// <summary>
        /// Set only by the constructors, since LimitName has no setter.
        /// </summary>
        private calsavikLimitCollection.calsavikEnum_LimitName mLimitName;
        private double mDefinite_Limit_LLPoint;
        private double mSpan_On_LLPoint;
        private double mSO_LL_R;
        private double mDL_LL_R;
        private double mSO_LL_C;
        private double mDL_LL_C;
        private double mSO_DL_C;
        private double mDL_DL_C;
        private double mDyn;
        private int mSectionsCount;
        private double mSpan_On_DL;
        private double mDefinite_Limit_DL;
        private double mSpan_On_LL;
        private double mDefinite_Limit_LL;
        private double mSpan_On_WL;
        private double mDefinite_Limit_WL;
        private double mDL_LL_R_C;
        private double mSO_LL_R_C;

        /// <summary>
        /// Always stored as an integer, because the constructor converts it from a double.
        /// </summary>
        public int SectionsCount { get { return mSectionsCount; } set { mSectionsCount = value; } }

        public double Span_On_DL
        {
            get { return mSpan_On_DL; }
            set { mSpan_On_DL = value; }
        }

        public double Definite_Limit_DL
        {
            get { return mDefinite_Limit_DL; }
            set { mDefinite_Limit_DL = value; }
        }

        /// <summary>
        /// This alias and Span_On_DL share one field, so setting Span_On_DL changes what this
        /// returns.
        /// </summary>
        public double DeadLoadDeflectionRatio
        {
            get { return mSpan_On_DL; }
        }

        public double DeadLoadDeflectionLimit
        {
            get { return mDefinite_Limit_DL; }
        }

        public double Span_On_LL
        {
            get { return mSpan_On_LL; }
            set { mSpan_On_LL = value; }
        }

        public double Definite_Limit_LL
        {
            get { return mDefinite_Limit_LL; }
            set { mDefinite_Limit_LL = value; }
        }

        public double LiveLoadDeflectionRatio
        {
            get { return mSpan_On_LL; }
        }

        public double LiveLoadDeflectionLimit
        {
            get { return mDefinite_Limit_LL; }
        }

        public double Dyn
        {
            get { return mDyn; }
            set { mDyn = value; }
        }

        public double DynamicDeflectionLimit
        {
            get { return mDyn; }
        }

        public double Span_On_WL
        {
            get { return mSpan_On_WL; }
            set { mSpan_On_WL = value; }
        }

        public double Definite_Limit_WL
        {
            get { return mDefinite_Limit_WL; }
            set { mDefinite_Limit_WL = value; }
        }

        public double WindLoadDeflectionRatio
        {
            get { return mSpan_On_WL; }
        }

        public double WindLoadDeflectionLimit
        {
            get { return mDefinite_Limit_WL; }
        }

        public double DL_DL_C
        {
            get { return mDL_DL_C; }
            set { mDL_DL_C = value; }
        }

        public double SO_DL_C
        {
            get { return mSO_DL_C; }
            set { mSO_DL_C = value; }
        }

        /// <summary>
        /// In every pair, the DL-prefixed field feeds the Limit alias and the SO-prefixed field
        /// feeds the Ratio alias.
        /// </summary>
        public double CantDeadLoadDeflectionLimit
        {
            get { return mDL_DL_C; }
        }

        public double CantDeadLoadDeflectionRatio
        {
            get { return mSO_DL_C; }
        }

        public double DL_LL_C
        {
            get { return mDL_LL_C; }
            set { mDL_LL_C = value; }
        }

        public double SO_LL_C
        {
            get { return mSO_LL_C; }
            set { mSO_LL_C = value; }
        }

        public double CantLiveLoadDeflectionLimit
        {
            get { return mDL_LL_C; }
        }

        public double CantLiveLoadDeflectionRatio
        {
            get { return mSO_LL_C; }
        }

        public double DL_LL_R
        {
            get { return mDL_LL_R; }
            set { mDL_LL_R = value; }
        }

        public double SO_LL_R
        {
            get { return mSO_LL_R; }
            set { mSO_LL_R = value; }
        }

        public double LiveLoadRoofDeflectionLimit
        {
            get { return mDL_LL_R; }
        }

        public double LiveLoadRoofDeflectionRatio
        {
            get { return mSO_LL_R; }
        }

        public double Span_On_LLPoint
        {
            get { return mSpan_On_LLPoint; }
            set { mSpan_On_LLPoint = value; }
        }

        public double Definite_Limit_LLPoint
        {
            get { return mDefinite_Limit_LLPoint; }
            set { mDefinite_Limit_LLPoint = value; }
        }

        public double LiveLoadConcentratedRatio
        {
            get { return mSpan_On_LLPoint; }
        }

        public double LiveLoadConcentratedLimit
        {
            get { return mDefinite_Limit_LLPoint; }
        }

        public double DL_LL_R_C
        {
            get { return mDL_LL_R_C; }
            set { mDL_LL_R_C = value; }
        }

        public double SO_LL_R_C
        {
            get { return mSO_LL_R_C; }
            set { mSO_LL_R_C = value; }
        }
        public double CantLiveLoadRoofDeflectionLimit
        {
            get { return mDL_LL_R_C; }
        }

        public double CantLiveLoadRoofDeflectionRatio
        {
            get { return mSO_LL_R_C; }
        }

        public calsavikLimitCollection.calsavikEnum_LimitName LimitName
        {
            get { return mLimitName; }
        }

        /// <summary>
        /// Arguments are positional, and the order changes between groups: dynamic first, then
        /// ratio before limit for dead, live and wind. The cantilever and roof groups put the limit
        /// first, the point group puts the ratio first, and the roof cantilever group puts the
        /// limit first again. Callers should use named arguments or match this order exactly.
        /// </summary>
        public calsavikLimit(calsavikLimitCollection.calsavikEnum_LimitName inLimitName, double inDYN, double inSO_DL, double inDL_DL, double inSO_LL, double inDL_LL, double inSO_WL, double inDL_WL, double inSECTIONCOUNT, double inDL_DL_C = 0, double inSO_DL_C = 0, double inDL_LL_C = 0, double inSO_LL_C = 0, double inDL_LL_R = 0, double inSO_LL_R = 0, double inSO_LL_Point = 0, double inDL_LL_Point = 0, double inDL_LL_R_C = 0, double inSO_LL_R_C = 0)
        {
            mLimitName = inLimitName;
            Span_On_DL = inSO_DL;
            Definite_Limit_DL = inDL_DL;
            Span_On_LL = inSO_LL;
            Definite_Limit_LL = inDL_LL;
            Span_On_WL = inSO_WL;
            Definite_Limit_WL = inDL_WL;
            Dyn = inDYN;
            DL_DL_C = inDL_DL_C;
            SO_DL_C = inSO_DL_C;
            DL_LL_C = inDL_LL_C;
            SO_LL_C = inSO_LL_C;
            DL_LL_R = inDL_LL_R;
            SO_LL_R = inSO_LL_R;
            Span_On_LLPoint = inSO_LL_Point;
            Definite_Limit_LLPoint = inDL_LL_Point;
            // Writes the fields directly, which has the same effect as the other property setters.
            mSO_LL_R_C = inSO_LL_R_C;
            mDL_LL_R_C = inDL_LL_R_C;
            // Convert.ToInt32 rounds to the nearest integer, with halves going to even: 2.7 gives
            // 3, 2.5 gives 2 and 3.5 gives 4.
            SectionsCount = Convert.ToInt32(inSECTIONCOUNT);
        }

        public calsavikLimit(double inDeflectionRatio, double inDeflectionLimit, double inOHDeflectionRatio, double inOHDeflectionLimit)
        {
            // Every field not assigned here stays 0, including Dyn and SectionsCount.
            mLimitName = calsavikLimitCollection.calsavikEnum_LimitName.Custom;
            Span_On_DL = inDeflectionRatio;
            Definite_Limit_DL = inDeflectionLimit;
            SO_DL_C = inOHDeflectionRatio;
            DL_DL_C = inOHDeflectionLimit;
        }


    }
}
