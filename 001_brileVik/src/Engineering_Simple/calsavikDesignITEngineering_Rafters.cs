/*
 * Decides whether a rafter overhang with no notch at its support passes. The structural check is
 * left to SubRafterOverhang_no_notch, which also sets OverhangBearing and Message through ref. On
 * a pass, a snow overhang design input is recorded when ground snow load is positive, and the
 * supplied note codes become stored notes quoting the requested overhang and bearing. On a fail,
 * nothing is added to CalcResult.
 */
using solsaFen;
using solsaFen.Members;
using solsaFen.Results;
using System;
using System.Collections.Generic;
using System.Linq;


namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Rafters - Includes no notch at support
    /// </summary>
    internal static partial class calsavikDesignITEngineering_Rafters
    {
        #region no notch at overhang support



        #region No notch at overhang
        /// <summary>
        /// Returns the sub-check's verdict unchanged; OverhangBearing and Message keep whatever
        /// values the sub-check leaves in them.
        /// </summary>
        internal static bool CheckOHNoNotch(calsavikDesignITParameters Parms, calsavikCS_ProductAndSection PS,
           calsavikCS_SimpleCalcResults CalcResult, int OverHangRequested, double RoofMass, double Span,
           double RafterSpacing, bool ContSpan, bool CeilingAttached, calsavikCS_SnowLoad SnowLoad, calsavikCS_WindClass WindClass
            , List<string> NotesToAdd, ref int OverhangBearing, ref string Message
            , bool StructuralFasciaApplied)
        {
            string strBirdsmouth = "";
            calsavikCS_InstallationNote noteForBM = null;
            // This list is separate from the NotesToAdd parameter. It buffers texts and codes so
            // they are stored only after the loop ends.
            List<string> notesToAdd = new List<string>();
            if (SubRafterOverhang_no_notch(Parms, PS, CalcResult, RoofMass, Span, ContSpan, OverHangRequested
                , RafterSpacing, CeilingAttached, SnowLoad, WindClass, ref OverhangBearing, ref Message
              , StructuralFasciaApplied))
            {
                // For example, a bearing of 45 gives " minimum bearing at overhang support, 45
                // mm", and that text is reused in every note below.
                strBirdsmouth = " minimum bearing at overhang support, " + OverhangBearing.ToString() + " mm";
                if (SnowLoad.Ground_SnowLoad_Strength > 0)
                {
                    CalcResult.AdditionalDesignInputs.Add(new calsavikCS_DesignInput("Snow overhang",
                                            SnowLoad.Ground_SnowLoad_Overhang_Strength.ToString("####0.0"),
                                                new calsavikCS_DesignCertFieldData("SnowOH", "[0.0] kN/m", "Snow overhang", true, "")));
                }

                // With an empty code list, a passing check stores no notes at all.
                if (NotesToAdd.Count > 0)
                {
                    foreach (string noteCode in NotesToAdd)
                    {
                        calsavikCS_InstallationNote note = designITLists.ALLINSTALLATIONNOTES.GetNote(noteCode);
                        // A code whose note text contains birdsmouth, in any case, gets a clone
                        // carrying the combined text, added directly to Notes.
                        if (note != null && note.ShortText.ToUpper().Contains("BIRDSMOUTH"))
                        {
                            noteForBM = note.Clone();
                            noteForBM.ShortText = "Rafter overhang - " + OverHangRequested.ToString()
                                                + " mm ok with " + note.ShortText + " and" + strBirdsmouth;
                            CalcResult.Notes.Add(noteForBM);
                        }
                        else
                        {
                            // Every other code, including one with no catalogue note, adds its own
                            // copy of this line followed by the code, so the line repeats once per
                            // such code.
                            notesToAdd.Add("Rafter overhang - " + OverHangRequested.ToString() + " mm ok with " + strBirdsmouth);
                            notesToAdd.Add(noteCode);
                        }
                    }
                    foreach (string item in notesToAdd)
                    {
                        CalcResult.StoreNote(item);
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion 


        #endregion 
    }


}
