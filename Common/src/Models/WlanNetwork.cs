/*
 * Turns one entry from a native WLAN scan into a bindable model. The constructor decodes the SSID
 * bytes, tests the connected and has-profile flag bits, and copies the profile name and signal
 * quality. An entry whose SSID decodes empty is marked hidden and given a fixed label. The shared
 * HiddenNetwork instance carries the same label with no scan data. SignalQualityRange maps quality
 * into four steps.
 */
using System;
using System.Text;
using com.bravarex.piwis.Common.Util.Wlan;

namespace com.bravarex.piwis.Common.Models
{
    public class WlanNetwork : ModelBase
    {
        private string _profileName;
        private bool _connected;
        private string _name;
        private bool _hasProfile;
        private bool _isHidden;
        private int _signalQuality;

        /// <summary>
        /// Built once in the static constructor and shared by every user, so a change to its
        /// properties shows wherever it is bound.
        /// </summary>
        public static readonly WlanNetwork HiddenNetwork;


        private WlanNetwork()
        {
        }


        static WlanNetwork()
        {
            HiddenNetwork = new WlanNetwork
            {
                Name = "Other network...",
                Connected = false,
                HasProfile = false,
                ProfileName = string.Empty,
                SignalQuality = 0,
                IsHidden = true
            };
        }


        public WlanNetwork(WlanAvailableNetwork network)
        {
            // Decodes only the first SSIDLength bytes, as ASCII, so bytes above 127 come out as
            // '?'.
            Name = Encoding.ASCII.GetString(network.dot11Ssid.SSID, 0, (int)network.dot11Ssid.SSIDLength);
            // Masks out a single flag bit and compares it, so other bits set in flags do not
            // affect the result.
            Connected = (network.flags & WlanAvailableNetworkFlags.Connected) == WlanAvailableNetworkFlags.Connected;
            HasProfile = (network.flags & WlanAvailableNetworkFlags.HasProfile) == WlanAvailableNetworkFlags.HasProfile;
            ProfileName = network.profileName;
            SignalQuality = (int)network.wlanSignalQuality;
            // The test runs on the decoded SSID before the label replaces it, so a zero-length
            // SSID yields IsHidden true with Name "Other network...".
            IsHidden = String.IsNullOrEmpty(Name);
            if (IsHidden)
            {
                Name = "Other network...";
            }
        }


        public int SignalQuality
        {
            get { return _signalQuality; }
            set
            {
                if (value == _signalQuality) return;
                _signalQuality = value;
                NotifyPropertyChanged();
            }
        }


        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                if (value.Equals(_isHidden)) return;
                _isHidden = value;
                NotifyPropertyChanged();
            }
        }


        public bool HasProfile
        {
            get { return _hasProfile; }
            set
            {
                if (value.Equals(_hasProfile)) return;
                _hasProfile = value;
                NotifyPropertyChanged();
            }
        }


        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name) return;
                _name = value;
                NotifyPropertyChanged();
            }
        }


        public bool Connected
        {
            get { return _connected; }
            set
            {
                if (value.Equals(_connected)) return;
                _connected = value;
                NotifyPropertyChanged();
            }
        }


        public string ProfileName
        {
            get { return _profileName; }
            set
            {
                if (value == _profileName) return;
                _profileName = value;
                NotifyPropertyChanged();
            }
        }


        public int SignalQualityRange
        {
            get
            {
                // Returns the upper bound of a quarter band, for example 30 gives 50, 75 gives
                // 100, and anything below 25, including negatives, gives 25.
                if (SignalQuality < 25)
                    return 25;
                if (SignalQuality >= 25 && SignalQuality < 50)
                    return 50;
                if (SignalQuality >= 50 && SignalQuality < 75)
                    return 75;
                return 100;
            }
        }

    }
}
