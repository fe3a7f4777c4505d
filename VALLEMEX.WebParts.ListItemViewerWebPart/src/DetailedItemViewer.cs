/*
 * Builds the bindable item list for the viewer. AddItems turns a SharePoint list XML result into
 * ListItemDetail objects with a shortened title and typed column values, and starts one attachment
 * request per item. Each completion event fills that item's Images or Attachments and marks it
 * done. The list is shown through a PagedCollectionView set as DataContext, either at once when
 * LayoutRoot.ShowListDataOnInit is set or later when FindItemByValue narrows it to given ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Windows.Data;
using System.ComponentModel;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    public partial class DetailedItemViewer : UserControl
    {
        #region Properties
        public int AttachmentImageSize
        {
            get
            {
                return LayoutRoot.AttachmentImageSize;
            }
        }

        public Color TitleBarGradientStop0
        {
            get
            {
                return LayoutRoot.TitleBarGradientStop0;
            }
        }
        
        public Color TitleBarGradientStop1
        {
            get
            {
                return LayoutRoot.TitleBarGradientStop1;
            }
        }

        public Color TitleBarFontColor
        {
            get
            {
                return LayoutRoot.TitleBarFontColor;
            }
        }

        

        /// <summary>
        /// Turns LayoutRoot's flag into a Visibility value so it can be bound directly.
        /// </summary>
        public System.Windows.Visibility IsDataPagerVisible
        {
            get
            {
                if (LayoutRoot.IsDataPagerVisible) return Visibility.Visible;
                else return Visibility.Collapsed;
            }
        }
        #endregion

        #region Private variables
        /// <summary>
        /// Holds every item built by AddItems; the attachment handler and FindItemByValue look
        /// items up here, and a later AddItems call appends rather than replaces.
        /// </summary>
        private ObservableCollection<ListItemDetail> _listItems = new ObservableCollection<ListItemDetail>();
        #endregion


        public DetailedItemViewer()
        {
            InitializeComponent();
        }

        internal void AddItems(XElement items, SharepointClient sharepointClient)
        {
            sharepointClient.GetListItemAttachmentCollectionCompletedObjectState += new Action<XElement, object>(sharepointClient_GetListItemAttachmentCollectionCompletedObjectState);
            // With ItemTitle set, the title column is the first FieldRef whose Name or DisplayName
            // matches it; otherwise exactly one FieldRef named Title must exist or Single throws.
            XElement titleField;
            if (!String.IsNullOrEmpty(LayoutRoot.ItemTitle))
                titleField = items.Descendants("FieldRef").First(item => item.Attribute("Name").Value == LayoutRoot.ItemTitle || item.Attribute("DisplayName").Value == LayoutRoot.ItemTitle);
            else
                titleField = titleField = items.Descendants("FieldRef").Single(item => item.Attribute("Name").Value == "Title");

            foreach (XElement item in items.Descendants("Item"))
            {
                ListItemDetail listItem = new ListItemDetail();
                //compile Title
                TextBlock str = new TextBlock();
                str.Text = item.Attribute(titleField.Attribute("Name").Value).Value;

                // The limit is half the width plus 8% of it: with Width 500 it is 250 + 40 = 290.
                // An over-wide title gets "...", then each pass drops the ellipsis and one more
                // character and re-adds it until it fits; the full title goes to the tooltip.
                if (str.ActualWidth > LayoutRoot.Width / 2 + LayoutRoot.Width / 100 * 8)
                {
                    str.Text += "...";
                    while (str.ActualWidth > LayoutRoot.Width / 2 + LayoutRoot.Width / 100 * 8)
                    {
                        str.Text = str.Text.Remove(str.Text.Length - 4);
                        str.Text += "...";
                    }
                    listItem.ToolTipText = item.Attribute(titleField.Attribute("Name").Value).Value;
                    listItem.ToolTipVisibility = "Visible";
                }
                else
                {
                    listItem.ToolTipVisibility = "Collapsed";
                }

                listItem.Title = str.Text;
                // Id is the value of the configured id column and is what FindItemByValue matches;
                // ListItemId is the numeric ID attribute.
                listItem.Id = item.Attribute(LayoutRoot.IdColumnName).Value;
                listItem.ListItemId = Int32.Parse(item.Attribute("ID").Value);
                // The completion handler finds its item by comparing userState with ListItemId, so
                // that number is passed with the request.
                sharepointClient.BeginGetListItemAttachmentCollection(LayoutRoot.ListName, item.Attribute("ID").Value, listItem.ListItemId);
                

                foreach (string column in LayoutRoot.Columns)
                {
                    // Single throws unless exactly one FieldRef has this column's internal name.
                    XElement field = items.Descendants("FieldRef")
                                        .Single(value => value.Attribute("Name").Value == column);


                    ListItemDetailFieldType valueType = ListItemDetailFieldType.Text;
                    // Note maps to Html, URL to HyperLink, and unlisted types fall back to Text.
                    switch (field.Attribute("Type").Value)
                    {
                        case "Text":
                            valueType = ListItemDetailFieldType.Text;
                            break;
                        case "Note":
                            valueType = ListItemDetailFieldType.Html;
                            break;
                        case "URL":
                            valueType = ListItemDetailFieldType.HyperLink;
                            break;
                        case "MultiChoice":
                            valueType = ListItemDetailFieldType.MultiChoice;
                            break;
                        case "TaxonomyFieldTypeMulti":
                            valueType = ListItemDetailFieldType.TaxonomyFieldTypeMulti;
                            break;
                        default:
                            valueType = ListItemDetailFieldType.Text;
                            break;
                    }

                    // Columns listed in MultiUrlColumns become MultiHyperLink whatever their
                    // SharePoint type.
                    if (LayoutRoot.MultiUrlColumns.Contains(column))
                        valueType = ListItemDetailFieldType.MultiHyperLink;

                    // Fields are keyed by display name, and a column the item lacks gets an
                    // empty value.
                    listItem.Fields.Add(new KeyValuePair<string, ListItemDetailField>(
                                    field.Attribute("DisplayName").Value, 
                                    new ListItemDetailField()
                                        { 
                                            Value = (string)item.Attribute(column) ?? string.Empty,
                                            Type = valueType
                                        }));
                }

                _listItems.Add(listItem);
            }

            // Without this flag no DataContext is set here, so nothing shows until FindItemByValue
            // runs.
            if (LayoutRoot.ShowListDataOnInit)
            {
                PagedCollectionView view = new PagedCollectionView(_listItems);
                DataContext = view;
            }
        }

        /// <summary>
        /// Runs once per attachment request; Single throws if userState matches no loaded item.
        /// </summary>
        void sharepointClient_GetListItemAttachmentCollectionCompletedObjectState(XElement attachments, object userState)
        {
            ListItemDetail item = _listItems.Single(selector => selector.ListItemId == Convert.ToInt32(userState));
            if (attachments.Descendants("Attachment").Count() > 0)
            {
                foreach (XElement attachment in attachments.Elements("Attachment"))
                {
                    // Only names ending in jpg or png, in any case, count as images:
                    // "a/b/Photo.PNG" goes to Images as "Photo.PNG"; anything else goes to
                    // Attachments, named by the text after its last slash.
                    string str = attachment.Value.ToLower();
                    bool image = false;
                    if (str.EndsWith("jpg"))
                        image = true;
                    if (str.EndsWith("png"))
                        image = true;

                    if (image)
                        item.Images.Add(new KeyValuePair<string, Uri>(attachment.Value.Substring(attachment.Value.LastIndexOf('/') + 1), new Uri(attachment.Value)));
                    else
                        item.Attachments.Add(new KeyValuePair<string, Uri>(attachment.Value.Substring(attachment.Value.LastIndexOf('/') + 1), new Uri(attachment.Value)));
                    
                }
            }
            else
            {
                // An item with no attachments gets one placeholder entry named None with a null
                // Uri.
                item.Attachments.Add(new KeyValuePair<string, Uri>("None", null));
            }

            // Set last, after the collections are filled, so listeners to its PropertyChanged see
            // complete data.
            item.AttachmentsClientCompleted = true;
        }

        /// <summary>
        /// Shows only the items whose Id is in filterIds, in the order given; unknown ids are
        /// skipped and a repeated id appears twice. Nothing changes while no items are loaded.
        /// </summary>
        internal void FindItemByValue(string[] filterIds)
        {
           
            if (_listItems.Count > 0)
            {
                var view = DataContext as PagedCollectionView;
                ObservableCollection<ListItemDetail> fillterdItems = new ObservableCollection<ListItemDetail>();
                ListItemDetail item;
                foreach (string id in filterIds)
                {
                    if (_listItems.Any(item2 => item2.Id == id))
                    {
                        // Single throws if two loaded items share this Id.
                        item = _listItems.Single(item2 => item2.Id == id);
                        fillterdItems.Add(item);
                    }
                }

                // The previous view is replaced, so each call filters from the full _listItems,
                // not from the last result.
                view = new PagedCollectionView(fillterdItems);
                DataContext = view;
            }
            
        }
    }
}
