/*
 * Example: writes and reads the language and logging settings in the registry, decodes a licence
 * record, computes a CRC8, zips a folder and protects the zip with a password through tools\7za.exe
 * (which must lie in the current directory; see the README).
 */
using System;
using System.IO;
using com.bravarex.piwis.Common.Models;
using com.bravarex.piwis.Common.Registry;
using com.bravarex.piwis.Common.Util;

namespace CommonExample
{
    internal static class Program
    {
        private static void Main()
        {
            PiwisRegistry.Language = "fr-FR";
            PiwisRegistry.LoggingEnabled = true;
            Console.WriteLine("language: {0}, logging: {1}", PiwisRegistry.Language, PiwisRegistry.LoggingEnabled);

            var record = new byte[15];
            System.Text.Encoding.UTF8.GetBytes("0815").CopyTo(record, 0);
            record[7] = 49;
            record[8] = (byte)LicenseType.IoTester30Days;
            record[10] = (byte)FuelQuality.A;
            BitConverter.GetBytes((int)(DateTime.UtcNow.AddDays(20) - new DateTime(1970, 1, 1)).TotalSeconds).CopyTo(record, 11);
            var license = License.Deserialize(record, id => new Country { Id = id, Code = "DE", Name = "Germany" }, "T-4711");
            Console.Write(license);

            Console.WriteLine("crc8: 0x{0:X2}", Crc8.ComputeChecksum(record));

            var folder = Path.Combine(Path.GetTempPath(), "CommonExample");
            Directory.CreateDirectory(Path.Combine(folder, "logs"));
            File.WriteAllText(Path.Combine(folder, "logs", "today.log"), "example");
            var zip = ZipMethods.CreateZipFile(Path.Combine(folder, "logs"), "Logs");
            Console.WriteLine("zip: {0}, protected: {1}", zip, ZipMethods.ProtectZipFile(zip, "secret"));
        }
    }
}
