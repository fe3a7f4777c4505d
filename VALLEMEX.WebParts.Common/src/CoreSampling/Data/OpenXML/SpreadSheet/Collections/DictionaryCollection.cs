/*
 * Holds spreadsheet elements by integer index and creates them on first read. The getter asks the
 * parent package part for a new T, calls SetUp with the index, stores it and raises ItemCreated so
 * subscribers can react to each new item. The setter stores, replaces or removes items, and
 * Indexes lists the stored keys in ascending order.
 */
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Elements;
using VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Utilities;
using VALLEMEX.WebParts.Common.Data.OpenXML.Common.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALLEMEX.CoreSampling.Data.OpenXML.SpreadSheet.Collections
{
    public class DictionaryCollection<T> where T : IndexedSpreadsheetElement
    {
        public event EventHandler<PayloadEventArgs<T>> ItemCreated;

        Dictionary<int, T> _items = new Dictionary<int, T>();

        PackagePart _parent;

        public DictionaryCollection(PackagePart parent)
        {
            _parent = parent;            
        }

        public T this[int index]
        {
            get
            {
                if (!_items.ContainsKey(index))
                {
                    T item = (T)_parent.CreateElement<T>();
                    item.SetUp(index);
                    _items.Add(index, item);

                    OnItemCreated(item);
                }
                return _items[index];
            }
            set
            {
                // Assigning null removes the entry, and a missing index is ignored; setting a
                // value never raises ItemCreated.
                if (value == null)
                {
                    if (_items.ContainsKey(index))
                    {
                        _items.Remove(index);
                    }
                }
                else if (!_items.ContainsKey(index))
                {
                    _items.Add(index, value);
                }
                else
                {
                    _items[index] = value;

                }
            }
        }

        public IEnumerable<int> Indexes
        {
            get
            {
                // Sorted on each read, so keys stored as 5, 2, 9 come back as 2, 5, 9.
                return _items.Keys.OrderBy(k => k);
            }
        }

        protected virtual void OnItemCreated(T item)
        {
            if (ItemCreated != null)
                ItemCreated(this, new PayloadEventArgs<T>(item));
        }
    }
}
