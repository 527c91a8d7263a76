/*
 * Builds a message from its parts, parses its raw text back, and checks that the fields survive
 * the round trip. These are the process id (zero-padded to six digits, so 42 becomes 000042), the
 * error id, the type and the data.
 */
using System.Diagnostics;
using com.bravarex.piwis.Common.Ipc;
using Xunit;

namespace com.bravarex.piwis.Tests
{
    public class IpcMessageTests
    {
        [Fact]
        public void BuiltMessageParsesBackIntoItsParts()
        {
            var sent = new IPCMessage("0000", "2100", "a", "b");
            var received = new IPCMessage(sent.RawMessage);

            Assert.Equal(Process.GetCurrentProcess().Id.ToString("000000"), received.ProcessId);
            Assert.Equal("0000", received.ErrorId);
            Assert.Equal("2100", received.MsgType);
            Assert.Equal(new[] { "a", "b" }, received.MsgData);
        }
    }
}
