/*
 * Turns an XML list of items into a tag cloud: each distinct value of one configured field becomes
 * a TextBlock in LayoutRoot, sized and coloured by how often it occurs, and clicking a tag sends
 * that tag's item ids to the hosting page. GetInitialData does the data work. It picks the field
 * from the FieldRef elements, builds one CloudTagItem per item in _cloudTagItems, groups them into
 * _cloudTagItemsDisctinct with counts and semicolon-joined ids, sets iMaxHits and then calls
 * FillTags. FillTags reads those lists and iMaxHits, so it relies on GetInitialData having run
 * first. The mouse handlers share selectedtextBlockName so that the clicked tag keeps its
 * underline while the pointer moves over other tags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Browser;
using System.Windows.Media.Effects;
using VALLEMEX.WebParts.Common.Drawing;
using VALLEMEX.WebParts.Common;

namespace VALLEMEX.WebParts.TagCloudWebPart
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// One entry per XML item after sorting and optional HTML stripping, each with a count of
        /// 0; duplicates are still separate entries here.
        /// </summary>
        List<CloudTagItem> _cloudTagItems = null;
        /// <summary>
        /// Grouped tags that FillTags renders, one per distinct title, with Count set to the group
        /// size and IDs holding the group's item ids joined by ';'.
        /// </summary>
        List<CloudTagItem> _cloudTagItemsDisctinct = null;

        /// <summary>
        /// Font size given to the most frequent tag before the configured scale is added; less
        /// frequent tags get a proportional share of it.
        /// </summary>
        private const int MaxFontSize = 20;

        private int iTotalTags = 0;
        /// <summary>
        /// Highest Count in the distinct list, used by FillTags as the divisor for font size and
        /// colour band.
        /// </summary>
        private int iMaxHits = 0;
        /// <summary>
        /// Reset to true when the flip-text animation completes.
        /// </summary>
        private bool bAnimationComplete = true;

        /// <summary>
        /// Switched on by LayoutRoot_MouseEnter and off by LayoutRoot_MouseLeave; the per-frame
        /// Rendering handler checks it.
        /// </summary>
        bool runRotation;

        PlaneProjection rotateTransform;
        List<TextBlock> tagBlocks;
        Storyboard sbFontIncrease;
        Storyboard sbFontDecrease;
        Storyboard sbFlipText;
        ColorAnimation myDoubleAnimation1;
        ColorAnimation myDoubleAnimation2;
        DoubleAnimation animateText;

        XElement xData;

        /// <summary>
        /// Name of the clicked TextBlock; tB_MouseLeave compares against it so that the selected
        /// tag keeps its underline.
        /// </summary>
        string selectedtextBlockName = string.Empty;

        DropShadowEffect myDropShadowEffect;

        /// <summary>
        /// Looked up once from the browser window's "selectedItemChanged" property; SendEvent only
        /// forwards events when it is non-null.
        /// </summary>
        private readonly ScriptObject function;

        public MainPage()
        {
            InitializeComponent();
            // GetProperty is used here without a null check, so a page that does not define the
            // function leaves this field null instead of failing construction.
            function = (ScriptObject)((ScriptObject)HtmlPage.Window).GetProperty("selectedItemChanged");

            // Rendering fires once per frame for the lifetime of the control.
            CompositionTarget.Rendering += CompositionTarget_Rendering;
            LayoutRoot.MouseEnter += new MouseEventHandler(LayoutRoot_MouseEnter);
            LayoutRoot.MouseLeave += new MouseEventHandler(LayoutRoot_MouseLeave);

            // A single 0.8 second duration shared by both colour storyboards and the flip
            // animation.
            Duration animationDuration = new Duration(TimeSpan.FromSeconds(0.8));

            myDoubleAnimation1 = new ColorAnimation();
            myDoubleAnimation2 = new ColorAnimation();
            sbFontIncrease = new Storyboard();
            sbFontIncrease.Duration = animationDuration;
            sbFontDecrease = new Storyboard();
            sbFontDecrease.Duration = animationDuration;

            // Add the animation to the storyboard
            sbFontIncrease.Children.Add(myDoubleAnimation1);
            sbFontDecrease.Children.Add(myDoubleAnimation2);

            // Set properties on the animations
            myDoubleAnimation1.Duration = animationDuration;
            myDoubleAnimation2.Duration = animationDuration;

            // Both colour animations target the Color of a SolidColorBrush set as Foreground, so
            // they only work on TextBlocks whose Foreground is a SolidColorBrush.
            Storyboard.SetTargetProperty(myDoubleAnimation1, new PropertyPath("(TextBlock.Foreground).(SolidColorBrush.Color)"));
            Storyboard.SetTargetProperty(myDoubleAnimation2, new PropertyPath("(TextBlock.Foreground).(SolidColorBrush.Color)"));

            // Set storyboard resource
            LayoutRoot.Resources.Add("sbFontIncrease", sbFontIncrease);
            // Resource keys must be unique in LayoutRoot.Resources; adding the same key twice
            // throws.
            LayoutRoot.Resources.Add("sbFontDecrease", sbFontDecrease);

            sbFlipText = new Storyboard();
            animateText = new DoubleAnimation();
            animateText.Duration = animationDuration;
            // The completion handler sets bAnimationComplete back to true after each run of the
            // flip animation.
            animateText.Completed += new EventHandler(animateText_Completed);
            sbFlipText.Children.Add(animateText);

            // Fully opaque colour with full red and green and no blue; the shadow uses 0.3 opacity
            // and depth 0, so it draws as a soft glow around the text and not as an offset shadow.
            Color dropColour = new Color();

            dropColour.A = 255;
            dropColour.R = 255;
            dropColour.G = 255;
            dropColour.B = 0;

            myDropShadowEffect = new DropShadowEffect();
            myDropShadowEffect.Color = dropColour;
            myDropShadowEffect.Direction = 100;
            myDropShadowEffect.Opacity = 0.3;
            myDropShadowEffect.ShadowDepth = 0;
        }

        void animateText_Completed(object sender, EventArgs e)
        {
            bAnimationComplete = true;
        }

        public void GetInitialData(XElement data)
        {            
            xData = data;            
            // Single throws unless exactly one FieldRef has the configured display name, so a
            // missing or duplicated field stops loading here.
            XElement xFieldRef = xData.Descendants("FieldRef").Single(item => item.Attribute("DisplayName").Value == WebPartProperties.TagCloudItemNameField);
            string sFieldType = xFieldRef.Attribute("Type").Value;
            string sFieldName = xFieldRef.Attribute("Name").Value;

            // Each Item's title is read from the attribute named by the field's internal Name. A
            // missing attribute gives a null Title, and the Split and ToLower calls further down
            // would then throw.
            List<CloudTagItem> cloudTagItemTemp = data.Descendants("Item").Select(item =>
                new CloudTagItem
                {
                    Title = (string)item.Attribute(sFieldName), 
                    IDs = (string)item.Attribute(WebPartProperties.ListIdField) 
                }).ToList();

            _cloudTagItems = new List<CloudTagItem>();

            // "Asc" and "Desc" order titles alphabetically; any other value keeps the XML order.
            // Each branch copies the items with a count of 0.
            if (WebPartProperties.SortByName == "Asc")
            {
                var sortedQuery = from x in cloudTagItemTemp
                                  orderby x.Title ascending
                                  select x;
                foreach (CloudTagItem xItem in sortedQuery)
                {
                    _cloudTagItems.Add(new CloudTagItem(xItem.Title, xItem.IDs, 0));
                }

            }
            else if (WebPartProperties.SortByName == "Desc")
            {
                var sortedQuery = from x in cloudTagItemTemp
                                  orderby x.Title descending
                                  select x;

                foreach (CloudTagItem xItem in sortedQuery)
                {
                    _cloudTagItems.Add(new CloudTagItem(xItem.Title, xItem.IDs, 0));
                }
            }
            else
            {
                foreach (CloudTagItem xItem in cloudTagItemTemp)
                {

                    _cloudTagItems.Add(new CloudTagItem(xItem.Title, xItem.IDs, 0));

                }
            }

            // Rich-text ("Note") fields carry HTML markup, so tags are stripped before grouping,
            // or the same word in different markup would form separate tags.
            if (sFieldType == "Note")
            {
                List<CloudTagItem> cloudTagItemTemp2 = new List<CloudTagItem>();
                foreach (CloudTagItem xItem in _cloudTagItems)
                {
                    cloudTagItemTemp2.Add(new CloudTagItem(StripHTMLTags(xItem.Title), xItem.IDs, xItem.Count));
                }
                _cloudTagItems.Clear();
                _cloudTagItems.AddRange(cloudTagItemTemp2);
            }

            _cloudTagItemsDisctinct = new List<CloudTagItem>();

            // The IndividualWord setting overrides the field's real type, so any field type can be
            // split into words.
            if (WebPartProperties.IndividualWord)
            {
                sFieldType = "IndividualWords";
            }

            switch (sFieldType)
            {
                // Choice values are split on ',' with no trimming. "Red,Blue" from item 1 and
                // "Red" from item 2 give Red with count 2 and IDs "1;2", and Blue with count 1 and
                // IDs "1". "Red, Blue" would yield " Blue", which is distinct from "Blue".
                case "MultiChoice":
                    List<CloudTagItem> mcItemList = new List<CloudTagItem>();

                    foreach (CloudTagItem xItem in _cloudTagItems)
                    {
                        CloudTagItem itemToAdd = xItem;
                        string[] options = itemToAdd.Title.Split(new Char[] { ',' });
                        foreach (string tagItem in options)
                        {
                            string newTag = tagItem;
                            mcItemList.Add(new CloudTagItem(newTag, itemToAdd.IDs, 0));
                        }
                    }

                    // Grouping on the exact title string is case-sensitive, so "Red" and "red"
                    // form two tags.
                    var mcTagGroup = from item in mcItemList
                                     group item by new { Title = item.Title } into gcs
                                     select gcs;

                    foreach (var tagItemGroup in mcTagGroup)
                    {
                        CloudTagItem tagItem = new CloudTagItem();

                        tagItem.Title = tagItemGroup.Key.Title;
                        tagItem.Count = tagItemGroup.Count();
                        bool bUseSeperator = false;

                        // Each group's ids are gathered by scanning the whole split list again, in
                        // list order, so the id order follows the sort chosen above. The first id
                        // is added without a separator.
                        foreach (CloudTagItem mcItem in mcItemList)
                        {
                            var mcItemToAdd = mcItem;
                            if (mcItemToAdd.Title == tagItem.Title)
                            {
                                if (!bUseSeperator)
                                {
                                    tagItem.IDs += mcItemToAdd.IDs;
                                    bUseSeperator = true;
                                }
                                else
                                    tagItem.IDs = tagItem.IDs + ";" + mcItemToAdd.IDs;
                            }
                        }
                        _cloudTagItemsDisctinct.Add(tagItem);
                    }
                    break;
                case "IndividualWords":
                    List<CloudTagItem> iwItemList = new List<CloudTagItem>();

                    foreach (CloudTagItem xItem in _cloudTagItems)
                    {
                        CloudTagItem itemToAdd = xItem;
                        // Splitting on single spaces gives empty strings for doubled or leading
                        // spaces; the IsNullOrEmpty check below drops those.
                        string[] options = itemToAdd.Title.Split(new Char[] { ' ' });
                        foreach (string tagItem in options)
                        {
                            string newTag = tagItem;
                            iwItemList.Add(new CloudTagItem(newTag, itemToAdd.IDs, 0));
                        }
                    }

                    var iwTagGroup = from item in iwItemList
                                     group item by new { Title = item.Title } into gcs
                                     select gcs;

                    foreach (var tagItemGroup in iwTagGroup)
                    {
                        if (!string.IsNullOrEmpty(tagItemGroup.Key.Title))
                        {
                            // A word is kept only if it passes the include list (or no include
                            // list is set) and is not on the exclude list. Both checks ignore
                            // case, but grouping does not.
                            if (IsWordInluded(tagItemGroup.Key.Title) && !IsWordExcluded(tagItemGroup.Key.Title))
                            {
                                CloudTagItem tagItem = new CloudTagItem();

                                tagItem.Title = tagItemGroup.Key.Title;
                                tagItem.Count = tagItemGroup.Count();
                                bool bUseSeperator = false;

                                foreach (CloudTagItem iwItem in iwItemList)
                                {
                                    var iwItemToAdd = iwItem;
                                    if (iwItemToAdd.Title == tagItem.Title)
                                    {
                                        if (!bUseSeperator)
                                        {
                                            tagItem.IDs += iwItemToAdd.IDs;
                                            bUseSeperator = true;
                                        }
                                        else
                                            tagItem.IDs = tagItem.IDs + ";" + iwItemToAdd.IDs;
                                    }
                                }
                                _cloudTagItemsDisctinct.Add(tagItem);
                            }
                        }
                    }
                    break;
                case "Note":
                    // Groups are formed case-sensitively but the ids are matched with ToLower.
                    // Titles "Tag" (id 1) and "tag" (id 2) therefore give two tags, each with
                    // count 1 and both with IDs "1;2".
                    var noteTagGroup = from item in _cloudTagItems
                                       group item by new { Title = item.Title } into gcs
                                       select gcs;

                    foreach (var tagItemGroup in noteTagGroup)
                    {
                        CloudTagItem tagItem = new CloudTagItem();

                        tagItem.Title = tagItemGroup.Key.Title;
                        tagItem.Count = tagItemGroup.Count();
                        bool bUseSeperator = false;

                        foreach (CloudTagItem item in _cloudTagItems)
                        {
                            var itemToAdd = item;
                            if (itemToAdd.Title.ToLower() == tagItem.Title.ToLower())
                            {
                                if (!bUseSeperator)
                                {
                                    tagItem.IDs += itemToAdd.IDs;
                                    bUseSeperator = true;
                                }
                                else
                                    tagItem.IDs = tagItem.IDs + ";" + itemToAdd.IDs;
                            }

                        }
                        _cloudTagItemsDisctinct.Add(tagItem);
                    }
                    break;
                default:
                    // Same grouping as the Note case: the count comes from case-sensitive groups,
                    // while ids are collected from every item whose title matches ignoring case.
                    var defaultTagGroup = from item in _cloudTagItems
                                          group item by new { Title = item.Title } into gcs
                                          select gcs;

                    foreach (var tagItemGroup in defaultTagGroup)
                    {
                        CloudTagItem tagItem = new CloudTagItem();

                        tagItem.Title = tagItemGroup.Key.Title;
                        tagItem.Count = tagItemGroup.Count();
                        bool bUseSeperator = false;

                        foreach (CloudTagItem item in _cloudTagItems)
                        {
                            var itemToAdd = item;
                            if (itemToAdd.Title.ToLower() == tagItem.Title.ToLower())
                            {
                                if (!bUseSeperator)
                                {
                                    tagItem.IDs += itemToAdd.IDs;
                                    bUseSeperator = true;
                                }
                                else
                                    tagItem.IDs = tagItem.IDs + ";" + itemToAdd.IDs;
                            }
                        }                        
                        _cloudTagItemsDisctinct.Add(tagItem);
                    }
                    break;

            }

            // Sum of all group counts. In word and choice mode a single item can add several to
            // it.
            this.iTotalTags = _cloudTagItemsDisctinct.Sum(item => item.Count);
            // Every group has a count of at least 1, so iMaxHits is at least 1 when any tag
            // survives grouping and filtering, and 0 when none does.
            this.iMaxHits = _cloudTagItemsDisctinct.Select(item => item.Count).DefaultIfEmpty().Max();

            FillTags();
        }

        private void FillTags()
        {
            tagBlocks = new List<TextBlock>();

            var uniqueSortedData = from item in _cloudTagItems
                                   select item;

            int count = 0;

            // Blocks are named _txtBlock0, _txtBlock1, and so on, in distinct-list order. The
            // counter advances before the try, so an item that throws leaves a gap in the
            // numbering.
            foreach (CloudTagItem xItem in _cloudTagItemsDisctinct)
            {
                TextBlock tb = new TextBlock()
                {
                    Name = "_txtBlock" + count++
                };
                tb.Text = xItem.Title;

                try
                {
                    // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                    // number. With iMaxHits 3, count 1 gives 6.67, so 7, and count 3 gives 20.
                    // This line only runs for a listed tag, so iMaxHits is at least 1 here.
                    int fontsize = Convert.ToInt32((Convert.ToDouble(MaxFontSize) / Convert.ToDouble(this.iMaxHits)) * xItem.Count);
                    if (fontsize == 0)
                    {
                        tb.FontSize = 1;
                    }

                    // Maps frequency onto 0 to 10 with the same rounding. With iMaxHits 4, count 1
                    // gives 2.5, so 2, band 0, and count 3 gives 7.5, so 8, band 3.
                    int colorRange = Convert.ToInt32((Convert.ToDouble(10) / Convert.ToDouble(this.iMaxHits) * xItem.Count));
                    Color WPFMinColor = WebPartProperties.FontColourMin;
                    Color WPFMaxColor = WebPartProperties.FontColourMax;

                    HslColor minCol = HslColor.FromRgb(WPFMinColor.R, WPFMinColor.G, WPFMinColor.B);
                    HslColor maxCol = HslColor.FromRgb(WPFMaxColor.R, WPFMaxColor.G, WPFMaxColor.B);

                    if (colorRange <= 2)
                    {
                        // The hue is minCol.Hue plus a quarter of (maxCol.Hue - minCol.Hue) times
                        // 5 minus the band multiplier, so the rarest band has the min colour's hue
                        // and the most frequent the max colour's. Saturation and lightness are
                        // taken from the min colour.
                        double hueRatio = ((maxCol.Hue - minCol.Hue) / 4) * 0;
                        double resultHue = hueRatio + minCol.Hue;

                        HslColor result = minCol;
                        result.Hue = resultHue;

                        tb.Foreground = new SolidColorBrush(result.ToColor());
                    }
                    else if (colorRange > 2 && colorRange <= 4)
                    {
                        double hueRatio = ((maxCol.Hue - minCol.Hue) / 4) * 1;
                        double resultHue = hueRatio + minCol.Hue;

                        HslColor result = minCol;
                        result.Hue = resultHue;

                        tb.Foreground = new SolidColorBrush(result.ToColor());
                    }
                    else if (colorRange > 4 && colorRange <= 6)
                    {
                        double hueRatio = ((maxCol.Hue - minCol.Hue) / 4) * 2;
                        double resultHue = hueRatio + minCol.Hue;

                        HslColor result = minCol;
                        result.Hue = resultHue;

                        tb.Foreground = new SolidColorBrush(result.ToColor());
                    }
                    else if (colorRange > 6 && colorRange <= 8)
                    {
                        double hueRatio = ((maxCol.Hue - minCol.Hue) / 4) * 3;
                        double resultHue = hueRatio + minCol.Hue;

                        HslColor result = minCol;
                        result.Hue = resultHue;

                        tb.Foreground = new SolidColorBrush(result.ToColor());
                    }
                    else
                    {
                        double hueRatio = ((maxCol.Hue - minCol.Hue) / 4) * 4;
                        double resultHue = hueRatio + minCol.Hue;

                        HslColor result = minCol;
                        result.Hue = resultHue;

                        tb.Foreground = new SolidColorBrush(result.ToColor());
                    }

                    // The joined ids travel in Tag and are split again on ';' when the tag is
                    // clicked.
                    tb.Tag = xItem.IDs;
                    // The configured scale is added to the proportional size, so it shifts every
                    // tag by the same amount.
                    tb.FontSize = fontsize + WebPartProperties.TagCloudItemFontScaleField;
                    tb.Margin = new Thickness(2, 2, 2, 2);

                    tb.MouseEnter += new MouseEventHandler(tB_MouseEnter);
                    tb.MouseLeave += new MouseEventHandler(tB_MouseLeave);
                    tb.MouseLeftButtonDown += new MouseButtonEventHandler(tB_MouseLeftButtonDown);


                    // The block is added only if every step above succeeds; any exception for an
                    // item is swallowed and that tag is simply not shown.
                    LayoutRoot.Children.Add(tb);
                    tagBlocks.Add(tb);
                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// A null include list lets every word through; a non-null list, even an empty one, admits
        /// only words found in it, ignoring case.
        /// </summary>
        private bool IsWordInluded(string Title)
        {
            if (WebPartProperties.IncludedWordsList != null)
            {
                foreach (string sWord in WebPartProperties.IncludedWordsList)
                {
                    if (sWord.ToLower() == Title.ToLower())
                    {
                        return true;
                    }
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// A null exclude list excludes nothing; otherwise a case-insensitive match excludes the
        /// word.
        /// </summary>
        private bool IsWordExcluded(string Title)
        {
            if (WebPartProperties.ExcludedWordsList != null)
            {
                foreach (string sWord in WebPartProperties.ExcludedWordsList)
                {
                    if (sWord.ToLower() == Title.ToLower())
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Clears the underline on every block in LayoutRoot, underlines the clicked one, and
        /// records its name so that tB_MouseLeave leaves it underlined. Then it sends the clicked
        /// tag's ids as the Items attribute of a TagCloudItemChanged element.
        /// </summary>
        private void tB_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            List<TextBlock> txtBlocks = new List<TextBlock>();
            txtBlocks = GetTextBoxes(LayoutRoot);

            foreach (TextBlock txtBlock in txtBlocks)
            {
                txtBlock.TextDecorations = null;
            }

            TextBlock tempBlock = (TextBlock)sender;
            tempBlock.TextDecorations = TextDecorations.Underline;

            selectedtextBlockName = tempBlock.Name;

            // Tag holds the ids joined with ';' by GetInitialData, so this gives one entry per
            // item in the tag's group, in grouping order.
            string[] ids = tempBlock.Tag.ToString().Split(';');

            FrameworkElement element = sender as FrameworkElement;

            XElement selectedItems = new XElement("TagCloudItemChanged", 
                new XAttribute("Items", WebPartControl.GetDelimitedString(ids))); 

            SendEvent(selectedItems);
        }

        /// <summary>
        /// Returns the WrapPanel's children cast to TextBlock. If the element is not a WrapPanel,
        /// the null dereference is caught and an empty list comes back. Non-TextBlock children come
        /// back as null entries, since as yields null rather than throwing.
        /// </summary>
        private List<TextBlock> GetTextBoxes(UIElement uiElement)
        {
            List<TextBlock> txtBlocks = new List<TextBlock>();
            try
            {
                WrapPanel wPanel = uiElement as WrapPanel;
                foreach (UIElement element in wPanel.Children)
                {
                    try
                    {
                        TextBlock txtBlock = element as TextBlock;
                        txtBlocks.Add(txtBlock);

                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
            return txtBlocks;
        }

        /// <summary>
        /// Forwards only when the page defined selectedItemChanged. The cast throws
        /// InvalidCastException if this control's Parent is not a TagCloudWebPart.LayoutRoot.
        /// </summary>
        public void SendEvent(XElement x)
        {
            if (function != null)
                // The LayoutRoot's SendEvent stamps the part's title as webPartSender.
                ((TagCloudWebPart.LayoutRoot)Parent).SendEvent(x);
        }

        /// <summary>
        /// Hovering away from any tag but the selected one removes its underline and makes its
        /// colour fully opaque, keeping the RGB. The cast fails if Foreground is not a
        /// SolidColorBrush.
        /// </summary>
        private void tB_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock tempBlock = (TextBlock)sender;
            if (tempBlock.Name != selectedtextBlockName)
            {
                tempBlock.TextDecorations = null;

                tempBlock.Foreground = new SolidColorBrush(Color.FromArgb(
                    255,
                    ((SolidColorBrush)tempBlock.Foreground).Color.R,
                    ((SolidColorBrush)tempBlock.Foreground).Color.G,
                    ((SolidColorBrush)tempBlock.Foreground).Color.B));
            }
        }

        /// <summary>
        /// Underlines the hovered tag and forces its alpha to 255 while keeping its RGB components.
        /// </summary>
        private void tB_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock tempBlock = (TextBlock)sender;
            tempBlock.TextDecorations = TextDecorations.Underline;
            tempBlock.Foreground = new SolidColorBrush(Color.FromArgb(
                    255,
                    ((SolidColorBrush)tempBlock.Foreground).Color.R,
                    ((SolidColorBrush)tempBlock.Foreground).Color.G,
                    ((SolidColorBrush)tempBlock.Foreground).Color.B));
        }

        /// <summary>
        /// Places a block from its PlaneProjection centre, which must be set, since a null
        /// projection throws. Depth drives size and opacity: Z 0 gives font 20 and alpha 200, Z
        /// -100 gives font 10 and alpha 100, and Z 100 gives font 30 with alpha capped at 255. The
        /// text is drawn in black.
        /// </summary>
        public void Redraw(double xOffset, double yOffset, TextBlock btnLink)
        {
            PlaneProjection proj = btnLink.Projection as PlaneProjection;

            double fontSize = (proj.CenterOfRotationZ + 200);
            btnLink.FontSize = 10 * (fontSize / 100);
            double alphaMinMax = proj.CenterOfRotationZ + 200;
            if (alphaMinMax > 255) alphaMinMax = 255;
            if (alphaMinMax < 0) alphaMinMax = 0;
            btnLink.Foreground = new SolidColorBrush(Color.FromArgb(Convert.ToByte(alphaMinMax), 0, 0, 0));

            // The block is centred on the projected point; Y is negated because screen Y grows
            // downward. ZIndex follows the rounded depth, so nearer tags draw on top.
            Canvas.SetLeft(btnLink, proj.CenterOfRotationX + xOffset - (btnLink.ActualWidth / 2));
            Canvas.SetTop(btnLink, (-proj.CenterOfRotationY) + yOffset - (btnLink.ActualHeight / 2));
            Canvas.SetZIndex(btnLink, Convert.ToInt32(proj.CenterOfRotationZ));
        }

        /// <summary>
        /// Builds the blocks from whatever GetInitialData has already stored, then prepares a
        /// projection turned 1 degree about Y.
        /// </summary>
        public void TagCloud_Loaded(object sender, RoutedEventArgs e)
        {
            FillTags();

            this.rotateTransform = new PlaneProjection();
            this.rotateTransform.RotationX = 0;
            this.rotateTransform.RotationY = 1;
            this.rotateTransform.RotationZ = 0;
        }

        void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
        }

        void LayoutRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method, so this detaches the handler added on enter.
            LayoutRoot.MouseMove -= new MouseEventHandler(LayoutRoot_MouseMove);
            runRotation = false;
        }

        void LayoutRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            LayoutRoot.MouseMove += new MouseEventHandler(LayoutRoot_MouseMove);
            runRotation = true;
        }

        /// <summary>
        /// Called once per rendered frame; the work is gated on runRotation so nothing happens
        /// while the pointer is outside LayoutRoot.
        /// </summary>
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {

            if (runRotation)
            {
            }
        }

        private string StripHTMLTags(string sHTMLString)
        {
            int iStart;
            int iEnd;

            // Removes the span from the first '<' through the first '>' until none is left or a
            // '>' comes before the first '<'. "<b>Hi</b> there" becomes "Hi</b> there", then "Hi
            // there". In "a > b <c>" the first '>' precedes the '<', so the loop stops and "<c>"
            // stays.
            for (iStart = sHTMLString.IndexOf('<'), iEnd = sHTMLString.IndexOf('>') + 1; iStart >= 0 && iEnd >= 0 && iStart < iEnd; iStart = sHTMLString.IndexOf('<'), iEnd = sHTMLString.IndexOf('>') + 1)
            {                
                sHTMLString = sHTMLString.Remove(iStart, iEnd - iStart);
            }   

            // Only &nbsp; is decoded. Other entities stay as written.
            sHTMLString = sHTMLString.Replace("&nbsp;", " ");

            return sHTMLString;
        }

        /// <summary>
        /// Resolves a colour from either a Colors property name or a hex string; anything it cannot
        /// parse falls back to Colors.Black.
        /// </summary>
        public static Color GetColorFromString(string colorString)
        {
            Type colorType = typeof(Colors);
            try
            {
                // First look for an existing untransparent color 
                object colorObj = colorType.InvokeMember(colorString, System.Reflection.BindingFlags.GetProperty, null, null, null);

                if (colorObj != null)
                    return (Color)colorObj;
            }
            catch { } // No existing color was found

            // Remove '#'
            colorString = colorString.Replace("#", "");
            if (!String.IsNullOrEmpty(colorString))
            {
                // Six digits are read as RRGGBB with full alpha, so "#FF8000" gives R 255, G 128,
                // B 0. Eight digits are read as AARRGGBB, so "#80FF0000" gives half-transparent
                // red. Non-hex digits throw FormatException, which is caught and falls through to
                // black.
                if (colorString.Length == 6)
                {
                    // RRGGBB
                    try
                    {
                        Byte alpha = (Byte)Convert.ToInt32(255);
                        Byte red = Convert.ToByte(colorString.Substring(0, 2), 16);
                        Byte green = Convert.ToByte(colorString.Substring(2, 2), 16);
                        Byte blue = Convert.ToByte(colorString.Substring(4, 2), 16);
                        return Color.FromArgb(alpha, red, green, blue);
                    }
                    catch { }
                }
                else if (colorString.Length == 8)
                {
                    // AARRGGBB
                    try
                    {
                        Byte alpha = Convert.ToByte(colorString.Substring(0, 2), 16);
                        Byte red = Convert.ToByte(colorString.Substring(2, 2), 16);
                        Byte green = Convert.ToByte(colorString.Substring(4, 2), 16);
                        Byte blue = Convert.ToByte(colorString.Substring(6, 2), 16);
                        return Color.FromArgb(alpha, red, green, blue);
                    }
                    catch { }
                }
            }
            return Colors.Black;
        }
    }
}
