namespace com.bravarex.piwis.Common.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class InfoStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal InfoStrings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.bravarex.piwis.Common.Resources.InfoStrings", typeof(InfoStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string INFO0001 {
            get {
                return ResourceManager.GetString("INFO0001", resourceCulture);
            }
        }
        
        public static string INFO0002 {
            get {
                return ResourceManager.GetString("INFO0002", resourceCulture);
            }
        }
        
        public static string INFO0003 {
            get {
                return ResourceManager.GetString("INFO0003", resourceCulture);
            }
        }
        
        public static string INFO0004 {
            get {
                return ResourceManager.GetString("INFO0004", resourceCulture);
            }
        }
        
        public static string INFO0005 {
            get {
                return ResourceManager.GetString("INFO0005", resourceCulture);
            }
        }
        
        public static string INFO0006 {
            get {
                return ResourceManager.GetString("INFO0006", resourceCulture);
            }
        }
        
        public static string INFO0007 {
            get {
                return ResourceManager.GetString("INFO0007", resourceCulture);
            }
        }
        
        public static string INFO0008 {
            get {
                return ResourceManager.GetString("INFO0008", resourceCulture);
            }
        }
        
        public static string INFO0009 {
            get {
                return ResourceManager.GetString("INFO0009", resourceCulture);
            }
        }
        
        public static string INFO0010 {
            get {
                return ResourceManager.GetString("INFO0010", resourceCulture);
            }
        }
        
        public static string INFO0011 {
            get {
                return ResourceManager.GetString("INFO0011", resourceCulture);
            }
        }
        
        public static string INFO0012 {
            get {
                return ResourceManager.GetString("INFO0012", resourceCulture);
            }
        }
        
        public static string INFO0013 {
            get {
                return ResourceManager.GetString("INFO0013", resourceCulture);
            }
        }
        
        public static string INFO0014 {
            get {
                return ResourceManager.GetString("INFO0014", resourceCulture);
            }
        }
        
        public static string INFO0015 {
            get {
                return ResourceManager.GetString("INFO0015", resourceCulture);
            }
        }
        
        public static string INFO0016 {
            get {
                return ResourceManager.GetString("INFO0016", resourceCulture);
            }
        }
        
        public static string INFO0017 {
            get {
                return ResourceManager.GetString("INFO0017", resourceCulture);
            }
        }
        
        public static string INFO0018 {
            get {
                return ResourceManager.GetString("INFO0018", resourceCulture);
            }
        }
        
        public static string INFO0019 {
            get {
                return ResourceManager.GetString("INFO0019", resourceCulture);
            }
        }
        
        public static string INFO0020 {
            get {
                return ResourceManager.GetString("INFO0020", resourceCulture);
            }
        }
        
        public static string INFO0021 {
            get {
                return ResourceManager.GetString("INFO0021", resourceCulture);
            }
        }
        
        public static string INFO0022 {
            get {
                return ResourceManager.GetString("INFO0022", resourceCulture);
            }
        }
        
        public static string INFO0023 {
            get {
                return ResourceManager.GetString("INFO0023", resourceCulture);
            }
        }
        
        public static string INFO0024 {
            get {
                return ResourceManager.GetString("INFO0024", resourceCulture);
            }
        }
        
        public static string INFO0025 {
            get {
                return ResourceManager.GetString("INFO0025", resourceCulture);
            }
        }
        
        public static string INFO0026 {
            get {
                return ResourceManager.GetString("INFO0026", resourceCulture);
            }
        }
        
        public static string INFO0027 {
            get {
                return ResourceManager.GetString("INFO0027", resourceCulture);
            }
        }
        
        public static string INFO0028 {
            get {
                return ResourceManager.GetString("INFO0028", resourceCulture);
            }
        }
        
        public static string INFO0029 {
            get {
                return ResourceManager.GetString("INFO0029", resourceCulture);
            }
        }
        
        public static string INFO0030 {
            get {
                return ResourceManager.GetString("INFO0030", resourceCulture);
            }
        }
        
        public static string INFO0031 {
            get {
                return ResourceManager.GetString("INFO0031", resourceCulture);
            }
        }
        
        public static string INFO0032 {
            get {
                return ResourceManager.GetString("INFO0032", resourceCulture);
            }
        }
        
        public static string INFO0033 {
            get {
                return ResourceManager.GetString("INFO0033", resourceCulture);
            }
        }
        
        public static string INFO0034 {
            get {
                return ResourceManager.GetString("INFO0034", resourceCulture);
            }
        }
        
        public static string INFO0035 {
            get {
                return ResourceManager.GetString("INFO0035", resourceCulture);
            }
        }
        
        public static string INFO0036 {
            get {
                return ResourceManager.GetString("INFO0036", resourceCulture);
            }
        }
        
        public static string INFO0037 {
            get {
                return ResourceManager.GetString("INFO0037", resourceCulture);
            }
        }
        
        public static string INFO0038 {
            get {
                return ResourceManager.GetString("INFO0038", resourceCulture);
            }
        }
        
        public static string INFO0039 {
            get {
                return ResourceManager.GetString("INFO0039", resourceCulture);
            }
        }
    }
}
