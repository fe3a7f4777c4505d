/*
 * Builds the look-ahead task grid inside _grid from an XML list of Item elements, with one row per
 * time bucket and one column per category. Every setting is read as a string from LayoutRoot:
 * which attributes hold the category, due date and status, the widths, the number of weeks, and
 * whether overdue and completed rows appear. The method first gathers the distinct categories,
 * then the ordered row keys, then adds column and row definitions and a header row of category
 * names. It then fills each body cell by scanning every item and adding one control per matching
 * task, up to maxTasksDisplayedPerPeriod. Definitions and children are only ever added to _grid
 * here, never removed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Threading;
using System.ServiceModel;
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.ServiceModel.Dispatcher;
using System.Xml.Linq;
using System.Linq;
using System.Security;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Create the Grid
        /// </summary>
        /// <param name="items">XElement items</param>
        internal void CreateReverseWeekGrid(XElement items)
        {

        	// The look-ahead setting is kept as a string in the maxLookAhead field and is only
        	// parsed, with int.Parse, when the week rows are built, so a non-numeric value throws
        	// there rather than here. An empty or null setting falls back to "4", which yields
        	// five week rows, for weeks 0 through 4.
        	if (!string.IsNullOrEmpty(LayoutRoot.maxLookAhead))
        	{
        		maxLookAhead = LayoutRoot.maxLookAhead;
        	}
        	else
        	{
        		maxLookAhead = "4";
        	}

            //for each item - check if a display category exists in the collection already
            //if not, add it to a collection of displayColumns
            var allCols = from col in items.Descendants("Item") select col.Attribute(LayoutRoot.categoryColumn);

            // displayRows holds the distinct category values in the order they become grid
            // columns; entry k is shown in grid column k + 1, because column 0 holds the row
            // headers. The header row and every category-filtered body cell index it with j - 1
            // for that reason.
            var displayRows = new List<string>();

            // Items whose category is the empty string are not added during the scan. This flag
            // remembers that at least one such item exists, so that a single blank column can be
            // appended after sorting instead of being sorted in among the named ones.
            bool hasBlank = false;

            // The query above is lazy, so the attribute reads actually happen inside this try. Any
            // exception raised while gathering is swallowed by the empty catch and leaves
            // displayRows with whatever had been collected so far, and that partial list still
            // decides the column count below.
            try
            {
                foreach (var col in allCols)
                {
                    // The explicit string cast reads the attribute value; a missing attribute
                    // casts to null, which does not equal "" and so does not set the blank flag.
                    if ((string)col == "")
                    {
                        hasBlank = true;
                    }
                    else
                    {
                        // Contains keeps the list distinct, so any number of items sharing one
                        // category value map to a single column. The comparison is ordinal string
                        // equality, so values differing only in case become separate columns.
                        if (!displayRows.Contains((string)col))
                            displayRows.Add((string)col);
                    }

                }

                //sort the collection 
                //this will ensure there's nothing too funky about placement. (Not necessary, but it's pretty)
                displayRows.Sort();

                // The blank category is appended after Sort, so when present it is always the last
                // column whatever the other names are. Example: values B, "", A and B again give
                // [A, B, ""], three columns after the row-header column.
                if (hasBlank)
                {
                    displayRows.Add("");
                    hasBlank = false;
                }

            }
            catch { }

            // numCols counts grid columns including row-header column 0. Example: categories A, B
            // and blank give 1 + 3 = 4 columns. When no category attribute is configured there is
            // one row-header column plus one content column, 2 in all, and the body is built by
            // the uncategorised branch further down.
            int numCols = 1;

            // determine number of Grid columns based on number of display categories
            if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                numCols += displayRows.Count;
            }
            else
            {
                numCols++;
            }

            int columnHeaderItems = 0;

            // determine number of Grid rows based just on timeframe and overdue/completed, not specific number of rows in list

            var colHeaders = new List<string>();

            // Each entry of colHeaders becomes one body row, in list order: the Overdue row first,
            // then the Completed row, then the weeks. Only the exact string "True" enables a
            // special row; the comparison is case-sensitive, so "true" or "TRUE" leaves it out.
            if (LayoutRoot.showOverdue == "True")
            {
                colHeaders.Add(OverdueCol);
            }

            if (LayoutRoot.showCompleted == "True")
            {
                colHeaders.Add(CompletedCol);
            }

            // Weeks are keyed by the Monday that DateTimeExtensions.StartOfWeek returns for today,
            // so the first week row always stands for the current week even when today is
            // mid-week.
            DateTime startDate = DateTimeExtensions.StartOfWeek(DateTime.Today, DayOfWeek.Monday);

            // The loop bound is inclusive, so maxLookAhead + 1 week rows are created. Example: "4"
            // gives the Mondays of this week and of the next four weeks, and with both special
            // rows shown colHeaders ends up with 7 entries.
            for (int i = 0; i <= int.Parse(maxLookAhead); i++)
            {
                // Dates are stored as text with DateTime.ToString and read back with
                // DateTime.Parse for both the row labels and the week matching, so both steps use
                // the current culture and must stay consistent with each other.
                colHeaders.Add(startDate.ToString());

                startDate = startDate.AddDays(7);
            }

            // gridWidth sums every column width so the Grid gets a fixed total width matching its
            // columns. Example: no widths configured and four columns give 100 + 3 × 80 = 340
            // pixels.
            double gridWidth = 0;

            //loop over number of display columns
            for (int j = 0; j < numCols; j++)
            {
                //if first column then generate cell, else generate a header cell with content of col displayColumns[i-1]
                if (j == 0)
                {
                    // Column 0 holds the row headers. rowHeaderWidth is parsed with Double.Parse,
                    // so a non-numeric setting throws; an empty or null setting falls back to 100
                    // pixels.
                    if (!string.IsNullOrEmpty(LayoutRoot.rowHeaderWidth))
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.rowHeaderWidth)) });
                        gridWidth += Double.Parse(LayoutRoot.rowHeaderWidth);
                    }
                    else
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
                        gridWidth += 100;
                    }
                }
                else
                {
                    //************ Set Column Width
                    if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                    {
                        // Every category column gets the same width, columnWidth or 80 pixels by
                        // default. The header text fitting further down reads the same setting, so
                        // the header blocks and the columns stay in step only while both use it.
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(Double.Parse(LayoutRoot.columnWidth)) });
                        gridWidth += Double.Parse(LayoutRoot.columnWidth);
                    }
                    else
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(80) });
                        gridWidth += 80;
                    }
                }
            }

            _grid.Width = gridWidth;

            // numRows is one more than the number of row keys whenever either show flag is any
            // non-empty string, including "False", because this test is against String.Empty
            // rather than "True". Example: showOverdue "True", showCompleted "False" and
            // look-ahead "4" give 6 row keys and 7 row definitions.
            double numRows = 0;

            if (LayoutRoot.showOverdue != String.Empty || LayoutRoot.showCompleted != String.Empty)
                numRows = colHeaders.Count() + 1;
            else
                numRows = colHeaders.Count();

            // All rows size to their content, so a cell holding many task controls makes its whole
            // row taller. Row 0 is reserved for the category header row.
            for (int i = 0; i < numRows; i++)
            {
                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            }

            // The header row is built only when a category attribute is configured; otherwise row
            // 0 has no children and the single content column gets no title.
            if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                for (int j = 1; j < numCols; j++)
                {

                    // The negative left, top and bottom margins make neighbouring borders overlap
                    // by one pixel so adjacent outlines draw as a single line. The style comes
                    // from the control's resources; the as cast yields null when the entry is not
                    // a Style.
                    Border headerBorder = new Border()
                    {
                        Margin = new Thickness(-1, -1, 0, -1),
                        Style = base.Resources["HeaderCellBorderStyle"] as Style
                    };
                    // Header cell j sits in row 0 and column j and shows displayRows[j - 1],
                    // because column 0 is the row-header column.
                    Grid.SetRow(headerBorder, 0);
                    Grid.SetColumn(headerBorder, (int)j);

                    StackPanel innerHeaderCell = new StackPanel() { VerticalAlignment = System.Windows.VerticalAlignment.Center };

                    headerBorder.Child = innerHeaderCell;

                    _grid.Children.Add(headerBorder);

                    double pixelLength = 0;
                    double spacePerChar = 0;
                    double spaceInTxtBox = 0;

                    // When a column width is configured the header text is fitted to it, leaving
                    // 20 pixels of padding; otherwise a fixed 60-pixel block shows the full name.
                    if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                    {
                        TextBlock headerCell = new TextBlock()
                        {
                            TextWrapping = TextWrapping.Wrap,
                            Height = 15,
                            Width = Double.Parse(LayoutRoot.columnWidth) - 20,
                            TextAlignment = System.Windows.TextAlignment.Left,
                        };

                        // GetTextWidth measures the name's rendered width at the TextBlock's font
                        // size; an empty category is measured and shown as "(blank)".
                        pixelLength = GetTextWidth(string.IsNullOrEmpty(displayRows[j - 1]) ? "(blank)" : displayRows[j - 1], headerCell.FontSize);

                        // too big
                        if (headerCell.Width < pixelLength)
                        {
                            // width of each character
                            spacePerChar = (pixelLength / displayRows[j - 1].Length);

                            // number of characters that will fit with 20px taken off
                            spaceInTxtBox = (headerCell.Width / spacePerChar) - 3;

                            // spacePerChar is the average character width and spaceInTxtBox how
                            // many such characters fit, less three for the ellipsis. Example:
                            // columnWidth 120 gives a 100-pixel block; a 20-character name
                            // measuring 160 pixels gives 8 pixels per character, 100 / 8 - 3 =
                            // 9.5, floored to 9, so the first 9 characters are kept and "..." is
                            // appended.
                            int newLen = int.Parse(Math.Floor(spaceInTxtBox).ToString());

                            headerCell.Text = string.IsNullOrEmpty(displayRows[j - 1]) ? "(blank)" : displayRows[j - 1].Substring(0, newLen) + "...";

                            // The tooltip carrying the full name is set only when the text was
                            // shortened, so headers that fit have no tooltip.
                            ToolTipService.SetToolTip(headerCell, string.IsNullOrEmpty(displayRows[j - 1]) ? "(blank)" : displayRows[j - 1]);
                        }
                        else
                        {
                            headerCell.Text = string.IsNullOrEmpty(displayRows[j - 1]) ? "(blank)" : displayRows[j - 1];
                        }

                        innerHeaderCell.Children.Add(headerCell);
                    }
                    else
                    {
                        // Without a configured column width the header block is a fixed 60 pixels
                        // wide and the name is never shortened, relying on wrapping alone.
                        TextBlock headerCell = new TextBlock()
                        {
                            TextWrapping = TextWrapping.Wrap,
                            Height = 15,
                            Width = 60,
                            TextAlignment = System.Windows.TextAlignment.Left,
                            Text = (string.IsNullOrEmpty(displayRows[j - 1]) ? "(blank)" : displayRows[j - 1])
                        };

                        innerHeaderCell.Children.Add(headerCell);

                    }
                }
            }

            // Body cells are built by one of two near-identical branches. This one filters every
            // content cell by the item's category matching its column; the else branch, taken when
            // the category setting is the empty string, shows all items in a single content
            // column. A change to labels, counting or matching usually has to be made in both.
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                //for each Grid row
                for (int i = 1; i < numRows - 1; i++)
                {
                    // Loop index i shows row key colHeaders[i - 1] and places it in grid row i +
                    // 1, and it runs while i < numRows - 1. Example: with 7 row keys and 8 row
                    // definitions, i goes from 1 to 6, showing keys 0 to 5 in grid rows 2 to 7.
                    string borderStyle;

                    // Row styles alternate by the parity of i: even i takes
                    // "InnerCellOddBorderStyle" and odd i takes "InnerCellEvenBorderStyle", so the
                    // first body row, at i = 1, uses the Even style.
                    if (i % 2 == 0)
                        borderStyle = "InnerCellOddBorderStyle";
                    else
                        borderStyle = "InnerCellEvenBorderStyle";

                    //for each Grid column
                    for (int j = 0; j < numCols; j++)
                    {
                        // The counters and the more flag are reset for every cell, so the display
                        // cap applies per category per period, not per row. tasksDisplayed counts
                        // overdue and week-row tasks and tasksDisplayed2 counts completed and
                        // week-row tasks.
                        int tasksDisplayed = 0;

                        int tasksDisplayed2 = 0;

                        bool showMore = false;

                        // Every cell, including the row-header cell in column 0, gets its own
                        // Border with the row's alternating style and the same overlapping margins
                        // as the header row.
                        Border z = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources[borderStyle] as Style
                        };
                        Grid.SetRow(z, (int)i+1);
                        Grid.SetColumn(z, (int)j);

                        // innerCell stacks the cell's content vertically: a label stack in column
                        // 0, or one control per matching task in the category columns.
                        StackPanel innerCell = new StackPanel();

                        z.Child = innerCell;
                      
                        // if first column then generate cell, else generate cell with content of i-1
                        if (j == 0)
                        {
                            // The row header shows the key text itself for the Overdue and
                            // Completed rows, and for week rows a period number above a
                            // month-and-day label.
                            StackPanel innerHeaderCell = new StackPanel();

                            if (colHeaders[i - 1] == OverdueCol)
                            {
                                TextBlock t = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = colHeaders[i - 1]
                                };

                                innerHeaderCell.Children.Add(t);

                                innerCell.Children.Add(innerHeaderCell);
                            }
                            else if (colHeaders[i - 1] == CompletedCol)
                            {
                                TextBlock t = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = colHeaders[i - 1]
                                };

                                innerHeaderCell.Children.Add(t);
                                innerCell.Children.Add(innerHeaderCell);
                            }
                            else
                            {
                                // t receives the period label and b the date label; every branch
                                // below replaces both before they are added.
                                TextBlock t = new TextBlock();
                                TextBlock b = new TextBlock();

                                // Week numbering starts at 1 for the first week row, so the row
                                // index is reduced by the number of special rows in front. Example
                                // with only Overdue shown: keys are [Overdue, week 0, ...]; the
                                // first week row has i = 2, colHeaders[0] is OverdueCol, so with
                                // period "Week" the label reads "Week 1".
                                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                                {
                                    t = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + ((colHeaders[0] == OverdueCol) ? (i - 1).ToString() : i.ToString())
                                    };

                                    // The date line is the abbreviated month name from the "MMM"
                                    // custom format in the current culture, a space, and the day
                                    // number, with no year.
                                    b = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = String.Format("{0:MMM}", DateTime.Parse(colHeaders[i - 1])).ToString() + " " + DateTime.Parse(colHeaders[i - 1]).Day
                                    };
                                }
                                else if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "True")
                                {
                                    // Same numbering with only the Completed row in front:
                                    // colHeaders[0] is CompletedCol, so the first week row at i =
                                    // 2 is numbered 1.
                                    t = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + ((colHeaders[0] == CompletedCol) ? (i - 1).ToString() : i.ToString())
                                    };

                                    b = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = String.Format("{0:MMM}", DateTime.Parse(colHeaders[i - 1])).ToString() + " " + DateTime.Parse(colHeaders[i - 1]).Day
                                    };
                                }
                                else
                                {
                                    // With neither special row the first week is at i = 1 and is
                                    // numbered i. Every other flag combination subtracts 2; with
                                    // both flags "True" the two special rows come first, so the
                                    // first week at i = 3 is again numbered 1.
                                    if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                                        t = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + i
                                        };
                                    else
                                        t = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + (i - 2)
                                        };

                                    b = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = String.Format("{0:MMM}", DateTime.Parse(colHeaders[i - 1])).ToString() + " " + DateTime.Parse(colHeaders[i - 1]).Day
                                    };

                                }

                                // The period label is added above the date label, so both appear
                                // stacked in the row-header cell.
                                innerHeaderCell.Children.Add(t);
                                innerHeaderCell.Children.Add(b);

                                innerCell.Children.Add(innerHeaderCell);
                            }
                        }
                        else
                        {
                            //loop over every item in anything
                            foreach (var listItem in items.Descendants("Item"))
                            {
                                //grab def date
                                DateTime defDate = DateTime.Parse(listItem.Attribute(LayoutRoot.dueDateColumn).Value);

                                // Every item is rescanned for every content cell, and the due date
                                // was parsed before any filtering, so an item lacking the due-date
                                // attribute or holding an unparsable value throws, and nothing in
                                // this method catches it. This guard keeps colHeaders[i - 1] in
                                // range.
                                if ((i - 1) < colHeaders.Count)
                                {
                                    //if in overdue column
                                    if (colHeaders[i - 1] == OverdueCol)
                                    {
                                        // if status has been specified
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // An overdue task is due before today's midnight,
                                            // belongs to this column's category and has a status
                                            // other than the configured completed value. The
                                            // status is read through .Value, so an item without
                                            // the status attribute throws here.
                                            if (defDate < DateTime.Today && (string)listItem.Attribute(LayoutRoot.categoryColumn) == displayRows[j - 1] && listItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // The first maxTasksDisplayedPerPeriod matches each
                                                // get a task control, the next match a single more
                                                // control, and any after that an empty TextBlock.
                                                // Example: a cap of 3 and 5 matches give 3 task
                                                // controls, 1 more control and 1 empty TextBlock.
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod)
                                                {
                                                    // buttonFormat picks the control family: when it
                                                    // equals Button, CreateButton and CreateEButton are
                                                    // used, otherwise CreateHButton and
                                                    // CreateEHyperlinkButton. Only the task controls
                                                    // receive the XML item.
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));
                                                    
                                                    tasksDisplayed++;
                                                }
                                                else
                                                {
                                                    // The first overflow match adds one more control and
                                                    // sets showMore, so no second one is added to this
                                                    // cell.
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        // Matches after the more control add an empty
                                                        // TextBlock with no text, so the cell still gains
                                                        // one child for each such task.
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no status attribute configured, every item due
                                            // before today in this category counts as overdue,
                                            // whatever its state.
                                            if (defDate < DateTime.Today && (string)listItem.Attribute(LayoutRoot.categoryColumn) == displayRows[j - 1])
                                            {
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod)
                                                {
                                                    if(LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (colHeaders[i - 1] == CompletedCol)
                                    {
                                        // if status has been specified
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // The Completed row takes items in this category whose
                                            // status equals the configured completed value,
                                            // whatever their due date, and counts them with
                                            // tasksDisplayed2.
                                            if ((string)listItem.Attribute(LayoutRoot.categoryColumn) == displayRows[j - 1] && listItem.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                if (tasksDisplayed2 < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed2++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed2 >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //allow to pass. There is no way to determine if task is completed
                                        }
                                    }
                                    else
                                    {
                                        //if status has been specified
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // A week-row match needs a due date of today or later,
                                            // this row's Monday equal to StartOfWeek of the due
                                            // date, the column's category, and a status other than
                                            // completed. Example: on a Wednesday, a task due next
                                            // Friday maps to next Monday and lands in the second
                                            // week row; one due this Tuesday is before today and
                                            // appears only in the Overdue row.
                                            if (defDate >= DateTime.Today
                                                && (colHeaders[i - 1] != OverdueCol && colHeaders[i - 1] != CompletedCol)
                                                && DateTime.Parse(colHeaders[i - 1]) == DateTimeExtensions.StartOfWeek(defDate, DayOfWeek.Monday)
                                                && (string)listItem.Attribute(LayoutRoot.categoryColumn) == displayRows[j - 1]
                                                && listItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Only this branch runs for a week-row cell, and it
                                                // advances both counters together, so they stay
                                                // equal and checking both gives the same result as
                                                // checking one.
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod && tasksDisplayed2 < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                    tasksDisplayed2++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && tasksDisplayed2 >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With no status attribute configured, every item due
                                            // today or later in this week and category is shown,
                                            // with no completed check.
                                            if (defDate >= DateTime.Today
                                                && (colHeaders[i - 1] != OverdueCol && colHeaders[i - 1] != CompletedCol)
                                                && DateTime.Parse(colHeaders[i - 1]) == DateTimeExtensions.StartOfWeek(defDate, DayOfWeek.Monday)
                                                && (string)listItem.Attribute(LayoutRoot.categoryColumn) == displayRows[j - 1])
                                            {
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod && tasksDisplayed2 < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                    tasksDisplayed2++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && tasksDisplayed2 >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The cell is attached to the grid only after its content is filled; the
                        // row-header cell in column 0 is attached the same way.
                        _grid.Children.Add(z);
                    }
                }
            }
            else
            {
                //for each Grid row
                for (int i = 1; i < numRows - 1; i++)
                {
                    // This branch mirrors the one above but ignores categories: numCols is 2 here,
                    // so j is 0 for the row header and 1 for the single content column, and items
                    // are matched by date and status only.
                    string borderStyle;

                    if (i % 2 == 0)
                        borderStyle = "InnerCellOddBorderStyle";
                    else
                        borderStyle = "InnerCellEvenBorderStyle";

                    //for each Grid column
                    for (int j = 0; j < numCols; j++)
                    {
                        // Counters and the more flag start fresh for each cell, exactly as in the
                        // category branch.
                        int tasksDisplayed = 0;

                        int tasksDisplayed2 = 0;

                        bool showMore = false;

                        Border x = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = Resources[borderStyle] as Style
                        };
                        // Placement matches the category branch: row key i - 1 goes into grid row
                        // i + 1.
                        Grid.SetRow(x, (int)i+1);
                        Grid.SetColumn(x, (int)j);

                        StackPanel innerCell = new StackPanel();

                        x.Child = innerCell;

                        // if first column then generate cell, else generate cell with content of i-1
                        if (j == 0)
                        {
                            StackPanel innerHeaderCell = new StackPanel();

                            // Row-header labels are built exactly as in the category branch,
                            // including the week numbering by visible special rows.
                            if (colHeaders[i - 1] == OverdueCol)
                            {
                                TextBlock t = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = colHeaders[i - 1]
                                };

                                innerHeaderCell.Children.Add(t);

                                innerCell.Children.Add(innerHeaderCell);
                            }
                            else if (colHeaders[i - 1] == CompletedCol)
                            {
                                TextBlock t = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = System.Windows.TextAlignment.Left,
                                    Text = colHeaders[i - 1]
                                };

                                innerHeaderCell.Children.Add(t);

                                innerCell.Children.Add(innerHeaderCell);
                            }
                            else
                            {
                                TextBlock t = new TextBlock();
                                TextBlock b = new TextBlock();

                                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                                {
                                    t = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + ((colHeaders[0] == OverdueCol) ? (i - 1).ToString() : i.ToString())
                                    };

                                    b = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = String.Format("{0:MMM}", DateTime.Parse(colHeaders[i - 1])).ToString() + " " + DateTime.Parse(colHeaders[i - 1]).Day
                                    };
                                }
                                else if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "True")
                                {
                                    t = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = LayoutRoot.period + " " + ((colHeaders[0] == CompletedCol) ? (i - 1).ToString() : i.ToString())
                                    };

                                    b = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = String.Format("{0:MMM}", DateTime.Parse(colHeaders[i - 1])).ToString() + " " + DateTime.Parse(colHeaders[i - 1]).Day
                                    };
                                }
                                else
                                {
                                    if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                                        t = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + i
                                        };
                                    else
                                        t = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = System.Windows.TextAlignment.Left,
                                            Text = LayoutRoot.period + " " + (i - 2)
                                        };

                                    b = new TextBlock()
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = System.Windows.TextAlignment.Left,
                                        Text = String.Format("{0:MMM}", DateTime.Parse(colHeaders[i - 1])).ToString() + " " + DateTime.Parse(colHeaders[i - 1]).Day
                                    };

                                }

                                innerHeaderCell.Children.Add(t);
                                innerHeaderCell.Children.Add(b);

                                innerCell.Children.Add(innerHeaderCell);
                            }
                        }
                        else
                        {
                            //loop over every item in anything
                            foreach (var listItem in items.Descendants("Item"))
                            {
                                //grab def date
                                DateTime defDate = DateTime.Parse(listItem.Attribute(LayoutRoot.dueDateColumn).Value);

                                // Items are tested against the row key alone, so every matching
                                // task in the list competes for the same capped cell.
                                if ((i - 1) < colHeaders.Count)
                                {
                                    //if in overdue column
                                    if (colHeaders[i - 1] == OverdueCol)
                                    {
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Overdue means due before today's midnight with a
                                            // status other than the completed value; an item
                                            // without the status attribute throws here.
                                            if (defDate < DateTime.Today && listItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status attribute every item due before
                                            // today is placed in the Overdue row.
                                            if (defDate < DateTime.Today)
                                            {
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (colHeaders[i - 1] == CompletedCol)
                                    {
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Completed items are chosen by status alone, whatever
                                            // their due date; without a status setting this row
                                            // gets no task controls.
                                            if (listItem.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                if (tasksDisplayed2 < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed2++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed2 >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //allow to pass. There is no way to determine if task is completed
                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // A week-row match needs a due date of today or later,
                                            // this row's Monday equal to StartOfWeek of the due
                                            // date, and a status other than completed.
                                            if (defDate >= DateTime.Today && DateTime.Parse(colHeaders[i - 1]) == DateTimeExtensions.StartOfWeek(defDate, DayOfWeek.Monday) && listItem.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Both counters advance together here, as in the
                                                // category branch, so the cap behaves like a single
                                                // counter.
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod && tasksDisplayed2 < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                    tasksDisplayed2++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && tasksDisplayed2 >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a status attribute every item due today or
                                            // later whose week starts on this row's Monday is
                                            // shown.
                                            if (defDate >= DateTime.Today && DateTime.Parse(colHeaders[i - 1]) == DateTimeExtensions.StartOfWeek(defDate, DayOfWeek.Monday))
                                            {
                                                if (tasksDisplayed < maxTasksDisplayedPerPeriod && tasksDisplayed2 < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        innerCell.Children.Add(CreateButton(listItem));
                                                    else
                                                        innerCell.Children.Add(CreateHButton(listItem));

                                                    tasksDisplayed++;
                                                    tasksDisplayed2++;
                                                }
                                                else
                                                {
                                                    if (tasksDisplayed >= maxTasksDisplayedPerPeriod && tasksDisplayed2 >= maxTasksDisplayedPerPeriod && !showMore)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            innerCell.Children.Add(CreateEButton());
                                                        else
                                                            innerCell.Children.Add(CreateEHyperlinkButton());
                                                        showMore = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock cW = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };

                                                        innerCell.Children.Add(cW);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The filled cell joins _grid here; row-header and content cells alike are
                        // attached only after their children are added.
                        _grid.Children.Add(x);
                    }
                }
            }
        }
    }
}
