/*
 * Holds a single settable path string as a plain data object.
 */
namespace MiriNo.Model
{
    public class CheckedPaths
    {
        public string path { get; set; }
    }
}
