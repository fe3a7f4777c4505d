// Stand-in for Microsoft.SharePoint.SPItem, SPListItem, SPListItemCollection and SPFile, over the
// Item elements of a List in the site data, and the CAML the stand-in list queries understand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public abstract class SPItem
    {
        public abstract SPFieldCollection Fields { get; }
    }

    public class SPListItem : SPItem
    {
        private readonly SPList _list;
        private readonly XElement _item;

        internal SPListItem(SPList list, XElement item)
        {
            _list = list;
            _item = item;
        }

        /// <summary>
        /// The stored text of a field, by internal or display name; null when the item has none.
        /// </summary>
        public object this[string fieldName]
        {
            // Values come back as their stored text, not as the typed values SharePoint returns,
            // such as DateTime for date fields or double for number fields.
            get
            {
                string name = _list.Fields.ContainsField(fieldName) ? _list.Fields.GetField(fieldName).InternalName : fieldName;
                return (string)_item.Attribute(name);
            }
        }

        public override SPFieldCollection Fields
        {
            get { return _list.Fields; }
        }

        public string Title
        {
            get { return (string)_item.Attribute("Title"); }
        }

        /// <summary>
        /// The document of a document library item; null in other lists.
        /// </summary>
        public SPFile File
        {
            get { return _list.BaseType == SPBaseType.DocumentLibrary ? new SPFile(_list, _item) : null; }
        }

        public void Delete()
        {
            _item.Remove();
        }
    }

    public class SPFile
    {
        private readonly SPList _list;
        private readonly XElement _item;

        internal SPFile(SPList list, XElement item)
        {
            _list = list;
            _item = item;
        }

        public string Name
        {
            get { return (string)_item.Attribute("FileLeafRef"); }
        }

        public string Title
        {
            get { return (string)_item.Attribute("Title") ?? string.Empty; }
        }

        public string ServerRelativeUrl
        {
            get { return _list.ServerRelativeUrl + "/" + Name; }
        }
    }

    public class SPListItemCollection : IEnumerable
    {
        private readonly List<SPListItem> _items;

        internal SPListItemCollection(SPList list, IEnumerable<XElement> items)
        {
            _items = items.Select(i => new SPListItem(list, i)).ToList();
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public SPListItem this[int index]
        {
            get { return _items[index]; }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>
    /// CAML over the site data: Where with Eq, Neq, IsNull, IsNotNull, And, Or; OrderBy with
    /// FieldRef Ascending="FALSE" for descending. Values compare as numbers when both parse,
    /// otherwise as text.
    /// </summary>
    internal static class Caml
    {
        internal static IEnumerable<XElement> Apply(SPList list, string query)
        {
            XElement root = XElement.Parse("<Query>" + (query ?? string.Empty) + "</Query>");
            IEnumerable<XElement> items = list.Element.Elements("Item");
            XElement where = root.Element("Where");
            if (where != null && where.Elements().Any())
                items = items.Where(i => Matches(list, i, where.Elements().First())).ToList();
            XElement orderBy = root.Element("OrderBy");
            if (orderBy != null)
            {
                foreach (XElement key in orderBy.Elements("FieldRef").Reverse())
                {
                    string name = Name(list, key);
                    bool descending = string.Equals((string)key.Attribute("Ascending"), "FALSE", StringComparison.OrdinalIgnoreCase);
                    items = descending
                        ? items.OrderByDescending(i => (string)i.Attribute(name), Comparer).ToList()
                        : items.OrderBy(i => (string)i.Attribute(name), Comparer).ToList();
                }
            }
            return items;
        }

        private static string Name(SPList list, XElement fieldRef)
        {
            string name = (string)fieldRef.Attribute("Name");
            return list.Fields.ContainsField(name) ? list.Fields.GetField(name).InternalName : name;
        }

        private static bool Matches(SPList list, XElement item, XElement condition)
        {
            switch (condition.Name.LocalName)
            {
                case "And":
                    return condition.Elements().All(c => Matches(list, item, c));
                case "Or":
                    return condition.Elements().Any(c => Matches(list, item, c));
            }
            string value = (string)item.Attribute(Name(list, condition.Element("FieldRef")));
            string expected = (string)condition.Element("Value");
            switch (condition.Name.LocalName)
            {
                case "Eq":
                    return value != null && Comparer.Compare(value, expected) == 0;
                case "Neq":
                    return value == null || Comparer.Compare(value, expected) != 0;
                case "IsNull":
                    return string.IsNullOrEmpty(value);
                case "IsNotNull":
                    return !string.IsNullOrEmpty(value);
            }
            // Other comparison elements, such as Gt, Lt, Contains or BeginsWith, which SharePoint
            // queries accept, throw here.
            throw new NotSupportedException("CAML element " + condition.Name.LocalName);
        }

        private static readonly Comparer<string> Comparer = Comparer<string>.Create((a, b) =>
        {
            double x, y;
            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return x.CompareTo(y);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        });
    }
}
