using System.Configuration;

#region VALLEMEX.WebParts.Diagnostics.Configuration


namespace VALLEMEX.WebParts.Diagnostics.Configuration
{
    /// <summary>
    /// Base implementation of <see cref="System.Configuration.ConfigurationSection">ConfigurationSection</see>.
    /// </summary>
    public class SectionBase : ConfigurationSection
    {
        /// <summary>
        /// Gets the XML namespace.
        /// </summary>
        [ConfigurationProperty("xmlns", IsRequired = false)]
        internal string Xmlns
        {
            // Declaring xmlns lets a section element carry that attribute without it being treated
            // as unknown.
            get { return (string)this["xmlns"]; }
        }

    }
}
#endregion
