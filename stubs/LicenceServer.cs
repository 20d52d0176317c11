// Stand-in for the vendor's online licence server that AppManager asks to activate and to
// verify a key. The server cannot be had: this stand-in answers without a network call and
// refuses every email and key.
namespace MiriNo.Common
{
    public static class LicenceServer
    {
        private const string Refused = "Your Registered Email Or Serial Key is Invalid.";

        /// <summary>Activates key for email on this machine; message is the server's answer.</summary>
        public static bool ActivateKey(string email, string key, out string message)
        {
            message = Refused;
            return false;
        }

        /// <summary>Confirms an activated key; message is the server's answer.</summary>
        public static bool VerifyKey(string email, string key, out string message)
        {
            message = Refused;
            return false;
        }
    }
}
