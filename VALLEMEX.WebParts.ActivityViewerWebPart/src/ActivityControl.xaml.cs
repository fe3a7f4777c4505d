/*
 * Displays one activity as a set of areas: description, summary, four RACI role fields, and three
 * lists of links. Each setter loads its value and sets that area's background to white when the
 * value is present or to a fallback color when it is empty. Inputs, templates/guides and outputs
 * arrive as '|'-separated token strings. CreateElementFromTokenStringAddToPanel turns each token
 * into a text block, a plain hyperlink, or a button that works out a document library URL and a
 * form URL and asks page script to create a new document. URLs and the truncation width come from
 * the static WebPartProperties values, which must be set before any setter or click runs.
 */
using System;
using System.Windows.Controls;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Browser;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.ActivityViewerWebPart
{
    public partial class ActivityControl : UserControl
    {
        #region "Properties"

        public string Summary
        {
            get
            {
                return SummaryTextBox.Xaml;
            }
            set
            {
                SummaryTextBox.Load(value);
                // A null or empty summary paints both the text box and its scroll viewer in the
                // fallback color. Substring(1) strips the '#' because GetColorFromHexString
                // expects bare hex digits.
                if (!string.IsNullOrEmpty(value))
                {
                    SummaryTextBox.Background = new SolidColorBrush(Colors.White);
                    SummaryScrollViewer.Background = new SolidColorBrush(Colors.White);
                }
                else
                {
                    SummaryTextBox.Background = new SolidColorBrush(GetColorFromHexString("#f0f0f0".Substring(1)));
                    SummaryScrollViewer.Background = new SolidColorBrush(GetColorFromHexString("#f0f0f0".Substring(1)));
                }
            }
        }

        public string Responsible
        {
            get
            {
                return ResponsibleTextBlock.Text;
            }
            set
            {
                ResponsibleTextBlock.Text = value;
                // Each of the four RACI setters re-checks all four fields, so the shared
                // background reflects the combined state whatever order they are assigned in.
                IsRACIFieldEmpty();
            }
        }

        public string Accountable
        {
            get
            {
                return AccountableTextBlock.Text;
            }
            set
            {
                AccountableTextBlock.Text = value;
                IsRACIFieldEmpty();
            }
        }

        public string Consult
        {
            get
            {
                return ConsultTextBlock.Text;
            }
            set
            {
                ConsultTextBlock.Text = value;
                IsRACIFieldEmpty();
            }
        }

        public string Inform
        {
            get
            {
                return InformTextBlock.Text;
            }
            set
            {
                InformTextBlock.Text = value;
                IsRACIFieldEmpty();
            }
        }

        // Used to translate colors from Hex to Argb.
        public Color GetColorFromHexString(string s)
        {
            // Expects six hex digits without a leading '#', two per channel, and always uses full
            // alpha; e.g. "1a2b3c" yields R=26, G=43, B=60. Shorter input makes Substring throw
            // ArgumentOutOfRangeException, non-hex digits make Convert.ToByte throw
            // FormatException, and characters past the sixth are ignored.
            byte a = Convert.ToByte("FF", 16);
            byte r = Convert.ToByte(s.Substring(0, 2), 16);
            byte g = Convert.ToByte(s.Substring(2, 2), 16);
            byte b = Convert.ToByte(s.Substring(4, 2), 16);

            return Color.FromArgb(a, r, g, b);
        }

        public string Description
        {
            get
            {
                return DescriptionTextBlock.Text;
            }
            set
            {
                DescriptionTextBlock.Text = value;
                // Truncation only runs when the measured text is wider than the web part width
                // minus a 20-pixel margin. Otherwise the else branch removes any tooltip left from
                // an earlier, longer description.
                if (DescriptionTextBlock.ActualWidth > (WebPartProperties.Width - 20))
                {
                    ToolTip tt = new ToolTip();
                    TextBlock ttTextBlock = new TextBlock();

                    // Show the full text in a ToolTip and shorten the text until it fits the full width of WebPart minus 20
                    ttTextBlock.Text = DescriptionTextBlock.Text;
                    ttTextBlock.TextWrapping = TextWrapping.Wrap;
                    tt.Content = ttTextBlock;
                    DescriptionTextBlock.SetValue(ToolTipService.ToolTipProperty, tt);

                    DescriptionTextBlock.Text = DescriptionTextBlock.Text + "...";
                    while (DescriptionTextBlock.ActualWidth > WebPartProperties.Width - 20)
                    {
                        // Each pass removes four characters (the three dots plus one character of
                        // text) and appends the dots again, so the text shrinks by one character
                        // per pass; e.g. "Review budget..." becomes "Review budge...".
                        DescriptionTextBlock.Text = DescriptionTextBlock.Text.Remove(DescriptionTextBlock.Text.Length - 4);
                        DescriptionTextBlock.Text = DescriptionTextBlock.Text + "...";
                    }
                }
                else
                {
                    DescriptionTextBlock.SetValue(ToolTipService.ToolTipProperty, null);
                }
            }
        }

        #endregion
        
        public ActivityControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The four values are read back through the properties, so this sees the current TextBlock
        /// texts, including the one just assigned.
        /// </summary>
        private void IsRACIFieldEmpty()
        {
            // Check whether any one of RACI fields is filled. 
            // If no then we clear border, because it is enough if only one field is filled.
            if (!(string.IsNullOrEmpty(Responsible) && string.IsNullOrEmpty(Accountable) && string.IsNullOrEmpty(Consult) && string.IsNullOrEmpty(Inform)))
                RACIScrollViewer.Background = new SolidColorBrush(Colors.White);
            else
                RACIScrollViewer.Background = new SolidColorBrush(GetColorFromHexString("#f0f0f0".Substring(1)));
        }

        // Generic function to make an Inputs,Templates and Outputs wrap panels.
        private void CreateElementFromTokenStringAddToPanel(string value, WrapPanel panel)
        {
            // Old elements are cleared first, so a null or empty value leaves the panel empty;
            // empty entries between consecutive '|' separators are dropped by the split.
            panel.Children.Clear();
            if (string.IsNullOrEmpty(value)) return;
            // Example: "Plan|Spec;Docs/Spec.docx" gives two entries. "Plan" has one part and
            // becomes a TextBlock; "Spec;Docs/Spec.docx" has two parts and becomes a hyperlink.
            string[] valueEntries = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string valueEntry in valueEntries)
            {
                // This split keeps empty parts, so a trailing ';' still counts toward the part
                // count that picks the case below.
                var valueEntryParts = valueEntry.Split(new[] { ';' });
                UIElement path = null;
                switch (valueEntryParts.Length)
                {
                    // name;document library url;folder;form
                    case 4:
                        // Parts are name, library URL, folder and form. The button has no
                        // NavigateUri; all its work happens in the Click handler, which captures
                        // valueEntryParts and recomputes the URLs on every click.
                        var backButton = new HyperlinkButton { Content = (valueEntryParts[0]), Foreground = new SolidColorBrush(Colors.Blue) };
                        backButton.Margin = new Thickness(0, 0, 20, 0);
                        path = backButton;
                        backButton.Click += (sndr, e) =>
                        {
                            // Verify url to document libary
                            Uri validUri;
                            // A library URL that is not a well-formed absolute URI is kept only if
                            // Uri.TryCreate still parses it as absolute with an http or https
                            // scheme, in which case it is replaced by its normalized AbsoluteUri.
                            // Every other case throws before any script is invoked.
                            if (!Uri.IsWellFormedUriString(valueEntryParts[1], UriKind.Absolute))
                            {
                                if (Uri.TryCreate(valueEntryParts[1], UriKind.Absolute, out validUri))
                                {
                                    if (validUri.Scheme == Uri.UriSchemeHttp || validUri.Scheme == Uri.UriSchemeHttps)
                                    {
                                        // Writing back into the captured array means later clicks
                                        // on the same button start from the normalized URL.
                                        valueEntryParts[1] = validUri.AbsoluteUri;
                                    }
                                    else
                                    {
                                        throw new Exception(string.Format("Url to document libary is not well formed {0}", valueEntryParts[1]));
                                    }
                                }
                                else
                                {
                                    throw new Exception(string.Format("Url to document libary is not well formed {0}", valueEntryParts[1]));
                                }
                            }
                            // end of verify

                            Uri weburi = new Uri(WebPartProperties.WebURL);
                            UriBuilder uriBuilder;
                            // If relative path doesn't contain a list name we must to concatenate it manually.
                            // Possible situations are a list which is in the root of site and located in the subfolder of the site
                            // An absolute path can be constructed automatically. 
                            if (Path.IsPathRooted(valueEntryParts[1]))
                            {
                                // A rooted path is appended to WebURL as is, with no separator
                                // added.
                                uriBuilder = new UriBuilder(string.Format("{0}{1}", WebPartProperties.WebURL, valueEntryParts[1]));
                            }
                            else
                            {
                                Uri tmpuri = new Uri(valueEntryParts[1], UriKind.RelativeOrAbsolute);
                                if (!tmpuri.IsAbsoluteUri)
                                {
                                    // A relative path gets a '/' between WebURL and the path; an
                                    // absolute URI is used unchanged.
                                    uriBuilder = new UriBuilder(string.Format("{0}/{1}", WebPartProperties.WebURL, valueEntryParts[1]));
                                }
                                else
                                {
                                    uriBuilder = new UriBuilder(valueEntryParts[1]);
                                }
                            }

                            // With no host, scheme, host and port are all copied from the web URL.
                            // With the same host as the web URL, scheme and port are aligned to
                            // it. A library on another host keeps its own scheme and port.
                            if (string.IsNullOrWhiteSpace(uriBuilder.Host))
                            {
                                uriBuilder.Host = weburi.Host;
                                FixUriBuilderScheme(weburi, uriBuilder);
                                uriBuilder.Port = weburi.Port;
                            }
                            else
                            {
                                if (uriBuilder.Host == weburi.Host)
                                {
                                    FixUriBuilderScheme(weburi, uriBuilder);
                                    try
                                    {
                                        // If reading uriBuilder.Uri throws ArgumentException, the
                                        // port is copied anyway, the same as when the ports
                                        // differ.
                                        if (weburi.Port != uriBuilder.Uri.Port)
                                            uriBuilder.Port = weburi.Port;
                                    }
                                    catch (ArgumentException)
                                    {
                                        uriBuilder.Port = weburi.Port;
                                    }
                                }

                            }
                            // find url to Form located in Farm solutions library
                            // if source document contains only file name, automatically locate path to the document
                            // using default path (/Forms/TemplatesLibrary or OutputsLibrary)
                            string urlToEForm;
                            // A form value equal to its own file name has no directory part, so it
                            // is looked up under the library's Forms folder. With folder
                            // "Templates" and form "Form.xsn" the result is the library URL plus
                            // "/Forms/Templates/Form.xsn", with scheme, host and port taken from
                            // WebURL.
                            if (valueEntryParts[3] == Path.GetFileName(valueEntryParts[3]))
                            {
                                // it could be a sitecollection where installed site(farm solutions) is different
                                // from current. Change scheme, host and port to values from adress address line.
                                UriBuilder uriBuilderWebURL = new UriBuilder(WebPartProperties.WebURL);
                                UriBuilder uriBuilderDocLibraryUrl = new UriBuilder(uriBuilder.Uri);
                                uriBuilderDocLibraryUrl.Scheme = uriBuilderWebURL.Scheme;
                                uriBuilderDocLibraryUrl.Host = uriBuilderWebURL.Host;
                                uriBuilderDocLibraryUrl.Port = uriBuilderWebURL.Port;
                                urlToEForm = string.Format("{0}/Forms/{1}/{2}", uriBuilderDocLibraryUrl.Uri.AbsoluteUri,
                                    valueEntryParts[2], valueEntryParts[3]);
                                // Passing the concatenated string through Uri returns its escaped
                                // absolute form.
                                urlToEForm = new Uri(urlToEForm).AbsoluteUri;
                            }
                            else
                            {
                                // It could be a sitecollection where installed site(farm solutions) is different
                                // from current. Use site where web part is located.
                                UriBuilder uriBuilderWebURL = new UriBuilder(WebPartProperties.WebURL);
                                // A form value with a path is resolved against only the scheme and
                                // server of WebURL, so its path starts at the server root, and an
                                // absolute URI replaces the base entirely.
                                urlToEForm = new Uri(new Uri(uriBuilderWebURL.Uri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped)), valueEntryParts[3]).AbsoluteUri; 
                            }

                            // Arguments for the page function createNewDocumentWithProgID: form
                            // URL, library URL, program id and "false". HtmlPage.Window.Invoke
                            // calls the function by name, so the hosting page must define it.
                            string[] data = { urlToEForm, uriBuilder.Uri.ToString(), Convert.ToString("SharePoint.OpenDocuments"), "false" };
                            // create new document with program id
                            HtmlPage.Window.Invoke("createNewDocumentWithProgID", data);
                        };
                        break;
                    case 2:
                    case 3:
                        // Two- or three-part entries become ordinary links opened in a new window,
                        // and any third part is ignored. new Uri throws UriFormatException if
                        // MakeAbsUrl does not return absolute-URI text.
                        var hyperLinkButton = new HyperlinkButton { Content = (valueEntryParts[0]), NavigateUri = new Uri(MakeAbsUrl(valueEntryParts[1])), TargetName = "_blank", Foreground = new SolidColorBrush(Colors.Blue) };
                        hyperLinkButton.Margin = new Thickness(0, 0, 20, 0);
                        path = hyperLinkButton;
                        break;
                    default:
                        // Entries with one part, or with five or more, show only their name as
                        // non-clickable text.
                        path = new TextBlock { Text = valueEntryParts[0], Margin = new Thickness(0, 0, 20, 0) };
                        break;
                }

                panel.Children.Add(path);
            }
        }

        /// <summary>
        /// Copies the web URL's scheme into the builder when the two differ, and also when reading
        /// the builder's Uri throws ArgumentException.
        /// </summary>
        private static void FixUriBuilderScheme(Uri webUrl, UriBuilder documentLibaryPathBuilder)
        {
            try
            {
                if (webUrl.Scheme != documentLibaryPathBuilder.Uri.Scheme)
                    documentLibaryPathBuilder.Scheme = webUrl.Scheme;
            }
            catch (ArgumentException)
            {
                documentLibaryPathBuilder.Scheme = webUrl.Scheme;
            }
        }

        /// <summary>
        /// SetInputs, SetTemplatesGuides and SetOutputs share one pattern: a non-empty value gives
        /// the area a white background, an empty one the fallback color, and the panel is then
        /// rebuilt from the token string.
        /// </summary>
        public void SetInputs(string value)
        {
            if (!string.IsNullOrEmpty(value))
                InputScrollViewer.Background = new SolidColorBrush(Colors.White);
            else
                InputScrollViewer.Background = new SolidColorBrush(GetColorFromHexString("#f0f0f0".Substring(1)));
            CreateElementFromTokenStringAddToPanel(value, InputTextWrapPanel);
        }

        public void SetTemplatesGuides(string value)
        {
            if (!string.IsNullOrEmpty(value))
                TempGuidScrollViewer.Background = new SolidColorBrush(Colors.White);
            else
                TempGuidScrollViewer.Background = new SolidColorBrush(GetColorFromHexString("#f0f0f0".Substring(1)));
            
            CreateElementFromTokenStringAddToPanel(value, TemplatesGuidesWrapPanel);
        }

        public void SetOutputs(string value)
        {
            if (!string.IsNullOrEmpty(value))
                OutputScrollViewer.Background = new SolidColorBrush(Colors.White);
            else
                OutputScrollViewer.Background = new SolidColorBrush(GetColorFromHexString("#f0f0f0".Substring(1)));

            CreateElementFromTokenStringAddToPanel(value, OutputsWrapPanel);
        }

        private string MakeAbsUrl(string url)
        {
            // Any value not starting with "htt" in any letter case is treated as relative and
            // prefixed with WebPartWebURL with no separator, so the prefix must end in '/' or the
            // value must start with one; e.g. "Docs/a.docx" becomes WebPartWebURL + "Docs/a.docx".
            if (!url.ToLower().StartsWith("htt"))
            {
                return string.Format("{0}{1}", WebPartProperties.WebPartWebURL, url);
            }
            return url;
        }

        /// <summary>
        /// The Clear methods only empty a panel and leave its background unchanged; the Set methods
        /// also update the background.
        /// </summary>
        public void ClearTemplatesGuides()
        {
            TemplatesGuidesWrapPanel.Children.Clear();
        }

        public void ClearInputs()
        {
            InputTextWrapPanel.Children.Clear();
        }

        public void ClearOutputs()
        {
            OutputsWrapPanel.Children.Clear();
        }

        // Row will be hide and it will not be taken into account
        public void HideTemplatesGuides()
        {
            // Row index 3 of the Layout grid is assumed to hold the templates/guides area; a zero
            // height collapses it while its content stays in the tree.
            Layout.RowDefinitions[3].Height = new GridLength(0);
        }

        // by default row has its height (==Auto)
        public void ShowTemplatesGuides()
        {
            Layout.RowDefinitions[3].Height = GridLength.Auto;
        }
    }
}
