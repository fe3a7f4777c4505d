/*
 * Holds one activity type's importance display data, a name plus an image and a title, as three
 * settable strings, alongside three fixed importance labels.
 */
namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public class ActivityImportance
    {
        /// <summary>
        /// The labels are plain strings; nothing in this class ties the properties below to these
        /// values.
        /// </summary>
        public const string Mandatory = "Mandatory";
        public const string Mandatory_If_Applicable = "Mandatory If Applicable";
        public const string Optional = "Optional";
        private string _activityTypeName;
        private string _importanceTypeImage;
        private string _importanceTypeTitle;
        /// <summary>
        /// Leaves all three properties null until they are set.
        /// </summary>
        public ActivityImportance(){}

        /// <summary>
        /// Stores the arguments as given, null or empty included.
        /// </summary>
        public ActivityImportance(string activityTypeName, string importanceTypeImage, string importanceTypeTitle)
        {
            ActivityTypeName = activityTypeName;
            ImportanceTypeImage = importanceTypeImage;
            ImportanceTypeTitle = importanceTypeTitle;
        }

        public string ActivityTypeName
        {
            get { return _activityTypeName; }
            set { _activityTypeName = value; }
        }

        public string ImportanceTypeImage
        {
            get { return _importanceTypeImage; }
            set { _importanceTypeImage = value; }
        }

        public string ImportanceTypeTitle
        {
            get { return _importanceTypeTitle; }
            set { _importanceTypeTitle = value; }
        }
    }
}
