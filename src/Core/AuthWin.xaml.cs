using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Drive.v2;
using System;
using System.Threading;
using System.Windows;

namespace MiriNo.Core
{
    /// <summary>
    /// Obtains a Google token for the client in client_secret.json: Google's sign-in page opens in the
    /// browser and answers on a local address; the dialog closes with a true result once the token is
    /// stored.
    /// </summary>
    public partial class AuthWin : Window
    {
        public TokenResponse token;
        private readonly CancellationTokenSource cancellation = new CancellationTokenSource();

        public AuthWin()
        {
            InitializeComponent();
            this.Loaded += AuthWin_Loaded;
            this.Closed += (s, e) => cancellation.Cancel();
        }

        private async void AuthWin_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                GoogleAuthorizationCodeFlow flow = new GoogleAuthorizationCodeFlow(new GoogleAuthorizationCodeFlow.Initializer
                {
                    ClientSecrets = GoogleClientSecrets.FromFile("client_secret.json").Secrets,
                    // openid and email give the id token that AuthResponse.LoadAuth reads the account from.
                    Scopes = new[] { DriveService.Scope.DriveFile, DriveService.Scope.Drive, DriveService.Scope.DriveMetadata, DriveService.Scope.DrivePhotosReadonly, "openid", "email" }
                });
                UserCredential credential = await new AuthorizationCodeInstalledApp(flow, new LocalServerCodeReceiver()).AuthorizeAsync(Environment.UserName, cancellation.Token);
                token = credential.Token;
                AuthResponse.Update(token);
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                // Closing the window cancels the sign-in; the error is shown only while it is open.
                if (!cancellation.IsCancellationRequested)
                    txtStatus.Text = "Google sign-in failed: " + ex.Message;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
