/*
 * Four-digit string codes that identify IPC message kinds; the first two digits name a feature
 * group, as the inline comments mark, and the last two number the messages within it. Because they
 * are const, each value is copied into every assembly that uses it, so changing one means
 * rebuilding those callers.
 */
namespace com.bravarex.piwis.Common.Ipc
{
    public static class MessageTypes
    {
        // common
        public const string HANDSHAKE = "0000";
        /// <summary>
        /// With HANDSHAKE this forms group 00; HANDSHAKE has the same value as ErrorTypes.NO_ERROR,
        /// so a receiver must know whether a field carries a message code or an error code.
        /// </summary>
        public const string CLIENT_CONNECTED = "0001";

        // change language (x01)
        public const string CHANGE_LANGUAGE = "0100";
        public const string CURRENT_LANGUAGE = "0101";

        // logging (x02)
        public const string START_LOGGING = "0201";
        public const string STOP_LOGGING = "0202";
        public const string STATUS_LOGGING = "0203";

        // ppn (x03)
        public const string PPN_USER_LOGINTO = "0300";
        public const string PPN_USER_LOGOUT = "0301";

        // information bar (x05)
        public const string SHOW_INFORMATION_BAR_MESSAGE = "0500";
        public const string HIDE_INFORMATION_BAR_MESSAGE = "0501";

        // update (x06)
        public const string FUNCTION_START_DOWNLOAD_CLIENT_FULLSPEED = "0600";
        public const string FUNCTION_START_INSTALLATIONS_CLIENT = "0601";
        public const string FUNCTION_START_UPDATE_STORAGE = "0602";
        public const string FUNCTION_DECODE_ONLINE_PACKAGE = "0603";
        public const string FUNCTION_DOWNLOAD_COMPLETED = "0604";
        public const string FUNCTION_FAP_REPATRIATION = "0605";
        public const string FUNCTION_OPEN_TECHNICAL_INFO = "0606";
        public const string FUNCTION_SHOW_ACTIVE_PROCESS = "0607";
        public const string FUNCTION_SHOW_TECHNICAL_INFO = "0608";
        public const string FUNCTION_OPEN_PIDT_PROCESS = "0609";
        /// <summary>
        /// The update group runs past nine, so its codes go from 0600 to 0610; compare them as
        /// strings, because parsing them as numbers would lose the leading zero.
        /// </summary>
        public const string FUNCTION_GET_MDACOOKIE = "0610";

        // applications (x10)        
        public const string START_APPLICATION_PIDT = "1000";
        public const string START_APPLICATION_PIDT_SERIES_SELECTION = "1001";
        public const string START_APPLICATION_PIDT_SCANTOOL = "1002";
        public const string START_APPLICATION_GFS = "1003";
        public const string START_APPLICATION_DS = "1004";
        public const string START_APPLICATION_KS = "1005";
        public const string START_APPLICATION_CIRCUIT_BOARDS_VIEWER = "1006";
        public const string START_APPLICATION_MEASUREMENT = "1007";
        public const string START_APPLICATION_BROWSER = "1008";
        public const string START_APPLICATION_HELP = "1009";
        public const string START_APPLICATION_DATA = "1010";
        public const string START_APPLICATION_UPDATE = "1011";
        public const string START_APPLICATION_STAMPING_AND_CERTIFICATES = "1012";
        

        // applications events (x20)        
        public const string REFRESH_APPLICATION = "2000";
        /// <summary>
        /// TESTER_INFORMATION uses prefix 21, not 20, even though it sits under the
        /// application-events heading.
        /// </summary>
        public const string TESTER_INFORMATION = "2100";

        // disconnect app
        public const string CLIENT_DISCONNECTED = "9999";
    }
}
