/*
 * The native WLAN_AVAILABLE_NETWORK record of wlanapi, as WlanNetwork reads it.
 */
using System;
using System.Runtime.InteropServices;

namespace com.bravarex.piwis.Common.Util.Wlan
{
    /// <summary>
    /// Dot11Ssid holds up to 32 SSID bytes; only the first SSIDLength of them belong to the name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Dot11Ssid
    {
        public uint SSIDLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] SSID;
    }

    [Flags]
    public enum WlanAvailableNetworkFlags
    {
        Connected = 0x00000001,
        HasProfile = 0x00000002
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WlanAvailableNetwork
    {
        /// <summary>
        /// ByValTStr with the Unicode charset inlines 256 UTF-16 characters to match the native
        /// fixed-size profile name buffer, so field order and sizes must stay as declared.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string profileName;

        public Dot11Ssid dot11Ssid;

        public int dot11BssType;

        public uint numberOfBssids;

        public bool networkConnectable;

        public uint wlanNotConnectableReason;

        private uint numberOfPhyTypes;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        private int[] dot11PhyTypes;

        public bool morePhyTypes;

        public uint wlanSignalQuality;

        public bool securityEnabled;

        public int dot11DefaultAuthAlgorithm;

        public int dot11DefaultCipherAlgorithm;

        /// <summary>
        /// Both bits can be set together, for example 3 for a connected network that also has a
        /// saved profile.
        /// </summary>
        public WlanAvailableNetworkFlags flags;

        public uint reserved;
    }
}
