/*
 * Adds XmlWriter helpers that take a Namespace object and pass its Prefix and Value, so elements
 * and attributes are written prefixed and bound to that namespace URI.
 */
using System;
using System.Xml;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Constants;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions
{
	public static class XmlWriterExtension
	{
		public static void WritePrefixedStartElement(this XmlWriter writer, Namespace ns, String nodename)
		{
			writer.WriteStartElement(ns.Prefix, nodename, ns.Value);
		}

        public static void WritePrefixedAttributeString(this XmlWriter writer, Namespace ns, String attributeName, String value)
        {
            writer.WriteAttributeString(ns.Prefix, attributeName, ns.Value, value);
        }
	}
}
