/*
 * Holds one list item for display: its shortened title and tooltip, its two ids, its typed column
 * values and its image and other attachment links. Only AttachmentsClientCompleted raises
 * PropertyChanged; the other properties change silently, and the three collections are observable
 * on their own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace VALLEMEX.WebParts.ListItemViewerWebPart
{
    public class ListItemDetail : INotifyPropertyChanged
    {
        #region Private members
        /// <summary>
        /// Pairs of column display name and typed value, in column order.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, ListItemDetailField>> _fields;

        private ObservableCollection<KeyValuePair<string,Uri>> _images;

        private ObservableCollection<KeyValuePair<string, Uri>> _attachments;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name when anyone is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #region Public members

        private string _title;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        private string _toolTipText;

        public string ToolTipText
        {
            get
            {
                return _toolTipText;
            }
            set
            {
                _toolTipText = value;
            }
        }

        /// <summary>
        /// Holds the text Visible or Collapsed as set by DetailedItemViewer, depending on whether
        /// the title was shortened.
        /// </summary>
        private string _toolTipVisibility;

        public string ToolTipVisibility
        {
            get
            {
                return _toolTipVisibility;
            }
            set
            {
                _toolTipVisibility = value;
            }
        }
        

        /// <summary>
        /// Value of the configured id column, used by FindItemByValue to filter; settable only
        /// within this assembly.
        /// </summary>
        private string _id;

        public string Id
        {
            get
            {
                return _id;
            }
            internal set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Numeric SharePoint ID, also used to match attachment results back to this item.
        /// </summary>
        private int _listItemId;

        public int ListItemId
        {
            get
            {
                return _listItemId;
            }
            internal set
            {
                _listItemId = value;
            }
        }

        /// <summary>
        /// Starts false and is set true once the item's attachment result has been applied.
        /// </summary>
        private bool _attachmentsClientCompleted = false;

        public bool AttachmentsClientCompleted
        {
            get
            {
                return _attachmentsClientCompleted;
            }
            set
            {
                _attachmentsClientCompleted = value;
                NotifyPropertyChanged("AttachmentsClientCompleted");
            }
        }
        

        /// <summary>
        /// Each collection is created on first read, so callers can add to it without a null check;
        /// setting null makes the next read create a fresh empty one.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, ListItemDetailField>> Fields
        {
            get
            {
                if (_fields == null)
                    _fields = new ObservableCollection<KeyValuePair<string, ListItemDetailField>>();
                return _fields;
            }
            set
            {
                _fields = value;
            }
        }

        public ObservableCollection<KeyValuePair<string, Uri>> Images
        {
            get
            {
                if (_images == null)
                    _images = new ObservableCollection<KeyValuePair<string, Uri>>();
                return _images;
            }
            set
            {
                _images = value;
            }
        }

        
        /// <summary>
        /// Holds non-image attachments, or a single None entry with a null Uri when the item has
        /// none.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, Uri>> Attachments
        {
            get
            {
                if (_attachments == null)
                    _attachments = new ObservableCollection<KeyValuePair<string, Uri>>();
                return _attachments;
            }
            set
            {
                _attachments = value;
            }
        }
        #endregion
    }
}
