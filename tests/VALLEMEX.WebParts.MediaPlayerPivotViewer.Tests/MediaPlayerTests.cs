/*
 * Checks how the media player part turns its settings into the player's tree, and how it handles
 * quality logs. The first test renders initParams with the page host and starts the app once per
 * delivery method, reading the player and playlist lines from the last printed tree. The second
 * runs the app inside this process on its own thread, sends logs through the player's
 * LoggingService, and checks the bandwidth text and the debug list.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.SilverlightMediaFramework.Logging;
using Microsoft.SilverlightMediaFramework.Plugins.Monitoring.Logs;
using Silverlight.Stub;
using VALLEMEX.WebParts.Tests.Shared;
using Xunit;

namespace VALLEMEX.WebParts.MediaPlayer.Tests
{
    public class MediaPlayerTests
    {
        // A titled adaptive stream and an untitled clip.
        private const string Source = "Intro|http://media.example/media/Big%20Buck%20Bunny.ism;http://media.example/media/tour.mp4";

        /// <summary>
        /// One switch sets autoplay, playlist, bandwidth and debug list together, and sets the
        /// player graph the other way. The flag goes in as lowercase true/false, while the negated
        /// bool is concatenated as True/False.
        /// </summary>
        private static string Render(string deliveryMethod, bool on)
        {
            string flag = on ? "true" : "false";
            return AppRun.Render("MediaPlayerWebPart", "Width=640px", "Height=360px", "MediaSource=" + Source, "DeliveryMethod=" + deliveryMethod,
                "IsAutoPlay=" + flag, "PlayListVisibility=" + flag, "PlayerGraphVisibility=" + !on, "CurrentBandwidthVisibility=" + flag, "DebugLogListBoxVisibility=" + flag);
        }

        /// <summary>The player's line and its playlist's lines in the last printed tree.</summary>
        private static string[] Player(string printed)
        {
            string last = printed.Substring(printed.LastIndexOf("--- ", StringComparison.Ordinal));
            // Starts at the first SMFPlayer line and stops at the first line that is neither the
            // player nor a playlist item; indentation is trimmed. A print with no "--- " tree
            // makes Substring throw.
            return last.Split('\n').SkipWhile(l => !l.Contains("SMFPlayer")).TakeWhile(l => l.Contains("SMFPlayer") || l.Contains("PlaylistItem")).Select(l => l.Trim()).ToArray();
        }

        [Fact]
        public void MediaSourceBecomesThePlaylistForEachDeliveryMethod()
        {
            // With the switch on, AutoPlay is True, the graph is NotVisible and the playlist is
            // visible. Adaptive titles are the file name, unescaped and without its extension.
            string adaptive = AppRun.Start("VALLEMEX.WebParts.MediaPlayer.dll", Render("AdaptiveStreaming", true));
            Assert.Equal(new[]
            {
                "SMFPlayer #SmfPlayer AutoPlay=True PlayerGraphVisibility=NotVisible PlaylistVisibility=VisibileAcrossEntirePlayerGraphWhenEnabled",
                "PlaylistItem Title=\"Big Buck Bunny\" MediaSource=http://media.example/media/Big%20Buck%20Bunny.ism DeliveryMethod=AdaptiveStreaming",
                "PlaylistItem Title=\"tour\" MediaSource=http://media.example/media/tour.mp4 DeliveryMethod=AdaptiveStreaming",
            }, Player(adaptive));
            Assert.Matches("StackPanel #BandwidthPanel\\n", adaptive);
            Assert.Matches("ListBox #DebugListBox\\n", adaptive);

            // ProgressiveStreaming maps to ProgressiveDownload. Titles keep the escaped last
            // segment with its extension, and both panels are collapsed.
            string progressive = AppRun.Start("VALLEMEX.WebParts.MediaPlayer.dll", Render("ProgressiveStreaming", false));
            Assert.Equal(new[]
            {
                "SMFPlayer #SmfPlayer AutoPlay=False PlayerGraphVisibility=VisibileAcrossEntirePlayerGraphWhenEnabled PlaylistVisibility=NotVisible",
                "PlaylistItem Title=\"Big%20Buck%20Bunny.ism\" MediaSource=http://media.example/media/Big%20Buck%20Bunny.ism DeliveryMethod=ProgressiveDownload",
                "PlaylistItem Title=\"tour.mp4\" MediaSource=http://media.example/media/tour.mp4 DeliveryMethod=ProgressiveDownload",
            }, Player(progressive));
            Assert.Matches("StackPanel #BandwidthPanel Visibility=Collapsed\\n", progressive);
            Assert.Matches("ListBox #DebugListBox Visibility=Collapsed\\n", progressive);

            // Skip(1) drops the player line, so only the items are compared. Streaming titles
            // match the progressive ones, while NotSpecified uses the whole unescaped URL.
            Assert.Equal(new[]
            {
                "PlaylistItem Title=\"Big%20Buck%20Bunny.ism\" MediaSource=http://media.example/media/Big%20Buck%20Bunny.ism DeliveryMethod=Streaming",
                "PlaylistItem Title=\"tour.mp4\" MediaSource=http://media.example/media/tour.mp4 DeliveryMethod=Streaming",
            }, Player(AppRun.Start("VALLEMEX.WebParts.MediaPlayer.dll", Render("Streaming", true))).Skip(1));
            Assert.Equal(new[]
            {
                "PlaylistItem Title=\"http://media.example/media/Big Buck Bunny.ism\" MediaSource=http://media.example/media/Big%20Buck%20Bunny.ism DeliveryMethod=NotSpecified",
                "PlaylistItem Title=\"http://media.example/media/tour.mp4\" MediaSource=http://media.example/media/tour.mp4 DeliveryMethod=NotSpecified",
            }, Player(AppRun.Start("VALLEMEX.WebParts.MediaPlayer.dll", Render("NotSpecified", true))).Skip(1));
        }

        /// <summary>
        /// Starts the app in this process (on its own UI thread), logs the quality snapshots through
        /// the player's logging service as its monitoring does, and gives the printed tree.
        /// </summary>
        private static string StartAndLog(string initParams, params long?[] bandwidths)
        {
            string printed = null;
            // The whole run happens on one new thread that serves as the app's UI thread. Join
            // makes the caller wait, so printed is read only after the thread has set it.
            var ui = new Thread(() =>
            {
                // Reset clears what an earlier in-process run left behind, before the document
                // address and initParams are set.
                PluginHost.Reset();
                PluginHost.SetDocumentUri(new Uri("http://127.0.0.1/default.aspx"));
                var app = new App();
                PluginHost.Start(app, SilverlightHost.Program.ParseInitParams(initParams));
                PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(5));
                // Each bandwidth is logged on the UI thread as a VideoQualitySnapshot, in the
                // order given.
                foreach (long? bandwidth in bandwidths)
                    LoggingService.Current.Log(new VideoQualitySnapshotLog { Type = "VideoQualitySnapshot", PerceivedBandwidth = bandwidth });
                // This Info log comes from a further thread. The second, longer idle run lets it
                // reach the list before the tree is printed.
                new Thread(() => LoggingService.Current.Log(new Log { Type = "Info" })).Start();
                PluginHost.RunUntilIdle(TimeSpan.FromMilliseconds(500), TimeSpan.FromSeconds(5));
                printed = SilverlightHost.Program.Print(app);
            });
            ui.Start();
            ui.Join();
            return printed;
        }

        [Fact]
        public void QualityLogsShowTheBandwidthAndTheDebugListOnlyWhenSet()
        {
            // Logs null, then 2097152. Since 2097152 / 1024 = 2048, the text reads 2048 kbps. The
            // lookahead proves the list ends after exactly three entries.
            string shown = StartAndLog(Render("ProgressiveStreaming", true), null, 2097152);
            Assert.Contains("TextBlock #Bandwidth Text=\"2048 kbps\"", shown);
            // Newest first; the log from another thread comes through the dispatcher.
            Assert.Matches("ListBox #DebugListBox\\n *String \"Info : Microsoft\\.SilverlightMediaFramework\\.Logging\\.Log\"\\n( *String \"VideoQualitySnapshot : [^\"]*\\.VideoQualitySnapshotLog\"\\n){2}(?! *String)", shown);

            // With the switches off, the same snapshot leaves the text empty, and the collapsed
            // list holds no entries.
            string hidden = StartAndLog(Render("ProgressiveStreaming", false), 2097152);
            Assert.Contains("TextBlock #Bandwidth Text=\"\"", hidden);
            Assert.Matches("ListBox #DebugListBox Visibility=Collapsed\\n(?! *String)", hidden);
        }
    }
}
