/*
 * Android implementation of ISpecific, registered with Xamarin.Forms' DependencyService by the
 * assembly attribute below so shared code can look it up. Every folder it returns is the app's
 * local application-data folder or a subfolder of it, created on request. The text-file helpers
 * resolve bare file names against that same folder, while the other file helpers take full paths.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MasterApp.Droid;
using Plugin.Share;
using Xamarin.Forms;

[assembly: Dependency(typeof(Specific))]
namespace MasterApp.Droid
{
    /// <summary>
    /// Android's side of ISpecific: the app's local folder and its files, hashes and the app's version.
    /// </summary>
    public class Specific : ISpecific
    {
        public bool OpenExternalApp(string scheme, string packageName)
        {
            CrossShare.Current.OpenBrowser(scheme + "://");
            return true;
        }

        public string GetLocalDirectoryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
        }

        public string GetLocalDirectoryPath(string dir)
        {
            // CreateDirectory also succeeds when the folder exists, so "photos" always yields an
            // existing local/photos path.
            return Directory.CreateDirectory(Path.Combine(GetLocalDirectoryPath(), dir)).FullName;
        }

        public string GetLocalDirectoryPictures()
        {
            return GetLocalDirectoryPath("photos");
        }

        public string GetLocalDirectoryVideos()
        {
            return GetLocalDirectoryPath("videos");
        }

        public string GetSharedDirectory()
        {
            return GetLocalDirectoryPath("shared");
        }

        /// <summary>
        /// Copies a file shipped in the app's assets to destPath.
        /// </summary>
        public bool copyFileToUserDir(string srcPath, string destPath)
        {
            // The source is looked up under AppContext.BaseDirectory/Assets. Nothing is copied and
            // false is returned when it is absent; an existing destPath is overwritten.
            var asset = Path.Combine(AppContext.BaseDirectory, "Assets", srcPath);
            if (!File.Exists(asset))
            {
                return false;
            }
            File.Copy(asset, destPath, true);
            return true;
        }

        public string copyFileToExternalStorage(string filePath, string filename)
        {
            var destPath = Path.Combine(GetSharedDirectory(), filename);
            File.Copy(filePath, destPath, true);
            return destPath;
        }

        public string HMACSHA1(byte[] keyBytes, byte[] messageBytes)
        {
            using (var hmac = new HMACSHA1(keyBytes))
            {
                // A SHA-1 HMAC is 20 bytes, so the Base64 result is always 28 characters.
                return Convert.ToBase64String(hmac.ComputeHash(messageBytes));
            }
        }

        public string getSHA512(string unencoded)
        {
            // Lowercase hex of the 64-byte SHA-512 digest of the UTF-8 bytes, so always 128
            // characters.
            return Convert.ToHexString(SHA512.HashData(Encoding.UTF8.GetBytes(unencoded))).ToLowerInvariant();
        }

        public byte[] ASCIIEncoding(string input)
        {
            // Encoding.ASCII turns each character above 127 into '?', so "é" gives one byte, 63.
            return Encoding.ASCII.GetBytes(input);
        }

        public bool saveTextToFile(string text, string filename)
        {
            File.WriteAllText(Path.Combine(GetLocalDirectoryPath(), filename), text);
            return true;
        }

        public string readTextFromFile(string filename)
        {
            // Reads back what saveTextToFile wrote under the same name; a name never saved throws
            // FileNotFoundException.
            return File.ReadAllText(Path.Combine(GetLocalDirectoryPath(), filename));
        }

        public bool fileExists(string path)
        {
            return File.Exists(path);
        }

        public long filesize(string path)
        {
            return new FileInfo(path).Length;
        }

        public bool deleteFile(string path)
        {
            // File.Delete does not throw for a missing file, so true comes back then too.
            File.Delete(path);
            return true;
        }

        public string GetAppVersion()
        {
            return typeof(Specific).Assembly.GetName().Version.ToString(3);
        }
    }
}
