/*
 * Immutable text-file variant of the same three settings, exposed through IFileConfiguration. It
 * is set only by the constructor, so a default instance returns null for each property.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters.TextFile
{
    public struct TextFileConfiguration : IFileConfiguration
    {
        private string _sourceName;
        private string _fileName;
        private string _folderPath;

        public string SourceName { get { return _sourceName; } }
        public string FileName { get { return _fileName; } }
        public string FolderPath { get { return _folderPath; } }

        public TextFileConfiguration(string sourceName, string fileName, string folderPath)
        {
            _sourceName = sourceName;
            _fileName = fileName;
            _folderPath = folderPath;
        }
    }
}
