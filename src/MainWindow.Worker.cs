/*
 * Carries out one batch file job on a worker thread: renaming, moving or copying the checked rows
 * of the window's file, folder or mp3 lists, or renaming Google Drive rows through
 * Core.GoogleDriveManager. Four strings in the worker argument pick the branch, and at most one
 * branch runs per call. Each branch walks its list in order, checks for cancellation, reports
 * progress, and then updates the row's status fields in place. Counters declared at the top are
 * shared by every branch and end up in a single FIleoperarionResults record placed in e.Result. A
 * cancel request, or a folder move across drive roots, sets e.Cancel and returns before that
 * record is built.
 */
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
namespace MiriNo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Built as a BackgroundWorker DoWork handler: input arrives in e.Argument, progress leaves
        /// through Main_Worker.ReportProgress, and the outcome goes back in e.Result or as
        /// e.Cancel. The row objects (songs and Model.Files) are written from this thread. The
        /// progress popup and the message box are reached only through Dispatcher.BeginInvoke. An
        /// exception that escapes this method, such as one from a malformed argument or from the
        /// Google Drive call, ends the job, and BackgroundWorker hands it to the completion handler
        /// as its Error.
        /// </summary>
        private void Main_Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // mp3Items is pointed at allMp3Items before the counts are taken, so totalMp3Selected
            // below counts allMp3Items as it stands now, checked rows and unchecked rows alike.
            // The mp3 loops themselves walk listMp3Files.Items.
            mp3Items = allMp3Items;
            // One LogHelper serves the whole run. Each history row is built with formateLog and
            // written with SaveLog straight after, so rows are saved one at a time rather than in
            // a batch at the end.
            Helper.LogHelper logHelper = new Helper.LogHelper();
            // Receives exactly one FIleoperarionResults entry after the loops and then becomes
            // e.Result; a cancelled run returns before adding to it.
            ObservableCollection<Model.FIleoperarionResults> resultsList = new ObservableCollection<Model.FIleoperarionResults>();
            // Numbers history rows only. It rises after each SaveLog, so unchecked rows leave gaps
            // in j but none in rowIndex. With rows 0 to 4 and only rows 1 and 3 checked, the log
            // gets rowIndex 0 and 1.
            int rowIndex = 0;
            // The four totals are list sizes captured once before any loop, and they count
            // unchecked rows too. With ten files listed and four checked, totalSelectedItems is 10
            // while _checkedFilesCount climbs to 4. The total for the current source is also used
            // for the progress maximum and for totalNoOfFiles in the summary.
            int totalSelectedItems = items.Count;
            int totalGDSelectedFiles = GDFiles.Count;
            int totalSelectedFolders = folders.Count;
            int totalMp3Selected = mp3Items.Count;
            // Rises only for a missing source in the file move and file copy branches, and is
            // reported at the end as filesNotExist.
            int _notRenamedFiles = 0;
            // Rises in every catch block, for a missing source in the rename branches and in
            // folder move, and for a failed Google Drive rename; it is reported as filesInUse.
            // Progress shows the sum of this counter and _notRenamedFiles as the error count.
            int _nonexistingFiles = 0;
            // Counts the checked rows visited so far, missing and failed ones included, and
            // becomes totalNoOfCheckedFIles.
            int _checkedFilesCount = 0;
            // Feeds filesMoved in the summary. Branches differ in when they raise it. The file
            // move and copy branches count even a row whose source is already the target, and the
            // folder move and folder copy branches never raise it. The rename branches skip it for
            // an unchanged name and wherever the work is handed to Common.Functions.MoveFile.
            int _filesRenamed = 0;

            // The worker must be started with a string[] of at least four items. Any other
            // argument makes the as-cast yield null, and the next line then throws
            // NullReferenceException before any row is touched; a shorter array throws
            // IndexOutOfRangeException.
            string[] workerArgs = e.Argument as string[];
            // The positions are fixed: [0] is the output folder used by move and copy, and [1] is
            // the name-clash rule, where only the exact text "Replace" is told apart from other
            // values. [2] is the operation, matched against "Rename", "Move" and "Copy", and [3]
            // is the source, matched against "Add Files", "Add Folders" and "Mp3 Files". Every
            // match is exact and case-sensitive, so "rename" selects no branch and the run ends
            // with a summary that counts nothing processed.
            string outPutFolder = workerArgs[0];
            string nameCollisionRule = workerArgs[1];
            string operations = workerArgs[2];
            string sourceKind = workerArgs[3];
            // Declared outside the loops; a row whose source is missing clears it, so its history
            // row carries no earlier row's target.
            string newFilename = "";
            // Filled in only after the loops have finished; a cancelled run returns before it is
            // touched.
            Model.FIleoperarionResults fIleoperarionResults = new Model.FIleoperarionResults();
            // progressPopup belongs to the UI thread, so its maximum is set through the Dispatcher.
            // BeginInvoke does not wait, so the first ReportProgress calls may run before the
            // maximum is set.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                // FileMode here cannot be System.IO.FileMode, which has no GOOGLE_DRIVE member, so
                // the name resolves to a type nearer in scope than the using directives. The
                // maximum follows the same choice of total that totalNoOfFiles makes at the end:
                // Google Drive files, listed files, mp3 files, or, for any other source text,
                // folders.
                if (sourceKind == "Add Files" && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                    progressPopup.maximum = totalGDSelectedFiles;
                else if (sourceKind == "Add Files" && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    progressPopup.maximum = totalSelectedItems;
                else if (sourceKind == "Mp3 Files")
                    progressPopup.maximum = totalMp3Selected;
                else
                    progressPopup.maximum = totalSelectedFolders;
            }));



            // File rename in Google Drive mode renames the Google Drive rows (GDFiles) in the else below.
            if (!((sourceKind == "Add Files") && (operations == "Rename") && (FileOperationMode == (int)FileMode.GOOGLE_DRIVE)))
            {
                // Rename Files from mp3 Tags
                if (sourceKind == "Mp3 Files" && operations == "Rename" && selectedItemSource == default(itemSourceSelection))
                {
                    // Taken when selectedItemSource still holds default(itemSourceSelection). The
                    // filtered variant below differs in its guard. When selectedItemSource holds
                    // any value besides the default and filterSongs, an mp3 rename runs neither
                    // branch and touches no song.
                    _id = 0;
                    // The guard checks mp3Items, that is allMp3Items, yet the loop below walks
                    // listMp3Files.Items, so it runs over whatever that control currently lists
                    // whenever allMp3Items is non-empty.
                    if (mp3Items.Count > 0)
                    {
                        int j = 0;
                        // j is the position in listMp3Files.Items and is advanced for checked and
                        // unchecked rows alike. It is handed to ReportProgress in the slot meant
                        // for a percentage, and BackgroundWorker passes it on unchanged. The value
                        // seen on the UI side is therefore a row index, measured against the list
                        // total in the state array.
                        foreach (Model.Mp3Files song in listMp3Files.Items)
                        {

                            // Checked before reporting, so once a cancel is requested the current
                            // row is neither reported nor processed, and rows already done keep
                            // their new names.
                            if (Main_Worker.CancellationPending) break;
                            // The state array is {path, list total, checked so far, errors so
                            // far}. It is built before the row is handled, so its counts exclude
                            // the current row. Reaching the fifth song of ten after three checked
                            // rows, one of them missing, sends {path, "10", "3", "1"}.
                            Main_Worker.ReportProgress(j, new string[] { song.path, totalMp3Selected.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                            if (song.Checked)
                            {
                                // IsProcessed 1 marks the row as in progress. The branches below
                                // set it back to 0 when they finish, and the failure paths do too.
                                song.IsProcessed = 1;
                                _checkedFilesCount++;
                                // File.Exists also answers false for a folder path or for a path
                                // the process may not inspect, so such rows take the "File not
                                // found" path instead of raising an exception.
                                if (System.IO.File.Exists(song.path))
                                {
                                    try
                                    {
                                        string sourceFilename = song.path;
                                        // In a normal C# string, "\\\\" is two backslashes.
                                        // Doubled separators collapse to one, so "C:\Music\\a.mp3"
                                        // becomes "C:\Music\a.mp3"; the first character is kept
                                        // out, so a share path "\\server\share" keeps its leading
                                        // pair. This keeps the equality tests below from treating
                                        // one path as two.
                                        if (sourceFilename.Contains("\\\\"))
                                        {
                                            sourceFilename = sourceFilename.Substring(0, 1) + sourceFilename.Substring(1).Replace(@"\\"
                                                                        , @"\");
                                        }
                                        // The new name comes from song.fileNewName after
                                        // GetSafeFilename and is placed after the source's own
                                        // folder. With a source of C:\Music\a.mp3 and a name that
                                        // GetSafeFilename leaves as b.mp3, the target is
                                        // C:\Music\b.mp3.
                                        newFilename = song.fileNewName;
                                        newFilename = GetSafeFilename(newFilename);

                                        // For a song in a drive root, GetDirectoryName returns a
                                        // path that already ends in a separator: C:\a.mp3 gives
                                        // C:\. Appending "\" then yields C:\\b.mp3, which the
                                        // collapse below turns back into C:\b.mp3.
                                        newFilename = System.IO.Path.GetDirectoryName(sourceFilename) + "\\" + newFilename;
                                        if (newFilename.Contains("\\\\"))
                                        {
                                            newFilename = newFilename.Substring(0, 1) + newFilename.Substring(1).Replace(@"\\"
                                                                   , @"\");
                                        }
                                        #region DO --
                                        // The rename runs under every name-clash rule, "Replace"
                                        // included, as the file rename does.
                                        {
                                            // Plain == is ordinal and case-sensitive. When the
                                            // name is unchanged nothing is moved, yet the tags are
                                            // still rewritten, and the row is marked done without
                                            // raising _filesRenamed. A change of letter case fails
                                            // this test and is handled two branches down.
                                            if (sourceFilename == newFilename)
                                            {
                                                try
                                                {
                                                    // Tag writing runs before the move in every branch,
                                                    // while song.path still names the file at its old
                                                    // place. Its exceptions are swallowed, so a tag
                                                    // failure neither stops the rename nor shows up in
                                                    // ErrorStatus.
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                song.ErrorStatus = "Rename";
                                                song.IsProcessed = 0;
                                                song.imgStatusOK = 1;
                                            }
                                            else if (File.Exists(newFilename) && (sourceFilename.ToLower() != newFilename.ToLower()))
                                            {
                                                song.IsProcessed = 1;
                                                // Another file already holds the target name, and
                                                // the two names differ by more than letter case. The
                                                // existing file is left alone. GetNextFileName
                                                // supplies the name actually used, and fileNewName
                                                // is overwritten with it so the row shows where the
                                                // song went. If File.Move still finds that name
                                                // taken, it throws IOException and the row lands in
                                                // the first catch.
                                                string RenameFileName = GetNextFileName(newFilename);
                                                song.ErrorStatus = "Rename";
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                System.IO.File.Move(sourceFilename, RenameFileName);
                                                song.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                song.IsProcessed = 0;
                                                song.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                            else if (File.Exists(newFilename) && sourceFilename.ToLower() == newFilename.ToLower())
                                            {
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                // Reached when the target exists only because the
                                                // file system matches names without regard to case,
                                                // as when a.mp3 is renamed to A.mp3 and File.Exists
                                                // finds the song itself. ToLower separates this from
                                                // a real clash, and the move is handed to
                                                // Common.Functions.MoveFile. Only a true result
                                                // marks the row done, and _filesRenamed is left as
                                                // it is.
                                                if (Common.Functions.MoveFile(sourceFilename, newFilename))
                                                {
                                                    song.ErrorStatus = "Rename";
                                                    song.fileNewName = System.IO.Path.GetFileName(newFilename);
                                                    song.IsProcessed = 0;
                                                    song.imgStatusOK = 1;
                                                }
                                            }
                                            else
                                            {
                                                song.IsProcessed = 1;
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                // The target is free, so File.Move renames directly.
                                                // File.Move does not overwrite, so a file created at
                                                // that name in the meantime makes it throw
                                                // IOException into the catches.
                                                System.IO.File.Move(sourceFilename, newFilename);
                                                song.fileNewName = System.IO.Path.GetFileName(newFilename);
                                                song.ErrorStatus = "Rename";
                                                song.IsProcessed = 0;
                                                _filesRenamed++;
                                                song.imgStatusOK = 1;
                                            }
                                        }
                                        #endregion

                                    }
                                    catch (IOException ex)
                                    {
                                        // Each catch records ex.Message as the row's status and
                                        // raises _nonexistingFiles, so a failure is counted with
                                        // the missing files and appears in the summary as
                                        // filesInUse. A target that already exists, or a file held
                                        // open by another process, typically ends up here as
                                        // IOException.
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        // ArgumentNullException has to come before
                                        // ArgumentException, from which it derives, or the
                                        // compiler rejects the later clause as unreachable. Both
                                        // clauses record the same status.
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        // The file and path APIs raise ArgumentException when a
                                        // path holds characters Windows paths do not allow, for
                                        // example a quote or a pipe left in the new name.
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (UnauthorizedAccessException ex)
                                    {
                                        // UnauthorizedAccessException covers denied access, such
                                        // as a folder the process may not write to or a read-only
                                        // file.
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        // NotSupportedException is raised for a colon inside a
                                        // path after the drive part, as in C:\Music\a:b.mp3.
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        // The final catch takes anything the earlier ones did not,
                                        // including exceptions from GetSafeFilename,
                                        // GetNextFileName or Common.Functions.MoveFile, so a
                                        // failure in one song does not end the run.
                                        _nonexistingFiles++;
                                        song.ErrorStatus = ex.Message;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                }
                                else
                                {
                                    // A song whose file is gone gets the same four status flags as
                                    // a failure, so the grid shows it as an error. It is counted
                                    // in _nonexistingFiles, not _notRenamedFiles.
                                    _nonexistingFiles++;
                                    newFilename = "";
                                    song.ErrorStatus = "File not found";
                                    song.imgStatusError = 1;
                                    song.IsProcessed = 0;
                                    song.imgStatusLoad = 0;
                                    song.imgStatusOK = 0;
                                }

                                // History is written only for checked rows, and only after the
                                // row's outcome is known, whether it succeeded, failed or was
                                // missing.
                                if (Common.Functions.KeepHistory())
                                {
                                    // This branch does not change song.filename or song.path, so
                                    // the history row keeps the old name and path. The target
                                    // logged is newFilename as built above, before any numbering,
                                    // while a numbered name sits only in song.fileNewName. The
                                    // count passed is _checkedFilesCount at this moment.
                                    logHelper.formateLog(rowIndex, song.filename, song.path, newFilename, song.ErrorStatus, operations, nameCollisionRule, sourceKind, _checkedFilesCount, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }
                            // j advances outside the Checked test, so it always matches the row's
                            // position in the list.
                            j++;
                        }
                    }
                }
                else if (sourceKind == "Mp3 Files" && operations == "Rename" && selectedItemSource == itemSourceSelection.filterSongs)
                {
                    _id = 0;
                    // This variant guards on filteredSongs but, like the branch above, walks
                    // listMp3Files.Items and reports totalMp3Selected, the size of allMp3Items, as
                    // the total. Apart from the guard, its per-song steps match the branch above.
                    if (filteredSongs.Count > 0)
                    {
                        int j = 0;
                        foreach (Model.Mp3Files song in listMp3Files.Items)
                        {

                            if (Main_Worker.CancellationPending) break;
                            Main_Worker.ReportProgress(j, new string[] { song.path, totalMp3Selected.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                            if (song.Checked)
                            {
                                song.IsProcessed = 1;
                                _checkedFilesCount++;
                                if (System.IO.File.Exists(song.path))
                                {
                                    try
                                    {
                                        string sourceFilename = song.path;
                                        if (sourceFilename.Contains("\\\\"))
                                        {
                                            sourceFilename = sourceFilename.Substring(0, 1) + sourceFilename.Substring(1).Replace(@"\\"
                                                                          , @"\");
                                        }
                                        newFilename = song.fileNewName;
                                        newFilename = GetSafeFilename(newFilename);

                                        newFilename = System.IO.Path.GetDirectoryName(sourceFilename) + "\\" + newFilename;
                                        if (newFilename.Contains("\\\\"))
                                        {
                                            newFilename = newFilename.Substring(0, 1) + newFilename.Substring(1).Replace(@"\\"
                                                                   , @"\");
                                        }
                                        #region DO --
                                        // The rename runs under every name-clash rule, "Replace"
                                        // included, as the file rename does.
                                        {
                                            if (sourceFilename == newFilename)
                                            {
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                song.ErrorStatus = "Rename";
                                                song.IsProcessed = 0;
                                                song.imgStatusOK = 1;
                                            }
                                            else if (File.Exists(newFilename) && (sourceFilename.ToLower() != newFilename.ToLower()))
                                            {
                                                song.IsProcessed = 1;
                                                string RenameFileName = GetNextFileName(newFilename);
                                                song.ErrorStatus = "Rename";
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                System.IO.File.Move(sourceFilename, RenameFileName);
                                                song.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                song.IsProcessed = 0;
                                                song.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                            else if (File.Exists(newFilename) && sourceFilename.ToLower() == newFilename.ToLower())
                                            {
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                // When MoveFile returns false, nothing here updates
                                                // the row, so it keeps IsProcessed 1 and whatever
                                                // ErrorStatus it already held, and the history row
                                                // records that status.
                                                if (Common.Functions.MoveFile(sourceFilename, newFilename))
                                                {
                                                    song.ErrorStatus = "Rename";
                                                    song.fileNewName = System.IO.Path.GetFileName(newFilename);
                                                    song.IsProcessed = 0;
                                                    song.imgStatusOK = 1;
                                                }
                                            }
                                            else
                                            {
                                                song.IsProcessed = 1;
                                                try
                                                {
                                                    udateTagsInRename(song);
                                                }
                                                catch (Exception) { }
                                                System.IO.File.Move(sourceFilename, newFilename);
                                                song.fileNewName = System.IO.Path.GetFileName(newFilename);
                                                song.ErrorStatus = "Rename";
                                                song.IsProcessed = 0;
                                                _filesRenamed++;
                                                song.imgStatusOK = 1;
                                            }
                                        }
                                        #endregion


                                    }
                                    catch (IOException ex)
                                    {
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (UnauthorizedAccessException ex)
                                    {
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        song.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        _nonexistingFiles++;
                                        song.ErrorStatus = ex.Message;
                                        song.imgStatusError = 1;
                                        song.IsProcessed = 0;
                                        song.imgStatusLoad = 0;
                                        song.imgStatusOK = 0;
                                    }
                                }
                                else
                                {
                                    _nonexistingFiles++;
                                    newFilename = "";
                                    song.ErrorStatus = "File not found";
                                    song.imgStatusError = 1;
                                    song.IsProcessed = 0;
                                    song.imgStatusLoad = 0;
                                    song.imgStatusOK = 0;
                                }

                                if (Common.Functions.KeepHistory())
                                {
                                    logHelper.formateLog(rowIndex, song.filename, song.path, newFilename, song.ErrorStatus, operations, nameCollisionRule, sourceKind, _checkedFilesCount, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }
                            j++;
                        }
                    }
                }
                // Rename Folders
                else if (sourceKind == "Add Folders" && operations == "Rename")
                {
                    // Folder rename walks folders, the same list whose size set the progress
                    // maximum, and starts only when that list has entries.
                    if (folders.Count > 0)
                    {
                        int j = 0;
                        foreach (Model.Files FileInformation in folders)
                        {
                            if (Main_Worker.CancellationPending) break;
                            Main_Worker.ReportProgress(j, new string[]
                            {
                                                FileInformation.path
                                                ,totalSelectedFolders.ToString()
                                                ,_checkedFilesCount.ToString()
                                                ,(_nonexistingFiles+_notRenamedFiles).ToString()
                            });

                            if (FileInformation.Checked)
                            {
                                // Unlike the file rename branch, a folder row is marked in
                                // progress before the Directory.Exists test, and the
                                // missing-folder path resets it.
                                FileInformation.IsProcessed = 1;
                                _checkedFilesCount += 1;
                                // Directory.Exists is false for a path that names a file, so such
                                // a row is reported as "Directory not found".
                                if (System.IO.Directory.Exists(FileInformation.path))
                                {
                                    try
                                    {
                                        string sourceFolder = FileInformation.path;
                                        if (sourceFolder.Contains("\\\\"))
                                        {
                                            sourceFolder = sourceFolder.Substring(0, 1) + sourceFolder.Substring(1).Replace(@"\\"
                                                                           , @"\");
                                        }
                                        // Folder names are not passed through GetSafeFilename, and
                                        // the new folder is placed beside the old one:
                                        // D:\Photos\Old with fileNewName New becomes
                                        // D:\Photos\New.
                                        newFilename = FileInformation.fileNewName;

                                        newFilename = System.IO.Path.GetDirectoryName(sourceFolder) + "\\" + newFilename;
                                        if (newFilename.Contains("\\\\"))
                                        {
                                            newFilename = newFilename.Substring(0, 1) + newFilename.Substring(1).Replace(@"\\"
                                                                   , @"\");
                                        }

                                        #region DO --

                                        // Under the "Replace" rule no existing folder is deleted
                                        // here; a clash still gets a numbered name from
                                        // GetNextFolderName. It differs from the other rule in two
                                        // ways: it leaves fileNewName untouched after numbering,
                                        // and it sends both a free target and a case-only change
                                        // to Common.Functions.MoveFile.
                                        if (nameCollisionRule == "Replace")
                                        {
                                            if (sourceFolder == newFilename)
                                            {
                                                FileInformation.ErrorStatus = "Rename";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (System.IO.Directory.Exists(newFilename) && sourceFolder.ToLower() != newFilename.ToLower())
                                            {
                                                // GetNextFolderName gets the clashing path, such as
                                                // D:\Photos\New, and returns the path actually used,
                                                // and _filesRenamed counts the move. Directory.Move
                                                // throws IOException if that path is taken as well.
                                                string RenameFileName = GetNextFolderName(newFilename);
                                                System.IO.Directory.Move(sourceFolder, RenameFileName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                            else if (Common.Functions.MoveFile(sourceFolder, newFilename))
                                            {
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                        }
                                        else
                                        {
                                            // Unchanged name: nothing moves, and the row is marked
                                            // done with status "Rename".
                                            if (sourceFolder == newFilename)
                                            {
                                                FileInformation.ErrorStatus = "Rename";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (System.IO.Directory.Exists(newFilename) && sourceFolder.ToLower() != newFilename.ToLower())
                                            {
                                                string RenameFileName = GetNextFolderName(newFilename);
                                                System.IO.Directory.Move(sourceFolder, RenameFileName);
                                                // fileNewName takes the numbered folder's whole
                                                // name.
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                            else if (System.IO.Directory.Exists(newFilename) && sourceFolder.ToLower() == newFilename.ToLower())
                                            {
                                                // A case-only change, such as D:\Photos\old to
                                                // D:\Photos\Old. Directory.Exists finds the folder
                                                // itself, so the move goes to
                                                // Common.Functions.MoveFile.
                                                if (Common.Functions.MoveFile(sourceFolder, newFilename))
                                                {
                                                    FileInformation.IsProcessed = 0;
                                                    FileInformation.imgStatusOK = 1;
                                                }
                                            }
                                            else
                                            {

                                                // A free target: Directory.Move renames the folder
                                                // in place. fileNewPath is the renamed folder.
                                                System.IO.Directory.Move(sourceFolder, newFilename);
                                                FileInformation.fileNewPath = newFilename;
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                        }
                                        #endregion


                                    }
                                    catch (IOException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (UnauthorizedAccessException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                }
                                else
                                {
                                    newFilename = "";
                                    FileInformation.ErrorStatus = "Directory not found";
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }

                                if (Common.Functions.KeepHistory())
                                {
                                    // Folder history rows pass totalSelectedFolders where the file
                                    // and mp3 branches pass _checkedFilesCount. They name
                                    // FileInformation.path as the source, which no branch here
                                    // updates after the move.
                                    logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, newFilename, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, totalSelectedFolders, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }

                            j++;
                        }
                    }
                }
                // Rename Files
                else if (sourceKind == "Add Files" && operations == "Rename" && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                {
                    if (items.Count > 0)
                    {
                        int j = 0;
                        foreach (Model.Files FileInformation in items)
                        {
                            if (Main_Worker.CancellationPending) break;
                            Main_Worker.ReportProgress(j, new string[] { FileInformation.path, totalSelectedItems.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                            if (FileInformation.Checked)
                            {
                                // Here IsProcessed is raised only just before a move, so an
                                // unchanged name or a missing file never shows the row as in
                                // progress.
                                _checkedFilesCount++;
                                if (System.IO.File.Exists(FileInformation.path))
                                {

                                    try
                                    {
                                        string sourceFilename = FileInformation.path;
                                        newFilename = FileInformation.fileNewName;

                                        // Unlike the mp3 and folder renames, the new name gets
                                        // neither GetSafeFilename nor the doubled-separator
                                        // collapse. Path.Combine adds a separator only when
                                        // needed, so C:\ plus b.txt gives C:\b.txt. If fileNewName
                                        // is itself a rooted path such as D:\b.txt, Path.Combine
                                        // returns it alone and the file is moved there.
                                        newFilename = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sourceFilename), newFilename);
                                        #region DO --

                                        // Under "Replace" an existing target is not overwritten
                                        // either; a clash still takes a numbered name. The two
                                        // rules differ in the status of an unchanged name,
                                        // "Rename" against "No Change". They also differ for a
                                        // case-only change, which "Replace" passes straight to
                                        // File.Move and the other rule passes to
                                        // Common.Functions.MoveFile.
                                        if (nameCollisionRule == "Replace")
                                        {
                                            if (sourceFilename == newFilename)
                                            {
                                                FileInformation.ErrorStatus = "Rename";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (File.Exists(newFilename) && (sourceFilename.ToLower() != newFilename.ToLower()))
                                            {
                                                FileInformation.IsProcessed = 1;
                                                // The same numbering step as the mp3 rename:
                                                // GetNextFileName picks the name, and fileNewName
                                                // records it for the grid.
                                                string RenameFileName = GetNextFileName(newFilename);
                                                System.IO.File.Move(sourceFilename, RenameFileName);
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                                FileInformation.ErrorStatus = "Rename";
                                            }
                                            else
                                            {
                                                FileInformation.IsProcessed = 1;
                                                // Reached for a free target and also for a change of
                                                // letter case, since this rule has no separate
                                                // case-only branch.
                                                System.IO.File.Move(sourceFilename, newFilename);
                                                FileInformation.IsProcessed = 0;
                                                _filesRenamed++;
                                                FileInformation.imgStatusOK = 1;
                                                FileInformation.ErrorStatus = "Rename";
                                            }
                                        }
                                        else
                                        {
                                            if (sourceFilename == newFilename)
                                            {
                                                FileInformation.ErrorStatus = "No Change";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (File.Exists(newFilename) && (sourceFilename.ToLower() != newFilename.ToLower()))
                                            {
                                                FileInformation.IsProcessed = 1;
                                                string RenameFileName = GetNextFileName(newFilename);
                                                System.IO.File.Move(sourceFilename, RenameFileName);
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                                FileInformation.ErrorStatus = "Rename";
                                            }
                                            else if (File.Exists(newFilename) && sourceFilename.ToLower() == newFilename.ToLower())
                                            {
                                                // A case-only change under this rule. Only a true
                                                // result from Common.Functions.MoveFile marks the
                                                // row done, and _filesRenamed is not raised.
                                                if (Common.Functions.MoveFile(sourceFilename, newFilename))
                                                {
                                                    FileInformation.IsProcessed = 0;
                                                    FileInformation.imgStatusOK = 1;
                                                }
                                            }
                                            else
                                            {
                                                FileInformation.IsProcessed = 1;
                                                System.IO.File.Move(sourceFilename, newFilename);
                                                FileInformation.IsProcessed = 0;
                                                _filesRenamed++;
                                                FileInformation.imgStatusOK = 1;
                                                FileInformation.ErrorStatus = "Rename";
                                            }
                                        }
                                        #endregion


                                    }
                                    catch (IOException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (UnauthorizedAccessException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                }
                                else
                                {
                                    newFilename = "";
                                    FileInformation.ErrorStatus = "File not found";
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }

                                if (Common.Functions.KeepHistory())
                                {
                                    // The history row names the file and path as they were before
                                    // the rename, since this branch changes neither, and logs the
                                    // combined target path, not a numbered one.
                                    logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, newFilename, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, _checkedFilesCount, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }
                            j++;
                        }
                    }
                }
                // Move Folders
                else if (sourceKind == "Add Folders" && operations == "Move")
                {
                    // Folder move works on folders and depends on outPutFolder; the folders are
                    // moved whole with Directory.Move, not copied.
                    if (folders.Count > 0)
                    {

                        int j = 0;
                        foreach (Model.Files FileInformation in folders)
                        {

                            if (Main_Worker.CancellationPending) break;
                            Main_Worker.ReportProgress(j, new string[] { FileInformation.path, totalSelectedFolders.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                            if (FileInformation.Checked)
                            {
                                _checkedFilesCount++;
                                if (System.IO.Directory.Exists(FileInformation.path))
                                {
                                    try
                                    {
                                        string sourceFolder = FileInformation.path;
                                        if (sourceFolder.Contains("\\\\"))
                                        {
                                            sourceFolder = sourceFolder.Substring(0, 1) + sourceFolder.Substring(1).Replace(@"\\"
                                                                           , @"\");
                                        }
                                        // The whole folder name is kept, dots included.
                                        // "D:\Work\Photos.old" lands as "<output>\Photos.old".
                                        string folderName = System.IO.Path.GetFileName(FileInformation.path);
                                        string destinationFolder = outPutFolder;
                                        // Joining by hand doubles the separator when outPutFolder
                                        // ends in one: D:\Out\ plus Photos gives D:\Out\\Photos,
                                        // which the collapse turns into D:\Out\Photos.
                                        string destinationPath = destinationFolder + "\\" + folderName;
                                        if (destinationPath.Contains("\\\\"))
                                        {
                                            destinationPath = destinationPath.Substring(0, 1) + destinationPath.Substring(1).Replace(@"\\"
                                                                           , @"\");
                                        }
                                        // Directory.Move cannot cross volumes, so mismatched
                                        // roots are refused up front.
                                        string sourceRoot = System.IO.Path.GetPathRoot(sourceFolder);
                                        // GetPathRoot returns C:\ for a local path and
                                        // \\server\share for a share. The != test is ordinal, so
                                        // roots that differ only in letter case, such as c:\ and
                                        // C:\, count as different.
                                        string destinationRoot = System.IO.Path.GetPathRoot(destinationPath);
                                        if (sourceRoot != destinationRoot)
                                        {
                                            // The message box is a UI call, so it is queued to the
                                            // Dispatcher. Setting e.Cancel and returning ends the
                                            // whole run at this row. Folders already moved stay
                                            // moved, later rows are not visited, no history row is
                                            // written for this one, and no summary is produced.
                                            Dispatcher.BeginInvoke((Action)(() =>
                                            {
                                                CustomMessageBox.Show(this, "Source and Destination Folders must be same Directory While Moving Folders", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                            }));
                                            e.Cancel = true;
                                            return;
                                        }
                                        #region DO --

                                        // Under "Replace" a folder already at the destination is
                                        // removed before the move. Under the other rule it is
                                        // kept, and the moved folder takes a numbered name.
                                        if (nameCollisionRule == "Replace")
                                        {
                                            FileInformation.imgStatusLoad = 0;
                                            FileInformation.IsProcessed = 1;
                                            // A row whose folder is the output folder itself is
                                            // marked done without moving, since its destination
                                            // would lie inside it: with D:\Out as both,
                                            // destinationPath is D:\Out\Out.
                                            if (sourceFolder == outPutFolder)
                                            {
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (string.Equals(destinationPath, sourceFolder, StringComparison.OrdinalIgnoreCase))
                                            {
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (System.IO.Directory.Exists(destinationPath))
                                            {
                                                // Directory.Move does not replace an existing
                                                // destination and throws IOException instead, so the
                                                // old folder is removed through
                                                // Common.Functions.DeleteDirectory first.
                                                Common.Functions.DeleteDirectory(destinationPath);
                                                System.IO.Directory.Move(sourceFolder, destinationPath);
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else
                                            {
                                                System.IO.Directory.Move(sourceFolder, destinationPath);
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                        }
                                        else
                                        {
                                            FileInformation.imgStatusLoad = 0;
                                            FileInformation.IsProcessed = 1;
                                            if (sourceFolder == outPutFolder)
                                            {
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (System.IO.Directory.Exists(destinationPath))
                                            {
                                                // GetNextFolderName receives the taken destination
                                                // path and returns the one used. fileNewName is set
                                                // to its last segment so the grid shows the numbered
                                                // name.
                                                string RenameFileName = GetNextFolderName(destinationPath);
                                                System.IO.Directory.Move(sourceFolder, RenameFileName);
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else
                                            {
                                                System.IO.Directory.Move(sourceFolder, destinationPath);
                                                FileInformation.ErrorStatus = "Move";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                        }
                                        #endregion

                                    }
                                    catch (IOException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (UnauthorizedAccessException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                }
                                else
                                {
                                    // A missing source folder counts in _nonexistingFiles here,
                                    // while missing files in file move and copy count in
                                    // _notRenamedFiles.
                                    FileInformation.ErrorStatus = "Directory not found";
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }

                                if (Common.Functions.KeepHistory())
                                {
                                    // The logged target is outPutFolder itself, not the folder's
                                    // new full path or its numbered name.
                                    logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, outPutFolder, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, totalSelectedFolders, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }
                            j++;
                        }
                    }
                }
                // Copy Folder
                else if (sourceKind == "Add Folders" && operations == "Copy")
                {
                    if (folders.Count > 0)
                    {
                        int j = 0;
                        foreach (Model.Files FileInformation in folders)
                        {
                            if (Main_Worker.CancellationPending) break;
                            Main_Worker.ReportProgress(j, new string[] { FileInformation.path, totalSelectedFolders.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                            // No existence test guards the source in folder copy. A missing folder
                            // is left to the directory calls below, and whatever they throw lands
                            // in the catches. The row is marked in progress as soon as it is found
                            // checked.
                            if (FileInformation.Checked)
                            {
                                FileInformation.imgStatusLoad = 0;
                                FileInformation.IsProcessed = 1;
                                _checkedFilesCount++;
                                try
                                {
                                    string sourceFolder = FileInformation.path;
                                    if (sourceFolder.Contains("\\\\"))
                                    {
                                        sourceFolder = sourceFolder.Substring(0, 1) + sourceFolder.Substring(1).Replace(@"\\"
                                                                       , @"\");
                                    }
                                    // As with folder move, the whole folder name is kept.
                                    string folderName = System.IO.Path.GetFileName(FileInformation.path);
                                    string destinationFolder = outPutFolder;
                                    // Here the collapse is applied to the output folder itself,
                                    // before Path.Combine, which adds a separator only when the
                                    // folder lacks one.
                                    if (destinationFolder.Contains("\\\\"))
                                    {
                                        destinationFolder = destinationFolder.Substring(0, 1) + destinationFolder.Substring(1).Replace(@"\\"
                                                                       , @"\");
                                    }
                                    string destinationPath = System.IO.Path.Combine(destinationFolder, folderName);

                                    #region DO --

                                    // Under "Replace" an existing copy at the destination is
                                    // deleted and rebuilt from scratch. Under the other rule it is
                                    // kept, and the new copy goes into a numbered folder.
                                    if (nameCollisionRule == "Replace")
                                    {
                                        // The folder being copied is the output folder itself, so
                                        // the row is marked done and nothing is copied.
                                        if (sourceFolder == destinationFolder)
                                        {
                                            FileInformation.ErrorStatus = "Copy";
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else if (string.Equals(destinationPath, sourceFolder, StringComparison.OrdinalIgnoreCase))
                                        {
                                            // The destination is the source folder, as when
                                            // D:\Out\Photos is copied to D:\Out, so nothing is
                                            // copied, and the status text recorded is "Move".
                                            FileInformation.ErrorStatus = "Move";
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else if (sourceFolder != destinationFolder)
                                        {
                                            // The first test already rules out equal folders, so
                                            // this branch runs whenever the earlier ones did not
                                            // match. The existing destination is deleted,
                                            // recreated empty, and then filled by
                                            // Common.Functions.CopyAll from the source's
                                            // DirectoryInfo.
                                            if (System.IO.Directory.Exists(destinationFolder + "\\" + folderName))
                                            {
                                                Common.Functions.DeleteDirectory(destinationFolder + "\\" + folderName);
                                            }
                                            if (!System.IO.Directory.Exists(destinationFolder + "\\" + folderName))
                                            {
                                                System.IO.Directory.CreateDirectory(destinationFolder + "\\" + folderName);
                                            }
                                            DirectoryInfo dir = new DirectoryInfo(sourceFolder);
                                            DirectoryInfo target = new DirectoryInfo(destinationFolder + "\\" + folderName);
                                            Common.Functions.CopyAll(dir, target);
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                    }
                                    else
                                    {
                                        if (sourceFolder == destinationFolder)
                                        {
                                            FileInformation.ErrorStatus = "Copy";
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else if (sourceFolder != destinationFolder)
                                        {
                                            if (System.IO.Directory.Exists(destinationFolder + "\\" + folderName))
                                            {

                                                // For example, copying D:\A\Photos to D:\Out while
                                                // D:\Out\Photos exists: GetNextFolderName gets
                                                // D:\Out\Photos, and the folder it returns is
                                                // created, filled by CopyAll and recorded in
                                                // fileNewName.
                                                string RenameFileName = GetNextFolderName(destinationFolder + "\\" + folderName);
                                                System.IO.Directory.CreateDirectory(RenameFileName);
                                                DirectoryInfo dir = new DirectoryInfo(sourceFolder);
                                                DirectoryInfo target = new DirectoryInfo(RenameFileName);
                                                Common.Functions.CopyAll(dir, target);
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (!System.IO.Directory.Exists(destinationFolder + "\\" + folderName))
                                            {
                                                System.IO.Directory.CreateDirectory(destinationFolder + "\\" + folderName);
                                                DirectoryInfo dir = new DirectoryInfo(sourceFolder);
                                                DirectoryInfo target = new DirectoryInfo(destinationFolder + "\\" + folderName);
                                                Common.Functions.CopyAll(dir, target);
                                                // fileNewName gets the plain folder name here too,
                                                // so the row shows Photos for a copy into
                                                // D:\Out\Photos.
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(destinationFolder + "\\" + folderName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }

                                        }
                                        else
                                        {
                                            if (!System.IO.Directory.Exists(destinationFolder + "\\" + folderName))
                                            {
                                                System.IO.Directory.CreateDirectory(destinationFolder + "\\" + folderName);
                                            }
                                            DirectoryInfo dir = new DirectoryInfo(sourceFolder);
                                            DirectoryInfo target = new DirectoryInfo(destinationFolder + "\\" + folderName);
                                            Common.Functions.CopyAll(dir, target);
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                    }
                                    #endregion



                                }
                                catch (IOException ex)
                                {
                                    // The catches wrap the whole copy, so a failure partway
                                    // through CopyAll leaves whatever was copied so far in place
                                    // and marks the row as failed.
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (ArgumentNullException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (ArgumentException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (UnauthorizedAccessException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (NotSupportedException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (Exception ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                if (Common.Functions.KeepHistory())
                                {
                                    // Like folder move, the copy's history row names outPutFolder
                                    // as its target and totalSelectedFolders as its count.
                                    logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, outPutFolder, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, totalSelectedFolders, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }
                            j++;
                        }
                    }
                }
                // Move Files
                else if (sourceKind == "Add Files" && operations == "Move")
                {
                    // No Count guard is needed here: foreach over an empty items list does
                    // nothing, and the summary reports nothing moved.
                    int j = 0;
                    foreach (Model.Files FileInformation in items)
                    {
                        if (Main_Worker.CancellationPending) break;
                        Main_Worker.ReportProgress(j, new string[] { FileInformation.path, totalSelectedItems.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                        if (FileInformation.Checked)
                        {
                            _checkedFilesCount++;
                            if (System.IO.File.Exists(FileInformation.path))
                            {
                                try
                                {
                                    string sourceFilename = FileInformation.path;
                                    if (sourceFilename.Contains("\\\\"))
                                    {
                                        sourceFilename = sourceFilename.Substring(0, 1) + sourceFilename.Substring(1).Replace(@"\\"
                                                                       , @"\");
                                    }
                                    // destinationFile joins outPutFolder with the source's own
                                    // name, so moved files keep their names unless a clash forces
                                    // numbering.
                                    string destinationFile = outPutFolder + "\\" + FileInformation.fileName;
                                    if (destinationFile.Contains("\\\\"))
                                    {
                                        destinationFile = destinationFile.Substring(0, 1) + destinationFile.Substring(1).Replace(@"\\"
                                                                       , @"\");
                                    }
                                    // destinationpath rebuilds the same name from its parts,
                                    // song.mp3 giving song plus .mp3. It therefore equals
                                    // destinationFile except that it skips the doubled-separator
                                    // collapse. The non-Replace branch tests existence on it and
                                    // numbers from it.
                                    string baseName = System.IO.Path.GetFileNameWithoutExtension(FileInformation.fileName);
                                    string originalext = System.IO.Path.GetExtension(FileInformation.fileName);
                                    string destinationpath = outPutFolder + "\\" + baseName + originalext;

                                    #region DO --

                                    // Under "Replace" the file already at the destination is
                                    // deleted and replaced. Under the other rule it is kept, and
                                    // the moved file takes a numbered name.
                                    if (nameCollisionRule == "Replace")
                                    {
                                        // The file already lies at the destination, letter case
                                        // ignored. Nothing moves, but _filesRenamed still counts
                                        // the row.
                                        if (string.Equals(sourceFilename, destinationFile, StringComparison.OrdinalIgnoreCase))
                                        {
                                            FileInformation.ErrorStatus = "Move";
                                            _filesRenamed++;
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else if (System.IO.File.Exists(destinationFile))
                                        {
                                            // File.Move here takes no overwrite flag and throws if
                                            // the destination exists, so the old file is deleted
                                            // first. Its attributes are reset to Normal beforehand
                                            // because File.Delete refuses a read-only file with
                                            // UnauthorizedAccessException.
                                            System.IO.File.SetAttributes(destinationFile, System.IO.FileAttributes.Normal);
                                            System.IO.File.Delete(destinationFile);
                                            System.IO.File.Move(sourceFilename, destinationFile);
                                            FileInformation.ErrorStatus = "Move";
                                            _filesRenamed++;
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else
                                        {
                                            System.IO.File.Move(sourceFilename, destinationFile);
                                            FileInformation.ErrorStatus = "Move";
                                            _filesRenamed++;
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                    }
                                    else
                                    {
                                        // Under this rule the comparison is case-sensitive, unlike
                                        // the Replace branch, so a source that matches the
                                        // destination only when letter case is ignored goes on to
                                        // the existence test.
                                        if (sourceFilename == destinationFile)
                                        {
                                            FileInformation.ErrorStatus = "Move";
                                            _filesRenamed++;
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else if (System.IO.File.Exists(destinationpath) && sourceFilename != destinationFile)
                                        {
                                            // GetNextFileName numbers from destinationpath, and
                                            // fileNewName takes the result so the grid shows the
                                            // name the file landed under.
                                            string RenameFileName = GetNextFileName(destinationpath);
                                            System.IO.File.Move(sourceFilename, RenameFileName);
                                            FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                            FileInformation.ErrorStatus = "Move";
                                            _filesRenamed++;
                                            FileInformation.IsProcessed = 0;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                        else
                                        {
                                            System.IO.File.Move(sourceFilename, destinationFile);
                                            FileInformation.ErrorStatus = "Move";
                                            FileInformation.IsProcessed = 0;
                                            _filesRenamed++;
                                            FileInformation.imgStatusOK = 1;
                                        }
                                    }
                                    #endregion
                                }
                                catch (IOException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (ArgumentNullException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (ArgumentException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (UnauthorizedAccessException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (NotSupportedException ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                catch (Exception ex)
                                {
                                    FileInformation.ErrorStatus = ex.Message;
                                    _nonexistingFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                            }
                            else
                            {
                                FileInformation.IsProcessed = 0;
                                FileInformation.ErrorStatus = "File not found";
                                // A missing file in file move raises _notRenamedFiles, which the
                                // summary reports as filesNotExist, whereas the rename branches
                                // count a missing file in _nonexistingFiles.
                                _notRenamedFiles++;
                                FileInformation.imgStatusError = 1;
                                FileInformation.IsProcessed = 0;
                                FileInformation.imgStatusLoad = 0;
                                FileInformation.imgStatusOK = 0;
                            }
                            if (Common.Functions.KeepHistory())
                            {
                                // The history row names outPutFolder as the target rather than the
                                // file's full new path, and passes _checkedFilesCount as its
                                // count.
                                logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, outPutFolder, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, _checkedFilesCount, _nonexistingFiles, _notRenamedFiles);
                                logHelper.SaveLog();
                                rowIndex++;
                            }
                        }
                        j++;
                    }
                }
                // Copy Files
                else if (sourceKind == "Add Files" && operations == "Copy")
                {
                    int j = 0;
                    if (items.Count > 0)
                    {
                        foreach (Model.Files FileInformation in items)
                        {
                            if (Main_Worker.CancellationPending) break;
                            Main_Worker.ReportProgress(j, new string[] { FileInformation.path, totalSelectedItems.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                            if (FileInformation.Checked)
                            {
                                // Copy marks the row in progress and clears its load flag before
                                // the existence test, so a missing file also passes through
                                // IsProcessed 1 before being reset.
                                FileInformation.IsProcessed = 1;
                                FileInformation.imgStatusLoad = 0;
                                _checkedFilesCount++;
                                if (System.IO.File.Exists(FileInformation.path))
                                {
                                    try
                                    {
                                        string sourceFilename = FileInformation.path;
                                        if (sourceFilename.Contains("\\\\"))
                                        {
                                            sourceFilename = sourceFilename.Substring(0, 1) + sourceFilename.Substring(1).Replace(@"\\"
                                                                       , @"\");
                                        }
                                        string destinationfile = outPutFolder + "\\" + FileInformation.fileName;
                                        if (destinationfile.Contains("\\\\"))
                                        {
                                            destinationfile = destinationfile.Substring(0, 1) + destinationfile.Substring(1).Replace(@"\\"
                                                                       , @"\");
                                        }
                                        #region DO --
                                        // Under "Replace" the copy takes the place of whatever
                                        // file is at the destination. Under the other rule the
                                        // existing file stays, and the copy gets a numbered name.
                                        if (nameCollisionRule == "Replace")
                                        {
                                            // Copying a file onto itself is skipped, with letter
                                            // case ignored, and is still counted in _filesRenamed.
                                            if (string.Equals(sourceFilename, destinationfile, StringComparison.OrdinalIgnoreCase))
                                            {
                                                FileInformation.ErrorStatus = "Copy";
                                                _filesRenamed++;
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                            }
                                            else if (System.IO.File.Exists(destinationfile) && !string.Equals(sourceFilename, destinationfile, StringComparison.OrdinalIgnoreCase))
                                            {
                                                // The existing copy is made writable and deleted
                                                // before File.Copy, because the overwrite flag alone
                                                // fails on a read-only target with
                                                // UnauthorizedAccessException.
                                                System.IO.File.SetAttributes(destinationfile, System.IO.FileAttributes.Normal);
                                                System.IO.File.Delete(destinationfile);
                                                System.IO.File.Copy(sourceFilename, destinationfile, true);
                                                FileInformation.ErrorStatus = "Copy";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                            else
                                            {
                                                // Overwrite is passed as true even for a free
                                                // target, so a file that appears at that name in
                                                // between is overwritten rather than raising
                                                // IOException, unless it is read-only.
                                                System.IO.File.Copy(sourceFilename, destinationfile, true);
                                                FileInformation.ErrorStatus = "Copy";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                        }
                                        else
                                        {
                                            string baseName = System.IO.Path.GetFileNameWithoutExtension(FileInformation.fileName);
                                            string originalext = System.IO.Path.GetExtension(FileInformation.fileName);
                                            string destinationpath = outPutFolder + "\\" + baseName + originalext;

                                            if (System.IO.File.Exists(destinationpath))
                                            {
                                                // NextAvailableFilename is used here, where the
                                                // other branches number names through
                                                // GetNextFileName. The copy reads from
                                                // FileInformation.path as stored, not from the
                                                // collapsed sourceFilename.
                                                string RenameFileName = NextAvailableFilename(destinationpath);
                                                System.IO.File.Copy(FileInformation.path, RenameFileName, true);
                                                FileInformation.ErrorStatus = "Copy";
                                                FileInformation.fileNewName = System.IO.Path.GetFileName(RenameFileName);
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                            else if (System.IO.File.Exists(FileInformation.path))
                                            {
                                                // Without the overwrite flag, File.Copy throws
                                                // IOException if a file appeared at the target after
                                                // the test above.
                                                System.IO.File.Copy(FileInformation.path, outPutFolder + "\\" + FileInformation.fileName);
                                                FileInformation.ErrorStatus = "Copy";
                                                FileInformation.IsProcessed = 0;
                                                FileInformation.imgStatusOK = 1;
                                                _filesRenamed++;
                                            }
                                        }
                                        #endregion
                                    }
                                    catch (IOException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentNullException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (UnauthorizedAccessException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (NotSupportedException ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                    catch (Exception ex)
                                    {
                                        FileInformation.ErrorStatus = ex.Message;
                                        _nonexistingFiles++;
                                        FileInformation.imgStatusError = 1;
                                        FileInformation.IsProcessed = 0;
                                        FileInformation.imgStatusLoad = 0;
                                        FileInformation.imgStatusOK = 0;
                                    }
                                }
                                else
                                {
                                    FileInformation.ErrorStatus = "File not found";
                                    _notRenamedFiles++;
                                    FileInformation.imgStatusError = 1;
                                    FileInformation.IsProcessed = 0;
                                    FileInformation.imgStatusLoad = 0;
                                    FileInformation.imgStatusOK = 0;
                                }
                                if (Common.Functions.KeepHistory())
                                {
                                    // The copy's history row passes totalSelectedItems, the whole
                                    // list size, as its count, where file move passes
                                    // _checkedFilesCount.
                                    logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, outPutFolder, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, totalSelectedItems, _nonexistingFiles, _notRenamedFiles);
                                    logHelper.SaveLog();
                                    rowIndex++;
                                }
                            }
                            j++;
                        }
                    }
                }
            }
            else
            {
                // Google Drive renames run on GDFiles and touch no local file. This loop has no
                // try/catch, so an exception from the Drive call ends the job and reaches the
                // completion handler as an error.
                int j = 0;
                foreach (Model.Files FileInformation in GDFiles)
                {
                    if (Main_Worker.CancellationPending) break;
                    // Drive rows report progress against totalGDSelectedFiles, the total also
                    // chosen for the progress maximum in Google Drive mode.
                    Main_Worker.ReportProgress(j, new string[] { FileInformation.path, totalGDSelectedFiles.ToString(), _checkedFilesCount.ToString(), (_nonexistingFiles + _notRenamedFiles).ToString() });
                    if (FileInformation.Checked)
                    {
                        _checkedFilesCount++;
                        // The comparison is between bare names and is ordinal and case-sensitive,
                        // so report.pdf to Report.pdf counts as a change and is sent to Drive.
                        newFilename = FileInformation.fileNewName;
                        if (FileInformation.fileName == newFilename)
                        {
                            FileInformation.ErrorStatus = "No Change";
                            FileInformation.IsProcessed = 0;
                            FileInformation.imgStatusOK = 1;
                        }
                        else
                        {
                            FileInformation.IsProcessed = 1;
                            // The Drive file is identified by FileInformation.id. Title carries
                            // the current name, and newFilename is passed as a separate argument.
                            Model.GoogleDriveManagerResponse response = Core.GoogleDriveManager.UpdateFile(new Google.Apis.Drive.v2.Data.File { Id = FileInformation.id, Title = FileInformation.fileName }, false, newFilename);
                            // A failed response is handled like a local failure: its Message
                            // becomes the row status, and _nonexistingFiles rises.
                            if (response.Success)
                            {
                                FileInformation.IsProcessed = 0;
                                _filesRenamed++;
                                FileInformation.imgStatusOK = 1;
                                FileInformation.ErrorStatus = "Rename";
                            }
                            else
                            {
                                FileInformation.ErrorStatus = response.Message;
                                _nonexistingFiles++;
                                FileInformation.imgStatusError = 1;
                                FileInformation.IsProcessed = 0;
                                FileInformation.imgStatusLoad = 0;
                                FileInformation.imgStatusOK = 0;
                            }
                        }
                        if (Common.Functions.KeepHistory())
                        {
                            // Here the logged target is the bare new name, whereas the local
                            // renames log a full path.
                            logHelper.formateLog(rowIndex, FileInformation.fileName, FileInformation.path, newFilename, FileInformation.ErrorStatus, operations, nameCollisionRule, sourceKind, _checkedFilesCount, _nonexistingFiles, _notRenamedFiles);
                            logHelper.SaveLog();
                            rowIndex++;
                        }
                    }
                    j++;
                }
            }
            // Each loop stops at the first row after a cancel request, and a cancelled run shows no
            // summary.
            if (Main_Worker.CancellationPending)
            {
                // With e.Cancel set, BackgroundWorker reports the run as cancelled, so the
                // completion handler sees Cancelled, and reading its Result would throw
                // InvalidOperationException.
                e.Cancel = true;
                return;
            }

            fIleoperarionResults.operationOn = sourceKind;
            fIleoperarionResults.outPutFolder = outPutFolder;
            fIleoperarionResults.operations = operations;
            fIleoperarionResults.nameCollisionRule = nameCollisionRule;
            // filesMoved takes _filesRenamed for every operation, renames included.
            fIleoperarionResults.filesMoved = _filesRenamed.ToString();
            // totalNoOfFiles picks the same list size as the progress maximum, so its order of
            // tests mirrors the one at the start.
            if (sourceKind == "Add Folders")
                fIleoperarionResults.totalNoOfFiles = totalSelectedFolders.ToString();
            else if (sourceKind == "Mp3 Files")
                fIleoperarionResults.totalNoOfFiles = totalMp3Selected.ToString();
            else if (sourceKind == "Add Files" && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                fIleoperarionResults.totalNoOfFiles = totalGDSelectedFiles.ToString();
            else
                fIleoperarionResults.totalNoOfFiles = totalSelectedItems.ToString();
            fIleoperarionResults.totalNoOfCheckedFIles = _checkedFilesCount.ToString();
            // The two failure counters land under these names. filesNotExist holds
            // _notRenamedFiles, which counts missing sources in file move and copy. filesInUse
            // holds _nonexistingFiles, which counts every caught exception plus missing sources
            // elsewhere. For a copy of five checked files where one is missing and one throws
            // IOException, filesNotExist is "1", filesInUse is "1", totalNoOfCheckedFIles is "5"
            // and filesMoved is "3".
            fIleoperarionResults.filesNotExist = _notRenamedFiles.ToString();
            fIleoperarionResults.filesInUse = _nonexistingFiles.ToString();
            resultsList.Add(fIleoperarionResults);
            // e.Result carries the ObservableCollection, holding this one record, to the
            // completion handler.
            e.Result = resultsList;
        }
    }
}
