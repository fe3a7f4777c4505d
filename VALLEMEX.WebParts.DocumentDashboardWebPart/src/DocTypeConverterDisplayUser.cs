/*
 * Builds the drop-down text "user (count)" for one FilterGroupItem, using the same parsing as
 * DocTypeConverterDisplayDate. The parameter, with "~~apos;" turned into apostrophes, picks the
 * key. After the first character of FileIDs is dropped, the rest is split on ";|", and segments of
 * the form "key;id;id..." whose key matches contribute their ids. Those ids are looked up in
 * DocumentItemsData.DocumentItems, and the result is the user who made the latest change among the
 * found documents, next to the number of ids gathered. ConvertBack always throws.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;


namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// display the User name for the displayed dropped down list item
    /// </summary>
    public class DocTypeConverterDisplayUser : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-string parameter throws here.
            string urlParameter = ((string)parameter).Replace("~~apos;", "'");
            FilterGroupItem f = (FilterGroupItem)value;

            string s = "";
            if (!string.IsNullOrEmpty(f.Value))
            {
                if (!String.IsNullOrEmpty(f.FileIDs))
                {
                    string strR = f.FileIDs;
                    string strFiles = "";
                    string str = "";

                    if (strR.Length > 0)
                        str = strR.Remove(0, 1);

                    string[] strArray = str.Split(new string[] { ";|" }, StringSplitOptions.None);
                    for (int i = 0; i < strArray.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(strArray[i]))
                        {
                            // A segment without ';' stops the scan, so no segment after it is
                            // read.
                            if (strArray[i].IndexOf(';') < 0)
                                break;

                            if (strArray[i].Substring(0, strArray[i].IndexOf(';')) == urlParameter)
                            {
                                if (strArray[i].Substring(0, strArray[i].IndexOf(';')) != (string)parameter + "/")
                                {
                                    string[] strArray1 = strArray[i].Split(';');
                                    // Index 0 holds the key and is skipped. Ids from every
                                    // matching segment add up, and duplicates are kept.
                                    for (int j = 1; j < strArray1.Length; j++)
                                    {
                                        if (!String.IsNullOrEmpty(strArray1[j]))
                                        {
                                            strFiles = strFiles + strArray1[j] + ";";
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (!String.IsNullOrEmpty(strFiles) && !strFiles.Equals(""))
                    {
                        strFiles = strFiles.TrimEnd(';');

                        #region if for doc ID
                        List<string> docIDs = new List<string>();
                        string[] strFileID = strFiles.Split(';');

                        for (int i = 0; i < strFileID.Length; i++)
                        {
                            if (!String.IsNullOrEmpty(strFileID[i]))
                            {
                                docIDs.Add(strFileID[i]);
                            }
                        }

                        if (docIDs.Count > 0)
                        {
                            // Sorting newest first before grouping puts the most recently modified
                            // found document at pList[0]. GroupBy keeps the order in which keys
                            // first appear. A shared ID with differing field values makes Single
                            // throw when ToList runs.
                            var d = (from i in DocumentItemsData.DocumentItems.OrderByDescending(doc => doc.ModifiedDate)
                                     where docIDs.Contains(i.ID)
                                     group i by i.ID
                                         into g
                                         select new DashBoardDoc
                                         {
                                             ID = g.Select(x => x.ID).Distinct().Single(),
                                             FileRef = g.Select(x => x.FileRef).Distinct().Single(),
                                             FileName = g.Select(x => x.FileName).Distinct().Single(),
                                             ModifiedDate = g.Select(x => x.ModifiedDate).Distinct().Single(),
                                             ModifiedUser = g.Select(x => x.ModifiedUser).Distinct().Single(),
                                             Version = g.Select(x => x.Version).Distinct().Single(),
                                             FileSizeDisplay = g.Select(x => x.FileSizeDisplay).Distinct().Single(),
                                         });

                            List<DashBoardDoc> pList = d.ToList<DashBoardDoc>();

                            #region return the modified user and total number from the selected dropped down list

                            strFiles = strFiles.TrimEnd(';');
                            // Counts ids, not found documents. An empty pList leaves s
                            // empty.
                            int iFilesCount = strFiles.Split(';').Length;

                            if (pList.Count > 0)
                                s = pList[0].ModifiedUser + " (" + iFilesCount.ToString() + ")";
                            #endregion
                        }

                        #endregion

                    }
                }
            }

            // Returns an empty string when nothing matched or no document was found.
            return string.Format(s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the one-way direction is supported.
            throw new NotSupportedException();
        }

    }
}
