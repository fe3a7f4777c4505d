/*
 * Turns a FilterGroupItem into the drop-down text "date (count)" for one group key, which the
 * converter parameter names. FileIDs is read as segments "key;id;id..." separated by ";|" after
 * its first character is dropped. Ids from segments whose key matches are gathered and looked up
 * in DocumentItemsData.DocumentItems. The latest modification date among the found documents is
 * then shown next to the number of ids gathered. Any case that yields no ids or no found document
 * returns an empty string, and ConvertBack throws, so only one-way bindings can use it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    /// <summary>
    /// display date modified and number of selected document for the drop down list item
    /// </summary>
    public class DocTypeConverterDisplayDate : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string parameter throws here. "~~apos;" marks in the parameter become
            // apostrophes before keys are compared.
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
                            // A non-empty segment without ';' ends the whole scan, not just this
                            // segment, so no later segment is read.
                            if (strArray[i].IndexOf(';') < 0)
                                break;

                            // Only the text before the first ';' is the key, and it is compared
                            // case-sensitively. With parameter "A", the segment "A;1;2" adds ids 1
                            // and 2, so strFiles becomes "1;2;". If several segments match, all of
                            // their ids are added.
                            if (strArray[i].Substring(0, strArray[i].IndexOf(';')) == urlParameter)
                            {
                                if (strArray[i].Substring(0, strArray[i].IndexOf(';')) != (string)parameter + "/")
                                {
                                    //get all the document id

                                    string[] strArray1 = strArray[i].Split(';');
                                    // j starts at 1 to skip the key; empty pieces from a trailing
                                    // ';' are dropped.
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
                        #region get the modified data and numbers of selected documents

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
                            // The descending sort has to come before grouping. GroupBy keeps the
                            // order in which keys first appear, so pList[0] is the most recently
                            // modified of the found documents. As in the popup, an ID whose items
                            // disagree on any field makes Single throw.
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

                            #region return the modified date and total number from the selected dropped down list

                            strFiles = strFiles.TrimEnd(';');
                            // The count is of collected ids, duplicates and ids absent from
                            // DocumentItems included, not pList.Count. If no id is found, pList is
                            // empty and s stays "".
                            int iFilesCount = strFiles.Split(';').Length;

                            if (pList.Count > 0)
                                s = pList[0].ModifiedDate.ToString("dd-MMM-yy") + " (" + iFilesCount.ToString() + ")";
                            #endregion
                        }

                        #endregion
                        #endregion
                    }
                }
            }

            // s is still empty if the item has no Value or FileIDs, if no segment matches, or if
            // no gathered id is found.
            return string.Format(s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the one-way direction is supported.
            throw new NotSupportedException();
        }

    }
}
