/*
 * Switches the attached window between normal and maximized on each click.
 */
using System.Windows;
using System.Windows.Controls;

namespace MiriNo.Behaviors
{
    //Behavior for MaximizeWindowButton
    public class MaximizeWindowButtonBehavior : WindowButtonBehaviorBase
    {
        protected override void OnButtonClicked()
        {
            AssociatedWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            // Any state other than Normal, Minimized included, switches to Normal.
            AssociatedWindow.WindowState = AssociatedWindow.WindowState == WindowState.Normal ? WindowState.Maximized : WindowState.Normal;
        }
    }
}
