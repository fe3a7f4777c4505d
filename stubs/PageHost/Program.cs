// Stand-in for SharePoint's page host (a web part page with a zone): renders one server web part
// from the site data and writes the page's HTML to standard output.
//
//   mono PageHost.exe [--site <folder>] [--page <server-relative URL>] [--user-agent <text>]
//                     <part type> [Property=Value ...] [Edit:<editor control id>=<value> ...]
//
// The site folder (default: Site beside this program) holds the web.config the parts read; its
// bin folder gets this program's assemblies, as ASP.NET loads them from there. The page URL
// (default /default.aspx) picks the SPContext web in the site data. Properties are set as a
// .webpart file sets them (text converted to the property's type). Edit: values are posted to
// the part's editor parts (IWebEditable), as an editor zone does before it applies them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace VALLEMEX.Stubs.PageHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            string site = Path.Combine(here, "Site"), page = "/default.aspx", userAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1)";
            var rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--site") site = args[++i];
                else if (args[i] == "--page") page = args[++i];
                else if (args[i] == "--user-agent") userAgent = args[++i];
                else rest.Add(args[i]);
            }
            if (rest.Count == 0)
            {
                Console.Error.WriteLine("usage: PageHost.exe [--site <folder>] [--page <url>] [--user-agent <text>] <part type> [Property=Value ...] [Edit:<id>=<value> ...]");
                return 2;
            }
            site = Path.GetFullPath(site);
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string file in Directory.GetFiles(here).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe")))
                File.Copy(file, Path.Combine(site, "bin", Path.GetFileName(file)), true);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VALLEMEX_SITE_DATA")))
                Environment.SetEnvironmentVariable("VALLEMEX_SITE_DATA", Path.Combine(here, "SiteData", "demo-site.xml"));

            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            try
            {
                Console.Out.Write(host.Render(page, userAgent, rest[0], rest.Skip(1).ToArray()));
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }

    /// <summary>
    /// Runs in the ASP.NET application domain of the site folder.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public string Render(string page, string userAgent, string typeName, string[] settings)
        {
            var output = new StringWriter();
            var context = new HttpContext(new Request(page.TrimStart('/'), userAgent, output));
            HttpContext.Current = context;

            Type type = typeof(VALLEMEX.WebParts.SilverlightWebPart).Assembly.GetType(typeName)
                ?? typeof(VALLEMEX.WebParts.SilverlightWebPart).Assembly.GetType("VALLEMEX.WebParts." + typeName, true);
            var part = (WebPart)Activator.CreateInstance(type);
            part.ID = "g_part1";
            var edits = new Dictionary<string, string>();
            foreach (string setting in settings)
            {
                int eq = setting.IndexOf('=');
                string name = setting.Substring(0, eq), value = setting.Substring(eq + 1);
                if (name.StartsWith("Edit:"))
                {
                    edits[name.Substring(5)] = value;
                    continue;
                }
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                property.SetValue(part, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value), null);
            }

            try
            {
                new HostPage(part, edits).ProcessRequest(context);
                context.Response.Flush();
            }
            catch (Exception ex)
            {
                // The page's exceptions do not all cross application domains: pass on the first
                // cause's text.
                throw new Exception(ex.GetBaseException().ToString());
            }
            return output.ToString();
        }
    }

    /// <summary>
    /// The request: a GET of the page with a User-Agent header.
    /// </summary>
    internal class Request : SimpleWorkerRequest
    {
        private readonly string _userAgent;

        public Request(string page, string userAgent, TextWriter output)
            : base(page, string.Empty, output)
        {
            _userAgent = userAgent;
        }

        public override string GetKnownRequestHeader(int index)
        {
            return index == HeaderUserAgent ? _userAgent : base.GetKnownRequestHeader(index);
        }
    }

    /// <summary>
    /// The web part page: a form holding one zone with the part. With Edit: values, an editor
    /// zone's work runs on Load: the part's editor parts sync from the part, take the posted
    /// values and apply them; a fresh editor part then syncs again and is rendered before the
    /// part.
    /// </summary>
    internal class HostPage : Page
    {
        private readonly WebPart _part;
        private readonly Dictionary<string, string> _edits;
        private readonly Zone _zone;

        public HostPage(WebPart part, Dictionary<string, string> edits)
        {
            _part = part;
            _edits = edits;
            _zone = new Zone(part);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            var form = new HtmlForm { ID = "aspnetForm" };
            Controls.Add(form);
            form.Controls.Add(_zone);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_edits.Count == 0)
                return;
            foreach (EditorPart editor in Editors())
            {
                editor.SyncChanges();
                foreach (var edit in _edits)
                {
                    Control input = editor.FindControl(edit.Key);
                    if (input is HtmlInputCheckBox)
                        ((HtmlInputCheckBox)input).Checked = bool.Parse(edit.Value);
                    else if (input is HtmlInputText)
                        ((HtmlInputText)input).Value = edit.Value;
                }
                editor.ApplyChanges();
            }
            foreach (EditorPart editor in Editors())
            {
                editor.SyncChanges();
                _zone.Editors.Add(editor);
            }
        }

        private IEnumerable<EditorPart> Editors()
        {
            foreach (EditorPart editor in ((IWebEditable)_part).CreateEditorParts())
            {
                // The editor zone's part: ASP.NET sets it through SetWebPartToEdit, Mono keeps it in
                // webPartToEdit; neither is public.
                MethodInfo set = typeof(EditorPart).GetMethod("SetWebPartToEdit", BindingFlags.NonPublic | BindingFlags.Instance);
                if (set != null)
                    set.Invoke(editor, new object[] { _part });
                else
                    typeof(EditorPart).GetField("webPartToEdit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(editor, _part);
                yield return editor;
            }
        }
    }

    /// <summary>
    /// Renders its editor parts, then the part's contents as a web part zone does. Mono's WebPart
    /// lacks Direction, which WebPart.Render needs, so the contents are rendered directly.
    /// </summary>
    internal class Zone : Control
    {
        private readonly WebPart _part;
        public readonly List<EditorPart> Editors = new List<EditorPart>();

        public Zone(WebPart part)
        {
            _part = part;
            Controls.Add(part);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            foreach (EditorPart editor in Editors)
                editor.RenderControl(writer);
            writer.Write("<div id=\"WebPart" + _part.ClientID + "\">");
            typeof(WebControl).GetMethod("RenderContents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_part, new object[] { writer });
            writer.Write("</div>");
        }
    }
}
