/*
 * Font pitch options; Default comes first, so it equals default(FontPitchEnumeration).
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public enum FontPitchEnumeration
    {
        Default,
        Fixed,
        Variable
    }
}
