/*
 * Renders a SharePoint web part that hosts a Silverlight application, or falls back to HTML
 * output, and passes the application its settings as one comma-separated initParams string.
 * RenderContents first builds an optional license response from an encrypted key in the root
 * web.config. It then checks the subclass's PropertiesInitialized and assembles initParams from
 * fixed values plus every property tagged with InitializationParameterNameAttribute. Finally it
 * picks Silverlight or HTML output from WebPartRenderMode and the browser's user agent. Field-list
 * properties are resolved to internal field names by opening the configured web and list. The
 * web.config license entry and the assembly lookup are cached in static fields shared by every
 * instance in the app domain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using Microsoft.Win32;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;

using VALLEMEX.WebParts.Browser;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.Common.Security;
using VALLEMEX.WebParts.Reflection;

namespace VALLEMEX.WebParts
{
    /// <summary>
    /// Subclasses supply the XAP file name, the web part name and whether their configuration is
    /// complete; rendering, licensing and parameter passing are handled here.
    /// </summary>
    public abstract class SilverlightWebPart : WebPart
    {
        /// <summary>
        /// The xap file location for all .xap files for VALLEMEX web parts.
        /// </summary>
        private const string c_xapLocation = "/_layouts/vallemex/";
        /// <summary>
        /// The primary assembly name.
        /// </summary>
        private const string c_assemblyName = "VALLEMEX.WebParts";
        /// <summary>
        /// Written into the minRuntimeVersion object parameter and the install link, and its Major
        /// part (4) is what RenderContents hands to the user agent check.
        /// </summary>
        private const string c_minimumSilverlightRuntimeVersion = "4.0.50826.0";

        /// <summary>
        /// The web.config license key.
        /// </summary>
        private static KeyValueConfigurationElement _webConfigLicense;
        /// <summary>
        /// The web.config license key attempted read.
        /// </summary>
        private static bool _webConfigLicenseReadAttempt = false;
        /// <summary>
        /// The web.config license synchronization lock.
        /// </summary>
        private static readonly object _webConfigLicenseSync = new object();
        /// <summary>
        /// Reflection domain assembly.
        /// </summary>
        private static DomainAssemblyInfo.DomainAssemblyInfoDictionary _assemblyInfoItems;
        /// <summary>
        /// Reflection lock.
        /// </summary>
        private static Object _reflectionLock = new Object();
        /// <summary>
        /// Created lazily by PropertiesInitializedExceptionBuilder; there is one per web part
        /// instance, unlike the static caches above.
        /// </summary>
        private StringBuilder _propertiesInitializedExceptionBuilder;
        /// <value>
        /// <c>true</c> if [properties initialized]; otherwise, <c>false</c>.
        /// </value>
        protected abstract bool PropertiesInitialized { get; }
        /// <summary>
        /// Gets the XAP filename.
        /// </summary>
        /// <value>
        /// The XAP filename.
        /// </value>
        protected abstract string XapFilename { get; }
        /// <summary>
        /// Gets the name of the web part.
        /// </summary>
        /// <value>
        /// The name of the web part.
        /// </value>
        protected abstract string WebPartName { get; }

        /// <summary>
        /// Holds the enum's zero value until an editor picks a mode in the tool pane.
        /// </summary>
        private WebPartRenderMode _webPartRenderMode;
        /// <summary>
        /// Shared personalization stores one mode for all users of the page, and WebBrowsable
        /// exposes it in the tool pane under the optional category.
        /// </summary>
        [WebDisplayName("Web Part Rendering Mode")]
        [WebBrowsable(true)]
        [WebDescription("Select the mode the web part will render itself with.")]
        [Category("Web Part - Optional")]
        [Personalizable(PersonalizationScope.Shared)]
        public WebPartRenderMode WebPartRenderMode
        {
            get { return _webPartRenderMode; }
            set { _webPartRenderMode = value; }
        }

        /// <summary>
        /// The tag makes GetParameterizedList, which also scans non-public properties, emit this as
        /// webPartWebUrl followed by the absolute URL of the current web; it needs a SharePoint
        /// request context.
        /// </summary>
        [InitializationParameterName("webPartWebUrl")]
        protected string WebPartWebUrl
        {
            get
            {
                return SPContext.Current.Web.Url.ToString();
            }
        }
        /// <summary>
        /// Gets the web config license.
        /// </summary>
        /// <returns></returns>
        private String WebConfigLicense
        {
            get
            {
                // read and store license if available
                if (!_webConfigLicenseReadAttempt)
                {
                    // Double-checked locking: the unlocked test keeps later reads lock-free, and
                    // the second test inside the lock stops two simultaneous first requests from
                    // both opening the configuration.
                    lock (_webConfigLicenseSync)
                    {
                        if (!_webConfigLicenseReadAttempt)
                        {
                            // Opens the configuration at the application root path, so the key is
                            // read from the root web.config rather than a nested one.
                            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("/");
                            _webConfigLicense = config.AppSettings.Settings["VALLEMEX.WebParts.License"];
                            // The flag is set even when the key is absent and the element is null,
                            // so the lookup never repeats; a key added later is only seen once the
                            // app domain restarts.
                            _webConfigLicenseReadAttempt = true;
                        }
                    }
                }
                if (_webConfigLicense != null)
                {
                    return _webConfigLicense.Value;
                }
                // An empty string is how RenderContents recognizes that licensing is turned off.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the XAP location.
        /// </summary>
        /// <value>
        /// The XAP location.
        /// </value>
        protected virtual string XapLocation
        {
            // Virtual so a subclass can serve its XAP from another folder; the result is joined to
            // XapFilename without any separator.
            get { return c_xapLocation; }
        }
        /// <summary>
        /// Gets the web parts assembly version.
        /// </summary>
        /// <value>
        /// The web parts assembly version.
        /// </value>
        protected string WebPartsAssemblyVersion
        {
            get
            {
                // Uses the file version Comments text of the primary assembly as the v query value
                // for the XAP URL, URL-encoded because it goes into a query string.
                if (AssemblyInfoItems.ContainsKey(c_assemblyName) &&
                    !string.IsNullOrEmpty(AssemblyInfoItems[c_assemblyName].AssemblyItemFileVersion.Comments))
                    return HttpUtility.UrlEncode(AssemblyInfoItems[c_assemblyName].AssemblyItemFileVersion.Comments);

                // Used when the assembly or its Comments text is missing: a 12-digit local
                // timestamp, so the v value, and with it the XAP URL, changes every minute.
                return DateTime.Now.ToString("yyyyMMddHHmm");
            }
        }
        /// <summary>
        /// Gets the minimum silverlight runtime version.
        /// </summary>
        /// <value>
        /// The minimum silverlight runtime version.
        /// </value>
        protected string MinimumSilverlightRuntimeVersion
        {
            get { return c_minimumSilverlightRuntimeVersion; }
        }

        /// <summary>
        /// Gets the assembly info items.
        /// </summary>
        /// <value>
        /// The assembly info items.
        /// </value>
        private static DomainAssemblyInfo.DomainAssemblyInfoDictionary AssemblyInfoItems
        {
            get
            {
                // Same double-checked pattern as WebConfigLicense; the assembly search runs once
                // per app domain and its result is shared by all web part types.
                if (_assemblyInfoItems == null)
                {
                    lock (_reflectionLock)
                    {
                        if (_assemblyInfoItems == null)
                        {
                            _assemblyInfoItems = new DomainAssemblyInfo
                            {
                                AssembliesToFind = { c_assemblyName }
                            }.SearchAssemblyInfo();

                        }
                    }
                }
                return _assemblyInfoItems;
            }
        }

        /// <summary>
        /// Gets the properties initialized exception builder.
        /// </summary>
        /// <value>
        /// The properties initialized exception builder.
        /// </value>
        protected StringBuilder PropertiesInitializedExceptionBuilder
        {
            get
            {
                // Built on first access and kept for the life of the instance, so text appended by
                // a subclass accumulates across calls.
                if (_propertiesInitializedExceptionBuilder == null)
                    _propertiesInitializedExceptionBuilder = new StringBuilder();

                return _propertiesInitializedExceptionBuilder;
            }
        }
        /// <summary>
        /// Gets the server culture.
        /// </summary>
        /// <value>
        /// The server culture.
        /// </value>
        protected string ServerCultureName
        {
            // Culture name of the current web's locale, for example en-US, sent to the client as
            // serverCulture.
            get { return SPContext.Current.Web.Locale.Name; }
        }

        /// <summary>
        /// Renders the contents of the web part.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Stays null when licensing is off, and a null response later selects the initParams
            // format without the lic entry.
            XDocument response = null;

            // The license text must decrypt to XML containing MachineFingerPrint and Name
            // elements; XElement.Parse throws on text that is not well-formed, and this block sits
            // outside the try blocks below.
            if (!string.IsNullOrEmpty(WebConfigLicense))
            {
                // currently licensing is optional based on presence of web.config license key
                string licenseConfigurationString = SymmetricEncryption.Decrypt(WebConfigLicense);
                XElement licenseConfigurationElement = XElement.Parse(licenseConfigurationString);
                if (licenseConfigurationElement != null)
                {
                    // The response gathers the web part name, an Authorized flag and zero or more
                    // Message elements; it is later encrypted and handed to the client as lic.
                    var responseContainer = new XElement("Response");
                    response = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), responseContainer);
                    responseContainer.Add(new XElement("Name", WebPartName));
                    responseContainer.Add(new XElement("Authorized", true));

                    // process the license and validate the machine fingerprint.
                    string machineFingerPrint = licenseConfigurationElement.Element("MachineFingerPrint").Value;

                    XElement messageElement = null;
                    // The license's fingerprint is compared with the value computed for this
                    // machine, ordinal and case-insensitive, so letter case alone does not fail
                    // the check.
                    if (String.Compare(machineFingerPrint, FingerPrint.Value(),
                            CultureInfo.InvariantCulture, CompareOptions.OrdinalIgnoreCase) != 0)
                    {
                        messageElement = new XElement("Message",
                            "Error! The license key is not valid for this server. Please contact your VALLEMEX representative.");
                        responseContainer.Add(messageElement);
                    }

                    // Every Name element anywhere in the license is searched, so one license can
                    // list several web parts; the match against WebPartName is exact and
                    // case-sensitive.
                    if (!licenseConfigurationElement.Descendants("Name").Any(x => x.Value == WebPartName))
                    {
                        messageElement = new XElement("Message",
                           string.Format("Error! This webpart {0} is not licensed for this server. Please contact your VALLEMEX representative.", WebPartName));
                        responseContainer.Add(messageElement);
                    }

                    // validate the license hasn't expired
                    var expirationDateTime = licenseConfigurationElement.Element("ExpirationDateTime");
                    var expirationWarningDateTime = licenseConfigurationElement.Element("ExpirationWarningDateTime");
                    // messageElement doubles as an error flag: the expiry checks run only when
                    // neither check above added a message, and if the expiry text does not parse
                    // no expiry or warning message is added.
                    if ((expirationDateTime != null) && (messageElement == null))
                    {
                        // Convert to DateTime
                        DateTime dateTime = DateTime.MaxValue;

                        // try convert the license to a datetime value
                        if (DateTime.TryParse(expirationDateTime.Value, out dateTime))
                        {
                            // check if the date has past from today
                            if (DateTime.Now > dateTime)
                            {
                                // Expiry is compared with the server's local time; once it has
                                // passed, the warning logic below is not reached.
                                messageElement = new XElement("Message",
                                    $"Error! This webpart '{WebPartName}\' has expired on {dateTime.ToShortDateString()}. Please contact your VALLEMEX representative.");

                                responseContainer.Add(messageElement);
                            }
                            else
                            {
                                // if we havent expired then check if the user defined warning date is greater than today
                                var warningDateTime = DateTime.MaxValue;
                                // A warning date in the license replaces the 14-day default
                                // entirely; if it is present but does not parse, no warning is
                                // shown.
                                if (expirationWarningDateTime != null)
                                {
                                    if (DateTime.TryParse(expirationWarningDateTime.Value, out warningDateTime))
                                    {
                                        if (DateTime.Now > warningDateTime)
                                        {
                                            // The message quotes the expiry date, not the warning
                                            // date.
                                            messageElement = new XElement("Message",
                                                $"Warning! This webpart '{WebPartName}\' will expire on {dateTime.ToShortDateString()}. Please contact your VALLEMEX representative.");
                                            responseContainer.Add(messageElement);
                                        }
                                    }
                                }
                                else
                                {
                                    // if  no user defined warning date if our date less than or equal to 14 days 
                                    if (DateTime.Now > dateTime.Subtract(new TimeSpan(14, 0, 0, 0)))
                                    {
                                        // With no warning date, a warning appears once now is
                                        // later than expiry minus 14 days: with expiry 10 days
                                        // away it is added, with expiry 20 days away it is not.
                                        messageElement = new XElement("Message",
                                                $"Warning! This webpart '{WebPartName}\' will expire on {dateTime.ToShortDateString()}. Please contact your VALLEMEX representative.");

                                        responseContainer.Add(messageElement);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            try
            {
                // Checked inside a try because the abstract property is implemented by a subclass
                // and may throw; its message is then shown in a div instead of the web part.
                if (!PropertiesInitialized)
                {
                    writer.WriteBeginTag("div");
                    writer.Write('>');
                    writer.Write("Set configuration properties to display web part.");
                    writer.WriteEndTag("div");
                    return;
                }

            }
            catch (Exception ex)
            {
                WriteError(writer, ex.Message);
                return;
            }

            string initParams;

            try
            {
                // Encryption here and field resolution in GetParameterizedList can throw; their
                // messages contain HTML markup and are written into the div below without
                // encoding, so the markup renders.
                if (response != null)
                {
                    // DisableFormatting keeps the XML on one line before it is encrypted.
                    string encryptedConfiguration = SymmetricEncryption.Encrypt(response.ToString(SaveOptions.DisableFormatting));

                    // Fixed keys come first and the reflected property list follows after a comma,
                    // giving a single key=value string the Silverlight client splits on commas.
                    initParams =
                           string.Format("webPartId=WebPart{0},webPartDisplayTitle={1},width={2},height={3},serverCulture={4},lic={5},{6}",
                        ClientID, DisplayTitle, Width, Height, ServerCultureName, encryptedConfiguration,
                        GetParameterizedList());
                }
                else
                {
                    initParams =
                           string.Format("webPartId=WebPart{0},webPartDisplayTitle={1},width={2},height={3},serverCulture={4},{5}",
                        ClientID, DisplayTitle, Width, Height, ServerCultureName,
                        GetParameterizedList());
                }
            }
            catch (Exception ex)
            {
                writer.WriteBeginTag("div");
                writer.Write('>');
                writer.Write(string.Format("Error: {0}", ex.Message));
                writer.WriteEndTag("div");
                return;
            }


            // Only the major component (4) reaches the user agent check; the full version string
            // goes into the object's minRuntimeVersion parameter.
            var minimumSilverlightVersion = new Version(c_minimumSilverlightRuntimeVersion);
            var silverlightSupported = SilverlightSupportedUserAgent.IsSupported(minimumSilverlightVersion.Major, Context.Request.UserAgent);

            // Automatic picks Silverlight only when the user agent is judged capable, while the
            // HTML and Silverlight modes ignore the browser; a value matching none of these cases
            // renders nothing further.
            switch (WebPartRenderMode)
            {
                case WebPartRenderMode.Automatic:
                    if (silverlightSupported)
                    {
                        RenderSilverlightWebPartRenderMode(writer, initParams);
                    }
                    else
                    {
                        // In Automatic mode the base HTML renderer writes the not-supported
                        // notice.
                        RenderHtmlWebPartRenderMode(writer);
                    }
                    break;
                case WebPartRenderMode.HTML:
                    RenderHtmlWebPartRenderMode(writer);
                    break;
                case WebPartRenderMode.Silverlight:
                    RenderSilverlightWebPartRenderMode(writer, initParams);
                    break;
            }
        }

        /// <summary>
        /// Writes the error.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="exceptionMessage">The exception message.</param>
        private static void WriteError(HtmlTextWriter writer, string exceptionMessage)
        {
            // Writes the message as-is inside a div, without HTML encoding.
            writer.WriteBeginTag("div");
            writer.Write('>');
            writer.Write(exceptionMessage);
            writer.WriteEndTag("div");
        }

        private void RenderSilverlightWebPartRenderMode(HtmlTextWriter writer, string parameters)
        {
            // The host div id is the same for every instance on a page, while the object id below
            // is made unique with ClientID.
            writer.WriteBeginTag("div"); // silverlightControlHost
            writer.WriteAttribute("id", "silverlightControlHost");

            writer.WriteAttribute("style", "display:block");
            writer.Write('>');

            writer.WriteBeginTag("object");
            // Declares the Silverlight plug-in MIME type; a browser without the plug-in renders
            // the object's inner content, the install link below.
            writer.WriteAttribute("data", "data:application/x-silverlight-2,");
            writer.WriteAttribute("type", "application/x-silverlight-2");
            writer.WriteAttribute("id", "mwhwebpart_" + ClientID);
            writer.WriteAttribute("width", Width.ToString());
            writer.WriteAttribute("height", Height.ToString());

            writer.WriteAttribute("style", "display:block");
            writer.WriteAttribute("class", "ms-dlgDisable");
            writer.Write('>');

            writer.WriteBeginTag("param");
            writer.WriteAttribute("name", "source");
            // The v query value comes from WebPartsAssemblyVersion, so a new value yields a new
            // URL and browsers fetch the XAP again instead of reusing a cached copy.
            writer.WriteAttribute("value", string.Format("{0}{1}?v={2}", XapLocation, XapFilename, WebPartsAssemblyVersion));
            // WriteBeginTag leaves the tag open, so writing " /" and then ">" closes each param as
            // a self-closing element.
            writer.Write(" /");
            writer.Write('>');

            writer.WriteBeginTag("param");
            writer.WriteAttribute("name", "minRuntimeVersion");
            writer.WriteAttribute("value", c_minimumSilverlightRuntimeVersion);
            writer.Write(" /");
            writer.Write('>');

            writer.WriteBeginTag("param");
            writer.WriteAttribute("name", "autoUpgrade");
            // Lets the plug-in offer an upgrade when the installed runtime is older than
            // minRuntimeVersion.
            writer.WriteAttribute("value", "true");
            writer.Write(" /");
            writer.Write('>');

            writer.WriteBeginTag("param");
            writer.WriteAttribute("name", "initParams");
            // The third argument HTML-encodes the value, since initParams carries titles, property
            // values and the encrypted license that may contain quotes or angle brackets.
            writer.WriteAttribute("value", parameters, true);
            writer.Write(" /");
            writer.Write('>');

            writer.WriteBeginTag("param");
            writer.WriteAttribute("name", "enableGPUAcceleration");
            writer.WriteAttribute("value", "true");
            writer.Write(" /");
            writer.Write('>');

            // Fallback content inside the object: an install link carrying the minimum version,
            // shown only when the plug-in is not available.
            writer.WriteBeginTag("a");
            writer.WriteAttribute("href", string.Format("http://go.microsoft.com/fwlink/?LinkID=149156&v={0}", c_minimumSilverlightRuntimeVersion));
            writer.WriteAttribute("style", "text-decoration:none");
            writer.Write('>');

            writer.WriteBeginTag("img");
            writer.WriteAttribute("src", "http://go.microsoft.com/fwlink/?LinkId=108181");
            writer.WriteAttribute("alt", "Get Microsoft Silverlight");
            writer.WriteAttribute("style", "border-style:none");
            writer.Write(" /");
            writer.Write('>');

            writer.WriteEndTag("a");
            writer.WriteEndTag("object");

            // Hidden zero-size iframe with the id Silverlight's browser navigation integration
            // looks for to keep history.
            writer.WriteBeginTag("iframe");
            writer.WriteAttribute("id", "_sl_historyFrame");
            writer.WriteAttribute("style", "visibility:hidden;height:0px;width:0px;border:0px;display:block");
            writer.Write('>');
            writer.WriteEndTag("iframe");

            writer.WriteEndTag("div"); // silverlightControlHost
        }

        /// <summary>
        /// Virtual so a subclass can render real HTML; the base writes only a notice in Automatic
        /// or Silverlight mode and nothing in HTML mode, and RenderContents never calls it for the
        /// Silverlight case.
        /// </summary>
        protected virtual void RenderHtmlWebPartRenderMode(HtmlTextWriter writer)
        {
            switch (WebPartRenderMode)
            {
                case WebPartRenderMode.Automatic:
                case WebPartRenderMode.Silverlight:
                    writer.Write(@"Your browser does not support Silverlight. Please use a web browser that supports Silverlight, such as Internet Explorer 7.0 or greater to view this web part.");
                    break;
                case WebPartRenderMode.HTML:
                    break;
            }
        }


        /// <summary>
        /// Resolves a field title or name to its internal name through the ref argument; on failure
        /// it returns false and sets an exception whose message is HTML ready for display. The web
        /// is opened from the current site collection and disposed by the using block.
        /// </summary>
        private bool TryGetFieldInternalName(string webUrl, string listName, ref string fieldName, out Exception exception)
        {
            bool retVal = false;
            exception = null;
            using (SPWeb web = SPContext.Current.Site.OpenWeb(webUrl))
            {
                try
                {
                    // Separate try blocks give a missing list and a missing field different
                    // messages, so a field failure is not reported as a list failure.
                    SPList list = web.Lists[listName];
                    try
                    {
                        var spField = list.Fields.GetField(fieldName);
                        // fieldName is overwritten only on success, so after a failure the caller
                        // still holds its original text.
                        fieldName = spField.InternalName;
                        retVal = true;
                    }
                    catch (Exception)
                    {
                        exception = new Exception(string.Format("<strong>The field {0} was not found.</strong><br>", HttpUtility.HtmlEncode(fieldName)));
                    }
                }
                catch (Exception ex)
                {
                    // Names and exception text are HTML-encoded because these messages are later
                    // written without encoding inside the error div.
                    var msgBldr = new StringBuilder(HttpUtility.HtmlEncode(ex.Message));
                    msgBldr.AppendLine(string.Format("<strong>An error occured finding the specified list name. {0}</strong><br>", HttpUtility.HtmlEncode(listName)));
                    exception = new Exception(msgBldr.ToString());
                }
            }

            return retVal;
        }

        /// <summary>
        /// Gets the internal field name from a file that we can defensively handle 
        /// a prepended list title e.g. ListName.FielDisplayName, as well as provide
        /// the logic for finding the appropriate web Url.
        /// </summary>
        /// <param name="webpartPropertyDisplayName">Display name, used for error messages.</param>
        /// <param name="field">The field string.</param>
        /// <param name="primaryWebUrl">The primary web URL.</param>
        /// <param name="primaryListName">Name of the primary list.</param>
        /// <param name="secondaryWebUrl">The secondary web URL.</param>
        /// <param name="secondaryWebListName">Name of the secondary web list.</param>
        /// <returns>The internal field name.</returns>
        protected string GetInternalListFieldName(WebDisplayNameAttribute webpartPropertyDisplayName, string field, string primaryWebUrl, string primaryListName, string secondaryWebUrl, string secondaryWebListName)
        {
            // Every failure is rethrown as a new Exception carrying only the message, so callers
            // see one exception type with display-ready HTML.
            try
            {
                Exception exceptionHolder;
                // With no secondary web or list configured, the whole field string, dots included,
                // is looked up in the primary list and the bare internal name is returned.
                if (string.IsNullOrEmpty(secondaryWebUrl) && string.IsNullOrEmpty(secondaryWebListName))
                {
                    if (TryGetFieldInternalName(primaryWebUrl, primaryListName, ref field, out exceptionHolder))
                    {
                        return field;
                    }

                    if (exceptionHolder != null)
                    {
                        throw exceptionHolder;
                    }
                }
                else
                {
                    // check for a separator, indicates we need to use one of the root web / list parameters
                    if (field.Contains("."))
                    {
                        // make sure for nested fields we don't cut out the list name
                        int separatorIndex = field.IndexOf(".");
                        // Splitting at the first dot keeps the rest as the field, so
                        // Orders.Customer.Name gives list Orders and field Customer.Name.
                        string listName = field.Remove(separatorIndex);
                        field = field.Substring(separatorIndex + 1);
                        // check if its the primary field at the root web we need.
                        if (listName == primaryListName)
                        {
                            // The result keeps the list prefix: with Orders as the primary list,
                            // Orders.Title comes back as Orders, a dot and the internal name of
                            // Title, so the client knows which list the field belongs to.
                            if (TryGetFieldInternalName(primaryWebUrl, primaryListName, ref field, out exceptionHolder))
                                return string.Format("{0}.{1}", primaryListName, field);
                            if (exceptionHolder != null)
                                throw exceptionHolder;
                        }
                        // or the secondary field at the root subwebUrl we need.
                        else if (listName == secondaryWebListName)
                        {
                            // Same as the primary case, but resolved against the secondary web and
                            // list.
                            if (TryGetFieldInternalName(secondaryWebUrl, secondaryWebListName, ref field, out exceptionHolder))
                                return string.Format("{0}.{1}", secondaryWebListName, field);
                            if (exceptionHolder != null) throw exceptionHolder;
                        }
                        else
                        {
                            // The prefix matched neither configured list title; the comparison is
                            // exact and case-sensitive.
                            throw new Exception(string.Format("<strong>An error occured finding the list named \"{0}\" in the \"{1}\" webpart property with the configured values in the \"List Title\" or \"2nd List Title\" webpart properties.</strong><br>", HttpUtility.HtmlEncode(listName), HttpUtility.HtmlEncode(webpartPropertyDisplayName.DisplayName)));
                        }
                    }
                    else
                    {
                        // Once a secondary web or list is configured, every field must carry a
                        // list prefix, so a bare field name is rejected.
                        throw new Exception(
                            string.Format(
                                "<strong>A secondary list name was specified.<br />Please configure the \"{0}\" webpart property using the ListName.Field format.<strong>",
                                HttpUtility.HtmlEncode(webpartPropertyDisplayName.DisplayName)));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return field;
        }


        /// <summary>
        /// Gets the parameterized list.
        /// </summary>
        /// <returns></returns>
        string GetParameterizedList()
        {
            var sb = new StringBuilder();

            // Public and non-public instance properties of the concrete subclass are scanned, so
            // protected properties such as WebPartWebUrl are included.
            PropertyInfo[] properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (properties.Length > 0)
            {
                for (int i = 0; i < properties.Length; i++)
                {
                    PropertyInfo propertyInfo = properties[i];
                    var attrib = (InitializationParameterNameAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(InitializationParameterNameAttribute));
                    if (attrib != null)
                    {
                        if (sb.Length > 0 && i < properties.Length - 1)
                            sb.Append(",");

                        // support optional initialization parameters
                        if (attrib.InitializationParameterData != InitializationParameterData.UserDefined)
                        {
                            // UserDefined entries get no name= prefix; only their value is
                            // written.
                            sb.Append(attrib.Name);
                            sb.Append("=");
                        }

                        switch (attrib.InitializationParameterData)
                        {
                            case InitializationParameterData.Default:
                                try
                                {
                                    // A getter that throws is ignored, leaving name= with an empty
                                    // value instead of failing the render.
                                    sb.Append(propertyInfo.GetValue(this, null));
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            case InitializationParameterData.SharepointListField:
                                PropertyInfo subwebUrlPropertyInfo;
                                PropertyInfo listNamePropertyInfo;
                                PropertyInfo subwebUrlAlternativePropertyInfo = null;
                                PropertyInfo listNameAlternativePropertyInfo = null;
                                // The display name is used only in the error messages built by
                                // GetInternalListFieldName.
                                var displayNameAttribute =
                                    (WebDisplayNameAttribute)
                                    Attribute.GetCustomAttribute(propertyInfo, typeof(WebDisplayNameAttribute));

                                Exception ex;
                                try
                                {
                                    // The attribute names the sibling properties holding the web
                                    // URL and list title; Type.GetProperty throws on a null name,
                                    // and that is wrapped here and aborts the whole initParams
                                    // build.
                                    subwebUrlPropertyInfo =
                                        GetType().GetProperty(attrib.SharepointRelativeWebUrlPropertyName);
                                }
                                catch (Exception exception)
                                {
                                    ex = exception;
                                    throw new Exception("The named relative web url property was not found was not found on this webpart.", ex);
                                }

                                try
                                {
                                    listNamePropertyInfo = GetType().GetProperty(attrib.SharepointListPropertyName);
                                }
                                catch (Exception exception)
                                {
                                    ex = exception;
                                    throw new Exception("The named sharepoint list property was not found on this webpart.", ex);
                                }


                                try
                                {
                                    // The alternative web and list are optional: a failed lookup
                                    // leaves the PropertyInfo null and its value empty, which
                                    // keeps GetInternalListFieldName on its single-list path.
                                    subwebUrlAlternativePropertyInfo =
                                        GetType().GetProperty(attrib.SharepointAlternativeRelativeWebUrlPropertyName);
                                }
                                catch (Exception)
                                { }

                                try
                                {
                                    listNameAlternativePropertyInfo =
                                        GetType().GetProperty(attrib.SharepointAlternativeListPropertyName);
                                }
                                catch (Exception)
                                { }


                                // Convert.ToString turns a null property value into an empty
                                // string.
                                string subwebUrlPropertyValue = Convert.ToString(subwebUrlPropertyInfo.GetValue(this, null));
                                string listNamePropertyValue = Convert.ToString(listNamePropertyInfo.GetValue(this, null));
                                string columnFieldPropertyValue = Convert.ToString(propertyInfo.GetValue(this, null));
                                string subwebUrlAlternativePropertyValue = string.Empty;
                                if (subwebUrlAlternativePropertyInfo != null)
                                    subwebUrlAlternativePropertyValue =
                                        Convert.ToString(
                                            subwebUrlAlternativePropertyInfo.GetValue(this, null));

                                string listNameAlternativePropertyValue = string.Empty;
                                if (listNameAlternativePropertyInfo != null)
                                    listNameAlternativePropertyValue =
                                        Convert.ToString(listNameAlternativePropertyInfo.GetValue(this, null));


                                // A blank field setting adds nothing after name=.
                                if (string.IsNullOrEmpty(columnFieldPropertyValue.Trim())) sb.Append(string.Empty);
                                else
                                {
                                    // We are going to delimit with ';' so that we can parse out nested columns
                                    var fieldsSb = new StringBuilder(columnFieldPropertyValue.Length);
                                    // The setting may hold several fields separated by semicolons;
                                    // each is trimmed and resolved, and the results are joined
                                    // again with semicolons, so Title; Orders.Amount becomes
                                    // Title's internal name, a semicolon, then Orders. followed by
                                    // Amount's internal name.
                                    string[] fields = columnFieldPropertyValue.Split(';');
                                    foreach (string field in fields)
                                    {
                                        string s = field;
                                        // A separator is written only once some output exists, so
                                        // blank entries before the first name vanish while blank
                                        // entries after it remain as empty positions.
                                        if (fieldsSb.Length > 0 && fields.Length - 1 > 0) fieldsSb.Append(";");
                                        string trim = s.Trim();
                                        if (!string.IsNullOrEmpty(trim))
                                            fieldsSb.Append(GetInternalListFieldName(displayNameAttribute, trim,
                                                                                     subwebUrlPropertyValue, listNamePropertyValue,
                                                                                     subwebUrlAlternativePropertyValue,
                                                                                     listNameAlternativePropertyValue));
                                        else fieldsSb.Append(string.Empty);
                                    }
                                    sb.Append(fieldsSb.ToString());
                                }
                                break;
                            case InitializationParameterData.UserDefined:
                                try
                                {
                                    // The value is appended as-is, so the property supplies its
                                    // complete text for initParams.
                                    sb.Append(propertyInfo.GetValue(this, null));
                                }
                                catch (Exception) { }
                                break;
                        }

                    }
                }
            }

            // Returned without a leading comma, because RenderContents places it after its own
            // fixed keys.
            return sb.ToString();
        }
    }
}
