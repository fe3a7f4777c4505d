// Stand-in for Microsoft.SharePoint.SPList, SPBaseType, SPBasePermissions, SPFieldCollection,
// SPField, SPFieldUrl, SPFieldUrlValue, SPViewCollection, SPView, SPViewFieldCollection and
// SPQuery, over a List element of the site data.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    /// <summary>
    /// Two members here; SharePoint also defines DiscussionBoard, Survey and Issue, so a list whose
    /// BaseType attribute names one of those makes BaseType throw.
    /// </summary>
    public enum SPBaseType
    {
        GenericList = 0,
        DocumentLibrary = 1
    }

    [Flags]
    public enum SPBasePermissions : ulong
    {
        /// <summary>
        /// Three members here, where SharePoint defines many separate rights, so a Permissions
        /// attribute can name only EditListItems, EmptyMask or FullMask, or a comma list of them.
        /// </summary>
        EmptyMask = 0,
        EditListItems = 4,
        FullMask = 0x7FFFFFFFFFFFFFFF
    }

    public class SPList
    {
        internal readonly SPWeb Web;
        internal readonly XElement Element;

        internal SPList(SPWeb web, XElement list)
        {
            Web = web;
            Element = list;
        }

        internal string ServerRelativeUrl
        {
            get { return Web.ServerRelativeUrl.TrimEnd('/') + "/" + (string)Element.Attribute("Url"); }
        }

        public SPBaseType BaseType
        {
            get { return (SPBaseType)Enum.Parse(typeof(SPBaseType), (string)Element.Attribute("BaseType")); }
        }

        public SPFieldCollection Fields
        {
            get { return new SPFieldCollection(this); }
        }

        public SPViewCollection Views
        {
            get { return new SPViewCollection(this); }
        }

        public SPListItemCollection Items
        {
            get { return new SPListItemCollection(this, Element.Elements("Item")); }
        }

        public int ItemCount
        {
            get { return Element.Elements("Item").Count(); }
        }

        /// <summary>
        /// The items the view's query selects, in its order.
        /// </summary>
        public SPListItemCollection GetItems(SPView view)
        {
            return new SPListItemCollection(this, Caml.Apply(this, view.Query));
        }

        public SPListItemCollection GetItems(SPQuery query)
        {
            return new SPListItemCollection(this, Caml.Apply(this, query.Query));
        }

        /// <summary>
        /// Checks the current user's permissions on the list (its Permissions attribute).
        /// </summary>
        public bool DoesUserHavePermissions(SPBasePermissions permissionMask)
        {
            // A list with no Permissions attribute grants every right asked for, whoever the user
            // is; SharePoint checks the current user's roles on the list.
            string granted = (string)Element.Attribute("Permissions");
            var mask = granted == null ? SPBasePermissions.FullMask : (SPBasePermissions)Enum.Parse(typeof(SPBasePermissions), granted);
            return (mask & permissionMask) == permissionMask;
        }
    }

    public class SPFieldCollection
    {
        private readonly SPList _list;

        internal SPFieldCollection(SPList list)
        {
            _list = list;
        }

        /// <summary>
        /// Only a field of Type "URL" gets a subclass here; SharePoint returns a typed class, such
        /// as SPFieldText or SPFieldLookup, for each field type.
        /// </summary>
        private SPField Find(string name, bool internalNameToo)
        {
            XElement field = _list.Element.Elements("Field").FirstOrDefault(f => (string)f.Attribute("DisplayName") == name)
                ?? (internalNameToo ? _list.Element.Elements("Field").FirstOrDefault(f => (string)f.Attribute("Name") == name) : null);
            return field == null ? null : (string)field.Attribute("Type") == "URL" ? new SPFieldUrl(field) : new SPField(field);
        }

        /// <summary>
        /// The field with this display name or internal name; throws when there is none.
        /// </summary>
        public SPField GetField(string strName)
        {
            SPField field = Find(strName, true);
            if (field == null)
                throw new ArgumentException(string.Format("Value does not fall within the expected range. Field '{0}' not found.", strName));
            return field;
        }

        /// <summary>
        /// The field with this display name; throws when there is none.
        /// </summary>
        public SPField this[string strDisplayName]
        {
            get
            {
                SPField field = Find(strDisplayName, false);
                if (field == null)
                    throw new ArgumentException(string.Format("Value does not fall within the expected range. Field '{0}' not found.", strDisplayName));
                return field;
            }
        }

        public bool ContainsField(string strName)
        {
            return Find(strName, true) != null;
        }
    }

    public class SPField
    {
        private readonly XElement _field;

        internal SPField(XElement field)
        {
            _field = field;
        }

        public string InternalName
        {
            get { return (string)_field.Attribute("Name"); }
        }
    }

    public class SPFieldUrl : SPField
    {
        internal SPFieldUrl(XElement field) : base(field) { }
    }

    // A hyperlink or picture value is stored as "address, description".
    public class SPFieldUrlValue
    {
        public SPFieldUrlValue(string fieldValue)
        {
            int comma = (fieldValue ?? string.Empty).IndexOf(", ");
            Url = comma < 0 ? fieldValue : fieldValue.Substring(0, comma);
        }

        public string Url { get; private set; }
    }

    public class SPViewCollection
    {
        private readonly SPList _list;

        internal SPViewCollection(SPList list)
        {
            _list = list;
        }

        public SPView this[string strViewName]
        {
            get
            {
                XElement view = _list.Element.Elements("View").FirstOrDefault(v => (string)v.Attribute("Name") == strViewName);
                if (view == null)
                    throw new ArgumentException(string.Format("View '{0}' does not exist in list '{1}'.", strViewName, _list.Element.Attribute("Title")));
                return new SPView(_list, view);
            }
        }

        public SPView this[Guid guid]
        {
            get
            {
                XElement view = _list.Element.Elements("View").FirstOrDefault(v => new Guid((string)v.Attribute("Id")) == guid);
                if (view == null)
                    throw new ArgumentException(string.Format("View '{0}' does not exist in list '{1}'.", guid, _list.Element.Attribute("Title")));
                return new SPView(_list, view);
            }
        }
    }

    public class SPView
    {
        private readonly SPList _list;
        private readonly XElement _view;

        internal SPView(SPList list, XElement view)
        {
            _list = list;
            _view = view;
        }

        public Guid ID
        {
            get { return new Guid((string)_view.Attribute("Id")); }
        }

        public SPViewFieldCollection ViewFields
        {
            get { return new SPViewFieldCollection(_view); }
        }

        public string ServerRelativeUrl
        {
            get { return _list.ServerRelativeUrl + "/" + (string)_view.Attribute("Url"); }
        }

        internal string Query
        {
            get
            {
                XElement query = _view.Element("Query");
                return query == null ? string.Empty : string.Concat(query.Elements());
            }
        }
    }

    public class SPViewFieldCollection
    {
        private readonly XElement _view;

        internal SPViewFieldCollection(XElement view)
        {
            _view = view;
        }

        /// <summary>
        /// Whether the view shows the field with this internal name.
        /// </summary>
        public bool Exists(string strName)
        {
            return _view.Elements("FieldRef").Any(f => (string)f.Attribute("Name") == strName);
        }
    }

    public class SPQuery
    {
        /// <summary>
        /// CAML: a Where element, an OrderBy element, or both.
        /// </summary>
        public string Query { get; set; }
    }
}
