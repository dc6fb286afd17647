/*
 * Derives equivalent stiffness values for the two cantilevers of a member from dynamic point-load
 * runs. The constructor tags the case and calls RunPointLoadDynamicOH. For each cantilever longer
 * than zero, that method puts a 1000 N load at the cantilever's end (position 0 for A, total
 * length for B) on a clone with no loads. Non-solid sections compare that deflection with the same
 * run on a 240 x 63 section of the country's default product, while solid sections use their own
 * E·I. Results return through EIEQA and EI.
 */
using System;
using static solsaFen.Matrix.calsavikLoadCaseBase;

using solsaFen.calsavikLoads;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_Roof_TwoPointLoad_OH : calsavikLoadCaseBase
    {
        /// <summary>
        /// EIEQA and EI are written only when the matching cantilever is longer than zero;
        /// otherwise they keep the caller's values.
        /// </summary>
        internal calsavikLoadCase_Roof_TwoPointLoad_OH(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, ref double EIEQA, ref double EI) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.DynamicPointLoad;
                RunPointLoadDynamicOH(ref EIEQA, ref EI);
            }
            catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                throw (cSharpUtilities_Err.AddTrace("SourceNameRequired"));
            }
        }
        /// <summary>
        /// Returns true whenever no exception occurs. The outcome is carried only by the two ref
        /// values and the debug rows.
        /// </summary>
        private bool RunPointLoadDynamicOH(ref double EIEQA, ref double EI)
        {
            try
            {
                long I = 0;
                double DD1000n = 0;
                double DD240x63Compare1000n = 0;

                calsavikMatrixParameters JoistClone = null;
                // JoistClone2 is the base with no loads. Each run takes a fresh clone of it, then
                // sets its own load and, for comparison runs, its section.
                calsavikMatrixParameters JoistClone2 = mMatrixParameters.CloneParameters();
                calsavikPointLoad_Wall pl;
                JoistClone2.IsFinalised = true;
                JoistClone2.AllLoadsMinusSupports = new calsavikAllLoads();
                calsavikEnumTestOptions tstDynOption = calsavikEnumTestOptions.Dynamic_PointLoad_DOWN;

                mMatrixParameters.DebugResults.AddRow( "EIEQ for overhangs", "", true);

                if (mMatrixParameters.SpanSupportModified.CantileverALength > 0)
                {
                    if (mMatrixParameters.Product.CrossSection != calsavikEnumCrossSection.Solid)
                    {
                        JoistClone = JoistClone2.CloneParameters();
                        JoistClone.AllLoadsMinusSupports.ClearPointLoads();
                        pl = new calsavikPointLoad_Wall();
                        // Cantilever A's load is at position 0, the start of the member.
                        pl.Position = new calsavikCS_Position(0,0);
                        pl.SetPointLoad = 1000;
                        JoistClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                        JoistClone.DebugResults.AddRow( "Point load 1000 N at 0", "", true);

                        // Member nodes are rebuilt with a new calsavikMemberNodes here, while the
                        // comparison run uses ResetMemberNodes.
                        JoistClone.MemberNodes = new calsavikMemberNodes(JoistClone);
                        // The flag is true for cantilever A runs and false for B, and the
                        // deflection comes back through DD1000n.
                        var res = new calsavikLoadCase_DynamicOH(JoistClone, tstDynOption, true, ref DD1000n);
                        mMatrixParameters.DebugResults.AddRow("Testing for 240 x 63 " + mVariousLists.GetDefaultProduct(mMatrixParameters.Country) + " equivalent", "", true);

                        JoistClone = JoistClone2.CloneParameters();
                        calsavikCS_Product Pd = mMatrixParameters.ProductCollection.Item(mVariousLists.GetDefaultProduct(mMatrixParameters.Country), true);
                        // The cast requires the default product's 240 x 63 size to be a solid
                        // section.
                        calsavikCS_SolidSection Sec = (calsavikCS_SolidSection)Pd.SizeList().Item("240 x 63", true);

                        JoistClone.ProductAndSection.Product = Pd;
                        JoistClone.ProductAndSection.Section = Sec;
                        JoistClone.AllLoadsMinusSupports.ClearPointLoads();
                        pl = new calsavikPointLoad_Wall();
                        pl.Position = new calsavikCS_Position(0,0);
                        pl.SetPointLoad = 1000;
                        JoistClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                        ResetMemberNodes(JoistClone);

                        var res2 = new calsavikLoadCase_DynamicOH(JoistClone, tstDynOption, true, ref DD240x63Compare1000n);

                        // Scales E × 240³ × 63 / 12 by the deflection ratio. A 240 x 63 deflection
                        // of 3 against 6 for this member gives 0.5 × E × 72,576,000.
                        EIEQA = System.Convert.ToDouble(DD240x63Compare1000n * Pd.E.X * (Math.Pow(240, 3) * 63) / 12 / DD1000n);
                        mMatrixParameters.DebugResults.AddRow( "OH 1 DD 1000n", DD1000n.ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow( "OH 1 DD 240x63 1000n", DD240x63Compare1000n.ToString("###0.0"));
                        mMatrixParameters.DebugResults.AddRow( "OH 1 EIEQ", EIEQA.ToString("###0.0"));
                    }
                    else
                    {
                        // Solid sections use depth³ × BreadthEffective / 12 × E with no solver
                        // run.
                        EIEQA = System.Convert.ToDouble(Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12 * mMatrixParameters.Product.E.X);
                        mMatrixParameters.DebugResults.AddRow("OH 1 EIEQ", EIEQA.ToString("###0.0"));
                    }
                }

                if (mMatrixParameters.SpanSupportModified.CantileverBLength > 0)
                {
                    if (mMatrixParameters.Product.CrossSection != calsavikEnumCrossSection.Solid)
                    {
                        JoistClone = JoistClone2.CloneParameters();
                        JoistClone.AllLoads = new calsavikAllLoads();
                        pl = new calsavikPointLoad_Wall();
                        // Cantilever B's load sits at the far end, the total length of spans and
                        // cantilevers.
                        pl.Position = new calsavikCS_Position(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers,0);
                        pl.SetPointLoad = 1000;
                        JoistClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                        JoistClone.MemberNodes = new calsavikMemberNodes(JoistClone);
                        JoistClone.DebugResults.AddRow( "Point load 1000 N at " + mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers, "", true);



                        // DD1000n is overwritten here with cantilever B's deflection.
                        var res = new calsavikLoadCase_DynamicOH(JoistClone, tstDynOption, false, ref DD1000n);
                        mMatrixParameters.DebugResults.AddRow("Testing for 240 x 63 " + mVariousLists.GetDefaultProduct(mMatrixParameters.Country) + " equivalent", "", true);

                        JoistClone = JoistClone2.CloneParameters();

                        calsavikCS_Product Pd = mMatrixParameters.ProductCollection.Item(mVariousLists.GetDefaultProduct(mMatrixParameters.Country), true);
                        calsavikCS_SolidSection Sec = (calsavikCS_SolidSection)Pd.SizeList().Item("240 x 63", true);

                        JoistClone.ProductAndSection.Product = Pd;
                        JoistClone.ProductAndSection.Section = Sec;
                        JoistClone.AllLoads.ClearPointLoads();
                        pl = new calsavikPointLoad_Wall();
                        pl.Position = new calsavikCS_Position(mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers, 0);
                        pl.SetPointLoad = 1000;
                        JoistClone.AllLoadsMinusSupports.PointLoadWallColl.Add(pl);
                        ResetMemberNodes(JoistClone);
                        // The run object is discarded; only DD240x63Compare1000n is read
                        // afterwards.
                        new calsavikLoadCase_DynamicOH( JoistClone, tstDynOption, false,  ref DD240x63Compare1000n);
                        I = 1;
                        // Each pass computes the same EI from the two cantilever B deflections, so
                        // EI ends at that value and the three debug rows repeat once per span.
                        // With no spans, EI is not written.
                        while (I <= mMatrixParameters.SpanSupportModified.SpanCount)
                        {
                            EI = DD240x63Compare1000n * Pd.E.X * (Math.Pow(240, 3) * 63) / 12 / DD1000n;
                            mMatrixParameters.DebugResults.AddRow( "OH 2 DD 1000n", DD1000n.ToString("###0.0"));
                            mMatrixParameters.DebugResults.AddRow("OH 2 DD 240x63 1000n", DD240x63Compare1000n.ToString("###0.0"));
                            mMatrixParameters.DebugResults.AddRow("OH 2 EIEQ", EI.ToString("###0.0"));
                            I++;
                        }
                    }
                    else
                    {
                        I = 1;
                        // As above, EI gets the same solid value once per span and stays unwritten
                        // when the span count is 0.
                        while (I <= mMatrixParameters.SpanSupportModified.SpanCount)
                        {
                            EI = Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12 * mMatrixParameters.Product.E.X;
                            mMatrixParameters.DebugResults.AddRow( "OH 2 EIEQ", EI.ToString("###0.0"));
                            I++;
                        }
                    }
                }

                return true;
            }
            catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                throw (cSharpUtilities_Err.AddTrace("SourceNameRequired"));
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "SourceNameRequired");
            }
        }
    }
}
