/*
 * Shows help for organizing, with a checkbox tied by hand to the persisted ShowOrganizeDialog user
 * setting and a close button that raises a bubbling CancelAction routed event for the host to
 * handle.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using MiriNo.AppSetting;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for HelpOrganize.xaml
    /// </summary>
    public partial class HelpOrganize : UserControl
    {
        public HelpOrganize()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since chkShowHelp exists only once the XAML is
            // loaded.
            loadDialogOption();
        }

        private void loadDialogOption()
        {
            // Setting IsChecked to true here raises the Checked event, so the stored value may be
            // written back and saved once during construction.
            chkShowHelp.IsChecked = MiriNo.AppSetting.Settings1.Default.ShowOrganizeDialog;
        }


        // Create a custom routed event by first registering a RoutedEventID
        // This event uses the bubbling routing strategy
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }

        public static readonly RoutedEvent CancelActionEvent =
            EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HelpOrganize));

        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }

        public static readonly RoutedEvent RegisterActionEvent =
            EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(HelpOrganize));

        private void OrganizeClose_Click(object sender, RoutedEventArgs e)
        {
            // The panel does not close itself; hiding or removing it is left to whichever ancestor
            // handles CancelAction.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(HelpOrganize.CancelActionEvent);
            RaiseEvent(newEventArgs);
        }

        private void chkShowHelp_Checked(object sender, RoutedEventArgs e)
        {
            // GetValueOrDefault turns an indeterminate (null) state into false, and Save persists
            // at once, so each toggle is written to the settings store immediately.
            MiriNo.AppSetting.Settings1.Default.ShowOrganizeDialog = chkShowHelp.IsChecked.GetValueOrDefault();
            MiriNo.AppSetting.Settings1.Default.Save();
        }

        private void chkShowHelp_Unchecked(object sender, RoutedEventArgs e)
        {
            // Reads the checkbox rather than writing false directly, so both handlers store the
            // same value whichever event fires.
            MiriNo.AppSetting.Settings1.Default.ShowOrganizeDialog = chkShowHelp.IsChecked.GetValueOrDefault();
            MiriNo.AppSetting.Settings1.Default.Save();
        }

    }
}
