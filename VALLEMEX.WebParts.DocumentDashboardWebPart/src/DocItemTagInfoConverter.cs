using System;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public class DocItemTagInfoConverter : IValueConverter
    {
        public object Convert(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // "~~apos;" in the parameter stands for an apostrophe. FileIDs loses its first
            // character and splits on ";|". The entry whose key (text before the first ';') is the
            // tag gives its text after that ';' plus ";". So "|Docs;1;2;|Docs/Sub;3" with tag
            // "Docs" gives "1;2;" (and tag "Doc" nothing). With no match the result is empty.
            string TagText = ((string)parameter).Replace("~~apos;", "'");
            FilterGroupItem m = (FilterGroupItem)value;
            string fileIDs = m.FileIDs;
            string result = "";
            string temp = "";
            if (fileIDs.Length > 0)
                temp = fileIDs.Remove(0, 1);
            string[] test = temp.Split(new string[] { ";|" }, System.StringSplitOptions.None);
            for (int i = 0; i < test.Length; i++)
            {
                if (test[i].StartsWith(TagText + ";"))
                {
                    result = test[i].Substring((test[i].IndexOf(';') + 1), test[i].Length - test[i].IndexOf(';') - 1) + ";";
                    break;
                }
            }
            return string.Format(result);
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
