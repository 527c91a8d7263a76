/*
 * Hosts a WPF WebBrowser that shows an SVG wiring page (index.html, with the plan path and
 * language carried in the URL fragment) and keeps a WPF toolbar in step with it. LoadDocument
 * builds the URL, and navigation happens right away or once the browser raises Loaded. Each
 * toolbar command calls a named script function through InvokeScript and then copies the static
 * *JS flags into the bindable properties. A System.Threading.Timer fires every 100 ms on a pool
 * thread: it reloads the overview bitmap on the dispatcher when the static OverviewSvg path
 * changes, places the overview box from the static OverviewBox* fields and resyncs the buttons.
 * Printing hands the page's SVG markup to the print service and polls its task status with a
 * second timer until a modal dialog can be closed.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Registry;
using com.bravarex.piwis.Common.UI;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.WireView.Configuration;
using com.bravarex.piwis.WireView.EventArgs;
using com.bravarex.piwis.WireView.Interfaces;
using com.bravarex.piwis.WireView.Services;
using mshtml;
using Button = System.Windows.Controls.Button;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;
using Color = System.Windows.Media.Color;
using Image = System.Drawing.Image;
using Keyboard = System.Windows.Input.Keyboard;
using Timer = System.Timers.Timer;

namespace com.bravarex.piwis.WireView.UserControls
{
    public partial class WireViewBrowser : UserControl, System.ComponentModel.INotifyPropertyChanged
    {

        public struct WindowSize
        {
            public int height;
            public int width;
        }

        public event EventHandler<OpenSelectorEventArgs> OpenSelectorRequested;

        /// <summary>
        /// Truncated browser size in pixels, refreshed from Browser.RenderSize in the constructor,
        /// after each navigation call and on LoadCompleted; being static, it is shared by every
        /// instance.
        /// </summary>
        public static int BrowserWidth;
        public static int BrowserHeight;
        /// <summary>
        /// Overview image path read by DrawOverviewWindow on every tick; a value that differs from
        /// BackupOverviewSvg triggers a reload of the overlay bitmap.
        /// </summary>
        public static string OverviewSvg;
        /// <summary>
        /// Last overview path handed to LoadOverviewSvg, so that each path is loaded only once even
        /// if loading fails.
        /// </summary>
        public static string BackupOverviewSvg;
        public static int OverlayWidth;
        /// <summary>
        /// Position and size of the overview box, copied into OverlayBox by PositionOverviewBox on
        /// each timer tick.
        /// </summary>
        public static double OverviewBoxLeft;
        public static double OverviewBoxTop;
        public static double OverviewBoxWidth;
        public static double OverviewBoxHeight;

        /// <summary>
        /// Toolbar state flags that the commands and the page share; RefreshButtonsState copies
        /// each one into the matching bindable property whenever they differ.
        /// </summary>
        public static bool BackwardIsEnabledJS;
        public static bool SelectWiresIsCheckedJS;
        public static bool ForwardIsEnabledJS;
        public static bool FilterModeIsCheckedJS;
        public static bool HelpModeIsCheckedJS;
        public static bool ZoomIsCheckedJS;
        readonly IWireViewPrintService _wireViewPrintService;
        /// <summary>
        /// Static field that each constructor replaces with a new service, so the last control
        /// created supplies it to all of them.
        /// </summary>
        private static IWireViewOverviewService _viewOverviewService;
        private string _svgProjectPath;
        /// <summary>
        /// Cleared by LoadDocument; the first Navigating event that follows sets it, and every
        /// later Navigating event is cancelled until LoadDocument runs again.
        /// </summary>
        private bool _cancelRefresh;
        private string _name;
        private PrintDialog _printDialog;
        /// <summary>
        /// Polls the print task every 100 ms and disposes itself once the task reaches a final
        /// state.
        /// </summary>
        private Timer _printerTimer;

        private IPCClient _ipcClient;
        /// <summary>
        /// Static backing store, so every instance binds to the same overview image.
        /// </summary>
        private static BitmapSource _overlaySource;

        public ICommand OpenSelectorCommand { get; set; }
        public ICommand HistoryBackCommand { get; set; }
        public ICommand HistoryForwardCommand { get; set; }
        public ICommand ShowManualCommand { get; set; }
        public ICommand FilterCommand { get; set; }
        public ICommand PrintCommand { get; set; }
        public ICommand HelpCommand { get; set; }
        public ICommand ZoomCommand { get; set; }
        public ICommand RefreshCommand { get; set; }
        public ICommand ZoomRectangleCommand { get; set; }
        public ICommand SelectWiresCommand { get; set; }
        public ICommand DeselectWiresCommand { get; set; }

        /// <summary>
        /// Kept in a field so the 100 ms DrawOverviewWindow timer stays referenced for the life of
        /// the control.
        /// </summary>
        private readonly System.Threading.Timer _timer;

        private Uri _source;

        private bool _selectWiresIsChecked;

        private bool _helpModeIsChecked;

        private bool _zoomIsChecked;

        private bool _filterModeIsChecked;

        private bool _backwardIsEnabled;

        private bool _forwardIsEnabled;

        /// <summary>
        /// Bound overview image; the setter raises PropertyChanged so the view picks up each newly
        /// loaded bitmap.
        /// </summary>
        public BitmapSource OverlaySource
        {
            get
            {
                return _overlaySource;
            }
            set
            {
                _overlaySource = value;
                // ReSharper disable ExplicitCallerInfoArgument
                NotifyPropertyChanged("OverlaySource");
            }
        }
        /// <summary>
        /// Unchecks the select-wires toggle before raising the event, and copies the handler into a
        /// local so an unsubscribe between the null check and the call cannot leave a null
        /// delegate.
        /// </summary>
        protected virtual void OnOpenSelectorRequested(OpenSelectorEventArgs e)
        {
            SelectWiresToggleButton.IsChecked = false;
            EventHandler<OpenSelectorEventArgs> handler = OpenSelectorRequested;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// To be able access object fo IHTMLWindow2 in the webpage
        /// </summary>
        public Object ObjectForScripting
        {
            get
            {
                return Browser.ObjectForScripting;
            }
            set
            {
                Browser.ObjectForScripting = value;
            }
        }

        /// <summary>
        /// The getter reads the control directly and so needs the UI thread; the setter queues the
        /// change with BeginInvoke because the timer thread calls it. The catch only sees errors
        /// from queuing, not from the assignment that runs later.
        /// </summary>
        public double OverlayBoxWidth
        {
            get
            {
                return OverlayBox.Width;
            }
            set
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            OverlayBox.Width = value;
                        }));
                }
                catch (System.Exception exception)
                {
                    Logger.LogError("WireViewBrowser.OverlayBoxWidth() ", exception);
                }
            }
        }

        /// <summary>
        /// Same pattern as OverlayBoxWidth: the height is applied later on the dispatcher.
        /// </summary>
        public double OverlayBoxHeight
        {
            get
            {
                return OverlayBox.Height;
            }
            set
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {

                            OverlayBox.Height = value;
                        }));
                }
                catch (System.Exception exception)
                {
                    Logger.LogError("WireViewBrowser.OverlayBoxHeight() ", exception);
                }
            }
        }

        /// <summary>
        /// Queued on the dispatcher like the size setters; the left and top parts place the box
        /// inside the overlay canvas.
        /// </summary>
        public Thickness OverlayBoxMargin
        {
            get
            {
                return OverlayBox.Margin;
            }
            set
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            OverlayBox.Margin = value;
                        }));
                }
                catch (System.Exception exception)
                {
                    Logger.LogError("WireViewBrowser.OverlayBoxMargin() ", exception);
                }
            }
        }

        /// <summary>
        /// Queued on the dispatcher; LoadOverviewSvg uses the left part to push the canvas toward
        /// the right edge of the browser.
        /// </summary>
        public Thickness OverlayCanvasMargin
        {
            get
            {
                return OverlayCanvas.Margin;
            }
            set
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            OverlayCanvas.Margin = value;
                        }));
                }
                catch (System.Exception exception)
                {
                    Logger.LogError("WireViewBrowser.OverlayCanvasMargin() ", exception);
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public WireViewBrowser()
        {
            // Wiring order matters: commands and handlers exist before the timer starts, and the
            // timer's zero due time makes the first tick run immediately on a pool thread.
            InitializeComponent();
            _wireViewPrintService = new WireViewPrintService();
            _viewOverviewService = new WireViewOverviewService();
            _source = null;

            this.DataContext = this;

            OpenSelectorCommand = new RelayCommand(OpenSelector, CanOpenSelector);
            HistoryBackCommand = new RelayCommand(HistoryBack);
            ShowManualCommand = new RelayCommand(ShowManual, CanShowManual);
            HistoryForwardCommand = new RelayCommand(HistoryForward);
            FilterCommand = new RelayCommand(Filter, CanFilter);
            PrintCommand = new RelayCommand(Print, CanPrint);
            HelpCommand = new RelayCommand(Help, CanHelp);
            ZoomCommand = new RelayCommand(Zoom, CanZoom);
            RefreshCommand = new RelayCommand(Refresh);
            ZoomRectangleCommand = new RelayCommand(ZoomRectangle, CanZoomRectangle);
            SelectWiresCommand = new RelayCommand(SelectWires, CanSelectWires);
            DeselectWiresCommand = new RelayCommand(DeselectWires, CanDeselectWires);

            Browser.Loaded += Browser_Loaded;
            Browser.LoadCompleted += BrowserOnLoadCompleted;
            Browser.Navigating += BrowserOnNavigating;
            PreviewKeyDown += HandleKeyPress;

            _timer = new System.Threading.Timer(DrawOverviewWindow, null, TimeSpan.Zero, TimeSpan.FromSeconds(0.1));

            // Before layout, RenderSize is normally zero, so these values are provisional until
            // LoadCompleted or BrowserNavigate overwrites them.
            BrowserWidth = (int)Browser.RenderSize.Width;
            BrowserHeight = (int)Browser.RenderSize.Height;

            // A non-empty PiwisRegistry.System keeps the XAML sizes. Otherwise the control fills
            // the work area less 80 pixels of height, and the browser less 190; for example, a
            // 1040-pixel work area gives 960 and 850.
            if (PiwisRegistry.System != "") return;
            Height = SystemParameters.WorkArea.Height - 80;
            Width = SystemParameters.WorkArea.Width;
            Browser.Height = SystemParameters.WorkArea.Height - 190;
        }
        /// <summary>
        /// Once the page has loaded, the real browser size is known and the toolbar can take the
        /// page's initial state.
        /// </summary>
        private void BrowserOnLoadCompleted(object sender, NavigationEventArgs navigationEventArgs)
        {
            BrowserWidth = (int)Browser.RenderSize.Width;
            BrowserHeight = (int)Browser.RenderSize.Height;
            RefreshButtonsState();
        }

        /// <summary>
        /// Lets through only the first navigation after LoadDocument; any later navigation request
        /// is cancelled, and the toolbar is resynced either way.
        /// </summary>
        private void BrowserOnNavigating(object sender, NavigatingCancelEventArgs navigatingCancelEventArgs)
        {
            if (_cancelRefresh)
            {
                navigatingCancelEventArgs.Cancel = true;
            }
            _cancelRefresh = true;
            RefreshButtonsState();
        }

        /// <summary>
        /// Refresh csharp buttons with javascript buttons
        /// </summary>
        private void RefreshButtonsState()
        {
            RefreshButtonStateBackward();
            RefreshButtonStateForward();
            RefreshButtonStateSelectWires();
            RefreshButtonStateFilterMode();
            RefreshButtonStateHelpMode();
            RefreshButtonStateZoom();

        }

        /// <summary>
        /// Compares before assigning because the property setters notify unconditionally; this
        /// avoids a change notification on every 100 ms tick.
        /// </summary>
        private void RefreshButtonStateForward()
        {
            if (ForwardIsEnabled != ForwardIsEnabledJS)
            {
                ForwardIsEnabled = ForwardIsEnabledJS;
            }
        }

        private void RefreshButtonStateBackward()
        {
            if (BackwardIsEnabled != BackwardIsEnabledJS)
            {
                BackwardIsEnabled = BackwardIsEnabledJS;
            }
        }

        private void RefreshButtonStateSelectWires()
        {
            if (SelectWiresIsChecked != SelectWiresIsCheckedJS)
            {
                SelectWiresIsChecked = SelectWiresIsCheckedJS;
            }
        }

        private void RefreshButtonStateFilterMode()
        {
            if (FilterModeIsChecked != FilterModeIsCheckedJS)
            {
                FilterModeIsChecked = FilterModeIsCheckedJS;
            }
        }

        private void RefreshButtonStateHelpMode()
        {
            if (HelpModeIsChecked != HelpModeIsCheckedJS)
            {
                HelpModeIsChecked = HelpModeIsCheckedJS;
            }
        }

        private void RefreshButtonStateZoom()
        {
            if (ZoomIsChecked != ZoomIsCheckedJS)
            {
                ZoomIsChecked = ZoomIsCheckedJS;
            }
        }

        /// <summary>
        /// The setter stores the value and raises PropertyChanged even when the value is unchanged;
        /// the RefreshButtonState* helpers guard against that.
        /// </summary>
        public bool SelectWiresIsChecked
        {
            get
            {
                return _selectWiresIsChecked;
            }
            set
            {
                _selectWiresIsChecked = value;
                NotifyPropertyChanged("SelectWiresIsChecked");
            }
        }

        public bool HelpModeIsChecked
        {
            get
            {
                return _helpModeIsChecked;
            }
            set
            {
                _helpModeIsChecked = value;
                NotifyPropertyChanged("HelpModeIsChecked");
            }
        }

        public bool ZoomIsChecked
        {
            get
            {
                return _zoomIsChecked;
            }
            set
            {
                _zoomIsChecked = value;
                NotifyPropertyChanged("ZoomIsChecked");
            }
        }

        public bool FilterModeIsChecked
        {
            get
            {
                return _filterModeIsChecked;
            }
            set
            {
                _filterModeIsChecked = value;
                NotifyPropertyChanged("FilterModeIsChecked");
            }
        }

        public bool BackwardIsEnabled
        {
            get
            {
                return _backwardIsEnabled;
            }
            set
            {
                _backwardIsEnabled = value;
                NotifyPropertyChanged("BackwardIsEnabled");
            }
        }

        public bool ForwardIsEnabled
        {
            get
            {
                return _forwardIsEnabled;
            }
            set
            {
                _forwardIsEnabled = value;
                NotifyPropertyChanged("ForwardIsEnabled");
            }
        }

        /// <summary>
        /// Ctrl with the main-keyboard plus or minus key calls zoomManual with true for plus and
        /// false for minus. Numeric keypad keys do not match, and the event is not marked handled.
        /// </summary>
        private void HandleKeyPress(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.OemMinus || e.Key == Key.OemPlus)
                {
                    Browser.InvokeScript("zoomManual", e.Key == Key.OemPlus);
                }
            }
        }

        /// <summary>
        /// Clears the selection in the page and then resyncs the toolbar.
        /// </summary>
        private void DeselectWires(object obj)
        {
            Browser.InvokeScript("deselect_wires_wrapper");
            RefreshButtonsState();
        }

        /// <summary>
        /// Asks the page to redraw its SVG, then resyncs the toolbar.
        /// </summary>
        private void Refresh(object obj)
        {
            Browser.InvokeScript("refreshSVG");
            RefreshButtonsState();
        }

        private bool CanDeselectWires(object obj)
        {
            return true;
        }

        /// <summary>
        /// Flips the shared flag before calling the script, then syncs the toggle from it. If the
        /// toggle button then reads unchecked, the page's selection is also cleared.
        /// </summary>
        private void SelectWires(object obj)
        {
            SelectWiresIsCheckedJS = !SelectWiresIsCheckedJS;
            Browser.InvokeScript("select_wires_wrapper");
            RefreshButtonsState();
            if (SelectWiresToggleButton.IsChecked == false)
            {
                Browser.InvokeScript("deselect_wires_wrapper");
            }
        }
        private bool CanSelectWires(object obj)
        {
            return true;
        }

        private void ZoomRectangle(object obj)
        {
        }

        private bool CanZoomRectangle(object obj)
        {
            return true;
        }

        /// <summary>
        /// The flag is flipped first, so checkHelpStatus runs against the new state;
        /// RefreshButtonsState then mirrors it into HelpModeIsChecked.
        /// </summary>
        private void Help(object obj)
        {
            HelpModeIsCheckedJS = !HelpModeIsCheckedJS;
            Browser.InvokeScript("checkHelpStatus");
            RefreshButtonsState();
        }

        private bool CanHelp(object obj)
        {
            return true;
        }

        private bool CanZoom(object obj)
        {
            return true;
        }

        /// <summary>
        /// Passes the new zoom state to toggleZoom, so the script receives true when zoom is being
        /// turned on.
        /// </summary>
        private void Zoom(object obj)
        {

            ZoomIsCheckedJS = !ZoomIsCheckedJS;
            Browser.InvokeScript("toggleZoom", ZoomIsCheckedJS);
            RefreshButtonsState();
        }

        /// <summary>
        /// printPlan reports whether the page holds an SVG plan. If it does, the inner markup of
        /// the document's root element is sent to the print service together with the project path,
        /// name and IPC client. A 100 ms polling timer starts, and ShowDialog blocks until the
        /// timer or the user closes the dialog; the dialog's cancel event calls CancelPrinting.
        /// </summary>
        private void Print(object obj)
        {
            dynamic isSvg = Browser.InvokeScript("printPlan");
            if ((bool)isSvg)
            {
                dynamic document = Browser.Document;
                dynamic svgDocument = document.documentElement.InnerHtml;
                _wireViewPrintService.Print(_svgProjectPath, _name, svgDocument, _ipcClient);
                _printerTimer = new Timer
                {
                    Interval = 100
                };
                _printerTimer.Elapsed += OnTimerElapsed;
                _printerTimer.Enabled = true;
                _printDialog = new PrintDialog();
                _printDialog.CancelPrintJob += (s, e) =>
                {
                    CancelPrinting();
                };
                _printDialog.ShowDialog();
            }
            else
            {
                // Shows the localized PrintError resource text when the page reports no SVG to
                // print.
                MessageBox.Show(Application.Current.TryFindResource("PrintError").ToString(), "Error",
                                MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Runs on a timer thread. It returns while the print task is still running; once the task
        /// has completed, been cancelled or faulted, it disposes the timer and closes the dialog if
        /// it is still visible. IsVisible is read through Dispatcher.Invoke because the dialog
        /// belongs to the UI thread.
        /// </summary>
        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            var status = _wireViewPrintService.PrintJobTaskStatus();
            if (status != TaskStatus.RanToCompletion && status != TaskStatus.Canceled && status != TaskStatus.Faulted) return;

            ((Timer)sender).Dispose();
            if (!_printDialog.Dispatcher.Invoke(() => _printDialog.IsVisible)) return;
            if (_printDialog.Dispatcher.CheckAccess())
            {
                _printDialog.Close();
            }
            else
            {
                _printDialog.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(_printDialog.Close));
            }
        }

        /// <summary>
        /// Public so the dialog's cancel handler and outside callers can stop the print service's
        /// current job.
        /// </summary>
        public void CancelPrinting()
        {
            _wireViewPrintService.CancelPrint();
        }

        /// <summary>
        /// Printing becomes possible only after LoadDocument has stored a plan path.
        /// </summary>
        private bool CanPrint(object obj)
        {
            return _svgProjectPath != null;
        }

        /// <summary>
        /// Unlike the other toggles, this takes the toggle button's current IsChecked value,
        /// already changed by the click, instead of negating the flag.
        /// </summary>
        private void Filter(object obj)
        {
            FilterModeIsCheckedJS = (bool)FilterModeToggleButton.IsChecked;
            Browser.InvokeScript("check_status_wrapper");
            RefreshButtonsState();
        }

        private bool CanFilter(object obj)
        {
            return true;
        }

        /// <summary>
        /// Reads the PDF manual path from the WireView configuration section. With an IPC client,
        /// the path is wrapped in quotes so that a path containing spaces reaches StartBrowser as
        /// one argument; without one, Process.Start opens it with the shell's default viewer.
        /// </summary>
        private void ShowManual(object obj)
        {
            var wireViewConfigSection = ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection;
            var path = wireViewConfigSection.PDFManualFile;
            Logger.LogDebug("WireViewBrowser.ShowManual()");

            if (_ipcClient != null)
            {
                Logger.LogDebug("WireViewBrowser.OpenPdf() IPC show manual");
                _ipcClient.StartBrowser(new[] { string.Format("\"{0}\"", path) });
            }
            else
            {
                Logger.LogDebug("WireViewBrowser.OpenPdf() Default Pdf viewer show manual");
                Process.Start(path);
            }
        }

        private bool CanShowManual(object obj)
        {
            return true;
        }

        /// <summary>
        /// Moves forward in the page's own history ("fwd"); the backward command sends "rwd" to the
        /// same script.
        /// </summary>
        private void HistoryForward(object obj)
        {
            Browser.InvokeScript("checkHistoryState", "fwd");
            RefreshButtonsState();
        }

        private void HistoryBack(object obj)
        {
            Browser.InvokeScript("checkHistoryState", "rwd");
            RefreshButtonsState();
        }

        /// <summary>
        /// Asks the page to take keyboard focus through its GetBrowserFocus script.
        /// </summary>
        public void GetFocus()
        {
            Browser.InvokeScript("GetBrowserFocus");
            Logger.LogDebug("WireViewBrowser.GetFocus()");
        }
        private void OpenSelector(object obj)
        {
            OnOpenSelectorRequested(new OpenSelectorEventArgs());
        }

        private bool CanOpenSelector(object obj)
        {
            return true;
        }

        /// <summary>
        /// Stores the name, IPC client and plan path used later by Print and ShowManual, and clears
        /// _cancelRefresh so the next navigation is allowed. If the browser is not yet loaded,
        /// Browser_Loaded navigates to the stored _source instead.
        /// </summary>
        public void LoadDocument(string path, string language, string name, IPCClient ipcClient)
        {
            try
            {
                _cancelRefresh = false;
                _name = name;
                _ipcClient = ipcClient;
                

                Logger.LogDebug("WireViewBrowser.LoadDocument() going to navigate to: {0} lang: {1}", path, language);

                _svgProjectPath = path;

                string workDir = WireViewConstants.WireViewBaseDirectory.Replace('/', '\\');
                _source = new Uri(new Uri(workDir + "/index.html").AbsoluteUri + "#" + path + "#" + language);

                if (Browser.IsLoaded)
                {
                    BrowserNavigate(_source);
                }
            }
            catch (System.Exception exception)
            {
                Logger.LogError("WireViewBrowser.LoadDocument() ", exception);
            }
        }

        /// <summary>
        /// Covers a LoadDocument call made before the browser was loaded, since LoadDocument
        /// navigates only when Browser.IsLoaded is true.
        /// </summary>
        private void Browser_Loaded(object sender, RoutedEventArgs e)
        {
            if (_source != null)
            {
                
                BrowserNavigate(_source);
            }
        }

        /// <summary>
        /// Do the navigation to specified url
        /// </summary>
        /// <param name="source">url of navigation</param>
        private void BrowserNavigate(Uri source)
        {
            // Navigates, and when the browser already shows a page other than about:blank it also
            // calls Refresh; errors are logged rather than thrown.
            try
            {
                Logger.LogDebug("WireViewBrowser.BrowserNavigate() browser navigated: {0}", source.AbsoluteUri);
                Browser.Navigate(source);

                if (Browser.Source != null && !Browser.Source.Equals("about:blank")) Browser.Refresh();

                BrowserWidth = (int)Browser.RenderSize.Width;
                BrowserHeight = (int)Browser.RenderSize.Height;
            }
            catch (System.Exception exception)
            {
                Logger.LogError("WireViewBrowser.BrowserNavigate() ", exception);
            }

        }

        /// <summary>
        /// Runs on the UI thread through DrawOverviewWindow. It renders the overview at the height
        /// of the control bar, binds the result and places the canvas so the overlay's left edge
        /// sits ten forward-button widths plus its own width in from the browser's right edge. For
        /// example, a 1200-pixel browser, 30-pixel button and 200-pixel overlay give a left margin
        /// of 700.
        /// </summary>
        private void LoadOverviewSvg(String path)
        {
            Logger.LogDebug("WireViewBrowser.LoadOverviewSvg() Loading overlay: {0}", path);
            try
            {
                using Bitmap bitmap = _viewOverviewService.LoadOverviewSvg(path, (int)ControlBar.ActualHeight);



                if (bitmap != null)
                {
                    Logger.LogDebug(String.Format("WireViewBrowser.LoadOverviewSvg() Overview Bitmap Width {0}, Height {1}",
                                                    bitmap.Width, bitmap.Height));
                    OverlaySource = CreateBitmapSourceFromBitmap(bitmap);
                    OverlayWidth = bitmap.Width;
                    double overlayBoxLeft = Browser.RenderSize.Width - ForwardButton.RenderSize.Width * 10 - OverlayWidth;
                    OverlayCanvasMargin = new Thickness(overlayBoxLeft, 0, 0, 0);
                }
                else
                {
                    Logger.LogError(String.Format("WireViewBrowser.LoadOverviewSvg() Error Loading overlay: {0}", path));
                }
            }
            catch (System.Exception exception)
            {
                Logger.LogError("WireViewBrowser.LoadOverviewSvg() Error ", exception);
            }
        }

        /// <summary>
        /// Convert Bitmap to BitmapSource
        /// </summary>
        /// <param name="bitmap">.Net Bitmap</param>
        /// <returns>WPF BitmapSource</returns>
        private BitmapSource CreateBitmapSourceFromBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                Logger.LogError("WireViewBrowser.CreateBitmapSourceFromBitmap() Error ",
                                new ArgumentNullException("bitmap"));
            }

            if (Application.Current.Dispatcher == null)
            {
                // Must be in a console application.
                return null;
            }

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // JPEG encoding keeps no transparency, so the overlay is fully opaque.
                    bitmap.Save(stream, ImageFormat.Jpeg);
                    stream.Seek(0, SeekOrigin.Begin);

                    return CreateBitmapSourceFromBitmap(stream);
                }
            }
            catch (System.Exception exception)
            {
                Logger.LogError("WireViewBrowser.CreateBitmapSourceFromBitmap() Error ", exception);
                return null;
            }
        }

        /// <summary>
        /// OnLoad decodes all pixels before the caller disposes the stream. Single() requires
        /// exactly one frame, and Freeze makes the bitmap immutable so it can be used across
        /// threads.
        /// </summary>
        private BitmapSource CreateBitmapSourceFromBitmap(Stream stream)
        {
            WriteableBitmap writeableBitmap = new WriteableBitmap(BitmapDecoder.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames.Single());
            writeableBitmap.Freeze();
            return writeableBitmap;
        }

        /// <summary>
        /// every period tick this function is called and the overview window is drawn in the main window
        /// </summary>
        /// <param name="state">state, there is no need for this</param>
        private void DrawOverviewWindow(object state)
        {
            if (BackupOverviewSvg == null || BackupOverviewSvg != OverviewSvg)
            {
                if (OverviewSvg != null)
                {
                    BackupOverviewSvg = OverviewSvg;

                    var path = OverviewSvg;
                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() => LoadOverviewSvg(path)));
                }
            }
            PositionOverviewBox();
            RefreshButtonsState();
        }

        /// <summary>
        /// Copies the static overview box values into the overlay through setters that queue the
        /// work on the dispatcher, so it can be called from the timer thread.
        /// </summary>
        private void PositionOverviewBox()
        {
            OverlayBoxHeight = OverviewBoxHeight;
            OverlayBoxWidth = OverviewBoxWidth;
            OverlayBoxMargin = new Thickness(OverviewBoxLeft, OverviewBoxTop, 0, 0);
        }

        //*****INotifyPropertyChanged Members****//
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name so the bindings that use this
        /// control as DataContext refresh.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
    }
}
