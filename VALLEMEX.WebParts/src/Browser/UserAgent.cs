namespace VALLEMEX.WebParts.Browser
{
    /// <summary>
    /// Contains browser version and OS information
    /// </summary>
    public class UserAgent
    {
        /// <summary>
        /// OS
        /// </summary>
        public string OS { get; set; }

        /// <summary>
        /// Browser
        /// </summary>
        public string Browser { get; set; }

        /// <summary>
        /// Initialize a new instance of <see cref="UserAgent"/>
        /// </summary>
        public UserAgent()
        {
            // Both start as "Unsupported", so callers get a non-null string when nothing else sets
            // them.
            this.OS = "Unsupported";
            this.Browser = "Unsupported";
        }
    }
}
