/*
 * Chooses what HTML a media player part writes for mobile browsers and checks that a media source
 * is configured. The render override reads the user agent and the DeliveryMethod property, then
 * sends control to one of three private writers, which each build a single XElement and write it
 * unformatted. A Safari mobile agent gets an HLS video element for adaptive sources whose path
 * contains "isml", or a plain video element otherwise. Other mobile agents get a plain video
 * element, or a notice for adaptive streaming. PropertiesInitialized runs IsMediaSourceValid and
 * throws if it reported anything.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using VALLEMEX.WebParts.Browser;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.MediaPlayer;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Every property is shared personalization data, and InitializationParameterName gives the key
    /// under which each one is passed to the player.
    /// </summary>
    public class MediaPlayerWebPart : SilverlightWebPart
    {
        #region Properties

        /// <summary>
        /// The Web Part Delivery Method
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("deliveryMethod")]
        [Category("Media Player - Required")]
        [WebDisplayName("Delivery Method")]        
        public MediaPlayer.DeliveryMethod DeliveryMethod { get; set; }
        /// <summary>
        /// The Web Part Media Source
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("mediaSource")]
        [Category("Media Player - Required")]
        [WebDisplayName("Media Source")]
        public string MediaSource { get; set; }
        /// <summary>
        /// Sets whether the embeded movie automatically plays on load.
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("isAutoPlay")]
        [Category("Media Player - Required")]
        [WebDisplayName("Auto Play Enabled")]
        public bool IsAutoPlay { get; set; }
        /// <summary>
        /// The Web Part Border Color
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("borderColor")]
        [Category("Media Player - Optional")]
        [WebDisplayName("Border Color")]
        public string WebPartBorderColor { get; set; }
        /// <summary>
        /// The Web Part BorderThickness
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("borderThickness")]
        [Category("Media Player - Optional")]
        [WebDisplayName("Border Thickness")]
        public string WebPartBorderThickness { get; set; }
        /// <summary>
        /// Player Graph Button Visibility
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("playerGraphVisibility")]
        [Category("Media Player - Optional")]
        [WebDisplayName("Is Player Graph Visibile")]
        public bool PlayerGraphVisibility { get; set; }
        /// <summary>
        /// Play List Button Visibility
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("playListVisibility")]
        [Category("Media Player - Optional")]
        [WebDisplayName("Player Graph Button Visibility")]
        public bool PlayListVisibility { get; set; }
        /// <summary>
        /// Current Bandwidth Usage Visibility
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("currentBandwidthVisibility")]
        [Category("Media Player - Optional")]
        [WebDisplayName("Current Bandwidth Usage Visibility")]
        public bool CurrentBandwidthVisibility { get; set; }
        /// <summary>
        /// DEBUG - Debug Log ListBox Visibility
        /// </summary>
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [InitializationParameterName("debugLogListBoxVisibility")]
        [Category("Media Player - Optional")]
        [WebDisplayName("Debug Log Listbox Visibility")]
        public bool DebugLogListBoxVisibility { get; set; }
        #endregion

        #region Overrides
        protected override string XapFilename
        {
            get { return "VALLEMEX.WebParts.MediaPlayer.xap"; }
        }
        protected override string WebPartName
        {
            get { return "MediaPlayer"; }
        }
        /// <summary>
        /// Output here depends only on the request's user agent and two properties; when IsMobile
        /// is false for the agent, this override writes nothing.
        /// </summary>
        protected override void RenderHtmlWebPartRenderMode(HtmlTextWriter writer)
        {
            if (SilverlightSupportedUserAgent.IsMobile(Context.Request.UserAgent))
            {
                // The match is a plain case-sensitive substring test on the raw user agent string.
                if (Context.Request.UserAgent.IndexOf("Safari") >= 0)
                {
                    switch (DeliveryMethod)
                    {
                        case DeliveryMethod.AdaptiveStreaming:
                            // Only sources whose path contains "isml" get the HLS form; any other
                            // adaptive source falls through to the unsupported notice, even on
                            // Safari.
                            if (MediaSource.Contains("isml"))
                                WriteSafariAdaptiveStreamingElement(writer);
                            else
                                WriteNotSupportedElement(writer);
                            break;
                        // Every delivery method other than AdaptiveStreaming is written as a
                        // direct video element pointing at MediaSource.
                        default:
                            WriteVideoElement(writer);
                            break;
                    }
                }
                else
                {
                    // Without the Safari branch there is no HLS path, so adaptive streaming always
                    // yields the notice here.
                    switch (DeliveryMethod)
                    {
                        case DeliveryMethod.AdaptiveStreaming:
                            WriteNotSupportedElement(writer);
                            break;
                        default:
                            WriteVideoElement(writer);
                            break;
                    }
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds a video element whose source is the MediaSource URL with an HLS suffix appended,
        /// sized by the part's Width and Height.
        /// </summary>
        private void WriteSafariAdaptiveStreamingElement(HtmlTextWriter writer)
        {
            // For example, a MediaSource of "clip.isml/Manifest" gives a src of
            // "clip.isml/Manifest(format=m3u8-aapl).m3u8". A null content item is skipped by
            // XElement, so no autoplay attribute is written when IsAutoPlay is false.
            var outter = new XElement("video",
                                new XAttribute("width", Width),
                                new XAttribute("height", Height),
                                new XAttribute("src",
                                               string.Format("{0}(format=m3u8-aapl).m3u8",
                                                             MediaSource)),
                                IsAutoPlay ? new XAttribute("autoplay", "autoplay") : null,
                                new XAttribute("controls", "true"));

            // DisableFormatting keeps the markup on one line, with no indentation added to the
            // page.
            writer.Write(outter.ToString(SaveOptions.DisableFormatting));
        }
        /// <summary>
        /// The MediaSource URL goes on both the video element and its nested source child, and the
        /// width and height attributes sit on the source child rather than on the video element.
        /// </summary>
        private void WriteVideoElement(HtmlTextWriter writer)
        {
            var outter = new XElement("video",
                                new XAttribute("src",
                                               string.Format("{0}",
                                                             MediaSource)),
                                IsAutoPlay ? new XAttribute("autoplay", "autoplay") : null,
                                new XAttribute("controls", "true"),
                                new XElement("source",
                                    new XAttribute("width", Width),
                                    new XAttribute("height", Height),
                                    new XAttribute("src", MediaSource)
                                            )
                                    );

            writer.Write(outter.ToString(SaveOptions.DisableFormatting));
        }
        /// <summary>
        /// Writes a sized div whose only content is a fixed message.
        /// </summary>
        private void WriteNotSupportedElement(HtmlTextWriter writer)
        {
            XElement outter = new XElement("div",
                                           new XAttribute("width", Width),
                                           new XAttribute("height", Height)
                                           );

            // SetValue stores this as text content, so any markup characters in it would be
            // escaped when the element is serialized.
            outter.SetValue("This delivery method or video stream format is unsupported by your browser.");
                                                    

            writer.Write(outter.ToString(SaveOptions.DisableFormatting));
        }
        #endregion

        /// <summary>
        /// The only check here is on the media source; the getter returns true whenever the shared
        /// builder is empty. An error stops initialization with an exception carrying the builder's
        /// text.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                IsMediaSourceValid(PropertiesInitializedExceptionBuilder);
                
                if (PropertiesInitializedExceptionBuilder.Length > 0)
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());

                return true;
            }
        }

        /// <summary>
        /// Appends a message to the builder when MediaSource is empty, or when neither the whole
        /// value nor the part after a pipe is a well-formed relative or absolute URI.
        /// </summary>
        private void IsMediaSourceValid(System.Text.StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(MediaSource))
                exceptionBuilder.Append("Please provide a URL or path to a Media Source endpoint.");
            else
            {
                // The whole value is checked first; if it passes, the pipe split is never tried.
                if (!Uri.IsWellFormedUriString(MediaSource, UriKind.RelativeOrAbsolute))
                {
                    // A value that fails the first check may be "label|url", where only the part
                    // after the first pipe is checked again.
                    var arr = MediaSource.Split('|');

                    // A value with no pipe splits into a single element, so it reaches no error
                    // message here even though the whole string failed the URI check.
                    if (arr.Length > 1)
                    {
                        if(!Uri.IsWellFormedUriString(arr[1], UriKind.RelativeOrAbsolute))
                        {
                            exceptionBuilder.Append("The URL or path to the Media Source endpoint does not appear to be well-formed.");
                        }
                    }
                }
            }
        }
    }
}
