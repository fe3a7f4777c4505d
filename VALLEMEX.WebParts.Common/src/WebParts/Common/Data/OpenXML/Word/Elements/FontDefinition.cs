namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    /// <summary>
    /// A font of the document, by name.
    /// </summary>
    public class FontDefinition
    {
        public string Name { get; set; }
    }
}
