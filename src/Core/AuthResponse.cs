using Google.Apis.Auth.OAuth2.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Text;
using System.Windows;

namespace MiriNo.Core
{
    /// <summary>
    /// Keeps the Google token between runs, as JSON in the user's application data folder.
    /// </summary>
    public static class AuthResponse
    {
        private static readonly string TokenPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MiriNo", "GoogleToken.json");

        /// <summary>
        /// The stored token, or null when none is stored.
        /// </summary>
        public static TokenResponse LoadTokenResponse()
        {
            if (!File.Exists(TokenPath))
                return null;
            return JsonConvert.DeserializeObject<TokenResponse>(File.ReadAllText(TokenPath));
        }

        public static void Update(TokenResponse token)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TokenPath));
            File.WriteAllText(TokenPath, JsonConvert.SerializeObject(token));
        }

        public static void Delete()
        {
            if (File.Exists(TokenPath))
                File.Delete(TokenPath);
        }

        /// <summary>
        /// Shows the signed-in account (the e-mail in the stored token's id token) in the main window.
        /// </summary>
        public static void LoadAuth()
        {
            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
            TokenResponse token = LoadTokenResponse();
            if (mainWindow == null || token == null)
                return;

            string account = "";
            if (!string.IsNullOrEmpty(token.IdToken))
            {
                string payload = token.IdToken.Split('.')[1].Replace('-', '+').Replace('_', '/');
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                account = (string)JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)))["email"];
            }
            mainWindow.txtUserAccount.Text = account;
            mainWindow.pnlAuth.Visibility = Visibility.Visible;
        }
    }
}
