/*
 * Stores the app's navigation items, surveys, results, categories and module properties as JSON
 * text through the platform service from DependencyService, and builds the local paths and names
 * used for those files and for downloaded module files. init creates the subfolders under the
 * platform's local directory that the other helpers read from and write to. Deleting, copying, zip
 * extraction and embedded-resource lookup all work on those folders through PCLStorage. Result
 * files are keyed by survey id and AppProperties.UserID. saveFileToResult and removeFileFromResult
 * each load that file, change one module's URL list, and write the whole file back, and
 * saveFileToResult stamps every new URL with a position from GetPosition. The load methods catch
 * every exception and return null, an empty model or an empty dictionary instead, so callers must
 * handle those results.
 */
using System;
using PCLStorage;
using Xamarin.Forms;
using System.Collections.Generic;
using MasterApp.@static;
using System.Threading.Tasks;
using MasterApp.@static.Models;
using Newtonsoft.Json;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using FileAccess = PCLStorage.FileAccess;

namespace MasterApp
{
    /// <summary>
    /// Declares no fields. Every method works through the platform service, PCLStorage or
    /// SettingsLocal, so all instances behave the same.
    /// </summary>
    public class FileHelpers
    {

        public FileHelpers()
        {

        }

        /// <summary>
        /// Awaits folder creation, so a caller that awaits init can rely on the subfolders
        /// existing. The boolean from createDirectories is discarded.
        /// </summary>
        public async Task init()
        {
            await this.createDirectories();
        }
        /// <summary>
        /// Creates the shared Network setting from Constants.FTP_SSL on first use and then returns
        /// the stored instance. Changes made to the returned object are therefore seen by every
        /// later caller.
        /// </summary>
        public Network getNetwork()
        {
            if (SettingsLocal.Default.Network == null)
            {
                SettingsLocal.Default.Network = new Network(Constants.FTP_SSL);
            }
            return SettingsLocal.Default.Network;
        }

        /// <summary>
        /// OpenIfExists makes repeated calls harmless: existing folders and their contents are kept
        /// and only missing ones are created. These names match the dir arguments that other
        /// methods pass to GetLocalDirectoryPath, such as "files", "cloud" and "pdf".
        /// </summary>
        public async Task<Boolean> createDirectories()
        {

            string rootFolderPath = DependencyService.Get<ISpecific>().GetLocalDirectoryPath();
            IFolder rootFolder = await FileSystem.Current.GetFolderFromPathAsync(rootFolderPath);

            await rootFolder.CreateFolderAsync("photos", CreationCollisionOption.OpenIfExists);
            await rootFolder.CreateFolderAsync("videos", CreationCollisionOption.OpenIfExists);
            await rootFolder.CreateFolderAsync("audio", CreationCollisionOption.OpenIfExists);
            await rootFolder.CreateFolderAsync("pdf", CreationCollisionOption.OpenIfExists);
            await rootFolder.CreateFolderAsync("files", CreationCollisionOption.OpenIfExists);
            await rootFolder.CreateFolderAsync("html", CreationCollisionOption.OpenIfExists);
            await rootFolder.CreateFolderAsync("cloud", CreationCollisionOption.OpenIfExists);

            return true;
        }



        /// <summary>
        /// PreserveReferencesHandling.Objects writes $id/$ref metadata, so an object reached twice
        /// in the item graph is stored once. Any exception during serializing or writing becomes a
        /// false result instead of propagating.
        /// </summary>
        public Boolean saveNavItemsToFile(List<NavItemModel> items)
        {
            try
            {
                var settings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects };
                var json = JsonConvert.SerializeObject(items, settings);

                DependencyService.Get<ISpecific>().saveTextToFile(json, "navitems.txt");
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null whenever reading or deserializing throws, including when the file has not
        /// been written yet.
        /// </summary>
        public List<NavItemModel> loadNavItemsFromFile()
        {
            try
            {
                return JsonConvert.DeserializeObject<List<NavItemModel>>(DependencyService.Get<ISpecific>().readTextFromFile("navitems.txt"));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses one file per install number; for example, install 3 is stored as surveys_3.txt.
        /// Unlike saveNavItemsToFile this has no try/catch, so write or serialize failures
        /// propagate to the caller.
        /// </summary>
        public Boolean saveSurveysToFile(List<SurveyModel> items, int install)
        {
            var json = JsonConvert.SerializeObject(items);

            DependencyService.Get<ISpecific>().saveTextToFile(json, "surveys_" + install.ToString() + ".txt");
            return true;
        }

        public List<SurveyModel> loadSurveysFromFile(int install)
        {
            try
            {

                return JsonConvert.DeserializeObject<List<SurveyModel>>(DependencyService.Get<ISpecific>().readTextFromFile("surveys_" + install.ToString() + ".txt"));
            }
            catch (Exception)
            {
                return null;
            }
        }


        public Boolean saveListViewFilesToFile(List<FileModel> files, string path)
        {
            var json = JsonConvert.SerializeObject(files);

            // Turning slashes into dashes makes the remote path a single flat file name; for
            // example, "a/b/c" is cached as listView_a-b-c.txt.
            path = path.Replace("/", "-");

            DependencyService.Get<ISpecific>().saveTextToFile(json, "listView_" + path + ".txt");
            return true;
        }

        public List<FileModel> loadListViewFilesFromFile(string path)
        {
            // Must apply the same replacement as saveListViewFilesToFile, so that both methods
            // resolve to the same file name.
            path = path.Replace("/", "-");
            try
            {

                return JsonConvert.DeserializeObject<List<FileModel>>(DependencyService.Get<ISpecific>().readTextFromFile("listView_" + path + ".txt"));
            }
            catch (Exception)
            {
                return null;
            }
        }





        /// <summary>
        /// Names the file by the survey's own id, which is the name loadSurveyFromFile looks for;
        /// for example, id 12 is stored as survey-12.txt. items must not be null, because items.id
        /// is read to build the name.
        /// </summary>
        public Boolean saveSurveyToFile(SurveyModel items)
        {
            var settings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects };
            var json = JsonConvert.SerializeObject(items, settings);

            DependencyService.Get<ISpecific>().saveTextToFile(json, "survey-" + items.id + ".txt");
            return true;
        }

        public SurveyModel loadSurveyFromFile(int id)
        {


            try
            {
                string fileName = "survey-" + id + ".txt";
                string filePath = DependencyService.Get<ISpecific>().GetLocalDirectoryPath() + "/" + fileName;
                // Existence is tested on the full path built from GetLocalDirectoryPath, while the
                // read below passes only the bare file name to readTextFromFile. The method
                // returns null both when the file is absent and on any error.
                if (this.exists(filePath))
                {
                    return JsonConvert.DeserializeObject<SurveyModel>(DependencyService.Get<ISpecific>().readTextFromFile(fileName));                                      
                }
                else
                {
                    return null;
                }

            }
            catch (Exception)
            {
                return null;
            }


        }

        /// <summary>
        /// Result files are kept per survey and per user, under the name produced by
        /// getResultFileName.
        /// </summary>
        public Boolean saveResultToFile(ResultModel items, int sid)
        {
            var json = JsonConvert.SerializeObject(items);

            DependencyService.Get<ISpecific>().saveTextToFile(json, this.getResultFileName(sid));
            return true;
        }

        public ResultModel loadResultFromFile(int sid)
        {


            try
            {

                // On any failure this returns a fresh ResultModel rather than null, so callers
                // always get an object to work with.
                return JsonConvert.DeserializeObject<ResultModel>(DependencyService.Get<ISpecific>().readTextFromFile(this.getResultFileName(sid)));
            }
            catch (Exception)
            {
                return new ResultModel();
            }


        }

        public Boolean saveSurveyCategoriesToFile(CategoryModel items)
        {
            // Keeps a single categories.txt shared by all surveys; each save overwrites the
            // previous one.
            var json = JsonConvert.SerializeObject(items);

            DependencyService.Get<ISpecific>().saveTextToFile(json, "categories.txt");
            return true;
        }

        public CategoryModel loadSurveyCategoriesFromFile()
        {


            try
            {
                // Returns an empty CategoryModel instead of null when the file is missing or
                // cannot be parsed.
                return JsonConvert.DeserializeObject<CategoryModel>(DependencyService.Get<ISpecific>().readTextFromFile("categories.txt"));
            }
            catch (Exception)
            {
                return new CategoryModel();
            }


        }



        public Boolean SaveModulePropsToFile(Dictionary<int, ModuleProps> mProps, int sid)
        {
            // Json.NET writes the int keys as JSON property-name strings and converts them back to
            // ints on load. Survey 7 is stored as moduleProps-7.txt.
            var json = JsonConvert.SerializeObject(mProps);

            DependencyService.Get<ISpecific>().saveTextToFile(json, "moduleProps-" + sid + ".txt");
            return true;
        }

        public Dictionary<int, ModuleProps> LoadModulePropsFromFile(int sid)
        {
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<int, ModuleProps>>(DependencyService.Get<ISpecific>().readTextFromFile("moduleProps-" + sid + ".txt"));
            }
            catch (Exception)
            {
                // Any failure, including a file that was never written, yields an empty
                // dictionary, so lookups need no null check.
                return new Dictionary<int, ModuleProps>();
            }


        }


        public string getLocalFilePathResult(int sid)
        {
            // Builds the full path of the file that saveResultToFile writes; for example, sid 5
            // and user 42 give <local dir>/result-5-42.txt.
            return DependencyService.Get<ISpecific>().GetLocalDirectoryPath() + "/" + this.getResultFileName(sid);
        }

        public string getResultFileName(int sid)
        {
            // Because AppProperties.UserID is part of the name, each user reads and writes only
            // their own result file for a survey.
            return "result-" + sid + "-" + AppProperties.UserID + ".txt";
        }

        public string getLocalFilePath(ModuleModel m, string dir = "files")
        {
            // Module files go into dir, "files" by default, under the name produced by
            // getFileName.
            return DependencyService.Get<ISpecific>().GetLocalDirectoryPath(dir) + "/" + this.getFileName(m);
        }

        public string getLocalFilePath(FileModel file, string dir = "files")
        {
            var path = DependencyService.Get<ISpecific>().GetLocalDirectoryPath(dir);
            // The whole remote path becomes the file name, with slashes turned into dashes.
            var filename = file.remote_path.Replace("/", "-");

            // Only the last 200 characters are kept, so the extension and the deepest path parts
            // survive. A 250-character name loses its first 50 characters.
            if (filename.Length > 200)
            {
                filename = filename.Substring(filename.Length - 200);
            }

            return path + "/" + filename;
        }


        public string getFileName(ModuleModel m)
        {
            // Only the extension is taken from the URL of the module's first element, so
            // m.elements must contain at least one element.
            var fileName = Path.GetFileName(m.elements[0].url);

            // For example, sid 4, id 17 and a URL ending in intro.mp4 give 4_file_17.mp4. A URL
            // without an extension gives 4_file_17 with a trailing dot. The leading sid and
            // underscore are what deleteSurveyFilesInFolder matches on.
            fileName = m.sid + "_file_" + m.id + "." + this.getExtension(fileName);

            return fileName;
        }

        public string getOriginalFileName(ModuleModel m)
        {
            var fileName = Path.GetFileName(m.elements[0].url);
            return fileName;
        }

        public string getExtension(string filename)
        {
            // Returns the text after the last dot: "a.tar.gz" gives "gz", while "readme" and
            // "name." both give "". A dot in a folder part of a path counts as well.
            string[] tmp = filename.Split('.');

            if (tmp.Length > 1)
            {
                return tmp[tmp.Length - 1];
            }

            return "";
        }

        public bool exists(string path)
        {
            return DependencyService.Get<ISpecific>().fileExists(path);
        }

        public async Task deleteSurveyFiles(int sid)
        {
            // Only the "files" folder is searched. Other folders such as "cloud" are left
            // untouched.
            await deleteSurveyFilesInFolder("files", sid);
        }

        public async Task deleteSurveyFilesInFolder(string folder, int sid)
        {
            var allFiles = await this.getFilesFromFolder(folder);

            foreach (IFile file in allFiles)
            {
                var filename = file.Name;
                // Accepts both the sid_ prefix that getFileName produces and a sid- prefix.
                // Requiring the separator keeps sid 1 from matching files of sid 12:
                // "12_file_3.pdf" starts with "12_" but not with "1_".
                if (filename.StartsWith(sid + "-") || filename.StartsWith(sid + "_"))
                {
                    await file.DeleteAsync();
                }
            }
        }
        /// <summary>
        /// Returns true once the delete completes; any failure propagates as an exception.
        /// </summary>
        public async Task<bool> deleteFile(string path)
        {
            var file = await FileSystem.Current.GetFileFromPathAsync(path);
            await file.DeleteAsync();
            return true;
        }
        
        public async Task<bool> deleteAllLocalCloudFiles()
        {
            return await this.deleteAllFilesInFolder("cloud");
        }
        public async Task<bool> deleteAllLocalBoxFiles()
        {
            return await this.deleteAllFilesInFolder("files");
        }

        /// <summary>
        /// Deletes only the files directly inside the folder. Subfolders and their contents remain.
        /// </summary>
        public async Task<bool> deleteAllFilesInFolder(string dir = "files")
        {

            var allFiles = await this.getFilesFromFolder(dir);

            foreach (IFile f in allFiles)
            {

                await f.DeleteAsync();

            }

            return true;
        }


        /// <summary>
        /// Lists only the top-level files of the folder and does not descend into subfolders.
        /// </summary>
        public async Task<IList<IFile>> getFilesFromFolder(string dir = "")
        {
            string rootPath = DependencyService.Get<ISpecific>().GetLocalDirectoryPath(dir);
            IFolder folder = await FileSystem.Current.GetFolderFromPathAsync(rootPath);
            var files = await folder.GetFilesAsync();

            return files;
        }

        /// <summary>
        /// Runs a linear search on the location time string and returns the first match, or null if
        /// there is none. The strings have one-second resolution, so two URLs stamped in the same
        /// second share a key and only the first one is found. Each entry's location must be
        /// non-null.
        /// </summary>
        public URLModel getURLModelByTimeString(string s, List<URLModel> urls)
        {
            foreach (URLModel u in urls)
            {
                if (u.location.time == s)
                {
                    return u;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows a load, modify, save sequence: it reads the whole result file for the survey,
        /// adds a URL to this module's entry (creating the entry if none exists), and rewrites the
        /// file.
        /// </summary>
        public async Task<URLModel> saveFileToResult(string localurl, string type, ModuleModel model)
        {
            var rm = this.loadResultFromFile(model.sid);

            var rem = this.getResultModelWithMID(model.id, rm.result);

            if (rem == null)
            {
                rem = new ResultElementModel();
                rem.mid = model.id;
                rem.l_urls = new List<URLModel>();
                rm.result.Add(rem);
            }

            // Waits for a location, which can take up to the 15-second timeout that GetPosition
            // gives the geolocator.
            PositionModel pm = await this.GetPosition();

            URLModel u = new URLModel();
            u.location = pm;
            u.url = localurl;

            rem.l_urls.Add(u);

            // created is a copy of location.time, and location.time is the key that
            // getURLModelByTimeString matches when removeFileFromResult runs.
            u.created = pm.time;
            this.saveResultToFile(rm, model.sid);

            return u;
        }

        /// <summary>
        /// Returns false only when the module has no entry in the result.
        /// </summary>
        public async Task<Boolean> removeFileFromResult(string timestring, string type, ModuleModel model)
        {
            var rm = this.loadResultFromFile(model.sid);

            var rem = this.getResultModelWithMID(model.id, rm.result);
            if (rem == null)
            {
                return false;
            }

            URLModel u = this.getURLModelByTimeString(timestring, rem.l_urls);

            // If no URL matched, u is null, Remove leaves the list unchanged, and the file is
            // still rewritten below.
            rem.l_urls.Remove(u);

            this.saveResultToFile(rm, model.sid);

            return true;
        }


        public async Task<bool> copyAssets()
        {
            // Copies three bundled demo files (a video, an audio file and a PDF) from asset
            // subfolders of the same names into the matching user folders. createDirectories must
            // have run first so that those destination folders exist.
            var specific = DependencyService.Get<ISpecific>();

            var videoFolderPath = specific.GetLocalDirectoryPath("videos");
            var photoFolderPath = specific.GetLocalDirectoryPath("photos");
            var audioFolderPath = specific.GetLocalDirectoryPath("audio");
            var pdfFolderPath = specific.GetLocalDirectoryPath("pdf");

            var videoFileName = "v1.mp4";

            var destPath = Path.Combine(videoFolderPath, videoFileName);
            var sourcePath = Path.Combine("videos", videoFileName);

            specific.copyFileToUserDir(sourcePath, destPath);

            var audioFileName = "demo.mp3";

            destPath = Path.Combine(audioFolderPath, audioFileName);
            sourcePath = Path.Combine("audio", audioFileName);

            specific.copyFileToUserDir(sourcePath, destPath);

            var pdfFileName = "demo.pdf";

            destPath = Path.Combine(pdfFolderPath, pdfFileName);
            sourcePath = Path.Combine("pdf", pdfFileName);

            specific.copyFileToUserDir(sourcePath, destPath);

            var palceFolder = await FileSystem.Current.GetFolderFromPathAsync(specific.GetLocalDirectoryPath());
            var userFolders = await palceFolder.GetFoldersAsync();

            var files = await FileSystem.Current.GetFolderFromPathAsync(pdfFolderPath);
            var allFiles = await files.GetFilesAsync();

            return true;
        }

        public async Task<string> copyFileStreamToTmpFolder(Stream sourceStream, string fileName = "tmp-ipload-file")
        {

            IFolder folder = FileSystem.Current.LocalStorage;

            // Uses a "tmp-upload" folder in PCLStorage's local storage, which is separate from the
            // folders that createDirectories sets up.
            IFolder tmpFolder = await folder.CreateFolderAsync("tmp-upload", CreationCollisionOption.OpenIfExists);

            // Each call with the same file name replaces the previous file.
            var file = await tmpFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting); //creates a new file based on the name provided
            using (var s = await file.OpenAsync(FileAccess.ReadAndWrite))
            {
                // Copying starts at sourceStream's current position. The caller keeps ownership of
                // sourceStream, which is not disposed here.
                sourceStream.CopyTo(s); //copies the selected file stream to the newly created file stream
            }

            return file.Path;
        }

        public string getMimeType(string filename)
        {
            string mimeType = "";
            string ext = this.getExtension(filename).ToLower();
            switch (ext)
            {
                case "doc":
                case "docx":
                    mimeType = "application/msword";
                    break;
                case "pdf":
                    mimeType = "application/pdf";
                    break;
                case "xls":
                case "xlsx":
                    mimeType = "application/vnd.ms-excel";
                    break;
                case "jpg":
                    mimeType = "image/jpeg";
                    break;
                case "jpeg":
                    mimeType = "image/jpeg";
                    break;
                case "png":
                    mimeType = "image/png";
                    break;
                case "mp4":
                    mimeType = "video/mp4";
                    break;
                case "zip":
                    mimeType = "application/zip";
                    break;
                default:
                    mimeType = "*/*";
                    break;
            }

            return mimeType;



        }

        /// <summary>
        /// When list is null this returns a new ResultElementModel that is not part of any list.
        /// When list is non-null and has no entry with that mid, it returns null.
        /// </summary>
        public ResultElementModel getResultModelWithMID(int mid, List<ResultElementModel> list)
        {
            if (list == null)
            {
                return new ResultElementModel();
            }
            foreach (ResultElementModel m in list)
            {
                if (m.mid == mid)
                {
                    return m;
                }
            }

            return null;
        }

        /// <summary>
        /// Every branch sets time to the current local time in dd.MM.yy - HH:mm:ss form, not to the
        /// timestamp of the fix. Without permission, lat and lon keep their defaults; on an
        /// exception they are set to 0.
        /// </summary>
        public async Task<PositionModel> GetPosition()
        {

            PositionModel pm = new PositionModel();


            // Only checks the current permission status and never prompts the user. Anything other
            // than Granted returns the time-only model.
            var status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            if (status != Xamarin.Essentials.PermissionStatus.Granted)
            {
                pm.time = System.DateTime.Now.ToString("dd.MM.yy - HH:mm:ss");
                return pm;
            }

            try
            {

                // check if cached position is usable

                var cachedPosition = await getPositionCached();

                if (cachedPosition != null)
                {// check timediff of cached

                    // The fix timestamp is converted to local time before subtracting. A fix taken
                    // 4 minutes ago gives TotalMinutes of about 4 and is reused whenever that is
                    // below Constants.GPSCacheMaxMinutes.
                    var diff = System.DateTime.Now - cachedPosition.Timestamp.LocalDateTime;

                    if (diff.TotalMinutes < Constants.GPSCacheMaxMinutes)
                    {
                        //return the cached GPS position
                        pm.lat = cachedPosition.Latitude;
                        pm.lon = cachedPosition.Longitude;
                        pm.time = System.DateTime.Now.ToString("dd.MM.yy - HH:mm:ss");
                        return pm;

                    }
                }


                var locator = Plugin.Geolocator.CrossGeolocator.Current;
                // In the Geolocator plugin, DesiredAccuracy is given in meters, so 100 accepts a
                // fix good to about 100 m.
                locator.DesiredAccuracy = 100;

                // If no fix arrives within 15 seconds, the resulting exception is caught below and
                // yields a 0/0 position.
                var position = await locator.GetPositionAsync(timeout: TimeSpan.FromSeconds(15));

                pm = new PositionModel();
                pm.lat = position.Latitude;
                pm.lon = position.Longitude;
                pm.time = System.DateTime.Now.ToString("dd.MM.yy - HH:mm:ss");

            }
            catch (System.Exception)
            {
                pm.lat = 0;
                pm.lon = 0;
                pm.time = System.DateTime.Now.ToString("dd.MM.yy - HH:mm:ss");
                return pm;
            }

            return pm;
        }



        public async Task<Plugin.Geolocator.Abstractions.Position> getPositionCached()
        {
            // Returns the platform's last known fix without requesting a new one, or null if there
            // is none.
            var cachedPosition = await Plugin.Geolocator.CrossGeolocator.Current.GetLastKnownLocationAsync();

            if (cachedPosition == null)
            {
                return null;
            }

            return cachedPosition;
        }

        public Boolean GetPositionCont()
        {
            PositionModel pm = new PositionModel();

            try
            {

                Plugin.Geolocator.CrossGeolocator.Current.PositionChanged += (sender, e) =>
                {
                    var p = e.Position;
                };

            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Deletes any existing baseFolderName folder under destRootFolder first, so files from an
        /// earlier extraction do not survive. It then recreates the folder and writes each zip
        /// entry beneath it.
        /// </summary>
        public async Task<string> UnCompressFile(string sourcePath, string destRootFolder, string baseFolderName)
        {

            IFile file;

            var rootFolder = await FileSystem.Current.GetFolderFromPathAsync(destRootFolder);

            if (await rootFolder.CheckExistsAsync(baseFolderName) == ExistenceCheckResult.FolderExists)
            {
                var folder = await rootFolder.GetFolderAsync(baseFolderName);
                await folder.DeleteAsync();
            }

            var baseFolder = await rootFolder.CreateFolderAsync(baseFolderName, CreationCollisionOption.OpenIfExists);

            file = await FileSystem.Current.GetFileFromPathAsync(sourcePath);


            // The returned path is relative (baseFolderName/index.html). It is returned even when
            // extraction fails or the archive has no index.html.
            string htmlPath = baseFolderName + "/index.html";
            try
            {
                ZipArchive unzippedFiles = new ZipArchive(await file.OpenAsync(FileAccess.Read), ZipArchiveMode.Read, false, null);

                foreach (ZipArchiveEntry entry in unzippedFiles.Entries)
                {
                    // Skips macOS metadata entries stored under __MACOSX.
                    if (!entry.FullName.StartsWith("__MACOSX"))
                    {
                        string FullName = entry.FullName;
                        string fileName = entry.Name;

                        // An empty Name marks a directory entry, since its FullName ends in a
                        // separator. Folders are instead created from the paths of the files
                        // inside them. Entries rejected by leavesBaseFolder are skipped entirely.
                        if (fileName != "" && !leavesBaseFolder(FullName))
                        {

                            // For example, FullName css/img/logo.png with Name logo.png gives
                            // css/img/. Splitting that yields css, img and an empty trailing part,
                            // which the loop skips.
                            string partialPathWithoutFileName = FullName.Substring(0, FullName.Length - fileName.Length);

                            string[] folderArr = partialPathWithoutFileName.Split('/');

                            IFolder folder = baseFolder;

                            foreach (string partialName in folderArr)
                            {
                                if (partialName != "")
                                {
                                    folder = await folder.CreateFolderAsync(partialName, CreationCollisionOption.OpenIfExists);
                                }
                            }

                            var entStream = entry.Open();
                            // ReplaceExisting lets an archive containing the same path twice end
                            // up with the later entry's content.
                            var theActualFile = await folder.CreateFileAsync(entry.Name, CreationCollisionOption.ReplaceExisting);

                            Stream ostream = await theActualFile.OpenAsync(FileAccess.ReadAndWrite);
                            entStream.CopyTo(ostream);
                            ostream.Dispose();
                            entStream.Dispose();
                        }
                    }

                }
                unzippedFiles.Dispose();
            }
            catch (Exception)
            {
                // Failures are reported through a "DisplayAlert" message (title, text and button
                // label) rather than thrown. Entries already written before the failure stay on
                // disk.
                MessagingCenter.Send<object, string[]>(this, "DisplayAlert", new string[]{"Fehler beim Entpacken",
                    "Beim Entpacken der Zip Datei ist ein Fehler aufgetreten, bitte laden Sie die Datei erneut.", "OK"});
            }

            return htmlPath;
        }

        private static bool leavesBaseFolder(string entryPath)
        {
            // Returns true when any segment split on / or \ is "..", or is a rooted path on its
            // own. For example, "a/../b" is rejected and "a/b.txt" is accepted.
            return entryPath.Split('/', '\\').Any(p => p == ".." || (p != "" && Path.IsPathRooted(p)));
        }

        /// <summary>
        /// Uses the same delete-then-recreate pattern as UnCompressFile, but copies an existing
        /// folder tree into the platform's shared directory. The returned index.html path here is
        /// absolute, because it is built from baseFolder.Path.
        /// </summary>
        public async Task<string> copyFolderToShared(string sourcePath, string baseFolderName)
        {

            var sharedFolderPath = DependencyService.Get<ISpecific>().GetSharedDirectory();
            var rootFolder = await FileSystem.Current.GetFolderFromPathAsync(sharedFolderPath);

            if (await rootFolder.CheckExistsAsync(baseFolderName) == ExistenceCheckResult.FolderExists)
            {
                var folder = await rootFolder.GetFolderAsync(baseFolderName);
                await folder.DeleteAsync();
            }

            var baseFolder = await rootFolder.CreateFolderAsync(baseFolderName, CreationCollisionOption.OpenIfExists);

            IFolder sourceFolder;

            sourceFolder = await FileSystem.Current.GetFolderFromPathAsync(sourcePath);

            string htmlPath = baseFolder.Path + "/index.html";

            try
            {

                await copyFolder(sourceFolder, baseFolder);

            }
            catch (Exception)
            {
                // A copy failure is shown through the same "DisplayAlert" message channel, and the
                // index.html path is still returned.
                MessagingCenter.Send<object, string[]>(this, "DisplayAlert", new string[]{"Fehler beim Kopieren",
                    "Beim Kopieren ist ein Fehler aufgetreten.", "OK"});
            }

            return htmlPath;
        }


        /// <summary>
        /// Recreates each subfolder under destFolder with OpenIfExists and recurses into it before
        /// copying the files at the current level. Files already present in the destination are
        /// replaced, and unrelated ones are kept.
        /// </summary>
        public async Task<bool> copyFolder(IFolder sourceFolder, IFolder destFolder)
        {
            var folders = await sourceFolder.GetFoldersAsync();
            var files = await sourceFolder.GetFilesAsync();
            foreach (IFolder f in folders)
            {
                IFolder s = await destFolder.CreateFolderAsync(f.Name, CreationCollisionOption.OpenIfExists);
                await this.copyFolder(f, s);
            }

            foreach (IFile f in files)
            {
                await this.copyFile(f, destFolder);
            }

            return true;
        }

        /// <summary>
        /// Copies into a file of the same name in dest, replacing any existing one. Both streams
        /// are disposed once CopyTo returns.
        /// </summary>
        public async Task<bool> copyFile(IFile file, IFolder dest)
        {
            var entStream = await file.OpenAsync(FileAccess.ReadAndWrite);
            var theActualFile = await dest.CreateFileAsync(file.Name, CreationCollisionOption.ReplaceExisting);

            Stream ostream = await theActualFile.OpenAsync(FileAccess.ReadAndWrite);

            entStream.CopyTo(ostream);
            ostream.Dispose();
            entStream.Dispose();

            return true;
        }

        public async Task<bool> showFolderContents(IFolder sourceFolder)
        {
            var folders = await sourceFolder.GetFoldersAsync();
            var files = await sourceFolder.GetFilesAsync();
            foreach (IFolder f in folders)
            {
                this.showFolderContents(f);
            }

            return true;
        }

        /// <summary>
        /// Matches resource names by suffix, case-insensitively under the current culture, because
        /// manifest names carry namespace and folder prefixes; for example, "demo.pdf" matches
        /// "Assets.demo.pdf". Exactly one match is required: no match, or several, throws an
        /// exception that names the candidates.
        /// </summary>
        public static Stream GetEmbeddedResourceStream(string resourceFileName)
        {
            var assembly = typeof(FileHelpers).GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames()
                .Where(x => x.EndsWith(resourceFileName, StringComparison.CurrentCultureIgnoreCase))
                .ToArray();

            if (!resourceNames.Any())
            {
                throw new Exception(string.Format("Resource ending with {0} not found.", resourceFileName));
            }

            if (resourceNames.Count() > 1)
            {
                throw new Exception(string.Format("Multiple resources ending with {0} found: {1}{2}", resourceFileName, Environment.NewLine, string.Join(Environment.NewLine, resourceNames)));
            }

            return assembly.GetManifestResourceStream(resourceNames.Single());
        }
    }
}
