// Stand-in for Silverlight's data binding (System.Windows.Data.Binding, DataTemplate, DataContext):
// a {Binding Path, Mode, Converter={StaticResource k}, ConverterParameter=p, StringFormat=f} in XAML is evaluated
// against the element's DataContext (its own or its parent's) whenever that changes or the source
// notifies a change; TwoWay bindings write IsChecked back to the source.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows.Data
{
    public enum BindingMode { OneWay = 1, OneTime = 2, TwoWay = 3 }

    public class Binding
    {
        public Binding() { Mode = BindingMode.OneWay; }
        public Binding(string path) : this() { Path = new PropertyPath(path); }

        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public string StringFormat { get; set; }
        public object Source { get; set; }
        public string ElementName { get; set; }

        // The key of a Converter={StaticResource key}, looked up from the element when evaluated.
        internal string ConverterKey;
        // The element whose XAML holds the binding (a template's page), where its StaticResource is also looked up.
        internal FrameworkElement ResourceOwner;
    }

}

namespace System.Windows
{
    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; private set; }
    }

    /// <summary>An item template: the XAML kept as written, built anew by each LoadContent.</summary>
    public class DataTemplate : DependencyObject
    {
        internal XElement Content;
        internal object Component;

        public DependencyObject LoadContent()
        {
            return Content == null ? null : XamlLoader.Create(Content, Component, new Dictionary<string, object>()) as DependencyObject;
        }
    }

    /// <summary>One binding of a property of an element, evaluated against the element's DataContext.</summary>
    internal sealed class BindingExpression
    {
        readonly FrameworkElement _target;
        readonly object _object;
        readonly PropertyInfo _property;
        readonly Binding _binding;
        INotifyPropertyChanged _observed;
        bool _updating;

        internal BindingExpression(FrameworkElement target, PropertyInfo property, Binding binding) : this(target, target, property, binding) { }

        /// <summary>A binding of a property of an object the element holds (a brush's colour), evaluated from the element.</summary>
        internal BindingExpression(FrameworkElement target, object owner, PropertyInfo property, Binding binding)
        {
            _target = target;
            _object = owner;
            _property = property;
            _binding = binding;
        }

        internal string PropertyName { get { return _property.Name; } }

        string[] Steps { get { return _binding.Path == null || _binding.Path.Path == "." || _binding.Path.Path.Length == 0 ? new string[0] : _binding.Path.Path.Split('.'); } }

        /// <summary>Sets the target from the source (the DataContext followed along the path).</summary>
        internal void Update()
        {
            object source = _binding.ElementName != null ? _target.FindName(_binding.ElementName) : _target.DataContext;
            Observe(source);
            if (source == null)
                return;
            object value = source;
            foreach (string step in Steps)
            {
                var property = value == null ? null : value.GetType().GetProperty(step, BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                    return;
                value = property.GetValue(value, null);
            }
            IValueConverter converter = Converter();
            if (converter != null)
                value = converter.Convert(value, _property.PropertyType, _binding.ConverterParameter, CultureInfo.CurrentCulture);
            if (_binding.StringFormat != null && value != null)
                value = string.Format(CultureInfo.CurrentCulture, "{0:" + _binding.StringFormat + "}", value);
            _updating = true;
            try
            {
                object converted = value;
                if (value == null || _property.PropertyType.IsInstanceOfType(value) || XamlLoader.TryConvert(value.ToString(), _property.PropertyType, out converted))
                    _property.SetValue(_object, converted, null);
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>A TwoWay binding writes the target's new value back to the source's property.</summary>
        internal void UpdateSource()
        {
            if (_updating || _binding.Mode != BindingMode.TwoWay || Steps.Length == 0)
                return;
            object owner = _target.DataContext;
            for (int i = 0; owner != null && i < Steps.Length - 1; i++)
            {
                var step = owner.GetType().GetProperty(Steps[i]);
                owner = step == null ? null : step.GetValue(owner, null);
            }
            var property = owner == null ? null : owner.GetType().GetProperty(Steps[Steps.Length - 1]);
            if (property == null || !property.CanWrite)
                return;
            object value = _property.GetValue(_target, null);
            IValueConverter converter = Converter();
            if (converter != null)
                value = converter.ConvertBack(value, property.PropertyType, _binding.ConverterParameter, CultureInfo.CurrentCulture);
            property.SetValue(owner, value, null);
        }

        IValueConverter Converter()
        {
            return _binding.Converter ?? (_binding.ConverterKey == null ? null
                : (_target.FindResource(_binding.ConverterKey) ?? (_binding.ResourceOwner == null ? null : _binding.ResourceOwner.FindResource(_binding.ConverterKey))) as IValueConverter);
        }

        /// <summary>Follows the source's change notifications (of the path's first property).</summary>
        void Observe(object source)
        {
            if (ReferenceEquals(source, _observed))
                return;
            if (_observed != null)
                _observed.PropertyChanged -= SourceChanged;
            _observed = source as INotifyPropertyChanged;
            if (_observed != null)
                _observed.PropertyChanged += SourceChanged;
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            string[] steps = Steps;
            // A binding to the source itself (no path) follows any change of it.
            if (string.IsNullOrEmpty(e.PropertyName) || steps.Length == 0 || steps[0] == e.PropertyName)
                Update();
        }
    }
}
