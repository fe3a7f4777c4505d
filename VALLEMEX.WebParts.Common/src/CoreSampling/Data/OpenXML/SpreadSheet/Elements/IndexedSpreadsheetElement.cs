/*
 * Base for spreadsheet elements carrying an integer position that only subclasses can read.
 */
namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements
{
	public abstract class IndexedSpreadsheetElement : SpreadsheetElement
	{
		#region Fields
		#endregion

		#region Properties
		protected int Index { get; private set; }
		#endregion

		#region Methods
		/// <summary>
		/// Each call replaces the stored index.
		/// </summary>
		internal void SetUp(int index)
		{
			Index = index;
		}
		#endregion
	}
}
