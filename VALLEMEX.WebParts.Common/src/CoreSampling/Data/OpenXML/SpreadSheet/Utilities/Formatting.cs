using System;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Utilities{
    /// <summary>
    /// This class formats spreadsheet cell references
    /// </summary>
    public static class Formatting{
        #region Utility Method: ColRowFormat()
        /// <summary>
        /// Shortcut method to format a cell's name
        /// </summary>
        /// <param name="col">column number</param>
        /// <param name="row">row number</param>
        /// <returns>DDD{d+}; no semi-colon.</returns>
        public static string ColRowFormat(int col, int row){
            // col is 1-based (1 is "A", 26 is "Z"). row is 0-based and printed plus one, so (3, 0)
            // gives "C1".
            if(col <= 26){
                return String.Format("{0}{1}", (char) (col + 0x40), (row+1));
            }
            // Beyond 26 two letters are built: 27 gives tens 1 and ones 0, "AA"; 53 gives "BA".
            int tens = (col - 1) / 26;
            int ones = (col - 1) % 26;
            return String.Format("{0}{1}{2}", (char) (tens + 0x40), (char) (ones + 0x41), (row+1));
        }
        #endregion
    }
}
