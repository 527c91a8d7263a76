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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.bravarex.piwis.Ipc.Client.Resources.InfoStrings", typeof(InfoStrings).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0001: The default generic client was created. It can be accessed via IPCClientMethods.IPCClientGenericInstance ähnelt.
        /// </summary>
        public static string INFO0001 {
            get {
                return ResourceManager.GetString("INFO0001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0002: The custom client was created ähnelt.
        /// </summary>
        public static string INFO0002 {
            get {
                return ResourceManager.GetString("INFO0002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0003: New connection opened ähnelt.
        /// </summary>
        public static string INFO0003 {
            get {
                return ResourceManager.GetString("INFO0003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0004: Connection closed ähnelt.
        /// </summary>
        public static string INFO0004 {
            get {
                return ResourceManager.GetString("INFO0004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0005: Opening websocket ähnelt.
        /// </summary>
        public static string INFO0005 {
            get {
                return ResourceManager.GetString("INFO0005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0006: Creating websocket client with url: {0} ähnelt.
        /// </summary>
        public static string INFO0006 {
            get {
                return ResourceManager.GetString("INFO0006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0007: Websocket: Received message from service: {0} ähnelt.
        /// </summary>
        public static string INFO0007 {
            get {
                return ResourceManager.GetString("INFO0007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0008: The connection was closed by the peer: {0} ähnelt.
        /// </summary>
        public static string INFO0008 {
            get {
                return ResourceManager.GetString("INFO0008", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0009: Error sending message ähnelt.
        /// </summary>
        public static string INFO0009 {
            get {
                return ResourceManager.GetString("INFO0009", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0010: Opening websocket again ähnelt.
        /// </summary>
        public static string INFO0010 {
            get {
                return ResourceManager.GetString("INFO0010", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0011: (WS Thread) Websocket status changed from: {0} to: ähnelt.
        /// </summary>
        public static string INFO0011 {
            get {
                return ResourceManager.GetString("INFO0011", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0024: Trying to kill running IPC server process(es) ähnelt.
        /// </summary>
        public static string INFO0024 {
            get {
                return ResourceManager.GetString("INFO0024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INFO0025: Restarting the IPC server ähnelt.
        /// </summary>
        public static string INFO0025 {
            get {
                return ResourceManager.GetString("INFO0025", resourceCulture);
            }
        }
    }
}
