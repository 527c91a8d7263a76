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
    public class ErrorStrings {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorStrings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("com.bravarex.piwis.Ipc.Client.Resources.ErrorStrings", typeof(ErrorStrings).Assembly);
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
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0001: Could not read IPC configuration file ähnelt.
        /// </summary>
        public static string ERROR0001 {
            get {
                return ResourceManager.GetString("ERROR0001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0002: An error occured while sending a automatic start acknowlege ähnelt.
        /// </summary>
        public static string ERROR0002 {
            get {
                return ResourceManager.GetString("ERROR0002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0003: Invalid response to service request ähnelt.
        /// </summary>
        public static string ERROR0003 {
            get {
                return ResourceManager.GetString("ERROR0003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0004: An exception occured while receiving acknowledge: ähnelt.
        /// </summary>
        public static string ERROR0004 {
            get {
                return ResourceManager.GetString("ERROR0004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0005: Argument IPCApplication.Base64Cert is null. ähnelt.
        /// </summary>
        public static string ERROR0005 {
            get {
                return ResourceManager.GetString("ERROR0005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0006: It was not possible to convert the certificate of type &apos;{0}&apos; to a base64 string ähnelt.
        /// </summary>
        public static string ERROR0006 {
            get {
                return ResourceManager.GetString("ERROR0006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0007: Application with name &apos;{0}&apos; not found ähnelt.
        /// </summary>
        public static string ERROR0007 {
            get {
                return ResourceManager.GetString("ERROR0007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0008: Unable to retrieve pid of current process ähnelt.
        /// </summary>
        public static string ERROR0008 {
            get {
                return ResourceManager.GetString("ERROR0008", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0009: Unable to convert certificate to base64 string for sequrity reasons (error: 0x80092013) ähnelt.
        /// </summary>
        public static string ERROR0009 {
            get {
                return ResourceManager.GetString("ERROR0009", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0010: Could not run process: {0} ähnelt.
        /// </summary>
        public static string ERROR0010 {
            get {
                return ResourceManager.GetString("ERROR0010", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0011: Error in config for default connection ähnelt.
        /// </summary>
        public static string ERROR0011 {
            get {
                return ResourceManager.GetString("ERROR0011", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0012: Unable to load default connection: exception ähnelt.
        /// </summary>
        public static string ERROR0012 {
            get {
                return ResourceManager.GetString("ERROR0012", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0013: Could not start default connection: exception ähnelt.
        /// </summary>
        public static string ERROR0013 {
            get {
                return ResourceManager.GetString("ERROR0013", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0014: IPCClient: An error occured while beginning websocket request ähnelt.
        /// </summary>
        public static string ERROR0014 {
            get {
                return ResourceManager.GetString("ERROR0014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0015: IPCClient: An error occured while receiving websocket handshake: exception ähnelt.
        /// </summary>
        public static string ERROR0015 {
            get {
                return ResourceManager.GetString("ERROR0015", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0016: IPCClient: Unable to send websocket message: message ähnelt.
        /// </summary>
        public static string ERROR0016 {
            get {
                return ResourceManager.GetString("ERROR0016", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0017: Incompatible IPC Server version: {0}, {1} ähnelt.
        /// </summary>
        public static string ERROR0017 {
            get {
                return ResourceManager.GetString("ERROR0017", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0018: Exception occured while connecting to pipe: {0} ähnelt.
        /// </summary>
        public static string ERROR0018 {
            get {
                return ResourceManager.GetString("ERROR0018", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0019: Exception occured while starting incoming pipe worker ähnelt.
        /// </summary>
        public static string ERROR0019 {
            get {
                return ResourceManager.GetString("ERROR0019", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0020: Could not send message {0}. Exception: ähnelt.
        /// </summary>
        public static string ERROR0020 {
            get {
                return ResourceManager.GetString("ERROR0020", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0021: Could not receive message. Exception: ähnelt.
        /// </summary>
        public static string ERROR0021 {
            get {
                return ResourceManager.GetString("ERROR0021", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0022: Unknwon process id. Excepted: {0} was: {1} ähnelt.
        /// </summary>
        public static string ERROR0022 {
            get {
                return ResourceManager.GetString("ERROR0022", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0023: Exception while waiting for unzip event. Exception: ähnelt.
        /// </summary>
        public static string ERROR0023 {
            get {
                return ResourceManager.GetString("ERROR0023", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0024: Error modifying IPCConsole config file! ähnelt.
        /// </summary>
        public static string ERROR0024 {
            get {
                return ResourceManager.GetString("ERROR0024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0025: IPCClient: Acknowledge was supposed to be null, but was: {0} ähnelt.
        /// </summary>
        public static string ERROR0025 {
            get {
                return ResourceManager.GetString("ERROR0025", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0026: IPCClient: An error occured while parsing ipc message ähnelt.
        /// </summary>
        public static string ERROR0026 {
            get {
                return ResourceManager.GetString("ERROR0026", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0027: It was not possible to decode the certificate of type &apos;{0}&apos; from base64 to byte array ähnelt.
        /// </summary>
        public static string ERROR0027 {
            get {
                return ResourceManager.GetString("ERROR0027", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0028: It was not possible to convert the certificate of type &apos;{0}&apos; from byte array to &apos;X509Certificate2&apos; to a base64 string ähnelt.
        /// </summary>
        public static string ERROR0028 {
            get {
                return ResourceManager.GetString("ERROR0028", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0029: IPCClient: An error occured while connecting ähnelt.
        /// </summary>
        public static string ERROR0029 {
            get {
                return ResourceManager.GetString("ERROR0029", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0030: IPCClient: An error occured while receiving websocket message ähnelt.
        /// </summary>
        public static string ERROR0030 {
            get {
                return ResourceManager.GetString("ERROR0030", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0031: Fehler beim Verarbeiten der Nachricht ähnelt.
        /// </summary>
        public static string ERROR0031 {
            get {
                return ResourceManager.GetString("ERROR0031", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0032: Fehler beim Ermitteln des Ports aus der WS-Server URL ähnelt.
        /// </summary>
        public static string ERROR0032 {
            get {
                return ResourceManager.GetString("ERROR0032", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0033: The port {0} is not available ähnelt.
        /// </summary>
        public static string ERROR0033 {
            get {
                return ResourceManager.GetString("ERROR0033", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0034: An error occured while try to start  the Websocket server ähnelt.
        /// </summary>
        public static string ERROR0034 {
            get {
                return ResourceManager.GetString("ERROR0034", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0035: no acknowledge received, IPCServer not running? ähnelt.
        /// </summary>
        public static string ERROR0035 {
            get {
                return ResourceManager.GetString("ERROR0035", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0036: Es wurde kein Wembedded System als Standardsystem konfiguriert ähnelt.
        /// </summary>
        public static string ERROR0036 {
            get {
                return ResourceManager.GetString("ERROR0036", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0037: Exception while waiting for unzip event: ähnelt.
        /// </summary>
        public static string ERROR0037 {
            get {
                return ResourceManager.GetString("ERROR0037", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0038: Unable to start new process &apos;{0}&apos; because of exception: {1} ähnelt.
        /// </summary>
        public static string ERROR0038 {
            get {
                return ResourceManager.GetString("ERROR0038", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ERROR0039: IPCClient: An error occured while sending acknowledge. Exception: ähnelt.
        /// </summary>
        public static string ERROR0039 {
            get {
                return ResourceManager.GetString("ERROR0039", resourceCulture);
            }
        }
    }
}
