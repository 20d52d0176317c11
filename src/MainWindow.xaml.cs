/*
 * Sets up the application's main window and keeps the state behind its tabs: file, folder and MP3
 * collections, rule lists, tag counters and organize options. The constructor builds the UI, sets
 * default organize options and initial selections, and wires a background worker whose progress
 * and cancellation go through a progress popup. InitUI checks registration, may verify it on a
 * separate thread that reports back through the Dispatcher, and starts the auto-updater when
 * online. Once the window handle exists, a Win32 hook makes maximizing fill the working area of
 * the current monitor. A recursive visual-tree search and a handler that reads release titles from
 * downloaded XML complete the file.
 */
namespace MiriNo
{
    using MiriNo.Common;
    using MiriNo.Helper;
    using MiriNo.Model;
    using MiriNo.Updater;
    using MiriNo.UserControls;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using System.Xml.Linq;
    using System.Windows.Forms;
    using CustomEnumerator;
    using CustomEnumerator.Model;
    using System.Windows.Media;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;
    using Freedb;
    using System.Security.Cryptography;
    using System.Windows.Shapes;

    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created in InitUI over the modal presenter and its content panel, so it is null until
        /// the constructor has called InitUI.
        /// </summary>
        public PopUpManager popUpManager;
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        /// <summary>
        /// Format pattern for a number suffix: formatting it with 3 gives " (3)".
        /// </summary>
        private string numberPattern = " ({0})";
        private BackgroundWorker Main_Worker;
        private FreedbHelper m_freedb = new FreedbHelper();
        public bool isItuneFilesLoaded = false;
        #region Unused fields and the tag editor's song id
        private ToggleButton tb;
        private UIWindowState currentWinState;
        public int current_ID;

        #endregion

        #region Properties
        /// <summary>
        /// Filled with 1 through 100 in the constructor, 100 entries in all, and exposed for
        /// binding because DataContext is this window.
        /// </summary>
        public List<int> Percents { get; set; }
        public ObservableCollection<Files> loadedFIles { get; set; }
        public ObservableCollection<Files> loadedFolders { get; set; }
        private Popup pop = new Popup() { };

        int newNameNumber = 1;
        private int _id;
        private int runningNumber;
        private itemSourceSelection selectedItemSource;

        public ObservableCollection<FileInformation> filesAdded = new ObservableCollection<FileInformation>();
        public ObservableCollection<GoogleDriveFolder> lstGoogleDriveFolders = new ObservableCollection<GoogleDriveFolder>();
        GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();

        List<PreviewRename> lstLoadPreview = new List<PreviewRename>();

        public ObservableCollection<Files> longpathItems = new ObservableCollection<Files>();
        public ObservableCollection<Files> items = new ObservableCollection<Files>();
        public ObservableCollection<Files> GDFiles = new ObservableCollection<Files>();
        public ObservableCollection<Mp3Files> mp3Items = new ObservableCollection<Mp3Files>();
        public ObservableCollection<Mp3Files> filteredSongs = new ObservableCollection<Mp3Files>();
        public ObservableCollection<Mp3Files> allMp3Items = new ObservableCollection<Mp3Files>();
        private ObservableCollection<Files> folders = new ObservableCollection<Files>();
        public ObservableCollection<Rules> appliedRules = new ObservableCollection<Rules>();
        public ObservableCollection<Rules> Mp3appliedRules = new ObservableCollection<Rules>();
        public ObservableCollection<Rules> appliedFolderRules = new ObservableCollection<Rules>();
        public ObservableCollection<Rules> appliedGDFilesRules = new ObservableCollection<Rules>();
        public ObservableCollection<Rules> LongPathappliedRules = new ObservableCollection<Rules>();

        private ObservableCollection<Files> checkitems = new ObservableCollection<Files>();
        public ObservableCollection<FIleoperarionResults> getResults = new ObservableCollection<FIleoperarionResults>();
        private ObservableCollection<FIleoperarionResults> resultItem = new ObservableCollection<FIleoperarionResults>();

        private BackgroundWorker loadMp3FIlesWorker = new BackgroundWorker();
        public int FileOperationMode;
        public string ItuneFilePath { get; private set; }
        private MiriNo.UserControls.LongPaths progressPopup = new MiriNo.UserControls.LongPaths();
        private bool IsPreviewChecked = true;
        private EnumerationParameter enumerationParameter = new EnumerationParameter();

        #endregion

        #region MetaData Missing Tags Counters
        private int missingTitle;
        private int missingAlbum;
        private int missingArtist;
        private int missingYear;
        private int missingGener;
        private int missingCoverArt;
        #endregion

        #region File Pattern Properties

        public MiriNo.Common.OrganizeFiles organizeFiles;
        public MiriNo.Common.OrganizeBy organizeBy;
        public MiriNo.Common.FileOperation fileOperation;
        public MiriNo.Common.OrganizeAs organizeAs;
        public MiriNo.Common.DateFormat dateFormat;
        public MiriNo.Common.Occu occurence;
        #endregion

        private int _current;
        public FileEnumerator Enumerator;
        private List<FileInfo> listImages;
        private string dest;

        /// <summary>
        /// InitializeComponent must run first, because the named elements used below (win, newCopy,
        /// radiofiles, tabFIle and others) are null until the XAML is loaded.
        /// </summary>
        public MainWindow()
        {
            this.InitializeComponent();

            this.organizeFiles = Common.OrganizeFiles.All;
            this.organizeBy = OrganizeBy.dateCreated;
            this.fileOperation = FileOperation.copy;
            this.organizeAs = OrganizeAs.YMD;
            this.dateFormat = DateFormat.YMD;
            this.occurence = Occu.First;


            // SourceInitialized is the earliest point at which the window has an HWND, so the
            // message hook can only be attached there.
            this.win.SourceInitialized += new EventHandler(win_SourceInitialized);
            this.Percents = new List<int>();
            for (int i = 1; i <= 100; i++)
            {
                this.Percents.Add(i);
            }
            // Setting DataContext to the window lets XAML bindings resolve against its public
            // properties such as Percents.
            this.DataContext = this;
            this.InitUI();
            this.Loaded += (s, a) =>
            {
                MiriNo.Common.Functions.PostitionWindowOnScreen(this, 0, 0);
            };
            // Sets this window as the application's main window, so later calls to
            // Application.Current.MainWindow return it.
            System.Windows.Application.Current.MainWindow = this;
            newCopy.IsSelected = true;
            cmbxRenameRules.IsSelected = true;
            cmbxName.IsSelected = true;
            radiofiles.IsChecked = true;
            tabFIle.IsSelected = true;
            this.Main_Worker = new System.ComponentModel.BackgroundWorker();
            this.Main_Worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Main_Worker_DoWork);
            this.Main_Worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Main_Worker_RunWorkerCompleted);
            this.Main_Worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.Main_Worker_ProgressChanged);
            // Progress reporting must be enabled, or ReportProgress throws and
            // Main_Worker_ProgressChanged never runs.
            this.Main_Worker.WorkerReportsProgress = true;
            this.Main_Worker.WorkerSupportsCancellation = true;
            // The popup's cancel event only requests cancellation; DoWork must check
            // CancellationPending to stop. CancelAsync would throw if WorkerSupportsCancellation
            // were left false.
            progressPopup.CancelActionEventHandler += (s, a) => this.Main_Worker.CancelAsync();
            // Caps the height just below the primary screen's maximized height.
            this.MaxHeight = System.Windows.SystemParameters.MaximizedPrimaryScreenHeight - 13;

        }

        /// <summary>
        /// The worker was created on the UI thread, so this handler runs there and may update the
        /// popup directly. UserState must be a string array with at least four items: index 0 is
        /// the message, 1 the total files and 3 the error files; index 2 is not read.
        /// </summary>
        private void Main_Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string[] userState = e.UserState as string[];
            progressPopup.TotlalFiles = userState[1];
            progressPopup.ErrorFiles = userState[3];
            progressPopup.Message1 = userState[0];
            progressPopup.Message = e.ProgressPercentage.ToString();
            progressPopup.progressBar1.Value = e.ProgressPercentage;
        }
        #region MinMaxSize
        /// <summary>
        /// If no HwndSource exists for the handle, the hook is skipped and maximizing keeps the
        /// default system behavior.
        /// </summary>
        private void win_SourceInitialized(object sender, System.EventArgs e)
        {
            System.Windows.Interop.HwndSource source = HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
            if (source == null)
            {
                return;
            }
            source.AddHook(new HwndSourceHook(WindowProc));
        }

        /// <summary>
        /// Only the get-min-max-info message is handled; setting handled to true stops default
        /// processing of it. Every other message passes through unchanged.
        /// </summary>
        private static System.IntPtr WindowProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 0x0024:
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return (IntPtr)0;
        }

        private static void WmGetMinMaxInfo(System.IntPtr hwnd, System.IntPtr lParam)
        {
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromHandle(hwnd);
            System.Drawing.Rectangle workArea = currentScreen.WorkingArea;
            System.Drawing.Rectangle monitorArea = currentScreen.Bounds;

            // The max position is relative to the monitor, so the work-area offset is used.
            // Example: a 1920x1080 monitor with a 40-pixel taskbar at the top has work area top
            // 40, giving position (0, 40) and size 1920x1040.
            mmi.ptMaxPosition.x = System.Math.Abs(workArea.Left - monitorArea.Left);
            mmi.ptMaxPosition.y = System.Math.Abs(workArea.Top - monitorArea.Top);
            mmi.ptMaxSize.x = System.Math.Abs(workArea.Right - workArea.Left);
            mmi.ptMaxSize.y = System.Math.Abs(workArea.Bottom - workArea.Top);
            Marshal.StructureToPtr(mmi, lParam, true);
        }
        #endregion MinMaxSize

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #region Init
        private void InitUI()
        {
            Icon = BitmapFrame.Create(MiriNo.Common.Functions.GetIcon());
            // Shown as registered if either the local or the general registration check passes.
            if (AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered())
            {
                this.Registered.Content = "Registered";
            }
            else
            {
                this.Registered.Content = "Register Now";
            }
            this.popUpManager = new PopUpManager(this.modalPresenter, this.pnlModelContent);

            // Online verification runs only when the app is locally registered but not registered
            // through the general check. A separate thread keeps the network call off the UI
            // thread.
            if (!AppManager.IsAppRegistered() && AppManager.IsAppLocalRegistered() && MiriNo.Common.Functions.CheckForInternetConnection())
            {

                Thread t1 = new Thread(new ThreadStart(CheckOnStarUp));
                t1.Start();
            }
            this.Loaded += Window_Loaded;

            // The update source is the configured UpdatePath when it is set; otherwise the
            // built-in address is used.
            if (Functions.CheckForInternetConnection())
            {
                if (string.IsNullOrEmpty(MiriNo.AppSetting.Settings1.Default.UpdatePath))
                {
                    AutoUpdater.Start("https://updates.example/online/Update/UpdateInfo.xml");
                }
                else
                {
                    AutoUpdater.Start(MiriNo.AppSetting.Settings1.Default.UpdatePath);
                }
            }
        }

        private void CheckOnStarUp()
        {
            AppManagerResponse response = AppManager.VerifyOnStartUp();
            // The message boxes must run on the UI thread, so the result is marshalled through the
            // Dispatcher.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
               {
                   if (!response.Success)
                   {
                       if (CustomMessageBox.Show(this, response.Message, "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                       {
                           // A failed verification ends the whole process once the user confirms
                           // the message.
                           Environment.Exit(0);
                       }
                   }
                   else
                   {
                       // A successful response that is still in trial status only warns the user
                       // and lets the app keep running.
                       if (response.Status == AppStatus.Trail)
                       {
                           CustomMessageBox.Show(this, "you email and serial key pair is invalid! please register with valid email and serial key.", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                       }
                   }

               }));
        }

        #endregion Init


        /// <summary>
        /// Depth-first, pre-order search that returns o itself if it is a ScrollViewer, otherwise
        /// the first one found among its descendants in child order. It returns null when the
        /// subtree contains none.
        /// </summary>
        public static DependencyObject GetScrollViewer(DependencyObject o)
        {
            if (o is ScrollViewer)
            {
                return o;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);

                var result = GetScrollViewer(child);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }





        /// <summary>
        /// A download error makes the handler return silently, with no message to the user.
        /// </summary>
        private void client_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {

            List<string> AllDisc = new List<string>();
            if (e.Error != null)
            {
                return;
            }
            XNamespace ns = "http://musicbrainz.org/ns/mmd-1.0#";

            // Titles are read from every release element in the given XML namespace. A release
            // without a title element would throw a NullReferenceException on .Value.
            var releases = XElement.Load(e.Result)
                     .Descendants(ns + "release")
                     .Select(release => new
                     {
                         Title = release.Element(ns + "title").Value,

                     });
            // Disposing here is safe because XElement.Load reads the whole stream into memory; the
            // deferred Select then enumerates only the in-memory tree.
            e.Result.Dispose();
            foreach (var release in releases)
            {
                AllDisc.Add(release.Title);
                Console.WriteLine(release.Title);
            }
        }



        #region WORK WITH MINMAXSIZE OF SCREEN
        /// <summary>
        /// Sequential layout of two 32-bit ints matches the native POINT, so it can be marshalled
        /// inside MINMAXINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            /// <summary>
            /// x coordinate of point.
            /// </summary>
            public int x;
            /// <summary>
            /// y coordinate of point.
            /// </summary>
            public int y;

            /// <summary>
            /// Construct a point of coordinates (x,y).
            /// </summary>
            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }
        /// <summary>
        /// Marshal copies this struct by field order, so the five POINT fields must keep the native
        /// order; reordering them would make WmGetMinMaxInfo change the wrong values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MINMAXINFO
        {
            public POINT ptReserved;
            public POINT ptMaxSize;
            public POINT ptMaxPosition;
            public POINT ptMinTrackSize;
            public POINT ptMaxTrackSize;
        };


        /// <summary>
        /// The LPStruct marshalling passes the Guid by pointer. On success, ppszPath receives a
        /// string that the native function allocated, and the caller must free it with
        /// CoTaskMemFree.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetKnownFolderPath")]
        private static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)]Guid rfid, uint dwFlags, IntPtr hToken, ref IntPtr ppszPath);
        #endregion WORK WITH MINMAXSIZE OF SCREEN


    }

}
