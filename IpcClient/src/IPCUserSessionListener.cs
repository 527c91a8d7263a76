namespace com.bravarex.piwis.Ipc.Client
{
    public interface IPCUserSessionListener
    {
        /**
         * This method will notify that a user went logged out
         */
        void OnUserLogout();

        /**
         * This method will notify that a user went logged in
         * @param userId the current user id
         * @param firstname the current user first name
         * @param lastname the current user last name
         */
        void OnUserLogin(string userId, string firstname, string lastname);
    }
}
