namespace VALLEMEX.WebParts
{
    /// <summary>
    /// How a SilverlightWebPart renders itself.
    /// </summary>
    public enum WebPartRenderMode
    {
        /// <summary>
        /// Silverlight when the user agent supports it, otherwise HTML.
        /// </summary>
        Automatic = 0,
        HTML,
        Silverlight
    }
}
