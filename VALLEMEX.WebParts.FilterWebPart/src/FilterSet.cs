using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace VALLEMEX.WebParts.FilterWebPart
{
    /// <summary>
    /// One filterable column: its values, each with the ids of the items holding it.
    /// </summary>
    public class FilterSet : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised with the column's field type when setting HasAllFilterItemsChecked has changed the values.</summary>
        public event Action<string> FilterStatusChanged;

        public string InternalName { get; set; }
        public string DisplayName { get; set; }
        public string FieldType { get; set; }
        public ObservableCollection<FilterItem> Values { get; set; }

        /// <summary>True when every value is checked; setting it checks or unchecks them all.</summary>
        public bool HasAllFilterItemsChecked
        {
            get { return Values != null && Values.All(item => item.Checked); }
            set
            {
                foreach (var item in Values)
                    item.Checked = value;
                OnPropertyChanged("HasAllFilterItemsChecked");
                if (FilterStatusChanged != null)
                    FilterStatusChanged(FieldType);
            }
        }

        internal void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
