using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls.WebParts;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Data web part used for integration with Microsoft Pivot
    /// </summary>
    public class PivotViewerWebPart : SilverlightWebPart
    {

        /// <summary>
        /// Gets or sets the web part's border color.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Border Color")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("borderColor")]
		[System.ComponentModel.Category("Pivot Viewer - Optional")]
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// Gets or sets the web part's border thickness.
        /// </summary>
        [WebBrowsable(true)]
        [WebDisplayName("Border Thickness")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("borderThickness")]
		[System.ComponentModel.Category("Pivot Viewer - Optional")]
        public string WebPartBorderThickness { get; set; }

        /// <summary>
        /// Gets or sets the type of the collection data source.
        /// </summary>
        /// <value>The type of the collection data source.</value>
        [WebBrowsable(true)]
        [WebDisplayName("Datasource Mode")]
        [WebDescription("Where is the Pivot Viewer data sourced from?")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("pivotCollectionDataSourceType")]
        [System.ComponentModel.Category("Pivot Viewer - Required")]
        public VALLEMEX.WebParts.PivotViewer.PivotCollectionDataSourceType CollectionDataSource { get; set; }

        /// <summary>
        /// Gets or sets the pivot collection URL.
        /// </summary>
        /// <value>The pivot collection URL.</value>
        [WebBrowsable(true)]
        [WebDisplayName("CXML Collection Url")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("pivotCollectionUrl")]
        [System.ComponentModel.Category("Pivot Viewer - Required")]
        public string PivotCollectionUrl { get; set; }

        /// <summary>
        /// Gets whether all required properties have been initialized.
        /// </summary>
        /// <returns>
        /// true if all required properties have been initialized; otherwise, false.
        /// </returns>
        protected override bool PropertiesInitialized
        {
            // Never returns false. The URL check appends to the shared builder, and any text in it
            // becomes one exception; otherwise the result is true.
            get
            {
                IsPivotCollectionUrlValid(PropertiesInitializedExceptionBuilder);

                // Text already in the builder also triggers the throw, not only the URL message.
                // Entries here are joined with no separator.
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());



                return true;
            }
        }

        /// <summary>
        /// Gets the name of the XAP file.
        /// </summary>
        /// <returns>The name of the XAP file</returns>
        protected override string XapFilename
        {
            get { return "VALLEMEX.WebParts.PivotViewer.xap"; }
        }

        /// <summary>
        /// Gets the Silverlight web part name.
        /// </summary>
        /// <returns>The Silverlight web part name</returns>
        protected override string WebPartName
        {
            get { return "PivotViewer"; }
        }

        /// <summary>
        /// Checks whether pivot collection URL is valid
        /// </summary>
        /// <param name="exceptionBuilder"><see cref="StringBuilder"/> in which
        /// any exceptions have to be added</param>
        private void IsPivotCollectionUrlValid(StringBuilder exceptionBuilder)
        {
            //Check if PivotViewer is sourced from a CXML file.
            if (CollectionDataSource != VALLEMEX.WebParts.PivotViewer.PivotCollectionDataSourceType.CXMLDataSource)
                return;

            // Only reached in CXML mode; the other data source modes need no URL.
            if (string.IsNullOrEmpty(PivotCollectionUrl))
            {
                exceptionBuilder.Append(
                    "Please provide a URL or path to a CXML PivotViwer Collection.");
            }
            else
            {
                // RelativeOrAbsolute accepts both "/lists/a.cxml" and a full http URL. It rejects
                // text that is not properly escaped, such as a path containing a raw space.
                if (!Uri.IsWellFormedUriString(PivotCollectionUrl, UriKind.RelativeOrAbsolute))
                {
                    exceptionBuilder.Append(
                        "The URL or path to the CXML PivotViwer Collection does not appear to be well-formed.");
                }
            }
        }
    }
}
