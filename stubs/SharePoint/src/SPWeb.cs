// Stand-in for Microsoft.SharePoint.SPWeb and SPListCollection, over a Web element of the site
// data.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPWeb : IDisposable
    {
        private readonly XElement _web;
        private readonly string _path;

        internal SPWeb(XElement web, string path)
        {
            _web = web;
            _path = path;
        }

        internal XElement Element
        {
            get
            {
                if (_web == null)
                    throw new FileNotFoundException(string.Format("There is no Web named \"{0}\".", _path));
                return _web;
            }
        }

        internal string ServerRelativeUrl
        {
            get { return _path; }
        }

        public bool Exists
        {
            get { return _web != null; }
        }

        public string Url
        {
            get { return SiteData.UrlOf((string)Element.Attribute("Url")); }
        }

        public CultureInfo Locale
        {
            get { return new CultureInfo((string)Element.Attribute("Locale")); }
        }

        public SPListCollection Lists
        {
            get { return new SPListCollection(this); }
        }

        /// <summary>
        /// The list at a server-relative URL; a leading '/' may be left out.
        /// </summary>
        public SPList GetList(string strUrl)
        {
            string path = SiteData.PathOf(strUrl);
            SPList list = Element.Elements("List").Select(l => new SPList(this, l)).FirstOrDefault(
                l => string.Equals(l.ServerRelativeUrl, path, StringComparison.OrdinalIgnoreCase));
            if (list == null)
                throw new FileNotFoundException(string.Format("The list at {0} was not found.", strUrl));
            return list;
        }

        /// <summary>
        /// Releases nothing here; SharePoint's SPWeb frees its unmanaged resources on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SPListCollection
    {
        private readonly SPWeb _web;

        internal SPListCollection(SPWeb web)
        {
            _web = web;
        }

        public SPList this[string strListName]
        {
            get
            {
                XElement list = _web.Element.Elements("List").FirstOrDefault(
                    l => string.Equals((string)l.Attribute("Title"), strListName, StringComparison.OrdinalIgnoreCase));
                if (list == null)
                    throw new ArgumentException(string.Format("List '{0}' does not exist at site with URL '{1}'.", strListName, _web.Url));
                return new SPList(_web, list);
            }
        }
    }
}
