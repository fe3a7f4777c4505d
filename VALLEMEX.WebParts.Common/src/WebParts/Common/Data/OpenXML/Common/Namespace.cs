using System;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common
{
    /// <summary>
    /// An XML namespace with the prefix its elements are written under.
    /// </summary>
    public class Namespace
    {
        public Namespace(String prefix, String value)
        {
            Prefix = prefix;
            Value = value;
        }

        public String Prefix { get; private set; }
        public String Value { get; private set; }
    }
}
