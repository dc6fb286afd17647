/*
 * Groups the moment data for one lay, meaning one run of a member's moment diagram, and answers
 * queries over it. Four lists hold its pieces: zero-crossing segments, restraint stretches, peaks
 * at supports and per-segment moment info. A set of scalars holds the lay's value, its
 * zero-crossing and end positions, its shape type, its longest zero-crossing length, its largest
 * k12 and a material constant. Other code in the assembly fills the lists and scalars through
 * internal setters. Query methods then scan the moment-info list for the largest support moment,
 * the largest moment inside a position window or the smallest moment. A deep clone copies every
 * list element so that a copy can be changed without affecting the source.
 */
using System;
using System.Collections.Generic;

namespace solsaFen.Matrix
{
    public class calsavikCS_MomentLay
    {
        /// <summary>
        /// Each list starts empty rather than null, so the query methods and clone can loop over it
        /// before anything has been assigned.
        /// </summary>
        private List<calsavikCS_MomentZeroFLW> mZeroFLWCollection = new List<calsavikCS_MomentZeroFLW>();
        private List<calsavikCS_MomentRestraints> mRestraintInfoCollection = new List<calsavikCS_MomentRestraints>();
        private List<calsavikCS_MomentPeakAtSupports> mPeakAtSupportsCollection = new List<calsavikCS_MomentPeakAtSupports>();
        private List<calsavikCS_MomentInfo> mMomentInfoCollection = new List<calsavikCS_MomentInfo>();
        private double mMaxK12;
        private double mValue;
        private double mXAtZeroCrossing;
        private double mXForLayEnd;
        private calsavikEnumLayType mLayType;
        private double mMaxZeroFLWLength;
        private double mRho_MaterialConstant;

        /// <summary>
        /// Picks which of the diagram shapes sketched in the notes at the end of this class the lay
        /// follows: three for downward load and three for uplift, each placed relative to the zero
        /// line.
        /// </summary>
        public enum calsavikEnumLayType : int
        {
            DOWN_Below_Line = 1,
            DOWN_Above_Line = 2,
            DOWN_Double_Peak_Above_Line = 3,
            UPLIFT_Above_Line = 4,
            UPLIFT_Below_Line = 5,
            UPLIFT_Double_Peak_Below_Line = 6,
        }

        #region Properties for creating calculations

        /// <summary>
        /// Assigning a collection replaces the list reference, so the lay then shares that list
        /// with the caller instead of copying it.
        /// </summary>
        internal List<calsavikCS_MomentInfo> SetMomentInfoCollection { set { mMomentInfoCollection = value; } }
        public List<calsavikCS_MomentInfo> MomentInfoCollection { get { return mMomentInfoCollection; } }

        internal List<calsavikCS_MomentPeakAtSupports> SetPeakAtSupportsCollection { set { mPeakAtSupportsCollection = value; } }
        public List<calsavikCS_MomentPeakAtSupports> PeakAtSupportsCollection { get { return mPeakAtSupportsCollection; } }

        internal List<calsavikCS_MomentRestraints> SetRestraintInfoCollection { set { mRestraintInfoCollection = value; } }
        public List<calsavikCS_MomentRestraints> RestraintInfoCollection { get { return mRestraintInfoCollection; } }

        /// <summary>
        /// Unlike the other collections, this list has a public setter, so code outside the
        /// assembly can also replace it.
        /// </summary>
        public List<calsavikCS_MomentZeroFLW> ZeroFLWCollection { get { return mZeroFLWCollection; } set { mZeroFLWCollection = value; } }

        internal double SetRho_MaterialConstant { set { mRho_MaterialConstant = value; } }
        public double Rho_MaterialConstant { get { return mRho_MaterialConstant; } }

        internal double SetMaxZeroFLWLength { set { mMaxZeroFLWLength = value; } }
        public double MaxZeroFLWLength { get { return mMaxZeroFLWLength; } }

        internal calsavikEnumLayType SetLayType { set { mLayType = value; } }
        public calsavikEnumLayType LayType { get { return mLayType; } }

        internal double SetXForLayEnd { set { mXForLayEnd = value; } }
        public double XForLayEnd { get { return mXForLayEnd; } }

        internal double SetMaxK12 { set { mMaxK12 = value; } }
        public double MaxK12 { get { return mMaxK12; } }

        internal double SetValue { set { mValue = value; } }
        public double Value { get { return mValue; } }

        internal double SetXAtZeroCrossing { set { mXAtZeroCrossing = value; } }
        public double XAtZeroCrossing { get { return mXAtZeroCrossing; } }

        
        #endregion


        /// <summary>
        /// Scans the start and end support moment of each segment and keeps the one with the
        /// largest absolute value, rounded to five decimals, along with the node position where it
        /// occurs. Both outputs are reset to zero first, so an empty list returns zero at position
        /// zero.
        /// </summary>
        internal void GetMaxMoment(ref double LayMaxMoment, ref double  LayMaxMomentPos )
        {
            LayMaxMoment = 0.0;
            LayMaxMomentPos = 0.0;
            //The moments may be modified according to the rigidity
            //in the test sequences caculation
            foreach (calsavikCS_MomentInfo MomentInfo in mMomentInfoCollection )
            {
                // A value is taken only if it is strictly larger in absolute size, so on a tie the
                // earlier segment keeps its place. Example: start moments of -3.2 and then 3.2
                // leave -3.2 as the result.
                if (Math.Abs(Math.Round(MomentInfo.SupportMStart1, 5)) > Math.Abs(LayMaxMoment))
                {
                    LayMaxMoment = Math.Round(MomentInfo.SupportMStart1, 5);
                    LayMaxMomentPos = MomentInfo.NodePointStart;
                }

                if (Math.Abs(Math.Round(MomentInfo.SupportMEnd, 5)) > Math.Abs(LayMaxMoment))
                {
                    LayMaxMoment = Math.Round(MomentInfo.SupportMEnd, 5);
                    LayMaxMomentPos = MomentInfo.NodePointEnd;
                }
            }
        }

        /// <summary>
        /// Returns the signed support moment with the largest absolute value among segments that
        /// lie wholly inside the window from StartPos to EndPos. A segment that reaches past either
        /// edge is ignored, and if no segment fits, the result is 0.
        /// </summary>
        internal double GetMaxMomentBetweenPoints(double StartPos, double EndPos)
        {
            double Result = 0.0;
            //The moments may be modified according to the rigidity
            //in the test sequences caculation
            foreach (calsavikCS_MomentInfo MomentInfo in mMomentInfoCollection )
            {
                // The single & evaluates both comparisons every time; the result is the same as
                // with && because both operands are plain bool comparisons.
                if (MomentInfo.NodePointStart >= StartPos &
                    MomentInfo.NodePointEnd <= EndPos)
                {
                    // Unlike GetMaxMoment, these values are not rounded before they are compared.
                    if (Math.Abs(MomentInfo.SupportMStart1) > Math.Abs(Result))
                    {
                        Result = MomentInfo.SupportMStart1;
                    }

                    if (Math.Abs(MomentInfo.SupportMEnd) > Math.Abs(Result))
                    {
                        Result = MomentInfo.SupportMEnd;
                    }
                }
            }

            return Result;
        }
        
        /// <summary>
        /// Returns the Moment value with the smallest absolute size, keeping its sign. It starts
        /// from LARGE_NUMBER, so an empty list returns that constant. Example: moments of 5, -2 and
        /// 3 give -2.
        /// </summary>
        internal double GetMinCapacity()
        {
            double LayMinCap = calsavikCS_GlobalConstants.LARGE_NUMBER;
            foreach (calsavikCS_MomentInfo MomentInfo in mMomentInfoCollection )
            {
                if (Math.Abs(MomentInfo.Moment) < Math.Abs(LayMinCap))
                {
                    LayMinCap = MomentInfo.Moment;
                }
            }

            return LayMinCap;
        }
        
        /// <summary>
        /// Scalars are copied directly and each list element is copied through its own Clone, so
        /// the new lay's lists hold separate objects.
        /// </summary>
        internal calsavikCS_MomentLay clone()
        {
            calsavikCS_MomentLay NewLay = new calsavikCS_MomentLay();
            NewLay.mValue = this.mValue;
            NewLay.mXAtZeroCrossing = this.mXAtZeroCrossing;
            NewLay.mXForLayEnd = this.mXForLayEnd;
            NewLay.mLayType = this.mLayType;
            NewLay.mMaxZeroFLWLength = this.mMaxZeroFLWLength;

            // The new lay's lists are the empty ones created by its field initialisers, so the
            // loops add to fresh lists and do not append to the source's lists.
            foreach (calsavikCS_MomentZeroFLW ZeroFLW in this.mZeroFLWCollection)
            {
                NewLay.ZeroFLWCollection.Add(ZeroFLW.Clone());
            }

            foreach (calsavikCS_MomentRestraints RestraintInfo in this.mRestraintInfoCollection)
            {
                NewLay.RestraintInfoCollection.Add(RestraintInfo.Clone());
            }

            foreach (calsavikCS_MomentPeakAtSupports PeakAtSupports in this.mPeakAtSupportsCollection)
            {
                NewLay.PeakAtSupportsCollection.Add(PeakAtSupports.Clone());
            }

            foreach (calsavikCS_MomentInfo MomentInfo in this.mMomentInfoCollection)
            {
                NewLay.MomentInfoCollection.Add(MomentInfo.Clone());
            }

            // k12 and the material constant are copied here, after the lists; the order has no
            // effect because the list copies do not read these fields.
            NewLay.mMaxK12 = this.mMaxK12;
            NewLay.mRho_MaterialConstant = this.mRho_MaterialConstant;
            return NewLay;
        }

        #region Release Code Notes


        //DOWN_Below_Line                   (ORIGINAL Y=0)
        //
        //
        //
        //                                          ye1
        //  Y2                               Y2       *
        //   *     Y1          ORIGINAL      *      *  *  Y2
        // *  *   *  *           *--------*-*-*-*--*----*--*--*------*
        //*   * *    *       *--*-------*     *  *  *    *    *      *
        //               *----*             *    *      *          *
        //   *   *  ***
        //  *******  Y5                                     Y5
        //                                 Ye                 *
        //  Y3       Y4               *------------------------------
        //   *     * *              *   YL    YR      YE
        //*---------*---*-------*------*--------------------
        //                    *        *
        //                   ***     *
        //                    *  *
        //
        //                    *  ***
        //                   *      *



        //DOWN_Above_Line (ORIGINAL Y=0)
        //
        //
        //
        //
        //  Y2
        //   *     Y1          ORIGINAL
        // *  *   *  *           *--------*-*-*-*--*------*--*--*------*
        //*   * *    *       *--*-------*     *  *  *      *    *      *
        //          *     *--*                           *      *    *
        //   *     *   ***                                 *    *    *
        //  *******  Y5                                       *
        //                                  Ye        Y5  Y4  Y2
        //  Y3       Y4   YL    YR  YE                  *   *   *
        //   *     *   *     *   *          *---------*---*---*------
        //*------*---*-----*----------------*- - - *- - - *  Y1  *
        //        *       * *                        *   *      *
        //         * * * *                            * *      *
        //          * * *                               *
        //                                  YL              YR



        //DOWN_Double_Peak_Above_Line
        //
        //  Y2
        //   *     Y1
        // *  *   *  *           *--------*-*-*-*--*------*--*--*------*
        //*   * *    *       *--*-------*     *  *  *      *    *      *
        //          *     *--*                           *      *    *
        //   *     *   ***                                 *    *    *
        //  *******  Y5        YE1                           *
        //                      *          Y5  Y4  Y2
        //  Y3       Y4         *   Ye     *   *  * * *
        //   *     *   *     *   *---------*---*---*------
        //*------*---*-----*------*-------*   Y1  *
        //        *       * *     *      *              *
        //         * * * *         *    *
        //          * * *           *  *
        //                        YE2/YL         YR **YE3 or YL **



        //UPLIFT_Below_Line (ORIGINAL Y=0)
        //
        //
        //           Original -----------------
        //
        //
        //                    ----*           ---
        //                  ---  **       ---   ***   *
        //      *       ---     * **   --         ---**   *
        // -----*------             --              **     *
        //  *                   ye1
        //*  *                                               *
        //*  *                                                 *      Y5
        //* *     Y2              YE                            *     **
        //**      **                       Y5    Y4    Y2       *    * *
        // *   ** *   *      *          *  *      **    **  *******   *
        //  * *    *   *    ***     ***  *        *    *     Y1        *
        //   *     * * * *  *   * *                 *    *
        //    *    *                                 *  *
        //     * ***                                   *
        //       *        Y5                            *
        //                        YL     YR
        //Y3     *       Y4                                       YE1
        //        *      *                                       YE2/YL/YE3




        //UPLIFT_Above_Line
        //
        //
        //
        //          Original ------------------
        //
        //
        //           Ye
        //
        //  ** * Y1
        // *  *    *                                                YEM/YEP/YEB
        // *  *     *        Y2'  Y2  Y5 Y4                         Y5
        // * *       * * * * * **   *** * *                        * *
        // **         *      * *    *     *                      *   *
        //  *          *    *   *  *       *       *--*          Y2*  *Y4
        // *            *  *    * *         *    *--  --*---------** **
        //*              *         Y3          *--     Y1
        //*                                          *-  *-   *
        //*           YL        YR                     *------  ***
        // *                                             *----*
        //  *
        //   *    Y4'                                         YL    YR
        //    *    Y5'
        //     *
        //      ** *YE'  YEM/YEP/YEB

        #endregion
    }
}
