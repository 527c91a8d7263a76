/*
 * Parses and builds fixed-layout text messages for inter-process communication: a six-digit
 * process id, a four-character error id and a four-character type, followed by optional
 * '|'-separated data fields. The string constructor splits an incoming raw string into these
 * parts. The parameterized constructor works the other way, prefixing the current process id to
 * build RawMessage. All properties have public setters, so RawMessage and the parsed fields are
 * not kept in step after construction.
 */
using System;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Resources;
using com.bravarex.piwis.Common.Util;

namespace com.bravarex.piwis.Common.Ipc
{
    public class IPCMessage
    {
        //ProcessId + ErrorId + MessageType + Data = 6 + 4 + 4 + 0 = 14
        private const int StartIndex = 0;
        private const int ProcessIdLength = 6;
        private const int ErrorIdLength = 4;
        private const int MsgTypeLength = 4;
        /// <summary>
        /// Fourteen characters; strings shorter than this leave every header field empty. Example:
        /// "000123ERR1TYPEa|b" gives ProcessId "000123", ErrorId "ERR1", MsgType "TYPE" and MsgData
        /// ["a", "b"].
        /// </summary>
        private const int MsgMinLength = ProcessIdLength + ErrorIdLength + MsgTypeLength;
        private const char DataSeparator = '|';
        public string RawMessage { get; set; }
        public string ProcessId { get; set; }
        public string ErrorId { get; set; }
        public string MsgType { get; set; }
        public string[] MsgData { get; set; }

        /// <summary>
        /// A null msg throws from the Length checks, because the parsers catch only
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IPCMessage(string msg)
        {
            RawMessage = msg;
            ProcessId = GetProcessIdFromMessage(RawMessage);
            ErrorId = GetErrorIdFromMessage(RawMessage);
            MsgType = GetMsgTypeFromMessage(RawMessage);
            MsgData = GetMsgDataFromMessage(RawMessage, DataSeparator);
        }

        /// <summary>
        /// errId and msgType are concatenated without padding, so each must be exactly four
        /// characters for the fixed offsets used by the parsing constructor to recover them.
        /// </summary>
        public IPCMessage(string errId, string msgType, params string[] data)
        {
            ErrorId = errId;
            MsgType = msgType;
            MsgData = data;
            RawMessage = CreateIPCMessage(ErrorId, MsgType, MsgData);
        }

        /// <summary>
        /// Every field is empty except ProcessId, which stays null.
        /// </summary>
        public IPCMessage()
        {
            ErrorId = string.Empty;
            MsgType = string.Empty;
            MsgData = new[] { string.Empty };
            RawMessage = string.Empty;
        }

        private string GetProcessIdFromMessage(string msg)
        {
            var processId = "";
            try
            {
                if (msg.Length >= MsgMinLength)
                {
                    processId = msg.Substring(StartIndex, ProcessIdLength);
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0009, msg), e);
            }
            return processId;
        }

        private string GetErrorIdFromMessage(string msg)
        {
            var errorId = "";
            try
            {
                if (msg.Length >= MsgMinLength)
                {
                    errorId = msg.Substring(ProcessIdLength, ErrorIdLength);
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0009, msg), e);
            }
            return errorId;
        }

        private string GetMsgTypeFromMessage(string msg)
        {
            var msgType = "";
            try
            {
                if (msg.Length >= MsgMinLength)
                {
                    msgType = msg.Substring(ProcessIdLength + ErrorIdLength, MsgTypeLength);
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0009, msg), e);
            }
            return msgType;
        }

        private string[] GetMsgDataFromMessage(string msg, char separator)
        {
            var data = new string[] { };
            try
            {
                // Strictly greater: a message of exactly 14 characters has no data and yields an
                // empty array, while "000123ERR1TYPE|" yields two empty fields.
                if (msg.Length > MsgMinLength)
                {
                    data = msg.Substring(MsgMinLength, msg.Length - MsgMinLength).Split(separator);
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0009, msg), e);
            }
            return data;
        }

        /// <summary>
        /// Create and return the send the message
        /// </summary>
        private string CreateIPCMessage(string errId, string msgType, params string[] msgData)
        {
            // Fields are joined without escaping, so a field that contains '|' is read back as two
            // fields.
            var message = GetCurrentProcessIdForIPCMessage() + errId + msgType + ConcatStringArrayWithSeparator(DataSeparator, msgData);
            return message;
        }

        private string ConcatStringArrayWithSeparator(char separator, params string[] stringArray)
        {
            var concatString = "";
            if (stringArray != null)
            {
                concatString = string.Join(separator.ToString(), stringArray);
            }
            return concatString;
        }

        private string GetCurrentProcessIdForIPCMessage()
        {
            // Boxed so that a null result can be replaced with 0. The id is then zero-padded to
            // six digits, for example 4321 becomes "004321".
            object pid = ProcessMethods.GetCurrentProcessId();
            if (pid == null)
            {
                pid = 0;
            }
            return string.Format("{0:000000}", (int)pid);
        }
    }
}
