/*
 * Describes the settings of one network adapter, deriving from ModelBase and raising
 * NotifyPropertyChanged from the flag setters. The constructor creates the IPv4, IPv6 and WLAN
 * property objects, so they are never null on a new instance. ActiveIpVersion is a text summary
 * computed from the two IP-active flags.
 */
using System.Net.NetworkInformation;
using com.bravarex.piwis.Common.Attributes;

namespace com.bravarex.piwis.Common.Models
{
    public class NetworkConfig : ModelBase
    {
        public NetworkConfig()
        {
            IpV4Properties = new IpV4Properties();
            IpV6Properties = new IpV6Properties();
            WlanProperties = new WlanProperties();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string MacAddress { get; set; }

        public NetworkInterfaceType InterfaceType { get; set; }

        public OperationalStatus OperationalStatus { get; set; }

        [ValidateObject]
        public IpV4Properties IpV4Properties { get; set; }

        [ValidateObject]
        public IpV6Properties IpV6Properties { get; set; }

        public WlanProperties WlanProperties { get; set; }

        private bool _isWlanAdapter;
        public bool IsWlanAdapter
        {
            get
            {
                return _isWlanAdapter;
            }
            set
            {
                // Returning early on an unchanged value means no notification is raised when
                // nothing changed; the other flag setters follow the same pattern.
                if (value.Equals(_isWlanAdapter))
                {
                    return;
                }

                _isWlanAdapter = value;
                NotifyPropertyChanged("IsWlanAdapter");
            }
        }

        private bool _ppnConnection;
        public bool PpnConnection
        {
            get
            {
                return _ppnConnection;
            }
            set
            {
                if (value.Equals(_ppnConnection))
                {
                    return;
                }

                _ppnConnection = value;
                NotifyPropertyChanged("PpnConnection");
            }
        }

        private bool _ipV4Active;
        public bool IpV4Active
        {
            get
            {
                return _ipV4Active;
            }
            set
            {
                if (value.Equals(_ipV4Active))
                {
                    return;
                }

                _ipV4Active = value;
                NotifyPropertyChanged("IpV4Active");
                // ActiveIpVersion has no setter of its own, so this notification is what refreshes
                // bindings to it when IPv4 is switched; IpV6Active does the same.
                NotifyPropertyChanged("ActiveIpVersion");
            }
        }

        private bool _ipV6Active;
        public bool IpV6Active
        {
            get
            {
                return _ipV6Active;
            }
            set
            {
                if (value.Equals(_ipV6Active))
                {
                    return;
                }

                _ipV6Active = value;
                NotifyPropertyChanged("IpV6Active");
                NotifyPropertyChanged("ActiveIpVersion");
            }
        }

        /// <summary>
        /// Both flags set gives "IPv4/IPv6", and only one set gives "IPv4" or "IPv6". Neither set
        /// also gives "IPv4/IPv6" through the fallback below.
        /// </summary>
        public string ActiveIpVersion
        {
            get
            {
                string ipString = string.Format("{0}{1}{2}", IpV4Active ? "IPv4" : "", (IpV4Active && IpV6Active) ? "/" : "", IpV6Active ? "IPv6" : "");
                if(!IpV4Active && !IpV6Active)
                {
                    ipString = "IPv4/IPv6";
                }

                return ipString;
            }
        }
    }
}
