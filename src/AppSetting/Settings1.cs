/*
 * Each setting is a typed property that reads and writes ApplicationSettingsBase's indexer under
 * its own name, and the DefaultSettingValue text is converted to the property's type whenever the
 * user's config has no value yet. The whole program shares the one Default instance. Values that
 * are set stay in memory until the base class's Save writes them to the user's config file.
 */
using System.Configuration;

namespace MiriNo.AppSetting
{
    /// <summary>
    /// User settings of the program, kept in the user's config file. The ext* lists are
    /// ';'-separated extensions with their dot (".mp3;.wav"), compared without case by
    /// Files.GetFileType. skipFiles and extSkipFiles are ','-separated, as the Settings panel
    /// stores them.
    /// </summary>
    public sealed class Settings1 : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a wrapper whose members take a lock, so every caller shares this
        /// single instance, whatever thread it runs on.
        /// </summary>
        private static Settings1 defaultInstance = (Settings1)Synchronized(new Settings1());

        public static Settings1 Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UpdatePath
        {
            // The indexer key must match the property name exactly, case included. A key that
            // matches no declared setting throws SettingsPropertyNotFoundException.
            get { return (string)this["UpdatePath"]; }
            set { this["UpdatePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PurchasePath
        {
            get { return (string)this["PurchasePath"]; }
            set { this["PurchasePath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SitePath
        {
            get { return (string)this["SitePath"]; }
            set { this["SitePath"] = value; }
        }

        /// <summary>
        /// The "True" default is text that the settings provider converts to bool, and the getter
        /// then unboxes the result with a cast.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowOrganizeDialog
        {
            get { return (bool)this["ShowOrganizeDialog"]; }
            set { this["ShowOrganizeDialog"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool addMappedDrive
        {
            get { return (bool)this["addMappedDrive"]; }
            set { this["addMappedDrive"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool keepHistory
        {
            get { return (bool)this["keepHistory"]; }
            set { this["keepHistory"] = value; }
        }

        /// <summary>True searches sub folders when folders are added.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool SearchOption
        {
            get { return (bool)this["SearchOption"]; }
            set { this["SearchOption"] = value; }
        }

        /// <summary>
        /// This default names two files, separated by a comma. IsSkipped compares each name with
        /// the file's name, ignoring case.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("desktop.ini,Thumbs.db")]
        public string skipFiles
        {
            get { return (string)this["skipFiles"]; }
            set { this["skipFiles"] = value; }
        }

        /// <summary>
        /// IsSkipped trims the leading dot from both the entry and the file's extension, so ".tmp"
        /// and "tmp" both skip a file such as "a.TMP".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue(".tmp,.lnk")]
        public string extSkipFiles
        {
            get { return (string)this["extSkipFiles"]; }
            set { this["extSkipFiles"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(".mp3;.wav;.wma;.aac;.flac;.ogg;.m4a;.aiff;.mid")]
        public string extMusic
        {
            get { return (string)this["extMusic"]; }
            set { this["extMusic"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(".mp4;.avi;.mkv;.wmv;.mov;.flv;.mpg;.mpeg;.m4v;.3gp;.webm")]
        public string extVideo
        {
            get { return (string)this["extVideo"]; }
            set { this["extVideo"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(".jpg;.jpeg;.png;.gif;.bmp;.tif;.tiff;.ico;.webp;.heic;.raw")]
        public string extImage
        {
            get { return (string)this["extImage"]; }
            set { this["extImage"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(".zip;.rar;.7z;.tar;.gz;.bz2;.iso;.cab")]
        public string extArchive
        {
            get { return (string)this["extArchive"]; }
            set { this["extArchive"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue(".doc;.docx;.xls;.xlsx;.ppt;.pptx;.pdf;.txt;.rtf;.odt;.ods;.odp;.csv")]
        public string extDocuments
        {
            get { return (string)this["extDocuments"]; }
            set { this["extDocuments"] = value; }
        }
    }
}
