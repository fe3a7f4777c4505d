/*
 * Base for web parts that read a SharePoint list. It holds the shared list settings as
 * personalizable properties that the editor can browse, and checks them before use.
 * PropertiesInitialized runs four checks in order against the current site collection. Each check
 * appends an HTML fragment to the shared PropertiesInitializedExceptionBuilder, and the getter
 * returns false, with a heading prepended, when any fragment was added. The checks that query
 * SharePoint return early when WebUrl is blank, because that case is already reported. OnPreRender
 * registers page-level JavaScript helpers that forward calls to each object element on the page.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint;
using System.Collections.Generic;
using System.Linq;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Abstract, so only subclasses are placed on pages. A subclass opts into the
    /// selectedItemChanged script by overriding RequiresSelectedItemChangedEvent.
    /// </summary>
    public abstract class DataWebPart : SilverlightWebPart
    {
        /// <summary>
        /// Backs ListView so a new part starts on the view titled All Items. The setter stores any
        /// value, blank included, and TryListAndViewValid then reports a blank one.
        /// </summary>
        string _listView = "All Items";

        /// <summary>
        /// Every lookup opens this value with SPContext.Current.Site.OpenWeb, so it is resolved
        /// against the current site collection.
        /// </summary>
        [Category("List - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("Relative URL of Website")]
        [WebDescription("Relative URL of the site from the root site")]
        public string WebUrl { get; set; }

        /// <summary>
        /// Opens the web at WebUrl and returns its full URL, read before the using block disposes
        /// the SPWeb. A blank WebUrl gives an empty string without touching SharePoint.
        /// </summary>
        [InitializationParameterName("webUrl")]
        protected string AbsoluteWebUrl 
        { 
            get 
            {
                if (string.IsNullOrEmpty(WebUrl)) return string.Empty;

                using (SPWeb rootWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                {
                    return rootWeb.Url;
                }
            }
        }

        /// <summary>
        /// Matched by title through the SPListCollection string indexer, so renaming the list
        /// breaks the lookup even though its URL is unchanged.
        /// </summary>
        [InitializationParameterName("list")]
        [WebDisplayName("List Title")]
        [WebBrowsable(true)]
        [Category("List - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        public string List { get; set; }

        [WebBrowsable(true)]
        [Category("List - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("List View")]
        public string ListView
        {
            get
            {
                return _listView;
            }

            set 
            {   
                _listView = value;
            }
        }

        /// <summary>
        /// Looks up the list by title and its view by name in the web at WebUrl, and returns the
        /// view's GUID as a string rather than the display name held in ListView. Returns an empty
        /// string when WebUrl is blank, and opens and disposes a fresh SPWeb on each read.
        /// </summary>
        [InitializationParameterName("listView")]
        protected string ListViewId
        {
            get 
            {
                if (string.IsNullOrEmpty(WebUrl)) return string.Empty;

                using (SPWeb rootWeb = SPContext.Current.Site.OpenWeb(WebUrl))
                {
                    return rootWeb.Lists[List].Views[ListView].ID.ToString();
                }
            }
        }

        [Category("List - Required")]
        [Personalizable(PersonalizationScope.Shared)]
        [WebBrowsable(true)]
        [WebDisplayName("ID Column")]
        [InitializationParameterName("idField", InitializationParameterData.SharepointListField, "WebUrl", "List")]
        [WebDescription("Column name that uniquely identifies each list item")]
        public string IdField { get; set; }

        [WebBrowsable(true)]
        [Category("List - Optional")]
        [InitializationParameterName("ignoreFilter")]
        [WebDisplayName("Ignore Filter")]
        [Personalizable(PersonalizationScope.Shared)]
        public bool IgnoreFilter { get; set; }

        [WebBrowsable(true)]
        [WebDisplayName("Webpart Messaging Masters")]
        [Category("List - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("messagingMasters")]
        public string MessagingMasters { get; set; }

       
        /// <summary>
        /// Order only affects the messages: the web check runs first, and the list, view and ID
        /// checks skip their lookups on a blank WebUrl, so a missing site is reported once. The
        /// heading is inserted at index 0 so it precedes every fragment. For example, with WebUrl,
        /// List and IdField all blank, the text is the heading followed by the URL, list and ID
        /// messages.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                TryWebUrlValid(PropertiesInitializedExceptionBuilder);
                TryListAndViewValid(PropertiesInitializedExceptionBuilder);
                TryIdFieldValid(PropertiesInitializedExceptionBuilder);
                TryMessagingMastersValid(PropertiesInitializedExceptionBuilder);

                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    PropertiesInitializedExceptionBuilder.Insert(0, "Some items have not been configured correctly. Please check the following message(s):");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Stays false here; a subclass returns true to have OnPreRender also register the
        /// selectedItemChanged script.
        /// </summary>
        protected virtual bool RequiresSelectedItemChangedEvent
        {
            get
            {
                return false;
            }
        }

        

        /// <summary>
        /// Reports WebUrl when it is blank, names a web that does not exist, or cannot be opened.
        /// The return inside the using block still disposes the SPWeb.
        /// </summary>
        private void TryWebUrlValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(WebUrl))
            {
                exceptionBuilder.Append("<br><strong>Relative URL of Website is empty</strong>");
            }
            else
            {
                try
                {
                    using (SPWeb s = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        if (!s.Exists)
                        {
                            exceptionBuilder.Append("<br><strong>The Relative URL of Website "+WebUrl+" is incorrect.</strong>");
                            return;
                        }
                    }
                }
                catch
                {
                    // A WebUrl that is no URL throws on opening, and is reported as incorrect too.
                    exceptionBuilder.Append("<br><strong>The Relative URL of Website "+WebUrl+" is incorrect.</strong>");
                }
            }
        }

        /// <summary>
        /// Reports at most one problem with the list and, only once the list was found, at most one
        /// with the view. A blank List skips every lookup, and each lookup opens and disposes its
        /// own SPWeb.
        /// </summary>
        private void TryListAndViewValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(List))
            {
                exceptionBuilder.Append("<br><strong>List Name is empty.</strong>");
            }
            else
            {
                if (string.IsNullOrEmpty(WebUrl))
                {
                    return;
                }

                try
                {
                    using (SPWeb s = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        // The title indexer throws when no list matches, so the lookup itself is
                        // the test, as is opening a WebUrl that is no URL. Returning skips the
                        // view check, which would fail for the same reason.
                        SPList spList = s.Lists[List];
                    }
                }
                catch (Exception)
                {
                    exceptionBuilder.Append(string.Format("<br><strong>List {0} was Not Found.</strong>", List));
                    return;
                }

                // Reached only after the list lookup succeeded, so a failure below can only come
                // from the view name.
                if (string.IsNullOrEmpty(ListView))
                {
                    exceptionBuilder.Append("<br><strong>List View is empty.</strong>");
                }
                else
                {
                    using (SPWeb s = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        try
                        {
                            // The view-name indexer throws when no view matches, so this lookup is
                            // itself the test, just like the list lookup above.
                            SPView spView = s.Lists[List].Views[ListView];
                        }
                        catch (Exception)
                        {
                            exceptionBuilder.Append(string.Format("<br><strong>List View {0} was Not Found.</strong>", ListView));
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks that a column named IdField exists on the list. GetField throws when it does not,
        /// and any failure along the way, such as a blank or unknown List, is reported as the field
        /// not being found on that list.
        /// </summary>
        private void TryIdFieldValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(IdField))
            {
                exceptionBuilder.Append("<br><strong>Id Column is empty.</strong>");
            }
            else
            {
                if (string.IsNullOrEmpty(WebUrl))
                {
                    return;
                }

                try
                {
                    using (SPWeb s = SPContext.Current.Site.OpenWeb(WebUrl))
                    {
                        SPField idField = s.Lists[List].Fields.GetField(IdField);
                    }
                }
                catch (Exception)
                {
                    exceptionBuilder.Append(string.Format("<br><strong>Unable to find the field {0} on the list {1}</strong>", IdField, List));
                }
            }
        }

        /// <summary>
        /// The page's web parts, or null when the page has no WebPartManager. WebPartManager is read
        /// here only: Mono's System.Web has none, so a method that does not call this runs there.
        /// </summary>
        protected System.Collections.ICollection PageWebParts
        {
            get { return this.WebPartManager == null ? null : this.WebPartManager.WebParts; }
        }

        /// <summary>
        /// MessagingMasters is a semicolon-separated list of part titles. After trimming, each must
        /// match, ignoring case, the trimmed display title of a part on the page whose chrome is
        /// Normal, so minimized parts count as absent. For example, " Chart; Grid;;Map" drops the
        /// empty entry and trims to Chart, Grid and Map; with parts titled "chart " and "Map" on
        /// the page, only Grid is reported. Except yields distinct names, so a name listed twice is
        /// reported once.
        /// </summary>
        private void TryMessagingMastersValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            if (!string.IsNullOrEmpty(MessagingMasters))
            {
                System.Collections.ICollection webparts = this.PageWebParts;
                List<string> titles = new List<string>(webparts.Count);
                foreach (WebPart part in webparts)
                {
                    if (part.ChromeState == PartChromeState.Normal)
                        titles.Add(part.DisplayTitle.Trim());
                }

                string[] validNames = MessagingMasters.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                string[] refinedNames = validNames.Select(p => p.Trim()).ToArray();

                IEnumerable<string> mastersNotOnThePage = refinedNames.Except(titles, StringComparer.InvariantCultureIgnoreCase);
                if (mastersNotOnThePage.Count() > 0)
                {
                    foreach (var name in mastersNotOnThePage)
                    {
                        PropertiesInitializedExceptionBuilder.Append(string.Format("<br><strong>The defined messaging webpart master {0} was not found on the page.</strong>", name));
                    }
                }
            }
        }

        /// <summary>
        /// requestMasterState(name) calls OnRequestMasterState on the LayoutRoot of each object
        /// element's content and skips any object that throws. Keying both scripts on
        /// typeof(DataWebPart) with fixed names makes ASP.NET emit each one once per page, however
        /// many parts register it. The true argument wraps the script in script tags, and
        /// base.OnPreRender runs after registration.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            var script = "function requestMasterState(name) { var applications = document.getElementsByTagName('object'); for (var i = 0; i < applications.length; i++) { try { applications[i].content.LayoutRoot.OnRequestMasterState(name); } catch(e) {  } } }";
            Page.ClientScript.RegisterClientScriptBlock(typeof(DataWebPart), "requestMasterState", script, true);

            if (RequiresSelectedItemChangedEvent)
            {
                var selectedItemChangedScript = "function selectedItemChanged(s) { var applications = document.getElementsByTagName('object'); for (var i = 0; i < applications.length; i++) { try { applications[i].content.LayoutRoot.OnSelectedItemChanged(s); } catch(e) {  } } }";
                Page.ClientScript.RegisterClientScriptBlock(typeof(DataWebPart), "selectedItemChanged", selectedItemChangedScript, true);
            }
            base.OnPreRender(e);
        }
    }
}
