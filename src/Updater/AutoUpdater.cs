using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Win32;
using MiriNo.Updater.UI;

namespace MiriNo.Updater
{
    public enum RemindLaterFormat
    {
        Minutes,
        Hours,
        Days
    }

    /// <summary>
    /// Reads an update description (an XML file: &lt;item&gt; with &lt;version&gt;, &lt;url&gt; and
    /// &lt;changelog&gt;) and offers a newer version than the installed one through UpdateDialogue.
    /// </summary>
    public static class AutoUpdater
    {
        public static string DialogTitle = "Update Available";
        public static string AppTitle = "MiriNo";
        /// <summary>The version the update description offers.</summary>
        public static Version CurrentVersion;
        public static Version InstalledVersion = typeof(AutoUpdater).Assembly.GetName().Version;
        public static string ChangeLogURL;
        public static string DownloadURL;
        public static bool OpenDownloadPage = false;
        public static bool LetUserSelectRemindLater = true;
        public static RemindLaterFormat RemindLaterTimeSpan = RemindLaterFormat.Days;
        public static int RemindLaterAt = 2;
        public static string RegistryLocation = @"Software\MiriNo\AutoUpdater";
        private static string AppCastURL;

        /// <summary>
        /// Checks again at the address of the last Start(url).
        /// </summary>
        public static void Start()
        {
            Start(AppCastURL);
        }

        /// <summary>
        /// Checks the update description at url (a file path or a web address) off the UI thread.
        /// </summary>
        public static void Start(string url)
        {
            AppCastURL = url;
            new Thread(CheckForUpdate) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Reads the update description at url into CurrentVersion, DownloadURL and ChangeLogURL;
        /// true when it offers a newer version than the installed one.
        /// </summary>
        public static bool IsUpdateAvailable(string url)
        {
            XElement item = XDocument.Load(url).Root;
            CurrentVersion = new Version(item.Element("version").Value.Trim());
            DownloadURL = item.Element("url").Value.Trim();
            ChangeLogURL = item.Element("changelog").Value.Trim();
            return CurrentVersion > InstalledVersion;
        }

        private static void CheckForUpdate()
        {
            DateTime remindLater = DateTime.MinValue;
            try
            {
                if (!IsUpdateAvailable(AppCastURL))
                {
                    return;
                }
                using (RegistryKey updateKey = Registry.CurrentUser.OpenSubKey(RegistryLocation))
                {
                    // UpdateDialogue's skip or reminder holds only for the version it was given for.
                    if (updateKey != null && Convert.ToString(updateKey.GetValue("version")) == CurrentVersion.ToString())
                    {
                        if (Convert.ToInt32(updateKey.GetValue("skip", 0)) == 1)
                        {
                            return;
                        }
                        DateTime.TryParse(Convert.ToString(updateKey.GetValue("remindlater")),
                            CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out remindLater);
                    }
                }
            }
            catch (Exception)
            {
                // An unreachable or unreadable update description offers nothing.
                return;
            }
            ShowUpdateDialogue(remindLater);
        }

        private static void ShowUpdateDialogue(DateTime remindLater)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (remindLater > DateTime.Now)
                {
                    // Not shown yet: its timer starts the check again when the reminder is due.
                    new UpdateDialogue(true).SetTimer(remindLater);
                }
                else
                {
                    new UpdateDialogue().ShowDialog();
                }
            }));
        }
    }
}
