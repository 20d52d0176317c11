using MiriNo.AppSetting;
using MiriNo.Model;
using MiriNo.UserControls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace MiriNo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The window's modes as FileOperationMode holds them, one for each mode toggle.
        /// </summary>
        public enum FileMode
        {
            RENAME = 0,
            MOVE = 1,
            COPY = 2,
            MUSIC = 3,
            GOOGLE_DRIVE = 4,
            ORGANIZE = 5
        }

        // Running number and replay state of the rule builders (MainWindow_AddParameters).
        private int count;
        private int flag;

        #region Modes

        /// <summary>
        /// The six mode toggles in FileMode order.
        /// </summary>
        private ToggleButton[] ModeToggles
        {
            get { return new[] { BtnFileRenameMode, BtnFileMoveMode, BtnFileCopyMode, BtnMusicFixerMode, BtnCloudMode, BtnFileOrganize }; }
        }

        private void FileMode_Click(object sender, RoutedEventArgs e)
        {
            SetFileMode(Array.IndexOf(ModeToggles, sender));
            if (FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                OpenGoogleDriveDialogue();
            }
            else if (FileOperationMode == (int)FileMode.ORGANIZE && Settings1.Default.ShowOrganizeDialog)
            {
                btnHelpOrganize_Click(null, null);
            }
        }

        private void BtnFileRenameMode_Checked(object sender, RoutedEventArgs e)
        {
            SetFileMode((int)FileMode.RENAME);
        }

        /// <summary>
        /// Checks only the mode's toggle and shows its selected image, then sets the task button's
        /// job, the sections and the tab of the mode: Move and Copy take a destination, Music
        /// works on the MP3 tab, Google Drive on the file tab, Organize in its own section.
        /// </summary>
        private void SetFileMode(int mode)
        {
            Image[] normal = { imgRenameNormal, imgMoveNormal, imgCopyNormal, imgMusicNormal, imgcloudNormal, imgOrganizeNormal };
            Image[] chosen = { imgRenameSelcted, imgMoveSelected, imgCopySelected, imgMusicSelected, imgCloudSelected, imgOrganizeSelected };
            ToggleButton[] toggles = ModeToggles;
            FileOperationMode = mode;
            for (int t = 0; t < toggles.Length; t++)
            {
                toggles[t].IsChecked = t == mode;
                normal[t].Visibility = Shown(t != mode);
                chosen[t].Visibility = Shown(t == mode);
            }
            bool music = mode == (int)FileMode.MUSIC;
            bool drive = mode == (int)FileMode.GOOGLE_DRIVE;
            bool moveCopy = mode == (int)FileMode.MOVE || mode == (int)FileMode.COPY;
            taskOperate.Content = mode == (int)FileMode.MOVE ? "Move" : mode == (int)FileMode.COPY ? "Copy" : mode == (int)FileMode.ORGANIZE ? "Organize" : "Rename";
            sectionOrganize.Visibility = Shown(mode == (int)FileMode.ORGANIZE);
            imgGoogleDrive.Visibility = Shown(drive);
            radiofiles.Visibility = Shown(!music && !drive);
            radiofolders.Visibility = Shown(!music && !drive);
            tabFIle.Visibility = Shown(!music);
            tabfolders.Visibility = Shown(!music && !drive);
            tabmp3.Visibility = Shown(music);
            Step2MoveCopy.Visibility = Shown(moveCopy);
            destPath.Visibility = Shown(moveCopy);
            btnOutputDirectory.Visibility = Shown(moveCopy);
            TabItem tab = music ? tabmp3 : !drive && radiofolders.IsChecked == true ? tabfolders : tabFIle;
            if (tab.IsSelected)
            {
                ShowSelectedTab();
            }
            else
            {
                tab.IsSelected = true;
            }
        }

        private static Visibility Shown(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the selected tab's list, rule list and add text: ListViewFiles holds items (GDFiles
        /// in Google Drive mode) on tabFIle and folders on tabfolders. The rule panel starts again
        /// from "Select Rule".
        /// </summary>
        private void ShowSelectedTab()
        {
            ClearPreview();
            bool drive = FileOperationMode == (int)FileMode.GOOGLE_DRIVE;
            bool moveCopy = FileOperationMode == (int)FileMode.MOVE || FileOperationMode == (int)FileMode.COPY;
            if (tabmp3.IsSelected)
            {
                txtAddFiles.Text = "Mp3 Files";
            }
            else
            {
                txtAddFiles.Text = tabfolders.IsSelected ? "Add Folders" : "Add Files";
                ListViewFiles.ItemsSource = tabfolders.IsSelected ? folders : drive ? GDFiles : items;
                radiofolders.IsChecked = tabfolders.IsSelected;
                radiofiles.IsChecked = !tabfolders.IsSelected;
            }
            listBox1.Visibility = Shown(tabFIle.IsSelected && !drive);
            listBoxGDFiles.Visibility = Shown(tabFIle.IsSelected && drive);
            listBoxFolders.Visibility = Shown(tabfolders.IsSelected);
            listBoxMp3Files.Visibility = Shown(tabmp3.IsSelected);
            listBox1.Items.Clear();
            listBoxGDFiles.Items.Clear();
            listBoxFolders.Items.Clear();
            listBoxMp3Files.Items.Clear();
            refreshRules();
            outputDirectoryText.Visibility = Shown(moveCopy && !tabfolders.IsSelected);
            outputDirectoryFoldersText.Visibility = Shown(moveCopy && tabfolders.IsSelected);
            // Move and copy keep the names, so the rule panel is covered; chkRenameCase covers it
            // for iTunes songs.
            screenDisable.Visibility = Shown(moveCopy);
            screenDisable1.Visibility = Shown(moveCopy);
            if (tabmp3.IsSelected)
            {
                chkRenameCase();
            }
            cmbxRenameRules.IsSelected = true;
            ShowListCount();
        }

        private void ShowListCount()
        {
            int total = (tabmp3.IsSelected ? listMp3Files : ListViewFiles).Items.Count;
            txtTotalFiles.Text = total == 0 ? "" : (tabfolders.IsSelected ? "Total Folders(" : "Total Files(") + total + ")";
            btnClearList.Visibility = Shown(total > 0);
            btnUnSelectAll.Visibility = Shown(total > 0);
        }

        private void tabDetailedoverview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of the lists and combo boxes inside the tabs bubble up to here.
            if (e.OriginalSource == tabDetailedoverview)
            {
                ShowSelectedTab();
            }
        }

        private void tabDetailedoverview_Loaded(object sender, RoutedEventArgs e)
        {
            SetFileMode(FileOperationMode);
        }

        #endregion Modes

        #region Adding files and folders

        /// <summary>
        /// Adds the files (radiofiles) or the sub folders (radiofolders) of a chosen folder, with
        /// its sub folders when the SearchOption setting is on and without the files the skip
        /// settings name; on the MP3 tab its MP3 files go to loadMp3FIles. In Google Drive mode
        /// the files come from the Drive dialogue.
        /// </summary>
        private void btnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            if (FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                OpenGoogleDriveDialogue();
                return;
            }
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.IWin32Window win = new OldWindow(((HwndSource)PresentationSource.FromVisual(this)).Handle);
            if (folderDialog.ShowDialog(win) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            bool subFolders = Settings1.Default.SearchOption;
            bool addFolders = radiofolders.IsChecked == true;
            List<string> found = new List<string>();
            if (txtAddFiles.Text == "Mp3 Files")
            {
                CollectOrganizeFiles(folderDialog.SelectedPath, subFolders, found);
                loadMp3FIles("", found.Where(f => !IsSkipped(f)).ToList());
                return;
            }
            if (addFolders)
            {
                CollectFolders(folderDialog.SelectedPath, subFolders, found);
            }
            else
            {
                CollectOrganizeFiles(folderDialog.SelectedPath, subFolders, found);
            }
            ObservableCollection<Files> list = addFolders ? folders : items;
            HashSet<string> listed = new HashSet<string>(list.Select(f => f.path), StringComparer.OrdinalIgnoreCase);
            foreach (string path in found)
            {
                if ((!addFolders && IsSkipped(path)) || !listed.Add(path))
                {
                    continue;
                }
                FileSystemInfo info = addFolders ? (FileSystemInfo)new DirectoryInfo(path) : new FileInfo(path);
                string ext = addFolders ? "" : info.Extension;
                list.Add(new Files
                {
                    fileName = info.Name,
                    fileNewName = info.Name,
                    path = path,
                    ext = ext,
                    size = addFolders ? 0 : ((FileInfo)info).Length,
                    createdDate = info.CreationTime,
                    modefiedDate = info.LastWriteTime,
                    FileType = Files.GetFileType(ext),
                    Checked = true
                });
            }
            (addFolders ? tabfolders : tabFIle).IsSelected = true;
            // The applied rules are replayed over the whole list, the new rows included.
            foreach (Files f in list)
            {
                f.fileNewName = f.fileName;
            }
            refreshNames();
            if (addFolders)
            {
                outputDirectoryFoldersText_TextChanged(null, null);
            }
            else
            {
                outputDirectoryText_TextChanged(null, null);
            }
            ShowListCount();
        }

        /// <summary>
        /// Adds the sub folders of a folder, all levels when asked, each after its own sub folders
        /// so that a rename reaches the inner folders before their parent's path changes.
        /// Folders that cannot be read are passed over.
        /// </summary>
        private static void CollectFolders(string folder, bool subFolders, List<string> found)
        {
            try
            {
                foreach (string sub in Directory.GetDirectories(folder))
                {
                    if (subFolders)
                    {
                        CollectFolders(sub, subFolders, found);
                    }
                    found.Add(sub);
                }
            }
            catch (UnauthorizedAccessException) { }
            catch (IOException) { }
        }

        /// <summary>
        /// True for a file named in the skipFiles setting or whose extension is in extSkipFiles
        /// (','-separated, without case; an extension counts with or without its dot).
        /// </summary>
        private static bool IsSkipped(string file)
        {
            char[] comma = { ',' };
            string ext = Path.GetExtension(file).TrimStart('.');
            return Settings1.Default.skipFiles.Split(comma, StringSplitOptions.RemoveEmptyEntries).Contains(Path.GetFileName(file), StringComparer.OrdinalIgnoreCase)
                || Settings1.Default.extSkipFiles.Split(comma, StringSplitOptions.RemoveEmptyEntries).Any(x => x.TrimStart('.').Equals(ext, StringComparison.OrdinalIgnoreCase));
        }

        #endregion Adding files and folders

        #region Rule panel

        /// <summary>
        /// Characters a file name cannot hold are taken out of the rule text as they are typed or
        /// pasted, and errorWarning shows by the box.
        /// </summary>
        private void txtnewName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            string name = string.Concat(box.Text.Split(Path.GetInvalidFileNameChars()));
            errorWarning.IsOpen = false;
            if (name != box.Text)
            {
                int caret = Math.Max(0, box.CaretIndex - (box.Text.Length - name.Length));
                box.Text = name;
                box.CaretIndex = caret;
                errorWarning.PlacementTarget = box;
                errorWarning.IsOpen = true;
            }
        }

        /// <summary>
        /// Typed text that is not all digits or control characters is marked handled, so it never
        /// reaches the number boxes.
        /// </summary>
        private void textBoxValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !TextBoxTextAllowed(e.Text);
        }

        private void textBoxValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!TextBoxTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }

        //check if entered text in to text box is digit or control
        private bool TextBoxTextAllowed(String text)
        {
            return Array.TrueForAll<Char>(text.ToCharArray(),
                delegate(Char c) { return Char.IsDigit(c) || Char.IsControl(c); }
            );
        }

        /// <summary>
        /// The MP3 name pattern names songs from their tags, so it is offered on the MP3 tab only.
        /// </summary>
        private void RulesDropDownOpened(object sender, EventArgs e)
        {
            cmbxMp3NamePattern.Visibility = Shown(tabmp3.IsSelected);
        }

        /// <summary>
        /// Numbering belongs to a new name; a new extension is written as typed.
        /// </summary>
        private void cmbxNameExtension_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            newNameIncCondition.Visibility = Shown(cmbxName.IsSelected);
        }

        /// <summary>
        /// The chosen collision rule goes to the worker as cmboxMovepattern.Text; its tool tip says
        /// what it does.
        /// </summary>
        private void cmboxMovepattern_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cmboxMovepattern.ToolTip = replace.IsSelected ? "A file or folder of the same name at the target is replaced" : "A name in use at the target gets a number, as \"name (1)\"";
        }

        #endregion Rule panel

        #region Preview

        /// <summary>
        /// Shows the selected row's details; an image when ChkShowImagePriview is on, and the
        /// player for audio and video. Google Drive rows show their name only.
        /// </summary>
        private void ListViewFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClearPreview();
            Files file = ListViewFiles.SelectedItem as Files;
            if (file == null)
            {
                return;
            }
            fileName.Text = file.fileName;
            if (SelectedFilePath() == null)
            {
                return;
            }
            FileInfo info = ShowFileDetails(file.path);
            FileGroup group = info.Exists ? Files.GetFileType(info.Extension) : FileGroup.OTHER;
            if (group == FileGroup.IMAGES && IsPreviewChecked)
            {
                ShowImagePreview(file.path);
            }
            else if (group == FileGroup.MUSIC || group == FileGroup.VIDEO)
            {
                McMediaElement.Source = new Uri(file.path);
                // Opens the media paused; MediaOpened then shows the player.
                McMediaElement.Pause();
            }
        }

        /// <summary>
        /// Shows the details of a file, or of a folder, in the preview pane.
        /// </summary>
        private FileInfo ShowFileDetails(string path)
        {
            FileInfo info = new FileInfo(path);
            bool isFile = info.Exists;
            fileName.Text = info.Name;
            fileDIrectory.Text = isFile ? info.DirectoryName : Path.GetDirectoryName(path);
            fileSize.Text = isFile ? (info.Length / 1024).ToString() + " KB" : "";
            fileExtension.Text = isFile ? info.Extension : "";
            fileAttribute.Text = info.Attributes.ToString();
            fileCreated.Text = info.CreationTime.ToString();
            fileLastWriteTime.Text = info.LastWriteTime.ToString();
            return info;
        }

        private void ShowImagePreview(string path)
        {
            try
            {
                // OnLoad reads the whole file, so the preview does not lock it against a rename.
                BitmapFrame frame = BitmapFrame.Create(new Uri(path), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                perviewImage.Source = frame;
                imgSizeInPixel.Text = frame.PixelWidth + " x " + frame.PixelHeight + " pixels";
                imgHeightWidth.Text = (frame.PixelWidth / frame.DpiX).ToString("0.##") + " x " + (frame.PixelHeight / frame.DpiY).ToString("0.##") + " inches";
                imgResolution.Text = Math.Round(frame.DpiX) + " x " + Math.Round(frame.DpiY) + " dpi";
                BitmapMetadata metadata = frame.Metadata as BitmapMetadata;
                imgDateTaken.Text = metadata == null ? "" : metadata.DateTaken;
            }
            // A picture the decoders cannot read, or without readable metadata, keeps what is shown.
            catch (Exception) { }
        }

        /// <summary>
        /// Empties the preview pane and closes the media.
        /// </summary>
        private void ClearPreview()
        {
            foreach (TextBlock text in new[] { fileName, fileDIrectory, fileSize, fileExtension, fileAttribute, fileCreated, fileLastWriteTime, imgHeightWidth, imgResolution, imgSizeInPixel, imgDateTaken })
            {
                text.Text = "";
            }
            perviewImage.Source = null;
            imgMmp3ImgPreview.Source = null;
            McMediaElement.Source = null;
            imgMmp3ImgPreview.Visibility = Visibility.Collapsed;
            McMediaElement.Visibility = Visibility.Collapsed;
            mediaButtons.Visibility = Visibility.Collapsed;
        }

        private void ChkShowImagePriview_Checked(object sender, RoutedEventArgs e)
        {
            IsPreviewChecked = true;
            if (!tabmp3.IsSelected)
            {
                ListViewFiles_SelectionChanged(null, null);
            }
        }

        private void ChkShowImagePriview_Unchecked(object sender, RoutedEventArgs e)
        {
            IsPreviewChecked = false;
            perviewImage.Source = null;
        }

        private void Element_MediaOpened(object sender, RoutedEventArgs e)
        {
            McMediaElement.Visibility = Shown(McMediaElement.HasVideo);
            mediaButtons.Visibility = Visibility.Visible;
        }

        private void Element_MediaEnded(object sender, RoutedEventArgs e)
        {
            McMediaElement.Stop();
        }

        /// <summary>
        /// Media that cannot be played keeps only its details.
        /// </summary>
        private void Media_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            McMediaElement.Source = null;
            McMediaElement.Visibility = Visibility.Collapsed;
            mediaButtons.Visibility = Visibility.Collapsed;
        }

        private void OnMouseDownPlayMedia(object sender, MouseButtonEventArgs e)
        {
            McMediaElement.Play();
        }

        private void OnMouseDownPauseMedia(object sender, MouseButtonEventArgs e)
        {
            McMediaElement.Pause();
        }

        private void OnMouseDownStopMedia(object sender, MouseButtonEventArgs e)
        {
            McMediaElement.Stop();
        }

        #endregion Preview

        #region List

        /// <summary>
        /// The path of the selected row, or null when none is selected or it is not on disk
        /// (a Google Drive row, or a file gone since it was added).
        /// </summary>
        private string SelectedFilePath()
        {
            Files file = ListViewFiles.SelectedItem as Files;
            return file != null && (File.Exists(file.path) || Directory.Exists(file.path)) ? file.path : null;
        }

        /// <summary>
        /// The menu opens over a selected row; a row that is not on disk can only be removed.
        /// </summary>
        private void ListViewFiles_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (ListViewFiles.SelectedItem == null)
            {
                e.Handled = true;
                return;
            }
            bool onDisk = SelectedFilePath() != null;
            menuOpen.IsEnabled = onDisk;
            menuOpenFileLocation.IsEnabled = onDisk;
            menuOpenProperties.IsEnabled = onDisk;
        }

        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            string path = SelectedFilePath();
            if (path != null)
                Process.Start(path);
        }

        private void menuOpenFileLocation_Click(object sender, RoutedEventArgs e)
        {
            string path = SelectedFilePath();
            if (path != null)
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
        }

        private void menuRemove_Click(object sender, RoutedEventArgs e)
        {
            ObservableCollection<Files> list = (ObservableCollection<Files>)ListViewFiles.ItemsSource;
            foreach (Files file in ListViewFiles.SelectedItems.Cast<Files>().ToList())
            {
                list.Remove(file);
            }
            ShowListCount();
        }

        private void menuOpenProperties_Click(object sender, RoutedEventArgs e)
        {
            string path = SelectedFilePath();
            if (path != null)
                ShowFileProperties(path);
        }

        /// <summary>
        /// Opens the shell's properties dialog of a file or folder.
        /// </summary>
        private void ShowFileProperties(string path)
        {
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(info);
            info.fMask = SEE_MASK_INVOKEIDLIST;
            info.hwnd = new WindowInteropHelper(this).Handle;
            info.lpVerb = "properties";
            info.lpFile = path;
            info.nShow = SW_SHOW;
            ShellExecuteEx(ref info);
        }

        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;
        private const int SW_SHOW = 5;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        /// <summary>
        /// Sorts the list by the clicked column: by its binding's property, or by the header's
        /// Tag for a templated column; a second click on the same column reverses the order.
        /// </summary>
        private void gridviewColumnHeader_click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            if (headerClicked == null || headerClicked.Column == null || ListViewFiles.ItemsSource == null)
            {
                return;
            }
            Binding binding = headerClicked.Column.DisplayMemberBinding as Binding;
            string sortBy = binding != null ? binding.Path.Path : headerClicked.Tag as string;
            if (sortBy == null)
            {
                return;
            }
            ListSortDirection direction = headerClicked == _lastHeaderClicked && _lastDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            ICollectionView view = CollectionViewSource.GetDefaultView(ListViewFiles.ItemsSource);
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription(sortBy, direction));
            view.Refresh();
            _lastHeaderClicked = headerClicked;
            _lastDirection = direction;
        }

        private void btnClearList_Click(object sender, RoutedEventArgs e)
        {
            if (CustomMessageBox.Show(this, "Do you want to clear the list and its applied rules?", "MiriNo", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                ClearList();
            }
        }

        /// <summary>
        /// Empties the selected tab's list together with its applied rules.
        /// </summary>
        private void ClearList()
        {
            if (tabmp3.IsSelected)
            {
                allMp3Items.Clear();
                filteredSongs.Clear();
                mp3Items = allMp3Items;
                listMp3Files.ItemsSource = null;
                Mp3appliedRules.Clear();
                isItuneFilesLoaded = false;
                ClearFilterCount();
            }
            else if (tabfolders.IsSelected)
            {
                folders.Clear();
                appliedFolderRules.Clear();
            }
            else if (FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                GDFiles.Clear();
                appliedGDFilesRules.Clear();
            }
            else
            {
                items.Clear();
                appliedRules.Clear();
            }
            ShowSelectedTab();
        }

        /// <summary>
        /// Checks every row of the shown list while one is unchecked, otherwise unchecks them all.
        /// </summary>
        private void btnListSelection_Click(object sender, RoutedEventArgs e)
        {
            ListView list = tabmp3.IsSelected ? listMp3Files : ListViewFiles;
            bool check = list.Items.OfType<Files>().Any(f => !f.Checked) || list.Items.OfType<Mp3Files>().Any(m => !m.Checked);
            foreach (Files file in list.Items.OfType<Files>())
            {
                file.Checked = check;
            }
            foreach (Mp3Files song in list.Items.OfType<Mp3Files>())
            {
                song.Checked = check;
            }
            btnUnSelectAll.Content = check ? "Unselect All" : "Select All";
        }

        /// <summary>
        /// Fills the destination box of the shown list: folders move and copy to
        /// outputDirectoryFoldersText, files to outputDirectoryText.
        /// </summary>
        private void btnOutputDirectory_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.IWin32Window win = new OldWindow(((HwndSource)PresentationSource.FromVisual(this)).Handle);
            if (folderDialog.ShowDialog(win) == System.Windows.Forms.DialogResult.OK)
            {
                (tabfolders.IsSelected ? outputDirectoryFoldersText : outputDirectoryText).Text = folderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Each file row's new path follows the destination as it is typed.
        /// </summary>
        private void outputDirectoryText_TextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (Files f in items)
            {
                f.fileNewPath = TargetPath(outputDirectoryText.Text, f.fileName);
            }
        }

        private void outputDirectoryFoldersText_TextChanged(object sender, TextChangedEventArgs e)
        {
            foreach (Files f in folders)
            {
                f.fileNewPath = TargetPath(outputDirectoryFoldersText.Text, f.fileName);
            }
        }

        private static string TargetPath(string folder, string name)
        {
            return folder.Trim() == string.Empty ? "" : folder.TrimEnd('\\') + "\\" + name;
        }

        #endregion List

        #region Run

        /// <summary>
        /// A free name beside an existing file: "name (1).ext", "name (2).ext" and so on.
        /// </summary>
        private string GetNextFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            return NextFreeName(fileName.Substring(0, fileName.Length - extension.Length), extension);
        }

        /// <summary>
        /// A free name beside an existing folder: "name (1)", "name (2)" and so on.
        /// </summary>
        private string GetNextFolderName(string folderName)
        {
            return NextFreeName(folderName.TrimEnd('\\'), "");
        }

        /// <summary>
        /// The path itself while nothing holds it, else the next free numbered file name.
        /// </summary>
        private string NextAvailableFilename(string path)
        {
            return File.Exists(path) || Directory.Exists(path) ? GetNextFileName(path) : path;
        }

        private string NextFreeName(string start, string end)
        {
            string name;
            int number = 1;
            do
            {
                name = start + string.Format(numberPattern, number++) + end;
            }
            while (File.Exists(name) || Directory.Exists(name));
            return name;
        }

        /// <summary>
        /// Hides the progress popup and shows the run's summary with the rules of its list; with
        /// "Keep the list" the list and its rules stay, otherwise they are cleared. A run that
        /// stopped shows no summary.
        /// </summary>
        private void Main_Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            popUpManager.HidePopUp();
            if (e.Error != null)
            {
                CustomMessageBox.Show(this, e.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            if (e.Cancelled)
            {
                return;
            }
            resultItem = (ObservableCollection<FIleoperarionResults>)e.Result;
            Results results = new Results(resultItem, FileOperationMode == (int)FileMode.GOOGLE_DRIVE ? appliedGDFilesRules : appliedRules, appliedFolderRules, Mp3appliedRules);
            results.RegisterActionEventHandler += (s, a) => popUpManager.HidePopUp();
            results.CancelActionEventHandler += (s, a) =>
            {
                popUpManager.HidePopUp();
                ClearList();
            };
            popUpManager.ShowPopUpWithContent(results);
        }

        #endregion Run
    }
}
