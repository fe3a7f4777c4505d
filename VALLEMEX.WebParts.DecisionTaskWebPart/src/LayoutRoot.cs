using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.DecisionTaskWebPart
{
	public class LayoutRoot : DataWebPartControl
	{
		readonly string titleField,
						descriptionField,
						positionField,
						precedingLinesField;
		FlowChartControl flowChartControl;
		// The chart's place, shown from the start, so that the licence check's message can take it.
		readonly Border chartBorder = new Border();
		List<FlowChartListItem> items;
		// The view's fields with their types, which an update of the list needs.
		XElement viewFields;
		// Since every cell is proportional to the next (landscape blocks of ~200px width),
		// the units for these values are irrelevant; i.e., they are merely ratios
		const double cellWidth = 220,
					 cellHeight = 130;

		public LayoutRoot(IDictionary<string, string> properties) : base("DecisionTask", properties)
		{
			// It's okay for these fields to raise a KeyNotFoundException
			titleField = properties["titleField"];
			descriptionField = properties["descriptionField"];
			positionField = properties["positionField"];
			precedingLinesField = properties["precedingLinesField"];
			Content = chartBorder;

			// The handler is attached before the request starts, so the completion cannot arrive
			// before anything listens for it.
			_client.GetListItemsCompleted += Client_GetListItemsCompleted;
			// After an item is added or deleted, the chart is read again.
			_client.UpdateListItemsCompleted += x => _client.BeginGetListViewItems(_list, _listView);
			_client.BeginGetListViewItems(_list, _listView);
		}

		private void Client_GetListItemsCompleted(XElement x)
		{
			items = new List<FlowChartListItem>();
			viewFields = x.Element("ViewFields");
			// Every Item needs ID, title, description, position and preceding-lines attributes. If
			// one is missing, Attribute returns null and reading Value throws.
			var descendants = x.Descendants("Item");
			foreach (var i in descendants)
			{
				var id = i.Attribute("ID").Value;
				var titleField = i.Attribute(this.titleField).Value;
				var descriptionField = i.Attribute(this.descriptionField).Value;
				var position = FlowChartControl.GetPoint(i.Attribute(positionField).Value);
				var connectingLines = FlowChartControl.GetConnectingLines(i.Attribute(precedingLinesField).Value);
				items.Add(new FlowChartListItem(id, titleField, descriptionField, position, connectingLines, null));
			}

			// The chart is built from the full item list and shown first. Each item then gets its
			// own DecisionControl, wired to the three handlers.
			flowChartControl = new FlowChartControl(items, cellWidth, cellHeight, false);
			chartBorder.Child = flowChartControl;
			foreach (var item in items)
			{
				var control = new DecisionControl(item.ID, item.Title, item.Description);
				control.AddAjacent += AddDecision;
				control.Updated += UpdateDecision;
				control.Deleted += DeleteDecision;
				flowChartControl.AddItem(item, control);
			}
		}

		/// <summary>
		/// A new item in the cell above, below or after the adjacent one, with a line from it.
		/// </summary>
		private void AddDecision(DecisionControl adjacentControl, DecisionLocation location)
		{
			var adjacent = items.Single(i => i.ID == adjacentControl.ID).Position;
			var cell = location == DecisionLocation.Above ? new Point(adjacent.X, adjacent.Y - 1)
				: location == DecisionLocation.Below ? new Point(adjacent.X, adjacent.Y + 1)
				: new Point(adjacent.X + 1, adjacent.Y);
			var item = new XElement("Item", new XAttribute("ID", "New"),
				new XAttribute(positionField, GetCell(cell)),
				new XAttribute(precedingLinesField, GetCell(adjacent) + "-" + GetCell(cell)));
			_client.BeginUpdateListItems(_list, new XElement("Items", item), viewFields, "New");
		}

		/// <summary>The cell's name as FlowChartControl.GetPoint reads it: (1, 0) is "B1".</summary>
		private static string GetCell(Point cell)
		{
			return (char)('A' + (int)cell.X) + ((int)cell.Y + 1).ToString();
		}

		private void UpdateDecision(DecisionControl control)
		{
		}

		private void DeleteDecision(DecisionControl control)
		{
			_client.BeginUpdateListItems(_list, new XElement("Items", new XElement("Item", new XAttribute("ID", control.ID))), viewFields, "Delete");
		}
	}
}
