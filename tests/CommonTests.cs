/*
 * Tests for the common library: registry settings and their defaults, decoding of binary license
 * records and their XML round trip, network and VCI validators, loggers, zip creation and password
 * protection through an external program, command execution with exit codes, output and timeouts,
 * XML lookup, native struct layout, CRC-8 and the field order of tester information. Registry
 * tests that need a machine-wide value go through a helper that writes it and removes it again.
 * File tests work in a fresh temporary folder that a finally block deletes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using com.bravarex.piwis.Common;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Models;
using com.bravarex.piwis.Common.Mvvm;
using com.bravarex.piwis.Common.Registry;
using com.bravarex.piwis.Common.Util;
using com.bravarex.piwis.Common.Validators;
using Microsoft.Win32;
using Xunit;

namespace com.bravarex.piwis.Tests
{
    /// <summary>
    /// Writes one value under LocalMachine, runs the check, and deletes the value in finally so a
    /// failing assertion cannot leave it behind for later tests. The value is removed, not restored
    /// to any earlier content.
    /// </summary>
    public class CommonRegistryTests
    {
        private static void WithLocalMachineValue(string subKey, string name, string value, Action check)
        {
            // The 64-bit registry view is chosen explicitly rather than relying on the process's
            // default view.
            var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using (var key = root.CreateSubKey(subKey))
            {
                key.SetValue(name, value);
            }
            try
            {
                check();
            }
            finally
            {
                // The key is opened again, writable, because the first handle was already disposed
                // before the check ran.
                using (var key = root.CreateSubKey(subKey))
                {
                    key.DeleteValue(name);
                }
            }
        }

        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            // The date is given UTC kind, and the read-back value is converted with
            // ToUniversalTime before comparing. The assertion therefore holds whether the getter
            // returns local or UTC time.
            var checkDate = new DateTime(2026, 3, 1, 8, 30, 0, DateTimeKind.Utc);
            PiwisRegistry.DealerId = "0815";
            PiwisRegistry.LoggingEnabled = true;
            PiwisRegistry.LicenseRetryCounter = 3;
            PiwisRegistry.LicenseLastCheckDate = checkDate;
            PiwisRegistry.AutoDockingShowConfirmation = false;

            Assert.Equal("0815", PiwisRegistry.DealerId);
            Assert.True(PiwisRegistry.LoggingEnabled);
            Assert.Equal(3, PiwisRegistry.LicenseRetryCounter);
            Assert.Equal(checkDate, PiwisRegistry.LicenseLastCheckDate.ToUniversalTime());
            Assert.False(PiwisRegistry.AutoDockingShowConfirmation);
        }

        /// <summary>
        /// This test holds only while none of these six values exists in the store. The other tests
        /// in this class write different settings, or delete the value they wrote.
        /// </summary>
        [Fact]
        public void MissingValuesGiveTheDefaults()
        {
            Assert.Equal("en-GB", PiwisRegistry.Language);
            Assert.False(PiwisRegistry.CreateVideoRecording);
            Assert.True(PiwisRegistry.AutoDockingSwitch);
            Assert.Equal(DateTime.MinValue, PiwisRegistry.StartDateTime);
            Assert.Equal(0, PiwisRegistry.PostProductionStatus);
            Assert.Equal(string.Empty, PiwisRegistry.TesterVersion);
        }

        /// <summary>
        /// Worked example: "38.1.10" has each part after the first padded to three digits, giving
        /// "38.001.010". The short form keeps only the first two parts, "38.001".
        /// </summary>
        [Fact]
        public void TesterVersionIsPaddedAndShortened()
        {
            WithLocalMachineValue(@"Software\PIWIS\Basis", "Version", "38.1.10", () =>
            {
                Assert.Equal("38.001.010", PiwisRegistry.TesterVersion);
                Assert.Equal("38.001", PiwisRegistry.TesterVersionShort);
            });
        }

        /// <summary>
        /// The first assertion assumes IC_STATUS is absent, which counts as not consistent. Status
        /// "0x0000" counts as consistent, while "0x0101" does not.
        /// </summary>
        [Fact]
        public void ConsistencyFollowsTheTesterStatus()
        {
            Assert.False(Helper.IsConsistent);
            WithLocalMachineValue(@"Software\PIWIS\Install", "IC_STATUS", "0x0000", () => Assert.True(Helper.IsConsistent));
            WithLocalMachineValue(@"Software\PIWIS\Install", "IC_STATUS", "0x0101", () => Assert.False(Helper.IsConsistent));
        }
    }

    public class CommonLicenseTests
    {
        /// <summary>
        /// Builds the 15-byte record as this test lays it out: dealer id in UTF-8 at bytes 0–3,
        /// country id 49 at byte 7, license type at byte 8, fuel quality at byte 10, and at bytes
        /// 11–14 the expiry as whole seconds since 1970, written with BitConverter's machine byte
        /// order. Bytes 4–6 and 9 stay zero.
        /// </summary>
        private static byte[] Record(LicenseType type, double daysLeft)
        {
            var record = new byte[15];
            System.Text.Encoding.UTF8.GetBytes("0815").CopyTo(record, 0);
            record[7] = 49;
            record[8] = (byte)type;
            record[10] = (byte)FuelQuality.B;
            var seconds = (int)(DateTime.UtcNow.AddDays(daysLeft) - new DateTime(1970, 1, 1)).TotalSeconds;
            BitConverter.GetBytes(seconds).CopyTo(record, 11);
            return record;
        }

        /// <summary>
        /// Passes no country lookup and a fixed tester id, for tests that only look at type and
        /// expiry.
        /// </summary>
        private static License Decode(LicenseType type, double daysLeft) => License.Deserialize(Record(type, daysLeft), null, "T-1");

        [Fact]
        public void RecordIsDecodedAndItsXmlFormReadBack()
        {
            // The lookup delegate receives CountryId 49 from the record and supplies the code and
            // name that are asserted below.
            var license = License.Deserialize(Record(LicenseType.IoTester30Days, 20.5),
                id => new Country { Id = id, Code = "DE", Name = "Germany" }, "T-4711");
            Assert.Equal("0815", license.DealerId);
            Assert.Equal(49, license.CountryId);
            Assert.Equal("DE", license.CountryCode);
            Assert.Equal(FuelQuality.B, license.FuelQuality);
            Assert.Equal(20, license.ExpireDays);
            // A decoded, unexpired record is still not licensed until HasValidLicense is set.
            Assert.False(license.IsLicensed);
            license.HasValidLicense = true;
            Assert.True(license.IsLicensed);

            // Serializes with the root element renamed, checks that the text carries that root and
            // a success="1" attribute, then deserializes. DealerId, TesterId and CountryName must
            // survive the round trip.
            var serializer = XmlSerializerCache.Create(typeof(License), new XmlRootAttribute("Praegung"));
            var text = new StringWriter();
            serializer.Serialize(text, license);
            Assert.Contains("<Praegung", text.ToString());
            Assert.Contains("success=\"1\"", text.ToString());
            var read = (License)serializer.Deserialize(new StringReader(text.ToString()));
            Assert.Equal("0815", read.DealerId);
            Assert.Equal("T-4711", read.TesterId);
            Assert.Equal("Germany", read.CountryName);
        }

        [Fact]
        public void RecordOfAnotherLengthIsRefused()
        {
            // Fourteen bytes, one short of the 15 the decoder takes, must throw
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => License.Deserialize(new byte[14], null, "T-1"));
        }

        [Fact]
        public void DaysLeftBeyondTheTypeCountAsExpired()
        {
            // For the 14-day type, 13.5 days left reads as 13 whole days. 14.5 days is not yet
            // expired, but 15.5 days is, so more days left than the type allows also counts as
            // expired. Negative days left are expired as well.
            Assert.Equal(13, Decode(LicenseType.LoanTester14Days, 13.5).ExpireDays);
            Assert.False(Decode(LicenseType.LoanTester14Days, 14.5).IsExpired);
            Assert.True(Decode(LicenseType.LoanTester14Days, 15.5).IsExpired);
            Assert.False(Decode(LicenseType.IoTester90Days, 89.5).IsExpired);
            Assert.True(Decode(LicenseType.IoTester90Days, -1.5).IsExpired);
        }

        [Fact]
        public void TypeDecidesPerpetualLockedAndUnknown()
        {
            // The perpetual type is licensed even 400 days past its date. The locked type is not
            // licensed even with a valid license. The unknown type reports ValidDays -1 and is
            // expired despite 10 days left.
            var perpetual = Decode(LicenseType.VTester, -400);
            perpetual.HasValidLicense = true;
            Assert.True(perpetual.IsPerpetual);
            Assert.True(perpetual.IsLicensed);

            var locked = Decode(LicenseType.Locked, 0.5);
            locked.HasValidLicense = true;
            Assert.True(locked.IsLocked);
            Assert.False(locked.IsLicensed);

            var unknown = License.Deserialize(Record(LicenseType.Unknown, 10), null, "T-1");
            Assert.Equal(-1, unknown.ValidDays);
            Assert.True(unknown.IsExpired);
        }

        [Fact]
        public void TemporaryLockEndsTheLicence()
        {
            // A temporary lock leaves HasValidNonExpiredNonLockedLicense true but still makes
            // IsLicensed false.
            var license = Decode(LicenseType.IoTester30Days, 10.5);
            license.HasValidLicense = true;
            license.IsTempLocked = true;
            Assert.True(license.HasValidNonExpiredNonLockedLicense);
            Assert.False(license.IsLicensed);
        }
    }

    public class CommonValidationTests
    {
        /// <summary>
        /// The validators receive this context. A plain object is the instance, so only the member
        /// name carries information.
        /// </summary>
        private static ValidationContext Context(string member) => new ValidationContext(new object()) { MemberName = member };

        [Fact]
        public void ValidFieldsPass()
        {
            Assert.Equal(ValidationResult.Success, IpValidator.Address("192.168.10.254", Context("IpAddress")));
            Assert.Equal(ValidationResult.Success, IpValidator.SubNetMask("255.255.255.0", Context("SubNetMask")));
            // The optional variants accept an empty string and null where the required ones would
            // need an address.
            Assert.Equal(ValidationResult.Success, IpValidator.OptionalAddress("", Context("WinsServer1")));
            Assert.Equal(ValidationResult.Success, IpValidator.AddressV6("fe80::1", Context("IpAddress")));
            Assert.Equal(ValidationResult.Success, IpValidator.OptionalAddressV6(null, Context("DnsServer1")));
            Assert.Equal(ValidationResult.Success, VciValidator.Identification("VCI19", Context("Identification")));
        }

        [Fact]
        public void SubNetPrefixBoundariesPass()
        {
            // Both 4 and 128 are tested as valid prefix lengths.
            Assert.Equal(ValidationResult.Success, IpValidator.SubNetPrefix("4", Context("SubNetPrefix")));
            Assert.Equal(ValidationResult.Success, IpValidator.SubNetPrefix("128", Context("SubNetPrefix")));
        }

        [Fact]
        public void NetworkSettingsWithStaticAddressesAreValid()
        {
            // Static IPv4 settings with IPv6 on DHCP. TryValidateObject with validateAllProperties
            // true runs every attribute, and none may report an error.
            var config = new NetworkConfig();
            config.IpV4Properties.IpAddress = "10.0.0.2";
            config.IpV4Properties.SubNetMask = "255.0.0.0";
            config.IpV4Properties.DefaultGateway = "10.0.0.1";
            config.IpV4Properties.DnsServer1 = "10.0.0.1";
            config.IpV4Properties.DnsServer2 = "10.0.0.3";
            config.IpV6Properties.DhcpEnabled = true;

            var results = new System.Collections.Generic.List<ValidationResult>();
            Assert.True(Validator.TryValidateObject(config, new ValidationContext(config), results, true));
        }

        [Fact]
        public void ActiveIpVersionIsAnnouncedWhenEitherFlagChanges()
        {
            // Starting with IPv4 active, switching IPv6 on must also raise PropertyChanged for
            // ActiveIpVersion and change its value to "IPv4/IPv6".
            var config = new NetworkConfig { IpV4Active = true };
            var changed = new System.Collections.Generic.List<string>();
            config.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            config.IpV6Active = true;

            Assert.Contains("ActiveIpVersion", changed);
            Assert.Equal("IPv4/IPv6", config.ActiveIpVersion);
        }

        [Fact]
        public void RequiredIfSkipsWhenItsConditionDoesNotHold()
        {
            // With both DHCP flags on and no address fields set, the RequiredIf conditions do not
            // hold, so the empty fields pass validation.
            var properties = new IpV4Properties { DhcpEnabled = true, DnsDhcpEnabled = true };
            var results = new System.Collections.Generic.List<ValidationResult>();

            Assert.True(Validator.TryValidateObject(properties, new ValidationContext(properties), results, true));
        }
    }

    public class CommonUtilTests
    {
        [Fact]
        public void DefaultAndFapLoggersWriteToTheirLog()
        {
            // A new GUID makes each run's lines unique, so Single finds exactly one line even when
            // Tests.log holds lines from earlier runs. FileShare.ReadWrite lets the file be read
            // while another handle still has it open for writing.
            var marker = Guid.NewGuid().ToString();
            Logger.LogInfo("default {0}", marker);
            FapLogger.LogWarning("fap {0}", marker);

            string log;
            using (var stream = new FileStream("Tests.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log = new StreamReader(stream).ReadToEnd();
            }
            // Each line must carry the padded level followed by the logger name, DEFAULT or FAP.
            Assert.Contains("INFO  DEFAULT - [", log.Split('\n').Single(l => l.Contains("default " + marker)));
            Assert.Contains("WARN  FAP - [", log.Split('\n').Single(l => l.Contains("fap " + marker)));
        }

        [Fact]
        public void FolderTreeAndFileAreZipped()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "tree", "sub"));
            File.WriteAllText(Path.Combine(folder, "tree", "a.txt"), "a");
            File.WriteAllText(Path.Combine(folder, "tree", "sub", "b.txt"), "b");
            var target = Directory.CreateDirectory(Path.Combine(folder, "target")).FullName;
            try
            {
                // Given a folder and a file, the archive holds the file at top level and the
                // folder's tree under its own name. Separators are normalised to '/' before
                // comparing. The single-path overload puts the zip beside the file with a .zip
                // extension, so tree/a.txt becomes tree/a.zip.
                var zip = ZipMethods.CreateZipFile(new[] { Path.Combine(folder, "tree"), Path.Combine(folder, "tree", "a.txt") }, target);
                using (var archive = ZipFile.OpenRead(zip))
                {
                    Assert.Equal(new[] { "a.txt", "tree/a.txt", "tree/sub/b.txt" },
                        archive.Entries.Select(e => e.FullName.Replace('\\', '/')).OrderBy(n => n));
                }
                Assert.Equal(Path.Combine(folder, "tree", "a.zip"), ZipMethods.CreateZipFile(Path.Combine(folder, "tree", "a.txt")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ZipIsProtectedWithThePassword()
        {
            // Mono's Process.Start checks the name as written, then runs it with '/' for '\': both must be executable.
            var standIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SevenZip/bin/Debug/net48/7za.exe");
            // The program is looked for at tools\7za.exe relative to the working directory.
            Directory.CreateDirectory("tools");
            File.Copy(standIn, @"tools\7za.exe", true);
            File.Copy(standIn, "tools/7za.exe", true);
            // Both copies are made executable; the backslash name is quoted so the shell passes it
            // through unchanged.
            Process.Start(new ProcessStartInfo("chmod", @"+x tools/7za.exe ""tools\7za.exe""") { UseShellExecute = false }).WaitForExit();
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var docs = Directory.CreateDirectory(Path.Combine(folder, "docs")).FullName;
            File.WriteAllText(Path.Combine(docs, "log.txt"), "log");
            File.WriteAllText(Path.Combine(docs, "README"), "a file without an extension");
            // The folder includes a file without an extension, so the listing below shows such
            // files are also archived.
            var zip = ZipMethods.CreateZipFile(docs);
            try
            {
                // After protection, a wrong password must make the archive test fail and the right
                // one must pass. A missing file and a non-zip file both return false, and the
                // non-zip file's content is left unchanged.
                Assert.True(ZipMethods.ProtectZipFile(zip, "secret"));
                Assert.NotEqual(0, Helper.ExecuteCommand("7za", "t -pwrong \"" + zip + "\""));
                Assert.Equal(0, Helper.ExecuteCommand("7za", "t -psecret \"" + zip + "\""));
                Assert.Equal(0, Helper.ExecuteCommandWithOutput("7za", "l -psecret \"" + zip + "\"", out var listing));
                Assert.Contains("log.txt", listing);
                Assert.Contains("README", listing);
                Assert.False(ZipMethods.ProtectZipFile(zip + ".missing", "secret"));
                var broken = Path.Combine(folder, "broken.zip");
                File.WriteAllText(broken, "not a zip");
                Assert.False(ZipMethods.ProtectZipFile(broken, "secret"));
                Assert.Equal("not a zip", File.ReadAllText(broken));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CommandsRunWithExitCodeAndOutput()
        {
            var file = Path.GetTempFileName();
            // The third argument names a file that receives the command's standard output, here
            // "out\n". The command's exit code, 3, is returned.
            Assert.Equal(3, Helper.ExecuteCommand("sh", "-c \"echo out; exit 3\"", file));
            Assert.Equal("out\n", File.ReadAllText(file));
            File.Delete(file);

            // This overload returns standard output through the out parameter instead of writing
            // it to a file.
            Assert.Equal(0, Helper.ExecuteCommandWithOutput("echo", "hello", out var output));
            Assert.Equal("hello\n", output);
            Assert.Equal(Process.GetCurrentProcess().Id, (int)ProcessMethods.GetCurrentProcessId());
        }

        [Fact]
        public void CommandPastItsTimeoutIsKilled()
        {
            var watch = Stopwatch.StartNew();

            // With the timeout argument 1, the 30-second sleep must be stopped and give a nonzero
            // result. The 15-second bound allows for slow machines while staying far below 30
            // seconds.
            Assert.NotEqual(0, Helper.ExecuteCommand("sleep", "30", "", 1));
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(15));
        }

        [Fact]
        public void XmlNodeIsFoundByAttribute()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "<root><item key=\"a\">first</item><item key=\"b\">second</item></root>");

            // The method returns the inner text of the first element whose attribute matches. No
            // match and a missing file both give an empty string.
            Assert.Equal("second", Xml.GetNodeValueByAttribute(file, "item", "key", "b"));
            Assert.Equal("", Xml.GetNodeValueByAttribute(file, "item", "key", "c"));
            Assert.Equal("", Xml.GetNodeValueByAttribute(file + ".missing", "item", "key", "a"));
            File.Delete(file);
        }

        [Fact]
        public void PointHasTheNativeLayout()
        {
            // POINT must be two 32-bit ints, 8 bytes in all, with X at offset 0 and Y at offset 4.
            // Writing raw ints and marshalling them back checks the field order, and the memory is
            // freed in finally.
            Assert.Equal(8, Marshal.SizeOf<POINT>());
            var native = Marshal.AllocHGlobal(8);
            try
            {
                Marshal.WriteInt32(native, 0, 640);
                Marshal.WriteInt32(native, 4, 480);
                var point = Marshal.PtrToStructure<POINT>(native);
                Assert.Equal(640, point.X);
                Assert.Equal(480, point.Y);
            }
            finally
            {
                Marshal.FreeHGlobal(native);
            }
        }

        [Fact]
        public void Crc8MatchesTheCheckValue()
        {
            // The expected result is 0xBC for the input "123456789" and 0 for no input at all.
            Assert.Equal(0xBC, Crc8.ComputeChecksum(System.Text.Encoding.ASCII.GetBytes("123456789")));
            Assert.Equal(0, Crc8.ComputeChecksum());
        }

        [Fact]
        public void TesterInfoFieldsArriveInTheClientsOrder()
        {
            // The common-side tester information is turned into its ValueArray and parsed by the
            // client-side class of the same name, hence the full names. TesterEnv is never set, so
            // it must read false.
            var info = new com.bravarex.piwis.Common.Ipc.IPCTesterInfo
            {
                TesterId = "T", TesterVersion = "V", DealerId = "D", Country = "C", FuelQuality = "F",
                LoggingEnabled = true, CurrentLanguage = "L", DealerCity = "Y", UnitRegion = "R"
            };
            var received = new com.bravarex.piwis.Ipc.Client.IPCTesterInfo(info.ValueArray);

            Assert.Equal("T", received.TesterId);
            Assert.Equal("C", received.Country);
            Assert.True(received.LoggingEnabled);
            Assert.False(received.TesterEnv);
            Assert.Equal("L", received.CurrentLanguage);
            Assert.Equal("Y", received.DealerCity);
            Assert.Equal("R", received.UnitRegion);
        }

        [Fact]
        public void FileNamesAndUserAreCleanedAndFound()
        {
            // The slash and the NUL character are removed from the file name. EndsWith, rather
            // than Equal, allows text in front of the user name.
            Assert.Equal("ab", Helper.CleanFileName("a/b\0"));
            Assert.EndsWith(Environment.UserName, Helper.GetCurrentUserName());
        }
    }
}
