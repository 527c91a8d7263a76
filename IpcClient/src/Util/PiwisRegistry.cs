/*
 * Exposes one registry value through a RegistryReader built once in the static constructor. The
 * System property rereads the value on every access and returns an empty string when Read yields
 * null.
 */
using com.bravarex.piwis.Ipc.Client.Logging;

namespace com.bravarex.piwis.Ipc.Client.Util
{
    public class PiwisRegistry
    {
        const string SystemName = "System";

        static readonly RegistryReader GuiSettingsReader;
        
        static PiwisRegistry()
        {
            GuiSettingsReader = new RegistryReader(@"Software\PIWIS\GUISettings");
        }

        public static string System
        {
            get
            {
                object result = GuiSettingsReader.Read(SystemName);
                return result == null
                           ? string.Empty
                           : result.ToString();
            }
        }
    }
}
