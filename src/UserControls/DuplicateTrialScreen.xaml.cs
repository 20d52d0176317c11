/*
 * A panel that turns button clicks into two bubbling routed events, CancelAction and
 * RegisterAction, which a containing element handles to decide what happens next. A third button
 * opens the purchase path read from application settings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Diagnostics;
using MiriNo.AppSetting;
using System.Windows.Media.Animation;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for DuplicateTrialScreen.xaml
    /// </summary>
    public partial class DuplicateTrialScreen : UserControl
    {
         #region Routed Events

        /// <summary>
        /// Bubble routing sends the event from this control up through its ancestors, so any parent
        /// can subscribe through the CLR wrapper below.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DuplicateTrialScreen));
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }

        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DuplicateTrialScreen));
        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }


        #endregion

        public DuplicateTrialScreen()
        {
            InitializeComponent();
        }


        private void btnDuplicateTrialClose_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(DuplicateTrialScreen.CancelActionEvent);
            // The event starts at this control and travels upward until a handler marks it
            // handled.
            RaiseEvent(newEventArgs);
        }

        private void btnOpenRegView_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(DuplicateTrialScreen.RegisterActionEvent);
            RaiseEvent(newEventArgs);
        }

        private void btnOpenRegsterPage_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from reading the setting or starting the process is caught and
            // ignored, so the click simply does nothing.
            try
            {

                // A null or empty path skips the launch.
                if (!string.IsNullOrEmpty(Settings1.Default.PurchasePath))
                {
                    Process.Start(new ProcessStartInfo(Settings1.Default.PurchasePath));
                }
            }
            catch (Exception)
            {
               
            }
        }

   }
}
