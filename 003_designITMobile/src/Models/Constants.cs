// Models/Constants.cs
namespace designIT_Mobile.Models
{
    /// <summary>
    /// Shared text for the app: display labels, file and folder names, format strings and unit
    /// suffixes. The const members are fixed at compile time, while the static string fields can be
    /// reassigned at runtime.
    /// </summary>
    public static class Constants
    {
        // Copyright
        public const string Copyright = "Copyright (C) YYYY LorlaZo LVL Ltd";
        /// <summary>
        /// Custom date format giving a two-digit day, the full month name and a four-digit year.
        /// </summary>
        internal const string FORMAT_DATE = "dd MMMM yyyy";
        /// <summary>
        /// Custom numeric formats with a literal unit after the number, so 12 formats as "12 m"
        /// here and as "12 mm" with FORMAT_mm.
        /// </summary>
        internal const string FORMAT_m = "# m";
        internal const string FORMAT_mm = "# mm";
        // ## Numeric formats
        internal const string FORMAT_RATIO = "##0.00";
        /// <summary>
        /// "####0" rounds to a whole number, and each nDP format always shows n decimals, so 7 with
        /// FORMAT_1DP gives "7.0" and 3.14159 with FORMAT_2DP gives "3.14".
        /// </summary>
        internal const string FORMAT_INTEGER = "####0";
        internal const string FORMAT_1DP = "####0.0";
        internal const string FORMAT_2DP = "####0.00";
        internal const string FORMAT_3DP = "####0.000";
        internal const string FORMAT_4DP = "####0.0000";
        /// <summary>
        /// Superscript two, the same character used inside KGM2, SP_M2 and SP_KGM2.
        /// </summary>
        internal const char SQUARED = '²';
        internal const string KGM2 = "kg/m²";
        /// <summary>
        /// The SP_ values begin with a space so they can follow a formatted number directly, e.g.
        /// "2.4" + SP_M gives "2.4 m"; KGM2 has no leading space.
        /// </summary>
        internal const string SP_KNM = " kN/m";
        internal const string SP_MM = " mm";
        internal const string SP_M = " m";
        internal const string SP_M2 = " m²";
        internal const string SP_KPA = " kPa";
        internal const string SP_KGM2 = " kg/m²";

        /// <summary>
        /// Ends with a space, so appending a number reads "Untitled Project 2".
        /// </summary>
        public const string Untitled_Project = "Untitled Project ";
        public const string Download_this_PDF_only = "Download and View this PDF";
        public const string Download_this_video_only = "Download and View this Animation";
        public const string Goto_the_Download_Centre = "Go to 'Download centre'";
        public const string View_from_the_web = "View from the web";
        /// <summary>
        /// From here on the members are static fields, not const, so readers see whatever value
        /// they hold at runtime.
        /// </summary>
        public static string The_Project_File = "The project file (.dit)";
        public static string The_Design_Certificate = "Design Certificate PDF";

        // Download Folder name
        public static string DOWNLOADS_FOLDER = "Downloads";

        // PDF Temp file name for mac
        public static string pdftemp = "pdftemp.pdf";

        // Version Number
        public static string VersionNumber = "2.0";

        // Application Title
        public static string designIT_Title = "designIT for Houses";
        public static string designITPhone_Title = "designIT sITe";


        // Dro0pins
        public static string Add_member = " Add member ";
        public static string Specifier = "Specifier";
        public static string Members = "Members";
        public static string Project = "Project";

        // Buttons
        public static string Back = "Back";

        //
        // Atoms
        //

        // Title bar
        public static string OPEN_PROJECT = "MANAGE PROJECTS";
        public static string WEB_HOLE_CALCULATOR = "JOIST & HOLE CALCULATOR";

        public static string NEW_PROJECT = "NEW PROJECT";
        public static string Cancel = "Cancel";

        public static string Save_Project = "Save";
        public static string SaveAs_Project = "Save as";
        public static string Close_Project = "Close";

        public static string View_Certificate = "Certificate";

        // Menu options
        public static string INSTALLATION_DETAILS = "INSTALLATION DETAILS";
        public static string CALCULATORS = "CALCULATORS";
        public static string WEB_LINKS = "WEB LINKS";
        public static string PREFERENCES = "PREFERENCES";
        public static string ABOUT = "ABOUT";

        // Member Details
        public static string hyJOIST_Floor_Details = "hyJOIST Floor Details";
        public static string hyJOIST_Rafter_Details = "hyJOIST Rafter Details";
        public static string hySPAN_Details = "hySPAN Details";

        /// <summary>
        /// Plain folder names with no path separators.
        /// </summary>
        public static string TEMPDATA_FOLDER = "tempdata";
        public static string CONTENT_FOLDER = "Content";

        // Filename suffix
        public static string FILENAME_SUFFIX = ".dit";
        /// <summary>
        /// Both suffixes include the leading dot, so they append straight onto a base file name.
        /// </summary>
        public static string MAC_FILENAME_SUFFIX = ".designitcertificate";

        // Member Types
        public static string HYJOIST_FLOOR = "hyJOIST Floor";
        public static string HYJOIST_RAFTERS = "hyJOIST Rafters";
        public static string SOLID_LVL = "Solid LVL";

        // Links
        public static string VIEW_BY_ID = "View by ID";
        public static string VIEW_BY_GROUP = "View by group";

        public static string Health_And_Safety = "Health and Safety";

        public static string Add_Member_NewProject = "Create a new project and add this member";
        public static string Add_Member_CurrentProject = "Add to current project";
        public static string EnterAValue = "Enter another value";
    }
}
