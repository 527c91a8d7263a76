/*
 * Static validation methods with the signature CustomValidationAttribute expects. Each one treats
 * null as valid and converts the value with ToString. On failure it returns a message looked up by
 * resource key and tied to context.MemberName. Address and SubNetMask share the dotted-quad regex,
 * the V6 methods parse with IPAddress, and the numeric ranges use Int32.TryParse. The proxy checks
 * combine the hostname, IPv4 and absolute-URI helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace com.bravarex.piwis.Common.Validators
{
    public class IpValidator
    {
        #region Public Methods and Operators

        public static ValidationResult SubNetMask(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            var isValidIp = IsIpAddress(obj.ToString());

            if (isValidIp == false)
            {

                return new ValidationResult(
                        Helper.FindResource("ValidationIpAddressV4"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// An empty string fails here because the regex needs four octets; OptionalAddress is the
        /// variant that lets a blank field through.
        /// </summary>
        public static ValidationResult Address(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            var isValidIp = IsIpAddress(obj.ToString());

            if (isValidIp == false)
            {

                return new ValidationResult(
                        Helper.FindResource("ValidationIpAddressV4"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult OptionalAddress(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            if (string.IsNullOrEmpty(obj.ToString()) == false)
            {
                return Address(obj, context);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Same pattern as OptionalAddress but for IPv6: a blank value passes, and anything else
        /// must parse as an IPv6 address.
        /// </summary>
        public static ValidationResult OptionalAddressV6(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            if (string.IsNullOrEmpty(obj.ToString()) == false)
            {
                return AddressV6(obj, context);
            }

            return ValidationResult.Success;
        }

        public static ValidationResult AddressV6(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            var isValidIp = IsIpAddressV6(obj.ToString());

            if (isValidIp == false)
            {

                return new ValidationResult(
                        Helper.FindResource("ValidationIpAddressV6"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult SubNetPrefix(Object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            int outnumber;

            // Accepts whole numbers from 4 to 128 inclusive. For example "64" passes, "3" and
            // "129" fail, and "64.5" fails because TryParse rejects fractions.
            var isValidPrefix = Int32.TryParse(obj.ToString(), out outnumber) && (outnumber >= 4 && outnumber <= 128);

            if (isValidPrefix == false)
            {

                return new ValidationResult(
                        Helper.FindResource("ValidationSubNetPrefix"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }
        
        private static bool IsIpAddress(string ipAddress)
        {
            return
                Regex.IsMatch(
                    ipAddress,
                    @"^([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])\." +
                    @"([01]?\d\d?|2[0-4]\d|25[0-5])\.([01]?\d\d?|2[0-4]\d|25[0-5])$", RegexOptions.Compiled);
        }

        /// <summary>
        /// Matches dot-separated labels of letters, digits and inner hyphens, where a label may not
        /// start or end with a hyphen: "proxy-1.local" passes and "-proxy" fails. Purely numeric
        /// labels also match, so a dotted quad passes here too.
        /// </summary>
        private static bool IsHostname(string hostname)
        {
            return
                Regex.IsMatch(
                    hostname,
                    @"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$",
                    RegexOptions.Compiled);
        }

        private static bool IsUri(string url)
        {
            Uri outUri;
            return Uri.TryCreate(url, UriKind.Absolute, out outUri);
        }

        /// <summary>
        /// TryParse accepts IPv4 text as well, so the family check is what limits this method to
        /// IPv6.
        /// </summary>
        private static bool IsIpAddressV6(string ipAddress)
        {
            IPAddress address;
            var parsed = IPAddress.TryParse(ipAddress, out address);

            return parsed && address.AddressFamily == AddressFamily.InterNetworkV6;
        }

        public static ValidationResult ProxyPortRange(object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            int outnumber;

            // Valid ports run from 1 to 65535; "0", "65536" and non-numeric text fail.
            var isValidPrefix = Int32.TryParse(obj.ToString(), out outnumber) && (outnumber > 0 && outnumber <= 65535);

            if (isValidPrefix == false)
            {
                return new ValidationResult(
                        Helper.FindResource("ValidationProxyPortRange"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult ProxyHost(object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }
            string host = obj.ToString();
            // A host passes if it is either a hostname or a dotted quad; the empty string matches
            // neither and fails.
            var isValidHostname = IsHostname(host) || IsIpAddress(host);

            if (isValidHostname == false)
            {
                return new ValidationResult(
                        Helper.FindResource("ValidationProxyHost"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;
        }

        public static ValidationResult ProxyPacUrl(object obj, ValidationContext context)
        {
            if (obj == null)
            {
                return ValidationResult.Success;
            }

            string url = obj.ToString();
            // Empty text is not an absolute URI, so unlike the Optional methods, a blank value
            // fails here.
            var isValidUrl = IsUri(url);
            if (isValidUrl == false)
            {
                return new ValidationResult(
                        Helper.FindResource("ValidationProxyPacUrl"),
                        new List<String>
                            {
                                context.MemberName
                            });
            }

            return ValidationResult.Success;

        }
        #endregion
    }
}
