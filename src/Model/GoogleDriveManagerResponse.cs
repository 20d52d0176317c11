/*
 * Holds a success flag, a message text and an untyped data object.
 */
namespace MiriNo.Model
{
    public class GoogleDriveManagerResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
