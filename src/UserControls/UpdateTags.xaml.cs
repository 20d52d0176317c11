/*
 * Shows the tags and media properties of one file in a form and hands user actions to a host
 * through routed events. The constructor stores the path, builds the XAML controls, then reads the
 * file through TagLib into text boxes and the picture. The Update Tags and close buttons write
 * nothing themselves: they raise the bubbling RegisterAction and CancelAction events, which a host
 * subscribes to through the two event wrappers. Text boxes wired to the input handlers accept only
 * digits and control characters. Picking an image stores its path in imgPath and previews it,
 * leaving any saving to the RegisterAction handler.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for UpdateTags.xaml
    /// </summary>
    public partial class UpdateTags : UserControl
    {
        /// <summary>
        /// Stays null until the user confirms an image in Button_Click.
        /// </summary>
        public string imgPath;
        public UpdateTags(string path)
        {
            // The field initializer of targetPath runs before this body, so this assignment
            // replaces its empty string.
            this.targetPath = path;
            // Must come before loading the tags, because the named controls that
            // loadSelectedFIleTags writes into are created here.
            InitializeComponent();
            loadSelectedFIleTags(path);
        }


        /// <summary>
        /// Any failure to open or read the file skips the remaining steps, leaving those boxes
        /// empty or as set so far; the error is shown and Update Tags is turned off, so those
        /// boxes are not written back as tags.
        /// </summary>
        private void loadSelectedFIleTags(string path)
        {
            try
            {
                // The using block closes the TagLib file once every field is read, also when an
                // exception jumps to the catch.
                using (TagLib.File file = TagLib.File.Create(path))
                {
                    if(!String.IsNullOrEmpty(file.Tag.Title))
                    {
                        txtTagTitle.Text = file.Tag.Title;
                    }
                    else
                    {
                        txtTagTitle.Text = string.Empty;
                    }

                    if(!String.IsNullOrEmpty(file.Tag.Album))
                    {
                        txtTagAlbum.Text = file.Tag.Album;
                    }
                    else
                    {
                        txtTagAlbum.Text = string.Empty;
                    }
                    
                    // All album artists are joined with commas, e.g. ["A", "B"] becomes "A,B";
                    // composers further down show only the first name.
                    if(file.Tag.AlbumArtists.Length > 0)
                    {
                        txtTagArtist.Text = string.Join(",", file.Tag.AlbumArtists);
                    }
                    else
                    {
                        txtTagArtist.Text = string.Empty;
                    }
                    
                    // A year of 0 is shown as an empty box, e.g. 0 gives "" and 1999 gives "1999".
                    if(file.Tag.Year == 0 || String.IsNullOrEmpty(file.Tag.Year.ToString()))
                    {
                        txtTagYear.Text = string.Empty;
                    }
                    else
                    {
                        txtTagYear.Text = file.Tag.Year.ToString();
                    }
                    if(file.Tag.Genres.Length > 0)
                    {
                        txtGenere.Text = string.Join(",", file.Tag.Genres);
                    }
                    else
                    {
                        txtGenere.Text = string.Empty;
                    }
                    // A failure here is swallowed so the fields after it still load; a disc number
                    // of 0 is shown as "0", unlike the year.
                    try
                    {
                        txtDisk.Text = file.Tag.Disc.ToString();
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        txtTrack.Text = file.Tag.Track.ToString();
                    }
                    catch(Exception)
                    {
                    }

                    txtPadding.Text = file.Tag.Copyright;
                    
                    try
                    {
                        int hours = file.Properties.Duration.Hours;
                        int minutes = file.Properties.Duration.Minutes;
                        int seconds = file.Properties.Duration.Seconds;
                        int miliseconds = file.Properties.Duration.Milliseconds;
                        txtLength.Text = hours + "." + minutes + "." + seconds + "." + miliseconds;
                    }
                    catch(Exception)
                    {

                    }
                    

                    try
                    {
                        // txtMp3BitRate receives the tag types present, txtCBR the codec
                        // description, g the channel count and txtBR the audio bitrate; one
                        // failure skips the rest of this group.
                        txtMp3BitRate.Text = file.Tag.TagTypes.ToString();
                        txtCBR.Text = file.Properties.Description;
                        g.Text = file.Properties.AudioChannels.ToString();
                        txtBR.Text = file.Properties.AudioBitrate.ToString();
                    }
                    catch(Exception)
                    {

                    }
                    if(!String.IsNullOrEmpty(file.Tag.Lyrics))
                    {
                        txtTagLyrics.Text = file.Tag.Lyrics;
                    }
                    else
                    {
                        txtTagLyrics.Text = string.Empty;
                    }
                    if(!String.IsNullOrEmpty(file.Tag.Comment))
                    {
                        txtTagComment.Text = file.Tag.Comment;
                    }
                    else
                    {
                        txtTagComment.Text = string.Empty;
                    }

                    if(!String.IsNullOrEmpty(file.MimeType))
                    {
                        // txtVBR receives the file's MIME type.
                        txtVBR.Text = file.MimeType;
                    }
                    else
                    {
                        txtVBR.Text = string.Empty;
                    }

                    if(file.Tag.Composers.Length > 0)
                    {
                        txtCompser.Text = file.Tag.Composers[0];
                    }
                    else
                    {
                        txtCompser.Text = string.Empty;
                    }
                    // Only the first embedded picture is shown; with none, the image keeps
                    // whatever the XAML set.
                    if(file.Tag.Pictures.Length > 0)
                    {
                        
                        // The stream is left open because a BitmapImage with the default cache
                        // option may read its StreamSource lazily; the seek makes decoding start
                        // at the first byte.
                        var ms = new MemoryStream(file.Tag.Pictures[0].Data.Data);
                        ms.Seek(0, SeekOrigin.Begin);

                        BitmapImage img = new BitmapImage(); // load the image

                        // start loading process
                        img.BeginInit();
                        img.StreamSource = ms;
                        img.EndInit();

                        tagImg.Source = img;
                    }

                }
            }
            catch(Exception ex)
            {
                btnUpdateTags.IsEnabled = false;
                // MessageBoxImage.Hand shows the error icon.
                CustomMessageBox.Show(ex.Message, "Application Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Both events bubble, so handlers on the control or on any ancestor element receive them.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UpdateTags));
        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UpdateTags));

        /// <summary>
        /// Lets a host subscribe with += and, for example, close the window it placed this control
        /// in.
        /// </summary>
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }


        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }


        public string targetPath = "";

       


        
        private void btnUpdateTags_Click(object sender, RoutedEventArgs e)
        {
            // Only signals the host; the RegisterAction handler must read the boxes, imgPath and
            // targetPath to write anything.
            RoutedEventArgs args = new RoutedEventArgs(RegisterActionEvent);
            RaiseEvent(args);
        }

        private void btnTagWinClosed_Click(object sender, RoutedEventArgs e)
        {

            RoutedEventArgs args = new RoutedEventArgs(CancelActionEvent);
            RaiseEvent(args);
        }

        private void textBoxValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled drops the keystroke, e.g. "7" is accepted while "a" or "-" is
            // rejected.
            e.Handled = !TextBoxTextAllowed(e.Text);
        }

        private void textBoxValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            // Pastes without string data are cancelled outright, and a string is rejected whole if
            // any character fails, e.g. "12a" pastes nothing rather than "12".
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!TextBoxTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }



        private bool TextBoxTextAllowed(String text)
        {
            // TrueForAll returns true for an empty array, so empty text passes; Char.IsDigit also
            // accepts Unicode decimal digits from other scripts.
            return Array.TrueForAll<Char>(text.ToCharArray(),
                delegate (Char c) { return Char.IsDigit(c) || Char.IsControl(c); });
        }

        private void tabTagInfo_Loaded(object sender, RoutedEventArgs e)
        {
            // Starts the generic header in the colour SelectionChanged uses when tabGeneric is
            // selected.
            this.txtGeneric.Foreground = new SolidColorBrush(Colors.White);     
        }

        private void tabTagInfo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged also bubbles up from selector controls inside the tabs, so the
            // colour is recomputed from tabGeneric each time instead of from the event arguments.
            if(tabGeneric.IsSelected)
            {
                this.txtGeneric.Foreground = new SolidColorBrush(Colors.White);
            }
            else
            {
                this.txtGeneric.Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "Easy File Renamer";
            openFileDialog.Multiselect = false;
            // Each extension is a separate filter entry and the first, *.jpeg, is the default, so
            // .jpg, .png and .gif files stay hidden until the user switches filter.
            openFileDialog.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";

            System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Runs only on OK; cancelling keeps the previous path and image.
                imgPath = openFileDialog.FileName;
                Uri fileUri = new Uri(openFileDialog.FileName);
                // Loads the preview from the file URI; the embedded tag picture is not changed
                // here.
                tagImg.Source = new BitmapImage(fileUri);
               
            }
        }

        private void txtTagYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any space clears the whole box, e.g. "19 99" becomes ""; the resulting TextChanged
            // sees no space and stops.
            if (txtTagYear.Text.Contains(" "))
            {
                txtTagYear.Text = "";
            }
        }
    }
}
