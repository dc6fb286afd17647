using System;
using solsaFen.Parameters;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Ridge, intermediate and bressummer beams, wind beams and continuous verandah, underpurlin and pitching beams.
    /// The beam checks are those of the lintels (calsavikDesignITEngineering_Lintels.SubABeam).
    /// </summary>
    internal static class calsavikDesignITEngineering_RoofBeams
    {
        /// <summary>
        /// Ridge, intermediate and bressummer beams: SPAN_M (m), the roof load width RLW (m) and OPT_ROOF_MASS_CEILING, single or continuous (SPANTYPE).
        /// </summary>
        internal static void RoofBeams(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double lrequired;
                double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out lrequired);
                calsavikDesignITEngineering_Lintels.calsavikCS_BeamLoads Loads = calsavikDesignITEngineering_Lintels.RoofLoads(designITParameters, lrequired);
                Loads.Continuous = designITParameters.Spantype == calsavikEnumSpanType.Continuous;
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.RoofBeams, Product);
                calsavikDesignITEngineering_Lintels.SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("RoofBeams");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "RoofBeams");
            }
        }

        /// <summary>
        /// Wind beam: a horizontal beam of SPAN_M (m) holding the studs of a tall wall against the wind. It takes the wind on
        /// half the height of the wall, WALLHEIGHT (m); the studs at STUD_SPACING (mm) restrain one edge, the reversed (suction) wind
        /// puts the other edge in compression between the supports. The sections designed are of the depth picked, FLOOR_DEPTH (mm).
        /// </summary>
        internal static void AWINDBEAM(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double lrequired;
                double WallHeight;
                double StudSpacing;
                double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out lrequired);
                double.TryParse(designITParameters.ExtractParameter("WALLHEIGHT", true), out WallHeight);
                double.TryParse(designITParameters.ExtractParameter("STUD_SPACING", true), out StudSpacing);
                calsavikCS_WindClass Wind = designITParameters.ExtractWindParameter;
                double Width = WallHeight / 2;

                calsavikDesignITEngineering_Lintels.calsavikCS_BeamLoads Loads = new calsavikDesignITEngineering_Lintels.calsavikCS_BeamLoads();
                // the self weight acts about the minor axis, across the bending of the wind
                Loads.IncludeSelfWeight = false;
                Loads.WindDownUDL = Wind.CalcWindPressureU(calsavikDesignITEngineering_Studs.WALL_PRESSURE_COEFFICIENT) * Width;
                Loads.WindUpUDL = Loads.WindDownUDL;
                Loads.WindServiceUDL = Wind.CalcWindPressureS(calsavikDesignITEngineering_Studs.WALL_PRESSURE_COEFFICIENT) * Width;
                Loads.LoadArea = lrequired * Width;
                Loads.TopRestraintSpacing = StudSpacing;
                Loads.UpliftRestraintSpacing = lrequired * 1000;
                Loads.Depth = calsavikDesignITEngineering_Lintels.Input(designITParameters, "FLOOR_DEPTH");
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, Product);
                calsavikDesignITEngineering_Lintels.SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("AWINDBEAM");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "AWINDBEAM");
            }
        }

        /// <summary>
        /// Verandah beams, underpurlins and pitching beams continuous over two spans of SPAN_M (m), carrying the roof load width RLW.
        /// </summary>
        internal static void VERNDC(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
        {
            try
            {
                double lrequired;
                double.TryParse(designITParameters.ExtractParameter("SPAN_M", true), out lrequired);
                calsavikDesignITEngineering_Lintels.calsavikCS_BeamLoads Loads = calsavikDesignITEngineering_Lintels.RoofLoads(designITParameters, lrequired);
                Loads.Continuous = true;
                // the two spans share the roof area of the member
                Loads.LoadArea *= 2;
                calsavikLimit Limit = calsavikLimitCollection.GetLimitObject(designITParameters, calsavikLimitCollection.calsavikEnum_LimitName.RoofBeams, Product);
                calsavikDesignITEngineering_Lintels.SubABeam(designITParameters, Product, AllResults, Limit, lrequired, Loads);
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("VERNDC");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "VERNDC");
            }
        }
    }
}
