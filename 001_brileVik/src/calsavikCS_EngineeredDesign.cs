using System;
using solsaFen.Matrix;
using solsaFen.Matrix.Matrix_Load_Case_Classes;

namespace solsaFen
{
    /// <summary>
    /// A generic engineered beam: supports, generic distributed loads (kN/m) and concentrated loads (N)
    /// analysed with the stiffness matrix as one generic load case.
    /// </summary>
    public class calsavikCS_EngineeredDesign : calsavikCS_MatrixDesign
    {
        private calsavikColl_Products mProductCollection;
        private calsavikCS_MatrixEngineeredResults mEngineeredResults;

        /// <summary>
        /// Runs the five-argument constructor first, then adds wind and snow, which otherwise stay
        /// null.
        /// </summary>
        public calsavikCS_EngineeredDesign(calsavikColl_Products ProdColl, calsavikEnumCountry Country, int TheTotalLength,
            calsavikCS_ProductAndSection TheProductAndSection, calsavikCS_WindClass WindClass, calsavikCS_SnowLoad Snow, calsavikCS_Settings inSettings)
            : this(ProdColl, Country, TheTotalLength, TheProductAndSection, inSettings)
        {
            mWindClass = WindClass;
            mSnowLoad = Snow;
        }

        public calsavikCS_EngineeredDesign(calsavikColl_Products ProdColl, calsavikEnumCountry Country, int TheTotalLength,
            calsavikCS_ProductAndSection TheProductAndSection, calsavikCS_Settings inSettings) : base(TheTotalLength)
        {
            // Set after the base constructors, so it replaces the value the matrix design assigns.
            JsonId = "calsavikCS_EngineeredDesign";
            mProductCollection = ProdColl;
            mCountry = Country;
            // With no product the region keeps its default value.
            if (TheProductAndSection != null)
            {
                mRegion = TheProductAndSection.Region;
            }
            ProductAndSection = TheProductAndSection;
            Settings = inSettings;
        }

        /// <summary>
        /// The results of the last analysis: deflections, moments, shears and reactions by node and support.
        /// </summary>
        public calsavikCS_MatrixEngineeredResults EngineeredResults
        {
            get { return mEngineeredResults; }
        }

        /// <summary>
        /// A distributed load (kN/m) from StartPosition over Length (mm), ramped from StartValue to EndValue.
        /// </summary>
        public void AddGenericLoad(int StartPosition, int Length, double StartValue, double EndValue)
        {
            calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, StartPosition, Length);
            AllLoads.AddGenericLoad(StartPosition, Length, StartValue, EndValue);
        }

        /// <summary>
        /// A concentrated load (N) at Position (mm from the left end).
        /// </summary>
        public void AddGenericConcentratedLoad(double Position, double Load)
        {
            // Positions are whole millimetres; Math.Round rounds halves to even, so 2500.5 becomes
            // 2500 and 2501.5 becomes 2502.
            int Pos = (int)Math.Round(Position);
            // A zero length checks only that the point lies on the member.
            calsavikCS_GlobalProcedures.TestStartAndLength(TotalLength, Pos, 0);
            calsavikLoads.calsavikPointLoad_Generic PointLoad = new calsavikLoads.calsavikPointLoad_Generic();
            PointLoad.Position = new calsavikCS_Position(Pos, 0);
            PointLoad.SetPointLoad = Load;
            AllLoads.PointLoadGenericColl.Add(PointLoad);
        }

        /// <summary>
        /// Runs the generic load case on the matrix with NumRatio elements over the member length.
        /// ResetLoadsMinusSupports takes the loads off the supports again before the run.
        /// Returns false with the message when the member cannot be analysed.
        /// </summary>
        public bool AnalyseMember(calsavikEnumLoadCasetype LoadCaseType, int NumRatio, bool ResetLoadsMinusSupports, ref string Message)
        {
            try
            {
                // This is the only failure reported through the return value; everything else
                // throws.
                if (SpanSupportList.SupportCount < 1)
                {
                    Message = "There must be at least one support";
                    return false;
                }

                calsavikMatrixParameters MatrixParameters = new calsavikMatrixParameters(mProductCollection, mCountry, mRegion, Settings);
                MatrixParameters.MatrixRunType = calsavikLoadCaseBase.eMatrixRunType.CalcIT;
                MatrixParameters.ResetLoadsMinusSupports = ResetLoadsMinusSupports;
                MatrixParameters.NumRatio = NumRatio;
                MatrixParameters.SpanSupport = SpanSupportList;
                MatrixParameters.AllLoads = AllLoads;
                if (mSnowLoad != null)
                {
                    // Snow is applied after AllLoads is handed over, using the roof pitch the
                    // parameters already hold.
                    MatrixParameters.AllLoads.SetSnowLoad(mCountry, MatrixParameters.RoofPitch, mSnowLoad);
                }
                MatrixParameters.WindClass = mWindClass;
                MatrixParameters.ProductAndSection = ProductAndSection;
                MatrixParameters.TrimmerProductAndSection = TrimmerProductAndSection;
                MatrixParameters.Settings = Settings;
                // A null ProductAndSection fails here and is rethrown as calsavikCS_Exception, not
                // returned as false.
                MatrixParameters.SelectedPHI = ProductAndSection.Product.PHI;

                calsavikLoadCase_Generic LoadCase = new calsavikLoadCase_Generic(LoadCaseType, MatrixParameters);
                // Results are replaced only when the load case is built without throwing.
                mEngineeredResults = (calsavikCS_MatrixEngineeredResults)LoadCase.MatrixResults;
                Message = "";
                return true;
            }
            catch (calsavikCS_Exception e)
            {
                // Keeps the original exception and adds this method to its trace; any other
                // exception is wrapped in calsavikCS_Exception.
                throw e.AddTrace("AnalyseMember");
            }
            catch (Exception e)
            {
                throw new calsavikCS_Exception(e, "AnalyseMember");
            }
        }
    }
}
