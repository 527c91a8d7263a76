namespace com.bravarex.piwis.Ipc.Client
{
    public interface IPCMDACookieListener
    {
        /**
         * This method will notify that GetMDACookie was called
         * @return the MDA cookie
         * @see ipc_client.IPCBaseClient#getMDACookie()
         */
        string OnGetMDACookie();
    }
}
