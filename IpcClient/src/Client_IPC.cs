/*
 * Implements the client side of a named-pipe message exchange: a text message format, typed
 * payload records, and a dispatcher that sends and receives them. IPCMessage splits a raw string
 * into a fixed-width header and a '|'-separated data list, and builds the reverse string for
 * outgoing messages stamped with the current process id. Dispatcher owns a PipeConnector, opens it
 * when constructed and reopens it lazily before each send. It forwards selected incoming message
 * types to its own event and turns synchronous replies into IPCTesterInfo, IPCVciStatus or plain
 * values. Logger wraps the single log4net logger that the code here writes through.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace com.bravarex.piwis.Ipc.Client {
    /// <summary>
    /// Holds the tester fields carried in a tester-information reply; ValueArray and the array
    /// constructor use the same 14-slot positional order, so a round trip keeps every field.
    /// </summary>
    public class IPCTesterInfo {
        public string TesterId { get; set; }
        public string TesterVersion { get; set; }
        public string DealerId { get; set; }
        public string DealerName { get; set; }
        public string DealerStreet { get; set; }
        public string DealerZip { get; set; }
        public string DealerCity { get; set; }
        public string Country { get; set; }
        public string FuelQuality { get; set; }
        public bool LoggingEnabled { get; set; }
        public bool TesterEnv { get; set; }
        public string CurrentLanguage { get; set; }
        public string IsLicensed { get; set; }
        public string UnitRegion { get; set; }

        /// <summary>
        /// The order here is the wire order, not the declaration order (Country comes fourth, the
        /// dealer address after CurrentLanguage); it must stay in step with the constructor below.
        /// </summary>
        public string[] ValueArray {
            get {
                var a = new List<string>() {
                    TesterId, TesterVersion, DealerId, Country, FuelQuality,
                    LoggingEnabled ? "true" : "false", TesterEnv ? "true" : "false", 
                    CurrentLanguage, DealerName, DealerStreet, DealerZip, DealerCity, IsLicensed, UnitRegion
                };
                
                return a.ToArray();
            }
        }

        public IPCTesterInfo(string[] values) {
            int expectedValues = 14;
            // With fewer than 14 values nothing is assigned, so strings stay null and flags false;
            // values past the fourteenth are ignored.
            if (values.Length >= expectedValues) {
                int index = 0;
                TesterId = values[index++];
                TesterVersion = values[index++];
                DealerId = values[index++];
                Country = values[index++];
                FuelQuality = values[index++];
                // Any text other than "true" in any letter case, such as "1" or "yes", gives
                // false; a null entry in this slot would throw on ToLower.
                LoggingEnabled = values[index++].ToLower() == "true";
                TesterEnv = values[index++].ToLower() == "true";
                CurrentLanguage = values[index++];
                DealerName = values[index++];
                DealerStreet = values[index++];
                DealerZip = values[index++];
                DealerCity = values[index++];
                IsLicensed = values[index++];
                UnitRegion = values[index++];
            }
        }

        public IPCTesterInfo() {
        }
    }
}

namespace com.bravarex.piwis.Ipc.Client.Custom {
    /// <summary>
    /// Carries only a message; no serialization constructor is declared.
    /// </summary>
    [Serializable]
    public class IPCException : Exception {
        public IPCException(string message)
            : base(message) {
        }
    }

    /// <summary>
    /// Layout: characters 0-5 are the process id, 6-9 the error id, 10-13 the message type, and
    /// anything after is data split on '|'. For example, "000042E001T002a|b" gives ProcessId
    /// "000042", ErrorId "E001", MsgType "T002" and MsgData ["a","b"].
    /// </summary>
    public class IPCMessage {
        private const int StartIndex = 0;
        private const int ProcessIdLength = 6;
        private const int ErrorIdLength = 4;
        private const int MsgTypeLength = 4;
        /// <summary>
        /// 6 + 4 + 4 = 14, the header length; shorter messages yield empty header fields.
        /// </summary>
        private const int MsgMinLength = ProcessIdLength + ErrorIdLength + MsgTypeLength;
        private const char DataSeparator = '|';

        public string RawMessage { get; set; }
        public string ProcessId { get; set; }
        public string ErrorId { get; set; }
        public string MsgType { get; set; }
        public string[] MsgData { get; set; }

        /// <summary>
        /// Parses an incoming string; a message of exactly 14 characters has a header but an empty
        /// MsgData array, and one under 14 leaves every header field as "".
        /// </summary>
        public IPCMessage(string msg) {
            RawMessage = msg;
            ProcessId = GetProcessIdFromMessage(RawMessage);
            ErrorId = GetErrorIdFromMessage(RawMessage);
            MsgType = GetMsgTypeFromMessage(RawMessage);
            MsgData = GetMsgDataFromMessage(RawMessage, DataSeparator);
        }

        /// <summary>
        /// Builds an outgoing message; ProcessId is left unset here because the process id is
        /// placed only inside RawMessage.
        /// </summary>
        public IPCMessage(string errId, string msgType, params string[] data) {
            ErrorId = errId;
            MsgType = msgType;
            MsgData = data;
            RawMessage = CreateIPCMessage(ErrorId, MsgType, MsgData);
        }

        public IPCMessage() { }

        private string GetProcessIdFromMessage(string msg) {
            string result = "";
            try {
                if (msg.Length >= MsgMinLength) {
                    // The length check above keeps this Substring in range, so the catch is
                    // reached only through an unexpected length.
                    result = msg.Substring(StartIndex, ProcessIdLength);
                }
            } catch (ArgumentOutOfRangeException ex) {
                Logging.Logger.LogError(string.Format(Resources.ErrorStrings.ERROR0009, msg), ex);
            }
            return result;
        }
        private string GetErrorIdFromMessage(string msg) {
            string result = "";
            try {
                if (msg.Length >= MsgMinLength) {
                    result = msg.Substring(StartIndex + ProcessIdLength, ErrorIdLength);
                }
            } catch (ArgumentOutOfRangeException ex) {
                Logging.Logger.LogError(string.Format(Resources.ErrorStrings.ERROR0009, msg), ex);
            }
            return result;
        }
        private string GetMsgTypeFromMessage(string msg) {
            string result = "";
            try {
                if (msg.Length >= MsgMinLength) {
                    result = msg.Substring(StartIndex + ProcessIdLength + ErrorIdLength, MsgTypeLength);
                }
            } catch (ArgumentOutOfRangeException ex) {
                Logging.Logger.LogError(string.Format(Resources.ErrorStrings.ERROR0009, msg), ex);
            }
            return result;
        }
        private string[] GetMsgDataFromMessage(string msg, char separator) {
            string[] result = new string[0];
            try {
                // Strictly greater than the header length, so a header-only message returns the
                // empty array instead of one empty string; "a||b" still splits into three items,
                // the middle one empty.
                if (msg.Length > MsgMinLength) {
                    result = msg.Substring(MsgMinLength, msg.Length - MsgMinLength).Split(separator);
                }
            } catch (ArgumentOutOfRangeException ex) {
                Logging.Logger.LogError(string.Format(Resources.ErrorStrings.ERROR0009, msg), ex);
            }
            return result;
        }

        private string CreateIPCMessage(string errId, string msgType, params string[] msgData) {
            // The header fields are concatenated without padding, so errId and msgType must
            // already be exactly 4 characters each for a receiver using the fixed offsets to read
            // them back.
            return GetCurrentProcessIdForIPCMessage() + errId + msgType + ConcatStringArrayWithSeparator(DataSeparator, msgData);
        }

        private string ConcatStringArrayWithSeparator(char separator, params string[] stringArray) {
            string result = "";
            // A null data array produces no data section rather than throwing.
            if (stringArray != null) {
                result = String.Join(separator.ToString(), stringArray);
            }
            return result;
        }

        /// <summary>
        /// Zero-pads to six digits, e.g. 42 becomes "000042"; a null id falls back to 0, giving
        /// "000000".
        /// </summary>
        private string GetCurrentProcessIdForIPCMessage() {
            // The result is held as object and unboxed with an int cast below, so the call must
            // return a boxed int or null.
            object procId = Util.ProcessMethods.GetCurrentProcessId();
            if (procId == null)
                procId = 0;
            return String.Format("{0:000000}", (int)procId);
        }
    }

    /// <summary>
    /// Either IncomingMessage holds a parsed message, or ConnectionClosed is true to report that
    /// the pipe ended.
    /// </summary>
    public class IPCMessageEventArgs : EventArgs {

        public IPCMessage IncomingMessage { get; set; }
        public string Sender { get; set; }
        public bool ConnectionClosed { get; set; }

        public IPCMessageEventArgs() { }
    }

}

namespace com.bravarex.piwis.Ipc.Client {
    /// <summary>
    /// Same positional scheme as IPCTesterInfo, with three slots: status, firmware version, serial
    /// number.
    /// </summary>
    public class IPCVciStatus {
        public string Status { get; set; }
        public string FirmwareVersion { get; set; }
        public string SerialNumber { get; set; }

        public string[] ValueArray
        {
            get
            {
                var a = new List<string>() {
                    Status, FirmwareVersion, SerialNumber
                };

                return a.ToArray();
            }
        }

        public IPCVciStatus(string[] values)
        {
            int expectedValues = 3;
            // Fewer than three values leaves all properties null; extra values are ignored.
            if (values.Length >= expectedValues)
            {
                int index = 0;
                Status = values[index++];
                FirmwareVersion = values[index++];
                SerialNumber = values[index++];
            }
        }

        public IPCVciStatus() { }
    }
}


namespace com.bravarex.piwis.Ipc.Client.Logging {
    /// <summary>
    /// Every overload writes to the same logger instance; the formatting overloads use
    /// String.Format, so braces in message must be valid placeholders.
    /// </summary>
    public static class Logger {
        static readonly ILog LoggerInstance;

        /// <summary>
        /// Reads the log4net settings from the application configuration once, before any logging
        /// call, then binds the logger named "DEFAULT".
        /// </summary>
        static Logger() {
            log4net.Config.XmlConfigurator.Configure();
            if (LoggerInstance == null) {
                LoggerInstance = LogManager.GetLogger("DEFAULT");
            }
        }

        public static void LogError(string message, Exception ex) {
            LoggerInstance.Error(message, ex);
        }

        public static void LogError(string message, Exception ex, params object[] arg) {
            LogError(String.Format(message, arg), ex);
        }

        public static void LogError(string message) {
            LoggerInstance.Error(message);
        }

        public static void LogWarning(string message) {
            LoggerInstance.Warn(message);
        }

        public static void LogInfo(string message) {
            LoggerInstance.Info(message);
        }

        public static void LogInfo(string message, params object[] arg) {
            LogInfo(String.Format(message, arg));
        }

        public static void LogDebug(string message, params object[] arg) {
            // An empty or null message is dropped here without being formatted or logged.
            if (!String.IsNullOrEmpty(message)) {
                LogDebug(String.Format(message, arg));
            }
        }

        public static void LogDebug(string message) {
            LoggerInstance.Debug(message);
        }

        public static void LogWarning(string message, params object[] arg) {
            LogWarning(String.Format(message, arg));
        }
    }
}

namespace com.bravarex.piwis.Ipc.Client.NamedPipe {
    using Custom;
    using Logging;

    /// <summary>
    /// The connection state lives in _connected; it starts from the constructor's open attempt,
    /// drops to false when the pipe reports closure, and is rechecked before every send.
    /// </summary>
    public class Dispatcher : IDisposable {
        public delegate void MessageReceivedHandler(object sender, IPCMessageEventArgs e);
        public event MessageReceivedHandler OnMessageReceived;        
        
        private bool _connected;
        private int _processId;
        private PipeConnector _connector;
        private readonly EnumApplication _app;
        private readonly bool _devMode;    
        private bool _disposed;

        /// <summary>
        /// Opens the pipe immediately; if that fails, the object still constructs, and the next
        /// send tries again through CheckConnection.
        /// </summary>
        public Dispatcher(int processId, EnumApplication app, bool devMode) {
            _processId = processId;
            _app = app;
            _devMode = devMode;
            _connector = new PipeConnector(_app);
            // Subscribing before OpenConnection lets messages that arrive right after opening
            // reach the handler.
            _connector.OnMessageReceived += _connector_OnMessageReceived;
            _connected = OpenConnection();
        }
        
        void _connector_OnMessageReceived(object sender, IPCMessageEventArgs e) {
            if (e.ConnectionClosed) {
                Logger.LogInfo(Resources.InfoStrings.INFO0025);
                // Closing the reader, sync reader and writer and clearing _connected makes the
                // next send reopen the connection instead of writing to a dead pipe.
                _connector.Reader.Close();
                _connector.ReaderSync.Close();
                _connector.Writer.Close();
                _connected = false;                                    
            } else {
                DispatchIncomingMessage(e.IncomingMessage);
            }
        }

        /// <summary>
        /// Acts as a filter: only the listed message types reach OnMessageReceived, and every other
        /// type is dropped silently.
        /// </summary>
        private void DispatchIncomingMessage(IPCMessage incomingMessage) {
            switch (incomingMessage.MsgType) {
                case MessageTypes.CHANGE_LANGUAGE:
                    RaiseIncomingMessageEvent(incomingMessage);
                    break;
                case MessageTypes.START_LOGGING:
                    RaiseIncomingMessageEvent(incomingMessage);
                    break;
                case MessageTypes.PPN_USER_LOGINTO:
                    RaiseIncomingMessageEvent(incomingMessage);
                    break;
                case MessageTypes.PPN_USER_LOGOUT:
                    RaiseIncomingMessageEvent(incomingMessage);
                    break;                    
                case MessageTypes.FUNCTION_GET_MDACOOKIE:
                    // Only a cookie message with no data is forwarded; one carrying data is
                    // dropped here.
                    if (incomingMessage.MsgData == null || incomingMessage.MsgData.Length == 0) {
                        RaiseIncomingMessageEvent(incomingMessage);
                    }
                    break;
                case MessageTypes.REFRESH_APPLICATION:
                    RaiseIncomingMessageEvent(incomingMessage);
                    break;
                default:
                    break;
            }
        }

        private void RaiseIncomingMessageEvent(IPCMessage incomingMessage) {
            IPCMessageEventArgs eventArgs = new IPCMessageEventArgs() { IncomingMessage = incomingMessage };
            // Raised on whatever thread the connector reports messages on, so subscribers must
            // handle their own threading.
            if (OnMessageReceived != null) {
                OnMessageReceived(this, eventArgs);
            }
        }

        /// <summary>
        /// msgType comes first here, but IPCMessage takes the error id first; the arguments are
        /// swapped on purpose in the next line.
        /// </summary>
        public void SendMessage(string msgType, string errorType, params string[] args) {
            IPCMessage msg = new IPCMessage(errorType, msgType, args);
            Logger.LogInfo(Resources.InfoStrings.INFO0003, msg.RawMessage);
            // When no connection can be opened, the message is logged as an error and dropped; no
            // exception reaches the caller.
            if (CheckConnection()) {
                _connector.SendMessage(msg);
            } else {
                Logger.LogError(Resources.ErrorStrings.ERROR0017);
            }
        }

        /// <summary>
        /// Returns an empty IPCTesterInfo with all properties at their defaults when the connection
        /// is down or the reply has no data; a reply with 1 to 13 items gives the same empty result
        /// through the array constructor.
        /// </summary>
        public IPCTesterInfo GetTesterInfoSync() {
            IPCMessage msg = new IPCMessage(ErrorTypes.NO_ERROR, MessageTypes.TESTER_INFORMATION);
            Logger.LogInfo(Resources.InfoStrings.INFO0003, msg.RawMessage);
            IPCTesterInfo info = new IPCTesterInfo();
            if (CheckConnection()) {
                IPCMessage returnMsg = _connector.SendSyncMessage(msg);
                if (returnMsg.MsgData.Length > 0) {
                    info = new IPCTesterInfo(returnMsg.MsgData);
                }
            }
            return info;
        }

        public IPCVciStatus GetVciStatusSync()
        {
            IPCMessage msg = new IPCMessage(ErrorTypes.NO_ERROR, MessageTypes.VCI_STATUS);
            Logger.LogInfo(Resources.InfoStrings.INFO0003, msg.RawMessage);
            IPCVciStatus info = new IPCVciStatus();
            if (CheckConnection())
            {
                IPCMessage returnMsg = _connector.SendSyncMessage(msg);
                if (returnMsg.MsgData.Length > 0)
                {
                    info = new IPCVciStatus(returnMsg.MsgData);
                }
            }
            return info;
        }

        /// <summary>
        /// False when not connected or when the reply is empty; otherwise the first data item goes
        /// through bool.Parse, which accepts only "true" or "false" in any letter case.
        /// </summary>
        public bool IsMotorsportTesterSync() {
            IPCMessage msg = new IPCMessage(ErrorTypes.NO_ERROR, MessageTypes.MOTORSPORT_TESTER);
            Logger.LogInfo(Resources.InfoStrings.INFO0003, msg.RawMessage);
            if (!CheckConnection())
                return false;
            IPCMessage returnMsg = _connector.SendSyncMessage(msg);
            return returnMsg.MsgData.Length > 0 && bool.Parse(returnMsg.MsgData[0]);
        }

        /// <summary>
        /// Needs at least two reply items and joins the first two with a colon, e.g. ["a","b"]
        /// gives "a:b"; any further items are ignored, and fewer than two gives an empty string.
        /// </summary>
        public string GetPDMLocationSync() {
            IPCMessage msg = new IPCMessage(ErrorTypes.NO_ERROR, MessageTypes.PDM_LOCATION);
            Logger.LogInfo(Resources.InfoStrings.INFO0003, msg.RawMessage);
            string resp = string.Empty;
            if (CheckConnection()) {
                IPCMessage returnMsg = _connector.SendSyncMessage(msg);
                if (returnMsg.MsgData.Length > 1) {
                    resp = returnMsg.MsgData[0] + ":" + returnMsg.MsgData[1];
                }
            }
            return resp;
        }

        /// <summary>
        /// Returns the first reply item, or "" when not connected or when the reply has no data.
        /// </summary>
        public string GetMDACookieSync() {
            IPCMessage msg = new IPCMessage(ErrorTypes.NO_ERROR, MessageTypes.FUNCTION_GET_MDACOOKIE);
            Logger.LogInfo(Resources.InfoStrings.INFO0003, msg.RawMessage);
            string resp = "";
            if (CheckConnection()) {
                IPCMessage returnMsg = _connector.SendSyncMessage(msg);
                if (returnMsg.MsgData != null && returnMsg.MsgData.Length > 0) {
                    resp = returnMsg.MsgData[0];
                }
            }
            return resp;
        }

        /// <summary>
        /// In dev mode this reports success without touching the connector, so CheckConnection
        /// always passes and requests still go to the connector.
        /// </summary>
        public bool OpenConnection() {
            return _devMode || _connector.OpenConnection();
        }

        /// <summary>
        /// Retries the open only while disconnected; once an attempt succeeds, later calls make no
        /// new attempt until a closed-connection event clears _connected.
        /// </summary>
        private bool CheckConnection() {
            if (!_connected) {
                _connected = OpenConnection();
            }
            return _connected;
        }

        #region IDisposable Implementation
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing) {
            // Makes repeat Dispose calls harmless; the connector is disposed at most once.
            if (_disposed) return;
            if (disposing) {
                _connector.Dispose();
            }
            _disposed = true;
        }
        #endregion

    }
}
