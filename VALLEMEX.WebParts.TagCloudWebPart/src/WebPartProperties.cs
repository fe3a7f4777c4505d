/*
 * Holds the tag cloud settings as static state shared by the whole application.
 * App.Application_Startup fills it from the init parameters before it creates LayoutRoot, so code
 * built after that point can read the settings. The site, list and id field strings start empty,
 * while the other strings and both word lists stay null until set. Startup only creates a word
 * list when its parameter is non-empty, so readers must allow for null. When their parameters are
 * empty, font scale falls back to 1 and the colours to Blue and #FF00FFFF.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VALLEMEX.WebParts.TagCloudWebPart
{
    public static class WebPartProperties
    {
        private static string _siteUrl = "";
        private static string _listName = "";
        private static string _listIdField = "";
        private static string _tagCloudItemNameField;
        private static double _tagCloudItemFontScaleField;
        private static string _sortByName;
        private static Color _fontColourMin;
        private static Color _fontColourMax;
        private static bool _individualWord;
        private static List<String> _includedWordsList;
        private static List<String> _excludedWordsList;

        #region Properties
        public static string SiteUrl
        {
            get { return WebPartProperties._siteUrl; }
            set { WebPartProperties._siteUrl = value; }
        }
        public static string ListName
        {
            get { return WebPartProperties._listName; }
            set { WebPartProperties._listName = value; }
        }
        public static string ListIdField
        {
            get { return WebPartProperties._listIdField; }
            set { WebPartProperties._listIdField = value; }
        }
        public static string TagCloudItemNameField
        {
            get { return _tagCloudItemNameField; }
            set { _tagCloudItemNameField = value; }
        }
        public static double TagCloudItemFontScaleField
        {
            get { return _tagCloudItemFontScaleField; }
            set { _tagCloudItemFontScaleField = value; }
        }
        public static string SortByName
        {
            get { return _sortByName; }
            set { _sortByName = value; }
        }
        public static Color FontColourMin
        {
            get { return _fontColourMin; }
            set { _fontColourMin = value; }
        }
        public static Color FontColourMax
        {
            get { return _fontColourMax; }
            set { _fontColourMax = value; }
        }
        public static bool IndividualWord
        {
            get { return _individualWord; }
            set { _individualWord = value; }
        }
        /// <summary>
        /// Entries come from splitting includeWords on '|', so "a|b" gives two entries, and "a||b"
        /// keeps an empty one between them.
        /// </summary>
        public static List<string> IncludedWordsList
        {
            get { return _includedWordsList; }
            set { _includedWordsList = value; }
        }
        public static List<string> ExcludedWordsList
        {
            get { return _excludedWordsList; }
            set { _excludedWordsList = value; }
        } 
        #endregion
    }
}
