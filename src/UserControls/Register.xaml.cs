/*
 * Shows and handles the licence registration for the app. The constructor reads the stored
 * registration state and picks one of two looks: a read-only display of the saved email and key,
 * or an editable form with register and buy buttons. A register click checks the input in stages:
 * non-empty fields, email pattern, key shape, `LicenseManager.ValidateKey`, then a list of
 * rejected keys held in the registry. After that it either verifies online or, with no connection,
 * records an offline registration. The host learns the outcome through the bubbling `CancelAction`
 * and `RegisterAction` routed events.
 */
using MiriNo.AppSetting;
using MiriNo.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for Register.xaml
    /// </summary>
    public partial class Register : UserControl
    {
        /// <summary>
        /// Set only inside btnRegister_Click: it takes the online verification status, or
        /// LocalRegistered on the offline path. It keeps its default value until an attempt passes
        /// the rejected-key check. It is public so the host can read it after `RegisterAction`
        /// fires.
        /// </summary>
        public AppStatus applicationStatus;

        /// <summary>
        /// Bubbling routed event raised only by the close button; because it bubbles, an ancestor
        /// in the host can handle it and dismiss this control.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Register));
        /// <summary>
        /// CLR wrapper that forwards subscriptions to the routed-event system so the host can
        /// attach handlers with normal event syntax.
        /// </summary>
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { this.AddHandler(CancelActionEvent, value); }
            remove { this.RemoveHandler(CancelActionEvent, value); }
        }

        /// <summary>
        /// Raised after a register attempt, but only while btnRegister is still enabled.
        /// </summary>
        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Register));
        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { this.AddHandler(RegisterActionEvent, value); }
            remove { this.RemoveHandler(RegisterActionEvent, value); }
        }

        public Register()
        {
            InitializeComponent();

            try
            {
                // Either registration state is enough to lock the form and fill it with the email
                // and key saved in the registry, so an already registered user sees their licence
                // instead of the entry form.
                if ((AppManager.IsAppLocalRegistered() || AppManager.IsAppRegistered()))
                {
                    txtRegEmail.IsEnabled = false;
                    // A zero border makes the disabled text box read as plain text rather than as
                    // an input field.
                    txtRegEmail.BorderThickness = new Thickness(0);
                    txtRegEmail.Text = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredEmail"));
                    txtRegKey.IsEnabled = false;
                    txtRegKey.BorderThickness = new Thickness(0);
                    txtRegKey.Text = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredKey"));
                    btnRegister.Visibility = Visibility.Hidden;
                    txtbuyTxt.Visibility = Visibility.Hidden;
                    btnBuyNow.Visibility = Visibility.Hidden;
                    registeredLicence.Text = "Your Licence Information";
                }
                else
                {
                    // Unregistered case: the fields stay editable and the register and buy
                    // controls are shown.
                    txtRegEmail.IsEnabled = true;
                    txtRegKey.IsEnabled = true;
                    btnRegister.Visibility = Visibility.Visible;
                    txtbuyTxt.Visibility = Visibility.Visible;
                    btnBuyNow.Visibility = Visibility.Visible;

                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the registration state is only reported; controls keep
                // whatever state was set before the exception.
                MessageBox.Show(ex.Message.ToString(), "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Event occurrs on Register button clicked
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            // Carries the result of the rejected-key check; it starts false and only a true value
            // lets the online or offline registration run.
            bool isValidationSucess = false;
            // Trimming first means a field holding only whitespace counts as empty.
            if (txtRegEmail.Text.Trim().Length < 1)
            {
                CustomMessageBox.Show((this.Parent as Window), "Please enter your registered email address", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (txtRegKey.Text.Trim().Length < 1)
            {
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, "Please enter your registered serial key", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (!Regex.IsMatch(txtRegEmail.Text.Trim(), @"\A(?:[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?)\Z"))
            {
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, "Please enter your valid email address", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // Shape check only. The key must split on '-' into at least four parts, so
            // "AAAA-BBBB-CCCC-DDDD" gives 4 and passes, while "AAAA-BBBB" gives 2 and is refused
            // before any validation.
            if ((txtRegKey.Text.Trim().Split('-')).Count() < 4)
            {
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, "Please enter your valid serial key", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Pairs the email with the key. A false result shows an error and stores nothing.
            bool isValidKey = LicenseManager.ValidateKey(txtRegEmail.Text.Trim(), txtRegKey.Text.Trim());

            if (isValidKey)
            {
                string ApiResponseMessage = "";
                try
                {
                    // Comma-separated list of rejected keys kept in the registry; when it is
                    // empty, every key that passed ValidateKey goes on to registration.
                    string invalidKeys = Convert.ToString(RegistryHelper.GetRegistryKeyValue("InvalidKeys"));
                    if (invalidKeys != string.Empty)
                    {
                        if ((invalidKeys.Split(',')).Count() > 0)
                        {
                            // Each entry is compared exactly and case-sensitively with the trimmed
                            // key, and entries are not trimmed. In "K1, K2" the second entry is "
                            // K2" with a leading space.
                            List<string> keys = new List<string>(invalidKeys.Split(','));
                            if (keys.Contains(txtRegKey.Text.Trim()))
                            {
                                // The rejection message is shown by the message box below; the
                                // online and offline registration steps are skipped.
                                ApiResponseMessage = "Please enter a valid serial key.";
                                isValidationSucess = false;
                            }
                            else
                            {
                                isValidationSucess = true;
                            }

                        }
                        else
                        {
                            if (invalidKeys == txtRegKey.Text.Trim())
                            {
                                ApiResponseMessage = "Please enter a valid serial key.";
                                isValidationSucess = false;
                            }
                            else
                            {
                                isValidationSucess = true;
                            }
                        }
                    }
                    else
                    {
                        isValidationSucess = true;
                    }

                    if (isValidationSucess)
                    {
                        {
                            // The connection check picks the path: server verification when
                            // online, a local-only registration when offline.
                            if (Functions.CheckForInternetConnection())
                            {
                                // The response supplies Success, Message and Status, and all three
                                // are used in both branches below.
                                AppManagerResponse onLineActivation = AppManager.OnlineVerifyKey(txtRegEmail.Text.Trim(), txtRegKey.Text.Trim());
                                if (onLineActivation.Success)
                                {
                                    ApiResponseMessage = onLineActivation.Message;
                                    txtRegEmail.IsEnabled = false;
                                    txtRegKey.IsEnabled = false;
                                    txtbuyTxt.Visibility = Visibility.Hidden;
                                    btnBuyNow.Visibility = Visibility.Hidden;
                                    btnRegister.Visibility = Visibility.Hidden;
                                    registeredLicence.Text = "Your Licence Information";
                                    // On success, both registration flags and the email and key
                                    // are stored. The constructor reads the email and key back to
                                    // fill the read-only display the next time this control is
                                    // created.
                                    RegistryHelper.SetRegistryKeyValue("IsOnlineRegistered", true);
                                    RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
                                    RegistryHelper.SetRegistryKeyValue("RegisteredEmail", txtRegEmail.Text.Trim());
                                    RegistryHelper.SetRegistryKeyValue("RegisteredKey", txtRegKey.Text.Trim());
                                    applicationStatus = onLineActivation.Status;
                                }
                                else
                                {
                                    // On a server refusal nothing is written to the registry. The
                                    // form stays editable so the user can correct the input and
                                    // retry, and the server's message is shown.
                                    applicationStatus = onLineActivation.Status;
                                    ApiResponseMessage = onLineActivation.Message;
                                    txtRegEmail.IsEnabled = true;
                                    txtRegKey.IsEnabled = true;
                                    btnRegister.Visibility = Visibility.Visible;
                                    txtbuyTxt.Visibility = Visibility.Visible;
                                    btnBuyNow.Visibility = Visibility.Visible;
                                }

                            }
                            else
                            {
                                // Without a connection the key is accepted on local validation
                                // alone. Only IsOfflineRegistered is set, not IsOnlineRegistered,
                                // and the status becomes LocalRegistered.
                                applicationStatus = AppStatus.LocalRegistered;
                                RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", true);
                                RegistryHelper.SetRegistryKeyValue("RegisteredEmail", txtRegEmail.Text.Trim());
                                RegistryHelper.SetRegistryKeyValue("RegisteredKey", txtRegKey.Text.Trim());
                                ApiResponseMessage = "Congratulations! You Have Registered Easy File Renamer.";
                                registeredLicence.Text = "Your Licence Information";
                                txtRegEmail.IsEnabled = false;
                                txtRegKey.IsEnabled = false;
                                // This is the only branch that disables btnRegister, which stops
                                // `RegisterAction` from being raised further down.
                                btnRegister.IsEnabled = false;
                                btnRegister.Visibility = Visibility.Hidden;
                                txtbuyTxt.Visibility = Visibility.Hidden;
                                btnBuyNow.Visibility = Visibility.Hidden;
                            }

                        }
                    }

                }
                catch (Exception)
                {
                    // Returns without a message or an event; registry values already written
                    // before the exception stay in place.
                    return;

                }
                // Shows whichever message the path above set: the server message, the offline
                // congratulations, or the rejected-key text.
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, String.Format("{0}", ApiResponseMessage), "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Information);

                // Tracing the branches: online success, online refusal and a rejected key all
                // leave btnRegister enabled, so `RegisterAction` fires for them; the offline path
                // disabled it, so no event fires.
                if (btnRegister.IsEnabled)
                {
                    RoutedEventArgs newEventArgs = new RoutedEventArgs(Register.RegisterActionEvent);
                    this.RaiseEvent(newEventArgs);
                }
            }
            else
            {
                // Reached when ValidateKey rejects the email and key pair.
                CustomMessageBox.Show("Your Registered Email Or Serial Key is Invalid.", "Easy File Renamer", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Event occurrs on Buy Now button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBuyNow_Click(object sender, RoutedEventArgs e)
        {

            // Uses the configured purchase path when it is set; a null or empty setting falls back
            // to the built-in store address.
            if (String.IsNullOrEmpty(Settings1.Default.PurchasePath))
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.store.example/register.html"));
            }
            else
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Settings1.Default.PurchasePath));
            }
        }
        /// <summary>
        /// Event occurrs on close button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The close button only raises `CancelAction`; removing the control is left to the
            // handler.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(Register.CancelActionEvent);
            this.RaiseEvent(newEventArgs);
        }
    }
}
