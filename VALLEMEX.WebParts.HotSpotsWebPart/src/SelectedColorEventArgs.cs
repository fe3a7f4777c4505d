/*
 * Event data carrying the colour for the colour picker's changing and changed events, fixed when
 * it is constructed.
 */
using System;
using System.Windows.Media;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public class SelectedColorEventArgs : EventArgs
    {
        public readonly Color SelectedColor;

        public SelectedColorEventArgs(Color color)
        {
            SelectedColor = color;
        }
    }
}
