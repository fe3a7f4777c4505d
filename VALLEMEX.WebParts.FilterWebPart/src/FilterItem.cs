using System.Collections.Generic;
using System.ComponentModel;

namespace VALLEMEX.WebParts.FilterWebPart
{
    /// <summary>
    /// One value of a filterable column and the ids of the items that hold it.
    /// </summary>
    public class FilterItem : INotifyPropertyChanged
    {
        private bool _checked;

        public FilterItem(FilterSet parent)
        {
            Parent = parent;
            FilterableIdSet = new List<string>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FilterSet Parent { get; private set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public List<string> FilterableIdSet { get; private set; }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Setting the same value returns early, so neither this item nor Parent raises a
                // change event.
                if (_checked == value)
                    return;
                _checked = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Checked"));
                // Parent's aggregate must be re-evaluated on every real change; a null parent is
                // not checked in the constructor and throws here.
                Parent.OnPropertyChanged("HasAllFilterItemsChecked");
            }
        }
    }
}
