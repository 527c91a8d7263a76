/*
 * Connects this process as a client to a local named-pipe server over three pipes: an inbound pipe
 * for unsolicited messages, a second inbound pipe for replies to synchronous requests, and one
 * outbound pipe that all sends share. OpenConnection connects the inbound pipe and handshakes on
 * it, which also opens the outbound writer and records the server's process id. It then connects
 * and handshakes the sync pipe, and only after that starts a background worker. The worker reads
 * lines from the inbound pipe and reports each one as progress; the progress handler drops lines
 * from any other process id and raises OnMessageReceived for the rest. When the worker ends, one
 * last event with ConnectionClosed set is raised.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using com.bravarex.piwis.Ipc.Client.Custom;
using com.bravarex.piwis.Ipc.Client.Logging;
using com.bravarex.piwis.Ipc.Client.Resources;

namespace com.bravarex.piwis.Ipc.Client.NamedPipe
{
    /// <summary>
    /// Owns the worker and the three streams once they are opened; Dispose closes each stream that
    /// is non-null.
    /// </summary>
    public class PipeConnector : IDisposable
    {
        public delegate void MessageReceivedHandler(Object sender, IPCMessageEventArgs e);

        #region Variablen
        /// <summary>
        /// Raised with ConnectionClosed false for each accepted server message, and once with
        /// ConnectionClosed true and an empty message after the reading worker stops.
        /// </summary>
        public event MessageReceivedHandler OnMessageReceived;

        /// <summary>
        /// The two S2C pipes are opened read-only by this client; the C2S pipe is opened InOut but
        /// is only written to.
        /// </summary>
        const string PipeInName = "ipcPipeS2C";
        const string PipeInSyncName = "ipcPipeS2CSync";
        const string PipeOutName = "ipcPipeC2S";

        /// <summary>
        /// Null until the main handshake connects the outbound pipe; SendMessage uses it for
        /// ordinary requests, sync requests and the handshake replies of both inbound pipes.
        /// </summary>
        public StreamWriter Writer;
        public StreamReader Reader;
        /// <summary>
        /// Read only by SendSyncMessage, so replies to sync requests never reach the worker that
        /// reads Reader.
        /// </summary>
        public StreamReader ReaderSync;

        readonly BackgroundWorker _pipeInWorker;
        /// <summary>
        /// First data field of the main handshake message, stored by SetIds.
        /// </summary>
        string _id;
        bool _disposed;
        readonly EnumApplication _app;
        /// <summary>
        /// Server process id taken from the main handshake; every incoming message must carry this
        /// id to be raised as an event.
        /// </summary>
        string _pidIPCServer;
        #endregion

        public PipeConnector(EnumApplication app)
        {
            _pipeInWorker = new BackgroundWorker();
            _pipeInWorker.DoWork += PipeInWorkerDoWork;
            _pipeInWorker.RunWorkerCompleted += PipeInWorkerCompleted;
            _pipeInWorker.ProgressChanged += PipeInWorkerProgressChanged;
            // Progress carries each read line out of DoWork, and cancellation is needed because
            // DoWork stops itself through CancelAsync when the pipe ends.
            _pipeInWorker.WorkerReportsProgress = true;
            _pipeInWorker.WorkerSupportsCancellation = true;
            _app = app;
            _id = "";
        }

        /// <summary>
        /// Only percentage 0 with a non-null state is treated as a message, which matches what
        /// DoWork reports; the line is parsed here rather than in DoWork.
        /// </summary>
        private void PipeInWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                if (e.UserState != null)
                {
                    IPCMessage incomingMessage = new IPCMessage(e.UserState.ToString());

                    // If the handshake recorded id 4120 and a line carries 5300, the line is
                    // logged as an error and no event is raised.
                    if (incomingMessage.ProcessId == _pidIPCServer)
                    {
                        Logger.LogInfo(string.Format(InfoStrings.INFO0007, incomingMessage.RawMessage));
                        var receivedMessageArgs = new IPCMessageEventArgs { IncomingMessage = incomingMessage, ConnectionClosed = false };
                        RaiseMessageEvent(receivedMessageArgs);
                    }
                    else
                    {
                        Logger.LogError(string.Format(ErrorStrings.ERROR0022, _pidIPCServer, incomingMessage.RawMessage));
                    }
                }
            }
        }

        /// <summary>
        /// Runs once after DoWork returns, whether through end of stream or an exception, and turns
        /// that into a ConnectionClosed event with an empty message.
        /// </summary>
        void PipeInWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Logger.LogInfo(InfoStrings.INFO0009);
            IPCMessageEventArgs receivedMessageArgs = new IPCMessageEventArgs { ConnectionClosed = true, IncomingMessage = new IPCMessage() };
            RaiseMessageEvent(receivedMessageArgs);
        }

        /// <summary>
        /// ReadMessage blocks on the pipe. A null line, from end of stream or an IOException,
        /// closes Reader and requests cancellation, so the loop ends at the next check. An empty
        /// line is skipped, and that includes the empty string ReadMessage returns after an
        /// OutOfMemoryException.
        /// </summary>
        void PipeInWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            while (!_pipeInWorker.CancellationPending)
            {
                string message = ReadMessage(Reader);
                // Only the close and report calls are inside this try; ReadMessage handles its own
                // exceptions.
                try
                {
                    if (message == null)
                    {
                        Reader.Close();
                        _pipeInWorker.CancelAsync();
                    }
                    else
                    {
                        if (message != "")
                            _pipeInWorker.ReportProgress(0, message);
                    }
                }
                catch (ObjectDisposedException ex)
                {
                    Logger.LogError(ErrorStrings.ERROR0031, ex);
                }
            }
        }

        /// <summary>
        /// The order is required: only the main handshake opens Writer, and the sync handshake
        /// sends its reply on Writer. The method returns false at the first step that fails and
        /// leaves any stream already opened for Dispose to close.
        /// </summary>
        public bool OpenConnection()
        {
            bool success = false;

            Logger.LogInfo(InfoStrings.INFO0005);

            success = ConnectPipeIn(PipeInName, out Reader);

            if (success)
            {
                // Because of the short-circuit, the sync pipe is not attempted when the main
                // handshake fails.
                success = HandshakeWithServer(Reader, false) && OpenSyncConnection();
            }

            if (success)
            {
                // The worker starts last so that it cannot consume the handshake line that
                // HandshakeWithServer reads from Reader.
                StartIncomingWorker();
            }

            return success;
        }

        /// <summary>
        /// Writes the raw message as one line and flushes it so the server can read it at once.
        /// Returns false without writing when Writer is null, and false after logging on a dispose,
        /// I/O or encoding failure.
        /// </summary>
        public bool SendMessage(IPCMessage msg)
        {
            bool success = false;
            try
            {
                if (Writer != null)
                {
                    Writer.WriteLine(msg.RawMessage);
                    Writer.Flush();
                    success = true;
                    Logger.LogInfo(string.Format(DebugStrings.DEBUG0006, msg.RawMessage, success));
                }
            }
            catch (ObjectDisposedException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0020, msg), ex);
            }
            catch (IOException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0020, msg), ex);
            }
            catch (System.Text.EncoderFallbackException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0020, msg), ex);
            }

            return success;
        }

        /// <summary>
        /// Reads the sync pipe until a reply with the same MsgType arrives and discards replies of
        /// other types. At end of pipe the result is parsed from an empty string, and a failed send
        /// returns a default IPCMessage. While the pipe stays open with no matching reply, the call
        /// blocks.
        /// </summary>
        public IPCMessage SendSyncMessage(IPCMessage msg)
        {
            IPCMessage respMsg = new IPCMessage();

            if (SendMessage(msg))
            {
                string line = ReadMessage(ReaderSync);
                respMsg = new IPCMessage(line ?? string.Empty);
                while (line != null && respMsg.MsgType != msg.MsgType)
                {
                    line = ReadMessage(ReaderSync);
                    respMsg = new IPCMessage(line ?? string.Empty);
                }
            }
            return respMsg;
        }

        void RaiseMessageEvent(IPCMessageEventArgs args)
        {
            if (OnMessageReceived != null)
            {
                OnMessageReceived(this, args);
            }
        }

        /// <summary>
        /// Public, yet it depends on Writer having been opened by the main handshake, because the
        /// sync handshake reply is written there.
        /// </summary>
        public bool OpenSyncConnection()
        {
            Logger.LogInfo(InfoStrings.INFO0011);
            return (ConnectPipeIn(PipeInSyncName, out ReaderSync) &&
                    HandshakeWithServer(ReaderSync, true));
        }

        /// <summary>
        /// Reads one line and accepts it only when its data holds exactly one field; a missing line
        /// is parsed as an empty string. Success means the reply was written, so a null Writer
        /// yields false.
        /// </summary>
        bool HandshakeWithServer(StreamReader reader, bool sync)
        {
            bool success = false;
            if (reader != null)
            {
                IPCMessage handshakeIn = new IPCMessage(ReadMessage(reader) ?? string.Empty);
                if (handshakeIn.MsgData != null)
                {
                    if (handshakeIn.MsgData.Length == 1)
                    {
                        Logger.LogInfo(string.Format(InfoStrings.INFO0008, handshakeIn.RawMessage));
                        IPCMessage handShakeOut = CreateHandshakeMessage(handshakeIn, sync);

                        // Only the main handshake opens the outbound pipe. Connect without a
                        // timeout waits until the server side is available.
                        if (!sync)
                            ConnectPipeInOut(PipeOutName, out Writer);

                        if (Writer != null)
                        {
                            success = SendMessage(handShakeOut);
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Echoes the incoming error id and type, with the data set to the incoming first field
        /// followed by the application name: data ["abc"] with app X gives ["abc", "X"]. Under
        /// HandshakeWithServer's one-field check, the first branch is the one taken.
        /// </summary>
        IPCMessage CreateHandshakeMessage(IPCMessage handshakeIn, bool sync)
        {
            IPCMessage msg = handshakeIn.MsgData.Length > 0 ?
                new IPCMessage(handshakeIn.ErrorId, handshakeIn.MsgType, new string[] { handshakeIn.MsgData[0], _app.ToString() }) :
                new IPCMessage(handshakeIn.ErrorId, handshakeIn.MsgType, new string[] { _app.ToString() });

            // The sync handshake leaves the recorded server id and _id unchanged.
            if (!sync)
                SetIds(handshakeIn);
            return msg;
        }

        /// <summary>
        /// Requires MsgData to have at least one element.
        /// </summary>
        void SetIds(IPCMessage msg)
        {
            _pidIPCServer = msg.ProcessId;
            _id = msg.MsgData[0];
        }

        /// <summary>
        /// Returns the next line, null at end of stream or after an IOException, and an empty
        /// string after an OutOfMemoryException; every non-null line is logged.
        /// </summary>
        string ReadMessage(StreamReader reader)
        {
            string line = "";
            try
            {
                line = reader.ReadLine();
                if (line != null)
                    Logger.LogInfo(string.Format(DebugStrings.DEBUG0009, line));
            }
            catch (OutOfMemoryException ex)
            {
                Logger.LogError(ErrorStrings.ERROR0021, ex);
            }
            catch (IOException ex)
            {
                Logger.LogError(ErrorStrings.ERROR0021, ex);
                line = null;
            }

            return line;
        }

        /// <summary>
        /// Connects read-only to a pipe on the local machine and waits at most 1500 ms. Returns
        /// true once Connect returns even when reader stays null, which HandshakeWithServer then
        /// treats as failure. A timeout, argument or state exception is logged and returns false
        /// with a null reader. The derived argument exceptions must precede ArgumentException, as
        /// C# requires.
        /// </summary>
        bool ConnectPipeIn(string pipeName, out StreamReader reader)
        {
            reader = null;
            bool success = false;
            try
            {
                Logger.LogInfo(string.Format(InfoStrings.INFO0006, pipeName));
                var pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.In);
                pipeClient.Connect(1500);
                if (pipeClient.IsConnected)
                    reader = new StreamReader(pipeClient);
                success = true;
            }
            catch (TimeoutException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
                success = false;
            }
            catch (ArgumentNullException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
                success = false;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
                success = false;
            }
            catch (ArgumentException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
                success = false;
            }
            catch (InvalidOperationException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// On any caught failure writer stays null, which HandshakeWithServer treats as a failed
        /// handshake.
        /// </summary>
        void ConnectPipeInOut(string pipeName, out StreamWriter writer)
        {
            writer = null;
            try
            {
                Logger.LogInfo(string.Format(InfoStrings.INFO0006, pipeName));
                var pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
                pipeClient.Connect();
                if (pipeClient.IsConnected)
                    writer = new StreamWriter(pipeClient);
            }
            catch (ArgumentNullException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
            }
            catch (ArgumentException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
            }
            catch (InvalidOperationException ex)
            {
                Logger.LogError(string.Format(ErrorStrings.ERROR0018, pipeName), ex);
            }
        }

        /// <summary>
        /// The IsBusy check avoids a second RunWorkerAsync, which would throw; the catch logs that
        /// exception if it still occurs.
        /// </summary>
        void StartIncomingWorker()
        {
            try
            {
                if (!_pipeInWorker.IsBusy)
                {
                    Logger.LogInfo(InfoStrings.INFO0010);
                    _pipeInWorker.RunWorkerAsync();
                }
            }
            catch (InvalidOperationException ex)
            {
                Logger.LogError(ErrorStrings.ERROR0019, ex);
            }
        }

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. The worker is disposed first, then
        /// Writer, Reader and ReaderSync are closed if they are set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _pipeInWorker.Dispose();
                    if (Writer != null)
                    {
                        Writer.Close();
                        Writer.Dispose();
                    }
                    if (Reader != null)
                    {
                        Reader.Close();
                        Reader.Dispose();
                    }
                    if (ReaderSync != null)
                    {
                        ReaderSync.Close();
                        ReaderSync.Dispose();
                    }
                }
            }
            _disposed = true;
        }
        #endregion
    }
}
