/*
 * Contract that returns a stream for a part path, with Close alongside IDisposable's Dispose.
 */
using System;
using System.IO;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Common.Storage
{
    public interface IOpenXMLStreamProvider : IDisposable
    {
        Stream GetStream(String path);
        void Close();
    }
}
