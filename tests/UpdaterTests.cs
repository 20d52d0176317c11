/*
 * Checks how the updater reads an XML update description: a sample file, found by walking up from
 * the test output directory, offers no update, while a temporary file with a much higher version
 * offers one and exposes its version and download URL.
 */
using System;
using System.IO;
using MiriNo.Updater;
using Xunit;

namespace MiriNo.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void SampleDescriptionOffersNoUpdate()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "UpdateInfo.xml")))
            {
                // Trimming the trailing separator makes GetDirectoryName return the parent, so
                // "/a/b/" becomes "/a"; untrimmed it would return "/a/b" and the loop would not
                // move up.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }

            Assert.False(AutoUpdater.IsUpdateAvailable(Path.Combine(dir, "stubs", "UpdateInfo.xml")));
            // The test expects that when no update is offered, the reported current version is the
            // installed one.
            Assert.Equal(AutoUpdater.InstalledVersion, AutoUpdater.CurrentVersion);
        }

        [Fact]
        public void NewerVersionIsOffered()
        {
            // A GUID file name keeps concurrent runs from sharing the file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(path, "<item><version>99.1</version><url>http://updates.example/Setup.exe</url>" +
                "<changelog>http://updates.example/ChangeLog.html</changelog></item>");
            try
            {
                Assert.True(AutoUpdater.IsUpdateAvailable(path));
                Assert.Equal(new Version(99, 1), AutoUpdater.CurrentVersion);
                Assert.Equal("http://updates.example/Setup.exe", AutoUpdater.DownloadURL);
            }
            finally
            {
                // Runs even when an assertion fails, so the temporary file is always removed.
                File.Delete(path);
            }
        }
    }
}
