/*
 * Holds error codes as four-digit strings; several share their value with a MessageTypes code of
 * the same area, such as "0100" for language and "1000" for application start.
 */
namespace com.bravarex.piwis.Ipc.Client.Custom
{
    public static class ErrorTypes
    {
        public const string NO_ERROR = "0000";
        public const string CHANGE_LANGUAGE_ERROR = "0100";
        public const string LOG_ERROR = "0200";
        public const string PPN_CLIENT_MESSAGE_ERROR = "0300";
        public const string PPN_CLIENT_APP2APP_ERROR = "0301";
        public const string APPLICATION_REFRESH_ERROR = "0400";
        public const string INFORMATION_BAR_REFRESH_ERROR = "0500";
        public const string UPDATE_MESSAGE_ERROR = "0600";
        public const string APPLICATION_START_ERROR = "1000";
    }
}
