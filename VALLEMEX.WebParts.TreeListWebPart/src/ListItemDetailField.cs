/*
 * Holds one item field's title, value and type, as settable properties with no logic of their own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    public class ListItemDetailField
    {
        public string Value { get; set; }
        public ListItemDetailFieldType Type { get; set; }
        public string Title { get; set; }
    }
}
