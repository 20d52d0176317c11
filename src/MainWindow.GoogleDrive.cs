using MiriNo.Core;
using MiriNo.Model;
using MiriNo.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace MiriNo
{
    public partial class MainWindow : Window
    {
        #region Google Drive

        /// <summary>
        /// Opens the Google Drive folder dialogue in the popup; its Add loads the chosen files into GDFiles.
        /// </summary>
        public void OpenGoogleDriveDialogue()
        {
            GoogleDriveFolderBrowsDialogue googleDriveDialogue = new GoogleDriveFolderBrowsDialogue();
            googleDriveDialogue.CancelActionEventHandler += new RoutedEventHandler(GoogleDriveDialogue_CancelActionEventHandler);
            googleDriveDialogue.RegisterActionEventHandler += new RoutedEventHandler(GoogleDriveDialogue_RegisterActionEventHandler);
            popUpManager.ShowPopUpWithContent(googleDriveDialogue);
        }

        private void GoogleDriveDialogue_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            this.popUpManager.HidePopUp();
        }

        /// <summary>
        /// Lists the files of the chosen folders (and of the drive root when "Load all files" or "Load only
        /// root files" is checked or My Drive itself is checked; "Load only root files" skips the folders) on
        /// a worker thread, then shows them in ListViewFiles as GDFiles rows whose id is the Drive id.
        /// </summary>
        private void GoogleDriveDialogue_RegisterActionEventHandler(object sender, RoutedEventArgs e)
        {
            GoogleDriveFolderBrowsDialogue googleDriveDialogue = (GoogleDriveFolderBrowsDialogue)sender;
            bool rootFiles = googleDriveDialogue.loadParentFIles || googleDriveDialogue.loadOnlyParentFIles || googleDriveDialogue.lstGoogleDriveFolders.First().IsChecked == true;
            List<Tuple<string, string, string, string>> chosenFolders = googleDriveDialogue.loadOnlyParentFIles || googleDriveDialogue.selectedFolders == null ? new List<Tuple<string, string, string, string>>() : googleDriveDialogue.selectedFolders;
            this.popUpManager.HidePopUp();
            // With no folder and no root files chosen, the list stays as it was.
            if (!rootFiles && chosenFolders.Count == 0)
                return;

            List<Google.Apis.Drive.v2.Data.File> driveFiles = new List<Google.Apis.Drive.v2.Data.File>();
            string message = null;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, d) =>
            {
                List<GoogleDriveManagerResponse> responses = new List<GoogleDriveManagerResponse>();
                if (rootFiles)
                    responses.Add(GoogleDriveManager.ListRootFiles());
                foreach (var folder in chosenFolders)
                    responses.Add(GoogleDriveManager.ListFiles(folder.Item1, folder.Item3, false, 0));
                foreach (GoogleDriveManagerResponse response in responses)
                {
                    if (response.Data != null)
                        driveFiles.AddRange((List<Google.Apis.Drive.v2.Data.File>)response.Data);
                    if (!response.Success && message == null)
                        message = response.Message;
                }
            };
            worker.RunWorkerCompleted += (s, c) =>
            {
                if (c.Error != null || message != null)
                    CustomMessageBox.Show(this, "Google Drive files could not be loaded: " + (c.Error != null ? c.Error.Message : message), "MiriNo", MessageBoxButton.OK, MessageBoxImage.Hand);

                GDFiles.Clear();
                foreach (Google.Apis.Drive.v2.Data.File file in driveFiles.GroupBy(f => f.Id).Select(g => g.First()))
                {
                    GDFiles.Add(new Files
                    {
                        id = file.Id,
                        fileName = file.Title,
                        fileNewName = file.Title,
                        path = file.Description + "\\" + file.Title,
                        ext = Path.GetExtension(file.Title),
                        size = file.FileSize ?? 0,
                        createdDate = file.CreatedDate ?? DateTime.MinValue,
                        modefiedDate = file.ModifiedDate ?? DateTime.MinValue,
                        Checked = true
                    });
                }
                ListViewFiles.ItemsSource = GDFiles;
                refreshNames();
                ShowListCount();
            };
            worker.RunWorkerAsync();
        }

        private void btnSignOut_Click(object sender, RoutedEventArgs e)
        {
            GoogleDriveManager.ClearAll();
            CleanCurrentUserUI();
        }

        #endregion
    }
}
