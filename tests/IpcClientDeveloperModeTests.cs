/*
 * Each test gets a new client created with the registry value System cleared and a
 * RecordingListener registered on it, so changes made in the developer window can be traced to
 * listener calls. Dispose closes every open developer window and then the client, so later tests
 * start clean. Window controls are private fields and are reached through reflection. Start tests
 * rewrite the client assembly's settings file and reset the entry in finally.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.Ipc.Client.Custom;
using Xunit;
using CommonRegistry = com.bravarex.piwis.Common.Registry.PiwisRegistry;

namespace com.bravarex.piwis.Tests
{
    /// <summary>IPCClientImpl with the registry value System empty: FrmDevMode and the shipped settings file.</summary>
    public class IpcClientDeveloperModeTests : IDisposable
    {
        private readonly IPCClientImpl _client;
        private readonly RecordingListener _listener = new RecordingListener();

        public IpcClientDeveloperModeTests()
        {
            // System is cleared before the client is built, so the client starts in developer
            // mode.
            CommonRegistry.System = "";
            _client = new IPCClientImpl(EnumApplication.GFS);
            _listener.Register(_client);
        }

        public void Dispose()
        {
            // ToList copies the forms first, because closing a form removes it from OpenForms
            // while it is being enumerated.
            foreach (var form in Application.OpenForms.OfType<FrmDevMode>().ToList())
            {
                form.Close();
            }
            _client.Dispose();
        }

        /// <summary>
        /// Reads a private instance field by name. If a control is renamed, GetField returns null
        /// and the call throws NullReferenceException.
        /// </summary>
        private static T Control<T>(FrmDevMode form, string name) =>
            (T)typeof(FrmDevMode).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        [Fact]
        public void DeveloperWindowChangesReachTheListeners()
        {
            // Last() takes the most recently opened developer window, which is this test's.
            var form = Application.OpenForms.OfType<FrmDevMode>().Last();

            Control<ComboBox>(form, "cboLanguage").SelectedItem = "Französisch";
            Control<CheckBox>(form, "chkLogging").Checked = true;

            // Both changes must reach the listener in the order they were made, and the tester
            // information must reflect the new language.
            Assert.Equal(new[] { "language fr-FR", "logging True" }, _listener.Received.ToArray());
            Assert.Equal("fr-FR", _client.GetTesterInfo().CurrentLanguage);
        }

        [Fact]
        public void InformationComesFromTheSettingsFile()
        {
            // Every value checked here comes from the shipped settings file.
            var info = _client.GetTesterInfo();
            Assert.Equal("DEV-TESTER", info.TesterId);
            Assert.Equal("de-DE", info.CurrentLanguage);
            Assert.Equal(new[] { "NOT_CONNECTED", "0.0.0", "DEV-VCI" }, _client.GetVciStatus().ValueArray);
            Assert.False(_client.IsMotorsportTester());
            Assert.Equal("0123TESTCOOKIE", _client.GetMDACookie());
        }

        [Fact]
        public void StartRunsTheProgramItsSettingsOrFirstArgumentName()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var output = Path.Combine(folder, "started.txt");
            var script = Path.Combine(folder, "program.sh");
            // The script appends its arguments as one line to started.txt, so each run leaves a
            // line.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> " + output + "\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            var config = ConfigurationManager.OpenExeConfiguration(typeof(IPCClientImpl).Assembly.Location);
            config.AppSettings.Settings["GFS"].Value = script;
            config.Save();
            try
            {
                // The file must end up with exactly the lines "gfs" and "pidt". The
                // single-argument StartPIDT call must therefore leave no line, GFS must take its
                // program from the settings, and PIDT from its first argument.
                _client.StartPIDT(script);
                _client.StartGFS("gfs");
                _client.StartPIDT(script, "pidt");

                var watch = Stopwatch.StartNew();
                // Waits up to 10 s for two lines, then 300 ms more so a late extra line would
                // still show up. The lines are sorted because the two programs may finish in
                // either order.
                while (watch.ElapsedMilliseconds < 10000 && (!File.Exists(output) || File.ReadAllLines(output).Length < 2))
                {
                    Thread.Sleep(50);
                }
                Thread.Sleep(300);
                Assert.Equal(new[] { "gfs", "pidt" }, File.ReadAllLines(output).OrderBy(l => l));
            }
            finally
            {
                config.AppSettings.Settings["GFS"].Value = "";
                config.Save();
                Directory.Delete(folder, true);
            }
        }
    }
}
