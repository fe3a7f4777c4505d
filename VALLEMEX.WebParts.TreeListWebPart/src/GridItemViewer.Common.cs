/*
 * Defines the field kinds ColumnTypeControlConverter switches on; together with the converter
 * parameter, each kind decides whether a cell gets text, a control or null.
 */
using System.Windows;
using Controls = System.Windows.Controls;
using System.Windows.Controls;
using VALLEMEX.WebParts.TreeListWebPart;
using Telerik.Windows.Controls.GridView;
using System.Windows.Controls.Primitives;

namespace VALLEMEX.WebParts.TreeListWebPart
{
    public enum ListItemDetailFieldType
    {
        Text = 0,
        HyperLink = 1,
        Html = 2,
        MultiHyperLink = 3,
        MultiChoice = 4,
        LookupMulti=5,
        HyperlinkButton=6,
        ID=7,
        Attachments=8
    }
}
