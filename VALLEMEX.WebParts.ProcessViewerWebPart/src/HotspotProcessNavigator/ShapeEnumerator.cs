/*
 * Wraps a generic List and acts as its own enumerator. Add and the indexer read and write the
 * inner list, and the non-generic GetEnumerator returns this same instance, so foreach walks the
 * list through one index stored on the object. Every loop over the same instance therefore shares
 * that position. MoveNext puts it back to -1 after the last item, so the next loop starts from the
 * beginning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;

namespace HotspotProcessNavigator
{
    public class ShapeEnumerator<T>:IEnumerable,IEnumerator
    {
        private List<T> getshapeDetail = new List<T>();
        private int indx = -1;
        public int Length
        {
            get { return getshapeDetail.Count; }
        }

        object IEnumerator.Current
        {
            get
            {
                // Before the first MoveNext, or after a reset, the index is -1 and Current is
                // null.
                if (indx != -1)
                {
                    return getshapeDetail[indx];
                }
                else
                    return null;
            }
        }
        public void Add(T Object)
        {
            getshapeDetail.Add(Object);
        }
        public T this[int index]
        {
            get
            {
                return getshapeDetail[index];
            }
            set
            {
                getshapeDetail[index] = value;
            }
        }
 
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this;
        }
 
        public bool MoveNext()
        {
            // For an empty list, Count - 1 is -1 and already equals the starting index, so the
            // first call returns false.
            if (indx == getshapeDetail.Count - 1)
            {
                Reset(); return false;
            }
            indx++;
            return true;
        }
 
        public void Reset()
        {
            indx = -1;
        }
    }
}
