/*
 * Opens the registration, about and settings popups through popUpManager, and starts outside
 * programs for the history file and the two web addresses. Each popup's close events lead back to
 * handlers that hide it, and closing the register popup also refreshes the Registered button
 * caption.
 */
using MiriNo.AppSetting;
using MiriNo.Common;
using MiriNo.Helper;
using MiriNo.UserControls;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace MiriNo
{
    public partial class MainWindow : Window
    {
        #region Registration and panels
        /// <summary>
        /// Opens the Register popup; when it closes the Registered button shows the state it left.
        /// </summary>
        private void RegistrationScreen()
        {
            Register register = new Register();
            register.CancelActionEventHandler += new RoutedEventHandler(register_ActionEventHandler);
            // Both events share one handler, so cancelling and registering each hide the popup and
            // refresh the caption.
            register.RegisterActionEventHandler += new RoutedEventHandler(register_ActionEventHandler);
            popUpManager.ShowPopUpWithContent(register);
        }

        private void register_ActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
            // Either registration check returning true is enough to show "Registered".
            this.Registered.Content = (AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered()) ? "Registered" : "Register Now";
        }

        private void Registered_Click(object sender, RoutedEventArgs e)
        {
            RegistrationScreen();
        }

        /// <summary>
        /// This button and Registered_Click both open the same registration screen.
        /// </summary>
        private void chekRegistration_Click(object sender, RoutedEventArgs e)
        {
            RegistrationScreen();
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            About about = new About();
            about.CancelActionEventHandler += new RoutedEventHandler(about_CancelActionEventHandler);
            popUpManager.ShowPopUpWithContent(about);
        }

        private void about_CancelActionEventHandler(object sender, RoutedEventArgs e)
        {
            popUpManager.HidePopUp();
        }

        /// <summary>
        /// Settings closes itself through the presenter.
        /// </summary>
        private void btnSettings_Click(object sender, RoutedEventArgs e)
        {
            popUpManager.ShowPopUpWithContent(new Settings(this.modalPresenter));
        }

        /// <summary>
        /// Opens the history file that LogHelper keeps with the program the system gives its type.
        /// </summary>
        private void btnHistory_Click(object sender, RoutedEventArgs e)
        {
            // The file is checked first so that a missing history file shows a message instead of
            // an exception from Process.Start.
            if (File.Exists(LogHelper.HistoryFile))
            {
                Process.Start(new ProcessStartInfo(LogHelper.HistoryFile));
            }
            else
            {
                CustomMessageBox.Show(this, "No history has been kept yet.", "MiriNo", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        private void cfrlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A non-empty SitePath setting overrides the built-in address, and any failure to
                // start the browser is swallowed.
                Process.Start(new ProcessStartInfo(string.IsNullOrEmpty(Settings1.Default.SitePath) ? "http://www.product-site.example" : Settings1.Default.SitePath));
            }
            catch (Exception)
            {
            }
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // PurchasePath works the same way: a non-empty setting overrides the default, and
                // errors are swallowed.
                Process.Start(new ProcessStartInfo(string.IsNullOrEmpty(Settings1.Default.PurchasePath) ? "https://www.store.example/register.html" : Settings1.Default.PurchasePath));
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
