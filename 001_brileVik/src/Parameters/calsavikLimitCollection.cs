/*
 * Builds the deflection and vibration limit set for a kind of member. A special-options
 * alternative replaces the table entirely. Otherwise each limit name selects a fixed row of
 * constructor arguments, whose positions are labelled by the column header comment. For I-joist
 * products the limit's section count is then capped.
 */
namespace solsaFen.Parameters
{
    /// <summary>
    /// The deflection and vibration limits of each kind of member (AS 1684 / AS 1720.1 Appendix B, NZS 3604):
    /// each limit is span / ratio, not exceeding a definite limit in mm.
    /// </summary>
    public static class calsavikLimitCollection
    {
        public enum calsavikEnum_LimitName { Bearer, BearerCommercial, Ceiling, Counter, Custom, Floor, FloorCommercial, Hanging, Lintel, PlyFloor, Rafter, RoofBeams }

        /// <summary>
        /// Parameters and Product may be null. A null Parameters skips the override check, and a
        /// null Product skips the I-joist cap.
        /// </summary>
        public static calsavikLimit GetLimitObject(calsavikParametersBase Parameters, calsavikEnum_LimitName LimitName, calsavikCS_Product Product)
        {
            if (Parameters != null && Parameters.CALSAVIKSpecialOptions != null && Parameters.CALSAVIKSpecialOptions.CALSAVIKOption_AlternativeLimits != null)
            {
                // The override object is returned as it is for every limit name and product,
                // before the I-joist cap is applied, so its SectionsCount is not capped here.
                return Parameters.CALSAVIKSpecialOptions.CALSAVIKOption_AlternativeLimits;
            }
            calsavikLimit limit;
            //                                    Dyn  SO_DL DL_DL SO_LL DL_LL SO_WL DL_WL Sect DL_DL_C SO_DL_C DL_LL_C SO_LL_C DL_LL_R SO_LL_R SO_LLPt DL_LLPt DL_LL_R_C SO_LL_R_C
            switch (LimitName)
            {
                // Rows pass different numbers of values. Floor, FloorCommercial, PlyFloor, Bearer
                // and BearerCommercial pass 16, Lintel, Rafter and RoofBeams pass 18, Ceiling and
                // Hanging/Counter pass 12, and the default passes 8. Shorter rows fill only the
                // leading columns of the header.
                case calsavikEnum_LimitName.Floor:
                    limit = new calsavikLimit(LimitName, 2.0, 300, 15, 360, 9, 0, 0, 2, 15, 150, 9, 180, 0, 0, 360, 9);
                    break;
                case calsavikEnum_LimitName.FloorCommercial:
                    limit = new calsavikLimit(LimitName, 1.5, 300, 12, 500, 9, 0, 0, 2, 12, 150, 9, 250, 0, 0, 500, 6);
                    break;
                case calsavikEnum_LimitName.PlyFloor:
                    limit = new calsavikLimit(LimitName, 2.0, 300, 3, 360, 2, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 2);
                    break;
                case calsavikEnum_LimitName.Bearer:
                    limit = new calsavikLimit(LimitName, 0, 300, 12, 360, 9, 0, 0, 3, 12, 150, 9, 180, 0, 0, 360, 9);
                    break;
                case calsavikEnum_LimitName.BearerCommercial:
                    limit = new calsavikLimit(LimitName, 0, 300, 10, 500, 9, 0, 0, 3, 10, 150, 9, 250, 0, 0, 500, 6);
                    break;
                case calsavikEnum_LimitName.Lintel:
                    limit = new calsavikLimit(LimitName, 0, 300, 10, 250, 15, 150, 20, 3, 10, 150, 15, 125, 20, 250, 250, 15, 20, 125);
                    break;
                case calsavikEnum_LimitName.Rafter:
                    limit = new calsavikLimit(LimitName, 0, 300, 20, 250, 20, 150, 30, 2, 20, 150, 20, 125, 20, 250, 250, 20, 20, 125);
                    break;
                case calsavikEnum_LimitName.RoofBeams:
                    limit = new calsavikLimit(LimitName, 0, 300, 20, 250, 20, 150, 30, 3, 20, 150, 20, 125, 20, 250, 250, 20, 20, 125);
                    break;
                case calsavikEnum_LimitName.Ceiling:
                    limit = new calsavikLimit(LimitName, 0, 300, 15, 250, 15, 0, 0, 1, 15, 150, 15, 125);
                    break;
                case calsavikEnum_LimitName.Hanging:
                // Hanging and Counter share one row.
                case calsavikEnum_LimitName.Counter:
                    limit = new calsavikLimit(LimitName, 0, 300, 15, 250, 15, 0, 0, 3, 15, 150, 15, 125);
                    break;
                default:
                    // Custom, and any name without a case of its own, uses this row.
                    limit = new calsavikLimit(LimitName, 0, 300, 15, 300, 15, 150, 20, 1);
                    break;
            }
            // I-joists are not laminated side by side beyond two members
            if (Product != null && Product.CrossSection == calsavikEnumCrossSection.iJoist && limit.SectionsCount > 2)
            {
                limit.SectionsCount = 2;
            }
            return limit;
        }
    }
}
