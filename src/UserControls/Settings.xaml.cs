/*
 * Shows the application's saved options in a modal panel and writes them back. Loading copies each
 * stored setting into its checkbox or text box, and saving copies them back, persists them and
 * closes the panel. Cancel closes without copying anything back. Restore resets the stored
 * settings and reloads the controls. The mapped-drive checkbox is the one exception: toggling it
 * writes a registry value and saves the setting at once, so its change stays even if the panel is
 * later cancelled.
 */
using MiriNo.AppSetting;
using MiriNo.Common;
using MiriNo.Helper;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    public partial class Settings : UserControl
    {
        #region Source properties
        /// <summary>
        /// Host that shows this control; used only to close it with HideModalContent.
        /// </summary>
        private ModalContentPresenter presenter;
        #endregion

        public Settings(ModalContentPresenter presenter)
        {
            this.presenter = presenter;
            InitializeComponent();
        }

        /// <summary>
        /// Controls are filled from storage on each Loaded, so reopening the panel shows persisted
        /// values rather than leftover unsaved edits.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LoadSettings();
        }

        private void btnSettingClose_Click(object sender, RoutedEventArgs e)
        {
            presenter.HideModalContent();
        }

        #region General functions
        private void LoadSettings()
        {
            LoadExtensions();
            LoadSkipFiles();
            loadHistoryOption();
            loadSearchOption();
            loadMappedDriveSetting();
        }

        /// <summary>
        /// Setting IsChecked can raise the Checked/Unchecked handlers below when the value changes,
        /// which write the registry value; the visibility line runs afterwards, so the text starts
        /// collapsed after every load.
        /// </summary>
        private void loadMappedDriveSetting()
        {
            chkAddNetwork.IsChecked = Settings1.Default.addMappedDrive;
            txtMappedDrive.Visibility = System.Windows.Visibility.Collapsed;
           
        }

        private void loadHistoryOption()
        {
            chkKeepHistory.IsChecked = Settings1.Default.keepHistory;
        }

        private void loadSearchOption()
        {
            chkFolderSearchOption.IsChecked = Settings1.Default.SearchOption;
        }

        private void LoadSkipFiles()
        {
            txtSkipFiles.Text = Settings1.Default.skipFiles;
        }

        private void LoadExtensions()
        {
            txtExtensions.Text = Settings1.Default.extSkipFiles;

        }

        /// <summary>
        /// All Set methods only change the in-memory Settings1.Default values; nothing is persisted
        /// until Save runs after them.
        /// </summary>
        private void btnSaveSettings_Click(object sender, RoutedEventArgs e)
        {
            SetExtensions();
            SetSkipFiles();
            SetKeepHistory();
            SetSearchOption();
            SetMappedDrive();
            Settings1.Default.Save();
            presenter.HideModalContent();
            
        }

        private void SetKeepHistory()
        {
            // An indeterminate (null) checkbox state is stored as false.
            Settings1.Default.keepHistory = chkKeepHistory.IsChecked.GetValueOrDefault();
        }

        private void SetSearchOption()
        {
            Settings1.Default.SearchOption = chkFolderSearchOption.IsChecked.GetValueOrDefault();
        }

        private void SetSkipFiles()
        {
            // Spaces are removed everywhere, not just at the ends, so " a.txt, b.txt " is stored
            // as "a.txt,b.txt".
            Settings1.Default.skipFiles = txtSkipFiles.Text.Trim().Replace(" ", "");
        }

        private void SetExtensions()
        {
            Settings1.Default.extSkipFiles = txtExtensions.Text.Trim().Replace(" ", "");
        }
        private void SetMappedDrive()
        {
           
                Settings1.Default.addMappedDrive = chkAddNetwork.IsChecked.GetValueOrDefault();
           
        }
        #endregion

        private void btnCancelSettings_Click(object sender, RoutedEventArgs e)
        {
            presenter.HideModalContent();
        }

        /// <summary>
        /// Reset returns Settings1.Default to its defaults, and LoadSettings then shows them; the
        /// panel stays open.
        /// </summary>
        private void btnRestoreSetting_Click(object sender, RoutedEventArgs e)
        {
            Settings1.Default.Reset();
            LoadSettings();
        }

        /// <summary>
        /// Writes EnableLinkedConnections = 1 through RegistryHelper and persists the flag
        /// immediately, without waiting for Save.
        /// </summary>
        private void chkAddNetwork_Checked(object sender, RoutedEventArgs e)
        {
            RegistryHelper.SetRegistryKeyNetwork("EnableLinkedConnections", 1);
            Settings1.Default.addMappedDrive = (bool)this.chkAddNetwork.IsChecked;
            Settings1.Default.Save();
            txtMappedDrive.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Writes 0 to the same registry value; Hidden keeps the text's layout space, unlike the
        /// Collapsed used on load.
        /// </summary>
        private void chkAddNetwork_Unchecked(object sender, RoutedEventArgs e)
        {
            RegistryHelper.SetRegistryKeyNetwork("EnableLinkedConnections", 0);
            Settings1.Default.addMappedDrive = (bool)this.chkAddNetwork.IsChecked;
            Settings1.Default.Save();
            txtMappedDrive.Visibility = System.Windows.Visibility.Hidden;
        }

        
    }
}
