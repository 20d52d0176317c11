namespace MiriNo.Common
{
    /// <summary>Answer of AppManager's licence checks.</summary>
    public class AppManagerResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public AppStatus Status { get; set; }
    }
}
