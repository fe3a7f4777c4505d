/*
 * Holds one tag cloud entry: a title, an IDs string and an integer count, set either all at once
 * through the three-argument constructor or one by one on an empty instance.
 */
namespace VALLEMEX.WebParts.TagCloudWebPart
{
    public class CloudTagItem
    {
        private string _title;
        private string _iDs;
        private int _count;

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        public string IDs
        {
            get { return _iDs; }
            set { _iDs = value; }
        }
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public CloudTagItem() { }

        public CloudTagItem(string title, string iDs, int count)
        {
            this.Title = title;
            this.IDs = iDs;
            this.Count = count;
        }
    }
}
