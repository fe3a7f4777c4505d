// Stand-in for SharePoint's /_vti_bin/Lists.asmx: a SOAP 1.1 (and 1.2) server on 127.0.0.1 over the site data
// of the SharePoint stand-in, for GetListAndView, GetListItems, GetAttachmentCollection and
// UpdateListItems. Usage: ListsAsmx.exe [port] (default 8080); set VALLEMEX_SITE_URL to the same
// http://127.0.0.1:port so that the webs' URLs point here.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Microsoft.SharePoint;

namespace ListsAsmx
{
    public class ListsService : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Soap12 = "http://www.w3.org/2003/05/soap-envelope";
        private static readonly XNamespace Sp = "http://schemas.microsoft.com/sharepoint/soap/";
        private static readonly XNamespace Rs = "urn:schemas-microsoft-com:rowset";
        private static readonly XNamespace Z = "#RowsetSchema";
        private static readonly object Sync = new object();
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>
        /// Starts serving every web of the site data under http://127.0.0.1:port/.
        /// </summary>
        public ListsService(int port)
        {
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (new ListsService(port))
            {
                Console.WriteLine("Lists.asmx stand-in listening on http://127.0.0.1:{0}/", port);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            int status = 200;
            XElement body;
            // SOAP 1.1, or 1.2 (posted by hand as application/soap+xml): answered in the same version.
            XNamespace soap = (context.Request.ContentType ?? string.Empty).StartsWith("application/soap+xml") ? Soap12 : Soap;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (!path.EndsWith("/_vti_bin/Lists.asmx", StringComparison.OrdinalIgnoreCase))
                    throw new FileNotFoundException("No service at " + path);
                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(soap + "Body").Elements().First();
                using (var site = new SPSite(path.Substring(0, path.Length - "/_vti_bin/Lists.asmx".Length)))
                using (SPWeb web = site.OpenWeb())
                {
                    lock (Sync)
                        body = Invoke(web, request);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = new XElement(soap + "Fault",
                    new XElement("faultcode", "soap:Server"),
                    new XElement("faultstring", ex.Message));
            }
            byte[] bytes = Encoding.UTF8.GetBytes(new XDocument(new XElement(soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", body))).ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = soap == Soap12 ? "application/soap+xml; charset=utf-8" : "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Arg(XElement request, string name)
        {
            XElement arg = request.Element(Sp + name);
            return arg == null ? string.Empty : arg.Value;
        }

        private static XElement Invoke(SPWeb web, XElement request)
        {
            string operation = request.Name.LocalName;
            SPList list = web.Lists[Arg(request, "listName")];
            XElement result;
            switch (operation)
            {
                case "GetListAndView":
                    result = new XElement(Sp + "ListAndView", ListSchema(list), ViewSchema(FindView(list, Arg(request, "viewName"))));
                    break;
                case "GetListItems":
                    result = GetListItems(list, request);
                    break;
                case "GetAttachmentCollection":
                    XElement item = list.Element.Elements("Item").First(i => (string)i.Attribute("ID") == Arg(request, "listItemID"));
                    result = new XElement(Sp + "Attachments", item.Elements("Attachment").Select(a => new XElement(Sp + "Attachment",
                        string.Format("{0}/Attachments/{1}/{2}", SiteUrl(list), item.Attribute("ID").Value, a.Attribute("Name").Value))));
                    break;
                case "UpdateListItems":
                    result = UpdateListItems(list, request.Element(Sp + "updates").Elements().First());
                    break;
                default:
                    throw new NotSupportedException("Lists.asmx operation " + operation);
            }
            return new XElement(Sp + (operation + "Response"), new XElement(Sp + (operation + "Result"), result));
        }

        /// <summary>
        /// A view by its GUID; the first view when none is named.
        /// </summary>
        private static XElement FindView(SPList list, string id)
        {
            // An empty viewName takes the first View in the site data, where SharePoint takes the
            // list's default view.
            return string.IsNullOrEmpty(id) ? list.Element.Elements("View").First()
                                            : list.Element.Elements("View").Single(v => new Guid((string)v.Attribute("Id")) == new Guid(id));
        }

        private static string SiteUrl(SPList list)
        {
            return list.Web.Url.TrimEnd('/') + "/" + (string)list.Element.Attribute("Url");
        }

        private static XElement ListSchema(SPList list)
        {
            // Only Title and the fields are given, where SharePoint's List element also carries
            // the list's ID, Name and many other attributes.
            return new XElement(Sp + "List",
                new XAttribute("Title", (string)list.Element.Attribute("Title")),
                new XElement(Sp + "Fields", list.Element.Elements("Field").Select(f => new XElement(Sp + "Field",
                    f.Attributes(),
                    f.Elements("Choice").Any() ? new XElement(Sp + "CHOICES", f.Elements("Choice").Select(c => new XElement(Sp + "CHOICE", c.Value))) : null))));
        }

        private static XElement ViewSchema(XElement view)
        {
            return new XElement(Sp + "View",
                new XAttribute("Name", new Guid((string)view.Attribute("Id")).ToString("B").ToUpperInvariant()),
                new XElement(Sp + "ViewFields", view.Elements("FieldRef").Select(f => new XElement(Sp + "FieldRef", new XAttribute("Name", (string)f.Attribute("Name"))))));
        }

        private static XElement GetListItems(SPList list, XElement request)
        {
            XElement view = FindView(list, Arg(request, "viewName"));
            XElement query = request.Element(Sp + "query") == null ? null : request.Element(Sp + "query").Elements().FirstOrDefault();
            if (query == null || !query.Elements().Any())
                query = view.Element("Query") ?? new XElement("Query");
            XElement viewFields = request.Element(Sp + "viewFields") == null ? null : request.Element(Sp + "viewFields").Elements().FirstOrDefault();
            var fields = (viewFields != null && viewFields.Elements().Any() ? viewFields : view).Elements()
                .Where(f => f.Name.LocalName == "FieldRef").Select(f => (string)f.Attribute("Name")).ToList();
            string limit = Arg(request, "rowLimit");
            // An empty rowLimit returns every matching item, where SharePoint applies the view's
            // row limit. The queryOptions argument is never read here, and no
            // ListItemCollectionPositionNext is given for paging.
            int rowLimit = limit.Length == 0 ? int.MaxValue : int.Parse(limit);
            var rows = Caml.Apply(list, string.Concat(query.Elements().Select(e => e.ToString())))
                .Take(rowLimit).Select(i => Row(list, i, fields)).ToList();
            return new XElement("listitems",
                new XAttribute(XNamespace.Xmlns + "rs", Rs), new XAttribute(XNamespace.Xmlns + "z", Z),
                new XElement(Rs + "data", new XAttribute("ItemCount", rows.Count), rows));
        }

        /// <summary>
        /// A z:row with ows_ attributes for the asked fields, the ID and the FileRef (a document's
        /// within its Folder); empty values are left out, as SharePoint does.
        /// </summary>
        private static XElement Row(SPList list, XElement item, System.Collections.Generic.IEnumerable<string> fields)
        {
            string id = (string)item.Attribute("ID");
            string folder = (string)item.Attribute("Folder");
            string file = list.BaseType == SPBaseType.DocumentLibrary ? (folder == null ? "" : folder + "/") + (string)item.Attribute("FileLeafRef") : id + "_.000";
            // SharePoint also puts system columns such as ows_UniqueId and ows_owshiddenversion on
            // each row. Here a row has only the ID, the FileRef and the asked fields.
            var row = new XElement(Z + "row", new XAttribute("ows_ID", id),
                new XAttribute("ows_FileRef", id + ";#" + (list.ServerRelativeUrl + "/" + file).TrimStart('/')));
            foreach (string name in fields.Distinct())
            {
                string value = (string)item.Attribute(name);
                if (!string.IsNullOrEmpty(value) && row.Attribute("ows_" + name) == null)
                    row.Add(new XAttribute("ows_" + name, value));
            }
            return row;
        }

        /// <summary>
        /// Runs a Batch of Update, New and Delete methods on the running data; each Result of an
        /// Update or New carries the row as it now stands (a new item takes the next ID).
        /// </summary>
        private static XElement UpdateListItems(SPList list, XElement batch)
        {
            var results = new XElement(Sp + "Results");
            foreach (XElement method in batch.Elements("Method"))
            {
                string cmd = (string)method.Attribute("Cmd");
                var values = method.Elements("Field").ToDictionary(f => (string)f.Attribute("Name"), f => f.Value);
                if (cmd == "New")
                {
                    values["ID"] = (list.Element.Elements("Item").Select(i => (int)i.Attribute("ID")).DefaultIfEmpty().Max() + 1).ToString(CultureInfo.InvariantCulture);
                    list.Element.Add(new XElement("Item", new XAttribute("ID", values["ID"])));
                }
                // An ID that matches no item throws here, so the whole request becomes a SOAP
                // fault. SharePoint instead reports an error code in that method's Result and goes
                // on with the batch.
                XElement item = list.Element.Elements("Item").First(i => (string)i.Attribute("ID") == values["ID"]);
                if (cmd == "Delete")
                    item.Remove();
                else
                    foreach (var value in values.Where(v => v.Key != "ID"))
                        item.SetAttributeValue(value.Key, string.IsNullOrEmpty(value.Value) ? null : value.Value);

                results.Add(new XElement(Sp + "Result", new XAttribute("ID", method.Attribute("ID").Value + "," + cmd),
                    new XElement(Sp + "ErrorCode", "0x00000000"),
                    cmd == "Delete" ? null : Row(list, item, list.Element.Elements("Field").Select(f => (string)f.Attribute("Name")))));
            }
            return results;
        }
    }
}
