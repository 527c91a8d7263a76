/*
 * Holds one IPv4 adapter configuration as bindable properties. Each setter ignores a value equal
 * to the current one and otherwise raises a change notice through ModelBase, which also starts a
 * validation pass over the whole object. The address, mask and gateway fields carry conditions
 * that name DhcpEnabled with "false", and the DNS servers carry conditions that name
 * DnsDhcpEnabled. Turning DHCP off also turns DnsDhcpEnabled off, so both groups of conditions
 * change together.
 */
using com.bravarex.piwis.Common.Attributes;
using com.bravarex.piwis.Common.Validators;

namespace com.bravarex.piwis.Common.Models
{
    public class IpV4Properties : ModelBase
    {
        private bool _dhcpEnabled;
        private bool _dnsDhcpEnabled;
        /// <summary>
        /// String fields start as empty strings rather than null, so a first assignment of ""
        /// counts as unchanged and raises no notice or validation.
        /// </summary>
        private string _ipAddress = string.Empty;
        private string _subNetMask = string.Empty;
        private string _winsServer2 = string.Empty;
        private string _defaultGateway = string.Empty;
        private string _dnsServer1 = string.Empty;
        private string _dnsServer2 = string.Empty;
        private string _winsServer1 = string.Empty;
        private string _dhcpServer = string.Empty;


        public bool DhcpEnabled
        {
            get { return _dhcpEnabled; }
            set
            {
                if (value.Equals(_dhcpEnabled)) return;
                _dhcpEnabled = value;
                // Clearing DHCP forces DnsDhcpEnabled to false, and that nested setter raises its
                // own notice before this one does. Setting DhcpEnabled to true leaves
                // DnsDhcpEnabled as it was.
                if (!value)
                {
                    DnsDhcpEnabled = false;
                }
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Names DhcpEnabled with "false" and the IpValidator method Address; SubNetMask below
        /// points at a separate SubNetMask method under the same condition.
        /// </summary>
        [RequiredIf("DhcpEnabled", "false", typeof(IpValidator), "Address")]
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

        [RequiredIf("DhcpEnabled", "false", typeof(IpValidator), "SubNetMask")]
        public string SubNetMask
        {
            get { return _subNetMask; }
            set
            {
                if (value == _subNetMask) return;
                _subNetMask = value;
                NotifyPropertyChanged();
            }
        }

        [RequiredIf("DhcpEnabled", "false", typeof(IpValidator), "Address")]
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
        /// The DNS entries depend on DnsDhcpEnabled rather than DhcpEnabled, so they keep their own
        /// condition while the adapter address comes from DHCP.
        /// </summary>
        [RequiredIf("DnsDhcpEnabled", "false", typeof(IpValidator), "Address")]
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

        [RequiredIf("DnsDhcpEnabled", "false", typeof(IpValidator), "Address")]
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

        /// <summary>
        /// The WINS entries have no DHCP condition and go to the OptionalAddress method on every
        /// validation pass, whatever the two flags hold.
        /// </summary>
        [System.ComponentModel.DataAnnotations.CustomValidation(typeof(IpValidator), "OptionalAddress")]
        public string WinsServer1
        {
            get { return _winsServer1; }
            set
            {
                if (value == _winsServer1) return;
                _winsServer1 = value;
                NotifyPropertyChanged();
            }
        }

        [System.ComponentModel.DataAnnotations.CustomValidation(typeof(IpValidator), "OptionalAddress")]
        public string WinsServer2
        {
            get { return _winsServer2; }
            set
            {
                if (value == _winsServer2) return;
                _winsServer2 = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Has no validation attribute, so any string, including null, is stored without producing
        /// errors.
        /// </summary>
        public string DhcpServer
        {
            get { return _dhcpServer; }
            set
            {
                if (value == _dhcpServer) return;
                _dhcpServer = value;
                NotifyPropertyChanged();
            }
        }
    }
}
