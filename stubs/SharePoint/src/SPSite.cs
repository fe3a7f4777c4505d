// Stand-in for Microsoft.SharePoint.SPSite (a site collection) and SPFeatureCollection (the
// features activated on it), over a Site element of the site data.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SharePoint.Administration;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        private readonly XElement _site;
        private readonly string _path;

        /// <summary>
        /// Opens the site collection that holds the URL; OpenWeb() then opens the web at the URL.
        /// </summary>
        public SPSite(string requestUrl)
        {
            _path = SiteData.PathOf(requestUrl);
            _site = SiteData.Deepest("Site", _path);
            if (_site == null)
                throw new FileNotFoundException(string.Format("The Web application at {0} could not be found.", requestUrl));
        }

        internal SPSite(XElement site)
        {
            _site = site;
            _path = (string)site.Attribute("Url");
        }

        public string Url
        {
            get { return SiteData.UrlOf((string)_site.Attribute("Url")); }
        }

        public SPFeatureCollection Features
        {
            get { return new SPFeatureCollection(_site); }
        }

        public SPWebApplication WebApplication
        {
            get { return new SPWebApplication(_site.Parent); }
        }

        /// <summary>
        /// The deepest web of this site collection that holds the URL the site was opened with.
        /// </summary>
        public SPWeb OpenWeb()
        {
            XElement web = _site.Elements("Web")
                .Where(w => SiteData.Under(_path, (string)w.Attribute("Url")))
                .OrderByDescending(w => ((string)w.Attribute("Url")).Length)
                .FirstOrDefault();
            return new SPWeb(web, web == null ? _path : (string)web.Attribute("Url"));
        }

        /// <summary>
        /// Opens the web at a server-relative ("/a") or site-relative ("a") URL. A URL with no web
        /// gives an SPWeb whose Exists is false; a string that is no URL at all throws.
        /// </summary>
        public SPWeb OpenWeb(string strUrl)
        {
            Uri uri;
            if (!Uri.TryCreate(strUrl, UriKind.RelativeOrAbsolute, out uri))
                throw new ArgumentException("The URL " + strUrl + " is not valid.", "strUrl");
            string siteUrl = (string)_site.Attribute("Url");
            string path = strUrl.StartsWith("/") ? SiteData.PathOf(strUrl) : SiteData.PathOf(siteUrl.TrimEnd('/') + "/" + strUrl);
            XElement web = _site.Elements("Web").FirstOrDefault(
                w => string.Equals((string)w.Attribute("Url"), path, StringComparison.OrdinalIgnoreCase));
            return new SPWeb(web, path);
        }

        public void Dispose()
        {
        }
    }

    public class SPFeatureCollection
    {
        private readonly XElement _owner;

        internal SPFeatureCollection(XElement owner)
        {
            _owner = owner;
        }

        private XElement Find(Guid featureId)
        {
            return _owner.Elements("Feature").FirstOrDefault(f => new Guid((string)f.Attribute("Id")) == featureId);
        }

        public void Add(Guid featureId, bool force)
        {
            if (Find(featureId) != null && !force)
                throw new InvalidOperationException(string.Format("Feature '{0}' is already activated at scope '{1}'.", featureId, _owner.Attribute("Url")));
            if (Find(featureId) == null)
                _owner.AddFirst(new XElement("Feature", new XAttribute("Id", featureId)));
        }

        public void Remove(Guid featureId, bool force)
        {
            XElement feature = Find(featureId);
            if (feature == null)
                throw new InvalidOperationException(string.Format("Feature '{0}' is not activated at this scope.", featureId));
            feature.Remove();
        }
    }
}
