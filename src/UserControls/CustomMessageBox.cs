using System.Windows;

namespace MiriNo
{
    /// <summary>
    /// The program's message box: shows the text with the given caption, buttons and image and
    /// returns the button pressed. A null owner shows it without an owner.
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return Show(owner, messageBoxText, caption, button, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            if (owner == null)
            {
                return MessageBox.Show(messageBoxText, caption, button, icon);
            }
            return MessageBox.Show(owner, messageBoxText, caption, button, icon);
        }
    }
}
