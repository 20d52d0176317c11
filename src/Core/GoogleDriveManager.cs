/*
 * Wraps the Google Drive v2 API in static methods that list folders, files and photos, create
 * folders, and move, delete or rename items. Each public method first calls
 * InitializeDriveService, which obtains a credential (from the stored token or from a permission
 * dialog), refreshes it if it has expired and builds the shared DriveService that every request
 * then uses. Results come back in a GoogleDriveManagerResponse, with Success, Message and Data
 * holding a list, a single file or null. Stop sets a static flag that the two file listings check.
 * When a listing finds the flag set, it resets it, returns no data and raises HasStopped. ClearAll
 * drops the service, the credential and the stored token, so the next call asks for permission
 * again.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v2;
using Google.Apis.Services;
using MiriNo.Helper;
using MiriNo.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Threading;
using System.Windows;

namespace MiriNo.Core
{
    /// <summary>
    /// All state and methods are static, so one credential and one service serve every caller in
    /// the process.
    /// </summary>
    public class GoogleDriveManager
    {
        private static string[] Scopes = { DriveService.Scope.DriveFile, DriveService.Scope.Drive, DriveService.Scope.DriveMetadata, DriveService.Scope.DrivePhotosReadonly };
        /// <summary>
        /// Sent as the client application name when the DriveService is built.
        /// </summary>
        private static string ApplicationName = "Easy File Renamer";
        /// <summary>
        /// Stays null until a credential exists. It is reset to null whenever a new credential is
        /// made and by ClearAll, and every request method reads it.
        /// </summary>
        private static DriveService driveService = null;
        /// <summary>
        /// Cached for the rest of the process once set. initializeCredentials does nothing while it
        /// is non-null, so the stored token is loaded only once unless ClearAll runs.
        /// </summary>
        private static UserCredential credential;

        /// <summary>
        /// Read and reset only by ListRootFiles and ListFiles. A Stop made during ListFolders or
        /// ListPhotos stays set until the next file listing, which then reports a stop as soon as
        /// its paging ends.
        /// </summary>
        private static bool _stopped = false;

        /// <summary>
        /// Raised with a null sender when a file listing finds the stop flag set.
        /// </summary>
        public static event EventHandler HasStopped;


        /// <summary>
        /// Stops the Current Action
        /// </summary>
        public static void Stop()
        {
            // No running request is cancelled; the listing sees the flag only at its next check.
            _stopped = true;
        }

        /// <summary>
        /// Initializes the Google Drive manager.
        /// </summary>
        private static void InitializeDriveService()
        {
            // On first use this may show the permission dialog and wait for it to close.
            initializeCredentials();

            if (credential != null)
            {
                // Expiry is judged against the flow's clock, not read directly from the system
                // time.
                if (credential.Token.IsExpired(credential.Flow.Clock))
                {
                    try
                    {
                        // Result blocks this thread until the refresh finishes. A failure can
                        // arrive wrapped in another exception, which is why the handler below also
                        // checks InnerException.
                        var success = credential.RefreshTokenAsync(CancellationToken.None).Result;
                        if (success)
                        {
                            // Stores the refreshed token so that later runs load it instead of
                            // asking again.
                            AuthResponse.Update(credential.Token);
                        }
                    }
                    catch (Exception ex)
                    {
                        // invalid_grant means the stored grant is no longer accepted. Any other
                        // refresh error is swallowed, and the service is still built with the
                        // expired credential.
                        if (ex.Message.Contains("invalid_grant") || (ex.InnerException != null && ex.InnerException.Message.Contains("invalid_grant")))
                        {
                            // ClearAll nulls the credential, so initializeCredentials finds no
                            // stored token and shows the permission dialog again.
                            ClearAll();
                            initializeCredentials();
                        }
                    }
                }

                // Rebuilt on every call, replacing the previous service. Passing the credential as
                // the HTTP initializer makes each request carry its token.
                driveService = new DriveService(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = ApplicationName
                });                
            }
        }

        /// <summary>
        /// Shows the authorization window modally over the main window. IsSuccess is the dialog
        /// result and Data is the token the window collected, so it has to run on the UI thread.
        /// </summary>
        public static MethodResponse AskForPermissions()
        {
            MethodResponse response = new MethodResponse();
            AuthWin winAuth = new AuthWin();
            winAuth.Owner = Application.Current.MainWindow;
            response.IsSuccess = winAuth.ShowDialog().Value;
            response.Data = winAuth.token;
            return response;
        }

        /// <summary>
        /// will initialize credentials for the current user
        /// </summary>
        private static void initializeCredentials()
        {
            // A cached credential skips the rest of the method, including the secrets file.
            if (credential == null)
            {
                // Null means no token has been stored yet, which leads to the permission dialog
                // below.
                var authResponse = AuthResponse.LoadTokenResponse();

                // The secrets file is read from a path relative to the working directory, and both
                // branches load their client secrets from it. If the file is missing, this throws
                // into the caller's try block.
                using (var stream =
                    new FileStream("client_secret.json", FileMode.Open, FileAccess.Read))
                {
                    if (authResponse == null)
                    {
                        MethodResponse permissionResponse = null;
                        // The dialog is queued to the UI thread, while this thread polls every two
                        // seconds until the delegate has assigned a response. The answer can
                        // therefore lag the dialog closing by up to two seconds.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            permissionResponse = AskForPermissions();
                        }), new object[0]);                        

                        while (permissionResponse == null)
                        {
                            Thread.Sleep(2000);
                        }
                        // If the dialog is declined, credential stays null, so
                        // InitializeDriveService builds no service and the callers report an
                        // authentication failure.
                        if (permissionResponse.IsSuccess)
                        {
                            // The credential is keyed by the Windows user name and starts from the
                            // token the dialog returned.
                            credential = new UserCredential(new Google.Apis.Auth.OAuth2.Flows.GoogleAuthorizationCodeFlow(new Google.Apis.Auth.OAuth2.Flows.GoogleAuthorizationCodeFlow.Initializer
                            {
                                ClientSecrets = GoogleClientSecrets.Load(stream).Secrets
                            }),
                              Environment.UserName,
                              (Google.Apis.Auth.OAuth2.Responses.TokenResponse)permissionResponse.Data);
                        }
                    }
                    else
                    {
                        credential = new UserCredential(new Google.Apis.Auth.OAuth2.Flows.GoogleAuthorizationCodeFlow(new Google.Apis.Auth.OAuth2.Flows.GoogleAuthorizationCodeFlow.Initializer
                        {
                            ClientSecrets = GoogleClientSecrets.Load(stream).Secrets
                        }),
                            Environment.UserName,
                            authResponse);
                    }
                    // Clears any service built for a previous credential, so none outlives the
                    // credential it was made for.
                    driveService = null;
                }
            }
        }
        /// <summary>
        /// Lists all folders
        /// </summary>
        public static GoogleDriveManagerResponse ListFolders(string parent = "root")
        {
            // Data is a List of GoogleDriveFolder forming a tree under parent, or null when parent
            // has no subfolders.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();

            List<GoogleDriveFolder> folderlist = new List<GoogleDriveFolder>();

            try
            {
                InitializeDriveService();
            }
            catch (Exception ex)
            {
                // Only this method also writes an initialization failure to the Windows event log.
                EventLog.WriteEntry("EFR 1", ex.Message);
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }

            // A declined or failed authorization leaves driveService null, and that case gets the
            // message below.
            if (driveService != null)
            {
                List<Google.Apis.Drive.v2.Data.File> result = new List<Google.Apis.Drive.v2.Data.File>();
                var list = driveService.Files.List();
                try
                {
                    do
                    {
                        // The query is rebuilt on every page. It matches only folders whose
                        // parents include the given id and that are not trashed; for the default
                        // call it reads "'root' in parents".
                        list.Q = string.Format("mimeType = 'application/vnd.google-apps.folder' and '{0}' in parents and trashed=false", parent);
                        list.Spaces = "drive";
                        // Fields trims each item to the listed properties plus the page token.
                        // Only id and title are used below.
                        list.Fields = "items(id,title,mimeType,parents(id,isRoot)),nextPageToken";
                        var filesList = list.Execute();
                        // If a later page fails, the listing fails as a whole and the pages
                        // already read are dropped.
                        result.AddRange(filesList.Items);
                        // A null or empty token marks the last page and ends the loop.
                        list.PageToken = filesList.NextPageToken;
                    } while (!String.IsNullOrEmpty(list.PageToken));
                }
                catch (Exception ex)
                {
                    response.Message = ex.Message;
                    response.Success = false;
                    return response;
                }

                if (result.Count > 0)
                {
                    foreach (var subfolder in result)
                    {
                        // Every folder starts unchecked. Its Children stays unset until the
                        // recursive call below finds subfolders.
                        GoogleDriveFolder folder = new GoogleDriveFolder { Name = subfolder.Title, IsChecked = false, FolderId = subfolder.Id };
                        // Builds the whole tree recursively, with at least one request per folder.
                        // A folder with no subfolders returns null Data, so its Children list is
                        // never created. A failed subfolder listing fails the whole tree.
                        var subfolderResponse = ListFolders(folder.FolderId);
                        if (subfolderResponse.Success)
                        {
                            if (subfolderResponse.Data != null)
                            {
                                folder.Children = new List<GoogleDriveFolder>();
                                folder.Children.AddRange((List<GoogleDriveFolder>)subfolderResponse.Data);
                                // Called only after children were added, so leaf folders are never
                                // initialized.
                                folder.Initialize();
                            }
                        }
                        else
                            return subfolderResponse;

                        folderlist.Add(folder);
                    }

                    response.Success = true;
                    response.Data = folderlist;
                }
                else
                {
                    response.Success = true;
                    // Null rather than an empty list. The recursion above relies on this to tell
                    // leaves apart.
                    response.Data = null;
                }

            }
            else
            {
                response.Success = false;
                response.Message = "Google Drive Authentication failed.";
            }

            return response;
        }

        public static GoogleDriveManagerResponse ListRootFiles()
        {
            // Lists only the non-folder items directly in root and does not descend. Each item's
            // Description is set, in memory only, to the display path "\Root".
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();

            
            try
            {
                InitializeDriveService();
                // A declined permission dialog leaves no service.
                if (driveService == null)
                    throw new InvalidOperationException("Google Drive Authentication failed.");
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }
            List<Google.Apis.Drive.v2.Data.File> result = new List<Google.Apis.Drive.v2.Data.File>();
            var list = driveService.Files.List();
            try
            {
                do
                {
                    // Folders are excluded here, so nothing below root is read.
                    list.Q = "mimeType != 'application/vnd.google-apps.folder' and 'root' in parents and trashed=false";
                    list.Spaces = "drive";
                    list.Fields = "items(alternateLink,createdDate,fileExtension,fileSize,id,md5Checksum,modifiedDate,title,mimeType,parents,owners,iconLink,thumbnailLink,ownedByMe),nextPageToken";
                    var filesList = list.Execute();
                    foreach (Google.Apis.Drive.v2.Data.File file in filesList.Items)
                    {
                        file.Description = @"\Root";
                        result.Add(file);
                    }
                    list.PageToken = filesList.NextPageToken;
                } while (!String.IsNullOrEmpty(list.PageToken));
            }
            catch (Exception ex)
            {
                // The method does not return here, so a pending stop is still reported and reset
                // before the failure goes back.
                response.Message = ex.Message;
                response.Success = false;
            }

            // Checked once, after all paging. Even a stop requested during the last page discards
            // every file collected.
            if (_stopped)
            {
                _stopped = false;
                response.Success = false;
                response.Data = null;
                if(HasStopped != null)
                    HasStopped(null, new EventArgs());
                return response;
            }
            // A failed request stays a failure, with no data.
            if (response.Message != null)
                return response;

            // An empty root is still a success, with Data null.
            if (result.Count > 0)
            {
                response.Success = true;
                response.Data = result;
            }
            else
            {
                response.Success = true;
                response.Data = null;
            }

            return response;
        }

        public static GoogleDriveManagerResponse ListFiles(string folderId, string folderName, bool isGooglePhoto, int fileCount)
        {
            // Walks folderId and all of its subfolders and returns one flat list of non-folder
            // items. Each item's Description is set to the path of the folder it lives in.
            // isGooglePhoto applies only to this level, because the recursion always passes false.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();

            
            try
            {
                InitializeDriveService();
                // A declined permission dialog leaves no service.
                if (driveService == null)
                    throw new InvalidOperationException("Google Drive Authentication failed.");
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }
            List<Google.Apis.Drive.v2.Data.File> result = new List<Google.Apis.Drive.v2.Data.File>();
            var list = driveService.Files.List();
            try
            {
                do
                {
                    // Folders are included in this query, unlike in ListRootFiles, so that they
                    // can be descended into below.
                    list.Q = string.Format("'{0}' in parents and trashed=false", folderId);
                    if (isGooglePhoto)
                    {
                        list.Spaces = "photos";
                    }
                    else
                    {
                        list.Spaces = "drive";
                    }
                    list.Fields = "items(alternateLink,createdDate,fileExtension,fileSize,id,md5Checksum,modifiedDate,title,mimeType,parents,owners,iconLink,thumbnailLink,ownedByMe),nextPageToken";
                    var filesList = list.Execute();
                    foreach (Google.Apis.Drive.v2.Data.File file in filesList.Items)
                    {
                        // folderName is the display path built by the caller. For example, "\Root"
                        // with a subfolder "Docs" gives "\Root\Docs", and a folder "Old" inside it
                        // gives "\Root\Docs\Old".
                        file.Description = folderName;
                        result.Add(file);
                    }
                    list.PageToken = filesList.NextPageToken;
                } while (!String.IsNullOrEmpty(list.PageToken));
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
            }

            if (_stopped)
            {
                _stopped = false;
                response.Success = false;
                response.Data = null;
                if (HasStopped != null)
                    HasStopped(null, new EventArgs());
                return response;
            }
            // A failed request stays a failure, with no data.
            if (response.Message != null)
                return response;

            if (result.Count > 0)
            {
                // ToList takes a snapshot, so appending child results to result inside the loop
                // does not change the sequence being iterated.
                var subfolders = result.Where(v => v.MimeType == "application/vnd.google-apps.folder").ToList();

                foreach (var subfolder in subfolders)
                {
                    // Stop is checked before each subfolder, so a deep listing ends at the next
                    // folder boundary and returns no data. A subfolder that stopped (and reset the
                    // flag) or failed ends this listing too.
                    if (_stopped)
                    {
                        _stopped = false;
                        response.Success = false;
                        response.Data = null;
                        if (HasStopped != null)
                            HasStopped(null, new EventArgs());
                        return response;
                    }
                    // The subfolder's path is set before the recursive call, which uses it as the
                    // Description for everything inside.
                    subfolder.Description = folderName + @"\" + subfolder.Title;
                    var subfolderResponse = ListFiles(subfolder.Id, subfolder.Description, false, fileCount);
                    if (subfolderResponse.Success)
                    {
                        if (subfolderResponse.Data != null)
                        {
                            // Child items go to the end of result. They are not walked again here,
                            // because the recursive call already handled their subfolders.
                            result.AddRange((List<Google.Apis.Drive.v2.Data.File>)subfolderResponse.Data);
                        }
                    }
                    else
                        return subfolderResponse;
                    // Drops the folder entry itself, so Data ends up holding only non-folder
                    // items. For example, a folder that contains only an empty subfolder returns
                    // Success with an empty list rather than null.
                    result.Remove(result.FirstOrDefault(v => v.Id == subfolder.Id));
                }


                response.Success = true;
                response.Data = result;
            }
            else
            {
                response.Success = true;
                response.Data = null;
            }

            return response;
        }

        /// <summary>
        /// Lists all Google Photo files.
        /// </summary>
        public static GoogleDriveManagerResponse ListPhotos()
        {
            // Lists every non-folder item in the photos space, with no parent filter and no stop
            // check. The returned fields leave out parents and owners.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();

            
            try
            {
                InitializeDriveService();
                // A declined permission dialog leaves no service.
                if (driveService == null)
                    throw new InvalidOperationException("Google Drive Authentication failed.");
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }
            List<Google.Apis.Drive.v2.Data.File> result = new List<Google.Apis.Drive.v2.Data.File>();
            var list = driveService.Files.List();
            try
            {
                do
                {
                    list.Q = "mimeType != 'application/vnd.google-apps.folder' and trashed=false";
                    list.Spaces = "photos";
                    list.Fields = "items(alternateLink,createdDate,fileExtension,fileSize,id,md5Checksum,modifiedDate,title,mimeType),nextPageToken";
                    var filesList = list.Execute();
                    result.AddRange(filesList.Items);
                    list.PageToken = filesList.NextPageToken;
                } while (!String.IsNullOrEmpty(list.PageToken));
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }

            // An empty result sets neither Success nor Data, so both keep the values a new
            // response starts with.
            if (result.Count > 0)
            {
                response.Success = true;
                response.Data = result;
            }

            return response;
        }

        /// <summary>
        /// Creates the folder at root.
        /// </summary>
        /// <param name="Name">The name.</param>
        public static GoogleDriveManagerResponse CreateFolderAtRoot(string Name)
        {
            // The new folder is placed inside the fixed data folder returned by
            // CheckAndCreateParentFolder, not directly under root, and that data folder is created
            // on first use.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();

            Google.Apis.Drive.v2.Data.File file = null;
            
            try
            {
                InitializeDriveService();
                // A declined permission dialog leaves no service.
                if (driveService == null)
                    throw new InvalidOperationException("Google Drive Authentication failed.");
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }

            // driveService has already been checked above, and the helper relies on it being set.
            var ParentFolder = CheckAndCreateParentFolder();
            if (ParentFolder != null)
            {
                Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();
                body.Title = Name;
                body.Description = "Created by Clone File Checker";
                body.MimeType = "application/vnd.google-apps.folder";
                // The parent reference is added only when the data folder has an id. With no
                // parents, Drive puts the new folder in root.
                if (!string.IsNullOrEmpty(ParentFolder.Id))
                {
                    body.Parents = new List<Google.Apis.Drive.v2.Data.ParentReference>() { new Google.Apis.Drive.v2.Data.ParentReference() { Id = ParentFolder.Id } };
                }
                try
                {
                    // Inserting metadata with the folder mime type and no content creates an empty
                    // folder.
                    file = driveService.Files.Insert(body).Execute();
                }
                catch (Exception ex)
                {
                    response.Message = ex.Message;
                    response.Success = false;
                }
                // file stays null when the insert throws, and in that case the message set in the
                // catch block is returned.
                if (file != null)
                {
                    response.Data = file;
                    response.Success = true;
                }
            }
            else
            {
                response.Message = "CloneFileChecker Data folder cannot be created";
                response.Success = false;
            }
            return response;
        }

        /// <summary>
        /// Returns the data folder in root, creating it if none exists, or returns null on any
        /// failure. If several folders match, the first one listed is used.
        /// </summary>
        private static Google.Apis.Drive.v2.Data.File CheckAndCreateParentFolder()
        {
            List<Google.Apis.Drive.v2.Data.File> result = new List<Google.Apis.Drive.v2.Data.File>();
            var list = driveService.Files.List();
            try
            {
                do
                {
                    list.Q = "title= 'CloneFileChecker Data' and mimeType = 'application/vnd.google-apps.folder' and 'root' in parents and trashed=false";
                    list.Spaces = "drive";
                    // Only ids are requested, because the caller needs nothing else.
                    list.Fields = "items(id),nextPageToken";
                    var filesList = list.Execute();
                    result.AddRange(filesList.Items);
                    list.PageToken = filesList.NextPageToken;
                } while (!String.IsNullOrEmpty(list.PageToken));
            }
            catch (Exception)
            {
                // A failed lookup creates no second data folder.
                return null;
            }

            if (result.Count > 0)
            {
                return result.FirstOrDefault();
            }
            else
            {
                // The data folder is created without parents, so Drive places it in root, where
                // the next lookup will find it.
                Google.Apis.Drive.v2.Data.File body = new Google.Apis.Drive.v2.Data.File();
                body.Title = "CloneFileChecker Data";
                body.Description = "Created by Clone File Checker";
                body.MimeType = "application/vnd.google-apps.folder";
                try
                {
                    return driveService.Files.Insert(body).Execute();
                }
                catch (Exception)
                {
                    // Null makes CreateFolderAtRoot report that the data folder cannot be created.
                    return null;
                }
            }
        }

        /// <summary>
        /// Clears Google Drive credentials.
        /// </summary>
        public static void ClearAll()
        {
            // Clearing the service, the stored token and the credential together forces the next
            // InitializeDriveService to show the permission dialog.
            driveService = null;
            AuthResponse.Delete();
            credential = null;
        }

        /// <summary>
        /// Moves the file from one folder to another inside Google drive.
        /// </summary>
        /// <param name="body">The body.</param>
        /// <param name="oldParents">The old parent folder comma seperated list.</param>
        /// <param name="newParent">The new parent folder.</param>
        public static GoogleDriveManagerResponse MoveFile(Google.Apis.Drive.v2.Data.File body, string oldParents, string newParent)
        {
            // Patches the item's metadata from body and moves it by adding newParent and removing
            // the old parents in the same request.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();
            
            Google.Apis.Drive.v2.Data.File file = null;

            try
            {
                InitializeDriveService();
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }

            try
            {
                // body is sent as the patch content, so any fields set on it are changed along
                // with the parents.
                var request = driveService.Files.Patch(body, body.Id);
                request.AddParents = newParent;
                // A null oldParents throws here, inside the try block, and comes back as the
                // response message. A blank list leaves every existing parent in place, so the
                // item gains a parent instead of moving.
                if (oldParents.Trim() != string.Empty)
                {
                    // A trailing comma is trimmed, so "a,b," becomes "a,b".
                    request.RemoveParents = oldParents.TrimEnd(',');
                }
                file = request.Execute();
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
            }
            // Success is reported only when the patch returned the updated file.
            if (file != null)
            {
                response.Data = file;
                response.Success = true;
            }
            return response;
        }

        /// <summary>
        /// Deletes the file. Using false for IsTrashChecked will permanently delete.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="IsTrashChecked">if set to <c>true</c> [is trash checked].</param>
        public static GoogleDriveManagerResponse DeleteFile(Google.Apis.Drive.v2.Data.File file, bool IsTrashChecked)
        {
            // Delete removes the item permanently, skipping the trash; Trash moves it to the
            // trash, where it can be restored.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();
            try
            {
                InitializeDriveService();
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }

            try
            {
                if (!IsTrashChecked)
                    driveService.Files.Delete(file.Id).Execute();
                else
                    driveService.Files.Trash(file.Id).Execute();
                // Reached only if the request returned without throwing.
                response.Success = true;
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
            }
            return response;
        }
        /// <summary>
        /// Updates the file in the Google drive.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="IsTrashChecked">if set to <c>true</c> [is trash checked].</param>
        /// <param name="newname">The newname.</param>
        public static GoogleDriveManagerResponse UpdateFile(Google.Apis.Drive.v2.Data.File file, bool IsTrashChecked, string newname)
        {
            IsTrashChecked = false;

            // Renames the item by setting the new title and sending the whole file object as the
            // update body.
            GoogleDriveManagerResponse response = new GoogleDriveManagerResponse();
            try
            {
                InitializeDriveService();
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
                return response;
            }

            try
            {
                if (!IsTrashChecked)
                {
                    // The title is changed on the caller's object before the request, so that
                    // object shows the new name even if the update then fails.
                    file.Title = newname;
                    driveService.Files.Update(file, file.Id).Execute();
                }
                else
                {
                    driveService.Files.Update(file, file.Id);                    
                    driveService.Files.Trash(file.Id).Execute();
                }
                // Success means only that no exception was thrown. The updated file returned by
                // Drive is not put into Data.
                response.Success = true;
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
                response.Success = false;
            }
            return response;
        }        
    }
}
