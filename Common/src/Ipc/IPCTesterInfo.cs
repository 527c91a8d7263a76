/*
 * Holds tester and dealer settings and flattens them into a positional string array.
 */
using System.Collections.Generic;

namespace com.bravarex.piwis.Common.Ipc
{
    public class IPCTesterInfo
    {
        public string TesterId { get; set; }
        public string TesterVersion { get; set; }
        public string DealerId { get; set; }
        public string DealerName { get; set; }
        public string DealerStreet { get; set; }
        public string DealerZip { get; set; }
        public string DealerCity { get; set; }
        public string Country { get; set; }
        public string FuelQuality { get; set; }
        public bool LoggingEnabled { get; set; }
        public bool TesterEnv { get; set; }
        public string CurrentLanguage { get; set; }
        public string IsLicensed { get; set; }
        public string UnitRegion { get; set; }

        /// <summary>
        /// Order is positional and differs from the order of declaration: the dealer name, street,
        /// zip and city come after CurrentLanguage, not next to DealerId, so readers must use these
        /// indexes. Booleans become lowercase "true" or "false". Null strings stay null in the
        /// array; if the array is passed to IPCMessage, string.Join writes them as empty fields.
        /// </summary>
        public string[] ValueArray
        {
            get
            {
                var l = new List<string>
                {
                    TesterId,
                    TesterVersion,
                    DealerId,
                    Country,
                    FuelQuality,
                    LoggingEnabled ? "true" : "false",
                    TesterEnv ? "true" : "false",
                    CurrentLanguage,
                    DealerName,
                    DealerStreet,
                    DealerZip,
                    DealerCity,
                    IsLicensed,
                    UnitRegion
                };
                return l.ToArray();
            }
        }
    }
}
