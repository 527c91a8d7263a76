/*
 * Holds the IPv6 counterpart of the adapter settings with the same notify-then-validate setters.
 * Address, prefix and gateway use the V6 validator methods under a DhcpEnabled condition. Unlike
 * the IPv4 model, both DNS servers are checked unconditionally, so DnsDhcpEnabled only carries
 * state and is cleared when DHCP is turned off.
 */
using com.bravarex.piwis.Common.Attributes;
using com.bravarex.piwis.Common.Validators;

namespace com.bravarex.piwis.Common.Models
{
    public class IpV6Properties : ModelBase
    {
        private bool _dhcpEnabled;
        /// <summary>
        /// These string fields have no initializer and start as null, so assigning an empty string
        /// counts as a change and triggers a notice and validation.
        /// </summary>
        private string _ipAddress;
        private string _subNetPrefix;
        private string _defaultGateway;
        private bool _dnsDhcpEnabled;
        private string _dnsServer2;
        private string _dnsServer1;


        public bool DhcpEnabled
        {
            get { return _dhcpEnabled; }
            set
            {
                if (value.Equals(_dhcpEnabled)) return;
                _dhcpEnabled = value;
                // Follows the same rule as the IPv4 model: turning DHCP off also clears
                // DnsDhcpEnabled, while turning it on leaves that flag untouched.
                if (!value)
                {
                    DnsDhcpEnabled = false;
                }
                NotifyPropertyChanged();
            }
        }

        [RequiredIf("DhcpEnabled", "false", typeof(IpValidator), "AddressV6")]
        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                if (value == _ipAddress) return;
                _ipAddress = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The prefix is checked by IpValidator's SubNetPrefix method under the same DhcpEnabled
        /// "false" condition as the address.
        /// </summary>
        [RequiredIf("DhcpEnabled", "false", typeof(IpValidator), "SubNetPrefix")]
        public string SubNetPrefix
        {
            get { return _subNetPrefix; }
            set
            {
                if (value == _subNetPrefix) return;
                _subNetPrefix = value;
                NotifyPropertyChanged();
            }
        }

        [RequiredIf("DhcpEnabled", "false", typeof(IpValidator), "AddressV6")]
        public string DefaultGateway
        {
            get { return _defaultGateway; }
            set
            {
                if (value == _defaultGateway) return;
                _defaultGateway = value;
                NotifyPropertyChanged();
            }
        }

        public bool DnsDhcpEnabled
        {
            get { return _dnsDhcpEnabled; }
            set
            {
                if (value.Equals(_dnsDhcpEnabled)) return;
                _dnsDhcpEnabled = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Has no condition tied to DnsDhcpEnabled, so an entered server is checked by
        /// OptionalAddressV6 whether or not DNS comes from DHCP.
        /// </summary>
        [System.ComponentModel.DataAnnotations.CustomValidation(typeof(IpValidator), "OptionalAddressV6")]
        public string DnsServer1
        {
            get { return _dnsServer1; }
            set
            {
                if (value == _dnsServer1) return;
                _dnsServer1 = value;
                NotifyPropertyChanged();
            }
        }

        [System.ComponentModel.DataAnnotations.CustomValidation(typeof (IpValidator), "OptionalAddressV6")]
        public string DnsServer2
        {
            get { return _dnsServer2; }
            set
            {
                if (value == _dnsServer2) return;
                _dnsServer2 = value;
                NotifyPropertyChanged();
            }
        }
    }
}
