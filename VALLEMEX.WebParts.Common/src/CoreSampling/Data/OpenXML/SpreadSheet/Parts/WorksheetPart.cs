using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Constants;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Parts
{
    /// <summary>
    /// A worksheet part; a sheet entry of the workbook names it by SheetID.
    /// </summary>
    public class WorksheetPart : PackagePart
    {
        public int SheetID { get; set; }

        protected internal override string ContentType
        {
            get { return SpreadsheetContentTypes.Worksheet; }
        }

        protected internal override string RelationshipType
        {
            get { return SpreadsheetRelationshipTypes.Worksheet; }
        }
    }
}
