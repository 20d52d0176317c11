/*
 * Shows a checkable tree of Google Drive folders and reports the user's choice through two
 * bubbling routed events, CancelAction and RegisterAction. The constructor disables the buttons
 * and fetches the top-level folders on a BackgroundWorker. Its completed handler either raises
 * CancelAction on failure or wraps the folders in a single "My Drive" node bound to the tree.
 * Pressing Add runs a second worker that collects the checked nodes into selectedFolders and then
 * raises RegisterAction, or CancelAction if the walk throws. The two checkboxes set the public
 * loadParentFIles and loadOnlyParentFIles flags, which a RegisterAction handler can read along
 * with selectedFolders.
 */
using Google.Apis.Drive.v2.Data;
using MiriNo.Core;
using MiriNo.Helper;
using MiriNo.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for GoogleDriveFolderBrowsDialogue.xaml
    /// </summary>
    public partial class GoogleDriveFolderBrowsDialogue : UserControl
    {
        /// <summary>
        /// Both events bubble, so a handler on any element containing this control receives them;
        /// the CLR events below only forward to AddHandler and RemoveHandler.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GoogleDriveFolderBrowsDialogue));
        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GoogleDriveFolderBrowsDialogue));
        public bool loadParentFIles;
        public bool loadOnlyParentFIles;
        private GoogleDriveFolder parent;
        /// <summary>
        /// Assigned only by the Add worker through GetSelectedFolders, so it stays null until that
        /// walk first completes; each tuple is (FolderId, Name, path, parent id).
        /// </summary>
        public List<Tuple<string, string, string, string>> selectedFolders;
        public ObservableCollection<GoogleDriveFolder> lstGoogleDriveFolders;
        /// <summary>
        /// Written on the worker thread and read on the UI thread in RunWorkerCompleted, which runs
        /// only after DoWork has finished.
        /// </summary>
        public GoogleDriveManagerResponse response;

        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }

        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }

        /// <summary>
        /// The wait image is shown and both buttons are disabled before the fetch starts;
        /// LoadCloudUI turns them back on once the folder list has loaded or failed.
        /// </summary>
        public GoogleDriveFolderBrowsDialogue()
        {
            InitializeComponent();
            imgPleaseWait.Visibility = Visibility.Visible;
            btnAddGDFpath.IsEnabled = false;
            btnGDriveClose.IsEnabled = false;

            LoadCloudUI();
        }

        private void LoadCloudUI()
        {
            // Folders are fetched only while the collection is unset; once the tree is built it is
            // kept, and only the buttons are re-enabled.
            if (lstGoogleDriveFolders == null)
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    /* Do Work on background thread*/
                    backgroundWorker.DoWork += (s, e) =>
                    {
                        // Runs off the UI thread, so it only stores the result; no control is
                        // touched until RunWorkerCompleted.
                        response = GoogleDriveManager.ListFolders("root");
                    };
                    /* Do Work on UI thread*/
                    backgroundWorker.RunWorkerCompleted += (s, e) =>
                    {
                        // If ListFolders throws, the exception arrives here as e.Error and
                        // response is not read on this path, since it was never assigned by this
                        // run.
                        if (e.Error != null)
                        {
                            btnAddGDFpath.IsEnabled = true;
                            btnGDriveClose.IsEnabled = true;
                            imgPleaseWait.Visibility = Visibility.Hidden;
                            CustomMessageBox.Show("Connection failed: " + e.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                           
                            RoutedEventArgs cancelActionRoutedEventArgs = new RoutedEventArgs(GoogleDriveFolderBrowsDialogue.CancelActionEvent);
                            this.RaiseEvent(cancelActionRoutedEventArgs);
                            return;
                        }
                        // A reply that succeeded but carried no Data is treated as a failure too;
                        // a missing Message gets a default text before it is shown.
                        if (!response.Success || response.Data == null)
                        {
                            if (response.Message == null)
                            {
                                response.Message = "Google Drive directory structure not found.";
                            }
                            btnAddGDFpath.IsEnabled = true;
                            btnGDriveClose.IsEnabled = true;
                            imgPleaseWait.Visibility = Visibility.Hidden;
                            CustomMessageBox.Show("Connection failed: " + response.Message, "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Hand);
                            RoutedEventArgs cancelActionRoutedEventArgs = new RoutedEventArgs(GoogleDriveFolderBrowsDialogue.CancelActionEvent);
                            this.RaiseEvent(cancelActionRoutedEventArgs);
                            return;
                        }
                        if (response.Success)
                        {

                            AuthResponse.LoadAuth();

                            /*bind treeview with observable collection*/
                            lstGoogleDriveFolders = new ObservableCollection<GoogleDriveFolder>();
                            tvGFolders.ItemsSource = lstGoogleDriveFolders;

                            // A synthetic top node holds the fetched folders so the tree has one
                            // expandable root; its FolderId "-1" becomes the parent id in the
                            // tuples of folders directly under it.
                            GoogleDriveFolder root = new GoogleDriveFolder()
                            {
                                Name = "My Drive",
                                IsChecked = false,
                                IsExpanded = true,
                                FolderId = "-1",
                                Children = new List<GoogleDriveFolder>()
                            };

                            if (response.Data != null)
                            {
                                foreach (var folder in (List<GoogleDriveFolder>)response.Data)
                                {
                                    root.AddChild(folder);
                                }
                            }
                            // Adding to the collection after it is set as ItemsSource makes the
                            // tree show the node without rebinding.
                            lstGoogleDriveFolders.Add(root);
                            imgPleaseWait.Visibility = Visibility.Hidden;
                            btnAddGDFpath.IsEnabled = true;
                            btnGDriveClose.IsEnabled = true;
                        }
                        else
                        {
                            if (response.Message != null && response.Message.Contains("invalid_grant"))
                            {
                                imgPleaseWait.Visibility = Visibility.Hidden;
                            }
                            CustomMessageBox.Show(response.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    };

                    backgroundWorker.RunWorkerAsync();
                }
            }
            else
            {
                btnAddGDFpath.IsEnabled = true;
                btnGDriveClose.IsEnabled = true;
            }
        }

        private void btnGDriveClose_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs cancelActionRoutedEventArgs = new RoutedEventArgs(GoogleDriveFolderBrowsDialogue.CancelActionEvent);
            this.RaiseEvent(cancelActionRoutedEventArgs);
        }

        /// <summary>
        /// Walks the tree depth first and returns one tuple per checked folder as (FolderId, Name,
        /// path, parent id). A null IsChecked, the indeterminate state, counts as unchecked, and
        /// the walk still descends into that node.
        /// </summary>
        private List<Tuple<string, string, string, string>> GetSelectedFolders(GoogleDriveFolder parent, string parentPath)
        {
            List<Tuple<string, string, string, string>> selectedDirectories = new List<Tuple<string, string, string, string>>();

            foreach (var child in parent.Children)
            {
                if (child.IsChecked.HasValue)
                {
                    if (child.IsChecked.Value)
                    {
                        // The path holds every ancestor, so a folder under My Drive/A/B/C yields
                        // "\Root\A\B\C".
                        string path = parentPath + "\\" + child.Name;

                        selectedDirectories.Add(new Tuple<string, string, string, string>(child.FolderId, child.Name, path, parent.FolderId));
                    }
                }
                // The child is added before its subtree is walked, so its id is already in the
                // list when the filter below runs.
                if (child.Children != null)
                {
                    var childFolders = GetSelectedFolders(child, parentPath + "\\" + child.Name);
                    // Only the direct parent is compared: with A and A/B checked, B's parent id
                    // equals A's FolderId and B is dropped; with A and A/B/C checked but B not,
                    // C's parent is B and C stays.
                    if (childFolders.Any())
                    {
                        foreach (var childFolder in childFolders)
                        {
                            //remove duplicacy: a folder whose parent is selected is listed with it
                            if (selectedDirectories.All(x => x.Item1 != childFolder.Item4))
                            {
                                selectedDirectories.Add(childFolder);
                            }
                        }
                    }
                }
            }
            return selectedDirectories;
        }

        public void loadGDFIless()
        {
            // Close stays disabled from this point. Nothing here re-enables it after the load, so
            // the host has to take over when RegisterAction or CancelAction is raised.
            btnGDriveClose.IsEnabled = false;
            tvGFolders.Visibility = Visibility.Hidden;
            lblwait.Visibility = Visibility.Visible;

            // A new worker is created for each call; DoWork reads the tree and sets
            // selectedFolders, and RunWorkerCompleted restores the view on the UI thread.
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += loadGDFIlesWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += loadGDFIlesWorker_RunWorkerCompleted;
            backgroundWorker.RunWorkerAsync();
        }

        private void loadGDFIlesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            GoogleDriveFolder root = lstGoogleDriveFolders.FirstOrDefault();
            try
            {
                // The prompt appears only when My Drive is explicitly false and none of its direct
                // children is true; a null root skips this check, and checked folders deeper down
                // are not counted here.
                if (root.IsChecked.HasValue)
                {
                    if (!root.IsChecked.Value)
                    {
                        if (root.Children.Where(c => c.IsChecked == true).Count() == 0)
                        {
                            CustomMessageBox.Show("Please select a folder from Google Drive.", "Application Info", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            // Returning here leaves selectedFolders as it was before this run.
                            return;
                        }
                    }
                }

                List<Google.Apis.Drive.v2.Data.File> rootFiles = new List<Google.Apis.Drive.v2.Data.File>();

                GoogleDriveManagerResponse rootFilesResponse = null;

                // The same node as root; it is stored in the field so the selection
                // walk starts from "My Drive".
                parent = lstGoogleDriveFolders.FirstOrDefault();

                //if the root folder is selected, load the files under it
                if (parent.IsChecked.HasValue)
                {
                    if (parent.IsChecked.Value)
                    {
                        rootFilesResponse = GoogleDriveManager.ListRootFiles();
                        if (rootFilesResponse.Success && rootFilesResponse.Data != null)
                        {
                            rootFiles.AddRange((List<Google.Apis.Drive.v2.Data.File>)rootFilesResponse.Data);
                        }
                    }
                }
                // Paths start at "\Root", so a folder checked directly under My Drive gets
                // "\Root\Name".
                selectedFolders = GetSelectedFolders(parent, "\\Root");
            }
            catch (Exception)
            {
                // Handed to RunWorkerCompleted as its Error.
                throw;
            }
        }

        private void loadGDFIlesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The tree is shown again whatever the outcome, undoing the hiding done before the
            // worker started.
            lblwait.Visibility = Visibility.Hidden;
            tvGFolders.Visibility = Visibility.Visible;
            // A failed load is shown and closes the dialogue; the host gets no RegisterAction.
            if (e.Error != null)
            {
                CustomMessageBox.Show(e.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                this.RaiseEvent(new RoutedEventArgs(GoogleDriveFolderBrowsDialogue.CancelActionEvent));
                return;
            }
            // On success RegisterAction bubbles up; selectedFolders and the two flags are public
            // fields a handler can read at this point.
            RoutedEventArgs registerActionRoutedEventArgs = new RoutedEventArgs(GoogleDriveFolderBrowsDialogue.RegisterActionEvent);
            this.RaiseEvent(registerActionRoutedEventArgs);
            
        }

        /// <summary>
        /// Shows the wait label and hides the tree before the worker starts; loadGDFIless repeats
        /// these two steps itself.
        /// </summary>
        private void btnAddGDFpath_Click(object sender, RoutedEventArgs e)
        {
            lblwait.Visibility = Visibility.Visible;
            tvGFolders.Visibility = Visibility.Hidden;
            loadGDFIless();
        }

        private void chkLoadAllFiles_Checked(object sender, RoutedEventArgs e)
        {
            // Checking this box clears the other one, and that box's Unchecked handler resets its
            // own flag, so the two flags are not left true together.
            loadParentFIles = true;
            chkLoadOnlyRootFiles.IsChecked = false;

        }

        private void chkLoadAllFiles_Unchecked(object sender, RoutedEventArgs e)
        {
            loadParentFIles = false;
        }

        private void chkLoadOnlyRootFiles_Checked(object sender, RoutedEventArgs e)
        {
            loadOnlyParentFIles = true;
            // Mirrors chkLoadAllFiles_Checked: setting the other box false keeps only this option
            // active.
            chkLoadAllFiles.IsChecked = false;
        }

        private void chkLoadOnlyRootFiles_Unchecked(object sender, RoutedEventArgs e)
        {
            loadOnlyParentFIles = false;

        }
    }
}
