/*
 * Handles the main action button: it checks registration, asks for confirmation, then reads the
 * selected task (taskOperate), media kind (txtAddFiles) and FileOperationMode to pick one branch
 * that validates its inputs. Each branch except Organize hands Main_Worker a four-string array in
 * the order destination path, move pattern, task action, media kind. Organize skips the worker and
 * calls OrganizeFiles. Unregistered sessions get a trial popup instead, whose two buttons either
 * close it or close it and open registration. GetSafeFilename is a standalone helper that replaces
 * invalid file-name characters.
 */
using CustomEnumerator;
using MiriNo.Common;
using MiriNo.Helper;
using MiriNo.Model;
using MiriNo.UserControls;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Private Methods
        /// <summary>
        /// Runs for every click. When the confirmation is answered with anything but Yes, or no
        /// branch matches the current combination of task, media and mode, it returns without
        /// showing a message.
        /// </summary>
        private void btnMainOperation(object sender, RoutedEventArgs e)
        {
            // Clearing happens before the registration check, so the preview is emptied even when
            // the trial popup is shown or validation stops the operation.
            ClearPreview();

            // Passing either registration check is enough to reach the operation.
            if (AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered())
            {
                if (CustomMessageBox.Show(this, "Do you want to start this operation?", "Easy File Renamer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // Branches are tested top to bottom and the first match wins. Mp3 rename is
                    // tested before the general "Add Files" rename, and Google Drive mode picks
                    // the GDFiles list instead of items.
                    if ((string)taskOperate.Content == "Rename" && txtAddFiles.Text == "Mp3 Files")
                    {
                        // Both conditions guard the run: an empty mp3Items list or an unbound
                        // listMp3Files shows the same message and stops.
                        if (mp3Items.Count == 0 || listMp3Files.ItemsSource == null)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        var taskAction = (string)taskOperate.Content;

                        var addMedia = txtAddFiles.Text;

                        var movePattern = cmboxMovepattern.Text;

                        // Renames have no destination, so slot 0 is empty, for example { "",
                        // "<pattern>", "Rename", "Mp3 Files" }.
                        var workerArgs = new[] { "", movePattern, taskAction, addMedia };

                        // If the worker is already running, the click does nothing more: no popup
                        // and no message. The progress popup is only shown when a new run actually
                        // starts.
                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Rename" && txtAddFiles.Text == "Add Files" && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        // Local file renames count items but check the binding of the shared
                        // ListViewFiles.
                        if (items.Count == 0 || ListViewFiles.ItemsSource == null)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        var taskAction = (string)taskOperate.Content;

                        var addMedia = txtAddFiles.Text;

                        var movePattern = cmboxMovepattern.Text;

                        var workerArgs = new[] { "", movePattern, taskAction, addMedia };

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Rename" && txtAddFiles.Text == "Add Folders")
                    {
                        // Folder renames count folders, yet the binding check is still on
                        // ListViewFiles, the same list view used for files.
                        if (folders.Count == 0 || ListViewFiles.ItemsSource == null)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        var taskAction = (string)taskOperate.Content;

                        var addMedia = txtAddFiles.Text;

                        var movePattern = cmboxMovepattern.Text;

                        var workerArgs = new[] { "", movePattern, taskAction, addMedia };

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Move" && txtAddFiles.Text == "Add Folders")
                    {
                        // Folder moves read their destination from outputDirectoryFoldersText, not
                        // outputDirectoryText, which the file branches use.
                        var taskAction = (string)taskOperate.Content;

                        var filepath = outputDirectoryFoldersText.Text;

                        var movePattern = cmboxMovepattern.Text;

                        var addMedia = txtAddFiles.Text;

                        // The argument array is built before validation here, so it is discarded
                        // when either check below fails.
                        var workerArgs = new[] { filepath, movePattern, taskAction, addMedia };

                        if (folders.Count == 0)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            // Only this branch sets tabmp3.IsEnabled back to true when its list is
                            // empty. Every other early return leaves the tab as it is.
                            tabmp3.IsEnabled = true;
                            return;
                        }

                        // Trim makes a whitespace-only path count as empty, so "   " shows the
                        // destination message.
                        if (filepath.Trim() == string.Empty)
                        {
                            CustomMessageBox.Show(this, "You’ve not added a Destination File Path. ", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Move" &&
                        (txtAddFiles.Text == "Add Files" || txtAddFiles.Text == "Mp3 Files"))
                    {
                        // This branch covers both Add Files and Mp3 Files and has no
                        // FileOperationMode test, so it also runs in Google Drive mode.
                        var taskAction = (string)taskOperate.Content;

                        var filepath = outputDirectoryText.Text;

                        var movePattern = cmboxMovepattern.Text;

                        var addMedia = txtAddFiles.Text;

                        var workerArgs = new[] { filepath, movePattern, taskAction, addMedia };


                        // The list counted follows the media kind: mp3Items for Mp3 Files and
                        // items otherwise. The Mp3 case shows its own message text.
                        if (txtAddFiles.Text == "Mp3 Files")
                        {
                            if (mp3Items.Count == 0)
                            {
                                CustomMessageBox.Show(this, "“Add Mp3 files for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }
                        }
                        else
                        {
                            if (items.Count == 0)
                            {
                                CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                                return;
                            }
                        }
                        // The destination is checked after the list count, so when both are
                        // missing the user sees the empty-list message first.
                        if (filepath.Trim() == string.Empty)
                        {
                            CustomMessageBox.Show(this, "You’ve not added a Destination File Path. ", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Copy" && txtAddFiles.Text == "Add Folders")
                    {
                        // Same flow as the folder Move branch, with "Copy" carried in slot 2 of
                        // the array.
                        var taskAction = (string)taskOperate.Content;

                        var filepath = outputDirectoryFoldersText.Text;

                        var movePattern = cmboxMovepattern.Text;

                        var addMedia = txtAddFiles.Text;

                        var workerArgs = new[] { filepath, movePattern, taskAction, addMedia };

                        if (folders.Count == 0)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        if (filepath.Trim() == string.Empty)
                        {
                            CustomMessageBox.Show(this, "You’ve not added a Destination File Path. ", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Copy" && txtAddFiles.Text == "Add Files" && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        // Unlike the Move branches, the count is checked before the argument array
                        // is built.
                        if (items.Count == 0)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        var taskAction = (string)taskOperate.Content;

                        var filepath = outputDirectoryText.Text;

                        var movePattern = cmboxMovepattern.Text;

                        var addMedia = txtAddFiles.Text;

                        var workerArgs = new[] { filepath, movePattern, taskAction, addMedia };

                        // With no Google Drive test on the Mp3 side, Copy with Mp3 Files matches
                        // none of these branches and ends silently after confirmation.
                        if (filepath.Trim() == string.Empty)
                        {
                            CustomMessageBox.Show(this, "You’ve not added a Destination File Path. ", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Rename" && txtAddFiles.Text == "Add Files" && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                    {
                        // Google Drive renames run on GDFiles, but the binding check still uses
                        // ListViewFiles.
                        if (GDFiles.Count == 0 || ListViewFiles.ItemsSource == null)
                        {
                            CustomMessageBox.Show(this, "“Add files or folders for software operation”", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                        var taskAction = (string)taskOperate.Content;

                        var addMedia = txtAddFiles.Text;

                        var movePattern = cmboxMovepattern.Text;

                        // The array has the same shape as a local rename and carries no mode slot.
                        // The worker cannot tell Google Drive from local files by these arguments
                        // alone.
                        var workerArgs = new[] { "", movePattern, taskAction, addMedia };

                        if (!Main_Worker.IsBusy)
                        {
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            Main_Worker.RunWorkerAsync(workerArgs);
                        }
                    }
                    else if ((string)taskOperate.Content == "Organize" && FileOperationMode == (int)FileMode.ORGANIZE)
                    {
                        // This branch ignores txtAddFiles. The destination is validated before the
                        // source list, and a whitespace-only destination counts as empty.
                        if (destinatonPath.Text.Trim() == string.Empty)
                        {
                            CustomMessageBox.Show(this, "You’ve not added a Destination File Path. ", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        else if (lstBoxAddPath.Items.Count == 0)
                        {
                            CustomMessageBox.Show(this, "Please add drive/folder to organize files. ", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        else
                        {
                            // Organize bypasses Main_Worker and its IsBusy guard. The progress
                            // popup is shown, then OrganizeFiles is called directly from this
                            // handler.
                            popUpManager.ShowPopUpWithContent(progressPopup);
                            OrganizeFiles();
                        }
                    }
                }
            }
            else
            {
                // A new TrialLimitation is created on each unregistered click, and the two
                // handlers are attached to that instance only.
                TrialLimitation trial = new TrialLimitation();
                trial.CancelActionEventHandler += new RoutedEventHandler(trial_CancelActionEventHandler);
                trial.RegisterActionEventHandler += new RoutedEventHandler(trialScreen_RegisterActionEventHandler);
                popUpManager.ShowPopUpWithContent(trial);
            }
        }

        /// <summary>
        /// The trial popup is hidden before RegistrationScreen is called, so the two screens are
        /// never shown at the same time through popUpManager.
        /// </summary>
        private void trialScreen_RegisterActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
            RegistrationScreen();
        }

        /// <summary>
        /// Cancel only hides the trial popup. The requested operation is not started.
        /// </summary>
        private void trial_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
        }

        #endregion Private Methods

        /// <summary>
        /// Splitting on every invalid character and joining with "_" turns each one into a single
        /// underscore, so "a:b?c" becomes "a_b_c" and "a&lt;&gt;b" becomes "a__b". Valid names come
        /// back unchanged, and a null filename throws when Split is called.
        /// </summary>
        public string GetSafeFilename(string filename)
        {
            return String.Join("_", filename.Split(System.IO.Path.GetInvalidFileNameChars()));
        }
    }
}
