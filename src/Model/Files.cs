/*
 * Describes one file for a bound view and sorts extensions into groups. As in FileInformation,
 * only fileNewPath, fileNewName, ErrorStatus, IsProcessed, the three imgStatus values and Checked
 * raise PropertyChanged; the other properties do not notify. The status ints start at 1 rather
 * than 0. GetFileType is static and needs no instance. It reads five extension lists from the
 * application settings each time it is called, so a change to those settings applies to the next
 * call.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MiriNo.AppSetting;

namespace MiriNo.Model
{
    public class Files : System.ComponentModel.INotifyPropertyChanged
    {
        public string fileName { get; set; }
        public string path { get; set; }
        public string id { get; set; }
        public long size { get; set; }
        public string ext { get; set; }

        public DateTime createdDate { get; set; }
        public DateTime modefiedDate { get; set; }
        public string newpath { get; set; }

        public string fileType { get; set; }
        public string mainOperationonFIles { get; set; }
        public string HashCode { get; set; }

        /// <summary>
        /// Starts as "ok" until the ErrorStatus setter replaces it.
        /// </summary>
        private string _errorStatus = "ok";
        public string imageSource = "pack://application:,,,/CustomMessageBox/Resources/information_icon.png";
        /// <summary>
        /// Starts as null, unlike _newName below, which starts as an empty string; a binding to
        /// fileNewPath therefore sees null until a value is set.
        /// </summary>
        private string _newPath;
        public string fileNewPath
        {
            get
            {
                return _newPath;
            }
            set
            {

                _newPath = value;
                OnPropertyChanged("fileNewPath");
            }
        }
        private string _newName = "";
        public string fileNewName
        {
            get
            {
                return _newName;
            }
            set
            {

                _newName = value;
                OnPropertyChanged("fileNewName");
            }
        }
        public string ErrorStatus
        {
            get
            {
                return _errorStatus;
            }
            set
            {
                _errorStatus = value;
                OnPropertyChanged("ErrorStatus");
            }
        }
        /// <summary>
        /// The status values start at 1, unlike FileInformation, where they start at 0.
        /// </summary>
        private int _IsProcessed = 1;

        public int IsProcessed
        {
            get { return _IsProcessed; }
            set { _IsProcessed = value; OnPropertyChanged("IsProcessed"); }
        }

        private int _imgStatusOK = 1;

        public int imgStatusOK
        {
            get { return _imgStatusOK; }
            set { _imgStatusOK = value; OnPropertyChanged("imgStatusOK"); }
        }

        private int _imgStatusError = 1;

        public int imgStatusError
        {
            get { return _imgStatusError; }
            set { _imgStatusError = value; OnPropertyChanged("imgStatusError"); }
        }
        private int _imgStatusLoad = 1;

        public int imgStatusLoad
        {
            get { return _imgStatusLoad; }
            set { _imgStatusLoad = value; OnPropertyChanged("imgStatusLoad"); }
        }

        private bool _Checked;
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; OnPropertyChanged("Checked"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));

            }
        }

        // FileGroup with File
        public FileGroup FileType { get; set; }
        /// <summary>
        /// Maps an extension to a group using the semicolon-separated lists in the application
        /// settings, ignoring case. The extension must not be null, since ToUpper is called on it. An
        /// extension found in no list stays OTHER.
        /// </summary>
        public static FileGroup GetFileType(string extension)
        {
          
            // Stays OTHER unless one of the checks below matches.
            FileGroup fileGroup = FileGroup.OTHER;


            // The five checks are not exclusive: each list is tested in turn and a later match
            // overwrites an earlier one. The order is music, video, images, archive, then
            // documents, so an extension listed in both extVideo and extDocuments ends as DOC.
            // Contains compares whole entries after both sides are upper-cased. For example, with
            // extImage set to "jpg;png", the extension "Jpg" becomes "JPG" and matches, while
            // ".jpg" matches only if the list entries also carry the dot.
            if(MiriNo.AppSetting.Settings1.Default.extMusic.ToUpper().Split(';').Contains(extension.ToUpper()))
             {
                 fileGroup=FileGroup.MUSIC;
             }
             
            if (MiriNo.AppSetting.Settings1.Default.extVideo.ToUpper().Split(';').Contains(extension.ToUpper()))
             {
                 fileGroup=FileGroup.VIDEO;
             }
              
            if (MiriNo.AppSetting.Settings1.Default.extImage.ToUpper().Split(';').Contains(extension.ToUpper()))
            {
                fileGroup = FileGroup.IMAGES;
            }
               
            if (MiriNo.AppSetting.Settings1.Default.extArchive.ToUpper().Split(';').Contains(extension.ToUpper()))
             {
                 fileGroup=FileGroup.ARCHIEVE;
             }
               
            if (MiriNo.AppSetting.Settings1.Default.extDocuments.ToUpper().Split(';').Contains(extension.ToUpper()))
             {
                 fileGroup=FileGroup.DOC;
             }

            // Returns the last group that matched, or OTHER if none did.
            return fileGroup;
        }

    }
}
