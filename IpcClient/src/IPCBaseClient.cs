namespace com.bravarex.piwis.Ipc.Client
{

    public interface IPCBaseClient
    {
        /**
        * This method will add a user session listener
        * @see ipc_client.IPCUserSessionListener
        */
        void AddUserSessionListener(IPCUserSessionListener listener);

        /**
         * This method will add a mda cookie listener
         * @see ipc_client.IPCMDACookieListener
         */
        void AddMDACookieListener(IPCMDACookieListener listener);

        /**
         * This method will get a MDA Cookie
         * @return the MDA cookie
         */
        string GetMDACookie();

        /**
         * This method will return the PDM Location
         * @deprecated because replaced by Web Services
         */
        string GetPDMLocation();

        /**
         * Alert user login information
         */
        void AlertUserLogin(string userId, string firstname, string lastname);

        /**
         * Alert user logout
         */
        void AlertUserLogout();

        /**
         * Alert ppn status, NO_ERROR
         */
        void AlertPpnStatusNoError();

        /**
         * Alert ppn status, ERROR_APP_2_APP
         */
        void AlertPpnStatusApp2AppError();
    }

}
