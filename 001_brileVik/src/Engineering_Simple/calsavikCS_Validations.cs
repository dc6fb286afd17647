using System;
using System.Collections.Generic;
using System.Linq;

namespace solsaFen.Engineering_Simple
{
    /// <summary>
    /// Checks of the screens' inputs before a design, and the roof area a truncated girder truss (TGT) or girder truss (GT)
    /// puts on the stud or post supporting it (the "ra_tgt1".."ra_gt3" diagrams of the RA_TYPE input).
    /// The roof area inputs: ROOF_PITCH (degrees), ROOF_OVERHANG (mm), TRUSS_SPACING (mm), TGT_SPAN, TGT1_SPAN, TGT2_SPAN,
    /// GT_SPAN, COMMON_TRUSS_SPAN (m), TGT_SETBACK, TGT1_SETBACK, TGT2_SETBACK (mm), STUD_DESIGN_FOR ("Stud A" or "Stud B").
    /// An input may carry the screen's prefix (RA_ or RA_POST_).
    /// </summary>
    public static class calsavikCS_Validations
    {
        private const double MAX_MEMBER_SPACING = 1200;
        private const double MAX_ROOF_PITCH = 75;

        /// <summary>
        /// The problems found in the design inputs, as one message; "" when there are none.
        /// </summary>
        public static string ValidateScreenInputs(calsavikDesignITParameters designITParameters, List<calsavikCS_Product> Products)
        {
            List<string> messages = new List<string>();
            if (Products == null || Products.Count == 0)
            {
                messages.Add("No product has been selected.");
            }
            double value;
            if (TryGetInput(designITParameters, "SPAN_M", out value))
            {
                if (value <= 0)
                {
                    messages.Add("Please enter a span greater than zero.");
                }
                else if (value * 1000 > calsavikCS_GlobalConstants.CONST_MAX_MEMBER_SPAN)
                {
                    messages.Add("A span of " + value.ToString("####0.0") + " m is longer than the longest member (" + (calsavikCS_GlobalConstants.CONST_MAX_MEMBER_SPAN / 1000).ToString() + " m).");
                }
            }
            foreach (string spacingId in new string[] { "JOIST_SPACING", "RAFTER_SPACING" })
            {
                if (TryGetInput(designITParameters, spacingId, out value) && (value <= 0 || value > MAX_MEMBER_SPACING))
                {
                    messages.Add("Please enter a member spacing between 1 and " + MAX_MEMBER_SPACING.ToString() + " mm.");
                }
            }
            foreach (string widthId in new string[] { "FLW", "FIRST_FLW", "RLW" })
            {
                if (TryGetInput(designITParameters, widthId, out value) && value < 0)
                {
                    messages.Add("Load widths cannot be negative.");
                    break;
                }
            }
            if (designITParameters.ScreenIsDeck() && Products != null)
            {
                foreach (calsavikCS_Product product in Products)
                {
                    if (product.AllowInDecks == calsavikCS_Product.calsavikAllowInDecks.NotAllowed)
                    {
                        messages.Add(product.ProductDescription + " is not suitable for decks.");
                    }
                }
            }
            string raMessage = "";
            string[] ids;
            string[] values;
            GetInputs(designITParameters, out ids, out values);
            if (!JS_RA_TGT_GT_Validation(ids, values, ref raMessage))
            {
                messages.Add(raMessage);
            }
            return string.Join(" ", messages);
        }

        /// <summary>
        /// Checks the inputs of the roof area diagram chosen in RA_TYPE; false with ErrorMessage set where one is missing or out of range.
        /// No diagram, or "other" (the roof area is entered), needs no check.
        /// </summary>
        public static bool JS_RA_TGT_GT_Validation(string[] IDs, string[] Values, ref string ErrorMessage)
        {
            string diagram = GetText(IDs, Values, "RA_TYPE").ToLower();
            if (diagram == "" || diagram == calsavikCS_GlobalConstants.DIAGRAM_OTHER)
            {
                return true;
            }
            List<string> required = new List<string>() { "TRUSS_SPACING" };
            switch (diagram)
            {
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_A:
                    required.AddRange(new string[] { "TGT_SPAN", "TGT_SETBACK" });
                    break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_B:
                    required.AddRange(new string[] { "TGT1_SETBACK", "TGT2_SPAN", "TGT2_SETBACK" });
                    break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_C:
                    required.AddRange(new string[] { "COMMON_TRUSS_SPAN", "TGT_SPAN", "TGT_SETBACK" });
                    break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_D:
                    required.AddRange(new string[] { "TGT1_SPAN", "TGT1_SETBACK", "TGT2_SPAN", "TGT2_SETBACK" });
                    break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_E:
                    required.AddRange(new string[] { "TGT_SETBACK", "GT_SPAN" });
                    break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_F:
                    required.AddRange(new string[] { "COMMON_TRUSS_SPAN", "GT_SPAN" });
                    break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_G:
                    required.AddRange(new string[] { "TGT_SPAN", "TGT_SETBACK", "GT_SPAN" });
                    break;
                default:
                    ErrorMessage = "Please select a roof load area";
                    return false;
            }
            foreach (string id in required)
            {
                if (GetValue(IDs, Values, id) <= 0)
                {
                    ErrorMessage = "Please enter a value greater than zero for " + Describe(id);
                    return false;
                }
            }
            double pitch = GetValue(IDs, Values, "ROOF_PITCH");
            if (pitch < 0 || pitch > MAX_ROOF_PITCH)
            {
                ErrorMessage = "Please enter a roof pitch between 0 and " + MAX_ROOF_PITCH.ToString() + " degrees";
                return false;
            }
            if (GetValue(IDs, Values, "ROOF_OVERHANG") < 0)
            {
                ErrorMessage = "Please enter a roof overhang of zero or more";
                return false;
            }
            // a truncated girder truss is set back from the end wall by less than half its span
            foreach (string tgt in new string[] { "TGT", "TGT1", "TGT2" })
            {
                double span = GetValue(IDs, Values, tgt + "_SPAN");
                double setback = GetValue(IDs, Values, tgt + "_SETBACK");
                if (required.Contains(tgt + "_SPAN") && required.Contains(tgt + "_SETBACK") && setback / 1000 > span / 2)
                {
                    ErrorMessage = "The setback of the truncated girder truss must not be more than half its span";
                    return false;
                }
            }
            return true;
        }

        /// <summary>Diagram A: truncated girder truss sitting on the hip truss (type 1).</summary>
        public static double Calc_RA_TGT1(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP1_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "TGT_SPAN"), GetValue(IDs, Values, "TGT_SETBACK"));
        }

        /// <summary>Diagram B: truncated girder truss supporting the hip jacks (type 2), for stud A or B.</summary>
        public static double Calc_RA_TGT2(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_TG_SUP_HIP_JACK_TYP2_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "TGT1_SETBACK"), GetValue(IDs, Values, "TGT2_SPAN"), GetValue(IDs, Values, "TGT2_SETBACK"), IsStudA(IDs, Values));
        }

        /// <summary>Diagram C: truncated girder truss supporting the hip jacks and the common trusses.</summary>
        public static double Calc_RA_TGT3(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_TG_SUP_HIP_JACK_COMMON_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "COMMON_TRUSS_SPAN"), GetValue(IDs, Values, "TGT_SPAN"), GetValue(IDs, Values, "TGT_SETBACK"));
        }

        /// <summary>Diagram D: truncated girder truss supporting another truncated girder truss, for stud A or B.</summary>
        public static double Calc_RA_TGT4(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_TGT_SUP_ANOTHER_TGT_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "TGT1_SPAN"), GetValue(IDs, Values, "TGT1_SETBACK"), GetValue(IDs, Values, "TGT2_SPAN"), GetValue(IDs, Values, "TGT2_SETBACK"), IsStudA(IDs, Values));
        }

        /// <summary>Diagram E: girder truss supporting jack trusses and common trusses, for stud A or B.</summary>
        public static double Calc_RA_GT1(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_GT_SUP_CommonTruss_JackTruss_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "TGT_SETBACK"), GetValue(IDs, Values, "GT_SPAN"), IsStudA(IDs, Values));
        }

        /// <summary>Diagram F: girder truss supporting common trusses.</summary>
        public static double Calc_RA_GT2(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_GT_SUP_CommonTrusses_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "COMMON_TRUSS_SPAN"), GetValue(IDs, Values, "GT_SPAN"));
        }

        /// <summary>Diagram G: girder truss supporting a truncated girder truss, for stud A or B.</summary>
        public static double Calc_RA_GT3(string[] IDs, string[] Values)
        {
            return modFunctions.GetEquROOF_AREA_GT_SUP_TGT_A(Spacing(IDs, Values), GetValue(IDs, Values, "ROOF_PITCH"), GetValue(IDs, Values, "ROOF_OVERHANG"),
                GetValue(IDs, Values, "TGT_SPAN"), GetValue(IDs, Values, "TGT_SETBACK"), GetValue(IDs, Values, "GT_SPAN"), IsStudA(IDs, Values));
        }

        /// <summary>
        /// The roof area (m2) on a stud or post: ROOF_AREA where it is entered ("other"), else that of the RA_TYPE diagram,
        /// for the more loaded of studs A and B.
        /// </summary>
        internal static double RoofArea(calsavikDesignITParameters designITParameters)
        {
            string[] ids;
            string[] values;
            GetInputs(designITParameters, out ids, out values);
            Func<string[], string[], double> formula;
            switch (GetText(ids, values, "RA_TYPE").ToLower())
            {
                case "":
                case calsavikCS_GlobalConstants.DIAGRAM_OTHER: return GetValue(ids, values, "ROOF_AREA");
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_A: formula = Calc_RA_TGT1; break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_B: formula = Calc_RA_TGT2; break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_C: formula = Calc_RA_TGT3; break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_D: formula = Calc_RA_TGT4; break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_E: formula = Calc_RA_GT1; break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_F: formula = Calc_RA_GT2; break;
                case calsavikCS_GlobalConstants.TRUSS_DIAGRAM_G: formula = Calc_RA_GT3; break;
                default: return 0;
            }
            string[] studIds = new[] { "STUD_DESIGN_FOR" }.Concat(ids).ToArray();
            return new[] { "Stud A", "Stud B" }.Max(stud => formula(studIds, new[] { stud }.Concat(values).ToArray()));
        }

        /// <summary>The design inputs as the ids and values the roof area formulas read.</summary>
        private static void GetInputs(calsavikDesignITParameters designITParameters, out string[] IDs, out string[] Values)
        {
            IDs = designITParameters.DesignInputs.Select(input => input.FieldName).ToArray();
            Values = designITParameters.DesignInputs.Select(input => input.FieldValue ?? "").ToArray();
        }

        /// <summary>Truss spacing in metres, as the roof area formulas take it.</summary>
        private static double Spacing(string[] IDs, string[] Values)
        {
            return GetValue(IDs, Values, "TRUSS_SPACING") / 1000;
        }

        private static bool IsStudA(string[] IDs, string[] Values)
        {
            return GetText(IDs, Values, "STUD_DESIGN_FOR").Trim().ToUpper() != "STUD B";
        }

        private static string Describe(string Id)
        {
            return Id.Replace("_", " ").ToLower();
        }

        /// <summary>
        /// The value of the input Id, or of the input with the screen's prefix (an id ending in "_" + Id).
        /// </summary>
        private static string GetText(string[] IDs, string[] Values, string Id)
        {
            if (IDs == null || Values == null)
            {
                return "";
            }
            int found = Array.IndexOf(IDs, Id);
            if (found < 0)
            {
                for (int i = 0; i < IDs.Length; i++)
                {
                    if (IDs[i] != null && IDs[i].EndsWith("_" + Id))
                    {
                        found = i;
                        break;
                    }
                }
            }
            if (found < 0 || found >= Values.Length)
            {
                return "";
            }
            return Values[found] ?? "";
        }

        private static double GetValue(string[] IDs, string[] Values, string Id)
        {
            double value;
            double.TryParse(GetText(IDs, Values, Id), out value);
            return value;
        }

        private static bool TryGetInput(calsavikDesignITParameters designITParameters, string Id, out double Value)
        {
            return double.TryParse(designITParameters.ExtractParameter(Id, false), out Value);
        }
    }
}
