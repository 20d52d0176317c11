/*
 * Turns the registry values that registration stores into licence answers. The two flags are read
 * as bool text, and a flag counts only while the stored email and key still pass
 * LicenseManager.ValidateKey. Online activation and the startup check ask LicenceServer, and only
 * a refusal at startup writes anything back.
 */
using System;
using System.Collections.Generic;

namespace MiriNo.Common
{
    /// <summary>
    /// Licence state from the values Register stores (IsOfflineRegistered, IsOnlineRegistered,
    /// RegisteredEmail, RegisteredKey, InvalidKeys), checked with LicenseManager and the
    /// licence server (LicenceServer).
    /// </summary>
    public static class AppManager
    {
        public static bool IsAppLocalRegistered()
        {
            return IsSet("IsOfflineRegistered") && StoredKeyIsValid();
        }

        public static bool IsAppRegistered()
        {
            return IsSet("IsOnlineRegistered") && StoredKeyIsValid();
        }

        /// <summary>Activates the email and key with the licence server.</summary>
        public static AppManagerResponse OnlineVerifyKey(string email, string key)
        {
            AppManagerResponse response = new AppManagerResponse();
            try
            {
                string message;
                response.Success = LicenceServer.ActivateKey(email, key, out message);
                response.Message = message;
            }
            catch (Exception ex)
            {
                response.Success = false;
                response.Message = ex.Message;
            }
            // A failed activation only reports Trail here; nothing in the registry is written or
            // cleared.
            response.Status = response.Success ? AppStatus.Registered : AppStatus.Trail;
            return response;
        }

        /// <summary>
        /// Confirms a local registration with the licence server. A refused key is added to
        /// InvalidKeys and the local registration is withdrawn (Status Trail); an unreachable
        /// server leaves it as it is.
        /// </summary>
        public static AppManagerResponse VerifyOnStartUp()
        {
            // Success starts as true and is never changed, even when the key is refused, so
            // callers tell the outcome from Status.
            AppManagerResponse response = new AppManagerResponse { Success = true };
            string email = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredEmail"));
            string key = Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredKey"));
            try
            {
                string message;
                bool accepted = LicenceServer.VerifyKey(email, key, out message);
                response.Message = message;
                if (accepted)
                {
                    RegistryHelper.SetRegistryKeyValue("IsOnlineRegistered", true);
                    response.Status = AppStatus.Registered;
                }
                else
                {
                    string invalidKeys = Convert.ToString(RegistryHelper.GetRegistryKeyValue("InvalidKeys"));
                    // A missing value becomes "", and RemoveEmptyEntries turns that into an empty
                    // list. The key is added only once: with "A,B" stored and key C refused, the
                    // result is "A,B,C", and refusing C again keeps it.
                    List<string> keys = new List<string>(invalidKeys.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                    if (!keys.Contains(key))
                    {
                        keys.Add(key);
                    }
                    RegistryHelper.SetRegistryKeyValue("InvalidKeys", string.Join(",", keys));
                    // Both flags are cleared, so IsAppLocalRegistered and IsAppRegistered each
                    // return false on later calls.
                    RegistryHelper.SetRegistryKeyValue("IsOfflineRegistered", false);
                    RegistryHelper.SetRegistryKeyValue("IsOnlineRegistered", false);
                    response.Status = AppStatus.Trail;
                }
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                // Any exception, from the server call or from a registry write, lands here and
                // leaves the registration flags as they were.
                response.Status = AppStatus.LocalRegistered;
            }
            return response;
        }

        private static bool IsSet(string name)
        {
            bool value;
            // RegistryKey.SetValue stores a bool as the text "True" or "False", which
            // bool.TryParse reads back. A missing value becomes "" and counts as not set.
            return bool.TryParse(Convert.ToString(RegistryHelper.GetRegistryKeyValue(name)), out value) && value;
        }

        private static bool StoredKeyIsValid()
        {
            return LicenseManager.ValidateKey(Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredEmail")),
                Convert.ToString(RegistryHelper.GetRegistryKeyValue("RegisteredKey")));
        }
    }
}
