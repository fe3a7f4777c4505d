// Stand-in for Silverlight's isolated storage (System.IO.IsolatedStorage: IsolatedStorageFile,
// IsolatedStorageFileStream) over a folder. It is compiled into each app
// (Silverlight.targets links it, internal), because the desktop mscorlib has public types of the
// same names, whose stores need a ClickOnce identity. The folder is
// $SILVERLIGHT_ISOLATED_STORAGE (else the temp folder's SilverlightIsolatedStorage), then the
// app's assembly name and "application", or "site" (one store for all the site's apps).
using System.Collections.Generic;
using System.Linq;

namespace System.IO.IsolatedStorage
{
    internal sealed class IsolatedStorageFile : IDisposable
    {
        readonly string _root;

        IsolatedStorageFile(string scope)
        {
            string root = Environment.GetEnvironmentVariable("SILVERLIGHT_ISOLATED_STORAGE");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "SilverlightIsolatedStorage");
            // The site's store is shared by every app of the site; the application's is the app's own.
            _root = scope == "site" ? Path.Combine(root, scope) : Path.Combine(root, typeof(IsolatedStorageFile).Assembly.GetName().Name, scope);
            Directory.CreateDirectory(_root);
        }

        public static bool IsEnabled { get { return true; } }

        public static IsolatedStorageFile GetUserStoreForApplication() { return new IsolatedStorageFile("application"); }

        public static IsolatedStorageFile GetUserStoreForSite() { return new IsolatedStorageFile("site"); }

        string Full(string path) { return Path.Combine(_root, path.Replace('\\', '/')); }

        public bool FileExists(string path) { return File.Exists(Full(path)); }

        public bool DirectoryExists(string path) { return Directory.Exists(Full(path)); }

        public void CreateDirectory(string path) { Directory.CreateDirectory(Full(path)); }

        public void DeleteFile(string path) { File.Delete(Full(path)); }

        public IsolatedStorageFileStream OpenFile(string path, FileMode mode) { return new IsolatedStorageFileStream(Full(path), mode); }

        public IsolatedStorageFileStream CreateFile(string path) { return OpenFile(path, FileMode.Create); }

        /// <summary>The names (not paths) of the files that match the pattern's last part in its folder.</summary>
        public string[] GetFileNames(string searchPattern)
        {
            string folder = Path.GetDirectoryName(Full(searchPattern));
            return Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(searchPattern)).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public string[] GetDirectoryNames(string searchPattern)
        {
            string folder = Path.GetDirectoryName(Full(searchPattern));
            return Directory.Exists(folder) ? Directory.GetDirectories(folder, Path.GetFileName(searchPattern)).Select(Path.GetFileName).ToArray() : new string[0];
        }

        public void Dispose() { }
    }

    internal sealed class IsolatedStorageFileStream : FileStream
    {
        internal IsolatedStorageFileStream(string fullPath, FileMode mode) : base(fullPath, mode) { }
    }
}
