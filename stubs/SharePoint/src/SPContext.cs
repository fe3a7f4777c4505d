// Stand-in for Microsoft.SharePoint.SPContext: the site and web of the current HTTP request,
// found in the site data by the request path, as SharePoint finds them by the request URL.
using System.Web;

namespace Microsoft.SharePoint
{
    public class SPContext
    {
        private readonly SPSite _site;

        private SPContext(SPSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Null outside an HTTP request.
        /// </summary>
        public static SPContext Current
        {
            get
            {
                HttpContext http = HttpContext.Current;
                if (http == null)
                    return null;
                var context = http.Items[typeof(SPContext)] as SPContext;
                if (context == null)
                {
                    context = new SPContext(new SPSite(SiteData.UrlOf(http.Request.Path)));
                    http.Items[typeof(SPContext)] = context;
                }
                return context;
            }
        }

        public SPSite Site
        {
            get { return _site; }
        }

        public SPWeb Web
        {
            get { return _site.OpenWeb(); }
        }
    }
}
