/*
 * Switches the rule settings panels to match the rule picked in a combo box, and turns one item's
 * name into a new name under one rule. The selection handler reads the picked item's text, shows
 * that rule's panel and collapses the rest. Build_New_Name takes a rule name and up to four text
 * parameters, and on some tabs splits the extension off before changing the name. Numbering and
 * "Increment with Numbers" keep counters in fields, so consecutive calls share one sequence.
 * InitializeComponent loads the window's markup once, guarded by _contentLoaded, which Connect
 * also sets.
 */
using MiriNo.Common;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo
{
    public partial class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector

    {
        /// <summary>
        /// Runs on every change of the rule combo box. The handler keeps no record of which panel
        /// was shown before, so the branches set each panel's visibility outright, and a panel that
        /// a branch leaves alone keeps whatever state it already had.
        /// </summary>
        private void cmboxAddRules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes every item is a ComboBoxItem: any other item type makes the as-cast null,
            // and reading Content then throws. If Content is not a string, selectedrule is null,
            // matches none of the named rules, and reaches the last check, where null differs from
            // "" and the general panel is shown.
            var selectedrule = (((System.Windows.Controls.ComboBox)sender).SelectedItem as ComboBoxItem).Content as string;
            // The add button is shown by default, and only the "Select Rule" branch hides it, so
            // no rule can be added while the placeholder is picked.
            btnAddRule.Visibility = Visibility.Visible;
            pnlSwapText.Visibility = Visibility.Collapsed;
            // "Select Rule" has no return, so the checks below still run for it. Only the last
            // one matches that text, and it sets the same panels, so the panels set here are what
            // stays on screen.
            if (selectedrule == "Select Rule")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                btnAddRule.Visibility = Visibility.Collapsed;
                this.pnlGeneral.Visibility = Visibility.Visible;
                this.pnlMp3Pattern.Visibility = Visibility.Collapsed;
                this.pnlRemoveText.Visibility = Visibility.Collapsed;
                this.pnlReplaceText.Visibility = Visibility.Collapsed;
                this.pnlString.Visibility = Visibility.Collapsed;
                this.pnlStringLowerCase.Visibility = Visibility.Collapsed;
                this.pnlStringUpperCase.Visibility = Visibility.Collapsed;
                this.pnlStartWithNumber.Visibility = Visibility.Collapsed;
                this.pnlDateTime.Visibility = Visibility.Collapsed;
                this.pnlTrimText.Visibility = Visibility.Collapsed;
                this.pnInsertAT.Visibility = Visibility.Collapsed;
                this.pnINewName.Visibility = Visibility.Collapsed;
            }
            // pnlSwapText is collapsed above for every rule and shown only for Swap.
            if (selectedrule == "Swap")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                btnAddRule.Visibility = Visibility.Visible;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlSwapText.Visibility = Visibility.Visible;
                // Returning here keeps the later checks, the catch-all at the end included, from
                // overriding these settings; every named rule below returns the same way.
                return;
            }
            if (selectedrule == "Mp3 Name Pattern")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Visible;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Remove Text")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Visible;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Replace Text")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Visible;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Trim Text")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Visible;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Current Date")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Visible;
                return;
            }
            if (selectedrule == "Insert At")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Visible;
                return;
            }
            // Prefix and Suffix share one input panel, and only the title text tells the user
            // which of the two rules the entered text is for.
            if (selectedrule == "Suffix" || selectedrule == "Prefix")
            {
                if (selectedrule == "Suffix")
                {
                    txttitleString.Text = "Suffix";
                }
                else if (selectedrule == "Prefix")
                {
                    txttitleString.Text = "Prefix";
                }
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Visible;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Lowercase")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Visible;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Numbering")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Visible;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "Uppercase")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Visible;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                return;
            }
            if (selectedrule == "New Name")
            {
                pnlStringTitleCase.Visibility = Visibility.Collapsed;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Visible;
                return;
            }
            if (selectedrule == "Title Case")
            {
                pnlStringTitleCase.Visibility = Visibility.Visible;
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Collapsed;
                pnInsertAT.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                return;
            }
            // Catch-all for any other non-empty text, including "Select Rule" and a null rule: it
            // collapses the rule panels and shows the general panel. An empty rule text skips
            // every branch, so only the two defaults at the top apply.
            if (selectedrule != "")
            {
                pnlTrimText.Visibility = Visibility.Collapsed;
                pnlDateTime.Visibility = Visibility.Collapsed;
                pnlMp3Pattern.Visibility = Visibility.Collapsed;
                pnINewName.Visibility = Visibility.Collapsed;
                pnlRemoveText.Visibility = Visibility.Collapsed;
                pnlReplaceText.Visibility = Visibility.Collapsed;
                pnlString.Visibility = Visibility.Collapsed;
                pnlStringLowerCase.Visibility = Visibility.Collapsed;
                pnlStringUpperCase.Visibility = Visibility.Collapsed;
                pnlStartWithNumber.Visibility = Visibility.Collapsed;
                pnlGeneral.Visibility = Visibility.Visible;
                pnInsertAT.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds the new name for one item under one rule. find, replacement, condition1 and condition2
        /// mean different things for each rule. The tab selection decides whether the extension is
        /// kept out of the change. Numbering and "Increment with Numbers" read and advance the
        /// fields runningNumber and newNameNumber, so the order of calls decides which number each item gets.
        /// </summary>
        private string Build_New_Name(string originalName, string ruleName, string find, string replacement, string condition1, string condition2, string path = null, DateTime? created = null)
        {
            // Every rule starts from the unchanged name, so a rule name that no branch matches, or
            // a rule whose tab check fails, returns originalName as it came in.
            string text = originalName;
            if (ruleName == "Swap")
            {
                // Parsed before the tab check, so for Swap a non-numeric condition1 throws
                // FormatException on any tab, and the exception leaves this method; a null
                // condition1 converts to 0.
                var occurrence = Convert.ToInt32(condition1);
                // Only the base name, without the text from the last dot on, goes to
                // SplitAtOccurence, and the extension is passed alongside it. On any other tab,
                // Swap leaves the name unchanged.
                if (tabFIle.IsSelected || tabmp3.IsSelected || tabfolders.IsSelected)
                {
                    string extension = Path.GetExtension(originalName);
                    string filename = Path.GetFileNameWithoutExtension(originalName);
                    text = Functions.SplitAtOccurence(filename, find, occurrence, extension);
                }
            }
            // This if starts a new else-if chain, apart from Swap above. Each rule name matches
            // just one branch, so the split does not change the result.
            if (ruleName == "Trim Text")
            {
                if (tabFIle.IsSelected || tabmp3.IsSelected || tabfolders.IsSelected)
                {
                    string extension = Path.GetExtension(originalName);
                    string filename = Path.GetFileNameWithoutExtension(originalName);
                    // find holds the number of characters to cut, and non-numeric text throws
                    // FormatException out of this method. Any condition1 other than "Start of the
                    // Name" trims from the end.
                    int trimLength = Convert.ToInt32(find);
                    if (condition1 == "Start of the Name")
                    {
                        // A name shorter than the count is kept whole, and a name exactly as long
                        // as the count trims to nothing, leaving only the extension. For example,
                        // "holiday.jpg" with count 3 gives "iday.jpg" from the start and
                        // "holi.jpg" from the end.
                        if (filename.Length < trimLength)
                        {
                            text = filename + extension;
                        }
                        else
                        {
                            text = filename.Substring(trimLength, filename.Length - trimLength) + extension;
                        }
                    }
                    else if (filename.Length < trimLength)
                    {
                        text = filename + extension;
                    }
                    else
                    {
                        text = filename.Remove(filename.Length - trimLength) + extension;
                    }
                }
            }
            else if (ruleName == "Current Date")
            {
                // Runs on every tab, with no tab check. The date goes in as two-digit day,
                // two-digit month and four-digit year, and the extension always stays last, so
                // "report.pdf" at the start becomes the date, a hyphen, then "report.pdf".
                DateTime now = DateTime.Now;
                string extension = Path.GetExtension(originalName);
                string filename = Path.GetFileNameWithoutExtension(originalName);
                // Any condition2 other than "Current Date" uses the item's creation date instead.
                // That needs either created or a path: with both null, building the FileInfo
                // throws ArgumentNullException.
                if (condition2 == "Current Date")
                {
                    if (condition1 == "At Start")
                    {
                        // "-" separates the date parts, so the name stays valid in every culture.
                        text = now.ToString("dd-MM-yyyy") + "-" + filename + extension;
                    }
                    else
                    {
                        text = filename + "-" + now.ToString("dd-MM-yyyy") + extension;
                    }
                }
                else
                {
                    // The creation date is the one given as created (a Google Drive row's own
                    // date); otherwise it is read from the row's own file, given as path.
                    DateTime creationTime = created ?? new FileInfo(path).CreationTime;
                    if (condition1 == "At Start")
                    {
                        text = creationTime.ToString("dd-MM-yyyy") + "-" + filename + extension;
                    }
                    else
                    {
                        text = filename + "-" + creationTime.ToString("dd-MM-yyyy") + extension;
                    }
                }
            }
            else if (ruleName == "Remove Text")
            {
                // On the file and MP3 tabs only the base name is searched and the extension is
                // added back afterwards, so text inside the extension is never removed. On the
                // folder tab and any other tab, the whole name is searched, dots included.
                if (tabFIle.IsSelected || tabmp3.IsSelected)
                {
                    string extension = Path.GetExtension(originalName);
                    string filename = Path.GetFileNameWithoutExtension(originalName);
                    if (condition2 == "ignore Case During Remove")
                    {
                        if (condition1 == "Remove First")
                        {
                            // When find is missing the name stays as it is; otherwise only the
                            // first match by index is cut. For example, "a-b-c" with "-" gives
                            // "ab-c".
                            int index = filename.IndexOf(find);
                            text = ((index < 0) ? filename : filename.Remove(index, find.Length));
                            text += extension;
                        }
                        else if (condition1 == "Remove Last")
                        {
                            // ReplaceLastOccurrence is given an empty replacement, so removing
                            // reuses the same helper that Replace Text uses for its last-match
                            // choice.
                            text = Functions.ReplaceLastOccurrence(filename, find, "");
                            text += extension;
                        }
                        else
                        {
                            // Removes every match, so "a-b-c" with "-" gives "abc". An empty find
                            // makes string.Replace throw ArgumentException, which leaves this
                            // method.
                            text = filename.Replace(find, "");
                            text += extension;
                        }
                    }
                    else if (condition1 == "Remove First")
                    {
                        // The other condition2 values go through the ReplaceAllIgnoreCase and
                        // ReplacelastIgnoreCase helpers with OrdinalIgnoreCase. The first-match
                        // and last-match choices pass an extra false, and the all-matches choice
                        // leaves it off.
                        text = filename.ReplaceAllIgnoreCase(find, "", StringComparison.OrdinalIgnoreCase, false);
                        text += extension;
                    }
                    else if (condition1 == "Remove Last")
                    {
                        text = filename.ReplacelastIgnoreCase(find, "", StringComparison.OrdinalIgnoreCase, false);
                        text += extension;
                    }
                    else
                    {
                        text = filename.ReplaceAllIgnoreCase(find, "", StringComparison.OrdinalIgnoreCase);
                        text += extension;
                    }
                }
                else if (condition2 == "ignore Case During Remove")
                {
                    if (condition1 == "Remove First")
                    {
                        int index = originalName.IndexOf(find);
                        text = ((index < 0) ? originalName : originalName.Remove(index, find.Length));
                    }
                    else if (condition1 == "Remove Last")
                    {
                        text = Functions.ReplaceLastOccurrence(originalName, find, "");
                    }
                    else
                    {
                        text = originalName.Replace(find, "");
                    }
                }
                else if (condition1 == "Remove First")
                {
                    text = originalName.ReplaceAllIgnoreCase(find, "", StringComparison.OrdinalIgnoreCase, false);
                }
                else if (condition1 == "Remove Last")
                {
                    text = originalName.ReplacelastIgnoreCase(find, "", StringComparison.OrdinalIgnoreCase, false);
                }
                else
                {
                    text = originalName.ReplaceAllIgnoreCase(find, "", StringComparison.OrdinalIgnoreCase);
                }
            }
            else if (ruleName == "New Name")
            {
                string extension = Path.GetExtension(originalName);
                string filename = Path.GetFileNameWithoutExtension(originalName);
                // condition2 picks the mode. Empty makes find the whole base name; any other value
                // keeps the base name and swaps the extension for find, so "song.mp3" with "wav"
                // gives "song.wav", and "notes", which has no extension, gives "notes.wav".
                if (condition2 == "")
                {
                    if (condition1 == "Increment with Numbers")
                    {
                        // newNameNumber is a field, so the number keeps rising across items. For example,
                        // "photo" gives "photo_1.jpg", "photo_2.jpg" and so on, starting from
                        // whatever newNameNumber holds.
                        text = string.Concat(find, "_", newNameNumber, extension);
                        // The increment comes after the name is built, so each item gets the value
                        // held on entry and the next item gets one more.
                        newNameNumber++;
                    }
                    else
                    {
                        // Without numbering, each item becomes find plus its own extension, so
                        // items that share an extension get the same result.
                        text = find + extension;
                    }
                }
                else if (!tabfolders.IsSelected)
                {
                    // On the folder tab this mode leaves the name unchanged.
                    text = filename + "." + find;
                }
            }
            else if (ruleName == "Replace Text")
            {
                // Unlike Remove Text there is no tab check here: the text from the last dot on is
                // held out on every tab. A folder named "v1.2" is searched as "v1", and ".2" is
                // kept.
                string extension = Path.GetExtension(originalName);
                string filename = Path.GetFileNameWithoutExtension(originalName);
                if (condition2 == "ignore Case During Find")
                {
                    if (condition1 == "Replace First")
                    {
                        // ReplaceFirst and ReplaceLastOccurrence change one match each, and
                        // string.Replace changes them all. For example, "My Song.mp3" with find "
                        // " and replacement "_" gives "My_Song.mp3" under the all-matches choice.
                        text = Functions.ReplaceFirst(filename, find, replacement);
                        text += extension;
                    }
                    else if (condition1 == "Replace Last")
                    {
                        text = Functions.ReplaceLastOccurrence(filename, find, replacement);
                        text += extension;
                    }
                    else
                    {
                        text = filename.Replace(find, replacement);
                        text += extension;
                    }
                }
                else if (condition1 == "Replace First")
                {
                    // Mirrors the Remove Text helper calls, with replacement in place of the empty
                    // string.
                    text = filename.ReplaceAllIgnoreCase(find, replacement, StringComparison.OrdinalIgnoreCase, false);
                    text += extension;
                }
                else if (condition1 == "Replace Last")
                {
                    text = filename.ReplacelastIgnoreCase(find, replacement, StringComparison.OrdinalIgnoreCase, false);
                    text += extension;
                }
                else
                {
                    text = filename.ReplaceAllIgnoreCase(find, replacement, StringComparison.OrdinalIgnoreCase);
                    text += extension;
                }
            }
            else if (ruleName == "Suffix")
            {
                // On the file and MP3 tabs, condition1 "Root" puts find before the extension, so
                // "song.mp3" with "_v2" gives "song_v2.mp3". Any other choice, and every other
                // tab, appends find after the whole name, giving "song.mp3_v2".
                if (tabFIle.IsSelected || tabmp3.IsSelected)
                {
                    string extension = Path.GetExtension(originalName);
                    if (condition1 == "Root")
                    {
                        text = Path.GetFileNameWithoutExtension(originalName) + find + extension;
                    }
                    else
                    {
                        text = originalName + find;
                    }
                }
                else
                {
                    text = originalName + find;
                }
            }
            else if (ruleName == "Prefix")
            {
                // On the file and MP3 tabs, "Root" puts find in front of the whole name, just as
                // every other tab does, so "song.mp3" with "01 " gives "01 song.mp3".
                if (tabFIle.IsSelected || tabmp3.IsSelected)
                {
                    string extension = Path.GetExtension(originalName);
                    if (condition1 == "Root")
                    {
                        text = find + originalName;
                    }
                    else
                    {
                        text = Path.GetFileNameWithoutExtension(originalName) + "." + find + ((extension.Length == 0 || extension.Length == 1) ? string.Empty : extension.Substring(1));
                    }
                }
                else
                {
                    text = find + originalName;
                }
            }
            else if (ruleName == "Insert At")
            {
                // replacement holds the position and find holds the text to insert, counted over
                // the base name only. A position at or past the name's length appends find to the
                // base name: "song.mp3" with "_x" at 2 gives "so_xng.mp3", and at 10 gives
                // "song_x.mp3".
                if (tabFIle.IsSelected || tabmp3.IsSelected)
                {
                    try
                    {
                        string extension = Path.GetExtension(originalName);
                        string filename = Path.GetFileNameWithoutExtension(originalName);
                        int position;
                        // A position that is not a number, or one too large for an int, throws
                        // here before the insert is built, and the catch below returns text, which
                        // still holds the original name.
                        int.Parse(replacement);
                        text = ((int.TryParse(replacement, out position) && position < filename.Length) ? (filename.Substring(0, position) + find + ((position == filename.Length) ? string.Empty : filename.Substring(position))) : (filename + find));
                        text += extension;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // A negative position makes Substring throw ArgumentOutOfRangeException,
                        // and the name is returned unchanged.
                        return text;
                    }
                    catch (Exception)
                    {
                        return text;
                    }
                }
                else
                {
                    try
                    {
                        // A position equal to the name's length appends find, so "v1" with "x" at
                        // 2 gives "v1x".
                        int startIndex = int.Parse(replacement);
                        // For folders, the position counts over the whole name. A position out of
                        // range or not a number is swallowed, and the name stays unchanged.
                        text = originalName.Insert(startIndex, find);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            else if (ruleName == "Lowercase")
            {
                // Changes the whole name, extension included, using the current culture, on every
                // tab.
                text = text.ToLower();
            }
            else if (ruleName == "Title Case")
            {
                TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;
                // Lowercasing first matters because ToTitleCase leaves words that are all upper
                // case as they are; with it, "MY SONG" becomes "My Song". The en-US culture
                // without user overrides keeps the casing rules the same on every machine.
                text = textInfo.ToTitleCase(text.ToLower());
            }
            else if (ruleName == "Uppercase")
            {
                // Like Lowercase, this also changes the extension and follows the current culture.
                text = text.ToUpper();
            }
            else if (ruleName == "Numbering")
            {
                // runningNumber is a field that carries the number between items. While it is 0 it is
                // seeded from find, and each item then adds one. For example, find "5" and
                // separator "_" give "5_song.mp3", then "6_next.mp3".
                if (tabFIle.IsSelected || tabmp3.IsSelected)
                {
                    string extension = Path.GetExtension(originalName);
                    string filename = Path.GetFileNameWithoutExtension(originalName);
                    // "In the Start" puts the number, then replacement as a separator, before the
                    // base name. Any other condition1 puts the separator and the number after the
                    // base name, before the extension, so "song.mp3" with "_" and number 5 gives
                    // "song_5.mp3".
                    if (condition1 == "In the Start")
                    {
                        if (runningNumber == 0)
                        {
                            // A non-numeric find throws FormatException out of this method. A find
                            // of "0" seeds 0, so the first item gets 0, and the next check sees 1
                            // and leaves it.
                            runningNumber = int.Parse(find);
                        }
                        text = string.Concat(runningNumber, replacement, filename, extension);
                        // The increment follows the concat, so the seeded value itself goes to the
                        // first item.
                        runningNumber++;
                    }
                    else
                    {
                        if (runningNumber == 0)
                        {
                            runningNumber = int.Parse(find);
                        }
                        text = string.Concat(filename, replacement, runningNumber, extension);
                        runningNumber++;
                    }
                }
                else if (condition1 == "In the Start")
                {
                    if (runningNumber == 0)
                    {
                        runningNumber = int.Parse(find);
                    }
                    text = string.Concat(runningNumber, replacement, originalName);
                    runningNumber++;
                }
                else
                {
                    if (runningNumber == 0)
                    {
                        runningNumber = int.Parse(find);
                    }
                    text = string.Concat(originalName, replacement, runningNumber);
                    runningNumber++;
                }
            }
            return text;
        }

        #region IComponentConnector

        /// <summary>
        /// Set by the first InitializeComponent call, so a second call returns early instead of
        /// loading the markup into the same window again.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Loads MainWindow.xaml into this window. The markup has no x:Class, so nothing is
        /// connected here: ConnectNamedElements finds the named elements once the markup is loaded.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/MiriNo;component/MainWindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        /// Ignores connectionId and target, so nothing is attached to any element through this
        /// method. It only marks the content as loaded, which makes any later InitializeComponent
        /// call return at once.
        /// </summary>
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        #endregion
    }
}
