/*
 * Root control of the web part. It registers itself with the browser page as a scriptable object,
 * hosts a MainPage and drives its data loading. Once loaded, it shows the loading dialog and asks
 * the inherited _client for the items of _list and _listView. The completion handler hands a
 * non-empty result to MainPage as the initial data. Publisher events go to the base class first.
 * Their _filterIds then become either a CAML query sent through MainPage or, for document
 * libraries, a filter over data already loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VALLEMEX.WebParts;
using VALLEMEX.WebParts.Common;
using System.Xml.Linq;
using System.Windows.Browser;
using System.Text;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        MainPage _mainPage;

        public LayoutRoot(IDictionary<string, string> properties)
            : base("ImageCarousel", properties)
        {
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            // Subscribed in the constructor, before LayoutRoot_Loaded makes the request, so the
            // completion always finds its handler attached.
            _client.GetListItemsCompleted += InitializeGrid;
            _mainPage = new MainPage();
            Content = _mainPage;             
            Loaded += LayoutRoot_Loaded;
        }

        void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            _mainPage.DisplayLoadingDialogue();
            _client.BeginGetListViewItems(_list, _listView);
        }        

        private void InitializeGrid(XElement x)
        {
            if (x.HasElements == false)
                return;
            if (x != null)
            {
                _mainPage.GetInitialData(x);
            }

        }

        protected override void ProcessPublisherEvent(string s)
        {
            //  Exit if this is a drill down widget. 
            if (s.Contains("ImageChanged") && WebPartProperties.ImageDrillDown)
                return; 

            base.ProcessPublisherEvent(s);

            if (_filterIds != null)
            {                                
                // If Project type then use query
                if (WebPartProperties.ListType != "DocumentLibrary")
                {
                    _mainPage.DisplayLoadingDialogue();

                    // A single id becomes the bare encoded value, which SelectByTitleName places
                    // inside its own Eq on the parent field.
                    if ( _filterIds.Length == 1 )
                    {
                        Queries.SelectionCriteria = EncodeForCAML(_filterIds[0]);
                        _mainPage.GetData(Queries.SelectByTitleName);
                    }
                    else
                    {
                        // Two or more ids become a nested Or tree, because a CAML Or holds exactly
                        // two conditions. For example, ids a, b and c give <Or><Or>Eq a, Eq b</Or>
                        // Eq c</Or>.
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("<Or>");
                        sb.AppendLine("<Eq>");
                        sb.AppendLine("<FieldRef Name=\"" + EncodeForCAML(WebPartProperties.ImageParentField) + "\" />");
                        sb.AppendLine("<Value Type=\"Text\">" + EncodeForCAML(_filterIds[0]) + "</Value>");
                        sb.AppendLine("</Eq>");
                        sb.AppendLine("<Eq>");
                        sb.AppendLine("<FieldRef Name=\"" + EncodeForCAML(WebPartProperties.ImageParentField) + "\" />");
                        sb.AppendLine("<Value Type=\"Text\">" + EncodeForCAML(_filterIds[1]) + "</Value>");
                        sb.AppendLine("</Eq>");
                        sb.AppendLine("</Or>");
                        for (int i = 2; i < _filterIds.Length; i++)
                        {
                            // Each further id prepends an opening Or, then appends its Eq and a
                            // closing Or, so the tree built so far becomes the first operand.
                            sb.Insert(0,"<Or>");
                            sb.AppendLine("<Eq>");
                            sb.AppendLine("<FieldRef Name=\"" + EncodeForCAML(WebPartProperties.ImageParentField) + "\" />");
                            sb.AppendLine("<Value Type=\"Text\">" + EncodeForCAML(_filterIds[i]) + "</Value>");
                            sb.AppendLine("</Eq>");
                            sb.AppendLine("</Or>");
                        }
                        Queries.SelectionCriteria = sb.ToString();
                        _mainPage.GetData(Queries.SelectByMultipleTitleNames);
                    }
                }
                else
                {
                    // Document libraries are not queried again; the ids filter the initial data
                    // MainPage already holds.
                    _mainPage.GetFilteredData(_filterIds);
                }
            }
            else
            {
                // With no filter ids no request is made, and the loading dialog is closed.
                _mainPage.CloseLoadingDialogue();                
            }
        }

        /// <summary>
        /// Turns every character that is not a letter or digit into a numeric character reference;
        /// for example, "A-1 B" gives "A&amp;#45;1&amp;#32;B". Non-ASCII letters pass through
        /// unchanged. The number is a UTF-16 code unit, so a surrogate pair becomes two references.
        /// </summary>
        string EncodeForCAML(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; ++i)
            {
                // Replace unsafe characters with escapes. 
                char c = s[i];
                if (Char.IsLetterOrDigit(c))
                    sb.Append(c);
                else
                    sb.AppendFormat("&#{0};", Convert.ToInt32(c));
            }
            return sb.ToString();
        }
    }////LayoutRoot
}//namespace   
