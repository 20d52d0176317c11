// Stand-in for the vendor's licence key check (LicenseManager.ValidateKey), which is outside
// code that cannot be had. It refuses every email and key, so the trial stays in force.
namespace MiriNo.Common
{
    public static class LicenseManager
    {
        /// <summary>True when key is a valid serial key for email. This stand-in refuses all.</summary>
        public static bool ValidateKey(string email, string key)
        {
            return false;
        }
    }
}
