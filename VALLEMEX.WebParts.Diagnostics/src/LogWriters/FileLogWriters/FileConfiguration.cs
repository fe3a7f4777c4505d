/*
 * Immutable value holding a source name, file name and folder path for file writers. The fields
 * are set only by the constructor, so a default instance returns null for all three.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters
{
    public struct FileConfiguration : IFileConfiguration
    {
        private string _sourceName;
        private string _fileName;
        private string _folderPath;

        public string SourceName { get { return _sourceName; } }
        public string FileName { get { return _fileName; } }
        public string FolderPath { get { return _folderPath; } }

        public FileConfiguration(string sourceName, string fileName, string folderPath)
        {
            _sourceName = sourceName;
            _fileName = fileName;
            _folderPath = folderPath;
        }
    }
}
