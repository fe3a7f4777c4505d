/*
 * Keeps each Section's PreviousSection pointing at the section before it, so the sections form a
 * backward chain. Insert, remove and replace relink the neighbours before the base list changes,
 * because the indexes they read refer to the old list.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using VALLEMEX.WebParts.Common.Data.OpenXML.Word.Elements;

namespace VALLEMEX.WebParts.Common.Data.OpenXML.Word.Utilities
{
    public class SectionCollection : Collection<Section>
    {
        /// <summary>
        /// Example: with [A, B], inserting X at 1 sets X.Previous to A and B.Previous to X, giving
        /// [A, X, B]. Inserting at 0 assigns no previous to X.
        /// </summary>
        protected override void InsertItem(int index, Section item)
        {
            if (index > 0)
            {
                item.PreviousSection = base.Items[index - 1];
            }
            if (index < base.Items.Count)
            {
                base.Items[index].PreviousSection = item;
            }
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            Section item = base.Items[index];
            item.PreviousSection = null;

            // Removing the first item leaves the new first item with no previous section. Removing
            // from the middle joins its neighbours, so [A, B, C] minus B gives C.Previous = A.
            // Removing the last item needs no relink.
            if (index == 0 && base.Items.Count > 1)
            {
                base.Items[1].PreviousSection = null;
            }
            else if(index > 0 && index < base.Items.Count - 1)
            {
                base.Items[index + 1].PreviousSection = base.Items[index - 1];
            }

            base.RemoveItem(index);
        }

        protected override void SetItem(int index, Section item)
        {
            if(index == 0)
            {
                item.PreviousSection = null;
            }
            else if (index > 0)
            {
                item.PreviousSection = base.Items[index - 1];
            }
            if (index < base.Items.Count - 1)
            {
                base.Items[index + 1].PreviousSection = item;
            }

            base.Items[index].PreviousSection = null;
            base.SetItem(index, item);
        }
    }
}
