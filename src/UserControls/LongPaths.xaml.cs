/*
 * A progress popup whose text fields and progress bar maximum are exposed as plain properties for
 * the caller to set while a job runs. Its two buttons raise bubbling routed events, CancelAction
 * from the close button and RegisterAction from the OK button, so a containing element can react
 * without holding a reference to the control.
 */
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for LongPaths.xaml: the progress popup of a running job.
    /// </summary>
    public partial class LongPaths : UserControl
    {
        public LongPaths()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With Bubble routing the event travels from this control up through its ancestors, so a
        /// handler can sit on any containing element, either through CancelActionEventHandler or
        /// through AddHandler with this field.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LongPaths));
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { this.AddHandler(CancelActionEvent, value); }
            remove { this.RemoveHandler(CancelActionEvent, value); }
        }

        /// <summary>
        /// Raised by the OK button and bubbling like CancelAction, so the same kind of ancestor
        /// handler applies.
        /// </summary>
        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LongPaths));
        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { this.AddHandler(RegisterActionEvent, value); }
            remove { this.RemoveHandler(RegisterActionEvent, value); }
        }

        /// <summary>Total number of files of the job.</summary>
        public string TotlalFiles
        {
            get { return txtTotalFiles.Text; }
            set { txtTotalFiles.Text = value; }
        }

        /// <summary>Number of files that failed so far.</summary>
        public string ErrorFiles
        {
            get { return txtErrorFiles.Text; }
            set { txtErrorFiles.Text = value; }
        }

        /// <summary>Number of rows processed so far.</summary>
        public string Message
        {
            get { return txtMessage.Text; }
            set { txtMessage.Text = value; }
        }

        /// <summary>Path of the file being processed.</summary>
        public string Message1
        {
            get { return txtMessage1.Text; }
            set { txtMessage1.Text = value; }
        }

        /// <summary>Upper end of the progress bar.</summary>
        public int maximum
        {
            // ProgressBar.Maximum is a double, so the cast truncates any fraction: a maximum of
            // 10.7 set elsewhere reads back as 10.
            get { return (int)progressBar1.Maximum; }
            set { progressBar1.Maximum = value; }
        }

        private void btnLongPathClose_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LongPaths.CancelActionEvent);
            RaiseEvent(newEventArgs);
        }

        private void btnLongPathOk_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LongPaths.RegisterActionEvent);
            RaiseEvent(newEventArgs);
        }
    }
}
