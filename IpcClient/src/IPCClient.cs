namespace com.bravarex.piwis.Ipc.Client
{
    using System.Linq;
    using com.bravarex.piwis.Ipc.Client.Custom;

    public interface IPCClient
    {
        /**
         * This method will add a language listener
         * 
         * @see ipc_client.IPCLanguageListener
         */
        void AddLanguageListener(IPCLanguageListener listener);

        /**
         * This method will add a logging listener
         *
         * @see ipc_client.IPCLoggingListener
         */
        void AddLoggingListener(IPCLoggingListener listener);

        /**
         * This method will add an application listener
         * 
         * @see ipc_client.IPCApplicationListener
         */
        void AddApplicationListener(IPCApplicationListener listener);

        #region Application Control Methods
        /**
         * This method will start GFS
         */
        void StartGFS(params string[] args);

        /**
         * This method will start Browser
         */
        void StartBrowser(params string[] args);

        /**
         * This method starts Messtechnik
         */
        void StartMesstechnik(params string[] args);

        /**
         * This method will start PIDT
         */
        void StartPIDT(params string[] args);

        /**
         * This method will start Schaltplanviewer
         */
        void StartSchaltplanviewer(params string[] args);

        /**
         * This method will start Datenverwaltung
         */
        void StartDatenverwaltung(params string[] args);

        /**
         * This method will open PIDT VCM/OBD select from date
         */
        void OpenPIDTVorgang(string vin, string language);

        /**
         * This method will open technical information for special action
         */
        void OpenTechnicalInfoForAktion(string vin, string language, string aktionsNr);

        #endregion Application Control Methods

        #region Tester Methods
        /**
         * This method will return an instance of TesterInfo
         *
         * @return an instance of <code>ipc_client.communication.TesterInfo</code>
         * @see ipc_client.communication.TesterInfo
         */
        IPCTesterInfo GetTesterInfo();

        /**
         * This method will return an instance of VciStatus
         *
         * @return an instance of <code>ipc_client.communication.VciStatus</code>
         * @see ipc_client.communication.VciStatus
         */
        IPCVciStatus GetVciStatus();

        /**
         * This method will get the state "MotorsportTester"
         *
         * @return <code>false<code>, if tester is a normal tester, otherwise <code>true<code>
         */
        bool IsMotorsportTester();
        #endregion Tester Methods


        #region Notification Area Methods
        /**
         * This method will show a message in the notification area
         */
        void ShowMessage(EnumGUIMessage msgId, params string[] arg);

        /**
         * This method will remove a message in the notification area
         */
        void HideMessage(EnumGUIMessage msgId);
        #endregion
    }
}
