using System;

namespace MiriNo.UserControls
{
    /// <summary>
    /// Wraps a WPF window handle so WinForms dialogs can take the window as their owner.
    /// </summary>
    public class OldWindow : System.Windows.Forms.IWin32Window
    {
        private readonly IntPtr handle;

        public OldWindow(IntPtr handle)
        {
            this.handle = handle;
        }

        public IntPtr Handle
        {
            get { return this.handle; }
        }
    }
}
