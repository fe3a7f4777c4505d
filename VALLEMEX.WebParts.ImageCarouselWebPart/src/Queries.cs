/*
 * Builds the SOAP 1.2 request bodies for the SharePoint Lists web service GetListItems call. Each
 * payload property rebuilds its envelope on every read from the current WebPartProperties values
 * and the shared SelectionCriteria, and its setter ignores the value given. SelectionCriteria must
 * therefore be set before SelectByTitleName or SelectByMultipleTitleNames is read, and it keeps
 * its value for later reads. The list name and parent field are XML-escaped here, but the criteria
 * text goes in as it stands. Callers encode it first, as LayoutRoot does with EncodeForCAML.
 */
using System;

namespace VALLEMEX.WebParts.ImageCarouselWebPart
{
    public static class Queries
    {
        /// <summary>
        /// One static value shared by every caller; the last assignment wins.
        /// </summary>
        static string _selectionCriteria = "";
        static string _selectAll = "";
        static string _selectByMultipleTitleNames = "";
        static string _selectByTitleName = "";

        public static string SelectionCriteria
        {
            get { return _selectionCriteria; }
            set { _selectionCriteria = value; }
        }
        public static string SelectAll
        {
            get 
            {
                // No Where clause, so the request covers every item of the list, ordered by Title.
                // ViewFields is empty and mandatory columns are not forced in.
                _selectAll = @"<?xml version=""1.0"" encoding=""utf-8""?>
                <soap12:Envelope
                 xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
                 xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
                 xmlns:soap12=""http://www.w3.org/2003/05/soap-envelope"">
                    <soap12:Body>
                        <GetListItems xmlns=""http://schemas.microsoft.com/sharepoint/soap/"">
                            <listName>" + EscapeXml(WebPartProperties.ListName) + @"</listName>
                            <query>
                                <Query xmlns="""">
                                    <OrderBy>
                                        <FieldRef Name=""Title"" />
                                    </OrderBy>
                                </Query>
                            </query>
                            <viewFields>
                                <ViewFields xmlns="""">
                                </ViewFields>
                            </viewFields>
                            <queryOptions>
                                <QueryOptions xmlns="""">
                                    <IncludeMandatoryColumns>False</IncludeMandatoryColumns>
                                </QueryOptions>
                            </queryOptions>
                        </GetListItems>
                    </soap12:Body>
                </soap12:Envelope>"; 
                                     
                return _selectAll; 
                
            }
            set {  }
        }
        public static string SelectByMultipleTitleNames
        {
            get
            {
                // The criteria fill the Where element directly, so they must already be one
                // complete CAML condition, such as the Or tree LayoutRoot builds; an empty string
                // leaves Where empty.
                _selectByMultipleTitleNames = @"<?xml version=""1.0"" encoding=""utf-8""?>
                <soap12:Envelope
                 xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
                 xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
                 xmlns:soap12=""http://www.w3.org/2003/05/soap-envelope"">
                    <soap12:Body>
                        <GetListItems xmlns=""http://schemas.microsoft.com/sharepoint/soap/"">
                            <listName>" + EscapeXml(WebPartProperties.ListName) + @"</listName>
                            <query>
                                <Query xmlns="""">
                                    <Where>
                                        " + _selectionCriteria + @"
                                    </Where>
                                </Query>
                            </query>
                            <viewFields>
                                <ViewFields xmlns=""""> 
                                </ViewFields>
                            </viewFields>
                            <queryOptions>
                                <QueryOptions xmlns="""">
                                    <IncludeMandatoryColumns>False</IncludeMandatoryColumns>
                                </QueryOptions>
                            </queryOptions>
                        </GetListItems>
                    </soap12:Body>
                </soap12:Envelope>";

                // The backing field only holds the text last returned and is rebuilt on the next
                // read.
                return _selectByMultipleTitleNames;

            }
            set { }
        }
        public static string SelectByTitleName
        {
            get
            {
                // The criteria become the Value of a single text Eq on ImageParentField, with
                // results ordered by Title. For example, parent field "ProjectId" and criteria
                // "A1" select items whose ProjectId is A1.
                _selectByTitleName = @"<?xml version=""1.0"" encoding=""utf-8""?>
                <soap12:Envelope
                 xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
                 xmlns:xsd=""http://www.w3.org/2001/XMLSchema""
                 xmlns:soap12=""http://www.w3.org/2003/05/soap-envelope"">
                    <soap12:Body>
                        <GetListItems xmlns=""http://schemas.microsoft.com/sharepoint/soap/"">
                            <listName>" + EscapeXml(WebPartProperties.ListName) + @"</listName>
                            <query>
                                <Query xmlns="""">
                                   <Where>
                                      <Eq>
                                         <FieldRef Name=""" + EscapeXml(WebPartProperties.ImageParentField) + @""" />
                                         <Value Type=""Text"">" + _selectionCriteria + @"</Value>
                                      </Eq>
                                   </Where>
                                    <OrderBy>
                                        <FieldRef Name=""Title"" />
                                    </OrderBy>
                                </Query>
                            </query>
                            <viewFields>
                                <ViewFields xmlns="""">
                                </ViewFields>
                            </viewFields>
                            <queryOptions>
                                <QueryOptions xmlns="""">
                                    <IncludeMandatoryColumns>False</IncludeMandatoryColumns>
                                </QueryOptions>
                            </queryOptions>
                        </GetListItems>
                    </soap12:Body>
                </soap12:Envelope>";

                return _selectByTitleName;

            }
            set { }
        }

        /// <summary>
        /// Escapes the five XML special characters, ampersand first so the entities added
        /// afterwards are not escaped again; for example, "R&amp;D &lt;1&gt;" gives "R&amp;amp;D
        /// &amp;lt;1&amp;gt;". Null or empty input comes back unchanged, and a null then
        /// concatenates as an empty string.
        /// </summary>
        static string EscapeXml(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

    }////Query Payloads
}////Web Part
