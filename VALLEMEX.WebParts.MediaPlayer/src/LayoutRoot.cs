/*
 * Turns the host-supplied property dictionary into player settings, then shows a new MediaPlayer
 * inside a configurable border. The settings are internal static properties, so each construction
 * overwrites them and the values from the most recently constructed LayoutRoot are the ones in
 * effect.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using VALLEMEX.WebParts.Common;
using System.ComponentModel;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.MediaPlayer
{
    public class LayoutRoot : WebPartControl
    {
        private MediaPlayer _mediaPlayer;
        internal static DeliveryMethod DeliveryMethod { get; private set; }
        internal static string MediaSource { get; private set; }
        internal static bool IsPlayerGraphVisible { get; private set; }
        internal static bool IsPlayListVisible { get; private set; }
        internal static bool IsCurrentBandwidthVisible { get; private set; }
        internal static bool IsDebugLogListBoxVisibility { get; private set; }
        internal static bool IsAutoPlay { get; private set; }
        internal static double ConfiguredWidth { get; private set; }
        internal static double ConfiguredHeight { get; private set; }
        internal static Border ParentBorder { get; private set; }
        public LayoutRoot(IDictionary<string, string> properties)
            : base("MediaPlayer", properties)
        { 
            // The dictionary indexer throws KeyNotFoundException for a missing key, so every key
            // read here must be present. A null or empty color falls back to Black; a non-empty
            // value that ToColor cannot turn into a color gives the default Color value.
            Color borderColor = string.IsNullOrEmpty(properties["borderColor"]) ? Colors.Black : properties["borderColor"].ToColor().GetValueOrDefault();
            double borderThickness;            
            // Empty or unparsable text gives 0, e.g. "2" gives 2 and "abc" gives 0.
            borderThickness = string.IsNullOrEmpty(properties["borderThickness"]) ? 0 : double.TryParse(properties["borderThickness"], out borderThickness) ? borderThickness : 0;
            ParentBorder = new Border()
            {
                BorderBrush = new SolidColorBrush(borderColor),
                BorderThickness = new Thickness( borderThickness),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Stretch
            };
            DeliveryMethod = AdvancedEnum<DeliveryMethod>.GetValue(properties["deliveryMethod"]);
            MediaSource = properties["mediaSource"];                        
            // Convert.ToBoolean accepts "true" or "false" in any case and returns false for null;
            // any other text throws FormatException.
            IsPlayerGraphVisible = Convert.ToBoolean(properties["playerGraphVisibility"]);
            IsPlayListVisible = Convert.ToBoolean(properties["playListVisibility"]);
            IsAutoPlay = Convert.ToBoolean(properties["isAutoPlay"]);
            IsCurrentBandwidthVisible = Convert.ToBoolean(properties["currentBandwidthVisibility"]);
            IsDebugLogListBoxVisibility = Convert.ToBoolean(properties["debugLogListBoxVisibility"]);
            // Only a "px" suffix is stripped, so "640px" gives 640, while empty or other
            // non-numeric text makes double.Parse throw.
            ConfiguredWidth = double.Parse(properties["width"].Replace("px",string.Empty));
            ConfiguredHeight = double.Parse(properties["height"].Replace("px", string.Empty));
            this._mediaPlayer = new MediaPlayer();
            // The player sits inside the border, and the border becomes this control's content.
            ParentBorder.Child = _mediaPlayer;
            this.Content = ParentBorder;
        }
    }
}
