/*
 * Builds a breadcrumb trail from a chain of activity items, plus a combo box for choosing a child
 * process. Each item except the last becomes a link that raises ProcessSelected, and the last item
 * is shown as plain text followed by ">". The combo box lists the distinct Process values of the
 * last item's children, and choosing one raises SubprocessSelected. Update must run before any
 * combo box selection, because the selection handler reads the stored processes list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.ProcessViewerWebPart
{
    public partial class NavigationControl : UserControl
    {
        /// <summary>
        /// Both backing delegates start as no-op lambdas, so they can be invoked without a null
        /// check even when nothing has subscribed. Removing every subscriber still leaves the no-op
        /// in place.
        /// </summary>
        Action<ActivityListItem> procSelected = a => { };
        Action<ActivityListItem, string, string> sublistProcess = (a, e, f) => { };
        public event Action<ActivityListItem> ProcessSelected
        {
            add
            {
                // Lock-free subscription: this builds the combined delegate from a snapshot and
                // swaps it in only if the field still holds that snapshot. If another thread
                // changed the field in the meantime, the loop retries from the new value.
                var oldValue = this.procSelected;
                Action<ActivityListItem> comparand;
                do
                {
                    comparand = oldValue;
                    var newValue = (Action<ActivityListItem>)Delegate.Combine(comparand, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref this.procSelected, newValue, comparand);
                } while ((object)oldValue != (object)comparand);
            }
            remove
            {
                var oldValue = this.procSelected;
                Action<ActivityListItem> comparand;
                do
                {
                    comparand = oldValue;
                    var newValue = (Action<ActivityListItem>)Delegate.Remove(comparand, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref this.procSelected, newValue, comparand);
                } while ((object)oldValue != (object)comparand);
            }
        }

        public event Action<ActivityListItem, string, string> SubprocessSelected
        {
            add
            {
                // Same compare-and-swap retry loop as ProcessSelected, applied to the
                // three-argument delegate.
                var oldValue = this.sublistProcess;
                Action<ActivityListItem, string, string> comparand;
                do
                {
                    comparand = oldValue;
                    var newValue = (Action<ActivityListItem, string, string>)Delegate.Combine(comparand, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref this.sublistProcess, newValue, comparand);
                } while ((object)oldValue != (object)comparand);
            }
            remove
            {
                var oldValue = this.sublistProcess;
                Action<ActivityListItem, string, string> comparand;
                do
                {
                    comparand = oldValue;
                    var newValue = (Action<ActivityListItem, string, string>)Delegate.Remove(comparand, value);
                    oldValue = System.Threading.Interlocked.CompareExchange(ref this.sublistProcess, newValue, comparand);
                } while ((object)oldValue != (object)comparand);
            }
        }
        
        IEnumerable<ActivityListItem> processes;
        public NavigationControl()
        {
            // Required to initialize variables
            InitializeComponent();

            ComboBox.SelectionChanged += (s, e) =>
            {
                // Setting ItemsSource can clear the selection, so a null item is ignored rather
                // than raised.
                if (ComboBox.SelectedItem != null)
                    this.sublistProcess(processes.Last(), processes.Last().ID + this.ComboBox.SelectedItem, this.ComboBox.SelectedItem.ToString());
            };
        }

        public void Update(IEnumerable<ActivityListItem> processes)
        {
            this.processes = processes;

            // An empty sequence clears the trail and returns before the combo box is touched, so
            // the combo box keeps its previous items.
            StackPanel.Children.Clear();
            if (processes.Count() == 0)
                return;

            foreach (var process in processes)
            {
                // Last() is evaluated again for each item. Any item that equals the last one is
                // rendered as plain text rather than as a link.
                if (!process.Equals(processes.Last()))
                {
                    var textBlock = GetLinkTextBlock(process);
                    StackPanel.Children.Add(textBlock);
                    StackPanel.Children.Add(GetTextBlock(">"));
                }
                else
                {
                     var textBlock = GetTextBlock(process.Description);
                     StackPanel.Children.Add(textBlock);
                }
            }
            StackPanel.Children.Add(GetTextBlock(">"));

            // Each child is cast to ActivityListItem, and duplicate Process values collapse to
            // one, so children A, B, A give A, B.
            var distinctList = processes.Last().ChildItems.Select(a => ((ActivityListItem)a).Process).Distinct();
            this.ComboBox.ItemsSource = distinctList;
            // When the list is non-empty, selecting index 0 changes the selection. That raises
            // SubprocessSelected for the first child process during Update itself.
            this.ComboBox.SelectedIndex = 0;
        }

        TextBlock GetLinkTextBlock(ActivityListItem process)
        {
            TextBlock textBlock = new TextBlock
            {
                Text = process.Description,
                FontSize = 12,
                Foreground = new SolidColorBrush(System.Windows.Media.Colors.Blue),
                Margin = new Thickness(5),
                Cursor = Cursors.Hand
            };

            // Underlining on hover and clearing it on leave mimic a hyperlink.
            textBlock.MouseEnter += (s, e) =>
            {
                textBlock.TextDecorations = TextDecorations.Underline;
            };
            textBlock.MouseLeave += (s, e) =>
            {
                textBlock.TextDecorations = null;
            };
            textBlock.MouseLeftButtonDown += (s, e) =>
            {
                // The lambda captures this link's own item, so a click reports the breadcrumb
                // entry that was clicked.
                this.procSelected(process);
            };

            return textBlock;
        }

        /// <summary>
        /// Plain text uses the same size and margin as links, so separators and the final item line
        /// up with them.
        /// </summary>
        TextBlock GetTextBlock(string text)
        {
            TextBlock textBlock = new TextBlock
            {
                Text = text,
                FontSize = 12,
                Margin = new Thickness(5)
            };
            return textBlock;
        }
    }
}
