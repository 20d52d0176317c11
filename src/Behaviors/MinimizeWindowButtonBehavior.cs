/*
 * Minimizes the window the button belongs to when the button is clicked.
 */
using System.Windows;

namespace MiriNo.Behaviors
{
    //Behaviour For MinimizeWindowButton
    public class MinimizeWindowButtonBehavior : WindowButtonBehaviorBase
    {
        protected override void OnButtonClicked()
        {
            AssociatedWindow.WindowState = WindowState.Minimized;
        }
    }
}
