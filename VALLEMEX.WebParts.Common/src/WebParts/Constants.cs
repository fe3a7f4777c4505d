/*
 * String identifiers shared across web parts: the scriptable object name, paired event and handler
 * names for selection and master-state requests, and a set of change event names.
 */
namespace VALLEMEX.WebParts
{
    public static class Constants
    {
        public const string ScriptableType = "LayoutRoot";

        /// <summary>
        /// Each event name is paired with a handler name formed by capitalizing it and prefixing
        /// On, as in requestMasterState and OnRequestMasterState.
        /// </summary>
        public const string SelectedItemChangedEvent = "selectedItemChanged";
        public const string OnSelectedItemChanged = "OnSelectedItemChanged";
        public const string RequestMasterStateEvent = "requestMasterState";
        public const string OnRequestMasterState = "OnRequestMasterState";

        public const string TreeItemChangedEvent = "TreeItemChanged";
        public const string TreeListChangedEvent = "TreeListChanged";
        public const string TreeChartChangedEvent = "TreeChartChanged";
        public const string TreePhaseChangedEvent = "TreePhaseChanged";
        public const string TreePhaseKpiChangedEvent = "TreePhaseKpiChanged";
        public const string ProcessViewerItemChangedEvent = "ProcessViewerItemChanged";
        public const string ImageChangedEvent = "ImageChanged";
        public const string TagCloudItemChanged = "TagCloudItemChanged";
        public const string HotSpotMouseLeftButtonDown = "HotSpotMouseLeftButtonDown";
        public const string TaskDashboardChangedEvent = "TaskDashboardChanged";
    }
}
