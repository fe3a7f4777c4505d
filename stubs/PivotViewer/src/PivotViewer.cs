// Stand-in for the Silverlight PivotViewer control (System.Windows.Pivot): it keeps the collection it
// was asked to load and downloads nothing; a link click is raised by the host.
using System;
using System.Windows.Controls;

namespace System.Windows.Pivot
{
    public class CollectionErrorEventArgs : EventArgs { }

    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(Uri link) { Link = link; }
        public Uri Link { get; private set; }
    }

    public class PivotViewer : Control
    {
        /// <summary>The collection last loaded.</summary>
        public string CollectionUri { get; private set; }

        public event EventHandler<CollectionErrorEventArgs> CollectionLoadingFailed;
        public event EventHandler<LinkEventArgs> LinkClicked;

        public void LoadCollection(string collectionUri, string viewerState)
        {
            CollectionUri = collectionUri;
        }

        /// <summary>Raises LinkClicked, as a click on an item's link does (the plug-in host calls it).</summary>
        public void RaiseLinkClicked(Uri link)
        {
            var handler = LinkClicked;
            if (handler != null)
                handler(this, new LinkEventArgs(link));
        }
    }
}
