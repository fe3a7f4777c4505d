using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.FilterWebPart
{
    /// <summary>
    /// The Filter part: one check box list per filterable column; the ids left visible are
    /// published to the other parts. Registered for page script as "LayoutRoot".
    /// </summary>
    [ScriptableType]
    public class LayoutRoot : DataWebPartControl
    {
        /// <summary>Internal names of the filterable columns.</summary>
        internal static IEnumerable<string> FilterCategories { get; private set; }
        internal static string PersistStateId { get; private set; }
        /// <summary>Display name of the column whose values start unchecked.</summary>
        internal static string UnCheckAllOnLoad { get; private set; }
        internal static string IdColumnName { get; private set; }

        private readonly Filter filter;

        public LayoutRoot(IDictionary<string, string> properties)
            : base("Filter", properties)
        {
            HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            FilterCategories = properties["filterCategories"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            PersistStateId = properties["persistStateId"];
            UnCheckAllOnLoad = properties["uncheckallonload"];
            IdColumnName = _idField;

            filter = new Filter();
            filter.UpdateViewableIdList += SendEvent;

            var thickness = properties["borderThickness"];
            Content = new Border
            {
                BorderBrush = new SolidColorBrush(properties["borderColor"].ToColor().GetValueOrDefault()),
                BorderThickness = new Thickness(string.IsNullOrEmpty(thickness) ? 0 : Convert.ToDouble(thickness)),
                Child = filter
            };

            WebPartControl.ShowLoadingDialog();
            _client.GetListItemsCompleted += items =>
            {
                filter.AddFilters(items);
                WebPartControl.CloseLoadingDialog();
            };
            _client.BeginGetListViewItems(_list, _listView);
        }
    }
}
