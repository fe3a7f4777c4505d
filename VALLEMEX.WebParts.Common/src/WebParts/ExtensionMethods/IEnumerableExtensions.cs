using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace VALLEMEX.WebParts.ExtensionMethods
{
    /// <summary>
    /// Sequence helpers for binding and statistics.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Copies the items in enumeration order; a null sequence throws when enumerated.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> coll)
        {
            var c = new ObservableCollection<T>();
            foreach (var e in coll) c.Add(e);
            return c;
        }

        /// <summary>
        /// Extention method to generate a median value from an IEnumerable.
        /// </summary>
        /// <param name="source"> class extended by this method.</param>
        /// <returns> The median value; throws if the sequence is empty.</returns>
        public static double Median(this IEnumerable<double> source)
        {
            // Buffers the source so it is enumerated only once before sorting ascending.
            var list = source.ToList();
            int count = list.Count();

            if (count != 0)
            {
                // Lower middle index: 1 for four values, 2 for five.
                int midpoint = (count - 1) / 2;

                var sortedList = list.OrderBy(n => n);

                double median = sortedList.ElementAt(midpoint);

                // Even counts average the two middle values, e.g. {3,1,4,2} sorts to 1,2,3,4 and
                // gives (2+3)/2 = 2.5.
                if (count % 2 == 0)
                {
                    median = (median + sortedList.ElementAt(midpoint + 1)) / 2;
                }

                return median;
            }

            throw new InvalidOperationException("Sequence contains no elements");
        }
    }
}
