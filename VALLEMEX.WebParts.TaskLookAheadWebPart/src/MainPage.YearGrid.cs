/*
 * Builds a year-by-year look-ahead table of task items inside _grid, using an XML element that
 * contains Item elements and string settings read from LayoutRoot. CreateYearGrid first works out
 * the number of grid columns and an ordered list of column keys: the optional OverdueCol and
 * CompletedCol markers, then start-of-year date strings. It then adds column and row definitions,
 * a header row, and finally the body cells, and all of these steps read that same key list. When a
 * category column is configured, each distinct category value gets its own body row with a label
 * cell in column 0; otherwise every item is placed in one body row. Each body cell stacks one
 * button per matching item, up to maxTasksDisplayedPerPeriod per cell. When both flags are exactly
 * True or False, a look-ahead of N gives N year columns in every flag combination: the first is
 * the current year, labelled with the period text and 1, and the last is N - 1 years ahead.
 */
namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Xml.Linq;
    using VALLEMEX.WebParts.Common;
    using VALLEMEX.WebParts;

    public partial class MainPage : UserControl
    {
        #region CreateYear1Grid
        /// <summary>
        /// Reads every layout setting from LayoutRoot on each call. Column definitions, row
        /// definitions and child borders are appended to whatever _grid already holds, and nothing
        /// here removes earlier ones. Only the Item descendants of items are read. Each Item needs
        /// a parsable due-date attribute, and it also needs the status attribute when a status
        /// column is named. showOverdue and showCompleted are compared against the exact strings
        /// True and False. Any other value, including a different casing, matches none of the flag
        /// branches below, so no header cells are drawn in that case.
        /// </summary>
        internal void CreateYearGrid(XElement items)
        {
            // A non-empty maxLookAhead from LayoutRoot overwrites the maxLookAhead field itself,
            // so the new value stays in the field after this call. An empty or null setting keeps
            // whatever value the field already holds.
            if (!string.IsNullOrEmpty(LayoutRoot.maxLookAhead))
                maxLookAhead = LayoutRoot.maxLookAhead;

            // The base column count is the look-ahead as an integer. Text that is not a whole
            // number makes Int32.Parse throw FormatException before any definition or cell is
            // added to _grid.
            int columns = Int32.Parse(maxLookAhead);

            // Adds one column for the Overdue marker and one for the category label column, each
            // only when it is shown. Example: maxLookAhead 3, showOverdue True, a category column
            // set and showCompleted True gives 3 + 2 + 1 = 6 columns: label, Overdue, Completed
            // and three years. If showOverdue is neither True nor False, none of these three tests
            // matches, so the label column is not counted either.
            if (LayoutRoot.showOverdue == "True" && !string.IsNullOrEmpty(LayoutRoot.categoryColumn))
                columns += 2;
            else if (LayoutRoot.showOverdue == "True" && string.IsNullOrEmpty(LayoutRoot.categoryColumn))
                columns++;
            else if (LayoutRoot.showOverdue == "False" && !string.IsNullOrEmpty(LayoutRoot.categoryColumn))
                columns++;

            // The Completed marker column is counted only for the exact string True.
            if (LayoutRoot.showCompleted == "True")
                columns++;

            // Descendants finds Item elements at any nesting depth and returns them in document
            // order, so the items inside each cell keep their XML order.
            IEnumerable<XElement> dataItems = items.Descendants("Item");
            // Holds the column keys in order: OverdueCol and CompletedCol first when they are
            // shown, then one start-of-year date string per year. Header and body code look up
            // grid column j in this list directly, or at j - 1 when column 0 holds category
            // labels.
            List<string> displayColumns = new List<string>();

            // Reads each item's category value. The explicit string cast turns a missing attribute
            // into null instead of throwing, and turns an attribute that is present but empty into
            // "".
            var rowHeaders = from values in dataItems.Select(i => i.Attribute(LayoutRoot.categoryColumn)) select (string)values;
            // Distinct category values in display order. Each one becomes one body row, in this
            // order.
            List<string> distCat = new List<string>();
            // Set when any item has an empty category, so that value can be appended after sorting
            // instead of being sorted in with the others.
            Boolean blankCat = false;
            try
            {
                // Builds the distinct list with List.Contains, which scans the list once per item.
                // Empty strings are held back through blankCat. A null from a missing attribute is
                // not equal to "", so it is added once like any other value.
                foreach (string s in rowHeaders)
                {
                    if (s == "")
                    {
                        blankCat = true;
                        continue;
                    }

                    else if (!distCat.Contains(s))
                        distCat.Add((string)s);
                }

                // Comparer<string>.Default orders the values using the current culture and puts a
                // null entry before every string. Example: categories B, null and A sort to null,
                // A, B, and an empty category is added after that.
                distCat.Sort();

                // Appending the empty category after the sort puts its "(blank)" row at the bottom
                // of the grid. A null category, by contrast, sorts to the top and is shown with
                // the same "(blank)" label.
                if (blankCat == true)
                {
                    distCat.Add("");
                    blankCat = false;
                }
            }
            catch
            {
            }


            // The Overdue marker takes the first key slot when it is shown, so it lands in the
            // first data column.
            if (LayoutRoot.showOverdue == "True")
            {
                displayColumns.Add(OverdueCol);
            }

            // Completed is added after Overdue, so with both shown the key order is Overdue,
            // Completed, then the years.
            if (LayoutRoot.showCompleted == "True")
            {
                displayColumns.Add(CompletedCol);
            }

            // The first date key is DateTimeExtensions.StartofYear of today. The body applies the
            // same function to each due date, so a key and an item's year are compared by the same
            // rule.
            var startDate = DateTimeExtensions.StartofYear(DateTime.Today);

            // Adds maxLookAhead + 1 successive year starts, each stored as the string from
            // DateTime.ToString under the current culture. The header and body convert them back
            // with Convert.ToDateTime and DateTime.Parse under that culture. Example: look-ahead 3
            // adds four keys, the start of this year and the starts of the next three. The grid
            // columns reach at most the first three of these.
            for (int i = 0; i <= Int32.Parse(maxLookAhead); i++)
            {
                displayColumns.Add(startDate.ToString());
                startDate = startDate.AddYears(1);
            }

            // Running total of the column widths. It is assigned to _grid.Width after the loop, so
            // the grid is exactly as wide as its fixed-width columns added here.
            double gridWidth = 0;

            //keep track of the number of display columns to determine grid width           
            for (int i = 0; i < columns; i++)
            {
                // Column 0 holds category labels when categoryColumn is set and is otherwise the
                // first data column, so its width comes from a different setting in each case.
                if (i == 0)
                {
                    if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
                    {
                        if (!string.IsNullOrEmpty(LayoutRoot.rowHeaderWidth))
                        {
                            // rowHeaderWidth is parsed with Double.Parse under the current
                            // culture, so a non-empty value must be a number written in that
                            // culture's format.
                            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.rowHeaderWidth)) });
                            gridWidth = gridWidth + Double.Parse(LayoutRoot.rowHeaderWidth);
                        }
                        else
                        {
                            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });    //default set to 100
                            gridWidth = gridWidth + 100;
                        }
                    }
                    else
                    {
                        // With no category column, column 0 holds data and uses columnWidth. This
                        // branch has no fallback width, so an empty columnWidth makes Double.Parse
                        // throw here rather than giving 80.
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.columnWidth)) });
                        gridWidth = gridWidth + Double.Parse(LayoutRoot.columnWidth);
                    }
                }
                else
                {
                    // Every column after the first shares columnWidth, so all data cells beyond
                    // column 0 have the same width.
                    if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.columnWidth)) });
                        gridWidth = gridWidth + Double.Parse(LayoutRoot.columnWidth);
                    }
                    else
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(80) });  //default set to 80
                        gridWidth = gridWidth + 80;
                    }
                }
            }

            // Example: a category column is set, rowHeaderWidth and columnWidth are both empty,
            // and there are 6 columns. The width is then 100 + 5 * 80 = 500.
            _grid.Width = gridWidth;

            // Adds one header row plus one row per distinct category, and body row i, counting
            // from 1, belongs to distCat[i - 1]. Example: categories A, B and an empty value give
            // 4 rows.
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                for (int i = 0; i < distCat.Count() + 1; i++)
                {
                    // Auto height makes each row as tall as its tallest cell, which is usually the
                    // cell that lists the most item buttons.
                    _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }
            }
            else
            {
                // With no categories the grid gets exactly two rows. Row 0 holds the headers and
                // row 1 is the single body row that collects every item.
                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            }

            var nextYear = new DateTime(); ;

            // With no label column, header cells start at column 0 and grid column i shows
            // displayColumns[i]. When both flags are True or False, exactly one of the four
            // branches below runs.
            if (String.IsNullOrEmpty(LayoutRoot.categoryColumn))    //No Row Header specified, show only grid header
            {
                // Keys here are Overdue, then the years. Example: look-ahead 3 gives 4 columns:
                // Overdue, then the period text with 1, 2 and 3 over the current year and the next
                // two.
                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 0; i < columns; i++)
                    {
                        // Each header cell is a Border styled by the HeaderCellBorderStyle
                        // resource, with a vertically centred StackPanel for its text. The -1
                        // margins on left, top and bottom pull the border one pixel outward, so
                        // neighbouring cells share border lines.
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        // Grid row and column are attached properties set through SetValue. Row 0
                        // is the header row, and column i is the same index as the key in
                        // displayColumns for this branch.
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i < displayColumns.Count)
                        {
                            // Any key other than the Overdue marker is a year start. The label
                            // number is i because Overdue sits at index 0, so the current year at
                            // i = 1 reads as period 1.
                            if (displayColumns[i] != OverdueCol)
                            {
                                // The label is LayoutRoot.period joined to the number by one
                                // space, in a fixed 60 by 15 block that wraps when the text is
                                // longer.
                                TextBlock txtK = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = LayoutRoot.period + " " + i
                                };
                                panelCell.Children.Add(txtK);

                                // The second line shows the year number of the key, after
                                // converting its stored string back to a DateTime.
                                TextBlock txtY = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                                };
                                panelCell.Children.Add(txtY);

                                nextYear = Convert.ToDateTime(displayColumns[i]).AddYears(1);
                            }
                            else
                            {
                                // The Overdue header shows the marker text itself, centred in a
                                // narrower block 50 wide.
                                TextBlock txtK = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = OverdueCol
                                };
                                panelCell.Children.Add(txtK);
                            }
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }

                // Same layout as the Overdue-only branch, with the Completed marker in column 0.
                // Keys are Completed, then years, so the current year at i = 1 is labelled period
                // 1.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "False")
                {
                    for (int i = 0; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i < displayColumns.Count)
                        {
                            if (displayColumns[i] != CompletedCol)
                            {
                                TextBlock txtK = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = LayoutRoot.period + " " + i
                                };
                                panelCell.Children.Add(txtK);

                                TextBlock txtY = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                                };
                                panelCell.Children.Add(txtY);

                                nextYear = Convert.ToDateTime(displayColumns[i]).AddYears(1);
                            }
                            else
                            {
                                // The Completed header is 60 wide, while the Overdue header is 50
                                // wide.
                                TextBlock txtK = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = CompletedCol
                                };
                                panelCell.Children.Add(txtK);
                            }
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }

                // Keys here are Overdue, Completed, then the years. Example: look-ahead 3 gives 5
                // columns: Overdue, Completed, and the current year plus the next two, labelled 1
                // to 3.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "True")
                {
                    for (int i = 0; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i < displayColumns.Count)
                        {
                            // The Overdue test is a separate if, so the Completed test below still
                            // runs for the same key. That test's else branch then passes over the
                            // Overdue key through the inner key check.
                            if (displayColumns[i] == OverdueCol)
                            {
                                TextBlock txtK = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = OverdueCol
                                };
                                panelCell.Children.Add(txtK);
                            }

                            if (displayColumns[i] == CompletedCol)
                            {
                                TextBlock txtL = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = CompletedCol
                                };
                                panelCell.Children.Add(txtL);
                            }
                            else
                            {
                                if (i < displayColumns.Count)
                                {
                                    // Year keys start at index 2 in this branch, so the label is i
                                    // - 1 and the current year at i = 2 reads as period 1.
                                    if (displayColumns[i] != OverdueCol && displayColumns[i] != CompletedCol)
                                    {
                                        TextBlock txtK = new TextBlock()
                                        {
                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + (i - 1)
                                        };
                                        panelCell.Children.Add(txtK);

                                        TextBlock txtY = new TextBlock()
                                        {
                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                                        };
                                        panelCell.Children.Add(txtY);

                                        nextYear = Convert.ToDateTime(displayColumns[i]).AddYears(1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + i
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }

                // With neither marker, every key from index 0 is a year, so the label is i + 1.
                // Example: look-ahead 3 gives 3 columns labelled 1, 2 and 3.
                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 0; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        // This StackPanel is not given a centred vertical alignment, unlike the
                        // panels in the marker branches.
                        StackPanel panelCell = new StackPanel();
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i < displayColumns.Count)
                        {
                            // The first cell, at i = 0, is the current year, so the label starts
                            // at 1 even though no marker column comes before it.
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = Convert.ToDateTime(displayColumns[i]).AddYears(1);
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }
            }
            else
            {
                // With a category column, headers start at grid column 1 and the header row gets
                // no cell in column 0. Grid column i shows displayColumns[i - 1], and the keys are
                // Overdue, then the years.
                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 1; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i - 1 < displayColumns.Count)
                        {
                            // Year keys begin at index 1, which is reached at i = 2, so the label
                            // i - 1 again makes the current year period 1.
                            if (displayColumns[i - 1] != OverdueCol)
                            {
                                // Example: look-ahead 3 gives 5 grid columns: the empty label
                                // header, Overdue, and three years labelled 1, 2 and 3.
                                TextBlock txtK = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = LayoutRoot.period + " " + (i - 1)
                                };
                                panelCell.Children.Add(txtK);

                                TextBlock txtY = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                                };
                                panelCell.Children.Add(txtY);

                                nextYear = Convert.ToDateTime(displayColumns[i - 1]).AddYears(1);
                            }
                            else
                            {
                                TextBlock txtK = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = OverdueCol
                                };
                                panelCell.Children.Add(txtK);
                            }
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i - 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }

                // Completed-only version of the branch above: Completed is in grid column 1 and
                // the current year is in column 2, labelled period 1.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "False")
                {
                    for (int i = 1; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i - 1 < displayColumns.Count)
                        {
                            if (displayColumns[i - 1] != CompletedCol)
                            {
                                TextBlock txtK = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = LayoutRoot.period + " " + (i - 1)
                                };
                                panelCell.Children.Add(txtK);

                                TextBlock txtY = new TextBlock()
                                {
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                                };
                                panelCell.Children.Add(txtY);

                                nextYear = Convert.ToDateTime(displayColumns[i - 1]).AddYears(1);
                            }
                            else
                            {
                                TextBlock txtK = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = CompletedCol
                                };
                                panelCell.Children.Add(txtK);
                            }
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i - 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }

                // Both markers with a category column: Overdue is in column 1, Completed in column
                // 2 and the years start at column 3. Example: look-ahead 3 gives 6 columns, the
                // label column plus Overdue, Completed and three years.
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "True")
                {
                    for (int i = 1; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel() { VerticalAlignment = VerticalAlignment.Center };
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i - 1 < displayColumns.Count)
                        {
                            // As in the branch without categories, the Overdue test is separate
                            // from the Completed if/else, so the inner key check below passes over
                            // the Overdue key.
                            if (displayColumns[i - 1] == OverdueCol)
                            {
                                TextBlock txtK = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = OverdueCol
                                };
                                panelCell.Children.Add(txtK);
                            }

                            if (displayColumns[i - 1] == CompletedCol)
                            {
                                TextBlock txtL = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = CompletedCol
                                };
                                panelCell.Children.Add(txtL);
                            }
                            else
                            {
                                if (i - 1 < displayColumns.Count)
                                {
                                    if (displayColumns[i - 1] != OverdueCol && displayColumns[i - 1] != CompletedCol)
                                    {
                                        // Year keys start at index 2, which is reached at i = 3,
                                        // so the label is i - 2 and the current year reads as
                                        // period 1.
                                        TextBlock txtK = new TextBlock()
                                        {
                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + (i - 2)
                                        };
                                        panelCell.Children.Add(txtK);

                                        TextBlock txtY = new TextBlock()
                                        {
                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                                        };
                                        panelCell.Children.Add(txtY);

                                        nextYear = Convert.ToDateTime(displayColumns[i - 1]).AddYears(1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i - 1)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddDays(7);
                        }
                    }
                }

                // Years only, with a category column: grid column i shows displayColumns[i - 1]
                // and the label is i itself, so column 1 holds the current year as period 1.
                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                {
                    for (int i = 1; i < columns; i++)
                    {
                        Border borderHeader = new Border();
                        borderHeader.Margin = new Thickness(-1, -1, 0, -1);
                        borderHeader.Style = Resources["HeaderCellBorderStyle"] as Style;
                        Border b = borderHeader;
                        b.SetValue(Grid.RowProperty, 0);
                        b.SetValue(Grid.ColumnProperty, i);
                        StackPanel panelCell = new StackPanel();
                        b.Child = panelCell;
                        _grid.Children.Add(b);

                        if (i - 1 < displayColumns.Count)
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = Convert.ToDateTime(displayColumns[i - 1]).AddYears(1);
                        }
                        else
                        {
                            TextBlock txtK = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = LayoutRoot.period + " " + (i)
                            };
                            panelCell.Children.Add(txtK);

                            TextBlock txtY = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = System.Windows.TextAlignment.Left,
                                Text = Convert.ToDateTime(displayColumns[i - 1]).Year.ToString()
                            };
                            panelCell.Children.Add(txtY);

                            nextYear = nextYear.AddYears(1);
                        }
                    }
                }
            }

            // Body with categories: one row per distinct category and one cell per column. Each
            // cell lists the items of that row's category that fall into the cell's column.
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                // Row i holds distCat[i - 1]. Rows start at 1 because row 0 is the header row.
                for (int i = 1; i <= distCat.Count(); i++)
                {
                    string borderStyle;

                    // Rows alternate between two resource styles, and row 1 counts as odd, so the
                    // first category uses InnerCellOddBorderStyle. Example: rows 1, 2 and 3 get
                    // Odd, Even, Odd.
                    if (((int)(i % 2)) == 0)
                        borderStyle = "InnerCellEvenBorderStyle";
                    else
                        borderStyle = "InnerCellOddBorderStyle";

                    // Column 0 gets the label, and columns 1 to columns - 1 each get one cell of
                    // items.
                    for (int j = 0; j < columns; j++)
                    {
                        // These counters and the longList flag are reset for each cell. The
                        // display cap therefore applies to each cell on its own, not to a whole
                        // row or column.
                        int k_incomplete = 0;
                        int k_complete = 0;
                        bool longList = false;

                        Border borderInner = new Border();
                        // Body cells use the same -1 margins as the header cells, so their border
                        // lines meet the header borders.
                        borderInner.Margin = new Thickness(-1, -1, 0, -1);
                        borderInner.Style = Resources[borderStyle] as Style;
                        Border b = borderInner;
                        b.SetValue(Grid.RowProperty, i);
                        b.SetValue(Grid.ColumnProperty, j);

                        // Column 0 shows the category label instead of a list of items.
                        if (j == 0)
                        {
                            // Both a null and an empty category show as "(blank)", centred at the
                            // top of the cell with a 2-pixel top margin.
                            TextBlock txtCat = new TextBlock()
                            {
                                TextWrapping = System.Windows.TextWrapping.Wrap,
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                Margin = new Thickness(0, 2, 0, 0),
                                Text = (string.IsNullOrEmpty(distCat[i - 1])) ? "(blank)" : distCat[i - 1]
                            };

                            b.Child = txtCat;
                        }
                        else
                        {
                            // Item buttons stack top to bottom in this panel, in the order the
                            // filtered items are read.
                            StackPanel panelCell = new StackPanel();
                            b.Child = panelCell;

                            // An item without the category attribute reads as null and matches
                            // the null category collected earlier. The empty-string
                            // category collected earlier matches items whose attribute is "".
                            // dataItems is lazy, so the XML tree is walked again for every cell.
                            foreach (XElement item in dataItems.Where(x => (string)x.Attribute(LayoutRoot.categoryColumn) == distCat[i - 1]))
                            {
                                // Each matching item must have the due-date attribute. A missing
                                // attribute makes .Value throw NullReferenceException, and
                                // DateTime.Parse throws FormatException for text it cannot read
                                // under the current culture. The date is parsed before any column
                                // test, once for each item and cell.
                                DateTime itemDate = DateTime.Parse(item.Attribute(LayoutRoot.dueDateColumn).Value);

                                // Cell column j maps to key j - 1 because column 0 holds the
                                // label.
                                if (j - 1 < displayColumns.Count)
                                {
                                    // Overdue cell: items due before today's midnight. An item due
                                    // today, at any time of day, is not overdue because
                                    // DateTime.Today has no time part.
                                    if (displayColumns[j - 1] == OverdueCol)
                                    {
                                        // With a status column, completed items are kept out of
                                        // the Overdue cell. The test compares the status attribute
                                        // with statusColumnCompleted as an exact, case-sensitive
                                        // string, and each item must then carry that attribute.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            if (itemDate < DateTime.Today
                                            && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Cap example with maxTasksDisplayedPerPeriod 3:
                                                // matches 1 to 3 become item buttons, match 4 adds
                                                // the one button from CreateEButton or
                                                // CreateEHyperlinkButton, and every match after that
                                                // adds an empty TextBlock. With a cap of 0, the
                                                // first match already adds that extra button.
                                                if (k_incomplete < maxTasksDisplayedPerPeriod)
                                                {
                                                    // A buttonFormat equal to Button selects
                                                    // CreateButton and any other value selects
                                                    // CreateHButton. The same setting chooses between
                                                    // CreateEButton and CreateEHyperlinkButton further
                                                    // down.
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        panelCell.Children.Add(CreateButton(item));
                                                    else
                                                        panelCell.Children.Add(CreateHButton(item));
                                                    k_incomplete++;
                                                }
                                                else
                                                {
                                                    // longList lets the extra button be added only once
                                                    // per cell, however many further items match.
                                                    if (k_incomplete >= maxTasksDisplayedPerPeriod && longList == false)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            panelCell.Children.Add(CreateEButton());
                                                        else
                                                            panelCell.Children.Add(CreateEHyperlinkButton());
                                                        longList = true;
                                                    }
                                                    else
                                                    {
                                                        // Each match after the extra button adds a TextBlock
                                                        // with no text, so the panel still gains one child
                                                        // per match.
                                                        TextBlock txt = new TextBlock()
                                                        {
                                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        panelCell.Children.Add(txt);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status column, every item due before today
                                            // counts as overdue, whether or not it is finished.
                                            if (itemDate < DateTime.Today)
                                            {
                                                if (k_incomplete < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        panelCell.Children.Add(CreateButton(item));
                                                    else
                                                        panelCell.Children.Add(CreateHButton(item));
                                                    k_incomplete++;
                                                }
                                                else
                                                {
                                                    if (k_incomplete >= maxTasksDisplayedPerPeriod && longList == false)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            panelCell.Children.Add(CreateEButton());
                                                        else
                                                            panelCell.Children.Add(CreateEHyperlinkButton());
                                                        longList = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock txt = new TextBlock()
                                                        {
                                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        panelCell.Children.Add(txt);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Completed cell: chosen by status alone, with no date test,
                                    // so completed items due in the past or in any later year all
                                    // land here. This if is separate from the Overdue test above,
                                    // so its else branch also runs for Overdue keys.
                                    if (displayColumns[j - 1] == CompletedCol)
                                    {
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // The same exact-string comparison as in the Overdue
                                            // test, reversed: this cell takes items whose status
                                            // equals statusColumnCompleted.
                                            if (item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                // k_complete counts the completed items shown in
                                                // this cell against the same cap as the other cells.
                                                if (k_complete < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        panelCell.Children.Add(CreateButton(item));
                                                    else
                                                        panelCell.Children.Add(CreateHButton(item));
                                                    k_complete++;
                                                }
                                                else
                                                {
                                                    if (k_complete >= maxTasksDisplayedPerPeriod && longList == false)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            panelCell.Children.Add(CreateEButton());
                                                        else
                                                            panelCell.Children.Add(CreateEHyperlinkButton());
                                                        longList = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock txt = new TextBlock()
                                                        {
                                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        panelCell.Children.Add(txt);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //Should not throw an error. Status column is optional.                                            
                                        }
                                    }
                                    else
                                    {
                                        // Year-cell branch. It is also reached for the Overdue
                                        // key, and the inner key test keeps Overdue items out of
                                        // it.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Year cells list only items due today or later.
                                            // Example: in the middle of the year, an item due
                                            // earlier this year is left out of the current-year
                                            // cell. It shows in the Overdue cell if that column is
                                            // shown and the item is not completed.
                                            if (itemDate >= DateTime.Today)
                                            {
                                                if (displayColumns[j - 1] != OverdueCol && displayColumns[j - 1] != CompletedCol)
                                                {
                                                    // The key string is parsed back to a DateTime and
                                                    // must equal StartofYear of the due date, so an item
                                                    // appears in at most one year cell. Items due after
                                                    // the last year column appear in none. Completed
                                                    // items are left out here whether or not the
                                                    // Completed column is shown.
                                                    if (DateTime.Parse(displayColumns[j - 1]) == DateTimeExtensions.StartofYear(itemDate) && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                                    {
                                                        // Both counters move together here, so they always
                                                        // hold the same value and together act as one cap
                                                        // for the year cell.
                                                        if (k_incomplete < maxTasksDisplayedPerPeriod && k_complete < maxTasksDisplayedPerPeriod)
                                                        {
                                                            if (LayoutRoot.buttonFormat == Button)
                                                                panelCell.Children.Add(CreateButton(item));
                                                            else
                                                                panelCell.Children.Add(CreateHButton(item));
                                                            k_incomplete++;
                                                            k_complete++;
                                                        }
                                                        else
                                                        {
                                                            if (k_incomplete >= maxTasksDisplayedPerPeriod && k_complete >= maxTasksDisplayedPerPeriod && longList == false)
                                                            {
                                                                if (LayoutRoot.buttonFormat == Button)
                                                                    panelCell.Children.Add(CreateEButton());
                                                                else
                                                                    panelCell.Children.Add(CreateEHyperlinkButton());
                                                                longList = true;
                                                            }
                                                            else
                                                            {
                                                                TextBlock txt = new TextBlock()
                                                                {
                                                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                    Margin = new Thickness(0, 0, 0, 0)
                                                                };

                                                                panelCell.Children.Add(txt);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status column, year cells list every item
                                            // due today or later in the matching year, completed
                                            // or not.
                                            if (itemDate >= DateTime.Today)
                                            {
                                                if (displayColumns[j - 1] != OverdueCol && displayColumns[j - 1] != CompletedCol)
                                                {                                                   
                                                    if (DateTime.Parse(displayColumns[j - 1]) == DateTimeExtensions.StartofYear(itemDate))
                                                    {
                                                        if (k_incomplete < maxTasksDisplayedPerPeriod && k_complete < maxTasksDisplayedPerPeriod)
                                                        {
                                                            if (LayoutRoot.buttonFormat == Button)
                                                                panelCell.Children.Add(CreateButton(item));
                                                            else
                                                                panelCell.Children.Add(CreateHButton(item));
                                                            k_incomplete++;
                                                            k_complete++;
                                                        }
                                                        else
                                                        {
                                                            if (k_incomplete >= maxTasksDisplayedPerPeriod && k_complete >= maxTasksDisplayedPerPeriod && longList == false)
                                                            {
                                                                if (LayoutRoot.buttonFormat == Button)
                                                                    panelCell.Children.Add(CreateEButton());
                                                                else
                                                                    panelCell.Children.Add(CreateEHyperlinkButton());
                                                                longList = true;
                                                            }
                                                            else
                                                            {
                                                                TextBlock txt = new TextBlock()
                                                                {
                                                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                    Margin = new Thickness(0, 0, 0, 0)
                                                                };

                                                                panelCell.Children.Add(txt);
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The cell is added once its contents are built. Every column of every
                        // category row gets a cell, even when it lists nothing, so the row styling
                        // stays unbroken.
                        _grid.Children.Add(b);
                    }
                }
            }
            else
            {
                // Body without categories: a single row in which each column's cell lists matching
                // items from the whole document. Grid column j maps straight to displayColumns[j].
                for (int j = 0; j < columns; j++)
                {
                    // These counters are reset for each column, so each of the single row's cells
                    // has its own cap.
                    int k_incomplete = 0;
                    int k_complete = 0;
                    bool longList = false;

                    Border borderInner = new Border();
                    borderInner.Margin = new Thickness(-1, -1, 0, -1);
                    // Every cell of the single body row uses the odd-row style, matching the first
                    // row of the categorized layout.
                    borderInner.Style = Resources["InnerCellOddBorderStyle"] as Style;
                    Border b = borderInner;
                    // Row 1 is the only body row defined when there are no categories.
                    b.SetValue(Grid.RowProperty, 1);
                    b.SetValue(Grid.ColumnProperty, j);

                    StackPanel panelCell = new StackPanel();
                    b.Child = panelCell;

                    // There is no category filter here, so every Item in the document is tested
                    // against each column, and the document is read once per column.
                    foreach (XElement item in dataItems)
                    {
                        // As in the categorized body, the due-date attribute must be present and
                        // parsable under the current culture for every item.
                        DateTime itemDate = DateTime.Parse(item.Attribute(LayoutRoot.dueDateColumn).Value);

                        // With no label column, the key index equals grid column j.
                        if (j < displayColumns.Count)
                        {
                            // Same Overdue rules as the categorized body: due before today's
                            // midnight and, when a status column is set, not completed.
                            if (displayColumns[j] == OverdueCol)
                            {
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    if (itemDate < DateTime.Today
                                    && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                    {
                                        // Same per-cell cap: up to maxTasksDisplayedPerPeriod item
                                        // buttons, then one extra button, then empty TextBlocks.
                                        if (k_incomplete < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button)
                                                panelCell.Children.Add(CreateButton(item));
                                            else
                                                panelCell.Children.Add(CreateHButton(item));
                                            k_incomplete++;
                                        }
                                        else
                                        {
                                            if (k_incomplete >= maxTasksDisplayedPerPeriod && longList == false)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    panelCell.Children.Add(CreateEButton());
                                                else
                                                    panelCell.Children.Add(CreateEHyperlinkButton());
                                                longList = true;
                                            }
                                            else
                                            {
                                                TextBlock txt = new TextBlock()
                                                {
                                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0)
                                                };

                                                panelCell.Children.Add(txt);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without a status column, the due date alone decides whether
                                    // an item is overdue.
                                    if (itemDate < DateTime.Today)
                                    {
                                        if (k_incomplete < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button)
                                                panelCell.Children.Add(CreateButton(item));
                                            else
                                                panelCell.Children.Add(CreateHButton(item));
                                            k_incomplete++;
                                        }
                                        else
                                        {
                                            if (k_incomplete >= maxTasksDisplayedPerPeriod && longList == false)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    panelCell.Children.Add(CreateEButton());
                                                else
                                                    panelCell.Children.Add(CreateEHyperlinkButton());
                                                longList = true;
                                            }
                                            else
                                            {
                                                TextBlock txt = new TextBlock()
                                                {
                                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0)
                                                };

                                                panelCell.Children.Add(txt);
                                            }

                                        }
                                    }
                                }
                            }

                            // Same Completed rule: status alone with no date test. The cell stays
                            // empty when no status column is configured.
                            if (displayColumns[j] == CompletedCol)
                            {
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    if (item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                    {
                                        if (k_complete < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button)
                                                panelCell.Children.Add(CreateButton(item));
                                            else
                                                panelCell.Children.Add(CreateHButton(item));
                                            k_complete++;
                                        }
                                        else
                                        {
                                            if (k_complete >= maxTasksDisplayedPerPeriod && longList == false)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    panelCell.Children.Add(CreateEButton());
                                                else
                                                    panelCell.Children.Add(CreateEHyperlinkButton());
                                                longList = true;
                                            }
                                            else
                                            {
                                                TextBlock txt = new TextBlock()
                                                {
                                                    TextWrapping = System.Windows.TextWrapping.Wrap,
                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0)
                                                };

                                                panelCell.Children.Add(txt);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    //Should not throw an error. Status column is optional.   
                                }
                            }
                            else
                            {
                                // Year cells follow the categorized body: due today or later, key
                                // equal to StartofYear of the due date, and not completed when a
                                // status column exists.
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    if (itemDate >= DateTime.Today)
                                    {
                                        if (displayColumns[j] != OverdueCol && displayColumns[j] != CompletedCol)
                                        {
                                            // The key was written by DateTime.ToString and is read
                                            // back by DateTime.Parse. Both use the current
                                            // culture, so the comparison depends on the culture
                                            // not changing during the call.
                                            if (DateTime.Parse(displayColumns[j]) == DateTimeExtensions.StartofYear(itemDate) && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Both counters advance together, which gives one
                                                // cap per year cell.
                                                if (k_incomplete < maxTasksDisplayedPerPeriod && k_complete < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        panelCell.Children.Add(CreateButton(item));
                                                    else
                                                        panelCell.Children.Add(CreateHButton(item));
                                                    k_incomplete++;
                                                    k_complete++;
                                                }
                                                else
                                                {
                                                    if (k_incomplete >= maxTasksDisplayedPerPeriod && k_complete >= maxTasksDisplayedPerPeriod && longList == false)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            panelCell.Children.Add(CreateEButton());
                                                        else
                                                            panelCell.Children.Add(CreateEHyperlinkButton());
                                                        longList = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock txt = new TextBlock()
                                                        {
                                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        panelCell.Children.Add(txt);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (itemDate >= DateTime.Today)
                                    {
                                        if (displayColumns[j] != OverdueCol && displayColumns[j] != CompletedCol)
                                        {
                                            // Without a status column, completed items also appear
                                            // in their year cell.
                                            if (DateTime.Parse(displayColumns[j]) == DateTimeExtensions.StartofYear(itemDate))
                                            {
                                                if (k_incomplete < maxTasksDisplayedPerPeriod && k_complete < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        panelCell.Children.Add(CreateButton(item));
                                                    else
                                                        panelCell.Children.Add(CreateHButton(item));
                                                    k_incomplete++;
                                                    k_complete++;
                                                }
                                                else
                                                {
                                                    if (k_incomplete >= maxTasksDisplayedPerPeriod && k_complete >= maxTasksDisplayedPerPeriod && longList == false)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            panelCell.Children.Add(CreateEButton());
                                                        else
                                                            panelCell.Children.Add(CreateEHyperlinkButton());
                                                        longList = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock txt = new TextBlock()
                                                        {
                                                            TextWrapping = System.Windows.TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        panelCell.Children.Add(txt);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Each column's cell is added to _grid once its items are built, so the single
                    // body row ends up with exactly one cell per column.
                    _grid.Children.Add(b);
                }
            }
        }
        #endregion
    }
}
