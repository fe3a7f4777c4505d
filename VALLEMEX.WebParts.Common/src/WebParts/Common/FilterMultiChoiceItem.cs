/*
 * Pairs a field name with its lookup values held as one string; the empty constructor leaves both
 * null.
 */
namespace VALLEMEX.WebParts.Common
{
    public class FilterMultiChoiceItem
    {
        public string FieldName { get; set; }
        public string FieldLookupValues { get; set; }

        public FilterMultiChoiceItem() {}

        public FilterMultiChoiceItem(string fieldName, string fieldLookupValues)
        {
            this.FieldName = fieldName;
            this.FieldLookupValues = fieldLookupValues;
        }

    }
}
