/*
 * Connects a button's clicks to a behaviour object through an attached property. Setting the
 * property moves the Click handler from the old behaviour to the new one, and each click finds the
 * window that holds the button before it runs the subclass's action.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MiriNo.Behaviors
{
    /// <summary>
    /// Base of the title-bar button behaviours. Markup attaches one to a button through the
    /// attached property Behavior; a click then runs OnButtonClicked with AssociatedWindow set to
    /// the window that holds the button.
    /// </summary>
    public abstract class WindowButtonBehaviorBase
    {
        /// <summary>
        /// The changed callback reacts to every new value, null included, so clearing the property
        /// in markup also removes the handler.
        /// </summary>
        public static readonly DependencyProperty BehaviorProperty = DependencyProperty.RegisterAttached("Behavior", typeof(WindowButtonBehaviorBase), typeof(WindowButtonBehaviorBase), new PropertyMetadata(null, OnBehaviorChanged));

        public static WindowButtonBehaviorBase GetBehavior(DependencyObject obj)
        {
            return (WindowButtonBehaviorBase)obj.GetValue(BehaviorProperty);
        }

        public static void SetBehavior(DependencyObject obj, WindowButtonBehaviorBase value)
        {
            obj.SetValue(BehaviorProperty, value);
        }

        protected Window AssociatedWindow { get; private set; }

        protected abstract void OnButtonClicked();

        private static void OnBehaviorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ButtonBase button = d as ButtonBase;
            if (button == null)
            {
                return;
            }
            // A handler is removed before the new one is added, so replacing the behaviour never
            // leaves two handlers running for one click.
            WindowButtonBehaviorBase oldBehavior = e.OldValue as WindowButtonBehaviorBase;
            if (oldBehavior != null)
            {
                button.Click -= oldBehavior.Button_Click;
            }
            WindowButtonBehaviorBase newBehavior = e.NewValue as WindowButtonBehaviorBase;
            if (newBehavior != null)
            {
                button.Click += newBehavior.Button_Click;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The window is looked up again on every click. AssociatedWindow therefore holds a
            // value only during and after a click, and it is null before the first one.
            this.AssociatedWindow = Window.GetWindow((DependencyObject)sender);
            this.OnButtonClicked();
        }
    }
}
