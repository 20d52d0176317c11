/*
 * Drives a bulk tag editing panel: it limits numeric text boxes to digits, lets the user pick and
 * preview one album cover image, and tells its host about the user's choice through two bubbling
 * routed events. The Register and Cancel buttons send no data with their events, so a handler must
 * read what it needs from the panel, such as the public cover path field. The browse and remove
 * handlers keep that field and the preview image's visibility in step.
 */
using System;
using System.Linq;
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

using CustomEnumerator;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for BulkTags.xaml
    /// </summary>
    public partial class BulkTags : UserControl
    {
        /// <summary>
        /// Holds the full path of the chosen cover image, or an empty string when none is chosen;
        /// only the browse and remove handlers change it.
        /// </summary>
        public string txtAlbumCoverPath = "";
        public BulkTags()
        {
            InitializeComponent();
        }

        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }

        /// <summary>
        /// Bubbles, so any ancestor in the element tree can handle the panel's cancel without a
        /// reference to the control.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent =
            EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BulkTags));

        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }

        public static readonly RoutedEvent RegisterActionEvent =
            EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BulkTags));
            
        private void btnTagEditorClosed_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(BulkTags.CancelActionEvent);
            RaiseEvent(newEventArgs);
        }
       
        /// <summary>
        /// The event carries no tag values, so a handler reads them from the panel's controls and
        /// fields.
        /// </summary>
        private void btnAddBulkTags_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(BulkTags.RegisterActionEvent);
            RaiseEvent(newEventArgs);
        }
        
        private void textBoxValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Setting Handled stops the typed characters from reaching the text box, so typing
            // "4a" leaves only "4".
            e.Handled = !TextBoxTextAllowed(e.Text);
        }

        /// <summary>
        /// Typing checks alone would let pasted text through, so pasted text gets the same check;
        /// any paste with no string data is cancelled outright.
        /// </summary>
        private void textBoxValue_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                String text = (String)e.DataObject.GetData(typeof(String));
                if (!TextBoxTextAllowed(text)) e.CancelCommand();
            }
            else e.CancelCommand();
        }
        //check if entered text in to text box is digit or control
        private bool TextBoxTextAllowed(String text)
        {
            // Control characters pass so keys such as backspace still work; an empty string
            // passes, since no character fails.
            return Array.TrueForAll<Char>(text.ToCharArray(),
                delegate(Char c) { return Char.IsDigit(c) || Char.IsControl(c); }
            );
        }

        private void btnAlbumPath_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = "Easy File Renamer";
            openFileDialog.Multiselect = false;
            // Each image type is a separate filter entry, and the dialog opens on the first, so
            // only .jpeg files show until the user switches the type.
            openFileDialog.Filter = "JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg|GIF Files (*.gif)|*.gif";
            System.Windows.Forms.DialogResult result= openFileDialog.ShowDialog();

            // On Cancel nothing changes, so an earlier chosen cover stays in place.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                    txtAlbumCoverPath = openFileDialog.FileName;
                    Uri fileUri = new Uri(openFileDialog.FileName);
                    imgBulkAlbumCover.Source = new BitmapImage(fileUri);
                    imgBulkAlbumCover.Visibility = Visibility.Visible;
            }
        }

        private void txtAlbumCoverPath_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void btnAlbumPathRemove_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the preview; the image Source stays set until the next browse replaces
            // it.
            txtAlbumCoverPath = "";
            imgBulkAlbumCover.Visibility = Visibility.Hidden;
        }

        private void txtYear_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A space anywhere clears the whole year, not just the space; pasting "19 99" leaves
            // an empty box.
            if (txtYear.Text.Contains(" "))
            {
                txtYear.Text = "";
            }
        }
    }
}
