/*
 * Adds to the main window a shared regex that matches a single colon, and a two-value enum named
 * itemSourceSelection.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Shell;
using CustomEnumerator;
using Freedb;
using Google.Apis.Auth.OAuth2;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using IWin32Window = System.Windows.Forms.IWin32Window;
using MessageBox = System.Windows.MessageBox;
using MessageBoxButton = System.Windows.MessageBoxButton;
using Point = System.Windows.Point;
using MiriNo.AppSetting;
using MiriNo.Common;
using MiriNo.UserControls;
using DataGrid = System.Windows.Controls.DataGrid;
using Clipboard = System.Windows.Clipboard;

namespace MiriNo
{
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Static and built once per type, so every window shares one instance; the unanchored
        /// pattern matches each colon anywhere in a string.
        /// </summary>
        private static Regex colonPattern = new Regex(":");

        public enum itemSourceSelection
        {
            allSongs,

            filterSongs
        }
    }
}
