/*
 * Maps indicator definition values to content strings. It can report whether a content string is a
 * color, or whether it forms a parseable absolute URL once joined with the current site's URL.
 * Every check reads the entry through the indexer, so an unknown key throws KeyNotFoundException.
 * For URLs, the relative-versus-absolute form and the two schemes pick how the site URL and the
 * content are joined. IsValidUrl then only tests whether a Uri can be built from the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    /// <summary>
    /// Provide a strongly typed dictionary for holding StatusDefinition items.
    /// </summary>
    class StatusDefinitionDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// Forwards to the base Add, so a duplicate key throws ArgumentException just as with a
        /// plain Dictionary.
        /// </summary>
        public void Add(string indicatorDefinitionValue, string indicatorContent)
        {
            base.Add(indicatorDefinitionValue, indicatorContent);
        }

        public bool IsIndicatorContentColor(string indicatorDefinitionValue)
        {
            // Tests only that ToColor can parse the content; a non-null result means the content
            // is a color.
            return this[indicatorDefinitionValue].ToColor() != null;
        }

        public bool IsIndicatorContentWellFormedUri(string currentUrl, string indicatorDefinitionValue)
        {
            if (!this[indicatorDefinitionValue].ToUpper().StartsWith("HTT"))
            {
                return IsValidUrl(currentUrl + this[indicatorDefinitionValue]);
            }
            else
            {
                Uri siteUrl;
                Uri indicatorUrl;

                //the SignalIndicator currentUrl HTTP: and the indicatorDefinitionValue HTTPS:, then the Signalindicatordefinition is to another site
                if ((currentUrl.ToUpper().StartsWith("HTTP:") && this[indicatorDefinitionValue].ToUpper().StartsWith("HTTPS:")))
                {
                    //can't do HTTPS here.
                    if (this[indicatorDefinitionValue].Split(new char[] { ':' }).Length >= 3)
                        return false;

                    // This branch covers a site on HTTP with content on HTTPS. Content with two or
                    // more colons, such as one carrying a port, has already returned false.
                    siteUrl = new Uri(currentUrl);
                    indicatorUrl = new Uri(this[indicatorDefinitionValue]);
                    //if this is the root address add the localPath of the indicatorDefinitionValue
                    if (siteUrl.AbsolutePath == "/")
                    {
                        return IsValidUrl(siteUrl.OriginalString + indicatorUrl.LocalPath);
                    }
                    else
                    {
                        string[] splitSiteUrl = siteUrl.ToString().Split(new char[] { ':' });
                        if (splitSiteUrl.Length == 3)
                        {
                            int lastIndex = siteUrl.OriginalString.LastIndexOf(':');
                            string endOfModifiedString = siteUrl.OriginalString.Substring(lastIndex);
                            int indexOfFirstSlash = endOfModifiedString.IndexOf('/');
                            string toMod = siteUrl.OriginalString.Substring(0, lastIndex + indexOfFirstSlash);
                            return IsValidUrl(toMod + indicatorUrl.LocalPath);
                        }
                        else
                        {
                            return IsValidUrl("http:" + splitSiteUrl[1]);
                        }
                    }

                }

                else if (currentUrl.ToUpper().StartsWith("HTTPS:") && this[indicatorDefinitionValue].ToUpper().StartsWith("HTTP:"))
                {
                    // This branch covers a site on HTTPS with content on HTTP; the content is
                    // rewritten to the https scheme.
                    string[] splitIndicatorDefVal = this[indicatorDefinitionValue].Split(new char[] { ':' });

                    if (splitIndicatorDefVal.Length == 3)
                    {
                        //need to rebuild
                        int pathStart = splitIndicatorDefVal[2].IndexOf("/");
                        string withoutScheme = splitIndicatorDefVal[1] + (pathStart >= 0 ? splitIndicatorDefVal[2].Substring(pathStart) : string.Empty);
                        return IsValidUrl("https:" + withoutScheme);
                    }
                    //no custom port
                    return IsValidUrl("https:" + splitIndicatorDefVal[1]);
                }

                //ok, go on and create the Uri
                else
                {
                    // Both URLs use the same scheme, or another absolute form, so the content is
                    // tested as it stands.
                    return IsValidUrl(this[indicatorDefinitionValue]);
                }
            }
        }

        /// <summary>
        /// Only a UriFormatException is caught, so relative or malformed strings give false, while
        /// other exceptions reach the caller.
        /// </summary>
        private bool IsValidUrl(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                return true;
            }
            catch (UriFormatException)
            {
                return false;
            }
        }
    }
}
