using MiriNo.Model;
using MiriNo.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MiriNo
{
    public partial class MainWindow : Window
    {
        #region Mp3 tag fixer

        /// <summary>
        /// Adds MP3 rows to the list: the .mp3 files among locations (both callers pass an empty
        /// path). Tags are read on loadMp3FIlesWorker while ImgLoadingFiles shows; files already listed
        /// or without readable tags are skipped.
        /// </summary>
        private void loadMp3FIles(string path, List<string> locations)
        {
            if (loadMp3FIlesWorker.IsBusy)
                return;
            loadMp3FIlesWorker = new BackgroundWorker();
            loadMp3FIlesWorker.DoWork += (s, d) =>
            {
                List<Mp3Files> rows = new List<Mp3Files>();
                foreach (string file in locations.Where(p => p.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase) && File.Exists(p)))
                {
                    try
                    {
                        using (TagLib.File tags = TagLib.File.Create(file))
                        {
                            Mp3Files row = new Mp3Files { path = file, filename = Path.GetFileName(file), Checked = true };
                            row.fileNewName = row.filename;
                            ReadMp3Tags(row, tags.Tag);
                            rows.Add(row);
                        }
                    }
                    catch (Exception) { }
                }
                d.Result = rows;
            };
            loadMp3FIlesWorker.RunWorkerCompleted += (s, c) =>
            {
                ImgLoadingFiles.Visibility = Visibility.Collapsed;
                if (c.Error != null)
                {
                    CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                HashSet<string> listed = new HashSet<string>(allMp3Items.Select(m => m.path));
                foreach (Mp3Files row in (List<Mp3Files>)c.Result)
                {
                    if (!listed.Add(row.path))
                        continue;
                    row.id = allMp3Items.Count + 1;
                    allMp3Items.Add(row);
                }
                filteredSongs.Clear();
                mp3Items = allMp3Items;
                listMp3Files.ItemsSource = mp3Items;
                selectedItemSource = itemSourceSelection.allSongs;
                CountMissingTags();
                txtTotalFiles.Text = "Total Files(" + mp3Items.Count.ToString() + ")";
                if (mp3Items.Count > 0)
                {
                    btnClearList.Visibility = Visibility.Visible;
                    btnUnSelectAll.Visibility = Visibility.Visible;
                    btnAllSongs.IsEnabled = true;
                    btnAllSongs.Visibility = Visibility.Visible;
                }
            };
            ImgLoadingFiles.Visibility = Visibility.Visible;
            loadMp3FIlesWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Sets the row's tag fields and its six missing flags from the tag; the artist is the
        /// performers, or the album artists when there are none.
        /// </summary>
        private static void ReadMp3Tags(Mp3Files row, TagLib.Tag tag)
        {
            row.title = tag.Title ?? "";
            row.artist = JoinedArtist(tag);
            row.album = tag.Album ?? "";
            row.year = tag.Year == 0 ? "" : tag.Year.ToString();
            row.genere = string.Join(",", tag.Genres);
            row.isTitleMissing = row.title == "";
            row.isArtistMissing = row.artist == "";
            row.isAlbumMissing = row.album == "";
            row.isYearMissing = row.year == "";
            row.isGenerMissing = row.genere == "";
            row.isCoverArtMissing = tag.Pictures.Length == 0;
        }

        private static string JoinedArtist(TagLib.Tag tag)
        {
            return string.Join(",", tag.Performers.Length > 0 ? tag.Performers : tag.AlbumArtists);
        }

        private static string[] SplitTag(string text)
        {
            return (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static uint ParseTag(string text)
        {
            uint value;
            uint.TryParse(text, out value);
            return value;
        }

        /// <summary>
        /// Writes the row's title, artist, album, year, genre and its albumPath cover to its file
        /// (the Rename worker calls it before renaming), then reads the flags back. Throws on a
        /// file it cannot write.
        /// </summary>
        private void udateTagsInRename(Mp3Files item)
        {
            using (TagLib.File file = TagLib.File.Create(item.path))
            {
                TagLib.Tag tag = file.Tag;
                tag.Title = item.title;
                // Album artists are kept unless the artist was changed.
                if (item.artist != JoinedArtist(tag))
                    tag.Performers = SplitTag(item.artist);
                tag.Album = item.album;
                tag.Year = ParseTag(item.year);
                tag.Genres = SplitTag(item.genere);
                if (File.Exists(item.albumPath))
                    tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(item.albumPath) };
                file.Save();
                ReadMp3Tags(item, tag);
            }
        }

        /// <summary>
        /// Counts the missing flags of all songs into the six counters and shows them in the filter menu.
        /// </summary>
        private void CountMissingTags()
        {
            missingTitle = allMp3Items.Count(m => m.isTitleMissing);
            missingArtist = allMp3Items.Count(m => m.isArtistMissing);
            missingAlbum = allMp3Items.Count(m => m.isAlbumMissing);
            missingYear = allMp3Items.Count(m => m.isYearMissing);
            missingGener = allMp3Items.Count(m => m.isGenerMissing);
            missingCoverArt = allMp3Items.Count(m => m.isCoverArtMissing);
            ShowFilterCount(allMp3Items.Count);
        }

        private void ClearFilterCount()
        {
            missingTitle = missingArtist = missingAlbum = missingYear = missingGener = missingCoverArt = 0;
            ShowFilterCount(0);
        }

        private void ShowFilterCount(int allSongs)
        {
            lbiAllSongs.Text = "All Songs(" + allSongs + ")";
            lbiTitleMissing.Text = "Missing Title(" + missingTitle + ")";
            lbiMsiingArtist.Text = "Missing Artist(" + missingArtist + ")";
            lbiMissingAlbum.Text = "Missing Album(" + missingAlbum + ")";
            lbiMissingYear.Text = "Missing Year(" + missingYear + ")";
            lbiMissingGener.Text = "Missing Genre(" + missingGener + ")";
            lbiMissingAlbumArt.Text = "Missing Cover Art(" + missingCoverArt + ")";
        }

        /// <summary>
        /// Applies the chosen name pattern again, for names made before the tags were edited.
        /// </summary>
        private void btnRefreshMp3List_Click(object sender, RoutedEventArgs e)
        {
            cmbxMP3PattrnNewName_SelectionChanged(null, null);
        }

        /// <summary>
        /// Shows the chosen pattern and names the checked songs by it; iTunes songs keep their
        /// names, as rules do not apply to them.
        /// </summary>
        private void cmbxMP3PattrnNewName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem pattern = cmbxMP3PattrnNewName.SelectedItem as ComboBoxItem;
            if (pattern == null)
                return;
            txtMp3Pattern.Text = pattern.Content + ".mp3";
            if (!isItuneFilesLoaded)
            {
                UpdateNewName(pattern.Content.ToString());
            }
        }

        /// <summary>
        /// A rule entry is not selectable: only its remove button acts on it.
        /// </summary>
        private void listBoxMp3Files_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxMp3Files.SelectedIndex != -1)
                listBoxMp3Files.SelectedIndex = -1;
        }

        /// <summary>
        /// Shows the selected song's file details and its cover in the preview pane.
        /// </summary>
        private void ListViewMp3Files_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ClearPreview();
            Mp3Files item = listMp3Files.SelectedItem as Mp3Files;
            if (item == null || !File.Exists(item.path))
                return;
            ShowFileDetails(item.path);
            try
            {
                using (TagLib.File file = TagLib.File.Create(item.path))
                {
                    if (file.Tag.Pictures.Length > 0)
                    {
                        BitmapImage img = new BitmapImage();
                        img.BeginInit();
                        img.StreamSource = new MemoryStream(file.Tag.Pictures[0].Data.Data);
                        img.EndInit();
                        imgMmp3ImgPreview.Source = img;
                        imgMmp3ImgPreview.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The menu opens only over a selected song.
        /// </summary>
        private void Mp3ListViewFiles_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (listMp3Files.SelectedItem == null)
                e.Handled = true;
        }

        /// <summary>
        /// The path of the selected song, or null when none is selected or its file is gone.
        /// </summary>
        private string SelectedMp3Path()
        {
            Mp3Files item = listMp3Files.SelectedItem as Mp3Files;
            return item != null && File.Exists(item.path) ? item.path : null;
        }

        private void menuMp3Open_Click(object sender, RoutedEventArgs e)
        {
            string path = SelectedMp3Path();
            if (path != null)
                Process.Start(path);
        }

        private void menuMp3OpenFileLocation_Click(object sender, RoutedEventArgs e)
        {
            string path = SelectedMp3Path();
            if (path != null)
                Process.Start("explorer.exe", "/select,\"" + path + "\"");
        }

        private void menuMp3OpenProperties_Click(object sender, RoutedEventArgs e)
        {
            string path = SelectedMp3Path();
            if (path != null)
                ShowFileProperties(path);
        }

        /// <summary>
        /// Writes the tag editor's fields and chosen cover to its file, refreshes the row and closes
        /// the editor. The artist and composer are written only when changed, as the editor shows
        /// just the album artists and the first composer.
        /// </summary>
        private void UpdateTagEditor_RegisterActionEventHandler(object sender, RoutedEventArgs e)
        {
            UpdateTags editor = sender as UpdateTags;
            try
            {
                using (TagLib.File file = TagLib.File.Create(editor.targetPath))
                {
                    TagLib.Tag tag = file.Tag;
                    tag.Title = editor.txtTagTitle.Text;
                    if (editor.txtTagArtist.Text != string.Join(",", tag.AlbumArtists))
                    {
                        tag.AlbumArtists = SplitTag(editor.txtTagArtist.Text);
                        tag.Performers = SplitTag(editor.txtTagArtist.Text);
                    }
                    tag.Album = editor.txtTagAlbum.Text;
                    tag.Genres = SplitTag(editor.txtGenere.Text);
                    tag.Year = ParseTag(editor.txtTagYear.Text);
                    tag.Disc = ParseTag(editor.txtDisk.Text);
                    tag.Track = ParseTag(editor.txtTrack.Text);
                    tag.Copyright = editor.txtPadding.Text;
                    tag.Lyrics = editor.txtTagLyrics.Text;
                    tag.Comment = editor.txtTagComment.Text;
                    if (editor.txtCompser.Text != (tag.FirstComposer ?? ""))
                        tag.Composers = editor.txtCompser.Text == "" ? new string[0] : new[] { editor.txtCompser.Text };
                    if (!string.IsNullOrEmpty(editor.imgPath))
                        tag.Pictures = new TagLib.IPicture[] { new TagLib.Picture(editor.imgPath) };
                    file.Save();

                    Mp3Files row = allMp3Items.FirstOrDefault(m => m.id == this.current_ID);
                    if (row != null)
                        ReadMp3Tags(row, tag);
                }
                CountMissingTags();
                this.popUpManager.HidePopUp();
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void UpdateTagEditorr_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            this.popUpManager.HidePopUp();
        }

        private void btnBulkTagRenaming_Click(object sender, RoutedEventArgs e)
        {
            if (Main_Worker.IsBusy == false && mp3Items.Count > 0)
            {
                BulkTags bulkTagEditor = new BulkTags();
                bulkTagEditor.CancelActionEventHandler += new RoutedEventHandler(bulkTagEditor_CancelActionEventHandler);
                bulkTagEditor.RegisterActionEventHandler += new RoutedEventHandler(bulkTagEditor_RegisterActionEventHandler);
                popUpManager.ShowPopUpWithContent(bulkTagEditor);
            }
        }

        /// <summary>
        /// Sets the bulk fields on the checked songs of the filter in use and writes them to their
        /// files; a song that cannot be written shows the error as its status.
        /// </summary>
        private void bulkTagEditor_RegisterActionEventHandler(object sender, RoutedEventArgs e)
        {
            BulkTags bulk = sender as BulkTags;
            bool titleFromName = bulk.chktitle.IsChecked == true;
            if (selectedItemSource == itemSourceSelection.filterSongs)
                UpdateMssingTags(bulk.txtartist.Text, bulk.txtAlbum.Text, bulk.txtYear.Text, bulk.txtGenere.Text, bulk.txtAlbumCoverPath, titleFromName);
            else
                UpdateTags(bulk.txtartist.Text, bulk.txtAlbum.Text, bulk.txtYear.Text, bulk.txtGenere.Text, bulk.txtAlbumCoverPath, titleFromName);
            foreach (Mp3Files item in listMp3Files.Items)
            {
                if (item.Checked)
                {
                    try
                    {
                        udateTagsInRename(item);
                    }
                    catch (Exception ex)
                    {
                        item.ErrorStatus = ex.Message;
                    }
                }
            }
            CountMissingTags();
            this.popUpManager.HidePopUp();
        }

        #endregion Mp3 tag fixer
    }
}
