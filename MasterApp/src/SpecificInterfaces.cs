using System;
using System.Collections.Generic;
using System.Threading.Tasks;
#if __IOS__
using Foundation;
#endif
#if __ANDROID__
using Android.Content;
#endif
namespace MasterApp
{
    public interface IDocumentViewer
    { 
        void ShowDocumentFile(String filepath, string mimeType);
        Task ShowShareEssential(string title, string message, string filePath);
        Task ShowShare(string title, string message, string filePath);
        void PrintFile(String filePath);
    }

    public interface INetwork
    {
        IEnumerable<Plugin.Connectivity.Abstractions.ConnectionType> getConnectionTypes();
        Task<bool> isReachable(string host, int msTimeout = 5000);
        void useSSL(bool ssl);
        void downloadFile(string uri, string localPath);
        Task<bool> downloadFileAsync(string uri, string localPath, bool awaitCall);
        void uploadFile(string localPath, string uri);
        void uploadFileAsync(string localPath, string uri);
        void abortTransfer();
        void disconnect();
        bool isConnected();
        long getRemoteFileSizes(List<string> l);
        void registerPush(bool force);
    }

    public interface IOAuth
    {
        Task<String> getToken(string key, string secret, string request_url, string auth_url, string access_url, string callback_url);
        string GenerateAuthzHeader(string uri, String method);
        void setParameters(string consumer_key, string consumer_secret, string token, string token_secret);

        Token GetRequestToken(string uri, string method, string verifier);
    }
    public interface ISMedia
    {
        void playSound(String filepath);
        void stopPlay();

        Task<string> initAudioRecordAsync(string filepath);
        void startRecord();
        void stopRecord();
        String getFileExtAudio();
    }

    public interface ISpecific
    {
        bool OpenExternalApp(string scheme, string packageName);
        string GetLocalDirectoryPath();
        string GetLocalDirectoryPath(string dir);
        string GetLocalDirectoryPictures();
        string GetLocalDirectoryVideos();
        string GetSharedDirectory();
        bool copyFileToUserDir(string srcPath, String destPath);
        string copyFileToExternalStorage(string filePath, string filename);

        string HMACSHA1(byte[] keyBytes, byte[] messageBytes);

        string getSHA512(string unencoded);

        byte[] ASCIIEncoding(string input);

        bool saveTextToFile(String text, String filename);
        String readTextFromFile(String filename);

        bool fileExists(String path);
        long filesize(string path);
        bool deleteFile(String path);
        String GetAppVersion();
    }

    public interface ITracking
    {
        void TrackEvent(string eventName);
        void SendMessage(string message);
    }
}
