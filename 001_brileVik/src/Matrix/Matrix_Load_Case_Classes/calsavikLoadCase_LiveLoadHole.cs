/*
 * Runs a point-load case at a given hole position. Factored dead and wall loads are spread per
 * combined-load segment. Any point load starting exactly at HolePos is set from the live-load
 * point value of the segment containing it. The matrix is then solved and deflection and strength
 * checked.
 */
using System.Collections.Generic;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_LiveLoadHole : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_LiveLoadHole(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions, double HolePos) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadLiveLoadHole;

                LoadingPointDL(0);

                // loadings based on dead and duration loads using combined loading
                Loadings();

                double PointLoad = 0, PtLoadNS = 0;
                var AllPointLoads = mMatrixParameters.AllLoadsMinusSupports.PointLoadWallColl;
                foreach (solsaFen.calsavikLoads.calsavikPointLoad_Wall thisPointLoad in AllPointLoads)
                {
                    // Positions are matched by exact equality, so a point load that is only near
                    // HolePos is left unchanged.
                    if (thisPointLoad.Position.StartPos == HolePos)
                    {
                        foreach (var thisCombinedLoads in mMatrixParameters.CombinedLoadsList)
                        {
                            // PtLoadNS accumulates segment ends and the first end at or beyond the
                            // load is taken, so segments 2000 and 3000 place a load at 2500 in the
                            // second. If no segment reaches it, PointLoad keeps its earlier value,
                            // 0 at first.
                            PtLoadNS += thisCombinedLoads.Position.Length;
                            if (thisPointLoad.Position.StartPos <= PtLoadNS)
                            {
                                PointLoad = mVariousLists.GetLiveLoadList(mMatrixParameters.Country)[thisCombinedLoads.LiveLoadId].PointLoad;
                                break;
                            }
                        }

                        thisPointLoad.SetPointLoad = Factors.Q_LOAD_FACTOR * PointLoad * 1000;
                    }
                }

                // Nodes are reset after the point loads change and before the matrix runs.
                ResetMemberNodes(mMatrixParameters);

                calsavikMatrix thisMatrix = new solsaFen.calsavikMatrix(this);
                thisMatrix.RunMatrix(ref mMatrixResults);

                CheckDeflection(null);

                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception calsavikEx)
            {
                throw calsavikEx.AddTrace("SourceNameRequired");
            }
        }

        private void Loadings()
        {
            double SWK = 0.0, DL = 0.0, DLK = 0.0, WLK = 0.0;
            SWK = mMatrixParameters.CalculateSW();
            mMatrixLoads = new List<calsavikMatrixLoad>();
            calsavikMatrixLoad tempMatrixLoad;

            foreach (var thisCombinedLoads in mMatrixParameters.CombinedLoadsList)
            {
                tempMatrixLoad = new calsavikMatrixLoad();
                tempMatrixLoad.LoadLength = thisCombinedLoads.Position.Length;

                // DL combines spacing-scaled dead load and self-weight, each divided by 100.
                DL = thisCombinedLoads.DeadLoad / 100d * mMatrixParameters.Spacing / 1000d + SWK / 100d;

                // The RM term applies only when RLW is positive.
                if (thisCombinedLoads.RLW > 0)
                    DLK = thisCombinedLoads.RM / 100d * thisCombinedLoads.RLW;
                else
                    DLK = 0;

                WLK = thisCombinedLoads.WallLoad;

                // Dead, wall and RM terms are summed and then scaled by the combined downward
                // factor.
                tempMatrixLoad.LoadValue = Factors.DL_COMBINED_DOWN_FACTOR * (DL + WLK + DLK);

                mMatrixLoads.Add(tempMatrixLoad);
            }
        }
    }
}
