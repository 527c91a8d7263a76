/*
 * Exposes the application's base and data directory paths, and reads a custom configuration
 * section whose seven attributes are all marked required, so the configuration system rejects the
 * section if any one is missing. The selector service looks the section up by the name given here.
 */
using System;
using System.Configuration;

namespace com.bravarex.piwis.WireView.Configuration
{
    public static class WireViewConstants
    {
        public static string WireViewBaseDirectory
        {
            get
            {
                // Drops the last character of the base directory, normally its trailing separator,
                // so "C:\App\" becomes "C:\App" and "\data" can be appended below.
                return (AppDomain.CurrentDomain.BaseDirectory.Substring(0, AppDomain.CurrentDomain.BaseDirectory.Length - 1));
            }
        }

        public static string WireViewDataDirectory
        {
            get { return WireViewBaseDirectory + "\\data"; }
        }
    }
    public class WireViewConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Must match the section element name in the application configuration file, otherwise
        /// ConfigurationManager.GetSection returns null.
        /// </summary>
        public static string SectionName
        {
            get { return "wireViewConfig"; }
        }

        [ConfigurationProperty("Language", IsRequired = true)]
        public string Language { get { return this["Language"] as string; } }

        [ConfigurationProperty("IpcFilePath", IsRequired = true)]
        public string IpcFilePath { get { return this["IpcFilePath"] as string; } }

        [ConfigurationProperty("PDFOutputDirectory", IsRequired = true)]
        public string PDFOutputDirectory { get { return this["PDFOutputDirectory"] as string; } }

        [ConfigurationProperty("TempDirectory", IsRequired = true)]
        public string TempDirectory { get { return this["TempDirectory"] as string; } }

        [ConfigurationProperty("PDFManualFile", IsRequired = true)]
        public string PDFManualFile { get { return this["PDFManualFile"] as string; } }

        [ConfigurationProperty("DefaultProjectsFile", IsRequired = true)]
        public string DefaultProjectsFile { get { return this["DefaultProjectsFile"] as string; } }

        [ConfigurationProperty("MotorsportProjectsFile", IsRequired = true)]
        public string MotorsportProjectsFile { get { return this["MotorsportProjectsFile"] as string; } }
    }
}
