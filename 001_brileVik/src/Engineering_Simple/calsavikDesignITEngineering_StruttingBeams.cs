using System;
using solsaFen.Parameters;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Strutting beams: a single span beam carrying a roof strut at midspan (STRUTTINGBEAM), also hanging the ceiling
    /// (STRUTTINGBEAMUB, STRUTTINGBEAMUC). The beam checks are those of the lintels (calsavikDesignITEngineering_Lintels.SubABeam).
    /// </summary>
    internal static class calsavikDesignITEngineering_StruttingBeams
    {
        /// <summary>
        /// SPAN_M (m), ROOF_AREA (m2) carried by the strut, OPT_ROOF_MASS_CEILING and, for the beams hanging the ceiling, the ceiling load width CLW (m).
        /// </summary>
        internal static void STRUTTINGBEAM(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double lrequired;
                double RoofArea;
                double RoofMass;
                double CLW = 0;
                double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out lrequired);
                double.TryParse(designITParameters.ExtractParameter("ROOF_AREA", true), out RoofArea);
                double.TryParse(designITParameters.ExtractParameter("OPT_ROOF_MASS_CEILING", true), out RoofMass);
                if (designITParameters.ScreenName != calsavikEnumScreenNames.STRUTTINGBEAM)
                {
                    double.TryParse(designITParameters.ExtractParameter("CLW", true), out CLW);
                }
                calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
                calsavikCS_SnowLoad Snow = designITParameters.ExtractSnowParameter;
                double SnowServ, SnowStr, SnowOHServ, SnowOHStr;
                modFunctions.GetSnowValues(Snow, out SnowServ, out SnowStr, out SnowOHServ, out SnowOHStr);

                // the strut's dead load and the ceiling hung from the beam; the beam's own weight is added per section
                double PointDead;
                double UDLDead;
                double UpliftCoefficient = calsavikDesignITEngineering_Lintels.ROOF_UPLIFT_COEFFICIENT;
                double DownCoefficient = calsavikDesignITEngineering_Lintels.ROOF_DOWN_COEFFICIENT;
                modFunctions.LOAD_CALCuLATION_STRUTTING_BEAM_New(RoofMass, 0, RoofArea, lrequired, 0, out PointDead, out UDLDead, ref UpliftCoefficient, ref DownCoefficient, CLW, designITParameters);

                calsavikDesignITEngineering_Lintels.calsavikCS_BeamLoads Loads = new calsavikDesignITEngineering_Lintels.calsavikCS_BeamLoads();
                Loads.DeadUDL = UDLDead;
                Loads.DeadPoint = PointDead;
                Loads.LivePoint = calsavikDesignITEngineering_Lintels.RoofLiveLoadPressure(RoofArea) * RoofArea;
                Loads.WindUpPoint = Wind.CalcWindPressureU(UpliftCoefficient) * RoofArea;
                Loads.WindDownPoint = Wind.CalcWindPressureU(DownCoefficient) * RoofArea;
                Loads.WindServicePoint = Wind.CalcWindPressureS(DownCoefficient) * RoofArea;
                Loads.SnowPoint = SnowStr * RoofArea;
                Loads.SnowServicePoint = SnowServ * RoofArea;
                Loads.SubAlpineSnow = Snow.SubAlpine;
                Loads.LoadArea = RoofArea + lrequired * CLW;
                // nothing holds the top edge between the supports
                Loads.TopRestraintSpacing = lrequired * 1000;
                Loads.UpliftRestraintSpacing = lrequired * 1000;
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.RoofBeams, Product);
                calsavikDesignITEngineering_Lintels.SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("STRUTTINGBEAM");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "STRUTTINGBEAM");
            }
        }
    }
}
