/*
 * Hands out one shared IPCClientImpl for the whole process, creating it on the first call.
 */
#region Using
using System.Windows.Forms;
using com.bravarex.piwis.Ipc.Client.Custom;
#endregion

namespace com.bravarex.piwis.Ipc.Client
{
    /// <summary>
    /// Klasse zur Bereitstellung einer Instanz des IPCClients
    /// </summary>
    public class IPCClientFactory
    {
        /// <summary>
        /// IPCClient-Instanz
        /// </summary>
        private static IPCClient singleton = null;

        /// <summary>
        /// Liefert eine Instanz eines IPCClients
        /// </summary>
        /// <param name="app">Applikation von der der IPCClient aufgerufen wird</param>
        /// <returns>IPCClient-Instanz</returns>
        public static IPCClient GetIPCClient(EnumApplication app)
        {
          // Only the first call's app argument is used. Later calls return the same instance
          // whatever application they pass.
          if (singleton == null)
            singleton = new IPCClientImpl(app);

          return singleton;
        }
    }
}
