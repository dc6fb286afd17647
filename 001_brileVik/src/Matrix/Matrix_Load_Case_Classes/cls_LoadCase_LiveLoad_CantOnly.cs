/*
 * Builds the live-load case for one overhang: loads go on cantilever A when CantA is true and on
 * cantilever B otherwise, the rest of the member gets a background segment, and calsavikMatrix
 * then solves the case before deflection and strength are checked. The run type picks the populate
 * method: joists get a fixed line load on the cantilever, or for commercial floors each
 * combined-load segment's live-load UDL times spacing; bearers get each segment's live-load UDL
 * times its FLW. Each populate method replaces mMatrixLoads, and other run types call none of
 * them.
 */
using solsaFen.calsavikLoads;
using solsaFen.Parameters;
using System;
using System.Collections.Generic;
using static solsaFen.Matrix.calsavikLoadCaseBase;


namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_CantileverLiveLoad : calsavikLoadCaseBase
    {
        #region NewMatrixCode
        /// <summary>
        /// Sets the equation and calls EstablishPointLoads(0) first, fills mMatrixLoads for the
        /// chosen overhang, then runs the matrix. A calsavikCS_Exception gets a trace added; any
        /// other exception is wrapped in one.
        /// </summary>
        internal calsavikLoadCase_CantileverLiveLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, bool CantA, bool CantB)
            : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;
                EstablishPointLoads(0);
                // A true CantA loads cantilever A; otherwise cantilever B is loaded under the
                // CantileverBLiveLoad id.
                if (CantA)
                {
                    mLoadCaseId = calsavikEnumLoadCases.CantileverALiveLoad;

                    if (MatrixParms.MatrixRunType == eMatrixRunType.Joist)
                    {
                        if (mMatrixParameters.ForCommercialFloor == false)
                        {
                            Joist_PopulateOHLiveLoad(true);
                        }
                        else
                        {
                            Joist_PopulateOHLiveLoad_Commerical(true);
                        }
                    }
                    else if (MatrixParms.MatrixRunType == eMatrixRunType.Bearer)
                    {
                        Bearer_PopulateOHLiveLoad(true);
                    }
                }
                else
                {
                    mLoadCaseId = calsavikEnumLoadCases.CantileverBLiveLoad;
                    if (MatrixParms.MatrixRunType == eMatrixRunType.Joist)
                    {
                        if (mMatrixParameters.ForCommercialFloor == false)
                        {
                            Joist_PopulateOHLiveLoad(false);
                        }
                        else
                        {
                            Joist_PopulateOHLiveLoad_Commerical(false);
                        }
                    }
                    else if (MatrixParms.MatrixRunType == eMatrixRunType.Bearer)
                    {
                        Bearer_PopulateOHLiveLoad(false);
                    }
                }

                // Built only after mMatrixLoads is filled, since the matrix takes its loads from
                // this case.
                calsavikMatrix Mat = new calsavikMatrix(this);
                Mat.RunMatrix(ref mMatrixResults);


                // No limit object is passed to the deflection check; StrengthCalc uses the test
                // options given by the caller.
                CheckDeflection(null);

                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception err)
            {
                throw err.AddTrace("SourceNameRequired");
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "SourceNameRequired");
            }
        }


        /// <summary>
        /// A joist gets two segments: a line load on the loaded cantilever and zero over everything
        /// else.
        /// </summary>
        private void Joist_PopulateOHLiveLoad(bool OHA)
        {
            try
            {
                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad ldn ;

                if (OHA)
                {
                    ldn = new calsavikMatrixLoad();
                    // The load is 2 × Spacing / 1000, so Spacing 600 gives 1.2.
                    ldn.LoadValue = 2 * mMatrixParameters.Spacing / 1000d;
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.CantileverALength;
                    mMatrixLoads.Add(ldn);

                    ldn = new calsavikMatrixLoad();
                    ldn.LoadValue = 0;
                    // The zero segment runs over the spans and cantilever B, so the two lengths
                    // together cover the whole member.
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpans + mMatrixParameters.SpanSupportModified.CantileverBLength;
                    mMatrixLoads.Add(ldn);
                }
                else
                {

                    // For cantilever B the order is reversed: the zero segment comes first,
                    // covering cantilever A and the spans.
                    ldn = new calsavikMatrixLoad();
                    ldn.LoadValue = 0;
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans;
                    mMatrixLoads.Add(ldn);

                    ldn = new calsavikMatrixLoad();
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.CantileverBLength;
                    ldn.LoadValue = 2 * mMatrixParameters.Spacing / 1000d;
                    mMatrixLoads.Add(ldn);
                }
                
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Commercial joists take the live load per combined-load segment: the UDL looked up by the
        /// segment's LiveLoadId in the country's live-load list, times Spacing / 1000, while the
        /// unloaded part of the member gets a constant 0.5.
        /// </summary>
        private void Joist_PopulateOHLiveLoad_Commerical(bool OHA)
        {
            try
            {
                // Running total of segment lengths already passed, which is where the next segment
                // starts.
                double CumCantLength = 0;

                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad ldn;

                if (OHA)
                {
                    foreach (calsavikCombinedLoads item in mMatrixParameters.CombinedLoadsList)
                    {
                        if (CumCantLength >= mMatrixParameters.SpanSupportModified.CantileverALength) break;

                        // A segment that reaches past the end of cantilever A is clipped to the
                        // part inside it and ends the walk. With CantileverALength 900 and
                        // segments 500 and 600, the first goes in whole and the second as 400.
                        if (CumCantLength + item.Position.Length > mMatrixParameters.SpanSupportModified.CantileverALength)
                        {
                            ldn = new calsavikMatrixLoad();
                            ldn.LoadLength = mMatrixParameters.SpanSupportModified.CantileverALength - CumCantLength;
                            // The list is indexed by LiveLoadId, so each combined load must carry
                            // an id present in the country's live-load list.
                            ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * mMatrixParameters.Spacing / 1000;                            
                            mMatrixLoads.Add(ldn);
                            break;
                        }
                        else
                        {
                            ldn = new calsavikMatrixLoad();
                            ldn.LoadLength = item.Position.Length;
                            ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * mMatrixParameters.Spacing / 1000;
                            mMatrixLoads.Add(ldn);
                        }
                        CumCantLength += item.Position.Length;
                    }
                    // The rest of the member, total length minus cantilever A, follows as one
                    // segment at 0.5.
                    ldn = new calsavikMatrixLoad();
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverALength;
                    ldn.LoadValue = 0.5;                    
                    mMatrixLoads.Add(ldn);
                }
                else
                {
                    // For cantilever B the 0.5 filler comes first, covering the total length minus
                    // cantilever B, and the loaded pieces are appended after it.
                    ldn = new calsavikMatrixLoad();
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength;
                    ldn.LoadValue = 0.5;
                    mMatrixLoads.Add(ldn);
                    foreach (calsavikCombinedLoads item in mMatrixParameters.CombinedLoadsList)
                    { 
                        // Only segments whose end lies past cantilever A plus the spans, where
                        // cantilever B starts, add load; a segment ending exactly there is skipped
                        // because the test is strict.
                        if (CumCantLength + item.Position.Length > mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans)
                        {
                            // The segment straddling that boundary adds only its part beyond it.
                            // With the boundary at 6900 and segments 4000, 3500 and 500, the first
                            // adds nothing, the second 600 (7500 − 6900) and the third all 500.
                            if (CumCantLength < mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans)
                            {
                                ldn = new calsavikMatrixLoad();
                                ldn.LoadLength = CumCantLength + item.Position.Length - (mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans);
                                ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * mMatrixParameters.Spacing / 1000;
                                mMatrixLoads.Add(ldn);
                            }
                            else { 
                                ldn = new calsavikMatrixLoad();
                                ldn.LoadLength = item.Position.Length;
                                ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * mMatrixParameters.Spacing / 1000;
                                mMatrixLoads.Add(ldn);
                            }
                        }
                        // Advanced for every segment, including those that add no load, so later
                        // boundary tests see true start positions.
                        CumCantLength += item.Position.Length;
                    }
                }
                
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "SourceNameRequired");
            }
        }

        /// <summary>
        /// Same placement as the commercial joist method, but each loaded piece uses the live-load
        /// UDL times the segment's FLW instead of spacing, and the rest of the member carries zero
        /// instead of 0.5.
        /// </summary>
        private void Bearer_PopulateOHLiveLoad(bool OHA)
        {
            try
            {
                double CumCantLength = 0;

                mMatrixLoads = new List<calsavikMatrixLoad>();
                calsavikMatrixLoad ldn;

                if (OHA)
                {
                    foreach (calsavikCombinedLoads item in mMatrixParameters.CombinedLoadsList)
                    {
                        if (CumCantLength >= mMatrixParameters.SpanSupportModified.CantileverALength) break;

                        if (CumCantLength + item.Position.Length > mMatrixParameters.SpanSupportModified.CantileverALength)
                        {
                            ldn = new calsavikMatrixLoad();
                            ldn.LoadLength = mMatrixParameters.SpanSupportModified.CantileverALength - CumCantLength;
                            ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * item.FLW;
                            mMatrixLoads.Add(ldn);
                            break;
                        }
                        else
                        {
                            ldn = new calsavikMatrixLoad();
                            ldn.LoadLength = item.Position.Length;
                            ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * item.FLW;
                            mMatrixLoads.Add(ldn);
                        }
                        CumCantLength += item.Position.Length;
                    }
                    // Zero-load segment for the rest of the member after cantilever A.
                    ldn = new calsavikMatrixLoad();
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverALength;
                    ldn.LoadValue = 0; 
                    mMatrixLoads.Add(ldn);
                }
                else
                {
                    ldn = new calsavikMatrixLoad();
                    ldn.LoadLength = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength;
                    ldn.LoadValue = 0;
                    mMatrixLoads.Add(ldn);
                    
                    foreach (calsavikCombinedLoads item in mMatrixParameters.CombinedLoadsList)
                    {
                        // Same boundary test as the commercial branch: only the parts of segments
                        // past cantilever A plus the spans are loaded.
                        if (CumCantLength + item.Position.Length > mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans)
                        {
                            if (CumCantLength < mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans)
                            {
                                ldn = new calsavikMatrixLoad();
                                ldn.LoadLength = CumCantLength + item.Position.Length - (mMatrixParameters.SpanSupportModified.CantileverALength + mMatrixParameters.SpanSupportModified.TotalLengthInSpans);
                                ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * item.FLW;
                                mMatrixLoads.Add(ldn);
                            }
                            else
                            {
                                ldn = new calsavikMatrixLoad();
                                ldn.LoadLength = item.Position.Length;
                                ldn.LoadValue = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadId].UDL * item.FLW;
                                mMatrixLoads.Add(ldn);
                            }
                        }
                        CumCantLength += item.Position.Length;
                    }
                }
            }
            catch (Exception err)
            {
                throw new calsavikCS_Exception(err, "SourceNameRequired");
            }
        }
        #endregion
    }
}
