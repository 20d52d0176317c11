/*
 * Shows registration details and link buttons inside a user control. The constructor fills the
 * email and key boxes from registry values when either registration check passes, and with
 * placeholder text otherwise; any exception there is shown in a message box. Closing raises a
 * bubbling CancelAction event for an enclosing element to handle. The link buttons open addresses
 * with the default handler and ignore failures.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using MiriNo.AppSetting;
using MiriNo.Common;

namespace MiriNo.UserControls
{
    public partial class About : UserControl
    {
        /// <summary>
        /// Bubble routing carries the event from this control up through its ancestors, so a
        /// hosting element can handle it by attaching a handler to itself.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent(
          "CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(About));

        public event RoutedEventHandler CancelActionEventHandler
        {
            add => AddHandler(CancelActionEvent, value);
            remove => RemoveHandler(CancelActionEvent, value);
        }

        public About()
        {
            InitializeComponent();
            try
            {

                if (AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered())
                {
                    txtEmail.Text = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredEmail"));
                    txtKey.Text = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredKey"));
                }
                else
                {
                    txtEmail.Text = "Example@vendor.example";
                    txtKey.Text = "0000-0000-0000";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
            }


        }
        private void btnCloseAbout_Click(object sender, RoutedEventArgs e)
        {
            var newEventArgs = new RoutedEventArgs(CancelActionEvent);
            RaiseEvent(newEventArgs);
        }

        private void btnSiteLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null or empty configured path falls back to the built-in address.
                if (string.IsNullOrEmpty(Settings1.Default.SitePath))
                {
                    Process.Start(new ProcessStartInfo("http://www.product-site.example"));
                }
                else
                {
                    Process.Start(new ProcessStartInfo(Settings1.Default.SitePath));
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnConnectOnSocialMedia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("https://www.facebook.com/ExampleProductPage");
            }
            catch (Exception)
            {
            }
        }
    }
}
