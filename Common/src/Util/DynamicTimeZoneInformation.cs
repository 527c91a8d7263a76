/*
 * Mirrors the Win32 DYNAMIC_TIME_ZONE_INFORMATION layout so that a time zone can be passed to
 * native time-zone calls. The constructor copies the biases and transition dates from a
 * RegistryTimeZoneInformation and takes the names and key name as strings.
 */
using System.Runtime.InteropServices;

namespace com.bravarex.piwis.Common.Util
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DynamicTimeZoneInformation
    {
        public int Bias;

        /// <summary>
        /// ByValTStr with SizeConst 32 marshals a fixed 32-character UTF-16 buffer that includes
        /// the terminator, so a longer name is cut short.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;

        public SystemTime StandardDate;

        public int StandardBias;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;

        public SystemTime DaylightDate;

        public int DaylightBias;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string TimeZoneKeyName;

        /// <summary>
        /// U1 makes the flag a single byte rather than a four-byte BOOL, which keeps the native
        /// layout.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool DynamicDaylightTimeDisabled;

        public DynamicTimeZoneInformation(RegistryTimeZoneInformation registryTimeZoneInformation, string daylightName, string standardName, string timeZoneKeyName)
        {
            Bias = registryTimeZoneInformation.Bias;
            DaylightBias = registryTimeZoneInformation.DaylightBias;
            StandardBias = registryTimeZoneInformation.StandardBias;
            DaylightDate = registryTimeZoneInformation.DaylightDate;
            StandardDate = registryTimeZoneInformation.StandardDate;
            DaylightName = daylightName;
            StandardName = standardName;
            TimeZoneKeyName = timeZoneKeyName;
            // This constructor always leaves dynamic daylight time enabled.
            DynamicDaylightTimeDisabled = false;
        }
    }
}
