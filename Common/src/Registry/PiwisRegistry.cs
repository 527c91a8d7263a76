/*
 * Exposes application settings, license data, network and statistics values, and a few Internet
 * Explorer entries as static properties backed by Windows registry values. The static constructor
 * builds one RegistryReader per registry key, and every property then goes through one of those
 * readers using a fixed value name. When Read returns null, getters substitute a default: usually
 * an empty string, false, zero or DateTime.MinValue, but the IE getters return null. Dates are
 * written as round-trip "O" strings and parsed back with DateTime.TryParse, and most flags are
 * stored as DWORD 1 or 0. Type initialization runs before first access, so callers need no
 * particular call order.
 */
using com.bravarex.piwis.Common.Util;
using Microsoft.Win32;
using System;
using System.Security.Cryptography;

namespace com.bravarex.piwis.Common.Registry
{
    /// <summary>
    /// The piwis registry.
    /// </summary>
    public class PiwisRegistry
    {
        #region Constants

        /// <summary>
        /// Value names under the GUISettings key, read and written through GuiSettingsReader.
        /// </summary>
        private const string LanguageName = @"Language";
        private const string SystemName = @"System";
        private const string LoggingEnabledName = @"LoggingEnabled";
        private const string IsNotifyOnDaylightSwithingOnName = @"IsNotifyOnDaylightSwithingOn";
        private const string LastDaylightChangeCheckDateName = @"LastDaylightChangeCheckDate";
        private const string PostProductionStatusName = @"PostProductionStatus";
        private const string CreateVideoRecordingName = @"CreateVideoRecording";

        /// <summary>
        /// Value names under the License key. Most go through LicenseReader, but ChallengeKey,
        /// LicenseKey and LicenseTempLocked are read through LocalMachineLicenseReader instead.
        /// </summary>
        private const string TesterIdName = @"TesterId";
        private const string DealerIdName = @"DealerId";
        private const string CountryName = @"Country";
        private const string FuelQualityName = @"FuelQuality";
        private const string ChallengeKeyName = @"ChallengeKey";
        private const string LicenseKeyName = @"LicenseKey";
        private const string LicenseTypeName = @"LicenseType";
        private const string IsLicensedName = @"IsLicensed";
        private const string LicenseRetryCounterName = @"LicenseRetryCounter";
        private const string LicenseLastCheckDateName = @"LicenseLastCheckDate";
        private const string LicenseTempLockedName = @"LicenseTempLocked";
        private const string UnitRegionName = @"UnitRegion";

        /// <summary>
        /// Value names under the Network key used with NetworkReader, including the GSM connection
        /// settings.
        /// </summary>
        private const string AutoDockingSwitchName = "AutoDockingSwitch";
        private const string AutoDockingShowConfirmationName = "AutoDockingShowConfirmation";
        private const string NetworkCurrentConnectionName = "CurrentConnection";
        private const string NetworkLastConnectionName = "LastConnection";
        private const string NetworkDrivesName = "NetworkDrives";
        private const string ConnectedNetworkPrintersName = "ConnectedNetworkPrinters";
        private const string NetworkStatisticsName = "NetworkStatistics";
        private const string GsmApnName = "GsmApn";
        private const string GsmUsernameName = "GsmUsername";
        private const string GsmPasswordName = "GsmPassword";

        /// <summary>
        /// Value name under the Services key; the TaskRunInfos property reads and writes it.
        /// </summary>
        private const string TaskInfosName = "TaskInfos";

        /// <summary>
        /// StartDateTime and EndDateTime are kept under the Statistics key, while the Dealer* names
        /// are stored under the License key.
        /// </summary>
        private const string StartDateTimeName = "StartDateTime";
        private const string EndDateTimeName = "EndDateTime";
        private const string DealerNameName = "DealerName";
        private const string DealerStreetName = "DealerStreet";
        private const string DealerZipName = "DealerZip";
        private const string DealerCityName = "DealerCity";

        /// <summary>
        /// TesterVersion and TesterVersionShort read this from the LocalMachine Basis key.
        /// IEVersionName has the same text, but the two are looked up through different readers and
        /// keys.
        /// </summary>
        private const string VersionName = @"Version";

        /// <summary>
        /// TesterStatus reads this from the LocalMachine Install key.
        /// </summary>
        private const string TesterStatusName = @"IC_STATUS";

        private const string IEVersionName = @"Version";
        /// <summary>
        /// IEsvcVersion reads this from the LocalMachine Internet Explorer key.
        /// </summary>
        private const string IEsvcVersionName = @"svcVersion";

        /// <summary>
        /// Read-only value under the LocalMachine Basis key; this class never writes it.
        /// </summary>
        private const string NoDownloadUpdatesUntilName = @"NoDownloadUpdatesUntil";

		/// <summary>
		/// LastTimeDownloadServerConnection reads this from the LocalMachine UpdateController key.
		/// </summary>
		private const string LastTimeDownloadServerConnectionName = "LastTimeDownloadServerConnection";
		#endregion
		#region Privates

		/// <summary>
		/// One reader per registry key, shared by every property that touches that key. The fields
		/// are static readonly, so each reader is created once in the static constructor and never
		/// replaced.
		/// </summary>
		private static readonly RegistryReader GuiSettingsReader;
		private static readonly RegistryReader LicenseReader;
		private static readonly RegistryReader LocalMachineLicenseReader;
		private static readonly RegistryReader LocalMachineBasisReader;
		private static readonly RegistryReader LocalMachineUpdateControllerReader;
		private static readonly RegistryReader NetworkReader;
		private static readonly RegistryReader ServicesReader;
		private static readonly RegistryReader StatisticsReader;
		private static readonly RegistryReader LocalMachineInstallReader;
		private static readonly RegistryReader InternetExplorerReader;
		private static readonly RegistryReader InternetExplorerFCEmulationReader;
		private static readonly RegistryReader InternetExplorerFCGPUReader;
		#endregion
		#region Statics

		/// <summary>
		/// Initializes static members of the <see cref="PiwisRegistry"/> class.
		/// </summary>
		static PiwisRegistry()
		{
			// Readers built from a path alone use RegistryReader's own default base key; the
			// others are given an explicit base key.
			GuiSettingsReader = new RegistryReader(@"Software\PIWIS\GUISettings");
			LicenseReader = new RegistryReader(@"Software\PIWIS\License");
			// OpenBaseKey with RegistryView.Registry64 opens the 64-bit view of LocalMachine, so
			// these paths resolve to the same keys whether the process runs as 32-bit or 64-bit.
			// Without it, a 32-bit process would be redirected to the WOW6432Node view.
			LocalMachineLicenseReader = new RegistryReader(@"Software\PIWIS\License", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64));
			LocalMachineBasisReader = new RegistryReader(@"Software\PIWIS\Basis", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64));
			LocalMachineUpdateControllerReader = new RegistryReader(@"Software\PIWIS\UpdateController", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64));
			NetworkReader = new RegistryReader(@"Software\PIWIS\Network");
			ServicesReader = new RegistryReader(@"Software\PIWIS\Services");
			StatisticsReader = new RegistryReader(@"Software\PIWIS\Statistics");
			LocalMachineInstallReader = new RegistryReader(@"Software\PIWIS\Install", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64));
			// RegistryView.Default follows the process bitness, so a 32-bit process reads the
			// redirected 32-bit view of this key.
			InternetExplorerReader = new RegistryReader(@"Software\Microsoft\Internet Explorer", RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default));
			// The two FeatureControl readers sit under CurrentUser and are queried with a value
			// name supplied by the caller rather than a fixed constant.
			InternetExplorerFCEmulationReader = new RegistryReader(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default));
			InternetExplorerFCGPUReader = new RegistryReader(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_GPU_RENDERING", RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets Language.
		/// </summary>
		public static string Language
        {
            get
            {
                object language = GuiSettingsReader.Read(LanguageName);
                // A missing value falls back to "en-GB" rather than an empty string, unlike most
                // string getters here.
                return language != null ? language.ToString() : @"en-GB";
            }

            set
            {
                // Uses the two-argument Write, so this call passes no RegistryValueKind.
                GuiSettingsReader.Write(LanguageName, value);
            }
        }

        /// <summary>
        /// Gets TesterVersion.
        /// </summary>
        public static string TesterVersion
        {
            get
            {
                object versionObj = LocalMachineBasisReader.Read(VersionName);
                // The raw Version string is reformatted with zero padding. A missing value yields
                // an empty string, and FormatTesterVersion also returns empty for an empty stored
                // value.
                return versionObj != null ? FormatTesterVersion(versionObj.ToString()) : string.Empty;
            }
        }

        /// <summary>
        /// Gets TesterVersionShort.
        /// </summary>
        public static string TesterVersionShort
        {
            get
            {
                object versionObj = LocalMachineBasisReader.Read(VersionName);
                // Same source as TesterVersion, but only the first two parts are kept; for
                // example, 5.1.23 becomes 05.001.
                return versionObj != null ? FormatTesterVersion(versionObj.ToString(), true) : string.Empty;
            }
        }

        /// <summary>
        /// Gets TesterStatus.
        /// </summary>
        public static string TesterStatus
        {
            // Reads IC_STATUS from the LocalMachine Install key and returns it as plain text, or
            // an empty string when it is absent.
            get
            {
                object statusObj = LocalMachineInstallReader.Read(TesterStatusName);
                return statusObj != null ? statusObj.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// provides the formated tester version string.
        /// </summary>
        /// <param name="version">version.</param>
        /// <param name="shortVersion">shorten the version string.</param>
        /// <returns>formated string.</returns>
        private static string FormatTesterVersion(string version, bool shortVersion = false)
        {
            // Guards against null or empty input. Past this point Split always returns at least
            // one element, so version_0 is always set.
            if (string.IsNullOrEmpty(version))
                return string.Empty;

            string version_0 = string.Empty;
            string version_1 = string.Empty;
            string version_2 = string.Empty;
            // Splits on dots and pads the first part to two digits and the next two parts to three
            // digits. For 5.1.23 the pieces become 05, .001 and .023, giving 05.001.023. PadLeft
            // never truncates, so a part like 1234 stays 1234, and any fourth or later part is
            // dropped.
            string[] versionParts = version.Split(new char[] { '.' });

            if (versionParts.Length >= 1)
                version_0 = versionParts[0].PadLeft(2, '0');

            // Missing parts add nothing, so an input of just 7 yields 07 with no trailing dots.
            if (versionParts.Length >= 2)
                version_1 = @"." + versionParts[1].PadLeft(3, '0');

            if (versionParts.Length >= 3)
                version_2 = @"." + versionParts[2].PadLeft(3, '0');

            // The short form stops after the second part and ignores version_2, even though it was
            // computed.
            if (shortVersion)
                return string.Format("{0}{1}", version_0, version_1);
            else
                return string.Format("{0}{1}{2}", version_0, version_1, version_2);
        }

        /// <summary>
        /// Gets or sets LoggingEnabled.
        /// </summary>
        public static bool LoggingEnabled
        {
            get
            {
                object loggingEnabled = GuiSettingsReader.Read(LoggingEnabledName);
                // Unboxes the value as int, so the stored value must be a DWORD. Any nonzero
                // number counts as enabled, although the setter only writes 1 or 0.
                return (loggingEnabled != null) && ((int)loggingEnabled != 0);
            }

            set
            {
                // Written as a DWORD so that the int unboxing in the getter succeeds on the next
                // read.
                GuiSettingsReader.Write(LoggingEnabledName, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets or sets System.
        /// </summary>
        public static string System
        {
            get
            {
                object system = GuiSettingsReader.Read(SystemName);
                return system != null ? system.ToString() : string.Empty;
            }

            set
            {
                GuiSettingsReader.Write(SystemName, value);
            }
        }

        /// <summary>
        /// Gets or sets IsNotifyOnDaylightSwithingOn.
        /// </summary>
        public static bool IsNotifyOnDaylightSwithingOn
        {
            get
            {
                object notifyDaylightSwitching = GuiSettingsReader.Read(IsNotifyOnDaylightSwithingOnName);
                // Same DWORD rule as LoggingEnabled: a missing value is false and any nonzero
                // value is true.
                return (notifyDaylightSwitching != null) && ((int)notifyDaylightSwitching != 0);
            }

            set
            {
                GuiSettingsReader.Write(IsNotifyOnDaylightSwithingOnName, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets FuelQuality.
        /// </summary>
        public static string FuelQuality
        {
            get
            {
                object fuelQuality = LicenseReader.Read(FuelQualityName);
                return fuelQuality != null ? fuelQuality.ToString() : string.Empty;
            }

            set
            {
                LicenseReader.Write(FuelQualityName, value);
            }
        }

        /// <summary>
        /// Gets Country.
        /// </summary>
        public static string Country
        {
            get
            {
                // Country, DealerId, TesterId and the dealer address properties share one pattern:
                // text read from LicenseReader, an empty string when absent, and the two-argument
                // Write for storing.
                object country = LicenseReader.Read(CountryName);
                return country != null ? country.ToString() : string.Empty;
            }

            set
            {
                LicenseReader.Write(CountryName, value);
            }
        }

        /// <summary>
        /// Gets DealerId.
        /// </summary>
        public static string DealerId
        {
            get
            {
                object dealerId = LicenseReader.Read(DealerIdName);
                return dealerId != null ? dealerId.ToString() : string.Empty;
            }

            set
            {
                LicenseReader.Write(DealerIdName, value);
            }
        }

        /// <summary>
        /// Gets TesterId.
        /// </summary>
        public static string TesterId
        {
            get
            {
                object testerId = LicenseReader.Read(TesterIdName);
                return testerId != null ? testerId.ToString() : string.Empty;
            }

            set
            {
                LicenseReader.Write(TesterIdName, value);
            }
        }

        /// <summary>
        /// Gets ChallengeKey.
        /// </summary>
        public static string ChallengeKey
        {
            get
            {
                // Read through LocalMachineLicenseReader, which is opened on the 64-bit
                // LocalMachine view. This class offers no setter for it, nor for LicenseKey.
                object challengeKey = LocalMachineLicenseReader.Read(ChallengeKeyName);
                return challengeKey != null ? challengeKey.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets LicenseKey.
        /// </summary>
        public static string LicenseKey
        {
            get
            {
                object license = LocalMachineLicenseReader.Read(LicenseKeyName);
                return license != null ? license.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets LicenseType.
        /// </summary>
        public static string LicenseType
        {
            get
            {
                object licenseType = LicenseReader.Read(LicenseTypeName);
                return licenseType != null ? licenseType.ToString() : string.Empty;
            }

            set
            {
                LicenseReader.Write(LicenseTypeName, value);
            }
        }

        /// <summary>
        /// Gets IsLicensed.
        /// </summary>
        public static string IsLicensed
        {
            get
            {
                object isLicensed = LicenseReader.Read(IsLicensedName);
                // Returned as text. The value is not interpreted as a boolean here, so callers
                // compare the string themselves.
                return isLicensed != null ? isLicensed.ToString() : string.Empty;
            }

            set
            {
                // Writes whatever string the caller passes, using the two-argument Write.
                LicenseReader.Write(IsLicensedName, value);
            }
        }

        /// <summary>
        /// Gets or sets LicenseRetryCounter.
        /// </summary>
        public static int LicenseRetryCounter
        {
            get
            {
                object retriesCounter = LicenseReader.Read(LicenseRetryCounterName);
                // The value must be a DWORD for the int unboxing to succeed. A missing value
                // counts as zero retries.
                return retriesCounter != null ? (int)retriesCounter : 0;
            }
            set
            {
                LicenseReader.Write(LicenseRetryCounterName, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets or sets LicenseLastCheckDate.
        /// </summary>
        public static DateTime LicenseLastCheckDate
        {
            get
            {
                object lastCheck = LicenseReader.Read(LicenseLastCheckDateName);
                // A missing value is replaced by DateTime.MinValue in round-trip form,
                // 0001-01-01T00:00:00.0000000, which parses back to MinValue. A value that fails
                // to parse also yields MinValue.
                string lastCheckString = lastCheck != null ? lastCheck.ToString() : DateTime.MinValue.ToString("O");
                DateTime lastCheckDate;
                // DateTime.TryParse with default styles converts a string ending in Z or an offset
                // to local time. A UTC value written by the setter therefore comes back as the
                // same instant expressed in local time.
                bool success = DateTime.TryParse(lastCheckString, out lastCheckDate);

                return success ? lastCheckDate : DateTime.MinValue;
            }

            set
            {
                // Stored as a String-kind round-trip "O" value, which keeps full precision and the
                // Z or offset marker for the getter to parse.
                LicenseReader.Write(LicenseLastCheckDateName, value.ToString("O"), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Gets LicenseTempLocked.
        /// </summary>
        public static bool LicenseTempLocked
        {
            get
            {
                object licenseLocked = LocalMachineLicenseReader.Read(LicenseTempLockedName);
                bool locked = false;

                // bool.TryParse accepts only True or False text, ignoring case and surrounding
                // spaces. A DWORD 1 would become "1", fail to parse and leave locked as false.
                if (licenseLocked != null)
                {
                    bool.TryParse(licenseLocked.ToString(), out locked);
                    return locked;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets UnitRegion.
        /// </summary>
        public static string UnitRegion
        {
            get
            {
                object unitRegion = LicenseReader.Read(UnitRegionName);
                return unitRegion != null ? unitRegion.ToString() : string.Empty;
            }
            set
            {
                LicenseReader.Write(UnitRegionName, value);
            }
        }

        /// <summary>
        /// Gets or sets DealerName.
        /// </summary>
        public static string DealerName
        {
            get
            {
                object dealerName = LicenseReader.Read(DealerNameName);
                return dealerName != null ? dealerName.ToString() : string.Empty;
            }

            set
            {
                LicenseReader.Write(DealerNameName, value);
            }
        }

        /// <summary>
        /// Gets or sets DealerStreet.
        /// </summary>
        public static string DealerStreet
        {
            get
            {
                object dealerStreet = LicenseReader.Read(DealerStreetName);
                return dealerStreet != null ? dealerStreet.ToString() : string.Empty;
            }
            set
            {
                LicenseReader.Write(DealerStreetName, value);
            }
        }

        /// <summary>
        /// Gets or sets DealerZip.
        /// </summary>
        public static string DealerZip
        {
            get
            {
                object dealerZip = LicenseReader.Read(DealerZipName);
                return dealerZip != null ? dealerZip.ToString() : string.Empty;
            }
            set
            {
                LicenseReader.Write(DealerZipName, value);
            }
        }

        /// <summary>
        /// Gets or sets DealerCity.
        /// </summary>
        public static string DealerCity
        {
            get
            {
                object dealerCity = LicenseReader.Read(DealerCityName);
                return dealerCity != null ? dealerCity.ToString() : string.Empty;
            }
            set
            {
                LicenseReader.Write(DealerCityName, value);
            }
        }

        /// <summary>
        /// Gets or sets AutoDockingSwitch.
        /// </summary>
        public static bool AutoDockingSwitch
        {
            get
            {
                object autoDockingSwitch = NetworkReader.Read(AutoDockingSwitchName);

                // in the case who is null set as default value
                if (autoDockingSwitch == null)
                {
                    // A missing value defaults to enabled, unlike the GUISettings flags, which
                    // default to false.
                    return true;
                }

                int autoDocking;

                // Parses the value's text instead of unboxing it, so both DWORD and string values
                // are accepted. Only exactly 1 gives true; unparseable text leaves autoDocking at
                // 0 and gives false.
                int.TryParse(autoDockingSwitch.ToString(), out autoDocking);
                return autoDocking.Equals(1);
            }

            set
            {
                // The bool goes to Write together with RegistryValueKind.DWord. The getter reads
                // it back as true only if the stored text parses to 1.
                NetworkReader.Write(AutoDockingSwitchName, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets or sets AutoDockingShowConfirmation.
        /// </summary>
        public static bool AutoDockingShowConfirmation
        {
            get
            {
                object autoDockingShowConfirmation = NetworkReader.Read(AutoDockingShowConfirmationName);

                // in the case who is null set as default value
                if (autoDockingShowConfirmation == null)
                {
                    // Same rule as AutoDockingSwitch: a missing value means true, and otherwise
                    // only 1 means true.
                    return true;
                }

                int autoShowConfirmation;
                int.TryParse(autoDockingShowConfirmation.ToString(), out autoShowConfirmation);
                return autoShowConfirmation.Equals(1);
            }

            set
            {
                NetworkReader.Write(AutoDockingShowConfirmationName, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets or sets CurrentConnection.
        /// </summary>
        public static string CurrentConnection
        {
            get
            {
                // CurrentConnection and LastConnection are separate values; each setter writes
                // only its own name.
                object currentConnection = NetworkReader.Read(NetworkCurrentConnectionName);
                return currentConnection != null ? currentConnection.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(NetworkCurrentConnectionName, value);
            }
        }

        /// <summary>
        /// Gets or sets LastConnection.
        /// </summary>
        public static string LastConnection
        {
            get
            {
                object lastConnection = NetworkReader.Read(NetworkLastConnectionName);
                return lastConnection != null ? lastConnection.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(NetworkLastConnectionName, value);
            }
        }

        /// <summary>
        /// Gets or sets LastDaylightChangeCheckDate.
        /// </summary>
        public static DateTime LastDaylightChangeCheckDate
        {
            get
            {
                object lastCheck = GuiSettingsReader.Read(LastDaylightChangeCheckDateName);
                // Unlike LicenseLastCheckDate, a missing value defaults to the current UTC time.
                // TryParse turns that into local time because the "O" string ends in Z, whereas a
                // failed parse returns DateTime.UtcNow directly with Kind Utc.
                string lastCheckString = lastCheck != null ? lastCheck.ToString() : DateTime.UtcNow.ToString("O");
                DateTime lastCheckDate;
                bool success = DateTime.TryParse(lastCheckString, out lastCheckDate);

                return success ? lastCheckDate : DateTime.UtcNow;
            }

            set
            {
                // Stored in round-trip form so the getter can parse it back.
                GuiSettingsReader.Write(LastDaylightChangeCheckDateName, value.ToString("O"), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Gets or sets NetworkDrives.
        /// </summary>
        public static string NetworkDrives
        {
            get
            {
                // Returned as a single raw string; any structure inside it is left to callers.
                object networkDrives = NetworkReader.Read(NetworkDrivesName);
                return networkDrives != null ? networkDrives.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(NetworkDrivesName, value);
            }
        }

        /// <summary>
        /// Gets or sets TaskRunInfos.
        /// </summary>
        public static string TaskRunInfos
        {
            get
            {
                // Stored under the Services key as the value TaskInfos, even though the property
                // is named TaskRunInfos.
                object taskruninfo = ServicesReader.Read(TaskInfosName);
                return taskruninfo != null ? taskruninfo.ToString() : string.Empty;
            }

            set
            {
                ServicesReader.Write(TaskInfosName, value);
            }
        }

        /// <summary>
        /// Gets StartDateTime.
        /// </summary>
        public static DateTime StartDateTime
        {
            get
            {
                object startDateTime = StatisticsReader.Read(StartDateTimeName);
                // A missing value becomes an empty string, which TryParse rejects, so the result
                // is DateTime.MinValue. Unparseable text gives the same result.
                string startDateTimeString = startDateTime != null ? startDateTime.ToString() : string.Empty;
                DateTime startTime;
                bool success = DateTime.TryParse(startDateTimeString, out startTime);

                return success ? startTime : DateTime.MinValue;
            }

            set
            {
                // Writes the start time as a round-trip "O" string, which the getter parses back;
                // a UTC value returns as local time.
                StatisticsReader.Write(StartDateTimeName, value.ToString("O"), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Gets EndDateTime.
        /// </summary>
        public static DateTime EndDateTime
        {
            get
            {
                object endDateTime = StatisticsReader.Read(EndDateTimeName);
                string endDateTimeString = endDateTime != null ? endDateTime.ToString() : string.Empty;
                DateTime endDate;
                bool success = DateTime.TryParse(endDateTimeString, out endDate);

                // Same fallback as StartDateTime: missing or unparseable values give
                // DateTime.MinValue.
                return success ? endDate : DateTime.MinValue;
            }

            set
            {
                StatisticsReader.Write(EndDateTimeName, value.ToString("O"), RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Gets NoDownloadUpdatesUntil.
        /// </summary>
        public static string NoDownloadUpdatesUntil
        {
            get
            {
                object noDownloadUpdates = LocalMachineBasisReader.Read(NoDownloadUpdatesUntilName);
                // Returned as raw text. This class does not parse it as a date and has no setter
                // for it.
                return noDownloadUpdates != null ? noDownloadUpdates.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets Connected Network Printers.
        /// </summary>
        public static string ConnectedNetworkPrinters
        {
            get
            {
                object printers = NetworkReader.Read(ConnectedNetworkPrintersName);
                return printers != null ? printers.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(ConnectedNetworkPrintersName, value);
            }
        }

        /// <summary>
        /// Gets or sets Network Statistics.
        /// </summary>
        public static string NetworkStatistics
        {
            get
            {
                object stat = NetworkReader.Read(NetworkStatisticsName);
                return stat != null ? stat.ToString() : string.Empty;
            }
            set
            {
                NetworkReader.Write(NetworkStatisticsName, value);
            }
        }

        /// <summary>
        /// Gets or sets Post Production Dealer Intervention Status.
        /// </summary>
        public static int PostProductionStatus
        {
            get
            {
                object stat = GuiSettingsReader.Read(PostProductionStatusName);
                // Unboxes as int, so the value must be a DWORD; a missing value means status 0.
                return stat != null ? (int)stat : 0;
            }

            set
            {
                GuiSettingsReader.Write(PostProductionStatusName, value, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets or sets CreateVideoRecording.
        /// </summary>
        public static bool CreateVideoRecording
        {
            get
            {
                object creatVideoRec = GuiSettingsReader.Read(CreateVideoRecordingName);
                // DWORD flag handled as in LoggingEnabled: a missing value is false and any
                // nonzero value is true.
                return (creatVideoRec != null) && ((int)creatVideoRec != 0);
            }

            set
            {
                GuiSettingsReader.Write(CreateVideoRecordingName, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Gets or sets GsmApn.
        /// </summary>
        public static string GsmApn
        {
            get
            {
                object apn = NetworkReader.Read(GsmApnName);

                // The GSM values follow the common Network pattern: text as stored, or an empty
                // string when absent.
                return apn != null ? apn.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(GsmApnName, value);
            }
        }

        /// <summary>
        /// Gets or sets GsmUsername.
        /// </summary>
        public static string GsmUsername
        {
            get
            {
                object username = NetworkReader.Read(GsmUsernameName);

                return username != null ? username.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(GsmUsernameName, value);
            }
        }

        /// <summary>
        /// Gets or sets GsmPassword.
        /// </summary>
        public static string GsmPassword
        {
            get
            {
                object password = NetworkReader.Read(GsmPasswordName);

                return password != null ? password.ToString() : string.Empty;
            }

            set
            {
                NetworkReader.Write(GsmPasswordName, value);
            }
        }

        /// <summary>
        /// Gets IEVersion.
        /// </summary>
        public static string IEVersion
        {
            get
            {
                object ieVersionObj = InternetExplorerReader.Read(IEVersionName);
                // Returns null rather than an empty string when the value is missing, so callers
                // of IEVersion and IEsvcVersion must check for null.
                return ieVersionObj != null ? ieVersionObj.ToString() : null;
            }
        }

        /// <summary>
        /// Gets IEsvcVersion.
        /// </summary>
        public static string IEsvcVersion
        {
            get
            {
                object ieVersionObj = InternetExplorerReader.Read(IEsvcVersionName);
                return ieVersionObj != null ? ieVersionObj.ToString() : null;
            }
        }

        /// <summary>
        /// Returns the internet explorer FEATURE_BROWSER_EMULATION control feature.
        /// </summary>
        /// <param name="name">The name of the control feature.</param>
        /// <returns>The control feature state.</returns>
        public static string IEFeatureBrowserEmulation(string name)
        {
            // The value name comes from the caller. When Read returns null for it under
            // FEATURE_BROWSER_EMULATION, this method returns null.
            object ieFBEmulationObj = InternetExplorerFCEmulationReader.Read(name);
            return ieFBEmulationObj != null ? ieFBEmulationObj.ToString() : null;
        }

        /// <summary>
        /// Returns the internet explorer FEATURE_GPU_RENDERING control feature.
        /// </summary>
        /// <param name="name">The name of the control feature.</param>
        /// <returns>The control feature state.</returns>
        public static string IEFeatureGPURendering(string name)
        {
            object ieFGPUObj = InternetExplorerFCGPUReader.Read(name);
            // Same lookup as IEFeatureBrowserEmulation, but against FEATURE_GPU_RENDERING; a null
            // from Read becomes null.
            return ieFGPUObj != null ? ieFGPUObj.ToString() : null;
        }

        /// <summary>
        /// Gets LastTimeDownloadServerConnection.
        /// </summary>
        public static DateTime LastTimeDownloadServerConnection
        {
            get
            {
                object lastCheck = LocalMachineUpdateControllerReader.Read(LastTimeDownloadServerConnectionName);
                // Read-only. A missing or unparseable value yields DateTime.MinValue, and TryParse
                // converts a stored string ending in Z or an offset to local time.
                string lastCheckString = lastCheck != null ? lastCheck.ToString() : string.Empty;
                DateTime lastCheckDate;
                bool success = DateTime.TryParse(lastCheckString, out lastCheckDate);

                return success ? lastCheckDate : DateTime.MinValue;
            }
        }

        #endregion
    }
}
