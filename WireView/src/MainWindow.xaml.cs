/*
 * Hosts a selector of wire views and a browser that shows the chosen one, switching between them
 * through two bindable visibility flags. With a non-empty registry System value it connects an IPC
 * client for language and refresh calls and hides its resize buttons; otherwise it fills the work
 * area and can be dragged, minimized and maximized. New IPC XML reaches the selector through a
 * base64 -xml= argument, an IPC refresh call, or a one-second timer started when ipc.xml exists.
 * Choosing an item loads its sheet into the browser; the browser's request to reopen the selector
 * reverses the switch.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using com.bravarex.piwis.Common.Logging;
using com.bravarex.piwis.Common.Registry;
using com.bravarex.piwis.Common.UI;
using com.bravarex.piwis.Ipc.Client;
using com.bravarex.piwis.Ipc.Client.Custom;
using com.bravarex.piwis.WireView.Annotations;
using com.bravarex.piwis.WireView.Code;
using com.bravarex.piwis.WireView.Configuration;
using com.bravarex.piwis.WireView.EventArgs;
using com.bravarex.piwis.WireView.Models;
using com.bravarex.piwis.WireView.UserControls;

namespace com.bravarex.piwis.WireView
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IPCLanguageListener, INotifyPropertyChanged, IPCApplicationListener
    {
        /// <summary>
        /// Scripting object handed to the browser in the constructor; its Level5List is replaced on
        /// each selection.
        /// </summary>
        private HtmlHelper helper;
        /// <summary>
        /// Stays null in standalone mode and is passed to the browser as is when a document loads.
        /// </summary>
        private IPCClient _ipcClient;
        private bool _isVisibleWireViewBrowser;
        private bool _isVisibleWireViewSelector;
        /// <summary>
        /// Remembered so a language change can reload the same sheet.
        /// </summary>
        private ProjectItem _currentProjectItem;

        #region PROPERTIES

        /// <summary>
        /// ICommand that close WireView
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// ICommand that minimize WireView
        /// </summary>
        public ICommand MinimizeCommand { get; set; }

        /// <summary>
        /// ICommand that maximize WireView
        /// </summary>
        public ICommand MaximizeCommand { get; set; }

        /// <summary>
        /// ICommand that resize WireView
        /// </summary>
        public ICommand ResetSizeCommand { get; set; }
        
        /// <summary>
        /// Indicates if WireViewBrowser user control is visible
        /// </summary>
        public bool IsVisibleWireViewBrowser
        {
            get { return _isVisibleWireViewBrowser; }
            set
            {
                // The early return raises PropertyChanged only on a real change, so repeated
                // assignments do not refresh bindings.
                if (value.Equals(_isVisibleWireViewBrowser))
                {
                    return;
                }

                _isVisibleWireViewBrowser = value;
                OnPropertyChanged("IsVisibleWireViewBrowser");
            }
        }

        /// <summary>
        /// Indicates if WireViewSelector user control is visible
        /// </summary>
        public bool IsVisibleWireViewSelector
        {
            get { return _isVisibleWireViewSelector; }
            set
            {
                // Same change guard as IsVisibleWireViewBrowser.
                if (value.Equals(_isVisibleWireViewSelector))
                {
                    return;
                }

                _isVisibleWireViewSelector = value;
                OnPropertyChanged("IsVisibleWireViewSelector");
            }
        }

        #endregion

        /// <summary>
        /// Contstructor
        /// </summary>
        public MainWindow()
        {
            // InitializeComponent must come first, because the code below uses named elements such
            // as MinButton and WireViewBrowser that it creates.
            InitializeComponent();

            // The window is its own binding source, so XAML bindings reach the commands and the
            // two visibility properties.
            DataContext = this;

            CloseCommand = new RelayCommand(Close, CanClose);
            MinimizeCommand = new RelayCommand(Minimize, CanMinimize);
            MaximizeCommand = new RelayCommand(Maximize, CanMaximize);
            ResetSizeCommand = new RelayCommand(ResetSize, CanResetSize);

            // check if running in standalone mode or not
            if (PiwisRegistry.System != "")
            {
                // Not standalone mode
                // Set up ipc client
                SetupIpcClient();

                // hide resize buttons
                MinButton.Visibility = Visibility.Hidden;
                MaxButton.Visibility = Visibility.Hidden;
                ResetSizeButton.Visibility = Visibility.Hidden;
            }
            else
            {
                // In standalone mode the window takes the full work area size, moves to the left
                // edge and can be dragged by the drag rectangle.
                Width = System.Windows.SystemParameters.WorkArea.Width;
                Height = System.Windows.SystemParameters.WorkArea.Height;

                // Standalone mode
                MinButton.Visibility = Visibility.Visible;
                MaxButton.Visibility = Visibility.Visible;
                ResetSizeButton.Visibility = Visibility.Hidden;

                DragRectangle.MouseDown += Window_MouseDown;
                Left = 0;
            }

            // Add event handler
            WireViewSelector.WireViewSelected += WireViewSelector_WireViewSelected;

            // Add event handler
            WireViewBrowser.OpenSelectorRequested += WireViewBrowser_OpenSelectorRequested;

            // Start state shows the selector and hides the browser; the first assignment equals
            // the field default false and raises no event, the second raises one.
            IsVisibleWireViewBrowser = false;
            IsVisibleWireViewSelector = true;

            // Set as the browser's ObjectForScripting, so script in the loaded page can call into
            // this helper.
            helper = new HtmlHelper(this);
            WireViewBrowser.ObjectForScripting = helper;

            // Command-line XML is handed to the selector before the IPC file timer is started.
            ParseCommandLineArgs();

            LoadIpcFile();

            WireViewWindow.Activate();
        }

        /// <summary>
        /// Indicates if ICommand resetsize(Button resize) can be executed
        /// </summary>
        private bool CanResetSize(object obj)
        {
            // Resetting the size is only offered while maximized.
            if (WindowState == WindowState.Maximized)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ICommand resetsize(Button resize)
        /// </summary>
        private void ResetSize(object obj)
        {
            WindowState = WindowState.Normal;

            // Maximize and reset swap which of the two buttons is visible, so in standalone mode
            // exactly one of them shows.
            MaxButton.Visibility = Visibility.Visible;
            ResetSizeButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Indicates if ICommand minimize(Button minimize) can be executed
        /// </summary>
        private bool CanMinimize(object obj)
        {
            // In IPC mode MinButton is hidden, so this command is disabled there.
            if (MinButton.Visibility == Visibility.Visible)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ICommand minimize(Button minimize)
        /// </summary>
        private void Minimize(object obj)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Indicates if ICommand maximize(Button resize) can be executed
        /// </summary>
        private bool CanMaximize(object obj)
        {
            // Needs the visible maximize button and a window not already maximized, so in IPC mode
            // it stays disabled.
            if (MaxButton.Visibility == Visibility.Visible && WindowState != WindowState.Maximized)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ICommand maximize(Button maximize)
        /// </summary>
        private void Maximize(object obj)
        {
            WindowState = WindowState.Maximized;

            MaxButton.Visibility = Visibility.Hidden;
            ResetSizeButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Drags the WireView window
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove works only while the left button is pressed, which is why other buttons
                // are filtered out.
                DragMove();
            }
        }

        private void LoadIpcFile()
        {
            // Read ipc file path from configuration
            string fileName = (ConfigurationManager.GetSection(WireViewConfigSection.SectionName) as WireViewConfigSection).IpcFilePath;
            // The timer starts only if ipc.xml exists when the window is built; a file created
            // later starts no polling.
            if (File.Exists(fileName + "\\ipc.xml"))
            {
                System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                // DispatcherTimer ticks on the UI thread every second, so the tick handler can use
                // the selector directly.
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Parses comand line arguments
        /// </summary>
        private void ParseCommandLineArgs()
        {
            Logger.LogDebug("WireView: {0}", Environment.CommandLine);

            // The first element is the program path, which does not carry the token and is only
            // logged.
            string[] args = Environment.GetCommandLineArgs();
            string urlToken = "-xml=";

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                Logger.LogDebug("token: {0}", arg);

                if (arg.StartsWith(urlToken))
                {
                    // Replace removes every occurrence of the token, so -xml=SGk= becomes SGk=
                    // before decoding; a FormatException from invalid base64 is not caught in this
                    // method.
                    string url = arg.Replace(urlToken, string.Empty);
                    Logger.LogDebug("Found arg -url: {0}", url);
                    WireViewSelector.CheckNewIpcXml(DecodeBase64(url));
                }
            }
        }

        void dispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            // Each tick asks the selector to check the IPC XML again; nothing in this class stops
            // the timer.
            WireViewSelector.CheckIpcXml();
        }

        void WireViewBrowser_OpenSelectorRequested(object sender, OpenSelectorEventArgs e)
        {
            // remove title
            Title.Text = string.Empty;

            // The selector is shown before the browser is hidden, and scrolling keeps the last
            // chosen entry in view.
            IsVisibleWireViewSelector = true;
            WireViewSelector.ScrollToSelected();

            IsVisibleWireViewBrowser = false;
        }

        void WireViewSelector_WireViewSelected(object sender, WireViewSelectedEventArgs e)
        {
            // ToList gives the scripting helper its own list of the selection's level-5 entries
            // before the sheet loads.
            helper.Level5List = e.Level5List.ToList();
            ShowWireViewBrowser(e.ProjectItem);
            WireViewWindow.Activate();
        }

        private void ShowWireViewBrowser(ProjectItem projectItem)
        {
            try
            {
                // A separate HtmlHelper, not the scripting helper field, supplies the current
                // language for the load call.
                HtmlHelper htmlHelper = new HtmlHelper();

                _currentProjectItem = projectItem;
                SetTitle();

                htmlHelper.SvgViewName = _currentProjectItem.Name;
                // Path is appended without a separator, so a Path of /abc/sheet.svg gives
                // data/sv_projects/abc/sheet.svg.
                string relativeSheetPath = "data/sv_projects" + projectItem.Path;

                WireViewBrowser.LoadDocument(relativeSheetPath, htmlHelper.GetCurrentLanguage(), _currentProjectItem.Name, _ipcClient);

                // Views switch only after LoadDocument returns; if anything throws, the error is
                // logged and the current view stays, though the title may already be updated.
                IsVisibleWireViewSelector = false;
                IsVisibleWireViewBrowser = true;
            }
            catch (Exception ex)
            {
                Logger.LogError("MainWindow.xaml.cs ShowWireViewInBrowser ", ex);
            }
        }

        /// <summary>
        /// set title
        /// </summary>
        public void SetTitle()
        {
            // The title follows the sheet the selector currently holds.
            Title.Text = WireViewSelector.Sheet.Title;
        }

        /// <summary>
        /// Determine whether it can close this window or not
        /// </summary>
        private bool CanClose(object obj)
        {
            return true;
        }

        /// <summary>
        /// Method to close this window
        /// </summary>
        private void Close(object obj)
        {
            // The parameterless call resolves to Window.Close, not to this overload, so it closes
            // the window instead of recursing.
            Close();
        }

        private void SetupIpcClient()
        {
            Logger.LogDebug("SetupIpcClient()");
            // Registers this window for both language changes and application refresh calls under
            // the SCHALTPLANVIEWER value.
            _ipcClient = IPCClientFactory.GetIPCClient(EnumApplication.SCHALTPLANVIEWER);
            _ipcClient.AddLanguageListener(this);
            _ipcClient.AddApplicationListener(this);
        }

        public void OnLanguageChanged(string newLanguage)
        {
            Logger.LogDebug("OnLanguageChanged: '{0}'", newLanguage);

            // Only the thread cultures change here; if a sheet is shown it is reloaded, so the
            // load picks up the new language.
            var culture = new CultureInfo(newLanguage);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            if (_currentProjectItem != null && IsVisibleWireViewBrowser)
            {
                ShowWireViewBrowser(_currentProjectItem);
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when changes occurs
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// The window is activated
        /// </summary>
        private void MainWindow_OnActivated(object sender, System.EventArgs e)
        {
            // Focus handling applies only while the browser view is shown; the simulated click
            // sits between the two focus calls.
            if (IsVisibleWireViewBrowser)
            {
                WireViewBrowser.Browser.Focus();
                DoMouseClick();
                WireViewBrowser.GetFocus();
            }
        }

        private void DoMouseClick()
        {
            // center of the primary screen
            uint X = (uint) System.Windows.SystemParameters.PrimaryScreenWidth/2;
            uint Y = (uint) System.Windows.SystemParameters.PrimaryScreenHeight/2;

            // the controller couldn't send keystrokes if GPU is activated
            try
            {
                SetCursorPos((int) X, (int) Y);
                const uint middleDown = 0x0020;
                const uint middleUp = 0x0040;
                // The flags are the Win32 middle-button down and up values, so one call produces a
                // full middle click at the cursor just moved to the screen center.
                mouse_event(middleDown | middleUp, 560, 560, 0, 0);
            }
            catch (Exception ex)
            {
                Logger.LogError("DoMouseClick() Error: ", ex);
            }
        }

        /// <summary>
        /// Win32 imports used by DoMouseClick.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint cButtons, uint dwExtraInfo);

        [DllImport("user32.dll")]
        public static extern bool SetCursorPos(int X, int Y);

        void IPCApplicationListener.OnRefresh(params string[] args)
        {
            CheckForNewIpcXml(args);
        }

        private void CheckForNewIpcXml(string[] args)
        {
            // Acts only with at least two arguments whose first contains GFS in any letter case,
            // such as GFS followed by -xml=SGk=; anything else is ignored.
            if (args.Count() > 1 && args[0].ToUpper().Contains("GFS"))
            {
                try
                {
                    WireViewSelector.CheckNewIpcXml(DecodeBase64(args[1].Replace("-xml=", string.Empty)));
                }
                catch(Exception e)
                {
                    // Only the exception message is logged, without the stack trace.
                    Logger.LogError("Load ipc xml exc:" + e.Message);
                }
            }
        }

        /// <summary>
        /// Turns base64 text into bytes and reads them as UTF-8; each four-character group gives at
        /// most three bytes, and invalid base64 throws FormatException.
        /// </summary>
        public string DecodeBase64(string encodedString)
        {
           System.Text.Decoder utf8Decoder = new UTF8Encoding().GetDecoder();
            byte[] base64ByteArray = Convert.FromBase64String(encodedString);
            
            // The char count is taken first so the array is sized exactly for GetChars.
            char[] charArray = new char[utf8Decoder.GetCharCount(base64ByteArray, 0, base64ByteArray.Length)];
            utf8Decoder.GetChars(base64ByteArray, 0, base64ByteArray.Length, charArray, 0);
            
            String finalOutput = new String(charArray);

            return finalOutput;
        }
    }
}
