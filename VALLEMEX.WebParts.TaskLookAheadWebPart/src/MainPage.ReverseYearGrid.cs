/*
 * Builds a task look-ahead table in _grid from the Item elements of an XML list, with one row per
 * year period and one column per distinct category. CreateReverseYearGrid first collects the
 * sorted categories. It then builds a list of row keys: optional Overdue and Completed labels
 * followed by year starts stored as strings. Next it sizes columns and rows from the LayoutRoot
 * settings and finally fills each cell with task buttons chosen by due date, status and category.
 * The method only appends column definitions, row definitions and children to _grid and clears
 * none of them, so anything already in the grid stays. Each cell caps its tasks at
 * maxTasksDisplayedPerPeriod and adds one extra entry once that cap is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {
        #region Private Methods
        /// <summary>
        /// Lays out and fills the grid in one pass, searching items for Item elements at any depth.
        /// LayoutRoot supplies every setting as text. Flags are compared with the literal strings
        /// "True" and "False", and widths and counts go through int.Parse or double.Parse, which
        /// throw on text that is not a number. Only the category scan below is wrapped in a try
        /// block.
        /// </summary>
        internal

void CreateReverseYearGrid(XElement items)
        {
        // The look-ahead count stays a string in the maxLookAhead field and is parsed again each
        // time the year loop checks its bound. With no setting it is "4", which yields five year
        // keys.
        if (!string.IsNullOrEmpty(LayoutRoot.maxLookAhead))
            maxLookAhead = LayoutRoot.maxLookAhead;
        else
            maxLookAhead = "4";

        // Descendants is evaluated lazily, so wibList is walked again every time it is enumerated:
        // once here for the categories and once more for every data cell below.
        IEnumerable<XElement> wibList = items.Descendants("Item");

        // Holds each distinct category value once. A category at index k is shown in grid column k
        // + 1, so the order of this list is the column order.
        var disCat = new List<string>(); 
        // Set when any item has an empty category, so that a single "" entry can be placed after
        // the sort instead of sorting to the front.
        bool nullcategory = false;
        // Any exception while collecting categories is swallowed, leaving disCat with whatever was
        // added before it, possibly nothing. colCount and the header loop then follow that shorter
        // list.
        try
        {
            // The foreach casts each XAttribute to string. An item without the attribute yields
            // null instead of throwing, and that null is added as a distinct value like any other.
            foreach (string line in wibList.Select(p => p.Attribute(LayoutRoot.categoryColumn)))
            {
                // Empty strings are held back here. Example: values "B", "", "A", "B" end up as
                // disCat "A", "B", "" after the sort and append below.
                if (line == "")
                {
                    nullcategory = true;
                }
                else
                {
                    // List.Contains uses the default ordinal, case-sensitive equality, so "a" and
                    // "A" become two separate columns.
                    if (!disCat.Contains(line))
                        disCat.Add(line);
                }
            }
            // The default string comparer used by Sort is culture-sensitive, and a null entry
            // sorts ahead of all text values.
            disCat.Sort();
            // Appending "" after sorting makes the blank category the last column, and it is added
            // once however many items had an empty value.
            if (nullcategory)
            {
                disCat.Add("");
                nullcategory = false;
            }

        }
        catch
        {
            //Catch Exception
        }

        // Column 0 holds the row labels. With a category column each category adds one column, so
        // three categories give 4. Without one, a single data column holds every item, so colCount
        // is 2.
        int colCount = 1;
        if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            colCount = colCount + disCat.Count;
        else
            colCount = colCount + 1;

        // Row keys in display order: OverdueCol if showOverdue is "True", CompletedCol if
        // showCompleted is "True", then the year starts. Later code tells label rows from year
        // rows by comparing these strings for equality.
        List<string> date = new List<string>();
        if (LayoutRoot.showOverdue == "True")
        {

            // OverdueCol is added first, so when both flags are "True" the Overdue row sits above
            // the Completed row.
            date.Add(OverdueCol);

        }
        if (LayoutRoot.showCompleted == "True")
        {

            date.Add(CompletedCol);

        }
        
        // The first year key is what DateTimeExtensions.StartofYear returns for today. Year cells
        // later compare each key with StartofYear of an item's due date.
        DateTime d = DateTimeExtensions.StartofYear(DateTime.Today);

        // Because the loop uses <=, it adds maxLookAhead + 1 keys. With "4" and both flags "True",
        // date holds 2 labels plus 5 year strings, 7 entries in all.
        for (int i = 0; i <= int.Parse(maxLookAhead); i++)
        {
            // Stored as text with ToString in the current culture. DateTime.Parse reads it back
            // later, also in the current culture, for both the year label and the due-date match.
            date.Add(d.ToString());

            // Each following key is the previous one moved forward by exactly one year.
            d = d.AddYears(1);
        }
        // gridWidth adds up every column width so the grid's Width equals the sum of its columns.
        // With no width settings and three categories it is 100 + 3 × 80 = 340.
        double gridWidth = 0;
        for (int i = 0; i < colCount; i++)
        {
            // Column 0 uses rowHeaderWidth, or 100 when that setting is empty or null. Every other
            // column uses columnWidth, or 80.
            if (i == 0)
            {
                if (!string.IsNullOrEmpty(LayoutRoot.rowHeaderWidth))
                {
                    // A GridLength built from a double is a fixed pixel width. The same parsed
                    // value is added to gridWidth just below.
                    _grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(double.Parse(LayoutRoot.rowHeaderWidth))
                    });
                    gridWidth = gridWidth + double.Parse(LayoutRoot.rowHeaderWidth);
                }
                else
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(100)
                    });
                    gridWidth = gridWidth + 100;
                }
            }
            else
            {
                // The same columnWidth also sizes and truncates the header text further down, so
                // every category column shares one width.
                if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(double.Parse(LayoutRoot.columnWidth))
                    });
                    gridWidth = gridWidth + double.Parse(LayoutRoot.columnWidth);
                }
                else
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(80)
                    });
                    gridWidth = gridWidth + 80;
                }
            }
        }
        // Setting an explicit Width keeps the grid exactly as wide as its fixed columns.
        _grid.Width = gridWidth;

        // One row per key, plus one more when either show flag is anything other than the empty
        // string; a null flag counts as set here. Example: 7 keys with both flags "True" give 8
        // rows.
        double rowCount = 0;

        if (LayoutRoot.showOverdue != string.Empty || LayoutRoot.showCompleted != string.Empty)
            rowCount = date.Count() + 1;
        else
            rowCount = date.Count();

        // Every row sizes to its content, so a cell holding several task buttons makes its whole
        // row taller.
        for (int i = 0; i < rowCount; i++)
        {
            _grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });
        }

        // Headers are drawn only when categoryColumn has text. Column 0 of row 0 gets no header.
        if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
        {
            for (int i = 1; i < colCount; i++)
            {
                // The -1 margins pull each border one pixel outward on the left, top and bottom so
                // it overlaps its neighbours. The cast with as yields null if the resource entry
                // is not a Style.
                var HeaderStyle = new Border { Margin = new Thickness(-1, -1, 0, -1), Style = Resources["HeaderCellBorderStyle"] as Style };
                // headerBorder refers to the same Border object as HeaderStyle; it is not a copy.
                var headerBorder = HeaderStyle;
                // Row 0 of column i shows the category at disCat[i - 1], because column 0 holds
                // the labels.
                headerBorder.SetValue(Grid.RowProperty, 0);
                headerBorder.SetValue(Grid.ColumnProperty, i);

                // The stack centres the header text vertically inside the border.
                var headersp = new StackPanel(  ) { VerticalAlignment = VerticalAlignment.Center };

                headerBorder.Child = headersp;

                _grid.Children.Add(headerBorder);

                // These three values are used only to work out how far a long category name must
                // be cut.
                double textWidth = 0, charLength = 0, fullCount = 0;
                if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                {
                    // The text box is 20 narrower than columnWidth, so a column width of 80 gives
                    // a box width of 60.
                    TextBlock categorytb = new TextBlock
                             {
                                 TextWrapping = TextWrapping.Wrap,
                                 Height = 15,
                                 Width = double.Parse(LayoutRoot.columnWidth) - 20,
                                 TextAlignment = TextAlignment.Center
                             };
                    // GetTextWidth measures the text that will be shown at the box's font size.
                    // Null and empty categories are measured as "(blank)".
                    textWidth = GetTextWidth(string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1], categorytb.FontSize);
                    // When the text is wider than the box, an average character width is derived
                    // and the name is cut to leave room for "...". Example: box width 60 and
                    // textWidth 120 for a 20-character name give charLength 6 and fullCount 60 / 6
                    // - 3 = 7, so 7 characters plus "...".
                    if (categorytb.Width < textWidth)
                    {
                        charLength = textWidth / disCat[i-1].Length;
                        fullCount = (categorytb.Width / charLength) - 3;
                        // The value is floored and parsed back as an int, so a fullCount of 7.5
                        // becomes 7 characters.
                        int count = int.Parse(Math.Floor(fullCount).ToString());

                        // The + binds before ?:, so a blank category still reads "(blank)" with no
                        // "...". The tooltip always carries the full, untruncated name.
                        categorytb.Text = string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1].Substring(0, count) + "...";
                        ToolTipService.SetToolTip(categorytb, string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1]);
                    }
                    else
                    {
                        // The name fits, so it is shown in full, or as "(blank)" when it is empty
                        // or null.
                        categorytb.Text = string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1];
                    }
                    headersp.Children.Add(categorytb);
                }
                else
                {
                    // Without columnWidth the header box is a fixed 60 wide and shows the full
                    // name, with no truncation and no tooltip.
                    TextBlock categorytb = new TextBlock
                                 {
                                     TextWrapping = TextWrapping.Wrap,
                                     Height = 15,
                                     Width = 60,
                                     TextAlignment = TextAlignment.Center,
                                     Text = string.IsNullOrEmpty(disCat[i - 1]) ? "(blank)" : disCat[i - 1]
                                 };

                    headersp.Children.Add(categorytb);
                }

            }
        }

        // Data cells. This test compares only with string.Empty, unlike the IsNullOrEmpty test
        // used for headers, so a null categoryColumn also takes this branch.
        if (LayoutRoot.categoryColumn != string.Empty)
        {
            // i runs from 1 to rowCount - 2, reads key date[i - 1] and places the row at grid row
            // i + 1. Example: rowCount 8 gives i = 1 to 6, keys date[0] to date[5], and grid rows
            // 2 to 7.
            for (int i = 1; i < rowCount - 1; i++)
            {
                string cellstyle;

                // Even i uses the "InnerCellOddBorderStyle" resource and odd i uses
                // "InnerCellEvenBorderStyle", so the two styles alternate row by row.
                if (i % 2 == 0)
                    cellstyle = "InnerCellOddBorderStyle";
                else
                    cellstyle = "InnerCellEvenBorderStyle";

                // j = 0 is the label cell. Every j from 1 up shows the tasks whose category is
                // disCat[j - 1].
                for (int j = 0; j < colCount; j++)
                {
                    //Variable created to limit the amount of tasks being displayed in a cell.
                    int dis_count_o = 0;
                    // The counters and the flag start again for every cell, so the cap applies per
                    // cell. Overdue cells use dis_count_o, Completed cells use dis_count_c, and
                    // year cells raise both together.
                    int dis_count_c = 0;
                    // Ensures each cell gets at most one CreateEButton or CreateEHyperlinkButton
                    // entry.
                    bool show_more_link = false;

                    // Same overlapping margins as the header. The alternating cellstyle picks the
                    // resource.
                    var innerBorder = new Border { Margin = new Thickness(-1, -1, 0, -1), Style = Resources[cellstyle] as Style };
                    var border = innerBorder;
                    // Data rows start at grid row 2. Neither this loop nor the header code places
                    // anything in grid row 1.
                    border.SetValue(Grid.RowProperty, i + 1);
                    border.SetValue(Grid.ColumnProperty, j);

                    var sp = new StackPanel();

                    border.Child = sp;

                    if (j == 0)
                    {
                        var tbsp = new StackPanel();

                        // A label key is shown as a single line of text holding the key itself.
                        if (date[i - 1] == OverdueCol)
                        {
                            var tb1 = new TextBlock
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = date[i - 1]
                            };
                            tbsp.Children.Add(tb1);
                            sp.Children.Add(tbsp);
                        }
                        else if (date[i - 1] == CompletedCol)
                        {
                            var tb1 = new TextBlock
                                     {
                                         TextWrapping = TextWrapping.Wrap,
                                         Height = 15,
                                         Width = 60,
                                         TextAlignment = TextAlignment.Center,
                                         Text = date[i - 1]
                                     };
                            tbsp.Children.Add(tb1);
                            sp.Children.Add(tbsp);
                        }
                        else
                        {
                            // Placeholders only; every branch below replaces both before they are
                            // added.
                            var tb1 = new TextBlock {};
                            var tb2 = new TextBlock { };
                            // The number subtracts the label rows that come before the years. With
                            // only showOverdue "True", date[0] is OverdueCol, so i = 2 reads
                            // date[1], the first year key, and shows LayoutRoot.period followed by
                            // " 1".
                            if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False") 
                            {
                                tb1 = new TextBlock
                                                 {
                                                     TextWrapping = TextWrapping.Wrap,
                                                     Height = 15,
                                                     Width = 60,
                                                     TextAlignment = TextAlignment.Center,
                                                     Text = LayoutRoot.period + " " + (date[0] == OverdueCol ? (i - 1).ToString() : i.ToString())
                                                 };

                                // The second line is only the year number parsed back from the
                                // key, so the label shows the period number above the year.
                                tb2 = new TextBlock
                                                 {
                                                     TextWrapping = TextWrapping.Wrap,
                                                     Height = 15,
                                                     Width = 60,
                                                     TextAlignment = TextAlignment.Center,
                                                     Text = DateTime.Parse(date[i - 1]).Year.ToString()
                                                 };
                            }
                            else if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "True")
                            {
                                // The mirror case with only the Completed label row: the first
                                // year key sits at i = 2 and is numbered i - 1 = 1.
                                tb1 = new TextBlock
                                                 {
                                                     TextWrapping = TextWrapping.Wrap,
                                                     Height = 15,
                                                     Width = 60,
                                                     TextAlignment = TextAlignment.Center,
                                                     Text = LayoutRoot.period + " " + (date[0] == CompletedCol ? (i - 1).ToString() : i.ToString())
                                                 };

                                tb2 = new TextBlock
                                                 {
                                                     TextWrapping = TextWrapping.Wrap,
                                                     Height = 15,
                                                     Width = 60,
                                                     TextAlignment = TextAlignment.Center,
                                                     Text = DateTime.Parse(date[i - 1]).Year.ToString()
                                                 };
                            }
                            else
                            {
                                // With both flags "False" there are no label rows, so i itself is
                                // the number. The else arm covers both flags "True" (two label
                                // rows, so i - 2) and any other flag text, which also subtracts 2
                                // even when date holds fewer label rows.
                                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                                    tb1 = new TextBlock
                                 {
                                     TextWrapping = TextWrapping.Wrap,
                                     Height = 15,
                                     Width = 60,
                                     TextAlignment = TextAlignment.Center,
                                     Text = LayoutRoot.period + " " + (i).ToString()
                                 };
                                else
                                    tb1 = new TextBlock
                                 {
                                     TextWrapping = TextWrapping.Wrap,
                                     Height = 15,
                                     Width = 60,
                                     TextAlignment = TextAlignment.Center,
                                     Text = LayoutRoot.period + " " + (i - 2).ToString()
                                 };

                                // Same year line as in the other two cases.
                                tb2 = new TextBlock
                                                 {
                                                     TextWrapping = TextWrapping.Wrap,
                                                     Height = 15,
                                                     Width = 60,
                                                     TextAlignment = TextAlignment.Center,
                                                     Text = DateTime.Parse(date[i - 1]).Year.ToString()
                                                 };
                            }
                            // Both lines stack vertically in tbsp, which becomes the label cell's
                            // only child.
                            tbsp.Children.Add(tb1);
                            tbsp.Children.Add(tb2);
                            sp.Children.Add(tbsp);


                        }

                    }
                    else
                    {
                        // Keeps only items whose category attribute equals this column's category.
                        // An item that lacks the attribute reads as null and matches a null
                        // category.
                        foreach (XElement item in wibList.Where(x => ((string)x.Attribute(LayoutRoot.categoryColumn) == disCat[j - 1] || ((string)x.Attribute(LayoutRoot.categoryColumn) == "" && (string)disCat[j - 1] == "(blank)"))))
                        {
                            // The due date is read for every matching item before the row kind is
                            // checked, so even the Completed row needs each item to carry a
                            // due-date attribute that parses. Value throws when the attribute is
                            // missing.
                            DateTime duedate = DateTime.Parse((string)item.Attribute(LayoutRoot.dueDateColumn).Value);
                            if (i - 1 < date.Count)
                            {
                                // Overdue row: items due before today. When a status column is
                                // set, items whose status equals statusColumnCompleted are left
                                // out.
                                if (date[i - 1] == OverdueCol)
                                {
                                    if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                    {
                                        if (duedate < DateTime.Today && (string)item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                        {
                                            // Example with a cap of 3 and 5 matching items: three
                                            // task buttons, then one CreateEButton or
                                            // CreateEHyperlinkButton entry for the fourth, then an
                                            // empty TextBlock for the fifth.
                                            if (dis_count_o < maxTasksDisplayedPerPeriod)
                                            {
                                                // A buttonFormat equal to Button picks CreateButton;
                                                // any other value picks CreateHButton. The extra
                                                // entry below follows the same choice.
                                                if (LayoutRoot.buttonFormat == Button)
                                                    sp.Children.Add(CreateButton(item));
                                                else
                                                    sp.Children.Add(CreateHButton(item));

                                                dis_count_o = dis_count_o + 1;
                                            }
                                            else
                                            {
                                                // Reached only once the cap is met, so
                                                // show_more_link alone decides: the first overflow
                                                // item adds the extra entry and each later one adds
                                                // an empty TextBlock.
                                                if (dis_count_o >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());

                                                    show_more_link = true;
                                                }
                                                else
                                                {
                                                    // Each overflow item after the extra entry still
                                                    // adds an empty, wrapping TextBlock to the cell's
                                                    // stack.
                                                    var newSP = new TextBlock
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                                    sp.Children.Add(newSP);
                                                }
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Without a status column every past-due item counts as
                                        // overdue, completed or not.
                                        if (duedate < DateTime.Today)
                                        {
                                            if (dis_count_o < maxTasksDisplayedPerPeriod)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    sp.Children.Add(CreateButton(item));
                                                else
                                                    sp.Children.Add(CreateHButton(item));

                                                dis_count_o = dis_count_o + 1;
                                            }
                                            else
                                            {
                                                if (dis_count_o >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());

                                                    show_more_link = true;
                                                }
                                                else
                                                {
                                                    var newSP = new TextBlock
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                                    sp.Children.Add(newSP);
                                                }
                                            }

                                        }
                                    }
                                }
                                else if (date[i - 1] == CompletedCol)
                                {
                                    // Completed row: items whose status equals
                                    // statusColumnCompleted, whatever their due date. Without a
                                    // status column nothing is placed here and the data cells of
                                    // this row stay empty.
                                    if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                    {
                                        if ((string)item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                        {
                                            if (dis_count_c < maxTasksDisplayedPerPeriod)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    sp.Children.Add(CreateButton(item));
                                                else
                                                    sp.Children.Add(CreateHButton(item));

                                                dis_count_c = dis_count_c + 1;
                                            }
                                            else
                                            {
                                                // Same overflow rule as the Overdue row, counted on
                                                // dis_count_c.
                                                if (dis_count_c >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());

                                                    show_more_link = true;
                                                }
                                                else
                                                {
                                                    var newSP = new TextBlock
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                                    sp.Children.Add(newSP);
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // Year row: the item is due today or later, StartofYear of its
                                    // due date equals the parsed key, and when a status column is
                                    // set it is not completed. An open item due before today is
                                    // never shown here; it falls under Overdue.
                                    if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                    {
                                        if (duedate >= DateTime.Today)
                                        {
                                            if (DateTime.Parse(date[i - 1]) == DateTimeExtensions.StartofYear (duedate) && (string)item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // Both counters rise together in year cells, so they
                                                // stay equal and the pair of tests works as a single
                                                // cap.
                                                if (dis_count_o < maxTasksDisplayedPerPeriod && dis_count_c < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else
                                                        sp.Children.Add(CreateHButton(item));

                                                    dis_count_o = dis_count_o + 1;
                                                    dis_count_c = dis_count_c + 1;
                                                }
                                                else
                                                {
                                                    // Since the counters are equal, both are at the cap
                                                    // here, and show_more_link again decides between the
                                                    // extra entry and an empty TextBlock.
                                                    if (dis_count_o >= maxTasksDisplayedPerPeriod && dis_count_c >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());

                                                        show_more_link = true;
                                                    }
                                                    else
                                                    {
                                                        var newSP = new TextBlock
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        sp.Children.Add(newSP);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a status column only the date tests apply, so
                                        // completed items due in this year are shown as well.
                                        if (duedate >= DateTime.Today)
                                        {
                                            if (DateTime.Parse(date[i - 1]) == DateTimeExtensions.StartofYear(duedate))
                                            {
                                                if (dis_count_o < maxTasksDisplayedPerPeriod && dis_count_c < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else
                                                        sp.Children.Add(CreateHButton(item));

                                                    dis_count_o = dis_count_o + 1;
                                                    dis_count_c = dis_count_c + 1;
                                                }
                                                else
                                                {
                                                    if (dis_count_o >= maxTasksDisplayedPerPeriod && dis_count_c >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());

                                                        show_more_link = true;
                                                    }
                                                    else
                                                    {
                                                        var newSP = new TextBlock
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        sp.Children.Add(newSP);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // Every cell gets a Border, filled or empty, so the alternating styles cover
                    // the whole table.
                    _grid.Children.Add(border);
                }

            }
        }
        else
        {
            // Used when categoryColumn is the empty string. Rows, styles and labels follow the
            // same rules as the category branch, and colCount is 2 here, so column 1 is the only
            // data column.
            for (int i = 1; i < rowCount - 1; i++)
            {
                string cellstyle;

                if (i % 2 == 0)
                    cellstyle = "InnerCellOddBorderStyle";
                else
                    cellstyle = "InnerCellEvenBorderStyle";

                // j = 0 is the label cell and j = 1 holds tasks from every category.
                for (int j = 0; j < colCount; j++)
                {
                    //Variable created to limit the amount of tasks being displayed in a cell.
                    int dis_count_o = 0;
                    // Per-cell counters as in the category branch: dis_count_o for Overdue,
                    // dis_count_c for Completed, and both for year cells.
                    int dis_count_c = 0;
                    bool show_more_link = false;

                    var innerBorder = new Border { Margin = new Thickness(-1, -1, 0, -1), Style =  Resources[cellstyle] as Style };
                    var border = innerBorder;
                    // As above, data starts at grid row 2 because of the i + 1 offset.
                    border.SetValue(Grid.RowProperty, i + 1);
                    border.SetValue(Grid.ColumnProperty, j);

                    var sp = new StackPanel();

                    border.Child = sp;

                    if (j == 0)
                    {
                        var tbsp = new StackPanel();

                        // A label key is shown as its own single line of text.
                        if (date[i - 1] == OverdueCol)
                        {
                            var tb1 = new TextBlock
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = date[i - 1]
                            };
                            tbsp.Children.Add(tb1);
                            sp.Children.Add(tbsp);
                        }
                        else if (date[i - 1] == CompletedCol)
                        {
                            var tb1 = new TextBlock
                                     {
                                         TextWrapping = TextWrapping.Wrap,
                                         Height = 15,
                                         Width = 60,
                                         TextAlignment = TextAlignment.Center,
                                         Text = date[i - 1]
                                     };
                            tbsp.Children.Add(tb1);
                            sp.Children.Add(tbsp);
                        }
                        else
                        {
                            var tb1 = new TextBlock { };
                            var tb2 = new TextBlock { };
                            // Same numbering as the category branch: the first year key is
                            // labelled 1 when the flags are one "True" and one "False".
                            if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                            {
                                tb1 = new TextBlock
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = LayoutRoot.period + " " + (date[0] == OverdueCol ? (i - 1).ToString() : i.ToString())
                                };

                                tb2 = new TextBlock
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = DateTime.Parse(date[i - 1]).Year.ToString()
                                };
                            }
                            else if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "True")
                            {
                                tb1 = new TextBlock
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = LayoutRoot.period + " " + (date[0] == CompletedCol ? (i - 1).ToString() : i.ToString())
                                };

                                tb2 = new TextBlock
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = DateTime.Parse(date[i - 1]).Year.ToString()
                                };
                            }
                            else
                            {
                                // Both "False" uses i; every other flag pair falls to i - 2.
                                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                                    tb1 = new TextBlock
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Center,
                                        Text = LayoutRoot.period + " " + (i).ToString()
                                    };
                                else
                                    tb1 = new TextBlock
                                    {
                                        TextWrapping = TextWrapping.Wrap,
                                        Height = 15,
                                        Width = 60,
                                        TextAlignment = TextAlignment.Center,
                                        Text = LayoutRoot.period + " " + (i - 2).ToString()
                                    };

                                tb2 = new TextBlock
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = DateTime.Parse(date[i - 1]).Year.ToString()
                                };
                            }
                            // Period number above the year, stacked in one panel.
                            tbsp.Children.Add(tb1);
                            tbsp.Children.Add(tb2);
                            sp.Children.Add(tbsp);

                        }

                    }
                    else
                    {
                        // There is no category filter here, so each cell re-walks the whole item
                        // list and tests every item against the row's rule.
                        foreach (XElement item in wibList)
                        {
                            // Every item needs a parseable due-date attribute, even for the
                            // Completed row, because it is read before the row kind is checked.
                            DateTime duedate = DateTime.Parse((string)item.Attribute(LayoutRoot.dueDateColumn).Value);
                            if (i - 1 < date.Count)
                            {
                                // Overdue row: due before today, and not completed when a status
                                // column is set.
                                if (date[i - 1] == OverdueCol)
                                {
                                    if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                    {
                                        if (duedate < DateTime.Today && (string)item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                        {
                                            // Cap example: with a cap of 2 and 4 overdue items,
                                            // two task buttons, one extra entry, then one empty
                                            // TextBlock.
                                            if (dis_count_o < maxTasksDisplayedPerPeriod)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    sp.Children.Add(CreateButton(item));
                                                else
                                                    sp.Children.Add(CreateHButton(item));

                                                dis_count_o = dis_count_o + 1;
                                            }
                                            else
                                            {
                                                // Past the cap, only the first overflow item adds
                                                // the CreateEButton or CreateEHyperlinkButton entry.
                                                if (dis_count_o >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());

                                                    show_more_link = true;
                                                }
                                                else
                                                {
                                                    var newSP = new TextBlock
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                                    sp.Children.Add(newSP);
                                                }
                                            }

                                        }
                                    }
                                    else
                                    {
                                        // Without a status column the due date alone decides.
                                        if (duedate < DateTime.Today)
                                        {
                                            if (dis_count_o < maxTasksDisplayedPerPeriod)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    sp.Children.Add(CreateButton(item));
                                                else
                                                    sp.Children.Add(CreateHButton(item));

                                                dis_count_o = dis_count_o + 1;
                                            }
                                            else
                                            {
                                                if (dis_count_o >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());

                                                    show_more_link = true;
                                                }
                                                else
                                                {
                                                    var newSP = new TextBlock
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                                    sp.Children.Add(newSP);
                                                }
                                            }

                                        }
                                    }
                                }
                                else if (date[i - 1] == CompletedCol)
                                {
                                    // Completed row: status equals statusColumnCompleted with no
                                    // date test. With no status column this data cell stays empty.
                                    if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                    {
                                        if ((string)item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                        {
                                            if (dis_count_c < maxTasksDisplayedPerPeriod)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    sp.Children.Add(CreateButton(item));
                                                else
                                                    sp.Children.Add(CreateHButton(item));

                                                dis_count_c = dis_count_c + 1;
                                            }
                                            else
                                            {
                                                // Same single extra entry after the cap, counted on
                                                // dis_count_c.
                                                if (dis_count_c >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateEButton());
                                                    else
                                                        sp.Children.Add(CreateEHyperlinkButton());

                                                    show_more_link = true;
                                                }
                                                else
                                                {
                                                    var newSP = new TextBlock
                                                    {
                                                        TextWrapping = TextWrapping.Wrap,
                                                        HorizontalAlignment = HorizontalAlignment.Center,
                                                        VerticalAlignment = VerticalAlignment.Top,
                                                        Margin = new Thickness(0, 0, 0, 0)
                                                    };
                                                    sp.Children.Add(newSP);
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // Year row with a status column: open items due today or later
                                    // whose StartofYear matches the key.
                                    if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                    {
                                        if (duedate >= DateTime.Today)
                                        {
                                            if (DateTime.Parse(date[i - 1]) == DateTimeExtensions.StartofYear(duedate) && (string)item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // The counters move in step, so this is one cap
                                                // applied to the year cell.
                                                if (dis_count_o < maxTasksDisplayedPerPeriod && dis_count_c < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else
                                                        sp.Children.Add(CreateHButton(item));

                                                    dis_count_o = dis_count_o + 1;
                                                    dis_count_c = dis_count_c + 1;
                                                }
                                                else
                                                {
                                                    // At the cap, the first extra item adds the entry
                                                    // and later ones add empty TextBlocks.
                                                    if (dis_count_o >= maxTasksDisplayedPerPeriod && dis_count_c >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());

                                                        show_more_link = true;
                                                    }
                                                    else
                                                    {
                                                        var newSP = new TextBlock
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        sp.Children.Add(newSP);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Year row without a status column: the date tests only,
                                        // so completed items are included.
                                        if (duedate >= DateTime.Today)
                                        {
                                            if (DateTime.Parse(date[i - 1]) == DateTimeExtensions.StartofYear(duedate))
                                            {
                                                // Same paired-counter cap as the other year cells.
                                                if (dis_count_o < maxTasksDisplayedPerPeriod && dis_count_c < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        sp.Children.Add(CreateButton(item));
                                                    else
                                                        sp.Children.Add(CreateHButton(item));

                                                    dis_count_o = dis_count_o + 1;
                                                    dis_count_c = dis_count_c + 1;
                                                }
                                                else
                                                {
                                                    // Overflow handling matches the other year-cell
                                                    // cases.
                                                    if (dis_count_o >= maxTasksDisplayedPerPeriod && dis_count_c >= maxTasksDisplayedPerPeriod && !show_more_link)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            sp.Children.Add(CreateEButton());
                                                        else
                                                            sp.Children.Add(CreateEHyperlinkButton());

                                                        show_more_link = true;
                                                    }
                                                    else
                                                    {
                                                        var newSP = new TextBlock
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = HorizontalAlignment.Center,
                                                            VerticalAlignment = VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0)
                                                        };
                                                        sp.Children.Add(newSP);
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // The filled or empty cell is added last, after all of its items have been
                    // placed.
                    _grid.Children.Add(border);
                }

            }
        }
        }

        #endregion
    }

}
