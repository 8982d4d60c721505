// Stand-in for PCLStorage, which no registry here serves: folders and files over System.IO.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFolder> GetFolderFromPathAsync(string path);
        Task<IFile> GetFileFromPathAsync(string path);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IFolder> GetFolderAsync(string name);
        Task<IList<IFolder>> GetFoldersAsync();
        Task<IList<IFile>> GetFilesAsync();
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task DeleteAsync();
    }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
        Task DeleteAsync();
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DiskFileSystem();
    }

    class DiskFileSystem : IFileSystem
    {
        public IFolder LocalStorage => new DiskFolder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));

        public Task<IFolder> GetFolderFromPathAsync(string path) => Task.FromResult<IFolder>(Directory.Exists(path) ? new DiskFolder(path) : null);

        public Task<IFile> GetFileFromPathAsync(string path) => Task.FromResult<IFile>(File.Exists(path) ? new DiskFile(path) : null);
    }

    class DiskFolder : IFolder
    {
        public DiskFolder(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path.TrimEnd('/'));
        public string Path { get; }

        /// <summary>
        /// The path for desiredName under this folder, following the collision option when it is taken.
        /// </summary>
        string Target(string desiredName, CreationCollisionOption option, Action<string> delete)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            var taken = File.Exists(path) || Directory.Exists(path);
            if (taken && option == CreationCollisionOption.FailIfExists)
                throw new IOException(path + " exists");
            if (taken && option == CreationCollisionOption.ReplaceExisting)
                delete(path);
            for (int n = 2; taken && option == CreationCollisionOption.GenerateUniqueName; n++)
            {
                path = System.IO.Path.Combine(Path, System.IO.Path.GetFileNameWithoutExtension(desiredName) + " (" + n + ")" + System.IO.Path.GetExtension(desiredName));
                taken = File.Exists(path) || Directory.Exists(path);
            }
            return path;
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Target(desiredName, option, p => Directory.Delete(p, true));
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new DiskFolder(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = Target(desiredName, option, File.Delete);
            new FileStream(path, FileMode.OpenOrCreate).Dispose();
            return Task.FromResult<IFile>(new DiskFile(path));
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return Task.FromResult<IFolder>(new DiskFolder(path));
        }

        public Task<IList<IFolder>> GetFoldersAsync() => Task.FromResult<IList<IFolder>>(Directory.GetDirectories(Path).Select(p => (IFolder)new DiskFolder(p)).ToList());

        public Task<IList<IFile>> GetFilesAsync() => Task.FromResult<IList<IFile>>(Directory.GetFiles(Path).Select(p => (IFile)new DiskFile(p)).ToList());

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        public Task DeleteAsync()
        {
            // Deletes any folder, even the LocalStorage root with every local file of the app;
            // PCLStorage's own folder refuses to delete its root storage folder and throws
            // IOException.
            Directory.Delete(Path, true);
            return Task.CompletedTask;
        }
    }

    class DiskFile : IFile
    {
        public DiskFile(string path)
        {
            Path = path;
        }

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess) => Task.FromResult<Stream>(fileAccess == FileAccess.Read
            ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)
            : new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite));

        public Task DeleteAsync()
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }
}
