/*
 * Drives the update prompt from the static AutoUpdater settings: the constructor, unless asked for
 * the remind-later case, and LoadData both fill in the title, the description and the changelog
 * page. Skip stores the offered version with skip set to 1 under a current-user registry key.
 * Update either opens the download address with the system's default handler or shows a download
 * dialog. Remind later stores the version, skip 0 and a reminder time, then arms a timer whose
 * elapse stops it and runs AutoUpdater.Start again.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Timers;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using MiriNo.Common;

namespace MiriNo.Updater.UI
{
    /// <summary>
    /// Interaction logic for UpdateDialogue.xaml
    /// </summary>
    public partial class UpdateDialogue
    {
        private Timer _timer;

        /// <summary>
        /// With remindLater true nothing is filled in here, and LoadData does that work later.
        /// </summary>
        public UpdateDialogue(bool remindLater = false)
        {
            InitializeComponent();
            Icon = BitmapFrame.Create(Functions.GetIcon());

            if (!remindLater)
            {
                Title = AutoUpdater.DialogTitle;
                // The label's own text is the format template; app title, current version and
                // installed version become arguments 0, 1 and 2 in that order.
                labelDescription.Text = string.Format(labelDescription.Text.Trim(), AutoUpdater.AppTitle,
                    AutoUpdater.CurrentVersion, AutoUpdater.InstalledVersion);
                webBrowser.Navigate(new Uri(AutoUpdater.ChangeLogURL));
            }
        }

        public void LoadData()
        {
            Title = AutoUpdater.DialogTitle;
            labelDescription.Text = string.Format(labelDescription.Text.Trim(), AutoUpdater.AppTitle,
                AutoUpdater.CurrentVersion, AutoUpdater.InstalledVersion);
            webBrowser.Navigate(new Uri(AutoUpdater.ChangeLogURL));
        }

        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            // CreateSubKey opens the key or makes it if absent; a null result skips the writes.
            RegistryKey updateKey = Registry.CurrentUser.CreateSubKey(AutoUpdater.RegistryLocation);
            if (updateKey != null)
            {
                updateKey.SetValue("version", AutoUpdater.CurrentVersion.ToString());
                updateKey.SetValue("skip", 1);
                updateKey.Close();
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (AutoUpdater.OpenDownloadPage)
            {
                var processStartInfo = new ProcessStartInfo(AutoUpdater.DownloadURL);
                Process.Start(processStartInfo);
            }
            else
            {
                // A TargetInvocationException raised while showing the dialog is caught and
                // ignored.
                var downloadDialog = new DownloadUpdateDialog(AutoUpdater.DownloadURL);
                try
                {
                    downloadDialog.ShowDialog();
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }
        }

        private void btnReminder_Click(object sender, RoutedEventArgs e)
        {
            // When the user may choose, this button fixes the delay at 30 minutes, overwriting the
            // stored span and count.
            if (AutoUpdater.LetUserSelectRemindLater)
            {
                AutoUpdater.RemindLaterTimeSpan = RemindLaterFormat.Minutes;
                AutoUpdater.RemindLaterAt = 30;
            }

            RegistryKey updateKey = Registry.CurrentUser.CreateSubKey(AutoUpdater.RegistryLocation);

            if (updateKey != null)
            {
                updateKey.SetValue("version", AutoUpdater.CurrentVersion);
                updateKey.SetValue("skip", 0);
                // Starts at now, so a format outside the three cases adds no delay.
                DateTime remindLater = DateTime.Now;
                switch (AutoUpdater.RemindLaterTimeSpan)
                {
                    case RemindLaterFormat.Days:
                        remindLater = DateTime.Now + TimeSpan.FromDays(AutoUpdater.RemindLaterAt);
                        break;

                    case RemindLaterFormat.Hours:
                        remindLater = DateTime.Now + TimeSpan.FromHours(AutoUpdater.RemindLaterAt);
                        break;

                    case RemindLaterFormat.Minutes:
                        remindLater = DateTime.Now + TimeSpan.FromMinutes(AutoUpdater.RemindLaterAt);
                        break;
                }

                // The en-US culture keeps the stored text in one format whatever the user's
                // locale.
                updateKey.SetValue("remindlater",
                    remindLater.ToString(CultureInfo.CreateSpecificCulture("en-US")));

                SetTimer(remindLater);

                updateKey.Close();
            }
            Close();
        }

        public void SetTimer(DateTime remindLater)
        {
            // The interval is in milliseconds. A 30-minute delay gives 1,800,000. A timer waits
            // at most int.MaxValue ms (about 24.8 days); a later reminder fires then, and the check
            // it starts sets the timer again for the rest.
            var timeSpan = remindLater - DateTime.Now;
            _timer = new Timer
            {
                Interval = Math.Min(timeSpan.TotalMilliseconds, int.MaxValue)
            };
            // With no synchronizing object, System.Timers.Timer raises Elapsed on a thread-pool
            // thread, not the UI thread.
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }


        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // AutoReset is on by default, so stopping first keeps the timer from firing again at
            // the same interval.
            _timer.Stop();
            AutoUpdater.Start();
        }
    }
}
