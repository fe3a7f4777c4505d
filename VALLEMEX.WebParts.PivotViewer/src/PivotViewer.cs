/*
 * Hosts the Pivot control and loads the collection from LayoutRoot.CXMLUrl when it is constructed.
 * Clicked links either load another collection into the viewer or open in the browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Pivot;
using System.Windows.Browser;

namespace VALLEMEX.WebParts.PivotViewer
{
    public partial class PivotViewer : UserControl
    {
        public PivotViewer()
        {
            this.InitializeComponent();

            Pivot.CollectionLoadingFailed += this.Pivot_CollectionLoadingFailed;
            Pivot.LinkClicked += this.Pivot_LinkClicked;
            // The handlers are attached before loading, so they are in place for any failure or
            // link click that comes from this load.
            Pivot.LoadCollection(LayoutRoot.CXMLUrl, string.Empty);
        }

        void Pivot_CollectionLoadingFailed(object sender, CollectionErrorEventArgs e)
        {
        }

        void Pivot_LinkClicked(object sender, LinkEventArgs e)
        {
            Uri target = e.Link;
            // LocalPath leaves out the query and fragment, so a link like "a.cxml?v=2" or
            // "a.xml?v=2" still loads in place.
            if (target.LocalPath.EndsWith(".cxml", StringComparison.InvariantCultureIgnoreCase) || target.LocalPath.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
            {
                Pivot.LoadCollection(target.AbsoluteUri, String.Empty);
            }
            else
            {
                // Any other link opens in the browser window or frame named "pivotRL" instead of
                // replacing the viewer's collection.
                HtmlPage.Window.Navigate(e.Link, "pivotRL");
            }
        }
    }
}
