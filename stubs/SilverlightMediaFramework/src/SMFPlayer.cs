// Stand-in for the Silverlight Media Framework's player (Microsoft.SilverlightMediaFramework.Core):
// it keeps its settings and playlist and plays nothing.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Microsoft.SilverlightMediaFramework.Plugins;

namespace Microsoft.SilverlightMediaFramework.Core
{
    public enum FeatureVisibility { NotVisible, VisibileAcrossEntirePlayerGraphWhenEnabled }

    public class CustomEventArgs<T> : EventArgs
    {
        public CustomEventArgs(T value) { Value = value; }
        public T Value { get; private set; }
    }

    public class SMFPlayer : Control
    {
        private bool _isFullScreen;

        public bool AutoPlay { get; set; }
        public FeatureVisibility PlayerGraphVisibility { get; set; }
        public FeatureVisibility PlaylistVisibility { get; set; }
        public ObservableCollection<PlaylistItem> Playlist { get; } = new ObservableCollection<PlaylistItem>();

        /// <summary>Entering or leaving full screen raises FullScreenChanged.</summary>
        public bool IsFullScreen
        {
            get { return _isFullScreen; }
            set
            {
                if (_isFullScreen == value)
                    return;
                _isFullScreen = value;
                var handler = FullScreenChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler FullScreenChanged;
        /// <summary>
        /// The stub never raises these three events, while the framework's player raises them when
        /// media or external plug-ins fail to load and when a media plug-in is registered.
        /// </summary>
        public event EventHandler<CustomEventArgs<Exception>> MediaFailed;
        public event EventHandler<CustomEventArgs<Exception>> AddExternalPluginsFailed;
        public event EventHandler<CustomEventArgs<IMediaPlugin>> MediaPluginRegistered;
    }
}

namespace Microsoft.SilverlightMediaFramework.Core.Media
{
    using Microsoft.SilverlightMediaFramework.Plugins.Primitives;

    public class PlaylistItem
    {
        public string Title { get; set; }
        public Uri MediaSource { get; set; }
        public DeliveryMethods DeliveryMethod { get; set; }
    }
}

namespace Microsoft.SilverlightMediaFramework.Plugins
{
    public interface IMediaPlugin { }
}

namespace Microsoft.SilverlightMediaFramework.Plugins.Primitives
{
    public enum DeliveryMethods { NotSpecified, ProgressiveDownload, Streaming, AdaptiveStreaming }
}
