namespace MiriNo.Common
{
    /// <summary>Licence state of the program.</summary>
    public enum AppStatus
    {
        Trail,
        LocalRegistered,
        Registered
    }
}
