/*
 * Builds a roof-beam load case that combines dead and live roof loads for a strength check. The
 * constructor sets the case identifiers, sets up the loading point and builds the load list. It
 * then runs the matrix on this instance, which fills mMatrixResults, and finishes with the
 * deflection and strength checks. The loads must exist before the matrix is created, because the
 * matrix is built from this object.
 */
using System.Collections.Generic;
using static solsaFen.Matrix.calsavikLoadCaseBase;

using solsaFen.calsavikLoads;

namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_RoofBeam_DeadLiveLoadRoofStrength : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_RoofBeam_DeadLiveLoadRoofStrength(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                mLoadCaseId = calsavikEnumLoadCases.PointLoadDeadLiveLoadRoofStrength_ForRoofBeams;
                mLoadCaseStrengthEquation = calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3;
                LoadingPoint_RoofConcentrated();
                Loadings();
                var matrixx = new calsavikMatrix(this);
                // The results arrive through the ref argument, so CheckDeflection and StrengthCalc
                // must come after this call.
                matrixx.RunMatrix(ref mMatrixResults);
                CheckDeflection();
                StrengthCalc(inTestOptions);
            }
            catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                // Only this exception type gets a trace added before it is rethrown. Any other
                // exception passes through unchanged.
                throw (cSharpUtilities_Err.AddTrace("SourceNameRequired"));
            }
        }
        private void Loadings()
        {
            double sw = 0, rfsw = 0;
            sw = mMatrixParameters.CalculateSW();
            mMatrixLoads = new List<calsavikMatrixLoad>();
            // Adds one load for each combined-load entry, using that entry's position length. An
            // empty list leaves mMatrixLoads empty.
            foreach (calsavikCombinedLoads item in mMatrixParameters.CombinedLoadsList)
            {

                var load = new calsavikMatrixLoad();
                load.LoadLength = item.Position.Length;
                rfsw = sw / 100;
                // Every load gets the same value, since it depends only on the self weight. For
                // example, a self weight of 250 gives rfsw = 2.5, which is then scaled by the
                // factor.
                load.LoadValue = rfsw * Factors.DL_COMBINED_DOWN_FACTOR;

                mMatrixLoads.Add(load);
            }

        }
    }
}
