using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
    public static class FrameworkUtils
    {
        /// <summary>
        /// Lets code react to changes of a property that has no change event. The property is bound
        /// to a new attached property named "ListenAttached" plus the property name, so its
        /// callback runs whenever the value changes.
        /// </summary>
        public static void HandlePropertyChanges(this FrameworkElement element, string propertyName, PropertyChangedCallback callback)
        {
            // Data bind on the property we are interested in
            Binding b = new Binding(propertyName) { Source = element };

            // Register a dependency property.  Here we are attaching it to UserControl, which
            // is the Type for the existing instance.  The property name needs to be unique,
            // so we add ListenAttached to it.
            DependencyProperty prop =
                DependencyProperty.RegisterAttached("ListenAttached" + propertyName, typeof(object), typeof(UserControl),
                    new PropertyMetadata(callback));

            // Set the binding on the dummy property, which triggers the changed callback.
            element.SetBinding(prop, b);
        }
    }

    public static class PopupUtils
    {
        /// <summary>
        /// Closes the popup on any left-button press on the main page. RootVisual must be a
        /// LayoutRoot, or l is null. Each call attaches one more handler, and none is removed.
        /// </summary>
        public static void MakeAutoDismissing(this System.Windows.Controls.Primitives.Popup popup)
        {
            LayoutRoot l = Application.Current.RootVisual as LayoutRoot;
            MainPage main = l._mainPage;
            

            main.MouseLeftButtonDown += (s, e) =>
            {
                
                popup.IsOpen = false;
            };
        }
    }
}
