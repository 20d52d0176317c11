/*
 * Holds one audio file's tag values (title, artist, album, year, genre, album path) together with
 * a proposed new name, for editing in a bound view. Setting any of these raises PropertyChanged.
 * id, filename, path, status and the is...Missing flags are plain properties that do not notify.
 * Tag strings start as empty strings rather than null, and the status ints start at 1, as in
 * Files.
 */
using System;
using System.ComponentModel;

namespace MiriNo.Model
{
    public class Mp3Files : INotifyPropertyChanged
    {
        public int id { get; set; }
        public string filename { get; set; }
        /// <summary>
        /// Starts empty, so fileNewName is never null until a caller sets it to null.
        /// </summary>
        private string _newName = "";



        private string _artist = "";
        private string _album = "";
        private string _year = "";
        private string _title = "";
        public string status { get; set; }
        /// <summary>
        /// These flags are set by the caller and are not derived from the tag strings: setting
        /// title does not change isTitleMissing, and the flags raise no change event.
        /// </summary>
        public bool isTitleMissing { get; set; }
        public bool isArtistMissing { get; set; }
        public bool isAlbumMissing { get; set; }
        public bool isGenerMissing { get; set; }
        public bool isCoverArtMissing { get; set; }
        public bool isYearMissing { get; set; }
      
        /// <summary>
        /// Starts as "ok" until the ErrorStatus setter replaces it.
        /// </summary>
        private string _errorStatus = "ok";
       
        private string _genere = "";
        private string _albumPath = "";
  
        public string albumPath
        {
            get { return _albumPath; }
            set { _albumPath = value; OnPropertyChanged("albumPath"); }
        }

        public string genere
        {
            get { return _genere; }
            set { _genere = value; OnPropertyChanged("genere"); }

        }
        public string title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("title"); }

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
        public string path { get; set; }
        public string year
        {
            get { return _year; }
            set { _year = value; OnPropertyChanged("year"); }

        }
        public string album
        {
            get { return _album; }
            set { _album = value; OnPropertyChanged("album"); }

        }
        public string artist
        {
            get { return _artist; }
            set
            {

                _artist = value;
                OnPropertyChanged("artist");
            }

        }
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

      
        /// <summary>
        /// The status values start at 1, as in Files.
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
        /// <summary>
        /// Raised only through OnPropertyChanged, which checks for subscribers before invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _Checked;
        public bool Checked
        {
            get { return _Checked; }
            set { _Checked = value; OnPropertyChanged("Checked"); }
        }

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));

            }
        }

        /// <summary>
        /// Only tells the garbage collector not to run a finalizer for this object. It releases no
        /// resources and does not clear the PropertyChanged subscribers.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }



    }
}
