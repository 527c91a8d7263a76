/*
 * Event data for a received IPC message, naming its sender and flagging a closed connection.
 */
using System;

namespace com.bravarex.piwis.Common.Ipc
{
    public class IPCMessageEventArgs : EventArgs
    {
        public IPCMessage IncomingMessage { get; set; }
        public string Sender { get; set; }
        public bool ConnectionClosed { get; set; }
    }
}
