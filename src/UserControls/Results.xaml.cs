/*
 * Shows the summary of a finished file operation. The constructor stores the results and three
 * rule collections (file, folder and Mp3), then LoadResult fills the counters and labels. When the
 * combo box loads, it is bound to whichever rule collection matches the target type of the first
 * result. Closing raises `RegisterAction` if chkLoadList is checked and `CancelAction` otherwise,
 * so the host can choose what to do next.
 */
using MiriNo.Model;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for Results.xaml
    /// </summary>
    public partial class Results : UserControl
    {

        #region Declaration And Initialization of Fields, Events And Applied Rules


        /// <summary>
        /// Operation results read by both LoadResult and loadItemInComboBox.
        /// </summary>
        public ObservableCollection<FIleoperarionResults> resultItemLoaded;
        /// <summary>
        /// The three rule collections match the operationOn values "Add Files", "Add Folders" and
        /// "Mp3 Files"; the value on the result decides which one is counted and listed.
        /// </summary>
        public ObservableCollection<Rules> myRules;
        public ObservableCollection<Rules> myFOlderRules;
        public ObservableCollection<Rules> Mp3FileRules;

        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Results));
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { this.AddHandler(CancelActionEvent, value); }
            remove { this.RemoveHandler(CancelActionEvent, value); }
        }

        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Results));
        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { this.AddHandler(RegisterActionEvent, value); }
            remove { this.RemoveHandler(RegisterActionEvent, value); }
        }


        #endregion

        /// <summary>
        /// The fields must be set before LoadResult runs, because it loops over the
        /// resultItemLoaded field and also reads the rule parameters.
        /// </summary>
        public Results(ObservableCollection<FIleoperarionResults> resultItem, ObservableCollection<Rules> appliedRules, ObservableCollection<Rules> appliedFOlderRUles, ObservableCollection<Rules> appliedMp3RUles)
        {
            InitializeComponent();

            this.resultItemLoaded = resultItem;
            this.myRules = appliedRules;
            this.myFOlderRules = appliedFOlderRUles;
            this.Mp3FileRules=appliedMp3RUles;
            LoadResult(resultItemLoaded, myRules, myFOlderRules, Mp3FileRules);
        }
        /// <summary>
        /// Fills the summary fields from the operation results
        /// </summary>
        /// <param name="resultItem"></param>
        /// <param name="appliedRules"></param>
        /// <param name="appliedFOldersRules"></param>
        /// <param name="appliedMp3Rules"></param>
        public void LoadResult(ObservableCollection<FIleoperarionResults> resultItem, ObservableCollection<Rules> appliedRules,
            ObservableCollection<Rules> appliedFOldersRules, ObservableCollection<Rules> appliedMp3Rules)
        {

            // Each pass overwrites the same text fields, so when there are several results the
            // last one's values stay on screen.
            foreach (FIleoperarionResults item in resultItemLoaded)
            {
                string operationOn = item.operationOn;
                txtmainFIleOperation.Text = item.operations;
                txtCOllisionRule.Text = item.nameCollisionRule;
                txTatalFIles.Text = item.totalNoOfFiles.ToString();
                txCheckedFIles.Text = item.totalNoOfCheckedFIles.ToString();
                // Both counts are strings parsed with int.Parse, so non-numeric text throws. For
                // example, "2" in use plus "3" missing shows 5 crashed.
                int crashed = (int.Parse(item.filesInUse) + int.Parse(item.filesNotExist));
                txtCrashedFIles.Text = crashed.ToString();
                // Compares the text just taken from item.operations. Move and Copy hide the
                // rename-rule controls; folder or Mp3 targets relabel the three counters.
                // Combinations not listed keep the XAML labels.
                if (txtmainFIleOperation.Text == "Move" && operationOn == "Add Files")
                {
                    txtRenameRules.Visibility = Visibility.Collapsed;
                    cmbxAppliedRules.Visibility = Visibility.Collapsed;
                    txtTotalRanameRules.Visibility = Visibility.Collapsed;

                }
                else
                    if (txtmainFIleOperation.Text == "Move" && operationOn == "Add Folders")
                    {
                        txtRenameRules.Visibility = Visibility.Collapsed;
                        cmbxAppliedRules.Visibility = Visibility.Collapsed;
                        txtTotalRanameRules.Visibility = Visibility.Collapsed;
                        txt1.Text = "Total Folders";
                        txt2.Text = "Checked Folders ";
                        txt3.Text = "Crashed Folders";
                    }
                    else
                        if (txtmainFIleOperation.Text == "Copy" && operationOn == "Add Files")
                        {
                            txtRenameRules.Visibility = Visibility.Collapsed;
                            cmbxAppliedRules.Visibility = Visibility.Collapsed;
                            txtTotalRanameRules.Visibility = Visibility.Collapsed;
                        }
                        else
                            if (txtmainFIleOperation.Text == "Copy" && operationOn == "Add Folders")
                            {
                                txtRenameRules.Visibility = Visibility.Collapsed;
                                cmbxAppliedRules.Visibility = Visibility.Collapsed;
                                txtTotalRanameRules.Visibility = Visibility.Collapsed;
                                txt1.Text = "Total Folders";
                                txt2.Text = "Checked Folders ";
                                txt3.Text = "Crashed Folders";
                            }
                            else
                                if (txtmainFIleOperation.Text == "Rename" && operationOn == "Mp3 Files")
                                {
                                    txt1.Text = "Total Mp3Files";
                                    txt2.Text = "Checked Mp3Files ";
                                    txt3.Text = "Crashed Mp3Files";
                                }
                                else
                                    if (txtmainFIleOperation.Text == "Rename" && operationOn == "Add Folders")
                                    {
                                        txt1.Text = "Total Folders";
                                        txt2.Text = "Checked Folders ";
                                        txt3.Text = "Crashed Folders";
                                    }


                // The rule count comes from the collection that matches the target. For example,
                // three folder rules with "Add Folders" shows "3", and any target other than
                // folders or Mp3 uses the file rules.
                if (item.operationOn == "Add Folders")
                {
                    txtRenameRules.Text = appliedFOldersRules.Count.ToString();
                }
                else
                    if (item.operationOn == "Mp3 Files")
                    {
                        txtRenameRules.Text = appliedMp3Rules.Count.ToString();
                    }
                    else
                    {
                        txtRenameRules.Text = appliedRules.Count.ToString();
                    }


            }
        }
        /// <summary>
        /// Event on Result Closed
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resultClosed_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; comparing with true treats the indeterminate state as
            // unchecked.
            if (chkLoadList.IsChecked == true)
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(Results.RegisterActionEvent);
                RaiseEvent(newEventArgs);
            }
            else
            {
                RoutedEventArgs newEventArgs = new RoutedEventArgs(Results.CancelActionEvent);
                RaiseEvent(newEventArgs);
            }
        }

        /// <summary>
        /// Filling is deferred to the combo box's Loaded event; by then the constructor has already
        /// set the rule collections.
        /// </summary>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            loadItemInComboBox();
        }

        private void loadItemInComboBox()
        {
            // The break means only the first result picks the rule collection; with no results the
            // ItemsSource is never set.
            foreach (FIleoperarionResults item in resultItemLoaded)
            {
                if (item.operationOn == "Add Folders")
                {
                    cmbxAppliedRules.ItemsSource = myFOlderRules;
                    // Preselects the first rule so the combo box shows an entry right away.
                    cmbxAppliedRules.SelectedIndex = 0;
                }
                else
                    if (item.operationOn == "Mp3 Files")
                    {
                        cmbxAppliedRules.ItemsSource = Mp3FileRules;
                        cmbxAppliedRules.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbxAppliedRules.ItemsSource = myRules;
                        cmbxAppliedRules.SelectedIndex = 0;
                    }

                break;
            }
        }

        private void cmbxAppliedRules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
