/*
 * Writes one XML part: the provider's stream for the filename is wrapped in an XmlWriter, and the
 * callback fills it before the writer and then the stream are disposed.
 */
using System;
using System.Xml;

using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Storage;
using System.IO;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Extensions
{
	public static class IStreamProviderExtension
	{
		public static void CreateXMLPartFile(this IOpenXMLStreamProvider streamProvider, String filename, Action<XmlWriter> callback)
		{
			using (Stream stream = streamProvider.GetStream(filename))
			{
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    // Passing true marks the declaration standalone="yes".
                    writer.WriteStartDocument(true);
                    callback(writer);
                }
			}
		}
	}
}
