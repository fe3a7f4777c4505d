// Stand-in for Silverlight's System.Windows.Documents (rich text elements).
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Documents
{
    public abstract class TextElement : DependencyObject
    {
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 11;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public Brush Foreground { get; set; }
    }

    public abstract class Block : TextElement
    {
        public TextAlignment TextAlignment { get; set; } = TextAlignment.Left;
    }

    public abstract class Inline : TextElement
    {
        public TextDecorationCollection TextDecorations { get; set; }
    }

    public sealed class BlockCollection : PresentationFrameworkCollection<Block> { }

    public sealed class InlineCollection : PresentationFrameworkCollection<Inline>
    {
        /// <summary>Adds the text as a Run.</summary>
        public void Add(string text) { Add(new Run { Text = text }); }
    }

    [ContentProperty("Inlines")]
    public sealed class Paragraph : Block
    {
        public Paragraph() { Inlines = new InlineCollection { Owner = this }; }
        public InlineCollection Inlines { get; private set; }
    }

    [ContentProperty("Text")]
    public sealed class Run : Inline
    {
        public string Text { get; set; }
    }

    public sealed class LineBreak : Inline { }

    [ContentProperty("Inlines")]
    public class Span : Inline
    {
        public Span() { Inlines = new InlineCollection { Owner = this }; }
        public InlineCollection Inlines { get; private set; }
    }

    public sealed class Hyperlink : Span
    {
        public Uri NavigateUri { get; set; }
        public string TargetName { get; set; }
        public Brush MouseOverForeground { get; set; }
    }

    [ContentProperty("Child")]
    public sealed class InlineUIContainer : Inline
    {
        public UIElement Child { get; set; }
    }

    public class TextPointer
    {
        internal TextPointer(RichTextBox owner, int offset) { Owner = owner; Offset = offset; }
        internal readonly RichTextBox Owner;
        internal readonly int Offset;
    }

    public sealed class TextSelection
    {
        internal TextPointer Start, End;

        public void Select(TextPointer anchorPosition, TextPointer movingPosition)
        {
            // Only stores the two pointers. Nothing in the RichTextBox is selected, whereas
            // Silverlight selects the content between them.
            Start = anchorPosition;
            End = movingPosition;
        }
    }
}
