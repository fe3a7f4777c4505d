/*
 * Builds the clickable entries for list items, each one holding the URL it opens. CreateButton and
 * CreateHButton each take one item element and link to that item's DispForm.aspx page under
 * LayoutRoot.WebUrl and LayoutRoot.listName. CreateEButton and CreateEHyperlinkButton build a
 * "..." entry that links to the list's AllItems.aspx page. Every entry stores its URL in Tag, and
 * a shared click handler reads it back and opens it in a new browser window. Item titles are cut
 * down to fit LayoutRoot.columnWidth using widths measured by GetTextWidth. A red "!" marker is
 * added when the item's priority column matches LayoutRoot.priorityValue, and a description
 * tooltip is added when a description column is configured.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Browser;
using System.Linq;
using VALLEMEX.WebParts.TaskLookAheadWebPart;
using System.Windows.Ink;
using System.Windows.Documents;

namespace VALLEMEX.WebParts.TaskLookAheadWebPart
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Click handler for both kinds of plain Button. It reads the absolute URL that the Create
        /// methods stored in Tag and navigates to it with target "_blank". A Tag that is not an
        /// absolute URL string makes the Uri constructor throw here, when the button is clicked.
        /// </summary>
        void btn_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(btn.Tag.ToString(), UriKind.Absolute), "_blank");
        }


        /// <summary>
        /// Builds a standard Button for one item. The item must carry an "ID" attribute and the
        /// configured title attribute, because their Value is read with no null check.
        /// LayoutRoot.columnWidth must parse as a double.
        /// </summary>
        private Button CreateButton(XElement item)
        {
            // With web URL W, list L and ID 7, this produces W/Lists/L/DispForm.aspx?ID=7.
            string link = string.Format("{0}/Lists/{1}/DispForm.aspx?ID={2}", LayoutRoot.WebUrl, LayoutRoot.listName, item.Attribute("ID").Value);

            Button button = new Button()
            {
                Tag = link,
            };
            // The URL is stored in Tag so that btn_Click can recover it without any per-button
            // closure.
            button.Click += new RoutedEventHandler(btn_Click);
            button.Margin = new Thickness(2);


            //tuneup
            double textWidth = 0;
            double widthPerChar = 0;
            double maxTextLength = 0;
            // Picks one of three layouts: a priority item (marker plus left-aligned title), a
            // non-priority item, or no priority column configured. The last two both use a centred
            // title.
            if (!String.IsNullOrEmpty(LayoutRoot.priorityColumn))
            {
                // This is an exact, case-sensitive string comparison against the configured value.
                // The priority attribute must exist on the item once a priority column is set.
                if (item.Attribute(LayoutRoot.priorityColumn).Value == LayoutRoot.priorityValue)
                {
                    StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal };
                    // A corner radius of 8 on a 12×12 box is more than half the side, so the
                    // border renders as a circle.
                    Border border = new Border()
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        Margin = new Thickness(0),
                        CornerRadius = new CornerRadius(8),
                        Width = 12,
                        Height = 12,
                        BorderBrush = new SolidColorBrush(Colors.Black),

                    };

                    //create the radial gradient brush
                    RadialGradientBrush redGradientBrush = new RadialGradientBrush()
                    {
                        Center = new Point(.5, .5),
                        GradientOrigin = new Point(.3, .3)
                    };

                    //define the red color gradient stops
                    redGradientBrush.GradientStops.Add(new GradientStop() { Offset = 1, Color = Color.FromArgb(255, 0x56, 0x1D, 0x1D) });
                    // Stops are placed by their Offset, not by the order they are added. The
                    // colour runs from light at the offset origin (.3, .3) through a mid red at
                    // 0.735 to dark at the rim.
                    redGradientBrush.GradientStops.Add(new GradientStop() { Offset = 0.0, Color = Color.FromArgb(255, 0xF7, 0x75, 0x75) });
                    redGradientBrush.GradientStops.Add(new GradientStop() { Offset = 0.735, Color = Color.FromArgb(255, 0xDE, 0x39, 0x39) });
                    border.Background = redGradientBrush;

                    // The "!" glyph sits inside the circle, pushed right by a 4-pixel left margin.
                    TextBlock warning = new TextBlock()
                    {
                        TextWrapping = TextWrapping.Wrap,
                        Text = "!",
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(4, 0, 0, 0),
                        FontWeight = FontWeights.Bold,
                        FontSize = 9.333,
                        Foreground = new SolidColorBrush(Colors.Black)
                    };
                    border.Child = warning;

                    sp.Children.Add(border);




                    // The title area is the column width minus 10 pixels. A columnWidth of "110"
                    // gives a 100-pixel block.
                    TextBlock textBlock = new TextBlock()
                    {
                        
                        Margin = new Thickness(2, 0, 0, 0),
                        Width = (double.Parse(LayoutRoot.columnWidth) - 10),
                        TextAlignment = TextAlignment.Left                        
                    };
                    // The measured width uses the TextBlock's default font size, so it matches how
                    // the title will render here.
                    textWidth = GetTextWidth(item.Attribute(LayoutRoot.titleColumn).Value, textBlock.FontSize);
                    if (textBlock.Width < textWidth)
                    {
                        // Truncation assumes all characters are the same width. A 40-character
                        // title measured at 200 px gives 5 px per char. With a 100-px block, 100/5
                        // - 5 = 15 characters are kept. This branch subtracts 5, while the other
                        // branches subtract 3.
                        widthPerChar = textWidth / (item.Attribute(LayoutRoot.titleColumn).Value.Length);
                        maxTextLength = (textBlock.Width / widthPerChar) - 5;
                        // This turns the floored double into an int by formatting and reparsing
                        // it. For example, 15.0 becomes 15.
                        int length = int.Parse(Math.Floor(maxTextLength).ToString());

                        // The ellipsis is appended after the cut, so the visible text is three
                        // characters longer than the computed length.
                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value.Substring(0, length) + "...";

                    }
                    else
                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value;

                    sp.Children.Add(textBlock);
                    // The button shows the marker and the title side by side.
                    button.Content = sp;
                }
                else
                {
                    TextBlock textBlock = new TextBlock()
                    {
                        
                        Margin = new Thickness(2, 0, 0, 0),
                        Width = (double.Parse(LayoutRoot.columnWidth) - 10),
                        HorizontalAlignment= System.Windows.HorizontalAlignment.Center,
                         TextAlignment = TextAlignment.Center
                    };
                    textWidth = GetTextWidth(item.Attribute(LayoutRoot.titleColumn).Value, textBlock.FontSize);
                    if (textBlock.Width < textWidth)
                    {
                        widthPerChar = textWidth / (item.Attribute(LayoutRoot.titleColumn).Value.Length);
                        // Non-priority titles keep 3 fewer characters than fit. In the 100-px,
                        // 5-px-per-char example, that leaves 17 characters.
                        maxTextLength = (textBlock.Width / widthPerChar) - 3;
                        int length = int.Parse(Math.Floor(maxTextLength).ToString());

                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value.Substring(0, length) + "...";
                        button.Content = textBlock;
                    }
                    else
                    {
                        // A title that fits is set as a plain string, so the Button supplies its
                        // own default text presentation instead of the sized TextBlock.
                        button.Content = item.Attribute(LayoutRoot.titleColumn).Value;
                    }
                }
            }
            else
            {
                // With no priority column, every item takes this centred layout, and the priority
                // attribute is never read.
                TextBlock textBlock = new TextBlock()
                {
                    
                    Margin = new Thickness(2, 0, 0, 0),
                    Width = (double.Parse(LayoutRoot.columnWidth) - 10),
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    TextAlignment = TextAlignment.Center
                };
                textWidth = GetTextWidth(item.Attribute(LayoutRoot.titleColumn).Value, textBlock.FontSize);
                if (textBlock.Width < textWidth)
                {
                    widthPerChar = textWidth / (item.Attribute(LayoutRoot.titleColumn).Value.Length);
                    maxTextLength = (textBlock.Width / widthPerChar) - 3;
                    int length = int.Parse(Math.Floor(maxTextLength).ToString());

                    textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value.Substring(0, length) + "...";
                    button.Content = textBlock;
                }
                else
                {
                    button.Content = item.Attribute(LayoutRoot.titleColumn).Value;
                }
            }


         


            // The tooltip is attached only when a description column is configured. That attribute
            // must then exist on every item.
            if (!String.IsNullOrEmpty(LayoutRoot.descriptionColumn))
            {
                string descr = item.Attribute(LayoutRoot.descriptionColumn).Value;
                // Only literal <div> and </div> tags are removed, and the text is trimmed. Any
                // other markup stays in the tooltip text as written.
                if(descr.Contains("<div>")){
                    descr = descr.Replace("<div>", "").Replace("</div>", "").Trim();
                }
                // The 70-pixel width with wrapping keeps long descriptions as a narrow, tall
                // tooltip.
                TextBlock tipText = new TextBlock()
                {
                    Text = descr,
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Width = 70

                };
                ToolTip buttonTip = new ToolTip();
                buttonTip.Content = tipText;
                buttonTip.HorizontalOffset = 15;

                ToolTip toolTip = buttonTip;
                ToolTipService.SetToolTip(button, toolTip);
            }

            return button;
        }

        /// <summary>
        /// Builds the hyperlink-style entry for one item. It follows the same link, layout,
        /// truncation and tooltip rules as CreateButton, with the same attribute and columnWidth
        /// requirements. Unlike CreateButton, the content is always a TextBlock, even when the
        /// title fits, so that the blue colour and the hover underline handlers always apply.
        /// </summary>
        private HyperlinkButton CreateHButton(XElement item)
        {

            string link = string.Format("{0}/Lists/{1}/DispForm.aspx?ID={2}", LayoutRoot.WebUrl, LayoutRoot.listName, item.Attribute("ID").Value);

            HyperlinkButton button = new HyperlinkButton()
            {
                Tag = link,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center
            };
            // This uses hyperBtn_Click because btn_Click casts the sender to Button.
            button.Click += new RoutedEventHandler(hyperBtn_Click);
            button.Margin = new Thickness(2);
            // Looks up the style by key. If the resource is absent or not a Style, the "as" cast
            // yields null and the control keeps its default style.
            button.Style = Resources["HyperlinkButtonStyle"] as Style;


            //tuneup
            double textWidth = 0;
            double widthPerChar = 0;
            double maxTextLength = 0;
            if (!String.IsNullOrEmpty(LayoutRoot.priorityColumn))
            {
                if (item.Attribute(LayoutRoot.priorityColumn).Value == LayoutRoot.priorityValue)
                {
                    StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal };
                    Border border = new Border()
                    {
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        Margin = new Thickness(0),
                        CornerRadius = new CornerRadius(8),
                        Width = 12,
                        Height = 12,
                        BorderBrush = new SolidColorBrush(Colors.Black),

                    };

                    //create the radial gradient brush
                    RadialGradientBrush redGradientBrush = new RadialGradientBrush()
                    {
                        Center = new Point(.5, .5),
                        GradientOrigin = new Point(.3, .3)
                    };

                    //define the red color gradient stops
                    redGradientBrush.GradientStops.Add(new GradientStop() { Offset = 1, Color = Color.FromArgb(255, 0x56, 0x1D, 0x1D) });
                    redGradientBrush.GradientStops.Add(new GradientStop() { Offset = 0.0, Color = Color.FromArgb(255, 0xF7, 0x75, 0x75) });
                    redGradientBrush.GradientStops.Add(new GradientStop() { Offset = 0.735, Color = Color.FromArgb(255, 0xDE, 0x39, 0x39) });
                    border.Background = redGradientBrush;

                    TextBlock warning = new TextBlock()
                    {
                        TextWrapping = TextWrapping.Wrap,
                        Text = "!",
                        FontWeight=FontWeights.Bold,
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = new Thickness(4, 0, 0, 0),
                        FontSize = 9.333,
                        Foreground = new SolidColorBrush(Colors.Black)
                    };
                    border.Child = warning;

                    sp.Children.Add(border);


                    TextBlock textBlock = new TextBlock()
                    {
                        Margin = new Thickness(2, 0, 0, 0),
                        Width = (double.Parse(LayoutRoot.columnWidth) - 10),
                        TextAlignment = TextAlignment.Left
                    };
                    // The text is coloured blue, and underline is toggled on mouse enter and leave
                    // to imitate a web link.
                    textBlock.Foreground = new SolidColorBrush(Colors.Blue);
                    textBlock.MouseEnter += new MouseEventHandler(textBlockUnderline);
                    textBlock.MouseLeave += new MouseEventHandler(textBlockRemoveUnderline);
                    textWidth = GetTextWidth(item.Attribute(LayoutRoot.titleColumn).Value, textBlock.FontSize);
                    if (textBlock.Width < textWidth)
                    {
                        widthPerChar = textWidth / (item.Attribute(LayoutRoot.titleColumn).Value.Length);
                        // The priority branch reserves 5 characters here, matching CreateButton's
                        // priority branch.
                        maxTextLength = (textBlock.Width / widthPerChar) - 5;
                        int length = int.Parse(Math.Floor(maxTextLength).ToString());

                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value.Substring(0, length) + "...";

                    }
                    else
                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value;

                    sp.Children.Add(textBlock);
                    button.Content = sp;
                }
                else
                {

                    TextBlock textBlock = new TextBlock()
                    {
                        
                        Margin = new Thickness(2, 0, 0, 0),
                        Width = (double.Parse(LayoutRoot.columnWidth) - 10),
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                         TextAlignment = TextAlignment.Center
                    };

                    textBlock.Foreground = new SolidColorBrush(Colors.Blue);
                    textBlock.MouseEnter += new MouseEventHandler(textBlockUnderline);
                    textBlock.MouseLeave += new MouseEventHandler(textBlockRemoveUnderline);



                    textWidth = GetTextWidth(item.Attribute(LayoutRoot.titleColumn).Value, textBlock.FontSize);
                    if (textBlock.Width < textWidth)
                    {
                        widthPerChar = textWidth / (item.Attribute(LayoutRoot.titleColumn).Value.Length);
                        maxTextLength = (textBlock.Width / widthPerChar) - 3;
                        int length = int.Parse(Math.Floor(maxTextLength).ToString());

                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value.Substring(0, length) + "...";
                    }
                    else
                    {
                        textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value;
                    }
                    // The title is placed in the button in both cases, whether it was truncated or
                    // not.
                    button.Content = textBlock;
                }
            }
            else
            {
                TextBlock textBlock = new TextBlock()
                {
                    
                    Margin = new Thickness(2, 0, 0, 0),
                    Width = (double.Parse(LayoutRoot.columnWidth) - 10),
                     HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    TextAlignment = TextAlignment.Center

                };

                textBlock.Foreground = new SolidColorBrush(Colors.Blue);
                textBlock.MouseEnter += new MouseEventHandler(textBlockUnderline);
                textBlock.MouseLeave += new MouseEventHandler(textBlockRemoveUnderline);



                textWidth = GetTextWidth(item.Attribute(LayoutRoot.titleColumn).Value, textBlock.FontSize);
                if (textBlock.Width < textWidth)
                {
                    widthPerChar = textWidth / (item.Attribute(LayoutRoot.titleColumn).Value.Length);
                    maxTextLength = (textBlock.Width / widthPerChar) - 3;
                    int length = int.Parse(Math.Floor(maxTextLength).ToString());

                    textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value.Substring(0, length) + "...";
                }
                else
                {
                    textBlock.Text = item.Attribute(LayoutRoot.titleColumn).Value;
                }
                button.Content = textBlock;
            }

            if (!String.IsNullOrEmpty(LayoutRoot.descriptionColumn))
            {
                string descr = item.Attribute(LayoutRoot.descriptionColumn).Value;
                if (descr.Contains("<div>"))
                {
                    descr = descr.Replace("<div>", "").Replace("</div>", "").Trim();
                }
                TextBlock tipText = new TextBlock()
                {
                    Text = descr,
                    TextAlignment = TextAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                    Width = 70

                };
                ToolTip buttonTip = new ToolTip();
                buttonTip.Content = tipText;
                buttonTip.HorizontalOffset = 15;

                ToolTip toolTip = buttonTip;
                ToolTipService.SetToolTip(button, toolTip);
            }
            return button;
        }



        /// <summary>
        /// Builds the "..." overflow Button. It links to the list's AllItems.aspx page and carries
        /// a fixed tooltip. It needs no item, only LayoutRoot.WebUrl and LayoutRoot.listName.
        /// </summary>
        private Button CreateEButton()
        {
            string link = string.Format("{0}/Lists/{1}/AllItems.aspx", LayoutRoot.WebUrl, LayoutRoot.listName);

            Button button = new Button()
            {
                Tag = link,
                Content = "..."
            };
            ToolTip buttonTip = new ToolTip();
            buttonTip.Content = "Click to view all items";
            buttonTip.HorizontalOffset = 15;

            ToolTip toolTip = buttonTip;
            ToolTipService.SetToolTip(button, toolTip);
            button.Click += new RoutedEventHandler(btn_Click);
            button.Margin = new Thickness(2);
            return button;
        }

        /// <summary>
        /// The hyperlink version of the overflow entry. It has bold weight, a blue "..." TextBlock
        /// with hover underline, and the shared hyperlink style.
        /// </summary>
        private HyperlinkButton CreateEHyperlinkButton()
        {
            string link = string.Format("{0}/Lists/{1}/AllItems.aspx", LayoutRoot.WebUrl, LayoutRoot.listName);


            HyperlinkButton button = new HyperlinkButton()
            {
                Tag = link,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                FontWeight = FontWeights.Bold               
            };

            // The "..." is drawn by a TextBlock rather than given as string content, so the
            // underline handlers have a TextBlock to act on.
            TextBlock warning = new TextBlock()
            {
                TextWrapping = TextWrapping.Wrap,
                Text = "...",
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(4, 0, 0, 0),
                FontSize = 9.333
            };
            warning.Foreground = new SolidColorBrush(Colors.Blue);
            warning.MouseEnter += new MouseEventHandler(textBlockUnderline);
            warning.MouseLeave += new MouseEventHandler(textBlockRemoveUnderline);
            button.Content = warning;


            ToolTip buttonTip = new ToolTip();
            buttonTip.Content = "Click to view all items";
            buttonTip.HorizontalOffset = 15;

            ToolTip toolTip = buttonTip;
            ToolTipService.SetToolTip(button, toolTip);
            button.Click += new RoutedEventHandler(hyperBtn_Click);
            button.Margin = new Thickness(2);
            button.Style = Resources["HyperlinkButtonStyle"] as Style;

            return button;
        }

        /// <summary>
        /// Click handler for every HyperlinkButton built here. It reads the absolute URL stored in
        /// Tag and opens it in a new window with target "_blank".
        /// </summary>
        void hyperBtn_Click(object sender, RoutedEventArgs e)
        {
            HyperlinkButton btn = sender as HyperlinkButton;
            System.Windows.Browser.HtmlPage.Window.Navigate(new Uri(btn.Tag.ToString(), UriKind.Absolute), "_blank");
        }


        /// <summary>
        /// The hard cast requires the sender to be a TextBlock. In this code it is attached only to
        /// TextBlocks.
        /// </summary>
        protected void textBlockUnderline(object sender, MouseEventArgs e)
        {
            TextBlock tbox = (TextBlock)sender;  
            tbox.TextDecorations = TextDecorations.Underline;
        }

        /// <summary>
        /// Setting TextDecorations to null removes the underline added on mouse enter.
        /// </summary>
        protected void textBlockRemoveUnderline(object sender, MouseEventArgs e)
        {
            TextBlock tbox = (TextBlock)sender;  
            tbox.TextDecorations = null;
        }

       

        /// <summary>
        /// Measures text by creating a throwaway TextBlock with the given font size and reading its
        /// ActualWidth. The Create methods compare this width with the column width to decide
        /// whether to truncate, and divide it by the character count to estimate pixels per
        /// character.
        /// </summary>
        private double GetTextWidth(string text, double fontSize)
        {
            TextBlock txtBlk = new TextBlock()
            {

                FontSize = fontSize,
                Text = text
            };
            double i = txtBlk.ActualWidth;
            return i;
        }

        /// <summary>
        /// Takes the same measuring approach applied to a Button holding the text. It reads
        /// ActualWidth from a Button that has been created but not placed anywhere.
        /// </summary>
        private double GetButtonWidth(string text, double fontSize)
        {
            Button testBtn = new Button();
            testBtn.FontSize = fontSize;
            testBtn.Content = text;
            double i = testBtn.ActualWidth;
            return i;
        }


    }
}
