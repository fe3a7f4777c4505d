/*
 * Defines two plain data holders for the dashboard's filters. FilterGroupItem carries one filter
 * value together with its file IDs, file count and last-modified details, and FilterLookupItem
 * describes a filter field along with the list and column its values come from. Neither type
 * computes or checks anything; each only carries values between the code that fills it and the
 * code that reads it.
 */
namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class FilterGroupItem
    {
        private string value;
        public string Value { get { return value; } set { this.value = value; } }

        /// <summary>
        /// Kept as a single string rather than a collection, so any splitting into separate IDs is
        /// left to the code that reads it.
        /// </summary>
        private string fileIDs;
        public string FileIDs { get { return fileIDs; } set { this.fileIDs = value; } }

        private System.DateTime modifiedDate;
        public System.DateTime ModifiedDate { get { return modifiedDate; } set { this.modifiedDate = value; } }

        private string modifiedUser;
        public string ModifiedUser { get { return modifiedUser; } set { this.modifiedUser = value; } }

        /// <summary>
        /// Held as a string, not a number, so callers that need to compare or add counts must parse
        /// it first.
        /// </summary>
        private string fileCount;
        public string FileCount { get { return fileCount; } set { this.fileCount = value; } }

        /// <summary>
        /// Stored on its own and never derived from Value here, so the two can disagree if a caller
        /// sets only one of them.
        /// </summary>
        private string valueNoSpaces;
        public string ValueNoSpaces { get { return valueNoSpaces; } set { this.valueNoSpaces = value; } }

        /// <summary>
        /// Leaves every string property null and ModifiedDate at DateTime.MinValue until the caller
        /// assigns them.
        /// </summary>
        public FilterGroupItem()
        { }

        public FilterGroupItem(string value, string fileIDs, System.DateTime modifiedDate, string modifiedUser, string fileCount, string valueNoSpaces)
        {
            this.Value = value;
            this.FileIDs = fileIDs;
            this.FileCount = fileCount;
            this.ModifiedDate = modifiedDate;
            this.ModifiedUser = modifiedUser;
            this.ValueNoSpaces = valueNoSpaces;
        }
    }

    public class FilterLookupItem
    {
        private string fieldName;
        public string FieldName { get { return fieldName; } set { this.fieldName = value; } }

        private string fieldType;
        public string FieldType { get { return fieldType; } set { this.fieldType = value; } }

        private string sourceListId;
        public string SourceListId { get { return sourceListId; } set { this.sourceListId = value; } }

        private string sourceListColumnName;
        public string SourceListColumnName { get { return sourceListColumnName; } set { this.sourceListColumnName = value; } }

        public FilterLookupItem()
        { }

        public FilterLookupItem(string fieldName, string fieldType, string sourceListId, string sourceListColumnName)
        {
            this.FieldName = fieldName;
            this.FieldType = fieldType;
            this.SourceListId = sourceListId;
            this.SourceListColumnName = sourceListColumnName;
        }
    }
}
