using System;
using System.IO;
using System.Linq;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.Ipc.Client.Custom;
using Xunit;
using CommonRegistry = com.bravarex.piwis.Common.Registry.PiwisRegistry;

namespace com.bravarex.piwis.Tests
{
    /// <summary>IPCClientImpl with the registry value System set, against the tester stand-in.</summary>
    public class IpcClientTesterModeTests : IClassFixture<TesterStandIn>, IDisposable
    {
        /// <summary>
        /// Tests that need URL templates write this file, and Dispose deletes it so that templates
        /// never carry into the next test.
        /// </summary>
        private const string ConfigurationsPath = @"C:\PiwisApps\Conf\configurations.xml";
        private readonly TesterStandIn _tester;
        private readonly IPCClientImpl _client;
        private readonly RecordingListener _listener = new RecordingListener();

        public IpcClientTesterModeTests(TesterStandIn tester)
        {
            _tester = tester;
            TesterStandIn.WaitFor(_tester.Lines, "ready");
            // Drains every line left over from earlier tests. WaitFor returns the first match in
            // the queue, so an old handshake or "received:" line would otherwise satisfy this
            // test's waits.
            while (_tester.Lines.TryDequeue(out _)) { }
            // This is set before the client is constructed. Dispose resets it to empty because the
            // registry value is static and outlives the test.
            CommonRegistry.System = "Tester";
            _client = new IPCClientImpl(EnumApplication.SCHALTPLANVIEWER);
            _listener.Register(_client);
            // Blocks until the second handshake appears, so that no test body starts before the
            // client is connected.
            TesterStandIn.WaitFor(_tester.Lines, "handshake sync: ");
        }

        public void Dispose()
        {
            _client.Dispose();
            // Waiting for the disconnect keeps the next test's client from connecting while this
            // one is still closing.
            TesterStandIn.WaitFor(_tester.Lines, "disconnected");
            CommonRegistry.System = "";
            File.Delete(ConfigurationsPath);
        }

        private string Received(string message) => TesterStandIn.WaitFor(_tester.Lines.Where(l => l.StartsWith("received: ")), message);

        [Fact]
        public void ConnectsWithBothHandshakes()
        {
            Assert.EndsWith("|SCHALTPLANVIEWER", TesterStandIn.WaitFor(_tester.Lines, "handshake: "));
            Assert.EndsWith("|SCHALTPLANVIEWER", TesterStandIn.WaitFor(_tester.Lines, "handshake sync: "));
        }

        [Fact]
        public void StartMethodsSendTheirMessagesWithTheArguments()
        {
            _client.StartGFS("a", "b");
            _client.StartBrowser("http://localhost/");
            _client.StartMesstechnik("m");
            _client.StartPIDT("PIDT.exe", "p");
            _client.StartSchaltplanviewer("s");
            _client.StartDatenverwaltung("d");

            // Each expectation is the call's own code followed by its arguments joined by "|". For
            // example, StartGFS("a", "b") gives 00001003a|b, and a single-argument call has no
            // separator.
            Assert.EndsWith("00001003a|b", Received("00001003"));
            Assert.EndsWith("00001008http://localhost/", Received("00001008"));
            Assert.EndsWith("00001007m", Received("00001007"));
            Assert.EndsWith("00001000PIDT.exe|p", Received("00001000"));
            Assert.EndsWith("00001006s", Received("00001006"));
            Assert.EndsWith("00001010d", Received("00001010"));
        }

        [Fact]
        public void BrowserUrlsAreFilledFromTheTemplates()
        {
            File.WriteAllText(ConfigurationsPath, "<Configurations>" +
                "<ConfigItem ItemName=\"OpenPidtVorgangUrl\">http://localhost/p/{vin}/{language}</ConfigItem>" +
                "<ConfigItem ItemName=\"OpenTechnicalInfoUrl\">http://localhost/t/{vin}/{language}/{aktionsNr}</ConfigItem>" +
                "</Configurations>");

            _client.OpenPIDTVorgang("VIN1", "de-DE");
            // Both URLs travel under the same code, so each Received call looks for its own URL
            // prefix. The {vin}, {language} and {aktionsNr} placeholders are replaced by the
            // call's arguments, in that order.
            Assert.EndsWith("00001008http://localhost/p/VIN1/de-DE", Received("http://localhost/p/"));
            _client.OpenTechnicalInfoForAktion("VIN2", "fr-FR", "42");
            Assert.EndsWith("00001008http://localhost/t/VIN2/fr-FR/42", Received("http://localhost/t/"));
        }

        [Fact]
        public void AnUrlWithoutTemplateIsSentEmpty()
        {
            File.WriteAllText(ConfigurationsPath, "<Configurations />");

            _client.OpenTechnicalInfoForAktion("VIN", "de-DE", "42");

            // With no matching template, the message is the code with nothing after it, and the
            // call is not expected to throw.
            Assert.EndsWith("00001008", Received("00001008"));
        }

        [Fact]
        public void TesterInformationComesFromTheTester()
        {
            var info = _client.GetTesterInfo();
            Assert.Equal("T-4711", info.TesterId);
            Assert.Equal("Stuttgart", info.DealerCity);
            Assert.True(info.LoggingEnabled);
            Assert.Equal("EU", info.UnitRegion);
            Assert.Equal(new[] { "CONNECTED", "2.1.0", "VCI-0042" }, _client.GetVciStatus().ValueArray);
            Assert.False(_client.IsMotorsportTester());
        }

        [Fact]
        public void ShowAndHideMessagesCarryTheMessageTypeFirst()
        {
            _client.ShowMessage(EnumGUIMessage.LowBattery, "20 %");
            // The message type's value sits between the code and the "|"-separated arguments, and
            // HideMessage sends that value alone.
            Assert.EndsWith("000005004714|20 %", Received("00000500"));
            _client.HideMessage(EnumGUIMessage.LowBattery);
            Assert.EndsWith("000005014714", Received("00000501"));
        }

        [Fact]
        public void ShowMessageWithoutArgumentsSendsTheTypeAlone()
        {
            _client.ShowMessage(EnumGUIMessage.LicenseNotFound);

            Assert.EndsWith("000005004711", Received("00000500"));
        }

        [Fact]
        public void EventsFromTheTesterReachTheListeners()
        {
            _tester.Send("0100 fr-FR");
            _tester.Send("0201 TRUE");
            _tester.Send("2000 GFS|x");
            _tester.Send("0300 u7|Muster|Max");
            _tester.Send("0301");
            _tester.Send("0610");

            TesterStandIn.WaitFor(_listener.Received, "language fr-FR");
            TesterStandIn.WaitFor(_listener.Received, "logging True");
            TesterStandIn.WaitFor(_listener.Received, "refresh GFS|x");
            // The sent fields u7|Muster|Max arrive as id u7, first name Max and last name Muster,
            // so the wire order is id, last name, first name.
            TesterStandIn.WaitFor(_listener.Received, "login u7 Max Muster");
            TesterStandIn.WaitFor(_listener.Received, "logout");
            // The 0610 request is answered with the listener's own cookie, not with anything from
            // the tester.
            Assert.EndsWith("00000610LISTENER-COOKIE", Received("00000610LISTENER-COOKIE"));
        }

        [Fact]
        public void SessionRequestsAndAlertsGoToTheTester()
        {
            // GetMDACookie asks the tester and so returns the tester's cookie rather than the
            // listener's.
            Assert.Equal("TESTER-COOKIE", _client.GetMDACookie());
            Assert.Equal("localhost:8080", _client.GetPDMLocation());

            _client.AlertUserLogin("u1", "Erika", "Mustermann");
            // The client puts the last name before the first name on the wire, the same order the
            // event test decodes.
            Assert.EndsWith("00000300u1|Mustermann|Erika", Received("00000300"));
            _client.AlertUserLogout();
            Assert.EndsWith("00000301", Received("00000301"));
            _client.AlertPpnStatusNoError();
            Assert.EndsWith("00000302", Received("00000302"));
            _client.AlertPpnStatusApp2AppError();
            // The error alert ends in the same 0302 as the no-error alert, but with 0301 in place
            // of the leading zeros.
            Assert.EndsWith("03010302", Received("03010302"));

            // Because the client is disposed here, the class's Dispose disposes it a second time.
            // Its WaitFor then finds this same "disconnected" line, which is still queued.
            _client.Dispose();
            Assert.Contains("disconnected", TesterStandIn.WaitFor(_tester.Lines, "disconnected"));
        }
    }
}
