/*
 * Xunit tests that pin down the rename text helpers, moving and copying of files, the history log,
 * grouping by extension and the licence checks. Each test calls a helper directly and asserts on
 * its return value, on files on disk or on registry values. File tests run in a fresh temp folder
 * that Dispose deletes. Tests that change shared static or registry state restore or delete it in
 * a finally block.
 */
using System;
using System.IO;
using System.Linq;
using MiriNo.Common;
using MiriNo.Helper;
using MiriNo.Model;
using Xunit;

// Mono's file-backed registry is shared by the licence and updater tests: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiriNo.Tests
{
    /// <summary>The text helpers of the Swap, Remove and Replace rules, as Build_New_Name calls them.</summary>
    public class RuleTextTests
    {
        [Fact]
        public void SwapExchangesThePartsAroundTheChosenSeparator()
        {
            // The first " - " splits the name into Artist and Title, which swap places around the
            // separator before the extension is appended.
            Assert.Equal("Title - Artist.mp3", Functions.SplitAtOccurence("Artist - Title", " - ", 1, ".mp3"));
            // With occurrence 2 the split is at the second underscore, so a_b and c become c_a_b
            // and the earlier separator stays inside its part.
            Assert.Equal("c_a_b.txt", Functions.SplitAtOccurence("a_b_c", "_", 2, ".txt"));
        }

        [Fact]
        public void SwapWithoutThatOccurrenceKeepsTheName()
        {
            // A name without the requested occurrence, or without the separator at all, comes back
            // unchanged with only the extension added.
            Assert.Equal("a_b.txt", Functions.SplitAtOccurence("a_b", "_", 2, ".txt"));
            Assert.Equal("ab.txt", Functions.SplitAtOccurence("ab", "-", 1, ".txt"));
        }

        [Fact]
        public void ReplaceFirstAndLastMatchCase()
        {
            Assert.Equal("x-a-a", Functions.ReplaceFirst("a-a-a", "a", "x"));
            Assert.Equal("a-a-x", Functions.ReplaceLastOccurrence("a-a-a", "a", "x"));
            // Matching is case-sensitive, so "a" does not hit "A" and the text is returned as it
            // was.
            Assert.Equal("A-b", Functions.ReplaceFirst("A-b", "a", "x"));
            Assert.Equal("A-b", Functions.ReplaceLastOccurrence("A-b", "a", ""));
        }

        [Fact]
        public void IgnoreCaseReplacesAllFirstOrLast()
        {
            Assert.Equal("x-x-x", "A-a-A".ReplaceAllIgnoreCase("a", "x", StringComparison.OrdinalIgnoreCase));
            // Passing false as the fourth argument replaces only the first match, here the leading
            // A. Without that argument every match is replaced, as on the line above.
            Assert.Equal("-a-A", "A-a-A".ReplaceAllIgnoreCase("a", "", StringComparison.OrdinalIgnoreCase, false));
            Assert.Equal("A-a-", "A-a-A".ReplacelastIgnoreCase("a", "", StringComparison.OrdinalIgnoreCase, false));
        }

        [Fact]
        public void IgnoreCaseWithoutMatchKeepsTheName()
        {
            Assert.Equal("song", "song".ReplaceAllIgnoreCase("x", "y", StringComparison.OrdinalIgnoreCase));
            Assert.Equal("song", "song".ReplaceAllIgnoreCase("x", "y", StringComparison.OrdinalIgnoreCase, false));
            Assert.Equal("song", "song".ReplacelastIgnoreCase("x", "y", StringComparison.OrdinalIgnoreCase, false));
        }
    }

    public class FileFunctionTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own GUID-named folder,
        /// created here and removed with its contents by Dispose.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "MiriNoTests", Guid.NewGuid().ToString("N"));

        public FileFunctionTests()
        {
            Directory.CreateDirectory(root);
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void MoveFileRenamesACaseOnlyChange()
        {
            string source = Path.Combine(root, "song.mp3");
            File.WriteAllText(source, "tune");

            // Only Song.mp3 may remain, still holding the original text, so the move must change
            // the letter case itself and leave no old name or copy behind.
            Assert.True(Functions.MoveFile(source, Path.Combine(root, "Song.mp3")));

            Assert.Equal(new[] { "Song.mp3" }, Directory.GetFiles(root).Select(Path.GetFileName).ToArray());
            Assert.Equal("tune", File.ReadAllText(Path.Combine(root, "Song.mp3")));
        }

        [Fact]
        public void MoveFileOfAMissingSourceFails()
        {
            // A missing source returns false and creates nothing.
            Assert.False(Functions.MoveFile(Path.Combine(root, "gone.txt"), Path.Combine(root, "Gone.txt")));
            Assert.Empty(Directory.GetFileSystemEntries(root));
        }

        [Fact]
        public void CopyAllCopiesNestedFolders()
        {
            string source = Path.Combine(root, "src");
            Directory.CreateDirectory(Path.Combine(source, "inner", "deep"));
            File.WriteAllText(Path.Combine(source, "top.txt"), "1");
            File.WriteAllText(Path.Combine(source, "inner", "deep", "low.txt"), "2");
            string target = Path.Combine(root, "copy");

            Functions.CopyAll(new DirectoryInfo(source), new DirectoryInfo(target));

            Assert.Equal("1", File.ReadAllText(Path.Combine(target, "top.txt")));
            Assert.Equal("2", File.ReadAllText(Path.Combine(target, "inner", "deep", "low.txt")));
            Assert.True(File.Exists(Path.Combine(source, "inner", "deep", "low.txt")));
        }

        [Fact]
        public void HistoryRowIsWrittenAndReadBack()
        {
            // HistoryFile is a settable static path, so it is pointed into the test folder here
            // and restored in finally even if an assertion fails.
            string saved = LogHelper.HistoryFile;
            LogHelper.HistoryFile = Path.Combine(root, "History.log");
            try
            {
                LogHelper log = new LogHelper();
                log.formateLog(0, "a.txt", @"C:\in\a.txt", @"C:\in\b.txt", "Rename", "Rename", "Replace", "Add Files", 1, 0, 0);
                log.SaveLog();

                string[] lines = File.ReadAllLines(LogHelper.HistoryFile);
                // Two lines, a header starting with Date and one row, show that SaveLog writes a
                // header into a new file ahead of the entry.
                Assert.Equal(2, lines.Length);
                Assert.StartsWith("Date\t", lines[0]);
                // After the first column, the first argument 0 shows as 1, and "Add Files", the
                // eighth argument, comes third, so the column order differs from the argument
                // order.
                Assert.Equal(new[] { "1", "Rename", "Add Files", "a.txt", @"C:\in\a.txt", @"C:\in\b.txt", "Rename", "Replace", "1", "0", "0" },
                    lines[1].Split('\t').Skip(1).ToArray());
            }
            finally
            {
                LogHelper.HistoryFile = saved;
            }
        }
    }

    public class SettingsAndLicenceTests
    {
        [Fact]
        public void FileTypeFollowsTheSettingsLists()
        {
            // Matching ignores case, since .MP3 gives MUSIC, and an extension found in no group
            // falls to OTHER.
            Assert.Equal(FileGroup.MUSIC, Files.GetFileType(".MP3"));
            Assert.Equal(FileGroup.IMAGES, Files.GetFileType(".jpg"));
            Assert.Equal(FileGroup.DOC, Files.GetFileType(".pdf"));
            Assert.Equal(FileGroup.OTHER, Files.GetFileType(".xyz"));
        }

        [Fact]
        public void RegistrationRefusesTheKey()
        {
            const string email = "someone@mail.example";
            const string key = "1111-2222-3333-4444";

            Assert.False(LicenseManager.ValidateKey(email, key));
            // With both the key check and the licence server refusing, online verification fails
            // and keeps the Trail status, but still gives a message.
            AppManagerResponse response = AppManager.OnlineVerifyKey(email, key);
            Assert.False(response.Success);
            Assert.Equal(AppStatus.Trail, response.Status);
            Assert.False(string.IsNullOrEmpty(response.Message));
        }

        [Fact]
        public void StoredRegistrationIsWithdrawnOnStartUp()
        {
            const string key = "5555-6666-7777-8888";
            RegistryHelper.SetRegistryKeyValue("RegisteredEmail", "someone@mail.example");
            RegistryHelper.SetRegistryKeyValue("RegisteredKey", key);
            RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
            try
            {
                // The registry values mark the key as registered offline, yet the local check
                // still rejects it.
                Assert.False(AppManager.IsAppLocalRegistered());

                AppManagerResponse response = AppManager.VerifyOnStartUp();

                Assert.Equal(AppStatus.Trail, response.Status);
                // Start-up verification sets the offline flag back to False and adds the key to
                // the comma-separated InvalidKeys list.
                Assert.Equal("False", RegistryHelper.GetRegistryKeyValue("IsOfflineRegistered").ToString());
                Assert.Contains(key, RegistryHelper.GetRegistryKeyValue("InvalidKeys").ToString().Split(','));
            }
            finally
            {
                // Deleting the whole Software\MiriNo tree removes the values set above. Passing
                // false keeps it from throwing when the key is missing.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\MiriNo", false);
            }
        }
    }
}
