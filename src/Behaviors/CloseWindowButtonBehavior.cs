/*
 * Asks with a Yes/No prompt whether to close, and only on Yes ends the whole process with exit
 * code 0.
 */
using System;

namespace MiriNo.Behaviors
{
    //Behavior for CloseWindowButton
    public class CloseWindowButtonBehavior : WindowButtonBehaviorBase
    {
        protected override void OnButtonClicked()
        {
            if (CustomMessageBox.Show("Do you want to close Easy File Renamer? ", "Easy File Renamer", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                System.Environment.Exit(0);
            }
        }
    }
}
