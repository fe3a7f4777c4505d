/*
 * Builds the PivotViewer web part's content from a dictionary of string settings: it picks the
 * data source type, keeps a well-formed collection URL in static state, and wraps a new
 * PivotViewer in a configurable border. The PivotViewer constructor reads that static URL, so it
 * has to be set before the control is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;


namespace VALLEMEX.WebParts.PivotViewer
{
    public class LayoutRoot : WebPartControl
    {
        private PivotViewer _pivotViewer;


        internal static string CXMLUrl {
            get { return _cxmlUrl; }
            private set { _cxmlUrl = value; }
        }
        private static string _cxmlUrl;

        internal static PivotCollectionDataSourceType DataSourceType {
            get { return _dataSourceType; }
            private set { _dataSourceType = value; }
        }
        private static PivotCollectionDataSourceType _dataSourceType;


        public LayoutRoot(IDictionary<string, string> properties)
            : base("PivotViewer", properties)
        {

            // Each setting is read with the dictionary indexer, so every key read here must be
            // present in properties or the constructor throws.
            DataSourceType = AdvancedEnum<PivotCollectionDataSourceType>.GetValue(properties["pivotCollectionDataSourceType"]);
            switch (DataSourceType)
            {
                case PivotCollectionDataSourceType.CXMLDataSource:
                    // A blank or malformed URL is skipped, which leaves CXMLUrl at whatever static
                    // value it already held.
                    if (!String.IsNullOrWhiteSpace(properties["pivotCollectionUrl"]))
                    {
                        if (Uri.IsWellFormedUriString(properties["pivotCollectionUrl"], UriKind.RelativeOrAbsolute))
                        {
                            CXMLUrl = properties["pivotCollectionUrl"];
                        }
                    }
                    break;
                default:
                    break;
            }



            Color borderColor = String.IsNullOrEmpty(properties["borderColor"]) ? Colors.Black : properties["borderColor"].ToColor().GetValueOrDefault();
            double _borderThickness;
            // An empty or unparsable thickness falls back to 0, so "2.5" gives 2.5 and "abc" gives
            // 0.
            double borderThickness = String.IsNullOrEmpty(properties["borderThickness"]) ? 0 : Double.TryParse(properties["borderThickness"], out _borderThickness) ? _borderThickness : 0;

            Border border = new Border()
            {
                BorderBrush = new SolidColorBrush(borderColor),
                BorderThickness = new Thickness(borderThickness),
            };
            // This is created only after CXMLUrl is assigned above, because its constructor loads
            // the collection from that static property.
            _pivotViewer = new PivotViewer();
            border.Child = _pivotViewer;
            this.Content = border;
        }
    }
}
