// Stand-in for SharePoint's content and configuration databases: the site data file
// (SiteData/demo-site.xml beside this assembly, or the file named by VALLEMEX_SITE_DATA), loaded
// once per process. Changes made through the stand-in object model stay in memory.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    internal static class SiteData
    {
        private static XElement _farm;
        private static readonly object _sync = new object();

        internal static XElement Farm
        {
            get
            {
                lock (_sync)
                {
                    if (_farm == null)
                    {
                        string path = Environment.GetEnvironmentVariable("VALLEMEX_SITE_DATA");
                        if (string.IsNullOrEmpty(path))
                            path = Path.Combine(Path.GetDirectoryName(typeof(SiteData).Assembly.Location), "SiteData", "demo-site.xml");
                        _farm = XDocument.Load(path).Root;
                    }
                    return _farm;
                }
            }
        }

        /// <summary>
        /// Scheme, host and port of every web: VALLEMEX_SITE_URL, else the farm's Url attribute.
        /// </summary>
        internal static string HostUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("VALLEMEX_SITE_URL");
                return (string.IsNullOrEmpty(url) ? (string)Farm.Attribute("Url") : url).TrimEnd('/');
            }
        }

        /// <summary>
        /// Server-relative path of a URL: "http://host/a/b/" and "a/b" both give "/a/b".
        /// </summary>
        internal static string PathOf(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.Scheme.StartsWith("http"))
                url = Uri.UnescapeDataString(uri.AbsolutePath);
            return "/" + url.Trim('/');
        }

        internal static string UrlOf(string path)
        {
            return HostUrl + (path == "/" ? string.Empty : path);
        }

        internal static bool Under(string path, string parent)
        {
            return string.Equals(path, parent, StringComparison.OrdinalIgnoreCase)
                || parent == "/"
                || path.StartsWith(parent + "/", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The deepest element of the given kind (Site or Web) whose Url holds the path.
        /// </summary>
        internal static XElement Deepest(string name, string path)
        {
            return Farm.Descendants(name)
                .Where(e => Under(path, (string)e.Attribute("Url")))
                .OrderByDescending(e => ((string)e.Attribute("Url")).Length)
                .FirstOrDefault();
        }
    }
}
