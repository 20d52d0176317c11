/*
 * A FrameworkElement holding one Grid with two Border layers: the primary content below, and above
 * it a dimmed layer for the modal content. The Content and ModalContent properties put their value
 * straight into the matching border. IsModal shows or collapses the top layer and disables the
 * primary layer while the top one is visible. The grid is added as both logical and visual child
 * and is reported from LogicalChildren, VisualChildrenCount and GetVisualChild, and measure and
 * arrange pass straight to it, so it is the element's only child for layout, rendering and hit
 * testing.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace MiriNo
{
    /// <summary>
    /// Shows its Content and, while IsModal is true, lays ModalContent over it on a shaded layer
    /// that takes every click, so the content below cannot be used until the modal content is
    /// hidden.
    /// </summary>
    [ContentProperty("Content")]
    public class ModalContentPresenter : FrameworkElement
    {
        private readonly Grid layoutRoot = new Grid();
        private readonly Border primaryHost = new Border();
        /// <summary>
        /// Alpha 0x80 is about half opacity, so the content below stays visible but dimmed.
        /// Starting Collapsed matches IsModal's default of false, because the changed callback does
        /// not run for a default value.
        /// </summary>
        private readonly Border modalHost = new Border { Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)), Visibility = Visibility.Collapsed };

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(UIElement), typeof(ModalContentPresenter),
            new PropertyMetadata(null, (d, e) => ((ModalContentPresenter)d).primaryHost.Child = (UIElement)e.NewValue));

        public static readonly DependencyProperty ModalContentProperty = DependencyProperty.Register("ModalContent", typeof(UIElement), typeof(ModalContentPresenter),
            new PropertyMetadata(null, (d, e) => ((ModalContentPresenter)d).modalHost.Child = (UIElement)e.NewValue));

        public static readonly DependencyProperty IsModalProperty = DependencyProperty.Register("IsModal", typeof(bool), typeof(ModalContentPresenter),
            new PropertyMetadata(false, OnIsModalChanged));

        public ModalContentPresenter()
        {
            layoutRoot.Children.Add(primaryHost);
            // Added second, the modal host is drawn above the primary host in the same grid cell,
            // so it covers it and receives the clicks.
            layoutRoot.Children.Add(modalHost);
            AddLogicalChild(layoutRoot);
            AddVisualChild(layoutRoot);
        }

        public UIElement Content
        {
            get { return (UIElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public UIElement ModalContent
        {
            get { return (UIElement)GetValue(ModalContentProperty); }
            set { SetValue(ModalContentProperty, value); }
        }

        public bool IsModal
        {
            get { return (bool)GetValue(IsModalProperty); }
            set { SetValue(IsModalProperty, value); }
        }

        public void ShowModalContent()
        {
            IsModal = true;
        }

        public void HideModalContent()
        {
            IsModal = false;
        }

        private static void OnIsModalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ModalContentPresenter presenter = (ModalContentPresenter)d;
            bool isModal = (bool)e.NewValue;
            presenter.modalHost.Visibility = isModal ? Visibility.Visible : Visibility.Collapsed;
            // Disabling the primary host also keeps its controls from getting focus and keyboard
            // input, not just clicks.
            presenter.primaryHost.IsEnabled = !isModal;
        }

        protected override IEnumerator LogicalChildren
        {
            get { return new object[] { layoutRoot }.GetEnumerator(); }
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Every index returns the grid, which holds only because VisualChildrenCount is 1.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return layoutRoot;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            layoutRoot.Measure(availableSize);
            return layoutRoot.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            layoutRoot.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
