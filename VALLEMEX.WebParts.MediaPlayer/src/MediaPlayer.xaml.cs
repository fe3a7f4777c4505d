/*
 * Builds a media player control whose settings all come from static LayoutRoot properties. The
 * constructor shows or hides the debug list, bandwidth panel, player graph and playlist. It then
 * turns LayoutRoot.MediaSource into playlist items, taking each title from the URI in a way that
 * depends on the configured delivery method. Framework log events are moved onto the UI thread,
 * where they update the bandwidth text and the newest-first debug list; media failures also go to
 * that list. Entering or leaving full screen resizes ParentBorder and the control together so the
 * border stays around the player.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;
using Microsoft.SilverlightMediaFramework.Core;
using Microsoft.SilverlightMediaFramework.Core.Media;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Windows.Browser;
using Microsoft.SilverlightMediaFramework.Logging;
using Microsoft.SilverlightMediaFramework.Plugins.Monitoring.Logs;
using Microsoft.SilverlightMediaFramework.Plugins;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives;

namespace VALLEMEX.WebParts.MediaPlayer
{
    public partial class MediaPlayer : UserControl
    {
        /// <summary>
        /// Every setting comes from the static LayoutRoot properties, so they must be assigned
        /// before this control is constructed.
        /// </summary>
        public MediaPlayer()
        {
            InitializeComponent();

            this.SmfPlayer.FullScreenChanged += SmfPlayer_FullScreenChanged;

            // LoggingService.Current is shared across the framework, so this handler receives log
            // entries from every source, not only from this player.
            LoggingService.Current.LogReceived += Logger_LogReceived;            

            #region Configure player graph
            // These visibilities are applied once here. The handlers below read the same
            // LayoutRoot flags again on every event, so changing a flag later affects what they
            // write but not what is shown.
            this.DebugListBox.Visibility = LayoutRoot.IsDebugLogListBoxVisibility ? Visibility.Visible : Visibility.Collapsed;
            this.BandwidthPanel.Visibility = LayoutRoot.IsCurrentBandwidthVisible ? Visibility.Visible : Visibility.Collapsed;
            this.SmfPlayer.AutoPlay = LayoutRoot.IsAutoPlay;
            this.SmfPlayer.PlayerGraphVisibility = LayoutRoot.IsPlayerGraphVisible ? FeatureVisibility.VisibileAcrossEntirePlayerGraphWhenEnabled : FeatureVisibility.NotVisible;
            this.SmfPlayer.PlaylistVisibility = LayoutRoot.IsPlayListVisible ? FeatureVisibility.VisibileAcrossEntirePlayerGraphWhenEnabled : FeatureVisibility.NotVisible;
            #endregion
            this.SmfPlayer.MediaFailed += new EventHandler<CustomEventArgs<Exception>>(SmfPlayer_MediaFailed);
            this.SmfPlayer.AddExternalPluginsFailed += new EventHandler<CustomEventArgs<Exception>>(SmfPlayer_AddExternalPluginsFailed);
            this.SmfPlayer.MediaPluginRegistered += new EventHandler<CustomEventArgs<Microsoft.SilverlightMediaFramework.Plugins.IMediaPlugin>>(SmfPlayer_MediaPluginRegistered);

            // Entries are separated by ';' and kept in their original order in the playlist. An
            // empty entry, such as one after a trailing ';', reaches new Uri and throws, which
            // stops the constructor.
            string[] media = LayoutRoot.MediaSource.Split(';');
            foreach (string item in media)
            {
                PlaylistItem li = new PlaylistItem();
                string val = item;
                // An entry may be a bare URI or "a|uri". When a '|' is present, only the second
                // part is used, and anything after a further '|' is ignored.
                string[] pairs = val.Split('|');
                Uri uri; string title;
                // A delivery method matching none of the cases leaves the item without a source or
                // title, but it is still added to the playlist.
                switch (LayoutRoot.DeliveryMethod)
                {
                    case DeliveryMethod.AdaptiveStreaming:
                        li.DeliveryMethod = DeliveryMethods.AdaptiveStreaming;
                        // Uri(string) accepts only absolute URIs, so a relative path here throws.
                        uri = pairs.Length > 1 ? new Uri(pairs[1]) : new Uri(pairs[0]);
                        title = uri.AbsolutePath;
                        title = title.Substring(title.LastIndexOf('/') + 1);
                        // Removes the extension and URL-decodes the name, so the segment must
                        // contain a '.'.
                        title = title.Substring(0, title.LastIndexOf('.'));
                        title = HttpUtility.UrlDecode(title);
                        li.Title = title;
                        li.MediaSource = uri;
                        break;
                    case DeliveryMethod.ProgressiveStreaming:
                        li.DeliveryMethod = DeliveryMethods.ProgressiveDownload;
                        uri = pairs.Length > 1 ? new Uri(pairs[1]) : new Uri(pairs[0]);
                        title = uri.AbsolutePath;
                        // The title is the last path segment: "/media/clip.mp4" gives "clip.mp4".
                        title = title.Substring(title.LastIndexOf('/') + 1);                        
                        li.Title = title;
                        li.MediaSource = uri;
                        break;
                    case DeliveryMethod.Streaming:                        
                        li.DeliveryMethod = DeliveryMethods.Streaming;
                        // Same path as progressive download: the title keeps its extension and
                        // stays URL-escaped, so "/a/My%20Clip.wmv" gives "My%20Clip.wmv".
                        uri = pairs.Length > 1 ? new Uri(pairs[1]) : new Uri(pairs[0]);
                        title = uri.AbsolutePath;                        
                        title = title.Substring(title.LastIndexOf('/') + 1);
                        li.Title = title;
                        li.MediaSource = uri;
                        break;
                    case DeliveryMethod.NotSpecified:
                        li.DeliveryMethod = DeliveryMethods.NotSpecified;                        
                        uri = pairs.Length > 1 ? new Uri(pairs[1]) : new Uri(pairs[0]);
                        // With no delivery method the full URI serves as the title.
                        li.Title = uri.ToString();
                        li.MediaSource = uri;
                        break;
                }                
                // Items are added while the control is constructed, so with AutoPlay set, playback
                // starts from the first entry.
                this.SmfPlayer.Playlist.Add(li);
            }
        }

        void SmfPlayer_MediaPluginRegistered(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Microsoft.SilverlightMediaFramework.Plugins.IMediaPlugin> e)
        {
        }

        void SmfPlayer_AddExternalPluginsFailed(object sender, Microsoft.SilverlightMediaFramework.Core.CustomEventArgs<Exception> e)
        {
        }

        void SmfPlayer_MediaFailed(object sender, CustomEventArgs<Exception> e)
        {
            // The flag is checked at the time of failure, not the one captured by the constructor.
            if (LayoutRoot.IsDebugLogListBoxVisibility)
            {
                // Newest entries go on top.
                this.DebugListBox.Items.Insert(0, e.Value.ToString());
            }            
        }

        void Logger_LogReceived(object sender, LogReceivedEventArgs e)
        {
            // Logs may arrive on a thread other than the UI thread, and controls may only be
            // touched on the dispatcher thread.
            if (Dispatcher.CheckAccess())
                DoSomethingWithLog(e.Log);
            else
                Dispatcher.BeginInvoke(() => DoSomethingWithLog(e.Log));
        }

        private void DoSomethingWithLog(Log log)
        {
            // Only VideoQualitySnapshotLog entries change the bandwidth text. Other logs leave the
            // last shown value in place, and it reads as empty until the first snapshot arrives.
            if (LayoutRoot.IsCurrentBandwidthVisible)
            {
                if (log is VideoQualitySnapshotLog)
                {
                    VideoQualitySnapshotLog realLog = (VideoQualitySnapshotLog)log;
                    // A missing bandwidth reads as 0. The value is divided by 1024, so 2,097,152
                    // shows as "2048 kbps".
                    var bandwidthInt = realLog.PerceivedBandwidth.GetValueOrDefault(0) / 1024;
                    Bandwidth.Text = bandwidthInt.ToString() + " kbps";
                }
            }
            // Every log type is listed, not only quality snapshots.
            if (LayoutRoot.IsDebugLogListBoxVisibility)
            {
                // Each line reads "{Type} : {text}", and new lines are inserted at the top. The
                // list only grows, since nothing here removes entries.
                this.DebugListBox.Items.Insert(0, string.Format("{0} : {1}", log.Type, log.ToString()));
            }    
        }

        /// <summary>
        /// ParentBorder is sized to the whole area and the player is shrunk by the border thickness
        /// so the border stays visible. For a 1920x1080 host and a thickness of 2 on each side, the
        /// player becomes 1916x1076.
        /// </summary>
        private void SmfPlayer_FullScreenChanged(object sender, EventArgs e)
        {
            // Events from any sender that is not an SMFPlayer are ignored.
            SMFPlayer player = sender as SMFPlayer;
            if (player == null)
                return;

            if (player.IsFullScreen)
            {
                // The control is first set to the full host size and then reduced by the border
                // below. ParentBorder itself keeps the full host size.
                this.Width = Application.Current.Host.Content.ActualWidth;
                this.Height = Application.Current.Host.Content.ActualHeight;
                LayoutRoot.ParentBorder.Width = Application.Current.Host.Content.ActualWidth;
                LayoutRoot.ParentBorder.Height = Application.Current.Host.Content.ActualHeight;
                this.Width = Application.Current.Host.Content.ActualWidth - (LayoutRoot.ParentBorder.BorderThickness.Left + LayoutRoot.ParentBorder.BorderThickness.Right);
                this.Height = Application.Current.Host.Content.ActualHeight - (LayoutRoot.ParentBorder.BorderThickness.Top + LayoutRoot.ParentBorder.BorderThickness.Bottom);
            }
            else
            {
                // Leaving full screen restores the configured size, again minus the border.
                this.Width = LayoutRoot.ConfiguredWidth;
                this.Height = LayoutRoot.ConfiguredHeight;
                LayoutRoot.ParentBorder.Width = LayoutRoot.ConfiguredWidth;
                LayoutRoot.ParentBorder.Height = LayoutRoot.ConfiguredHeight;
                // For a configured size of 640x360 with a thickness of 1 on each side,
                // ParentBorder is 640x360 and the control becomes 638x358.
                this.Width = LayoutRoot.ConfiguredWidth - (LayoutRoot.ParentBorder.BorderThickness.Left + LayoutRoot.ParentBorder.BorderThickness.Right);
                this.Height = LayoutRoot.ConfiguredHeight - (LayoutRoot.ParentBorder.BorderThickness.Top + LayoutRoot.ParentBorder.BorderThickness.Bottom);
            }
        }
    }
}
