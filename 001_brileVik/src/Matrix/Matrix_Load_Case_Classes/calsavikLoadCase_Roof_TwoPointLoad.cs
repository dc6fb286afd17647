/*
 * Works out, per span, the dynamic point-load response of a rafter or roof beam and the stiffness
 * values that go with it. The constructor tags the case and calls RunPointLoadDynamic_Rafter. That
 * method lays out a cloned member without spans under 1% of the total length and applies 1100 N at
 * each mid-span to get a deflection per span. For non-solid sections it repeats this on a 240 x 63
 * section of the default product to derive an equivalent EI. It then fills mMatrixParameters.G42
 * per span, checks each scaled deflection against its limit and keeps the lowest rigidity ratio in
 * mMatrixResults.
 */
using System;
using static solsaFen.Matrix.calsavikLoadCaseBase;
using solsaFen;
using solsaFen.calsavikLoads;



namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_Roof_TwoPointLoad : calsavikLoadCaseBase
    {
        /// <summary>
        /// EIEQ is replaced with a new array sized to the analysed span count plus one. ECIC ends
        /// holding the value chosen for the last span.
        /// </summary>
        internal calsavikLoadCase_Roof_TwoPointLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, ref double[] EIEQ, ref double ECIC) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoad;
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadConcentrated4;
                RunPointLoadDynamic_Rafter(ref EIEQ, ref ECIC);
            }
            catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                throw (cSharpUtilities_Err.AddTrace("calsavikLoadCase_Roof_TwoPointLoad"));
            }
        }
        /// <summary>
        /// Returns false when any span's G42-scaled deflection exceeds its limit. Every span is
        /// still processed and logged, so mMatrixResults and G42 are filled either way.
        /// </summary>
        private bool RunPointLoadDynamic_Rafter(ref double[] EIEQ, ref double ECIC)
        {
            try
            {
                int t = 0; double[] DD = null;
                double[,] DD1000Kn = null;
                double[] DD1000KnStandardSpan = null;
                calsavikMatrixParameters JoistClone = null; calsavikMatrixParameters StandardSpanClone = null; bool DynamicOK = false;
                // Def is overwritten per span before it is used. MaxLoad is the 1100 N test load
                // put at each mid-span.
                double Def = 2, MaxLoad = 1100;
                double Krat;
                double DD1;
                double DD2;
                DynamicOK = true;
                // LoadPos starts with one unused slot and grows by one per span, so after span n
                // is added its entry sits at index n.
                double[] LoadPos = new double[1];

                // The working copy gets an empty load set, so the test loads added below are the
                // only loads it carries.
                JoistClone = mMatrixParameters.CloneParameters();
                JoistClone.IsFinalised = true;
                JoistClone.AllLoadsMinusSupports = new calsavikAllLoads();
                JoistClone.SpanSupportModified = new calsavikCS_SpanSupportCollection();
                // The clone's item list is rebuilt with positions laid end to end from 0, keeping
                // each item's length and its span or support kind.
                int t3 = 0;
                foreach (calsavikSpanItem Itm in mMatrixParameters.SpanSupportModified.Items)
                {
                    var modif = new calsavikSpanItem();
                    modif.Pos = new calsavikCS_Position(t3, Itm.Pos.Length);
                    modif.SpanOrSupport = Itm.SpanOrSupport;
                    JoistClone.SpanSupportModified.Items.Add(modif);
                    t3 += Itm.Pos.Length;
                }

                calsavikEnumTestOptions tstDynOption = calsavikEnumTestOptions.Dynamic_PointLoad_DOWN;
                double[] ssSupH = null;
                ssSupH = new double[1];
                // Keeps the length of each span that is at least 1% of the total length including
                // cantilevers. With a total of 10000, a span of 80 (0.8%) is dropped. Index 0 of
                // ssSupH stays unused.
                for (int i = 1; i <= mMatrixParameters.SpanSupportModified.SpanCount; i++)
                {
                    if (((double)mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length / (double)mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers * 100) >= 1)
                    {
                        Array.Resize(ref ssSupH, ssSupH.Length - 1 + 1 + 1);
                        ssSupH[ssSupH.Length - 1] = mMatrixParameters.SpanSupportModified.ItemSpan(i).Pos.Length;
                    }

                }

                // The layout is replaced only when some span was dropped. The new layout has
                // zero-width supports alternating with the kept spans and ends with a closing
                // support.
                if (mMatrixParameters.SpanSupportModified.SpanCount != ssSupH.Length - 1)
                {
                    JoistClone.SpanSupportModified = new calsavikCS_SpanSupportCollection();
                    for (int i = 1; i <= ssSupH.Length - 1; i++)
                    {
                        JoistClone.SpanSupportModified.Add(0, calsavikSpanItem.enumSpanSupport.Support);
                        JoistClone.SpanSupportModified.Add((int)ssSupH[i], calsavikSpanItem.enumSpanSupport.Span);
                    }
                    JoistClone.SpanSupportModified.Add(0, calsavikSpanItem.enumSpanSupport.Support);
                }

                mMatrixParameters.DebugResults.AddRow("DYNAMIC POINT LOAD ANALYSIS", "", true);
                mMatrixParameters.DebugResults.AddRow("Cantilevers set to zero", "");
                // Result arrays are sized span count plus one, so spans index from 1 on the
                // possibly reduced layout.
                DD = new double[JoistClone.SpanSupportModified.SpanCount + 1];
                DD1000KnStandardSpan = new double[JoistClone.SpanSupportModified.SpanCount + 1];
                EIEQ = new double[JoistClone.SpanSupportModified.SpanCount + 1];
                t = 0;
                DD1000Kn = new double[JoistClone.SpanSupportModified.SpanCount + 1, JoistClone.SpanSupportModified.SupportCount + 1];
                // StandardSpanClone is cloned once and reused, with its loads replaced per span so
                // each run sees a single point load.
                StandardSpanClone = JoistClone.CloneParameters();
                StandardSpanClone.IsFinalised = true;
                for (int n = 1; n <= JoistClone.SpanSupportModified.SpanCount; n++)
                {
                    calsavikPointLoad_Wall pl = new calsavikPointLoad_Wall();
                    // t sums the lengths of the spans before span n, so the load sits at that
                    // span's midpoint. Integer division rounds half of an odd length down, while
                    // the debug text uses 2.0.
                    pl.Position = new calsavikCS_Position(t + JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length / 2, 0);
                    pl.SetPointLoad = MaxLoad;
                    StandardSpanClone.AllLoadsMinusSupports = new calsavikAllLoads();
                    StandardSpanClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                    StandardSpanClone.DebugResults.AddRow("Point load " + System.Convert.ToString(MaxLoad) + " N at " + System.Convert.ToString(t + JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length / 2.0), "", true);
                    // Member nodes are reset after the loads change and before the mid-span run.
                    ResetMemberNodes(StandardSpanClone);
                    // The run object is not kept. DD is passed by reference with the span number
                    // n, and DD[n] is what the later formulas read as this member's mid-span
                    // deflection.
                    var runres = new calsavikLoadCase_DynamicMidSpan(StandardSpanClone, tstDynOption, n, ref DD, true, ref DD1000Kn);
                    t += JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length;
                }

                if (JoistClone.Product.CrossSection != calsavikEnumCrossSection.Solid)
                {
                    mMatrixParameters.DebugResults.AddRow("Testing for 240 x 63 " + mVariousLists.GetDefaultProduct(mMatrixParameters.Country) + " equivalent", "", true);
                    StandardSpanClone = JoistClone.CloneParameters();
                    StandardSpanClone.IsFinalised = true;
                    StandardSpanClone.SpanSupportModified = JoistClone.SpanSupportModified.Clone();
                    calsavikCS_Product P = mMatrixParameters.ProductCollection.Item(mVariousLists.GetDefaultProduct(mMatrixParameters.Country), true);
                    // The cast requires the default product's 240 x 63 size to be a solid section.
                    calsavikCS_SolidSection S = (calsavikCS_SolidSection)P.SizeList().Item("240 x 63", true);

                    StandardSpanClone.ProductAndSection.Product = P;
                    StandardSpanClone.ProductAndSection.Section = S;


                    // t is reset so the comparison loads go to the same mid-span positions as in
                    // the first pass.
                    t = 0;
                    for (int n = 1; n <= JoistClone.SpanSupportModified.SpanCount; n++)
                    {
                        calsavikPointLoad_Wall pl = new calsavikPointLoad_Wall();
                        pl.Position = new calsavikCS_Position(t + JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length / 2, 0);
                        pl.SetPointLoad = MaxLoad;
                        StandardSpanClone.AllLoadsMinusSupports = new calsavikAllLoads();
                        StandardSpanClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                        ResetMemberNodes(StandardSpanClone);
                        StandardSpanClone.DebugResults.AddRow("Point load " + System.Convert.ToString(MaxLoad) + " N at " + System.Convert.ToString(t + 
                                                                                JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length / 2.0),"", true);
                        // Same runs as above, but on the 240 x 63 section, filling
                        // DD1000KnStandardSpan per span and passing the flag as false instead of
                        // true.
                        var sldRes = new calsavikLoadCase_DynamicMidSpan(StandardSpanClone, tstDynOption, n, ref DD1000KnStandardSpan, false, ref DD1000Kn);

                        t += JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length;
                    }

                    for (int n = 1; n <= JoistClone.SpanSupportModified.SpanCount; n++)
                    {
                        // EIEQ scales the 240 x 63 stiffness, E × 240³ × 63 / 12 = E × 72,576,000,
                        // by the ratio of its deflection to this member's. Deflections of 4 for
                        // 240 x 63 and 5 for this member give 0.8 × E × 72,576,000, so a member
                        // that deflects more gets a lower EIEQ.
                        EIEQ[n] = System.Convert.ToDouble((DD1000KnStandardSpan[n] * P.E.X * (Math.Pow((240), 3) * 63) / 12) / DD[n]);

                        mMatrixParameters.DebugResults.AddRow("Span " + n + " DD 1000n", DD[n].ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("Span " + n + " DD 240x63 1000n", DD1000KnStandardSpan[n].ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("Span " + n + " EIEQ", EIEQ[n].ToString("###0.0"));
                    }
                }
                else
                {
                    for (int n = 1; n <= JoistClone.SpanSupportModified.SpanCount; n++)
                    {
                        // The solid value, depth³ × breadth / 12 × E, is the same for every span.
                        // The 240x63 debug row prints 0 because that array is not filled on this
                        // path.
                        EIEQ[n] = System.Convert.ToDouble(Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthDisplay / 12 * mMatrixParameters.Product.E.X);
                        mMatrixParameters.DebugResults.AddRow("Span " + n + " DD 1000n", DD[n].ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow("Span " + n + " DD 240x63 1000n", DD1000KnStandardSpan[n].ToString("###0.0"));
                    }
                }

                mMatrixParameters.DebugResults.AddRow("", "");
                mMatrixParameters.DebugResults.AddRow("Final results for Point Load Dynamic", "", true);
                mMatrixParameters.DebugResults.AddRow("", "");
                double Cf = 0;
                // G42 is replaced with one entry per analysed span, with index 0 unused.
                mMatrixParameters.G42 = new double[JoistClone.SpanSupportModified.SpanCount + 1];
                for (int n = 1; n <= JoistClone.SpanSupportModified.SpanCount; n++)
                {
                    // The limit is span length over the concentrated live-load ratio, capped at
                    // the fixed limit. Span 4000 with ratio 300 gives 13.3 unless the cap is
                    // lower.
                    Def = JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length / mMatrixParameters.Limits.LiveLoadConcentratedRatio;
                    if (Def > mMatrixParameters.Limits.LiveLoadConcentratedLimit) { Def = mMatrixParameters.Limits.LiveLoadConcentratedLimit; }

                    // Roof mass over 40 on the span picks ECIC 380E6 and Cf 330. Otherwise ECIC
                    // steps up with spacing (up to 450, up to 600, above 600) and Cf is 1200.
                    if (JoistClone.MinimumRoofMassOnSpan(n) > 40)
                    {
                        ECIC = 380E6;
                        Cf = 330;
                    }
                    else
                    {
                        if (mMatrixParameters.Spacing <= 450)
                        {
                            ECIC = 1200E6;
                        }
                        else if (mMatrixParameters.Spacing <= 600)
                        {
                            ECIC = 1900E6;
                        }
                        else
                        {
                            ECIC = 2700E6;
                        }
                        Cf = 1200;
                    }
                    // The cast truncates span / Cf before 2 is added, so 4000 / 1200 = 3.33 gives
                    // DD1 = 5.
                    DD1 = (int)(JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length / Cf) + 2;
                    // Krat uses the clone's spacing; ECIC 1200E6 at spacing 450 gives 1200E6 /
                    // 91,125,000 ≈ 13.2.
                    Krat = ECIC / Math.Pow(JoistClone.Spacing, 3);
                    // DD2 falls with the cube of span length, so doubling a span cuts it to one
                    // eighth.
                    DD2 = EIEQ[n] / Math.Pow(JoistClone.SpanSupportModified.ItemSpan(n).Pos.Length, 3);
                    // Roof beams always take G42 = 1; other run types use g42 with a floor of 0.2.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                    {
                        mMatrixParameters.G42[n] = 1;
                    }
                    else
                    {
                        mMatrixParameters.G42[n] = modFunctions.g42(DD2, DD1, Krat);
                        if (mMatrixParameters.G42[n] < 0.2) { mMatrixParameters.G42[n] = 0.2; }
                    }
                    Array.Resize(ref LoadPos, LoadPos.Length - 1 + 1 + 1);
                    // The dynamic deflection is G42 times the 1100 N mid-span deflection; G42 0.6
                    // and DD 10 give 6.
                    LoadPos[LoadPos.Length - 1] = System.Convert.ToDouble(mMatrixParameters.G42[n] * DD[n]);

                    mMatrixParameters.DebugResults.AddRow("G42 for span " + n, mMatrixParameters.G42[n].ToString("###0.00"));
                    mMatrixParameters.DebugResults.AddRow("Actual dynamic deflection for span " + n, LoadPos[LoadPos.Length - 1].ToString("###0.00"));

                    // A failure only clears the flag and logs a row. The loop continues, so every
                    // span still gets its G42 and rigidity check.
                    if (LoadPos[LoadPos.Length - 1] > Def)
                    {
                        DynamicOK = false;
                        mMatrixParameters.DebugResults.AddRow("Point load dynamic FAILED", "", true);
                    }
                    // The rigidity ratio is Def over the dynamic deflection, and the smallest
                    // across spans is kept along with its limit and deflection. Def 10 and
                    // deflection 8 give 1.25. A zero deflection gives infinity and never replaces
                    // the stored ratio.
                    if (1 / (LoadPos[n] / Def) < mMatrixResults.RigidityRatio)
                    {
                        mMatrixResults.RigidityRatio = 1 / (LoadPos[n] / Def);
                        mMatrixResults.LoadCaseLimitOnAvgDeflection = Def;
                        mMatrixResults.LoadCaseEstimatedAvgDeflection = LoadPos[n];
                    }
                }
                // The ratio is logged only when it no longer equals LARGE_NUMBER.
                if (mMatrixResults.RigidityRatio != calsavikCS_GlobalConstants.LARGE_NUMBER)
                {
                    mMatrixParameters.DebugResults.AddRow( "Rigidity ratio", mMatrixResults.RigidityRatio.ToString());
                }

                return DynamicOK;
            }
            catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                throw (cSharpUtilities_Err.AddTrace("RunPointLoadDynamic_Rafter"));
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "RunPointLoadDynamic_Rafter");
            }
        }

        /// <summary>
        /// Re-runs span SpanBeingTested with uplift point loads. The caller's load at
        /// PointLoadPos[1] carries 1000 × Kd for that span, and reaction loads are added at
        /// positions from CreateModifiedJoist. The run fails when the resulting DD1000Kn[1] exceeds
        /// 2.
        /// </summary>
        private bool ReRunForDynamicUplift(calsavikMatrixParameters ThisJoist, ref double[] DD1000Kn, ref double[] PointLoadPos, int[] SupportNos, double[] Kd, int SpanBeingTested)
        {
            try
            {
                double[] aa = null;
                int t = 0;
                calsavikMatrixParameters JoistClone = null; double[] UpliftLoad = null;bool DynamicOK = false;
                DynamicOK = true;
                JoistClone = new calsavikMatrixParameters(ThisJoist.ProductCollection, ThisJoist.Country, ThisJoist.Region, ThisJoist.Settings);
                JoistClone = ThisJoist.CloneParameters();
                JoistClone.IsFinalised = true;
                JoistClone.SpanSupportModified = ThisJoist.SpanSupportModified.Clone();
                // CreateModifiedJoist is given the clone and SupportNos and fills aa, whose
                // entries from index 1 become extra load positions.
                calsavikRunScenarioAnalysis.CreateModifiedJoist(JoistClone, ref aa, SupportNos);

                // Array.Resize keeps existing entries, so index 1 still holds the caller's tested
                // position, and indexes 2 to aa.Length receive aa[1] onward.
                Array.Resize(ref PointLoadPos, 1 + (aa.Length - 1) + 1);

                UpliftLoad = new double[PointLoadPos.Length - 1 + 1];
                DD1000Kn = new double[JoistClone.SpanSupportModified.SpanCount + 1];
                // Index 1 is the tested load; with Kd 0.8 for the span it is 800.
                UpliftLoad[1] = 1000 * Kd[SpanBeingTested];

                t = 1;
                while (t <= aa.Length - 1)
                {
                    PointLoadPos[t + 1] = aa[t];

                    // Each extra load is the bearer or joist uplift reaction factor times 1000,
                    // depending on the run type.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Bearer)
                    {
                        UpliftLoad[t + 1] = Factors.Bearer_Uplift_React_Defl * 1000;
                    }
                    else
                    {
                        UpliftLoad[t + 1] = Factors.Joist_Uplift_React_Defl * 1000;
                    }
                    t++;
                }
                // Positions and loads are passed together to BubbleSort2Arrays before the loads
                // are placed from index 1.
                calsavikCS_GlobalProcedures.BubbleSort2Arrays(PointLoadPos, UpliftLoad);

                mMatrixParameters.DebugResults.AddRow("P O I N T  L O A D  D Y N A M I C  U P L I F T", "", true);


                JoistClone.AllLoadsMinusSupports.ClearPointLoads();

                t = 1;
                while (t <= PointLoadPos.Length - 1)
                {
                    calsavikPointLoad_Wall pl;
                    pl = new calsavikPointLoad_Wall();
                    pl.Position = new calsavikCS_Position((int)PointLoadPos[t], 0);
                    pl.SetPointLoad = UpliftLoad[t];
                    JoistClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                    JoistClone.DebugResults.AddRow("Point load " + System.Convert.ToString(UpliftLoad[t]) + " Kn at " + System.Convert.ToString(PointLoadPos[t]) , "", true);
                    t++;
                }
                // DD1000Kn was reallocated above. The run receives it by reference along with
                // mTestOptions, and its index 1 is then compared with 2.
                double[,] DD1000Kn1 = null; ResetMemberNodes(JoistClone);
                var rescs = new calsavikLoadCase_DynamicMidSpan(JoistClone, mTestOptions, SpanBeingTested, ref DD1000Kn, false, ref DD1000Kn1, true);
                mMatrixParameters.DebugResults.AddRow("DD(" + SpanBeingTested + ")", DD1000Kn[1].ToString("##0.00"));
                if (DD1000Kn[1] > 2)
                {
                    DynamicOK = false;
                    mMatrixParameters.DebugResults.AddRow("Point load dynamic FAILED on uplift re run", "", true);
                }
                return DynamicOK;
            }
 
            catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                throw (cSharpUtilities_Err.AddTrace("ReRunForDynamicUplift"));
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "ReRunForDynamicUplift");
            }
        }
    }
}
