/*
 * Runs a startup check in the application constructor before any window exists: it checks for an
 * Internet Explorer installation, logs the browser feature-control registry entries and confirms
 * the installed folder layout. If the browser or folder check fails, it exits the process. When
 * both pass, the culture comes from the registry language if the registry System value is
 * non-empty, otherwise from the config section with en-US as fallback. SwitchLanguage sets the
 * thread cultures and then swaps a localized XAML resource dictionary into the merged
 * dictionaries. OnStartup keeps any command-line arguments in the static StartupArgs.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Registry;
using com.bravarex.piwis.WireView.Configuration;
using com.bravarex.piwis.WireView.Properties;

namespace com.bravarex.piwis.WireView
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Set only by OnStartup and only when at least one argument is given; otherwise it stays
        /// null, so readers must handle null.
        /// </summary>
        public static string[] StartupArgs;

        /// <summary>
        /// Constructor
        /// </summary>
        public App()
        {
            Logger.LogInfo("#################################################################################");
            Logger.LogInfo("Starting WireView, version: {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
            Logger.LogInfo("#################################################################################");

            Logger.LogInfo("Starting runtime check");
            Logger.LogInfo("MachineName: {0}", Environment.MachineName);
            // The order matters: the feature-control log and the folder check run only after the
            // browser check passes, and the culture is switched only after both checks succeed, so
            // a failed check never loads a language dictionary.
            if (CheckIEVersion())
            {
                CheckIEFeatureControl();
                if (FoldersExist())
                {
                    Logger.LogInfo("End of runtime check.");
                    Logger.LogInfo("#################################################################################");
                    // A non-empty System value takes the language from the registry; an empty
                    // value selects standalone mode, the same test MainWindow uses to choose its
                    // mode.
                    if (PiwisRegistry.System != "")
                    {
                        // Unlike the standalone branch, no fallback is applied here, so a culture
                        // name that CultureInfo rejects propagates out of the constructor.
                        SwitchLanguage(PiwisRegistry.Language);
                    }
                    else
                    {
                        Logger.LogInfo("WireView running standalone version. " + Environment.UserName);

                        try
                        {
                            // The as cast yields null for a section of another type, and a null
                            // section or an invalid culture name throws inside the try; either
                            // case ends in the en-US fallback below.
                            var wireViewConfigSection = ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection;
                            SwitchLanguage(wireViewConfigSection.Language);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("Error setting language. Default language set to \"en-US\".", ex);
                            SwitchLanguage("en-US");
                        }
                    }
                }
                else
                {
                    Logger.LogInfo("Runtime check failed -> shutting down");
                    Logger.LogInfo("#################################################################################");
                    // Environment.Exit ends the process at once with exit code 0, before any
                    // window is shown; this failure path shows no message box, only the log
                    // entries.
                    Environment.Exit(0);
                }
            }
            else
            {
                Logger.LogInfo("Runtime check failed -> shutting down");
                Logger.LogInfo("#################################################################################");
                // Only the browser check failure tells the user through a message box, showing
                // whatever IEVersion value was read.
                MessageBox.Show(string.Format("Internet Explorer 9 or higher is required.\nInternet Explorer: {0} found.", PiwisRegistry.IEVersion), "IE Version check", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Checks the existence of GPU rendering and browser emulation regkeys
        /// </summary>
        private void CheckIEFeatureControl()
        {
            // The lookups use the AppDomain friendly name, which for the default domain is the
            // executable file name, as the registry value name; a null result is logged as an
            // error but does not stop startup.
            if (PiwisRegistry.IEFeatureBrowserEmulation(AppDomain.CurrentDomain.FriendlyName) != null)
            {
                Logger.LogInfo("HKCU IE Feature Control BrowserEmulation set to {0}", PiwisRegistry.IEFeatureBrowserEmulation(AppDomain.CurrentDomain.FriendlyName));
            }
            else
            {
                Logger.LogError("IE Feature Control BrowserEmulation not set for " + AppDomain.CurrentDomain.FriendlyName);
            }

            if (PiwisRegistry.IEFeatureGPURendering(AppDomain.CurrentDomain.FriendlyName) != null)
            {
                Logger.LogInfo("HKCU IE Feature Control GPU rendering set for {0}", AppDomain.CurrentDomain.FriendlyName);
            }
            else
            {
                Logger.LogError("IE Feature Control GPU rendering not set for " + AppDomain.CurrentDomain.FriendlyName);
            }
        }

        /// <summary>
        /// Checks for installed IE 9 or higher
        /// </summary>
        private bool CheckIEVersion()
        {
            // Passes when IEsvcVersion has any non-null value; otherwise IEVersion must start with
            // the character 9, so 9.0.8112 passes while 8.0.7601 or a null value fails.
            if (PiwisRegistry.IEsvcVersion != null)
            {
                Logger.LogInfo("Internet Explorer, version: {0} found", PiwisRegistry.IEsvcVersion);

                return true;
            }
            if (PiwisRegistry.IEVersion != null && PiwisRegistry.IEVersion.StartsWith("9"))
            {
                Logger.LogInfo("Internet Explorer, version: {0} found", PiwisRegistry.IEVersion);

                return true;
            }

            Logger.LogError("Internet Explorer is not intalled or broken");
            return false;
        }

        /// <summary>
        /// Checks if necessary directories exist
        /// </summary>
        private bool FoldersExist()
        {
            // The section supplies only the PDF output and temp directory paths checked at the
            // end.
            var wireViewConfigSection = ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection;

            // check if WireView folder and its subfolders exist
            string wireViewBaseDirectory = WireViewConstants.WireViewBaseDirectory;

            // folder 'localization'
            string localizationFolder = wireViewBaseDirectory + @"\localization";

            // folder 'data'
            string dataFolder = wireViewBaseDirectory + @"\data";

            // folder 'java_scripts'
            string jsFolder = wireViewBaseDirectory + @"\java_scripts";

            // folder 'style_sheets'
            string cssFolder = wireViewBaseDirectory + @"\style_sheets";

            // The project list file is checked only when the data folder exists, so a missing data
            // folder logs one error, not two.
            string svProjektFile = wireViewBaseDirectory + @"\data\sv_projects.xml";

            // Each failed check clears ret but the method keeps going, so every missing item is
            // logged in a single pass before the result is returned.
            var ret = true;

            // localization
            if (!Directory.Exists(localizationFolder))
            {
                ret = false;
                Logger.LogError(string.Format("Localization folder {0} does not exist", localizationFolder));
            }
            else
            {
                Logger.LogInfo(string.Format("Localization folder {0} found", localizationFolder));
            }

            // data
            if (!Directory.Exists(dataFolder))
            {
                ret = false;
                Logger.LogError(string.Format("Data folder {0} does not exist", dataFolder));
            }
            else
            {
                Logger.LogInfo(string.Format("Data folder {0} found", dataFolder));

                // sv_project.xml
                if (!File.Exists(svProjektFile))
                {
                    ret = false;
                    Logger.LogError(string.Format("svProject file {0} does not exist", svProjektFile));
                }
                else
                {
                    Logger.LogInfo(string.Format("svProject file {0} found", svProjektFile));
                }
            }

            // java_scripts
            if (!Directory.Exists(jsFolder))
            {
                ret = false;
                Logger.LogError(string.Format("Javscript folder {0} does not exist", jsFolder));
            }
            else
            {
                Logger.LogInfo(string.Format("Javscript folder {0} found", jsFolder));
            }

            // style_sheets
            if (!Directory.Exists(cssFolder))
            {
                ret = false;
                Logger.LogError(string.Format("Styles folder {0} does not exist", cssFolder));
            }
            else
            {
                Logger.LogInfo(string.Format("Styles folder {0} found", cssFolder));
            }

            // The PDF output and temp directory checks never change ret: a missing PDF folder is
            // only logged, and a missing temp folder is created on the spot.
            if (!Directory.Exists(wireViewConfigSection.PDFOutputDirectory))
            {
                Logger.LogError(string.Format("PDFOutputDirectory folder {0} does not exist", wireViewConfigSection.PDFOutputDirectory));
            }
            else
            {
                Logger.LogInfo(string.Format("PDFOutputDirectory folder {0} found", wireViewConfigSection.PDFOutputDirectory));
            }

            if (!Directory.Exists(wireViewConfigSection.TempDirectory))
            {
                Logger.LogError(string.Format("TempDirectory folder {0} does not exist", wireViewConfigSection.TempDirectory));

                Logger.LogInfo("Try to create TempDirectory");
                try
                {
                    // CreateDirectory also creates missing parent folders; an IOException here is
                    // logged and startup still continues.
                    Directory.CreateDirectory(wireViewConfigSection.TempDirectory);
                }catch(IOException ex)
                {
                    Logger.LogError(string.Format("TempDirectory folder {0} could not be created. Error: ", wireViewConfigSection.TempDirectory), ex);
                }
                
            }
            else
            {
                Logger.LogInfo(string.Format("TempDirectory folder {0} found", wireViewConfigSection.TempDirectory));
            }

            // True only when the localization, data, java_scripts and style_sheets folders and the
            // project list file all exist.
            return ret;
        }

        /// <summary>
        /// Catch unhandled exceptions
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Logger.LogError("App_DispatcherUnhandledException", e.Exception);
            // Marking the exception handled stops WPF from ending the application, so an exception
            // that reaches the dispatcher is logged and execution continues.
            e.Handled = true;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Set default user settings
            var dummyUserConfig = Settings.Default.Dummy;
            
            Logger.LogDebug("Startup args before ...");
            // With no arguments StartupArgs keeps its previous value, which is null at first.
            if (e.Args.Length > 0)
            {
                StartupArgs = e.Args;
                Logger.LogDebug("Startup args:" + string.Join(" ", e.Args));
            }

            // Calling the base last means handlers of the Startup event already see StartupArgs
            // set.
            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The base runs first so Exit event handlers finish before the final log lines are
            // written.
            base.OnExit(e);

            Logger.LogInfo("Shutting down");
            Logger.LogInfo("#################################################################################");
        }

        /// <summary>
        /// Sets the new language of the application
        /// </summary>
        /// <param name="cultureName">the new language</param>
        private void SwitchLanguage(string cultureName)
        {
            Logger.LogDebug("SwitchLanguage: '{0}'", cultureName);

            // CultureInfo throws CultureNotFoundException for an unrecognized name, before any
            // thread culture or dictionary is changed.
            var culture = new CultureInfo(cultureName);

            // Only the current thread is changed; threads started later do not inherit this
            // culture.
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            SetLanguageResourceDictionary(cultureName);
        }

        /// <summary>
        /// Adds the language resource dictionary for the given culture name to the main ResourceDictionary
        /// </summary>
        /// <param name="cultureName">The new language</param>
        private void SetLanguageResourceDictionary(string cultureName)
        {
            Logger.LogDebug("App.SetLanguageResourceDictionary() cultureName: {0}", cultureName);

            string languageFolder = WireViewConstants.WireViewBaseDirectory + @"\localization";
            string dictionaryPath = Path.Combine(languageFolder, string.Format("{0}.xaml", cultureName));

            // When the exact culture file is missing, the first two characters serve as a language
            // prefix, so de-AT with no de-AT.xaml takes the first file GetFiles returns whose name
            // starts with de, such as de-DE.xaml; if none matches, the missing path is kept.
            if (!File.Exists(dictionaryPath))
            {
                var lang = cultureName.Substring(0, 2);
                var languageCodes = Directory.GetFiles(languageFolder, lang + "*");
                if (languageCodes.Length > 0)
                {
                    dictionaryPath = languageCodes[0];
                }
            }

            // GetFiles and Path.Combine give a full file-system path, which Uri with
            // UriKind.Absolute turns into a file URI that WPF loads the XAML dictionary from.
            var dictionary = new ResourceDictionary
            {
                Source = new Uri(dictionaryPath, UriKind.Absolute)
            };

            // Check if current resource dictionary exists, and remove it
            var idx = -1;
            // The language dictionary is recognized by holding the key ResourceDictionaryName; the
            // first merged dictionary that has it is the one to replace.
            for (int i = 0; i < Resources.MergedDictionaries.Count; i++)
            {
                if (Resources.MergedDictionaries[i].Contains("ResourceDictionaryName"))
                {
                    idx = i;
                    break;
                }
            }

            // Replacing at the same index keeps a single language dictionary and its place in
            // lookup order, so strings of the old language cannot shadow the new ones; on the
            // first call none is found and the dictionary is appended.
            if (idx == -1)
            {
                Resources.MergedDictionaries.Add(dictionary);
            }
            else
            {
                Resources.MergedDictionaries[idx] = dictionary;
            }
        }
    }
}
