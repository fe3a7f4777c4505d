using System;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// One document of the library as the dashboard groups it: its place on the grid (column and
    /// row header values) and what the popup lists (file, modified date and user, version, size).
    /// </summary>
    public class DashBoardDoc
    {
        public string ID { get; set; }
        public string FileRef { get; set; }
        public string FileName { get; set; }
        public string ColumnHeaderValue { get; set; }
        public string RowHeaderValue { get; set; }
        public string ParentFolder { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string ModifiedUser { get; set; }
        public double Version { get; set; }
        public double FileSizeDisplay { get; set; }
        public string Created { get; set; }

        public DashBoardDoc()
        { }

        /// <summary>
        /// Version and size are given as text; text that is not a number gives 0.
        /// </summary>
        public DashBoardDoc(string id, string columnHeaderValue, string fileRef, string fileName, string rowHeaderValue, string parentFolder,
            DateTime modifiedDate, string modifiedUser, string version, string fileSizeDisplay, string created)
        {
            double number;
            ID = id;
            ColumnHeaderValue = columnHeaderValue;
            FileRef = fileRef;
            FileName = fileName;
            RowHeaderValue = rowHeaderValue;
            ParentFolder = parentFolder;
            ModifiedDate = modifiedDate;
            ModifiedUser = modifiedUser;
            Version = double.TryParse(version, out number) ? number : 0;
            FileSizeDisplay = double.TryParse(fileSizeDisplay, out number) ? number : 0;
            Created = created;
        }
    }

    /// <summary>A link the page offers beside the grid.</summary>
    public class SharePointLinks
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
