/*
 * Lists three window states: normal, minimized and maximized.
 */
namespace MiriNo.UserControls
{
    public enum UIWindowState
    {
        Normal,
        Minimized,
        Maximized
    }
}
