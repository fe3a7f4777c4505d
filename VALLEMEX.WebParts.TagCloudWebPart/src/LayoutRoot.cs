/*
 * Hosts the tag cloud page inside a DataWebPartControl. The constructor exposes this object to
 * page script under the name "LayoutRoot", subscribes to the list client's completion event and
 * shows a new MainPage as its content. Once loaded, it requests the list view items, and the
 * returned XML, if it has child elements, is handed to MainPage.GetInitialData.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.TagCloudWebPart
{
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        private MainPage _mainPage;
        public LayoutRoot(IDictionary<string, string> properties)
            : base("TagCloud", properties)
        {
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            _client.GetListItemsCompleted += new Action<XElement>(_client_GetListItemsCompleted);

            _mainPage = new MainPage();

            Content = _mainPage;

            this.Loaded += new RoutedEventHandler(LayoutRoot_Loaded);
        }

        #region Event Handlers
        private void _client_GetListItemsCompleted(XElement x)
        {
            if (!x.HasElements)
                return;

            if (x != null)
            {
                _mainPage.GetInitialData(x);
            }
        }    
        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // The reply arrives through _client_GetListItemsCompleted, which the constructor wires
            // up before this request can be sent.
            _client.BeginGetListViewItems(
                _list,
                _listView);
        }
        #endregion
    }
}
