/*
 * Example: gets the IPC client, registers a listener of each kind and prints what they receive,
 * then calls the start, information and message methods. Without a tester (registry value System
 * empty) the developer window FrmDevMode opens; with one it talks to the tester over named pipes.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.Ipc.Client.Custom;

namespace IpcClientExample
{
    /// <summary>
    /// One object implements all five listener interfaces, so a single instance can be registered
    /// for every kind of event. Each handler only writes what it received to the console.
    /// </summary>
    internal class PrintingListener : IPCLanguageListener, IPCLoggingListener, IPCApplicationListener,
        IPCUserSessionListener, IPCMDACookieListener
    {
        public void OnLanguageChanged(string newLanguage) => Console.WriteLine("language: " + newLanguage);
        public void OnLoggingChanged(bool isLoggingEnabled) => Console.WriteLine("logging: " + isLoggingEnabled);
        public void OnRefresh(params string[] args) => Console.WriteLine("refresh: " + string.Join(" ", args));
        public void OnUserLogin(string userId, string firstname, string lastname) => Console.WriteLine($"login: {userId} {firstname} {lastname}");
        public void OnUserLogout() => Console.WriteLine("logout");

        /// <summary>
        /// This is the only handler with a return value. It logs the request and then answers with
        /// a fixed string.
        /// </summary>
        public string OnGetMDACookie()
        {
            Console.WriteLine("cookie requested");
            return "EXAMPLE-COOKIE";
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment, and the loop below pumps form messages
        /// on this thread through Application.DoEvents.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            var client = IPCClientFactory.GetIPCClient(EnumApplication.SCHALTPLANVIEWER);
            // The cast is needed because the user-session and cookie listeners, the cookie and PDM
            // getters and the Alert calls are made through IPCBaseClient, not through the
            // factory's return type. If the object is of another type, the cast throws
            // InvalidCastException.
            var baseClient = (IPCBaseClient)client;
            var listener = new PrintingListener();
            // Listeners are registered before any request or start call, so events that arrive
            // while those calls run are printed rather than missed.
            client.AddLanguageListener(listener);
            client.AddLoggingListener(listener);
            client.AddApplicationListener(listener);
            baseClient.AddUserSessionListener(listener);
            baseClient.AddMDACookieListener(listener);

            // Each answer's ValueArray is joined with '|', so every field is printed in the order
            // it arrived.
            Console.WriteLine("tester info: " + string.Join("|", client.GetTesterInfo().ValueArray));
            Console.WriteLine("vci status: " + string.Join("|", client.GetVciStatus().ValueArray));
            Console.WriteLine("motorsport: " + client.IsMotorsportTester());
            Console.WriteLine("cookie: " + baseClient.GetMDACookie());
            Console.WriteLine("pdm location: " + baseClient.GetPDMLocation());

            client.StartGFS("-xml=example");
            client.StartBrowser("http://localhost/");
            client.StartMesstechnik("-example");
            client.StartPIDT("PIDT.exe", "-example");
            client.StartSchaltplanviewer("-example");
            client.StartDatenverwaltung("-example");
            client.OpenPIDTVorgang("WP0ZZZ99ZTS392124", "de-DE");
            client.OpenTechnicalInfoForAktion("WP0ZZZ99ZTS392124", "de-DE", "42");
            // The same enum value is shown and then hidden, which exercises both directions of the
            // message call.
            client.ShowMessage(EnumGUIMessage.LowBattery, "20 %");
            client.HideMessage(EnumGUIMessage.LowBattery);
            baseClient.AlertUserLogin("u1", "Erika", "Mustermann");
            baseClient.AlertUserLogout();
            baseClient.AlertPpnStatusNoError();
            baseClient.AlertPpnStatusApp2AppError();

            Console.WriteLine("Waiting for events; Enter ends.");
            var done = false;
            // Console.ReadLine blocks, so it runs on its own thread and only sets the flag.
            // Because the thread is a background thread, it does not keep the process alive after
            // Main returns.
            new Thread(() => { Console.ReadLine(); done = true; }) { IsBackground = true }.Start();
            while (!done)
            {
                // With no form open the loop only sleeps. When the developer window is open,
                // DoEvents processes its messages on this thread so the window keeps responding.
                if (Application.OpenForms.Count > 0)
                {
                    Application.DoEvents();
                }
                // The 20 ms pause keeps the wait loop from spinning a core while it waits for
                // Enter.
                Thread.Sleep(20);
            }
            ((IDisposable)client).Dispose();
        }
    }
}
