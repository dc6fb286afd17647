namespace pelveNo.Resources {
    using System.Reflection;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class StringsForAll {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringsForAll() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("pelveNo.Resources.StringsForAll", typeof(StringsForAll).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string BCATRAININGAPIDEV {
            get {
                return ResourceManager.GetString("BCATRAININGAPIDEV", resourceCulture);
            }
        }
        
        internal static string BCATRAININGAPILIVE {
            get {
                return ResourceManager.GetString("BCATRAININGAPILIVE", resourceCulture);
            }
        }
        
        internal static string BCATRAININGURLDEV {
            get {
                return ResourceManager.GetString("BCATRAININGURLDEV", resourceCulture);
            }
        }
        
        internal static string BCATRAININGURLLIVE {
            get {
                return ResourceManager.GetString("BCATRAININGURLLIVE", resourceCulture);
            }
        }

        internal static string CHHLOGOIMAGE {
            get {
                return ResourceManager.GetString("CHHLOGOIMAGE", resourceCulture);
            }
        }
        
        internal static string DECKLIVELOAD {
            get {
                return ResourceManager.GetString("DECKLIVELOAD", resourceCulture);
            }
        }
        
        internal static string DITLOGOIMAGE {
            get {
                return ResourceManager.GetString("DITLOGOIMAGE", resourceCulture);
            }
        }
        
        internal static string EQU_RLW {
            get {
                return ResourceManager.GetString("EQU_RLW", resourceCulture);
            }
        }
        
        internal static string EQU_SHEET {
            get {
                return ResourceManager.GetString("EQU_SHEET", resourceCulture);
            }
        }
        
        internal static string EQU_TILE {
            get {
                return ResourceManager.GetString("EQU_TILE", resourceCulture);
            }
        }
        
        internal static string GLPRECAMBER {
            get {
                return ResourceManager.GetString("GLPRECAMBER", resourceCulture);
            }
        }
        
        internal static string LICENCE {
            get {
                return ResourceManager.GetString("LICENCE", resourceCulture);
            }
        }
        
        internal static string OHHORIZBIRD {
            get {
                return ResourceManager.GetString("OHHORIZBIRD", resourceCulture);
            }
        }
        
        internal static string OHHORIZPLATE {
            get {
                return ResourceManager.GetString("OHHORIZPLATE", resourceCulture);
            }
        }
        
        internal static string OHNESTED {
            get {
                return ResourceManager.GetString("OHNESTED", resourceCulture);
            }
        }
        
        internal static string OHSLOPINGBIRD {
            get {
                return ResourceManager.GetString("OHSLOPINGBIRD", resourceCulture);
            }
        }
        
        internal static string OHSLOPINGPLATE {
            get {
                return ResourceManager.GetString("OHSLOPINGPLATE", resourceCulture);
            }
        }
        
        internal static string TTBEARERS {
            get {
                return ResourceManager.GetString("TTBEARERS", resourceCulture);
            }
        }
        
        internal static string TTFLOORFRAMING {
            get {
                return ResourceManager.GetString("TTFLOORFRAMING", resourceCulture);
            }
        }
        
        internal static string TTJOISTS {
            get {
                return ResourceManager.GetString("TTJOISTS", resourceCulture);
            }
        }
        
        internal static string TTROOFFRAMING {
            get {
                return ResourceManager.GetString("TTROOFFRAMING", resourceCulture);
            }
        }
        
        internal static string TTWALLFRAMING {
            get {
                return ResourceManager.GetString("TTWALLFRAMING", resourceCulture);
            }
        }
        
        internal static string WATERPROOFDECK {
            get {
                return ResourceManager.GetString("WATERPROOFDECK", resourceCulture);
            }
        }
    }
}
