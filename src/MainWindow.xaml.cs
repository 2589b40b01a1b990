/*
 * Runs the main cleaner window: it builds the junk-group list from metadata, lists fixed drives,
 * and runs scans and cleans on a BackgroundWorker that calls the Cleaner once per group. Progress
 * from the cleaner's enumerator and the final totals are sent back to the UI thread through the
 * Dispatcher. The _computing flag and the text of the cleanNow button act as shared state that
 * decides whether a click starts a scan, starts a clean or cancels a run. Registration status
 * gates cleaning, and every popup is shown and hidden through one PopUpManager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using PelraRix.UserControls;
using PelraRix.Helper;
using PelraRix.Core;
using PelraRix.Model;
using PelraRix.Common;
using System.Windows.Media;

namespace PelraRix
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Public Properties
        /// <summary>
        /// Bound to lvDataBinding and rebuilt by InitListView before every run; the worker reads it
        /// by index from a background thread while the run is in progress.
        /// </summary>
        public ObservableCollection<JunkGroup> junkGroups { get; set; }
        #endregion

        #region Private Properties
        /// <summary>
        /// True from the moment StartScanning launches the worker until RunWorkerCompleted or the
        /// DoWork catch clears it; while set, StartScanning cancels instead of starting.
        /// </summary>
        bool _computing = false;        
        /// <summary>
        /// Sum of TotalLocations over all groups, used as the progress bar maximum, so progress
        /// values reported by the cleaner are measured on the same scale.
        /// </summary>
        int _TotalSections;
        /// <summary>
        /// Created lazily on the first run and reused afterwards, so its event handlers are
        /// attached only once.
        /// </summary>
        BackgroundWorker MainWorker;        
        /// <summary>
        /// Shared by every popup in the window; each Show is paired with a HidePopUp from the
        /// popup's cancel or action handler.
        /// </summary>
        public PopUpManager popUpManager;
        #endregion
        #region Constructor
        
        // JunkCleaner
        Cleaner _cleaner = null;
        /// <summary>
        /// The setter moves the HasStopped subscription from the old cleaner to the new one, so a
        /// replaced cleaner no longer reaches this window; the enumerator progress subscription is
        /// made separately in InitUI.
        /// </summary>
        public Cleaner JunkCleaner
        {
            get
            {
                return _cleaner;
            }
            set
            {
                if (_cleaner != null)
                    _cleaner.HasStopped -= Cleaner_HasStopped;
                _cleaner = value;
                if (_cleaner != null)
                    _cleaner.HasStopped += Cleaner_HasStopped;
            }
        }

        // Init
        public MainWindow()
        {
            InitializeComponent();
            InitUI();
            Application.Current.MainWindow = this;
        }
        #endregion

        private void NonRectangularWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
                // Lets the user drag the borderless window by holding the left button anywhere
                // that raises this event.
                this.DragMove();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Sets the idle state before any scan: the registration label reflects either local or
        /// remote registration, and cleanNow reads "Scan", which cleanNow_Click treats as the
        /// start-scan state.
        /// </summary>
        private void InitUIElements()
        {            

            if (PelraRix.Common.AppManager.IsAppLocalRegistered() || PelraRix.Common.AppManager.IsAppRegistered())
            {
                Registered.Content = "Registered";

            }
            else
            {
                Registered.Content = "Register Now";

            }

            txtScanAlert.Visibility = Visibility.Visible;
            txtScanAlert.Foreground = new SolidColorBrush(Colors.Green);

            prgScan.Visibility = Visibility.Visible;
            txtprglbl.Visibility = Visibility.Hidden;
            totalJunks.Visibility = Visibility.Hidden;
            txtCompletion.Visibility = Visibility.Hidden;

            cleanNow.Content = "Scan";
            btnScanNow.Visibility = Visibility.Collapsed;
        }
        
        /// <summary>
        /// Order matters: InitListView sets the progress maximum on prgScan, and the Cleaner must
        /// exist before StartScanning can call JunkCleaner.Reset.
        /// </summary>
        void InitUI()
        {
            this.Icon = BitmapFrame.Create(PelraRix.Common.Functions.GetIcon());
            InitUIElements();
            InitListView();
            BindDrives();

            popUpManager = new PopUpManager(modalPresenter, pnlModelContent);
            JunkCleaner = new Cleaner();
            // Progress for the whole window comes from the cleaner's enumerator, not from the
            // BackgroundWorker's own progress reporting.
            JunkCleaner._enumerator.OnProgressUpdate += JunkCleaner_OnProgressUpdate;

         
            // The online verification runs on a separate thread only when the app is registered
            // locally but not remotely and a connection is available.
            if(!PelraRix.Common.AppManager.IsAppRegistered() && PelraRix.Common.AppManager.IsAppLocalRegistered())
            {
                if (PelraRix.Common.Functions.CheckForInternetConnection())
                {

                    Thread t = new Thread(new ThreadStart(StartWork));
                    t.Start();
                }
            }
            this.Loaded += Window_Loaded;

            // Starts the updater at launch, preferring a configured UpdatePath and falling back to
            // the built-in address when that setting is null or empty.
            if (PelraRix.Common.Functions.CheckForInternetConnection())
            {
                if (string.IsNullOrEmpty(PelraRix.AppSettings.Settings.Default.UpdatePath))
                {
                    Updater.AutoUpdater.Start("https://www.updates.example/online/Update/UpdateInfo.xml");
                }
                else
                {
                    Updater.AutoUpdater.Start(PelraRix.AppSettings.Settings.Default.UpdatePath);
                }
            }
           
        }
        /// <summary>
        /// Runs off the UI thread, so the verification call does not block the window; its result
        /// is handed to the Dispatcher because message boxes must be shown on the UI thread.
        /// </summary>
        private void StartWork()
        {

            AppManagerResponse response = AppManager.VerifyOnStartUp();
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                if (!response.Success)
                {
                    // A failed verification ends the whole process once the user presses OK on the
                    // message.
                    if (CustomMessageBox.Show(response.Message, "ST Cleaner", MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                    {
                        Environment.Exit(0);
                        return;
                    }
                }
                else
                {
                    if (response.Status == AppStatus.Trail)
                    {
                        CustomMessageBox.Show("you email and serial key pair is invalid! please register with valid email and serial key.", "Application Info", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }));
        }
        /// <summary>
        /// Reloads groups from the metadata file on every call, so each scan starts with fresh
        /// groups; the collection is replaced rather than reused, and ItemsSource is rebound to the
        /// new one.
        /// </summary>
        void InitListView()
        {
            var groups = MetaDataLoader.LoadGroupsFromMetaFile();

            if (junkGroups != null)
            {
                junkGroups.Clear();
            }
            junkGroups = new ObservableCollection<JunkGroup>();
            this.lvDataBinding.ItemsSource = junkGroups;

            this._TotalSections = 0;
            foreach (var group in groups)
            {
                // For example, groups with 3 and 5 locations give a progress maximum of 8.
                this._TotalSections += group.TotalLocations;
                
                junkGroups.Add(group);
            }
            
            prgScan.Maximum = _TotalSections;
        }

        /// <summary>
        /// Adds only drives that are ready and fixed; a drive named "C:\" is shown as "Drive: C"
        /// with its total and free bytes.
        /// </summary>
        private void BindDrives()
        {
            var dDrives = DriveInfo.GetDrives();
            DiskInfo di;

            foreach (var d in dDrives)
            {
                if (d.IsReady == true && d.DriveType == DriveType.Fixed)
                {
                    di = new DiskInfo();
                    di.diskLabel = "Drive: " + d.Name.Substring(0, 1);
                    di.totalSpace = d.TotalSize;
                    di.freeSpace = d.TotalFreeSpace;
                    listBox1.Items.Add(di);
                }
            }
        }        

        /// <summary>
        /// Acts as a toggle: the first call starts the worker with isClean as its argument, and a
        /// call while _computing is set requests cancellation and stops the cleaner instead.
        /// </summary>
        void StartScanning(bool isClean = false)
        {
            if (!_computing)
            {
                _computing = true;
                // Reloading the groups before each run means totals from a previous scan do not
                // carry into the new one.
                InitListView();
                ResetUI(isClean);

                if (MainWorker == null)
                {
                    MainWorker = new BackgroundWorker();
                    MainWorker.DoWork += MainWorker_DoWork;
                    MainWorker.RunWorkerCompleted += MainWorker_RunWorkerCompleted;
                    MainWorker.WorkerSupportsCancellation = true;
                }
                MainWorker.RunWorkerAsync(isClean);
            }
            else
            {
                // Cancellation is only checked between groups in DoWork, so JunkCleaner.Stop is
                // also called to halt the group currently being processed.
                MainWorker.CancelAsync();
                JunkCleaner.Stop();
            }
        }

        /// <summary>
        /// Puts the window into its busy state; the cleanNow text set here ("Scanning" or
        /// "Cleaning") is what HideScanningElements later reads to choose its branch.
        /// </summary>
        void ResetUI(bool IsCleaning)
        {
            JunkCleaner.Reset();
            prgScan.Value = 0;
            txtprglbl.Text = "";
            txtScanAlert.Foreground = new SolidColorBrush(Colors.Black);
            if (!IsCleaning)
            {
                txtScanAlert.Text = "Scanning. . .";
                btnScanNow.Content = "Cancel Scan";
                cleanNow.Content = "Scanning";
            }
            else
            {
                txtScanAlert.Text = "Cleaning. . .";
                btnScanNow.Content = "Cancel Clean";
                cleanNow.Content = "Cleaning";
            }

            BrushConverter bc = new BrushConverter();
            // Parses the hex colour string into a brush for the busy button.
            cleanNow.Background = (Brush)bc.ConvertFrom("#0CB3EE");

            btnScanNow.Visibility = Visibility.Visible;
            txtScanAlert.Visibility = Visibility.Visible;
            prgScan.Visibility = Visibility.Visible;
            txtprglbl.Visibility = Visibility.Visible;
            totalJunks.Visibility = Visibility.Hidden;
            txtCompletion.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so
        /// controls can be updated directly; the total is recomputed from the groups even if DoWork
        /// already wrote it.
        /// </summary>
        private void MainWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _computing = false;
            totalJunks.Text = Core.Utilities.BytesToString(junkGroups.Sum(x => x.JunkLength));
            HideScanningElements();
        }


        /// <summary>
        /// After a scan, cleanNow becomes "Clean Now" so the next click cleans. After a clean, it
        /// becomes "Scan Again" and the drive list is rebuilt so free space reflects the removed
        /// files.
        /// </summary>
        void HideScanningElements()
        {
            if ((string)cleanNow.Content == "Scanning")
            {
                txtScanAlert.Visibility = Visibility.Hidden;

                BrushConverter bc = new BrushConverter();
                cleanNow.Background = (Brush)bc.ConvertFrom("#35BB16");
                cleanNow.Foreground = (Brush)bc.ConvertFrom("#ffffff");
                txtScanAlert.Foreground = new SolidColorBrush(Colors.Green);
                btnScanNow.Content = "Scan Again";
                cleanNow.Content = "Clean Now";

                prgScan.Visibility = Visibility.Hidden;
                txtprglbl.Visibility = Visibility.Hidden;
                totalJunks.Visibility = Visibility.Visible;
                txtCompletion.Visibility = Visibility.Visible;
            }
            else
            {
                txtScanAlert.Visibility = Visibility.Hidden;

                BrushConverter bc = new BrushConverter();
                cleanNow.Background = (Brush)bc.ConvertFrom("#35BB16");
                cleanNow.Foreground = (Brush)bc.ConvertFrom("#ffffff");
                txtScanAlert.Foreground = new SolidColorBrush(Colors.Green);

                btnScanNow.Visibility = Visibility.Hidden;
                cleanNow.Content = "Scan Again";

                prgScan.Visibility = Visibility.Hidden;
                txtprglbl.Visibility = Visibility.Hidden;
                totalJunks.Visibility = Visibility.Visible;
                txtCompletion.Visibility = Visibility.Visible;
                listBox1.Items.Clear();
                BindDrives();
            }
        }
        
        /// <summary>
        /// Called from the cleaner's side, so every control update is queued on the Dispatcher at
        /// Send priority, the highest normal priority.
        /// </summary>
        private void JunkCleaner_OnProgressUpdate(int value, string text)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                // Paths longer than 80 characters are shortened with CompactPath to fit the label;
                // shorter text is shown unchanged.
                if (text.Length > 80)
                {
                    text = Core.Utilities.CompactPath(text, 80);
                }
                txtprglbl.Text = text;
                // The value is on the scale of prgScan.Maximum, the location count set in
                // InitListView.
                prgScan.Value = value;

                BrushConverter bc = new BrushConverter();
                cleanNow.Background = (Brush)bc.ConvertFrom("#BDC0C4");
                cleanNow.Foreground = (Brush)bc.ConvertFrom("#eeeeee");
            }), DispatcherPriority.Send);
        }


        /// <summary>
        /// e.Argument is the isClean flag passed to RunWorkerAsync; the same loop both measures and
        /// cleans, and CalculateJunk decides which to do from that flag.
        /// </summary>
        private void MainWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                double totalJunk = 0;
                for (int i = 0; i < junkGroups.Count; i++)
                {
                    // Cancellation is honoured only at group boundaries; setting e.Cancel and
                    // returning skips the summary message entirely.
                    if (MainWorker.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }
                    var group = junkGroups[i];
                    this.JunkCleaner.CalculateJunk(ref group,(bool)e.Argument);
                    // JunkLength is read after CalculateJunk returns, so the sum is in bytes
                    // across all processed groups.
                    totalJunk += group.JunkLength;
                }
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    double dif_sys = 314572800;// 300MB
                    double Good_sys = 104857600;// 100MB

                    // Bands the total into four messages: zero; up to 100MB inclusive; above 100MB
                    // up to 300MB inclusive; above that. For example, 209715200 bytes (200MB)
                    // falls in the third band and recommends cleaning.
                    if (totalJunk == 0)
                    {
                        BrushConverter bc1 = new BrushConverter();
                        txtCompletion.Foreground = (Brush)bc1.ConvertFrom("#3C85DF");
                        txtCompletion.Text = "No junk Found";

                    }
                    else if (totalJunk > 0 && totalJunk <= Good_sys)
                    {
                        BrushConverter bc1 = new BrushConverter();
                        txtCompletion.Foreground = (Brush)bc1.ConvertFrom("#3C85DF");
                        txtCompletion.Text = "No considerable junk found in system";
                    }
                    else if (totalJunk > Good_sys && totalJunk <= dif_sys)
                    {
                        BrushConverter bc1 = new BrushConverter();
                        txtCompletion.Foreground = (Brush)bc1.ConvertFrom("#3C85DF");
                        txtCompletion.Text = "Your system junk is growing. Cleaning is recommended";
                    }
                    else
                    {
                        BrushConverter bc1 = new BrushConverter();
                        txtCompletion.Foreground = (Brush)bc1.ConvertFrom("#3C85DF");
                        txtCompletion.Text = "Scan complete, Your system needs cleaning.";
                    }

                    totalJunks.Text = Core.Utilities.BytesToString(totalJunk);


                }), DispatcherPriority.Send);
            }
            catch (Exception)
            {
                // Any exception from the cleaner ends the run as cancelled, stops the cleaner and
                // clears _computing here, because RunWorkerCompleted is not relied on to reset the
                // state in this path.
                e.Cancel = true;
                JunkCleaner.Stop();
                _computing = false;
            }
        }

        /// <summary>
        /// Shows the aborted message only while the worker is still busy, so the handler has no
        /// visible effect when no run is active.
        /// </summary>
        private void Cleaner_HasStopped()
        {
            if (MainWorker.IsBusy)
            {
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    btnScanNow.Content = "Scan Again";
                    cleanNow.Content = "Clean Now";
                    BrushConverter bc1 = new BrushConverter();
                    txtCompletion.Foreground = (Brush)bc1.ConvertFrom("#3C85DF");
                    txtCompletion.Text = "Scan aborted! Performance bottlenecks and clutter remain.";

                }), DispatcherPriority.Send);
            }
        }

        /// <summary>
        /// The button's text is the state. "Scan" and "Scan Again" start a scan. Any other text
        /// ("Clean Now", or "Scanning"/"Cleaning" during a run) goes to the clean path, where
        /// StartScanning cancels if a run is active.
        /// </summary>
        private void cleanNow_Click(object sender, RoutedEventArgs e)
        {
            Button cnowbtn = sender as Button;

            if((string)cnowbtn.Content== "Scan")
            {
                this.StartScanning(false);
                return;
            }
            else if ((string)cnowbtn.Content == "Scan Again")
            {
                this.StartScanning(false);
                return;
            }
            else
            {               
                // Registered users, local or remote, can always clean; others fall through to the
                // one-time free clean and then the trial popup.
                if (AppManager.IsAppLocalRegistered()||AppManager.IsAppRegistered())
                {

                    // Builds a comma-separated list of the browsers found among running processes;
                    // the separator is set only after the first match, so no leading comma
                    // appears.
                    HashSet<string> runningProcesses = ProcessHelper.GetAllRunningProcessFilePaths();
                    string browserList = string.Empty;
                    string seperator = "";

                    if (runningProcesses.Contains("firefox.exe"))
                    {
                        browserList = "Firefox";
                        seperator = ", ";
                    }
                    if (runningProcesses.Contains("chrome.exe"))
                    {
                        browserList += seperator + "Chrome";
                        seperator = ", ";
                    }
                    if (runningProcesses.Contains("iexplorer.exe") || runningProcesses.Contains("iexplore.exe"))//InternetExplorer
                    {
                        browserList += seperator + "Internet Explorer";
                        seperator = ", ";
                    }
                    if (runningProcesses.Contains("MicrosoftEdge.exe") || runningProcesses.Contains("MicrosoftEdge.exe"))
                    {
                        browserList += seperator + "Edge";
                    }

                    if (browserList != string.Empty)
                    {
                        // Closing is optional: whether the user answers Yes or No, the clean still
                        // starts below.
                        var result = CustomMessageBox.Show(String.Format("{0} needs to be closed before cleaning. Do you want to close?", browserList), "Close Browsers", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        if (result == MessageBoxResult.Yes)
                        {
                            PelraRix.Helper.ProcessHelper.CloseBrowsers();
                        }
                    }

                    StartScanning(true);
                }
                else
                {
                    // The firstScan setting is saved before cleaning, so an unregistered user gets
                    // exactly one clean before the trial popup appears on later attempts.
                    if (!PelraRix.AppSettings.Settings.Default.firstScan)
                    {
                        PelraRix.AppSettings.Settings.Default.firstScan = true;
                        PelraRix.AppSettings.Settings.Default.Save();

                        HashSet<string> runningProcesses = ProcessHelper.GetAllRunningProcessFilePaths();
                        string browserList = string.Empty;
                        string seperator = "";

                        if (runningProcesses.Contains("firefox.exe"))
                        {
                            browserList = "Firefox";
                            seperator = ", ";
                        }
                        if (runningProcesses.Contains("chrome.exe"))
                        {
                            browserList += seperator + "Chrome";
                            seperator = ", ";
                        }
                        if (runningProcesses.Contains("iexplorer.exe") || runningProcesses.Contains("iexplore.exe"))//InternetExplorer
                        {
                            browserList += seperator + "Internet Explorer";
                            seperator = ", ";
                        }
                        if (runningProcesses.Contains("MicrosoftEdge.exe") || runningProcesses.Contains("MicrosoftEdge.exe"))
                        {
                            browserList += seperator + "Edge";
                        }

                        if (browserList != string.Empty)
                        {
                            var result = CustomMessageBox.Show(String.Format("{0} needs to be closed before cleaning. Do you want to close?", browserList), "Close Browsers", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                            if (result == MessageBoxResult.Yes)
                            {
                                PelraRix.Helper.ProcessHelper.CloseBrowsers();
                            }
                        }
                        StartScanning(true);
                    }
                    else
                    {
                        // The trial popup offers three outcomes: cancel hides it, continue cleans
                        // anyway, and register opens the registration popup in its place.
                        var tral = new TrialLimitation();
                        tral.OnOpenRegisterView += trailWin_OnOpenRegisterView;
                        tral.CancelActionEventHandler += trailWin_CancelActionEventHandler;
                        tral.OnTrailContinue += trailWin_OnTrailContinue;
                        popUpManager.ShowPopUpWithContent(tral);
                    }

                }


            }
        }
        private void trailWin_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
        }

        /// <summary>
        /// Hides the trial popup before cleaning so the busy UI is not covered.
        /// </summary>
        private void trailWin_OnTrailContinue(object sender, EventArgs e)
        {
            popUpManager.HidePopUp();
            this.StartScanning(true);
        }

        /// <summary>
        /// Replaces the trial popup with the registration view, wired to the same handlers as the
        /// Register button.
        /// </summary>
        private void trailWin_OnOpenRegisterView(object sender, EventArgs e)
        {
            Registration reg = new Registration();
            reg.CancelActionEventHandler += reg_CancelActionEventHandler;
            reg.RegisterActionEventHandler += reg_RegisterActionEventHandler;
            popUpManager.ShowPopUpWithContent(reg);
        }

        /// <summary>
        /// Called with the default scan argument; while a run is active this button reads "Cancel
        /// Scan" or "Cancel Clean" and the call cancels instead.
        /// </summary>
        private void btnScanNow_Click(object sender, RoutedEventArgs e)
        {
            this.StartScanning();
        }

        private void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            ListViewItem item = sender as ListViewItem;
            if (item != null)
            {
                // The list item's content is the JunkGroup it was bound to from junkGroups, so the
                // detail view shows that group's data.
                var junkgroup = item.Content as JunkGroup;
                GroupDetailView gdv = new GroupDetailView(junkgroup);
                gdv.CancelActionEventHandler += detailView_CancelActionEventHandler;
                popUpManager.ShowPopUpWithContent(gdv);
            }
        }


        private void detailView_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Registration reg = new Registration();
            reg.CancelActionEventHandler += reg_CancelActionEventHandler;
            reg.RegisterActionEventHandler += reg_RegisterActionEventHandler;
            popUpManager.ShowPopUpWithContent(reg);
        }

        /// <summary>
        /// Re-reads registration status after the dialog acts, so the label matches the outcome
        /// even if registration failed.
        /// </summary>
        private void reg_RegisterActionEventHandler(object sender, RoutedEventArgs e)
        {
            if (AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered())
            {
                Registered.Content = "Registered";
            }
            else
            {
                Registered.Content = "Register Now";
            }
            popUpManager.HidePopUp();
        }

        private void reg_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
        }

        /// <summary>
        /// Runs the update check with IgnoreReminder set, using the same address choice as the
        /// startup check; nothing happens without a connection.
        /// </summary>
        private void chekRegistration_Click(object sender, RoutedEventArgs e)
        {
            if (PelraRix.Common.Functions.CheckForInternetConnection())
            {

                if (string.IsNullOrEmpty(PelraRix.AppSettings.Settings.Default.UpdatePath))
                {
                    Updater.AutoUpdater.IgnoreReminder = true;
                    Updater.AutoUpdater.Start("https://www.updates.example/online/Update/UpdateInfo.xml");
                }
                else
                {
                    Updater.AutoUpdater.IgnoreReminder = true;
                    Updater.AutoUpdater.Start(PelraRix.AppSettings.Settings.Default.UpdatePath);
                }

            }
        }

        /// <summary>
        /// Opens the ignore list in the shared popup; its cancel handler only hides it.
        /// </summary>
        private void ignorelist_Click(object sender, RoutedEventArgs e)
        {
            IgnoredList igl = new IgnoredList();
            igl.CancelActionEventHandler += ignrlist_CancelActionEventHandler;
            popUpManager.ShowPopUpWithContent(igl);
        }

        private void ignrlist_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
        }

        /// <summary>
        /// Opens the about view in the shared popup host, closed through the handler below.
        /// </summary>
        private void btnAbout_Click(object sender, RoutedEventArgs e)
        { 
            AboutUs awin = new AboutUs();
            awin.CancelActionEventHandler += abputUs_CancelActionEventHandler; 
            popUpManager.ShowPopUpWithContent(awin);
        }

        private void abputUs_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();

        }
    }
}
