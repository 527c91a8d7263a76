/*
 * Tests message parsing edge cases, information classes built from too few fields, and
 * PipeConnector against pipe servers the test owns. A helper plays the tester's side of both
 * handshakes. The pipe tests check that events carrying a process id other than the handshake's
 * are dropped, and that a synchronous request returns once the tester closes its answer pipe.
 */
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.Ipc.Client.Custom;
using com.bravarex.piwis.Ipc.Client.NamedPipe;
using Xunit;

namespace com.bravarex.piwis.Tests
{
    public class IpcClientRulesTests
    {
        /// <summary>
        /// Neither input has a full header, so process id, type and data all come back empty.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("0012340000")]
        public void ShortMessagesHaveNoParts(string raw)
        {
            var message = new IPCMessage(raw);

            Assert.Equal("", message.ProcessId);
            Assert.Equal("", message.MsgType);
            Assert.Empty(message.MsgData);
        }

        [Fact]
        public void MessageWithoutDataHasNoFields()
        {
            // In this fourteen-character message the type is the four characters after the first
            // ten. Nothing follows it, so there are no data fields.
            var message = new IPCMessage("00123400000301");

            Assert.Equal("0301", message.MsgType);
            Assert.Empty(message.MsgData);
        }

        [Fact]
        public void TooFewFieldsLeaveTheInformationEmpty()
        {
            // Thirteen fields are too few for tester information, and two are too few for VCI
            // status, so the first field stays null.
            Assert.Null(new IPCTesterInfo(new string[13]).TesterId);
            Assert.Null(new IPCVciStatus(new[] { "a", "b" }).Status);
        }

        /// <summary>Plays the tester's side of both handshakes; returns the writer of the event pipe.</summary>
        private static StreamWriter Handshake(PipeConnector connector, NamedPipeServerStream s2c,
            NamedPipeServerStream s2cSync, NamedPipeServerStream c2s)
        {
            var open = Task.Run(() => connector.OpenConnection());
            s2c.WaitForConnection();
            var events = new StreamWriter(s2c) { AutoFlush = true };
            events.WriteLine("77777700000000" + "1");
            c2s.WaitForConnection();
            var reader = new StreamReader(c2s);
            reader.ReadLine();
            s2cSync.WaitForConnection();
            new StreamWriter(s2cSync) { AutoFlush = true }.WriteLine("77777700000000" + "1");
            reader.ReadLine();
            Assert.True(open.Result);
            return events;
        }

        [Fact]
        public void MessagesFromAnotherProcessAreDropped()
        {
            using (var s2c = new NamedPipeServerStream("ipcPipeS2C", PipeDirection.Out))
            using (var s2cSync = new NamedPipeServerStream("ipcPipeS2CSync", PipeDirection.Out))
            using (var c2s = new NamedPipeServerStream("ipcPipeC2S", PipeDirection.InOut))
            using (var connector = new PipeConnector(EnumApplication.GFS))
            {
                var received = new ConcurrentQueue<string>();
                // The handler may run on another thread than the test, so received messages go
                // into a concurrent queue.
                connector.OnMessageReceived += (s, e) => received.Enqueue(e.IncomingMessage.RawMessage);
                var events = Handshake(connector, s2c, s2cSync, c2s);

                // Both lines use the same type and data layout, but only the second carries the
                // process id sent in the handshake. After the second arrives and a further 200 ms
                // pass, the first must still be absent.
                events.WriteLine("88888800000100xx-XX");
                events.WriteLine("77777700000100de-DE");

                TesterStandIn.WaitFor(received, "de-DE");
                Thread.Sleep(200);
                Assert.DoesNotContain(received, m => m.Contains("xx-XX"));
            }
        }

        [Fact]
        public void SyncRequestEndsWhenTheTesterClosesItsAnswerPipe()
        {
            using (var s2c = new NamedPipeServerStream("ipcPipeS2C", PipeDirection.Out))
            using (var s2cSync = new NamedPipeServerStream("ipcPipeS2CSync", PipeDirection.Out))
            using (var c2s = new NamedPipeServerStream("ipcPipeC2S", PipeDirection.InOut))
            using (var connector = new PipeConnector(EnumApplication.GFS))
            {
                Handshake(connector, s2c, s2cSync, c2s);
                // The answer pipe is closed right after the handshake. The request must then
                // return within 5 s with empty data instead of waiting for an answer that never
                // comes.
                s2cSync.Dispose();

                var request = Task.Run(() => connector.SendSyncMessage(new IPCMessage("0000", "2100")));

                Assert.True(request.Wait(5000));
                Assert.Empty(request.Result.MsgData);
            }
        }
    }
}
