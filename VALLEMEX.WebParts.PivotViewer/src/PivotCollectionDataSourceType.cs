using System.ComponentModel;

namespace VALLEMEX.WebParts.PivotViewer
{
    /// <summary>
    /// CXMLDataSource is the only member and has value 0, so it is also the default value of this
    /// type.
    /// </summary>
    public enum PivotCollectionDataSourceType
    {
        [Description("Excel Based Collection")]
        CXMLDataSource,
    }
}
