/*
 * Shows a list view's items in a grid inside a Silverlight web part and filters them when messages
 * arrive from other web parts. The LayoutRoot constructor copies settings from the property
 * dictionary into static members, wraps a Grid in a Border as its content, hooks InitializeGrid to
 * the list client's completion event and starts the fetch. InitializeGrid keeps the returned XML,
 * works out the list name and border, and builds a DataGridControl from either all items or only
 * those matching _filterIds. ProcessPublisherEvent rebuilds that grid from the stored XML on each
 * incoming event, and dataGridSendEvent publishes selected ids as a TreeListChanged message.
 * UrlConverter trims a bound attribute at its first comma, and ListItemDetail holds one item's
 * fields, images and attachments.
 */
using VALLEMEX.UserControls;
using VALLEMEX.WebParts.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;
using Telerik.Windows.Controls;
using VALLEMEX.WebParts.ExtensionMethods;
using System.Windows.Browser;
using System.Windows.Resources;

namespace VALLEMEX.WebParts.TreeListWebPart
{
	/// <summary>
	/// Together with the RegisterScriptableObject call in the constructor, this lets browser script
	/// reach the instance under the name "LayoutRoot".
	/// </summary>
	[ScriptableType]
    public class LayoutRoot : DataWebPartControl
	{
		/// <summary>
		/// These settings are static, so every LayoutRoot in the application shares them and the
		/// most recently constructed instance overwrites them.
		/// </summary>
		internal static string IdColumnName { get; private set; }
		internal static string[] HiddenFields {get; private set;}
		internal static string WebUrl { get; private set; }
		internal static string List { get; private set; }

		/// <summary>
		/// Holds the DetailsUrlColumns names after ParseTokenString drops empty tokens; the grid
		/// itself receives the raw string kept in _multiUrlColumns.
		/// </summary>
		internal static List<string> multiUrlColumns { get; private set; }
		internal static string _multiUrlColumns { get; private set; }
		internal static string _clickThroughs { get; private set; }
		internal static bool _clickThroughValueToURL { get; private set; }
		internal static string _maxColumnWidth { get; private set; }

		internal static bool _enableTextWrapping;

		Grid grid = new Grid();
		/// <summary>
		/// Latest non-empty reply from the list service; ProcessPublisherEvent filters this XML
		/// again instead of fetching.
		/// </summary>
		private XElement _dataItems;
		private DataGridControl _dataGridControl;
		/// <summary>
		/// Styled in InitializeGrid and handed to every DataGridControl as MyBorder; it is separate
		/// from the outer Border made in the constructor.
		/// </summary>
		Border _border = new Border();
		/// <summary>
		/// Set in InitializeGrid from the view URL, with _list as the fallback.
		/// </summary>
		string listName;
		internal static double sHeight { get; private set; }
		internal static double sWidth { get; private set; }
		internal static string webPartBorderThickness { get; private set; }
		internal static string webPartBorderColor { get; private set; }

		internal static bool isMessageSend;
		internal static string masterName { get; private set; }
		internal static string[] _selectedId { get; private set; }
		public LayoutRoot(IDictionary<string, string> properties)
			: base("TreeList", properties)
		{
			// Register for access by JS, turning CLR object to JS one
			//
			HtmlPage.RegisterScriptableObject("LayoutRoot", this);

            // Captured once here and never refreshed; each grid gets them as ScrollHeight and
            // ScrollWidth.
            sWidth = Width;
            sHeight = Height;
			webPartBorderThickness = properties["borderThickness"];
			webPartBorderColor = properties["webPartBorderColor"];
			// A -1 margin with zero thickness pushes the wrapper one unit past each edge and draws
			// no frame; the visible frame is _border.
			Border border = new Border() { Margin = new Thickness(-1), BorderThickness = new Thickness() };
			border.Child = grid;

            Content = border;

			IdColumnName = _idField;
			WebUrl = properties["webUrl"];
			List = _list;

			// Split keeps empty entries, so an empty property gives a one-element array holding an
			// empty string.
			HiddenFields = properties["hiddenFields"].Split(';');

			_enableTextWrapping = false;

			multiUrlColumns = ParseTokenString(properties["DetailsUrlColumns"]);
			_multiUrlColumns = properties["DetailsUrlColumns"];
			_clickThroughs = properties["clickThrough"];
			// Each indexer lookup here expects its key to exist; only messagingMasters is checked
			// with ContainsKey.
			_clickThroughValueToURL = Convert.ToBoolean(properties["clickThroughValueToURL"]);
			_maxColumnWidth = properties["maxColumnWidth"];
			// The handler is attached before the request starts, so it is in place when the reply
			// comes back.
			_client.GetListItemsCompleted += InitializeGrid;
		    _client.BeginGetListViewItems(_list, _listView);

            Loaded += LayoutRoot_Loaded;

			// masterName stays unset unless a non-empty messagingMasters value is given;
			// InitializeGrid uses it to choose between showing every item and filtering by
			// _filterIds.
			if (properties.ContainsKey("messagingMasters"))
			{
				if (!string.IsNullOrEmpty(properties["messagingMasters"]))
				{
					masterName = properties["messagingMasters"];
				}
			}
            
		}

		void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
		{
			// The dialog shown here is closed at the end of InitializeGrid, or when
			// ProcessPublisherEvent fails.
			WebPartControl.ShowLoadingDialog();
		}

		protected override void ProcessPublisherEvent(string s)
		{
			// Messages named TreeListChanged, the kind dataGridSendEvent sends, are dropped before
			// the base handler sees them.
			if (XElement.Parse(s).Name == "TreeListChanged")
				return;

			base.ProcessPublisherEvent(s);

			try
			{
				SmartCollection<XElement> _filteredData = new SmartCollection<XElement>();

				// Each event replaces the grid: the old DataGridControl is removed and a new one
				// is built from Items whose IdColumnName attribute is in _filterIds. For example,
				// ids {"3","7"} keep just those two Items.
				if (_dataItems != null)
				{
					_filteredData.AddRange(_dataItems.Descendants("Item").Where(x => _filterIds.Contains(x.Attribute(IdColumnName).Value)));
					grid.Children.Remove(_dataGridControl);

					SmartCollection<XElement> _fieldTypes = new SmartCollection<XElement>();

					_fieldTypes.AddRange(_dataItems.Descendants("FieldRef").Select(x => x));

					_dataGridControl = new DataGridControl(_filteredData, _fieldTypes, WebUrl, listName, _multiUrlColumns, _clickThroughs, _clickThroughValueToURL);
					_dataGridControl.MyBorder = _border;
					_dataGridControl.ScrollHeight = sHeight;
					_dataGridControl.ScrollWidth = sWidth;
					grid.Children.Add(_dataGridControl);
				}
				else if (_filterIds != null)
				{
					if (_filterIds.Count() > 0)
						if (_copyDataItems != null)
						{
							_filteredData.AddRange(_copyDataItems.Descendants("Item").Where(x => _filterIds.Contains(x.Attribute(IdColumnName).Value)));
							grid.Children.Remove(_dataGridControl);

							SmartCollection<XElement> _fieldTypes = new SmartCollection<XElement>();

							_fieldTypes.AddRange(_copyDataItems.Descendants("FieldRef").Select(x => x));

							_dataGridControl = new DataGridControl(_filteredData, _fieldTypes, WebUrl, listName, _multiUrlColumns, _clickThroughs, _clickThroughValueToURL);
							_dataGridControl.MyBorder = _border;
							_dataGridControl.ScrollHeight = sHeight;
							_dataGridControl.ScrollWidth = sWidth;
							grid.Children.Add(_dataGridControl);
						}
				}
			}
			catch
			{
				WebPartControl.CloseLoadingDialog();
			}
		}

		private void InitializeGrid(XElement clientResults)
		{
			// An empty reply leaves the earlier data and grid in place and does not close the
			// loading dialog.
			if (!clientResults.HasElements)
				return;

			_dataItems = clientResults;

			// _copyDataItems keeps the first non-empty reply, while _dataItems is replaced by each
			// later one.
			if (_copyDataItems == null)
				_copyDataItems = clientResults;

			SmartCollection<XElement> _filteredData = new SmartCollection<XElement>();

			//* using lookup for field type
			SmartCollection<XElement> _fieldTypes = new SmartCollection<XElement>();

			_fieldTypes.AddRange(clientResults.Descendants("FieldRef").Select(x => x));

			// listName is the part of the first ViewFields DefaultViewUrl after "Lists/", cut at
			// its last slash: ".../Lists/Tasks/AllItems.aspx" gives "Tasks/AllItems.aspx", then
			// "Tasks". Without a URL or without "Lists/", _list is used.
			if (!String.IsNullOrEmpty(clientResults.Descendants("ViewFields").ToArray().ElementAt(0).Attribute("DefaultViewUrl").Value))
			{
				int x = clientResults.Descendants("ViewFields").ToArray().ElementAt(0).Attribute("DefaultViewUrl").Value.IndexOf("Lists/");
				if (x >= 0)
				{
					listName = clientResults.Descendants("ViewFields").ToArray().ElementAt(0).Attribute("DefaultViewUrl").Value.Substring(x + 6);
					listName = listName.Substring(0, listName.LastIndexOf("/"));
				}
				else
					listName = _list;
			}
			else
				listName = _list;

			string thickness = string.Empty;
			string thicknessColor = "LightGray";

			if (!String.IsNullOrEmpty(webPartBorderThickness))
			{
				thickness = !string.IsNullOrEmpty(webPartBorderThickness) ? webPartBorderThickness : "0";
			}
			else
				thickness = "0";

			if (!String.IsNullOrEmpty(webPartBorderColor))
			{
				thicknessColor = !string.IsNullOrEmpty(webPartBorderColor) ? webPartBorderColor : "LightGray";
			}

			Color color = thicknessColor.ToColor().GetValueOrDefault();

			// A thickness of "0" removes the frame and pulls the border out one unit. Any other
			// non-empty value is parsed as a double and drawn in the color from thicknessColor. No
			// setting gives a 1-unit LightGray frame. For example, "2" gives Thickness(2).
			if (webPartBorderThickness == "0" && !String.IsNullOrEmpty(webPartBorderThickness))
			{
				_border.Margin = new Thickness(-1);
				_border.BorderThickness = new Thickness();
			}
			else if (!String.IsNullOrEmpty(webPartBorderThickness))
			{
				_border.BorderThickness = new Thickness(Convert.ToDouble(thickness));

				_border.BorderBrush = new SolidColorBrush(color);
			}
			else if (String.IsNullOrEmpty(webPartBorderThickness))
			{
				_border.BorderThickness = new Thickness(Convert.ToDouble(1));

				_border.BorderBrush = new SolidColorBrush(Colors.LightGray);
			}
			// With no messaging master every Item is shown. Otherwise only Items whose id is in
			// _filterIds are shown, and if that filter throws, the grid is still built from
			// whatever was collected.
			if (string.IsNullOrEmpty(masterName))
			{
				_filteredData.AddRange(from x in clientResults.Descendants("Item")					
									   select x);

				// Building the grid is queued on the control's dispatcher rather than run inline,
				// so the UI element is created and added on that thread.
				base.Dispatcher.BeginInvoke(() =>
				{
					_dataGridControl = new DataGridControl(_filteredData, _fieldTypes, WebUrl, 
						listName, _multiUrlColumns, _clickThroughs, _clickThroughValueToURL);				
					_dataGridControl.MyBorder = _border;
					_dataGridControl.ScrollHeight = sHeight;
					_dataGridControl.ScrollWidth = sWidth;
					grid.Children.Add(_dataGridControl);
				});
			}
			else
			{
				try
				{
					_filteredData.AddRange((from x in clientResults.Descendants("Item")
											where _filterIds.Contains(x.Attribute(IdColumnName).Value)
											select x));
				}
				catch { }

				base.Dispatcher.BeginInvoke(() =>
				{
					_dataGridControl = new DataGridControl(_filteredData, _fieldTypes, WebUrl, 
						listName, _multiUrlColumns, _clickThroughs, _clickThroughValueToURL);

					_dataGridControl.MyBorder = _border;
					_dataGridControl.ScrollHeight = sHeight;
					_dataGridControl.ScrollWidth = sWidth;
					grid.Children.Add(_dataGridControl);
				});
			}

			// Errors from closing the dialog are swallowed so they don't escape the completion
			// handler.
			try
			{
				WebPartControl.CloseLoadingDialog();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sends the HTML event only while the base class's _isMessageSendForHTMLSelector flag is
		/// false; this method doesn't change the flag.
		/// </summary>
		public static void sendHTML()
		{
			if (!DataWebPartControl._isMessageSendForHTMLSelector)
				SendHTMLEvent();
		}

		void UpdateGrid()
		{
			if (_dataItems == null)
			{
			}
		}

		/// <summary>
		/// Joins the ids with GetDelimitedString and sends them in the Items attribute; this
		/// instance's own ProcessPublisherEvent ignores messages with this name.
		/// </summary>
		internal void dataGridSendEvent(List<string> ids)
		{
			string finalIdsList = WebPartControl.GetDelimitedString(ids.ToArray());
			SendEvent(new XElement("TreeListChanged",
				new XAttribute("Items", finalIdsList)));
		}

		/// <summary>
		/// "Url;;Link;" yields ["Url", "Link"], and null or empty input yields an empty list.
		/// </summary>
		List<string> ParseTokenString(string value)
		{
			var result = new List<string>();

			if (!string.IsNullOrEmpty(value))
			{
				var urlColumnNamesTokens = value.Split(';');

				foreach (var urlColumnNamesToken in urlColumnNamesTokens)
				{
					if (!string.IsNullOrEmpty(urlColumnNamesToken))
						result.Add(urlColumnNamesToken);
				}
			}
			return result;
		}
	}

    public class UrlConverter : IValueConverter
    {
        /// <summary>
        /// parameter names the attribute to read, and value must be an XElement that has it. The
        /// result is the text before the first comma, or the whole value if there is none:
        /// "abc,def" becomes "abc".
        /// </summary>
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            XElement tempElement = (XElement)value;

            string tempParameter = (string)parameter;

            if (((string)tempElement.Attribute(tempParameter).Value).ToString().Contains(","))
            {
                return string.Format("{0}", ((string)tempElement.Attribute(tempParameter).Value).ToString().Substring(0, ((string)tempElement.Attribute(tempParameter).Value).ToString().IndexOf(',')));
            }
            else
            {
                return string.Format("{0}",
                                 tempElement.Attribute(tempParameter).Value);
            }

        }

        public object ConvertBack(object value, Type targetType,
           object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only; converting back always throws.
            throw new NotSupportedException();
        }
    }
	
	/// <summary>
	/// Only AttachmentsClientCompleted raises PropertyChanged, so replacing Fields, Images or
	/// Attachments through their setters is not announced to bindings.
	/// </summary>
	public class ListItemDetail : INotifyPropertyChanged
	{
		public string Id { get; internal set; }
		public int ListItemId { get; internal set; }
		public bool AttachmentsClientCompleted { get { return _attachmentsClientCompleted; } set { _attachmentsClientCompleted = value; NotifyPropertyChanged("AttachmentsClientCompleted"); } }
		private bool _attachmentsClientCompleted = false;
		private System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, ListItemDetailField>> _fields;
		/// <summary>
		/// The collections are created on first read, so these getters never return null, even
		/// after a setter has stored null.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, ListItemDetailField>> Fields
		{
			get
			{
				if (_fields == null)
					_fields = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, ListItemDetailField>>();
				return _fields;
			}
			set
			{
				_fields = value;
			}
		}

		private System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, System.Uri>> _images;
		public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, System.Uri>> Images
		{
			get
			{
				if (_images == null)
					_images = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, System.Uri>>();
				return _images;
			}
			set
			{
				_images = value;
			}
		}

		private System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, System.Uri>> _attachments;
		public System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, System.Uri>> Attachments
		{
			get
			{
				if (_attachments == null)
					_attachments = new System.Collections.ObjectModel.ObservableCollection<KeyValuePair<string, System.Uri>>();
				return _attachments;
			}
			set
			{
				_attachments = value;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}
	}
}
