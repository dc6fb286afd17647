/*
 * Load case whose constructor runs the base constructor, then builds the matrix solver on this
 * instance and runs it into mMatrixResults. Solver exceptions are rethrown with a trace tag added.
 */
namespace solsaFen.Matrix.Matrix_Load_Case_Classes
{
    internal class calsavikLoadCase_Fascia : calsavikLoadCaseBase
    {
        internal calsavikLoadCase_Fascia(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) : base(MatrixParms, inTestOptions)
        {
            try
            {
                var matrixx = new calsavikMatrix(this);
                matrixx.RunMatrix(ref mMatrixResults);

            }
        catch (calsavikCS_Exception cSharpUtilities_Err)
            {
                throw (cSharpUtilities_Err.AddTrace("SourceNameRequired"));
            }
        }

         
    }
}
