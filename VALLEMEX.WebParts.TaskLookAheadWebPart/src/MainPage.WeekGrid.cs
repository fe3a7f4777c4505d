/*
 * Builds the task look-ahead grid inside _grid from an XML element whose descendant Item elements
 * carry each task's fields as attributes. CreateWeekGrid runs in stages. It counts columns from
 * the LayoutRoot settings, then fills a columns list that maps each data column to the Overdue
 * marker, the Completed marker or a week start. It then sizes the grid, draws the header row and
 * fills every data cell by querying the items again and keeping those whose category, due date and
 * status fit that cell. Settings arrive as strings: flags must be exactly "True" or "False", and
 * numbers go through int.Parse or double.Parse, which throw on text they cannot read. Nothing here
 * clears _grid, so its column and row definitions and children are appended to whatever it already
 * holds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Browser;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {
   
        #region GRID
        //--------------------------
        //Functions supporting the creation of the Task Look Ahead Grid
        //        -DATES(7 dates) OR TITLE (Name)
        //        OverDue  |  Next Week |  Next week |  Next Week |  Next Week |  Next Week |  Next Week |  Next Week
        //Name    Buttons

        #region Creates the grid container and views it accordin to
        //Creates the grid container and the views it accordin to the table view (text) or the button one when its Done shows the tasks
        internal void CreateWeekGrid(XElement items)
        {

            // maxLookAhead is a class field, so a non-empty layout value replaces it for this call
            // and every later one. It goes through int.Parse twice, once for the column count and
            // again as the bound of the week loop, so text that is not a whole number throws and
            // stops the build. Example: "4" starts the column count at 4.
            if (!string.IsNullOrEmpty(LayoutRoot.maxLookAhead))
                maxLookAhead = LayoutRoot.maxLookAhead;
           
            //Template to set the total number of columns //Based on user choice
            int columnCount = int.Parse(maxLookAhead);
            // These tests add the extra columns on top of the look-ahead count: one for the
            // category row header and one for Overdue. The flags are compared as exact,
            // case-sensitive strings, so only "True" and "False" take effect. Example:
            // maxLookAhead "4", showOverdue "True" and a category column give 4 + 2 = 6, and
            // showCompleted "True" below raises that to 7.
            if (LayoutRoot.showOverdue == "True" && !string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                columnCount = columnCount + 2;
            }
            else if (LayoutRoot.showOverdue == "True" && string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                // Without a category column, column 0 is itself a data column, so Overdue is the
                // only addition.
                columnCount = columnCount + 1;
            }
            else if (LayoutRoot.showOverdue == "False" && !string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                // With a category column but no Overdue, only the row header column is added. A
                // showOverdue value other than "True" or "False" matches none of these three
                // tests, so it adds nothing even when a category column is set.
                columnCount = columnCount + 1;
            }
            // Completed is counted on its own and applies whether or not a category column exists.
            if (LayoutRoot.showCompleted == "True")
            {
                columnCount = columnCount + 1;
            }

            #region Gets the items and sorts the categories by alphabetical order
            // Pull out the XElement items (returns an IEnumerable<XElement>)
            var lstItems = from lst in items.Descendants("Item") select lst;
           

            // Holds one entry per data column in display order: the OverdueCol and CompletedCol
            // markers when they are enabled, then week starts stored as DateTime.ToString text.
            // Header and cell code tell markers from weeks by plain string equality and parse
            // every other entry back with DateTime.Parse, so entries must round-trip under the
            // current culture. With a category column, grid column i reads entry i - 1. Without
            // one, it reads entry i.
            List<string> columns = new List<string>();
           
            // Holds the distinct category values in row order. A category's index here plus one is
            // its grid row, and the cell filter matches items against the value at that index.
            List<string> disCat = new List<string>();
            // Set when any item has an empty category, so that one blank row can be added after
            // sorting rather than wherever the sort would place it.
            bool noCat = false;
            //Get all the categories to display in a list
            try
            {
                // The foreach applies XAttribute's explicit string conversion, so an item without
                // the category attribute yields null. Null is not equal to "", so such items leave
                // noCat unset, and null is collected as a value of its own that the row header
                // later shows as "(blank)". This scan is one full enumeration of lstItems.
                foreach (string cat in (from li in lstItems select li.Attribute(LayoutRoot.categoryColumn)))
                {
                    // Only the exact empty string counts as blank here. A value made of spaces is
                    // kept as a separate category.
                    if (cat == "")
                    {
                        noCat = true;
                    }
                    else
                    {
                        // Contains uses ordinal equality, the same test the cell filter uses
                        // later, so each distinct value gets exactly one row and duplicates are
                        // skipped. The list keeps first-seen order until the sort.
                        if (!disCat.Contains(cat))
                            disCat.Add(cat);
                    }
                    
                }
                //sorts the categories by alphabetically
                disCat.Sort();
                // The blank category is added after Sort because the default string comparer puts
                // "" ahead of every non-empty value. Sorting first and appending afterwards makes
                // the blank row the last one. Example: values "B", "", "A" become "A", "B", then
                // blank.
                if (noCat)
                {
                    disCat.Add("");
                    noCat = false;
                }
            }
            catch
            {
            }
                // This runs even when the category scan threw, because the empty catch swallows
                // any exception and leaves disCat with whatever had been gathered by then. Overdue
                // is added before Completed, so the marker order in columns is Overdue, Completed,
                // then the weeks. The header branches rely on that order when they place markers
                // and number the week labels.
                if (LayoutRoot.showOverdue == "True")
                {
                    columns.Add(OverdueCol);
                }
                if (LayoutRoot.showCompleted == "True")
                {
                    columns.Add(CompletedCol);
                }
            #endregion

            //Add the weeks to look ahead
            #region Adds the start date of each week as a column
            DateTime startOfWeek = System.DateTime.Today.StartOfWeek(DayOfWeek.Monday);
            // The inclusive bound lists maxLookAhead + 1 Mondays, starting with the week
            // containing today. Example: with "4", Overdue on and a category column, columnCount
            // is 6 and columns becomes Overdue followed by five week starts. Data columns 1 to 5
            // then read entries 0 to 4: Overdue and the first four weeks.
            for (int i = 0; i <= int.Parse(maxLookAhead); i++)
                {
                    // The week start is stored as text in the current culture's default format.
                    // Every reader parses it back with DateTime.Parse under the same culture and
                    // gets the same Monday value.
                    columns.Add(startOfWeek.ToString());
                    // Seven days on is the next Monday, so the entries start consecutive weeks.
                    startOfWeek = startOfWeek.AddDays(7);
                }
            #endregion

            #region Sets the template with the columns width
            //Add the column definitions to match the column count
            double gridTotalWidth = 0;
            // Creates one ColumnDefinition per counted column, each with a fixed pixel width. The
            // widths are summed into gridTotalWidth so that the grid's own Width equals its
            // columns. Column 0 gets the row-header width only when a category column exists.
            // Every other column uses columnWidth, or 80 when that setting is empty.
            for (int i = 0; i < columnCount; i++)
            {
                if (i == 0)
                {
                    // With categories, column 0 holds the row headers and takes rowHeaderWidth,
                    // falling back to 100 pixels when that setting is empty.
                    if (!string.IsNullOrEmpty(LayoutRoot.categoryColumn))
                    {
                        if (!string.IsNullOrEmpty(LayoutRoot.rowHeaderWidth))
                        {
                            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(double.Parse(LayoutRoot.rowHeaderWidth)) });
                            gridTotalWidth = gridTotalWidth + double.Parse(LayoutRoot.rowHeaderWidth);
                        }
                        else
                        {
                            _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(100) });
                            gridTotalWidth = gridTotalWidth + 100;
                        }
                    }
                    else
                    {
                        // Without categories, column 0 is a data column and takes columnWidth,
                        // which is parsed with no default here. An empty or non-numeric
                        // columnWidth therefore throws.
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(double.Parse(LayoutRoot.columnWidth)) });
                        gridTotalWidth = gridTotalWidth + double.Parse(LayoutRoot.columnWidth);
                    }
                }
                else
                {
                    // The remaining columns use columnWidth when it is set and 80 pixels
                    // otherwise. double.Parse throws on text that is not a number.
                    if (!string.IsNullOrEmpty(LayoutRoot.columnWidth))
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(double.Parse(LayoutRoot.columnWidth)) });
                        gridTotalWidth = gridTotalWidth + double.Parse(LayoutRoot.columnWidth);
                    }
                    else
                    {
                        _grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(80) });
                        gridTotalWidth = gridTotalWidth + 80;
                    }
                }
            }
            // Example: a category column, an empty rowHeaderWidth, columnWidth "90" and a column
            // count of 7 give 100 + 6 × 90 = 640 pixels.
            _grid.Width = gridTotalWidth;

            // Add the row definitions
            //Category case adds rows for the total amount of categories found
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                // Adds one header row plus one Auto-height row per category. Three categories give
                // four rows, and the data code places them in rows 1 to 3 by index plus one.
                for (int i = 0; i < disCat.Count() + 1; i++)
                {
                    _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }
            }
            else
            {
                // Without categories there are exactly two rows: row 0 for headers and row 1,
                // which holds every data cell.
                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                _grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            }

            #endregion

            #region Creates the header cells (row 0) and adds them to the template
            // lookWeek starts as DateTime's default value and is set to the following Monday after
            // each week header built from columns. Only headers whose index runs past the end of
            // columns read it. They continue one week after the last date drawn and step seven
            // days each time.
            DateTime lookWeek = new DateTime();
           
            // Eight header branches cover every pairing of the category, Overdue and Completed
            // settings. They differ only in which column holds each marker and how the week label
            // number is derived from i. Only exact "True"/"False" pairs match, so any other flag
            // value draws no header row. The category branches start at column 1 and leave the
            // cell above the row headers empty.
            if (string.IsNullOrEmpty(LayoutRoot.categoryColumn))
            {
                //This choice is without category column
                #region Overdue = true, Completed = false
                //Overdue is true    Completed = false
                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                {
                    // No category, Overdue only. columns maps straight onto grid columns, so
                    // column 0 is Overdue and column i shows entry i. The label number is i
                    // itself, so the current week in column 1 reads as period 1.
                    for (int i = 0; i < columnCount; i++)
                    {
                        // The negative left, top and bottom margins pull each border one pixel
                        // over its neighbours, so adjacent borders overlap. The rest of the look
                        // comes from the HeaderCellBorderStyle resource.
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        // This is the same object under a second name, so attached properties or
                        // Child set through either name land on the one border.
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        // The attached Grid.Row and Grid.Column values place the border, and row 0
                        // is the header row in every branch.
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel()
                        {
                            //VerticalAlignment refers the content within the panel vertical alignment 
                            //centered makes the name of the week vertical align center
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        headerTextBorder.Child = headerpanel;
                        // The border joins the grid before its text is added. The panel is the
                        // same object filled below, so the later text still appears.
                        _grid.Children.Add(headerTextBorder);

                        
                        // Indexes beyond the end of columns fall to the else branch, which builds
                        // the header from lookWeek instead of a stored entry.
                        if (i < columns.Count)
                        {
                            // With Completed off, any entry other than the Overdue marker is a
                            // week start and can be parsed as a date.
                            if (columns[i] != OverdueCol)
                            {
                                //Inserts the Week and its dates
                                TextBlock headerText = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = LayoutRoot.period + " " + i
                                };
                                headerpanel.Children.Add(headerText);

                                // Shows the abbreviated month name from the {0:MMM} format, then
                                // the day of the month without padding, both in the current
                                // culture. The entry is parsed once for each part.
                                TextBlock headerDates = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i]))).ToString() + " " + DateTime.Parse(columns[i]).Day.ToString()
                                };
                                headerpanel.Children.Add(headerDates);
                                // Moves lookWeek to the Monday after this week, so a header past
                                // the end of columns continues the sequence.
                                lookWeek = DateTime.Parse(columns[i]).AddDays(7);
                            }
                            else
                            {
                                //Overdue title section creation
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = TextAlignment.Center,
                                    Text = OverdueCol
                                };
                                // The header shows the marker string itself, the same text the
                                // cell code compares column entries against.
                                headerpanel.Children.Add(headerText);
                            }
                            
                        }
                        else
                        {
                            // Past the end of columns the label is i + 1 and the date comes from
                            // lookWeek, which then moves on a week.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = lookWeek.AddDays(7);
                        }
                    }
                }
                #endregion

                #region Overdue = false, Completed = true
                //Overdue is false    Completed = true
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "False")
                {
                    // No category, Completed only. Column 0 is Completed and weeks follow from
                    // column 1, labelled with i, so the current week again reads as period 1.
                    for (int i = 0; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel()
                        {
                            //VerticalAlignment refers the content within the panel vertical alignment 
                            //centered makes the name of the week vertical align center
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);


                        if (i < columns.Count)
                        {
                            // Overdue is off and never added in this pairing, so every entry other
                            // than the Completed marker is a week start.
                            if (columns[i] != CompletedCol)
                            {
                                //Inserts the Week and its dates
                                TextBlock headerText = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = LayoutRoot.period + " " + i
                                };
                                headerpanel.Children.Add(headerText);

                                TextBlock headerDates = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i]))).ToString() + " " + DateTime.Parse(columns[i]).Day.ToString()
                                };
                                headerpanel.Children.Add(headerDates);
                                // Keeps lookWeek one week ahead of the last week parsed, for any
                                // header past the end of columns.
                                lookWeek = DateTime.Parse(columns[i]).AddDays(7);
                            }
                            else
                            {
                                //Completed title
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = CompletedCol
                                };
                                // The Completed header shows the CompletedCol marker text, which
                                // is the value the data cells test for.
                                headerpanel.Children.Add(headerText);
                            }

                        }
                        else
                        {
                            // Past the end of columns this pairing labels with i + 1 and takes the
                            // date from lookWeek.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            lookWeek = lookWeek.AddDays(7);
                        }
                    }
                }
                #endregion

                #region Overdue = true, Completed = true
                //Overdue is true    Completed = true
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "True")
                {
                    // No category, both markers. Column 0 is Overdue, column 1 is Completed and
                    // weeks start at column 2. The week label is i - 1, so column 2, the current
                    // week, reads as period 1.
                    for (int i = 0; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel()
                        {
                            //VerticalAlignment refers the content within the panel vertical alignment 
                            //centered makes the name of the week vertical align center
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);

                        if (i < columns.Count)
                        {
                            // These are two separate ifs, not an if/else chain. For the Overdue
                            // column the first one adds its header, then the Completed test fails
                            // and its else runs, where the marker check below stops a second text
                            // block from being added.
                            if (columns[i] == OverdueCol)
                            {
                                //Overdue title section
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = TextAlignment.Center,
                                    Text = OverdueCol
                                };
                                headerpanel.Children.Add(headerText);
                            }
                            // For the Completed column this if adds the header and its else is
                            // skipped. For a week entry the else draws the week label and date.
                            if (columns[i] == CompletedCol)
                            {
                                //Completed title
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = CompletedCol
                                };
                                headerpanel.Children.Add(headerText);
                            }
                            else
                            {
                                // Repeats the enclosing bound check, so it always holds here. The
                                // marker test below does the real filtering.
                                if (i < columns.Count)
                                {
                                    // Only week entries get a label and date. Example: column 3
                                    // reads entry 3, the second week, and is labelled 3 - 1 = 2.
                                    if (columns[i] != OverdueCol && columns[i] != CompletedCol)
                                    {
                                        //Inserts the Week and its dates
                                        TextBlock headerText = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Center,
                                            Text = LayoutRoot.period + " " + (i - 1)
                                        };
                                        headerpanel.Children.Add(headerText);

                                        TextBlock headerDates = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Center,
                                            Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i]))).ToString() + " " + DateTime.Parse(columns[i]).Day.ToString()
                                        };
                                        headerpanel.Children.Add(headerDates);
                                        // Moves lookWeek past this week for any header beyond the
                                        // end of columns.
                                        lookWeek = DateTime.Parse(columns[i]).AddDays(7);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Past the end of columns this pairing labels with i, dates from
                            // lookWeek and then advances it a week.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + i
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            lookWeek = lookWeek.AddDays(7);
                        }
                    }
                }
                #endregion

                #region Overdue = false, Completed = false
                //Overdue is false    Completed = false
                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                {
                    // No category and no markers. Every column is a week, column i shows entry i
                    // and is labelled i + 1, so column 0, the current week, reads as period 1.
                    for (int i = 0; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel();
                        // This panel has no VerticalAlignment set, so it keeps the StackPanel
                        // default instead of the centring used in the other pairings.
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);

                        // Every entry is a week start in this pairing, so parsing needs no marker
                        // test first.
                        if (i < columns.Count)
                        {
                            //Inserts the Week and its dates
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i]))).ToString() + " " + DateTime.Parse(columns[i]).Day.ToString()
                            };
                            headerpanel.Children.Add(headerDates);
                            // Keeps lookWeek one week after the last header taken from columns.
                            lookWeek = DateTime.Parse(columns[i]).AddDays(7);
                        }
                        else
                        {
                            // Past the end of columns the same i + 1 label is used, with the date
                            // from lookWeek.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i + 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day.ToString()
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = lookWeek.AddDays(7);
                        }
                    }
                }
                #endregion
            }
            else//This second set of options is with a category option
            {
                #region Overdue = true, Completed = false
                //Overdue is true    Completed = false
                if (LayoutRoot.showOverdue == "True" && LayoutRoot.showCompleted == "False")
                {
                    // Category, Overdue only. Grid column i shows entry i - 1 because column 0 is
                    // the row header. Column 1 is Overdue, and weeks start at column 2 labelled i
                    // - 1, so the current week reads as period 1.
                    for (int i = 1; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel()
                        {
                            //VerticalAlignment refers the content within the panel vertical alignment 
                            //centered makes the name of the week vertical align center
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);

                        // The bound check uses i - 1 to match the row-header offset. Indexes past
                        // the end go to the lookWeek branch.
                        if ((i - 1) < columns.Count)
                        {
                            // Any entry other than the Overdue marker is a week start here, since
                            // Completed is off.
                            if (columns[i - 1] != OverdueCol)
                            {
                                //Inserts the Week and its dates
                                TextBlock headerText = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = LayoutRoot.period + " " + (i - 1)
                                };
                                headerpanel.Children.Add(headerText);

                                TextBlock headerDates = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i - 1]))).ToString() + " " + DateTime.Parse(columns[i - 1]).Day.ToString()
                                };
                                headerpanel.Children.Add(headerDates);
                                //Add a week from the week before to match next week, next next week .. etc
                                lookWeek = DateTime.Parse(columns[i - 1]).AddDays(7);
                            }
                            else
                            {
                                //Overdue title section
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = TextAlignment.Center,
                                    Text = OverdueCol
                                };
                                // The Overdue header carries the marker text in a block 50 pixels
                                // wide.
                                headerpanel.Children.Add(headerText);
                            }
                        }
                        else
                        {
                            // Past the end of columns the label stays i - 1, dated from lookWeek,
                            // which is then advanced.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i - 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = lookWeek.AddDays(7);
                        }

                    }
                }
                #endregion

                #region Overdue = false, Completed = true
                //Overdue is false    Completed = true
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "False")
                {
                    // Category, Completed only. Column 1 is Completed and weeks start at column 2,
                    // labelled i - 1, so the current week is period 1.
                    for (int i = 1; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel()
                        {
                            //VerticalAlignment refers the content within the panel vertical alignment 
                            //centered makes the name of the week vertical align center
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);

                        if ((i - 1) < columns.Count)
                        {
                            // The Overdue marker is not in columns in this pairing, so any
                            // non-Completed entry parses as a week start.
                            if (columns[i - 1] != CompletedCol)
                            {
                                //Inserts the Week and its dates
                                TextBlock headerText = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = LayoutRoot.period + " " + (i - 1)
                                };
                                headerpanel.Children.Add(headerText);

                                TextBlock headerDates = new TextBlock()
                                {
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i - 1]))).ToString() + " " + DateTime.Parse(columns[i - 1]).Day.ToString()
                                };
                                headerpanel.Children.Add(headerDates);
                                //Add a week from the week before to match next week, next next week .. etc
                                lookWeek = DateTime.Parse(columns[i - 1]).AddDays(7);
                            }
                            else
                            {
                                //Completed title
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = CompletedCol
                                };
                                // Shows the Completed marker text as the column title.
                                headerpanel.Children.Add(headerText);
                            }
                        }
                        else
                        {
                            // Past the end of columns the label stays i - 1 and the date comes
                            // from lookWeek.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i - 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = lookWeek.AddDays(7);
                        }

                    }
                }
                #endregion

                #region Overdue = true, Completed = true
                //Overdue is true    Completed = true
                if (LayoutRoot.showCompleted == "True" && LayoutRoot.showOverdue == "True")
                {
                    // Category with both markers. Column 1 is Overdue, column 2 is Completed and
                    // weeks start at column 3, labelled i - 2, so the current week is period 1.
                    for (int i = 1; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel()
                        {
                            //VerticalAlignment refers the content within the panel vertical alignment 
                            //centered makes the name of the week vertical align center
                            VerticalAlignment = VerticalAlignment.Center
                        };
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);

                        if ((i - 1) < columns.Count)
                        {
                            // As in the pairing without categories, these are two independent ifs.
                            // The Overdue column also falls into the else of the Completed test,
                            // where the marker check lets nothing more through.
                            if (columns[i - 1] == OverdueCol)
                            {
                                //Overdue title section
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 50,
                                    TextAlignment = TextAlignment.Center,
                                    Text = OverdueCol
                                };
                                headerpanel.Children.Add(headerText);
                            }
                            // For the Completed column this adds the title and skips the else.
                            // Week entries go on to the else.
                            if (columns[i - 1] == CompletedCol)
                            {
                                //Completed title
                                TextBlock headerText = new TextBlock()
                                {
                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                    TextWrapping = TextWrapping.Wrap,
                                    Height = 15,
                                    Width = 60,
                                    TextAlignment = TextAlignment.Center,
                                    Text = CompletedCol
                                };
                                headerpanel.Children.Add(headerText);
                            }
                            else
                            {
                                // Repeats the outer bound check, which already holds at this
                                // point.
                                if ((i - 1) < columns.Count)
                                {
                                    // Only week entries get a label. Example: column 3 reads entry
                                    // 2, the current week, labelled 3 - 2 = 1.
                                    if (columns[i - 1] != OverdueCol && columns[i - 1] != CompletedCol)
                                    {
                                        //Inserts the Week and its dates
                                        TextBlock headerText = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Center,
                                            Text = LayoutRoot.period + " " + (i - 2)
                                        };
                                        headerpanel.Children.Add(headerText);

                                        TextBlock headerDates = new TextBlock()
                                        {
                                            TextWrapping = TextWrapping.Wrap,
                                            Height = 15,
                                            Width = 60,
                                            TextAlignment = TextAlignment.Center,
                                            Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i - 1]))).ToString() + " " + DateTime.Parse(columns[i - 1]).Day.ToString()
                                        };
                                        headerpanel.Children.Add(headerDates);
                                        //Add a week from the week before to match next week, next next week .. etc
                                        lookWeek = DateTime.Parse(columns[i - 1]).AddDays(7);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Past the end of columns this pairing labels with i - 1 and dates
                            // from lookWeek.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i - 1)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = lookWeek.AddDays(7);
                        }
                    }
                }
                #endregion

                #region Overdue = false, Completed = false
                //Overdue is false    Completed = false
                if (LayoutRoot.showOverdue == "False" && LayoutRoot.showCompleted == "False")
                {
                    // Category without markers. Column i shows entry i - 1 and is labelled i, so
                    // column 1, the current week, is period 1.
                    for (int i = 1; i < columnCount; i++)
                    {
                        Border headerCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources["HeaderCellBorderStyle"] as Style
                        };
                        Border headerTextBorder = headerCellBorder;
                        //Set the Grid.Row and Collum value
                        headerTextBorder.SetValue(Grid.RowProperty, 0);
                        headerTextBorder.SetValue(Grid.ColumnProperty, i);

                        //Build the column header
                        StackPanel headerpanel = new StackPanel();
                        // No VerticalAlignment is set on this panel, so it keeps the StackPanel
                        // default.
                        headerTextBorder.Child = headerpanel;
                        _grid.Children.Add(headerTextBorder);

                        // Every entry is a week start here, offset by one for the row-header
                        // column.
                        if ((i - 1) < columns.Count)
                        {
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", DateTime.Parse(columns[i - 1]))).ToString() + " " + DateTime.Parse(columns[i - 1]).Day.ToString()
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = DateTime.Parse(columns[i - 1]).AddDays(7);

                        }
                        else
                        {
                            // Past the end of columns the label is i and the date comes from
                            // lookWeek.
                            TextBlock headerText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = LayoutRoot.period + " " + (i)
                            };
                            headerpanel.Children.Add(headerText);

                            TextBlock headerDates = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                Height = 15,
                                Width = 60,
                                TextAlignment = TextAlignment.Center,
                                Text = (string.Format("{0:MMM}", lookWeek)).ToString() + " " + lookWeek.Day
                            };
                            headerpanel.Children.Add(headerDates);
                            //Add a week from the week before to match next week, next next week .. etc
                            lookWeek = lookWeek.AddDays(7);
                        }

                    }
                }
                #endregion

            }
            #endregion

            //Create the data cells and intermal grids
            #region Creates the cells and ties it to the collmun and the row
            //If a category is used create rows ot the count of the category list
            if (LayoutRoot.categoryColumn != string.Empty)
            {
                // Select pairs each category with its position. The position gives both the row
                // (position plus one) and the value that items must equal. Rows are built in
                // disCat order, so the blank category, appended last, is the bottom row.
                foreach (var disCats in disCat.Select((value, index) => new { value, index }))
                {
                    //Determine if the items are even or odd for assigning different colors
                    string styleKey;
                    // Row styles alternate by position. Index 0 gives (0 + 1) % 2 = 1, the odd
                    // style, and index 1 gives the even style, so grid rows 1, 3 and 5 use the odd
                    // style.
                    if ((disCats.index + 1) % 2 == 0)
                        styleKey = "InnerCellEvenBorderStyle";
                    else
                        styleKey = "InnerCellOddBorderStyle";


                    // Visits every column of this category row, including column 0 for the row
                    // header. The counters and overflow flag below are local to each cell, so the
                    // display limit applies per cell, not per row.
                    for (int i = 0; i < columnCount; i++)
                    {
                        // keep track of the number of overdue and current tasks

                        // keep track of the number of overdue and current tasks
                        Int32 tasksThisPeriod = 0;
                        // Counts items in the Completed cell. In week cells it is incremented
                        // together with tasksThisPeriod, so there the two stay equal.
                        Int32 completedtasksThisPeriod = 0;
                        // Allows at most one overflow element per cell. Once it is placed, further
                        // matching items only add empty text blocks.
                        bool maxTasksMessageDisplayed = false;

                        //Adds the outer border od data cells
                        Border dataCellBorder = new Border()
                        {
                            Margin = new Thickness(-1, -1, 0, -1),
                            Style = this.Resources[styleKey] as Style
                        };
                        Border dataInnerBorder = dataCellBorder;
                        // The row is the category position plus one, because row 0 holds the
                        // headers.
                        dataInnerBorder.SetValue(Grid.RowProperty, disCats.index + 1);
                        dataInnerBorder.SetValue(Grid.ColumnProperty, i);

                        // Display the row header in column 0
                        if (i == 0)
                        {
                            // Column 0 shows the category value instead of tasks.
                            TextBlock taskText = new TextBlock()
                            {
                                TextWrapping = TextWrapping.Wrap,
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                Margin = new Thickness(0, 2, 0, 0),
                                //Verify if the category is empty
                                Text = (string.IsNullOrEmpty(disCat[disCats.index]) ? "(blank)" : disCat[disCats.index])
                            };
                            dataInnerBorder.Child = taskText;
                        }
                        else
                        {
                            // Display all tasks for this category and in the current column
                            StackPanel taskPanel = new StackPanel();
                            // Each item's category is read as a string (null when the attribute is
                            // missing), and the due date is read with .Value and goes through
                            // DateTime.Parse under the current culture. An item lacking the due
                            // date, or with a date that does not parse, throws out of the whole
                            // build. lstItems is a
                            // deferred query, so Descendants("Item") is walked again for every
                            // cell: rows × columns passes over all items. The category test is
                            // ordinal equality, matching how disCat was built, so an item belongs
                            // to exactly one row.
                            dataInnerBorder.Child = taskPanel;

                            // enumerate all the task nodes
                            foreach (var item in (from li in lstItems where (string)li.Attribute(LayoutRoot.categoryColumn) == disCat[disCats.index] select li))
                            {
                                
                                // assign the column attributes to variables
                                DateTime dueDateValue = DateTime.Parse(item.Attribute(LayoutRoot.dueDateColumn).Value);

                                // set up conditions for each time period
                                // verify if we are at column 1 or another week
                                if (i - 1 < columns.Count)
                                {
                                    // The Overdue column takes items due strictly before today.
                                    // Items due today count as current and belong to the week
                                    // columns.
                                    if (columns[i - 1] == OverdueCol)
                                    {
                                        //Overdue w/status Column (aka completed)
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // When a status column is configured, every item must
                                            // carry that attribute. Attribute returns null for a
                                            // missing one, and reading Value then throws. Items
                                            // whose status exactly equals statusColumnCompleted
                                            // are left out of Overdue.
                                            if (dueDateValue < DateTime.Today && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                            {
                                                // This enforces the limit per cell. Example: with
                                                // maxTasksDisplayedPerPeriod at 3 and five overdue
                                                // items, the first three become task elements, the
                                                // fourth adds the element from CreateEButton or
                                                // CreateEHyperlinkButton, and the fifth adds an
                                                // empty TextBlock.
                                                if (tasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                {
                                                    // buttonFormat picks the element kind: a value equal
                                                    // to Button calls CreateButton, and any other value
                                                    // calls CreateHButton.
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        taskPanel.Children.Add(this.CreateButton(item));
                                                    else
                                                        taskPanel.Children.Add(this.CreateHButton(item));
                                                    tasksThisPeriod++;
                                                }
                                                else
                                                {
                                                    // Inside this else the count test always holds, so
                                                    // only the flag decides between placing the overflow
                                                    // element and adding an empty block.
                                                    if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            taskPanel.Children.Add(this.CreateEButton());
                                                        else
                                                            taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                        maxTasksMessageDisplayed = true;
                                                    }
                                                    else
                                                    {
                                                        // Each matching item beyond the overflow element
                                                        // adds a TextBlock with no text, so the panel gains
                                                        // one child per extra item.
                                                        TextBlock nowDate = new TextBlock()
                                                            {
                                                                TextWrapping = TextWrapping.Wrap,
                                                                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                Margin = new Thickness(0, 0, 0, 0),
                                                            };

                                                        taskPanel.Children.Add(nowDate);
                                                    }
                                                }
                                            }
                                        }
                                        //Overdue wo/statuscolumn (aka complete)
                                        else
                                        {
                                            // Without a status column no item can count as
                                            // completed, so every item due before today is treated
                                            // as overdue.
                                            if (dueDateValue < DateTime.Today)
                                            {
                                                // The same per-cell limit and overflow handling as
                                                // the status case.
                                                if (tasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        taskPanel.Children.Add(this.CreateButton(item));
                                                    else
                                                        taskPanel.Children.Add(this.CreateHButton(item));
                                                    tasksThisPeriod++;
                                                }
                                                else
                                                {
                                                    if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            taskPanel.Children.Add(this.CreateEButton());
                                                        else
                                                            taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                        maxTasksMessageDisplayed = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock nowDate = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0),
                                                        };

                                                        taskPanel.Children.Add(nowDate);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // put in current tasks for all other columns

                                    //Completed
                                    if (columns[i - 1] == CompletedCol)
                                    {
                                        // The Completed test is not chained to the Overdue test,
                                        // so it runs for every column. The Completed column is
                                        // handled here, and every other column, the Overdue one
                                        // included, continues in the else below. With no status
                                        // column configured, the Completed column stays empty.
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Completion is exact string equality with
                                            // statusColumnCompleted. The due date plays no part,
                                            // so a completed task shows here whether it falls in
                                            // the past or the future.
                                            if (item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                            {
                                                // The Completed column has its own counter, so its
                                                // limit is counted apart from the overdue and week
                                                // counts.
                                                if (completedtasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                            taskPanel.Children.Add(this.CreateButton(item));
                                                        else
                                                            taskPanel.Children.Add(this.CreateHButton(item));
                                                    completedtasksThisPeriod++;
                                                }
                                                else
                                                {
                                                    // Overflow handling mirrors the Overdue column,
                                                    // keyed on the completed counter.
                                                    if (completedtasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            taskPanel.Children.Add(this.CreateEButton());
                                                        else
                                                            taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                        maxTasksMessageDisplayed = true;
                                                    }
                                                    else
                                                    {
                                                        TextBlock nowDate = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0),
                                                        };

                                                        taskPanel.Children.Add(nowDate);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {

                                        //Statuscolumn field has value
                                        if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                        {
                                            // Week placement takes items due today or later. Items
                                            // due before today can only appear in the Overdue
                                            // column, and nowhere when that column is off.
                                            if (dueDateValue >= DateTime.Today)
                                            {
                                                // The Overdue column also reaches this else, and
                                                // this guard keeps current tasks out of it.
                                                if (columns[i - 1] != OverdueCol && columns[i - 1] != CompletedCol)
                                                {
                                                    // Uses exact DateTime equality between the parsed
                                                    // column start and StartOfWeek of the due date, the
                                                    // same helper that produced the column dates, so the
                                                    // two must agree to the tick. An item whose week has
                                                    // no column, such as one due after the last listed
                                                    // week, appears in no cell.
                                                    if (DateTime.Parse(columns[i - 1]) == dueDateValue.StartOfWeek(DayOfWeek.Monday))
                                                    {
                                                        // Completed tasks stay out of the week columns. They
                                                        // appear in the Completed column when it is shown,
                                                        // and otherwise nowhere.
                                                        if (item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                                        {
                                                            // Both counters rise together in week cells, so this
                                                            // double test amounts to one limit of
                                                            // maxTasksDisplayedPerPeriod per week cell.
                                                            if (tasksThisPeriod < maxTasksDisplayedPerPeriod && completedtasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                            {
                                                                if (LayoutRoot.buttonFormat == Button)
                                                                    taskPanel.Children.Add(this.CreateButton(item));
                                                                else
                                                                    taskPanel.Children.Add(this.CreateHButton(item));
                                                                tasksThisPeriod++;
                                                                completedtasksThisPeriod++;
                                                            }
                                                            else
                                                            {
                                                                // The overflow element needs both counters at the
                                                                // limit, which in week cells happens at the same
                                                                // item.
                                                                if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && completedtasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                                {
                                                                    if (LayoutRoot.buttonFormat == Button)
                                                                        taskPanel.Children.Add(this.CreateEButton());
                                                                    else
                                                                        taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                                    maxTasksMessageDisplayed = true;
                                                                }
                                                                else
                                                                {
                                                                    // Later items past the overflow each add an empty
                                                                    // block, as in the other columns.
                                                                    TextBlock nowDate = new TextBlock()
                                                                    {
                                                                        TextWrapping = TextWrapping.Wrap,
                                                                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                                        VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                        Margin = new Thickness(0, 0, 0, 0),
                                                                    };

                                                                    taskPanel.Children.Add(nowDate);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //Statuscolumn                                         wo/ value
                                        else
                                        {
                                            // Without a status column, every item due today or
                                            // later goes into its matching week, whatever its
                                            // status.
                                            if (dueDateValue >= DateTime.Today)
                                            {
                                                if (columns[i - 1] != OverdueCol && columns[i - 1] != CompletedCol)
                                                {
                                                    // Uses the same exact week match as the status case.
                                                    if (DateTime.Parse(columns[i - 1]) == dueDateValue.StartOfWeek(DayOfWeek.Monday))
                                                    {
                                                        // Same paired counters, so the limit is
                                                        // maxTasksDisplayedPerPeriod per week cell.
                                                        if (tasksThisPeriod < maxTasksDisplayedPerPeriod && completedtasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                        {
                                                            if (LayoutRoot.buttonFormat == Button)
                                                                taskPanel.Children.Add(this.CreateButton(item));
                                                            else
                                                                taskPanel.Children.Add(this.CreateHButton(item));
                                                            tasksThisPeriod++;
                                                            completedtasksThisPeriod++;
                                                        }
                                                        else
                                                        {
                                                            // The overflow element appears once, when both
                                                            // counters have reached the limit.
                                                            if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && completedtasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                            {
                                                                if (LayoutRoot.buttonFormat == Button)
                                                                    taskPanel.Children.Add(this.CreateEButton());
                                                                else
                                                                    taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                                maxTasksMessageDisplayed = true;
                                                            }
                                                            else
                                                            {
                                                                // Each further matching item adds an empty
                                                                // TextBlock.
                                                                TextBlock nowDate = new TextBlock()
                                                                {
                                                                    TextWrapping = TextWrapping.Wrap,
                                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                    Margin = new Thickness(0, 0, 0, 0),
                                                                };

                                                                taskPanel.Children.Add(nowDate);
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
                        // Finally, add this complete cell to the grid
                        _grid.Children.Add(dataInnerBorder);
                    }
                }
            }
            //Without category column
            //Create the data cells and intermal grids
            else
            {
                // Without categories every data cell sits in row 1 and considers all items, with
                // no category filter. Grid column i reads entry i of columns directly, so column 0
                // is the first marker or the current week.
                for (int i = 0; i < columnCount; i++)
                {
                    // keep track of the number of overdue and current tasks

                    // keep track of the number of overdue and current tasks
                    Int32 tasksThisPeriod = 0;
                    // Per-cell counter for the Completed column and, in step with tasksThisPeriod,
                    // for week cells.
                    Int32 completedtasksThisPeriod = 0;
                    // Reset for every column, so each cell can show its own overflow element.
                    bool maxTasksMessageDisplayed = false;

                    //Adds the outer border od data cells
                    Border dataCellBorder = new Border()
                    {
                        Margin = new Thickness(-1, -1, 0, -1),
                        Style = this.Resources["InnerCellOddBorderStyle"] as Style
                    };
                    // This is the same object as dataCellBorder. Every cell uses the odd row
                    // style, since there is only one data row.
                    Border dataInnerBorder = dataCellBorder;
                    // Row 1 is the single data row under the headers.
                    dataInnerBorder.SetValue(Grid.RowProperty, 1);
                    dataInnerBorder.SetValue(Grid.ColumnProperty, i);

                    // The panel stacks task elements vertically in the order the items appear in
                    // the XML.
                    StackPanel taskPanel = new StackPanel();
                    dataInnerBorder.Child = taskPanel;

                    // enumerate all the task nodes
                    foreach (var item in (from li in lstItems select li))
                    {
                        // assign the column attributes to variables
                        DateTime dueDateValue = DateTime.Parse(item.Attribute(LayoutRoot.dueDateColumn).Value);

                        // set up conditions for each time period
                        // verify if we are at column 1 or another week
                        if (i < columns.Count)
                        {
                            // Applies the same Overdue rule as the category grid, but any item may
                            // qualify regardless of category, and the Overdue column can be column
                            // 0 here.
                            if (columns[i] == OverdueCol)
                            {
                                //Overdue w/status Column (aka completed)
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    // Every item needs the status attribute when a status column
                                    // is set, because Value is read on it directly.
                                    if (dueDateValue < DateTime.Today && item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                    {
                                        // The limit applies to this one cell. Example: a limit of
                                        // 2 with three overdue items shows two task elements, then
                                        // the overflow element.
                                        if (tasksThisPeriod < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button)
                                                taskPanel.Children.Add(this.CreateButton(item));
                                            else
                                                taskPanel.Children.Add(this.CreateHButton(item));
                                            tasksThisPeriod++;
                                        }
                                        else
                                        {
                                            // The flag is the only real test inside this else.
                                            if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    taskPanel.Children.Add(this.CreateEButton());
                                                else
                                                    taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                maxTasksMessageDisplayed = true;
                                            }
                                            else
                                            {
                                                // Matching items past the overflow element each add
                                                // an empty block.
                                                TextBlock nowDate = new TextBlock()
                                                {
                                                    TextWrapping = TextWrapping.Wrap,
                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0),
                                                };

                                                taskPanel.Children.Add(nowDate);
                                            }
                                        }
                                    }
                                }
                                //Overdue wo/statuscolumn (aka complete)
                                else
                                {
                                    // Without a status column, every item due before today is
                                    // shown as overdue.
                                    if (dueDateValue < DateTime.Today)
                                    {
                                        if (tasksThisPeriod < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button)
                                                taskPanel.Children.Add(this.CreateButton(item));
                                            else
                                                taskPanel.Children.Add(this.CreateHButton(item));
                                            tasksThisPeriod++;
                                        }
                                        else
                                        {
                                            if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    taskPanel.Children.Add(this.CreateEButton());
                                                else
                                                    taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                maxTasksMessageDisplayed = true;
                                            }
                                            else
                                            {
                                                TextBlock nowDate = new TextBlock()
                                                {
                                                    TextWrapping = TextWrapping.Wrap,
                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0),
                                                };

                                                taskPanel.Children.Add(nowDate);
                                            }
                                        }
                                    }
                                }
                            }
                            // put in current tasks for all other columns

                            //Completed
                            if (columns[i] == CompletedCol)
                            {
                                // The Completed test is not chained to the Overdue test.
                                // Non-Completed columns, the Overdue column included, continue in
                                // the else.
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    // Only an exact match with statusColumnCompleted counts,
                                    // whatever the due date.
                                    if (item.Attribute(LayoutRoot.statusColumn).Value == LayoutRoot.statusColumnCompleted)
                                    {
                                        // The Completed cell counts separately from any overdue or
                                        // week tally.
                                        if (completedtasksThisPeriod < maxTasksDisplayedPerPeriod)
                                        {
                                            if (LayoutRoot.buttonFormat == Button)
                                                taskPanel.Children.Add(this.CreateButton(item));
                                            else
                                                taskPanel.Children.Add(this.CreateHButton(item));
                                            completedtasksThisPeriod++;
                                        }
                                        else
                                        {
                                            // Places the overflow element once for the Completed
                                            // cell.
                                            if (completedtasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                            {
                                                if (LayoutRoot.buttonFormat == Button)
                                                    taskPanel.Children.Add(this.CreateEButton());
                                                else
                                                    taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                maxTasksMessageDisplayed = true;
                                            }
                                            else
                                            {
                                                // Later completed items each add an empty TextBlock.
                                                TextBlock nowDate = new TextBlock()
                                                {
                                                    TextWrapping = TextWrapping.Wrap,
                                                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                    VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                    Margin = new Thickness(0, 0, 0, 0),
                                                };

                                                taskPanel.Children.Add(nowDate);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //Statuscolumn field has value
                                if (!string.IsNullOrEmpty(LayoutRoot.statusColumn))
                                {
                                    // Items due before today are excluded here, so they can show
                                    // only in the Overdue column.
                                    if (dueDateValue >= DateTime.Today)
                                    {
                                        // This guard keeps current tasks out of the Overdue
                                        // column, which also reaches this else.
                                        if (columns[i] != OverdueCol && columns[i] != CompletedCol)
                                        {
                                            // The week start must equal StartOfWeek of the due
                                            // date exactly. Items whose week has no column are not
                                            // shown.
                                            if (DateTime.Parse(columns[i]) == dueDateValue.StartOfWeek(DayOfWeek.Monday))
                                            {
                                                // Completed tasks are kept out of the week cells.
                                                if (item.Attribute(LayoutRoot.statusColumn).Value != LayoutRoot.statusColumnCompleted)
                                                {
                                                    // The paired counters rise together, so the
                                                    // effective limit is maxTasksDisplayedPerPeriod.
                                                    if (tasksThisPeriod < maxTasksDisplayedPerPeriod && completedtasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            taskPanel.Children.Add(this.CreateButton(item));
                                                        else
                                                            taskPanel.Children.Add(this.CreateHButton(item));
                                                        tasksThisPeriod++;
                                                        completedtasksThisPeriod++;
                                                    }
                                                    else
                                                    {
                                                        // Both counters reach the limit at the same item, so
                                                        // the overflow element is placed once.
                                                        if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && completedtasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                        {
                                                            if (LayoutRoot.buttonFormat == Button)
                                                                taskPanel.Children.Add(this.CreateEButton());
                                                            else
                                                                taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                            maxTasksMessageDisplayed = true;
                                                        }
                                                        else
                                                        {
                                                            // Further matching items each add an empty block.
                                                            TextBlock nowDate = new TextBlock()
                                                            {
                                                                TextWrapping = TextWrapping.Wrap,
                                                                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                                Margin = new Thickness(0, 0, 0, 0),
                                                            };

                                                            taskPanel.Children.Add(nowDate);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //Statuscolumn                                         wo/ value
                                else
                                {
                                    // Without a status column, status is ignored and only the date
                                    // decides the week.
                                    if (dueDateValue >= DateTime.Today)
                                    {
                                        if (columns[i] != OverdueCol && columns[i] != CompletedCol)
                                        {
                                            // Uses the same exact match of the column start
                                            // against the due date's week start.
                                            if (DateTime.Parse(columns[i]) == dueDateValue.StartOfWeek(DayOfWeek.Monday))
                                            {
                                                // This limit is shared with the paired completed
                                                // counter in the same way as above.
                                                if (tasksThisPeriod < maxTasksDisplayedPerPeriod && completedtasksThisPeriod < maxTasksDisplayedPerPeriod)
                                                {
                                                    if (LayoutRoot.buttonFormat == Button)
                                                        taskPanel.Children.Add(this.CreateButton(item));
                                                    else
                                                        taskPanel.Children.Add(this.CreateHButton(item));
                                                    tasksThisPeriod++;
                                                    completedtasksThisPeriod++;
                                                }
                                                else
                                                {
                                                    // Places the overflow element once per week cell.
                                                    if (tasksThisPeriod >= maxTasksDisplayedPerPeriod && completedtasksThisPeriod >= maxTasksDisplayedPerPeriod && !maxTasksMessageDisplayed)
                                                    {
                                                        if (LayoutRoot.buttonFormat == Button)
                                                            taskPanel.Children.Add(this.CreateEButton());
                                                        else
                                                            taskPanel.Children.Add(this.CreateEHyperlinkButton());

                                                        maxTasksMessageDisplayed = true;
                                                    }
                                                    else
                                                    {
                                                        // Each further matching item adds an empty
                                                        // TextBlock.
                                                        TextBlock nowDate = new TextBlock()
                                                        {
                                                            TextWrapping = TextWrapping.Wrap,
                                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                                                            VerticalAlignment = System.Windows.VerticalAlignment.Top,
                                                            Margin = new Thickness(0, 0, 0, 0),
                                                        };

                                                        // The empty block is appended after the overflow
                                                        // element, one per extra item, so the panel grows
                                                        // with the number of items beyond the limit.
                                                        taskPanel.Children.Add(nowDate);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Finally, add this complete cell to the grid
                    _grid.Children.Add(dataInnerBorder);
                }
            }
            #endregion

        }
        #endregion
        #endregion



    }
}
