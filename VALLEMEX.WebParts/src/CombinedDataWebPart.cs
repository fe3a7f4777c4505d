/*
 * Abstract web part base that adds settings for an optional second data source to DataWebPart: a
 * site URL relative to the root site, a list title, a view name and an ID column, each stored at
 * shared personalization scope and editable in the tool pane. Two read-only properties turn these
 * settings into values at request time. AbsoluteWebUrl2 opens the web at WebUrl2 under the current
 * site collection and returns its full URL. ListViewId2 looks up the list and view in that web and
 * returns the view's GUID as text. Both return an empty string when WebUrl2 is empty or any step
 * throws, so a misconfigured second source gives empty values instead of an error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using System.ComponentModel;

namespace VALLEMEX.WebParts
{
    public abstract class CombinedDataWebPart : DataWebPart
    {
        private string _webUrl2;
        private string _list2;
        private string _listView2;
        private string _idField2;

        [WebBrowsable(true), WebDisplayName("2nd Relative URL of Website"),
        WebDescription("Relative URL of the site from the root site"), Category("List - Optional"),
        Personalizable(PersonalizationScope.Shared)]
        public string WebUrl2
        {
            get
            {
                return _webUrl2;
            }
            set
            {
                _webUrl2 = value;
            }
        }

        /// <summary>
        /// Opens the web through SPContext.Current, and the using block disposes the SPWeb before
        /// the URL string leaves. The bare catch turns any exception, including a missing context
        /// or an unopenable web, into an empty string.
        /// </summary>
        [InitializationParameterName("webUrl2")]
        public string AbsoluteWebUrl2
        {
            get
            {
                if (string.IsNullOrEmpty(WebUrl2))
                    return string.Empty;
                else
                {
                    try
                    {
                        using (SPWeb web = SPContext.Current.Site.OpenWeb(WebUrl2))
                            return web.Url;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }

            }
        }


        [WebBrowsable(true), WebDisplayName("2nd List Title"),
        Personalizable(PersonalizationScope.Shared), Category("List - Optional")]
        [InitializationParameterName("list2")]
        public string List2
        {
            get
            {
                return _list2;
            }
            set
            {
                _list2 = value;
            }
        }

        [Category("List - Optional"), WebDisplayName("2nd List View"), 
        WebBrowsable(true), Personalizable(PersonalizationScope.Shared)]
        public string ListView2
        {
            get
            {
                return _listView2;
            }
            set
            {
                _listView2 = value;
            }
        }

        /// <summary>
        /// Only WebUrl2 is checked up front. A null or unknown List2 or ListView2 makes the
        /// collection indexer throw, and the catch returns an empty string. For example, WebUrl2
        /// "sub", List2 "Tasks" and ListView2 "All Tasks" yield that view's GUID in default string
        /// form.
        /// </summary>
        [InitializationParameterName("listView2")]
        public string ListViewId2
        {
            get
            {
                if (string.IsNullOrEmpty(WebUrl2))
                    return string.Empty;
                else
                {
                    try
                    {
                        using (SPWeb web = SPContext.Current.Site.OpenWeb(WebUrl2))
                        {
                            SPList list = web.Lists[List2];
                            return list.Views[ListView2].ID.ToString();
                        }
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// The attribute names WebUrl2 and List2 next to the list-field marker, pairing this column
        /// with the second source's site and list instead of the primary ones.
        /// </summary>
        [Category("List - Optional"),
        WebBrowsable(true), WebDisplayName("2nd ID Column"),
        WebDescription("Column name that uniquely identifies each list item"),
        Personalizable(PersonalizationScope.Shared),
        InitializationParameterName("idField2", InitializationParameterData.SharepointListField, "WebUrl2", "List2")]
        public string IdField2
        {
            get
            {
                return _idField2;
            }
            set
            {
                _idField2 = value;
            }
        }
    }
}
