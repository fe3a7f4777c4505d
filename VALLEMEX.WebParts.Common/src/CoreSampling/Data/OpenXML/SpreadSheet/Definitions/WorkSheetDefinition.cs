/*
 * Describes one sheet entry of a spreadsheet workbook and writes it as a sheet element. The name
 * comes from Name, the sheetId from the attached worksheet part, and the relationship id from
 * Relationship.
 */
using System.Xml;
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Parts;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Definitions
{
    public class WorkSheetDefinition
    {
        public WorksheetPart Sheet { get; internal set; }
        internal Relationship Relationship { get; set; }

        public string Name { get; set; }
        public int ID { get; private set; }

        public void Save(XmlWriter writer)
        {
            writer.WriteStartElement("sheet");
            writer.WriteAttributeString("name", Name);
            // sheetId is read from the worksheet part, so Sheet must be set before Save is called.
            writer.WriteAttributeString("sheetId", Sheet.SheetID.ToString());
            writer.WriteAttributeString(VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants.Namespaces.Relationships.Prefix, "id", VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants.Namespaces.Relationships.Value, Relationship.ID);
            writer.WriteEndElement();
        }
    }
}
