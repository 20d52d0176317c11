/*
 * Holds one file's scan record (location, size, dates, hash, duplicate grouping, match score and
 * processing flags) for display in a bound view. Only destPath, ErrorStatus, IsProcessed,
 * imgStatusOK, imgStatusError, imgStatusLoad and Checked raise PropertyChanged when set. All other
 * members are plain auto-properties, so a bound view sees changes to them only when it re-reads
 * the object. Each notifying setter passes its own name as a string to OnPropertyChanged, so
 * renaming one of these properties needs the string changed as well.
 */
using System;
using System.ComponentModel;



namespace MiriNo.Model
{
    public class FileInformation : System.ComponentModel.INotifyPropertyChanged
    {
      
        public string MD5String { get; set; }
        public bool FileModified { get; set; }
        public string DirectoryPath { get; set; }
        public int GroupNumberDuplicate { get; set; }

        // ITEM SCAN ID
        public int ItemScanId { get; set; }
        public int key { get; set; }

        public bool isFavorite { get; set; }
        public float match { get; set; }


        public int groupNumber { get; set; }
        public string md5 { get; set; }
        public string folderPath { get; set; }

        public int matchesWithNodeKey { get; set; }
        public int itemtype { get; set; }
        public int PhotoCountInGroup { get; set; }
        public DateTime OrganizeTime { get; set; }
    
        public string fileName { get; set; }
        public string ext { get; set; }
        public string path { get; set; }
        public string directory { get; set; }
        public long size { get; set; }
        public DateTime DateTaken { get; set; }
        public DateTime CreationDate { get; set; }
        public int year { get; set; }
        public bool IsDate { get; set; }
        public int month { get; set; }
        public int day { get; set; }
        

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Checks for subscribers first, so a setter that runs before any view has bound to the
        /// object does not throw a NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));

            }
        }


        /// <summary>
        /// Starts as "ok" and stays so until the ErrorStatus setter replaces it.
        /// </summary>
        private string _errorStatus = "ok";
        /// <summary>
        /// This is a public field, not a property, so assigning it raises no change event. It holds
        /// a WPF pack URI to an icon resource.
        /// </summary>
        public string imageSource = "pack://application:,,,/CustomMessageBox/Resources/information_icon.png";
     


        private string _destPath = "";
        public string destPath
        {
            get
            {
                return _destPath;
            }
            set
            {

                _destPath = value;
                OnPropertyChanged("destPath");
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
        /// The status values here start at 0, while the matching fields in Files and Mp3Files start
        /// at 1.
        /// </summary>
        private int _IsProcessed = 0;

        public int IsProcessed
        {
            get { return _IsProcessed; }
            set { _IsProcessed = value; OnPropertyChanged("IsProcessed"); }
        }

        private int _imgStatusOK = 0;

        public int imgStatusOK
        {
            get { return _imgStatusOK; }
            set { _imgStatusOK = value; OnPropertyChanged("imgStatusOK"); }
        }

        private int _imgStatusError = 0;

        public int imgStatusError
        {
            get { return _imgStatusError; }
            set { _imgStatusError = value; OnPropertyChanged("imgStatusError"); }
        }
        private int _imgStatusLoad = 0;

        public int imgStatusLoad
        {
            get { return _imgStatusLoad; }
            set { _imgStatusLoad = value; OnPropertyChanged("imgStatusLoad"); }
        }

        /// <summary>
        /// Defaults to false, so a new record starts unselected.
        /// </summary>
        private bool _Checked;
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; OnPropertyChanged("Checked"); }
        }
    }
}
