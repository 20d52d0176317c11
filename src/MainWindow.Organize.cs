/*
 * Copies or moves the files from a list of source folders into date-named folders under a
 * destination folder. The date comes from the modified time, the photo metadata or the creation
 * time. OrganizeFiles reads its settings on the UI thread, and then a BackgroundWorker gathers the
 * files with CollectOrganizeFiles, filters them through OrganizeGroup, dates each one with
 * GetOrganizeDate and reports progress to the shared Main_Worker_ProgressChanged. The radio and
 * combo handlers set fileOperation, organizeAs and dateFormat, which the next call reads, and
 * btnPathChange_Click fills the destination box.
 */
using MiriNo.Common;
using MiriNo.Model;
using MiriNo.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace MiriNo
{
    public partial class MainWindow : Window
    {
        #region Organize

        /// <summary>
        /// Copies or moves the files of every folder in lstBoxAddPath that fit organizeFiles into
        /// date folders under destinatonPath, on a worker thread, with progress in progressPopup. A clash gets
        /// a numbered name. Ends with the run's summary in SuccessResult.
        /// </summary>
        private void OrganizeFiles()
        {
            // Everything the worker needs is read here, on the UI thread.
            List<string> sources = lstBoxAddPath.Items.Cast<ListBoxItem>().Select(i => i.Content.ToString()).ToList();
            string destination = destinatonPath.Text.Trim();
            // The fields are copied into locals, so a combo or radio change made while the worker
            // runs cannot alter a run that has already started.
            Common.OrganizeFiles filter = this.organizeFiles;
            OrganizeBy by = this.organizeBy;
            OrganizeAs depth = this.organizeAs;
            DateFormat format = this.dateFormat;
            string operations = this.fileOperation == FileOperation.move ? "Move" : "Copy";
            // This text is only written to the log and the summary; the actual handling of a name
            // clash comes from NextAvailableFilename below.
            string nameCollisionRule = newCopy.Content.ToString();
            // The SearchOption setting decides whether CollectOrganizeFiles also goes down into
            // sub folders.
            bool subFolders = MiriNo.AppSetting.Settings1.Default.SearchOption;

            BackgroundWorker organizeWorker = new BackgroundWorker();
            organizeWorker.WorkerReportsProgress = true;
            // Each progress report carries the file, the total, the zero-based index and the
            // running count of missing plus failed files, in that order.
            organizeWorker.ProgressChanged += Main_Worker_ProgressChanged;
            organizeWorker.DoWork += (s, e) =>
            {
                Helper.LogHelper logHelper = new Helper.LogHelper();
                // rowIndex moves on only when a log row is written, while j counts every file.
                int rowIndex = 0, filesDone = 0, filesNotExist = 0, filesFailed = 0;
                List<string> files = new List<string>();
                foreach (string source in sources)
                {
                    CollectOrganizeFiles(source, subFolders, files);
                }
                // A filter of All keeps every file; any other filter, Music for example, keeps a
                // file only when Files.GetFileType of its extension equals the FileGroup that
                // OrganizeGroup maps it to.
                files = files.Where(f => filter == Common.OrganizeFiles.All || OrganizeGroup(filter) == Files.GetFileType(Path.GetExtension(f))).ToList();
                // The worker thread cannot touch progressPopup directly, so the maximum is set
                // through the Dispatcher.
                Dispatcher.BeginInvoke((Action)(() => progressPopup.maximum = files.Count));

                for (int j = 0; j < files.Count; j++)
                {
                    string file = files[j];
                    organizeWorker.ReportProgress(j, new string[] { file, files.Count.ToString(), j.ToString(), (filesNotExist + filesFailed).ToString() });
                    string target = "";
                    // The status starts as the operation name and is replaced by the error message
                    // or "File not found" when the file is not handled.
                    string status = operations;
                    // A file can vanish between being collected and being processed, for instance
                    // when an earlier move in the same run takes it.
                    if (File.Exists(file))
                    {
                        try
                        {
                            DateTime date = GetOrganizeDate(file, by);
                            string year = date.ToString("yyyy");
                            string month = depth != OrganizeAs.Y ? date.ToString("MM") : null;
                            string day = depth == OrganizeAs.YMD ? date.ToString("dd") : null;
                            // The date format orders the folder levels; organizeAs leaves out day or month.
                            string[] levels = format == DateFormat.MDY ? new[] { month, day, year } : format == DateFormat.DMY ? new[] { day, month, year } : new[] { year, month, day };
                            // The null levels left out by depth are filtered out, so depth Y gives
                            // just destination\yyyy.
                            string folder = Path.Combine(new[] { destination }.Concat(levels.Where(l => l != null)).ToArray());
                            Directory.CreateDirectory(folder);
                            // File.Move and File.Copy without overwrite both throw when the target
                            // already exists, and that throw lands in the catch as a failure.
                            target = NextAvailableFilename(Path.Combine(folder, Path.GetFileName(file)));
                            if (operations == "Move")
                                File.Move(file, target);
                            else
                                File.Copy(file, target);
                            // Copies and moves are counted alike, and the summary reports this
                            // count as filesMoved.
                            filesDone++;
                        }
                        catch (Exception ex)
                        {
                            status = ex.Message;
                            // Every caught failure is counted here, and the summary shows this
                            // count as filesInUse whatever the cause was.
                            filesFailed++;
                        }
                    }
                    else
                    {
                        status = "File not found";
                        filesNotExist++;
                    }
                    // History is checked and saved after each file, so the log grows as the run
                    // goes on.
                    if (Common.Functions.KeepHistory())
                    {
                        logHelper.formateLog(rowIndex, Path.GetFileName(file), file, target, status, operations, nameCollisionRule, "Add Folders", j + 1, filesFailed, filesNotExist);
                        logHelper.SaveLog();
                        rowIndex++;
                    }
                }

                FIleoperarionResults summary = new FIleoperarionResults();
                summary.operationOn = "Add Folders";
                summary.outPutFolder = destination;
                summary.operations = operations;
                summary.nameCollisionRule = nameCollisionRule;
                summary.filesMoved = filesDone.ToString();
                summary.totalNoOfFiles = files.Count.ToString();
                // Both totals hold the filtered count, since this run has no check boxes.
                summary.totalNoOfCheckedFIles = files.Count.ToString();
                summary.filesNotExist = filesNotExist.ToString();
                summary.filesInUse = filesFailed.ToString();
                e.Result = new ObservableCollection<FIleoperarionResults> { summary };
            };
            organizeWorker.RunWorkerCompleted += (s, e) =>
            {
                // The progress popup is hidden before either the error or the summary is shown.
                popUpManager.HidePopUp();
                // Error is set only by exceptions thrown outside the per-file try, such as those
                // from filtering or logging.
                if (e.Error != null)
                {
                    CustomMessageBox.Show(this, e.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                // The rules collection is empty because organizing applies no rename rules.
                SuccessResult result = new SuccessResult((ObservableCollection<FIleoperarionResults>)e.Result, new ObservableCollection<Rules>());
                // "Keep the list" keeps the source folders; otherwise they are cleared.
                result.RegisterActionEventHandler += (o, a) => popUpManager.HidePopUp();
                result.CancelActionEventHandler += (o, a) =>
                {
                    popUpManager.HidePopUp();
                    lstBoxAddPath.Items.Clear();
                };
                popUpManager.ShowPopUpWithContent(result);
            };
            // Each call builds its own worker and starts it at once.
            organizeWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Adds the files of a folder (and of its sub folders when asked) to found, passing over
        /// folders that cannot be read.
        /// </summary>
        private static void CollectOrganizeFiles(string folder, bool subFolders, List<string> found)
        {
            // The catch covers one folder at a time, so an unreadable sub folder is skipped while
            // its siblings are still searched, and files already added are kept.
            try
            {
                found.AddRange(Directory.GetFiles(folder));
                if (subFolders)
                {
                    foreach (string sub in Directory.GetDirectories(folder))
                    {
                        CollectOrganizeFiles(sub, subFolders, found);
                    }
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (IOException) { }
        }

        private static FileGroup OrganizeGroup(Common.OrganizeFiles filter)
        {
            switch (filter)
            {
                case Common.OrganizeFiles.Images: return FileGroup.IMAGES;
                case Common.OrganizeFiles.Documents: return FileGroup.DOC;
                case Common.OrganizeFiles.Archive: return FileGroup.ARCHIEVE;
                case Common.OrganizeFiles.Music: return FileGroup.MUSIC;
                case Common.OrganizeFiles.Video: return FileGroup.VIDEO;
                // None and any value not listed map to OTHER.
                default: return FileGroup.OTHER;
            }
        }

        /// <summary>
        /// The date organizeBy names. A photo without a date taken in its metadata, or a file that
        /// is no photo, falls back to its created date.
        /// </summary>
        private static DateTime GetOrganizeDate(string file, OrganizeBy by)
        {
            if (by == OrganizeBy.DateModified)
            {
                return File.GetLastWriteTime(file);
            }
            if (by == OrganizeBy.dateTaken)
            {
                try
                {
                    // Any exception from reading the metadata, such as an unsupported format, is
                    // swallowed and the code falls through to the creation time.
                    using (TagLib.File tagFile = TagLib.File.Create(file))
                    {
                        TagLib.Image.File image = tagFile as TagLib.Image.File;
                        if (image != null && image.ImageTag != null && image.ImageTag.DateTime.HasValue)
                        {
                            return image.ImageTag.DateTime.Value;
                        }
                    }
                }
                catch (Exception) { }
            }
            // This is also the date used for the created-date choice.
            return File.GetCreationTime(file);
        }

        private void copyAll_Checked(object sender, RoutedEventArgs e)
        {
            fileOperation = FileOperation.copy;
        }

        private void moveAll_Checked(object sender, RoutedEventArgs e)
        {
            fileOperation = FileOperation.move;
        }

        private void cmbxOrganizeAs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When nothing is selected the null dereference is caught, and organizeAs keeps
                // its value.
                String itemName = ((sender as ComboBox).SelectedItem as ComboBoxItem).Name;
                // An item name that matches none of the three leaves the field unchanged.
                if (itemName == "ymd")
                {
                    organizeAs = OrganizeAs.YMD;
                }
                if (itemName == "ym")
                {
                    organizeAs = OrganizeAs.YM;
                }
                if (itemName == "y")
                {
                    organizeAs = OrganizeAs.Y;
                }
            }
            catch (Exception)
            { }
        }

        private void cmbxDateFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // As with organizeAs, a missing selection or an unknown name leaves dateFormat as
                // it was.
                String itemName = ((sender as ComboBox).SelectedItem as ComboBoxItem).Name;
                if (itemName == "yemoda")
                {
                    dateFormat = DateFormat.YMD;
                }
                if (itemName == "modaye")
                {
                    dateFormat = DateFormat.MDY;
                }
                if (itemName == "danoye")
                {
                    dateFormat = DateFormat.DMY;
                }
            }
            catch (Exception)
            { }
        }

        private void btnPathChange_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            // The WPF window handle is wrapped in OldWindow so that the WinForms dialog is owned
            // by this window.
            System.Windows.Forms.IWin32Window win = new OldWindow(((HwndSource)PresentationSource.FromVisual(this)).Handle);
            // Cancelling leaves the destination text as it was.
            if (folderDialog.ShowDialog(win) == System.Windows.Forms.DialogResult.OK)
            {
                destinatonPath.Text = folderDialog.SelectedPath;
            }
        }

        #endregion Organize
    }
}
