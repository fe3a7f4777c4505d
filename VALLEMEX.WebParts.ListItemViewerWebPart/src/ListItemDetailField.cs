/*
 * Pairs one column's text value, empty when the item lacks that column, with the
 * ListItemDetailFieldType chosen from its SharePoint field type.
 */
using System;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    public class ListItemDetailField
    {
        private string _value;

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        private ListItemDetailFieldType _type;

        public ListItemDetailFieldType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
