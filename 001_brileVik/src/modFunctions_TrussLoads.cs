using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen;
using solsaFen.Engineering_Simple;
using solsaFen.Matrix;
using solsaFen.Parameters;

namespace solsaFen
{
    internal static partial class modFunctions
    {
        /// <summary>
        /// <para> Get truss roof mass type is tile or not</para>
        /// </summary>
        /// <param name="sRoofType"> actual roof type</param>
        /// <returns> True if it is tile truss false if not</returns>
        /// <remarks>
        /// Notes:
        /// <para>Every type of checking should share this function</para>
        /// </remarks>
        internal static bool IsTileRoof(string sRoofType)
        {
            // Matching is a case-insensitive substring test, so any text containing HEAVY or TILE
            // counts. A null sRoofType throws.
            if (sRoofType.ToUpper().Contains("HEAVY") || sRoofType.ToUpper().Contains("TILE"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// <para>Get sheet roof of not</para>
        /// </summary>
        /// <param name="sRoofType">actual roof type</param>
        /// <returns>True if it is true otherwise false</returns>
        /// <remarks>
        ///  Notes:
        /// <para>Every type of checking should share this function</para>
        /// </remarks>
        internal static bool IsSheetRoof(string sRoofType)
        {
            // Case-insensitive substring test, as in IsTileRoof. A null sRoofType throws.
            if (sRoofType.ToUpper().Contains("LIGHT") || sRoofType.ToUpper().Contains("SHEET"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// <para>Show the truss roof mass of a truss specified</para>
        /// </summary>
        /// <param name="sValue">Value showing on the Screen</param>
        internal static double GetRoofMass(string sValue)
        {
            // Sheet is tested first, so a value matching both tests, such as one containing LIGHT
            // and TILE, returns 40. A null value throws from ToUpper in the helpers.
            if (IsSheetRoof(sValue))
            {
                return 40;
            }
            else if (IsTileRoof(sValue))
            {
                return 90;
            }
            else
            {
                // Any text matching neither helper ends here, including an empty string.
                throw new calsavikCS_Exception("Invalid Roof mass type", "SourceNameRequired");
            }
        }

        /// <summary>
        /// <para> CalculateTrussSpacingFromRoofMass</para>
        /// <para>Truss spacings depend mainly on the type of roofing used</para>
        /// <para>Calculate truss spacings based on roof mass</para>
        /// </summary>
        internal static double CalculateTrussSpacingFromRoofMass(double roofmass)
        {
            double DITTrussSpacing = 0;
            // Exactly 40, the sheet mass from GetRoofMass, gives 1.2. The tile mass 90 gives 0.9.
            if (roofmass > 40)
            {
                DITTrussSpacing = 0.9;
            }
            else
            {
                DITTrussSpacing = 1.2;
            }
            return DITTrussSpacing;
        }

        /// <summary>
        /// Run Matrix for LINTEL CALCULATION CASE
        /// </summary>
        /// <param name="DITParams">Design IT parameters</param>
        /// <param name="sw">Self Weight</param>
        /// <param name="Solid">Solid SEction</param>
        /// <param name="Product">Product to use </param>
        /// <param name="NoSections">Number of Section</param>
        /// <param name="lRequired">Length Required</param>
        /// <param name="P2_positions">P2 Position Values</param>
        /// <param name="P3_positions">P3 Position Values</param>
        /// <param name="P1_position">P1 Position</param>
        /// <param name="P2_load">P2 Load</param>
        /// <param name="P3_load">P3 Load</param>
        /// <param name="P1_load">P1 Load</param>
        /// <param name="P4_position">P4 Position Value</param>
        /// <param name="P4_load">P4 Load</param>
        /// <param name="P5_positions">P5 Position Value</param>
        /// <param name="P5_load">P5 Load</param>
        internal static calsavikCS_MatrixEngineeredResults RunMatrixForLintel_Single(calsavikDesignITParameters DITParams, double sw, calsavikCS_SolidSection Solid, calsavikCS_Product Product, int NoSections, int lRequired, List<double> P2_positions, List<double> P3_positions, double P1_position, double P2_load, double P3_load, double P1_load, double P4_position, double P4_load, List<double> P5_positions, double P5_load)
        {
            try
            {
                //'Define lintel member
                int delta = 0;

                calsavikCS_ProductAndSection pns = new calsavikCS_ProductAndSection(DITParams.Country, DITParams.Region, NoSections, Product, Solid);
                // delta is 0, so every + delta and * 2 offset leaves positions unchanged. Supports
                // sit at 0 and lRequired, and self weight spans 0 to lRequired.
                calsavikCS_EngineeredDesign lintel = new calsavikCS_EngineeredDesign(DITParams.ProductCollection, DITParams.Country, lRequired + delta * 2, pns, DITParams.DesignInputs.ExtractWindParameter(DITParams.Country, DITParams.Region), DITParams.DesignInputs.ExtractSnowParameter(DITParams.Country), DITParams.Settings);
                lintel.AddSupport(lRequired + delta, 0, delta);
                lintel.AddSupport(lRequired + delta, lRequired + delta, 0);
                // NrDivisions is 16 from 4000 up. Below that it is lRequired / 250 by integer
                // division, but at least 10. Examples: 3999 gives 15, 3000 gives 12, 2000 gives 8,
                // raised to 10.
                int NrDivisions = 16;
                if (lRequired < 4000)
                {
                    NrDivisions = (int)(lRequired/250);
                    if (NrDivisions < 10)
                    {
                        NrDivisions = 10;
                    }
                }
                lintel.AddGenericLoad(0, lRequired + delta * 2, sw, 0);
                if (P2_positions.Count > 0)
                {
                    for (int z = 0; z <= P2_positions.Count - 1; z++)
                    {
                        lintel.AddGenericConcentratedLoad(P2_positions[z] + delta, P2_load);
                    }
                }

                // P1 is always applied, even at position 0. P4, and the P5 loads with it, apply
                // only when P4_position > 0. The position lists must not be null because Count is
                // read.
                lintel.AddGenericConcentratedLoad(P1_position + delta, P1_load);
                if (P3_positions.Count > 0)
                {
                    for (int z = 0; z <= P3_positions.Count - 1; z++)
                    {
                        lintel.AddGenericConcentratedLoad(P3_positions[z] + delta, P3_load);
                    }
                }

                if (P4_position > 0)
                {
                    lintel.AddGenericConcentratedLoad(P4_position + delta, P4_load);
                    if (P5_positions.Count > 0)
                    {
                        for (int z = 0; z <= P5_positions.Count - 1; z++)
                        {
                            lintel.AddGenericConcentratedLoad(P5_positions[z] + delta, P5_load);
                        }
                    }
                }
                string refString = "";
                lintel.AnalyseMember(calsavikEnumLoadCasetype.Serviceability, NrDivisions, true, ref refString);

                return lintel.EngineeredResults;
            }
            catch (calsavikCS_Exception ex)
            {
                // A calsavikCS_Exception keeps its type and gains a trace; any other exception is
                // wrapped in a new one.
                throw ex.AddTrace("SourceNameRequired");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }
        }

        #region TRUSS_JACK_TRUSS

        /// <summary>
        /// <para>Get Roof area supported by Jack TG for type 1</para>
        /// </summary>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="RoofPitch">Roof Pitch</param>
        /// <param name="OverHang">Roof Overhang</param>
        /// <param name="TGTSpan">Span of TG less than Span of Truss</param>
        /// <param name="TGTSetback">TG Setback from the intersection</param>
        /// <returns>Equivalent Roof Area</returns>
        /// <remarks>
        /// TGT is sitting on the hip truss
        /// Args pass for equivalent roof area:
        /// GIRDERTYPE - TRUNCATED_GIRDER
        /// SUPPORTTYPE - SUPPORT
        /// TYPE1 - TGT is sitting on the hip truss
        /// </remarks>
        internal static double GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP1_A(double TrussSpacing, double RoofPitch, double OverHang, double TGTSpan, double TGTSetback)
        {
            double Stud_A = 0;
            double H1 = 0;
            double LS = 0;
            double D1 = 0;
            double L1 = 0;
            double AD1 = 0;
            double AT1 = 0;
            double AT2 = 0;

            //Calculations:

            H1 = OverHang / 1000;
            LS = TGTSpan;
            D1 = TGTSetback / 1000;
            // OverHang and TGTSetback are divided by 1000 while TGTSpan is used as is, so the span
            // is in metres and the offsets in millimetres. Dividing by the cosine of the pitch
            // turns plan area into slope area. A pitch near 90 drives L1 toward zero.
            L1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);

            AD1 = System.Math.Pow(D1, 2) / (3 * System.Math.Pow(L1, 2)) + (D1 / 2) * (LS / 2 - D1) / L1;
            AT1 = ((D1 / 2) + H1) * TrussSpacing / 2 / L1;
            AT2 = ((LS / 2) + H1) * TrussSpacing / 2 / L1;
            // Example: spacing 0.9, pitch 0, overhang 600, span 8, setback 2000 gives AD1 = 3.333,
            // AT1 = 0.72, AT2 = 2.07, total about 6.12.
            Stud_A = AD1 + AT1 + AT2;
            return Stud_A;
        }
        /// <summary>
        /// <para>Get Roof area supported by Jack TG for type 2</para>
        /// </summary>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="RoofPitch">Roof Pitch</param>
        /// <param name="OverHang">Roof Overhang</param>
        /// <param name="TGT1Setback">TGT 1 Setback</param>
        /// <param name="TGT2Span">TGT 2 Span</param>
        /// <param name="TGT2Setback">TGT 2 Setback</param>
        /// <param name="IsStudA">Check whether result studA or StudB</param>
        /// <returns>Equivalent Roof Area</returns>
        internal static double GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP2_A(double TrussSpacing, double RoofPitch, double OverHang, double TGT1Setback, double TGT2Span, double TGT2Setback, bool IsStudA)
        {
            double H1 = 0;
            double D1 = 0;
            double D2 = 0;
            double L1 = 0;
            double AD2 = 0;
            double AT1 = 0;
            double AT2 = 0;
            double AD = 0;
            double Stud_A = 0;
            double Stud_B = 0;
            double AJ = 0;
            double AJ2 = 0;
            // TGT1setback holds the metre value. The raw TGT1Setback is divided again inline for
            // Stud_A, giving the same number.
            double TGT1setback = TGT1Setback / 1000;
            //Calculations:
            H1 = OverHang / 1000;
            D2 = TGT2Span;
            D1 = TGT2Setback / 1000;
            
            L1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);
            AD2 = System.Math.Pow(D1, 2) / 3 + (D1 / 2) * (D2 / 2 - D1);
            AT2 = (D1 / 2 + H1) * TrussSpacing / 2;
            // When the TGT2 span exceeds the TGT1 setback, AT1 is the end share found by moments
            // over D2 and AD is the rest. Otherwise the load is a triangle of area D2² / 4, split
            // one third to AT1 and two thirds to AD. D2 of zero takes the else branch.
            if (D2 > TGT1setback)
            {
                AJ = TGT1setback / 2;
                AT1 = (AJ * System.Math.Pow((D2 - TGT1setback), 2) / (2) + (0.5) * (AJ * TGT1setback) * (TGT1setback / 3 + (D2 - TGT1setback))) / D2;

                AD = AJ * (D2 - TGT1setback) + ((AJ * TGT1setback) / 2) - AT1;
            }
            else
            {
                AJ2 = D2 / 2;
                AT1 = 0.5 * (AJ2) * D2 / 3;
                AD = 0.5 * (AJ2) * D2 - AT1;
            }
            if (IsStudA)
            {
                // Only the final sum is divided by L1, so AD2, AT2 and AT1 are plan areas up to
                // here.
                Stud_A = (AT1 + AD2 + AT2 + H1 * TrussSpacing / 2 + System.Math.Pow(TGT1Setback / 1000, 2) / 6 + System.Math.Pow(TrussSpacing, 2) / 16) / L1;
                return Stud_A;
            }
            else
            {
                Stud_B = (AD + AD2 + D1 * TrussSpacing / 4 + (TGT1setback) * TrussSpacing / 4 + System.Math.Pow(H1, 2) / 4) / L1;
                return Stud_B;
            }
        }
        /// <summary>
        /// Get Roof Area
        /// </summary>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="RoofPitch">Roof Pitch</param>
        /// <param name="OverHang">Roof Overhang</param>
        /// <param name="CommonTSpan">Common Truss Span</param>
        /// <param name="TGTSpan">TGT Span</param>
        /// <param name="TGTSetback">TGT Setback</param>
        /// <returns>Equivalent Roof Area</returns>
        internal static double GetEquROOF_AREA_TG_SUP_HIP_JACK_COMMON_A(double TrussSpacing, double RoofPitch, double OverHang, double CommonTSpan, double TGTSpan, double TGTSetback)
        {
            double equ_area = 0;
            double H1 = 0;
            double LS = 0;
            double D1 = 0;
            double L1 = 0;
            double AD1 = 0;
            double AT1 = 0;

            //Calculations:

            H1 = OverHang / 1000;
            LS = TGTSpan;
            D1 = TGTSetback / 1000;
            double L2 = CommonTSpan;
            L1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);
            // The width beside the girder is the larger of H1 and TrussSpacing / 2. AT1 is the
            // same in both branches.
            if (H1 >= TrussSpacing / 2)
            {
                AD1 = (LS / 2 + H1) * (L2 / 2) + System.Math.Pow(D1, 2) / 3 + (D1 / 2) * (LS / 2 - D1);
                AT1 = (D1 / 2) + H1;
            }
            else
            {
                AD1 = ((LS / 2) + TrussSpacing / 2) * (CommonTSpan / 2) + System.Math.Pow(D1, 2) / 3 + (D1 / 2) * ((LS / 2) - D1);
                AT1 = (D1 / 2) + H1;
            }
            equ_area = (AD1 + AT1 * TrussSpacing / 2) / L1;
            return equ_area;
        }
        /// <summary>
        /// Get Equ Roof Area for TGT Support another TGT type1 or type 2
        /// </summary>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="RoofPitch">Roof Pitch</param>
        /// <param name="OverHang">Overhang</param>
        /// <param name="TGT1Span">TGT 1 Span</param>
        /// <param name="TGT1Setback">TGT 1 Back</param>
        /// <param name="TGT2Span">TGT 2 Span</param>
        /// <param name="TGT2Setback">TGT 2 Setback</param>
        /// <param name="IsStudA">Check whether result studA or StudB</param>
        /// <returns>Equivalent Roof Area</returns>
        internal static double GetEquROOF_AREA_TGT_SUP_ANOTHER_TGT_A(double TrussSpacing, double RoofPitch, double OverHang, double TGT1Span, double TGT1Setback, double TGT2Span, double TGT2Setback, bool IsStudA)
        {
            double H1 = 0;
            double D1 = 0;
            double LS = 0;
            double L1 = 0;
            double AS1 = 0;
            double AD1 = 0;
            double AD2 = 0;
            double AJ = 0;
            double AJ2 = 0;
            double Stud_A = 0;
            double Stud_B = 0;
            double DS = 0;

            //Calculations:
            H1 = OverHang / 1000;
            LS = TGT2Span;
            DS = TGT1Span;

            D1 = TGT2Setback / 1000;
            double D3 = TGT1Setback / 1000;
            L1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);

            AS1 = Convert.ToDouble(System.Math.Pow(D3, 2) / 3 + (D3 / 2) * (DS / 2 - D3));
            AJ = D3 / 2;
            AJ2 = DS / 2;
            // AD1 takes moments over LS to get one end share. AD2 is the total minus AD1, so the
            // two always sum to AJ2 * (LS - D3) + AS1 + 0.5 * AJ * D3. LS of zero divides by zero.
            AD1 = (AJ2 * System.Math.Pow((LS - D3), 2) / 2 + AS1 * (LS - D3) + 0.5 * (AJ * D3) * (D3 / 3 + (LS - D3))) / LS;
            AD2 = AJ2 * (LS - D3) + AS1 + 0.5 * (AJ * D3) - AD1;
            if (IsStudA)
            {
                Stud_A = (AD1 + System.Math.Pow(D3, 2) / 6 + System.Math.Pow(D1, 2) / 3 + D1 / 2 * (LS / 2 - D1) + (D1 / 2 + H1) * (TrussSpacing / 2) + H1 * (TrussSpacing / 2) + System.Math.Pow(TrussSpacing, 2) / 16) / L1;
                return Stud_A;
            }
            else
            {
                Stud_B = (AD2 + System.Math.Pow(D1, 2) / 3 + D1 / 2 * (LS / 2 - D1) + D1 * TrussSpacing / 4 + DS * (TrussSpacing / 4) + System.Math.Pow(H1, 2) / 4) / L1;
                return Stud_B;
            }

        }
        /// <summary>
        /// Equ Roof Area for jack truss or common truss
        /// </summary>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="RoofPitch">Roof Pitch</param>
        /// <param name="OverHang">Overhang</param>
        /// <param name="TGTSetback">TGT Setback</param>
        /// <param name="GTSpan">GT Span</param>
        /// <param name="IsStudA">Check whether result studA or StudB</param>
        /// <returns>Equivalent Roof Area</returns>
        internal static double GetEquROOF_AREA_GT_SUP_CommonTruss_JackTruss_A(double TrussSpacing, double RoofPitch, double OverHang, double TGTSetback, double GTSpan, bool IsStudA)
        {
            double H2 = 0;
            double D1 = 0;
            double Y1 = 0;
            double AG = 0;
            double AJ = 0;
            double AD = 0;
            double LS = 0;
            double Stud_A = 0;
            double Stud_B = 0;
            //Calculation:
            H2 = OverHang / 1000;
            LS = GTSpan;
            D1 = TGTSetback / 1000;
            Y1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);
            // When the span exceeds the setback, AG is the end share by moments over LS and AD the
            // remainder.
            if (LS > D1)
            {
                AJ = D1 / 2;
                AG = (AJ * System.Math.Pow(LS - D1, 2) / 2 + 0.5 * (AJ * D1) * (D1 / 3 + (LS - D1))) / LS;
                AD = AJ * (LS - D1) + 0.5 * (AJ * D1) - AG;
            }
            else
            {
                AJ = GTSpan / 2;
                // The load is a triangle of area LS² / 4, split one third to AG and two thirds to
                // AD.
                AG = 0.5 * AJ * LS / 3;
                AD = 0.5 * AJ * LS - AG;
            }

            if (IsStudA)
            {
                Stud_A = (AG + System.Math.Pow(D1, 2) / 6 + (LS / 2 + H2) * (TrussSpacing / 2) + H2 * (TrussSpacing / 2) + System.Math.Pow(TrussSpacing, 2) / 16) / Y1;
                return Stud_A;
            }
            else
            {
                Stud_B = (AD + LS / 2 * (TrussSpacing / 2) + (D1 / 2) * (TrussSpacing / 2) + System.Math.Pow(H2, 2) / 4) / Y1;
                return Stud_B;
            }
        }
        #endregion
        #region INTERSECTION BETWEEN GT AND COMMON TRUSS
        /// <summary>
        /// Get Equ Roof Area for GT_SUPPORT_COMMON
        /// </summary>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="RoofPitch">Roof Pitch</param>
        /// <param name="OverHang">Overhang</param>
        /// <param name="CommonTSpan">Common Truss Span</param>
        /// <param name="GTSpan">GT Span</param>
        /// <returns>Equivalent Roof Area</returns>
        internal static double GetEquROOF_AREA_GT_SUP_CommonTrusses_A(double TrussSpacing, double RoofPitch, double OverHang, double CommonTSpan, double GTSpan)
        {
            double equ_area = 0;
            double H2 = 0;
            double Y1 = 0;
            double AG = 0;
            double AK = 0;
            double LS = 0;
            //'Caclulation:
            H2 = OverHang / 1000;
            LS = GTSpan;
            double L2 = CommonTSpan;
            Y1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);
            // The width is the larger of H2 and TrussSpacing / 2, as in the hip jack common case.
            if (H2 >= TrussSpacing / 2)
            {
                AG = (LS / 2 + H2) * (L2 / 2);
                AK = (LS / 2 + H2);
            }
            else
            {
                AG = Convert.ToDouble(((LS / 2) + TrussSpacing / 2) * (CommonTSpan / 2));
                AK = LS / 2 + H2;
            }
            equ_area = (AG + AK * TrussSpacing / 2) / Y1;
            return equ_area;
        }
        internal static double GetEquROOF_AREA_GT_SUP_TGT_A(double TrussSpacing, double RoofPitch, double OverHang, double TGTSpan, double TGTSetback, double GTSpan, bool IsStudA)
        {
            double H2 = 0;
            double D1 = 0;
            double LS = 0;
            double Y1 = 0;
            double AD = 0;
            double AJ = 0;
            double AK = 0;
            double AS = 0;
            double Stud_A = 0;
            double Stud_B = 0;

            //Calculations:
            H2 = OverHang / 1000;
            LS = GTSpan;
            // TGTSpan is used in metres as given; the setback below is converted from millimetres.
            D1 = TGTSpan;

            double D2 = TGTSetback / 1000;

            Y1 = System.Math.Cos(RoofPitch * System.Math.PI / 180);
            AS = System.Math.Pow(D2, 2) / 3 + (D2 / 2) * (D1 / 2 - D2);
            AJ = D2 / 2;
            // AD is the end share by moments over LS. AK is the total minus AD, so the two sum to
            // the full supported area.
            AD = (D1 / 2 * System.Math.Pow(LS - D2, 2) / 2 + AS * (LS - D2) + 0.5 * (AJ * D2) * (D2 / 3 + (LS - D2))) / LS;
            AK = D1 / 2 * (LS - D2) + AS + 0.5 * (AJ * D2) - AD;

            if (IsStudA)
            {
                Stud_A = (AD + System.Math.Pow(D2, 2) / 6 + (LS / 2) * TrussSpacing / 2 + H2 * TrussSpacing + System.Math.Pow(TrussSpacing, 2) / 16) / Y1;
                return Stud_A;
            }
            else
            {
                Stud_B = (AK + (LS / 2) * (TrussSpacing / 2) + (D1 / 2) * (TrussSpacing / 2) + System.Math.Pow(H2, 2) / 4) / Y1;
                return Stud_B;
            }
        }

        #endregion

        internal static List<calsavikCS_SolidSection> getSizesForLintelCalculator(string GirderType, string sCaseName, double lRequired, calsavikDesignITParameters DITParams, calsavikCS_Product Product, double RoofMass, double RoofPitch, double OH, double TGTSpan, double TGTSetback, double TGT2Span, double GTSpan, bool IbeamRun, int WallThickness, ref List<int> Sections)
        {
            // Sections is replaced, not appended to, so a list the caller held before is left
            // unchanged.
            Sections = new List<int>();
            List<calsavikCS_SolidSection> Sects = new List<calsavikCS_SolidSection>();

            try
            {
                double cos = System.Math.Cos(RoofPitch * System.Math.PI / 180);
                double RLW = 0;
                // This is an exact, case-sensitive match. Any other girder type is read against
                // the GT case names.
                if (GirderType == "Truncated girder truss")
                {
                    switch (sCaseName)
                    {
                        case "TGT_SUPPORT_HIP_JACK_TYPE1":
                            // RLW converts the span to millimetres, halves it, adds the overhang,
                            // measures it along the slope through cos, and converts back to
                            // metres. Example: span 8, OH 600, pitch 0 gives 4.6.
                            RLW = (((TGTSpan * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "TGT_SUPPORT_HIP_JACK_TYPE2":
                            RLW = (((TGT2Span * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "TG_SUPPORT_HIP_JACK_COMMON":
                            // TGTSetback is already in millimetres, so it is not multiplied by
                            // 1000.
                            RLW = ((TGTSetback + OH) / cos) / 1000;
                            break;
                        case "TG_SUPPORT_TGT":
                            RLW = (((TGT2Span * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "TG_TWO_IDENTICAL_TGTS":
                            RLW = (((TGTSpan * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "TG_TWO_DIFFERENT_TGTS":
                            RLW = (((TGT2Span* 1000) / 2 + OH) / cos) / 1000;
                            break;
                        default:
                            // This throw is inside the try, so the catch below wraps it in a new
                            // calsavikCS_Exception.
                            throw new calsavikCS_Exception("Invalid case name", "SourceNameRequired");
                    }
                }
                else
                {
                    switch (sCaseName)
                    {
                        case "GT_SUPPORT_JACK":
                            RLW = (((GTSpan * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "GT_SUPPORT_COMMON":
                            RLW = (((GTSpan * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "GT_SUPPORT_TGT":
                            RLW = (((GTSpan * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        case "GT_SUPPORT_GT_TGT":
                            RLW = (((TGTSpan * 1000) / 2 + OH) / cos) / 1000;
                            break;
                        default:
                            throw new calsavikCS_Exception("Invalid case name", "SourceNameRequired");
                    }
                }

                calsavikColl_CalcResults_AllSimple calcResults = null;
                // The lintel inputs below are added to this new parameter set, not to DITParams.
                calsavikDesignITParameters designParams = new calsavikDesignITParameters(DITParams.ProductCollection, DITParams.Country, DITParams.Region, DITParams.Settings);

                //Set analysis parameters for running the engine
                designParams.ScreenName = calsavikEnumScreenNames.LINTEL;
                designParams.AddDesignInput = new calsavikCS_DesignInput("SPANTYPE", "SINGLE");
                // lRequired is in millimetres and is passed as metres. ToString uses the current
                // culture's number format.
                designParams.AddDesignInput = new calsavikCS_DesignInput("SPAN_M", (lRequired / 1000).ToString());
                designParams.AddDesignInput = new calsavikCS_DesignInput("RLW", RLW.ToString());
                designParams.AddDesignInput = new calsavikCS_DesignInput("PROD=", Product.ProductId);
                designParams.AddDesignInput = new calsavikCS_DesignInput("OPT_ROOF_MASS_CEILING", RoofMass.ToString());
                designParams.AddDesignInput = new calsavikCS_DesignInput("WALL_THICKNESS", WallThickness.ToString());
                List<calsavikCS_Product> ProdLists = new List<calsavikCS_Product>();
                ProdLists.Add(Product);
                designParams.ProductList = ProdLists;
                calsavikCS_WindClass wind = DITParams.DesignInputs.ExtractWindParameter(designParams.Country, designParams.Region);
                calsavikCS_SnowLoad snow = DITParams.DesignInputs.ExtractSnowParameter(designParams.Country);
                designParams.AddDesignInput = new calsavikCS_DesignInput("WIND", wind.Id);
                designParams.AddDesignInput = new calsavikCS_DesignInput("SNOWZONE", snow.SnowZone);
                designParams.AddDesignInput = new calsavikCS_DesignInput("SNOWALT", snow.Altitude.ToString());

                //run engine
                calsavikDesignITEngineering.RunEngineering(designParams, out calcResults);

                //Select out only the compliant beams
                foreach (calsavikCS_SimpleCalcResults results in calcResults)
                {
                    // A result is kept only when both ratios are at least 0.9. Sects[i] pairs with
                    // Sections[i], in the order of calcResults. A section that is not solid makes
                    // the cast throw, and the catch wraps that.
                    if (results.RigidityRatioRaw >= 0.9 && results.CapacityRatio >= 0.9)
                    {
                        Sects.Add((calsavikCS_SolidSection)(results.ProductAndSection.Section));
                        Sections.Add(results.ProductAndSection.NumSections);

                    }
                }
                return Sects;

            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "SourceNameRequired");
            }

        }

        /// <summary>
        /// Get Truss Position where Point loads act on
        /// </summary>
        /// <param name="Span">Span</param>
        /// <param name="P1_Offset">Offset for P1</param>
        /// <param name="P4_Offset">Offset for P4</param>
        /// <param name="TrussSpacing">Truss Spacing</param>
        /// <param name="P2_TrussPositions">P2 Truss Positions</param>
        /// <param name="P3_TrussPositions">P3 Truss Positions</param>
        /// <param name="P5_TrussPositions">P5 Truss Positions</param>
        internal static void GetTrussPointLoad_Positions(double Span, double P1_Offset, double P4_Offset, double TrussSpacing, out List<double> P2_TrussPositions, out List<double> P3_TrussPositions, out List<double> P5_TrussPositions)
        {
            int nP2Trusses = 0;
            int nP3Trusses = 0;
            int nP5Trusses = 0;
            P2_TrussPositions = new List<double>();
            P3_TrussPositions = new List<double>();
            P5_TrussPositions = new List<double>();

            //'find number of trusses from beginning to P1
            nP2Trusses = (int)(P1_Offset / TrussSpacing);
            if (nP2Trusses > 0)
            {
                // The first P2 position is what remains of P1_Offset after whole spacings.
                // Positions stop one spacing before P1, and P1 itself is not listed. Example: Span
                // 6000, P1 2000, P4 4000, spacing 900 gives P2 = 200, 1100; P3 = 2900, 3800; P5 =
                // 4900, 5800.
                P2_TrussPositions.Add(P1_Offset - nP2Trusses * TrussSpacing);
                for (int z = 1; z <= nP2Trusses - 1; z++)
                {
                    P2_TrussPositions.Add(P2_TrussPositions[z - 1] + TrussSpacing);
                }
            }
            //'find number of trusses from P1 to P4
            if (P4_Offset == 0)
            {
                nP3Trusses = (int)((Span - P1_Offset) / TrussSpacing);
                if (nP3Trusses > 0)
                {
                    // Without P4 there is no 50 margin, so the last P3 position can sit exactly at
                    // Span.
                    P3_TrussPositions.Add(P1_Offset + TrussSpacing);
                    for (int z = 1; z <= nP3Trusses - 1; z++)
                    {
                        P3_TrussPositions.Add(P3_TrussPositions[z - 1] + TrussSpacing);
                    }
                }
            }
            else
            {
                nP3Trusses = (int)((P4_Offset - P1_Offset) / TrussSpacing);
                if (nP3Trusses > 0)
                {
                    P3_TrussPositions.Add(P1_Offset + TrussSpacing);
                    for (int z = 1; z <= nP3Trusses - 1; z++)
                    {
                        // Positions rise by TrussSpacing. With spacing above 50, only the last
                        // step can land within 50 of P4. That position is left out and the loop
                        // ends there, so index z - 1 stays inside the list.
                        if (P3_TrussPositions[z - 1] + TrussSpacing < P4_Offset - 50)
                        {
                            P3_TrussPositions.Add(P3_TrussPositions[z - 1] + TrussSpacing);
                        }
                    }
                }
                nP5Trusses = (int)((Span - P4_Offset) / TrussSpacing);
                if (nP5Trusses > 0)
                {
                    // P5 starts one spacing past P4. Like the first P3 position, it is added
                    // without the 50 check.
                    P5_TrussPositions.Add(P4_Offset + TrussSpacing);
                    for (int z = 1; z <= nP5Trusses - 1; z++)
                    {
                        // Same rule against Span: with spacing above 50, only the last P5 position
                        // can be dropped.
                        if (P5_TrussPositions[z - 1] + TrussSpacing < Span - 50)
                        {
                            P5_TrussPositions.Add(P5_TrussPositions[z - 1] + TrussSpacing);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// this function calculates and returns the 
        /// reaction for the given input. It assumes the beam is a single span and non lateraly restrained and Girder/header trusses act as point loads;
        /// 
        /// It asmumes that the load lies on the left hand side edges of the truss</summary>
        /// 
        /// <param name="span">span of the beam</param>
        /// <param name="spacing">truss spacing</param>
        /// <param name="DEPTH">depth of the beam</param>
        /// <param name="concentrated_pointload"> in kN
        /// If no value passed assume 0</param>
        /// <param name="pointload">values in kilonewtons(kN)</param>
        /// <param name="live_load_indicator">true if live load exists</param>
        /// <param name="Concentrated_Area">optional parameter in meter sqr</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        /// <param name="Factors">calsavikCS_Factors</param>
        /// <returns>Reaction_at_supports values in kilonewtons</returns>
        internal static double Reaction_and_shear_for_single_span_with_continuous_point_loads_and_contrated_load_close_to_support(double span, double spacing, double DEPTH, double concentrated_pointload, double pointload, bool live_load_indicator, double Concentrated_Area, double roofLoadWidth, calsavikCS_Factors Factors)
        {
            double reac_and_shear = 0;
            int NumberofSpacings = 0;
            double epsilon = 0;
            long j = 0;
            double location = 0;
            double M = 0;
            int NumberofPoints = 0;
            double a = 0;

            // The (int) cast truncates toward zero, so a clear length between -spacing and 0 still
            // gives 0 spacings. The negative branch runs only when span - 1.5 * DEPTH is at most
            // -spacing.
            NumberofSpacings = (int)((span - 1.5 * DEPTH) / spacing);
            NumberofPoints = NumberofSpacings;
            // Live load per unit area falls as the loaded area grows: 1.8 / area + 0.12, then
            // raised to at least ROOFLIVELOADLIMITER. The area adds roofLoadWidth * spacing per
            // point to Concentrated_Area, so spacing here is in the same length unit as
            // roofLoadWidth.
            a = Convert.ToDouble(1.8 / (NumberofPoints * roofLoadWidth * spacing + Concentrated_Area) + 0.12);
            if (a < designITLists.ROOFLIVELOADLIMITER)
            {
                a = designITLists.ROOFLIVELOADLIMITER;
            }
            if (NumberofSpacings < 0)
            {
                if (live_load_indicator)
                {
                    pointload = 0;
                    concentrated_pointload = Factors.Q_LOAD_FACTOR*a * Concentrated_Area + concentrated_pointload;
                }
                // No truss point fits, so only the concentrated load counts, scaled by its lever
                // arm over span.
                reac_and_shear = ((span - 1.5 * DEPTH) / span) * concentrated_pointload;
            }
            else
            {

                epsilon = (span - 1.5 * DEPTH) - NumberofSpacings * spacing;

                if (live_load_indicator)
                {
                    pointload = Factors.Q_LOAD_FACTOR*a * roofLoadWidth * spacing + pointload;
                    concentrated_pointload = Factors.Q_LOAD_FACTOR * a * Concentrated_Area + concentrated_pointload;
                }
                // There are N + 1 load points. The first N carry pointload. The last, at lever arm
                // span - 1.5 * DEPTH (1.5 * DEPTH from the support being computed), carries the
                // concentrated load. Example: span 5, DEPTH 0.2, spacing 0.9 gives N = 5 and
                // epsilon 0.2, so arms are 0.2, 1.1, 2.0, 2.9, 3.8 and 4.7.
                for (j = 0; j <= NumberofSpacings; j++)
                {
                    location = epsilon + j * spacing;
                    if (j == NumberofSpacings)
                    {
                        M = M + location * concentrated_pointload;
                    }
                    else
                    {
                        M = M + location * pointload;
                    }
                }
                // Moments about the far support divided by span give the reaction at the near
                // support, which is also the end shear.
                reac_and_shear = M / span;
            }
            return reac_and_shear;
        }

        /// <summary>
        /// this function calculates and returns the 
        /// reaction for the given input. It assumes the beam is a single span and non lateraly restrained and Girder/header trusses act as point loads;
        /// </summary>
        /// <param name="Country">Country</param>
        /// <param name="span">span of the beam</param>
        /// <param name="spacing">truss spacing</param>
        /// <param name="Depth">depth of the beam</param>
        /// <param name="pointload">values in kilonewtons(kN)</param>
        /// <param name="live_load_indicator">true if live load exists</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        /// <param name="Factors">calsavikCS_Factors</param>
        /// <returns>values in kN</returns>
        internal static double Reaction_and_shear_for_single_span_with_continuous_point_loads(calsavikEnumCountry Country, double span, double spacing, double Depth, double pointload, bool live_load_indicator, double roofLoadWidth, calsavikCS_Factors Factors)
        {
            double reac_and_shear = 0;
            int NumberofSpacings = 0;
            double epsilon = 0;
            long j = 0;
            double location = 0;
            double M = 0;
            int NumberofPoints = 0;
            //This gives the number with in the span
            NumberofSpacings = (int)((span - 1.5 * Depth) / spacing);
            // With no truss point inside the clear length, live load is taken for a single point
            // and the reaction is the whole point load.
            if (NumberofSpacings < 0)
            {
                if (live_load_indicator)
                {
                    pointload = Factors.Q_LOAD_FACTOR * live_load_calculator_beams_with_point_loads(Country, 1, spacing, roofLoadWidth, 1) + pointload;
                }
                reac_and_shear = pointload;
            }
            else
            {
                epsilon = (span - 1.5 * Depth) - NumberofSpacings * spacing;
                if (live_load_indicator)
                {
                    // epsilon itself is a load point, so the loop below places N + 1 loads and the
                    // live load is sized for that many.
                    NumberofPoints = NumberofSpacings + 1; //Accunting for the special point at epsilon
                    pointload = Factors.Q_LOAD_FACTOR * live_load_calculator_beams_with_point_loads(Country, NumberofPoints, spacing, roofLoadWidth, 1) + pointload;
                }
                for (j = 0; j <= NumberofSpacings; j++)
                {
                    location = epsilon + j * spacing;
                    M = M + location * pointload;
                }

                reac_and_shear = M / span;
            }
            return reac_and_shear;
        }

        /// <summary>
        /// this function gives the restrained spacing dimention
        /// </summary>
        /// <param name="D">str_overall depth of the beam under consideration input
        /// The overall depth values in mm</param>
        /// <param name="B">str_Width of the beam under consideration
        /// The  width values in mm</param>
        /// <param name="restraint_spacing_on_top_edge">The spacing of restraints (mm) The restraint spacing on top edge</param>
        /// <returns>The spacing of the restraints (fixed to the web of the beam) that lie perpendicularly across the vertical axis of the beam
        /// The return value is in the units of mm</returns>
        internal static double lamilner(double D, double B, double restraint_spacing_on_top_edge)
        {
            double lamilner = 0;
            double TC1 = 0;
            double slenderness = 0;

            slenderness = D / B;
            // TC1 needs 1 - 0.63 * B / D to be at least zero, so D / B must be at least 0.63.
            // Below that, Pow returns NaN. The floor test below is false for NaN, so NaN is
            // returned. Example: D = 300, B = 45 gives slenderness 6.667, TC1 about 8.86 and a
            // result of about 1329.
            TC1 = 1 / (System.Math.Pow((1 - 0.63 * (1 / slenderness)) * 12 / 60, 0.5) * 0.50 / 1.884954);

            lamilner = (D / 2) * TC1;

            if (lamilner < restraint_spacing_on_top_edge)
            {
                lamilner = restraint_spacing_on_top_edge;
            }
            return lamilner;
        }

        /// <summary>   
        /// this function gives the unrestrained spacing dimention
        /// 
        /// </summary>
        /// <param name="D">str_overall depth of the beam under consideration input
        /// 
        /// The overall depth values in mm</param>
        /// <param name="B">str_Width of the beam under consideration
        /// 
        /// The  width values in mm</param>
        /// <param name="restraint_spacing_on_top_edge">The restraint spacing on top edge The spacing of restraints (mm)</param>
        /// <returns>The return value is in the units of mm The unrestrained spacing of the beam</returns>
        internal static double LaymilTop(double D, double B, double restraint_spacing_on_top_edge)
        {
            double laymilTop = 0;
            double TC1 = 0;
            double slenderness = 0;

            slenderness = D / B;
            // Same formula and same floor as lamilner, so both return equal values for equal
            // inputs, NaN included when D / B is below 0.63.
            TC1 = 1 / (System.Math.Pow((1 - 0.63 * (1 / slenderness)) * 12 / 60, 0.5) * 0.50 / 1.884954);

            laymilTop = (D / 2) * TC1;

            if (laymilTop < restraint_spacing_on_top_edge)
            {
                laymilTop = restraint_spacing_on_top_edge;
            }
            return laymilTop;
        }

        /// <summary>
        /// This function calculates the moment for given inputs.
        /// 
        /// Assumes the presence of Girder truss loads acting as point loads</summary>
        /// <param name="Max_span">values in meters(m)</param>
        /// <param name="spacing">spacings in mm</param>
        /// <param name="concentrated_pointload">values in kilonewtons(kN)</param>
        /// <param name="pointload">values in kilonewtons(kN)</param>
        /// <param name="live_load_indicator">true if live load exists</param>
        /// <param name="Concentrated_Area">optional parameter in meter sqr</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        /// <param name="Factors">calsavikCS_Factors</param>
        /// <returns>values in kNm</returns>
        internal static double Moment_for_continuously_point_loaded_beams_concentrated_load(double Max_span, double spacing, double concentrated_pointload, double pointload, bool live_load_indicator, double Concentrated_Area, double roofLoadWidth, calsavikCS_Factors Factors)
        {
            long i = 0;
            int NumberofSpacings = 0;
            double Distance = 0;
            double l = 0;
            double Moment = 0;
            int NumberofPoints = 0;
            double a = 0;

            l = Max_span;
            // N is the number of whole spacings in half the span. Max_span is in metres and
            // spacing in millimetres. Example: span 6 and spacing 900 give N = 3 with distances
            // 2.1, 1.2, 0.3, so Moment = 1.5 * concentrated + 3.6 * pointload.
            NumberofSpacings = (int)((l * 1000) / (2 * spacing));
            if (live_load_indicator)
            {
                NumberofPoints = NumberofSpacings * 2;
                a = 1.8 / (NumberofPoints * roofLoadWidth * spacing / 1000 + Concentrated_Area) + 0.12;
                if (a < designITLists.ROOFLIVELOADLIMITER)
                {
                    a = designITLists.ROOFLIVELOADLIMITER;
                }
                // Live load replaces the passed loads rather than adding to them. The 2N points
                // leave out the midspan concentrated load, whose area enters separately.
                pointload = a * roofLoadWidth * (spacing / 1000) * Factors.Q_LOAD_FACTOR;
                concentrated_pointload = a * Concentrated_Area * Factors.Q_LOAD_FACTOR;
            }
            Moment = concentrated_pointload * l / 4;
            for (i = 1; i <= NumberofSpacings; i++)
            {
                // A symmetric pair at Distance from each support adds pointload * Distance to the
                // midspan moment, so each pair is counted once.
                Distance = (l * 1000 / 2 - i * spacing) / 1000;
                Moment = Moment + pointload * Distance;
            }
            return Moment;
        }

        /// <summary>
        /// this function calculates the moment for given inputs.
        /// 
        /// Assumes the presence of Girder truss loads acting as point loads</summary>
        /// <param name="Country">Country of LDF</param>
        /// <param name="Max_span">values in meters(m)</param>
        /// <param name="spacing">spacings in mm</param>
        /// <param name="pointload">values in kilonewtons(kN)</param>
        /// <param name="live_load_indicator">true if live load exists</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        /// <param name="Factors">calsavikCS_Factors</param>
        /// <returns>The bending moment in kNm</returns>
        internal static double Moment_for_continuously_point_loaded_beams(calsavikEnumCountry Country, double Max_span, double spacing, double pointload, bool live_load_indicator, double roofLoadWidth, calsavikCS_Factors Factors)
        {
            int i = 0;
            int NumberofSpacings = 0;
            double Distance = 0;
            double l = 0;
            double Moment = 0;
            int NumberofPoints = 0;

            l = Max_span;
            // N is the number of whole spacings in half the span. Max_span is in metres and
            // spacing in millimetres.
            NumberofSpacings = (int)((l * 1000) / (2 * spacing));
            if (live_load_indicator)
            {
                // 2N + 1 counts the midspan point as well. The live load replaces pointload rather
                // than adding to it.
                NumberofPoints = NumberofSpacings * 2 + 1;
                pointload = Factors.Q_LOAD_FACTOR * live_load_calculator_beams_with_point_loads(Country, NumberofPoints, spacing / 1000, roofLoadWidth, 1);
            }
            // The midspan point gives P * l / 4. Each symmetric pair below adds pointload *
            // Distance.
            Moment = pointload * l / 4;
            for (i = 1; i <= NumberofSpacings; i++)
            {
                Distance = (l * 1000 / 2 - i * spacing) / 1000;
                Moment = Moment + pointload * Distance;
            }
            return Moment;
        }

        /// <summary>
        /// This function calculates and returns the ration of final deflection and actual deflection limiter for the input provided 
        /// 
        /// Assumption : point loads from the girder trusses are acting at every truss intersection, and Girder/header trusses are implied as single trusses. 
        /// Precamber deflection is also considered in the calculations
        /// </summary>
        /// <param name="Country">Country of LDF</param>
        /// <param name="GLulam_dead_load_ind">input indicating whether the beam is glulam</param>
        /// <param name="initial_span">span of the beam</param>
        /// <param name="spacing">truss spacing</param>
        /// <param name="pointload">point load</param>
        /// <param name="wUDL">uniformly distributed load</param>
        /// <param name="j2">service reduction factor</param>
        /// <param name="NO_SECTIONS">input indicating the total number of beam sections</param>
        /// <param name="MG">reference to manufacturing related specifications to be used in the calculations</param>
        /// <param name="Ix">Second moment of area of the beam</param>
        /// <param name="spanONlimit">ratio of beam length to deflection limit</param>
        /// <param name="definiteLIMIT">absolute deflection limit</param>
        /// <param name="live_load_indicator">true if live load exists</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        /// <param name="shis">shis</param>
        internal static void subDeflection_for_point_loads_ridgidity_ratio(calsavikEnumCountry Country, bool GLulam_dead_load_ind, double initial_span, double spacing, double pointload, double wUDL, double j2, double NO_SECTIONS, calsavikCS_Product MG, double Ix, double spanONlimit, double definiteLIMIT, out double ridgidity_ratio,
            bool live_load_indicator, double roofLoadWidth, out double DeflectionLimit, out double final_Deflection, double shis = 1)
        {
            int i = 0;
            int NumberofSpacings = 0;
            double Distance = 0;
            double l = 0;
            double Deflection = 0;
            int NumberofPoints = 0;
            double precamber_deflection = 0;

            // Precamber applies only when the flag is set and the product is Glulam.
            if (GLulam_dead_load_ind && MG.K9Type == calsavikCS_Product.calsavikK9Type.Glulam)
            {
                precamber_deflection = precamber_deflection_calc(MG.PrecamberRadius, initial_span / 1000);
            }
            else
            {
                precamber_deflection = 0;
            }

            l = initial_span;
            // l and spacing share a unit, since the span is divided by 1000 for the precamber
            // call.
            NumberofSpacings = (int)(l / (2 * spacing));
            if (live_load_indicator)
            {
                if (NumberofSpacings <= 0)
                {
                    NumberofPoints = 1;
                }
                else
                {
                    NumberofPoints = NumberofSpacings * 2 + 1;
                }
                // At least one point is used. The live load result is scaled by 1000 and replaces
                // pointload.
                pointload = live_load_calculator_beams_with_point_loads(Country, NumberofPoints, spacing / 1000, roofLoadWidth, shis) * 1000;
            }

            // These are the midspan point and UDL terms. The loop adds each symmetric pair at
            // distance a from the supports as P * a * (3l² - 4a²) / 24EI.
            Deflection = (pointload) * System.Math.Pow(l, 3) / (48 * MG.E.X * Ix) + 5 * wUDL * System.Math.Pow(l, 4) / (384 * MG.E.X * Ix);

            for (i = 1; i <= NumberofSpacings; i++)
            {
                Distance = l / 2 - i * spacing;
                Deflection = Deflection + ((pointload) * Distance * (3 * System.Math.Pow(l, 2) - 4 * System.Math.Pow(Distance, 2))) / (24 * MG.E.X * Ix);
            }

            // Precamber is subtracted after j2 and the division by sections. A precamber larger
            // than the deflection gives a negative final deflection and ratio. Zero deflection
            // gives an infinite ratio.
            final_Deflection = (j2 * Deflection / NO_SECTIONS) - precamber_deflection;

            // The limit is the smaller of definiteLIMIT and l / spanONlimit. Example: spanONlimit
            // 300, definiteLIMIT 20 gives 15 at l = 4500 and 20 at l = 9000.
            if (l > spanONlimit * definiteLIMIT)
            {
                DeflectionLimit = definiteLIMIT;
            }
            else
            {
                DeflectionLimit = l / spanONlimit;
            }
            ridgidity_ratio = DeflectionLimit / final_Deflection;
        }

        /// <summary>
        /// this function calculates and returns the ration of final deflection and actual deflection limiter for the input provided 
        /// 
        /// Assumption : point loads from the girder trusses are acting at every truss intersection, and Girder/header trusses are implied as single load points 
        /// and the self weight of the beam under consideration is assumed as UDL. Precamber deflection is also considered in the calculations.
        /// such a beams is a glulam beam with vertical loads from singular trusses
        /// </summary>
        /// <param name="Country">Country of LDF</param>
        /// <param name="glulam_indicator">input indicating whether the beam is glulam</param>
        /// <param name="initial_span">span of the beam</param>
        /// <param name="spacing">truss spacing</param>
        /// <param name="concentrated_pointload">concentrated point load at midspan</param>
        /// <param name="pointload">point load</param>
        /// <param name="wUDL">uniformly distributed load</param>
        /// <param name="j2">in double</param>
        /// <param name="NO_SECTIONS">Number of beam sections</param>
        /// <param name="MG">reference to manufacturing related specifications to be used in the calculations</param>
        /// <param name="Ix">Second moment of area of the beam</param>
        /// <param name="spanONlimit">ratio of beam length to deflection limit</param>
        /// <param name="definiteLIMIT">absolute deflection limit</param>
        /// <param name="liveload_indicator">true if live load exists</param>
        /// <param name="concentrated_area">optional parameter in meter sqr</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        /// <param name="shis">shis</param>
        internal static void subDeflection_for_point_loads_ridgidity_ratio_concentrated_load_at_midspan(calsavikEnumCountry Country, bool glulam_indicator, double initial_span, double spacing, double concentrated_pointload, double pointload, double wUDL, double j2, double NO_SECTIONS, calsavikCS_Product MG, double Ix, double spanONlimit, double definiteLIMIT, out double ridgidity_ratio,
            bool liveload_indicator, double concentrated_area, double roofLoadWidth, out double deflectionlimit, out double final_deflection, double shis = 1)
        {
            long i = 0;
            int NumberofSpacings = 0;
            double Distance = 0;
            double l = 0;
            double Deflection = 0;
            double precamber_deflection = 0;
            l = initial_span;
            NumberofSpacings = (int)(l / (2 * spacing));
            if (liveload_indicator)
            {
                // In this midspan variant, live load uses ROOFLIVELOADLIMITER directly, with no
                // area formula, and replaces both loads.
                double a = designITLists.ROOFLIVELOADLIMITER;
                pointload = a * roofLoadWidth * (spacing / 1000) * 1000;
                concentrated_pointload = a * concentrated_area * 1000;
            }
            // The concentrated load, not pointload, takes the midspan term. The loop adds
            // pointload pairs.
            Deflection = (concentrated_pointload) * System.Math.Pow(l, 3) / (48 * MG.E.X * Ix) + 5 * wUDL * System.Math.Pow(l, 4) / (384 * MG.E.X * Ix);
            for (i = 1; i <= NumberofSpacings; i++)
            {
                Distance = l / 2 - i * spacing;
                Deflection = Deflection + (pointload * Distance * (3 * System.Math.Pow(l, 2) - 4 * System.Math.Pow(Distance, 2))) / (24 * MG.E.X * Ix);
            }
            if (glulam_indicator && MG.K9Type == calsavikCS_Product.calsavikK9Type.Glulam)
            {
                precamber_deflection = precamber_deflection_calc(MG.PrecamberRadius, l / 1000);
            }
            else
            {
                precamber_deflection = 0;
            }
            final_deflection = (j2 * Deflection / NO_SECTIONS) - precamber_deflection;
            // The limit is the smaller of definiteLIMIT and l / spanONlimit.
            if (l > spanONlimit * definiteLIMIT)
            {
                deflectionlimit = definiteLIMIT;
            }
            else
            {
                deflectionlimit = l / spanONlimit;
            }
            ridgidity_ratio = deflectionlimit / final_deflection;

        }

        /// <summary>
        /// this function calculates and returns the ration of final deflection and actual deflection limiter for the input provided 
        /// 
        /// Assumption : point loads from the girder trusses are acting at every truss intersection, and Girder/header trusses are implied as single trusses.
        /// </summary>
        /// <param name="ridgidity_ratio">ratio of deflection limit to final deflection</param>
        /// <param name="live_load_indicator">true if live load exists</param>
        /// <param name="final_Deflection">final Deflection</param>
        /// <param name="DeflectionLimit">deflection limit</param>
        /// <param name="initial_span">span of the beam</param>
        /// <param name="spacing">truss spacing</param>
        /// <param name="pointload">point load</param>
        /// <param name="wUDL">uniformly distributed load</param>
        /// <param name="j2">j2</param>
        /// <param name="NO_SECTIONS">Number of beam sections</param>
        /// <param name="EIx">bending stiffness of the beam</param>
        /// <param name="GAw">shear stiffness of the beam</param>
        /// <param name="spanONlimit">ratio of beam length to deflection limit</param>
        /// <param name="definiteLIMIT">absolute deflection limit</param>
        /// <param name="roofLoadWidth">Tributory roof width</param>
        internal static void subDeflection_for_point_loads_ridgidity_ratio_ibeam(calsavikEnumCountry Country, double initial_span, double spacing, double pointload, double wUDL, double j2, double NO_SECTIONS, double EIx, double GAw, double spanONlimit, double definiteLIMIT, out double ridgidity_ratio,
            bool live_load_indicator, double roofLoadWidth, out double DeflectionLimit, out double final_Deflection, double shis = 1)
        {
            int i = 0;
            int NumberofSpacings = 0;
            double Distance = 0;
            double l = 0;
            double Deflection = 0;
            int NumberofPoints = 0;
            double shearDeflection = 0;
            double M = 0;
            l = initial_span;
            NumberofSpacings = (int)(l / (2 * spacing));
            if (live_load_indicator)
            {
                if (NumberofSpacings <= 0)
                {
                    NumberofPoints = 1;
                }
                else
                {
                    NumberofPoints = NumberofSpacings * 2 + 1;
                }
                pointload = live_load_calculator_beams_with_point_loads(Country, NumberofPoints, spacing / 1000, roofLoadWidth, shis) * 1000;
            }

            Deflection = (pointload) * System.Math.Pow(l, 3) / (48 * EIx) + 5 * wUDL * System.Math.Pow(l, 4) / (384 * EIx);

            for (i = 1; i <= NumberofSpacings; i++)
            {
                Distance = l / 2 - i * spacing;
                Deflection = Deflection + ((pointload) * Distance * (3 * System.Math.Pow(l, 2) - 4 * System.Math.Pow(Distance, 2))) / (24 * EIx);
            }

            // M is the midspan moment: the point and pair terms of the moment functions plus wUDL
            // * l² / 8.
            M = (pointload) * l / 4 + wUDL * System.Math.Pow(l, 2) / 8;
            for (i = 1; i <= NumberofSpacings; i++)
            {
                Distance = l / 2 - i * spacing;
                M = M + (pointload) * Distance;
            }
            shearDeflection = M / GAw;

            // j2 and the division by sections apply to both bending and shear deflection. No
            // precamber is taken here.
            final_Deflection = j2 * (Deflection + shearDeflection) / NO_SECTIONS;

            // The limit is the smaller of definiteLIMIT and l / spanONlimit.
            if (l > spanONlimit * definiteLIMIT)
            {
                DeflectionLimit = definiteLIMIT;
            }
            else
            {
                DeflectionLimit = l / spanONlimit;
            }

            ridgidity_ratio = DeflectionLimit / final_Deflection;
        }
    }
}
