using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using com.bravarex.piwis.Ipc.Client;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace com.bravarex.piwis.Tests
{
    /// <summary>Records what the client hands to its listeners.</summary>
    public class RecordingListener : IPCLanguageListener, IPCLoggingListener, IPCApplicationListener,
        IPCUserSessionListener, IPCMDACookieListener
    {
        /// <summary>
        /// Written by the callbacks and polled by WaitFor from the test thread, so it must tolerate
        /// concurrent access.
        /// </summary>
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();
        public void OnLanguageChanged(string newLanguage) => Received.Enqueue("language " + newLanguage);
        public void OnLoggingChanged(bool isLoggingEnabled) => Received.Enqueue("logging " + isLoggingEnabled);
        public void OnRefresh(params string[] args) => Received.Enqueue("refresh " + string.Join("|", args));
        public void OnUserLogin(string userId, string firstname, string lastname) => Received.Enqueue($"login {userId} {firstname} {lastname}");
        public void OnUserLogout() => Received.Enqueue("logout");
        public string OnGetMDACookie() => "LISTENER-COOKIE";

        /// <summary>
        /// The last two listener kinds are added through IPCBaseClient, so the client passed in
        /// must be one, or the casts throw InvalidCastException.
        /// </summary>
        public void Register(IPCClient client)
        {
            client.AddLanguageListener(this);
            client.AddLoggingListener(this);
            client.AddApplicationListener(this);
            ((IPCBaseClient)client).AddUserSessionListener(this);
            ((IPCBaseClient)client).AddMDACookieListener(this);
        }
    }

    /// <summary>Runs the tester stand-in from stubs/ and collects what it prints.</summary>
    public sealed class TesterStandIn : IDisposable
    {
        private readonly Process _process;
        public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();

        public TesterStandIn()
        {
            // The path is resolved four levels up from the test output folder into the stubs
            // folder, and the program is run through mono.
            var exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../stubs/TesterStandIn/bin/Debug/net48/TesterStandIn.exe"));
            _process = new Process
            {
                StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\"")
                {
                    UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
                }
            };
            // A null Data marks the end of the stream and is skipped, so the queue holds only real
            // lines.
            _process.OutputDataReceived += (s, e) => { if (e.Data != null) Lines.Enqueue(e.Data); };
            _process.Start();
            // Asynchronous reading has to follow Start; only after this call do OutputDataReceived
            // events fill the queue.
            _process.BeginOutputReadLine();
            WaitFor(Lines, "ready");
        }

        public void Send(string line)
        {
            _process.StandardInput.WriteLine(line);
            _process.StandardInput.Flush();
        }

        /// <summary>
        /// Re-enumerates the sequence every 20 ms for up to 10 s and returns the first line that
        /// contains the text anywhere, not only as a prefix. Passing a LINQ filter over a queue
        /// works because each pass sees newly queued lines. Lines are never removed, so an older
        /// match is returned before a newer one. On timeout, the exception lists every line seen.
        /// </summary>
        public static string WaitFor(IEnumerable<string> lines, string text)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 10000)
            {
                var found = lines.FirstOrDefault(l => l.Contains(text));
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(20);
            }
            throw new TimeoutException("not seen: " + text + " in " + string.Join(" / ", lines));
        }

        public void Dispose()
        {
            // WaitForExit after Kill ensures the process is gone before the fixture is released.
            _process.Kill();
            _process.WaitForExit();
        }
    }
}
