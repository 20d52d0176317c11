/*
 * Shows a summary of a finished file operation and lets the user close it. The constructor stores
 * the result and rule collections and fills the text blocks from the results; the combo box gets
 * the applied rules when it loads. Closing raises one of two bubbling routed events, chosen by the
 * chkLoadList checkbox, so a containing element decides what happens next.
 */
using MiriNo.Model;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using MiriNo.Helper;
using MiriNo.UserControls;

namespace MiriNo.UserControls
{
    public partial class SuccessResult : UserControl
    {
        #region Source Properties
        public ObservableCollection<FIleoperarionResults> resultItemLoaded;
        public ObservableCollection<Rules> myRules;
        #endregion

        #region Custom Events

        /// <summary>
        /// Bubbling event registered as "CancelAction"; raised on close when chkLoadList is not
        /// checked.
        /// </summary>
        public static readonly RoutedEvent CancelActionEvent =
        EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
        typeof(SuccessResult));

        /// <summary>
        /// Wrapper that attaches handlers through AddHandler, so ancestors can also listen for the
        /// routed event directly.
        /// </summary>
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { AddHandler(CancelActionEvent, value); }
            remove { RemoveHandler(CancelActionEvent, value); }
        }


        /// <summary>
        /// Bubbling event registered as "RegisterAction"; raised on close only when chkLoadList is
        /// checked.
        /// </summary>
        public static readonly RoutedEvent RegisterActionEvent =
        EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
        typeof(SuccessResult));

        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { AddHandler(RegisterActionEvent, value); }
            remove { RemoveHandler(RegisterActionEvent, value); }
        }
        #endregion
        public SuccessResult(ObservableCollection<FIleoperarionResults> resultItem, ObservableCollection<Rules> appliedRules)
        {
            InitializeComponent();
            resultItemLoaded = resultItem;
            myRules = appliedRules;
            LoadResult(resultItemLoaded, myRules);
        }

        public void LoadResult(ObservableCollection<FIleoperarionResults> resultItem, ObservableCollection<Rules> appliedRules)
        {
            // Loops over the stored field, not the resultItem parameter; each item overwrites the
            // same text blocks, so the last result is what stays shown.
            foreach (FIleoperarionResults item in resultItemLoaded)
            {
                this.txtmainFIleOperation.Text = item.operations;
                this.txtCOllisionRule.Text = item.nameCollisionRule;
                this.txTatalFIles.Text = item.totalNoOfFiles.ToString();

                // Both counts are strings; "2" in use and "3" missing shows 5, and a non-numeric
                // value makes int.Parse throw.
                int crashed = int.Parse(item.filesInUse) + int.Parse(item.filesNotExist);
                this.txtCrashedFIles.Text = crashed.ToString();
                // For a Move operation the rename-rule controls are hidden, though the count below
                // is still written.
                if (txtmainFIleOperation.Text == "Move")
                {
                    this.txtRenameRules.Visibility = System.Windows.Visibility.Collapsed;
                    this.cmbxAppliedRules.Visibility = System.Windows.Visibility.Collapsed;
                    this.txtTotalRanameRules.Visibility = Visibility.Collapsed;
                }
                txtRenameRules.Text = appliedRules.Count.ToString();
            }
        }

        private void resultClosed_Click(object sender, RoutedEventArgs e)
        {
            // Null or unchecked both take the cancel branch.
            if (chkLoadList.IsChecked == true)
            {
                RoutedEventArgs register = new RoutedEventArgs(SuccessResult.RegisterActionEvent);
                RaiseEvent(register);
            }
            else
            {
                RoutedEventArgs cancel = new RoutedEventArgs(SuccessResult.CancelActionEvent);
                RaiseEvent(cancel);
            }
            
        }


        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            loadItemInComboBox();
        }

        private void loadItemInComboBox()
        {
            // The rules collection is bound directly, and the first rule is preselected.
            cmbxAppliedRules.ItemsSource = myRules;
            cmbxAppliedRules.SelectedIndex = 0;
        }

        private void fsfs_Click(object sender, RoutedEventArgs e)
        {
            // Only shows a fixed message.
            CustomMessageBox.Show("Clicked");
        }

        private void cmbxAppliedRules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
        }
    }
}
