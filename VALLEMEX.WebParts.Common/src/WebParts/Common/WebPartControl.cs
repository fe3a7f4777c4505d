/*
 * Abstract base for Silverlight web parts that sizes the control and sets the thread culture from
 * host-page properties, then settles authorization. An encrypted license property can
 * pre-authorize the part. Otherwise a request goes to the primary endpoint, and a timeout or error
 * there switches once to a failover endpoint. Responses are decrypted XML whose Authorized and
 * Message elements decide whether the content becomes an access-denied notice or a popup is shown.
 * Errors replace the application's root visual with a message. One static loading dialog is shared
 * by all instances. An optional token lets only its holder close it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using VALLEMEX.WebParts.Common;
using VALLEMEX.WebParts.ExtensionMethods;

namespace VALLEMEX.WebParts.Common
{
    /// <summary>
    /// This is a base class for the custom web part controls.
    /// <para>This allows us to create Silverlight web parts that encapsulate 
    /// event handling into a framework.</para>
    /// </summary>
    public abstract partial class WebPartControl : UserControl
    {
      #region Public Methods
        /// <summary>
        /// Show this Web Part Control.
        /// </summary>
        public void Show()
        {
            // Only the host page element whose id came from the properties is changed, through its
            // CSS display value; the Silverlight content itself is left alone.
            var part = HtmlPage.Document.GetElementById(_webPartId);
            part.SetStyleAttribute("display", "inline");
        }

        /// <summary>
        /// Hide this Web Part Control.
        /// </summary>
        public void Hide()
        {
            var part = HtmlPage.Document.GetElementById(_webPartId);
            part.SetStyleAttribute("display", "none");
        }
      #endregion

      #region Externalized Fields
        /// <summary>
        /// Joins with commas and no padding: {"a","b","c"} gives "a,b,c", a single item is returned
        /// as is, and an empty array gives an empty string.
        /// </summary>
        public static string GetDelimitedString(string[] array)
        {
            if (array.Length == 0)
                return String.Empty;

            var builder = new StringBuilder(array[0]);

            for (var i = 1; i < array.Length; i++)
            {
                builder.Append(',');
                builder.Append(array[i]);
            }

            return builder.ToString();
        }
      #endregion

      #region Private Methods
        /// <summary>
        /// Registered in the constructor, so unhandled exceptions anywhere in the application are
        /// routed to this instance's error display.
        /// </summary>
        void CurrentApplication_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            OnError(e.ExceptionObject);
        }

        /// <summary>
        /// Serves as the final error handler of the primary authorization request, so errors
        /// reaching that subscription are ignored.
        /// </summary>
        void DoNothing() 
        {
        }

        void OnServerMessage(XElement message)
        {
            // Always queued on the dispatcher because the popup may be requested while the
            // constructor runs or from response handling. Setting DialogResult in the Ok handler
            // closes the child window.
            Dispatcher.BeginInvoke(() =>
            {
                var popUp = new ChildWindow();
                var innerStackPanel = new StackPanel();

                var textBlock = new TextBlock {Text = message.Value, FontSize = 14, TextWrapping = TextWrapping.Wrap};
                innerStackPanel.Children.Add(textBlock);

                var button = new Button {Width = 50, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 10, 0, 0), Content = new TextBlock{Text = "Ok", FontSize = 12}};
                button.Click += (sender, e) => popUp.DialogResult = true;
                innerStackPanel.Children.Add(button);

                popUp.Content = innerStackPanel;

                popUp.Show();
            });
        }

        void OnAccessDenied()
        {
            // Replaces only this control's Content. The error path below replaces the whole
            // application's root visual instead.
            if (Dispatcher.CheckAccess())
            {
                Content = AccessDeniedTextBlock;
            }
            else
            {
                Dispatcher.BeginInvoke(() => Content = AccessDeniedTextBlock);
            }
        }

        /// <summary>
        /// Builds a new TextBlock on every read, so each assignment gets an element that has no
        /// parent yet.
        /// </summary>
        TextBlock AccessDeniedTextBlock { get { return new TextBlock{ FontSize = 12, TextWrapping = TextWrapping.Wrap, Text = ("The web part \"" + _webPartName + "\" is not authorized for this page. Please contact your administrator.")}; } }

        /// <summary>
        /// This method is called when an error occurs.
        /// </summary>
        /// <param name="e">The exception to be displayed.</param>
        public void OnError(Exception e)
        {
            if (Dispatcher.CheckAccess())
            {
                AddExceptionTextBlock(e);
            }
            else
            {
                Dispatcher.BeginInvoke(() => AddExceptionTextBlock(e));
            }
        }

        void AddExceptionTextBlock(Exception e)
        {
            // Falls back to the exception's type name when its message is null or empty.
            var exceptionMessage = (!string.IsNullOrEmpty(e.Message) ? e.Message : e.GetType().ToString());
            var textblock = new TextBlock { FontSize = 12, TextWrapping = TextWrapping.Wrap, Text = string.Format("{0} web part error: {1}", _webPartName, exceptionMessage) };
            Application.Current.RootVisual = textblock;
        }

        void ProcessResponse(WebResponse webResponse)
        {
            using (var streamReader = new StreamReader(webResponse.GetResponseStream()))
            {
                try
                {
                    // The body is decrypted before parsing. Any failure in decryption, parsing or
                    // the Boolean parse in IsAuthorized lands in the catch below.
                    var response = XDocument.Parse(SymmetricEncryption.Decrypt(streamReader.ReadToEnd()));

                    // The two checks are independent, so an unauthorized response that carries a
                    // message shows both the access-denied text and the popup.
                    if (!IsAuthorized(response.Root))
                        OnAccessDenied();

                    if (ContainsMessage(response.Root))
                        OnServerMessage(response.Root.Element("Message"));
                }
                catch (Exception)
                {
                    // Check, lock, check again: the outer test skips locking once failover has
                    // begun, and the inner test ensures that only one thread starts it. The flag
                    // is static, so once any instance has failed over, later failures in any
                    // instance start nothing, including a failed failover response.
                    if (!_isWebRequestFailover)
                    lock (_failOverThreadSync)
                    {
                        if (!_isWebRequestFailover)
                        {
                            StartFailOver();
                        }
                    }
                }
            }
        }

        void StartFailOver()
        {
            // The flag is set before the request is made, so catches that run during the request
            // will not start a second failover.
            _isWebRequestFailover = true;
            Action onTimeout = OnAccessDenied;

            // The failover request uses a 10-second limit. Its timeout action and both error
            // handlers all end in the access-denied text, and a successful response goes back
            // through ProcessResponse.
            GetObservableWebResponse("http://authorizefailover.example/register.ashx")
            .ObserveOnDispatcher()
            .OnTimeoutDo(onTimeout, TimeSpan.FromSeconds(10),
                         exception => OnAccessDenied())
             .Subscribe(ProcessResponse, exception => OnAccessDenied());
        }

        bool IsAuthorized(XElement root)
        {
            // A missing Authorized element counts as not authorized. Boolean.Parse accepts "true"
            // or "False" in any case, and any other value throws.
            if (root.Descendants("Authorized").Any())
            {
                return Boolean.Parse(root.Element("Authorized").Value);
            }

            return false;
        }

        bool ContainsMessage(XElement root)
        {
            // True only when a Message element exists and its text is not empty.
            if (root.Descendants("Message").Any())
            {
                return !String.IsNullOrEmpty(root.Element("Message").Value);
            }

            return false;
        }

        public static void CloseLoadingDialog()
        {
            // Does nothing while a secured token is held, so only CloseLoadingDialogSecured with
            // that token can close the dialog then. Dropping the cached dialog makes the next
            // access build a fresh one.
            if (_securedLoadingDialogToken == Guid.Empty)
            {
                if (!LoadingDialog.DialogResult.HasValue)
                {
                    LoadingDialog.Close();
                    _loadingDialog = null;
                }
            }
        }

        protected static void CloseLoadingDialogSecured(ref Guid securedLoadingDialogToken)
        {
            // On a match the dialog closes and both the static token and the caller's copy are
            // cleared through ref. On a mismatch the plain close runs, which still does nothing
            // while another token is held.
            if (_securedLoadingDialogToken == securedLoadingDialogToken)
            {
                if (!LoadingDialog.DialogResult.HasValue)
                {
                    LoadingDialog.Close();
                    _loadingDialog = null;
                    _securedLoadingDialogToken = Guid.Empty;
                    securedLoadingDialogToken = Guid.Empty;
                }
            }
            else
            {
                CloseLoadingDialog();
            }
        }

        public static void ShowLoadingDialog()
        {
            // Shows the dialog only while its DialogResult is still unset.
            if (!LoadingDialog.DialogResult.HasValue)
            {
                LoadingDialog.Show();
            }
        }

        /// <summary>
        /// A secured call stores and returns a new token. An unsecured call returns whatever token
        /// is currently held, which is Guid.Empty when none is.
        /// </summary>
        protected static Guid ShowLoadingDialogSecured(bool isInitializedSecured)
        {
            if (isInitializedSecured)
            {
                ShowLoadingDialog();
                _securedLoadingDialogToken = Guid.NewGuid();
            }
            else
            {
                ShowLoadingDialog();
            }

            return _securedLoadingDialogToken;
        }

        static ChildWindow LoadingDialog
        {
            get
            {
                // Built lazily and held in a static field, so every web part instance shows and
                // closes the same 144 by 80 dialog, which has no close button and a transparent
                // overlay.
                if (_loadingDialog == null)
                {
                    _loadingDialog = new ChildWindow();
                    _loadingDialog.Width = 144;
                    _loadingDialog.Height = 80;
                    _loadingDialog.HasCloseButton = false;
                    _loadingDialog.OverlayBrush = new SolidColorBrush(Colors.Transparent);

                    var grid = new Grid();
                    grid.Background = new SolidColorBrush(Colors.Transparent);

                    var textBlock = new TextBlock();
                    textBlock.Margin = new Thickness(8, 8, 0, 0);
                    textBlock.VerticalAlignment = VerticalAlignment.Top;
                    textBlock.HorizontalAlignment = HorizontalAlignment.Left;
                    textBlock.TextWrapping = TextWrapping.Wrap;
                    textBlock.Text = "Loading Data...";

                    grid.Children.Add(textBlock);

                    var progressBar = new ProgressBar();
                    progressBar.Margin = new Thickness(8, 28, 8, 17);
                    progressBar.IsIndeterminate = true;
                    grid.Children.Add(progressBar);

                    _loadingDialog.Content = grid;
                }

                return _loadingDialog;
            }
        }

        /// <summary>
        /// Set only by a license that parses as authorized. When it is false, the constructor sends
        /// the primary authorization request.
        /// </summary>
        readonly bool _isPreAuthorized = false;

        public WebPartControl(){}

        /// <summary>
        /// Requires the keys webPartId, webPartDisplayTitle, width, height and serverCulture. A
        /// missing key throws. "300px" becomes 300, parsed under the thread's culture from before
        /// the body changes it.
        /// </summary>
        public WebPartControl(string webPartName, IDictionary<string, string> properties)
            : this(webPartName, properties["webPartId"], properties["webPartDisplayTitle"], Double.Parse(properties["width"].Replace("px", string.Empty)), Double.Parse(properties["height"].Replace("px", string.Empty)), properties["serverCulture"], properties)
        {
        }

        public WebPartControl(string webPartName, string webPartId, string webPartDisplayTitle, double width, double height, string culture, IDictionary<string, string> properties)
        {
            // Each constructed instance adds its own handler, so with two web parts an unhandled
            // exception reaches OnError twice.
            Application.Current.UnhandledException += CurrentApplication_UnhandledException;

            _webPartId = webPartId;
            _webPartDisplayTitle = webPartDisplayTitle;
            _webPartName = webPartName;
            Width = width;
            Height = height;

            // Initialize web part culture to server regional settings culture
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            _pageUri = HtmlPage.Document.DocumentUri.AbsoluteUri.ToLower();

            // A license that decrypts and parses can pre-authorize the part and show its message.
            // It does not deny access by itself, so an unauthorized license still leads to the
            // request below.
            if (properties.ContainsKey("lic"))
            {
                try
                {
                    var encryptedLicense = properties["lic"];
                    var decryptedLicense = SymmetricEncryption.Decrypt(encryptedLicense);
                    var xDocumentLicense = XDocument.Parse(decryptedLicense);

                    if (IsAuthorized(xDocumentLicense.Root))
                        _isPreAuthorized = true;

                    if (ContainsMessage(xDocumentLicense.Root))
                        OnServerMessage(xDocumentLicense.Root.Element("Message"));
                }
                catch (Exception e)
                {
                    // Any license failure makes the constructor fail with a plain Exception
                    // carrying only the original message.
                    throw new Exception(e.Message);
                }
            }

            // ObserveOnDispatcher brings ProcessResponse onto the UI thread. A 20-second limit, or
            // an error at the timeout stage, starts the failover request.
            if (!_isPreAuthorized)
                GetObservableWebResponse("http://authorize.example/register.ashx")
                .ObserveOnDispatcher()
                .OnTimeoutDo(StartFailOver, TimeSpan.FromSeconds(20),
                exception => StartFailOver())
                .Subscribe(ProcessResponse, exception => DoNothing());
        }

        /// <summary>
        /// Static state is shared by every instance: the current loading-dialog token, the dialog
        /// itself, the failover flag and its lock object.
        /// </summary>
        static Guid _securedLoadingDialogToken = Guid.Empty;
        static ChildWindow _loadingDialog;
        static bool _isWebRequestFailover = false;
        static object _failOverThreadSync = new object();
      #endregion

      #region Private Fields
        readonly string _webPartId;
        readonly string _webPartDisplayTitle;
        readonly string _webPartName;
        readonly string _pageUri;
      #endregion

      #region Public Fields
        protected string WebPartDisplayTitle { get { return _webPartDisplayTitle; } }
      #endregion
    }
}
