/*
 * Builds the row entries for a document dashboard filter from DocumentItemsData.DocumentItems.
 * Items are grouped by RowHeaderValue, then by ColumnHeaderValue, then by ID, and each row group
 * becomes one FilterGroupItem whose FileIDs string lists its columns and the IDs under each. The
 * four methods run the same pipeline and differ only in the ModifiedDate cutoff applied first:
 * none, seven days, one month or one year before the current local time. Each result is re-sorted
 * by the row value with spaces removed, the "(blank)" entry is moved to the end, and the three
 * date-limited methods also move the entry matching WebPartProperties.ListName to the front. Each
 * call enumerates the shared item collection at call time and returns a new list, and nothing is
 * kept between calls.
 */
using System.Linq;
using System.Collections.Generic;
using System;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// Stateless helpers. Every method reads the static item collection and WebPartProperties
    /// directly, so results depend on their contents at the moment of the call.
    /// </summary>
    public static class LinqQueries
    {
        /// <summary>
        /// Returns one entry per distinct RowHeaderValue across all items, with no date filter.
        /// Unlike the date-limited methods, it does not move a ListName entry to the front.
        /// </summary>
        public static List<FilterGroupItem> queryGroupByColumnFolderAllDates()
        {
            // Three-level grouping: row value, then column value within the row, then ID within
            // the column. GroupBy keeps first-appearance order from the source, so the column and
            // ID groups follow the order of DocumentItems, not a sort.
            var q = from d in DocumentItemsData.DocumentItems
                    group d by d.RowHeaderValue into g1
                    orderby g1.Key
                    select new
                    {
                        Value = g1.Key,
                        Count = g1.Count(),
                        SubGroups = from g2 in g1
                                    group g2 by g2.ColumnHeaderValue into g3
                                    select new
                                    {
                                        Value = g3.Key, 
                                        Count = g3.Count(),
                                        SubGroups = from g4 in g3 
                                                    group g4 by g4.ID into g5
                                                    select new
                                                    {
                                                        // Collapses all items sharing an ID within one row
                                                        // and column into one record. Single() throws
                                                        // InvalidOperationException if those items carry
                                                        // more than one distinct ModifiedDate or
                                                        // ModifiedUser, so duplicates are only accepted when
                                                        // they agree.
                                                        Key = g5.Key,
                                                        ModifiedDate = g5.Select(x => x.ModifiedDate).Distinct().Single(),
                                                        ModifiedUser = g5.Select(x => x.ModifiedUser).Distinct().Single()
                                                    }
                                   }
                    };


            List<FilterGroupItem> FilterGroupItemList = new List<FilterGroupItem>();
            // Held so the "(blank)" row can be moved to the end after sorting.
            FilterGroupItem blankItem = null;
            FilterGroupItem currentTree = null;

            // The query is deferred, so the grouping, and any exception from Single(), happens
            // here while the loop enumerates, not where q is declared.
            foreach (var column in q)
            {
                string id = "";
                FilterGroupItem item = new FilterGroupItem();
                item.Value = column.Value;
                // Used only as the sort key below, so "New Folder" sorts as "NewFolder".
                item.ValueNoSpaces = column.Value.Replace(" ", "");

                foreach (var folder in column.SubGroups)
                {
                    // Columns with a null or empty value add nothing to FileIDs and do not update
                    // the modified date or user.
                    if (!string.IsNullOrEmpty(folder.Value))
                    {
                        string k = folder.Value;
                        // Each column adds a segment "|column;id;id;". For example, column
                        // "Contracts" with IDs 4 and 7 followed by "Invoices" with ID 9 builds
                        // "|Contracts;4;7;|Invoices;9;".
                        id = id + "|" + k + ";";
                        var sgroup = folder.SubGroups.Select(i => i.Key);
                        id += String.Join(";", sgroup.ToArray());
                        id += ";";
                        // Overwritten for each non-empty column, so the row ends up with the date
                        // and user of the last ID group in the last non-empty column, in source
                        // order. This is not the most recent date. If every column is empty,
                        // neither field is set here.
                        item.ModifiedDate = folder.SubGroups.Last().ModifiedDate;
                        item.ModifiedUser = folder.SubGroups.Last().ModifiedUser;
                    }
                }

                // Drops the trailing separator. "|Contracts;4;7;|Invoices;9;" becomes
                // "|Contracts;4;7;|Invoices;9", and a row with no non-empty columns gets "".
                item.FileIDs = id.TrimEnd(';');

                FilterGroupItemList.Add(item);

                // Exact, case-sensitive match. If several rows had this value, only the last one
                // seen would be kept.
                if (item.Value == "(blank)")
                {
                    blankItem = item;
                }
            }

            // Replaces the key order from the query with ValueNoSpaces order. OrderBy is stable,
            // so rows whose values differ only by spaces keep their earlier relative order.
            var sortedQuery = from i in FilterGroupItemList
                              orderby i.ValueNoSpaces
                              select i;

            // The query has already captured the original list object, so clearing the variable
            // before ToList does not empty the result.
            FilterGroupItemList = null;
            FilterGroupItemList = sortedQuery.ToList();
            if (blankItem != null)
            {
                // Moves the "(blank)" row from its sorted position to the last slot.
                FilterGroupItemList.Remove(blankItem);
                FilterGroupItemList.Add(blankItem);
            }

            if (currentTree != null)
            {
                if (FilterGroupItemList.IndexOf(currentTree) != 0)
                {
                    FilterGroupItemList.Remove(currentTree);
                    FilterGroupItemList.Insert(0, currentTree);
                }
            }

            // The list can be empty when DocumentItems has no items.
            return FilterGroupItemList;
            
        }

        /// <summary>
        /// Same pipeline as the all-dates method, limited to items modified in the last seven days.
        /// It also promotes the row named by WebPartProperties.ListName.
        /// </summary>
        public static List<FilterGroupItem> queryGroupByColumnFolderLastWeek()
        {
            // The cutoff is inclusive and uses local time. An item modified exactly seven days
            // before the comparison still counts.
            var q = from d in DocumentItemsData.DocumentItems
                    where d.ModifiedDate >= DateTime.Now.AddDays(-7)
                    group d by d.RowHeaderValue into g1
                    orderby g1.Key
                    select new
                    {
                        Value = g1.Key,
                        Count = g1.Count(),
                        SubGroups = from g2 in g1
                                    group g2 by g2.ColumnHeaderValue into g3
                                    select new
                                    {
                                        Value = g3.Key,
                                        Count = g3.Count(),
                                        SubGroups = from g4 in g3
                                                    group g4 by g4.ID into g5
                                                    select new
                                                    {
                                                        Key = g5.Key,
                                                        ModifiedDate = g5.Select(x => x.ModifiedDate).Distinct().Single(),
                                                        ModifiedUser = g5.Select(x => x.ModifiedUser).Distinct().Single()
                                                    }
                                    }
                    };


            List<FilterGroupItem> FilterGroupItemList = new List<FilterGroupItem>();
            FilterGroupItem blankItem = null;
            FilterGroupItem currentTree = null;
            foreach (var column in q)
            {
                string id = "";
                FilterGroupItem item = new FilterGroupItem();
                item.Value = column.Value;
                // Sort key with spaces removed, as in the all-dates method.
                item.ValueNoSpaces = column.Value.Replace(" ", "");

                foreach (var folder in column.SubGroups)
                {
                    if (!string.IsNullOrEmpty(folder.Value))
                    {
                        string k = folder.Value;
                        // Builds the same "|column;id;id;" segments as the all-dates method.
                        id = id + "|" + k + ";";

                        var sgroup = folder.SubGroups.Select(i => i.Key);
                        id += String.Join(";", sgroup.ToArray());
                        id += ";";
                        // Holds the last ID group of the last non-empty column, not the latest
                        // date.
                        item.ModifiedDate = folder.SubGroups.Last().ModifiedDate;
                        item.ModifiedUser = folder.SubGroups.Last().ModifiedUser;

                    }
                }

                item.FileIDs = id.TrimEnd(';');

                FilterGroupItemList.Add(item);

                // Recorded for the move to the end after sorting.
                if (item.Value == "(blank)")
                {
                    blankItem = item;
                }

                // Exact match against the configured list name. The matching row is moved to the
                // front after the blank row has been moved to the end.
                if (item.Value == WebPartProperties.ListName)
                {
                    currentTree = item;
                }
            }

            var sortedQuery = from i in FilterGroupItemList
                              orderby i.ValueNoSpaces
                              select i;

            FilterGroupItemList = null;
            FilterGroupItemList = sortedQuery.ToList();

            if (blankItem != null)
            {
                FilterGroupItemList.Remove(blankItem);
                FilterGroupItemList.Add(blankItem);
            }

            if (currentTree != null)
            {
                // If a row is both "(blank)" and the list name, this step runs last, so that row
                // ends up first, not last.
                if (FilterGroupItemList.IndexOf(currentTree) != 0)
                {
                    FilterGroupItemList.Remove(currentTree);
                    FilterGroupItemList.Insert(0, currentTree);
                }
            }

            return FilterGroupItemList;
        }

        /// <summary>
        /// Same pipeline, limited to items modified within one calendar month of the current local
        /// time.
        /// </summary>
        public static List<FilterGroupItem> queryGroupByColumnFolderLastMonth()
        {
            // AddMonths clamps to the shorter month. From the 31st, the cutoff falls on the last
            // day of the previous month, so that window is shorter than 31 days.
            var q = from d in DocumentItemsData.DocumentItems
                    where d.ModifiedDate >= DateTime.Now.AddMonths(-1)
                    group d by d.RowHeaderValue into g1
                    orderby g1.Key
                    select new
                    {
                        Value = g1.Key,
                        Count = g1.Count(),
                        SubGroups = from g2 in g1
                                    group g2 by g2.ColumnHeaderValue into g3
                                    select new
                                    {
                                        Value = g3.Key,
                                        Count = g3.Count(),
                                        SubGroups = from g4 in g3
                                                    group g4 by g4.ID into g5
                                                    select new
                                                    {
                                                        Key = g5.Key,
                                                        ModifiedDate = g5.Select(x => x.ModifiedDate).Distinct().Single(),
                                                        ModifiedUser = g5.Select(x => x.ModifiedUser).Distinct().Single()
                                                    }
                                    }
                    };


            List<FilterGroupItem> FilterGroupItemList = new List<FilterGroupItem>();
            FilterGroupItem blankItem = null;
            FilterGroupItem currentTree = null;
            foreach (var column in q)
            {
                string id = "";
                FilterGroupItem item = new FilterGroupItem();
                item.Value = column.Value;
                item.ValueNoSpaces = column.Value.Replace(" ", "");

                foreach (var folder in column.SubGroups)
                {
                    if (!string.IsNullOrEmpty(folder.Value))
                    {
                        string k = folder.Value;
                        id = id + "|" + k + ";";

                        var sgroup = folder.SubGroups.Select(i => i.Key);
                        id += String.Join(";", sgroup.ToArray());
                        id += ";";
                        // Same last-group rule as above: source order, not the most recent
                        // modification.
                        item.ModifiedDate = folder.SubGroups.Last().ModifiedDate;
                        item.ModifiedUser = folder.SubGroups.Last().ModifiedUser;
                    }
                }

                item.FileIDs = id.TrimEnd(';');

                FilterGroupItemList.Add(item);

                if (item.Value == "(blank)")
                {
                    blankItem = item;
                }

                // Row promoted to the front when it matches WebPartProperties.ListName.
                if (item.Value == WebPartProperties.ListName)
                {
                    currentTree = item;
                }
            }

            var sortedQuery = from i in FilterGroupItemList
                              orderby i.ValueNoSpaces
                              select i;

            FilterGroupItemList = null;
            // Stable sort by ValueNoSpaces. The blank row and the list-name row are then moved.
            FilterGroupItemList = sortedQuery.ToList();
            if (blankItem != null)
            {
                FilterGroupItemList.Remove(blankItem);
                FilterGroupItemList.Add(blankItem);
            }

            if (currentTree != null)
            {
                if (FilterGroupItemList.IndexOf(currentTree) != 0)
                {
                    FilterGroupItemList.Remove(currentTree);
                    FilterGroupItemList.Insert(0, currentTree);
                }
            }

            return FilterGroupItemList;
        }

        /// <summary>
        /// Same pipeline, limited to items modified within one year of the current local time.
        /// </summary>
        public static List<FilterGroupItem> queryGroupByColumnFolderLastYear()
        {
            // AddYears keeps month and day. From a 29 February, it clamps to 28 February of the
            // previous year.
            var q = from d in DocumentItemsData.DocumentItems
                    where d.ModifiedDate >= DateTime.Now.AddYears(-1)
                    group d by d.RowHeaderValue into g1
                    orderby g1.Key
                    select new
                    {
                        Value = g1.Key,
                        Count = g1.Count(),
                        SubGroups = from g2 in g1
                                    group g2 by g2.ColumnHeaderValue into g3
                                    select new
                                    {
                                        Value = g3.Key,
                                        Count = g3.Count(),
                                        SubGroups = from g4 in g3
                                                    group g4 by g4.ID into g5
                                                    select new
                                                    {
                                                        Key = g5.Key,
                                                        ModifiedDate = g5.Select(x => x.ModifiedDate).Distinct().Single(),
                                                        ModifiedUser = g5.Select(x => x.ModifiedUser).Distinct().Single()
                                                    }
                                    }
                    };


            List<FilterGroupItem> FilterGroupItemList = new List<FilterGroupItem>();
            FilterGroupItem blankItem = null;
            FilterGroupItem currentTree = null;
            foreach (var column in q)
            {
                string id = "";
                FilterGroupItem item = new FilterGroupItem();
                item.Value = column.Value;
                item.ValueNoSpaces = column.Value.Replace(" ", "");

                foreach (var folder in column.SubGroups)
                {
                    if (!string.IsNullOrEmpty(folder.Value))
                    {
                        string k = folder.Value;
                        id = id + "|" + k + ";";

                        var sgroup = folder.SubGroups.Select(i => i.Key);
                        id += String.Join(";", sgroup.ToArray());
                        id += ";";
                        // Last non-empty column wins, as in the other methods.
                        item.ModifiedDate = folder.SubGroups.Last().ModifiedDate;
                        item.ModifiedUser = folder.SubGroups.Last().ModifiedUser;
                    }
                }

                item.FileIDs = id.TrimEnd(';');

                FilterGroupItemList.Add(item);

                if (item.Value == "(blank)")
                {
                    blankItem = item;
                }

                // The same row can match both "(blank)" and the list name. The front move below
                // then takes precedence.
                if (item.Value == WebPartProperties.ListName)
                {
                    currentTree = item;
                }
            }

            var sortedQuery = from i in FilterGroupItemList
                              orderby i.ValueNoSpaces
                              select i;

            FilterGroupItemList = null;
            FilterGroupItemList = sortedQuery.ToList();
            if (blankItem != null)
            {
                FilterGroupItemList.Remove(blankItem);
                FilterGroupItemList.Add(blankItem);
            }

            if (currentTree != null)
            {
                // Skips the move when the row already leads the list.
                if (FilterGroupItemList.IndexOf(currentTree) != 0)
                {
                    FilterGroupItemList.Remove(currentTree);
                    FilterGroupItemList.Insert(0, currentTree);
                }
            }

            // Ordering: list-name row first if present, then rows by ValueNoSpaces, then the
            // "(blank)" row.
            return FilterGroupItemList;
        }
    }
}
