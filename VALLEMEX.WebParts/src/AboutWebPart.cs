/*
 * Reports product details instead of hosting a Silverlight application. Its only validation
 * override always throws, with an HTML block holding the assembly version and the minimum
 * Silverlight runtime as the exception message, and it supplies no XAP file name.
 */
namespace VALLEMEX.WebParts
{
    using System.Web.UI;
    using System.Web;
    using VALLEMEX.WebParts.Reflection;

    public class AboutWebPart : SilverlightWebPart
    {
        protected override bool PropertiesInitialized
        {
            get
            {
                // The getter never returns. Anything already in the shared builder comes first,
                // then this heading and the two version lines, all thrown together as one
                // exception.
                this.PropertiesInitializedExceptionBuilder.Append("<img src='/_layouts/images/VALLEMEX/VALLEMEXSoftR.png' style='border:0px' alt='VALLEMEX Global, Inc.' align='absmiddle'/> <strong>About VALLEMEX Global, Inc. Silverlight WebParts for SharePoint</strong><br>");
                this.PropertiesInitializedExceptionBuilder.AppendFormat("<br>VALLEMEX.WebParts Assembly Version: <strong>{0}</strong>", HttpUtility.UrlDecode(this.WebPartsAssemblyVersion));
                this.PropertiesInitializedExceptionBuilder.AppendFormat("<br>Minimum Required Silverlight Runtime Version: <strong>{0}</strong>", this.MinimumSilverlightRuntimeVersion);
                throw new System.Exception(this.PropertiesInitializedExceptionBuilder.ToString());
            }
        }

        protected override string XapFilename
        {
            get
            {
                return string.Empty;
            }
        }

        protected override string WebPartName
        {
            get
            {
                return "About";
            }
        }
    }
}
