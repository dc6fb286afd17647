/*
 * Builds the line and point loads for each roof load case, runs a matrix analysis on them and then
 * applies the deflection and strength checks. Each class derives from calsavikLoadCaseBase and
 * does all its work in its constructor: it sets the load case id and an equation enum, adds point
 * loads, fills the case's load list from the matrix parameters, passes itself to a new
 * calsavikMatrix whose RunMatrix receives mMatrixResults by ref, and then calls CheckDeflection
 * and StrengthCalc. Most load builders walk CombinedLoadsList and emit one calsavikMatrixLoad per
 * entry with the same length, so the loads run in sequence along the member from its start. The
 * run type (Rafter or RoofBeam) decides whether a load is scaled by Spacing/1000 or by each
 * entry's RLW. Several cases also write DeadLoadOnlyFactor or G45 fields on the parameters they
 * use.
 */
using System;
using System.Collections.Generic;
using solsaFen.calsavikLoads;
using solsaFen.Matrix.Matrix_Related_Classes;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    // Type 3 LC5PR.R - Roof Dead Load Live Load
    #region "LC5Roof"  // Roof Dead Live Loads No. 3 ================

    internal class calsavikLoadCase_Roof_DeadLiveLoadRoofStrength : calsavikLoadCaseBase
    {
        /// <summary>
        /// Roof dead plus live load strength case, scored against the DeadAndLiveLoadOther3
        /// strength equation.
        /// </summary>
        internal calsavikLoadCase_Roof_DeadLiveLoadRoofStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions):
            base(MatrixParms, inTestOptions)
        {
            // The order is fixed: the id and equation come first, the point loads and line loads
            // next, and only then is calsavikMatrix created from this case and run, followed by
            // the checks. A calsavikCS_Exception from any step gets a trace entry added and is
            // rethrown, while other exception types are not caught here.
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength_ForRoof;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3;
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }

        /// <summary>
        /// Builds one factored downward line load per combined-load entry, mixing dead load, self
        /// weight and roof live load according to run type and RLW.
        /// </summary>
        private void Loadings()
        {
            // factor2 is assigned only in the non-rafter branches, so for a Rafter run it keeps
            // its starting 0 for every entry.
            double sw, factor1, factor2, roofLoad, DL;
            factor1 = 0;
            factor2 = 0;
            roofLoad = 0;
            DL = 0;
            try
            {
                sw = mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    // RM is divided by 100 and sw by 100 here, giving the same scaling used by the
                    // other builders in these load cases.
                    DL = oCombined.RM / 100;
                    // A rafter carries dead load over its spacing, so DL is scaled by
                    // Spacing/1000. Any other run type takes DL as it stands.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                    { factor1 = DL * mMatrixParameters.Spacing / 1000 + sw / 100; }
                    else
                    { factor1 = DL + sw / 100; }
                    // For non-rafter runs with a positive RLW, factor1 is overwritten with self
                    // weight only, and the dead load moves into factor2 scaled by RLW. With RLW of
                    // zero or less, only DL plus self weight remains and there is no roof live
                    // load.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                    { roofLoad = mMatrixParameters.qRoof * mMatrixParameters.Spacing / 1000; }
                    else if (oCombined.RLW > 0)
                    { factor1 = sw / 100; factor2 = oCombined.RLW * oCombined.RM / 100; roofLoad = mMatrixParameters.qRoof * oCombined.RLW; }
                    else
                    { factor2 = 0; roofLoad = 0; }
                    // Example for a Rafter: RM=50, Spacing=600, sw=20 and qRoof=0.25 give
                    // factor1=0.5*0.6+0.2=0.5, factor2=0 and roofLoad=0.15, so
                    // LoadValue=0.5*DL_COMBINED_DOWN_FACTOR+0.15*Q_LOAD_FACTOR.
                    mLoad.LoadValue = (factor1 + factor2) * Factors.DL_COMBINED_DOWN_FACTOR + Factors.Q_LOAD_FACTOR * roofLoad;
                    mMatrixLoads.Add(mLoad);
                }

                // Records on the parameters which dead-load factor was applied to these line
                // loads.
                mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;

            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }

    }
    #endregion  // Roof Dead Live Loads No. 3 ================


    // Type 6.0 Roof Dead Load Deflection
    #region "Type 6.0 LC6.0"  // Roof - Dead Load Deflection ======

    internal class calsavikLoadCase_Roof_DeadLoadDeflection : calsavikLoadCaseBase
    {
        /// <summary>
        /// Roof dead load deflection case. It uses unfactored loads and adds LoadingPointDL before
        /// the roof concentrated point loads.
        /// </summary>
        internal calsavikLoadCase_Roof_DeadLoadDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions):
            base(MatrixParms, inTestOptions)
        {
            // The point loads are added before DeadLoadLoading replaces the line loads, and the
            // matrix run comes only after both.
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DeadLoadDeflection_ForRoof;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.DeadLoadInclFloor1;
                LoadingPointDL();
                LoadingPoint_RoofConcentrated();
                DeadLoadLoading();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Builds unfactored dead load line loads. This method has no try/catch, so its exceptions
        /// reach the constructor without being wrapped.
        /// </summary>
        private void DeadLoadLoading()
        {
            double DL, sw;
            DL = 0;
            sw = mMatrixParameters.CalculateSW();
            mMatrixLoads = new List<calsavikMatrixLoad>();

            foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
            {
                calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                mLoad.LoadLength = oCombined.Position.Length;
                // Only Rafter runs include the entry's RM, scaled by Spacing/1000. Every other run
                // type gets self weight alone, sw/100. For example, RM=50, Spacing=600 and sw=20
                // give 0.5 for a rafter and 0.2 otherwise.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                { DL = oCombined.RM / 100 * mMatrixParameters.Spacing/1000 + sw / 100; }
                else
                { DL = sw / 100; }
                // The value is not multiplied by any load factor, unlike the strength cases.
                mLoad.LoadValue = DL;
                mMatrixLoads.Add(mLoad);
            }
        }
    }
    #endregion

    // Roof Dead Load Strength
    #region "Roof Dead Load Strength" // Roof - Dead Load Strength ======

    internal class calsavikLoadcase_Roof_DeadLoadStrength : calsavikLoadCaseBase
    {
        /// <summary>
        /// Roof dead load strength case, scored against the DeadLoadOnly1 strength equation.
        /// </summary>
        internal calsavikLoadcase_Roof_DeadLoadStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions):
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DeadLoadStrength_ForRoof;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadLoadOnly1;
                LoadingPoint_RoofConcentrated();
                DeadLoadLoading();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Builds dead load line loads multiplied by DL_ONLY_FACTOR, one per combined-load entry.
        /// </summary>
        private void DeadLoadLoading()
        {
            double DL, DL2, sw;
            DL = 0;
            DL2 = 0;
            sw = 0;
            try
            {
                sw = mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    DL = oCombined.RM / 100;
                    // The test here is for RoofBeam, so every run type other than RoofBeam, Rafter
                    // included, takes the Spacing/1000 scaling.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                    { DL2 = DL + sw / 100; }
                    else
                    { DL2 = DL * mMatrixParameters.Spacing / 1000 + sw / 100; }
                    // Example: a RoofBeam with RM=50 and sw=20 gives DL2=0.7, so the load is
                    // 0.7*DL_ONLY_FACTOR.
                    mLoad.LoadValue = DL2 * Factors.DL_ONLY_FACTOR;
                    mMatrixLoads.Add(mLoad);
                }
            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }
    }
    #endregion

    // Type 6.1 Roof Dead Live Load Wind Deflection
    #region "Type 6.1 LC6.1" // Roof - Dead Load Wind Deflection ======

    internal class calsavikLoadCase_Roof_DeadLoadWindDeflection : calsavikLoadCaseBase
    {
        /// <summary>
        /// Roof wind deflection case. It applies a uniform wind load with the opposite sign, whose
        /// size depends on whether each segment lies on a cantilever or between the cantilevers.
        /// </summary>
        internal calsavikLoadCase_Roof_DeadLoadWindDeflection(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions):
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DeadLoadWindDeflection_ForRoof;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.Wind6;
                LoadingPoint_RoofConcentrated();
                DeadLoadLoading();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Builds the wind line loads from the segments that GetLoadInfo returns rather than
        /// straight from CombinedLoadsList, so each segment sits wholly on one side of a cantilever
        /// boundary.
        /// </summary>
        private void DeadLoadLoading()
        {
            try
            {
                // WindPressureSLS comes from WindClass.VS, and the same value is used for every
                // segment.
                double WindPressureStall = 0,
                    WindPressureSLS = mMatrixParameters.WindClass.VS,
                    RFactor;

                List<calsavikLoadInfo> LoadInfoColl = GetLoadInfo();

                mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();

                calsavikMatrixLoad mLoad;
                // iSpan is the running start position of the current segment, measured from the
                // left end of the member.
                double iSpan = 0;
                foreach (calsavikLoadInfo oLoadInfo in LoadInfoColl)
                {
                    mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oLoadInfo.LoadLength;
                    // The default multiplier of 1.1 is replaced by 1.6 on either cantilever.
                    RFactor = 1.1;
                    // A segment that ends at or before CantileverALength lies on the left
                    // cantilever.
                    if ((iSpan + oLoadInfo.LoadLength) <= mMatrixParameters.SpanSupportModified.CantileverALength)
                    { RFactor = 1.6; }
                    // A segment that starts at or after TotalLengthInSpansAndCantilevers minus
                    // CantileverBLength lies on the right cantilever.
                    if ((iSpan) >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
                    { RFactor = 1.6; }
                    // Example: VS=40 gives 0.6*1600/1000=0.96, so 1.056 between the cantilevers
                    // and 1.536 on them. For a non-RoofBeam run with Spacing=600, each of these is
                    // multiplied by 0.6.
                    if ((mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam))
                    { WindPressureStall = 0.6 * Math.Pow(WindPressureSLS, 2) / 1000 * RFactor; }
                    else
                    { WindPressureStall = 0.6 * Math.Pow(WindPressureSLS, 2) / 1000 * RFactor * mMatrixParameters.Spacing / 1000; }
                    // The value is negated, so these loads have the opposite sign to the positive
                    // line loads built by the other cases.
                    mLoad.LoadValue = -WindPressureStall;
                    mMatrixLoads.Add(mLoad);
                    // The start is advanced by the segment length, which keeps iSpan equal to the
                    // sum of the previous segments.
                    iSpan = iSpan + mLoad.LoadLength;
                }
            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }

        /// <summary>
        /// Cuts the combined loads into consecutive segments split at CantileverALength and at
        /// TotalLengthInSpansAndCantilevers minus CantileverBLength. A segment is flagged true when
        /// it lies on a cantilever and false when it lies between them, and it carries the entry's
        /// RM.
        /// </summary>
        private List<calsavikLoadInfo> GetLoadInfo()
        {
            try
            {
                // LenRight marks where the last emitted segment ended, so each new segment's
                // length is measured from it.
                double LenRight = 0;
                List<calsavikLoadInfo> ioLoadInfoColl = new List<calsavikLoadInfo>();
                double MemberSpanLength = 0;
                // Example: A=500, total=5000 and B=500 put the right boundary at 4500. Entries
                // 300, 4000 and 700 long give segments 300 true, 200 true, 3800 false, 200 false
                // and 500 true, which add up to 5000.
                foreach (calsavikCombinedLoads oLoad in mMatrixParameters.CombinedLoadsList)
                {
                    MemberSpanLength = MemberSpanLength + oLoad.Position.Length;
                    // An entry that ends at or before CantileverALength becomes one
                    // left-cantilever segment.
                    if (MemberSpanLength <= mMatrixParameters.SpanSupportModified.CantileverALength)
                    {
                        // Load is all on left
                        ioLoadInfoColl.Add(new calsavikLoadInfo(MemberSpanLength - LenRight, true, oLoad.RM));
                    }
                    else
                    {
                        // Test left half
                        if (LenRight < mMatrixParameters.SpanSupportModified.CantileverALength)
                        {
                            // Part of the entry lies on the left cantilever, so that part is
                            // emitted first, ending exactly at CantileverALength.
                            ioLoadInfoColl.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.CantileverALength - LenRight, true, oLoad.RM));
                            LenRight = mMatrixParameters.SpanSupportModified.CantileverALength;
                        }
                        // The rest of the entry ends at or before the start of the right
                        // cantilever, so it becomes one segment between the cantilevers.
                        if (MemberSpanLength <= (mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength))
                        {
                            // Load is all in middle
                            ioLoadInfoColl.Add(new calsavikLoadInfo(MemberSpanLength - LenRight, false, oLoad.RM));
                        }
                        else
                        {
                            // The entry crosses the start of the right cantilever, so the part up
                            // to that boundary is emitted as a between-cantilever segment before
                            // the remainder.
                            if (LenRight < (mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength))
                            {
                                // Split load
                                ioLoadInfoColl.Add(new calsavikLoadInfo((mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength) - LenRight, false, oLoad.RM));
                                LenRight = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength;
                            }
                            // Load is all on right
                            ioLoadInfoColl.Add(new calsavikLoadInfo(MemberSpanLength - LenRight, true, oLoad.RM));
                        }
                    }
                    // The next entry's segments start where this entry ended.
                    LenRight = MemberSpanLength;
                    // Entries past the total member length are dropped. If the entries end short
                    // of the total, the segments end short as well.
                    if (MemberSpanLength >= mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers)
                        break;
                }
                return ioLoadInfoColl;
            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }
    }
    #endregion


    // Wind Load No. 3 - Roof
    #region Wind Load No. 3 (calsavikLoadCase_Roof_DeadWindLoadDown)

    internal class chhloadCase_Roof_DeadWindLoadDown : calsavikLoadCaseBase
    {
        /// <summary>
        /// Dead plus downward wind strength case, scored against the DeadAndWindDown5 strength
        /// equation.
        /// </summary>
        internal chhloadCase_Roof_DeadWindLoadDown(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions):
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLoadWindDown_ForRoof;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndWindDown5;
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Builds one line load per combined-load entry: the wind term plus dead load times
        /// DL_COMBINED_DOWN_FACTOR.
        /// </summary>
        private void Loadings()
        {
            double sw,
                DL,
                WL, RFactor;
            // Uses the WindClass.VU value here, not VS as in the wind deflection case.
            double WindPressureUltimate = mMatrixParameters.WindClass.VU;
            // The multiplier is 0.72 for a cyclonic wind class and 0.56 otherwise.
            if (mMatrixParameters.WindClass.isCyclonic == true)
            { RFactor = 0.72; }
            else
            { RFactor = 0.56; }
            sw = mMatrixParameters.CalculateSW();

            mMatrixLoads = new List<calsavikMatrixLoad>();

            foreach(calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
            {
                calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                mLoad.LoadLength = oCombined.Position.Length;
                // A RoofBeam takes RM scaled by RLW, a 0.02*RLW^2 term and self weight. Example:
                // RM=50, RLW=2 and sw=20 give 1.0+0.08+0.2=1.28. Other run types scale RM by
                // Spacing/1000.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)                
                { DL = oCombined.RM / 100 * oCombined.RLW + 0.02 * Math.Pow(oCombined.RLW, 2) + sw / 100; }
                else
                { DL = oCombined.RM / 100 * mMatrixParameters.Spacing / 1000 + sw / 100; }
                // Example: VU=50 with a non-cyclonic wind class gives 0.6*2500/1000*0.56=0.84,
                // which becomes 1.68 on a RoofBeam with RLW=2.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                { WL = 0.6 * Math.Pow(WindPressureUltimate, 2) / 1000 * RFactor * oCombined.RLW; }
                else
                { WL = 0.6 * Math.Pow(WindPressureUltimate, 2) / 1000 * RFactor * mMatrixParameters.Spacing / 1000; }
                mLoad.LoadValue = WL + Factors.DL_COMBINED_DOWN_FACTOR * DL;
                mMatrixLoads.Add(mLoad);
            }
            // This method has no try/catch, so non-calsavik exceptions leave the constructor
            // unwrapped.
            mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
        }

    }
    #endregion


    // Type 7 - Point Load - OH Deflection - Roof
    #region Type 7 (calsavikLoadCase_Roof_PointLoadOHDefl)

    internal class calsavikLoadCase_Roof_PointLoadOHDefl : calsavikLoadCaseBase
    {
        /// <summary>
        /// Rafter overhang point load deflection case. DoLeft chooses which end of the member gets
        /// the point load.
        /// </summary>
        internal calsavikLoadCase_Roof_PointLoadOHDefl(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool DoLeft)
            : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadOHDefl_ForRoof;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadConcentrated4;
                // The rest of this case works on the object returned by CloneParameters, not on
                // the MatrixParms passed in.
                calsavikMatrixParameters WorkMatrixParms = mMatrixParameters.CloneParameters();
                mMatrixParameters = WorkMatrixParms;
                // Point loads are cleared before the overhang load is added, so this analysis sees
                // only the line load and the single point load.
                mMatrixParameters.AllLoadsMinusSupports.ClearPointLoads();
                Rafter_OHPointLoad(DoLeft);
                // ResetMemberNodes runs after the point load has been placed and before the matrix
                // is created.
                ResetMemberNodes(mMatrixParameters);
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Sets a zero line load over the whole member, then adds one point load of 1100*G near the
        /// chosen end, with G from G45Calculator_Rafter.
        /// </summary>
        private void Rafter_OHPointLoad(bool DoLeft)
        {
            double LoadValue;
            LoadValue = 0;

            // This assigns MatrixLoads, not mMatrixLoads as the other builders do.
            MatrixLoads = new List<calsavikMatrixLoad>();
            //Default - No Load
            calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
            // A single entry spanning TotalLengthInSpansAndCantilevers, with value 0, keeps the
            // member covered by a line load while carrying no load.
            mLoad.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers;
            mLoad.LoadValue = 0;
            // Both G45 fields are zeroed, and the chosen end's G is then stored in G45LeftRafter
            // or G45RightRafter.
            mMatrixParameters.G45Left = 0;
            mMatrixParameters.G45Right = 0;
            MatrixLoads.Add(mLoad);

            calsavikPointLoad_Wall oPtLoad = new calsavikPointLoad_Wall();
            if(DoLeft)
            {
                //Left Point load
                double G;
                G = 0;
                G = calsavikMatrixFunctions.G45Calculator_Rafter(mMatrixParameters, true);

                // Example: G=0.8 gives a point load of 880.
                LoadValue = 1100 * G;
                mMatrixParameters.G45LeftRafter = G;
                // The left load sits at position 100 from the start of the member.
                oPtLoad.Position = new calsavikCS_Position(100, 0);
                oPtLoad.SetPointLoad = LoadValue;
                mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl.Add(oPtLoad);
                return;

            }
            else
            {
                //Right Point load
                double G1 = 0;
                G1 = calsavikMatrixFunctions.G45Calculator_Rafter(mMatrixParameters, false);

                LoadValue = 1100 * G1;
                mMatrixParameters.G45RightRafter = G1;
                // The right load sits 100 in from the far end, at TotalLengthInSpansAndCantilevers
                // minus 100.
                oPtLoad.Position = new calsavikCS_Position(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - 100, 0);
                oPtLoad.SetPointLoad = LoadValue;
                mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl.Add(oPtLoad);

            }




        }


    }
    #endregion


    // Type 8 - Point Load - OH Strength - Roof
    #region Type 8 (calsavikLoadCase_Roof_PointLoadOHStrength)

    internal class calsavikLoadCase_Roof_PointLoadOHStrength : calsavikLoadCaseBase
    {
        /// <summary>
        /// Overhang point load strength case, scored against the DeadAndLiveLoadOther3 strength
        /// equation, which adds factored dead line loads and a factored point load near one end.
        /// </summary>
        internal calsavikLoadCase_Roof_PointLoadOHStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions,
            bool DoLeft, bool DoRight):
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadOHStrength_ForRoof;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3;
                // As in the deflection case, the point loads are added to the cloned parameters
                // that mMatrixParameters now refers to.
                calsavikMatrixParameters WorkMatrixParms = mMatrixParameters.CloneParameters();
                mMatrixParameters = WorkMatrixParms;
                // Only Rafter and RoofBeam runs build loads here. For any other run type, the
                // matrix runs without this method setting any loads.
                if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                { rafter_OHPointLoadStrength(DoLeft, DoRight); }
                else if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                { RoofBeam_OHPointLoadStrength(DoLeft, DoRight); }
                ResetMemberNodes(mMatrixParameters);
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Builds factored dead load line loads and a factored point load of Q_LOAD_FACTOR*1100*G
        /// near one end.
        /// </summary>
        private void rafter_OHPointLoadStrength(bool DoLeft, bool DoRight)
        {
            try
            {
                double DL,
                    DL2,
                    DLUDL,
                    SW;

                double WLUDL;

                double PointLoad;

                MatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad mLoad = null;
                SW = mMatrixParameters.CalculateSW();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    DL = oCombined.RM / 100;
                    DLUDL = SW;
                    // Example: RM=50, Spacing=600 and SW=20 give DL2=0.5*0.6+0.2=0.5, so the load
                    // is 0.5*DL_COMBINED_DOWN_FACTOR.
                    DL2 = DL * mMatrixParameters.Spacing / 1000 + DLUDL / 100;
                    mLoad.LoadValue = DL2 * Factors.DL_COMBINED_DOWN_FACTOR;
                    MatrixLoads.Add(mLoad);
                }

                calsavikPointLoad_Wall oPtLoad = new calsavikPointLoad_Wall();

                // When DoLeft is false, the right end is loaded.
                if (DoLeft)
                {
                    double GLeft = 0;
                    GLeft = calsavikMatrixFunctions.G45Calculator_Rafter(mMatrixParameters, true);

                    // Example: GLeft=0.8 gives WLUDL=880, so the point load is 880*Q_LOAD_FACTOR.
                    WLUDL = 1100 * GLeft;
                    mMatrixParameters.G45LeftRafter = GLeft;
                    PointLoad = (Factors.Q_LOAD_FACTOR) * WLUDL;

                    oPtLoad.Position = new calsavikCS_Position(100, 0);
                    oPtLoad.SetPointLoad = PointLoad;
                    mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl.Add(oPtLoad);
                }
                else
                {
                    //Right Point load
                    double GRight = 0;
                    GRight = calsavikMatrixFunctions.G45Calculator_Rafter(mMatrixParameters, false);

                    WLUDL = 1100 * GRight;
                    mMatrixParameters.G45RightRafter = GRight;
                    PointLoad = (Factors.Q_LOAD_FACTOR) * WLUDL;

                    // Like the deflection case, the right load is placed 100 in from the far end.
                    oPtLoad.Position = new calsavikCS_Position(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - 100, 0);
                    oPtLoad.SetPointLoad = PointLoad;
                    mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl.Add(oPtLoad);
                }
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }



        /// <summary>
        /// Builds a factored self-weight line load, then adds Q_LOAD_FACTOR*1100 at 100 from the
        /// chosen end to the roof concentrated point loads.
        /// </summary>
        private void RoofBeam_OHPointLoadStrength(bool DoLeft, bool DoRight)
        {
            try
            {
                bool PointLoadAlreadyExists = false;
                // LLength is an int and is compared to StartPos for an exact match, so an existing
                // load counts only if it starts at exactly this position.
                int LLength = 0;
                double DLUDL,
                    SW;

                double WLUDL;

                double PointLoad;

                MatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                SW = mMatrixParameters.CalculateSW();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    DLUDL = SW;
                    // Only self weight is loaded here: entry RM is not read, and each entry gets
                    // SW/100*DL_COMBINED_DOWN_FACTOR.
                    mLoad.LoadValue = DLUDL / 100 * Factors.DL_COMBINED_DOWN_FACTOR;
                    MatrixLoads.Add(mLoad);
                }

                // No G45 factor is applied here, unlike the rafter version.
                WLUDL = 1100;
                if (DoLeft)
                {
                    LLength = 100;
                }
                else
                {
                    LLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - 100;
                }

                PointLoad = (Factors.Q_LOAD_FACTOR) * WLUDL;
                // Every existing roof concentrated load at LLength gets PointLoad added. If two
                // already share that position, both are increased.
                foreach (calsavikPointLoad_RoofConcentrated oPtLoad in mMatrixParameters.AllLoadsMinusSupports.PointLoadRoofConcentratedColl)
                {
                    // Example: an existing 2000 at position 100 becomes 2000+Q_LOAD_FACTOR*1100
                    // when DoLeft is true.
                    if (oPtLoad.Position.StartPos == LLength)
                    {
                        oPtLoad.SetPointLoad = oPtLoad.SetPointLoad + PointLoad;
                        PointLoadAlreadyExists = true;
                    }
                }
                // A new roof concentrated load is created only when no existing load started at
                // LLength.
                if (!PointLoadAlreadyExists)
                {
                    calsavikPointLoad_RoofConcentrated oPtLoad1 = new calsavikPointLoad_RoofConcentrated();
                    oPtLoad1.Position = new calsavikCS_Position(LLength, 0);
                    oPtLoad1.SetPointLoad = PointLoad;
                    mMatrixParameters.AllLoadsMinusSupports.PointLoadRoofConcentratedColl.Add(oPtLoad1);
                }
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }

    }
    #endregion


    // Type 9.0A - Point Load Roof Live Load
    #region "Type 9.0A LC9.0A"

    internal class calsavikLoadCase_Roof_PointLoadRoofLiveLoad : calsavikLoadCaseBase
    {
        /// <summary>
        /// Roof live load case, scored against the LiveLoadUniform3 equation, which applies qRoof
        /// as an unfactored line load.
        /// </summary>
        internal calsavikLoadCase_Roof_PointLoadRoofLiveLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) :
            base(MatrixParms, inTestOptions)
        {
            // Unlike most constructors here, this one also wraps any other exception type in a
            // calsavikCS_Exception.
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadRoofLiveLoad_ForRoof;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }


        private void Loadings()
        {
            try
            {
                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad mLoad;
                // A RoofBeam takes its loads from RLWLoadUDLColl, not CombinedLoadsList, so the
                // line loads follow that collection's segment lengths.
                if(mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                {
                    foreach (calsavikRLWLoadUDL oLoad in mMatrixParameters.AllLoadsMinusSupports.RLWLoadUDLColl)
                    {
                        mLoad = new calsavikMatrixLoad();
                        // Each entry's Value is multiplied by qRoof. For example, Value=2 and
                        // qRoof=0.25 give 0.5.
                        mLoad.LoadValue = oLoad.Value * mMatrixParameters.qRoof;
                        mLoad.LoadLength = oLoad.Position.Length;
                        mMatrixLoads.Add(mLoad);
                    }
                }
                else
                {
                    mLoad = new calsavikMatrixLoad();
                    // Example: Spacing=900 and qRoof=0.25 give 0.225 over the whole member length.
                    mLoad.LoadValue = (mMatrixParameters.Spacing / 1000) * mMatrixParameters.qRoof;
                    mLoad.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers;
                    mMatrixLoads.Add(mLoad);
                }

            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }

    }

    #endregion

    // End Type 9.0A - Roof Live Load

    #region "Snow Roof Analysis"

    // Type 10 -  Snow Serviceability - Roof
    #region "Snow Roof Serviceability LC10"

    internal class calsavikLoadCase_Roof_SnowServiceability : calsavikLoadCaseBase
    {
        /// <summary>
        /// Snow serviceability case. Its equation depends on the alpine type of the snow load.
        /// </summary>
        internal calsavikLoadCase_Roof_SnowServiceability(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) :
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.SnowServiceability_ForRoof;
                // This test reads MatrixParms.AllLoads, while Loadings reads
                // AllLoadsMinusSupports.
                if (MatrixParms.AllLoads.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.Alpine)
                { mLoadCaseEquation = calsavikEnumLoadCaseEquation.AlpineSnow8; }
                else
                { mLoadCaseEquation = calsavikEnumLoadCaseEquation.SubAlpineSnow7; }
                LoadingPoint_RoofConcentrated();
                Loadings();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }

        /// <summary>
        /// Builds one line load per combined-load entry. It is snow alone for a sub-alpine snow
        /// load and a weighted mix of dead load and snow otherwise.
        /// </summary>
        private void Loadings()
        {
            try
            {
                double sw = 0;
                double DL = 0;
                double DL2 = 0;
                double DLUDL = 0;
                double SnowLoad = 0;

                sw = mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    DL = oCombined.RM / 100;
                    // As in the wind-down case, a RoofBeam takes RM scaled by RLW, self weight and
                    // 0.02*RLW^2. Other run types use Spacing/1000.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                    { DL2 = DL * oCombined.RLW + sw / 100 + 0.02 * Math.Pow(oCombined.RLW, 2); }
                    else
                    { DL2 = DL * mMatrixParameters.Spacing / 1000 + sw / 100; }
                    DLUDL = DL2;
                    // SnowLoadServiceability is scaled by RLW for a RoofBeam and by Spacing/1000
                    // otherwise. For example, 0.5 and Spacing=600 give 0.3.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                    { SnowLoad = mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadServiceability * oCombined.RLW; }
                    else
                    { SnowLoad = mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadServiceability * mMatrixParameters.Spacing / 1000; }
                    // Otherwise the load is (J2.DeadLoad*DLUDL+J2.SnowLoad*SnowLoad)/J2.DeadLoad,
                    // which equals DLUDL+SnowLoad*J2.SnowLoad/J2.DeadLoad.
                    if (mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.AlpineInd == calsavikCS_SnowLoad.calsavikEnumAlpineType.SubAlpine)
                    { mLoad.LoadValue = SnowLoad; }
                    else
                    { mLoad.LoadValue = (mMatrixParameters.Product.J2.DeadLoad * DLUDL + mMatrixParameters.Product.J2.SnowLoad * SnowLoad) / mMatrixParameters.Product.J2.DeadLoad; }
                    mMatrixLoads.Add(mLoad);
                }
            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }

    }
    #endregion


    // Type 11 -  Snow Strength - Roof
    #region "Snow Roof Strength LC11"

    internal class calsavikLoadCase_Roof_SnowStrength : calsavikLoadCaseBase
    {
        /// <summary>
        /// Snow strength case, scored against the DeadAndSnowLoad4 strength equation.
        /// </summary>
        internal calsavikLoadCase_Roof_SnowStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) :
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.SnowStrength_ForRoof;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndSnowLoad4;
                LoadingPoint_RoofConcentrated();
                // Rafter and RoofBeam each have their own builder. For any other run type, neither
                // builder runs.
                if (MatrixParms.MatrixRunType == eMatrixRunType.Rafter)
                { Rafter_Loadings(); }
                else if (MatrixParms.MatrixRunType == eMatrixRunType.RoofBeam)
                { RoofBeam_Loadings(); }
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }

        /// <summary>
        /// Rafter snow strength loads: the dead load times DL_COMBINED_DOWN_FACTOR plus snow scaled
        /// by Spacing/1000.
        /// </summary>
        private void Rafter_Loadings()
        {
            try
            {
                double DL, SnowLoad, DL2, LifeLoad = 0;
                double sw = mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    DL = oCombined.RM / 100;
                    DL2 = DL * mMatrixParameters.Spacing / 1000 + sw / 100;
                    // SnowLoadStrength is used here, not SnowLoadServiceability. The result is the
                    // same for every entry because it depends only on spacing.
                    SnowLoad = mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * mMatrixParameters.Spacing / 1000;
                    // Example: DL2=0.5 and snow scaled to 0.3 give
                    // 0.5*DL_COMBINED_DOWN_FACTOR+0.3.
                    mLoad.LoadValue = DL2 * Factors.DL_COMBINED_DOWN_FACTOR + SnowLoad + Factors.Q_LOAD_FACTOR_SNOW * LifeLoad;

                    mMatrixLoads.Add(mLoad);
                }
                mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }


        /// <summary>
        /// RoofBeam snow strength loads, scaled by each entry's RLW. This method has no try/catch.
        /// </summary>
        private void RoofBeam_Loadings()
        {
            double DL, SnowLoad, DL2, LifeLoad = 0;
            double sw = mMatrixParameters.CalculateSW();
            mMatrixLoads = new List<calsavikMatrixLoad>();

            foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
            {
                calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                mLoad.LoadLength = oCombined.Position.Length;
                DL = oCombined.RM / 100;
                // Unlike the serviceability RoofBeam case, this one has no 0.02*RLW^2 term.
                DL2 = DL * oCombined.RLW + sw / 100;
                SnowLoad = mMatrixParameters.AllLoadsMinusSupports.MtxSnowLoad.SnowLoadStrength * oCombined.RLW;
                mLoad.LoadValue = DL2 * Factors.DL_COMBINED_DOWN_FACTOR + SnowLoad + Factors.Q_LOAD_FACTOR_SNOW * LifeLoad;

                mMatrixLoads.Add(mLoad);
            }
        }

    }
    #endregion

    #endregion


    // Type 17.2 - Roof Strength Calculations 2
    #region "Roof Strength Calculations No. 2 Case for Roof"  // LC17.2

    internal class calsavikLoadCase_Roof_Strength2 : calsavikLoadCaseBase
    {
        /// <summary>
        /// Roof strength case 2, scored against the DeadAndLiveLoadFloor2 strength equation.
        /// </summary>
        internal calsavikLoadCase_Roof_Strength2(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions):
            base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.Strength2_ForRoof;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2;
                LoadingPoint_RoofConcentrated();
                Strength2Loading();
                calsavikMatrix mm = new calsavikMatrix(this);
                mm.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception ex)
            { throw ex.AddTrace("SourceNameRequired"); }
        }


        /// <summary>
        /// Builds one factored line load per combined-load entry. For RoofBeam runs it is self
        /// weight alone, and for other run types it is dead plus roof live load.
        /// </summary>
        private void Strength2Loading()
        {
            double DL, DL2, LLUDL, sw;
            DL = 0;
            try
            {
                sw = mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();

                foreach (calsavikCombinedLoads oCombined in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad mLoad = new calsavikMatrixLoad();
                    mLoad.LoadLength = oCombined.Position.Length;
                    DL = oCombined.RM / 100;
                    // A RoofBeam run ignores RM and qRoof and gets only
                    // DL_COMBINED_DOWN_FACTOR*sw/100.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                    { DL2 = Factors.DL_COMBINED_DOWN_FACTOR * sw / 100; }
                    else
                    { LLUDL = mMatrixParameters.qRoof;
                        // Example: RM=50, qRoof=0.25, Spacing=600 and sw=20 give
                        // (0.5*DL_COMBINED_DOWN_FACTOR+0.25*Q_LOAD_FACTOR)*0.6+0.2*DL_COMBINED_DOWN_FACTOR.
                        DL2 = (Factors.DL_COMBINED_DOWN_FACTOR * DL + Factors.Q_LOAD_FACTOR * LLUDL) * mMatrixParameters.Spacing / 1000 +
                                Factors.DL_COMBINED_DOWN_FACTOR * sw / 100; }
                    mLoad.LoadValue = DL2;
                    mMatrixLoads.Add(mLoad);
                }
                // This factor is set after the loop, whichever run type built the loads.
                mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;
            }
            catch (Exception ex)
            { throw new calsavikCS_Exception(ex, "SourceNameRequired"); }
        }


    }
    #endregion

    // Type 17.2 - End

}
