/*
 * Spreadsheet element written as sheetFormatPr with a defaultRowHeight attribute; Initialize sets
 * the height to 15.
 */
using System.Globalization;
using System.Xml;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements
{
    public class SheetFormatProperties : SpreadsheetElement
    {
        public double DefaultRowHeight { get; set; }

        protected internal override string NodeName
        {
            get { return "sheetFormatPr"; }
        }

        protected internal override void Initialize()
        {
            DefaultRowHeight = 15;
        }

        protected override void SaveContent(XmlWriter writer)
        {
            // Invariant culture keeps the decimal point, so 15.5 is written as "15.5" under any
            // locale.
            writer.WriteAttributeString("defaultRowHeight", DefaultRowHeight.ToString(CultureInfo.InvariantCulture));
        }
    }
}
