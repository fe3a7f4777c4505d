using System.Collections.Generic;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// static helper class to retrieve document item for later re-use
    /// </summary>
    public static class DocumentItemsData
    {
        /// <summary>
        /// Shared by the popup and both converters. It stays null until assigned, and queries over
        /// it then throw.
        /// </summary>
        private static List<DashBoardDoc> _documentItems;

        public static List<DashBoardDoc> DocumentItems
        {
            get { return _documentItems; }
            set { _documentItems = value; }
        }
    }
}
