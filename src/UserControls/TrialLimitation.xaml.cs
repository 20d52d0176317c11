/*
 * A user control showing a trial-limit notice, whose buttons either open a purchase page or raise
 * one of two bubbling routed events, RegisterAction and CancelAction. The purchase button launches
 * the configured purchase path, or a built-in web address when that setting is empty. A hosting
 * element listens for the events and decides what happens next.
 */
namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for TrialLimitation.xaml
    /// </summary>
    public partial class TrialLimitation : System.Windows.Controls.UserControl
    {

        public TrialLimitation()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Bubble routing lets handlers on any ancestor element receive this event without holding
        /// a reference to this control.
        /// </summary>
        public static readonly System.Windows.RoutedEvent CancelActionEvent = System.Windows.EventManager.RegisterRoutedEvent("CancelAction", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(TrialLimitation));
        /// <summary>
        /// The add and remove accessors only store handlers on this control's own handler store,
        /// keyed by CancelActionEvent.
        /// </summary>
        public event System.Windows.RoutedEventHandler CancelActionEventHandler
        {
            add
            {
                this.AddHandler(TrialLimitation.CancelActionEvent, value);
            }
            remove
            {
                this.RemoveHandler(TrialLimitation.CancelActionEvent, value);
            }
        }
        public static readonly System.Windows.RoutedEvent RegisterActionEvent = System.Windows.EventManager.RegisterRoutedEvent("RegisterAction", System.Windows.RoutingStrategy.Bubble, typeof(System.Windows.RoutedEventHandler), typeof(TrialLimitation));
        public event System.Windows.RoutedEventHandler RegisterActionEventHandler
        {
            add
            {
                this.AddHandler(TrialLimitation.RegisterActionEvent, value);
            }
            remove
            {
                this.RemoveHandler(TrialLimitation.RegisterActionEvent, value);
            }
        }

        private void btnOpenRegsterPage_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null or empty PurchasePath selects the built-in address; any other string,
            // whitespace included, is passed on unchanged.
            if (string.IsNullOrEmpty(AppSetting.Settings1.Default.PurchasePath))
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.renamer-vendor.example/register.html"));
            }
            else
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(AppSetting.Settings1.Default.PurchasePath));
            }
            
        }

        private void btnOpenRegView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // RaiseEvent sets the source to this control, and the event bubbles upward from here
            // to ancestor handlers.
            System.Windows.RoutedEventArgs newArgs = new System.Windows.RoutedEventArgs(TrialLimitation.RegisterActionEvent);
            RaiseEvent(newArgs);
        }

        /// <summary>
        /// Continuing the trial closes the notice as X does; the job that raised it does not run.
        /// </summary>
        private void btnKeepTrail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.RoutedEventArgs newArgs = new System.Windows.RoutedEventArgs(TrialLimitation.CancelActionEvent);
            RaiseEvent(newArgs);
        }

        private void TrialClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Raises the same event as the keep-trial button with the same source, so listeners
            // cannot tell these two buttons apart.
            System.Windows.RoutedEventArgs newArgs = new System.Windows.RoutedEventArgs(TrialLimitation.CancelActionEvent);
            RaiseEvent(newArgs);
        }
    }
}
