/*
 * Holds the shared SpreadsheetML main namespace, pairing the prefix "xl" with its schema URI, for
 * code that writes spreadsheet XML.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Common;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Namespaces
{
	public static class SpreadsheetNamespaces
	{
		#region Fields
		public static Namespace Main = new Namespace("xl", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
		#endregion

		#region Properties
		#endregion

		#region Methods
		#endregion
	}
}
