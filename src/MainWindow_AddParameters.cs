/*
 * Adds, removes and clears renaming rules for four lists: folders, local files, Google Drive files
 * and MP3 files. The list is picked by the selected tab and, on the file tab, by
 * FileOperationMode. Adding a rule reads its settings from the rule's controls and checks them. It
 * then passes each checked item's current new name through Build_New_Name and stores a Rules
 * record in that list's rule history. Removing a rule resets the names to the originals, and
 * refreshNames replays the remaining history in order. Clearing empties the history and resets the
 * names. The shared fields flag, count, runningNumber and newNameNumber are reset before each rule
 * pass, so each pass starts its numbering again.
 */
using CustomEnumerator;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.IO.Compression;
using System.IO;
using MiriNo.Model;
using System.Windows.Documents;

namespace MiriNo
{
    public partial class MainWindow : Window
    {
        // Add rule
        private void btnAddrule_Click(object sender, RoutedEventArgs e)
        {
            // While iTunes files are loaded, no rule can be added. The message is shown before any
            // list box is cleared or any name changes, so nothing has to be restored.
            if (isItuneFilesLoaded)
            {
                CustomMessageBox.Show(this, "You can edit iTunes tags only. Renaming rules don't apply on iTunes.", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // Every exception thrown below ends in the catch at the bottom. That includes the
            // ComboBoxItem casts and int.Parse. The catch refills the rule list box and shows the
            // message.
            try
            {
                // The target list is chosen by tab first. On the file tab, FileOperationMode then
                // picks items for local files or GDFiles for Google Drive. Each rule branch below
                // makes the same choice again, as does the recording step at the end. If no tab
                // matches, no empty-list guard applies and the method goes on.
                if (tabfolders.IsSelected)
                {
                    // These empty-list guards return before the rule list boxes are cleared, so
                    // there is nothing to refill and refreshRules is not called.
                    if (folders.Count == 0)
                    {
                        CustomMessageBox.Show(this, "There is no item in List to apply rule", "Easy File Renamer", MessageBoxButton.OK);
                        return;
                    }
                }
                else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                {
                    if (items.Count == 0)
                    {
                        CustomMessageBox.Show(this, "There is no item in List to apply rule", "Easy File Renamer", MessageBoxButton.OK);
                        return;
                    }
                }
                else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                {
                    if (GDFiles.Count == 0)
                    {
                        CustomMessageBox.Show(this, "There is no item in List to apply rule", "Easy File Renamer", MessageBoxButton.OK);
                        return;
                    }
                }
                else if (tabmp3.IsSelected)
                {
                    if (mp3Items.Count == 0)
                    {
                        CustomMessageBox.Show(this, "There is no item in MP3 List to apply rule", "Easy File Renamer", MessageBoxButton.OK);
                        return;
                    }
                }

                // All four rule list boxes are emptied on each add. Only the box of the shown tab
                // is filled again, by the recording step at the end or by refreshRules on an early
                // return or an error.
                listBox1.Items.Clear();
                listBoxFolders.Items.Clear();
                listBoxMp3Files.Items.Clear();
                listBoxGDFiles.Items.Clear();

                // SelectedItem must be a ComboBoxItem. A null or different item throws, and the
                // outer catch fills the rule list again and shows the error.
                string ruleName = ((ComboBoxItem)cmboxAddRules.SelectedItem).Content.ToString();
                // flag, count, runningNumber and newNameNumber are shared fields that the rule builders use. They are
                // reset before each new rule so its running number starts again.
                flag = 0;
                count = 1;
                runningNumber = 0;
                newNameNumber = 1;

                //Rename condition
                string findString = "";
                // These four strings are the parameters that every branch fills and every Rules
                // record stores. Each branch sets only the ones it needs and leaves the rest
                // empty, so a Lowercase rule is stored with all four empty.
                string replacetString = "";
                string firstCondition = "";
                string lastCondition = "";

                // Title_Artist builds names directly instead of calling Build_New_Name, and it
                // walks mp3Items whatever tab is shown. Each checked item gets the running count
                // as a prefix, so with three checked items the names start "1-", "2-" and "3-".
                // Unchecked items do not use up a number.
                if (ruleName == "Title_Artist")
                {
                    count = 1;
                    foreach (Mp3Files mp in mp3Items)
                    {
                        if (mp.Checked == true)
                        {
                            // count++ inside the concatenation gives the current value and then
                            // increments, so the first checked item gets 1 because count was set
                            // to 1 just above. The name is made from the title and album fields.
                            mp.fileNewName = count++ + "-" + mp.title + "_" + mp.album;
                        }
                    }
                }
                else if (ruleName == "Mp3 Name Pattern" && tabmp3.IsSelected)
                {
                    // The label text of the selected pattern item is passed to UpdateNewName. If
                    // none of the four items is selected, no name changes but the branch still
                    // returns below.
                    if (cmbxtitle_artist.IsSelected)
                    {
                        UpdateNewName(cmbxtitle_artist.Content.ToString());
                    }
                    else if (cmbxartist_title.IsSelected)
                    {
                        UpdateNewName(cmbxartist_title.Content.ToString());
                    }
                    else if (cmbxtitle_album.IsSelected)
                    {
                        UpdateNewName(cmbxtitle_album.Content.ToString());
                    }
                    else if (cmbxalbum_title.IsSelected)
                    {
                        UpdateNewName(cmbxalbum_title.Content.ToString());
                    }
                    // This branch returns before the recording step. The pattern changes the
                    // names, but no Rules entry is added to Mp3appliedRules, so refreshNames never
                    // replays it. refreshRules only refills the MP3 box that was cleared above.
                    flag = 1;
                    count = 1;
                    refreshRules();
                    return;
                }
                else if (ruleName == "Current Date")
                {
                    // The date source travels as a radio button label in lastCondition, and the
                    // date format as the combo item's label in firstCondition. If rbCurrentDate is
                    // not checked, the created-date label is used.
                    if (rbCurrentDate.IsChecked == true)
                    {
                        lastCondition = rbCurrentDate.Content.ToString();
                    }
                    else
                    {
                        lastCondition = rbCreatedDate.Content.ToString();
                    }
                    // The cast throws when no ComboBoxItem is selected in cmbxDate. The outer
                    // catch then refills the box, and no name has changed yet.
                    firstCondition = ((ComboBoxItem)cmbxDate.SelectedItem).Content.ToString();
                    
                    if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        // Local files pass f.path as an extra argument. The Google Drive loop
                        // below also passes f.createdDate, which is the only call on the add path
                        // that does.
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition, f.path);
                                // count advances once per checked item. After the loop it is one
                                // more than the number of checked items, for example 4 after
                                // three. The Google Drive loop below leaves count unchanged.
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition, f.path, f.createdDate);
                            }
                        }
                    }
                    else if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition, f.path);
                                count++;
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        // This inner try swallows any exception from the MP3 loop. If one item
                        // fails, the loop stops without a message: items before it keep their new
                        // names and items after it are not changed. The rule is still recorded
                        // below.
                        try
                        {
                            foreach (Mp3Files mp3 in mp3Items)
                            {
                                if (mp3.Checked == true)
                                {
                                    mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition, mp3.path);
                                    count++;
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
                else if (ruleName == "Trim Text")
                {
                    // The text is trimmed, so input made only of spaces counts as empty.
                    // replacetString is still empty at this point, so the check comes down to
                    // whether the trimmed findString is empty.
                    findString = txtBox.Text.Trim();
                    if (findString == string.Empty && replacetString == string.Empty)
                    {
                        CustomMessageBox.Show(this, "This field can't be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    // The position goes to Build_New_Name as the radio button's label text.
                    // Anything other than a checked rbAtStartofName falls back to the end-of-name
                    // label.
                    if (rbAtStartofName.IsChecked == true)
                    {
                        firstCondition = rbAtStartofName.Content.ToString();
                    }
                    else firstCondition = rbAtEndofName.Content.ToString();
                    // These branches run in the order folders, MP3, local files. The last else
                    // takes GDFiles without testing the tab, so it also covers any state the three
                    // tests above miss.
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                // Only the MP3 loop of this rule advances count; the folder and
                                // file loops leave it at 1. Many of the branches below follow the
                                // same pattern.
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "New Name")
                {
                    // Unlike Trim Text, the new name is not trimmed, so a name made only of spaces
                    // passes the check.
                    findString = txtnewName.Text;
                    if (findString == "")
                    {
                        CustomMessageBox.Show(this, "Name field can’t be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    // New Name has two modes, chosen by which combo item is selected. cmbxName
                    // combines the name with numbering when rbNumber is checked. The other mode
                    // carries the extension item's label in lastCondition.
                    if (cmbxName.IsSelected)
                    {
                        // If rbNumber is not checked, this branch changes no names. The rule is
                        // still recorded below with an empty firstCondition.
                        if (rbNumber.IsChecked == true)
                        {
                            firstCondition = rbNumber.Content.ToString();
                            if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                            {
                                foreach (Files f in items)
                                {
                                    if (f.Checked == true)
                                    {
                                        f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                    }
                                }
                            }
                            else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                            {
                                foreach (Files f in GDFiles)
                                {
                                    if (f.Checked == true)
                                    {
                                        f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                    }
                                }
                            }
                            else if (tabfolders.IsSelected)
                            {
                                foreach (Files f in folders)
                                {
                                    if (f.Checked == true)
                                    {
                                        f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                    }
                                }
                            }
                            else if (tabmp3.IsSelected)
                            {
                                try
                                {
                                    foreach (Mp3Files mp3 in mp3Items)
                                    {
                                        if (mp3.Checked == true)
                                        {
                                            mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                        }
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                    else
                    {
                        // lastCondition gets the extension item's label before the code tests
                        // whether that item is selected. If it is not selected, no name changes,
                        // but the label is still stored in the record.
                        lastCondition = cmbxExtension.Content.ToString().Trim();
                        // This mode has no folders case, so on the folders tab only the Rules
                        // record is made.
                        if (cmbxExtension.IsSelected)
                        {
                            if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                            {
                                foreach (Files f in items)
                                {
                                    if (f.Checked == true)
                                    {
                                        f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                    }
                                }
                            }
                            else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                            {
                                foreach (Files f in GDFiles)
                                {
                                    if (f.Checked == true)
                                    {
                                        f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                    }
                                }
                            }
                            else if (tabmp3.IsSelected)
                            {
                                foreach (Mp3Files mp3 in mp3Items)
                                {
                                    if (mp3.Checked == true)
                                    {
                                        mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (ruleName == "Remove Text")
                {
                    // The text to remove is not trimmed, so leading and trailing spaces are part
                    // of the search.
                    findString = txtRemoveString.Text;
                    if (findString == string.Empty)
                    {
                        CustomMessageBox.Show(this, "Remove Text field can’t be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    // The occurrence goes to Build_New_Name as a label text. If neither the first
                    // nor the last option is checked, the all-occurrences label is used, so
                    // firstCondition is never empty in this branch.
                    if (rbRemoveFirst.IsChecked == true)
                    {
                        firstCondition = rbRemoveFirst.Content.ToString();
                    }
                    else if (rbRemoveLast.IsChecked == true)
                    {
                        firstCondition = rbRemoveLast.Content.ToString();
                    }
                    else firstCondition = rbRemoveAll.Content.ToString();
                    // lastCondition holds the checkbox label only when the box is unchecked; when
                    // it is checked, lastCondition stays empty. Build_New_Name gets this text, not
                    // the bool.
                    if (chkIgnoreCaseDuringRemove.IsChecked == false)
                    {
                        lastCondition = chkIgnoreCaseDuringRemove.Content.ToString();
                    }
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                }
                else if (ruleName == "Swap")
                {
                    // firstCondition is read before the empty-separator check. With no occurrence
                    // item selected, the cast throws first and the outer catch shows that error
                    // instead of the separator message.
                    findString = txtSeperator.Text;
                    firstCondition = ((ComboBoxItem)cmbxOccurence.SelectedItem).Content.ToString();
                    if (findString == string.Empty)
                    {
                        CustomMessageBox.Show(this, "Seperator Text field can’t be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                }
                else if (ruleName == "Replace Text")
                {
                    // Neither the find text nor the replacement is trimmed, and both must be
                    // non-empty, so this rule cannot replace text with nothing.
                    findString = txtFind.Text;
                    replacetString = txtReplace.Text;
                    if (findString == "" || replacetString == "")
                    {
                        CustomMessageBox.Show(this, "Replace Text field can’t be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    //Get Replace Text condition
                    if (rbReplaceFierst.IsChecked == true)
                    {
                        firstCondition = rbReplaceFierst.Content.ToString();
                    }
                    else if (rbReplaceLast.IsChecked == true)
                    {
                        firstCondition = rbReplaceLast.Content.ToString();
                    }
                    else if (rbReplaceAll.IsChecked == true)
                    {
                        // If none of the three radio buttons is checked, firstCondition stays
                        // empty and is stored that way.
                        firstCondition = rbReplaceAll.Content.ToString();
                    }
                    //Get Ignore Case Condition
                    if (chkIgnoreCaseDuringFind.IsChecked == false)
                    {
                        // As with Remove Text, the checkbox label is passed only when the box is
                        // unchecked. The else branch below sets the empty value explicitly.
                        lastCondition = chkIgnoreCaseDuringFind.Content.ToString();
                    }
                    else
                    {
                        lastCondition = "";
                    }
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "Insert At")
                {
                    // The insert text goes in findString and the position text in replacetString.
                    // The position is trimmed but not parsed here, so text that is not a number is
                    // only caught, if at all, inside Build_New_Name.
                    findString = txtStringAT.Text;
                    replacetString = txtPosition.Text.Trim();
                    if (findString == "" || replacetString == "")
                    {
                        CustomMessageBox.Show(this, "Insert At field can’t be empty ", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "Suffix" || ruleName == "Prefix")
                {
                    // Suffix and Prefix share this branch, and ruleName tells Build_New_Name which
                    // one applies. The text is not trimmed, so spaces are accepted as the affix.
                    // replacetString is empty here, so only findString is tested.
                    findString = txtString.Text;
                    if (findString == string.Empty && replacetString == string.Empty)
                    {
                        CustomMessageBox.Show(this, "This field can't be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    // The attachment point is passed as a radio label. When rbroot is not checked,
                    // the rbExtension label is used.
                    if (rbroot.IsChecked == true)
                    {
                        firstCondition = rbroot.Content.ToString();
                    }
                    else firstCondition = rbExtension.Content.ToString();
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "Lowercase")
                {
                    // Lowercase, Title Case and Uppercase read no controls. Their Rules records
                    // store the rule name with all four parameter strings empty.
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "Title Case")
                {
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "Numbering")
                {
                    // Numbering keeps its start value as trimmed text in findString and its
                    // separator in replacetString.
                    findString = txtAddNumber.Text.Trim();
                    if (findString == string.Empty)
                    {
                        CustomMessageBox.Show(this, "Number field can’t be empty", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    // This reads the combo box's Text rather than casting SelectedItem, so nothing
                    // can throw here. An empty text is refused with its own message.
                    replacetString = cmbxSpecialCharacter.Text;
                    if (replacetString == string.Empty)
                    {
                        CustomMessageBox.Show(this, "Prefix field can’t be empty ", "Easy File Renamer", MessageBoxButton.OK);
                        refreshRules();
                        return;
                    }
                    // int.Parse throws for text that is not a whole number in int range. The
                    // exception reaches the outer catch, which shows it, before the rule is
                    // recorded.
                    int.Parse(findString);
                    // The numbering position is passed as a radio label, and the end label is used
                    // when rbAtStart is not checked.
                    if (rbAtStart.IsChecked == true)
                    {
                        firstCondition = rbAtStart.Content.ToString();
                    }
                    else firstCondition = rbAtEnd.Content.ToString();
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }
                else if (ruleName == "Uppercase")
                {
                    if (tabfolders.IsSelected)
                    {
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else if (tabmp3.IsSelected)
                    {
                        foreach (Mp3Files mp3 in mp3Items)
                        {
                            if (mp3.Checked == true)
                            {
                                mp3.fileNewName = Build_New_Name(mp3.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                                count++;
                            }
                        }
                    }
                    else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                    {
                        foreach (Files f in items)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                    else
                    {
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, ruleName, findString, replacetString, firstCondition, lastCondition);
                            }
                        }
                    }
                }

                // A new Rules record holding the rule name and the four parameter strings is
                // appended to the shown list's history. The whole history is then written back
                // into the box cleared at the start, so the box shows every rule in the order
                // added, with the new one last. The final else stores MP3 rules and also any state
                // the earlier tests miss.
                if (tabfolders.IsSelected)
                {
                    Rules newRule = new Rules();
                    newRule.ruleName = ruleName;
                    newRule.findString = findString;
                    newRule.replacetString = replacetString;
                    newRule.firstCondition = firstCondition;
                    newRule.lastCondition = lastCondition;
                    appliedFolderRules.Add(newRule);
                    foreach (Rules r in appliedFolderRules)
                    {
                        listBoxFolders.Items.Add(r);
                    }
                }
                else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
                {
                    Rules newRule = new Rules();
                    newRule.ruleName = ruleName;
                    newRule.findString = findString;
                    newRule.replacetString = replacetString;
                    newRule.firstCondition = firstCondition;
                    newRule.lastCondition = lastCondition;
                    appliedRules.Add(newRule);
                    foreach (Rules r in appliedRules)
                    {
                        listBox1.Items.Add(r);
                    }
                }
                else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
                {
                    Rules newRule = new Rules();
                    newRule.ruleName = ruleName;
                    newRule.findString = findString;
                    newRule.replacetString = replacetString;
                    newRule.firstCondition = firstCondition;
                    newRule.lastCondition = lastCondition;
                    appliedGDFilesRules.Add(newRule);
                    foreach (Rules r in appliedGDFilesRules)
                    {
                        listBoxGDFiles.Items.Add(r);
                    }
                }
                else
                {
                    Rules newRule = new Rules();
                    newRule.ruleName = ruleName;
                    newRule.findString = findString;
                    newRule.replacetString = replacetString;
                    newRule.firstCondition = firstCondition;
                    newRule.lastCondition = lastCondition;
                    Mp3appliedRules.Add(newRule);
                    foreach (Rules r in Mp3appliedRules)
                    {
                        listBoxMp3Files.Items.Add(r);
                    }
                }
            }
            catch (Exception ex)
            {
                // The rule box was cleared at the start, so it is refilled from the history here.
                // Names changed before the exception keep their new values.
                refreshRules();
                CustomMessageBox.Show(this, ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        // Refresh rule list on add rule and remove rule
        private void refreshRules()
        {
            // refreshRules only appends, so the box must be empty when it is called, or each rule
            // would be listed twice. In btnAddrule it is reached only after the four boxes were
            // cleared.
            if (tabfolders.IsSelected)
            {
                foreach (Rules r in appliedFolderRules)
                {
                    listBoxFolders.Items.Add(r);
                }
            }
            else if (tabFIle.IsSelected && FileOperationMode != (int)FileMode.GOOGLE_DRIVE)
            {
                foreach (Rules r in appliedRules)
                {
                    listBox1.Items.Add(r);
                }
            }
            else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                foreach (Rules r in appliedGDFilesRules)
                {
                    listBoxGDFiles.Items.Add(r);
                }
            }
            else if (tabmp3.IsSelected)
            {
                foreach (Rules r in Mp3appliedRules)
                {
                    listBoxMp3Files.Items.Add(r);
                }
            }
        }

        // Remove rule
        private void btnRemoveRule_Click(object sender, RoutedEventArgs e)
        {
            // When rules remain, refreshNames overwrites flag and count for each replayed rule.
            // When the last rule is removed, these two values stay as set here, while
            // runningNumber and newNameNumber keep whatever they held.
            flag = 1;
            count = 1;
            // The Rules object comes from the DataContext of the clicked button, which is the
            // record shown in that row. The same object is then taken out of both the history and
            // the list box.
            Rules rule = (sender as Button).DataContext as Rules;

            // Rules are applied on top of the current fileNewName, not the original name. Removing
            // one rule therefore means resetting every name of the shown tab to fileName and
            // replaying the remaining rules in order.
            if (tabfolders.IsSelected)
            {
                appliedFolderRules.Remove(rule);
                listBoxFolders.Items.Remove(rule);
                foreach (Files f in folders) f.fileNewName = f.fileName;
            }
            else if (tabmp3.IsSelected)
            {
                Mp3appliedRules.Remove(rule);
                listBoxMp3Files.Items.Remove(rule);
                foreach (Mp3Files f in mp3Items) f.fileNewName = f.filename;
            }
            else if (FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                appliedGDFilesRules.Remove(rule);
                listBoxGDFiles.Items.Remove(rule);
                foreach (Files f in GDFiles) f.fileNewName = f.fileName;
            }
            else
            {
            appliedRules.Remove(rule);
            listBox1.Items.Remove(rule);
            // Refresh redraws the local-file box after the removal. The other branches only remove
            // the item.
            listBox1.Items.Refresh();

            // Every item is reset, whether checked or not, but the replay in refreshNames changes
            // only checked items. Unchecked items therefore end up with their original names.
            foreach (Files f in items)
            {
                f.fileNewName = f.fileName;
            }
            }
            // The names were reset above, so the remaining rules must be replayed for the shown
            // list to match its history again.
            refreshNames();
        }

        // Refresh rename list on add and remove rule
        private void refreshNames()
        {
            // Each recorded rule is replayed in history order on top of the names the previous
            // rule produced. For example, with history [Prefix, Numbering], removing Prefix resets
            // the names and applies Numbering once to the original names.
            if (tabfolders.IsSelected)
            {
                // With an empty history nothing runs, and the names keep the values the caller
                // reset them to.
                if (appliedFolderRules.Count > 0)
                {
                    foreach (Rules r in appliedFolderRules)
                    {
                        // count, runningNumber and newNameNumber are reset for every rule, so each replayed rule starts its
                        // running number again, as it did when the rule was first added.
                        count = 1;
                        runningNumber = 0;
                        newNameNumber = 1;
                        flag = 0;
                        foreach (Files f in folders)
                        {
                            if (f.Checked == true)
                            {
                                // The replay passes f.path for every rule, while the add path
                                // passes it only for Current Date. The Google Drive replay also
                                // passes createdDate, as its add path does for Current Date.
                                f.fileNewName = Build_New_Name(f.fileNewName, r.ruleName, r.findString, r.replacetString, r.firstCondition, r.lastCondition, f.path);
                            }
                        }
                    }
                }
            }
            else if (tabmp3.IsSelected)
            {
                if (Mp3appliedRules.Count > 0)
                {
                    foreach (Rules r in Mp3appliedRules)
                    {
                        count = 1;
                        runningNumber = 0;
                        newNameNumber = 1;
                        // The MP3 and Google Drive replays set flag to 1, while the folder and
                        // local-file replays set it to 0. Nothing reads flag, so the value does not
                        // change the names.
                        flag = 1;
                        foreach (Mp3Files f in mp3Items)
                        {
                            if (f.Checked == true)
                            {
                                // MP3 items are replayed with the same seven arguments as folders.
                                // Title_Artist and Mp3 Name Pattern are not in this history, so
                                // their names are not rebuilt here.
                                f.fileNewName = Build_New_Name(f.fileNewName, r.ruleName, r.findString, r.replacetString, r.firstCondition, r.lastCondition, f.path);
                            }
                        }
                    }
                }
            }
            else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                if (appliedGDFilesRules.Count > 0)
                {
                    foreach (Rules r in appliedGDFilesRules)
                    {
                        flag = 1;
                        count = 1;
                        runningNumber = 0;
                        newNameNumber = 1;
                        foreach (Files f in GDFiles)
                        {
                            if (f.Checked == true)
                            {
                                f.fileNewName = Build_New_Name(f.fileNewName, r.ruleName, r.findString, r.replacetString, r.firstCondition, r.lastCondition, f.path, f.createdDate);
                            }
                        }
                    }
                }
            }
            else if (appliedRules.Count > 0)
            {
                foreach (Rules r in appliedRules)
                {
                    flag = 0;
                    count = 1;
                    runningNumber = 0;
                    newNameNumber = 1;
                    // Only checked items are rebuilt. Because count is reset before each rule,
                    // numbering for a rule starts at 1 again for the first checked item.
                    foreach (Files f in items)
                    {
                        if (f.Checked == true)
                        {
                            f.fileNewName = Build_New_Name(f.fileNewName, r.ruleName, r.findString, r.replacetString, r.firstCondition, r.lastCondition, f.path);
                        }
                    }
                }
            }
        }

        // Remove All rules
        private void btnClearAllRules_Click(object sender, RoutedEventArgs e)
        {
            // Each branch asks for confirmation only when its history holds rules. Because &&
            // short-circuits, an empty history shows no prompt, and a No answer changes nothing.
            if (tabfolders.IsSelected)
            {
                if (appliedFolderRules.Count > 0 && CustomMessageBox.Show(this, "Do you want to clear all applied rules", "Easy File Renamer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    appliedFolderRules.Clear();
                    listBoxFolders.Items.Clear();
                    // No replay is needed once the history is empty, so every item, checked or
                    // not, simply gets its original name back. The shared counters are not reset
                    // here.
                    foreach (Files f in folders)
                    {
                        f.fileNewName = f.fileName;
                    }
                }
            }
            else if (tabmp3.IsSelected)
            {
                if (Mp3appliedRules.Count > 0 && CustomMessageBox.Show(this, "Do you want to clear all applied rules", "Easy File Renamer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Mp3appliedRules.Clear();
                    listBoxMp3Files.Items.Clear();
                    foreach (Mp3Files f in mp3Items)
                    {
                        f.fileNewName = f.filename;
                    }
                }
            }
            else if (tabFIle.IsSelected && FileOperationMode == (int)FileMode.GOOGLE_DRIVE)
            {
                if (appliedGDFilesRules.Count > 0 && CustomMessageBox.Show(this, "Do you want to clear all applied rules", "Easy File Renamer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    appliedGDFilesRules.Clear();
                    listBoxGDFiles.Items.Clear();
                    foreach (Files f in GDFiles)
                    {
                        f.fileNewName = f.fileName;
                    }
                }
            }
            else if (appliedRules.Count > 0 && CustomMessageBox.Show(this, "Do you want to clear all applied rules", "Easy File Renamer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                appliedRules.Clear();
                listBox1.Items.Clear();
                foreach (Files f in items)
                {
                    f.fileNewName = f.fileName;
                }
            }
        }
    }
}
