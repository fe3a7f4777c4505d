// Stand-in for Silverlight's XAML parser behind Application.LoadComponent: builds plain elements from embedded XAML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Elements by XML namespace and name (XmlnsDefinition or clr-namespace), x:Name registered for
    /// FindName, attribute values of plain types set (strings, numbers, booleans, enums, Thickness,
    /// CornerRadius, GridLength, colours, solid brushes, font weights and styles, URIs), attached
    /// properties through their static setters, events wired to the component's methods,
    /// content/children/items added, x:Key'ed (or named) resources put in Resources. What it cannot
    /// set (bindings and other markup extensions, templates, styles' setters, unknown types) it skips.
    /// </summary>
    static class XamlLoader
    {
        const string XamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly Dictionary<XName, Type> _types = new Dictionary<XName, Type>();

        public static void Load(object component, Uri resourceLocator)
        {
            var location = resourceLocator.OriginalString;
            if (component is FrameworkElement)
                Silverlight.Stub.PluginHost.Components.Add((FrameworkElement)component);
            var at = location.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (at < 0)
                throw new ArgumentException("Expected /Assembly;component/path: " + location, "resourceLocator");
            var assemblyName = location.Substring(0, at).TrimStart('/');
            var path = location.Substring(at + ";component/".Length);

            var assembly = LoadedAssemblies(component.GetType().Assembly).FirstOrDefault(a => string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase))
                           ?? component.GetType().Assembly;
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n.Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
            if (resource == null)
                throw new ArgumentException("No embedded XAML " + path + " in " + assembly.GetName().Name, "resourceLocator");

            XDocument document;
            using (var stream = assembly.GetManifestResourceStream(resource))
                document = XDocument.Load(stream);

            var scope = new Dictionary<string, object>();
            var element = component as FrameworkElement;
            if (element != null)
                element.NameScope = scope;
            Fill(component, document.Root, component, scope);
            if (component is Controls.UserControl)
                Silverlight.Stub.PluginHost.BuiltContents[(FrameworkElement)component] = ((Controls.UserControl)component).Content;
        }

        static IEnumerable<Assembly> LoadedAssemblies(Assembly start)
        {
            foreach (var reference in start.GetReferencedAssemblies())
            {
                try { Assembly.Load(reference); }
                catch (Exception) { }
            }
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        static void Fill(object target, XElement element, object component, Dictionary<string, object> scope)
        {
            foreach (var attribute in element.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                    continue;
                var name = attribute.Name;
                if (name.NamespaceName == XamlNs || (name.NamespaceName.Length == 0 && name.LocalName == "Name"))
                {
                    if (name.LocalName == "Name")
                        Register(attribute.Value, target, scope);
                    continue;
                }
                // An attribute in an XML namespace other than the element's is dropped here, even
                // when it names an attached property under another prefix; Silverlight sets such
                // attached properties and only passes over namespaces marked ignorable.
                if (name.NamespaceName.Length > 0 && name.NamespaceName != element.Name.NamespaceName)
                    continue; // designer (d:, mc:) and other namespaces' attributes
                SetMember(target, element.Name.NamespaceName, name.LocalName, attribute.Value, component);
            }

            foreach (var node in element.Nodes())
            {
                var text = node as XText;
                if (text != null && !string.IsNullOrWhiteSpace(text.Value))
                {
                    AddContent(target, text.Value.Trim(), null);
                    continue;
                }
                var child = node as XElement;
                if (child == null)
                    continue;
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                    SetPropertyElement(target, child, dot, component, scope);
                else
                {
                    var value = Create(child, component, scope);
                    if (value != null)
                        AddContent(target, value, Key(child));
                }
            }
        }

        static string Key(XElement element)
        {
            var key = element.Attribute(XName.Get("Key", XamlNs)) ?? element.Attribute(XName.Get("Name", XamlNs)) ?? element.Attribute("Name");
            return key == null ? null : key.Value;
        }

        static void Register(string name, object target, Dictionary<string, object> scope)
        {
            // A second element with the same name silently replaces the first in the scope here,
            // while Silverlight's parser rejects a duplicate name within one namescope.
            scope[name] = target;
            var property = target.GetType().GetProperty("Name", BindingFlags.Public | BindingFlags.Instance);
            if (property != null && (property.GetSetMethod() != null) && property.PropertyType == typeof(string))
                property.SetValue(target, name, null);
        }

        internal static object Create(XElement element, object component, Dictionary<string, object> scope)
        {
            var type = ResolveType(element.Name, component);
            // An element whose type cannot be resolved yields null and is left out here, where
            // Silverlight's parser fails the load with a XamlParseException.
            if (type == null)
                return null;
            if (type == typeof(DataTemplate))
                return new DataTemplate { Content = element.Elements().FirstOrDefault(), Component = component };
            object value;
            if (type == typeof(string) || type.IsPrimitive || type.GetConstructor(Type.EmptyTypes) == null)
                return TryConvert(element.Value.Trim(), type, out value) ? value : null;
            try { value = Activator.CreateInstance(type); }
            catch (Exception) { return null; }
            var frameworkElement = value as FrameworkElement;
            if (frameworkElement != null)
                frameworkElement.NameScope = scope;
            var outer = _filling;
            _filling = frameworkElement ?? outer;
            try { Fill(value, element, component, scope); }
            finally { _filling = outer; }
            return value;
        }

        // The element being filled: a binding on an object it holds (a brush, a gradient stop) is kept by it.
        [ThreadStatic] static FrameworkElement _filling;

        /// <summary>XamlReader.Load: the object the XAML text describes, its types found among the loaded assemblies.</summary>
        internal static object Load(string xaml)
        {
            return Create(XElement.Parse(xaml), new object(), new Dictionary<string, object>());
        }

        static Type ResolveType(XName name, object component)
        {
            Type type;
            lock (_types)
                if (_types.TryGetValue(name, out type))
                    return type;

            var ns = name.NamespaceName;
            var assemblies = LoadedAssemblies(component.GetType().Assembly).ToList();
            if (ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                var parts = ns.Substring("clr-namespace:".Length).Split(';');
                var assemblyName = parts.Skip(1).Where(p => p.StartsWith("assembly=", StringComparison.Ordinal)).Select(p => p.Substring("assembly=".Length)).FirstOrDefault();
                type = assemblies.Where(a => assemblyName == null || a.GetName().Name == assemblyName || a == component.GetType().Assembly)
                                 .Select(a => a.GetType(parts[0] + "." + name.LocalName, false)).FirstOrDefault(t => t != null);
            }
            else
            {
                foreach (var assembly in assemblies)
                {
                    object[] definitions;
                    try { definitions = assembly.GetCustomAttributes(typeof(XmlnsDefinitionAttribute), false); }
                    catch (Exception) { continue; }
                    type = definitions.Cast<XmlnsDefinitionAttribute>().Where(d => d.XmlNamespace == ns)
                                      .Select(d => assembly.GetType(d.ClrNamespace + "." + name.LocalName, false)).FirstOrDefault(t => t != null);
                    if (type != null)
                        break;
                }
            }
            lock (_types)
                _types[name] = type;
            return type;
        }

        /// <summary>Owner.Property as an element: the target's own property, else an attached one.</summary>
        static void SetPropertyElement(object target, XElement element, int dot, object component, Dictionary<string, object> scope)
        {
            var propertyName = element.Name.LocalName.Substring(dot + 1);
            var property = target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            var values = element.Elements().Select(e => new { Value = Create(e, component, scope), Key = Key(e) }).Where(v => v.Value != null).ToList();

            if (property != null && property.DeclaringType.IsAssignableFrom(target.GetType()))
            {
                var current = property.GetValue(target, null);
                if (current is IDictionary)
                {
                    foreach (var value in values.Where(v => v.Key != null))
                        ((IDictionary)current)[value.Key] = value.Value;
                    foreach (var dictionary in values.Select(v => v.Value).OfType<IDictionary>())
                        foreach (var key in dictionary.Keys)
                            ((IDictionary)current)[key] = dictionary[key];
                    return;
                }
                if (current is IList && !(property.GetSetMethod() != null))
                {
                    foreach (var value in values)
                        AddTo((IList)current, value.Value);
                    return;
                }
                if ((property.GetSetMethod() != null))
                {
                    object converted;
                    if (values.Count > 0 && property.PropertyType.IsInstanceOfType(values[0].Value))
                        Try(() => property.SetValue(target, values[0].Value, null));
                    else if (values.Count == 0 && TryConvert(element.Value.Trim(), property.PropertyType, out converted))
                        Try(() => property.SetValue(target, converted, null));
                }
                return;
            }

            var owner = ResolveType(XName.Get(element.Name.LocalName.Substring(0, dot), element.Name.NamespaceName), component);
            // An attached collection (Interaction.Behaviors) has only a getter: its items are added.
            var getter = owner == null || owner.GetMethod("Set" + propertyName, BindingFlags.Public | BindingFlags.Static) != null ? null : owner.GetMethod("Get" + propertyName, BindingFlags.Public | BindingFlags.Static);
            if (getter != null && typeof(IList).IsAssignableFrom(getter.ReturnType) && getter.GetParameters()[0].ParameterType.IsInstanceOfType(target))
            {
                foreach (var value in values)
                    AddTo((IList)getter.Invoke(null, new[] { target }), value.Value);
                return;
            }
            if (owner != null && values.Count > 0)
                SetAttached(owner, propertyName, target, values[0].Value, null);
        }

        static void SetMember(object target, string ns, string name, string text, object component)
        {
            if (text.StartsWith("{Binding", StringComparison.Ordinal))
            {
                var bound = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                var element = target as FrameworkElement ?? _filling;
                if (bound != null && bound.GetSetMethod() != null && element != null)
                    (element.Bindings ?? (element.Bindings = new List<BindingExpression>())).Add(new BindingExpression(element, target, bound, ParseBinding(text, component as FrameworkElement)));
                return;
            }
            // A StaticResource or other non-Binding extension leaves the property at its default
            // in this stub; Silverlight evaluates it, for StaticResource by looking the key up in
            // the enclosing resources.
            if (text.StartsWith("{", StringComparison.Ordinal))
            {
                if (!text.StartsWith("{}", StringComparison.Ordinal))
                    return; // another markup extension (static resource, ...)
                text = text.Substring(2);
            }

            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = ResolveType(XName.Get(name.Substring(0, dot), ns), component);
                if (owner != null)
                    SetAttached(owner, name.Substring(dot + 1), target, null, text);
                return;
            }

            var property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            object value;
            if (property != null)
            {
                // Text that cannot be converted, or a setter that throws, leaves the property
                // unchanged without any error here; Silverlight reports either case as a
                // XamlParseException.
                if ((property.GetSetMethod() != null) && TryConvert(text, property.PropertyType, out value))
                    Try(() => property.SetValue(target, value, null));
                return;
            }

            var eventInfo = target.GetType().GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
            var method = eventInfo == null ? null : component.GetType().GetMethod(text, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            // An event whose handler name matches no method on the component is passed over here,
            // while Silverlight fails the load.
            if (method != null)
            {
                var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, component, method, false);
                if (handler != null)
                    eventInfo.AddEventHandler(target, handler);
            }
        }

        /// <summary>{Binding Path, Path=.., Mode=.., Converter={StaticResource key}, ConverterParameter=.., StringFormat=..}; a value may be in '...'.</summary>
        static Data.Binding ParseBinding(string text, FrameworkElement component)
        {
            var binding = new Data.Binding { ResourceOwner = component };
            var body = text.Substring("{Binding".Length, text.Length - "{Binding".Length - 1);
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < body.Length; i++)
            {
                if (body[i] == '\'') quoted = !quoted;
                else if (quoted) continue;
                else if (body[i] == '{') depth++;
                else if (body[i] == '}') depth--;
                else if (body[i] == ',' && depth == 0)
                {
                    parts.Add(body.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(body.Substring(start));
            foreach (var part in parts.Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                int equals = part.IndexOf('=');
                string key = equals < 0 ? "Path" : part.Substring(0, equals).Trim();
                string value = equals < 0 ? part : part.Substring(equals + 1).Trim();
                if (value.Length > 1 && value[0] == '\'' && value[value.Length - 1] == '\'')
                    value = value.Substring(1, value.Length - 2);
                // Only these binding keys are read, so others such as Source, RelativeSource or
                // FallbackValue, and a Converter not given through StaticResource, are ignored
                // here, though Silverlight's parser applies them.
                if (key == "Path")
                    binding.Path = new PropertyPath(value);
                else if (key == "Mode")
                    binding.Mode = (Data.BindingMode)Enum.Parse(typeof(Data.BindingMode), value);
                else if (key == "ElementName")
                    binding.ElementName = value;
                else if (key == "StringFormat")
                    binding.StringFormat = value;
                else if (key == "ConverterParameter")
                    binding.ConverterParameter = value;
                else if (key == "Converter" && value.StartsWith("{StaticResource", StringComparison.Ordinal))
                    binding.ConverterKey = value.Substring("{StaticResource".Length).TrimEnd('}').Trim();
            }
            return binding;
        }

        static void SetAttached(Type owner, string name, object target, object value, string text)
        {
            var setter = owner.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
            if (setter == null || setter.GetParameters().Length != 2 || !setter.GetParameters()[0].ParameterType.IsInstanceOfType(target))
                return;
            var type = setter.GetParameters()[1].ParameterType;
            if (value == null && !TryConvert(text, type, out value))
                return;
            if (type.IsInstanceOfType(value))
                Try(() => setter.Invoke(null, new[] { target, value }));
        }

        /// <summary>Adds element content to the target's content property (a collection or a single value), or a keyed value to a dictionary.</summary>
        static void AddContent(object target, object value, string key)
        {
            if (target is IDictionary)
            {
                if (key != null)
                    ((IDictionary)target)[key] = value;
                return;
            }
            var attribute = (ContentPropertyAttribute)target.GetType().GetCustomAttributes(typeof(ContentPropertyAttribute), true).FirstOrDefault();
            var property = attribute == null ? null : target.GetType().GetProperty(attribute.Name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null)
                return;
            var current = property.GetValue(target, null);
            if (current is IList && !(property.GetSetMethod() != null))
            {
                AddTo((IList)current, value);
                return;
            }
            object converted = value;
            if ((property.GetSetMethod() != null) && (property.PropertyType.IsInstanceOfType(value) || (value is string && TryConvert((string)value, property.PropertyType, out converted))))
                Try(() => property.SetValue(target, converted, null));
        }

        static void AddTo(IList list, object value)
        {
            // Text in a collection of inlines goes through its Add(string), which makes a Run.
            var addText = value is string ? list.GetType().GetMethod("Add", new[] { typeof(string) }) : null;
            if (addText != null)
                Try(() => addText.Invoke(list, new[] { value }));
            else
                Try(() => list.Add(value));
        }

        static void Try(Action action)
        {
            try { action(); }
            catch (Exception) { }
        }

        internal static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            try
            {
                value = Convert(text.Trim(), Nullable.GetUnderlyingType(type) ?? type);
            }
            catch (Exception)
            {
                return false;
            }
            return value != null;
        }

        static object Convert(string text, Type type)
        {
            var invariant = CultureInfo.InvariantCulture;
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(double))
                return text == "Auto" ? double.NaN : double.Parse(text, invariant);
            if (type == typeof(bool))
                return bool.Parse(text);
            if (type.IsPrimitive || type == typeof(decimal))
                return System.Convert.ChangeType(text, type, invariant);
            if (type == typeof(Thickness) || type == typeof(CornerRadius))
            {
                var n = text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => double.Parse(p, invariant)).ToArray();
                if (n.Length == 2)
                    n = new[] { n[0], n[1], n[0], n[1] };
                if (n.Length == 1)
                    n = new[] { n[0], n[0], n[0], n[0] };
                return type == typeof(Thickness) ? (object)new Thickness(n[0], n[1], n[2], n[3]) : new CornerRadius(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(GridLength))
            {
                if (text == "Auto")
                    return GridLength.Auto;
                if (text.EndsWith("*", StringComparison.Ordinal))
                    return new GridLength(text.Length == 1 ? 1.0 : double.Parse(text.TrimEnd('*'), invariant), GridUnitType.Star);
                return new GridLength(double.Parse(text, invariant));
            }
            if (type == typeof(Color))
                return ParseColor(text);
            if (type.IsAssignableFrom(typeof(SolidColorBrush)))
                return new SolidColorBrush(ParseColor(text));
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type.IsAssignableFrom(typeof(BitmapImage)))
                return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            if (type == typeof(TextDecorationCollection))
                return text == "Underline" ? TextDecorations.Underline : null;

            // FontWeight "Bold" -> FontWeights.Bold, FontStyle "Italic" -> FontStyles.Italic.
            var named = type.Assembly.GetType(type.FullName + "s", false);
            var property = named == null ? null : named.GetProperty(text, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (property != null && property.PropertyType == type)
                return property.GetValue(null, null);

            var constructor = type.GetConstructor(new[] { typeof(string) });
            return constructor == null ? null : constructor.Invoke(new object[] { text });
        }

        static Color ParseColor(string text)
        {
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                var hex = text.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                if (hex.Length == 6)
                    hex = "FF" + hex;
                var argb = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
            }
            var named = typeof(Colors).GetProperty(text, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (named == null)
                throw new FormatException("Unknown colour " + text);
            return (Color)named.GetValue(null, null);
        }
    }
}
