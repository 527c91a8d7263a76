/*
 * Drives a five-level drill-down of WPF list views, each filled from WireViewSelectorService with
 * the children of the item chosen one level up, starting from root id "0". Choosing an item in
 * levels 1 to 4 records its index, fills the next level's collection and clears the deeper ones.
 * An item that carries a Path, or any level-5 item, raises WireViewSelected instead. Requests
 * arriving as an ipc.xml file or as an XML string are resolved by walking the levels by title, and
 * a language change reloads the data and replays the recorded indexes. The static Sheet and
 * IsMotorsport are shared with other code.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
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
using com.bravarex.piwis.WireView.Services;

namespace com.bravarex.piwis.WireView.UserControls
{
    /// <summary>
    /// Interaction logic for WireViewSelector.xaml
    /// </summary>
    public partial class WireViewSelector : INotifyPropertyChanged, IPCLanguageListener
    {

        /// <summary>
        /// Selected indexes of list views 1 to 4, in that order. OnLanguageChanged uses them to
        /// reselect the same positions after reloading.
        /// </summary>
        private int[] _clientSelectedIndex = new int[4];

        private IPCClient _ipcClient;
        private readonly WireViewSelectorService _service;
        private ObservableCollection<ProjectItem> _level1;
        private ObservableCollection<ProjectItem> _level2;
        private ObservableCollection<ProjectItem> _level3;
        private ObservableCollection<ProjectItem> _level4;
        private ObservableCollection<ProjectItem> _level5;
        /// <summary>
        /// Deepest level (1 to 4) selected most recently. Level-5 selection does not change it.
        /// </summary>
        private int _actLevel;
        public static bool IsMotorsport = false;

        public event EventHandler<WireViewSelectedEventArgs> WireViewSelected;



        public ICommand Level1ItemSelectedCommand { get; set; }
        public ICommand Level2ItemSelectedCommand { get; set; }

        public ICommand Level3ItemSelectedCommand { get; set; }
        public ICommand Level4ItemSelectedCommand { get; set; }

        public ICommand Level5ItemSelectedCommand { get; set; }

        /// <summary>
        /// Replaced on every construction. Levels 2, 3 and 5 write the Name of the chosen item into
        /// it.
        /// </summary>
        public static SheetModel Sheet { get; set; }

        public WireViewSelector()
        {
            InitializeComponent();
            // Makes the control its own binding source, so bindings to Level1..Level5 and the
            // commands resolve against this instance.
            DataContext = this;
            Sheet = new SheetModel();

            // Each command routes to the matching level handler. The can-execute predicates never
            // disable them.
            Level1ItemSelectedCommand = new RelayCommand(Level1ItemSelected, CanLevel1ItemSelected);
            Level2ItemSelectedCommand = new RelayCommand(Level2ItemSelected, CanLevel2ItemSelected);
            Level3ItemSelectedCommand = new RelayCommand(Level3ItemSelected, CanLevel3ItemSelected);
            Level4ItemSelectedCommand = new RelayCommand(Level4ItemSelected, CanLevel4ItemSelected);
            Level5ItemSelectedCommand = new RelayCommand(Level5ItemSelected, CanLevel5ItemSelected);


            // The IPC client is created only when the registry system value is non-empty.
            // Otherwise the window is sized to the work area height minus 80.
            if (PiwisRegistry.System != "")
            {
                SetupIpcClient();
            }
            else
            {
                Height = SystemParameters.WorkArea.Height - 80;
            }
            try
            {
                // When SetupIpcClient was skipped, _ipcClient is null and this call throws. The
                // catch then treats the tester as motorsport.
                IsMotorsport = _ipcClient.IsMotorsportTester();
            }
            catch (Exception)
            {
                IsMotorsport = true;
                Logger.LogError("WireViewSelector ctor: no Ipc Client or error in IsMotorsportTester()");
            }

            _service = new WireViewSelectorService();
            // Tree data depends on both the current culture name and the motorsport flag, so it
            // must be loaded after IsMotorsport is known.
            _service.LoadXmlData(Thread.CurrentThread.CurrentCulture.Name, IsMotorsport);
            var level1Items = _service.GetChildren("0");
            Level1 = new ObservableCollection<ProjectItem>(level1Items);

        }

        public void ScrollToSelected()
        {
            ListView5.ScrollIntoView(ListView5.SelectedItem);
        }

        public void CheckIpcXml()
        {
            // The request file is expected as ipc.xml inside the configured folder.
            var config = (WireViewConfigSection)ConfigurationManager.GetSection(WireViewConfigSection.SectionName);
            var ipcPath = config.IpcFilePath + "\\ipc.xml";
            if (System.IO.File.Exists(ipcPath))
            {

                var selectedItem = GetIpcItem(ipcPath);
                if (selectedItem != null)
                {
                    // Level5ItemSelected raises the selection event. Levels 1 to 4 were already
                    // selected while GetIpcItem resolved the item.
                    Level5ItemSelected(selectedItem);
                }

            }
        }

        public void CheckNewIpcXml(string xml)
        {
            var selectedItem = GetNewIpcItem(xml);
            if (selectedItem != null)
            {
                Level5ItemSelected(selectedItem);
            }
        }
        

        /// <summary>
        /// Reads a request from an XML file and walks levels 1 to 4 by title, selecting each one,
        /// which fills the lists on the way. It returns the matching level-5 child, or null if
        /// nothing matches. Any missing element throws, and the exception is logged and turns into
        /// null.
        /// </summary>
        public ProjectItem GetIpcItem(string ipcFile)
        {

            try
            {
                var xdoc = new XmlDocument();
                // With no resolver, Load does not fetch external resources referenced by the
                // document.
                xdoc.XmlResolver = null;
                xdoc.Load(ipcFile);
                // This path matches only a root element named ipc, so the loop runs at most once.
                var list = xdoc.SelectNodes("/ipc");
                foreach (XmlNode node in list)
                {
                    // Requests are skipped if this program created them, if they are addressed to
                    // another receiver, or if they are already marked received.
                    if (node["creator"].InnerText == "wireview")
                    {
                        continue;
                    }

                    if (node["receiver"].InnerText != "wireview")
                    {
                        continue;
                    }

                    if (node["receiveStatus"].InnerText == "received")
                    {
                        continue;
                    }
                    // The request is marked received and saved before navigation, so it is not
                    // handled again even when no matching item is found.
                    node["receiveStatus"].InnerText = "received";
                    xdoc.Save(ipcFile);

                    var project = node["project"].InnerText;

                    var bauReihe = node["baureihe"].InnerText;
                    // The model year title gets an "MJ" prefix, so "2015" is looked up as
                    // "MJ2015".
                    var modelJahr = "MJ" + node["modellyear"].InnerText;
                    var model = node["modell"].InnerText;
                    var doc = node["doc"].InnerText;

                    var level1Items = _service.GetChildren("0");
                    var level1ItemTitle = project;
                    // A level-1 item whose title matches but whose path breaks at a deeper level
                    // is passed over, and the search continues with the next level-1 item of the
                    // same title.
                    foreach (var level1Item in level1Items)
                    {
                        var level1ItemId = level1Item.Id;
                        if (level1Item.Title != level1ItemTitle) continue;
                        Level1ItemSelected(level1Item);
                        var level2Item = _service.GetChildTitle(level1ItemId, bauReihe, false);
                        if (level2Item == null) continue;
                        Level2ItemSelected(level2Item);
                        var level3Item = _service.GetChildTitle(level2Item.Id, modelJahr, false);
                        if (level3Item == null) continue;
                        Level3ItemSelected(level3Item);
                        // The model level is the only one looked up with true as the third
                        // argument.
                        var level4Item = _service.GetChildTitle(level3Item.Id, model, true);
                        if (level4Item == null) continue;
                        Level4ItemSelected(level4Item);

                        return _service.GetChildTitle(level4Item.Id, doc, false);
                        
                    }
                }
                return null;
            }
            
            catch (Exception e)
            {
                Logger.LogError("WireViewSelector.GetIpcItem() ", e);
                return null;
            }
        }

        /// <summary>
        /// Same walk as GetIpcItem, but the argument holds XML text rather than a file path. Values
        /// come from param elements under wireViewParams, keyed by their id attribute, and unknown
        /// ids are ignored. Nothing is marked or saved.
        /// </summary>
        public ProjectItem GetNewIpcItem(string ipcFile)
        {

            try
            {
                var xnode = XDocument.Parse(ipcFile).Descendants("wireViewParams");
                var elements = xnode.Elements("param");
                var bauReihe = string.Empty;
                var modelJahr = string.Empty;
                var model = string.Empty;
                var doc = string.Empty;

                foreach (var el in elements)
                {
                    switch (el.Attribute("id").Value)
                    {
                        case "baureihe":
                            bauReihe = el.Attribute("value").Value;
                            break;
                        case "modelyear":
                            // The same "MJ" prefix as in the file format is added.
                            modelJahr = "MJ" + el.Attribute("value").Value;
                            break;
                        case "model":
                            model = el.Attribute("value").Value;
                            break;
                        case "doc":
                            doc = el.Attribute("value").Value;
                            break;
                        case "doctype":
                            var isMpp = el.Attribute("value").Value == "functionflow";
                            break;
                    }
                }
                
                var level1Items = _service.GetChildren("0");
                // The first level is fixed to the item titled "GFS" instead of taking it from the
                // request.
                var level1ItemTitle = "GFS";
                foreach (var level1Item in level1Items)
                {
                    var level1ItemId = level1Item.Id;
                    if (level1Item.Title != level1ItemTitle) continue;
                    Level1ItemSelected(level1Item);
                    var level2Item = _service.GetChildTitle(level1ItemId, bauReihe, false);
                    if (level2Item == null) continue;
                    Level2ItemSelected(level2Item);
                    var level3Item = _service.GetChildTitle(level2Item.Id, modelJahr, false);
                    if (level3Item == null) continue;
                    Level3ItemSelected(level3Item);
                    var level4Item = _service.GetChildTitle(level3Item.Id, model, true);
                    if (level4Item == null) continue;
                    Level4ItemSelected(level4Item);

                    return _service.GetChildTitle(level4Item.Id, doc, false);
                }
                return null;
            }

            catch (Exception e)
            {
                Logger.LogError("WireViewSelector.GetNewIpcItem() ", e);
                return null;
            }
        }

        /// <summary>
        /// initialize the ipc client
        /// </summary>
        private void SetupIpcClient()
        {
            Logger.LogDebug("SetupIpcClient()");
            // Registers this control for language events, which arrive through OnLanguageChanged.
            _ipcClient = IPCClientFactory.GetIPCClient(EnumApplication.SCHALTPLANVIEWER);
            _ipcClient.AddLanguageListener(this);
        }

        /// <summary>
        /// This event method is called if the IPC language event reached.
        /// </summary>
        /// <param name="newLanguage">STS language text like "ENGLISH", "GERMAN"</param>
        public void OnLanguageChanged(string newLanguage)
        {
            Logger.LogDebug("OnLanguageChanged: '{0}'", newLanguage);
            // The culture is set on the current thread before reloading, because LoadXmlData
            // receives the culture name.
            var newCultureInfo = new CultureInfo(newLanguage);
            Thread.CurrentThread.CurrentCulture = newCultureInfo;
            Thread.CurrentThread.CurrentUICulture = newCultureInfo;

            _service.LoadXmlData(Thread.CurrentThread.CurrentCulture.Name, IsMotorsport);
            Level1 = new ObservableCollection<ProjectItem>(_service.GetChildren("0"));

            // Copied first, because each level handler called below overwrites _actLevel. With a
            // saved depth of 3, levels 1, 2 and 3 are replayed in order, and each one fills the
            // next list before that list's index is restored.
            var level = _actLevel;
            if (level > 0)
            {
                ListView1.SelectedIndex = _clientSelectedIndex[0]; 

                Level1ItemSelected(ListView1.SelectedItem);
            }

            if (level > 1)
            {
                ListView2.SelectedIndex = _clientSelectedIndex[1]; 

                Level2ItemSelected(ListView2.SelectedItem);
            }

            if (level > 2)
            {
                ListView3.SelectedIndex = _clientSelectedIndex[2]; 

                Level3ItemSelected(ListView3.SelectedItem);
            }

            if (level > 3)
            {
                ListView4.SelectedIndex = _clientSelectedIndex[3]; 

                Level4ItemSelected(ListView4.SelectedItem);
            }
        }

        /// <summary>
        /// Always true
        /// </summary>
        private bool CanLevel1ItemSelected(object obj)
        {
            return true;
        }

        /// <summary>
        /// Ignores anything that is not a ProjectItem. The list's selection is set only when it has
        /// none, and then its current index is recorded.
        /// </summary>
        private void Level1ItemSelected(object obj)
        {
            var projectItem = obj as ProjectItem;
            if (projectItem == null) return;
            _actLevel = 1;
            if (ListView1.SelectedIndex == -1)
            {
                ListView1.SelectedItem = obj;
            }
            _clientSelectedIndex[0] = ListView1.SelectedIndex;
            // An item with a Path is a document in its own right. The event fires with no sibling
            // list, and the deeper levels are left untouched.
            if (projectItem.Path != null)
            {
                OnWireViewSelected(new WireViewSelectedEventArgs(projectItem, null));
                return;
            }
            // Replacing Level2 raises a property change. Levels 3 to 5 are emptied in place, so
            // lists bound to them update through collection notifications.
            Level2 = new ObservableCollection<ProjectItem>(_service.GetChildren(projectItem.Id));
            if (Level3 != null) Level3.Clear();
            if (Level4 != null) Level4.Clear();
            if (Level5 != null) Level5.Clear();
        }

        /// <summary>
        /// Always true
        /// </summary>
        private bool CanLevel2ItemSelected(object obj)
        {
            return true;
        }

        private void Level2ItemSelected(object obj)
        {
            var projectItem = obj as ProjectItem;
            if (projectItem == null) return;
            // The name of the chosen level-2 item is stored on the shared Sheet as Baureihe.
            Sheet.Baureihe = projectItem.Name;
            _actLevel = 2;
            if (ListView2.SelectedIndex == -1)
            {
                ListView2.SelectedItem = obj;
            }
            _clientSelectedIndex[1] = ListView2.SelectedIndex;
            if (projectItem.Path != null)
            {
                OnWireViewSelected(new WireViewSelectedEventArgs(projectItem, null));
                return;
            }
            Level3 = new ObservableCollection<ProjectItem>(_service.GetChildren(projectItem.Id));
            if (Level4 != null) Level4.Clear();
            if (Level5 != null) Level5.Clear();
        }

        /// <summary>
        /// Always true
        /// </summary>
        private bool CanLevel3ItemSelected(object obj)
        {
            return true;
        }

        private void Level3ItemSelected(object obj)
        {
            var projectItem = obj as ProjectItem;
            if (projectItem == null) return;
            // The name of the chosen level-3 item is stored on the shared Sheet as Modelljahr.
            Sheet.Modelljahr = projectItem.Name;
            _actLevel = 3;
            if (ListView3.SelectedIndex == -1)
            {
                ListView3.SelectedItem = obj;
            }
            _clientSelectedIndex[2] = ListView3.SelectedIndex;
            if (projectItem.Path != null)
            {
                OnWireViewSelected(new WireViewSelectedEventArgs(projectItem, null));
                return;
            }
            // Only level 5 is cleared here. Level 4 is replaced with the children of the chosen
            // item.
            Level4 = new ObservableCollection<ProjectItem>(_service.GetChildren(projectItem.Id));
            if (Level5 != null) Level5.Clear();
        }

        /// <summary>
        /// Always true
        /// </summary>
        private bool CanLevel4ItemSelected(object obj)
        {
            return true;
        }

        /// <summary>
        /// Unlike levels 1 to 3, this level has no Path check and always fills level 5 with the
        /// children of the chosen item.
        /// </summary>
        private void Level4ItemSelected(object obj)
        {
            var projectItem = obj as ProjectItem;
            if (projectItem == null) return;
            _actLevel = 4;
            if (ListView4.SelectedIndex == -1)
            {
                ListView4.SelectedItem = obj;
            }
            _clientSelectedIndex[3] = ListView4.SelectedIndex;
            Level5 = new ObservableCollection<ProjectItem>(_service.GetChildren(projectItem.Id));
        }

        /// <summary>
        /// Always true
        /// </summary>
        private bool CanLevel5ItemSelected(object obj)
        {
            return true;
        }

        /// <summary>
        /// Shared click handler for all five lists. For levels 1 to 4, a null selection is passed
        /// on and the handler ignores it.
        /// </summary>
        private void ListViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var projectItem = (sender as ListView).SelectedItem;
            if (projectItem != null && (sender as ListView).Equals(ListView5))
            {
                Level5ItemSelected(projectItem);
            }
            else if (sender == ListView1) Level1ItemSelected(projectItem);
            else if (sender == ListView2) Level2ItemSelected(projectItem);
            else if (sender == ListView3) Level3ItemSelected(projectItem);
            else if (sender == ListView4) Level4ItemSelected(projectItem);
        }

        /// <summary>
        /// Sets the list selection before the null check and leaves _actLevel unchanged. It stores
        /// the sheet name, then raises the event with a copy of the current level-5 items as
        /// siblings.
        /// </summary>
        private void Level5ItemSelected(object obj)
        {
            var projectItem = obj as ProjectItem;
            if (ListView5.SelectedIndex == -1)
            {
                ListView5.SelectedItem = obj;
            }
            if (projectItem == null) return;
            Sheet.Schaltplanblatt = projectItem.Name;
            
            OnWireViewSelected(new WireViewSelectedEventArgs(projectItem, Level5.ToList()));
        }

        public ObservableCollection<ProjectItem> Level1
        {
            get { return _level1; }
            set
            {
                // Assigning the same collection instance raises no notification. OnPropertyChanged
                // receives the property name through CallerMemberName.
                if (Equals(value, _level1)) return;
                _level1 = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProjectItem> Level2
        {
            get { return _level2; }
            set
            {
                if (Equals(value, _level2)) return;
                _level2 = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProjectItem> Level3
        {
            get { return _level3; }
            set
            {
                if (Equals(value, _level3)) return;
                _level3 = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProjectItem> Level4
        {
            get { return _level4; }
            set
            {
                if (Equals(value, _level4)) return;
                _level4 = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProjectItem> Level5
        {
            get { return _level5; }
            set
            {
                if (Equals(value, _level5)) return;
                _level5 = value;
                OnPropertyChanged();
            }
        }

        protected virtual void OnWireViewSelected(WireViewSelectedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            var handler = WireViewSelected;
            if (handler != null)
                handler(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The same local-copy pattern as OnWireViewSelected. The property name defaults to the
            // calling member through CallerMemberName.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
