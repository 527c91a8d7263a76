/*
 * Client for the host tester that applications use to start sibling applications, read tester and
 * interface status, show messages and exchange language, logging, login and cookie events. The
 * constructor decides once whether a tester is present, and every public method branches on that
 * flag. On the tester it sends a typed message through the Dispatcher or calls one of its
 * synchronous getters. Otherwise it reads this assembly's appSettings, starts local executables,
 * returns fixed values or only logs. Incoming Dispatcher messages and FrmDevMode changes both end
 * in the Notify methods, which fan out to the listeners registered through the Add methods.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using com.bravarex.piwis.Ipc.Client.Custom;
using com.bravarex.piwis.Ipc.Client.Util;
using com.bravarex.piwis.Ipc.Client.NamedPipe;
using com.bravarex.piwis.Ipc.Client.Logging;
using com.bravarex.piwis.Ipc.Client.Resources;
#endregion

namespace com.bravarex.piwis.Ipc.Client
{
    /// <summary>
    /// Diese Klasse stellt einen IPCClient bereit.
    /// Der wird vom IPC Basis-Framework der PIWIS2-Applikationen verwendet um Applikationen untereinander zu steuern
    /// </summary>
    public class IPCClientImpl : IPCClient, IPCBaseClient, IDisposable
    {
        /// <summary>
        /// Einzigste Instanz des Dispatchers
        /// </summary>
        private NamedPipe.Dispatcher _dispatcher;

        /// <summary>
        /// Markers inside the URL templates from ConfigurationsPath. BuildOpenBrowserUrl replaces
        /// each occurrence with the caller's value, verbatim and without encoding.
        /// </summary>
        private const string VinPlaceholder = "{vin}";
        private const string LanguagePlaceholder = "{language}";
        private const string AktionsNrPlaceholder = "{aktionsNr}";
        /// <summary>
        /// XML file holding the ConfigItem entries that the BuildOpenBrowserUrl overloads read. It
        /// is read on every URL build, in both tester and developer mode.
        /// </summary>
        private const string ConfigurationsPath = @"C:\PiwisApps\Conf\configurations.xml";

        /// <summary>
        /// Prüft ob die Instanz verworfen wurde
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Liste der registrierten Listener für den Sprachenkanal
        /// </summary>
        private readonly List<IPCLanguageListener> _languageListeners = new List<IPCLanguageListener>();

        /// <summary>
        /// Liste der registrierten Listener für den Protokollierungskanal
        /// </summary>
        private readonly List<IPCLoggingListener> _loggingListeners = new List<IPCLoggingListener>();

        /// <summary>
        /// Liste der registrierten Listener für den Applikationskanal
        /// </summary>
        private readonly List<IPCApplicationListener> _applicationListeners = new List<IPCApplicationListener>();

        /// <summary>
        /// Liste der registrierten Listener für den Benutzersitzungskanal
        /// </summary>
        private readonly List<IPCUserSessionListener> _userSessionListeners = new List<IPCUserSessionListener>();

        /// <summary>
        /// Liste der registrierten Listener für den MDA Cookie-Kanal
        /// </summary>
        private readonly List<IPCMDACookieListener> _mdaCookieListeners = new List<IPCMDACookieListener>();

        /// <summary>
        /// Applikation, von dem aus der IPCClient aufgerufen wird
        /// </summary>
        private readonly EnumApplication _app;
      
        /// <summary>
        /// Liefert True falls der DEV-Mode aktiviert ist ansonsten False
        /// </summary>
        private readonly bool _devMode;

        /// <summary>
        /// Sprache, die beim einem Sprachenwechsel im DEV-Mode zwischengespeichert wird
        /// </summary>
        private string _devModeLanguage = string.Empty;

        #region Ctor
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="app">Applikation, von dem aus der IPCClient aufgerufen wird</param>
        public IPCClientImpl(EnumApplication app)
        {
          // Stored before InitDispatcher runs, because that method passes it on to the Dispatcher.
          _app = app;

          // Prüfen ob der Tester oder das Entwicklungssystem verwendet wird
          if (string.IsNullOrEmpty(PiwisRegistry.System))
          {
            // System ist Entwicklungssystem
            _devMode = true;
            // Reached when PiwisRegistry.System is null or empty. Because _devMode is readonly,
            // this choice holds for the instance's whole lifetime.
            Logger.LogInfo(InfoStrings.INFO0001);

            // FrmDevMode bereitstellen
            FrmDevMode frmDev = new FrmDevMode();
            // Handlers are attached before Show so that no user change is lost. Show is non-modal,
            // so the constructor returns while the window stays open.
            frmDev.OnLanguageChanged += frmDev_OnLanguageChanged;
            frmDev.OnLoggingChanged += frmDev_OnLoggingChanged;
            frmDev.Show();
          }
          else
          {
            // System ist Tester
            _devMode = false;
            // On the tester no window is shown, and every request goes through the dispatcher.
            Logger.LogInfo(InfoStrings.INFO0002);
          }

          // Runs in both modes, so _dispatcher exists in developer mode too, which Dispose relies
          // on. If no process id can be found, InitDispatcher throws IPCException and construction
          // fails.
          this.InitDispatcher();
        }
        #endregion

        #region Interfacemethoden

        #region AddListener
        /// <summary>
        /// Fügt dem IPCClient einen Listener für den Sprachenkanal hinzu
        /// </summary>
        /// <param name="listener">Listener</param>
        public void AddLanguageListener(IPCLanguageListener listener)
        {
            // Duplicates are not checked, so a listener added twice is notified twice per event.
            // This class offers no way to remove a listener again.
            _languageListeners.Add(listener);

            Logger.LogInfo(InfoStrings.INFO0004, "Language");
        }

        /// <summary>
        /// Fügt dem IPCClient einen Listener für den Protokollierungskanal hinzu
        /// </summary>
        /// <param name="listener">Listener</param>
        public void AddLoggingListener(IPCLoggingListener listener)
        {
            // Receives the messages that NotifyLoggingChanged fans out, from message 0201 or from
            // the FrmDevMode checkbox.
            _loggingListeners.Add(listener);

            Logger.LogInfo(InfoStrings.INFO0004, "Logging");
        }

        /// <summary>
        /// Fügt dem IPCClient einen Listener für den Applikationskanal hinzu
        /// </summary>
        /// <param name="listener">Listener</param>
        public void AddApplicationListener(IPCApplicationListener listener)
        {
            // Receives the data of every message 2000 through NotifyRefresh.
            _applicationListeners.Add(listener);

            Logger.LogInfo(InfoStrings.INFO0004, "Application");
        }
        #endregion

        #region StartMethoden
        /// <summary>
        /// Startet die angegebene GFS Applikation inkl. Parameter
        /// </summary>
        /// <param name="args">Parameterwerte</param>
        public void StartGFS(params string[] args)
        {
            // On the tester the args are forwarded unchanged as message 1003. In developer mode
            // the executable path comes from the GFS key in appSettings.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this._dispatcher.SendMessage(MessageTypes.START_APPLICATION_GFS, ErrorTypes.NO_ERROR, args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                StartApplication(GetDevModeApplicationPath(EnumApplication.GFS), args);
            }
        }

        /// <summary>
        /// Startet die angegebene BROWSER Applikation inkl. Parameter
        /// </summary>
        /// <param name="args">Parameterwerte</param>
        public void StartBrowser(params string[] args)
        {
            // Same pattern as StartGFS, with message 1008 and the BROWSER appSettings key.
            // OpenPIDTVorgang and OpenTechnicalInfoForAktion route their URLs through here.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this._dispatcher.SendMessage(MessageTypes.START_APPLICATION_BROWSER, ErrorTypes.NO_ERROR, args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                StartApplication(GetDevModeApplicationPath(EnumApplication.BROWSER), args); 
            }
        }

        /// <summary>
        /// Startet die angegebene MESSTECHNIK Applikation inkl. Parameter
        /// </summary>
        /// <param name="args">Parameterwerte</param>
        public void StartMesstechnik(params string[] args)
        {
            // Same pattern, with message 1007 and the MESSTECHNIK key.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this._dispatcher.SendMessage(MessageTypes.START_APPLICATION_MEASUREMENT, ErrorTypes.NO_ERROR, args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                StartApplication(GetDevModeApplicationPath(EnumApplication.MESSTECHNIK), args); 
            }
        }

        /// <summary>
        /// Startet die angegebene PIDT Applikation inkl. Parameter, falls PIDT zur Verfügung steht, ansonsten wird der Browser gestartet.
        /// Der erste Eintrag im Parameter-Array muss den Wert PIDT.exe liefern!
        /// </summary>
        /// <param name="args">Parameterwerte</param>
        public void StartPIDT(params string[] args)
        {
            // On the tester the whole array, including the leading executable name, is sent as
            // message 1000. Only developer mode splits the array.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this._dispatcher.SendMessage(MessageTypes.START_APPLICATION_PIDT, ErrorTypes.NO_ERROR, args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                List<string> pidtArgs = args.ToList();
                // Drops the executable name so that only the real arguments remain. Example:
                // {"PIDT.exe","a","b"} runs PIDT.exe with {"a","b"}.
                pidtArgs.RemoveAt(0);

                // StartApplication starts nothing when the remaining array is empty, so a call
                // with only the executable name launches nothing locally.
                StartApplication(args[0], pidtArgs.ToArray());
            }
        }

        /// <summary>
        /// Startet die angegebene SCHALTPLANVIEWER Applikation inkl. Parameter
        /// </summary>
        /// <param name="args">Parameterwerte</param>
        public void StartSchaltplanviewer(params string[] args)
        {
            // Same pattern, with message 1006 and the SCHALTPLANVIEWER key.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this._dispatcher.SendMessage(MessageTypes.START_APPLICATION_CIRCUIT_BOARDS_VIEWER, ErrorTypes.NO_ERROR, args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                StartApplication(GetDevModeApplicationPath(EnumApplication.SCHALTPLANVIEWER), args); 
            }
        }

        /// <summary>
        /// Startet die angegebene DATENVERWALTUNG Applikation inkl. Parameter
        /// </summary>
        /// <param name="args">Parameterwerte</param>
        public void StartDatenverwaltung(params string[] args)
        {
            // Same pattern, with message 1010 and the DATENVERWALTUNG key.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this._dispatcher.SendMessage(MessageTypes.START_APPLICATION_DATA, ErrorTypes.NO_ERROR, args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                StartApplication(GetDevModeApplicationPath(EnumApplication.DATENVERWALTUNG), args);
            }
        }
        #endregion

        #region PID/T
        /// <summary>
        /// Öffnen im Browser die PID/T Seite mit den angegebenen Fahrzeugparametern
        /// </summary>
        /// <param name="vin">FIN</param>
        /// <param name="language">Sprache zum Anzeigen der PID/T Benutzeroberfläche im Browser</param>
        public void OpenPIDTVorgang(string vin, string language)
        {
            // If the template is missing or a caught exception occurs, the URL is an empty string,
            // which is still passed on as the single argument.
            string[] args = { BuildOpenBrowserUrl(vin, language) };

            // Both branches call StartBrowser, which makes the tester/developer distinction
            // itself.
            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this.StartBrowser(args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                this.StartBrowser(args); 
            }
        }

        /// <summary>
        /// Öffnen im Browser die PID/T Seite mit den angegebenen Fahrzeugparametern
        /// </summary>
        /// <param name="vin">FIN</param>
        /// <param name="language">Sprache zum Anzeigen der PID/T Benutzeroberfläche im Browser</param>
        /// <param name="aktionsNr">Aktionsnummer</param>
        public void OpenTechnicalInfoForAktion(string vin, string language, string aktionsNr)
        {
            // This overload reads the OpenTechnicalInfoUrl template and also fills in the action
            // number.
            string[] args = { BuildOpenBrowserUrl(vin, language, aktionsNr) };

            if (!_devMode)
            {
                // Applikation auf dem Tester starten
                this.StartBrowser(args);
            }
            else
            {
                // Applikation in der Entwicklungsumgebung starten
                this.StartBrowser(args);
            }
        }
        #endregion

        #region Fahrzeug
        /// <summary>
        /// Fordert Informationen zum Tester an (via IPC-Schnittstelle oder AppSettings.config im Devmode)
        /// </summary>
        /// <returns>IPCTesterInfo-Objekt</returns>
        public IPCTesterInfo GetTesterInfo()
        {
            IPCTesterInfo testerInfo;

            if (_devMode)
            {
                // Values come from this assembly's appSettings. CurrentLanguage is replaced by the
                // last FrmDevMode choice once one has been made.
                testerInfo = this.GetDevModeTesterInfo();
                if (testerInfo == null) Logger.LogError(ErrorStrings.ERROR0012);
            }
            else
            {
                testerInfo = this._dispatcher.GetTesterInfoSync();
            }

            return testerInfo;
        }

        /// <summary>
        /// Fordert Informationen zu Status der VCI an (via IPC-Schnittstelle oder AppSettings.config im Devmode)
        /// </summary>
        /// <returns>IPCVciStatus-Objekt</returns>
        public IPCVciStatus GetVciStatus()
        {
            IPCVciStatus status;

            if (_devMode)
            {
                // Values come from the VciStatus, FirmwareVersion and SerialNumber keys in
                // appSettings.
                status = this.GetDevModeVciStatus();
                if (status == null) Logger.LogError(ErrorStrings.ERROR0012);
            }
            else
            {
                status = this._dispatcher.GetVciStatusSync();
            }

            return status;
        }

        /// <summary>
        /// Rückgabe, ob Motorsport-Tester vorliegt
        /// </summary>
        /// <returns>true: Tester ist Motorsport-Tester; false: Tester Ist kein Motorsport-Tester</returns>
        public bool IsMotorsportTester()
        {
            // Fall system ist Tester
            if (!_devMode)
            {
                return this._dispatcher.IsMotorsportTesterSync();
            }
            // Fall system ist Developmentsystem
            else
            {
                AppSettingsSection appSettings = this.OpenConfigFile();

                // A missing MotorsportTester key yields false.
                KeyValueConfigurationElement elementMotorsport = appSettings.Settings["MotorsportTester"];
                if (elementMotorsport == null) return false;

                bool isMotorsportTester;
                // TryParse accepts "true" or "false" in any casing. Any other text, such as "1" or
                // "yes", leaves isMotorsportTester false.
                Boolean.TryParse(elementMotorsport.Value, out isMotorsportTester);
                return isMotorsportTester;
            }
        }
        #endregion

        #region GUI
        /// <summary>
        /// Zeigt im Tester eine Nachricht des angegebenen Typs an
        /// </summary>
        /// <param name="msgType">Der Nachrichtentyp</param>
        /// <param name="args">Die Parameter der Nachricht</param>
        public void ShowMessage(EnumGUIMessage msgType, params string[] args)
        {
            // Parameterliste erweitern um MessageTyp
            args = AttachInFront(args, ((int)msgType).ToString());

            // Fall Tester
            if (!_devMode)
            {
                // Nachricht senden
                this._dispatcher.SendMessage(MessageTypes.SHOW_INFORMATION_BAR_MESSAGE, ErrorTypes.NO_ERROR, args);
            }
            // Fall Entwicklungsumgebung
            else
            {
                // Before branching, the numeric value of msgType was prepended to args, so the
                // tester receives it as the first data field. Here the call is only logged under
                // its message number.
                Logger.LogInfo(String.Format(InfoStrings.INFO0003, MessageTypes.SHOW_INFORMATION_BAR_MESSAGE));
            }
        }

        /// <summary>
        /// Blendet im Tester die Nachricht des angegebenen Typs aus
        /// </summary>
        /// <param name="msgType">Der Nachrichtentyp</param>
        public void HideMessage(EnumGUIMessage msgType)
        {
            // Fall Tester
            if (!_devMode)
            {
                // Nachricht senden
                this._dispatcher.SendMessage(MessageTypes.HIDE_INFORMATION_BAR_MESSAGE, ErrorTypes.NO_ERROR, ((int)msgType).ToString());
            }
            // Fall Entwicklungsumgebung
            else
            {
                // Unlike ShowMessage, the tester receives only the numeric type of the message to
                // hide, with no further data. Here it is only logged.
                Logger.LogInfo(String.Format(InfoStrings.INFO0003, MessageTypes.HIDE_INFORMATION_BAR_MESSAGE));
            }
        }
        #endregion
        #endregion

        #region IPC Auth
        /// <summary>
        /// Fügt dem IPCClient einen Listener für den Benutzersitzungskanal hinzu
        /// </summary>
        /// <param name="listener">Listener</param>
        public void AddUserSessionListener(IPCUserSessionListener listener)
        {
            // These listeners receive both login (0300) and logout (0301) notifications.
            _userSessionListeners.Add(listener);

            Logger.LogInfo(InfoStrings.INFO0004, "User Session (PPN)");
        }

        /// <summary>
        /// Fügt dem IPCClient einen Listener für den MDA Cookie-Kanal hinzu
        /// </summary>
        /// <param name="listener">Listener</param>
        public void AddMDACookieListener(IPCMDACookieListener listener)
        {
            // Each registered cookie listener is asked for a cookie whenever message 0610 arrives,
            // as handled in NotifyGetMDACookie.
            _mdaCookieListeners.Add(listener);

            Logger.LogInfo(InfoStrings.INFO0004, "MDA Cookie");
        }

        /// <summary>
        /// Holt den MDA Cookie synchron vom Provider
        /// </summary>
        /// <returns>MDA Cookie</returns>
        public string GetMDACookie()
        {
            // Developer mode returns a fixed cookie string without contacting the dispatcher.
            return (_devMode) ? "0123TESTCOOKIE" : this._dispatcher.GetMDACookieSync();
        }

        /// <summary>
        /// Liefert PPN IP:PORT
        /// </summary>
        /// <returns>IP:PORT</returns>
        public string GetPDMLocation()
        {
            // Developer mode returns a fixed IP:PORT string without contacting the dispatcher.
            return (_devMode) ? "10.10.10.10:1234" : this._dispatcher.GetPDMLocationSync();
        }

        /// <summary>
        /// Weitere PIWIS User im Tester haben sich am PPN angemeldet
        /// </summary>
        public void AlertUserLogin(string userId, string firstname, string lastname)
        {
            // Nachricht senden
            if (!_devMode) this._dispatcher.SendMessage(MessageTypes.PPN_USER_LOGINTO, ErrorTypes.NO_ERROR, userId, lastname, firstname);
            // Fall Entwicklungsumgebung
            else Logger.LogInfo(String.Format(InfoStrings.INFO0003, MessageTypes.PPN_USER_LOGINTO));
        }

        /// <summary>
        /// Weitere PIWIS User im Tester haben sich vom PPN abgemeldet
        /// </summary>
        public void AlertUserLogout()
        {
            // Nachricht senden
            if (!_devMode) this._dispatcher.SendMessage(MessageTypes.PPN_USER_LOGOUT, ErrorTypes.NO_ERROR);
            // Fall Entwicklungsumgebung
            else Logger.LogInfo(String.Format(InfoStrings.INFO0003, MessageTypes.PPN_USER_LOGOUT));
        }

        /// <summary>
        /// Der PPN-Status geändert (app2app):
        /// Der PPN-Anmeld-Button ist jetzt ROT mit Ausrufezeichen
        /// z.B., da eine erneute HTTP-Anmeldung mit User/Password fehlgeschlagen ist, oder
        ///      aber der DAR nach einem DAR-Error jetzt wieder ansprechbar ist
        /// </summary>
        public void AlertPpnStatusApp2AppError()
        {
            // Nachricht senden
            if (!_devMode) this._dispatcher.SendMessage(MessageTypes.PPN_STATUS, ErrorTypes.PPN_CLIENT_APP2APP_ERROR);
            // Fall Entwicklungsumgebung
            else Logger.LogInfo(String.Format(InfoStrings.INFO0003, ErrorTypes.PPN_CLIENT_APP2APP_ERROR));
        }

        /// <summary>
        /// Der PPN-Status geändert (app2app):
        /// Der PPN-Anmeld-Button ist jetzt GRAU (egal, ob ein User angemeldet ist), aktivierbar, aber kein Fehler
        /// z.B. nach HTTP-PPN-Anmeldung mit neuem Passwort im Falle Pass expired
        /// </summary>
        public void AlertPpnStatusNoError()
        {
            // Nachricht senden
            if (!_devMode) this._dispatcher.SendMessage(MessageTypes.PPN_STATUS, ErrorTypes.NO_ERROR);
            // Fall Entwicklungsumgebung
            else Logger.LogInfo(String.Format(InfoStrings.INFO0003, MessageTypes.PPN_STATUS));
        }
        #endregion

        #region Private Methoden
        /// <summary>
        /// Benachrichtigung aller im IPCClient registrierter Listener für den Sprachenkanal
        /// </summary>
        /// <param name="language">Sprache die an alle Listener übertragen wird</param>
        private void NotifyLanguageChanged(string language)
        {
            // Listeners are called in registration order on the caller's thread. For dispatcher
            // messages that is the thread raising OnMessageReceived; for FrmDevMode it is the
            // window's UI thread. An exception in one listener ends the loop, and later listeners
            // are skipped.
            foreach (var listener in this._languageListeners)
            {
                listener.OnLanguageChanged(language);
            }
        }

        /// <summary>
        /// Benachrichtigung aller im IPCClient registrierter Listener für den Protokollierungskanal
        /// </summary>
        /// <param name="isLoggingEnabled">Wahrheitswert für Protokollierung der an alle Listener übertragen wird</param>
        private void NotifyLoggingChanged(bool isLoggingEnabled)
        {
            // Same fan-out as NotifyLanguageChanged, with the boolean already derived by the
            // caller.
            foreach (var listener in this._loggingListeners)
            {
                listener.OnLoggingChanged(isLoggingEnabled);
            }
        }

        /// <summary>
        /// Benachrichtigung aller im IPCClient registrierter Listener für den Applikationskanal
        /// </summary>
        /// <param name="args">Parameter die an alle Listener übertragen werden</param>
        private void NotifyRefresh(params string[] args)
        {
            // args is the data of message 2000 as received, passed on unchanged and possibly
            // empty.
            foreach (var listener in this._applicationListeners)
            {
                listener.OnRefresh(args);
            }
        }

        /// <summary>
        /// Benachrichtigung aller im IPCClient registrierter Listener für den Benutzersitzungskanal
        /// </summary>
        private void NotifyUserLogin(string userId, string firstname, string lastname)
        {
            // The parameter order here is userId, firstname, lastname. The 0300 case reorders the
            // data received to match it.
            foreach (var listener in this._userSessionListeners)
            {
                listener.OnUserLogin(userId, firstname, lastname);
            }
        }

        /// <summary>
        /// Benachrichtigung aller im IPCClient registrierter Listener für den Benutzersitzungskanal
        /// </summary>
        private void NotifyUserLogout()
        {
            // Logout carries no data, so listeners receive only the notification itself.
            foreach (var listener in this._userSessionListeners)
            {
                listener.OnUserLogout();
            }
        }

        /// <summary>
        /// Benachrichtigung aller im IPCClient registrierter Listener für den MDA Cookie-Kanal
        /// </summary>
        public void NotifyGetMDACookie()
        {
            // Each listener is asked for its cookie, and each answer is sent as its own 0610
            // message. Two listeners therefore produce two replies, and none produce no reply. In
            // developer mode no listener is called; only one log line per listener is written.
            foreach (var listener in this._mdaCookieListeners)
            {
                // Nachricht senden
                if (!_devMode) this._dispatcher.SendMessage(MessageTypes.FUNCTION_GET_MDACOOKIE, ErrorTypes.NO_ERROR, listener.OnGetMDACookie());
                // Fall Entwicklungsumgebung
                else Logger.LogInfo(String.Format(InfoStrings.INFO0003, MessageTypes.FUNCTION_GET_MDACOOKIE));
            }
        }

        /// <summary>
        /// Eventhandler für eine empfangene Nachricht vom Dispatcher
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Empfangene Nachricht</param>
        private void _dispatcher_OnMessageReceived(object sender, IPCMessageEventArgs e)
        {
            // Message types not listed fall through the switch and are ignored.
            switch (e.IncomingMessage.MsgType)
            {
                case MessageTypes.CHANGE_LANGUAGE:
                    // Messages without data are dropped rather than indexing an empty array.
                    if (e.IncomingMessage.MsgData.Length > 0)
                    {
                        this.NotifyLanguageChanged(e.IncomingMessage.MsgData[0]);
                    }
                    break;

                case MessageTypes.START_LOGGING:
                    if (e.IncomingMessage.MsgData.Length > 0)
                    {
                        // Only the text "true", in any casing, enables logging. Example: "True"
                        // gives true, while "1" gives false.
                        this.NotifyLoggingChanged(e.IncomingMessage.MsgData[0].ToLower() == "true");
                    }
                    break;

                case MessageTypes.PPN_USER_LOGINTO:
                    // The data arrives as userId, lastname, firstname, the same order
                    // AlertUserLogin sends. Indexes 2 and 1 swap it into NotifyUserLogin's order.
                    // Example: {"u1","L","F"} gives firstname "F" and lastname "L". Fewer than
                    // three fields drop the message.
                    if (e.IncomingMessage.MsgData.Length >= 3) this.NotifyUserLogin(e.IncomingMessage.MsgData[0], e.IncomingMessage.MsgData[2], e.IncomingMessage.MsgData[1]);
                    break;

                case MessageTypes.PPN_USER_LOGOUT:
                    // Any data attached to 0301 is ignored.
                    this.NotifyUserLogout();
                    break;

                case MessageTypes.FUNCTION_GET_MDACOOKIE:
                    // The reply is sent back through the dispatcher from inside this receive
                    // handler.
                    this.NotifyGetMDACookie();
                    break;

                case MessageTypes.REFRESH_APPLICATION:
                    // The whole data array is forwarded, even when it is empty.
                    this.NotifyRefresh(e.IncomingMessage.MsgData);
                    break;
            }
        }

        /// <summary>
        /// Initialisiert den Dispatcher für die Schnittstelle
        /// </summary>
        private void InitDispatcher()
        {
            // Prozess ID der Applikation ermitteln
            int? currentProcessId = (int?)ProcessMethods.GetCurrentProcessId();
            // Without a process id no dispatcher can be created, so the client cannot work in
            // either mode.
            if (currentProcessId != null)
            {
                // The dispatcher receives the process id, the calling application and the mode
                // flag. Subscribing here is the only route by which incoming messages reach the
                // Notify methods.
                this._dispatcher = new Dispatcher((int)currentProcessId, this._app, this._devMode);
                this._dispatcher.OnMessageReceived += this._dispatcher_OnMessageReceived;
            }
            else
            {
                throw new IPCException(ErrorStrings.ERROR0011);
            }
        }

        /// <summary>
        /// Diese Methode fügt einem Array einen weiteren Inhalt am Beginn des Arrays hinzu
        /// </summary>
        /// <param name="target">Array mit Elementen</param>
        /// <param name="newElement">Neues Element</param>
        /// <returns>Array mit den alten und neuen Elementen</returns>
        private string[] AttachInFront(string[] target, string newElement)
        {
            // Always returns a new array with newElement at index 0. Example: {"a","b"} with "7"
            // gives {"7","a","b"}. Null or empty input gives {"7"}.
            if (target != null)
            {
                if (target.Length > 0)
                {
                    List<string> arr = target.ToList();
                    arr.Insert(0, newElement);
                    target = arr.ToArray();
                }
                else
                {
                    target = new string[] { newElement };
                }
            }
            else
            {
                target = new string[] { newElement };
            }

            return target;
        }

        /// <summary>
        /// Baut eine URL für einen Aufruf der PID/T-Seite im Browser zusammen
        /// </summary>
        /// <param name="vin">FIN</param>
        /// <param name="language">Zu verwendende Sprache im Browser</param>
        /// <param name="aktionsNr">Aktionsnummer</param>
        /// <returns></returns>
        private string BuildOpenBrowserUrl(string vin, string language, string aktionsNr)
        {
            string url = "";

            try
            {
                // Reads the template stored under ItemName OpenTechnicalInfoUrl. Example:
                // "x/{vin}/{language}/{aktionsNr}" with "V1", "de-DE" and "42" becomes
                // "x/V1/de-DE/42".
                url = Xml.GetNodeValueByAttribute(ConfigurationsPath, "ConfigItem", "ItemName", "OpenTechnicalInfoUrl");
                if (!string.IsNullOrEmpty(url))
                {
                    url = url.Replace(VinPlaceholder, vin);
                    url = url.Replace(LanguagePlaceholder, language);
                    url = url.Replace(AktionsNrPlaceholder, aktionsNr);

                    Logger.LogInfo(InfoStrings.INFO0024, url);
                }
                else
                {
                    // With no template the method logs and returns the empty string.
                    Logger.LogError(string.Format(ErrorStrings.ERROR0034, vin, language, aktionsNr));
                }
            }
            catch (ArgumentNullException e)
            {
                // In all three caught cases, null arguments appear as placeholder text in the log.
                // The url is returned as it stood when the exception occurred, which is empty if
                // the lookup itself failed.
                Logger.LogError(string.Format(ErrorStrings.ERROR0037, vin ?? "no vin", language ?? "no language", aktionsNr ?? "no aktionsNr"), e);
            }
            catch (ArgumentException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0037, vin ?? "no vin", language ?? "no language", aktionsNr ?? "no aktionsNr"), e);
            }
            catch (FormatException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0037, vin ?? "no vin", language ?? "no language", aktionsNr ?? "no aktionsNr"), e);
            }

            return url;
        }

        /// <summary>
        /// Baut eine URL für einen Aufruf der PID/T-Seite im Browser zusammen
        /// </summary>
        /// <param name="vin">FIN</param>
        /// <param name="language">Zu verwendende Sprache im Browser</param>
        /// <returns></returns>
        private string BuildOpenBrowserUrl(string vin, string language)
        {
            string url = "";

            try
            {
                // Same steps as the three-argument overload, but with the OpenPidtVorgangUrl
                // template and no action number.
                url = Xml.GetNodeValueByAttribute(ConfigurationsPath, "ConfigItem", "ItemName", "OpenPidtVorgangUrl");
                if (!string.IsNullOrEmpty(url))
                {
                    url = url.Replace(VinPlaceholder, vin);
                    url = url.Replace(LanguagePlaceholder, language);

                    Logger.LogInfo(InfoStrings.INFO0024, url);
                }
                else
                {
                    Logger.LogError(string.Format(ErrorStrings.ERROR0035, vin, language));
                }
            }
            catch (ArgumentNullException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0036, vin ?? "no vin", language ?? "no language"), e);
            }
            catch (ArgumentException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0036, vin ?? "no vin", language ?? "no language"), e);
            }
            catch (FormatException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0036, vin ?? "no vin", language ?? "no language"), e);
            }

            return url;
        }

        /// <summary>
        /// Liefert für die Entwicklungsumgebung Benutzerinformationen
        /// </summary>
        /// <returns>IPCTesterInfo-Objekt mit Informationen (Werte aus der AppSettings.config werden ausgelesen)</returns>
        private IPCTesterInfo GetDevModeTesterInfo()
        {
            IPCTesterInfo testerInfo = new IPCTesterInfo();
            // Every key read below must exist in appSettings. For a missing key Settings[...]
            // returns null, and the .Value access throws NullReferenceException.
            AppSettingsSection appSettings = this.OpenConfigFile();

            testerInfo.Country = appSettings.Settings["Country"].Value;
            // _devModeLanguage stays empty until FrmDevMode reports a language. From then on it
            // replaces the CurrentLanguage setting.
            testerInfo.CurrentLanguage = (this._devModeLanguage == string.Empty) ? appSettings.Settings["CurrentLanguage"].Value : this._devModeLanguage;
            testerInfo.DealerId = appSettings.Settings["DealerId"].Value;
            testerInfo.DealerName = appSettings.Settings["DealerName"].Value;
            testerInfo.DealerStreet = appSettings.Settings["DealerStreet"].Value;
            testerInfo.DealerZip = appSettings.Settings["DealerZip"].Value;
            testerInfo.DealerCity = appSettings.Settings["DealerCity"].Value;
            testerInfo.FuelQuality = appSettings.Settings["FuelQuality"].Value;
            // Only "true" in any casing counts as enabled. The same rule applies to TesterEnv on
            // the next line.
            testerInfo.LoggingEnabled = appSettings.Settings["LoggingEnabled"].Value.ToLower() == "true";
            testerInfo.TesterEnv = appSettings.Settings["TesterEnv"].Value.ToLower() == "true";
            testerInfo.TesterId = appSettings.Settings["TesterId"].Value;
            testerInfo.TesterVersion = appSettings.Settings["TesterVersion"].Value;

            return testerInfo;
        }

        /// <summary>
        /// Liefert für die Entwicklungsumgebung die VCI Status-Informationen
        /// </summary>
        /// <returns>IPCVciStatus-Objekt mit Informationen (Werte aus der AppSettings.config werden ausgelesen)</returns>
        private IPCVciStatus GetDevModeVciStatus()
        {
            IPCVciStatus vciStatus = new IPCVciStatus();
            AppSettingsSection appSettings = this.OpenConfigFile();

            // These three keys must be present, as in GetDevModeTesterInfo.
            vciStatus.Status = appSettings.Settings["VciStatus"].Value;
            vciStatus.FirmwareVersion = appSettings.Settings["FirmwareVersion"].Value;
            vciStatus.SerialNumber = appSettings.Settings["SerialNumber"].Value;

            return vciStatus;
        }

        /// <summary>
        /// Liefert für die Entwicklungsumgebung den Pfad zu einer Applikation
        /// </summary>
        /// <param name="app">Applikation für die der Pfad angefordert wird</param>
        /// <returns>String mit Pfad bzw. mit einem leeren String falls keine Applikation vorhanden ist</returns>
        private string GetDevModeApplicationPath(EnumApplication app)
        {
            // PIDT has no case here and falls to default, which returns an empty string. StartPIDT
            // takes its executable from args instead.
            string path = "";

            AppSettingsSection appSettings = this.OpenConfigFile();

            switch (app)
            {
                case EnumApplication.GFS:
                    path = appSettings.Settings["GFS"].Value;
                    break;
                case EnumApplication.BROWSER:
                    path = appSettings.Settings["BROWSER"].Value;
                    break;
                case EnumApplication.MESSTECHNIK:
                    path = appSettings.Settings["MESSTECHNIK"].Value;
                    break;
                case EnumApplication.SCHALTPLANVIEWER:
                    path = appSettings.Settings["SCHALTPLANVIEWER"].Value;
                    break;
                case EnumApplication.DATENVERWALTUNG:
                    path = appSettings.Settings["DATENVERWALTUNG"].Value;
                    break;
                default:
                    break;
            }

            return path;
        }

        /// <summary>
        /// Eventhandler für Loggingänderung im FrmDevMode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void frmDev_OnLoggingChanged(object sender, DevEventArgs e)
        {
            // Forwards the checkbox state to every logging listener, just as message 0201 does on
            // the tester.
            NotifyLoggingChanged(e.LoggingActivated);
        }

        /// <summary>
        /// Eventhandler für Sprachänderung im FrmDevMode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void frmDev_OnLanguageChanged(object sender, DevEventArgs e)
        {
            // Empty languages are ignored. A non-empty one is kept so that later GetTesterInfo
            // calls report it, and then it is sent to the language listeners.
            if (e.CurrentLanguage != "")
            {
                this._devModeLanguage = e.CurrentLanguage;
                NotifyLanguageChanged(e.CurrentLanguage); 
            }
        }

        /// <summary>
        /// Öffnet die in der Klasse spezifizierte Konfigurationsdatei
        /// </summary>
        /// <returns></returns>
        private AppSettingsSection OpenConfigFile()
        {
            AppSettingsSection appSettings = null;

            try
            {
                // OpenExeConfiguration with a path opens the .config file that sits next to that
                // file. Settings therefore come from this library's own config file, not the host
                // application's. The file is opened again on every call.
                Configuration config = ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location);
                appSettings = (AppSettingsSection)config.GetSection("appSettings");
            }
            catch (ConfigurationErrorsException ex)
            {
                // On a configuration error this logs and returns null.
                Logger.LogError(ErrorStrings.ERROR0023, ex);
            }

            return appSettings;

        }

        /// <summary>
        /// Startet lokal die über Pfad angegebene Applikation inklusive der Parameter
        /// </summary>
        /// <param name="pathToExecutable">Pfad zur Applikation</param>
        /// <param name="args">Parameter für die Applikation</param>
        private void StartApplication(string pathToExecutable, params string[] args)
        {
            // Starts nothing when args is null or empty, even if the path is valid.
            if (args != null)
            {
                if (args.Length > 0)
                {
                    ProcessMethods.RunProcess(pathToExecutable, args);                    
                }
            }
        }

          /// <summary>
          /// Startet einen lokal die über Pfad angegebene Applikation
          /// </summary>
          /// <param name="path">Pfad zur Applikation</param>
          private void StartApplication(string path)
          {
              if (path != "")
              {
                  // Only runs a non-empty path, without arguments.
                  ProcessMethods.RunProcess(path);
              }
          }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
          Dispose(true);
          // After explicit disposal no finalizer needs to run for this instance.
          GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
          // _disposed makes repeated Dispose calls no-ops. The dispatcher is disposed only on the
          // explicit path, when disposing is true.
          if (!_disposed)
          {
            if (disposing)
            {
              this._dispatcher.Dispose();
            }

            _disposed = true;
          }
        }
        #endregion
    }
}
