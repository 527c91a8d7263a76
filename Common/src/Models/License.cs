/*
 * Holds a tester license. Deserialize builds it from a fixed 15-byte record and an optional
 * country lookup. Computed properties derive expiry, lock and licensed state from LicenseType,
 * ExpireDateTime and the HasValidLicense and IsTempLocked flags, which are set from outside. XML
 * attributes map the properties to element names, and runtime-only values are marked XmlIgnore.
 */
using System;
using System.Xml.Serialization;
using com.bravarex.piwis.Common.Util;

namespace com.bravarex.piwis.Common.Models
{
    [Serializable] [XmlRoot("Praegung")]
    public class License
    {
        /// <summary>
        /// Every string starts empty, the enums start at Unknown and CountryId starts at -1, so an
        /// instance that is never deserialized has ValidDays -1.
        /// </summary>
        public License()
        {
            DealerId = String.Empty;
            TesterId = String.Empty;
            CountryId = -1;
            LicenseType = LicenseType.Unknown;
            FuelQuality = FuelQuality.Unknown;
            CountryName = String.Empty;
            LicenseKey = String.Empty;
            DealerCity = String.Empty;
            DealerZip = String.Empty;
            DealerStreet = String.Empty;
            DealerName = String.Empty;
            Legacy1 = String.Empty;
            Legacy2 = String.Empty;
            Legacy3 = String.Empty;
            Legacy4 = String.Empty;
            Legacy5 = String.Empty;
            TesterId = String.Empty;
        }

        [XmlElement("dealerID")]
        public String DealerId { get; set; }

        [XmlElement("city")]
        public String DealerCity { get; set; }

        [XmlElement("zipCode")]
        public String DealerZip { get; set; }

        [XmlElement("address")]
        public String DealerStreet { get; set; }

        [XmlElement("nameDealer")]
        public String DealerName { get; set; }

        [XmlElement("testerID")]
        public String TesterId { get; set; }

        [XmlElement("countryID")]
        public Int32 CountryId { get; set; }

        [XmlIgnore]
        public LicenseType LicenseType { get; set; }

        [XmlElement("validationRemainString")]
        public Int32 ExpireDays
        {
            get
            {
                // The cast truncates toward zero, so 2.9 days left gives 2, and half a day past
                // expiry still gives 0, which does not yet count as expired.
                var days = (Int32)ExpireDateTime.Subtract(DateTime.UtcNow).TotalDays;

                // A remaining span longer than the type allows is reported as -1. A 14-day loan
                // license with 20 days left gives -1 and so counts as expired, and a Locked
                // license gives -1 for any positive remainder.
                return days <= ValidDays ? days : -1;
            }
        }

        [XmlElement("fuelmarket")]
        public FuelQuality FuelQuality { get; set; }

        [XmlIgnore]
        public UInt32 RequestId { get; set; }

        [XmlIgnore]
        public DateTime ExpireDateTime { get; set; }

        [XmlElement("country")]
        public String CountryName { get; set; }

        [XmlIgnore]
        public String CountryCode { get; set; }

        public bool IsPerpetual
        {
            get
            {
                return LicenseType.Equals(LicenseType.VTester);
            }
        }

        public bool IsLocked
        {
            get
            {
                return LicenseType.Equals(LicenseType.Locked);
            }
        }

        /// <summary>
        /// Only VTester licenses skip the date check, matching the ValidDays of Int32.MaxValue for
        /// that type.
        /// </summary>
        public bool IsExpired
        {
            get
            {
                return LicenseType.Equals(LicenseType.VTester) == false && ExpireDays < 0;
            }
        }

        public bool HasValidNonExpiredNonLockedLicense
        {
            get
            {
                return IsLocked == false && IsExpired == false && HasValidLicense;
            }
        }

        /// <summary>
        /// Same test as HasValidNonExpiredNonLockedLicense plus the IsTempLocked flag, which is set
        /// at runtime and never serialized.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                return IsLocked == false && IsExpired == false && HasValidLicense && IsTempLocked == false;
            }
        }

        [XmlIgnore]
        public bool IsTempLocked { get; set; }
        /// <summary>
        /// Unlisted types, including Unknown, give -1, so ExpireDays is always negative for them
        /// and they count as expired.
        /// </summary>
        public Int32 ValidDays
        {
            get
            {
                switch (LicenseType)
                {
                    case LicenseType.Locked:
                        return 0;

                    case LicenseType.VTester:
                        return Int32.MaxValue;

                    case LicenseType.LoanTester14Days:
                        return 14;

                    case LicenseType.IoTester30Days:
                        return 30;

                    case LicenseType.IoTester90Days:
                        return 90;

                    default:
                        return -1;
                }
            }
        }

        [XmlElement("validation")]
        public String Legacy1 { get; set; }

        [XmlElement("validationString")]
        public String Legacy2 { get; set; }

        [XmlElement("reserve1")]
        public String Legacy3 { get; set; }

        [XmlElement("reserve2")]
        public String Legacy4 { get; set; }

        [XmlElement("licencKey")]
        public String Legacy5 { get; set; }

        /// <summary>
        /// Serialization writes 1 or 0 from IsLicensed. The empty setter lets XmlSerializer treat
        /// the property as writable, and any value read back is discarded.
        /// </summary>
        [XmlAttribute("success")]
        public Int32 Legacy6
        {
            get
            {
                return IsLicensed ? 1 : 0;
            }
            set { }
        }

        // use this namespace to be
        // compatible with the older application versions
        [XmlIgnore]
        [XmlNamespaceDeclarations]
        public String xmlns = "http://www.w3.org/2001/XMLSchema";

        [XmlIgnore]
        public bool HasValidLicense { get; set; }

        [XmlIgnore]
        public String LicenseKey { get; set; }

        public static License InValidLicense
        {
            get
            {
                // HasValidLicense is already false by default, so this is a license with
                // constructor defaults for which IsLicensed is false.
                return new License { HasValidLicense = false };
            }
        }

        public static License LockedLicense
        {
            get
            {
                // The Locked type makes IsLocked true and ValidDays 0.
                return new License { LicenseType = LicenseType.Locked };
            }
        }

        /// <summary>
        /// Byte layout: bytes 0–6 hold the dealer ID as UTF-8, with NUL padding trimmed. Byte 7 is
        /// the country ID, byte 8 the license type and byte 10 the fuel quality. Bytes 11–14 are a
        /// 32-bit value in machine byte order passed to FromEpochSecondes, and byte 9 is not read.
        /// Any other length throws ArgumentOutOfRangeException.
        /// </summary>
        public static License Deserialize(Byte[] source, Func<Int32, Country> countryResolver, String testerId)
        {
            if (source.Length != 15)
            {
                throw new ArgumentOutOfRangeException("source");
            }
            var license = new License
            {
                DealerId = System.Text.Encoding.UTF8.GetString(source, 0, 7).Trim('\0'),
                CountryId = source[7],
                LicenseType = (LicenseType)source[8],
                FuelQuality = (FuelQuality)source[10],
                ExpireDateTime = Util.Convert.FromEpochSecondes(BitConverter.ToInt32(source, 11))
            };

            // Without a resolver, CountryName stays empty and CountryCode stays null.
            if (countryResolver != null)
            {

                var country = countryResolver.Invoke(license.CountryId);

                license.CountryName = country.Name;
                license.CountryCode = country.Code;
            }

            // HasValidLicense and IsTempLocked are not set here, so the result is not licensed
            // until the caller sets HasValidLicense.
            license.TesterId = testerId;

            return license;
        }

        /// <summary>
        /// Writes one "Name: value" line per property, each ending in \n. ExpireDays and the states
        /// derived from it are evaluated against the current UTC time.
        /// </summary>
        public override string ToString()
        {
            var buffer = new System.Text.StringBuilder();

            buffer.AppendFormat("LicenseType: {0}\n", LicenseType);
            buffer.AppendFormat("DealerId: {0}\n", DealerId);
            buffer.AppendFormat("TesterId: {0}\n", TesterId);
            buffer.AppendFormat("FuelQuality: {0}\n", FuelQuality);
            buffer.AppendFormat("CountryId: {0}\n", CountryId);
            buffer.AppendFormat("CountryCode: {0}\n", CountryCode);
            buffer.AppendFormat("CountryName: {0}\n", CountryName);
            buffer.AppendFormat("ExpireDateTime: {0}\n", ExpireDateTime);
            buffer.AppendFormat("ExpireDays: {0}\n", ExpireDays);
            buffer.AppendFormat("IsExpired: {0}\n", IsExpired);
            buffer.AppendFormat("ValidDays: {0}\n", ValidDays);
            buffer.AppendFormat("IsLocked: {0}\n", IsLocked);
            buffer.AppendFormat("IsPerpetual: {0}\n", IsPerpetual);
            buffer.AppendFormat("IsValid: {0}\n", HasValidLicense);
            buffer.AppendFormat("IsLicensed: {0}\n", IsLicensed);
            buffer.AppendFormat("IsTempLocked: {0}\n", IsTempLocked);
            return buffer.ToString();
        }

    }
}
