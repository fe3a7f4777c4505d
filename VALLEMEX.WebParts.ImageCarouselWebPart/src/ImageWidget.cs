/*
 * Holder pairing an item's title with its type string.
 */
using System;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public class ImageWidget
    {
        public string Title { get; set; }
        public string Type { get; set; }
    }////ImageWidget 
}////Web Part
