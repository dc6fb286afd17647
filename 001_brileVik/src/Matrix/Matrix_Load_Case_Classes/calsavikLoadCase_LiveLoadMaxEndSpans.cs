/*
 * Builds a live-load case in which the segments inside span SpanNo carry the full Shi-scaled floor
 * live load, while the other segments between the cantilevers carry half of it or a fixed
 * fallback; it then solves the frame and runs the deflection and strength checks. The constructor
 * adds the dead and concentrated point loads, then LiveLoadLoading fills mMatrixLoads, and only
 * after that is calsavikMatrix built from this object. LiveLoadLoading depends on GetLoadInfo,
 * which walks CombinedLoadsList and cuts it into consecutive segments at the cantilever ends and
 * at both ends of span SpanNo, marking the pieces inside that span. Cantilever segments are given
 * no load value.
 */
using solsaFen.Matrix.Matrix_Load_Case_Classes;
using System;
using solsaFen.calsavikLoads;
using System.Collections.Generic;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{

    /// <summary>
    /// UDL * 0.75 throughout the floor unless end bays, then UDL* 0.5 *shi for the end spans center bay hog   ( to actual LWL)
    /// equivalent with point load to be UDL*0.75*span/2 *w then add lowest floor live load rest of the beams
    /// For bearer , Mmax at end spn = udl*Shi*Lwl  
    /// point load = ( udl*q/2 )x w )  + (lwl x floor load)
    /// 
    /// For joist, similar but with Shi from span/5.2
    /// </summary>
    internal class calsavikLoadCase_LiveLoadMaxEndSpans : calsavikLoadCaseBase
    {

        #region Constructors - Destructors

        /// <summary>
        /// calsavikMatrix receives this whole object, so every load must be set before it is built.
        /// CheckDeflection and StrengthCalc come after RunMatrix has filled mMatrixResults.
        /// </summary>
        internal calsavikLoadCase_LiveLoadMaxEndSpans(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, int SpanNo) : base(MatrixParms, inTestOptions)
        {
            try
            {
                //Ok to use the member vairable ....
                mLoadCaseId = calsavikEnumLoadCases.LiveLoadMax_End_Spans;

                mLoadCaseEquation = calsavikEnumLoadCaseEquation.LiveLoadUniform3;
                LoadingPointDL(0);
                LoadingPoint_FloorConcentrated(SpanNo);
                LoadingPoint_RoofConcentrated(0);
                // SpanNo selects the span that gets the full live load; the same number goes to
                // the floor concentrated point loads above, while the dead and roof ones get 0.
                LiveLoadLoading(SpanNo);

                var myMatrix = new calsavikMatrix(this);
                myMatrix.RunMatrix(ref mMatrixResults);
                CheckDeflection(null);
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception Ex)
            {
                // Only calsavikCS_Exception is caught and traced here; any other exception leaves
                // the constructor unwrapped.
                throw Ex.AddTrace("SourceNameRequired");
            }

        }

        #endregion //Constructors


        #region "Loadings"

        /// <summary>
        /// Turns each GetLoadInfo segment, in order, into one matrix load of the same length, so
        /// the list tiles the member from its left end; MaxSpanIndicator chooses full or half live
        /// load and the run type chooses the width factor.
        /// </summary>
        private void LiveLoadLoading(int SpanNo)
        {
            try
            {
                double tmpLiveLoad = 0;
                int tmpCount = 0;
                double myPos = 0;
                var myLoadInfo = GetLoadInfo(SpanNo);

                mMatrixLoads = new List<calsavikMatrixLoad>();

                myPos = 0;
                foreach (var item in myLoadInfo)
                {
                    tmpCount += 1;

                    calsavikMatrixLoad myMatrixLoad = new calsavikMatrixLoad();
                    myMatrixLoad.LoadLength = item.LoadLength;
                    // myPos is the right end of the current segment, since the segments are
                    // contiguous from zero.
                    myPos += myMatrixLoad.LoadLength;
                    // A value is set only when the segment ends past cantilever A and no later
                    // than the start of cantilever B. With CantileverALength 600, total 10600 and
                    // CantileverBLength 600, a segment ending at 600 or at 10600 gets no value,
                    // and one ending at 4000 gets one.
                    if (!(myPos <= mMatrixParameters.SpanSupportModified.CantileverALength | myPos > mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength))
                    {

                        tmpLiveLoad = item.LiveLoadUDL;
                        // Shi is looked up by the segment's UDL and point load pair rather than by
                        // an id; GetLoadInfo copied both from the live-load list.
                        var Shi = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[item.LiveLoadUDL, item.LiveLoadPL].ShiS;

                        if (mMatrixParameters.MatrixRunType == eMatrixRunType.Joist)
                        {
                            if (item.MaxSpanIndicator)
                            {
                                // The floor minimum p_clLowestFloorLiveLoad is used when Shi times
                                // UDL does not exceed it. For Shi 0.5, UDL 3 and Spacing 400, the
                                // product 1.5 is compared with the minimum and, if larger, the
                                // load is 3 * 0.5 * 400 / 1000 = 0.6.
                                if ((Shi * tmpLiveLoad) > p_clLowestFloorLiveLoad)
                                {
                                    myMatrixLoad.LoadValue = tmpLiveLoad * Shi * mMatrixParameters.Spacing / 1000;
                                }
                                else
                                {
                                    myMatrixLoad.LoadValue = p_clLowestFloorLiveLoad * mMatrixParameters.Spacing / 1000;
                                }
                            }
                            else
                            {
                                // Segments outside span SpanNo use half of Shi times UDL; when the
                                // product is at or below the floor minimum, the fallback is a
                                // fixed 0.75 scaled by Spacing / 1000.
                                if ((Shi * tmpLiveLoad) > p_clLowestFloorLiveLoad)
                                {
                                    myMatrixLoad.LoadValue = 0.5 * tmpLiveLoad * Shi * mMatrixParameters.Spacing / 1000;
                                }
                                else
                                {
                                    myMatrixLoad.LoadValue = 0.75 * mMatrixParameters.Spacing / 1000;
                                }
                            }
                        }
                        else
                        {
                            // Any run type other than Joist takes this branch, which scales by the
                            // segment's FLW instead of the spacing.
                            if (item.MaxSpanIndicator)
                            {
                                if ((Shi * tmpLiveLoad) > p_clLowestFloorLiveLoad)
                                {
                                    myMatrixLoad.LoadValue = tmpLiveLoad * Shi * item.FLW;
                                }
                                else
                                {
                                    myMatrixLoad.LoadValue = p_clLowestFloorLiveLoad * item.FLW;
                                }
                            }
                            else
                            {
                                if ((Shi * tmpLiveLoad) > p_clLowestFloorLiveLoad)
                                {
                                    myMatrixLoad.LoadValue = 0.5 * tmpLiveLoad * Shi * item.FLW;
                                }
                                else
                                {
                                    myMatrixLoad.LoadValue = 0.75 * item.FLW;
                                }
                            }
                        }
                    }

                    // Every segment is added, valued or not, so the running segment ends stay in
                    // step with positions along the member.
                    mMatrixLoads.Add(myMatrixLoad);

                }
            }
            catch (calsavikCS_Exception Ex)
            {
                throw Ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }

        }

        /// <summary>
        /// Returns contiguous segments covering the member: an unloaded piece up to cantilever A,
        /// the combined load runs split at the start and end of span SpanNo, and an unloaded piece
        /// for cantilever B. Only pieces inside that span are flagged true. Example with no
        /// cantilevers, spans 3000, 4000 and 3000, SpanNo 2 and runs of 2500: the pieces are 2500,
        /// 500, 2000 (flagged), 2000 (flagged), 500 and 2500.
        /// </summary>
        private List<calsavikLoadInfo> GetLoadInfo(int SpanNo)
        {
            int tmpCount = 0;
            double FormerPosition = 0;
            double xPosition = 0;
            bool tmpFlag = false;
            double tmpConcMiddle = 0;
            double tmpNoLoadSpanBeyondCantilever = 0;
            try
            {
                // Starts at cantilever A and adds the lengths of the spans before SpanNo, which
                // gives the start of that span; tmpConcMiddle becomes its end. If SpanNo is not
                // between 1 and SpanCount, the start ends up past all spans and the end stays 0.
                tmpNoLoadSpanBeyondCantilever = mMatrixParameters.SpanSupportModified.CantileverALength;

                // Find where this bearer is located
                tmpCount = 1;
                while (tmpCount <= mMatrixParameters.SpanSupportModified.SpanCount)
                {
                    if (tmpCount == SpanNo)
                    {
                        tmpConcMiddle = tmpNoLoadSpanBeyondCantilever + mMatrixParameters.SpanSupportModified.ItemSpan(tmpCount).Pos.Length;
                        break;
                    }
                    else
                    {
                        tmpNoLoadSpanBeyondCantilever += mMatrixParameters.SpanSupportModified.ItemSpan(tmpCount).Pos.Length;
                    }
                    tmpCount += 1;
                }

                var GetLoadInfo = new List<calsavikLoadInfo>();

                foreach (var combo in mMatrixParameters.CombinedLoadsList)
                {
                    // Get the Position
                    xPosition += combo.Position.Length;

                    // limit movement a bit.
                    if (mMatrixParameters.SpanSupportModified.CantileverALength > 0 && xPosition >= mMatrixParameters.SpanSupportModified.CantileverALength && FormerPosition < mMatrixParameters.SpanSupportModified.CantileverALength)
                    {
                        // When a run crosses the end of cantilever A, the part up to that end is
                        // emitted as an unloaded piece and FormerPosition moves there, so the rest
                        // of the run is measured from cantilever A.
                        GetLoadInfo.Add(item: new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.CantileverALength - FormerPosition, 0, 0, 0, 0, 0, 0, 0, false));
                        FormerPosition = mMatrixParameters.SpanSupportModified.CantileverALength;
                    }

                    if (xPosition > mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength)
                    {
                        // Positions are capped at the start of cantilever B, so runs beyond it add
                        // no length; that cantilever is appended once at the end instead.
                        xPosition = mMatrixParameters.SpanSupportModified.TotalLengthInSpansAndCantilevers - mMatrixParameters.SpanSupportModified.CantileverBLength;
                    }

                    // Pieces wholly before span SpanNo, or after its end once that end has been
                    // passed, are plain unflagged pieces; zero-length ones are dropped.
                    if (xPosition <= tmpNoLoadSpanBeyondCantilever | (xPosition > tmpConcMiddle & tmpFlag))
                    {
                        if (xPosition - FormerPosition > 0)
                            GetLoadInfo.Add(new calsavikLoadInfo(xPosition - FormerPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad, 0, 0, 0, combo.FLW, 0, false));
                    }
                    else if (xPosition > tmpNoLoadSpanBeyondCantilever & !tmpFlag)
                    {
                        // A run that straddles the span start is split, and the part before the
                        // start is unflagged.
                        if (tmpNoLoadSpanBeyondCantilever > FormerPosition)
                        {
                            GetLoadInfo.Add(item: new calsavikLoadInfo(tmpNoLoadSpanBeyondCantilever - FormerPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad, 0, 0, 0, combo.FLW, 0, false));
                            FormerPosition = tmpNoLoadSpanBeyondCantilever;
                        }

                        if (xPosition >= tmpConcMiddle)
                        {
                            if (tmpConcMiddle - FormerPosition > 0)
                            {
                                GetLoadInfo.Add(item: new calsavikLoadInfo(tmpConcMiddle - FormerPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad, 0, 0, 0, combo.FLW, 0, true));
                                // tmpFlag records that the span end has been passed, so later runs
                                // take the first branch.
                                tmpFlag = true;
                            }

                            if (xPosition - tmpConcMiddle > 0)
                            {
                                GetLoadInfo.Add(item: new calsavikLoadInfo(xPosition - tmpConcMiddle, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad, 0, 0, 0, combo.FLW, 0, false));
                            }
                        }
                        else
                        {
                            // in mid-region
                            GetLoadInfo.Add(new calsavikLoadInfo(xPosition - FormerPosition, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].UDL, mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[combo.LiveLoadId].PointLoad, 0, 0, 0, combo.FLW, 0, true));
                        }
                    }

                    FormerPosition = xPosition;
                }


                // Cantilever B is appended as one unloaded piece of its full length, after the
                // capped runs.
                if (mMatrixParameters.SpanSupportModified.CantileverBLength > 0)
                    GetLoadInfo.Add(new calsavikLoadInfo(mMatrixParameters.SpanSupportModified.CantileverBLength, 0, 0, 0, 0, 0, 0, 0, false));


                return GetLoadInfo;
            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "SourceNameRequired");
            }
        }
        #endregion



    }

}
