/*
 * Font family classes; Auto comes first, so it is the default value (0).
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public enum FontFamilyEnumeration
    {
        Auto,
        Decorative,
        Modern,
        Roman,
        Script,
        Swiss
    }
}
