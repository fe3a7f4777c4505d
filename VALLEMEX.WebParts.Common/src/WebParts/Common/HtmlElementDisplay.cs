/*
 * Display modes for HTML elements; Block comes first and is therefore the default value.
 */
namespace VALLEMEX.WebParts.Common
{
    public enum HtmlElementDisplay
    {
        Block,
        Inline
    }   
}
