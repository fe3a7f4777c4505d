/*
 * Holds a cell's column and row as strings, fixed at construction and neither validated nor
 * parsed.
 */
namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Definitions
{
    public class CellDefinition
    {
        public string Column { get; private set; }
        public string Row { get; private set; }

        public CellDefinition(string col, string row)
        {
            this.Column = col;
            this.Row = row;
        }
    }
}
