using System;
using System.Collections.Generic;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// Generic class used for dynmiclly building side menus and nav bars
    /// </summary>
    public class ListItem  : IComparable<ListItem>
    {
        //private fields
        private string m_id;
        private string m_parentID;
        /// <summary>
        /// Set only by AddChild. ParentID is a separate string and is never synced with it.
        /// </summary>
        private ListItem m_parentItem;
        private string m_description;
        private string m_pageURL;


        private readonly List<ListItem> childItems = new List<ListItem>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ListItem()
        {
            // Every string starts empty rather than null, so comparing and collecting IDs work on
            // fresh items.
            ImageURL = PageURL = Description = ParentID = ID = string.Empty;
        }

        /// <summary>
        /// Item's ID
        /// </summary>
        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Parnet list item's ID (if any)
        /// </summary>
        public string ParentID 
        { get { return m_parentID; } 
          set { m_parentID = value; }
        }
        
        /// <summary>
        /// Actual parent list item (if there is one)
        /// </summary>
        public ListItem Parent 
        { 
          get { return m_parentItem; }
          private set { m_parentItem = value; }
        }
        /// <summary>
        /// Item's description
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// Item's pageURL
        /// </summary>
        public string PageURL 
        { 
          get { return m_pageURL; } 
          set { m_pageURL = value; } 
        }


        /// <summary>
        /// Parent list item's children
        /// </summary>
        public IEnumerable<ListItem> ChildItems
        {
            // Sorts the backing list in place, on read, and only when there are two or more
            // children and the first of them has children of its own. Lists of leaves keep
            // insertion order, and items added later stay unsorted until the next read.
            get
            {
                //Sort only if they are (directly) enabled, no need to traverse the whole tree
                if(childItems.Count >1)
                    if (childItems[0].childItems.Count > 0)
                        childItems.Sort();
                
                return childItems;
            }
            
        }

        private string m_imageURL;
        /// <summary>
        /// URL of the list item's image
        /// </summary>
        public string ImageURL
        {
          get { return m_imageURL; }
          set { m_imageURL = value; }
        }


        /// <summary>
        /// Add a child item to the list item
        /// </summary>
        /// <param name="item"></param>
        public void AddChild(ListItem item)
        {
            // set ourselves as an item's parent...
            item.Parent = this;

            // The item is not detached from a previous parent, and an item added twice appears
            // twice. A null item throws at the Parent assignment above.
            childItems.Add(item);
        }

        /// <summary>
        /// Recursive method to retrieve a specific child ListItem
        /// </summary>
        /// <param name="id">ListItem's ID</param>
        /// <returns>ListItem if found</returns>
        public ListItem GetChild(string id)
        {
            // Depth-first: each child is checked, then its subtree, before the next sibling. The
            // first match wins, and this item's own ID is not compared. Reading ChildItems here
            // may sort the list.
            foreach(ListItem child in ChildItems)
            {
                if (child.ID == id)
                    return child;

                ListItem result = child.GetChild(id);

                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Get all IDs for this item and all of its children.
        /// </summary>
        /// <returns></returns>
        public string[] GetItemIDs()
        {
            List<string> ids = new List<string>();

            // Empty IDs are skipped. The order is this item first, then its descendants
            // depth-first.
            if (!string.IsNullOrEmpty(ID)) ids.Add(ID);

            ids.AddRange(GetChildItemIDs());

            return ids.ToArray();
        }

        /// <summary>
        /// Private recursive helper method that returns the current items children's IDs 
        /// </summary>
        /// <returns>A list of IDs, one for each child</returns>
        private IEnumerable<string> GetChildItemIDs()
        {
            List<string> children = new List<string>();

            foreach (ListItem child in ChildItems )
            {
                if (!string.IsNullOrEmpty(child.ID)) children.Add(child.ID);
                children.AddRange(child.GetChildItemIDs());
            }

            return children;
        }

        #region IComparable Implementation

        /// <summary>
        /// Required by IComparable, sorts on the Description string.
        /// </summary>
        /// <param name="other">the other ListItem to evaluate against</param>
        /// <returns>the value of the String.CompareTo() function</returns>
        public int CompareTo(ListItem other)
        {
            // A culture-sensitive string comparison. A null Description on this item throws.
            return Description.CompareTo(other.Description);
        }

        #endregion
    }
}
