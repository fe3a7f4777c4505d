using System.Configuration;

namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
    /// <summary>
    /// Base implementation of <see cref="System.Configuration.ConfigurationSectionGroup">ConfigurationSectionGroup</see>.
    /// </summary>
    public class SectionGroupBase : ConfigurationSectionGroup
    {
        /// <summary>
        /// Gets the XML namespace.
        /// </summary>
        [ConfigurationProperty("xmlns", IsRequired = false)]
        internal string Xmlns
        {
            get { return this._xmlns; }
        }
        private string _xmlns = null;        
    }
}
