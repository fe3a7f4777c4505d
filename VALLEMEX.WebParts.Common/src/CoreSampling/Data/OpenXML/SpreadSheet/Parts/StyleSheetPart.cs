/*
 * Package part that writes a list of styles as a SpreadsheetML styleSheet element and declares its
 * content and relationship types. Initialize creates the list that SaveContent walks, so
 * Initialize must run before saving.
 */
namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Parts
{
	#region Using Directives
	using System.Collections.Generic;
	using System.Reactive.Linq;
	using System.Xml;

	using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
	using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Namespaces;
	using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements;
	#endregion

	public class StyleSheetPart : PackagePart
	{
		#region Fields
		#endregion

		#region Properties
		List<Style> Styles { get; set; }
		#endregion

		#region Methods
		protected internal override void Initialize()
		{
			Styles = new List<Style>();
		}

		protected override void SaveContent(XmlWriter writer)
		{
			writer.WriteStartElement("styleSheet", SpreadsheetNamespaces.Main.Value);
			// It is called after the start tag and before any child, so any attributes it writes
			// land on the styleSheet root.
			WriteRequiredNamespaces(writer);
			// Styles are written in list order; an empty list yields an empty styleSheet element.
			foreach (var style in Styles)
				style.Save(writer);
			writer.WriteEndElement();
		}
		#endregion

		#region Overrides
		protected internal override string ContentType
		{
			get 
			{
				return "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml";
			}
		}

		protected internal override string RelationshipType
		{
			get 
			{
				return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";
			}
		}
		#endregion
	}
}
