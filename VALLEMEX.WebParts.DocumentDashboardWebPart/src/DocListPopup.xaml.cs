/*
 * Shows, in a popup grid, the documents whose ids arrive as one semicolon-separated string, looked
 * up in the shared DocumentItemsData.DocumentItems list, which must be filled beforehand. The
 * constructor parses the ids, projects one DashBoardDoc per matching id, adds five Telerik grid
 * columns in code and binds the resulting list. The close button only raises Closed, so whoever
 * listens to that event decides how the popup goes away. The other handlers open an image's URI in
 * a new browser window and underline a file name while the mouse is over it.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Linq;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;


namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// Popup to display a list of each documents/files
    /// </summary>
    public partial class DocListPopup : UserControl
    {
        //event handler
        public event EventHandler Closed;
        private readonly ItemGeneralConverter _converter = new ItemGeneralConverter();

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="docIdString">A string of selected document id's</param>
        public DocListPopup(string docIdString)
        {
            // Must run before the column setup, since popupGrid1 and the Resources templates used
            // below come from the loaded XAML.
            InitializeComponent();

            #region get a list of each document/file from the selected id list

            List<string> docIDs = new List<string>();
            // A null docIdString throws here. Empty pieces from a trailing or doubled ';' are
            // skipped, so "4;7;;" yields the ids 4 and 7.
            string[] docIdArray = docIdString.Split(new[] { ';' });

            for (int i = 0; i < docIdArray.Length; i++)
            {
                if (!String.IsNullOrEmpty(docIdArray[i]))
                {
                    docIDs.Add(docIdArray[i]);
                }
            }

            // With no ids the grid gets neither columns nor items and stays empty.
            if (docIDs.Count > 0)
            {
                // Keeps items whose ID is in the list and folds repeats of one ID into a single
                // DashBoardDoc. Each field takes Distinct().Single(), so two items with the same
                // ID but different values in any field make Single throw when ToList runs the
                // query. Rows follow the order in which ids first appear in DocumentItems, not the
                // order in docIdString.
                var d = (from i in DocumentItemsData.DocumentItems
                         where docIDs.Contains(i.ID)
                         group i by i.ID
                             into g
                             select new DashBoardDoc
                             {
                                 ID = g.Select(x => x.ID).Distinct().Single(),
                                 FileRef = g.Select(x => x.FileRef).Distinct().Single(),
                                 FileName = g.Select(x => x.FileName).Distinct().Single(),
                                 ModifiedDate = g.Select(x => x.ModifiedDate).Distinct().Single(),
                                 ModifiedUser = g.Select(x => x.ModifiedUser).Distinct().Single(),
                                 Version = g.Select(x => x.Version).Distinct().Single(),
                                 FileSizeDisplay = g.Select(x => x.FileSizeDisplay).Distinct().Single(),
                             });
                #endregion
                #region set the add the grid columns

                GridViewDataColumn column;

                GridViewColumn gridViewColumn;


                // The first column has no DataMemberBinding; its FileLinkTemplate cell template
                // supplies the content. It is the only column given a fixed width.
                gridViewColumn = new GridViewDataColumn();
                gridViewColumn.Header = "(Click File Name to Open)";
                gridViewColumn.Width = 190;
                gridViewColumn.CellTemplate = (DataTemplate)Resources["FileLinkTemplate"];
                gridViewColumn.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                popupGrid1.Columns.Add(gridViewColumn);

                // Each data column gets its binding through the typed variable, then shares the
                // base-class assignments for header, cell template and header style. The binding
                // paths name DashBoardDoc properties.
                column = new GridViewDataColumn();
                column.DataMemberBinding = new Binding("ModifiedDate");
                gridViewColumn = column;
                gridViewColumn.Header = "Modified Date";
                gridViewColumn.CellTemplate = (DataTemplate)Resources["DateModifiedTemplate"];
                gridViewColumn.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                popupGrid1.Columns.Add(gridViewColumn);

                column = new GridViewDataColumn();
                column.DataMemberBinding = new Binding("ModifiedUser");
                gridViewColumn = column;
                gridViewColumn.Header = "Modified User";
                gridViewColumn.CellTemplate = (DataTemplate)Resources["ModifiedByTemplate"];
                gridViewColumn.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                popupGrid1.Columns.Add(gridViewColumn);

                column = new GridViewDataColumn();
                column.DataMemberBinding = new Binding("Version");
                gridViewColumn = column;
                gridViewColumn.Header = "Version";
                gridViewColumn.CellTemplate = (DataTemplate)Resources["VersionTemplate"];
                gridViewColumn.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                popupGrid1.Columns.Add(gridViewColumn);

                column = new GridViewDataColumn();
                column.DataMemberBinding = new Binding("FileSizeDisplay");
                gridViewColumn = column;
                gridViewColumn.Header = "Size (kb)";
                gridViewColumn.HeaderCellStyle = Resources["GridViewHeaderCellStyle1"] as Style;
                gridViewColumn.CellTemplate = (DataTemplate)Resources["FileSizeTemplate"];
                popupGrid1.Columns.Add(gridViewColumn);
                #endregion

                // ToList runs the query once and fills a new list of new DashBoardDoc objects, so
                // later changes to DocumentItems do not reach the grid.
                popupGrid1.ItemsSource = d.ToList();
            }
        }

        /// <summary>
        /// close button handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same value,
            // even if a handler unsubscribes in between.
            EventHandler handler = Closed;
            if (handler != null) handler(this, new EventArgs());
        }

        /// <summary>
        /// Open an image in a new browser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Viewbox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Expects the click to come from an Image whose Source is a BitmapImage created from a
            // URI; any other source makes the casts throw. The URI's original text must be
            // absolute, or new Uri throws.
            string imgLink = ((System.Windows.Media.Imaging.BitmapImage)((System.Windows.Controls.Image)e.OriginalSource).Source).UriSource.OriginalString;
            // "_blank" opens a new browser window and leaves the page hosting the control in
            // place.
            System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(imgLink), "_blank");
        }


        /// <summary>
        /// Change a doc file name to hyperlink colour on mouse enter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock tb = (TextBlock)sender;
            // sender must be a TextBlock, or the cast throws; TextBlock_MouseLeave removes the
            // underline again.
            tb.TextDecorations = TextDecorations.Underline;
        }

        /// <summary>
        /// Change a doc file name to black text when the mouse hover ended
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock tb = (TextBlock)sender;
            tb.TextDecorations = null;
        }
    }
}
