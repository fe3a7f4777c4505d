/*
 * Holds what is shown for one list item: a title, two identifiers and observable collections of
 * named fields, images and attachments. Each collection getter creates an empty collection on
 * first read, so bound views get a collection to observe even before anything is assigned. Only
 * AttachmentsClientCompleted raises PropertyChanged, so replacing a collection or changing Title
 * does not notify bound views.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;

namespace VALLEMEX.WebParts.HotSpotsWebPart
{
    public class ListItemDetail : INotifyPropertyChanged
    {
        private ObservableCollection<KeyValuePair<string, ListItemDetailField>> _fields;

        private ObservableCollection<KeyValuePair<string, System.Uri>> _images;

        private ObservableCollection<KeyValuePair<string, System.Uri>> _attachments;

        public string Title { get; set; }

        /// <summary>
        /// Id and ListItemId can be set only from inside this assembly.
        /// </summary>
        public string Id { get; internal set; }

        public int ListItemId { get; internal set; }

        public bool AttachmentsClientCompleted
        {
            get
            {
                return _attachmentsClientCompleted;
            }
            set
            {
                _attachmentsClientCompleted = (bool)value;
                // Raised on every set, even when the value is unchanged.
                NotifyPropertyChanged("AttachmentsClientCompleted");
            }
        }

        public ObservableCollection<KeyValuePair<string, ListItemDetailField>> Fields
        {
            get
            {
                // A null assigned through the setter is replaced by a new empty collection on the
                // next read.
                if (_fields == null) _fields = new ObservableCollection<KeyValuePair<string, ListItemDetailField>>();
                return _fields;
            }
            set
            {
                _fields = value;
            }
        }

        public ObservableCollection<KeyValuePair<string, System.Uri>> Images
        {
            get
            {
                if (_images == null) _images = new ObservableCollection<KeyValuePair<string, System.Uri>>();
                return _images;
            }
            set
            {
                _images = value;
            }
        }

        public ObservableCollection<KeyValuePair<string, System.Uri>> Attachments
        {
            get
            {
                if (_attachments == null) _attachments = new ObservableCollection<KeyValuePair<string, System.Uri>>();
                return _attachments;
            }
            set
            {
                _attachments = value;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            // Checked because the event is null until a handler subscribes.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private bool _attachmentsClientCompleted = false;

        #endregion
    }
}
