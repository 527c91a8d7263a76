/*
 * Exception type for the IPC code that carries only a message.
 */
using System;
namespace com.bravarex.piwis.Common.Ipc
{
    [Serializable]

    public class IPCException : Exception
    {
        public IPCException(string message) : base(message) { }
    }
}
