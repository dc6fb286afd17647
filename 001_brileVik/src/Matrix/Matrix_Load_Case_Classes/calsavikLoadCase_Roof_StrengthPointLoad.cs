/*
 * Runs the roof strength point-load case in its constructor. It builds factored distributed loads
 * plus one live point load at each mid-span, scaled by the per-span G42 values, then solves on a
 * cloned copy of the parameters and runs the deflection and strength checks. Library exceptions
 * get a trace tag, and any other exception is wrapped in calsavikCS_Exception.
 */
using System;
using System.Collections.Generic;
using static solsaFen.Matrix.calsavikLoadCaseBase;

using solsaFen.calsavikLoads;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_Roof_StrengthPointLoad : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_Roof_StrengthPointLoad(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            {
                try
                {
                    mLoadCaseId = calsavikEnumLoadCases.StrengthPointLoad_ForRoof;

                    LoadingPoint_RoofConcentrated();
                    StrengthpointLoad();

                    // From here on mMatrixParameters refers to the clone, and its member nodes are
                    // reset before the solver is built on this case.
                    calsavikMatrixParameters JoistCloned = mMatrixParameters.CloneParameters();
                    mMatrixParameters = JoistCloned;
                    ResetMemberNodes(mMatrixParameters);
                    var matrixx = new calsavikMatrix(this);
                    matrixx.RunMatrix(ref mMatrixResults);
                    CheckDeflection();
                    StrengthCalc(inTestOptions);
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

        private void StrengthpointLoad()
        {
            try
            {

                double sw = 0, rfsw = 0;
                sw = mMatrixParameters.CalculateSW();
                mMatrixLoads = new List<calsavikMatrixLoad>();
                foreach (calsavikCombinedLoads item in mMatrixParameters.CombinedLoadsList)
                {
                    calsavikMatrixLoad load = new calsavikMatrixLoad();
                    load.LoadLength = item.Position.Length;
                    // Rafters use RM / 100 × spacing / 1000 + sw / 100, and roof beams use RLW ×
                    // spacing / 1000 + sw / 100. For RM 50, spacing 600 and sw 200 the rafter
                    // value is 0.5 × 0.6 + 2 = 2.3. Any other run type keeps the previous entry's
                    // rfsw, or 0 on the first entry.
                    if (mMatrixParameters.MatrixRunType == eMatrixRunType.Rafter)
                    { rfsw = item.RM / 100.0 * mMatrixParameters.Spacing / 1000.0 + sw / 100; }
                    else if (mMatrixParameters.MatrixRunType == eMatrixRunType.RoofBeam)
                    { rfsw = item.RLW * mMatrixParameters.Spacing / 1000.0 + sw / 100; }
                    load.LoadValue = rfsw * Factors.DL_COMBINED_DOWN_FACTOR;

                    mMatrixLoads.Add(load);
                }


                // c starts at cantilever A's length and advances by each span length, so each load
                // lands at its span's middle. With cantilever 300 and spans 4000 and 3000, the
                // loads sit at 2300 and 5800.
                int c = mMatrixParameters.SpanSupportModified.CantileverALength;
                mMatrixParameters.AllLoadsMinusSupports.PointLoadGenericColl = new List<calsavikPointLoad_Generic>();
                for (int n = 1; n <= mMatrixParameters.SpanSupportModified.SpanCount; n++)
                {
                    calsavikPointLoad_Generic pl = new calsavikPointLoad_Generic();
                    pl.Position = new calsavikCS_Position(c + mMatrixParameters.SpanSupportModified.ItemSpan(n).Pos.Length / 2, 0);
                    c += mMatrixParameters.SpanSupportModified.ItemSpan(n).Pos.Length;
                    // G42 needs an entry for every span index from 1, as filled by the dynamic
                    // rafter point-load case. A G42 of 0.5 gives 550 × Q_LOAD_FACTOR.
                    pl.SetPointLoad = 1100 * mMatrixParameters.G42[n] * Factors.Q_LOAD_FACTOR;
                    mMatrixParameters.AllLoadsMinusSupports.PointLoadGenericColl.Add(pl);
                }
                mMatrixParameters.DeadLoadOnlyFactor = Factors.DL_COMBINED_DOWN_FACTOR;

            }
            catch (Exception Ex)
            {
                throw new calsavikCS_Exception(Ex, "SourceNameRequired");
            }
        }
    }
}
