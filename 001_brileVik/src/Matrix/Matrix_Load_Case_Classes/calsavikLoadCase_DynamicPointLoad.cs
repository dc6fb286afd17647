/*
 * Runs a dynamic point-load check on a joist's spans and derives equivalent stiffness (EIEQ)
 * values, either for its spans or for its two overhang ends. Each constructor sets the load case
 * identity and equation, then calls RunPointLoadDynamic or RunPointLoadDynamicOH. Those methods
 * work on clones of mMatrixParameters and hand each loaded clone to
 * calsavikLoadCase_DynamicMidSpan or calsavikLoadCase_DynamicOH, reading deflections and reactions
 * back through ref arrays. For non-solid sections, the joist's deflection is compared with that of
 * a 240 x 63 section of the country's default product under the same load, and that section's EI
 * is scaled into an EIEQ. Span results become a factor G41, a dynamic deflection and a rigidity
 * ratio on mMatrixResults, and spans whose factored reactions exceed 0.2 get an extra run in
 * ReRunForDynamicUplift. Arrays throughout are indexed from 1, with index 0 left unused.
 */
using System;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    /// <summary>
    /// Load case whose constructors do all the work: results are left in mMatrixResults, in
    /// mMatrixParameters (G41, DebugResults) and in the ref arguments, so nothing needs calling
    /// after construction.
    /// </summary>
    internal class calsavikLoadCase_DynamicPointLoad : calsavikLoadCaseBase
    {
        /// <summary>
        /// Span check that does not return EIEQ: a local empty array is passed, and
        /// RunPointLoadDynamic replaces it with one sized to the span count, which is then dropped.
        /// RunForCommercialFloor picks the equation and makes the run use the largest commercial
        /// point load and per-span concentrated-load limits.
        /// </summary>
        internal calsavikLoadCase_DynamicPointLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool RunForCommercialFloor) : base(MatrixParms, inTestOptions)
        {
            try
            {
                JsonId = "calsavikLoadCase_DynamicPointLoad";

                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoad;

                double[] EIEQ = new double[0];

                if (RunForCommercialFloor)
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadConcentrated4;
                else
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.FloorFlexibility5;

                RunPointLoadDynamic(ref EIEQ, RunForCommercialFloor);
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                // Only calsavikCS_Exception is caught here, so other exception types leave this
                // constructor unwrapped, unlike the two constructors below.
                throw calsavikEx.AddTrace("calsavikLoadCase_DynamicPointLoad");
            }
        }

        /// <summary>
        /// Same run as above, but the caller receives EIEQ. The array passed in is replaced, so its
        /// old size and contents don't matter, and on return it holds one value per span at indexes
        /// 1..span count.
        /// </summary>
        internal calsavikLoadCase_DynamicPointLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, ref double[] EIEQ, bool RunForCommercialFloor) : base(MatrixParms, inTestOptions)
        {
            try
            {
                JsonId = "calsavikLoadCase_DynamicPointLoad";

                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoad;

                if (RunForCommercialFloor)
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadConcentrated4;
                else
                    mLoadCaseEquation = calsavikEnumLoadCaseEquation.FloorFlexibility5;

                RunPointLoadDynamic(ref EIEQ, RunForCommercialFloor);
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("calsavikLoadCase_DynamicPointLoad");
            }
            catch(Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "calsavikLoadCase_DynamicPointLoad");
            }
        }

        /// <summary>
        /// Overhang variant: the equation is always FloorFlexibility5. EIEQOH1 and EIEQOH2 are
        /// written only for ends whose cantilever length is above zero; otherwise the caller's
        /// values come back unchanged.
        /// </summary>
        internal calsavikLoadCase_DynamicPointLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, ref double EIEQOH1, ref double EIEQOH2) : base(MatrixParms, inTestOptions)
        {
            try
            {
                JsonId = "calsavikLoadCase_DynamicPointLoad";

                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoad;

                mLoadCaseEquation = calsavikEnumLoadCaseEquation.FloorFlexibility5;

                RunPointLoadDynamicOH(ref EIEQOH1, ref EIEQOH2);
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("calsavikLoadCase_DynamicPointLoad");
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "calsavikLoadCase_DynamicPointLoad");
            }
        }

        /// <summary>
        /// Returns false if any span's factored deflection exceeds its allowed value or an uplift
        /// re-run fails. Each failure adds a FAILED debug row and the loops keep going, so every
        /// span is still logged. The side effects are the main output: EIEQ, mMatrixParameters.G41
        /// and the rigidity fields of mMatrixResults.
        /// </summary>
        private bool RunPointLoadDynamic(ref double[] EIEQ, bool RunAsCommercialFloor)
        {
            try
            {
                int Xc1 = 0;
                int SpanCount = 0, SupCount;
                double[] DD1000Kn = null;
                double[,] Reactions1000Kn = null, XoReactions = null;
                int[] SupportsInUplift = null;
                double[] ActualDynamicDeflection = null, DD240x63DynPointLoad = null;
                calsavikMatrixParameters DynamicJoist = null, DynamicJoist240mm = null;
                bool AllResultsSatisfied;
                // Non-commercial limit; it stays 2 for every span unless RunAsCommercialFloor
                // recalculates it per span below.
                double MaxAllowedStaticDef = 2;
                // Point load for the non-commercial run; the debug rows label this value in N.
                double MaxAllowedLiveLoad = 1000;

                // if this is a commercial floor run then here we have to find the highest commercial point load value and use it in place of max allowable livaeload
                if (RunAsCommercialFloor)
                {
                    // Starts from 0 and keeps the largest PointLoad * 1000 among the combined
                    // loads' live loads; e.g. point loads of 2.7 and 4.5 give 4500. With an empty
                    // CombinedLoadsList the load stays 0.
                    MaxAllowedLiveLoad = 0d;

                    foreach (calsavikCombinedLoads thisCombinedLoadItem in mMatrixParameters.CombinedLoadsList)
                    {
                        if (mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[thisCombinedLoadItem.LiveLoadId].PointLoad * 1000 > MaxAllowedLiveLoad)
                        {
                            MaxAllowedLiveLoad = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[thisCombinedLoadItem.LiveLoadId].PointLoad * 1000;
                        }
                    }
                }

                AllResultsSatisfied = true;

                // One slot for the unused index 0; the result loop grows it by one per span so
                // that index n matches span n.
                ActualDynamicDeflection = new double[0 + 1];

                // create a copy of dynamic joist but set cantilever lengths to zero
                DynamicJoist = mMatrixParameters.CloneParameters();
                // IsFinalised is set directly rather than by calling Finalise, and the loads are
                // cleared so that only the point loads added below act on the model.
                DynamicJoist.IsFinalised = true;
                DynamicJoist.AllLoadsMinusSupports = new solsaFen.calsavikLoads.calsavikAllLoads();
                DynamicJoist.SpanSupportModified = new calsavikCS_SpanSupportCollection();
                // Xc1 is not advanced in this copy loop, so every copied item starts at 0 and
                // keeps its original length and span/support kind.
                Xc1 = 0;
                foreach (var item in mMatrixParameters.SpanSupportModified.Items)
                {
                    var JP_temp_1 = new calsavikSpanItem();
                    JP_temp_1.Pos = new calsavikCS_Position(Xc1, item.Pos.Length);
                    JP_temp_1.SpanOrSupport = item.SpanOrSupport;
                    DynamicJoist.SpanSupportModified.Items.Add(JP_temp_1);
                }

                // Fixed test options for both point-load passes; the uplift re-run uses
                // mTestOptions instead.
                calsavikEnumTestOptions Opts = calsavikEnumTestOptions.LUDSC;

                // split joist into spans according to point positions; define span position as being an end span of 
                // variable length equal to that of the midspan closest to the point load
                double[] PointPositions = null;

                // PointPositions collects span lengths, not positions, after an unused slot at
                // index 0.
                PointPositions = new double[0 + 1];

                for (SpanCount = 1; SpanCount <= mMatrixParameters.SpanSupportModified.SpanCount; SpanCount++)
                {
                    // Keeps a span only when its length is at least 1% of the total length
                    // including cantilevers, after truncation. With a 5000 total, a 60 span gives
                    // (int)1.2 = 1 and is kept, while a 40 span gives (int)0.8 = 0 and is dropped.
                    if ((int)((double)mMatrixParameters.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers * 100.0) >= 1)
                    {
                        // Grows the array by one; Length - 1 + 1 + 1 equals Length + 1.
                        Array.Resize<double>(ref PointPositions, PointPositions.Length - 1 + 1 + 1);
                        PointPositions[PointPositions.Length - 1] = mMatrixParameters.SpanSupportModified.ItemSpan(SpanCount).Pos.Length;
                    }
                }

                // have to reset the pattern because we removed some cantilevers
                if (mMatrixParameters.SpanSupportModified.SpanCount != PointPositions.Length - 1)
                {
                    // Runs only when a span was dropped. The layout is then rebuilt as support,
                    // span, support, ... from the kept lengths cast to int, with no cantilevers.
                    // When nothing was dropped, the layout copied above is used as it is.
                    DynamicJoist.SpanSupportModified = new calsavikCS_SpanSupportCollection();
                    for (SpanCount = 1; SpanCount <= PointPositions.Length - 1; SpanCount++)
                    {
                        DynamicJoist.SpanSupportModified.Add(0, calsavikSpanItem.enumSpanSupport.Support);
                        DynamicJoist.SpanSupportModified.Add((int)(PointPositions[SpanCount]), calsavikSpanItem.enumSpanSupport.Span);
                    }
                    DynamicJoist.SpanSupportModified.Add(0, calsavikSpanItem.enumSpanSupport.Support);
                }

                // add a point load to joist at midspan position and setting all other loads to 0
                if (RunAsCommercialFloor)
                    mMatrixParameters.DebugResults.AddRow("COMMERCIAL POINT LOAD ANALYSIS", "", true);
                else
                    mMatrixParameters.DebugResults.AddRow("POINT LOAD ANALYSIS", "", true);

                mMatrixParameters.DebugResults.AddRow("Cantilevers set to zero", "");

                // These arrays are sized from DynamicJoist, which can have fewer spans than
                // mMatrixParameters after the rebuild above.
                DD1000Kn = new double[DynamicJoist.SpanSupportModified.SpanCount + 1];
                DD240x63DynPointLoad = new double[DynamicJoist.SpanSupportModified.SpanCount + 1];
                EIEQ = new double[DynamicJoist.SpanSupportModified.SpanCount + 1];

                Xc1 = 0;
                // Reaction tables are indexed [span carrying the load, support]. Reactions1000Kn
                // is filled by the first pass and read later for the uplift check.
                Reactions1000Kn = new double[DynamicJoist.SpanSupportModified.SpanCount + 1, DynamicJoist.SpanSupportModified.SupportCount + 1];
                XoReactions = new double[DynamicJoist.SpanSupportModified.SpanCount + 1, DynamicJoist.SpanSupportModified.SupportCount + 1];
                // This first clone keeps the joist's own product and section, whatever its name
                // says. It is reused for every span, with its loads replaced each time.
                DynamicJoist240mm = DynamicJoist.CloneParameters();

                DynamicJoist240mm.IsFinalised = true;

                // for this boundary condition, position point loads over mid span of each span and run the matrix
                // each time for the boundary condition of point load at midpsan 
                for (SpanCount = 1; SpanCount <= DynamicJoist.SpanSupportModified.SpanCount; SpanCount++)
                {
                    var thisPointLoad = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();

                    // The midspan of span n is the sum of the earlier span lengths (Xc1) plus half
                    // of this span; e.g. spans 3000 and 4000 put the loads at 1500 and 5000.
                    thisPointLoad.Position = new calsavikCS_Position(Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / 2, 0);
                    thisPointLoad.SetPointLoad = MaxAllowedLiveLoad;

                    // A fresh load set on each pass, so only one point load acts per run.
                    DynamicJoist240mm.AllLoadsMinusSupports = new solsaFen.calsavikLoads.calsavikAllLoads();
                    DynamicJoist240mm.AllLoadsMinusSupports.PointLoadWallColl.Add(thisPointLoad);


                    // dig out the old parameters and initialise key calculated elements
                    DynamicJoist240mm.DebugResults.AddRow("Point load " + MaxAllowedLiveLoad.ToString() + " N at " +
                                                          (Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / 2d), "", true);
                    ResetMemberNodes(DynamicJoist240mm);

                    // DD1000Kn and Reactions1000Kn are only written through these ref arguments.
                    // Everything read from them later comes from these calls, keyed by the span
                    // number passed.
                    var mxLdPntLd_30 = new calsavikLoadCase_DynamicMidSpan(DynamicJoist240mm, Opts, SpanCount, ref DD1000Kn, true, ref Reactions1000Kn, false);

                    // Advances to the next span's start; positions count spans only.
                    Xc1 = Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length;
                }

                // if twin then calculate EIEQ otherwise EIEQ is EdI, run same job on the 240x63 as a comparison
                if (DynamicJoist.Product.CrossSection != calsavikEnumCrossSection.Solid)
                {
                    // Non-solid sections repeat the same midspan loads on a 240 x 63 section of
                    // the country's default product, so that the two deflections can be compared.
                    mMatrixParameters.DebugResults.AddRow("Testing for 240 x 63 " + mVariousLists.GetDefaultProduct(mMatrixParameters.Country) + " equivalent", "", true);

                    // Xc1 must be reset here: it now equals the total span length, and without the
                    // reset the comparison loads would sit past the joist's end.
                    Xc1 = 0;
                    DynamicJoist240mm = DynamicJoist.CloneParameters();
                    DynamicJoist240mm.IsFinalised = true;
                    // The layout is cloned from DynamicJoist, so both passes use the same spans
                    // and load positions.
                    DynamicJoist240mm.SpanSupportModified = DynamicJoist.SpanSupportModified.Clone();

                    var newProduct = mMatrixParameters.ProductCollection.Item(mVariousLists.GetDefaultProduct(mMatrixParameters.Country), true);
                    var newSection = (calsavikCS_SolidSection)newProduct.SizeList().Item("240 x 63", true);
                    DynamicJoist240mm.ProductAndSection.Product = newProduct;
                    DynamicJoist240mm.ProductAndSection.Section = newSection;
                    // load point positions again for 240x63
                    for (SpanCount = 1; SpanCount <= DynamicJoist.SpanSupportModified.SpanCount; SpanCount++)
                    {
                        var thisPointLoad = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();

                        thisPointLoad.Position = new calsavikCS_Position(Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / 2, 0);
                        thisPointLoad.SetPointLoad = MaxAllowedLiveLoad;
                        DynamicJoist240mm.AllLoadsMinusSupports = new solsaFen.calsavikLoads.calsavikAllLoads();
                        DynamicJoist240mm.AllLoadsMinusSupports.PointLoadWallColl.Add(thisPointLoad);

                        // dig out the old parameters and initialise key calculated elements
                        ResetMemberNodes(DynamicJoist240mm);
                        DynamicJoist240mm.DebugResults.AddRow("Point load " + MaxAllowedLiveLoad.ToString() + " N at " +
                                                              (Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / 2d), "", true);

                        // Fills DD240x63DynPointLoad at this span's index for the comparison
                        // section.
                        var mxLdPntLd_30_1 = new calsavikLoadCase_DynamicMidSpan(DynamicJoist240mm, Opts, SpanCount, ref DD240x63DynPointLoad, false, ref XoReactions, false);

                        Xc1 = Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length;
                    }

                    for (SpanCount = 1; SpanCount <= DynamicJoist.SpanSupportModified.SpanCount; SpanCount++)
                    {
                        // Scales the EI of the 240 x 63 section (I = 240^3 * 63 / 12 = 72,576,000)
                        // by the ratio of its deflection to the joist's. Under the same load,
                        // deflection falls as EI rises, so if 240 x 63 deflects 3.0 and the joist
                        // 1.5, the joist's EIEQ is twice that EI. A zero joist deflection yields
                        // infinity or NaN.
                        EIEQ[SpanCount] = Convert.ToDouble(DD240x63DynPointLoad[SpanCount] * DynamicJoist240mm.Product.E.X * (Math.Pow(240, 3) * 63) / 12d / DD1000Kn[SpanCount]);

                        mMatrixParameters.DebugResults.AddRow("Span " + SpanCount.ToString() + " DD 1000n", DD1000Kn[SpanCount].ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("Span " + SpanCount.ToString() + " DD 240x63 1000n", DD240x63DynPointLoad[SpanCount].ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("Span " + SpanCount.ToString() + " EIEQ", EIEQ[SpanCount].ToString("###0.0"));
                    }
                }
                else
                {
                    // Solid sections skip the comparison runs, so DD240x63DynPointLoad stays all
                    // zeros and is logged as 0.0.
                    for (SpanCount = 1; SpanCount <= DynamicJoist.SpanSupportModified.SpanCount; SpanCount++)
                    {
                        // Rectangular EI from DepthEffective, BreadthDisplay and E.X, the same for
                        // every span; e.g. depth 240 and breadth 63 give 72,576,000 * E.X.
                        EIEQ[SpanCount] = Convert.ToDouble((Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthDisplay / 12.0) * mMatrixParameters.Product.E.X);

                        mMatrixParameters.DebugResults.AddRow("Span " + SpanCount.ToString() + " DD 1000n", DD1000Kn[SpanCount].ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("Span " + SpanCount.ToString() + " DD 240x63 1000n", DD240x63DynPointLoad[SpanCount].ToString("###0.0"));
                    }
                }

                double EIC = 0, Po = 0, piFourSpacingCubed = 0;
                mMatrixParameters.DebugResults.AddRow("", "");
                mMatrixParameters.DebugResults.AddRow("Final results for Point Load Dynamic", "", true);
                mMatrixParameters.DebugResults.AddRow("", "");
                // Replaced with a new array holding one factor per span at indexes 1..n; it is
                // also passed to ReRunForDynamicUplift below.
                mMatrixParameters.G41 = new double[DynamicJoist.SpanSupportModified.SpanCount + 1];
                // Keeps each span's limit, so the rigidity ratio below divides by the limit of the
                // same span.
                double[] AllowedStaticDefPerSpan = new double[DynamicJoist.SpanSupportModified.SpanCount + 1];
                for (SpanCount = 1; SpanCount <= DynamicJoist.SpanSupportModified.SpanCount; SpanCount++)
                {
                    // A commercial run changes both the limit and Po. A non-commercial run on a
                    // commercial floor changes only Po and keeps the limit of 2.
                    if (RunAsCommercialFloor)
                    {
                        // the allowed deflection for a concentrated load is span over ratio, capped at the limit
                        MaxAllowedStaticDef = DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / mMatrixParameters.Limits.LiveLoadConcentratedRatio;
                        if (MaxAllowedStaticDef > mMatrixParameters.Limits.LiveLoadConcentratedLimit)
                            MaxAllowedStaticDef = mMatrixParameters.Limits.LiveLoadConcentratedLimit;

                        Po = mMatrixParameters.CommercialFloorEIX;

                    }
                    else if (mMatrixParameters.ForCommercialFloor)
                        Po = mMatrixParameters.CommercialFloorEIX;
                    else
                        Po = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[p_clLowestFloorLiveLoad].GetEIC(DynamicJoist.Spacing);

                    // EIC = Po * span length / Spacing^3, using this span's length, not the full
                    // joist length.
                    EIC = Po * (DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length) / Math.Pow(DynamicJoist.Spacing, 3);

                    // EIEQ / L^3 for this span; only its ratio with EIC is used.
                    piFourSpacingCubed = EIEQ[SpanCount] / Math.Pow(DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length, 3);
                    // For EIC / piFourSpacingCubed = 1, ln(1.44) = 0.3646 gives G41 = 0.883 -
                    // 0.0538 = 0.829; the factor shrinks as the ratio grows. A ratio at or below
                    // -0.44 leaves the logarithm undefined.
                    mMatrixParameters.G41[SpanCount] = 0.883 - 0.1476586 * Math.Log(EIC / piFourSpacingCubed + 0.44);
                    // Floor of 0.2, reached when the ratio exceeds about 101.6, since ln(102.05)
                    // is about 4.626 = 0.683 / 0.1476586.
                    if (mMatrixParameters.G41[SpanCount] < 0.2)
                        mMatrixParameters.G41[SpanCount] = 0.2;

                    // Grows by one per span, so the new last slot is index SpanCount.
                    Array.Resize<double>(ref ActualDynamicDeflection, ActualDynamicDeflection.Length - 1 + 1 + 1);
                    AllowedStaticDefPerSpan[SpanCount] = MaxAllowedStaticDef;
                    // Dynamic deflection is G41 times the span's deflection under the full point
                    // load; e.g. G41 0.6 with a deflection of 2.5 gives 1.5, within the default
                    // limit of 2.
                    ActualDynamicDeflection[ActualDynamicDeflection.Length - 1] = mMatrixParameters.G41[SpanCount] * DD1000Kn[SpanCount];
                    mMatrixParameters.DebugResults.AddRow("G41 for span " + SpanCount.ToString(), mMatrixParameters.G41[SpanCount].ToString("###0.00"));
                    mMatrixParameters.DebugResults.AddRow("Actual dynamic deflection for span " + SpanCount.ToString(), ActualDynamicDeflection[ActualDynamicDeflection.Length - 1].ToString("###0.00"));
                    if (ActualDynamicDeflection[ActualDynamicDeflection.Length - 1] > MaxAllowedStaticDef)
                    {
                        AllResultsSatisfied = false;
                        mMatrixParameters.DebugResults.AddRow("Point load dynamic FAILED", "", true);
                    }
                }

                // find supports in uplift for worst case point load position in each span
                Xc1 = 0;
                double[] PointLoadPos = null;
                for (SpanCount = 1; SpanCount <= DynamicJoist.SpanSupportModified.SpanCount; SpanCount++)
                {
                    // A fresh two-slot array per span, because the re-run resizes the array passed
                    // to it by ref. Only index 1, the midspan of this span, is set here.
                    PointLoadPos = new double[2];

                    PointLoadPos[1] = Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length / 2d;

                    SupportsInUplift = new int[0 + 1];

                    // Checks supports 1..SpanCount+1 in the row of the reaction table filled for
                    // this span's load.
                    for (SupCount = 1; SupCount <= DynamicJoist.SpanSupportModified.SpanCount + 1; SupCount++)
                    {
                        // A support is listed when its reaction under this span's load, scaled by
                        // G41, exceeds 0.2; e.g. G41 0.5 with a reaction of 0.5 gives 0.25 and is
                        // listed.
                        if (mMatrixParameters.G41[SpanCount] * Reactions1000Kn[SpanCount, SupCount] > 0.2)
                        {
                            Array.Resize<int>(ref SupportsInUplift, SupportsInUplift.Length - 1 + 1 + 1);
                            SupportsInUplift[SupportsInUplift.Length - 1] = SupCount;
                        }
                    }

                    // only bother with re-running for uplift with the point load at the midspan
                    if (SupportsInUplift.Length - 1 > 0 && !ReRunForDynamicUplift(DynamicJoist, ref DD1000Kn, ref PointLoadPos, SupportsInUplift, mMatrixParameters.G41, SpanCount))
                    {
                        // The && short-circuit means the re-run happens only when at least one
                        // support was listed. The re-run replaces DD1000Kn by ref, so DD1000Kn[1]
                        // is the re-run's result; the per-span values were already consumed above.
                        // The span's deflection keeps the larger of the two, so the rigidity ratio
                        // reflects the failure.
                        AllResultsSatisfied = false;
                        // a failed uplift re-run's deflection is the span's dynamic deflection
                        ActualDynamicDeflection[SpanCount] = Math.Max(ActualDynamicDeflection[SpanCount], DD1000Kn[1]);
                    }

                    Xc1 = Xc1 + DynamicJoist.SpanSupportModified.ItemSpan(SpanCount).Pos.Length;
                }

                // 9e+9 marks a ratio as not set; DesignStrengthRatio keeps that value because this
                // load case does not compute one.
                mMatrixResults.RigidityRatio = 9e+9d;
                mMatrixResults.DesignStrengthRatio = 9e+9d;
                // Keeps the smallest allowed / actual ratio over the spans, together with that
                // span's limit and deflection. E.g. allowed 2 and actual 1.6 give 1.25, and a span
                // with actual 2.5 gives 0.8, which wins. A zero actual deflection gives infinity
                // and is never chosen.
                for (SpanCount = 1; SpanCount <= ActualDynamicDeflection.Length - 1; SpanCount++)
                {
                    // if rigidity ratio is less than any previous for worst case ratio then use this one
                    if ((1d / (ActualDynamicDeflection[SpanCount] / AllowedStaticDefPerSpan[SpanCount])) < mMatrixResults.RigidityRatio)
                    {
                        mMatrixResults.RigidityRatio = (1d / (ActualDynamicDeflection[SpanCount] / AllowedStaticDefPerSpan[SpanCount]));
                        mMatrixResults.LoadCaseLimitOnAvgDeflection = AllowedStaticDefPerSpan[SpanCount];
                        mMatrixResults.LoadCaseEstimatedAvgDeflection = ActualDynamicDeflection[SpanCount];
                    }
                }

                //this is so that this deflection comes behind and design strength ratio which is not set for this load case    
                if (mMatrixResults.RigidityRatio != 9e+9d)
                    mMatrixParameters.DebugResults.AddRow("Rigidity ratio", mMatrixResults.RigidityRatio.ToString());

                return AllResultsSatisfied;
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("RunPointLoadDynamic");
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "RunPointLoadDynamic");
            }
        }

        /// <summary>
        /// Computes EIEQOH1 for the A-end cantilever and EIEQOH2 for the B end, each only when that
        /// cantilever's length is above zero. Whenever it returns normally, it returns true, since
        /// AllResultsSatisfied is never set false.
        /// </summary>
        private bool RunPointLoadDynamicOH(ref double EIEQOH1, ref double EIEQOH2)
        {
            try
            {
                long SpanCount = 0;
                double DD1000KnOH = 0, DD240x63OH = 0;
                calsavikMatrixParameters OHJoist;
                bool AllResultsSatisfied = true;

                // create a copy of dynamic joist but set cantilever lengths to zero
                OHJoist = mMatrixParameters.CloneParameters();
                // Loads are cleared on this template so that each clone below starts without the
                // original loads.
                OHJoist.AllLoads = new solsaFen.calsavikLoads.calsavikAllLoads();

                mMatrixParameters.DebugResults.AddRow("EIEQ for overhangs", "", true);

                calsavikEnumTestOptions Opts = calsavikEnumTestOptions.LUDSC;

                // run this calc on overhang joists
                if (mMatrixParameters.SpanSupportModified.CantileverALength > 0)
                {
                    // Non-solid: the deflection under 1000 at position 0, the A end, is compared
                    // with that of the 240 x 63 equivalent under the same load.
                    if (mMatrixParameters.Product.CrossSection != calsavikEnumCrossSection.Solid)
                    {
                        var thisJoist = OHJoist.CloneParameters();
                        thisJoist.AllLoads.ClearPointLoads();

                        var PointLoad1 = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                        PointLoad1.Position = new calsavikCS_Position(0, 0);
                        PointLoad1.SetPointLoad = 1000;
                        thisJoist.AllLoads.PointLoadWallColl.Add(PointLoad1);
                        // Finalise is called here, while the span runs only set IsFinalised.
                        thisJoist.Finalise();

                        thisJoist.DebugResults.AddRow("Point load 1000 N at 0", "", true);

                        // true is passed for the A-end run and false for the B-end run; DD1000KnOH
                        // receives the deflection.
                        var mxLdPntLd_30 = new calsavikLoadCase_DynamicOH(thisJoist, Opts, true, ref DD1000KnOH);

                        mMatrixParameters.DebugResults.AddRow("Testing for 240 x 63 " + mVariousLists.GetDefaultProduct(mMatrixParameters.Country) + " equivalent", "", true);

                        var equivalentJoist = OHJoist.CloneParameters();
                        equivalentJoist.AllLoads = new solsaFen.calsavikLoads.calsavikAllLoads();

                        var newProduct = mMatrixParameters.ProductCollection.Item(mVariousLists.GetDefaultProduct(mMatrixParameters.Country), true);
                        var newSection = (calsavikCS_SolidSection)newProduct.SizeList().Item("240 x 63", true);
                        equivalentJoist.ProductAndSection.Product = newProduct;
                        equivalentJoist.ProductAndSection.Section = newSection;
                        equivalentJoist.AllLoads.ClearPointLoads();

                        var PointLoad2 = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                        PointLoad2.Position = new calsavikCS_Position(0, 0);
                        PointLoad2.SetPointLoad = 1000;
                        equivalentJoist.AllLoads.PointLoadWallColl.Add(PointLoad2);
                        equivalentJoist.Finalise();

                        var mxLdPntLd_30_1 = new calsavikLoadCase_DynamicOH(equivalentJoist, Opts, true, ref DD240x63OH);

                        // Same scaling as the span EIEQ: the 240 x 63 EI times DD240x63OH /
                        // DD1000KnOH; e.g. 4.0 and 2.0 give twice that EI.
                        EIEQOH1 = Convert.ToDouble(DD240x63OH * newProduct.E.X * (Math.Pow(240, 3) * 63) / 12d / DD1000KnOH);

                        mMatrixParameters.DebugResults.AddRow("OH 1 DD 1000n", DD1000KnOH.ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("OH 1 DD 240x63 1000n", DD240x63OH.ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("OH 1 EIEQ", EIEQOH1.ToString("###0.0"));
                    }
                    else
                    {
                        // Solid: rectangular EI from DepthEffective, BreadthEffective and E.X,
                        // with no runs.
                        EIEQOH1 = Convert.ToDouble(Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12.0 * mMatrixParameters.Product.E.X);
                        mMatrixParameters.DebugResults.AddRow("OH 1 EIEQ", EIEQOH1.ToString("###0.0"));
                    }
                }

                // B end: the same steps, with the 1000 load at TotalLengthInSpansAndCantilevers,
                // the far end of the joist. DD1000KnOH and DD240x63OH are reused from the A-end
                // block and overwritten.
                if (mMatrixParameters.SpanSupportModified.CantileverBLength > 0)
                {
                    if (mMatrixParameters.Product.CrossSection != calsavikEnumCrossSection.Solid)
                    {
                        var thisJoist = OHJoist.CloneParameters();
                        thisJoist.AllLoads = new solsaFen.calsavikLoads.calsavikAllLoads();

                        var PointLoad3 = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                        PointLoad3.Position = new calsavikCS_Position(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers, 0);
                        PointLoad3.SetPointLoad = 1000;
                        thisJoist.AllLoads.PointLoadWallColl.Add(PointLoad3);
                        thisJoist.Finalise();
                        thisJoist.DebugResults.AddRow("Point load 1000 N at " + mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers, "", true);

                        var mxLdPntLd_30 = new calsavikLoadCase_DynamicOH(thisJoist, Opts, false, ref DD1000KnOH);

                        mMatrixParameters.DebugResults.AddRow("Testing for 240 x 63 " + mVariousLists.GetDefaultProduct(mMatrixParameters.Country) + " equivalent", "", true);

                        var equivalentJoist = OHJoist.CloneParameters();

                        var newProduct = mMatrixParameters.ProductCollection.Item(mVariousLists.GetDefaultProduct(mMatrixParameters.Country), true);
                        var newSection = (calsavikCS_SolidSection)newProduct.SizeList().Item("240 x 63", true);
                        equivalentJoist.ProductAndSection.Product = newProduct;
                        equivalentJoist.ProductAndSection.Section = newSection;
                        equivalentJoist.AllLoads.ClearPointLoads();

                        var PointLoad4 = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                        PointLoad4.Position = new calsavikCS_Position(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers, 0);
                        PointLoad4.SetPointLoad = 1000;
                        equivalentJoist.AllLoads.PointLoadWallColl.Add(PointLoad4);
                        equivalentJoist.Finalise();

                        var mxLdPntLd_30_1 = new calsavikLoadCase_DynamicOH(equivalentJoist, Opts, false, ref DD240x63OH);

                        // The body doesn't depend on SpanCount, so each pass assigns the same
                        // EIEQOH2 and adds the same three debug rows. With zero spans, EIEQOH2
                        // stays as passed in.
                        for (SpanCount = 1; SpanCount <= mMatrixParameters.SpanSupportModified.SpanCount; SpanCount++)
                        {
                            EIEQOH2 = DD240x63OH * newProduct.E.X * (Math.Pow(240, 3) * 63) / 12d / DD1000KnOH;

                            mMatrixParameters.DebugResults.AddRow("OH 2 DD 1000n", DD1000KnOH.ToString("###0.0"));
                            mMatrixParameters.DebugResults.AddRow("OH 2 DD 240x63 1000n", DD240x63OH.ToString("###0.0"));
                            mMatrixParameters.DebugResults.AddRow("OH 2 EIEQ", EIEQOH2.ToString("###0.0"));
                        }
                    }
                    else
                    {
                        // As above, each pass writes the same value; with zero spans, EIEQOH2 is
                        // left unchanged.
                        for (SpanCount = 1; SpanCount <= mMatrixParameters.SpanSupportModified.SpanCount; SpanCount++)
                        {
                            EIEQOH2 = Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12.0 * mMatrixParameters.Product.E.X;
                            mMatrixParameters.DebugResults.AddRow("OH 2 EIEQ", EIEQOH2.ToString("###0.0"));
                        }
                    }
                }
                return AllResultsSatisfied;
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("RunPointLoadDynamicOH");
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "RunPointLoadDynamicOH");
            }
        }

        /// <summary>
        /// Re-runs one span with extra point loads at the positions CreateModifiedJoist produces
        /// for the listed supports, plus the G41-scaled midspan load. It fails when the resulting
        /// DD1000Kn[1] exceeds 2. Both DD1000Kn and PointLoadPos are replaced for the caller.
        /// </summary>
        private bool ReRunForDynamicUplift(calsavikMatrixParameters ThisJoist, ref double[] DD1000Kn, ref double[] PointLoadPos, int[] SupportNos, double[] Kd, int SpanBeingTested)
        {
            try
            {
                double[] TestPositions = null;
                int SupCount = 0;
                calsavikMatrixParameters UpliftJoist = null;
                double[] PointLoadValue = null;
                bool ResultsOK = false;

                ResultsOK = true;

                UpliftJoist = new calsavikMatrixParameters(ThisJoist.ProductCollection, ThisJoist.Country, ThisJoist.Region, ThisJoist.Settings);
                // The clone replaces the object built on the line above, so UpliftJoist starts as
                // a copy of ThisJoist.
                UpliftJoist = ThisJoist.CloneParameters();
                UpliftJoist.IsFinalised = true;
                // Its own layout copy, so CreateModifiedJoist can split spans without changing
                // ThisJoist.
                UpliftJoist.SpanSupportModified = ThisJoist.SpanSupportModified.Clone();
                // create joist object with spans and cantilevers being split into chunks equal to spacng of loads on a pantry floor
                calsavikRunScenarioAnalysis.CreateModifiedJoist(UpliftJoist, ref TestPositions, SupportNos);

                // The new length is TestPositions.Length + 1: index 0 is unused, index 1 keeps the
                // midspan position, and indexes 2..n take TestPositions[1..]. E.g. TestPositions
                // of length 4 (values at 1..3) gives PointLoadPos of length 5.
                Array.Resize<double>(ref PointLoadPos, 1 + (TestPositions.Length - 1) + 1);
                // One load value per position, with the same indexing.
                PointLoadValue = new double[PointLoadPos.Length - 1 + 1];

                // Sized to the modified joist's spans, which can outnumber the caller's after the
                // split.
                DD1000Kn = new double[UpliftJoist.SpanSupportModified.SpanCount + 1];

                // the pont load at midspan is a 1000 Kn pointload
                PointLoadValue[1] = 1000d * Kd[SpanBeingTested];

                // the other point positions have a pont load equivalent to their reaction multiplied by a factor
                // for strength combination when running dynamic deflection test

                for (SupCount = 1; SupCount <= TestPositions.Length - 1; SupCount++)
                {
                    // 1 is the midspan position anf 'support' numbering in this context starts at 1 due to the way arrays are indexed in BASIC
                    // Example
                    // support/pos index      1        2       3   Tempx positions index for SupCount
                    // pos>           |-----------|-------|----                
                    // point> 0      >1       <2       <3     <4   Index for pointloadpos array
                    PointLoadPos[SupCount + 1] = TestPositions[SupCount];
                    // Every extra position gets the same load, the run-type factor times 1000,
                    // whatever the reaction found at it.
                    if (mMatrixParameters.MatrixRunType == calsavikLoadCaseBase.eMatrixRunType.Bearer)
                        PointLoadValue[SupCount + 1] = Factors.Bearer_Uplift_React_Defl * 1000d;
                    else
                        PointLoadValue[SupCount + 1] = Factors.Joist_Uplift_React_Defl * 1000d;
                }

                // Positions and values are passed together so each load stays with its position;
                // the loop below reads them index by index.
                calsavikCS_GlobalProcedures.BubbleSort2Arrays<double>(PointLoadPos, PointLoadValue);

                mMatrixParameters.DebugResults.AddRow("P O I N T  L O A D  D Y N A M I C  U P L I F T", "", true);

                UpliftJoist.AllLoadsMinusSupports.ClearPointLoads();

                for (SupCount = 1; SupCount <= PointLoadPos.Length - 1; SupCount++)
                {
                    var thisPointLoad = new solsaFen.calsavikLoads.calsavikPointLoad_Wall();
                    // Positions are truncated to int; e.g. 1250.7 becomes 1250.
                    thisPointLoad.Position = new calsavikCS_Position((int)(PointLoadPos[SupCount]), 0);
                    thisPointLoad.SetPointLoad = PointLoadValue[SupCount];
                    UpliftJoist.AllLoadsMinusSupports.PointLoadWallColl.Add(thisPointLoad);
                    UpliftJoist.DebugResults.AddRow("Point load " + System.Convert.ToString(PointLoadValue[SupCount]) + " Kn at " + System.Convert.ToString(PointLoadPos[SupCount]), "", true);
                }

                // No reaction table is wanted from this run, so a null array is passed by ref.
                double[,] x = null;

                ResetMemberNodes(UpliftJoist);
                // Uses mTestOptions rather than the LUDSC options of the first passes, and passes
                // true as the last argument where those passes pass false.
                var point_loadDynamicUplift = new calsavikLoadCase_DynamicMidSpan(UpliftJoist, mTestOptions, SpanBeingTested, ref DD1000Kn, false, ref x, true);

                mMatrixParameters.DebugResults.AddRow("DD(" + SpanBeingTested.ToString() + ")", DD1000Kn[1].ToString("##0.00"));

                // Index 1 is the only value checked, both here and by the caller. The limit is the
                // fixed 2 rather than a per-span commercial limit.
                if (DD1000Kn[1] > 2)
                {
                    ResultsOK = false;
                    mMatrixParameters.DebugResults.AddRow("Point load dynamic FAILED on uplift re run", "", true);
                }

                return ResultsOK;
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("ReRunForDynamicUplift");
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "ReRunForDynamicUplift");
            }
        }
    }
}
