// Stand-in for the Silverlight plug-in's side of the runtime: what a host program sets and runs.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Silverlight.Stub
{
    /// <summary>
    /// The plug-in's part, for a host program (and tests): the page values the HTML bridge answers
    /// with, the UI dispatcher's queue, Startup, and the open ChildWindows.
    /// </summary>
    public static class PluginHost
    {
        /// <summary>ChildWindows shown and not yet closed, in the order shown.</summary>
        public static readonly List<ChildWindow> OpenWindows = new List<ChildWindow>();

        /// <summary>Elements built from XAML (Application.LoadComponent), shown or not, in the order built.</summary>
        public static readonly List<FrameworkElement> Components = new List<FrameworkElement>();

        /// <summary>The content each user control got from its XAML.</summary>
        public static readonly Dictionary<FrameworkElement, UIElement> BuiltContents = new Dictionary<FrameworkElement, UIElement>();

        /// <summary>Objects the app registered with HtmlPage.RegisterScriptableObject, by script key.</summary>
        public static readonly Dictionary<string, object> ScriptableObjects = new Dictionary<string, object>();

        /// <summary>Network calls begun on the UI thread whose completion has not come yet (OperationStarted/OperationCompleted).</summary>
        public static int PendingOperations { get { return Volatile.Read(ref Dispatcher.PendingOperations); } }

        /// <summary>The UI dispatcher.</summary>
        public static Dispatcher Dispatcher { get { return Deployment.Current.Dispatcher; } }

        /// <summary>
        /// Starts afresh on the calling thread, which becomes the UI thread: a new dispatcher, its
        /// SynchronizationContext installed (so WCF and other completions come back through the
        /// queue), an empty page, no application, no open windows.
        /// </summary>
        public static void Reset()
        {
            Deployment.CurrentDeployment = new Deployment(new Dispatcher(Thread.CurrentThread));
            // Mono's WCF client blocks a pool thread for each call in flight: room for the many
            // calls a part makes at once (one per record), as the browser's plug-in has.
            ThreadPool.SetMinThreads(64, 64);
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Deployment.CurrentDeployment.Dispatcher));
            HtmlPage.CurrentDocument = new HtmlDocument();
            HtmlPage.CurrentWindow = new HtmlWindow();
            Application.Current = null;
            OpenWindows.Clear();
            Components.Clear();
            BuiltContents.Clear();
            ScriptableObjects.Clear();
        }

        /// <summary>Sets the page's address (HtmlPage.Document.DocumentUri).</summary>
        public static void SetDocumentUri(Uri documentUri) { HtmlPage.Document.DocumentUri = documentUri; }

        /// <summary>Puts an element with that id on the page (HtmlPage.Document.GetElementById finds it).</summary>
        public static void AddElement(string id) { HtmlPage.Document.Elements[id] = new HtmlElement(id); }

        /// <summary>Defines a page function: HtmlPage.Window.GetProperty(name) gives it, Invoke and InvokeSelf run the body.</summary>
        public static ScriptObject DefineFunction(string name, Func<object[], object> body)
        {
            var function = new ScriptObject { Function = body };
            HtmlPage.Window.SetProperty(name, function);
            return function;
        }

        /// <summary>Raises the application's Startup with the parsed initParams (the app must be created on the UI thread).</summary>
        public static void Start(Application application, IDictionary<string, string> initParams)
        {
            application.RaiseStartup(initParams);
        }

        /// <summary>Raises Loaded on the element and on everything below it, as the plug-in does once the tree is shown.</summary>
        public static void RaiseLoaded(FrameworkElement element)
        {
            element.RaiseLoaded();
            foreach (var child in Children(element))
                if (child is FrameworkElement)
                    RaiseLoaded((FrameworkElement)child);
        }

        /// <summary>Clicks a button, as the user does: a toggle button (check box) toggles, then Click is raised.</summary>
        public static void Click(System.Windows.Controls.Primitives.ButtonBase button) { button.OnClick(); }

        /// <summary>Raises MouseLeftButtonDown on the element, as a click on it does.</summary>
        public static void RaiseMouseLeftButtonDown(UIElement element) { element.RaiseMouseLeftButtonDown(); }

        /// <summary>Raises a mouse event on the element ("down", "up", "move", "enter", "leave"), as the user's mouse does.</summary>
        public static void RaiseMouse(UIElement element, string kind) { element.RaiseMouse(kind, new Point()); }

        /// <summary>Raises a mouse event on the element at a point.</summary>
        public static void RaiseMouse(UIElement element, string kind, Point position) { element.RaiseMouse(kind, position); }

        /// <summary>Presses a key on the element: KeyDown is raised on it and then on each parent until one handles it, as Silverlight routes it.</summary>
        public static void RaiseKeyDown(UIElement element, System.Windows.Input.Key key)
        {
            var args = new System.Windows.Input.KeyEventArgs { OriginalSource = element, Key = key };
            for (var target = element; target != null && !args.Handled; target = target is FrameworkElement ? ((FrameworkElement)target).Parent as UIElement : null)
                target.RaiseKeyDown(args);
        }

        /// <summary>Types into a text box, as the user does: the text is set, then TextInput is raised with it.</summary>
        public static void Type(TextBox box, string text) { box.Text = text; box.RaiseTextInput(text); }

        /// <summary>An attached value set on the element ("Canvas.Left"), or null.</summary>
        public static object Attached(DependencyObject element, string name)
        {
            object value;
            return element.AttachedValues.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>The visual children of an element: panel children, content, border child, items.</summary>
        public static IEnumerable<object> Children(object element)
        {
            if (element is Control && ((Control)element).TemplateChildren() != null)
                foreach (var child in ((Control)element).TemplateChildren())
                    yield return child;
            else if (element is Panel)
                foreach (var child in ((Panel)element).Children)
                    yield return child;
            else if (element is UserControl && ((UserControl)element).Content != null)
                yield return ((UserControl)element).Content;
            else if (element is ContentControl && ((ContentControl)element).Content != null)
                yield return ((ContentControl)element).Content;
            else if (element is Border && ((Border)element).Child != null)
                yield return ((Border)element).Child;
            else if (element is Viewbox && ((Viewbox)element).Child != null)
                yield return ((Viewbox)element).Child;
            else if (element is System.Windows.Controls.Primitives.Popup && ((System.Windows.Controls.Primitives.Popup)element).IsOpen)
                yield return ((System.Windows.Controls.Primitives.Popup)element).Child;
            else if (element is ItemsControl)
            {
                if (element is HeaderedItemsControl && ((HeaderedItemsControl)element).HeaderElement() != null)
                    yield return ((HeaderedItemsControl)element).HeaderElement();
                foreach (var item in ((ItemsControl)element).Presented())
                    yield return item;
            }
            else if (element is RichTextBox)
                foreach (var block in ((RichTextBox)element).Blocks)
                    yield return block;
            else if (element is System.Windows.Documents.Paragraph)
                foreach (var inline in ((System.Windows.Documents.Paragraph)element).Inlines)
                    yield return inline;
            else if (element is System.Windows.Documents.Span)
                foreach (var inline in ((System.Windows.Documents.Span)element).Inlines)
                    yield return inline;
            else if (element is ContentPresenter && ((ContentPresenter)element).Content != null)
                yield return ((ContentPresenter)element).Content;
        }

        /// <summary>
        /// Runs the queue on the calling thread (the UI thread), waiting for more work (network
        /// completions, timers) until nothing has come for <paramref name="quiet"/> or
        /// <paramref name="limit"/> has passed. An exception goes to Application.UnhandledException,
        /// as in Silverlight; with no application or handler it is rethrown.
        /// </summary>
        public static void RunUntilIdle(TimeSpan quiet, TimeSpan limit)
        {
            var watch = Stopwatch.StartNew();
            Action action;
            while (watch.Elapsed <= limit && Dispatcher.TryDequeue(quiet, out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    if (Application.Current == null || !Application.Current.RaiseUnhandledException(e))
                        throw;
                }
            }
        }
    }
}
