// Stand-in for the Silverlight build's XAML step (the X.g.cs files): a partial class per x:Class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;

/// <summary>
/// For each .xaml with x:Class: a partial class deriving from the root element's type, with an
/// internal field per x:Name typed from the element's XML namespace and name, and
/// InitializeComponent() calling Application.LoadComponent with the pack URI and then FindName for
/// each field. A class whose code already declares InitializeComponent gets nothing.
/// </summary>
public class SilverlightXamlStep : Task
{
    const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";

    [Required] public ITaskItem[] XamlFiles { get; set; }
    public ITaskItem[] CodeFiles { get; set; }
    /// <summary>XML namespace URIs (Include) with the CLR namespaces they map to (Namespaces, ';'-separated).</summary>
    public ITaskItem[] XmlNamespaces { get; set; }
    [Required] public string AssemblyName { get; set; }
    [Required] public string OutputDirectory { get; set; }
    [Output] public ITaskItem[] Generated { get; set; }

    public override bool Execute()
    {
        var generated = new List<ITaskItem>();
        var code = (CodeFiles ?? new ITaskItem[0]).Select(f => f.GetMetadata("FullPath")).Where(File.Exists).Select(File.ReadAllText).ToList();
        foreach (var xaml in XamlFiles)
        {
            var root = XDocument.Load(xaml.GetMetadata("FullPath")).Root;
            var classAttribute = root.Attribute(XName.Get("Class", XamlNs));
            if (classAttribute == null)
                continue;
            var fullName = classAttribute.Value;
            var dot = fullName.LastIndexOf('.');
            var className = fullName.Substring(dot + 1);
            // From the class's declaration up to the next class declaration in the file.
            var declares = new Regex(@"\bclass\s+" + Regex.Escape(className) + @"\b(?:(?!\bclass\s+\w)[\s\S])*\bvoid\s+InitializeComponent\s*\(");
            if (code.Any(c => declares.IsMatch(c)))
                continue;

            var logicalName = xaml.GetMetadata("LogicalName");
            var text = Generate(root, dot < 0 ? null : fullName.Substring(0, dot), className, "/" + AssemblyName + ";component/" + logicalName);
            var output = Path.Combine(OutputDirectory, logicalName.Replace('/', '_') + ".g.cs");
            Directory.CreateDirectory(OutputDirectory);
            // Written only when changed, so an unchanged page does not force a recompile.
            if (!File.Exists(output) || File.ReadAllText(output) != text)
                File.WriteAllText(output, text);
            generated.Add(new TaskItem(output));
        }
        Generated = generated.ToArray();
        return !Log.HasLoggedErrors;
    }

    string Generate(XElement root, string ns, string className, string packUri)
    {
        var usings = new SortedSet<string>();
        var fields = new List<KeyValuePair<string, string>>();
        var baseType = TypeName(root.Name, usings);
        foreach (var element in root.Descendants())
        {
            var name = element.Attribute(XName.Get("Name", XamlNs)) ?? element.Attribute("Name");
            if (name == null || element.Name.LocalName.Contains("."))
                continue;
            var type = TypeName(element.Name, usings);
            if (type != null && !fields.Any(f => f.Key == name.Value))
                fields.Add(new KeyValuePair<string, string>(name.Value, type));
        }

        var isApplication = root.Name.LocalName == "Application";
        var s = new StringBuilder();
        s.AppendLine("#pragma warning disable 1591").AppendLine();
        if (ns != null)
            s.AppendLine("namespace " + ns + " {");
        foreach (var u in usings)
            s.AppendLine("    using " + u + ";");
        s.AppendLine();
        s.AppendLine("    public partial class " + className + (baseType == null ? "" : " : " + baseType) + " {");
        if (!isApplication)
            foreach (var field in fields)
                s.AppendLine("        internal " + field.Value + " " + field.Key + ";");
        s.AppendLine("        private bool _contentLoaded;");
        s.AppendLine("        [System.Diagnostics.DebuggerNonUserCodeAttribute()]");
        s.AppendLine("        public void InitializeComponent() {");
        s.AppendLine("            if (_contentLoaded) {");
        s.AppendLine("                return;");
        s.AppendLine("            }");
        s.AppendLine("            _contentLoaded = true;");
        s.AppendLine("            System.Windows.Application.LoadComponent(this, new System.Uri(\"" + packUri + "\", System.UriKind.Relative));");
        if (!isApplication)
            foreach (var field in fields)
                s.AppendLine("            this." + field.Key + " = ((" + field.Value + ")(this.FindName(\"" + field.Key + "\")));");
        s.AppendLine("        }");
        s.AppendLine("    }");
        if (ns != null)
            s.AppendLine("}");
        s.AppendLine().AppendLine("#pragma warning restore 1591");
        return s.ToString();
    }

    /// <summary>
    /// "clr-namespace:A.B;assembly=C" gives global::A.B.Name; a mapped URI adds its CLR namespaces
    /// as usings and gives the bare name, which the compiler resolves. Unknown URIs give null.
    /// </summary>
    string TypeName(XName name, ISet<string> usings)
    {
        var uri = name.NamespaceName;
        if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal))
            return "global::" + uri.Substring("clr-namespace:".Length).Split(';')[0] + "." + name.LocalName;
        var mapping = (XmlNamespaces ?? new ITaskItem[0]).FirstOrDefault(m => m.ItemSpec == uri);
        if (mapping == null)
        {
            Log.LogWarning("XAML namespace {0} is not mapped; no field for {1}.", uri, name.LocalName);
            return null;
        }
        foreach (var clr in mapping.GetMetadata("Namespaces").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            usings.Add(clr.Trim());
        return name.LocalName;
    }
}
