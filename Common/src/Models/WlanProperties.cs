/*
 * Holds the WLAN state for a connection as bindable properties. Its setters follow the same
 * skip-if-equal, notify-and-validate pattern as the other models, though none of them carries a
 * validation attribute. The XML attribute below keeps the security key out of serialized output.
 */
using System.Xml.Serialization;

namespace com.bravarex.piwis.Common.Models
{
    public class WlanProperties : ModelBase
    {
        private string _networkSecurityKey;
        private bool _wlanRadioOn;
        private string _connectedProfile;
        private bool _isWlanConnected;
        private string _ssid;


        public string SSID
        {
            get { return _ssid; }
            set
            {
                if (value == _ssid) return;
                _ssid = value;
                NotifyPropertyChanged();
            }
        }


        /// <summary>
        /// XmlSerializer skips this property, so an instance written and read back has a null key
        /// and must have it entered again.
        /// </summary>
        [XmlIgnore]
        public string NetworkSecurityKey
        {
            get { return _networkSecurityKey; }
            set
            {
                if (value == _networkSecurityKey) return;
                _networkSecurityKey = value;
                NotifyPropertyChanged();
            }
        }


        public bool WlanRadioOn
        {
            get { return _wlanRadioOn; }
            set
            {
                if (value.Equals(_wlanRadioOn)) return;
                _wlanRadioOn = value;
                NotifyPropertyChanged();
            }
        }


        public bool IsWlanConnected
        {
            get { return _isWlanConnected; }
            set
            {
                if (value.Equals(_isWlanConnected)) return;
                _isWlanConnected = value;
                NotifyPropertyChanged();
            }
        }


        public string ConnectedProfile
        {
            get { return _connectedProfile; }
            set
            {
                if (value == _connectedProfile) return;
                _connectedProfile = value;
                NotifyPropertyChanged();
            }
        }
    }
}
