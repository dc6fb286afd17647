namespace pelveNo.Resources {
    using System.Reflection;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("pelveNo.Resources.Strings", typeof(Strings).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string APPSTOREURL {
            get {
                return ResourceManager.GetString("APPSTOREURL", resourceCulture);
            }
        }
        
        public static string CANTFORBALCONIESPDF {
            get {
                return ResourceManager.GetString("CANTFORBALCONIESPDF", resourceCulture);
            }
        }
        
        public static string CHHWEB {
            get {
                return ResourceManager.GetString("CHHWEB", resourceCulture);
            }
        }
        
        public static string COMPANYNAME {
            get {
                return ResourceManager.GetString("COMPANYNAME", resourceCulture);
            }
        }
        
        public static string DEFAULTHYJOIST {
            get {
                return ResourceManager.GetString("DEFAULTHYJOIST", resourceCulture);
            }
        }
        
        public static string FUTUREBUILDLVL {
            get {
                return ResourceManager.GetString("FUTUREBUILDLVL", resourceCulture);
            }
        }
        
        public static string FUTUREBUILDSOLIDLVL {
            get {
                return ResourceManager.GetString("FUTUREBUILDSOLIDLVL", resourceCulture);
            }
        }
        
        public static string HYJOISTLIST {
            get {
                return ResourceManager.GetString("HYJOISTLIST", resourceCulture);
            }
        }
        
        public static string JOISTHANGERSPDF {
            get {
                return ResourceManager.GetString("JOISTHANGERSPDF", resourceCulture);
            }
        }
        
        public static string JOISTLBWPROD {
            get {
                return ResourceManager.GetString("JOISTLBWPROD", resourceCulture);
            }
        }
        
        public static string JOISTPROD {
            get {
                return ResourceManager.GetString("JOISTPROD", resourceCulture);
            }
        }
        
        public static string MEDIUMROOF {
            get {
                return ResourceManager.GetString("MEDIUMROOF", resourceCulture);
            }
        }
        
        public static string MEDIUMROOFCEILING {
            get {
                return ResourceManager.GetString("MEDIUMROOFCEILING", resourceCulture);
            }
        }
        
        public static string OPT_ROOF_MASS_ALL {
            get {
                return ResourceManager.GetString("OPT_ROOF_MASS_ALL", resourceCulture);
            }
        }
        
        public static string OPT_ROOF_MASS_CEILING {
            get {
                return ResourceManager.GetString("OPT_ROOF_MASS_CEILING", resourceCulture);
            }
        }
        
        public static string OPT_ROOF_MASS_NO_CEILING {
            get {
                return ResourceManager.GetString("OPT_ROOF_MASS_NO_CEILING", resourceCulture);
            }
        }
        
        public static string POSTS {
            get {
                return ResourceManager.GetString("POSTS", resourceCulture);
            }
        }
        
        public static string PRODUCTS1 {
            get {
                return ResourceManager.GetString("PRODUCTS1", resourceCulture);
            }
        }
        
        public static string PRODUCTS10 {
            get {
                return ResourceManager.GetString("PRODUCTS10", resourceCulture);
            }
        }
        
        public static string PRODUCTS11 {
            get {
                return ResourceManager.GetString("PRODUCTS11", resourceCulture);
            }
        }
        
        public static string PRODUCTS12 {
            get {
                return ResourceManager.GetString("PRODUCTS12", resourceCulture);
            }
        }
        
        public static string PRODUCTS13 {
            get {
                return ResourceManager.GetString("PRODUCTS13", resourceCulture);
            }
        }
        
        public static string PRODUCTS2 {
            get {
                return ResourceManager.GetString("PRODUCTS2", resourceCulture);
            }
        }
        
        public static string PRODUCTS3 {
            get {
                return ResourceManager.GetString("PRODUCTS3", resourceCulture);
            }
        }
        
        public static string PRODUCTS4 {
            get {
                return ResourceManager.GetString("PRODUCTS4", resourceCulture);
            }
        }
        
        public static string PRODUCTS5 {
            get {
                return ResourceManager.GetString("PRODUCTS5", resourceCulture);
            }
        }
        
        public static string PRODUCTS6 {
            get {
                return ResourceManager.GetString("PRODUCTS6", resourceCulture);
            }
        }
        
        public static string PRODUCTS7 {
            get {
                return ResourceManager.GetString("PRODUCTS7", resourceCulture);
            }
        }
        
        public static string PRODUCTS8 {
            get {
                return ResourceManager.GetString("PRODUCTS8", resourceCulture);
            }
        }
        
        public static string PRODUCTS9 {
            get {
                return ResourceManager.GetString("PRODUCTS9", resourceCulture);
            }
        }
        
        public static string PRODUCTSFJ {
            get {
                return ResourceManager.GetString("PRODUCTSFJ", resourceCulture);
            }
        }
        
        public static string PRODUCTSJAMBDEFAULT {
            get {
                return ResourceManager.GetString("PRODUCTSJAMBDEFAULT", resourceCulture);
            }
        }
        
        public static string PRODUCTSSTUD {
            get {
                return ResourceManager.GetString("PRODUCTSSTUD", resourceCulture);
            }
        }
        
        public static string PRODUCTSTUDDEFAULT {
            get {
                return ResourceManager.GetString("PRODUCTSTUDDEFAULT", resourceCulture);
            }
        }
        
        public static string ROOFPITCH {
            get {
                return ResourceManager.GetString("ROOFPITCH", resourceCulture);
            }
        }
        
        public static string SHEETROOF {
            get {
                return ResourceManager.GetString("SHEETROOF", resourceCulture);
            }
        }
        
        public static string SHEETROOFCEILING {
            get {
                return ResourceManager.GetString("SHEETROOFCEILING", resourceCulture);
            }
        }
        
        public static string SNOWDESC {
            get {
                return ResourceManager.GetString("SNOWDESC", resourceCulture);
            }
        }
        
        public static string STRUCTCERT {
            get {
                return ResourceManager.GetString("STRUCTCERT", resourceCulture);
            }
        }
        
        public static string STRUCTCERTTEXT {
            get {
                return ResourceManager.GetString("STRUCTCERTTEXT", resourceCulture);
            }
        }
        
        public static string STUDHEIGHT {
            get {
                return ResourceManager.GetString("STUDHEIGHT", resourceCulture);
            }
        }
        
        public static string TECH_ADDRESS {
            get {
                return ResourceManager.GetString("TECH_ADDRESS", resourceCulture);
            }
        }
        
        public static string TECH_EMAIL {
            get {
                return ResourceManager.GetString("TECH_EMAIL", resourceCulture);
            }
        }
        
        public static string TECH_FREECALL {
            get {
                return ResourceManager.GetString("TECH_FREECALL", resourceCulture);
            }
        }
        
        public static string TECH_PHONE {
            get {
                return ResourceManager.GetString("TECH_PHONE", resourceCulture);
            }
        }
        
        public static string TECH_WEB {
            get {
                return ResourceManager.GetString("TECH_WEB", resourceCulture);
            }
        }
        
        public static string TECHVERSIONINFO {
            get {
                return ResourceManager.GetString("TECHVERSIONINFO", resourceCulture);
            }
        }
        
        public static string TILEROOF {
            get {
                return ResourceManager.GetString("TILEROOF", resourceCulture);
            }
        }
        
        public static string TILEROOFCEILING {
            get {
                return ResourceManager.GetString("TILEROOFCEILING", resourceCulture);
            }
        }
        
        public static string TRANSFEROFWINDPDF {
            get {
                return ResourceManager.GetString("TRANSFEROFWINDPDF", resourceCulture);
            }
        }
        
        public static string TRUSSSPDEFAULT {
            get {
                return ResourceManager.GetString("TRUSSSPDEFAULT", resourceCulture);
            }
        }
        
        public static string WALLLOAD {
            get {
                return ResourceManager.GetString("WALLLOAD", resourceCulture);
            }
        }
        
        public static string WALLTHICKS {
            get {
                return ResourceManager.GetString("WALLTHICKS", resourceCulture);
            }
        }
        
        public static string WINDDESC {
            get {
                return ResourceManager.GetString("WINDDESC", resourceCulture);
            }
        }
    }
}
