/*
 * Lets callers outside the assembly read a font definition's name without exposing the definition
 * itself.
 */
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Utilities
{
	public class FontReference
	{
		internal FontReference(FontDefinition font)
		{
			this.Font = font;
		}

		internal FontDefinition Font { get; private set; }

		public string FontName
		{
			get { return Font.Name; }
		}

	}
}
