// Stand-in for Silverlight's System.Windows.Browser (the HTML bridge): answers from values the plug-in host sets.
using System;
using System.Collections.Generic;

namespace System.Windows.Browser
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event)]
    public sealed class ScriptableMemberAttribute : Attribute { }

    /// <summary>Multiple, because the code marks more than one part of a partial class with it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class ScriptableTypeAttribute : Attribute { }

    /// <summary>A script object: its properties hold what is set; a function object runs the host's delegate.</summary>
    public class ScriptObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
        internal Func<object[], object> Function;

        /// <summary>An undefined property answers null, as the bridge does.</summary>
        public virtual object GetProperty(string name)
        {
            object value;
            return Properties.TryGetValue(name, out value) ? value : null;
        }

        public virtual void SetProperty(string name, object value) { Properties[name] = value; }

        public virtual object Invoke(string name, params object[] args)
        {
            var function = GetProperty(name) as ScriptObject;
            if (function == null || function.Function == null)
                throw new InvalidOperationException(string.Format("Failed to invoke: {0}.", name));
            return function.Function(args);
        }

        public virtual object InvokeSelf(params object[] args)
        {
            if (Function == null)
                throw new InvalidOperationException("Failed to invoke: not a function.");
            return Function(args);
        }
    }

    public abstract class HtmlObject : ScriptObject { }

    public class HtmlEventArgs : EventArgs
    {
        public ScriptObject EventObject { get; internal set; }
    }

    public sealed class HtmlElement : HtmlObject
    {
        internal readonly Dictionary<string, string> Style = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal HtmlElement(string id) { Id = id; }

        public string Id { get; private set; }

        public void SetStyleAttribute(string name, string value) { Style[name] = value; }
    }

    public sealed class HtmlDocument : HtmlObject
    {
        internal readonly Dictionary<string, HtmlElement> Elements = new Dictionary<string, HtmlElement>();

        public Uri DocumentUri { get; internal set; }

        /// <summary>The page address's query parameters, decoded, in their order.</summary>
        public IDictionary<string, string> QueryString
        {
            get
            {
                var result = new Dictionary<string, string>();
                string query = DocumentUri == null ? string.Empty : DocumentUri.Query.TrimStart('?');
                foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int equals = pair.IndexOf('=');
                    string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
                    result[key] = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1).Replace('+', ' '));
                }
                return result;
            }
        }

        /// <summary>An element the host did not put on the page answers null.</summary>
        public HtmlElement GetElementById(string id)
        {
            HtmlElement element;
            return Elements.TryGetValue(id, out element) ? element : null;
        }
    }

    public sealed class HtmlWindow : HtmlObject
    {
        /// <summary>There is no script engine: the script is written to standard error, as a browser's console would show it.</summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine("page script: " + code);
            return null;
        }

        public void Navigate(Uri navigateToUri) { Navigate(navigateToUri, "_self"); }

        /// <summary>The window's features change nothing here.</summary>
        public void Navigate(Uri navigateToUri, string target, string targetFeatures) { Navigate(navigateToUri, target); }

        /// <summary>Runs the page function as a constructor (script's "new name(args)"); the object made holds nothing here.</summary>
        public ScriptObject CreateInstance(string typeName, params object[] args)
        {
            Invoke(typeName, args);
            return new ScriptObject();
        }

        /// <summary>No browser: the navigation is printed.</summary>
        public void Navigate(Uri navigateToUri, string target)
        {
            Console.Out.WriteLine(">>> navigate {0} ({1})", navigateToUri, target);
        }
    }

    public static class HttpUtility
    {
        /// <summary>Decodes %xx escapes and '+' as a space.</summary>
        public static string UrlDecode(string url)
        {
            return url == null ? null : Uri.UnescapeDataString(url.Replace('+', ' '));
        }
    }

    public static class HtmlPage
    {
        internal static HtmlDocument CurrentDocument = new HtmlDocument();
        internal static HtmlWindow CurrentWindow = new HtmlWindow();

        public static HtmlDocument Document { get { return CurrentDocument; } }
        public static HtmlWindow Window { get { return CurrentWindow; } }

        /// <summary>Makes the object reachable from the page's scripts as window property "name".</summary>
        public static void RegisterScriptableObject(string scriptKey, object instance)
        {
            Silverlight.Stub.PluginHost.ScriptableObjects[scriptKey] = instance;
        }
    }
}
