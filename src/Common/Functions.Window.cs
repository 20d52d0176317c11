using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace MiriNo.Common
{
    /// <summary>The helpers of Functions that touch WPF.</summary>
    public static partial class Functions
    {
        /// <summary>Icon of the program's windows (a resource of this assembly).</summary>
        public static Uri GetIcon()
        {
            return new Uri("pack://application:,,,/Images/icon.png");
        }

        /// <summary>Centres the window on the screen it is on, moved by the given shifts.</summary>
        public static void PostitionWindowOnScreen(Window window, double horizontalShift, double verticalShift)
        {
            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(window).Handle);
            PresentationSource source = PresentationSource.FromVisual(window);
            double scaleX = source != null ? source.CompositionTarget.TransformFromDevice.M11 : 1;
            double scaleY = source != null ? source.CompositionTarget.TransformFromDevice.M22 : 1;
            System.Drawing.Rectangle area = screen.WorkingArea;
            window.Left = area.X * scaleX + (area.Width * scaleX - window.ActualWidth) / 2 + horizontalShift;
            window.Top = area.Y * scaleY + (area.Height * scaleY - window.ActualHeight) / 2 + verticalShift;
        }

        /// <summary>True when the list already holds an item whose content is text (any case).</summary>
        public static bool ISItemExist(ListBox listBox, string text)
        {
            return listBox.Items.Cast<object>()
                .Any(item => string.Equals(Convert.ToString(item is ContentControl ? ((ContentControl)item).Content : item), text, StringComparison.OrdinalIgnoreCase));
        }
    }
}
