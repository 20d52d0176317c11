using System;

namespace MiriNo.Behaviors
{
    //Behaviour For AboutButton
    public class AboutButoonBehaviour : WindowButtonBehaviorBase
    {
        /// <summary>
        /// Clicking ends the whole process with exit code 0.
        /// </summary>
        protected override void OnButtonClicked() {
            System.Environment.Exit(0);
        }
    }
}
