/*
 * Static helpers shared by the screen layer: fixed key strings and separators, localized text
 * lookup from embedded resource tables, truncation and rounding of doubles, roof-type tests with a
 * mass lookup, and cloning of input fields by concrete type. GetString looks up an Id in a
 * country-specific table loaded from the assembly of the object passed in. If the entry is empty
 * or missing, it falls back to GetStringForAll, which builds one ResourceManager on first use and
 * keeps it in STRINGSFORALL. GetStringList and every HelpAbout property go through these two
 * lookups. RoundApproximate depends on Truncate, and GetRoofMass depends on the two roof tests.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using solsaFen;
using solsaFen.Parameters;

namespace galriTia
{
    internal static class calsavikSCR_General
    {
        #region  ======Private Variables ======

        /// <summary>
        /// Shared options object. calsavikSCR_Input.Value reads its CALSAVIKOption_RunSpanTables
        /// flag when deciding whether to number-format a value. Nothing in this class assigns it.
        /// </summary>
        internal static calsavikCS_SpecialOptions CHHOPTIONS;
        /// <summary>
        /// The same tilde separates the report descriptor fields built by GetDCInfo and
        /// GetDCInfoString, although those methods write it as a literal character.
        /// </summary>
        internal const char DELIM_TILDE = '~';
        /// <summary>
        /// Each support-configuration key holds its own name as its value, so the text and the
        /// constant name always agree.
        /// </summary>
        internal const string TGT_SUPPORT_HIP_JACK_TYPE1 = "TGT_SUPPORT_HIP_JACK_TYPE1";
        internal const string TGT_SUPPORT_HIP_JACK_TYPE2 = "TGT_SUPPORT_HIP_JACK_TYPE2";
        internal const string TG_SUPPORT_HIP_JACK_COMMON = "TG_SUPPORT_HIP_JACK_COMMON";
        internal const string TG_SUPPORT_TGT = "TG_SUPPORT_TGT";
        internal const string TG_TWO_IDENTICAL_TGTS = "TG_TWO_IDENTICAL_TGTS";
        internal const string TG_TWO_DIFFERENT_TGTS = "TG_TWO_DIFFERENT_TGTS";

        internal const string GT_SUPPORT_JACK = "GT_SUPPORT_JACK";
        internal const string GT_SUPPORT_GT_TGT = "GT_SUPPORT_GT_TGT";
        internal const string GT_SUPPORT_COMMON = "GT_SUPPORT_COMMON";
        internal const string GT_SUPPORT_TGT = "GT_SUPPORT_TGT";

        /// <summary>
        /// The JS_ keys repeat the keys above with a JS_ prefix, giving each configuration a
        /// second, separate key string.
        /// </summary>
        internal const string JS_TGT_SUPPORT_HIP_JACK_TYPE1 = "JS_TGT_SUPPORT_HIP_JACK_TYPE1";
        internal const string JS_TGT_SUPPORT_HIP_JACK_TYPE2 = "JS_TGT_SUPPORT_HIP_JACK_TYPE2";
        internal const string JS_TG_SUPPORT_HIP_JACK_COMMON = "JS_TG_SUPPORT_HIP_JACK_COMMON";
        internal const string JS_TG_SUPPORT_TGT = "JS_TG_SUPPORT_TGT";
        internal const string JS_TG_TWO_IDENTICAL_TGTS = "JS_TG_TWO_IDENTICAL_TGTS";
        internal const string JS_TG_TWO_DIFFERENT_TGTS = "JS_TG_TWO_DIFFERENT_TGTS";

        internal const string JS_GT_SUPPORT_JACK = "JS_GT_SUPPORT_JACK";
        internal const string JS_GT_SUPPORT_GT_TGT = "JS_GT_SUPPORT_GT_TGT";
        internal const string JS_GT_SUPPORT_COMMON = "JS_GT_SUPPORT_COMMON";
        internal const string JS_GT_SUPPORT_TGT = "JS_GT_SUPPORT_TGT";

        /// <summary>
        /// The double space in COMMON_RAFTER_TRUSS is part of the value, so any text matched
        /// against it must contain it too.
        /// </summary>
        internal const string TRUNCATED_GIRDER_TRUSS = "Truncated girder truss";
        internal const string GIRDER_TRUSS = "Girder truss";
        internal const string COMMON_RAFTER_TRUSS = "Common rafter /  truss";
        /// <summary>
        /// Diagram identifiers A to G map to these image base names. Other code only sees the
        /// string values, not the letters.
        /// </summary>
        internal const string TRUSS_DIAGRAM_A = "ra_tgt1";
        internal const string TRUSS_DIAGRAM_B = "ra_tgt2";
        internal const string TRUSS_DIAGRAM_C = "ra_tgt3";
        internal const string TRUSS_DIAGRAM_D = "ra_tgt4";
        internal const string TRUSS_DIAGRAM_E = "ra_gt1";
        internal const string TRUSS_DIAGRAM_F = "ra_gt2";
        internal const string TRUSS_DIAGRAM_G = "ra_gt3";
        internal const string DIAGRAM_OTHER = "other";

        internal const string FLOOR_AREA = "FLOOR_AREA";
        internal const string ROOF_AREA = "ROOF_AREA";
        /// <summary>
        /// SQUARED and kgM2 carry the superscript two character used in unit labels.
        /// </summary>
        internal const char SQUARED = '²';
        internal const string kgM2 = "kg/m²";


        #endregion

        #region  ======Internal Methods and Functions ======

        /// <summary>
        /// Shared-table ResourceManager. It is null until the first GetStringForAll call creates
        /// it, and that instance is reused afterwards.
        /// </summary>
        internal static System.Resources.ResourceManager STRINGSFORALL;

        /// <summary>
        /// Returns the text between the first "@(" and the first ")@", or the input unchanged when
        /// either marker is missing. Example: in "Span @(SPAN_KEY)@ m", "@(" is at index 5 and ")@"
        /// at 15, so the substring starts at 7 with length 8 and yields "SPAN_KEY". A null str
        /// throws on Contains.
        /// </summary>
        internal static string ExtractStringKey(string str)
        {
            if (str.Contains("@(") && str.Contains(")@"))
            {
                int index = str.IndexOf("@(");
                int endIndex = str.IndexOf(")@");
                return str.Substring(index + 2, endIndex - index - 2);
            }
            else
            {
                return str;
            }
        }

        /// <summary>
        /// Drops the fractional part by cutting the value's default text form at the first '.', so
        /// 3.9 gives 3 and -3.9 gives -3 (toward zero). Text with no '.', such as 4, returns the
        /// input as is. If the integer part fails to parse, TryParse leaves 0.
        /// </summary>
        internal static double Truncate(double dbl)
        {
            string str = dbl.ToString();
            if (str.Contains("."))
            {
                double truncated;
                double.TryParse(str.Split('.')[0], out truncated);
                return truncated;
            }
            else
            {
                return dbl;
            }
        }


        /// <summary>
        /// Inserts "_nz" before the extension of the last path segment and keeps the folder part.
        /// Example: "img\roof.png" splits to ["img","roof.png"], so Name is "roof.png" and
        /// startName is "roof", and the result is "img\" + "roof_nz.png". A name without a dot gets
        /// "_nz" at its end. Country is not read.
        /// </summary>
        internal static string ResolveImageName(calsavikEnumCountry Country, string ImageName)
        {
            char separator = 'ý';
            char backslash = '\\';
            // Backslashes become the 'ý' character only so that a single-char Split can be used.
            // The returned string is rebuilt from ImageName, so the original separators are kept.
            string[] arName = ImageName.Replace(backslash, separator).Split(separator);
            int num = arName.Length;
            string Name = arName[num - 1];
            string startName = Name.Split('.')[0];
            string newValue = startName + "_nz" + Name.Substring(startName.Length);
            return ImageName.Substring(0, ImageName.Length - Name.Length) + newValue;
        }

        /// <summary>
        /// Rounds to the given number of decimals by scaling, truncating and examining the leftover
        /// fraction. Example: dbl 2.345 with digits 2 scales to about 234.5, so num2 is 234 and the
        /// remainder is about 0.5. That remainder falls inside the tolerance band, so the result is
        /// 235 / 100 = 2.35.
        /// </summary>
        internal static double RoundApproximate(double dbl, int digits)
        {
            double num1 = dbl * Math.Pow(10, digits);
            double num2 = Truncate(num1);
            num1 = num1 - num2;

            // A scaled value that is already whole needs no rounding, so the input comes back
            // untouched.
            if (num1 == 0)
            {
                return dbl;
            }
            // The band scales with dbl. For 2.345 it is about 1.9e-13, which is wide enough to
            // treat a product like 234.49999999999997 as an exact half.
            double maxDiff = 0.00000000000008 * dbl;
            if (num1 >= (0.5 - maxDiff) & num1 <= (0.5 + maxDiff))
            {
                // we got confusion by computer floating issue, let's round it up
                return (num2 + 1) / Math.Pow(10, digits);
            }
            if (num1 > 0.5)
            {
                return (num2 + 1) / Math.Pow(10, digits);
            }
            // Any other remainder, including every negative remainder from a negative dbl, keeps
            // the truncated value.
            return num2 / Math.Pow(10, digits);
        }

        /// <summary>
        /// Looks up Id in the New Zealand table or the default table, both taken from the assembly
        /// that defines objthis's runtime type, so objthis must be non-null. A new ResourceManager
        /// is built on every call; only the shared table is cached. Any exception, including a
        /// missing resource set, is wrapped in calsavikSCR_Exception tagged "GetString".
        /// </summary>
        internal static string GetString(calsavikEnumCountry Country, object objthis, string Id)
        {
            try
            {
                string resname;

                if (Country == calsavikEnumCountry.NewZealand)
                    resname = "pelveNo.Resources.Strings.NZ";
                else
                    resname = "pelveNo.Resources.Strings";


                ResourceManager resmanager = new ResourceManager(resname, objthis.GetType().GetTypeInfo().Assembly);
                string ret = resmanager.GetString(Id);
                // Empty and null are treated alike. Either one sends the Id to the shared table,
                // whose answer is returned even if that is null.
                if ((ret == "") | (ret == null))
                    ret = GetStringForAll(Id);
                return ret;
            }
            catch (System.Exception ex)
            {
                throw new calsavikSCR_Exception(ex, "GetString");
            }
        }


        /// <summary>
        /// Returns the Id from the shared table. On first use the ResourceManager is created from
        /// calsavikSCR_Dummy's assembly, so no caller object is needed. ResourceManager.GetString
        /// returns null for an absent Id. Failures are wrapped with the same "GetString" tag as
        /// GetString.
        /// </summary>
        internal static string GetStringForAll(string Id)
        {
            try
            {
                if (STRINGSFORALL == null)
                {
                    // The instance exists only to reach its type's assembly, and the reference is
                    // dropped straight after.
                    var dummy = new calsavikSCR_Dummy();
                    STRINGSFORALL = new ResourceManager("pelveNo.Resources.StringsForAll", dummy.GetType().GetTypeInfo().Assembly);
                    dummy = null;
                }
                return STRINGSFORALL.GetString(Id);
            }
            catch (Exception ex)
            {
                throw new calsavikSCR_Exception(ex, "GetString");
            }
        }

        /// <summary>
        /// Splits the looked-up text on delim. Without delim, the list holds the whole text as one
        /// item. Example: "A~B~" with '~' gives "A", "B" and "", because empty pieces are kept. A
        /// null lookup result throws on Contains.
        /// </summary>
        internal static List<string> GetStringList(calsavikEnumCountry Country, object objthis, string Id, char delim)
        {
            List<string> ret = new List<string>();
            string s = GetString(Country, objthis, Id);
            if (!s.Contains(delim.ToString()))
            {
                ret.Add(s);
            }
            else
            {
                string[] ars = s.Split(delim);
                foreach (string ss in ars)
                {
                    ret.Add(ss);
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens an embedded resource named "pelveNo.Resources." plus strResource from the assembly
        /// of objthis's runtime type. GetManifestResourceStream returns null when no resource has
        /// that name, and the caller owns the returned stream.
        /// </summary>
        internal static Stream GetResourceStream(object objthis, string strResource)
        {
            Type t = objthis.GetType();
            return t.GetTypeInfo().Assembly.GetManifestResourceStream("pelveNo.Resources." + strResource);
        }

        /// <summary>
        /// Case-insensitive substring test: any text containing HEAVY or TILE counts, such as
        /// "Heavy roof" or "Concrete tiles". A text can pass both this test and IsSheetRoof.
        /// </summary>
        internal static bool IsTileRoof(string sRoofType)
        {
            if (sRoofType.ToUpper().Contains("HEAVY") || (sRoofType.ToUpper().Contains("TILE")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same substring test, using LIGHT or SHEET.
        /// </summary>
        internal static bool IsSheetRoof(string sRoofType)
        {
            if (sRoofType.ToUpper().Contains("LIGHT") || (sRoofType.ToUpper().Contains("SHEET")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps roof-type text to a mass: empty gives 0, sheet-like gives 40, tile-like gives 90,
        /// and anything else throws. The sheet test runs first, so "Light tile" gives 40. A null
        /// value passes the empty check and then throws inside IsSheetRoof.
        /// </summary>
        internal static double GetRoofMass(string sValue)
        {
            if (sValue == "")
            {
                return 0;
            }
            if (IsSheetRoof(sValue))
            {
                return 40;
            }
            if (IsTileRoof(sValue))
            {
                return 90;
            }
            throw new calsavikSCR_Exception("Invalid Roof mass type", "CALSAVIKException");
        }



        /// <summary>
        /// Copies a field through the copy constructor of its concrete subclass, chosen by a chain
        /// of is tests. Those copy constructors clone child fields back through this method, so a
        /// whole tree is copied. Because is also matches derived types, a listed class must be
        /// tested before any listed base class of it. Unlisted types and null reach the throw.
        /// </summary>
        internal static calsavikSCR_InputField CloneInputField(calsavikSCR_InputField Orig)
        {
            if (Orig is calsavikSCR_InputFieldButton)
            {
                return new calsavikSCR_InputFieldButton((calsavikSCR_InputFieldButton)Orig);
            }
            if (Orig is calsavikSCR_InputFieldCheckBox)
            {
                return new calsavikSCR_InputFieldCheckBox((calsavikSCR_InputFieldCheckBox)Orig);
            }
            if (Orig is calsavikSCR_InputFieldCheckBoxGroup)
            {
                return new calsavikSCR_InputFieldCheckBoxGroup((calsavikSCR_InputFieldCheckBoxGroup)Orig);
            }
            if (Orig is calsavikSCR_InputFieldCombo)
            {
                return new calsavikSCR_InputFieldCombo((calsavikSCR_InputFieldCombo)Orig);
            }
            if (Orig is calsavikSCR_InputFieldGroupBox)
            {
                return new calsavikSCR_InputFieldGroupBox((calsavikSCR_InputFieldGroupBox)Orig);
            }
            if (Orig is calsavikSCR_InputFieldLabel)
            {
                return new calsavikSCR_InputFieldLabel((calsavikSCR_InputFieldLabel)Orig);
            }
            if (Orig is calsavikSCR_InputFieldLabelAndCommand)
            {
                return new calsavikSCR_InputFieldLabelAndCommand((calsavikSCR_InputFieldLabelAndCommand)Orig);
            }
            if (Orig is calsavikSCR_InputFieldNumericTextBox)
            {
                return new calsavikSCR_InputFieldNumericTextBox((calsavikSCR_InputFieldNumericTextBox)Orig);
            }
            if (Orig is calsavikSCR_InputFieldRadioButton)
            {
                return new calsavikSCR_InputFieldRadioButton((calsavikSCR_InputFieldRadioButton)Orig);
            }
            if (Orig is calsavikSCR_InputFieldTextBox)
            {
                return new calsavikSCR_InputFieldTextBox((calsavikSCR_InputFieldTextBox)Orig);
            }
            if (Orig is calsavikSCR_InputFieldValueOnly)
            {
                return new calsavikSCR_InputFieldValueOnly((calsavikSCR_InputFieldValueOnly)Orig);
            }
            throw new calsavikSCR_Exception("Invalid field to clone", "CloneInputField");
        }

        /// <summary>
        /// These are static fields rather than constants, so they can be reassigned at run time.
        /// DELIM_PIPE splits default options, control options and report formats in the input
        /// fields.
        /// </summary>
        internal static string HYSPAN = "hySPAN";
        internal static char DELIM_PIPE = '|';
        internal static char DELIM_COMMA = ',';
        internal static char DELIM_OPT = '*';
        internal static char DELIM_FM = 'þ';
        /// <summary>
        /// DELIM_VM is the same character ResolveImageName uses as its split separator.
        /// </summary>
        internal static char DELIM_VM = 'ý';
        /// <summary>
        /// CR holds the line feed "\n" and LF the carriage return "\r", while CRLF is the
        /// two-character pair.
        /// </summary>
        internal static string CRLF = "\r\n";
        internal static string CR = "\n";
        internal static string LF = "\r";
        internal static string LICENCE_AGREEMENT_APP = "Apple App Store or Google Play";


        #endregion
    }
}
