namespace VALLEMEX.WebParts.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Xml.Linq;

    /// <summary>
    /// This is the DataWebPartControl class. It is a base Silverlight WebPart class inherited from WebPartControl
    /// that implements common SharePoint WebPart behaviour of requesting and sending selected items across the
    /// Master Detail Relationship of WebParts (Master may have multiple selected items, and Details may have multiple items to filter).
    /// 
    /// This base WebPart implements common functionality such as SendEvent() and IncludeItem() to operate with dataContext as a collection of items.
    /// </summary>

    public abstract class DataWebPartControl : WebPartControl
    {
        #region Properties

        /// <summary>
        /// Holds the last known publisher value state to be send to subscribers when requested to
        /// </summary>
        private XElement _lastKnownValueState = null;

        /// <summary>
        /// Holds the Secured Loading dialog token for the WebPart. Used to determine type of dialog, and to close the specific dialog at the right time.
        /// </summary>
        private Guid _securedLoadingDialogToken = Guid.Empty;

        /// <summary>
        /// These are the SCRIPT function objects of the Sharepoint Web Page used to broadcast a selected item change
        /// and to request the state of a master WebPart.
        /// </summary>
        private readonly ScriptObject _selectedItemChangedEvent;
        private readonly ScriptObject _requestMasterStateEvent;

        protected readonly string _list;
        protected readonly string _listView;
        protected readonly string _idField;
        protected readonly bool _ignoreFilter;
        protected readonly string[] _messagingMasters;
        /// <summary>
        /// Null means no filter, and IncludeItem then accepts every item.
        /// </summary>
        protected string[] _filterIds;
        protected readonly SharepointClient _client;

        protected XElement _copyDataItems = null;
        /// <summary>
        /// Set when the first master's state is requested on load. Cleared by the first message
        /// from a listed master.
        /// </summary>
        protected bool _firstMessagingMasterInitializing = false;
        protected string[] _copyFilterIds = null;

        /// <summary>
        /// This boolean value determines whether or not the message has been sent so it doesn't get called multiple times
        /// </summary>
        protected static bool _isMessageSendForHTMLSelector = false;

        #endregion

        #region Constructor

        public DataWebPartControl()
        {
        }

        /// <summary>
        /// This constructor reads the list, view, id field, filter and messaging master settings from the properties
        /// and picks up the page script functions used for the master-detail messaging.
        /// </summary>
        /// <param name="webPartName">The WebPart name</param>
        /// <param name="properties">The collection of properties</param>
        public DataWebPartControl(string webPartName, IDictionary<string, string> properties) : base(webPartName, properties)
        {
            _lastKnownValueState = null;
            _securedLoadingDialogToken = Guid.Empty;
            _copyDataItems = null;

            // Either can be null; callers check before invoking.
            _selectedItemChangedEvent = (ScriptObject)HtmlPage.Window.GetProperty("selectedItemChanged");
            _requestMasterStateEvent = (ScriptObject)HtmlPage.Window.GetProperty("requestMasterState");

            // A missing key throws. bool.Parse throws unless the value is "true" or "false", in
            // any case.
            _list = properties["list"];
            _listView = properties["listView"];
            _idField = properties["idField"];
            _ignoreFilter = bool.Parse(properties["ignoreFilter"]);

            // For example "Orders;;Customers ; " gives ["Orders", "Customers"]. Empty entries are
            // dropped before trimming.
            var messagingMasters = properties["messagingMasters"].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            _messagingMasters = messagingMasters.Select(p => p.Trim()).ToArray();

            _client = new SharepointClient(properties["webUrl"]);

            //when we are messaging Masters, we need to request master state, so wait till page is laoded to do it.
            RoutedEventHandler SelectedItemChangedEventHandler = delegate(object sndr, RoutedEventArgs evt)
            {
                // Only the first listed master is asked for its state on load.
                if (_messagingMasters.Length > 0)
                {
                    _firstMessagingMasterInitializing = true;
                    GetMasterStateByName(_messagingMasters[0]);
                }
            };

            this.Loaded += SelectedItemChangedEventHandler;
        }

        #endregion

        #region Methods MonoArch and DataWebPart Send, Publishers

        /// <summary>
        /// This method sends the XElement parameter along the master-detail relationship path by calling the selectedItemChange SharePoint Web Page function
        /// with the XML as a string value.
        /// </summary>
        /// <param name="value"></param>
        public void SendEvent(XElement value)
        {
            // A missing page function or a null value sends nothing. OnRequestMasterState
            // therefore sends nothing while no state is held.
            if (_selectedItemChangedEvent != null)
            {
                if (value != null)
                {
                    // Stamps the sender title on the passed element so receivers can pick their
                    // masters or mute their own echo.
                    value.SetAttributeValue("webPartSender", WebPartDisplayTitle);
                    _lastKnownValueState = value;
                    _selectedItemChangedEvent.InvokeSelf(value.ToString(SaveOptions.DisableFormatting));
                }
            }
        }

        /// <summary>
        /// This static method will call the HTML SharePoint WebPart's selectDropDownOption to send the message to all associated masterDetail webParts.
        /// This should be called by the Master when ready to publish the message.
        /// </summary>
        public static void SendHTMLEvent()
        {
            // The flag is static and shared by every instance. After one successful invoke no
            // instance calls selectDropDownOption again; only a failed invoke resets it.
            if (!_isMessageSendForHTMLSelector)
            {
                try
                {
                    // Set before the call, so a failed invoke is the only path that clears it
                    // again.
                    _isMessageSendForHTMLSelector = true;
                    HtmlPage.Window.Invoke("selectDropDownOption");
                }
                catch
                {
                    _isMessageSendForHTMLSelector = false;
                }
            }
        }

        /// <summary>
        /// this implementation is triggered on an event handler in the HTML which is executed as a result of the Web Part in the Web Page
        /// having it's dropdown selected. The event carries a string value which it sends to ProcessPublisherEvent where the value is parsed.
        /// </summary>
        /// <param name="value">value of the event state to be used by ProcessPublisherEvent</param>
        [ScriptableMember]
        public void OnSelectedItemChanged(string value)
        {
            // Malformed XML throws here, before any filtering.
            XElement v = XElement.Parse(value);
            XAttribute inPreviews = v.Attribute("webPartSender");
            // With masters configured, messages with no sender or from an unlisted sender are
            // dropped.
            if (_messagingMasters.Length > 0)
            {
                //This WebPart messaging it's Messages on MasterDetail named only.
                if (inPreviews != null)
                {
                    // Matching against the master list ignores case, while the self-mute check
                    // below is case-sensitive.
                    if (_messagingMasters.Contains(inPreviews.Value, StringComparer.InvariantCultureIgnoreCase))
                    {
                        if (_firstMessagingMasterInitializing)
                        {
                            // The first message from any listed master closes the secured dialog
                            // opened by the load-time request.
                            CloseLoadingDialogSecured(ref _securedLoadingDialogToken);

                            _firstMessagingMasterInitializing = false;
                        }

                        ProcessPublisherEvent(value);
                    }
                }
            }
            else
            {
                //no masters, regular MasterDetail messages
                if (inPreviews != null)
                {
                    //mute invoker
                    if (String.Compare(WebPartDisplayTitle, inPreviews.Value) != 0)
                    {
                        ProcessPublisherEvent(value);
                    }
                }
                else
                {
                    // Without configured masters, a message with no sender is processed by every
                    // receiver.
                    ProcessPublisherEvent(value);
                }
            }
        }

        /// <summary>
        /// This is a virtual method that parses the Items attribute of the event value into the ids used to filter the items
        /// </summary>
        /// <param name="value">value of the event to be processed</param>
        protected virtual void ProcessPublisherEvent(string value)
        {
            XElement v = XElement.Parse(value);
            // The Items attribute is required; without it this throws. "1,2" gives ["1","2"], but
            // "1, 2" gives ["1"," 2"] because parts are not trimmed. An empty Items gives [""],
            // which matches only an empty id.
            _filterIds = v.Attribute("Items").Value.Split(',');
            // Both fields refer to the same array.
            _copyFilterIds = _filterIds;
        }

        #endregion

        #region Methods Subscriber

        protected void GetMasterStateByName(string name)
        {
            // The first call shows the secured dialog and keeps its token. Calls made while a
            // token is held show the plain dialog instead.
            if (_securedLoadingDialogToken.Equals(Guid.Empty))
                _securedLoadingDialogToken = ShowLoadingDialogSecured(true);
            else
                ShowLoadingDialog();

            if (_messagingMasters.Length > 0)
            {
                // A part never requests its own state.
                if (String.Compare(WebPartDisplayTitle, name) != 0)
                {
                    if (_requestMasterStateEvent != null)
                        _requestMasterStateEvent.InvokeSelf(name);
                }
            }
        }

        /// <summary>
        /// Whenever a Master is on the page, we must ask it to display it's state to all the Subscribers,
        /// this ensures all detail data comes up when new connections are made (new subscriber is dropped on a page,
        /// and existing master is not making another selection)
        /// </summary>
        [ScriptableMember]
        public void OnRequestMasterState(string masterName)
        {
            // Only the part whose title matches exactly, with case, answers.
            if (String.Compare(WebPartDisplayTitle, masterName) == 0)
            {
                SendEvent(_lastKnownValueState);
            }
        }

        /// <summary>
        /// This method determines whether item should be included in the output by testing the XML attribute from the Publisher/Master value
        /// with the value from the XML of the subscriber
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        protected bool IncludeItem(XElement x)
        {
            // ignoreFilter wins even when filter ids are set.
            if (_ignoreFilter) return true;
            if (_filterIds == null) return true;

            // An item without the id attribute throws here. The match is exact, so ids must be
            // written the same way as the filter ids.
            var id = x.Attribute(_idField).Value;
            return _filterIds.Contains(id);
        }

        #endregion
    }
}
