/*
 * Holds the program-wide static state, shared constants and helper procedures. The state is
 * resource managers, a log writer, country lists, install notes and custom-file settings.
 * Localized text flows through GetString: it picks the New Zealand or default resource set by
 * country and falls back to GetStringForAll when that set has no entry. GetStringForAll and
 * GetDCertString each create their ResourceManager on first call and cache it in designITLists.
 * The other helpers cover HTML fragments built from those strings, load-position checks, lenient
 * number parsing and in-place pair sorts.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Resources;
using System.Reflection;
using solsaFen;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using solsaFen.Results;
using solsaFen.Parameters;
using solsaFen.Matrix;
using solsaFen.Members;
using solsaFen.Engineering_Simple;
using System.Text;
using System.Security.Cryptography;


namespace solsaFen
{
    public static class designITLists
    {
		/// <summary>
		/// Left null until GetDCertString first needs it, then reused.
		/// </summary>
		public static System.Resources.ResourceManager STRINGSFORDCERT;
		/// <summary>
		/// Left null until GetStringForAll first needs it, then reused.
		/// </summary>
		public static System.Resources.ResourceManager STRINGSFORALL;
		/// <summary>
		/// AddToLog writes nothing while this is null.
		/// </summary>
		internal static System.IO.StreamWriter LOGWRITER;

		public static calsavikEnumSystem CallingSystem = calsavikEnumSystem.designIT;

		// Used in Member Calculator - Collatetd results
		internal static double ROOFLIVELOADLIMITER = 0.25;

		internal static string CRLF = "\r\n";

        public static calsavikColl_CountrySpecificLists VARIOUSLISTS = new calsavikColl_CountrySpecificLists();

        public static calsavikColl_InstallNotes ALLINSTALLATIONNOTES = new calsavikColl_InstallNotes(true);

		internal static DirectoryInfo CLIENTRESOURCEFOLDER = null;
		/// <summary>
		/// AllowCustomFileAccess compares file types against the keys of Extensions in this object.
		/// </summary>
		internal static calsavikCS_CustomFileData CustomFileData = new calsavikCS_CustomFileData(); 
	}
	public static class calsavikCS_GlobalConstants
    {
        public const int DEAD_LOAD_RIGIDITY = 1;
        public const int DYNAMIC_RIGIDITY = 1;
        public const int LIVE_LOAD_RIGIDITY = 1;
        public const int WIND_LOAD_RIGIDITY = 1;
        public const int SNOW_LOAD_RIGIDITY = 1;
        public const int LOWEST_RATIO = 1;
        public const double LOWEST_RATIO_CHHOPTION = 0.1;
        public const double SNOW_SHIELDING_FACTOR = 1;
        public const double SNOW_NOTE3_LIMIT = 0.2; // 20%
        public const double LARGE_NUMBER = 9e9;
        public const int BEFF_DIFFERENTIAL = 2;
        public const int BEFF_UPPER_LIMIT = 90;
        public const int MAX_OUTPUT_DISPLAY = 10;
        public const int DEFAULTFLOORJOISTWALLWIDTH = 90;
        public const double ADDITIONAL_LINTEL_RIGIDITY = 15900000000;
        public const double CONST_MIN_PITCH_FOR_BRACKET_SELECTION = 4;
        public const int CONST_MIN_MEMBER_SPAN = 180;
        public const int CONST_MAX_MEMBER_SPAN = 10000;
        public const int CONST_MAX_SUPPORT_WIDTH = 300;
        public const int CONST_MIN_SUPPORT_WIDTH = 30;


        //Delimiters for string parsing
        internal const char DELIM_TAB = '\t';
        internal const char DELIM_PIPE = '|';
        internal const char DELIM_COMMA = ',';
        internal const char DELIM_TILDE = '~';
        internal const string ALL = "All";

        internal const char TM = 'û';
        internal const char VM = 'ý';
        internal const char FM = 'þ';
        internal const char SM = 'ü';
        internal const string SLASH = @"\";
        /// <summary>
        /// HTML entity that GetReactionEquation places before "&lt;sub&gt;c&lt;/sub&gt;Q".
        /// </summary>
        internal const string PSI = "&#x03A8;";

        internal const string BULLET = "&#8226; ";

        internal const string MUI = "&#x00B5;"; // Micro sign using HTML Code

        internal const string FORMAT_DATE = "dd MMMM yyyy";
        internal const string FORMAT_m = "# m";
        internal const string FORMAT_mm = "# mm";
        /// <summary>
        /// Custom numeric formats: "##0.00" renders 3.14159 as "3.14" and 0.5 as "0.50".
        /// </summary>
        internal const string FORMAT_RATIO = "##0.00";
        internal const string FORMAT_INTEGER = "####0";
        internal const string FORMAT_1DP = "####0.0";
        internal const string FORMAT_2DP = "####0.00";
        internal const string FORMAT_3DP = "####0.000";
        internal const string FORMAT_4DP = "####0.0000";

        internal const char SQUARED = '²';
        internal const string KGM2 = "kg/m²";


        internal const string SP_KNM = " kN/m";
        internal const string SP_MM = " mm";
        internal const string SP_M = " m";
        internal const string SP_M2 = " m²";
        internal const string SP_KPA = " kPa";
        internal const string SP_KGM2 = " kg/m²";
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

        internal const string TRUNCATED_GIRDER_TRUSS = "Truncated girder truss";
        internal const string GIRDER_TRUSS = "Girder truss";


        internal const string SCREEN_STUD_UPPER = "ASTUDPOINTLOADUPPER";
        internal const string SCREEN_STUD_LOWER = "ASTUDPOINTLOADLOWER";
        internal const string SCREEN_POST_UPPER = "ASTUDPOSTUPPER";
        internal const string SCREEN_POST_LOWER  = "ASTUDPOSTLOWER";
        

        internal const string TRUSS_DIAGRAM_A = "ra_tgt1";
        internal const string TRUSS_DIAGRAM_B = "ra_tgt2";
        internal const string TRUSS_DIAGRAM_C = "ra_tgt3";
        internal const string TRUSS_DIAGRAM_D = "ra_tgt4";
        internal const string TRUSS_DIAGRAM_E = "ra_gt1";
        internal const string TRUSS_DIAGRAM_F = "ra_gt2";
        internal const string TRUSS_DIAGRAM_G = "ra_gt3";

        internal const string DIAGRAM_OTHER = "other";

        /// <summary>
        /// ConvertToHTMLParagraph joins its paragraphs with this value.
        /// </summary>
        internal static string CRLF = "\r\n";
        internal static char CR = '\n';
        internal static char LF = '\r';

    }
    internal static class calsavikCS_GlobalProcedures
    {
        /// <summary>
        /// Example: Proc "Calc", Title "Span", Text "3000" writes the line
        /// "solsaFen.Calc&lt;tab&gt;Span: 3000".
        /// </summary>
        internal static void AddToLog(string Proc, string Title, string Text)
        {
            if (designITLists.LOGWRITER != null)
            {
                designITLists.LOGWRITER.WriteLine("solsaFen." + Proc + "\t" + Title + ": " + Text);
            }
        }

        // Used in URL Data
        internal static string CompanyName(object objthis, calsavikEnumCountry Country)
        {
            return calsavikCS_GlobalProcedures.GetString(Country, objthis, "COMPANY_NAME");
        }
        // Used in URL Data
        internal static string TradingName(object objthis, calsavikEnumCountry Country)
        {
            return calsavikCS_GlobalProcedures.GetString(Country, objthis, "TRADING_NAME");
        }

	    /// <summary>
	    /// Takes the second underscore-separated part of the upper-cased file name after removing
	    /// ".XML". For example, "abc_di_1.xml" becomes "ABC_DI_1", which gives "DI". It returns
	    /// true when any Extensions key matches that part case-insensitively. A name with no
	    /// underscore throws inside the try and so returns false.
	    /// </summary>
	    internal static bool AllowCustomFileAccess(FileInfo file, string decryptedfile)
	    {
		    try
		    {
			    //Retrieve the file type part, e.g. xxxx_DI_xxx.xml   retrieves 'DI'
			    var type = file.Name.ToUpper().Replace(".XML", "").Split('_')[1];
				foreach (var partype in designITLists.CustomFileData.Extensions)
			    {
			        if (partype.Key.ToUpper() == type)
				    {
					    //we've matched the filetype
				        return true;
				    }
			    }

				// No match for parameters
				return false;
		    }
		    catch (Exception)
		    {
			    return false;
		    }
	    }


	    /// <summary>
	    /// Keeps only digits, '.' and '-', so "12.5 mm" gives "12.5". The result is not checked to
	    /// be a valid number: "1.2.3" stays as it is.
	    /// </summary>
	    internal static string RemoveNonNumberDigitsAndCharacters(string text)
        {
            return System.Text.RegularExpressions.Regex.Replace(text, @"[^0-9.-]", "");
            
        }

        /// <summary>
        /// Each comma-separated part that fails to parse is added as 0 rather than skipped, so
        /// "1,x,3" gives [1, 0, 3] and an empty string gives [0]. Parsing follows the current
        /// culture.
        /// </summary>
        internal static List<double> GetListFromString(string theString)
        {
            List<double> theDouble = new List<double>();
            double dbl;
            foreach (var str in theString.Split(new char[] { ',' }))
            
            {
                double.TryParse(str, out dbl);
                theDouble.Add(dbl);
            }
            return theDouble;
            
        }
        /// <summary>
        /// Returns the load combination as HTML text. Enum values not listed below return an empty
        /// string.
        /// </summary>
        internal static string GetReactionEquation(calsavikEnumReactionLoadCase Equation)
        {
            string PHI = calsavikCS_GlobalConstants.PSI;
            string Str = "";

            switch (Equation)
            {
                case calsavikEnumReactionLoadCase.DeadLoadOnly1:
                    Str = "1.35G";
                    break;
                case calsavikEnumReactionLoadCase.DeadAndLiveLoadFloor2:
                    Str = "1.2G + 1.5Q";
                    break;
                case calsavikEnumReactionLoadCase.DeadAndLiveLoadOther3:
                    Str = "1.2G + 1.5Q";
                    break;
                case calsavikEnumReactionLoadCase.DeadAndSnowLoad4:
                    Str = "1.2G + S<sub>u</sub> + " + PHI + "<sub>c</sub>Q";
                    break;
                case calsavikEnumReactionLoadCase.DeadAndWindDown5:
                    Str = "1.2G + W<sub>u</sub> + " + PHI + "<sub>c</sub>Q";
                    break;
                case calsavikEnumReactionLoadCase.WindOnly7:
                    Str = "W<sub>u</sub>";
                    break;
                case calsavikEnumReactionLoadCase.DeadAndWindUp6:
                    Str = "0.9G + W<sub>u</sub>";
                    break;

            }
            return Str;
        }

        /// <summary>
        /// Rejects a negative start. An overshoot past TotalLength of at most 1 is absorbed by
        /// shortening Length by 1; any larger overshoot throws. Example: total 3000, start 2000.5
        /// and length 1000 overshoot by 0.5, so 999 is returned. Start 2002 with the same length
        /// overshoots by 2 and throws.
        /// </summary>
        internal static int TestStartAndLength(int TotalLength, double StartPosition, int Length)
        {
            if (StartPosition < 0)
            {
                throw new calsavikCS_Exception("Start positions must be positive", "Load Positioning");
            }
            if (StartPosition + Length > TotalLength)
            {
                //Tolerance because the webpage compares start plus Length with Total Length using a tolerance 
                if (Math.Abs(StartPosition + Length - TotalLength) <= 1)
                {
                    Length = Length - 1;
                }
                else
                {
                    throw new calsavikCS_Exception("The start + length extends past the total length of the member", "Load Positioning");
                }
            }
            return Length;
        }

        /// <summary>
        /// Uses a fixed absolute tolerance of 1e-6, whatever the size of the values.
        /// </summary>
        internal static bool IsAlmostEqual(double val1, double val2)
        {
            if (Math.Abs(val1 - val2) < 0.000001)
                return true;
            return false;
        }

	    /// <summary>
	    /// The object only supplies the assembly that holds the resources. Unlike GetStringForAll,
	    /// a new ResourceManager is built on every call. An empty or null result falls back to the
	    /// shared resource, so the country sets only need entries that differ.
	    /// </summary>
	    internal static string GetString(calsavikEnumCountry Country, object objthis, string Id)
	    {
		    string STRINGS = "";
		    if (Country == calsavikEnumCountry.NewZealand)
		    {
			    STRINGS = "brileVik.Resources.StringsNZ";
		    }
		    else
		    {
			    STRINGS = "brileVik.Resources.Strings";
		    }

			var theString = new System.Resources.ResourceManager(STRINGS, objthis.GetType().GetTypeInfo().Assembly).GetString(Id);
		    if (theString == "" | theString == null)
		    {
			    theString = GetStringForAll(Id);
		    }

		    return theString;
	    }
        /// <summary>
        /// On first call this builds the shared resource manager from the assembly containing
        /// calsavikCS_Dummy and caches it for later calls.
        /// </summary>
        internal static string GetStringForAll(string Id)
        {
			if (designITLists.STRINGSFORALL == null)
			{
				calsavikCS_Dummy objthis = new calsavikCS_Dummy();

						designITLists.STRINGSFORALL = new System.Resources.ResourceManager("brileVik.Resources.StringsForAll", objthis.GetType().GetTypeInfo().Assembly);
			}

			return designITLists.STRINGSFORALL.GetString(Id);
		}

		/// <summary>
		/// A missing Id gives null from the lookup, and then Replace throws a
		/// NullReferenceException.
		/// </summary>
		internal static string GetStringForAll(string Id, string ReplaceText1)
		{
			return GetStringForAll(Id).Replace("%1", ReplaceText1);
		}
		/// <summary>
		/// Wraps the HTMLSTART design-certificate text as a single text element. HTMLEnd below
		/// supplies the matching closing fragment.
		/// </summary>
		internal static List<calsavikCS_DCElement> HTMLStart()
        {
            List<calsavikCS_DCElement> myElements = new List<calsavikCS_DCElement>();
            string mText = calsavikCS_GlobalProcedures.GetDCertString("HTMLSTART");
            myElements.Add( new solsaFen.Members.calsavikCS_DCElementText(mText));
            return myElements;
        }
        internal static List<calsavikCS_DCElement> HTMLEnd()
        {
            List<calsavikCS_DCElement> myElements = new List<calsavikCS_DCElement>();
            string mText = calsavikCS_GlobalProcedures.GetDCertString("HTMLEND");
            myElements.Add(new solsaFen.Members.calsavikCS_DCElementText(mText));
            return myElements;
        }

        /// <summary>
        /// Removes carriage returns and treats each line feed as a break between sections. A
        /// section starting with '&lt;' is kept as markup; any other section is wrapped in a
        /// &lt;p&gt;, with the optional class. Sections are joined with CRLF. Example:
        /// "A\r\n&lt;h1&gt;B&lt;/h1&gt;" with PClass "x" gives "&lt;p class=\"x\"&gt;A&lt;/p&gt;",
        /// CRLF, "&lt;h1&gt;B&lt;/h1&gt;". A '~' already present in inText also splits, because '~'
        /// is the internal separator.
        /// </summary>
        internal static string ConvertToHTMLParagraph(string inText, string PClass = "")
        {
            string inString = "";
            string[] Sections = inText.Replace("\r","").Replace("\n", "~").Split(new char[] { '~' });
            if (PClass != "")
            {
                PClass = " class=\"" + PClass + "\"";
            }

            foreach (var Section in Sections)
            {
                if (inString != "")
                {
                    // The first section always adds non-empty text, so every later section gets
                    // exactly one separator before it.
                    inString += "~";
                }

                if (Section.StartsWith("<"))
                {
                    inString += Section;
                }
                else
                {
                    inString += "<p" + PClass + ">" + Section + "</p>";
                }
            }
            return inString.Replace("~",calsavikCS_GlobalConstants.CRLF);
        }


        /// <summary>
        /// Inserts "_nz" before the first '.' of the last backslash-separated part of the name, so
        /// "img\\truss.a.png" becomes "img\\truss_nz.a.png". A name with no dot gets "_nz" at the
        /// end. Only backslashes split the path.
        /// </summary>
        internal static string ResolveImageName(calsavikEnumCountry Country, string ImageName)
        {
            char CHAR = (char)253;
            char SLASH = '\\';
            // Backslashes are swapped for char 253 first, and the split is then done on that char.
            string[] hNames = ImageName.Replace(SLASH, CHAR).Split(new char[] {CHAR});
            string FinalNamePart  = hNames[hNames.Length - 1];

            var start = FinalNamePart.Split(new char[] {'.'});

            string NZName = start[0] + "_nz" + FinalNamePart.Substring(start[0].Length);

            return ImageName.Substring(0, ImageName.Length - FinalNamePart.Length) + NZName; 


        }

        /// <summary>
        /// Looks up an embedded resource under the "brileVik.Resources." prefix.
        /// GetManifestResourceStream returns null when no resource has that name.
        /// </summary>
        internal static Stream GetResourceStream(object objthis, string strResource)
        {
            return objthis.GetType().GetTypeInfo().Assembly.GetManifestResourceStream("brileVik.Resources." + strResource);
        }

        internal static Stream GetClientResourceStream(object objthis, string strResource)
        {
            return objthis.GetType().GetTypeInfo().Assembly.GetManifestResourceStream("brileVik.Resources_Client." + strResource);
        }
        /// <summary>
        /// Maps 1 to "A", 2 to "B" and so on; 0 gives "@".
        /// </summary>
        internal static string GetAscChar(int num)
        {
            return ((char)(num + 64)).ToString();
        }
        /// <summary>
        /// Null and DateTime values are false. The listed numeric types and Boolean are true
        /// without parsing. Anything else is true only if its text parses as a double under the
        /// current culture.
        /// </summary>
        internal static Boolean IsNumeric(Object Expression)
        {
            if (Expression == null || Expression is DateTime)
                return false;

            if (Expression is Int16 || Expression is Int32 || Expression is Int64 || Expression is Decimal || Expression is Single || Expression is Double || Expression is Boolean)
                return true;

            try
            {
                if (Expression is string)
                    Double.Parse(Expression as string);
                else
                    Double.Parse(Expression.ToString());
                return true;
            }
            catch { } // just dismiss errors but return false
            return false;
        }
        internal static  string GetDCertString(string Id)
        {
            if (designITLists.STRINGSFORDCERT == null)
			{
				calsavikCS_Dummy objthis = new calsavikCS_Dummy();
				designITLists.STRINGSFORDCERT = new System.Resources.ResourceManager("brileVik.Resources.DesignCert", objthis.GetType().GetTypeInfo().Assembly);
            }

			return designITLists.STRINGSFORDCERT.GetString(Id);
        }
        /// <summary>
        /// Example: ("S", "300,400") gives "S(300) ,S(400) ", where every entry keeps a trailing
        /// space. With a second column, ("S", "300,400", "W", "90") gives "S(300) W(90),S(400)
        /// W(90)". The first list is the outer loop.
        /// </summary>
        internal static string CreateTableColumnHeaders(string coldesc1, string coldescval1, string coldesc2 = "", string coldescval2 = "")
        {
            //Loop through all available spacings
            string retStr = "";
            string[] ColVal1 = coldescval1.Split(new char[] { ',' });
            string[] ColVal2 = coldescval2.Split(new char[] { ',' });



            if (coldesc2 == "")
            {
                foreach (string variable in ColVal1)
                {
                    if (retStr != "")
                        retStr += ",";
                    retStr += coldesc1 + "(" + variable + ") ";
                }
            }
            else
            {
                foreach (string Val1 in ColVal1)
                {
                    foreach (string Val2 in ColVal2)
                    {
                        if (retStr != "")
                            retStr += ",";
                        retStr += coldesc1 + "(" + Val1 + ") " + coldesc2 + "(" + Val2 + ")";
                    }
                }

            }


            return retStr;


        }
        /// <summary>
        /// Sorts in place in ascending order by comparing each position with every later one. It
        /// swaps only when CompareTo returns exactly 1. Arrays of length 0 or 1 are left as they
        /// are.
        /// </summary>
        internal static void BubbleSort<T>(T[] array) where T : IComparable
        {
            for (Int32 i = 0; i <= array.Length - 2; i++)
            {
                for (Int32 j = i + 1; j <= array.Length - 1; j++)
                {
                    if (array[i].CompareTo(array[j]) == 1)
                    {
                        T temp = array[i];
                        array[i] = array[j];
                        array[j] = temp;
                    }
                }
            }
        }
        /// <summary>
        /// Makes the same swaps in array2 at the same indices, so paired values stay aligned.
        /// array2 must be at least as long as array.
        /// </summary>
        internal static void BubbleSort2Arrays<T>(T[] array, T[] array2) where T : IComparable
        {
            for (Int32 i = 0; i <= array.Length - 2; i++)
            {
                for (Int32 j = i + 1; j <= array.Length - 1; j++)
                {
                    if (array[i].CompareTo(array[j]) == 1)
                    {
                        T temp = array[i];
                        T tempadd = array2[i];
                        array[i] = array[j];
                        array2[i] = array2[j];
                        array[j] = temp;
                        array2[j] = tempadd;
                    }
                }
            }
        }

		/// <summary>
		/// Orders by the decimal values with &gt;, and moves each string together with its decimal.
		/// </summary>
		internal static void BubbleSortDblStr(ref decimal[] array, ref string[] array2)
		{
			for (Int32 i = 0; i <= array.Length - 2; i++)
			{
				for (Int32 j = i + 1; j <= array.Length - 1; j++)
				{
					if (array[i] > array[j])
					{
						decimal temp = array[i];
						string tempadd = array2[i];
						array[i] = array[j];
						array2[i] = array2[j];
						array[j] = temp;
						array2[j] = tempadd;
					}
				}
			}
		}
	}
}
