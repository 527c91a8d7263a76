/*
 * Turns a wiring-diagram SVG into an annotated multi-page PDF and opens it. Print starts a
 * background task that first clears a per-machine temp directory. It then retries up to three
 * times a chain of steps: copy the SVG DTD, patch sheet.svg with CSS into sheet_print.svg, convert
 * that to out.pdf with rsvg-convert, split it into poster.pdf with mutool, stamp page numbers and
 * arrows to neighbouring pages with PdfSharp, save the result to the configured output directory
 * and open it. The steps pass data only through fixed file names in the temp directory, so they
 * must run in this order. CancelPrint and PrintJobTaskStatus act on the state left by the latest
 * Print call.
 */
using System;
using System.Diagnostics;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.WireView.Configuration;
using com.bravarex.piwis.WireView.Interfaces;
using Svg;
using MessageBox = System.Windows.MessageBox;
using System.Windows;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace com.bravarex.piwis.WireView.Services
{
    /// <summary>
    /// Class used to provide means of printing the loaded diagram
    /// </summary>
    public class WireViewPrintService : IWireViewPrintService
    {
        #region Fields
        /// <summary>
        /// Configuration read once in the constructor; it supplies the temp root and the PDF output
        /// directory used by AnnotatePdfDocument.
        /// </summary>
        readonly WireViewConfigSection _config;
        /// <summary>
        /// The constructor always overwrites this initial value with the configured temp directory
        /// plus the machine name, so the literal path is never used once an instance exists.
        /// </summary>
        private string _tempLocation = @"D:\PiwisApps\SchaltplanViewer\print\temp";
        /// <summary>
        /// Full path of the CSS file that PatchSVGFile embeds into the sheet; it is built from the
        /// application base directory, not from the configuration.
        /// </summary>
        readonly string _sheetStylesCSS;
        /// <summary>
        /// Replaced on every Print call, so CancelPrint only reaches the job started most recently
        /// by this instance.
        /// </summary>
        private CancellationTokenSource _cancelSource;
        private CancellationToken _cancelToken;
        /// <summary>
        /// Static, so it is shared by all instances: PrintJobTaskStatus reports the last job
        /// started by any instance.
        /// </summary>
        private static Task _printTask;
        /// <summary>
        /// Static and overwritten on each Print; OpenPdf uses it to decide whether to open the PDF
        /// through IPC or through the shell.
        /// </summary>
        private static IPCClient _ipcClient;
        #endregion
        #region Ctors
        /// <summary>
        /// Default ctor
        /// </summary>
        public WireViewPrintService()
        {
            // The 'as' cast yields null if the section has another type or is absent, and the next
            // line would then throw a NullReferenceException while the service is being
            // constructed.
            _config =
                ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection;

            // Appending the machine name gives each computer its own subfolder, so machines
            // sharing one temp root do not delete or overwrite each other's sheet files.
            _tempLocation = _config.TempDirectory + "\\" + Environment.MachineName;
            _sheetStylesCSS =
                AppDomain.CurrentDomain.BaseDirectory + @"style_sheets\sv_sheet.css";
        }
        #endregion

        /// <summary>
        /// Start the print job
        /// </summary>
        /// <param name="svgFilePath">File to be printed</param>
        /// <param name="name"></param>
        /// <param name="content"></param>
        public void Print(string svgFilePath, string name, string content, IPCClient ipcClient)
        {
            // Returns at once: all work runs on a thread-pool task, and errors reach the user only
            // as message boxes shown from that task, not as exceptions from this method.
            Logger.LogDebug("SystemDiagnosticsService.Print()");

            _ipcClient = ipcClient;
            // A fresh source per job, so a cancellation of an earlier job does not carry over to
            // this one.
            _cancelSource = new CancellationTokenSource();
            _cancelToken = _cancelSource.Token;

            // The name is cleaned here because it becomes part of the output PDF file name in
            // AnnotatePdfDocument.
            name = NormalizeName(name);

            // The token is passed to Task.Run as well, so a cancel that happens before the task is
            // scheduled keeps it from running at all. The bool? result of PrintSVGFile is not
            // kept; only the task status is exposed.
            _printTask = Task.Run(() => PrintSVGFile(svgFilePath, name, content, _cancelToken), _cancelToken);
        }

        /// <summary>
        /// Normalize the pdf file name. Remove the characters not allowed from the name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string NormalizeName(string name)
        {
            // Combines both invalid-character sets; characters that appear in both are simply
            // removed twice, which has no further effect.
            var invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            // Removes every listed character from the name, one character at a time. Example:
            // "A/B:C" becomes "ABC", since '/' and ':' are invalid in Windows file names. A name
            // made only of invalid characters becomes an empty string.
            return invalidChars.Aggregate(name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), ""));
        }

        /// <summary>
        /// Stops the current print job, if there is any
        /// </summary>
        public void CancelPrint()
        {
            // Only requests cancellation; the worker notices it at its next token check, and a
            // running external converter is not stopped.
            Logger.LogDebug("SystemDiagnosticsService.CancelPrint()");

            _cancelSource.Cancel();
        }

        public TaskStatus PrintJobTaskStatus()
        {
            // Reads the static task, so the result reflects the last Print call made in the
            // process.
            return _printTask.Status;
        }

        /// <summary>
        /// Perfrom preview/print
        /// </summary>
        /// <param name="svgFilePath">File to be printed</param>
        private bool? PrintSVGFile(string svgFilePath, string name, string content, CancellationToken cancelToken)
        {
            // Returns true on success; false or null means failure or cancellation. Null is passed
            // through from PrintExecute and stands for a retryable condition such as running out
            // of memory.
            Logger.LogDebug("WireViewPrintService.PrintSVGFile()");

            if (!cancelToken.IsCancellationRequested)
            {
                // The first cleanup removes outputs of earlier runs. Later stages judge success by
                // whether out.pdf, poster.pdf or sheet_print.svg exist, so stale copies would hide
                // a failed step.
                CleanUp();
            }

            if (!cancelToken.IsCancellationRequested)
            { 
                // At most three attempts in total, counting the first.
                const int maximumRetries = 3;

                string errorMsg = "";
                // Starts as true and keeps the value of the last attempt that returned. If an
                // attempt throws, done keeps its earlier value and only errorMsg changes.
                bool? done = true;
                int numberOfRetries = 0;

                while (true)
                {
                    numberOfRetries++;
                    try
                    {
                        done = PrintExecute(
                            svgFilePath,
                            name,
                            cancelToken
                            );

                        // Only an explicit true ends the loop early; false and null both lead to
                        // another attempt.
                        if (done != null && (bool) done) 
                            break;
                    }
                    catch (Exception ex)
                    {
                        // Keeps only the message of the latest exception; it is shown in the error
                        // box after the loop.
                        errorMsg = ex.Message;
                    }
                    // The cancel check sits after the attempt, so a cancel during an attempt stops
                    // further retries but does not interrupt the attempt that is already running.
                    if (numberOfRetries >= maximumRetries || cancelToken.IsCancellationRequested) break;

                    // The pauses around CleanUp give the external tools and the PDF viewer time to
                    // release files before they are deleted. CleanUp keeps sheet.svg, so the next
                    // attempt can patch it again.
                    Thread.Sleep(1000);
                    CleanUp();
                    Thread.Sleep(2000);
                }

                // The error box is shown only when the final result is not true and the user did
                // not cancel; errorMsg is empty if no attempt threw.
                if ((done == null || !(bool)done) && !cancelToken.IsCancellationRequested)
                    MessageBox.Show(string.Format("{0}: {1}", Application.Current.TryFindResource("PrintError").ToString(), errorMsg), "Error", MessageBoxButton.OK, MessageBoxImage.Error);

                return done;
            }
            else
            {
                Logger.LogDebug("WireViewPrintService.PrintSVGFile() Canceled printjob!");
                // A job cancelled before it starts reports false, not null.
                return false;
            }
        }

        /// <summary>
        /// One attempt of the whole chain. It returns false on a missing file or a patch failure,
        /// and the result of PrintSvgFile otherwise. Exceptions from the converters and file APIs
        /// are not caught here, so they reach the retry loop.
        /// </summary>
        private bool? PrintExecute(string svgFilePath, string name, CancellationToken cancelToken)
        {
            // Turns the forward slashes in the data path into backslashes, drops the first five
            // characters of the sheet path, and appends sheet.svg. A sheet path shorter than five
            // characters makes Remove throw. The combined path is only written to the log; the
            // later steps read from the temp directory.
            string bundlePath = Path.Combine(WireViewConstants.WireViewDataDirectory.Replace('/', '\\'), svgFilePath.Replace('/', '\\').Remove(0, 5), "sheet.svg");

            Logger.LogInfo(string.Format("WireViewPrintService.PrintSVGFile() Begining to print file: {0}", bundlePath));
            // The temp directory may not exist on the first run on a machine, because its name
            // includes the machine name.
            if (!Directory.Exists(_tempLocation))
            {
                Logger.LogInfo(string.Format("WireViewPrintService.PrintSVGFile(): folder {0} does not exist. trying to create it.", _tempLocation));
                try
                {
                    Directory.CreateDirectory(_tempLocation);
                    Logger.LogInfo(string.Format("WireViewPrintService.PrintSVGFile() Created temporary directory: {0}", _tempLocation));
                }
                catch (IOException ioe)
                {
                    // This message is built but not shown; on failure only the log entry is
                    // written and false is returned.
                    string errorMsg = Application.Current.TryFindResource("PrintError").ToString();
                    errorMsg = string.Format("{0}: {1}", errorMsg, ioe.Message);

                    Logger.LogError(string.Format("WireViewPrintService.PrintSVGFile() Could not create temporary directory<{0}>: {1}", _tempLocation, ioe.Message));

                    return false;
                }
            }

            // The SVG 1.0 DTD from the application's specifications folder is copied next to the
            // sheet files in the temp directory.
            string fileName = "svg10.dtd";
            string source = string.Format("{0}\\specifications\\{1}", AppDomain.CurrentDomain.BaseDirectory, fileName);
            string target = string.Format("{0}\\{1}", _tempLocation, fileName);

            if (!File.Exists(source))
            {
                Logger.LogError(string.Format("WireViewPrintService.PrintSVGFile(): File<{0}> not exists!", source));
                return false;
            }

            Logger.LogDebug(string.Format("WireViewPrintService.PrintSVGFile(): Copy Source<{0}> Target<{1}> not exists!", source, target));
            // Overwrite is enabled, so a copy left by an earlier run does not make File.Copy
            // throw. A copy that fails for any other reason throws to the retry loop.
            File.Copy(source, target, true);

            if (!File.Exists(target))
            {
                Logger.LogError(string.Format("WireViewPrintService.PrintSVGFile(): File<{0}> not exists!", target));
                return false;
            }

            // sheet.svg is the input already placed in the temp directory; it is the one file
            // CleanUp never deletes. sheet_print.svg is the patched copy that the later steps
            // read.
            fileName = "sheet.svg";
            string fileNameOut = "sheet_print.svg";
            source = string.Format("{0}\\{1}", _tempLocation, fileName);
            target = string.Format("{0}\\{1}", _tempLocation, fileNameOut);

            // patch file
            bool? isPatched = PatchSVGFile(source, target, cancelToken);

            // These checks run after patching, so a missing sheet.svg shows up here after
            // PatchSVGFile has already failed on it. A cancelled patch (null) that leaves no
            // output also ends here with false.
            if (!File.Exists(source))
            {
                Logger.LogError(string.Format("WireViewPrintService.PrintSVGFile(): File<{0}> not exists!", source));
                return false;
            }

            if (!File.Exists(target))
            {
                Logger.LogError(string.Format("WireViewPrintService.PrintSVGFile(): File<{0}> not exists!", target));
                return false;
            }

            // Only an explicit true from the patch step continues to rendering. Null from a
            // cancelled patch is turned into false, so the retry loop can end early only through
            // its own cancel check.
            if (isPatched != null && (bool) isPatched)
                return PrintSvgFile(name, cancelToken);
            else return false;
        }

        /// <summary>
        /// Calc the number of pages required
        /// </summary>
        /// <param name="fullWidth"></param>
        /// <param name="pageWidth"></param>
        /// <returns></returns>
        private int CalculateNrPages(int fullWidth, int pageWidth)
        {
            // Ceiling division. Example: fullWidth 3000 and pageWidth 1245 give (3000 + 1244) /
            // 1245 = 3 pages, because two pages cover only 2490. A pageWidth of zero would throw
            // DivideByZeroException; the only caller passes 1245.
            return (fullWidth + pageWidth - 1) / pageWidth;
        }

        /// <summary>
        /// Create the temporary PDF document
        /// </summary>
        /// <param name="svgDocPath"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        private string CreatePDFDocument(String svgDocPath, CancellationToken cancelToken)
        {
            Logger.LogDebug("WireViewPrintService.CreatePDFDocument() START mit svgDocPath: " + svgDocPath);
            // Fixed output name in the temp directory. CleanUp deletes it before each attempt, so
            // the existence check below reflects this run only.
            var tempPdfPath = _tempLocation + "\\out.pdf";

            // validate we have the input file
            if (!File.Exists(svgDocPath))
            {
                var errorMsg = string.Format("WireViewPrintService.CreatePDFDocument(): File<{0}> not exists!", svgDocPath);
                Logger.LogError(errorMsg);
                throw new Exception(errorMsg);
            }

            string exeName = "rsvg-convert.exe";

            // rsvg-convert is told to write PDF (-f pdf) to the quoted output path; the input SVG
            // is the last argument. Both paths are quoted so spaces in the temp path are handled.
            string arguments = string.Format(@"-f pdf -o ""{0}"" ""{1}""", tempPdfPath, svgDocPath);

            string pdfPrintToolsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dependencies", "PdfPrintTools");
            string exePath = string.Format(@"{0}\{1}", pdfPrintToolsDir, exeName);

            // validate we have the exe
            if (!File.Exists(exePath))
            {
                var errorMsg = string.Format("WireViewPrintService.CreatePDFDocument(): File<{0}> not exists!", exePath);
                Logger.LogError(errorMsg);
                throw new Exception(errorMsg);
            }

            Logger.LogDebug(string.Format("WireViewPrintService.CreatePDFDocument(): Start Process<{0}> Arguments<{1}>", exeName, arguments));
            using Process proCon = new Process();
            // Only the bare file name is set; the full path is used just for the existence check
            // above, together with the working directory set on the next line.
            proCon.StartInfo.FileName = exeName;
            proCon.StartInfo.WorkingDirectory = pdfPrintToolsDir;
            proCon.StartInfo.Arguments = arguments;
            proCon.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;


            // WaitForExit blocks the worker thread until the converter ends; no timeout is set,
            // and the cancel token is not checked while it runs.
            proCon.Start();

            Logger.LogDebug(string.Format("WireViewPrintService.CreatePDFDocument(): mutool started with parameters: {0}", proCon.StartInfo.Arguments));
            proCon.WaitForExit();

            // The exit code is only logged. Success is judged solely by whether the output PDF
            // exists.
            Logger.LogDebug(string.Format("WireViewPrintService.CreatePDFDocument(): rsvg-convert.exe exited with code: {0}", proCon.ExitCode));

            if (!File.Exists(tempPdfPath))
            {
                var errorMsg = string.Format("WireViewPrintService.CreatePDFDocument(): File<{0}> not exists!", tempPdfPath);
                Logger.LogError(errorMsg);
                throw new Exception(errorMsg);
            }

            return tempPdfPath;
        }

        /// <summary>
        /// Creatae a poster pdf with n pages
        /// </summary>
        /// <param name="tempPdfPath"></param>
        /// <param name="pages"></param>
        /// <param name="cutDirection"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        private string CreatePosterPdfDocument(String tempPdfPath, int pages, string cutDirection, CancellationToken cancelToken)
        {
            Logger.LogDebug("WireViewPrintService.CreatePosterPdfDocument(): START mit tempPdfPath: " + tempPdfPath);
            // Fixed output name in the temp directory; like out.pdf it is removed by CleanUp
            // before each attempt.
            var posterPdfPath = _tempLocation + "\\poster.pdf";

            if (!File.Exists(tempPdfPath))
            {
                Logger.LogWarning(string.Format("WireViewPrintService.CreatePosterPdfDocument(): file missing {0}", tempPdfPath));
                throw new FileNotFoundException("Temp pdf file not found.", tempPdfPath);
            }

            // execute external program to create a poster pdf
            string exeName = "mutool.exe";

            // Builds a mutool poster call. Example: cutDirection "x" and 6 pages give poster -"x"
            // 6 "in.pdf" "out.pdf". The command line parser strips the quotes, so mutool sees -x 6
            // and splits the page into 6 pieces along that axis.
            string arguments = string.Format("poster -\"{0}\" {1} \"{2}\" \"{3}\"", cutDirection, pages, tempPdfPath, posterPdfPath);

            string pdfPrintToolsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dependencies", "PdfPrintTools");
            string exePath = string.Format(@"{0}\{1}", pdfPrintToolsDir, exeName);

            // validate we have the exe
            if (!File.Exists(exePath))
            {
                var errorMsg = string.Format("WireViewPrintService.CreatePDFDocument(): File<{0}> not exists!", exePath);
                Logger.LogError(errorMsg);
                throw new Exception(errorMsg);
            }

            using Process proCon = new Process();
            // Unlike the rsvg-convert call, no hidden window style is set here, so the tool runs
            // with its default window style.
            proCon.StartInfo.FileName = exeName;
            proCon.StartInfo.WorkingDirectory = pdfPrintToolsDir;
            proCon.StartInfo.Arguments = arguments;

            proCon.Start();
            Logger.LogDebug(string.Format("WireViewPrintService.CreatePosterPdfDocument(): mutool started with parameters: {0}", proCon.StartInfo.Arguments));
            proCon.WaitForExit();

            // Logged at info level on every run, whatever the exit code; as with rsvg-convert,
            // only the existence of the output file decides success.
            Logger.LogInfo(string.Format("WireViewPrintService.CreatePosterPdfDocument(): Error in external program mutool.exe. Exit code: {0}", proCon.ExitCode));

            if (!File.Exists(posterPdfPath))
            {
                var errorMsg = string.Format("WireViewPrintService.CreatePosterPdfDocument(): File<{0}> not exists!", posterPdfPath);
                Logger.LogError(errorMsg);
                throw new Exception(errorMsg);
            }

            return posterPdfPath;
        }

        /// <summary>
        /// Add the annotations to the bannered output pdf
        /// </summary>
        /// <param name="posterPdfPath"></param>
        private bool? AnnotatePdfDocument(string posterPdfPath, string name)
        {
            // Opens the poster PDF for editing, draws a page label and cut arrows on every page,
            // saves it under a time-stamped name and then opens it. Returns false if saving fails,
            // which lets the caller retry.
            Logger.LogDebug("WireViewPrintService.AnnotatePDFDocument() START path: {0}", posterPdfPath);

            if (!File.Exists(posterPdfPath))
            {
                Logger.LogWarning(string.Format("WireViewPrintService.CreatePosterPdfDocument() - file missing {0}", posterPdfPath));
                throw new FileNotFoundException("Poster pdf file not found.", posterPdfPath);
            }
            string name_pdf = "";
            // Shared drawing resources. Arrows are red triangles and their numbers are black text
            // in 10-point Arial.
            var font = new XFont("Arial", 10, XFontStyle.Regular);
            XSolidBrush brush = XBrushes.Black;
            var arrow_pen = new XPen(XColors.Red, 1.0);

            // PdfReader.Open with only a path opens the document in modify mode, which
            // XGraphics.FromPdfPage needs in order to draw on existing pages.
            using (var inputDocument = PdfReader.Open(posterPdfPath))
            {
                var pageCount = inputDocument.PageCount;
                // The loop counts pages from 1 so that i can be used directly in labels; page
                // indexes are i - 1.
                for (int i = 1; i <= pageCount; i++)
                {
                    PdfPage page = inputDocument.Pages[i - 1];
                    var gfx = XGraphics.FromPdfPage(inputDocument.Pages[i - 1]);

                    // Horizontal centre of the media box at its Y1 edge; with TopCenter the label
                    // hangs down from that point.
                    var point = new XPoint(page.MediaBox.X1 + (page.MediaBox.X2 - page.MediaBox.X1) / 2, page.MediaBox.Y1);
                    gfx.DrawString(string.Format("(Page {0} of {1})", i, pageCount), font, brush, point, XStringFormats.TopCenter);

                    // Edges passed to the arrow helpers. XGraphics measures y downward from the
                    // upper edge, so when the media box starts at 0, top (Y2) is the page height
                    // and y values near it lie at the lower edge.
                    var right = page.MediaBox.X1 + page.Width;
                    var left = page.MediaBox.X1;
                    var top = page.MediaBox.Y2;

                    // Arrows link each page to its neighbours. Right-hand arrows carry the page's
                    // own number and left-hand arrows carry i - 1, so the two sides of each cut
                    // show the same number. Example with 3 pages: page 1 gets right arrows "1",
                    // page 2 gets left "1" and right "2", and page 3 gets left "2". With a single
                    // page the first test fails and the last branch applies, drawing left arrows
                    // numbered 0.
                    if (i == 1 && i < pageCount)
                    {
                        //Right first
                        DrawRightArrowTop(i, gfx, right, top, arrow_pen, brush, font);

                        //Right bottom
                        DrawRightArrowBottom(i, gfx, right, top, arrow_pen, brush, font);
                    }
                    else if (i > 1 && i < pageCount)
                    {
                        //Left top
                        DrawLeftArrowTop(i, gfx, left, top, arrow_pen, brush, font);

                        //Left Bottom
                        DrawLeftArrowBottom(i, gfx, left, top, arrow_pen, brush, font);

                        //Right top
                        DrawRightArrowTop(i, gfx, right, top, arrow_pen, brush, font);

                        //Right bottom
                        DrawRightArrowBottom(i, gfx, right, top, arrow_pen, brush, font);
                    }
                    else if (i == pageCount)
                    {
                        //Left top
                        DrawLeftArrowTop(i, gfx, left, top, arrow_pen, brush, font);

                        //Left Bottom
                        DrawLeftArrowBottom(i, gfx, left, top, arrow_pen, brush, font);
                    }
                }
                // The file name is the cleaned job name followed by the current date and time, in
                // the form name_yyyyMMdd_HHmmss.pdf, so files from the same sheet differ as long
                // as they are saved in different seconds.
                name_pdf = string.Format("{0}_{1:yyyyMMdd}_{1:HHmmss}.pdf", name, DateTime.Now);
                try
                {
                    // Create folder If Not exist
                    if (!System.IO.Directory.Exists(_config.PDFOutputDirectory))
                    {
                        // Creating the directory is inside the try, so failing to create it also
                        // leads to false and a retry, not to an exception.
                        System.IO.Directory.CreateDirectory(_config.PDFOutputDirectory);
                    }
                    inputDocument.Save(System.IO.Path.Combine(_config.PDFOutputDirectory, name_pdf));
                }
                catch (Exception ex)
                {
                    // We have file error (handled, because printing will be retried)
                    Logger.LogError("WireViewPrintService.AnnotatePdfDocument() File error: ", ex);
                    return false;
                }
                finally
                {
                    inputDocument.Dispose();
                }
            }
            // Open the file
            OpenPdf(System.IO.Path.Combine(_config.PDFOutputDirectory, name_pdf));

            return true;
        }

        /// <summary>
        /// Draw left arrow on the bottom
        /// </summary>
        /// <param name="i"></param>
        /// <param name="gfx"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="pen"></param>
        private void DrawLeftArrowBottom(int i, XGraphics gfx, double left, double top, XPen pen, XSolidBrush brush, XFont font)
        {
            // A triangle with its tip at the left edge, 15 units above the y value top, and its
            // base 20 units inside the page. Its number is i - 1, the page to the left.
            gfx.DrawPolygon(pen, XBrushes.Red,
                        new XPoint[]   {
                    new XPoint(left + 0,  top - 15),
                    new XPoint(left + 20, top - 25),
                    new XPoint(left + 20, top - 5) },
                    XFillMode.Winding);

            // Draw number
            gfx.DrawString(string.Format("{0}", i - 1), font, brush,
            new XRect(left + 10, top - 25, 10, 20), XStringFormats.Center);
        }

        /// <summary>
        /// Draw left arrow on the top
        /// </summary>
        /// <param name="i"></param>
        /// <param name="gfx"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="pen"></param>
        private void DrawLeftArrowTop(int i, XGraphics gfx, double left, double top, XPen pen, XBrush brush, XFont font)
        {
            // Same shape as the lower left arrow, but placed at fixed y values 5 to 25 from the
            // upper edge of the drawing area rather than relative to top.
            gfx.DrawPolygon(pen, XBrushes.Red,
                        new XPoint[]   {
                    new XPoint(left, 15),
                    new XPoint(left + 20, 25),
                    new XPoint(left+ 20 , 5) },
                    XFillMode.Winding);

            // Draw number
            gfx.DrawString(string.Format("{0}", i - 1), font, brush,
            new XRect(left + 10, 5, 10, 20), XStringFormats.Center);
        }

        /// <summary>
        /// Draw right arrow on the bottom
        /// </summary>
        /// <param name="i"></param>
        /// <param name="gfx"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="pen"></param>
        private void DrawRightArrowBottom(int i, XGraphics gfx, double right, double top, XPen pen, XSolidBrush brush, XFont font)
        {
            // Mirror of the left arrow: the tip is at the right edge and the base is 20 units to
            // the left. The label is the current page number.
            gfx.DrawPolygon(pen, XBrushes.Red,
                        new XPoint[]   {
                    new XPoint(right + 0 , top - 15),
                    new XPoint(right - 20 , top - 25),
                    new XPoint(right - 20 , top - 5) },
                    XFillMode.Winding);

            // Draw number
            gfx.DrawString(string.Format("{0}", i), font, brush,
            new XRect(right - 20, top - 25, 10, 20), XStringFormats.Center);
        }

        /// <summary>
        /// Draw right arrow on the top
        /// </summary>
        /// <param name="pageNr"></param>
        /// <param name="gfx"></param>
        /// <param name="right"></param>
        /// <param name="top"></param>
        /// <param name="pen"></param>
        private void DrawRightArrowTop(int pageNr, XGraphics gfx, double right, double top, XPen pen, XSolidBrush brush, XFont font)
        {
            // Fixed y values 5 to 25, matching DrawLeftArrowTop, so the arrows on both sides of a
            // cut line up when the pages are placed side by side.
            gfx.DrawPolygon(pen, XBrushes.Red,
                        new XPoint[]   {
                    new XPoint(right , 15),
                    new XPoint(right - 20 , 25),
                    new XPoint(right - 20 , 5) },
                    XFillMode.Winding);

            // Draw number
            gfx.DrawString(string.Format("{0}", pageNr), font, brush,
            new XRect(right - 20, 5, 10, 20), XStringFormats.Center);
        }

        /// <summary>
        /// Run all steps from the patched svg file to the annotated pdf
        /// </summary>
        /// <returns>True or None (false or none if error)</returns>
        private bool? PrintSvgFile(string name, CancellationToken cancelToken)
        {
            Logger.LogInfo("WireViewPrintService.PrintSvgFile() START");
            // Reads the patched copy written by PatchSVGFile; it is opened with the Svg library
            // only to measure its view box.
            string fileName = _tempLocation + "\\sheet_print.svg";

            var d = Svg.SvgDocument.Open(fileName);
            Svg.SvgExtentions.GetXML(d);
            int height = 0;
            int width = 0;
            string rotate;

            // The width-to-height ratio of the view box decides both the scaled size and the axis
            // along which the poster is cut. A zero height makes the ratio infinite, or NaN if the
            // width is zero too.
            float ratio = (d.ViewBox.Width) / (d.ViewBox.Height);
            if (ratio >= 1)
            {
                // Landscape case. The height is fixed at 1755 and the width is scaled. Example: a
                // 4000 x 1000 view box gives ratio 4, width 7020, cut "x", and (7020 + 1244) /
                // 1245 = 6 pages.
                height = 1755;
                width = (int)(height * ratio);
                rotate = "x";
            }
            else
            {
                // Portrait case. The width is fixed at 1755 and height is width times ratio.
                // Example: ratio 0.5 gives height 877 and cut "y". Page count still comes from the
                // width: (1755 + 1244) / 1245 = 2.
                width = 1755;
                height = (int)(width * ratio);
                rotate = "y";
            }

            try
            {
                Logger.LogDebug("WireViewPrintService.PrintSvgFileToImage() Step 1 - CreatePDFDocument()");
                Logger.LogDebug(string.Format("WireViewPrintService.PrintSvgFileToImage() Step 1 -   svgDocPath<{0}>", fileName));
                // Create the temp pdf file
                var tempPdfPath = CreatePDFDocument(fileName, cancelToken);

                // Calculate nr pages
                Logger.LogDebug("WireViewPrintService.PrintSvgFileToImage() Step 2 - CalculateNrPages()");
                Logger.LogDebug(string.Format("WireViewPrintService.PrintSvgFileToImage() Step 2 -   width<{0}>", width));
                // 1245 is the page width used for splitting, in the same units as the computed
                // width.
                var nrPages = CalculateNrPages(width, 1245);

                Logger.LogDebug("WireViewPrintService.PrintSvgFileToImage() Step 3 - CreatePosterPdfDocument()");
                Logger.LogDebug(string.Format("WireViewPrintService.PrintSvgFileToImage() Step 3 -   tempPdfPath<{0}>", tempPdfPath));
                Logger.LogDebug(string.Format("WireViewPrintService.PrintSvgFileToImage() Step 3 -   nrPages<{0}>", nrPages));
                Logger.LogDebug(string.Format("WireViewPrintService.PrintSvgFileToImage() Step 3 -   cutDirection<{0}>", rotate));

                var posterPdfPath = CreatePosterPdfDocument(tempPdfPath, nrPages, rotate, cancelToken);

                Logger.LogDebug("WireViewPrintService.PrintSvgFileToImage() Step 4 - add cut arrows to pages for {0}", posterPdfPath);
                // A positive width always gives at least one page; zero pages falls through to
                // false.
                if (nrPages > 0)
                    return AnnotatePdfDocument(posterPdfPath, name);

            }
            catch (Exception e)
            {
                // Only exactly OutOfMemoryException, not its subclasses, is turned into null. The
                // retry loop treats null like false, but the rest of the chain reads it as a
                // retryable result.
                if (e.GetType() == typeof(OutOfMemoryException))
                    return null; //we return here null and try later again
                //else, other errors
                Logger.LogError("WireViewPrintService.PrintErrorPrintSvgFileToImage() Width: " + width + " height: " + height + " Error: ", e);
            }

            // Reached after any other exception, or when no pages were computed.
            return false;
        }

        /// <summary>
        /// Open a pdf file in acrobat reader
        /// </summary>
        /// <param name="file"></param>
        private void OpenPdf(String file)
        {
            Logger.LogDebug("WireViewPrintService.OpenPdf()");

            // With an IPC client the file path is quoted and handed to it. Otherwise Process.Start
            // opens the file with whatever program the system associates with PDF files.
            if (_ipcClient != null)
            {
                Logger.LogDebug("WireViewPrintService.OpenPdf() IPC starting pdf viewer");
                _ipcClient.StartBrowser(new string[] { String.Format("\"{0}\"", file) });
            }
            else
            {
                Logger.LogDebug("WireViewPrintService.OpenPdf() Starting default pdf viewer");
                Process.Start(file);
            }
        }

        /// <summary>
        /// Delete all tmp directories and files
        /// </summary>
        public void CleanUp()
        {
            // Deletes every file in the temp directory except sheet.svg, and every subdirectory
            // with its contents. Missing directories are skipped. Each IOException is logged and
            // shown as a message box, and the loop then moves on to the next entry.
            Logger.LogDebug("WireViewPrintService.CleanUp() Performing cleanup");
            if (Directory.Exists(_tempLocation))
            {
                var tmpLocationInfo = new DirectoryInfo(_tempLocation);
                foreach (FileInfo file in tmpLocationInfo.GetFiles())
                {
                    try
                    {
                        // sheet.svg is kept because every attempt re-reads it; all derived files
                        // (DTD copy, patched SVG, PDFs) are recreated by the next attempt.
                        if (!file.Name.Equals("sheet.svg"))
                            file.Delete();
                    }
                    catch (IOException ioe)
                    {
                        Logger.LogError("WireViewPrintService.CleanUp() Performing cleanup error: ", ioe);
                        MessageBox.Show(Application.Current.TryFindResource("PrintError").ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                foreach (DirectoryInfo dir in tmpLocationInfo.GetDirectories())
                {
                    try
                    {
                        // Recursive delete, so nested content goes too.
                        dir.Delete(true);
                    }
                    catch (IOException ioe)
                    {
                        Logger.LogError("WireViewPrintService.CleanUp() Performing cleanup error: ", ioe);
                        MessageBox.Show(Application.Current.TryFindResource("PrintError").ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Patch SVG file - with the needed style
        /// </summary>
        /// <param name="file"></param>
        /// <param name="patchedFile"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private bool? PatchSVGFile(string file, string patchedFile, CancellationToken cancellationToken)
        {
            // Returns true when the patched file was written, false when the CSS file is missing
            // or writing fails, and null when cancelled. Exceptions from reading the files or
            // opening the writer are not caught here and reach the retry loop.
            Logger.LogDebug("WireViewPrintService.PatchSVGFile() START");
            if (!cancellationToken.IsCancellationRequested)
            {
                if (File.Exists(_sheetStylesCSS))
                {
                    Logger.LogDebug("WireViewPrintService.PatchSVGFile() Reading SVG file {0}", file);
                    using (StreamReader reader = new StreamReader(file))
                    {
                        string svgXml = reader.ReadToEnd();

                        Logger.LogDebug("WireViewPrintService.PatchSVGFile() Reading css file {0}", _sheetStylesCSS);
                        using (StreamReader readerStyles = new StreamReader(_sheetStylesCSS))
                        {
                            string cssStyles = readerStyles.ReadToEnd();
                            // Wrapping the CSS in CDATA keeps characters such as '>' in selectors
                            // from being read as XML markup.
                            cssStyles = "<style type=\"text/css\"><![CDATA[ " + cssStyles;
                            cssStyles += " ]]></style>";

                            Logger.LogDebug("WireViewPrintService.PatchSVGFile() Patching SVF file with css definitions");
                            // Appends the style element right after every opening svg tag that has
                            // attributes, including nested ones. Without Singleline the pattern
                            // does not cross line breaks, so a tag split over several lines does
                            // not match.
                            string strPatchedFile = Regex.Replace(svgXml, "<svg .*?>", match => match.Value + cssStyles);
                            // Removes every xlink:href attribute with a double-quoted value, so
                            // the renderer no longer sees those links.
                            strPatchedFile = Regex.Replace(strPatchedFile, @"xlink:href="".*?""", string.Empty);
                            // &nbsp; is an HTML entity that XML does not predefine; the numeric
                            // reference &#160; stands for the same non-breaking space and is valid
                            // XML.
                            strPatchedFile = strPatchedFile.Replace(@"&nbsp;", @"&#160;");

                            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(patchedFile))
                            {
                                try
                                {
                                    writer.Write(strPatchedFile);
                                    Logger.LogDebug("WireViewPrintService.PatchSVGFile() Save patched file {0}", patchedFile);
                                }
                                catch (Exception exception)
                                {
                                    Logger.LogError("WireViewPrintService.PatchSVGFile() Error saving patched file", exception);
                                    // The writer is still disposed by its using block when this
                                    // early return runs.
                                    return false;
                                }
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    Logger.LogError("WireViewPrintService.PatchSVGFile() Sheet styles file not found in config defined location: " + _sheetStylesCSS);
                    return false;
                }
            }
            else
            {
                // Null, not false, signals cancellation; PrintExecute treats both as a reason not
                // to render.
                Logger.LogDebug("WireViewPrintService.PatchSVGFile() Canceled Task" + _sheetStylesCSS);
                return null;
            }
        }
    }
}
