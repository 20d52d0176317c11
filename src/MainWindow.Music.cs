/*
 * Handles the music side of the main window: bulk tag edits on checked songs, new file names built
 * from tag patterns, loading track locations from the iTunes library XML, filtering the song list
 * by missing tags, and a few pop-ups and organize settings. Songs are held in allMp3Items (the
 * full list), mp3Items (the list most methods walk) and filteredSongs (the last filter's result),
 * and listMp3Files shows one of these through ItemsSource. The filters, the all-songs reset and
 * the iTunes loader act only while Main_Worker is idle. Each missing-tag filter collects its
 * matches on a BackgroundWorker and binds the result when the worker completes. The rename methods
 * only set each checked song's fileNewName, and the tag methods assign fields on the song objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using MiriNo.Model;
using MiriNo.Common;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Reflection;
using TagLib;
using System.ComponentModel;
using MiriNo.UserControls;
using CustomEnumerator;
using Microsoft.Win32;
using Google.Apis.Auth.OAuth2;
using Newtonsoft.Json;
using System.Windows.Forms;
using Button = System.Windows.Controls.Button;
using ListBox = System.Windows.Controls.ListBox;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
using ComboBoxItem = System.Windows.Controls.ComboBoxItem;
using ComboBox = System.Windows.Controls.ComboBox;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using File = System.IO.File;
using Freedb;


namespace MiriNo
{
    public partial class MainWindow : Window
    {
        //Update missing Tags
        private void UpdateMssingTags(string artist, string album, string year, string genere, string coverpath, bool fillEmptyTitle)
        {
            // Walks filteredSongs, the songs gathered by the last missing-tag filter, not the
            // whole library, and changes only the songs that are checked.
            foreach (var item in filteredSongs)
            {
                if (item.Checked)
                {
                    // Only a null or empty title is filled, so a title made of spaces is kept as
                    // it is.
                    if (fillEmptyTitle && string.IsNullOrEmpty(item.title))
                    {
                        // An empty title becomes the file name without its extension, for example
                        // "song.mp3" gives "song".
                        item.title = Path.GetFileNameWithoutExtension(item.filename);
                    }
                    // Each field is written only when its argument holds a character other than a
                    // plain space, so "" or "   " leaves the existing tag alone while "Rock"
                    // overwrites genere on every checked song. A tab or newline counts as content.
                    if (!ConsistsOfWhiteSpace(artist)) item.artist = artist;
                    if (!ConsistsOfWhiteSpace(album)) item.album = album;
                    if (!ConsistsOfWhiteSpace(year)) item.year = year;
                    if (!ConsistsOfWhiteSpace(genere)) item.genere = genere;
                    if (!ConsistsOfWhiteSpace(coverpath)) item.albumPath = coverpath;
                }
            }
        }

        /// <summary>
        /// Returns true when every character is ' ', and also for the empty string because the loop
        /// never runs. Any other character, including a tab, gives false. s must not be null, since
        /// foreach over a null string throws NullReferenceException.
        /// </summary>
        public bool ConsistsOfWhiteSpace(string s)
        {
            foreach (char c in s)
            {
                if (c != ' ')
                    return false;
            }
            return true;
        }


        private void UpdateTags(string artist, string album, string year, string genere, string coverpath, bool fillEmptyTitle)
        {
            // Unlike UpdateMssingTags, this walks whatever the list control currently shows, which
            // is all songs or a filter result depending on its ItemsSource. Every item must be an
            // Mp3Files, or the as cast yields null and reading Checked throws.
            foreach (var item in listMp3Files.Items)
            {
                var mp3Item = item as Mp3Files;
                if (mp3Item.Checked)
                {
                    // Same rules as the missing-tags version: only null or empty titles take the
                    // file name without its extension, and each argument that is not blank
                    // overwrites its field.
                    if (fillEmptyTitle && string.IsNullOrEmpty(mp3Item.title))
                    {
                        mp3Item.title = Path.GetFileNameWithoutExtension(mp3Item.filename);
                    }
                    if (!ConsistsOfWhiteSpace(artist)) mp3Item.artist = artist;
                    if (!ConsistsOfWhiteSpace(album)) mp3Item.album = album;
                    if (!ConsistsOfWhiteSpace(year)) mp3Item.year = year;
                    if (!ConsistsOfWhiteSpace(genere)) mp3Item.genere = genere;
                    if (!ConsistsOfWhiteSpace(coverpath)) mp3Item.albumPath = coverpath;
                }
            }
        }

        //Update new NAme

        private void UpdateNewName(string namePattern)
        {
            // Keys are compared ordinally and case-sensitively, so the title-then-album pattern
            // must arrive spelled "TItle_Album" with that capital I. Any other string, such as
            // "Title_Album", changes nothing.
            if (namePattern.Equals("Title_Artist"))
            { 
                RenameToTitle_Artist();
            }
            else if (namePattern.Equals("Artist_Title"))
            { 
                RenameToArtist_TItle();
            }
            else if (namePattern.Equals("TItle_Album"))
            { 
                RenameToTItle_Album();
            }
            else if (namePattern.Equals("Album_Title"))
            { 
                RenameToAlbum_Title();
            }
        }

        
        
        /// <summary>
        /// Sets fileNewName for each checked song to album, underscore, title and ".mp3", passed
        /// through GetSafeFilename. Album "Hits" and title "Intro" give "Hits_Intro.mp3" before
        /// that call, and an empty title gives "Hits_.mp3". Unchecked songs keep their previous
        /// fileNewName.
        /// </summary>
        private void RenameToAlbum_Title()
        {
            this.newNameNumber = 1;
            foreach (Mp3Files item in mp3Items)
            {
                if (item.Checked)
                {
                    // Applied rules are dropped, and the rule list box is emptied and unbound,
                    // when the first checked song is reached. After Clear the count is zero, so
                    // later songs skip this step. If no song is checked, the rules stay.
                    if (Mp3appliedRules.Count > 0)
                    {
                        Mp3appliedRules.Clear();
                        listBoxMp3Files.Items.Clear();
                        listBoxMp3Files.ItemsSource = null;
                    }

                    string MP3NewName = item.album + "_" + item.title + ".mp3";
                    item.fileNewName = GetSafeFilename(MP3NewName);
                    // newNameNumber starts at 1 and rises once per checked song, so three checked
                    // songs leave it at 4. The name built here does not include it.
                    this.newNameNumber++;
                }
            }
        }

        /// <summary>
        /// Same steps as RenameToAlbum_Title with the parts swapped: title "Intro" and album "Hits"
        /// give "Intro_Hits.mp3".
        /// </summary>
        private void RenameToTItle_Album()
        {
            this.newNameNumber = 1;
            foreach (Mp3Files item in mp3Items)
            {
                if (item.Checked)
                {
                    if (Mp3appliedRules.Count > 0)
                    {
                        Mp3appliedRules.Clear();
                        listBoxMp3Files.Items.Clear();
                        listBoxMp3Files.ItemsSource = null;
                    }

                    string MP3NewName = item.title + "_" + item.album + ".mp3";
                    item.fileNewName = GetSafeFilename(MP3NewName);
                    this.newNameNumber++;
                }
            }
        }

        /// <summary>
        /// Artist then title: artist "Band" and title "Intro" give "Band_Intro.mp3". Rules are
        /// cleared and the counter runs exactly as in the other rename methods.
        /// </summary>
        private void RenameToArtist_TItle()
        {
            this.newNameNumber = 1;
            foreach (Mp3Files item in mp3Items)
            {
                if (item.Checked)
                {
                    if (Mp3appliedRules.Count > 0)
                    {
                        Mp3appliedRules.Clear();
                        listBoxMp3Files.Items.Clear();
                        listBoxMp3Files.ItemsSource = null;
                    }

                    string MP3NewName = item.artist + "_" + item.title + ".mp3";
                    item.fileNewName = GetSafeFilename(MP3NewName);
                    this.newNameNumber++;
                }
            }
        }

        /// <summary>
        /// Title then artist: title "Intro" and artist "Band" give "Intro_Band.mp3", with the same
        /// rule clearing and counting as the other rename methods.
        /// </summary>
        private void RenameToTitle_Artist()
        {
            this.newNameNumber = 1;
            foreach (Mp3Files item in mp3Items)
            {
                if (item.Checked)
                {
                    if (Mp3appliedRules.Count > 0)
                    {
                        Mp3appliedRules.Clear();
                        listBoxMp3Files.Items.Clear();
                        listBoxMp3Files.ItemsSource = null;
                    }

                    string MP3NewName = item.title + "_" + item.artist + ".mp3";
                    item.fileNewName = GetSafeFilename(MP3NewName);
                    this.newNameNumber++;
                }
            }
        }






        #region Pop-ups, song filters and organize settings


        /// <summary>
        /// Cancelling the bulk tag editor only hides the pop-up through popUpManager and leaves
        /// every song's tags as they are.
        /// </summary>
        private void bulkTagEditor_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            this.popUpManager.HidePopUp();
        }

        bool RenameCase = false;




        /// <summary>
        /// When the rule combo box loads, the general panel is the only rule panel left visible.
        /// The pattern, new-name, remove, replace, string, case, number, insert and date panels all
        /// start collapsed.
        /// </summary>
        private void cmboxAddRules_Loaded(object sender, RoutedEventArgs e)
        {
            this.pnlGeneral.Visibility = Visibility.Visible;
            this.pnlMp3Pattern.Visibility = Visibility.Collapsed;
            this.pnINewName.Visibility = Visibility.Collapsed;
            this.pnlRemoveText.Visibility = Visibility.Collapsed;
            this.pnlReplaceText.Visibility = Visibility.Collapsed;
            this.pnlString.Visibility = Visibility.Collapsed;
            this.pnlStringLowerCase.Visibility = Visibility.Collapsed;
            this.pnlStringUpperCase.Visibility = Visibility.Collapsed;
            this.pnlStartWithNumber.Visibility = Visibility.Collapsed;
            this.pnInsertAT.Visibility = Visibility.Collapsed;
            this.pnlDateTime.Visibility = Visibility.Collapsed;
            
        }

        /// <summary>
        /// Opens the single-song tag editor for the row whose button was clicked, taking the row's
        /// Mp3Files from the button's DataContext. Nothing happens while Main_Worker is busy.
        /// </summary>
        private void SingleItemUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (Main_Worker.IsBusy == false)
            {
                Button btn = sender as Button;
                Mp3Files item = btn.DataContext as Mp3Files;
                // current_ID is recorded before the file check, so it holds the clicked song's id
                // even when the method returns because the file no longer exists.
                this.current_ID = item.id;

                if (!File.Exists(item.path))
                    return;

                // The editor opens only while the MP3 tab is selected. The UpdateTags control gets
                // the song's path, and its cancel and register events are wired before
                // popUpManager shows it.
                if (this.tabmp3.IsSelected)
                {
                    if (item == null)
                    {
                        return;
                    }
                    else
                    {
                        if (File.Exists(item.path) == true)
                        {
                            UpdateTags tagEditor = new UpdateTags(item.path);
                            tagEditor.CancelActionEventHandler += new RoutedEventHandler(UpdateTagEditorr_CancelActionEventHandler);
                            tagEditor.RegisterActionEventHandler += new RoutedEventHandler(UpdateTagEditor_RegisterActionEventHandler);
                            popUpManager.ShowPopUpWithContent(tagEditor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The long path pop-up wires both register and cancel, and each handler below only hides
        /// the pop-up.
        /// </summary>
        private void btnLongPathResolver_Click(object sender, RoutedEventArgs e)
        {
            MiriNo.UserControls.LongPaths longPathsPopup = new MiriNo.UserControls.LongPaths();
            longPathsPopup.CancelActionEventHandler += new RoutedEventHandler(LongPaths_CancelActionEventHandler);
            longPathsPopup.RegisterActionEventHandler += new RoutedEventHandler(LongPaths_RegisterActionEventHandler);
            popUpManager.ShowPopUpWithContent(longPathsPopup);
        }


        /// <summary>
        /// The organize help pop-up wires only cancel, which hides it.
        /// </summary>
        private void btnHelpOrganize_Click(object sender, RoutedEventArgs e)
        {
            MiriNo.UserControls.HelpOrganize ucOrganize = new MiriNo.UserControls.HelpOrganize();
            ucOrganize.CancelActionEventHandler += new RoutedEventHandler(UCOrganize_CancelActionEventHandler);
            popUpManager.ShowPopUpWithContent(ucOrganize);
        }

        private void UCOrganize_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            this.popUpManager.HidePopUp();
        }

        #region Long path pop-up
        private void LongPaths_RegisterActionEventHandler(object sender, RoutedEventArgs e)
        {
            this.popUpManager.HidePopUp();
        }

        private void LongPaths_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            this.popUpManager.HidePopUp();
        }
        #endregion Long path pop-up

        /// <summary>
        /// Loads song locations from the iTunes library XML into the song list. It resets the
        /// loaded flag if the list has been emptied, asks before replacing songs already listed,
        /// then parses the library or reports that the library file is missing.
        /// </summary>
        private void radioItuneMusic_Click(object sender, RoutedEventArgs e)
        {
            if (Main_Worker.IsBusy == false)
            {
                ClearFilterCount();
                // A set flag with an empty list means the songs were cleared since the last load,
                // so the flag is reset and a new load is allowed.
                if (this.isItuneFilesLoaded)
                {
                    if (mp3Items.Count == 0)
                    {
                        this.isItuneFilesLoaded = false;
                    }
                }

                if (!this.isItuneFilesLoaded && mp3Items.Count > 0)
                {

                    // Declining returns with the list untouched. Accepting clears the preview, the
                    // songs, the applied rules, both list bindings, the counters and two buttons
                    // before loading.
                    if (CustomMessageBox.Show(this, "Loading the iTunes music will clear the current MP3 songs from the list. Proceed?", "Easy File Renamer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {                        
                        ClearPreview();
                        this.mp3Items.Clear();
                        this.listMp3Files.ItemsSource = null;
                        this.listBoxMp3Files.Items.Clear();
                        this.Mp3appliedRules.Clear();
                        this.listBoxMp3Files.ItemsSource = null;
                        ClearFilterCount();
                        this.txtTotalFiles.Text = "";
                        this.btnClearList.Visibility = Visibility.Collapsed;
                        this.btnUnSelectAll.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        return;
                    }
                }
                if (!this.isItuneFilesLoaded)
                {
                    var locations = new List<string>();
                    // The path is stored in ItuneFilePath for the existence check, and the reader
                    // opens it through a second GetItunesLibPath call.
                    this.ItuneFilePath = Functions.GetItunesLibPath();
                    if (File.Exists(this.ItuneFilePath))
                    {
                        // DTD processing is set to Ignore and the resolver to null, so the plist's
                        // DOCTYPE is skipped and no external resource is resolved while loading.
                        var readerSettings = new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null };
                        XDocument libraryDocument;
                        using (var reader = System.Xml.XmlReader.Create(Functions.GetItunesLibPath(), readerSettings))
                        {
                            libraryDocument = XDocument.Load(reader);
                        }
                        var encodedLocations = (from key in libraryDocument.Descendants("plist").Elements("dict").Elements("dict").Elements("dict").Elements("key")
                                   where key.Value == "Location"
                                   select key.ElementsAfterSelf().FirstOrDefault().Value.Replace("file://localhost/", "").Replace("%20", " ")).ToList();
                        foreach (var encodedLocation in encodedLocations)
                        {
                            locations.Add(Uri.UnescapeDataString(encodedLocation).Replace(@"/", @"\"));
                        }

                        // loadMp3FIles receives an empty first argument and the decoded locations,
                        // and the loaded flag is set only once that call returns.
                        loadMp3FIles("", locations);
                        this.isItuneFilesLoaded = true;
                    }
                    else
                    {
                        // Without the library file, the all-songs button is disabled and hidden
                        // and the flag stays false, so a later click tries again.
                        CustomMessageBox.Show(this, "Either iTunes is not installed or you need to change iTunes settings. Please go to iTunes > Preferences > Advanced > Check Share iTunes library XML with other applications >  Restart application", "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                        ClearFilterCount();
                        btnAllSongs.IsEnabled = false;
                        btnAllSongs.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    // A click while the iTunes songs are already loaded and still listed only
                    // shows this message.
                    CustomMessageBox.Show(this, "iTunes Mp3 files already loaded.", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// With iTunes songs loaded, both screenDisable overlays become visible; otherwise nothing
        /// changes.
        /// </summary>
        private void chkRenameCase()
        {
            if (isItuneFilesLoaded)
            {
                this.screenDisable1.Visibility = Visibility.Visible;
                this.screenDisable.Visibility = Visibility.Visible;
            }
        }


        private void radiofolders_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void lbiTitleMissing_Click()
        {
            // The filter always starts from the full list held in allMp3Items, not from whatever the
            // previous filter left, and filteredSongs is emptied first so results never pile
            // up.
            this.mp3Items = allMp3Items;
            if (filteredSongs.Count > 0)
            { filteredSongs.Clear(); }
            // Only exceptions raised while setting up the worker reach the catch below. An
            // exception inside DoWork arrives later as c.Error in the completed handler.
            try
            {
                if (Main_Worker.IsBusy == false)
                {
                    if (mp3Items.Count > 0)
                    {
                        var worker = new BackgroundWorker();

                        // This runs on a worker thread. Each add to filteredSongs and each
                        // change to txtTotalFiles is marshalled through Dispatcher.Invoke because
                        // both are UI-bound. The filter reads mp3Items, which the completed
                        // handler below then reassigns.
                        worker.DoWork += (s, d) =>
                        {
                            foreach (var song in mp3Items)
                            {
                                if (song.isTitleMissing)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        filteredSongs.Add(song);
                                        txtTotalFiles.Text = "Missing Title(" + filteredSongs.Count.ToString() + ")";
                                    }));
                                }
                            }
                        };

                        // RunWorkerCompleted runs on the UI thread when the worker is started from
                        // it, so the binding is set here without Dispatcher. When nothing matched,
                        // the list keeps its previous source.
                        worker.RunWorkerCompleted += (s, c) =>
                        {
                            if (filteredSongs.Count > 0)
                            {
                                // Unlike the other filters, this one reassigns mp3Items to the
                                // filtered list itself. A later filter click restores it from
                                // allMp3Items before filtering again.
                                mp3Items = filteredSongs;
                                listMp3Files.ItemsSource = mp3Items;
                            }
                            if (c.Error != null)
                            {
                                CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Restores the full list: filteredSongs is emptied, mp3Items and the list binding point
        /// back at allMp3Items, both counters are rewritten and selectedItemSource becomes
        /// allSongs. The Count check reads the current mp3Items, so after a missing-title filter it
        /// counts the filtered songs.
        /// </summary>
        private void lbiAllSongs_Click()
        {
            if (Main_Worker.IsBusy == false)
            {
                if (mp3Items.Count > 0)
                {
                    filteredSongs.Clear();
                    mp3Items = allMp3Items;
                    listMp3Files.ItemsSource = mp3Items;
                    lbiAllSongs.Text = "All Songs(" + mp3Items.Count + ")";
                    txtTotalFiles.Text = "Total Files(" + mp3Items.Count.ToString() + ")";
                    selectedItemSource = itemSourceSelection.allSongs;
                }
            }
        }

        /// <summary>
        /// Same flow as the missing-title filter, testing isArtistMissing. When it completes, only
        /// the list binding moves to filteredSongs and selectedItemSource becomes filterSongs.
        /// </summary>
        private void lbiMsiingArtist_Click()
        {
            this.mp3Items = allMp3Items;
            if (filteredSongs.Count > 0)
            { filteredSongs.Clear(); }
            try
            {
                if (Main_Worker.IsBusy == false)
                {
                    if (mp3Items.Count > 0)
                    {
                        var worker = new BackgroundWorker();
                        // Each match is added and counted on the UI thread through
                        // Dispatcher.Invoke, so with three songs missing an artist the text reads
                        // "Missing Artist(1)", then "(2)", then "(3)".
                        worker.DoWork += (s, d) =>
                        {
                            foreach (var song in mp3Items)
                            {
                                if (song.isArtistMissing)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        filteredSongs.Add(song);
                                        txtTotalFiles.Text = "Missing Artist(" + filteredSongs.Count.ToString() + ")";
                                    }));
                                }
                            }
                        };
                        worker.RunWorkerCompleted += (s, c) =>
                        {
                            if (filteredSongs.Count > 0)
                            {
                                // Only the binding changes here. mp3Items still refers to
                                // allMp3Items, so code that walks mp3Items, such as the rename
                                // methods, still sees every song.
                                listMp3Files.ItemsSource = filteredSongs;
                                selectedItemSource = itemSourceSelection.filterSongs;
                            }
                            if (c.Error != null)
                            {
                                CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same flow as the missing-artist filter, testing isAlbumMissing and counting as "Missing
        /// Album(n)".
        /// </summary>
        private void lbiMissingAlbum_Click()
        {
            this.mp3Items = allMp3Items;
            if (filteredSongs.Count > 0)
            { filteredSongs.Clear(); }
            try
            {
                if (Main_Worker.IsBusy == false)
                {
                    if (mp3Items.Count > 0)
                    {
                        var worker = new BackgroundWorker();
                        worker.DoWork += (s, d) =>
                        {
                            foreach (var song in mp3Items)
                            {
                                if (song.isAlbumMissing)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        filteredSongs.Add(song);
                                        txtTotalFiles.Text = "Missing Album(" + filteredSongs.Count.ToString() + ")";
                                    }));
                                }
                            }
                        };
                        worker.RunWorkerCompleted += (s, c) =>
                        {
                            if (filteredSongs.Count > 0)
                            {
                                listMp3Files.ItemsSource = filteredSongs;
                                selectedItemSource = itemSourceSelection.filterSongs;
                            }
                            if (c.Error != null)
                            {
                                CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same flow as the missing-artist filter, testing isGenerMissing and counting as "Missing
        /// Gener(n)".
        /// </summary>
        private void lbiMissingGener_Click()
        {
            this.mp3Items = allMp3Items;
            if (filteredSongs.Count > 0)
            { filteredSongs.Clear(); }
            try
            {
                if (Main_Worker.IsBusy == false)
                {
                    if (mp3Items.Count > 0)
                    {
                        BackgroundWorker worker = new BackgroundWorker();
                        worker.DoWork += (s, d) =>
                        {
                            foreach (var song in mp3Items)
                            {
                                if (song.isGenerMissing)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        filteredSongs.Add(song);
                                        txtTotalFiles.Text = "Missing Gener(" + filteredSongs.Count.ToString() + ")";
                                    }));
                                }
                            }
                        };
                        worker.RunWorkerCompleted += (s, c) =>
                        {
                            if (filteredSongs.Count > 0)
                            {
                                listMp3Files.ItemsSource = filteredSongs;
                                selectedItemSource = itemSourceSelection.filterSongs;
                            }
                            if (c.Error != null)
                            {
                                CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same flow as the missing-artist filter, testing isYearMissing. The running count is
        /// labelled "Total Year(n)".
        /// </summary>
        private void lbiMissingYear_Click()
        {
            this.mp3Items = allMp3Items;
            if (filteredSongs.Count > 0)
            { filteredSongs.Clear(); }
            try
            {
                if (Main_Worker.IsBusy == false)
                {
                    if (mp3Items.Count > 0)
                    {
                        var worker = new BackgroundWorker();
                        worker.DoWork += (s, d) =>
                        {
                            foreach (var song in mp3Items)
                            {
                                if (song.isYearMissing)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        filteredSongs.Add(song);
                                        txtTotalFiles.Text = "Total Year(" + filteredSongs.Count.ToString() + ")";
                                    }));
                                }
                            }
                        };
                        worker.RunWorkerCompleted += (s, c) =>
                        {

                            if (filteredSongs.Count > 0)
                            {
                                listMp3Files.ItemsSource = filteredSongs;
                                // This filter also refreshes the list's items after rebinding.
                                listMp3Files.Items.Refresh();
                                selectedItemSource = itemSourceSelection.filterSongs;
                            }
                            if (c.Error != null)
                            {
                                CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Same flow as the missing-artist filter, testing isCoverArtMissing and counting as
        /// "Missing CoverArt(n)".
        /// </summary>
        private void lbiMissingAlbumArt_Click()
        {
            this.mp3Items = allMp3Items;
            if (filteredSongs.Count > 0)
            { filteredSongs.Clear(); }
            try
            {
                if (Main_Worker.IsBusy == false)
                {
                    if (mp3Items.Count > 0)
                    {
                        var worker = new BackgroundWorker();
                        worker.DoWork += (s, d) =>
                        {
                            foreach (var song in mp3Items)
                            {
                                if (song.isCoverArtMissing)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        filteredSongs.Add(song);
                                        txtTotalFiles.Text = "Missing CoverArt(" + filteredSongs.Count.ToString() + ")";
                                    }));
                                }
                            }
                        };

                        worker.RunWorkerCompleted += (s, c) =>
                        {
                            if (filteredSongs.Count > 0)
                            {
                                listMp3Files.ItemsSource = filteredSongs;
                                selectedItemSource = itemSourceSelection.filterSongs;
                            }
                            if (c.Error != null)
                            {
                                CustomMessageBox.Show(this, c.Error.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        };
                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Sends a single click on a side-menu item to its filter, chosen by the item's Tag string,
        /// and ignores the later clicks of a double click. Each missing-tag filter runs only when
        /// its counter is above zero, so an empty category leaves the list as it is. A tag that
        /// matches no case does nothing, and every item must carry a Tag or ToString throws.
        /// </summary>
        private void lstSelectMenu_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
                return;
            
            // The list scrolls to the top before any filter runs, even on clicks that end up
            // changing nothing.
            ScrollListToTop();

            ListBoxItem clickedItem = (sender as ListBoxItem);
            switch (clickedItem.Tag.ToString())
            {
                case "lbiAllSongs":
                    lbiAllSongs_Click();
                    break;
                case "lbiTitleMissing":
                    if (missingTitle > 0)
                    {
                        lbiTitleMissing_Click();
                    }
                    break;
                case "lbiMsiingArtist":
                    if (missingArtist > 0)
                    {
                        lbiMsiingArtist_Click();
                    }                    
                    break;
                case "lbiMissingAlbum":
                    if (missingAlbum > 0)
                    {
                        lbiMissingAlbum_Click();
                    }                    
                    break;
                case "lbiMissingYear":
                    if (missingYear > 0)
                    {
                        lbiMissingYear_Click();
                    }
                    break;
                case "lbiMissingGener":
                    if (missingGener > 0)
                    {
                        lbiMissingGener_Click();
                    }
                    break;
                case "lbiMissingAlbumArt":
                    if (missingCoverArt > 0)
                    {
                        lbiMissingAlbumArt_Click();
                    }
                    break;
            }
            // Selection is cleared after every handled click so that no menu entry stays
            // highlighted.
            clickedItem.IsSelected = false;
        }//lstSelectMenu_MouseLeftButtonDown

        /// <summary>
        /// Does nothing on an empty list. Otherwise it scrolls the list's ScrollViewer, found
        /// through GetScrollViewer, back to its start.
        /// </summary>
        private void ScrollListToTop()
        {
            if (listMp3Files.Items.Count > 0)
            {
                ScrollViewer listViewscrollViewer = GetScrollViewer(this.listMp3Files) as ScrollViewer;
                listViewscrollViewer.ScrollToHome();
            }
        }

        private void btnAllSongs_Checked(object sender, RoutedEventArgs e)
        { }

        private void radiofiles_Checked(object sender, RoutedEventArgs e)
        { }

        private void radiofiles_Checked_1(object sender, RoutedEventArgs e)
        {
        }

        private void BtnFileMoveMode_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void BtnMusicFixerMode_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void BtnCloudMode_Checked(object sender, RoutedEventArgs e)
        {
        }



        /// <summary>
        /// Only hides the authentication panel.
        /// </summary>
        public void CleanCurrentUserUI()
        {
            this.pnlAuth.Visibility = Visibility.Collapsed;
        }


        //Backup Folder operations

        private void scanTypeChanged(object sender, RoutedEventArgs e)
        {
            // Switches which button pair is shown, based on the sending radio button's name:
            // chkAddPaths shows the add and remove path buttons and hides the image pair, and
            // chkAddImages does the reverse. Nothing happens while btnAddPath is unset, and the
            // sender must be a RadioButton.
            if(this.btnAddPath != null)
            {
                if ((sender as RadioButton).Name == "chkAddPaths")
                {
                    btnAddPath.Visibility = Visibility.Visible;
                    btnRemovePath.Visibility = Visibility.Visible;

                    btnAddImages.Visibility = Visibility.Collapsed;
                    btnRemoveImages.Visibility = Visibility.Collapsed;
                }

                if ((sender as RadioButton).Name == "chkAddImages")
                {
                    btnAddImages.Visibility = Visibility.Visible;
                    btnRemoveImages.Visibility = Visibility.Visible;

                    btnAddPath.Visibility = Visibility.Collapsed;
                    btnRemovePath.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Lets the user pick a folder with the Windows Forms FolderBrowserDialog, owned by this
        /// window through its handle wrapped in OldWindow. A new path goes to index 0 and is
        /// selected, so the latest choice sits on top. A path for which Functions.ISItemExist
        /// returns true is not added again, and cancelling adds nothing.
        /// </summary>
        private void btnAddPath_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.IWin32Window owner = new OldWindow(((HwndSource)PresentationSource.FromVisual(this)).Handle);
            if (folderDialog.ShowDialog(owner) == System.Windows.Forms.DialogResult.OK)
            {
                ListBoxItem newListItem = new ListBoxItem();
                newListItem.Content = folderDialog.SelectedPath;

                if (this.lstBoxAddPath != null)
                {
                    if (!Functions.ISItemExist(lstBoxAddPath, newListItem.Content.ToString()))
                    {
                        lstBoxAddPath.Items.Insert(0, newListItem);
                        lstBoxAddPath.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the selected path and moves the selection. With [A, B, C] and C at index 2
        /// selected, C is removed and index 1 (B) is selected. Removing index 0 selects the new
        /// first item, or sets SelectedIndex to -1 (no selection) when the list is left empty. With
        /// nothing selected, nothing happens.
        /// </summary>
        private void btnRemovePath_Click(object sender, RoutedEventArgs e)
        {
            int selectedIndex = lstBoxAddPath.SelectedIndex;
            if (lstBoxAddPath.Items.Count >= 1 && selectedIndex >= 0)
            {
                lstBoxAddPath.Items.RemoveAt(lstBoxAddPath.SelectedIndex);
                if (selectedIndex == 0)
                {
                    if (lstBoxAddPath.Items.Count > 0)
                    {
                        lstBoxAddPath.SelectedIndex = 0;
                        return;
                    }
                }
                lstBoxAddPath.SelectedIndex = selectedIndex - 1;
            }
        }

        /// <summary>
        /// Empties the path list; an already empty list is left alone.
        /// </summary>
        private void btnClearAll_Click(object sender, RoutedEventArgs e)
        {
            if (lstBoxAddPath.Items.Count >= 1)
            {
                lstBoxAddPath.Items.Clear();
            }
        }

        /// <summary>
        /// Maps the selected item's Name to organizeFiles: OrganizeAll, OrganizeDoc, OrganizeArc,
        /// OrganizeMusic, OrganizeVideo or OrganizeImages. An unknown name leaves the setting
        /// unchanged. A null selection, or one that is not a ComboBoxItem, makes reading Name
        /// throw, and the empty catch discards that, so the previous value stays.
        /// </summary>
        private void cmbxOrganizeFiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                String selectedName = ((sender as ComboBox).SelectedItem as ComboBoxItem).Name;
                if (selectedName == "OrganizeAll")
                {
                    organizeFiles = Common.OrganizeFiles.All;
                }
                if (selectedName == "OrganizeDoc")
                {
                    organizeFiles = Common.OrganizeFiles.Documents;
                }
                if (selectedName == "OrganizeArc")
                {
                    organizeFiles = Common.OrganizeFiles.Archive;
                }
                if (selectedName == "OrganizeMusic")
                {
                    organizeFiles = Common.OrganizeFiles.Music;
                }
                if (selectedName == "OrganizeVideo")
                {
                    organizeFiles = Common.OrganizeFiles.Video;
                }
                if (selectedName == "OrganizeImages")
                {
                    organizeFiles = Common.OrganizeFiles.Images;
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Maps the selected item's Name to organizeBy in the same way: dateTaken, dateCreated or
        /// dateModified. Any other name, or an exception from an empty selection, leaves organizeBy
        /// unchanged.
        /// </summary>
        private void cmbxDateTaken_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                String selectedName = ((sender as ComboBox).SelectedItem as ComboBoxItem).Name;
                if (selectedName == "dateTaken")
                {
                    organizeBy = Common.OrganizeBy.dateTaken;
                }
                if (selectedName == "dateCreated")
                {
                    organizeBy = Common.OrganizeBy.dateCreated;
                }
                if (selectedName == "dateModified")
                {
                    organizeBy = Common.OrganizeBy.DateModified;
                }
            }
            catch (Exception ex)
            { }
        }
        #endregion


    }
}//End of namespace MiriNo
