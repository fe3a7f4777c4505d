/*
 * Renders the items of a SharePoint list or document library as a jQuery sliderkit image carousel,
 * with a strip of thumbnails above one large panel per image. Before rendering, the
 * PropertiesInitialized getter checks the border thickness, the image column and the list. It
 * collects HTML messages in the shared PropertiesInitializedExceptionBuilder and throws them
 * together as one exception. RenderHtmlWebPartRenderMode writes script tags, a style block and a
 * control tree, reads the configured view into ListImageItem records and emits a thumbnail and a
 * panel for each record. IVersioningPersonalizable.Load and OnInit move a renamed saved property
 * into BorderThickness and have it saved again.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Serialization;
using Microsoft.SharePoint;
using System.Collections.Generic;
using System.Collections;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Image Carousel Web Part
    /// </summary>
    public class ImageCarouselWebPart : global::VALLEMEX.WebParts.DataWebPart, IVersioningPersonalizable
    {
        /// <summary>
        /// Name of the list column holding the image URL, editable in the tool pane and shared by
        /// all users. For generic lists, rendering looks this field up on every item, so it must
        /// exist on the list.
        /// </summary>
        [InitializationParameterName("imageColumnName")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Image Column Name")]
        [Category("Carousel - Required"),]
        public string ImageColumnName { get; set; }

        /// <summary>
        /// Optional column whose value becomes each image's title in generic lists; it is ignored
        /// when empty or when the item has no such field.
        /// </summary>
        [InitializationParameterName("imageColumnTitle")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Image Column Title")]
        [Category("Carousel - Optional")]
        public string ImageColumnTitle { get; set; }

        [InitializationParameterName("imageOffset")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Image Offset")]
        [Category("Carousel - Optional")]
        public string ImageOffset { get; set; }

        /// <summary>
        /// Border colour; a border is drawn only when ToColor returns a value for this string.
        /// </summary>
        [InitializationParameterName("WebPartBorderColor")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Border Color")]
        [Category("Carousel - Optional"),]
        public string WebPartBorderColor { get; set; }

        /// <summary>
        /// Stored under the initialization name WebPartBorderThickness; saved data under that old
        /// key is moved here by IVersioningPersonalizable.Load.
        /// </summary>
        [InitializationParameterName("WebPartBorderThickness")]
        [WebBrowsable(true)]
        [Personalizable(PersonalizationScope.Shared)]
        [WebDisplayName("Border Thickness")]
        [Category("Carousel - Optional"),]
        public string BorderThickness { get; set; }

        /// <summary>
        /// Not shown in the tool pane; GetListType fills it during validation with the list's base
        /// type name.
        /// </summary>
        [InitializationParameterName("listType")]
        public string ListType { get; set; }


        /// <summary>
        /// Validation runs in two stages: the border value is checked first and throws on its own,
        /// and the SharePoint lookups run only after that. Messages go into the builder shared with
        /// the base class, so any text already in it also triggers the throw.
        /// </summary>
        protected override bool PropertiesInitialized
        {
            get
            {
                //We need to check if the basic List properties are set
                bool baseProperties = base.PropertiesInitialized;
                // Adds a message when the thickness is negative or not numeric; an empty value
                // passes.
                IsWebPartBorderThicknessValid(this.PropertiesInitializedExceptionBuilder);

                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                //This property set is specific to the Image Slider WebPart
                IsImageColumnValid(this.PropertiesInitializedExceptionBuilder);
                // Also records the list type in ListType as a side effect, so reading this
                // property changes state.
                GetListType(this.PropertiesInitializedExceptionBuilder);

                if (PropertiesInitializedExceptionBuilder.Length > 0)
                {
                    throw new Exception(PropertiesInitializedExceptionBuilder.ToString());
                }

                // Returns the base class's result once both checks have added nothing to the
                // builder.
                return baseProperties;
            }
        }


        /// <summary>
        /// Package file name handed to the base class.
        /// </summary>
        protected override string XapFilename
        {
            get { return "vallemex.webparts.imagecarouselwebpart.xap"; }
        }

        protected override string WebPartName
        {
            get { return "ImageCarousel"; }
        }

        #region Field Validation
        private void IsWebPartBorderThicknessValid(StringBuilder PropertiesInitializedExceptionBuilder)
        {
            try
            {
                if (this.BorderThickness != null && this.BorderThickness.Length > 0)
                {
                    if (Convert.ToDouble(this.BorderThickness) < 0)
                    {
                        PropertiesInitializedExceptionBuilder.Append(@"<br><strong>The Border Thickness property must be greater then 0.</strong>");
                    }
                }
            }
            catch
            {
                PropertiesInitializedExceptionBuilder.Append(@"<br><strong>The Border Thickness property requires a numeric value.</strong>");
            }
        }

        /// <summary>
        /// An empty name yields a message without touching SharePoint. Otherwise the web at WebUrl
        /// is opened under the current site collection and disposed by the using block.
        /// </summary>
        private void IsImageColumnValid(StringBuilder exceptionBuilder)
        {
            if (string.IsNullOrEmpty(ImageColumnName))
            {
                exceptionBuilder.Append(@"<br><strong>Image Column Name is empty.</strong>");
            } // / !string.IsNullOrEmpty
            else
            {
                using (SPWeb web = SPContext.Current.Site.OpenWeb(this.WebUrl))
                {
                    try
                    {
                        // GetField throws when no field matches, and so does a missing list, so
                        // either case ends in the same message. The result itself is discarded,
                        // because only the exception matters.
                        SPField currentField = web.Lists[this.List].Fields.GetField(this.ImageColumnName);
                    }
                    catch (Exception)
                    {
                        exceptionBuilder.Append(String.Format("<br><strong>Unable to find the Image Column Name field {0} on the list {1}", this.ImageColumnName, this.List));
                    }
                }
            } // /else string not empty
        }

        /// <summary>
        /// Opens the web again and reads the base type of the configured list. Only GenericList and
        /// DocumentLibrary set ListType; other base types leave it unchanged and add no message.
        /// </summary>
        private void GetListType(StringBuilder exceptionBuilder)
        {
            using (SPWeb web = SPContext.Current.Site.OpenWeb(this.WebUrl))
            {
                // Holds the base type name once the list is found, so that it can go into the
                // error message. If the list lookup itself throws, it is still empty and the
                // message shows "()".
                string lt = "";
                try
                {
                    SPList currentList = web.Lists[this.List];
                    lt = currentList.BaseType.ToString();
                    if (currentList.BaseType == SPBaseType.GenericList)
                        ListType = SPBaseType.GenericList.ToString();
                    else if (currentList.BaseType == SPBaseType.DocumentLibrary)
                        ListType = SPBaseType.DocumentLibrary.ToString();
                }
                catch (Exception)
                {
                    exceptionBuilder.Append(string.Format("Incorrect list type ({0}) for image list.", lt));
                }
            } // /SpWeb
        }

        #endregion

        /// <summary>
        /// Writes the script tags straight to the writer, then builds the carousel as a control
        /// tree and renders it in one call at the end. The scripts therefore come before the markup
        /// in the output.
        /// </summary>
        protected override void RenderHtmlWebPartRenderMode(HtmlTextWriter writer)
        {
            string listClientId = String.Format("{0}_WebPart", ClientID);
            HtmlGenericControl parentDiv = new HtmlGenericControl("div");
            parentDiv.Attributes["align"] = "center";
            StringBuilder parentStyle = new StringBuilder();
            // Example: thickness "2" and colour "#ff0000" give "border: 2px solid #ff0000;". The
            // thickness is inserted as text, without being parsed again here.
            if (this.WebPartBorderColor.ToColor().HasValue) parentStyle.Append(@"border: " + this.BorderThickness + "px solid " + this.WebPartBorderColor + ";");
            parentDiv.Attributes["style"] = parentStyle.ToString();

            #region Scripts

            // jQuery core is written first because the three plugin scripts after it extend jQuery
            // and need it already loaded.
            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.WriteAttribute("src", "http://ajax.googleapis.com/ajax/libs/jquery/1.3.2/jquery.min.js");
            writer.Write('>');
            writer.WriteEndTag("script");

            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.WriteAttribute("src", "/_layouts/jquery/jquery.sliderkit.1.5.1.pack.js");
            writer.Write('>');
            writer.WriteEndTag("script");

            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.WriteAttribute("src", "/_layouts/jquery/jquery.easing.1.3.min.js");
            writer.Write('>');
            writer.WriteEndTag("script");

            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.WriteAttribute("src", "/_layouts/jquery/jquery.mousewheel.min.js");
            writer.Write('>');
            writer.WriteEndTag("script");

            // Inline start-up script: when the window has loaded, it turns every element with
            // class photosgallery-std into a slider. That class is put on the slider div further
            // down, and the options set five visible thumbnails, wheel and keyboard control,
            // sliding panels and wrap-around.
            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.Write('>');
            writer.Write("jQuery(window).load(function () {");
            writer.Write("jQuery('.photosgallery-std').sliderkit({ ");
            writer.Write("mousewheel: true,");
            writer.Write("keyboard: true,");
            writer.Write("shownavitems: 5,");
            writer.Write("auto: false,");
            writer.Write("panelfx: 'sliding',");
            writer.Write("circular: true");
            writer.Write("});");
            writer.Write("});");
            writer.WriteEndTag("script");

            HtmlGenericControl styleControl = new HtmlGenericControl("style");
            styleControl.Attributes["type"] = "text/css";

            // The CSS sizes fit together: each panel image is 490 by 368 pixels and has 50 pixels
            // of left padding, and the two 50-pixel go buttons sit at the left and right edges. 50
            // + 490 + 50 gives the 590-pixel gallery width.
            StringBuilder style = new StringBuilder();

            style.Append("/*---------------------------------");
            style.Append("*Sliderkit-Core");
            style.Append("*---------------------------------*/");
            style.Append(".sliderkit { display: none; position: relative; overflow: hidden; text-align: left; margin: 0px 0px 0px 0px; }");
            style.Append(".sliderkit a, .sliderkit a:hover { text-decoration: none; }");
            style.Append(".sliderkit a:focus { /*outline: 1px dotted #000; optional*/ }");
            style.Append(".sliderkit img { border: 0; }");
            style.Append("/*---------------------------------");
            style.Append("*  Navigation");
            style.Append("*---------------------------------*/");
            style.Append(".sliderkit .sliderkit-nav { z-index: 10; position: absolute; text-align: center; }");
            style.Append("/* Nav > Clip */");
            style.Append(".sliderkit .sliderkit-nav-clip { position: relative; overflow: hidden; margin: 0 auto; }");
            style.Append(".sliderkit .sliderkit-nav-clip ul { position: relative; left: 0; top: 0; list-style: none; margin: 0; padding: 0; }");
            style.Append(".sliderkit .sliderkit-nav-clip ul li { float: left; }");
            style.Append(".sliderkit .sliderkit-nav-clip ul li a { display: block; overflow: hidden; }");
            style.Append("/*---------------------------------");
            style.Append("*  Buttons");
            style.Append("*---------------------------------*/");
            style.Append(".sliderkit .sliderkit-btn { z-index: 10; }");
            style.Append("/*---------------------------------");
            style.Append("*  Panels");
            style.Append("*---------------------------------*/");
            style.Append(".sliderkit .sliderkit-panel { z-index: 1; position: absolute; }");
            style.Append(".sliderkit .sliderkit-panel-active { z-index: 5; }");
            style.Append(".sliderkit .sliderkit-panel-old { z-index: 4; }");
            style.Append("/* Panels > Overlay */");
            style.Append(".sliderkit .sliderkit-panel .sliderkit-panel-textbox { position: absolute; z-index: 1; }");
            style.Append(".sliderkit .sliderkit-panel .sliderkit-panel-text { position: absolute; z-index: 3; top: 0; left: 0; }");
            style.Append(".sliderkit .sliderkit-panel .sliderkit-panel-overlay { position: absolute; z-index: 2; top: 0; left: 0; }");
            style.Append(".sliderkit .sliderkit-panel img { width: 490px; height: 368px; }");

            style.Append("/*---------------------------------");
            style.Append("*photosgallery-std");
            style.Append("*---------------------------------*/");

            // The 76 pixels of bottom padding make room for the nav bar placed at top 368px: a
            // 50-pixel thumbnail with 3 pixels of padding on each side is 56 pixels tall, plus 10
            // pixels of nav padding above and below.
            style.Append(".photosgallery-std { width: 590px; height: 368px; padding: 0px 0px 76px 0px; }");

            style.Append("/* Navbar */");
            // A width of 470 plus 10 pixels of padding on each side makes 490, and the 50-pixel
            // left margin lines the bar up under the panel image.
            style.Append(".photosgallery-std .sliderkit-nav { left: 0; top: 368px; width: 470px; padding: 10px; margin-left: 50px; background: #000; }");
            style.Append(".photosgallery-std .sliderkit-nav-clip ul li { float: left; margin: 0; }");
            style.Append(".photosgallery-std .sliderkit-nav-clip ul li a { display: block; width: 75px; height: 50px; overflow: hidden; margin: 0; padding: 3px; }");
            style.Append(".photosgallery-std .sliderkit-nav-clip ul li.sliderkit-selected a { padding: 0; border: 3px solid #fff; }");
            style.Append("/* Buttons */");
            style.Append(".photosgallery-std .sliderkit-btn { position: absolute; top: 0; }");
            style.Append(".photosgallery-std .sliderkit-btn span { display: none; }");
            style.Append(".photosgallery-std .sliderkit-btn-disable { opacity: 0.3 /*can be set to any value until 1*/; filter: alpha(opacity=30); cursor: default; }");
            style.Append(".photosgallery-std .sliderkit-btn-disable a:hover { cursor: default; }");
            style.Append("/* Navbar buttons */");
            // Arrows are drawn from a sprite image; the background-position offsets in the
            // following rules pick each arrow and its hover state.
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-btn a { display: block; width: 15px; height: 76px; background: transparent url('/_layouts/images/VALLEMEX/arrows-h.png') no-repeat center 0; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-btn a:visited { border: border: 3px solid #fff; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-nav-prev { left: 10px; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-nav-next { right: 10px; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-nav-prev a { background-position: -89px center; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-nav-next a { background-position: -108px center; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-nav-prev a:hover, .photosgallery-std .sliderkit-nav .sliderkit-nav-prev a:focus { background-position: -126px center; }");
            style.Append(".photosgallery-std .sliderkit-nav .sliderkit-nav-next a:hover, .photosgallery-std .sliderkit-nav .sliderkit-nav-next a:focus { background-position: -145px center; }");
            style.Append("/* Panels buttons */");
            style.Append(".photosgallery-std .sliderkit-go-btn { position: absolute; width: 50px; height: 375px; top: 0px; background-color: #fff; }");
            style.Append(".photosgallery-std .sliderkit-go-prev { left: 0px; }");
            style.Append(".photosgallery-std .sliderkit-go-next { right: 0px; }");
            style.Append(".photosgallery-std .sliderkit-go-btn a { display: block; cursor: pointer; background-color: #fff; background-repeat: no-repeat; background-position: center center; background: url('/_layouts/images/VALLEMEX/arrows-default.png') 0 0; height: 120px; text-align: center; outline: 0; margin-top: 150px; }");
            style.Append(".photosgallery-std .sliderkit-go-prev a { background-position: -84px -40px; }");
            style.Append(".photosgallery-std .sliderkit-go-prev a:hover { background-position: -84px -240px; }");
            style.Append(".photosgallery-std .sliderkit-go-next a { background-position: 0 -40px; }");
            style.Append(".photosgallery-std .sliderkit-go-next a:hover { background-position: 0 -240px; }");
            style.Append(".photosgallery-std .sliderkit-btn-disable a { opacity: 0; /*can be set to any value until 1*/ filter: alpha(opacity=0); cursor: default; }");
            style.Append(".photosgallery-std .sliderkit-go-btn span { display: none; }");
            style.Append("/* Panel */");
            style.Append(".photosgallery-std .sliderkit-panel { top: 0; padding-left: 50px; }");
            style.Append("/* Panel > Textbox */");
            style.Append(".photosgallery-std .sliderkit-panel .sliderkit-panel-textbox { top: 306px; left: 0; margin: 0px 0px 0px 50px; height: 65px; width: 490px; }");
            style.Append(".photosgallery-std .sliderkit-panel .sliderkit-panel-text { height: 45px; padding: 5px 15px; font-size: 1.0em; color: #fff; }");
            style.Append(".photosgallery-std .sliderkit-panel .sliderkit-panel-text h4 { height: auto; margin: 0 0 2px; line-height: 1.1em; font-size: 1.1em; font-weight: bold; border: none; }");
            style.Append(".photosgallery-std .sliderkit-panel .sliderkit-panel-overlay { height: 63px; width: 490px; background: #000; opacity: 0.6; filter: alpha(opacity=60); }");
            style.Append("#content .sliderkit ul, #content .customtabs ul { margin: 0; }");

            styleControl.InnerHtml = style.ToString();


            parentDiv.Controls.Add(styleControl);

            // Both class names are needed: sliderkit carries the core rules and photosgallery-std
            // carries the layout and is the selector used by the start-up script.
            HtmlGenericControl slider = new HtmlGenericControl("div");
            slider.Attributes["class"] = "sliderkit photosgallery-std";


            /////////////////////////////////////////////////////////
            //Toolbox
            /////////////////////////////////////////////////////////
            HtmlGenericControl sliderKitNav = new HtmlGenericControl("div");
            sliderKitNav.Attributes["class"] = "sliderkit-nav";
            slider.Controls.Add(sliderKitNav);

            HtmlGenericControl sliderKitNavClip = new HtmlGenericControl("div");
            sliderKitNavClip.Attributes["class"] = "sliderkit-nav-clip";
            sliderKitNav.Controls.Add(sliderKitNavClip);

            // The thumbnail list is filled after the images are read and is then added to the clip
            // div.
            HtmlGenericControl ul = new HtmlGenericControl("ul");

            List<ListImageItem> imageList = new List<ListImageItem>();

            // Opens the site and web from the absolute URL; both are disposed before any markup is
            // built, and only the plain ListImageItem records are used after this block.
            using (SPSite site = new SPSite(AbsoluteWebUrl))
            using (SPWeb web = site.OpenWeb())
            {
                SPList list = web.Lists[this.List];
                // ListViewId must parse as a GUID; otherwise the Guid constructor throws a
                // FormatException. Items come from this view, so its filter, sort and row limit
                // decide which images appear and in what order.
                SPView view = list.Views[new Guid(this.ListViewId)];
                SPListItemCollection items = list.GetItems(view);

                switch (list.BaseType)
                {
                    case SPBaseType.DocumentLibrary:
                        // For libraries, the file's server-relative URL is the image, the file
                        // name becomes the title and the file's Title property becomes the
                        // description. Items with no file are skipped.
                        foreach (SPListItem itemFile in items)
                        {
                            if (itemFile.File == null) continue;
                            ListImageItem imageItem = new ListImageItem(
                                itemFile.File.ServerRelativeUrl, 
                                itemFile.File.Name,
                                itemFile.File.Title);
                            imageList.Add(imageItem);
                        }
                        break;
                    case SPBaseType.GenericList:
                    // Any base type other than DocumentLibrary is read through ImageColumnName,
                    // which therefore must exist on every item.
                    default:
                        foreach (SPListItem item in items)
                        {
                            string field = Convert.ToString(item[item.Fields.GetField(ImageColumnName).InternalName]);
                            // A hyperlink field stores its value as URL and description together,
                            // so SPFieldUrlValue takes out just the URL; any other field type is
                            // used as its plain string value.
                            if (item.Fields.GetField(ImageColumnName) is SPFieldUrl) field = new SPFieldUrlValue(field).Url;

                            string ititle = String.Empty;
                            if (!String.IsNullOrEmpty(this.ImageColumnTitle))
                            {
                                if (item.Fields.ContainsField(this.ImageColumnTitle))
                                {
                                    ititle = Convert.ToString(item[item.Fields.GetField(ImageColumnTitle).InternalName]);                                
                                }
                            }

                            // List items get no description, so their panel paragraph renders
                            // empty.
                            ListImageItem imageItem = new ListImageItem(field, ititle, String.Empty);

                            imageList.Add(imageItem);
                        }
                        break;
                }

                
            } // / using this.web

            // First pass over the records: each one becomes a 75 by 50 thumbnail link in the nav
            // strip. The panel pass below uses the same list in the same order, so the nth
            // thumbnail and the nth panel belong to the same image.
            foreach (ListImageItem imageRow in imageList)
            {
                var imageItem = imageRow;
                HtmlGenericControl imageListItem = new HtmlGenericControl("li");
                HtmlAnchor anchor = new HtmlAnchor();
                anchor.HRef = "#";
                anchor.Attributes["rel"] = "nofollow";
                anchor.Title = imageItem.Title;
                HtmlImage imgItem = new HtmlImage();
                imgItem.Src = imageItem.ImageUrl;
                imgItem.Alt = imageItem.Title;
                imgItem.Width = 75;
                imgItem.Height = 50;

                anchor.Controls.Add(imgItem);

                imageListItem.Controls.Add(anchor);
                ul.Controls.Add(imageListItem);
            }

            sliderKitNavClip.Controls.Add(ul);

            // Previous and next buttons for the thumbnail strip. Their empty spans are hidden by
            // the CSS, and the arrows come from the sprite backgrounds.
            HtmlGenericControl sliderKitBtnPrev = new HtmlGenericControl("div");
            sliderKitBtnPrev.Attributes["class"] = "sliderkit-btn sliderkit-nav-btn sliderkit-nav-prev";
            HtmlAnchor aKBtnPrev = new HtmlAnchor();
            aKBtnPrev.Attributes["rel"] = "nofollow";
            aKBtnPrev.HRef = "#";
            aKBtnPrev.Title = "Previous Set";

            HtmlGenericControl kBtnPrevSpan = new HtmlGenericControl("span");
            aKBtnPrev.Controls.Add(kBtnPrevSpan);

            sliderKitBtnPrev.Controls.Add(aKBtnPrev);

            sliderKitNav.Controls.Add(sliderKitBtnPrev);

            HtmlGenericControl sliderKitBtnNext = new HtmlGenericControl("div");
            sliderKitBtnNext.Attributes["class"] = "sliderkit-btn sliderkit-nav-btn sliderkit-nav-next";
            HtmlAnchor aKBtnNext = new HtmlAnchor();
            aKBtnNext.Attributes["rel"] = "nofollow";
            aKBtnNext.HRef = "#";
            aKBtnNext.Title = "Next Set";

            HtmlGenericControl kBtnNextSpan = new HtmlGenericControl("span");
            aKBtnNext.Controls.Add(kBtnNextSpan);

            sliderKitBtnNext.Controls.Add(aKBtnNext);

            sliderKitNav.Controls.Add(sliderKitBtnNext);

            /////////////////////////////////////////////////////////
            //New panels
            /////////////////////////////////////////////////////////
            HtmlGenericControl sliderKitPanels = new HtmlGenericControl("div");
            sliderKitPanels.Attributes["class"] = "sliderkit-panels";

            // Large previous and next buttons on either side of the panel area, placed before the
            // panels inside the same container.
            HtmlGenericControl divGoBtnPrev = new HtmlGenericControl("div");
            divGoBtnPrev.Attributes["class"] = "sliderkit-btn sliderkit-go-btn sliderkit-go-prev";
            HtmlAnchor aGoPrev = new HtmlAnchor();
            aGoPrev.Attributes["rel"] = "nofollow";
            aGoPrev.HRef = "#";
            aGoPrev.Title = "Previous Image";

            HtmlGenericControl divGioBtnPrevSpan = new HtmlGenericControl("span");
            aGoPrev.Controls.Add(divGioBtnPrevSpan);

            divGoBtnPrev.Controls.Add(aGoPrev);

            sliderKitPanels.Controls.Add(divGoBtnPrev);

            HtmlGenericControl divGoBtnNext = new HtmlGenericControl("div");
            divGoBtnNext.Attributes["class"] = "sliderkit-btn sliderkit-go-btn sliderkit-go-next";
            HtmlAnchor aGoNext = new HtmlAnchor();
            aGoNext.Attributes["rel"] = "nofollow";
            aGoNext.HRef = "#";
            aGoNext.Title = "Next Image";

            HtmlGenericControl divGioBtnNextSpan = new HtmlGenericControl("span");
            aGoNext.Controls.Add(divGioBtnNextSpan);

            divGoBtnNext.Controls.Add(aGoNext);

            sliderKitPanels.Controls.Add(divGoBtnNext);


            // Second pass: one panel per record. The image links to its own URL in a new window,
            // and a text box holds the title, the description and a dark overlay behind them.
            foreach (ListImageItem imageRow in imageList)
            {
                var imageItem = imageRow;

                HtmlGenericControl divPanel = new HtmlGenericControl("div");
                divPanel.Attributes["class"] = "sliderkit-panel";
                HtmlAnchor aPanel = new HtmlAnchor();
                aPanel.HRef = imageItem.ImageUrl;
                aPanel.Target = "_blank";
                HtmlImage imgItem = new HtmlImage();
                imgItem.Src = imageItem.ImageUrl;
                imgItem.Alt = imageItem.Title;
                aPanel.Controls.Add(imgItem);
                divPanel.Controls.Add(aPanel);

                HtmlGenericControl divTextBox = new HtmlGenericControl("div");
                divTextBox.Attributes["class"] = "sliderkit-panel-textbox";
                divPanel.Controls.Add(divTextBox);

                HtmlGenericControl divText = new HtmlGenericControl("div");
                divText.Attributes["class"] = "sliderkit-panel-text";
                HtmlGenericControl h4Title = new HtmlGenericControl("h4");
                // InnerText HTML-encodes the title, so markup in list data is shown as text rather
                // than parsed.
                h4Title.InnerText = imageItem.Title;
                divText.Controls.Add(h4Title);
                HtmlGenericControl pDescription = new HtmlGenericControl("p");
                pDescription.InnerText = imageItem.Description;
                divText.Controls.Add(pDescription);
                divTextBox.Controls.Add(divText);

                HtmlGenericControl divOverlay = new HtmlGenericControl("div");
                divOverlay.Attributes["class"] = "sliderkit-panel-overlay";
                divTextBox.Controls.Add(divOverlay);

                sliderKitPanels.Controls.Add(divPanel);
            }

            ///////////////////////////////////
            slider.Controls.Add(sliderKitPanels);
            ///////////////////////////////////
            parentDiv.Controls.Add(slider);
            ///////////////////////////////////

            parentDiv.RenderControl(writer);
            #endregion
        }
        
        /// <summary>
        /// Looks up the field named by ImageColumnTitle and returns the field object's ToString
        /// result. Any exception from the lookup yields an empty string.
        /// </summary>
        private string GetFieldValue(SPItem item, string fieldName)
        {
            try
            {
                return item.Fields.GetField(ImageColumnTitle).ToString();
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Set by Load when an old property value has been moved, so that OnInit can ask for the
        /// data to be saved again.
        /// </summary>
        bool _dirty = false;
        #region IVersioningPersonalizable Members
        /// <summary>
        /// Handles upgrading of saved properties from previous version.
        /// </summary>
        /// <param name="unknownProperties">The property bag that contains list of 
        /// unknown properties.</param>
        void IVersioningPersonalizable.Load(IDictionary unknownProperties)
        {
            // Called with the saved properties that no longer match a member. Only the key
            // WebPartBorderThickness is moved into BorderThickness; every other key is left
            // untouched.
            if (unknownProperties == null) { return; }
            //renaming WebPartBorderThickness to BorderThickness
            foreach (DictionaryEntry entry in unknownProperties)
            {
                if (entry.Key.ToString() == "WebPartBorderThickness")
                {
                    BorderThickness = entry.Value.ToString();
                    _dirty = true;
                }
            }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Personalization is marked dirty only once the base initialization has run and
            // PageWebParts is available. The flag is then cleared so that the migration is
            // requested a single time.
            if (_dirty && null != PageWebParts)
            {
                SetPersonalizationDirty();
                _dirty = false;
            }
        }

        /// <summary>
        /// Holds the URL, title and description of one image; the values are fixed by the
        /// constructor and read by both rendering passes.
        /// </summary>
        private class ListImageItem
        {
            public string ImageUrl { get; private set; }
            public string Title { get; private set; }
            public string Description { get; private set; }

            public ListImageItem(string imageUrl, string imageTitle, string imageDescription)
            {
                this.ImageUrl = imageUrl;
                this.Title = imageTitle;
                this.Description = imageDescription;
            }
        }
    }
}
