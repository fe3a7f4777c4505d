/*
 * Fixed SpreadsheetML identifiers for building an Open XML package. One class holds the content
 * type string for each spreadsheet part kind, and the other holds the relationship type URI that
 * links to that part. Workbook, Worksheet, SharedStrings, Table and Styles appear in both classes,
 * so each name pairs a part's content type with the relationship type that points at it.
 */
namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Constants
{
    public static class SpreadsheetContentTypes
    {
        public const string Workbook =
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";
        public const string Worksheet = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
        public const string SharedStrings =
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml";
        public const string Table =
            "application/vnd.openxmlformats-officedocument.spreadsheetml.table+xml";
        public const string Styles =
            "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml";
    }

    public static class SpreadsheetRelationshipTypes
    {
        /// <summary>
        /// Workbook uses the generic officeDocument relationship type rather than a
        /// spreadsheet-specific one, because it names the package's main part.
        /// </summary>
        public const string Workbook =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        public const string Worksheet =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet";
        public const string SharedStrings =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings";
        public const string Styles =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
        public const string Table =
            "http://schemas.openxmlformats.org/officeDocument/2006/relationships/table";
    }
}
