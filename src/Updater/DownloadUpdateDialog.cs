/*
 * A WinForms dialog that does nothing until it is shown, then downloads the file at the given URL
 * into the temp folder and fills its progress bar from WebClient's progress events. The completion
 * handler decides the outcome: on success it opens the downloaded file and ends the process, on
 * error it shows the message and closes, and on cancellation it does nothing. Closing the form is
 * what cancels a download that is still running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace MiriNo.Updater
{
    /// <summary>
    /// Downloads the update to the temp folder showing its progress, starts it and closes the program.
    /// </summary>
    public class DownloadUpdateDialog : Form
    {
        private readonly string downloadURL;
        private readonly string tempPath;
        private readonly WebClient webClient = new WebClient();
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Fill };

        public DownloadUpdateDialog(string url)
        {
            downloadURL = url;
            // The temp file takes the last segment of the URL's path, so for a URL ending in
            // /setup.exe?x=1 it is setup.exe in the temp folder, because LocalPath leaves out the
            // query.
            tempPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));
            Text = AutoUpdater.DialogTitle;
            ClientSize = new System.Drawing.Size(360, 40);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.Add(progressBar);
            webClient.DownloadProgressChanged += (sender, e) => progressBar.Value = e.ProgressPercentage;
            webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The download starts only once the form is shown, so constructing the dialog fetches
            // nothing.
            webClient.DownloadFileAsync(new Uri(downloadURL), tempPath);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing for any reason cancels a download in progress, and the completed handler
            // then sees Cancelled and returns without starting anything.
            webClient.CancelAsync();
            base.OnFormClosing(e);
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                return;
            }
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, AutoUpdater.DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }
            // Process.Start with a file path opens it through the shell, so an installer runs.
            // Environment.Exit then ends the whole process at once.
            Process.Start(new ProcessStartInfo(tempPath));
            Environment.Exit(0);
        }
    }
}
