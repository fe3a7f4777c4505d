using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace VALLEMEX.UserControls
{
    /// <summary>
    /// An ObservableCollection whose AddRange adds many items with one Reset notification.
    /// </summary>
    public class SmartCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in new List<T>(items))
                Items.Add(item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
