/*
 * Data model for one list item as shown in the grid. ListItemDetailField holds a field's raw
 * string value, its type, which the column converters switch on, and its title. ListItemDetail
 * groups an item's identifiers and its ordered key/field pairs, the collection the converters
 * index by column.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace VALLEMEX.WebParts.UIControls
{
    public class ListItemDetailField
    {
        string value;

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        ListItemDetailFieldType type;

        public ListItemDetailFieldType Type
        {
            get { return type; }
            set { type = value; }
        }
        string title;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }

    public class ListItemDetail : INotifyPropertyChanged
    {
        ObservableCollection<KeyValuePair<string, ListItemDetailField>> _fields;
        public event PropertyChangedEventHandler PropertyChanged;
        string _id;

        public string Id
        {
            get { return _id; }
            // Id and ListItemId can be set only from within this assembly.
            internal set { _id = value; }
        }

        int _listItemId;

        public int ListItemId
        {
            get { return _listItemId; }
            internal set { _listItemId = value; }
        }


        public ObservableCollection<KeyValuePair<string, ListItemDetailField>> Fields
        {
            // Created on first read, so Fields never returns null unless null is assigned through
            // the setter.
            get { if (_fields == null) _fields = new ObservableCollection<KeyValuePair<string, ListItemDetailField>>(); return _fields; }
            set { _fields = value; }
        }

        private void NotifyPropertyChanged(string info)
        {
            // Raises PropertyChanged with the given property name only when a handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }
}
