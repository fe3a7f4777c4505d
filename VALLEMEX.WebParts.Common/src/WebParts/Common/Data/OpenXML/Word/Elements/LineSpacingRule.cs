/*
 * Line spacing rules; AtLeast, not Auto, comes first and is therefore the default (0).
 */
namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements
{
    public enum LineSpacingRule
    {
        AtLeast,
        Auto,
        Exact
    }
}
