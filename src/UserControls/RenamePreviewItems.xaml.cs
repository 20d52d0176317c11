/*
 * Shows a list of `PreviewRename` items in a list view. The list passed to the constructor is kept
 * by reference and bound as the ItemsSource. Closing raises the bubbling `CancelAction` event,
 * then empties that same list and unbinds the view.
 */
using MiriNo.Model;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Interaction logic for RenamePreviewItems.xaml
    /// </summary>
    public partial class RenamePreviewItems : UserControl
    {



        #region Declaration And Initialization of Fields And Events


        public List<PreviewRename> resultItemLoaded;

        public static readonly RoutedEvent CancelActionEvent = EventManager.RegisterRoutedEvent("CancelAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RenamePreviewItems));
        public event RoutedEventHandler CancelActionEventHandler
        {
            add { this.AddHandler(CancelActionEvent, value); }
            remove { this.RemoveHandler(CancelActionEvent, value); }
        }

        public static readonly RoutedEvent RegisterActionEvent = EventManager.RegisterRoutedEvent("RegisterAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RenamePreviewItems));
        public event RoutedEventHandler RegisterActionEventHandler
        {
            add { this.AddHandler(RegisterActionEvent, value); }
            remove { this.RemoveHandler(RegisterActionEvent, value); }
        }


        #endregion

        public RenamePreviewItems(List<PreviewRename> lstRenamePreview)
        {
            InitializeComponent();

            // Stores the caller's list itself, not a copy, so the Clear on close also empties the
            // caller's list.
            this.resultItemLoaded = lstRenamePreview;

            LoadListView();
        }
        public void LoadListView()
        {
            // A `List<T>` raises no change notifications, so items added after binding do not
            // appear until ItemsSource is set again.
            lvPreviewRename.ItemsSource = resultItemLoaded;

        }
        /// <summary>
        /// This is the event when Close Button pressed
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPreviewClosed_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised before the list is cleared, so handlers still see the preview
            // items.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(RenamePreviewItems.CancelActionEvent);
            RaiseEvent(newEventArgs);
            resultItemLoaded.Clear();
            // Detaches the view from the now-empty list.
            lvPreviewRename.ItemsSource = null;
        }
    }
}
