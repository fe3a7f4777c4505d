/*
 * Builds the rows, columns, header cells and task cells of _grid from the Item elements in an XML
 * list. Settings on LayoutRoot decide how many columns there are, whether an Overdue column and a
 * Completed column come before the month columns, and whether a category column adds a label
 * column plus one row per distinct category. CreateMonthGrid works in a fixed order: it counts the
 * columns, collects sorted categories, lists the column keys in months, sizes columns and rows,
 * writes the header row, then fills each cell with controls for the tasks that match it. A task's
 * due date and status choose its column, and each cell shows at most maxTasksDisplayedPerPeriod
 * task buttons followed by one overflow control. Nothing here clears _grid, so any definitions or
 * children already in it stay, and the new ones are appended after them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {


        /// <summary>
        /// Creates the month grid.
        /// </summary>
        /// <param name="items">The items.</param>
        internal void CreateMonthGrid(XElement items)
        {

            // A non-empty web part setting replaces the maxLookAhead field. Because it is written
            // to the field and not to a local, the value stays on the instance and is what the
            // month loop further down reads again.
            if (!String.IsNullOrEmpty(LayoutRoot.maxLookAhead))
                maxLookAhead = LayoutRoot.maxLookAhead;
            // monthCount starts as the look-ahead and ends up as the number of grid columns.
            // Int32.Parse throws FormatException for non-numeric text and ArgumentNullException
            // for null, and nothing in this method catches either.
            int monthCount = Int32.Parse(maxLookAhead);




            // Extra columns are added for a category label column, for Overdue and for Completed.
            // These pairs add 2 for Overdue with a category and 1 for either alone. A showOverdue
            // value other than the exact, case-sensitive strings "True" or "False" adds nothing,
            // even with a category. Example: look-ahead "3", Overdue "True", Completed "True" and
            // a category column give 3 + 2 + 1 = 6 columns.
            if (LayoutRoot.showOverdue == "True" && !String.IsNullOrEmpty(LayoutRoot.categoryColumn)) monthCount += 2;
            else if (LayoutRoot.showOverdue == "True" && String.IsNullOrEmpty(LayoutRoot.categoryColumn)) monthCount += 1;
            else if (LayoutRoot.showOverdue == "False" && !String.IsNullOrEmpty(LayoutRoot.categoryColumn)) monthCount += 1;

            // Completed adds its column whatever the category setting is. The comparison is exact,
            // so "true" in lower case does not count.
            if (LayoutRoot.showCompleted == "True") monthCount += 1;

            // Descendants finds Item elements at any depth under items, not only direct children.
            // The query is lazy, so each later loop over data walks the XML again.
            var data = items.Descendants("Item"); //Get all "Item" tag

            #region Get columns to create in Header
            // months holds one key per data column in display order: the OverdueCol and
            // CompletedCol markers first, then month dates as text. The header and cell code tell
            // what kind of column they are in by comparing its key with the two markers.
            List<string> months = new List<string>();    //Create a list of month names


            // disCat ends up with the distinct category values, sorted, and a trailing "" when
            // some item had no category. The grid row of a category is its index plus one, because
            // row 0 holds the headers.
            List<string> disCat = new List<string>();

            // Records whether any item had no category, so that the blank group can be added after
            // sorting and not sorted in among the named ones.
            bool blankOccurReg = false;


            // Any exception while reading categories is swallowed. disCat then keeps whatever had
            // been added before the failure, not yet sorted and without the blank entry.
            try
            {
                // Selects the category attribute of every item, or null where an item lacks it.
                // Nothing is read until the foreach below enumerates the query.
                var distinctCategory =
                                from item in data
                                select item.Attribute(LayoutRoot.categoryColumn);

                // The foreach applies XAttribute's explicit string conversion. An item without the
                // attribute yields null, which is counted as blank just like "".
                foreach (string category in distinctCategory)
                {

                    // Blank values never enter disCat here. They only set the flag, so at most one
                    // blank row appears however many items lack a category.
                    if (string.IsNullOrEmpty(category))
                    {
                        blankOccurReg = true;
                    }
                    else
                    {
                        // Contains keeps each category only once. The check is ordinal and
                        // case-sensitive, so "A" and "a" become two separate rows.
                        if (!disCat.Contains(category)) disCat.Add(category);

                    }
                }
                // Sort uses the default string comparer, which is culture-sensitive, so category
                // rows follow the current culture's alphabetical order.
                disCat.Sort();

                if (blankOccurReg)
                {
                    // Adding the blank group after Sort puts it in the last category row, where
                    // the label cell shows it as "(blank)".
                    disCat.Add("");
                    blankOccurReg = false;

                }
            }
            catch
            {
            }
            // The Overdue key is added first, so when both options are on the order is Overdue,
            // Completed, then the months. The header blocks depend on that order when they number
            // the periods.
            if (LayoutRoot.showOverdue == "True")
             {              
                    
                    months.Add(OverdueCol);
                
             }

            if (LayoutRoot.showCompleted == "True")
            {

                months.Add(CompletedCol);

            }

            
            // Month keys start at the StartofMonth() of today and step forward with AddMonths(1).
            DateTime startDate = System.DateTime.Today.StartofMonth();
            // The loop runs maxLookAhead + 1 times, for i from 0 through the value inclusive. Each
            // key is written with DateTime.ToString() and read back later with DateTime.Parse, and
            // both use the current culture. Example: look-ahead "3" adds four keys, for the
            // current month and the three after it.
            for (int i = 0; i <= Int32.Parse(maxLookAhead); i++)
            {

                // After this loop, with a category column months.Count equals monthCount, and
                // without one it is monthCount + 1. Only the columns that exist read a key, in
                // order from the first key.
                months.Add(startDate.ToString());

                startDate = startDate.AddMonths(1);
            }
           
            #endregion

            //Generate Dynamic Number of Columns
            #region Parse Column width

            double totalGridWidth = 0;

            // Adds one ColumnDefinition per column counted in monthCount, and totalGridWidth sums
            // the same widths as they are added.
            for (int i = 0; i < monthCount; i++)
            {


                // Column 0 is the category label column when a category column is configured.
                // Otherwise it is the first data column.
                if (i == 0)
                {
                    if (!String.IsNullOrEmpty(LayoutRoot.categoryColumn))
                    {
                        // The label column uses rowHeaderWidth, or 100 when that is empty.
                        // Example: no rowHeaderWidth, columnWidth "90" and 6 columns give 100 + 5
                        // × 90 = 550.
                        if (!String.IsNullOrEmpty(LayoutRoot.rowHeaderWidth))
                        {

                            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.rowHeaderWidth)) });
                            totalGridWidth += Double.Parse(LayoutRoot.rowHeaderWidth);
                        }
                        else
                        {
                            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
                            totalGridWidth += 100;
                        }

                    }
                    else
                    {
                        // Without a category, column 0 uses columnWidth with no fallback. An empty
                        // or non-numeric columnWidth makes Double.Parse throw here, even though
                        // the other columns would fall back to 80.
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.columnWidth)) });
                        totalGridWidth += Double.Parse(LayoutRoot.columnWidth);
                    }

                }
                else
                {
                    // Data columns use columnWidth, or 80 when it is empty. Example: empty
                    // columnWidth, no category and 4 columns: column 0 throws first, before this
                    // default is ever used.
                    if (!String.IsNullOrEmpty(LayoutRoot.columnWidth))
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.columnWidth)) });
                        totalGridWidth += Double.Parse(LayoutRoot.columnWidth);
                    }
                    else
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(80) });
                        totalGridWidth += 80;
                    }

                }

            }
            // An explicit Width makes the grid exactly as wide as the sum of its columns instead
            // of taking its size from its container.
            _grid.Width = totalGridWidth;

            #endregion
            #region Parse row header
            //Add the required number of rows
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                // Row 0 holds the headers and rows 1 through disCat.Count hold one category each.
                // The test before this loop compares with string.Empty, so a null categoryColumn
                // also lands in this branch, unlike the IsNullOrEmpty tests elsewhere.
                // Count<string>() on a list returns its Count.
                for (int i = 0; i < (disCat.Count<string>() + 1); i++)
                {
                    _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }
            }
            else
            {
                // Without categories the grid has exactly two rows: headers in row 0 and a single
                // row of task cells in row 1.
                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            }
            #endregion
            //Add header
            #region Build headers
            DateTime runningMonth = new DateTime();
            // There is one header block per combination of showOverdue and showCompleted, each
            // tested against the exact strings "True" and "False". Any other value matches no
            // block and leaves row 0 without headers. In every block the current month is labelled
            // period 1.
            if (String.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                // Overdue only, no category: months is Overdue, current month, next month, and so
                // on. Column 0 is Overdue and column i from 1 on is labelled period i. Example:
                // column 2 reads period 2 with the month after the current one.
                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 0; i < monthCount; i++)
                    {
                        // The -1 margins on the left, top and bottom make each header border
                        // overlap its neighbours by one pixel. The style is looked up in Resources
                        // by key, and the as cast gives null when the key is missing.
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        // The attached Grid.Row and Grid.Column values place the border. Without
                        // them it would sit in cell 0,0 along with everything else.
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        // A column with no matching key in months takes the else branch, which
                        // continues the month sequence from runningMonth.
                        if (i < months.Count)
                        {
                            if (months[i] != OverdueCol)
                            {
                                // The period number is i because Overdue takes index 0, so the
                                // current month at index 1 reads period 1.
                                TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + i.ToString() };
                                sp.Children.Add(yearMonthNumber);
                                // The header shows the abbreviated month name from the MMM format
                                // and the four-digit year. The key is parsed back from the
                                // culture-formatted text stored earlier.
                                TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i])).ToString() + " " + DateTime.Parse(months[i]).Year };
                                sp.Children.Add(header);
                                // runningMonth is set to the month after the one just labelled, so
                                // a fallback column continues one month later.
                                runningMonth = DateTime.Parse(months[i]).AddMonths(1);
                            }
                            else
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 50, TextAlignment = System.Windows.TextAlignment.Left, Text = OverdueCol };
                                sp.Children.Add(header);
                            }
                        }
                        else
                        {
                            // The fallback label uses i + 1 and takes its month from runningMonth,
                            // which then moves forward one month for the next fallback column.
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i + 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }

                // Completed only, no category: this mirrors the Overdue-only block, with
                // CompletedCol at index 0 shown in a 60-wide text block. Column 1 is the current
                // month, labelled period 1.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "False")
                {
                    for (int i = 0; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        if (i < months.Count)
                        {
                            if (months[i] != CompletedCol)
                            {
                                TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + i.ToString() };
                                sp.Children.Add(yearMonthNumber);
                                TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i])).ToString() + " " + DateTime.Parse(months[i]).Year };
                                sp.Children.Add(header);
                                runningMonth = DateTime.Parse(months[i]).AddMonths(1);
                            }
                            else
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = CompletedCol };
                                sp.Children.Add(header);
                            }
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i + 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }

                // Both on, no category: months is Overdue, Completed, current month, and so on.
                // The months therefore start at column 2.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "True")
                {
                    for (int i = 0; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        if (i < months.Count)
                        {
                            // Puts the Overdue label in column 0.
                            if (months[i] == OverdueCol)
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 50, TextAlignment = System.Windows.TextAlignment.Left, Text = OverdueCol };
                                sp.Children.Add(header);

                            }
                            // This is a separate if and not an else-if, so an Overdue key also
                            // reaches the else below. There the inner filter stops it from getting
                            // a month label.
                            if (months[i] == CompletedCol)
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = CompletedCol };
                                sp.Children.Add(header);
                            }
                            else
                            {
                                if (i < months.Count)
                                {
                                    // Leaves out both marker keys, so DateTime.Parse only ever
                                    // sees month text.
                                    if (months[i] != OverdueCol && months[i] != CompletedCol)
                                    {
                                        // The period is i - 1 because two marker columns come
                                        // first. Column 2 reads period 1 and column 3 reads period
                                        // 2.
                                        TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 1).ToString() };
                                        sp.Children.Add(yearMonthNumber);
                                        TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i])).ToString() + " " + DateTime.Parse(months[i]).Year };
                                        sp.Children.Add(header);
                                        runningMonth = DateTime.Parse(months[i]).AddMonths(1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }

                // Neither option on, no category: months holds only month keys. Column i shows
                // month i and is labelled i + 1, so column 0 is period 1, the current month.
                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 0; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        // This StackPanel has no VerticalAlignment, so its text keeps the default
                        // alignment inside the border, unlike the centred headers in the other
                        // blocks.
                        StackPanel sp = new StackPanel();
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        if (i < months.Count)
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i + 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i])).ToString() + " " + DateTime.Parse(months[i]).Year };
                            sp.Children.Add(header);
                            runningMonth = DateTime.Parse(months[i]).AddMonths(1);
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i + 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }
            }
            else
            {

                // With a category, column 0 is the label column and gets no header cell, so the
                // loops start at 1 and read months[i - 1]. Overdue only: column 1 is Overdue and
                // column 2 is the current month, labelled i - 1 = period 1.
                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 1; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        // The key index is shifted by one for the label column, so the bound check
                        // compares i - 1 with months.Count.
                        if (i - 1 < months.Count)
                        {
                            if (months[i - 1] != OverdueCol)
                            {
                                TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 1).ToString() };
                                sp.Children.Add(yearMonthNumber);
                                TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i - 1])).ToString() + " " + DateTime.Parse(months[i - 1]).Year };
                                sp.Children.Add(header);
                                runningMonth = DateTime.Parse(months[i - 1]).AddMonths(1);
                            }
                            else
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 50, TextAlignment = System.Windows.TextAlignment.Left, Text = OverdueCol };
                                sp.Children.Add(header);
                            }
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }

                // Completed only with a category, with the same one-column shift: column 1 is
                // Completed and column 2 is the current month, labelled period 1.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "False")
                {
                    for (int i = 1; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        if (i - 1 < months.Count)
                        {
                            if (months[i - 1] != CompletedCol)
                            {
                                TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 1).ToString() };
                                sp.Children.Add(yearMonthNumber);
                                TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i - 1])).ToString() + " " + DateTime.Parse(months[i - 1]).Year };
                                sp.Children.Add(header);
                                runningMonth = DateTime.Parse(months[i - 1]).AddMonths(1);
                            }
                            else
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = CompletedCol };
                                sp.Children.Add(header);
                            }
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }

                // Both on with a category: column 1 is Overdue, column 2 is Completed and column 3
                // is the current month.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "True")
                {
                    for (int i = 1; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        if (i - 1 < months.Count)
                        {
                            if (months[i - 1] == OverdueCol)
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 50, TextAlignment = System.Windows.TextAlignment.Left, Text = OverdueCol };
                                sp.Children.Add(header);

                            }
                            // This is a separate if, as in the block without categories. An
                            // Overdue key also reaches its else, and the inner filter below keeps
                            // it from being treated as a month.
                            if (months[i - 1] == CompletedCol)
                            {
                                TextBlock header = new TextBlock() { HorizontalAlignment = System.Windows.HorizontalAlignment.Right, VerticalAlignment = System.Windows.VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = CompletedCol };
                                sp.Children.Add(header);
                            }
                            else
                            {
                                if (i - 1 < months.Count)
                                {
                                    if (months[i - 1] != OverdueCol && months[i - 1] != CompletedCol)
                                    {
                                        // The label column and the two marker columns come before
                                        // the months. i - 2 makes column 3 read period 1 and
                                        // column 4 read period 2.
                                        TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 2).ToString() };
                                        sp.Children.Add(yearMonthNumber);
                                        TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i - 1])).ToString() + " " + DateTime.Parse(months[i - 1]).Year };
                                        sp.Children.Add(header);
                                        runningMonth = DateTime.Parse(months[i - 1]).AddMonths(1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + (i - 1).ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }

                // Neither option on with a category: column i shows months[i - 1] and is labelled
                // period i, so column 1 is the current month, period 1.
                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 1; i < monthCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources["HeaderCellBorderStyle"] as Style
                        };
                        headerCellBorder.SetValue(Grid.RowProperty, 0);
                        headerCellBorder.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel();
                        headerCellBorder.Child = sp;
                        _grid.Children.Add(headerCellBorder);
                        if (i - 1 < months.Count)
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + i.ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", DateTime.Parse(months[i - 1])).ToString() + " " + DateTime.Parse(months[i - 1]).Year };
                            sp.Children.Add(header);
                            runningMonth = DateTime.Parse(months[i - 1]).AddMonths(1);
                        }
                        else
                        {
                            TextBlock yearMonthNumber = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = LayoutRoot.period + " " + i.ToString() };
                            sp.Children.Add(yearMonthNumber);
                            TextBlock header = new TextBlock() { TextWrapping = TextWrapping.Wrap, Height = 15, Width = 60, TextAlignment = System.Windows.TextAlignment.Left, Text = string.Format("{0:MMM}", runningMonth).ToString() + " " + runningMonth.Year };
                            sp.Children.Add(header);
                            runningMonth = runningMonth.AddMonths(1);
                        }
                    }
                }
            }
            #endregion


            #region Populate menu items in cell
            #region Build column oriented

            // Fills the task cells. With a category, each category row gets a label cell in column
            // 0 and a task cell in every data column. Without one, row 1 gets a task cell per
            // column. Within a cell, tasks are added in XML document order.
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                // The stripe style alternates by category row. Even-numbered grid rows use
                // InnerCellEvenBorderStyle and odd ones use InnerCellOddBorderStyle, so the first
                // category row gets the odd style.
                string styleBorder;    //Used to determine the alternate stripes on the grid

                // Here col is the grid row and equals the disCat index plus one, because row 0
                // holds the headers.
                for (int col = 1; col <= disCat.Count<string>(); col++)
                {
                    if ((col % 2) == 0)
                        styleBorder = "InnerCellEvenBorderStyle";              //Even Rows
                    else
                        styleBorder = "InnerCellOddBorderStyle";

                    // Here row is the grid column. Column 0 is the category label, and columns 1
                    // through monthCount - 1 map to months[row - 1].
                    for (int row = 0; row < monthCount; row++)
                    {
                        // rowCount counts buttons in Overdue and month cells, and completeCount
                        // counts buttons in Completed and month cells. maximumReached allows one
                        // overflow control per cell. All three are declared inside this loop, so
                        // the cap starts again from zero for every cell.
                        int rowCount, completeCount;
                        rowCount = 0;
                        completeCount = 0;
                        Boolean maximumReached = false;

                        // The border is added to the grid only at the end of this iteration, after
                        // its content has been built.
                        Border btnBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources[styleBorder] as Style
                        };
                        btnBorder.SetValue(Grid.RowProperty, col);
                        btnBorder.SetValue(Grid.ColumnProperty, row);

                        // Column 0 shows the category name. The "" group appended after sorting is
                        // shown as "(blank)".
                        if (row == 0)
                        {
                            TextBlock categoryName = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,

                                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                Margin = new Thickness(0, 2, 0, 0),
                                Text = string.IsNullOrEmpty(disCat[col - 1]) ? "(blank)" : disCat[col - 1]
                            };
                            btnBorder.Child = categoryName;
                        }
                        else
                        {

                            // The StackPanel stacks the cell's task controls vertically, in the
                            // order the tasks are added below.
                            StackPanel categoryItems = new StackPanel();
                            btnBorder.Child = categoryItems;



                            // This query is deferred and runs again for every cell, scanning all
                            // items each time. A missing category attribute reads as "". An empty
                            // category matches items whose value is "" or absent, which is why
                            // blanks were kept in disCat.
                            var existingItems =
                            from item in data
                            where ((string)item.Attribute(LayoutRoot.categoryColumn) ?? "") == disCat[col - 1]
                            select item;



                            foreach (var existingItem in existingItems)
                            {
                                // Every item in the category has its due date parsed before any
                                // column rule is checked, even when no rule will apply. A missing
                                // due-date attribute makes .Value throw NullReferenceException,
                                // and text that is not a date makes Parse throw FormatException.
                                // Neither is caught in this method.
                                DateTime dueDate = DateTime.Parse(existingItem.Attribute(LayoutRoot.dueDateColumn).Value);

                                #region Apply column rules
                                // months is indexed with row - 1 because column 0 is the label
                                // column.
                                if (row - 1 < months.Count)
                                {
                                    // The Overdue column takes tasks due strictly before today. A
                                    // task due today is left out here and falls under the
                                    // month-column rule, which needs a due date of today or later.
                                    if (months[row - 1] == OverdueCol)
                                    {
                                        // With a status column, completed tasks are kept out of
                                        // Overdue. The status attribute is read with .Value
                                        // directly, so every overdue item needs it. The comparison
                                        // with statusColumnCompleted is exact and case-sensitive.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            if (dueDate < DateTime.Today && existingItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Example with maxTasksDisplayedPerPeriod of 3 and
                                                // five overdue tasks in the cell: tasks 1 to 3 get
                                                // buttons, task 4 adds the overflow control and task
                                                // 5 adds an empty TextBlock.
                                                if (rowCount < maxTasksDisplayedPerPeriod)
                                                {
                                                    // When buttonFormat equals Button, CreateButton
                                                    // builds the task control. Any other value uses
                                                    // CreateHButton instead.
                                                    if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(CreateButton(existingItem));
                                                    else categoryItems.Children.Add(CreateHButton(existingItem));
                                                    rowCount++;
                                                }
                                                else
                                                {
                                                    // In this else rowCount is already at the cap, so
                                                    // only maximumReached decides. The first task past
                                                    // the cap adds one CreateEButton or
                                                    // CreateEHyperlinkButton control.
                                                    if (rowCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(this.CreateEButton());
                                                        else categoryItems.Children.Add(CreateEHyperlinkButton());
                                                        maximumReached = true;
                                                    }
                                                    else
                                                    {
                                                        // Each later task past the cap adds a TextBlock with
                                                        // no text, so the panel gains one empty child per
                                                        // hidden task.
                                                        TextBlock statusIndicator = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,

                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        categoryItems.Children.Add(statusIndicator);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status column, every task due before today
                                            // counts as overdue, whatever its state.
                                            if (dueDate < DateTime.Today)
                                            {
                                                if (rowCount < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(CreateButton(existingItem));
                                                    else categoryItems.Children.Add(CreateHButton(existingItem));
                                                    rowCount++;
                                                }
                                                else
                                                {
                                                    if (rowCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(this.CreateEButton());
                                                        else categoryItems.Children.Add(CreateEHyperlinkButton());
                                                        maximumReached = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock statusIndicator = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,

                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        categoryItems.Children.Add(statusIndicator);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    else if (months[row - 1] == CompletedCol)
                                    {
                                        // The Completed column shows tasks whose status equals
                                        // statusColumnCompleted, whatever their due date. With no
                                        // status column configured, the empty else leaves the cell
                                        // empty.
                                        if (!String.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            if (existingItem.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                // completeCount caps the Completed cell the same way
                                                // rowCount caps the Overdue cell, with the same
                                                // overflow control and empty TextBlocks.
                                                if (completeCount < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(CreateButton(existingItem));
                                                    else categoryItems.Children.Add(this.CreateHButton(existingItem));
                                                    completeCount++;
                                                }
                                                else
                                                {
                                                    if (completeCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(this.CreateEButton());
                                                        else categoryItems.Children.Add(CreateEHyperlinkButton());
                                                        maximumReached = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock statusIndicator = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,

                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        categoryItems.Children.Add(statusIndicator);
                                                    }
                                                }
                                            }
                                        }
                                        else { }
                                    }

                                    else
                                    {
                                        // A task goes into a month column only when it is due
                                        // today or later, the column's key equals its due date's
                                        // StartofMonth(), and, with a status column, it is not
                                        // completed. A task due earlier in the current month is
                                        // therefore not in that month's column, and appears under
                                        // Overdue only if that column exists.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            if (dueDate >= DateTime.Today)
                                            {
                                                if (months[row - 1] != OverdueCol && months[row - 1] != CompletedCol)
                                                {
                                                    // Both sides of the equality come from
                                                    // StartofMonth(). The column key is parsed back from
                                                    // the text stored for it, so it matches the tasks of
                                                    // that same month.
                                                    if (DateTime.Parse(months[row - 1]) == dueDate.StartofMonth() && existingItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                                    {
                                                        // Both counters go up together in month cells, so
                                                        // they stay equal here. Testing both against the cap
                                                        // gives the same result as testing either one.
                                                        if (rowCount < maxTasksDisplayedPerPeriod && completeCount < maxTasksDisplayedPerPeriod)
                                                        {
                                                            if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(CreateButton(existingItem));
                                                            else categoryItems.Children.Add(CreateHButton(existingItem));
                                                            rowCount++;
                                                            completeCount++;
                                                        }
                                                        else
                                                        {
                                                            if (rowCount >= maxTasksDisplayedPerPeriod && completeCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                            {
                                                                if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(this.CreateEButton());
                                                                else categoryItems.Children.Add(CreateEHyperlinkButton());
                                                                maximumReached = true;
                                                            }
                                                            else
                                                            {
                                                                TextBlock statusIndicator = new TextBlock()
                                                                {
                                                                    TextWrapping = TextWrapping.Wrap,

                                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                    Margin = new Thickness(0, 0, 0, 0)
                                                                };
                                                                categoryItems.Children.Add(statusIndicator);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status column, completed tasks are not
                                            // filtered out of month columns, so they can appear
                                            // there as well as nowhere else.
                                            if (dueDate >= DateTime.Today)
                                            {
                                                if (months[row - 1] != OverdueCol && months[row - 1] != CompletedCol)
                                                {
                                                    if (DateTime.Parse(months[row - 1]) == dueDate.StartofMonth())
                                                    {
                                                        if (rowCount < maxTasksDisplayedPerPeriod && completeCount < maxTasksDisplayedPerPeriod)
                                                        {
                                                            if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(CreateButton(existingItem));
                                                            else categoryItems.Children.Add(CreateHButton(existingItem));
                                                            rowCount++;
                                                            completeCount++;
                                                        }
                                                        else
                                                        {
                                                            if (rowCount >= maxTasksDisplayedPerPeriod && completeCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                            {
                                                                if (LayoutRoot.buttonFormat == Button) categoryItems.Children.Add(this.CreateEButton());
                                                                else categoryItems.Children.Add(CreateEHyperlinkButton());
                                                                maximumReached = true;
                                                            }
                                                            else
                                                            {
                                                                TextBlock statusIndicator = new TextBlock()
                                                                {
                                                                    TextWrapping = TextWrapping.Wrap,

                                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                    Margin = new Thickness(0, 0, 0, 0)
                                                                };
                                                                categoryItems.Children.Add(statusIndicator);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                        }
                        // Each iteration adds one border, so this branch gives the grid
                        // disCat.Count × monthCount cells below the header row.
                        _grid.Children.Add(btnBorder);
                    }
                }
            }
            #endregion
            #region Build header oriented
            else
            {
                // Without a category there is one task cell per column in grid row 1. months is
                // read with row directly because there is no label column.
                for (int row = 0; row < monthCount; row++)
                {
                    int rowCount, completeCount;
                    rowCount = 0;
                    completeCount = 0;
                    Boolean maximumReached = false;

                    // Every cell uses the odd stripe style because there is only a single task
                    // row.
                    Border btnBorder = new Border()
                    {
                        Margin = new Thickness(-1, -1, 0, -1),
                        Style = Resources["InnerCellOddBorderStyle"] as Style
                    };
                    // All task cells share grid row 1, under the headers in row 0.
                    btnBorder.SetValue(Grid.RowProperty, 1);
                    btnBorder.SetValue(Grid.ColumnProperty, row);
                    StackPanel sp = new StackPanel();
                    btnBorder.Child = sp;

                    // Each column scans all items, so the work grows with columns × items, and the
                    // lazy data query walks the XML again for each column.
                    foreach (XElement hItem in data)
                    {

                        // The due date is parsed for every item in every column, and it fails in
                        // the same ways as in the category branch.
                        DateTime dueDate = DateTime.Parse(hItem.Attribute(LayoutRoot.dueDateColumn).Value);

                        #region Apply header rules
                        // Same rules as the category branch. The Overdue cell takes tasks due
                        // before today and, with a status column, not completed.
                        if (row < months.Count)
                        {
                            if (months[row] == OverdueCol)
                            {
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    if (dueDate < DateTime.Today && hItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                    {
                                        // At most maxTasksDisplayedPerPeriod overdue buttons go
                                        // into this cell, and rowCount starts again at zero for
                                        // the next column.
                                        if (rowCount < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button) sp.Children.Add(CreateButton(hItem));
                                            else sp.Children.Add(CreateHButton(hItem));
                                            rowCount++;
                                        }
                                        else
                                        {
                                            // rowCount is already at the cap here, so the first
                                            // extra task adds the overflow control and later ones
                                            // add empty TextBlocks.
                                            if (rowCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                            {
                                                if (LayoutRoot.buttonFormat == Button) sp.Children.Add(this.CreateEButton());
                                                else sp.Children.Add(CreateEHyperlinkButton());
                                                maximumReached = true;
                                            }
                                            else
                                            {
                                                TextBlock itemStatus = new TextBlock()
                                                {
                                                    TextWrapping = TextWrapping.Wrap,

                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0)
                                                };
                                                sp.Children.Add(itemStatus);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (dueDate < DateTime.Today)
                                    {
                                        if (rowCount < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button) sp.Children.Add(CreateButton(hItem));
                                            else sp.Children.Add(CreateHButton(hItem));
                                            rowCount++;
                                        }
                                        else
                                        {
                                            if (rowCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                            {
                                                if (LayoutRoot.buttonFormat == Button) sp.Children.Add(this.CreateEButton());
                                                else sp.Children.Add(CreateEHyperlinkButton());
                                                maximumReached = true;
                                            }
                                            else
                                            {
                                                TextBlock itemStatus = new TextBlock()
                                                {
                                                    TextWrapping = TextWrapping.Wrap,

                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0)
                                                };
                                                sp.Children.Add(itemStatus);
                                            }
                                        }
                                    }
                                }
                            }

                            else if (months[row] == CompletedCol)
                            {
                                // The Completed cell takes tasks whose status equals
                                // statusColumnCompleted, whatever their due date. With no status
                                // column it stays empty.
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    if (hItem.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                    {
                                        // completeCount caps this cell. Example with a cap of 2
                                        // and four completed tasks: two buttons, one overflow
                                        // control, then one empty TextBlock.
                                        if (completeCount < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button) sp.Children.Add(CreateButton(hItem));
                                            else sp.Children.Add(CreateHButton(hItem));
                                            completeCount++;
                                        }
                                        else
                                        {
                                            if (completeCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                            {
                                                if (LayoutRoot.buttonFormat == Button) sp.Children.Add(this.CreateEButton());
                                                else sp.Children.Add(CreateEHyperlinkButton());
                                                maximumReached = true;
                                            }
                                            else
                                            {
                                                TextBlock itemStatus = new TextBlock()
                                                {
                                                    TextWrapping = TextWrapping.Wrap,

                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0)
                                                };
                                                sp.Children.Add(itemStatus);
                                            }
                                        }
                                    }
                                }
                                else { }
                            }
                            else
                            {
                                // A task goes into a month cell when it is due today or later, its
                                // due date's StartofMonth() equals the key, and, with a status
                                // column, it is not completed.
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    if (dueDate >= DateTime.Today)
                                    {
                                        if (months[row] != OverdueCol && months[row] != CompletedCol)
                                        {
                                            if (DateTime.Parse(months[row]) == dueDate.StartofMonth() && hItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // rowCount and completeCount move together in month
                                                // cells, so the cap is reached on both at the same
                                                // task.
                                                if (rowCount < maxTasksDisplayedPerPeriod && completeCount < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button) sp.Children.Add(CreateButton(hItem));
                                                    else sp.Children.Add(CreateHButton(hItem));
                                                    rowCount++;
                                                    completeCount++;
                                                }
                                                else
                                                {
                                                    if (rowCount >= maxTasksDisplayedPerPeriod && completeCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button) sp.Children.Add(this.CreateEButton());
                                                        else sp.Children.Add(CreateEHyperlinkButton());
                                                        maximumReached = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock itemStatus = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,

                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        sp.Children.Add(itemStatus);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a status column, month cells take every task due
                                    // today or later in that month, completed or not.
                                    if (dueDate >= DateTime.Today)
                                    {
                                        if (months[row] != OverdueCol && months[row] != CompletedCol)
                                        {
                                            if (DateTime.Parse(months[row]) == dueDate.StartofMonth())
                                            {
                                                if (rowCount < maxTasksDisplayedPerPeriod && completeCount < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button) sp.Children.Add(CreateButton(hItem));
                                                    else sp.Children.Add(CreateHButton(hItem));
                                                    rowCount++;
                                                    completeCount++;
                                                }
                                                else
                                                {
                                                    if (rowCount >= maxTasksDisplayedPerPeriod && completeCount >= maxTasksDisplayedPerPeriod && !maximumReached)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button) sp.Children.Add(this.CreateEButton());
                                                        else sp.Children.Add(CreateEHyperlinkButton());
                                                        maximumReached = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock itemStatus = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,

                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        sp.Children.Add(itemStatus);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    // The finished cell is added to the grid. This branch adds monthCount cells in
                    // all, one per column.
                    _grid.Children.Add(btnBorder);
                }

            }
            #endregion
            #endregion
        }
    }
}
