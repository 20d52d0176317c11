using System;
using System.Windows;
using MiriNo.UserControls;

namespace MiriNo.Behaviors
{
    //Behaviour For AboutButton
    public class AboutButoonBehaviour : WindowButtonBehaviorBase
    {
        /// <summary>
        /// Clicking shows the About panel in a dialogue over the button's window; its close
        /// button closes the dialogue.
        /// </summary>
        protected override void OnButtonClicked() {
            About about = new About();
            Window window = new Window { Content = about, Owner = AssociatedWindow, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner, ResizeMode = ResizeMode.NoResize };
            about.CancelActionEventHandler += (s, e) => window.Close();
            window.ShowDialog();
        }
    }
}
