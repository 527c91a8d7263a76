namespace com.bravarex.piwis.Ipc.Client.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert.
    // mithilfe eines Tools wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DebugStrings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DebugStrings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.bravarex.piwis.Ipc.Client.Resources.DebugStrings", typeof(DebugStrings).Assembly);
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
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Debug: Websocket connection open ähnelt.
        /// </summary>
        public static string DEBUG0001 {
            get {
                return ResourceManager.GetString("DEBUG0001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0002: Websocket closing connection ähnelt.
        /// </summary>
        public static string DEBUG0002 {
            get {
                return ResourceManager.GetString("DEBUG0002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0003: IPCServer: closing Websocket - connection problems ähnelt.
        /// </summary>
        public static string DEBUG0003 {
            get {
                return ResourceManager.GetString("DEBUG0003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0004: Websocket reconnected ähnelt.
        /// </summary>
        public static string DEBUG0004 {
            get {
                return ResourceManager.GetString("DEBUG0004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0005: Websocket message received: ähnelt.
        /// </summary>
        public static string DEBUG0005 {
            get {
                return ResourceManager.GetString("DEBUG0005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0006: Message sent: {0}. Status: {1} ähnelt.
        /// </summary>
        public static string DEBUG0006 {
            get {
                return ResourceManager.GetString("DEBUG0006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0007: Websocket byte array received ähnelt.
        /// </summary>
        public static string DEBUG0007 {
            get {
                return ResourceManager.GetString("DEBUG0007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0008: Websocket byte array sent: {0} ähnelt.
        /// </summary>
        public static string DEBUG0008 {
            get {
                return ResourceManager.GetString("DEBUG0008", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DEBUG0009: Incoming message: {0} ähnelt.
        /// </summary>
        public static string DEBUG0009 {
            get {
                return ResourceManager.GetString("DEBUG0009", resourceCulture);
            }
        }
    }
}
