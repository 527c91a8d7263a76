/*
 * Exposes methods that a hosted page's script can call through COM. It reads SVG or script text
 * resolved against the executing assembly's folder, and refuses any path that leaves that folder.
 * It writes a printable SVG, with a fixed XML header, to a per-machine temp folder and forwards
 * log text to Logger. It pushes overview and toolbar state into static WireViewBrowser properties.
 * Callers must set SvgViewName and Level5List before GetChildName or UpdateTitle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows;
using com.bravarex.piwis.WireView.UserControls;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.WireView.Services;
using System.Configuration;
using com.bravarex.piwis.WireView.Configuration;
using System.Threading;

namespace com.bravarex.piwis.WireView.Code
{
    /// <summary>
    /// ComVisible exposes the public members to COM clients, and the FullTrust demand makes each
    /// call check that every caller on the stack has full trust.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = @"FullTrust")]
    public class HtmlHelper
    {
        /// <summary>
        /// Holds the window only when it is a MainWindow; the parameterless constructor or any
        /// other window type leaves it null.
        /// </summary>
        private MainWindow mExternalWPF;
        public string SvgViewName { get; set; }
        /// <summary>
        /// GetChildName searches this list, and UpdateTitle reads its first item's Parent, so it
        /// must be set and non-empty before either is called.
        /// </summary>
        public List<com.bravarex.piwis.WireView.Models.ProjectItem> Level5List { get; set; }

        public HtmlHelper()
        {
        }
        public HtmlHelper(Window w)
        {
            mExternalWPF = w as MainWindow;
        }
        public string InvokeMeFromJavascript(string jsscript)
        {
            // MessageBox.Show blocks until the user closes the box, so the fixed string reaches
            // the caller only after that.
            MessageBox.Show(string.Format("Message :{0}", jsscript));
            return "returned from WPF";
        }
        /// <summary>
        /// Resolves a path relative to the assembly's folder and returns the file's full text, or
        /// an empty string when the file is missing or outside that folder.
        /// </summary>
        public string GetSvg(string path, bool changeLanguage)
        {
            string pageData = string.Empty;            
            var currentPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase), path);             
            var currentDirectory = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            var baseDirectory = Path.GetDirectoryName(currentDirectory.LocalPath);
            // GetFullPath folds '..' segments first, so a request like '..\..\x.svg' is checked by
            // where it really lands, not as typed.
            currentPath = Path.GetFullPath(Path.Combine(baseDirectory, path));            
            if (IsInsideDirectory(currentPath, baseDirectory) && File.Exists(currentPath))
            {
                pageData = File.ReadAllText(currentPath);                                
            }
            return pageData;
        }

        private static bool IsInsideDirectory(string fullPath, string baseDirectory)
        {
            // Trimming and then appending one separator keeps sibling folders out: base C:\app
            // gives prefix C:\app\, so C:\app2\a.svg fails and C:\app\a.svg passes, with case
            // ignored.
            var basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the spelling of a relative folder path that exists on disk, trying four variants
        /// in a fixed order, and falls back to the input unchanged.
        /// </summary>
        public string GetSvgPath(string path)
        {
            var currentPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase), path);
            var currentDirectory = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            currentPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(currentDirectory.LocalPath), path));
            if (Directory.Exists(currentPath))
            {
                return path;
            }
            else if (Directory.Exists(currentPath.Replace("%20", " ")))
            {
                // Example: for 'data/a%20b', when only folder 'data/a b' exists, this branch
                // returns 'data/a b'.
                return path.Replace("%20", " ");
            }
            else if (Directory.Exists(currentPath.Replace('[','%').Replace(']', '%')))
            {
                return path.Replace('[', '%').Replace(']', '%');
            }
            else if (Directory.Exists(currentPath.Replace("%20"," ").Replace('[', '%').Replace(']', '%')))
            {
                // Both rewrites together cover a path that carries %20 and brackets at once.
                return path.Replace('[', '%').Replace(']', '%').Replace("%20"," ");
            }
            return path;
        }
        public string GetJs(string path)
        {
            // Scripts go through the same resolution and containment check as SVG files.
            return GetSvg(path, false);            
        }
        public bool ExportSVGImageForPrint(object svg)
        {
            Logger.LogInfo("HtmlHelper.ExportSVGImageForPrint() a ajuns");
            string image = svg.ToString();
            string[] bytes = image.Split(',');
            byte[] result = new byte[bytes[1].Length];
            byte[] returned = Convert.FromBase64String(FixBase64ForImage(bytes[1]));

            return true;
        }
        /// <summary>
        /// Removes every CRLF pair and every space; a lone '\r' or '\n' stays in the string.
        /// </summary>
        public static string FixBase64ForImage(string image)
        {
            System.Text.StringBuilder sbText = new System.Text.StringBuilder(image, image.Length);
            sbText.Replace("\r\n", String.Empty); sbText.Replace(" ", String.Empty);
            return sbText.ToString();
        }
        public bool ExportSVGForPrint(string svg)
        {
            // Each machine gets its own subfolder, e.g. TempDirectory T:\tmp on machine PC1 gives
            // T:\tmp\PC1.
            var dir = (ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection).TempDirectory + Path.DirectorySeparatorChar + Environment.MachineName;       
            if (Directory.Exists(dir) == false)
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception ex)
                {
                    Logger.LogError("HtmlHelper.ExportSVGForPrint() Error ", ex);
                    // A folder that cannot be created ends the export with false before any file
                    // is touched.
                    return false;                    
                }     
            }
            // The fixed file name means each export replaces the previous sheet.
            var path = dir + @"\sheet.svg";            
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                using (FileStream fs = File.Create(path))
                {
                    // GetBytes never emits a byte-order mark, even with true, so the file is the
                    // header bytes directly followed by the SVG bytes.
                    Byte[] dataHeader = new UTF8Encoding(true).GetBytes(GetSVGHeaderText());
                    fs.Write(dataHeader, 0, dataHeader.Length);
                    Byte[] dataContent = new UTF8Encoding(true).GetBytes(svg);
                    fs.Write(dataContent, 0, dataContent.Length);
                }
                // Reached only after both writes finish and the stream is closed; any I/O failure
                // is logged and yields false.
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("HtmlHelper.ExportSVGForPrint() Error ", ex);                
            }

            return false;
        }

        public void LogError(string file, string function, string error)
        {
            Logger.LogError(string.Format("Javascript {0} function {1} Error {2}", file, function, error));
        }
        public void LogMessage(string message)
        {
            Logger.LogInfo(message);
        }

        /// <summary>
        /// Maps an element id to a child item's name, falling back to SvgViewName.
        /// </summary>
        public string GetChildName(string id)
        {
            // Takes the text between the first '/' and the next '/' in the part before '#', e.g.
            // 'x/abc/1#3' gives 'abc'; the id needs at least one '/' there.
            string level5 = id.Split(new char[] { '#' })[0].Split(new char[] { '/' })[1];
            if (level5 == string.Empty)
                return SvgViewName;
            // FindLast makes the last matching item win when several paths end with the segment,
            // and no match gives SvgViewName.
            return Level5List.FindLast(p => p.Path.EndsWith(level5, StringComparison.Ordinal))?.Name ?? SvgViewName;
        }

        public bool FileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Example: 'data/p/sheet.svg' becomes BaseDirectory + 'data\p\overview.svg'.
        /// </summary>
        public void SetOverviewSvg(string path)
        {
            path = path.Replace("/", "\\");
            path = path.Replace("sheet.svg", "overview.svg");
            path = AppDomain.CurrentDomain.BaseDirectory + path;
            WireViewBrowser.OverviewSvg = path;
        }
        public int GetBrowserWidth()
        {
            return WireViewBrowser.BrowserWidth;
        }
        public int GetBrowserHeight()
        {
            return WireViewBrowser.BrowserHeight;
        }

        public int GetOverviewWidth()
        {
            return WireViewBrowser.OverlayWidth;
        }
        public void UpdateOverviewBoxPostion(double left, double top, double width, double height)
        {
            WireViewBrowser.OverviewBoxLeft = left;
            WireViewBrowser.OverviewBoxTop = top;
            WireViewBrowser.OverviewBoxWidth = width;
            WireViewBrowser.OverviewBoxHeight = height;
        }
        /// <summary>
        /// The parameters arrive in a different order than they are assigned, so callers must pass
        /// them by position as declared.
        /// </summary>
        public void UpdateBackwardState(bool isInHelpMode, bool isInFilterMode, bool isSelectedWiresMode, bool isFwdEnabled, bool isBackEnabled)
        {
            WireViewBrowser.BackwardIsEnabledJS = isBackEnabled;
            WireViewBrowser.SelectWiresIsCheckedJS = isSelectedWiresMode;
            WireViewBrowser.HelpModeIsCheckedJS = isInHelpMode;
            WireViewBrowser.FilterModeIsCheckedJS = isInFilterMode;
            WireViewBrowser.ForwardIsEnabledJS = isFwdEnabled;
        }
        public void ResetZoomButtonState()
        {
            WireViewBrowser.ZoomIsCheckedJS = false;
        }
        public void LogJsError(string errDescription)
        {
            Logger.LogError(errDescription);
        }
        /// <summary>
        /// Example: 'data/sv_projects/a/b/sheet.svg' becomes '/a/b', which is stored as the sheet
        /// path and used to look up the localized title.
        /// </summary>
        public void UpdateTitle(string svgPath)
        {
            if (svgPath.Contains("sheet.svg"))
            {
                // The -1 also drops the separator before the file name.
                svgPath = svgPath.Substring(0, svgPath.IndexOf("sheet.svg") - 1);
            }
            svgPath = svgPath.Replace("data/sv_projects", "");
            WireViewSelector.Sheet.Path = svgPath;
            var wireViewSelectorService = new WireViewSelectorService();            
            string language = GetCurrentLanguage();
            string parent = Level5List[0].Parent;
            WireViewSelector.Sheet.Schaltplanblatt = wireViewSelectorService.GetTitleForPath(parent, svgPath, language, WireViewSelector.IsMotorsport);
            ((MainWindow)Application.Current.MainWindow).SetTitle();            
        }
        /// <summary>
        /// Prepended to every exported SVG so the written file carries the XML declaration, doctype
        /// with its entity, and stylesheet reference.
        /// </summary>
        private string GetSVGHeaderText()
        {
            return @"<?xml version=""1.0"" encoding=""UTF-8""?>" +
                   @"<!DOCTYPE svg PUBLIC ""-//W3C//DTD SVG 1.0//EN"" ""svg10.dtd"" ["
                   + @"<!ENTITY f0 ""sv_sh_init_hlp_mode_check(evt, "">]>"
                   + @"<?xml-stylesheet href=""../../../../../style_sheets/sv_sheet.css"" type=""text/css"" ?>";

        }
        /// <summary>
        /// Yields 'ENU' for English cultures and otherwise the upper-case two-letter code, e.g.
        /// de-DE gives 'DE', with Japanese 'JA' mapped to 'JP'.
        /// </summary>
        public string GetCurrentLanguage()
        {
            string language = "ENU";
            if (Thread.CurrentThread.CurrentCulture.ThreeLetterISOLanguageName != "eng")
                language = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.ToUpper();            
            if (language == "JA")
                language = "JP";

            return language;
        }
    }
}
