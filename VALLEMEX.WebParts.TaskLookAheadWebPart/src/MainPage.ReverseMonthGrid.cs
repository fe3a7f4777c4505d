/*
 * Builds a task look-ahead table inside _grid from an XML list of Item elements. Rows come from a
 * header list holding an optional overdue entry, an optional completed entry and one entry per
 * month from the current month forward. Columns are one per distinct category value, or a single
 * task column when no category attribute is configured. CreateReverseMonthGrid collects and sorts
 * the categories, builds the header list, sizes the columns and rows, writes category headers into
 * row 0, and then fills each body cell by filtering items on category, due date and status. Each
 * cell shows at most maxTasksDisplayedPerPeriod task controls, followed by one "more" control once
 * that cap is passed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;
using VALLEMEX.WebParts.Common;
using System.Windows.Browser;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Reads every setting from string properties on LayoutRoot, parsing or comparing them as
        /// text at each use, so a non-numeric width or look-ahead value throws FormatException.
        /// Column definitions, row definitions and children are appended to _grid; nothing already
        /// in it is removed here. Items must carry a parseable due date attribute, or the cell
        /// loops throw part-way through and leave the grid partly built.
        /// </summary>
        internal void CreateReverseMonthGrid(XElement items)
        {
            // The fallback "4" gives five month headers, the current month plus four more, because
            // the month loop below runs inclusively from 0 to maxLookAhead.
            if (!string.IsNullOrEmpty(LayoutRoot.maxLookAhead)) maxLookAhead = LayoutRoot.maxLookAhead; 
            else maxLookAhead = "4";
            // Descendants matches Item elements at any depth under items. The query is lazy, so
            // the category scan and every body cell enumerate the XML again rather than reusing
            // one list.
            var data = items.Descendants("Item");
            // Holds the distinct category values in display order. Column i of the grid shows
            // disCat[i - 1], so this list's order fixes the column order and its count fixes the
            // column count.
            List<string> disCat = new List<string>();
            // Records that an empty category value was seen, so that "" can be kept out of the
            // sort and appended as the last column instead.
            bool blanks = false;
            // Any exception while scanning categories is swallowed. disCat keeps whatever it had
            // collected before the failure, and the grid is still built from that shorter list.
            try
            {
                // Attribute returns null for an item that lacks the category attribute. The
                // foreach below turns that into a null string, so such items form their own
                // category, separate from items whose value is empty.
                var disCats = data.Select(c => c.Attribute(LayoutRoot.categoryColumn));
                // Declaring the loop variable as string makes foreach apply the explicit
                // XAttribute-to-string conversion to each element.
                foreach (string disC in disCats)
                {
                    // Empty values only set the flag here; they are added once, after sorting.
                    if (disC == "") blanks = true;
                    else
                    {
                        // Contains keeps each value once. For example, values "B", "A", "", "B"
                        // end up as ["A", "B", ""] after the sort and the blank append below.
                        if (!disCat.Contains(disC))
                            disCat.Add(disC);
                    }
                }
                // Uses the default string comparer. A null entry, from items lacking the
                // attribute, sorts ahead of every non-null string.
                disCat.Sort();
                // Appending after Sort is what keeps the blank column at the far right, whatever
                // the other names are.
                if (blanks) { disCat.Add(""); blanks = false; }
            }
            catch { }

            //generate the grid columns
            int totalColumns = 1; //1 for the row headers
            // One column per category after the label column. Without a category attribute, a
            // single extra column lists all tasks. For example, three categories give four
            // columns.
            if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn)) totalColumns += disCat.Count;
            else totalColumns++;
            
            //generate row headers
            List<string> monthHeaders = new List<string>();
            // Only the exact text "True" adds a special row. The order is fixed, overdue first and
            // then completed, and the period numbering in the label column relies on it.
            if (LayoutRoot.showOverdue == "True")
            {
                // OverdueCol doubles as the marker the body loop compares against and as the label
                // text shown for that row.
                monthHeaders.Add(OverdueCol);
            }
            if (LayoutRoot.showCompleted == "True")
            {
                // CompletedCol is used the same way, as both the row marker and the label text.
                monthHeaders.Add(CompletedCol);
            }
            // Each month header is stored as dt.ToString() and later read back with
            // DateTime.Parse, so both use the current culture. The headers start at StartofMonth
            // of today and step one month at a time.
            DateTime dt = DateTime.Today.StartofMonth();
            // The bound is re-parsed on every pass and is inclusive, so maxLookAhead "4" yields
            // five months, and "0" yields just the current month.
            for (int i = 0; i <= int.Parse(maxLookAhead); i++)
            {
                monthHeaders.Add(dt.ToString());
                dt = dt.AddMonths(1);
            }

            // Accumulates the widths of all column definitions so _grid.Width can be set
            // explicitly to their sum.
            double gridWidth = 0;

            //Add column definitions

            for (int i=0; i<totalColumns; i++)
            {
                // Column 0 holds the row labels and gets its own width setting.
                if (i==0)
                {
                    // rowHeaderWidth is parsed twice, once for the definition and once for the
                    // running total. Both must succeed, so a non-numeric value throws.
                    if (!string.IsNullOrEmpty(LayoutRoot.rowHeaderWidth)) {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(double.Parse(LayoutRoot.rowHeaderWidth))
                        });
                        // Keeps gridWidth in step with the definition just added.
                        gridWidth = gridWidth + double.Parse(LayoutRoot.rowHeaderWidth);
                    }
                    else
                    {
                        // Default label column width when rowHeaderWidth is not set.
                        _grid.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width=new GridLength(100)
                        });
                        gridWidth = gridWidth + 100;
                    }
                }                
                else
                {
                    // Every task column shares one width. columnWidth also drives header
                    // truncation below, so the two stay consistent.
                    if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(double.Parse(LayoutRoot.columnWidth))
                        });
                        gridWidth = gridWidth + double.Parse(LayoutRoot.columnWidth);
                    }
                    else
                    {
                        // Default task column width when columnWidth is not set.
                        _grid.ColumnDefinitions.Add(new ColumnDefinition()
                        {
                            Width = new GridLength(80)
                        });
                        gridWidth = gridWidth + 80;
                    }
                }
            }
            // For example, three categories and no width settings give 100 + 3 × 80 = 340.
            _grid.Width = gridWidth;

            //add row definitions

            double totalRows = 0;
            // This tests for the empty string rather than for "True". Any non-empty value,
            // including "False", adds one row beyond the header count. For example, five month
            // headers with both flags "False" give six rows.
            if (LayoutRoot.showOverdue != string.Empty || LayoutRoot.showCompleted != string.Empty)
                totalRows = monthHeaders.Count() + 1;
            else totalRows=monthHeaders.Count();

            // Auto height lets each row grow to the stack of task controls placed in it.
            for (int i=0;i<totalRows;i++)
            {
                _grid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = GridLength.Auto
                });
            }

            //resetting var values
            double testStringWidth = 0;
            // Estimated number of characters that fit in a header cell, derived from the measured
            // width of the full text.
            double charCount = 0;
            // Average width of one character of the header text, used to turn the available width
            // into a character count.
            double charDisWidth = 0;
       

            //Generate the column headers
            if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                // Fills row 0, with column i showing disCat[i - 1]. Empty categories read
                // "(blank)".
                for (int i = 1; i < totalColumns; i++)
                {
                    Border hborder = new Border();
                    // The negative left, top and bottom margins pull each border one unit outward,
                    // so neighbouring borders overlap.
                    hborder.Margin = new Thickness(-1, -1, 0, -1);
                    // The "as" cast leaves Style null when the resource is missing or is not a
                    // Style.
                    hborder.Style = this.Resources["HeaderCellBorderStyle"] as Style;
                    hborder.SetValue(Grid.RowProperty, 0);
                    hborder.SetValue(Grid.ColumnProperty, i);
                    StackPanel sp = new StackPanel() { VerticalAlignment=VerticalAlignment.Center};
                    hborder.Child = sp;
                    // The border is attached before its text is built; the text block is added to
                    // sp further down.
                    this._grid.Children.Add(hborder); 
                    // Truncation with an ellipsis applies only when a column width is configured.
                    // Otherwise the text is shown in full in a fixed 60-wide block.
                    if (!string.IsNullOrEmpty(LayoutRoot.columnWidth)) {
                        // The text area is 20 narrower than the column. For example, a column
                        // width of 100 leaves 80 for the header text.
                        TextBlock textBlock = new TextBlock()
                        {
                            TextWrapping = TextWrapping.Wrap,
                            Height = 15,
                            Width = double.Parse(LayoutRoot.columnWidth) - 20,
                            TextAlignment= TextAlignment.Left,
                        };
                        // Measures the text that would be shown, "(blank)" for an empty category,
                        // at the block's font size.
                        testStringWidth = GetTextWidth(string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1],textBlock.FontSize);
                        // Truncation happens only when the measured text is wider than the block.
                        if (textBlock.Width < testStringWidth)
                        {
                            // Divides by the category's own length. For an empty category this is
                            // zero, but that case never reaches Substring below.
                            charDisWidth = testStringWidth / (disCat[i - 1].Length);
                            // Subtracting 3 reserves room for the "..." suffix. For example, text
                            // 160 wide with 20 characters gives 8 per character, and 80 / 8 − 3 =
                            // 7 characters kept.
                            charCount = (textBlock.Width / charDisWidth) - 3;
                            // Rounds the estimate down to a whole character count through a text
                            // round trip.
                            int x = int.Parse(Math.Floor(charCount).ToString());
                            // Because + binds tighter than ?:, an empty category yields plain
                            // "(blank)", and only non-empty names are cut with Substring and given
                            // the "..." suffix.
                            textBlock.Text = string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1].Substring(0, x) + "...";
                            // The tooltip carries the full name, so the truncated header can still
                            // be read in full.
                            ToolTipService.SetToolTip(textBlock, string.IsNullOrEmpty(disCat[i - 1])?"(blank)":disCat[i-1]);
                        }
                        else
                        {
                            // The text fits, so it is shown unchanged and no tooltip is set.
                            textBlock.Text = string.IsNullOrEmpty(disCat[i-1])?"(blank)":disCat[i-1];
                        }
                        sp.Children.Add(textBlock);
                    } else
                    {
                        // Without a configured column width, the header uses a fixed 60-wide block
                        // and no truncation or tooltip.
                        TextBlock textBlock = new TextBlock()
                        {
                            TextWrapping = TextWrapping.Wrap,
                            Height = 15,
                            Width = 60,
                            TextAlignment = TextAlignment.Left,
                            Text =string.IsNullOrEmpty(disCat[i-1])?"(blank)":disCat[i-1]
                        };
                        sp.Children.Add(textBlock);
                    }      
                }
            }

            // Any value other than the empty string, null included, takes this branch. The header
            // block above, by contrast, required a non-null, non-empty value.
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                // j indexes monthHeaders as j - 1, and cells go to grid row j + 1. For example,
                // with five headers and the extra row, totalRows is 6, so j runs 1 to 4, headers 0
                // to 3 fill grid rows 2 to 5, and this loop places nothing in row 1.
                for (int j = 1; j < totalRows - 1; j++)
                {
                    string innerStyle;
                    // Alternates the cell style by row. Even j gets the style named Odd, and odd j
                    // the one named Even.
                    if (j % 2 == 0)
                        innerStyle = "InnerCellOddBorderStyle";
                    else innerStyle = "InnerCellEvenBorderStyle";

                    #region with categories

                    // Column 0 gets the row label. Every other column lists the tasks of category
                    // disCat[i - 1] that belong in this row.
                    for (int i = 0; i < totalColumns; i++)
                    {
                        // The counters are declared per cell, so each row and category pair starts
                        // again from zero. Overdue and completed rows use one counter each, and
                        // month rows advance both together.
                        int pendingCats = 0, completedCats = 0;
                        // Makes sure at most one "more" control is added to a cell, however many
                        // items pass the cap.
                        Boolean MoreReachedPending = false;

                        Border border = new Border();
                        border.Margin = new Thickness(-1, -1, 0, -1);
                        border.Style = this.Resources[innerStyle] as Style;
                        // The row offset of one matches the j + 1 placement described at the loop,
                        // so body cells never share row 0 with the category headers.
                        border.SetValue(Grid.RowProperty, j + 1);
                        border.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel();
                        border.Child = sp;

                        // The label column shows either the special row's name or a period number
                        // above the month.
                        if (i == 0)
                        {
                            StackPanel rows=new StackPanel();
                            // Special rows show their header text alone, with no period number.
                            if (monthHeaders[j - 1] == OverdueCol)
                            {
                                TextBlock tb = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width=60,
                                    TextAlignment = TextAlignment.Left,
                                    Text = monthHeaders[j - 1]
                                };
                                rows.Children.Add(tb);
                                sp.Children.Add(rows);
                            }
                            else if (monthHeaders[j-1]==CompletedCol)
                            {
                                TextBlock tb = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Left,
                                    Text = monthHeaders[j-1]
                                };
                                rows.Children.Add(tb);
                                sp.Children.Add(rows);
                            }
                            else {
                                // Month rows show two lines: "period N" and then the abbreviated
                                // month name with the year.
                                TextBlock row = new TextBlock();
                                TextBlock month = new TextBlock();
                                // N counts month rows from 1, so the offset depends on how many
                                // special rows come before the months in monthHeaders.
                                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                                {
                                    // With only the overdue row shown, monthHeaders[0] is
                                    // OverdueCol. The first month sits at j = 2 and is labelled
                                    // period 1.
                                    row = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + (monthHeaders[0] == OverdueCol ? (j - 1).ToString() : j.ToString())
                                    };
                                    // Parses the header back into a date to format the abbreviated
                                    // month name, then appends the four-digit year from a second
                                    // parse.
                                    month = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = (string.Format("{0:MMM}", DateTime.Parse(monthHeaders[j - 1]))).ToString() + " " + DateTime.Parse(monthHeaders[j - 1]).Year
                                    };
                                }
                                else if(LayoutRoot.showOverdue=="False"&&LayoutRoot.showCompleted=="True")
                                {                                    
                                    // With only the completed row shown, the first month is at j =
                                    // 2 and labelled period 1, mirroring the overdue-only case.
                                    row = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + (monthHeaders[0] == CompletedCol ? (j-1).ToString() : j.ToString())
                                    };
                                    // Same month and year label as in the other cases.
                                    month = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = (string.Format("{0:MMM}", DateTime.Parse(monthHeaders[j - 1]))).ToString() + " " + DateTime.Parse(monthHeaders[j - 1]).Year
                                    };
                                }
                                else
                                {
                                    // With both flags "False" there are no special rows, so the
                                    // first month at j = 1 is period 1. Every other combination,
                                    // including both "True" or values other than exact
                                    // "True"/"False", uses j − 2. With both "True", the first
                                    // month sits at j = 3 and is labelled 1.
                                    if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                                        row = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + j.ToString()
                                        };
                                    else
                                        row = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + (j-2).ToString()
                                        };
                                    // The month line does not depend on which special rows are
                                    // shown.
                                    month = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = (string.Format("{0:MMM}", DateTime.Parse(monthHeaders[j - 1]))).ToString() + " " + DateTime.Parse(monthHeaders[j - 1]).Year
                                    };
                                }
                                // The period line is stacked above the month line inside one
                                // panel.
                                rows.Children.Add(row);
                                rows.Children.Add(month);
                                sp.Children.Add(rows);
                            }
                        }
                        else
                        {
                            // Only items whose category attribute value equals this column's
                            // category are listed here. Items with an empty value fall into the ""
                            // column, and items without the attribute into the null one. Every
                            // item must carry a due date that DateTime.Parse accepts, or the method
                            // throws.
                            foreach (var item in data.Where(c => (string)c.Attribute(LayoutRoot.categoryColumn) == disCat[i-1]))
                            {
                                //due date for the column
                                DateTime iDueDate = DateTime.Parse(item.Attribute(LayoutRoot.dueDateColumn).Value);

                                if (j - 1 < monthHeaders.Count)
                                {
                                    // The overdue row lists tasks due before today. The result
                                    // does not depend on which month headers are shown.
                                    if (monthHeaders[j - 1] == OverdueCol)
                                    {
                                        // When a status attribute is configured, tasks marked
                                        // completed are kept out of the overdue row.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Compares against the exact completed status text. An
                                            // item lacking the status attribute makes Value throw
                                            // here.
                                            if (iDueDate < DateTime.Today && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Adds one task control for each item up to the
                                                // per-period cap.
                                                if (pendingCats < maxTasksDisplayedPerPeriod)
                                                {
                                                    // Any buttonFormat other than the Button value uses
                                                    // CreateHButton.
                                                    if (LayoutRoot.buttonFormat==Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else sp.Children.Add(CreateHButton(item));
                                                    pendingCats++;
                                                }
                                                else
                                                    if (pendingCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                {
                                                    // The first item past the cap adds one "more"
                                                    // control instead of its own button.
                                                    if (LayoutRoot.buttonFormat == Button) 
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());
                                                    // After this, further items in this cell fall
                                                    // through to the empty text block branch.
                                                    MoreReachedPending = true;
                                                }
                                                else
                                                {
                                                    // Each later item past the cap adds an empty
                                                    // TextBlock. For example, with a cap of 3 and five
                                                    // overdue items, the cell holds three buttons, one
                                                    // "more" control and one empty block.
                                                    TextBlock tb = new TextBlock()
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin=new Thickness(0,0,0,0),
                                                    };
                                                    sp.Children.Add(tb);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no status column, every item due before today
                                            // counts as overdue, whether or not it is done.
                                            if (iDueDate < DateTime.Today)
                                            {
                                                if (pendingCats < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else sp.Children.Add(CreateHButton(item));
                                                    pendingCats++;
                                                }
                                                else
                                                    if (pendingCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());
                                                    MoreReachedPending = true;
                                                }
                                                else
                                                {
                                                    TextBlock tb = new TextBlock()
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0),
                                                    };
                                                    sp.Children.Add(tb);
                                                }
                                            }
                                        }
                                    }
                                    else if (monthHeaders[j - 1] == CompletedCol)
                                    {

                                        // The completed row needs a status column. Without one it
                                        // stays empty. Due dates play no part, so completed tasks
                                        // of any age are listed.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Exact text match against the configured completed
                                            // status value.
                                            if (item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                // Uses its own counter, which resets for each cell,
                                                // so the cap here is independent of the other rows.
                                                if (completedCats < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else sp.Children.Add(CreateHButton(item));
                                                    completedCats++;
                                                } 
                                                else
                                                    if (completedCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());
                                                    MoreReachedPending = true;
                                                }
                                                else
                                                {
                                                    // Items beyond the cap and the "more" control each
                                                    // add an empty text block.
                                                    TextBlock tb = new TextBlock()
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin=new Thickness(0,0,0,0),
                                                    };
                                                    sp.Children.Add(tb);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {

                                        // Month rows: a task appears in the month whose start
                                        // matches its due date's month start, provided the due
                                        // date is today or later.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Tasks due earlier in the current month than today
                                            // fail this test and show in the overdue row instead,
                                            // if that row is enabled.
                                            if (iDueDate >= DateTime.Today)
                                            {
                                                // Compares the parsed header with StartofMonth of
                                                // the due date. Completed tasks are left out of
                                                // month rows when a status column exists.
                                                if (DateTime.Parse(monthHeaders[j - 1]) == iDueDate.StartofMonth() && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                                {
                                                    // Both counters rise together in month rows, so they
                                                    // stay equal and the test amounts to a single cap of
                                                    // maxTasksDisplayedPerPeriod.
                                                    if (pendingCats < maxTasksDisplayedPerPeriod && completedCats < maxTasksDisplayedPerPeriod)
                                                    {
                                                        if (LayoutRoot.buttonFormat==Button)
                                                            sp.Children.Add(CreateButton(item));
                                                        else sp.Children.Add(CreateHButton(item));
                                                        // Advancing both counters keeps the paired test
                                                        // above and the "more" test below in agreement.
                                                        pendingCats++;
                                                        completedCats++;
                                                    }
                                                    else
                                                        if (pendingCats >= maxTasksDisplayedPerPeriod && completedCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                    {
                                                        if (LayoutRoot.buttonFormat==Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());
                                                        MoreReachedPending = true;
                                                    }
                                                    else
                                                    {
                                                        // Further items past the cap each leave an empty
                                                        // block in the stack.
                                                        TextBlock tb = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin=new Thickness(0,0,0,0),
                                                        };
                                                        sp.Children.Add(tb);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no status column, month rows list every task
                                            // due from today on, completed or not.
                                            if (iDueDate >= DateTime.Today)
                                            {
                                                // Only the month match applies here; there is no
                                                // status test.
                                                if (DateTime.Parse(monthHeaders[j - 1]) == iDueDate.StartofMonth())
                                                {
                                                    // Same paired cap as the status case, since both
                                                    // counters advance together.
                                                    if (pendingCats < maxTasksDisplayedPerPeriod && completedCats < maxTasksDisplayedPerPeriod)
                                                    {
                                                        if (LayoutRoot.buttonFormat==Button)
                                                            sp.Children.Add(CreateButton(item));
                                                        else sp.Children.Add(CreateHButton(item));
                                                        pendingCats++;
                                                        completedCats++;
                                                    }
                                                    else
                                                        if (pendingCats >= maxTasksDisplayedPerPeriod && completedCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                    {
                                                        // First item over the cap gets the single "more"
                                                        // control.
                                                        if (LayoutRoot.buttonFormat==Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());
                                                        MoreReachedPending = true;
                                                    }
                                                    else
                                                    {
                                                        // Later items over the cap each add an empty block.
                                                        TextBlock tb = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin=new Thickness(0,0,0,0),
                                                        };
                                                        sp.Children.Add(tb);
                                                    }
                                                }
                                            }
                                        }
                                        
                                    }
                                }
                            }
                        }

                        // The border joins the grid only after its panel is filled, and each cell
                        // border is added to _grid's children in row-then-column order.
                        this._grid.Children.Add(border);

                    }
                    #endregion
                }
            }
            else
            {
                // Same row range as the category branch, with j − 1 indexing monthHeaders and
                // cells placed at row j + 1. Row 0 has no header cells here, because the header
                // block ran only for a non-empty category setting.
                for (int j = 1; j < totalRows - 1; j++)
                {
                    string innerStyle;
                    // Same alternating style rule: even j gets the style named Odd.
                    if (j % 2 == 0)
                        innerStyle = "InnerCellOddBorderStyle";
                    else innerStyle = "InnerCellEvenBorderStyle";

                   #region without categories
                    // totalColumns is 2 in this branch, so i is 0 for the label and 1 for the
                    // single task column.
                    for (int i = 0; i < totalColumns; i++)
                    {
                        // Counters reset for each of the two cells in the row.
                        int pendingCats = 0, completedCats = 0;
                        // Limits each cell to one "more" control.
                        Boolean MoreReachedPending = false;

                        Border border = new Border();
                        border.Margin = new Thickness(-1, -1, 0, -1);
                        border.Style = this.Resources[innerStyle] as Style;
                        // Row offset of one, as in the category branch.
                        border.SetValue(Grid.RowProperty, j + 1);
                        border.SetValue(Grid.ColumnProperty, i);
                        StackPanel sp = new StackPanel();
                        border.Child = sp;

                        // Label column, built exactly as in the category branch.
                        if (i == 0)
                        {
                            StackPanel rows = new StackPanel();
                            // Special rows show only their name.
                            if (monthHeaders[j - 1] == OverdueCol)
                            {
                                TextBlock tb = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Left,
                                    Text = monthHeaders[j - 1]
                                };
                                rows.Children.Add(tb);
                                sp.Children.Add(rows);
                            }
                            else if (monthHeaders[j - 1] == CompletedCol)
                            {
                                TextBlock tb = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Left,
                                    Text = monthHeaders[j - 1]
                                };
                                rows.Children.Add(tb);
                                sp.Children.Add(rows);
                            }
                            else
                            {
                                // Month rows show a period number line and a month/year line.
                                TextBlock row = new TextBlock();
                                TextBlock month = new TextBlock();
                                // Overdue only: the first month at j = 2 is period 1.
                                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                                {
                                    row = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + (monthHeaders[0] == OverdueCol ? (j - 1).ToString() : j.ToString())
                                    };
                                    month = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = (string.Format("{0:MMM}", DateTime.Parse(monthHeaders[j - 1]))).ToString() + " " + DateTime.Parse(monthHeaders[j - 1]).Year
                                    };
                                }
                                else if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "True")
                                {
                                    // Completed only: the first month at j = 2 is period 1.
                                    row = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + (monthHeaders[0] == CompletedCol ? (j - 1).ToString() : j.ToString())
                                    };
                                    month = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = (string.Format("{0:MMM}", DateTime.Parse(monthHeaders[j - 1]))).ToString() + " " + DateTime.Parse(monthHeaders[j - 1]).Year
                                    };
                                }
                                else
                                {
                                    // Both "False" numbers months from j. Every other combination
                                    // subtracts 2.
                                    if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                                        row = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + j.ToString()
                                        };
                                    else
                                        row = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + (j - 2).ToString()
                                        };
                                    // Abbreviated month name plus year, taken from the parsed
                                    // header.
                                    month = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Left,
                                        Text = (string.Format("{0:MMM}", DateTime.Parse(monthHeaders[j - 1]))).ToString() + " " + DateTime.Parse(monthHeaders[j - 1]).Year
                                    };
                                }
                                // Period line above month line.
                                rows.Children.Add(row);
                                rows.Children.Add(month);
                                sp.Children.Add(rows);
                            }
                        }
                        else
                        {
                            // Without categories, every item is a candidate for the single task
                            // column, with no category filter.
                            foreach (var item in data)
                            {
                                //due date for the column
                                DateTime iDueDate = DateTime.Parse(item.Attribute(LayoutRoot.dueDateColumn).Value);

                                if (j - 1 < monthHeaders.Count)
                                {
                                    // Overdue row: tasks due before today.
                                    if (monthHeaders[j - 1] == OverdueCol)
                                    {
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Excludes tasks whose status equals the completed
                                            // value. An item without the status attribute makes
                                            // Value throw.
                                            if (iDueDate < DateTime.Today && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Up to the cap, each matching item becomes a task
                                                // control.
                                                if (pendingCats < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else sp.Children.Add(CreateHButton(item));
                                                    pendingCats++;
                                                }
                                                else
                                                    if (pendingCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                {
                                                    // One "more" control marks the first item beyond the
                                                    // cap.
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());
                                                    MoreReachedPending = true;
                                                }
                                                else
                                                {
                                                    // Items past the "more" control each add an empty
                                                    // TextBlock.
                                                    TextBlock tb = new TextBlock()
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0),
                                                    };
                                                    sp.Children.Add(tb);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No status column: every past-due item is overdue.
                                            if (iDueDate < DateTime.Today)
                                            {
                                                // Same cap and "more" sequence as the status case.
                                                if (pendingCats < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else sp.Children.Add(CreateHButton(item));
                                                    pendingCats++;
                                                }
                                                else
                                                    if (pendingCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());
                                                    MoreReachedPending = true;
                                                }
                                                else
                                                {
                                                    TextBlock tb = new TextBlock()
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0),
                                                    };
                                                    sp.Children.Add(tb);
                                                }
                                            }
                                        }
                                    }
                                    else if (monthHeaders[j - 1] == CompletedCol)
                                    {

                                        // The completed row requires a status column and ignores
                                        // due dates.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Exact match with the completed status text.
                                            if (item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                // completedCats caps this row independently of
                                                // pendingCats.
                                                if (completedCats < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else sp.Children.Add(CreateHButton(item));
                                                    completedCats++;
                                                }
                                                else
                                                    if (completedCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                {
                                                    // The first completed item over the cap adds the
                                                    // "more" control.
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());
                                                    MoreReachedPending = true;
                                                }
                                                else
                                                {
                                                    TextBlock tb = new TextBlock()
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0),
                                                    };
                                                    sp.Children.Add(tb);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {

                                        // Month rows: due today or later, and in the same month as
                                        // the header.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            if (iDueDate >= DateTime.Today)
                                            {
                                                // Completed tasks are excluded from month rows when
                                                // a status column exists.
                                                if (DateTime.Parse(monthHeaders[j - 1]) == iDueDate.StartofMonth() && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                                {
                                                    // Paired counters advance together, giving a single
                                                    // cap.
                                                    if (pendingCats < maxTasksDisplayedPerPeriod && completedCats < maxTasksDisplayedPerPeriod)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateButton(item));
                                                        else sp.Children.Add(CreateHButton(item));
                                                        pendingCats++;
                                                        completedCats++;
                                                    }
                                                    else
                                                        if (pendingCats >= maxTasksDisplayedPerPeriod && completedCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                    {
                                                        // The first overflow item adds the one "more"
                                                        // control.
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());
                                                        MoreReachedPending = true;
                                                    }
                                                    else
                                                    {
                                                        // Each further overflow item adds an empty block.
                                                        TextBlock tb = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0),
                                                        };
                                                        sp.Children.Add(tb);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status column, any task due from today on
                                            // is placed by its month alone.
                                            if (iDueDate >= DateTime.Today)
                                            {
                                                // Matches the header month to StartofMonth of the
                                                // due date.
                                                if (DateTime.Parse(monthHeaders[j - 1]) == iDueDate.StartofMonth())
                                                {
                                                    // The same paired cap applies.
                                                    if (pendingCats < maxTasksDisplayedPerPeriod && completedCats < maxTasksDisplayedPerPeriod)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateButton(item));
                                                        else sp.Children.Add(CreateHButton(item));
                                                        pendingCats++;
                                                        completedCats++;
                                                    }
                                                    else
                                                        if (pendingCats >= maxTasksDisplayedPerPeriod && completedCats >= maxTasksDisplayedPerPeriod && MoreReachedPending == false)
                                                    {
                                                        // The first item over the cap adds the "more"
                                                        // control.
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());
                                                        MoreReachedPending = true;
                                                    }
                                                    else
                                                    {
                                                        // Later overflow items each add an empty block.
                                                        TextBlock tb = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0),
                                                        };
                                                        sp.Children.Add(tb);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }

                        // Adds the finished cell to the grid at the row and column set on the
                        // border.
                        _grid.Children.Add(border);

                    }
                #endregion
                }

            }
        }

    }
}
