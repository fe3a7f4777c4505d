/*
 * Holds a lookup field's name and type plus the id and column of the source list it draws from;
 * the empty constructor leaves every property null.
 */
namespace VALLEMEX.WebParts.Common
{
    public class FilterLookupItem
    {
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        public string SourceListId { get; set; }
        public string SourceListColumnName { get; set; }

        public FilterLookupItem() {}

        public FilterLookupItem(string fieldName, string fieldType, string sourceListId, string sourceListColumnName)
        {
            this.FieldName = fieldName;
            this.FieldType = fieldType;
            this.SourceListId = sourceListId;
            this.SourceListColumnName = sourceListColumnName;
        }
    }
}
