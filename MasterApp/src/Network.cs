/*
 * Wraps a platform network implementation obtained from the Xamarin.Forms DependencyService,
 * adding connectivity checks, error alerts and combined progress for batches of downloads.
 * Single-file calls pass straight through to that implementation and report failures by sending a
 * DisplayAlert message. For a batch, callers queue files with addDownloadFile and then call
 * startMultiDownload. That method first asks the platform side for the combined remote size, then
 * downloads each file in turn. Progress and completion arrive as MessagingCenter messages that the
 * constructor subscribes to, and these update shared fields so one percentage spans the whole
 * batch rather than a single file.
 */
using System;
using Xamarin.Forms;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MasterApp
{
    /// <summary>
    /// Pairs a local and a remote path for a queued transfer. The constructor does not set size or
    /// filename, so they stay 0 and null unless assigned elsewhere.
    /// </summary>
    public class TransferFile
    {
        public string localPath;
        public string remotePath;
        public long size;
        public string filename;

        public TransferFile(string localPath, string remotePath)
        {
            this.localPath = localPath;
            this.remotePath = remotePath;
        }
    }

    public class Network : INetwork
    {
        private INetwork extNet;
        private List<TransferFile> uploadFiles;
        private List<TransferFile> downloadFiles;

        /// <summary>
        /// totalSizeDownloadFiles is the batch total set by getDownloadFilesSize. totalProgressSize
        /// is the base that each progress value is subtracted from, and it carries over from one
        /// file to the next on completion.
        /// </summary>
        private long totalSizeUploadFiles, totalSizeDownloadFiles;
        private long totalProgressSize;
        private long actProgressSize;
        private double actProgressPercent;

        public Network(bool ssl = false)
        {
            // extNet must be assigned before useSSL runs, because useSSL calls straight into it.
            extNet = DependencyService.Get<INetwork>();
            useSSL(ssl);
            uploadFiles = new List<TransferFile>();
            downloadFiles = new List<TransferFile>();

            CrossConnectivity.Current.ConnectivityChanged += (sender, args) =>
            {
            };

            MessagingCenter.Subscribe<INetwork, long[]>(this, "FileTransferProgress", (sender, args) => {
                // Trace for a batch of 1000: with totalProgressSize at 1000, an args[0] of 400
                // gives actProgressSize 600 and a percentage of round(1 - 600/1000, 2) * 100 = 40.
                // After FileTransferComplete sets totalProgressSize to 600, a next-file args[0] of
                // 100 gives 500 and a percentage of 50.
                actProgressSize = totalProgressSize - args[0];
                // totalSizeDownloadFiles is set by getDownloadFilesSize and reset to 0 when a
                // single-file download starts. While it is 0, the division is skipped and the raw
                // args are forwarded on "FileTransferProgressClean" for single-file listeners.
                if (totalSizeDownloadFiles > 0)
                {
                    actProgressPercent = Math.Round((1 - ((double)actProgressSize / totalSizeDownloadFiles)), 2) * 100;
                } else
                {
                    MessagingCenter.Send<INetwork, long[]>(this, "FileTransferProgressClean", args);
                }
            });
            MessagingCenter.Subscribe<INetwork>(this, "FileTransferComplete", (sender) => 
            {
                // Making actProgressSize the new base lets the next file's progress continue from
                // where the last file ended instead of starting again from the full total.
                totalProgressSize = actProgressSize;
            });
        }

        public void useSSL(bool ssl)
        {
            extNet.useSSL(ssl);
        }

        public static bool hasConnectivity()
        {
            return CrossConnectivity.Current.IsConnected;
        }

        public IEnumerable<ConnectionType> getConnectionTypes()
        {
            return CrossConnectivity.Current.ConnectionTypes;
        }

        public Task<bool> isReachable(string host, int msTimeout = 5000)
        {
            return CrossConnectivity.Current.IsReachable(host, msTimeout);
        }

        public void downloadFile(string uri, string localPath)
        {
            totalSizeDownloadFiles = 0;
            extNet.downloadFile(uri, localPath);
        }

        /// <summary>
        /// With awaitCall false, the platform call is started but not awaited, so true only means
        /// it was started. Exceptions it raises later do not reach this catch.
        /// </summary>
        public async Task<bool> downloadFileAsync(string uri, string localPath, bool awaitCall = true)
        {
            totalSizeDownloadFiles = 0;
            try
            {
                if (awaitCall)
                {
                    await extNet.downloadFileAsync(uri, localPath, awaitCall);
                }
                else
                {
                    extNet.downloadFileAsync(uri, localPath, awaitCall);
                }
                return true;
            }
            catch (Exception e)
            {
                // On failure, the shared SettingsLocal.Default.Network is set to null before the
                // alert is sent and false is returned. The DisplayAlert payload is a title, a
                // message and a button label.
                SettingsLocal.Default.Network = null;
                MessagingCenter.Send<object, string[]>(this, "DisplayAlert", new string[] { "Fehler beim Download", "Es konnte keine Verbindung zum Server aufgebaut werden oder die Datei ist nicht mehr vorhanden.", "OK" });
                return false;
            }
        }

        public async Task downloadFile(ModuleModel m, bool asy = true)
        {
            var filehelpers = new FileHelpers();
            // getLocalFilePath runs outside the try, so anything it throws reaches the caller
            // rather than producing an alert.
            string localPath = filehelpers.getLocalFilePath(m, "files");
            // Passing asy as true means the download is started without being awaited.
            bool awaitCall = !asy;

            try
            {
                string remotePath = m.elements[0].url.Replace("http://", "");
                remotePath = remotePath.Replace("https://", "");
                remotePath = remotePath.Replace(Constants.FTP_REPLACE_URL, Constants.FTP_PREFIX);
                remotePath = remotePath.Replace(Constants.FTP_REPLACE_PREFIX, "");

                if (awaitCall) {
                    await downloadFileAsync(remotePath, localPath, awaitCall);
                } else
                {
                    downloadFileAsync(remotePath, localPath, awaitCall);
                }
            }
            catch (Exception e)
            {
                MessagingCenter.Send<object, string[]>(this, "DisplayAlert", new string[] { "Fehler beim Download", "Es konnte keine Verbindung zum Server aufgebaut werden oder Sie haben denTransfer unterbrochen.", "OK" });
            }
        }

        public void uploadFile(string localPath, string uri) {
            try
            {
                extNet.uploadFile(localPath, uri);
            }
            catch (Exception e)
            {
                MessagingCenter.Send<object, string[]>(this, "DisplayAlert", new string[] { "Fehler beim Upload", "Es konnte keine Verbindung zum Server aufgebaut werden.", "OK" });
            }
        }

        public void uploadFileAsync(string localPath, string uri)
        {
            try
            {
                extNet.uploadFileAsync(localPath, uri);
            }
            catch (Exception e)
            {
                // On failure, the shared SettingsLocal.Default.Network is replaced with a new
                // instance built with Constants.FTP_SSL, and then the alert is sent.
                SettingsLocal.Default.Network = new Network(Constants.FTP_SSL);
                MessagingCenter.Send<object, string[]>(this, "DisplayAlert", new string[] { "Fehler beim Upload", "Es konnte keine Verbindung zum Server aufgebaut werden.", "OK" });
            }
        }

        public void abortTransfer()
        {
            // A null extNet is skipped, and any exception from the platform abort is discarded, so
            // this call never throws from here.
            if (extNet != null)
            {
                try
                {
                    extNet.abortTransfer();
                }
                catch (Exception e)
                {
                }
            }
        }

        public void disconnect() {
            try
            {
                extNet.disconnect();
            }
            catch (Exception e) {
            }
        }

        public bool isConnected()
        {
            return extNet.isConnected();
        }

        public void addUploadFile(string localPath, string remotePath) {
            uploadFiles.Add(new TransferFile(localPath, remotePath));
        }

        public int getUploadFilesCount()
        {
            return uploadFiles.Count;
        }

        /// <summary>
        /// This method takes the remote path first, the reverse of addUploadFile, and passes the
        /// two paths to the TransferFile constructor in its local-then-remote order.
        /// </summary>
        public void addDownloadFile(string remotePath, string localPath)
        {
            downloadFiles.Add(new TransferFile(localPath, remotePath));
        }

        public void startMultiDownload()
        {
            // getDownloadFilesSize must run first, because it sets totalSizeDownloadFiles. Without
            // it, the progress handler forwards raw values on the clean channel instead of
            // computing a batch percentage. The queue is not cleared afterwards, so calling this
            // again downloads every queued file again.
            totalProgressSize = getDownloadFilesSize();
            var auxDownloadFiles = downloadFiles.GetEnumerator();
            
            while (auxDownloadFiles.MoveNext())
            {
                extNet.downloadFile(auxDownloadFiles.Current.remotePath, auxDownloadFiles.Current.localPath);
            }
        }

        public long getDownloadFilesSize()
        {
            // An empty queue returns 0 without asking the platform and leaves
            // totalSizeDownloadFiles at its previous value.
            if (getDownloadFilesCount() < 1)
            {
                return 0;
            } else
            {
                var auxDownloadFiles = downloadFiles.GetEnumerator();
                var remoteFiles = new List<string>();

                while (auxDownloadFiles.MoveNext())
                {
                    remoteFiles.Add(auxDownloadFiles.Current.remotePath);
                }

                totalSizeDownloadFiles = extNet.getRemoteFileSizes(remoteFiles);
                return totalSizeDownloadFiles;
            }
        }

        public long getRemoteFileSizes(List<string> l)
        {
            return extNet.getRemoteFileSizes(l);
        }

        public int getDownloadFilesCount()
        {
            return downloadFiles.Count;
        }

        public void registerPush(bool force)
        {
            extNet.registerPush(force);
        }
    }
}
