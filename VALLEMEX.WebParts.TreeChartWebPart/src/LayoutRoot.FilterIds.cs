/*
 * These LayoutRoot helpers test whether an XML data row belongs to the current filter by looking
 * up one of its attributes in _filterIds, and return that attribute's value. The X, Y and Z
 * variants read the attribute named by _idField. The X-and-Y variant reads an attribute whose name
 * is a list prefix plus "." plus _idField. XElement.Attribute returns null for a missing
 * attribute, so a row lacking it throws NullReferenceException.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Visifire.Charts;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.TreeChartWebPart
{
    public partial class LayoutRoot : CombinedDataWebPartControl
    {
        #region private fields

        internal enum dMode
        {
            View3D = 0,
            View2D = 1
        }

        #endregion

        #region private methods

        private bool IsXFilter(XElement i)
        {
            return _filterIds.Contains(i.Attribute(_idField).Value);
        }

        private string GetXFilterId(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private bool IsXAndYFilter(XElement i)
        {
            // The prefix is the part of _xField before its first '.', passed through
            // FormatSharePointListName. For example, with _xField "Orders.Date" and _idField "ID",
            // the attribute name is the formatted "Orders" followed by ".ID".
            return _filterIds.Contains(i.Attribute(FormatSharePointListName(_xField.Split('.')[0]) + "." + _idField).Value);
        }

        private string GetXAndYFilterId(XElement i)
        {
            return i.Attribute(FormatSharePointListName(_xField.Split('.')[0]) + "." + _idField).Value;
        }

        private bool IsYFilter(XElement i)
        {
            return _filterIds.Contains(i.Attribute(_idField).Value);
        }

        private string GetYFilterId(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        private bool IsZFilter(XElement i)
        {
            return _filterIds.Contains(i.Attribute(_idField).Value);
        }

        private string GetZFilterId(XElement i)
        {
            return i.Attribute(_idField).Value;
        }

        #endregion
    }
}
