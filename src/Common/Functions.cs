using System;
using System.IO;
using System.Net;
using MiriNo.AppSetting;

namespace MiriNo.Common
{
    /// <summary>
    /// Shared text and file helpers of the rename rules and the worker. The members that touch
    /// the window are in Functions.Window.cs.
    /// </summary>
    public static partial class Functions
    {
        #region Settings
        public static bool KeepHistory()
        {
            return Settings1.Default.keepHistory;
        }
        #endregion

        #region Text
        /// <summary>
        /// Swap rule: splits name at the given occurrence (1 = first) of separator and swaps the
        /// two parts, then adds extension. "Artist - Title" with " - " gives "Title - Artist".
        /// A name with fewer occurrences is kept.
        /// </summary>
        public static string SplitAtOccurence(string name, string separator, int occurrence, string extension)
        {
            int index = -separator.Length;
            for (int n = 0; n < occurrence; n++)
            {
                index = name.IndexOf(separator, index + separator.Length, StringComparison.Ordinal);
                if (index < 0)
                {
                    break;
                }
            }
            if (occurrence < 1 || index < 0)
            {
                return name + extension;
            }
            return name.Substring(index + separator.Length) + separator + name.Substring(0, index) + extension;
        }

        /// <summary>Replaces the first match of search (case sensitive); no match keeps text.</summary>
        public static string ReplaceFirst(string text, string search, string replace)
        {
            return text.ReplaceAllIgnoreCase(search, replace, StringComparison.Ordinal, false);
        }

        /// <summary>Replaces the last match of find (case sensitive); no match keeps source.</summary>
        public static string ReplaceLastOccurrence(string source, string find, string replace)
        {
            return source.ReplacelastIgnoreCase(find, replace, StringComparison.Ordinal, false);
        }
        #endregion

        #region Files
        /// <summary>
        /// Moves a file or folder. A target that differs from the source only in letter case is
        /// reached through a temporary name, since Windows sees both as the same entry. Returns
        /// false when the source does not exist.
        /// </summary>
        public static bool MoveFile(string source, string destination)
        {
            bool isFolder = Directory.Exists(source);
            if (!isFolder && !File.Exists(source))
            {
                return false;
            }
            if (string.Equals(source, destination, StringComparison.OrdinalIgnoreCase) && source != destination)
            {
                string temp = Path.Combine(Path.GetDirectoryName(destination), Guid.NewGuid().ToString("N"));
                Move(source, temp, isFolder);
                try
                {
                    Move(temp, destination, isFolder);
                }
                catch (Exception)
                {
                    Move(temp, source, isFolder);
                    throw;
                }
            }
            else
            {
                Move(source, destination, isFolder);
            }
            return true;
        }

        private static void Move(string source, string destination, bool isFolder)
        {
            if (isFolder)
            {
                Directory.Move(source, destination);
            }
            else
            {
                File.Move(source, destination);
            }
        }

        /// <summary>Copies every file and sub folder of source into target, overwriting files.</summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            Directory.CreateDirectory(target.FullName);
            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }
            foreach (DirectoryInfo subFolder in source.GetDirectories())
            {
                CopyAll(subFolder, target.CreateSubdirectory(subFolder.Name));
            }
        }

        /// <summary>Deletes a folder with its content, read-only files included.</summary>
        public static void DeleteDirectory(string path)
        {
            foreach (string file in Directory.GetFiles(path))
            {
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            foreach (string folder in Directory.GetDirectories(path))
            {
                DeleteDirectory(folder);
            }
            File.SetAttributes(path, FileAttributes.Normal);
            Directory.Delete(path, false);
        }

        /// <summary>The library file iTunes exports in the user's Music folder.</summary>
        public static string GetItunesLibPath()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), "iTunes");
            string library = Path.Combine(folder, "iTunes Music Library.xml");
            return File.Exists(library) ? library : Path.Combine(folder, "iTunes Library.xml");
        }
        #endregion

        #region Network
        public static bool CheckForInternetConnection()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.google.com");
                request.Method = "HEAD";
                request.Timeout = 3000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
