/*
 * Builds a tree of ListItem nodes from the Item elements of list XML and appends the sorted roots
 * to the observable _items collection. One parent field is read as a link to another item's id.
 * Several fields are read as nested grouping values that become group nodes, with the real items
 * as leaves. Nothing clears _items, so repeated calls add more roots. GetItem then searches the
 * roots and their children by id.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VALLEMEX.WebParts.Common
{
	public abstract class TreeWebPartControl : DataWebPartControl
	{
		protected readonly string _descriptionField;
		protected readonly ObservableCollection<ListItem> _items = new ObservableCollection<ListItem>();

		public TreeWebPartControl(string webPartName, IDictionary<string, string> properties) 
			: base(webPartName, properties)
		{
			// Attribute read from each Item element as the node text.
			_descriptionField = properties["descriptionField"];
		}

		protected void InitializeTree(XElement element, IEnumerable<string> parentIdFields)
		{
			// One field means id-to-parent links; more than one means nested grouping levels.
			if (parentIdFields.Count() == 1)
				Initialize(element, parentIdFields.Single());
			else
				Initialize(element, parentIdFields);
		}

		protected void InitializeTree(XElement element, string groupingField)
		{
			Initialize(element, new[] { groupingField });
			// Drops roots without children, walking backwards so RemoveAt does not shift indexes
			// still to visit.
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				if (_items[i].ChildItems.Count() == 0)
					_items.RemoveAt(i);
			}
		}

		protected void InitializeTreeDescription(XElement element, string groupingField, string desColumns)
		{
			GetDescriptionColumns(element, new[] { groupingField }, desColumns);
			// Group nodes are created before the description check, so a group whose items were
			// all skipped stays empty and is removed here.
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				if (_items[i].ChildItems.Count() == 0)
					_items.RemoveAt(i);
			}
		}

		protected ListItem GetItem(string id)
		{
			foreach (var i in _items)
			{
				if (i.ID == id)
					return i;
				var c = i.GetChild(id);
				if (c != null)
					return c;
			}
			return null;
		}

		protected ListItem GetItem(XElement x, string parentIdField)
		{
			// A missing attribute makes Value throw, so every element must carry the id, parent
			// and description attributes.
			string id = x.Attribute(_idField).Value;
			string parentId = x.Attribute(parentIdField).Value;
			string description = x.Attribute(_descriptionField).Value;
			return new ListItem { ID = id, ParentID = parentId, Description = description };
		}

		private void Initialize(XElement element, string parentIdField)
		{
			var allItems = new List<ListItem>();
			foreach (var e in element.Descendants("Item"))
			{
				var item = GetItem(e, parentIdField);
				allItems.Add(item);
			}

			var rootItems = new List<ListItem>();
			ListItem parent;
			foreach (var item in allItems)
			{
				if (string.IsNullOrEmpty(item.ParentID))
				{
					rootItems.Add(item);
					continue;
				}

				// Parents are looked up in the full list, so an item may come before its parent in
				// the XML; SingleOrDefault throws if two items share an id.
				parent = allItems.SingleOrDefault(i => i.ID.Equals(item.ParentID));
				if (parent == null)
				{
					// With no item of that id, the parent value is used as a group name: two items
					// with ParentID "A" and no item "A" share one id-less root described "A".
					parent = rootItems.SingleOrDefault(i => i.Description.Equals(item.ParentID));
					if (parent == null)
					{
						parent = new ListItem { Description = item.ParentID };
						rootItems.Add(parent);
					}
				}
				parent.AddChild(item);
			}
			// Only the root level is sorted here, using ListItem's own comparison.
			rootItems.Sort();
			rootItems.ForEach(i => _items.Add(i));
		}

		private void Initialize(XElement element, IEnumerable<string> parentFields)
		{
			var rootItems = new List<ListItem>();
			foreach (var e in element.Descendants("Item"))
			{
				ListItem parent = null;
				// Each field adds one level, matched by description and created if absent. For
				// fields Region and City, an item with Region "North" and City empty stops at
				// North and hangs there; an empty first field skips the item.
				foreach (var parentField in parentFields)
				{
					var parentId = e.Attribute(parentField).Value;
					if (string.IsNullOrEmpty(parentId))
						break;

					var item = parent == null
						? rootItems.SingleOrDefault(i => i.Description.Equals(parentId))
						: parent.ChildItems.SingleOrDefault(i => i.Description.Equals(parentId));
					if (item == null)
					{
						item = new ListItem { Description = parentId };
						if (parent == null)
							rootItems.Add(item);
						else

							parent.AddChild(item);
					}
					parent = item;
				}

				if (parent != null)
				{
					var id = e.Attribute(_idField).Value;
					var description = e.Attribute(_descriptionField).Value;

					parent.AddChild(new ListItem { ID = id, Description = description });
				}
			}
			rootItems.Sort();
			rootItems.ForEach(i => _items.Add(i));
		}

		/// <summary>
		/// Groups like the multi-field Initialize. When description names a column, the leaf text
		/// comes from it and items with an empty value are left out; otherwise _descriptionField is
		/// used.
		/// </summary>
		protected void GetDescriptionColumns(XElement element, IEnumerable<string> parentFields, string description)
		{
			var rootItems = new List<ListItem>();
			foreach (var e in element.Descendants("Item"))
			{
				ListItem parent = null;
				foreach (var parentField in parentFields)
				{
					var parentId = e.Attribute(parentField).Value;
					if (string.IsNullOrEmpty(parentId))
						break;

					var item = parent == null
						? rootItems.SingleOrDefault(i => i.Description.Equals(parentId))
						: parent.ChildItems.SingleOrDefault(i => i.Description.Equals(parentId));
					if (item == null)
					{
						item = new ListItem { Description = parentId };
						if (parent == null)
							rootItems.Add(item);
						else
							
							parent.AddChild(item);
					}
					parent = item;
				}
				if (parent != null)
				{
					var id = e.Attribute(_idField).Value;
					string descript = null;
					if (!string.IsNullOrEmpty(description))
					{
						if (e.Attribute(description).Value != "")
						{
							descript = e.Attribute(description).Value;
							parent.AddChild(new ListItem { ID = id, Description = descript });
						}
					}
					else
					{
						descript = e.Attribute(_descriptionField).Value;
						parent.AddChild(new ListItem { ID = id, Description = descript });
					}
				}
			}
			rootItems.Sort();
			rootItems.ForEach(i => _items.Add(i));
		}
	}
}
