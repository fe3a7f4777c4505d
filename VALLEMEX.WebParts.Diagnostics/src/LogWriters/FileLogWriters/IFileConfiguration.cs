/*
 * Read-only source name, file name and folder path for file-based writers.
 */
namespace VALLEMEX.WebParts.Diagnostics.LogWriters.FileLogWriters
{
    public interface IFileConfiguration
    {
        string FileName { get; }
        string FolderPath { get; }
        string SourceName { get; }
    }
}
