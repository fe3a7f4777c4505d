namespace VALLEMEX.WebParts.Common.SharepointWebs {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WebsSoapClient : System.ServiceModel.ClientBase<WebsSoap>, WebsSoap {
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetWebCollectionDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetWebCollectionDelegate;
        
        private System.Threading.SendOrPostCallback onGetWebCollectionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetWebDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetWebDelegate;
        
        private System.Threading.SendOrPostCallback onGetWebCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetListTemplatesDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetListTemplatesDelegate;
        
        private System.Threading.SendOrPostCallback onGetListTemplatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetAllSubWebCollectionDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetAllSubWebCollectionDelegate;
        
        private System.Threading.SendOrPostCallback onGetAllSubWebCollectionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginWebUrlFromPageUrlDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndWebUrlFromPageUrlDelegate;
        
        private System.Threading.SendOrPostCallback onWebUrlFromPageUrlCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetContentTypesDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetContentTypesDelegate;
        
        private System.Threading.SendOrPostCallback onGetContentTypesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetContentTypeDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetContentTypeDelegate;
        
        private System.Threading.SendOrPostCallback onGetContentTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginCreateContentTypeDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndCreateContentTypeDelegate;
        
        private System.Threading.SendOrPostCallback onCreateContentTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginUpdateContentTypeDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndUpdateContentTypeDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginDeleteContentTypeDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndDeleteContentTypeDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteContentTypeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginUpdateContentTypeXmlDocumentDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndUpdateContentTypeXmlDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateContentTypeXmlDocumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginRemoveContentTypeXmlDocumentDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndRemoveContentTypeXmlDocumentDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveContentTypeXmlDocumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetColumnsDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetColumnsDelegate;
        
        private System.Threading.SendOrPostCallback onGetColumnsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginUpdateColumnsDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndUpdateColumnsDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateColumnsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetCustomizedPageStatusDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetCustomizedPageStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetCustomizedPageStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginRevertFileContentStreamDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndRevertFileContentStreamDelegate;
        
        private System.Threading.SendOrPostCallback onRevertFileContentStreamCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginRevertAllFileContentStreamsDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndRevertAllFileContentStreamsDelegate;
        
        private System.Threading.SendOrPostCallback onRevertAllFileContentStreamsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginCustomizeCssDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndCustomizeCssDelegate;
        
        private System.Threading.SendOrPostCallback onCustomizeCssCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginRevertCssDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndRevertCssDelegate;
        
        private System.Threading.SendOrPostCallback onRevertCssCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginGetActivatedFeaturesDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndGetActivatedFeaturesDelegate;
        
        private System.Threading.SendOrPostCallback onGetActivatedFeaturesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public WebsSoapClient() {
        }
        
        public WebsSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WebsSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebsSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WebsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        /// <remarks/>
        public event System.EventHandler<GetWebCollectionCompletedEventArgs> GetWebCollectionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetWebCompletedEventArgs> GetWebCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetListTemplatesCompletedEventArgs> GetListTemplatesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetAllSubWebCollectionCompletedEventArgs> GetAllSubWebCollectionCompleted;
        
        /// <remarks/>
        public event System.EventHandler<WebUrlFromPageUrlCompletedEventArgs> WebUrlFromPageUrlCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetContentTypesCompletedEventArgs> GetContentTypesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetContentTypeCompletedEventArgs> GetContentTypeCompleted;
        
        /// <remarks/>
        public event System.EventHandler<CreateContentTypeCompletedEventArgs> CreateContentTypeCompleted;
        
        /// <remarks/>
        public event System.EventHandler<UpdateContentTypeCompletedEventArgs> UpdateContentTypeCompleted;
        
        /// <remarks/>
        public event System.EventHandler<DeleteContentTypeCompletedEventArgs> DeleteContentTypeCompleted;
        
        /// <remarks/>
        public event System.EventHandler<UpdateContentTypeXmlDocumentCompletedEventArgs> UpdateContentTypeXmlDocumentCompleted;
        
        /// <remarks/>
        public event System.EventHandler<RemoveContentTypeXmlDocumentCompletedEventArgs> RemoveContentTypeXmlDocumentCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetColumnsCompletedEventArgs> GetColumnsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<UpdateColumnsCompletedEventArgs> UpdateColumnsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetCustomizedPageStatusCompletedEventArgs> GetCustomizedPageStatusCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RevertFileContentStreamCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RevertAllFileContentStreamsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CustomizeCssCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RevertCssCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetActivatedFeaturesCompletedEventArgs> GetActivatedFeaturesCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetWebCollection(GetWebCollectionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWebCollection(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetWebCollection(System.AsyncCallback callback, object asyncState) {
            GetWebCollectionRequest inValue = new GetWebCollectionRequest();
            inValue.Body = new GetWebCollectionRequestBody();
            return ((WebsSoap)(this)).BeginGetWebCollection(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetWebCollectionResponse WebsSoap.EndGetWebCollection(System.IAsyncResult result) {
            return base.Channel.EndGetWebCollection(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetWebCollection(System.IAsyncResult result) {
            GetWebCollectionResponse retVal = ((WebsSoap)(this)).EndGetWebCollection(result);
            return retVal.Body.GetWebCollectionResult;
        }
        
        private System.IAsyncResult OnBeginGetWebCollection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetWebCollection(callback, asyncState);
        }
        
        private object[] OnEndGetWebCollection(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetWebCollection(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetWebCollectionCompleted(object state) {
            if ((this.GetWebCollectionCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWebCollectionCompleted(this, new GetWebCollectionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetWebCollectionAsync() {
            this.GetWebCollectionAsync(null);
        }
        
        /// <remarks/>
        public void GetWebCollectionAsync(object userState) {
            if ((this.onBeginGetWebCollectionDelegate == null)) {
                this.onBeginGetWebCollectionDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetWebCollection);
            }
            if ((this.onEndGetWebCollectionDelegate == null)) {
                this.onEndGetWebCollectionDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetWebCollection);
            }
            if ((this.onGetWebCollectionCompletedDelegate == null)) {
                this.onGetWebCollectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWebCollectionCompleted);
            }
            base.InvokeAsync(this.onBeginGetWebCollectionDelegate, null, this.onEndGetWebCollectionDelegate, this.onGetWebCollectionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetWeb(GetWebRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWeb(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetWeb(string webUrl, System.AsyncCallback callback, object asyncState) {
            GetWebRequest inValue = new GetWebRequest();
            inValue.Body = new GetWebRequestBody();
            inValue.Body.webUrl = webUrl;
            return ((WebsSoap)(this)).BeginGetWeb(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetWebResponse WebsSoap.EndGetWeb(System.IAsyncResult result) {
            return base.Channel.EndGetWeb(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetWeb(System.IAsyncResult result) {
            GetWebResponse retVal = ((WebsSoap)(this)).EndGetWeb(result);
            return retVal.Body.GetWebResult;
        }
        
        private System.IAsyncResult OnBeginGetWeb(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string webUrl = ((string)(inValues[0]));
            return this.BeginGetWeb(webUrl, callback, asyncState);
        }
        
        private object[] OnEndGetWeb(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetWeb(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetWebCompleted(object state) {
            if ((this.GetWebCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWebCompleted(this, new GetWebCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetWebAsync(string webUrl) {
            this.GetWebAsync(webUrl, null);
        }
        
        /// <remarks/>
        public void GetWebAsync(string webUrl, object userState) {
            if ((this.onBeginGetWebDelegate == null)) {
                this.onBeginGetWebDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetWeb);
            }
            if ((this.onEndGetWebDelegate == null)) {
                this.onEndGetWebDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetWeb);
            }
            if ((this.onGetWebCompletedDelegate == null)) {
                this.onGetWebCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWebCompleted);
            }
            base.InvokeAsync(this.onBeginGetWebDelegate, new object[] {
                        webUrl}, this.onEndGetWebDelegate, this.onGetWebCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetListTemplates(GetListTemplatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetListTemplates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetListTemplates(System.AsyncCallback callback, object asyncState) {
            GetListTemplatesRequest inValue = new GetListTemplatesRequest();
            inValue.Body = new GetListTemplatesRequestBody();
            return ((WebsSoap)(this)).BeginGetListTemplates(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetListTemplatesResponse WebsSoap.EndGetListTemplates(System.IAsyncResult result) {
            return base.Channel.EndGetListTemplates(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetListTemplates(System.IAsyncResult result) {
            GetListTemplatesResponse retVal = ((WebsSoap)(this)).EndGetListTemplates(result);
            return retVal.Body.GetListTemplatesResult;
        }
        
        private System.IAsyncResult OnBeginGetListTemplates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetListTemplates(callback, asyncState);
        }
        
        private object[] OnEndGetListTemplates(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetListTemplates(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListTemplatesCompleted(object state) {
            if ((this.GetListTemplatesCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListTemplatesCompleted(this, new GetListTemplatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetListTemplatesAsync() {
            this.GetListTemplatesAsync(null);
        }
        
        /// <remarks/>
        public void GetListTemplatesAsync(object userState) {
            if ((this.onBeginGetListTemplatesDelegate == null)) {
                this.onBeginGetListTemplatesDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetListTemplates);
            }
            if ((this.onEndGetListTemplatesDelegate == null)) {
                this.onEndGetListTemplatesDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetListTemplates);
            }
            if ((this.onGetListTemplatesCompletedDelegate == null)) {
                this.onGetListTemplatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListTemplatesCompleted);
            }
            base.InvokeAsync(this.onBeginGetListTemplatesDelegate, null, this.onEndGetListTemplatesDelegate, this.onGetListTemplatesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetAllSubWebCollection(GetAllSubWebCollectionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllSubWebCollection(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAllSubWebCollection(System.AsyncCallback callback, object asyncState) {
            GetAllSubWebCollectionRequest inValue = new GetAllSubWebCollectionRequest();
            inValue.Body = new GetAllSubWebCollectionRequestBody();
            return ((WebsSoap)(this)).BeginGetAllSubWebCollection(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetAllSubWebCollectionResponse WebsSoap.EndGetAllSubWebCollection(System.IAsyncResult result) {
            return base.Channel.EndGetAllSubWebCollection(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetAllSubWebCollection(System.IAsyncResult result) {
            GetAllSubWebCollectionResponse retVal = ((WebsSoap)(this)).EndGetAllSubWebCollection(result);
            return retVal.Body.GetAllSubWebCollectionResult;
        }
        
        private System.IAsyncResult OnBeginGetAllSubWebCollection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAllSubWebCollection(callback, asyncState);
        }
        
        private object[] OnEndGetAllSubWebCollection(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetAllSubWebCollection(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAllSubWebCollectionCompleted(object state) {
            if ((this.GetAllSubWebCollectionCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllSubWebCollectionCompleted(this, new GetAllSubWebCollectionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAllSubWebCollectionAsync() {
            this.GetAllSubWebCollectionAsync(null);
        }
        
        /// <remarks/>
        public void GetAllSubWebCollectionAsync(object userState) {
            if ((this.onBeginGetAllSubWebCollectionDelegate == null)) {
                this.onBeginGetAllSubWebCollectionDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetAllSubWebCollection);
            }
            if ((this.onEndGetAllSubWebCollectionDelegate == null)) {
                this.onEndGetAllSubWebCollectionDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetAllSubWebCollection);
            }
            if ((this.onGetAllSubWebCollectionCompletedDelegate == null)) {
                this.onGetAllSubWebCollectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllSubWebCollectionCompleted);
            }
            base.InvokeAsync(this.onBeginGetAllSubWebCollectionDelegate, null, this.onEndGetAllSubWebCollectionDelegate, this.onGetAllSubWebCollectionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginWebUrlFromPageUrl(WebUrlFromPageUrlRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginWebUrlFromPageUrl(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginWebUrlFromPageUrl(string pageUrl, System.AsyncCallback callback, object asyncState) {
            WebUrlFromPageUrlRequest inValue = new WebUrlFromPageUrlRequest();
            inValue.Body = new WebUrlFromPageUrlRequestBody();
            inValue.Body.pageUrl = pageUrl;
            return ((WebsSoap)(this)).BeginWebUrlFromPageUrl(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        WebUrlFromPageUrlResponse WebsSoap.EndWebUrlFromPageUrl(System.IAsyncResult result) {
            return base.Channel.EndWebUrlFromPageUrl(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndWebUrlFromPageUrl(System.IAsyncResult result) {
            WebUrlFromPageUrlResponse retVal = ((WebsSoap)(this)).EndWebUrlFromPageUrl(result);
            return retVal.Body.WebUrlFromPageUrlResult;
        }
        
        private System.IAsyncResult OnBeginWebUrlFromPageUrl(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string pageUrl = ((string)(inValues[0]));
            return this.BeginWebUrlFromPageUrl(pageUrl, callback, asyncState);
        }
        
        private object[] OnEndWebUrlFromPageUrl(System.IAsyncResult result) {
            string retVal = this.EndWebUrlFromPageUrl(result);
            return new object[] {
                    retVal};
        }
        
        private void OnWebUrlFromPageUrlCompleted(object state) {
            if ((this.WebUrlFromPageUrlCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.WebUrlFromPageUrlCompleted(this, new WebUrlFromPageUrlCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void WebUrlFromPageUrlAsync(string pageUrl) {
            this.WebUrlFromPageUrlAsync(pageUrl, null);
        }
        
        /// <remarks/>
        public void WebUrlFromPageUrlAsync(string pageUrl, object userState) {
            if ((this.onBeginWebUrlFromPageUrlDelegate == null)) {
                this.onBeginWebUrlFromPageUrlDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginWebUrlFromPageUrl);
            }
            if ((this.onEndWebUrlFromPageUrlDelegate == null)) {
                this.onEndWebUrlFromPageUrlDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndWebUrlFromPageUrl);
            }
            if ((this.onWebUrlFromPageUrlCompletedDelegate == null)) {
                this.onWebUrlFromPageUrlCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnWebUrlFromPageUrlCompleted);
            }
            base.InvokeAsync(this.onBeginWebUrlFromPageUrlDelegate, new object[] {
                        pageUrl}, this.onEndWebUrlFromPageUrlDelegate, this.onWebUrlFromPageUrlCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetContentTypes(GetContentTypesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContentTypes(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetContentTypes(System.AsyncCallback callback, object asyncState) {
            GetContentTypesRequest inValue = new GetContentTypesRequest();
            inValue.Body = new GetContentTypesRequestBody();
            return ((WebsSoap)(this)).BeginGetContentTypes(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetContentTypesResponse WebsSoap.EndGetContentTypes(System.IAsyncResult result) {
            return base.Channel.EndGetContentTypes(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetContentTypes(System.IAsyncResult result) {
            GetContentTypesResponse retVal = ((WebsSoap)(this)).EndGetContentTypes(result);
            return retVal.Body.GetContentTypesResult;
        }
        
        private System.IAsyncResult OnBeginGetContentTypes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetContentTypes(callback, asyncState);
        }
        
        private object[] OnEndGetContentTypes(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetContentTypes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetContentTypesCompleted(object state) {
            if ((this.GetContentTypesCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetContentTypesCompleted(this, new GetContentTypesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetContentTypesAsync() {
            this.GetContentTypesAsync(null);
        }
        
        /// <remarks/>
        public void GetContentTypesAsync(object userState) {
            if ((this.onBeginGetContentTypesDelegate == null)) {
                this.onBeginGetContentTypesDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetContentTypes);
            }
            if ((this.onEndGetContentTypesDelegate == null)) {
                this.onEndGetContentTypesDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetContentTypes);
            }
            if ((this.onGetContentTypesCompletedDelegate == null)) {
                this.onGetContentTypesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContentTypesCompleted);
            }
            base.InvokeAsync(this.onBeginGetContentTypesDelegate, null, this.onEndGetContentTypesDelegate, this.onGetContentTypesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetContentType(GetContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContentType(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetContentType(string contentTypeId, System.AsyncCallback callback, object asyncState) {
            GetContentTypeRequest inValue = new GetContentTypeRequest();
            inValue.Body = new GetContentTypeRequestBody();
            inValue.Body.contentTypeId = contentTypeId;
            return ((WebsSoap)(this)).BeginGetContentType(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetContentTypeResponse WebsSoap.EndGetContentType(System.IAsyncResult result) {
            return base.Channel.EndGetContentType(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetContentType(System.IAsyncResult result) {
            GetContentTypeResponse retVal = ((WebsSoap)(this)).EndGetContentType(result);
            return retVal.Body.GetContentTypeResult;
        }
        
        private System.IAsyncResult OnBeginGetContentType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string contentTypeId = ((string)(inValues[0]));
            return this.BeginGetContentType(contentTypeId, callback, asyncState);
        }
        
        private object[] OnEndGetContentType(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetContentType(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetContentTypeCompleted(object state) {
            if ((this.GetContentTypeCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetContentTypeCompleted(this, new GetContentTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetContentTypeAsync(string contentTypeId) {
            this.GetContentTypeAsync(contentTypeId, null);
        }
        
        /// <remarks/>
        public void GetContentTypeAsync(string contentTypeId, object userState) {
            if ((this.onBeginGetContentTypeDelegate == null)) {
                this.onBeginGetContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetContentType);
            }
            if ((this.onEndGetContentTypeDelegate == null)) {
                this.onEndGetContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetContentType);
            }
            if ((this.onGetContentTypeCompletedDelegate == null)) {
                this.onGetContentTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContentTypeCompleted);
            }
            base.InvokeAsync(this.onBeginGetContentTypeDelegate, new object[] {
                        contentTypeId}, this.onEndGetContentTypeDelegate, this.onGetContentTypeCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginCreateContentType(CreateContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateContentType(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCreateContentType(string displayName, string parentType, System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement contentTypeProperties, System.AsyncCallback callback, object asyncState) {
            CreateContentTypeRequest inValue = new CreateContentTypeRequest();
            inValue.Body = new CreateContentTypeRequestBody();
            inValue.Body.displayName = displayName;
            inValue.Body.parentType = parentType;
            inValue.Body.newFields = newFields;
            inValue.Body.contentTypeProperties = contentTypeProperties;
            return ((WebsSoap)(this)).BeginCreateContentType(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CreateContentTypeResponse WebsSoap.EndCreateContentType(System.IAsyncResult result) {
            return base.Channel.EndCreateContentType(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndCreateContentType(System.IAsyncResult result) {
            CreateContentTypeResponse retVal = ((WebsSoap)(this)).EndCreateContentType(result);
            return retVal.Body.CreateContentTypeResult;
        }
        
        private System.IAsyncResult OnBeginCreateContentType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string displayName = ((string)(inValues[0]));
            string parentType = ((string)(inValues[1]));
            System.Xml.Linq.XElement newFields = ((System.Xml.Linq.XElement)(inValues[2]));
            System.Xml.Linq.XElement contentTypeProperties = ((System.Xml.Linq.XElement)(inValues[3]));
            return this.BeginCreateContentType(displayName, parentType, newFields, contentTypeProperties, callback, asyncState);
        }
        
        private object[] OnEndCreateContentType(System.IAsyncResult result) {
            string retVal = this.EndCreateContentType(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateContentTypeCompleted(object state) {
            if ((this.CreateContentTypeCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateContentTypeCompleted(this, new CreateContentTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CreateContentTypeAsync(string displayName, string parentType, System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement contentTypeProperties) {
            this.CreateContentTypeAsync(displayName, parentType, newFields, contentTypeProperties, null);
        }
        
        /// <remarks/>
        public void CreateContentTypeAsync(string displayName, string parentType, System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement contentTypeProperties, object userState) {
            if ((this.onBeginCreateContentTypeDelegate == null)) {
                this.onBeginCreateContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginCreateContentType);
            }
            if ((this.onEndCreateContentTypeDelegate == null)) {
                this.onEndCreateContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndCreateContentType);
            }
            if ((this.onCreateContentTypeCompletedDelegate == null)) {
                this.onCreateContentTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateContentTypeCompleted);
            }
            base.InvokeAsync(this.onBeginCreateContentTypeDelegate, new object[] {
                        displayName,
                        parentType,
                        newFields,
                        contentTypeProperties}, this.onEndCreateContentTypeDelegate, this.onCreateContentTypeCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginUpdateContentType(UpdateContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContentType(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateContentType(string contentTypeId, System.Xml.Linq.XElement contentTypeProperties, System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement updateFields, System.Xml.Linq.XElement deleteFields, System.AsyncCallback callback, object asyncState) {
            UpdateContentTypeRequest inValue = new UpdateContentTypeRequest();
            inValue.Body = new UpdateContentTypeRequestBody();
            inValue.Body.contentTypeId = contentTypeId;
            inValue.Body.contentTypeProperties = contentTypeProperties;
            inValue.Body.newFields = newFields;
            inValue.Body.updateFields = updateFields;
            inValue.Body.deleteFields = deleteFields;
            return ((WebsSoap)(this)).BeginUpdateContentType(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateContentTypeResponse WebsSoap.EndUpdateContentType(System.IAsyncResult result) {
            return base.Channel.EndUpdateContentType(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndUpdateContentType(System.IAsyncResult result) {
            UpdateContentTypeResponse retVal = ((WebsSoap)(this)).EndUpdateContentType(result);
            return retVal.Body.UpdateContentTypeResult;
        }
        
        private System.IAsyncResult OnBeginUpdateContentType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string contentTypeId = ((string)(inValues[0]));
            System.Xml.Linq.XElement contentTypeProperties = ((System.Xml.Linq.XElement)(inValues[1]));
            System.Xml.Linq.XElement newFields = ((System.Xml.Linq.XElement)(inValues[2]));
            System.Xml.Linq.XElement updateFields = ((System.Xml.Linq.XElement)(inValues[3]));
            System.Xml.Linq.XElement deleteFields = ((System.Xml.Linq.XElement)(inValues[4]));
            return this.BeginUpdateContentType(contentTypeId, contentTypeProperties, newFields, updateFields, deleteFields, callback, asyncState);
        }
        
        private object[] OnEndUpdateContentType(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndUpdateContentType(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateContentTypeCompleted(object state) {
            if ((this.UpdateContentTypeCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentTypeCompleted(this, new UpdateContentTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UpdateContentTypeAsync(string contentTypeId, System.Xml.Linq.XElement contentTypeProperties, System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement updateFields, System.Xml.Linq.XElement deleteFields) {
            this.UpdateContentTypeAsync(contentTypeId, contentTypeProperties, newFields, updateFields, deleteFields, null);
        }
        
        /// <remarks/>
        public void UpdateContentTypeAsync(string contentTypeId, System.Xml.Linq.XElement contentTypeProperties, System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement updateFields, System.Xml.Linq.XElement deleteFields, object userState) {
            if ((this.onBeginUpdateContentTypeDelegate == null)) {
                this.onBeginUpdateContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginUpdateContentType);
            }
            if ((this.onEndUpdateContentTypeDelegate == null)) {
                this.onEndUpdateContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndUpdateContentType);
            }
            if ((this.onUpdateContentTypeCompletedDelegate == null)) {
                this.onUpdateContentTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentTypeCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateContentTypeDelegate, new object[] {
                        contentTypeId,
                        contentTypeProperties,
                        newFields,
                        updateFields,
                        deleteFields}, this.onEndUpdateContentTypeDelegate, this.onUpdateContentTypeCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginDeleteContentType(DeleteContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteContentType(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginDeleteContentType(string contentTypeId, System.AsyncCallback callback, object asyncState) {
            DeleteContentTypeRequest inValue = new DeleteContentTypeRequest();
            inValue.Body = new DeleteContentTypeRequestBody();
            inValue.Body.contentTypeId = contentTypeId;
            return ((WebsSoap)(this)).BeginDeleteContentType(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DeleteContentTypeResponse WebsSoap.EndDeleteContentType(System.IAsyncResult result) {
            return base.Channel.EndDeleteContentType(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndDeleteContentType(System.IAsyncResult result) {
            DeleteContentTypeResponse retVal = ((WebsSoap)(this)).EndDeleteContentType(result);
            return retVal.Body.DeleteContentTypeResult;
        }
        
        private System.IAsyncResult OnBeginDeleteContentType(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string contentTypeId = ((string)(inValues[0]));
            return this.BeginDeleteContentType(contentTypeId, callback, asyncState);
        }
        
        private object[] OnEndDeleteContentType(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndDeleteContentType(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteContentTypeCompleted(object state) {
            if ((this.DeleteContentTypeCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteContentTypeCompleted(this, new DeleteContentTypeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void DeleteContentTypeAsync(string contentTypeId) {
            this.DeleteContentTypeAsync(contentTypeId, null);
        }
        
        /// <remarks/>
        public void DeleteContentTypeAsync(string contentTypeId, object userState) {
            if ((this.onBeginDeleteContentTypeDelegate == null)) {
                this.onBeginDeleteContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginDeleteContentType);
            }
            if ((this.onEndDeleteContentTypeDelegate == null)) {
                this.onEndDeleteContentTypeDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndDeleteContentType);
            }
            if ((this.onDeleteContentTypeCompletedDelegate == null)) {
                this.onDeleteContentTypeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteContentTypeCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteContentTypeDelegate, new object[] {
                        contentTypeId}, this.onEndDeleteContentTypeDelegate, this.onDeleteContentTypeCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginUpdateContentTypeXmlDocument(UpdateContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateContentTypeXmlDocument(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateContentTypeXmlDocument(string contentTypeId, System.Xml.Linq.XElement newDocument, System.AsyncCallback callback, object asyncState) {
            UpdateContentTypeXmlDocumentRequest inValue = new UpdateContentTypeXmlDocumentRequest();
            inValue.Body = new UpdateContentTypeXmlDocumentRequestBody();
            inValue.Body.contentTypeId = contentTypeId;
            inValue.Body.newDocument = newDocument;
            return ((WebsSoap)(this)).BeginUpdateContentTypeXmlDocument(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateContentTypeXmlDocumentResponse WebsSoap.EndUpdateContentTypeXmlDocument(System.IAsyncResult result) {
            return base.Channel.EndUpdateContentTypeXmlDocument(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndUpdateContentTypeXmlDocument(System.IAsyncResult result) {
            UpdateContentTypeXmlDocumentResponse retVal = ((WebsSoap)(this)).EndUpdateContentTypeXmlDocument(result);
            return retVal.Body.UpdateContentTypeXmlDocumentResult;
        }
        
        private System.IAsyncResult OnBeginUpdateContentTypeXmlDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string contentTypeId = ((string)(inValues[0]));
            System.Xml.Linq.XElement newDocument = ((System.Xml.Linq.XElement)(inValues[1]));
            return this.BeginUpdateContentTypeXmlDocument(contentTypeId, newDocument, callback, asyncState);
        }
        
        private object[] OnEndUpdateContentTypeXmlDocument(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndUpdateContentTypeXmlDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateContentTypeXmlDocumentCompleted(object state) {
            if ((this.UpdateContentTypeXmlDocumentCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateContentTypeXmlDocumentCompleted(this, new UpdateContentTypeXmlDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UpdateContentTypeXmlDocumentAsync(string contentTypeId, System.Xml.Linq.XElement newDocument) {
            this.UpdateContentTypeXmlDocumentAsync(contentTypeId, newDocument, null);
        }
        
        /// <remarks/>
        public void UpdateContentTypeXmlDocumentAsync(string contentTypeId, System.Xml.Linq.XElement newDocument, object userState) {
            if ((this.onBeginUpdateContentTypeXmlDocumentDelegate == null)) {
                this.onBeginUpdateContentTypeXmlDocumentDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginUpdateContentTypeXmlDocument);
            }
            if ((this.onEndUpdateContentTypeXmlDocumentDelegate == null)) {
                this.onEndUpdateContentTypeXmlDocumentDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndUpdateContentTypeXmlDocument);
            }
            if ((this.onUpdateContentTypeXmlDocumentCompletedDelegate == null)) {
                this.onUpdateContentTypeXmlDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateContentTypeXmlDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateContentTypeXmlDocumentDelegate, new object[] {
                        contentTypeId,
                        newDocument}, this.onEndUpdateContentTypeXmlDocumentDelegate, this.onUpdateContentTypeXmlDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginRemoveContentTypeXmlDocument(RemoveContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveContentTypeXmlDocument(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRemoveContentTypeXmlDocument(string contentTypeId, string documentUri, System.AsyncCallback callback, object asyncState) {
            RemoveContentTypeXmlDocumentRequest inValue = new RemoveContentTypeXmlDocumentRequest();
            inValue.Body = new RemoveContentTypeXmlDocumentRequestBody();
            inValue.Body.contentTypeId = contentTypeId;
            inValue.Body.documentUri = documentUri;
            return ((WebsSoap)(this)).BeginRemoveContentTypeXmlDocument(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RemoveContentTypeXmlDocumentResponse WebsSoap.EndRemoveContentTypeXmlDocument(System.IAsyncResult result) {
            return base.Channel.EndRemoveContentTypeXmlDocument(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndRemoveContentTypeXmlDocument(System.IAsyncResult result) {
            RemoveContentTypeXmlDocumentResponse retVal = ((WebsSoap)(this)).EndRemoveContentTypeXmlDocument(result);
            return retVal.Body.RemoveContentTypeXmlDocumentResult;
        }
        
        private System.IAsyncResult OnBeginRemoveContentTypeXmlDocument(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string contentTypeId = ((string)(inValues[0]));
            string documentUri = ((string)(inValues[1]));
            return this.BeginRemoveContentTypeXmlDocument(contentTypeId, documentUri, callback, asyncState);
        }
        
        private object[] OnEndRemoveContentTypeXmlDocument(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndRemoveContentTypeXmlDocument(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRemoveContentTypeXmlDocumentCompleted(object state) {
            if ((this.RemoveContentTypeXmlDocumentCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveContentTypeXmlDocumentCompleted(this, new RemoveContentTypeXmlDocumentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RemoveContentTypeXmlDocumentAsync(string contentTypeId, string documentUri) {
            this.RemoveContentTypeXmlDocumentAsync(contentTypeId, documentUri, null);
        }
        
        /// <remarks/>
        public void RemoveContentTypeXmlDocumentAsync(string contentTypeId, string documentUri, object userState) {
            if ((this.onBeginRemoveContentTypeXmlDocumentDelegate == null)) {
                this.onBeginRemoveContentTypeXmlDocumentDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginRemoveContentTypeXmlDocument);
            }
            if ((this.onEndRemoveContentTypeXmlDocumentDelegate == null)) {
                this.onEndRemoveContentTypeXmlDocumentDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndRemoveContentTypeXmlDocument);
            }
            if ((this.onRemoveContentTypeXmlDocumentCompletedDelegate == null)) {
                this.onRemoveContentTypeXmlDocumentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveContentTypeXmlDocumentCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveContentTypeXmlDocumentDelegate, new object[] {
                        contentTypeId,
                        documentUri}, this.onEndRemoveContentTypeXmlDocumentDelegate, this.onRemoveContentTypeXmlDocumentCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetColumns(GetColumnsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetColumns(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetColumns(System.AsyncCallback callback, object asyncState) {
            GetColumnsRequest inValue = new GetColumnsRequest();
            inValue.Body = new GetColumnsRequestBody();
            return ((WebsSoap)(this)).BeginGetColumns(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetColumnsResponse WebsSoap.EndGetColumns(System.IAsyncResult result) {
            return base.Channel.EndGetColumns(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetColumns(System.IAsyncResult result) {
            GetColumnsResponse retVal = ((WebsSoap)(this)).EndGetColumns(result);
            return retVal.Body.GetColumnsResult;
        }
        
        private System.IAsyncResult OnBeginGetColumns(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetColumns(callback, asyncState);
        }
        
        private object[] OnEndGetColumns(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetColumns(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetColumnsCompleted(object state) {
            if ((this.GetColumnsCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetColumnsCompleted(this, new GetColumnsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetColumnsAsync() {
            this.GetColumnsAsync(null);
        }
        
        /// <remarks/>
        public void GetColumnsAsync(object userState) {
            if ((this.onBeginGetColumnsDelegate == null)) {
                this.onBeginGetColumnsDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetColumns);
            }
            if ((this.onEndGetColumnsDelegate == null)) {
                this.onEndGetColumnsDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetColumns);
            }
            if ((this.onGetColumnsCompletedDelegate == null)) {
                this.onGetColumnsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetColumnsCompleted);
            }
            base.InvokeAsync(this.onBeginGetColumnsDelegate, null, this.onEndGetColumnsDelegate, this.onGetColumnsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginUpdateColumns(UpdateColumnsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateColumns(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateColumns(System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement updateFields, System.Xml.Linq.XElement deleteFields, System.AsyncCallback callback, object asyncState) {
            UpdateColumnsRequest inValue = new UpdateColumnsRequest();
            inValue.Body = new UpdateColumnsRequestBody();
            inValue.Body.newFields = newFields;
            inValue.Body.updateFields = updateFields;
            inValue.Body.deleteFields = deleteFields;
            return ((WebsSoap)(this)).BeginUpdateColumns(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UpdateColumnsResponse WebsSoap.EndUpdateColumns(System.IAsyncResult result) {
            return base.Channel.EndUpdateColumns(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndUpdateColumns(System.IAsyncResult result) {
            UpdateColumnsResponse retVal = ((WebsSoap)(this)).EndUpdateColumns(result);
            return retVal.Body.UpdateColumnsResult;
        }
        
        private System.IAsyncResult OnBeginUpdateColumns(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement newFields = ((System.Xml.Linq.XElement)(inValues[0]));
            System.Xml.Linq.XElement updateFields = ((System.Xml.Linq.XElement)(inValues[1]));
            System.Xml.Linq.XElement deleteFields = ((System.Xml.Linq.XElement)(inValues[2]));
            return this.BeginUpdateColumns(newFields, updateFields, deleteFields, callback, asyncState);
        }
        
        private object[] OnEndUpdateColumns(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndUpdateColumns(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateColumnsCompleted(object state) {
            if ((this.UpdateColumnsCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateColumnsCompleted(this, new UpdateColumnsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UpdateColumnsAsync(System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement updateFields, System.Xml.Linq.XElement deleteFields) {
            this.UpdateColumnsAsync(newFields, updateFields, deleteFields, null);
        }
        
        /// <remarks/>
        public void UpdateColumnsAsync(System.Xml.Linq.XElement newFields, System.Xml.Linq.XElement updateFields, System.Xml.Linq.XElement deleteFields, object userState) {
            if ((this.onBeginUpdateColumnsDelegate == null)) {
                this.onBeginUpdateColumnsDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginUpdateColumns);
            }
            if ((this.onEndUpdateColumnsDelegate == null)) {
                this.onEndUpdateColumnsDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndUpdateColumns);
            }
            if ((this.onUpdateColumnsCompletedDelegate == null)) {
                this.onUpdateColumnsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateColumnsCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateColumnsDelegate, new object[] {
                        newFields,
                        updateFields,
                        deleteFields}, this.onEndUpdateColumnsDelegate, this.onUpdateColumnsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetCustomizedPageStatus(GetCustomizedPageStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCustomizedPageStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetCustomizedPageStatus(string fileUrl, System.AsyncCallback callback, object asyncState) {
            GetCustomizedPageStatusRequest inValue = new GetCustomizedPageStatusRequest();
            inValue.Body = new GetCustomizedPageStatusRequestBody();
            inValue.Body.fileUrl = fileUrl;
            return ((WebsSoap)(this)).BeginGetCustomizedPageStatus(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCustomizedPageStatusResponse WebsSoap.EndGetCustomizedPageStatus(System.IAsyncResult result) {
            return base.Channel.EndGetCustomizedPageStatus(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private VALLEMEX.WebParts.Common.SharepointWebs.CustomizedPageStatus EndGetCustomizedPageStatus(System.IAsyncResult result) {
            GetCustomizedPageStatusResponse retVal = ((WebsSoap)(this)).EndGetCustomizedPageStatus(result);
            return retVal.Body.GetCustomizedPageStatusResult;
        }
        
        private System.IAsyncResult OnBeginGetCustomizedPageStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileUrl = ((string)(inValues[0]));
            return this.BeginGetCustomizedPageStatus(fileUrl, callback, asyncState);
        }
        
        private object[] OnEndGetCustomizedPageStatus(System.IAsyncResult result) {
            VALLEMEX.WebParts.Common.SharepointWebs.CustomizedPageStatus retVal = this.EndGetCustomizedPageStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCustomizedPageStatusCompleted(object state) {
            if ((this.GetCustomizedPageStatusCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomizedPageStatusCompleted(this, new GetCustomizedPageStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCustomizedPageStatusAsync(string fileUrl) {
            this.GetCustomizedPageStatusAsync(fileUrl, null);
        }
        
        /// <remarks/>
        public void GetCustomizedPageStatusAsync(string fileUrl, object userState) {
            if ((this.onBeginGetCustomizedPageStatusDelegate == null)) {
                this.onBeginGetCustomizedPageStatusDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetCustomizedPageStatus);
            }
            if ((this.onEndGetCustomizedPageStatusDelegate == null)) {
                this.onEndGetCustomizedPageStatusDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetCustomizedPageStatus);
            }
            if ((this.onGetCustomizedPageStatusCompletedDelegate == null)) {
                this.onGetCustomizedPageStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustomizedPageStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetCustomizedPageStatusDelegate, new object[] {
                        fileUrl}, this.onEndGetCustomizedPageStatusDelegate, this.onGetCustomizedPageStatusCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginRevertFileContentStream(RevertFileContentStreamRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRevertFileContentStream(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRevertFileContentStream(string fileUrl, System.AsyncCallback callback, object asyncState) {
            RevertFileContentStreamRequest inValue = new RevertFileContentStreamRequest();
            inValue.Body = new RevertFileContentStreamRequestBody();
            inValue.Body.fileUrl = fileUrl;
            return ((WebsSoap)(this)).BeginRevertFileContentStream(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RevertFileContentStreamResponse WebsSoap.EndRevertFileContentStream(System.IAsyncResult result) {
            return base.Channel.EndRevertFileContentStream(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndRevertFileContentStream(System.IAsyncResult result) {
            RevertFileContentStreamResponse retVal = ((WebsSoap)(this)).EndRevertFileContentStream(result);
        }
        
        private System.IAsyncResult OnBeginRevertFileContentStream(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string fileUrl = ((string)(inValues[0]));
            return this.BeginRevertFileContentStream(fileUrl, callback, asyncState);
        }
        
        private object[] OnEndRevertFileContentStream(System.IAsyncResult result) {
            this.EndRevertFileContentStream(result);
            return null;
        }
        
        private void OnRevertFileContentStreamCompleted(object state) {
            if ((this.RevertFileContentStreamCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RevertFileContentStreamCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RevertFileContentStreamAsync(string fileUrl) {
            this.RevertFileContentStreamAsync(fileUrl, null);
        }
        
        /// <remarks/>
        public void RevertFileContentStreamAsync(string fileUrl, object userState) {
            if ((this.onBeginRevertFileContentStreamDelegate == null)) {
                this.onBeginRevertFileContentStreamDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginRevertFileContentStream);
            }
            if ((this.onEndRevertFileContentStreamDelegate == null)) {
                this.onEndRevertFileContentStreamDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndRevertFileContentStream);
            }
            if ((this.onRevertFileContentStreamCompletedDelegate == null)) {
                this.onRevertFileContentStreamCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRevertFileContentStreamCompleted);
            }
            base.InvokeAsync(this.onBeginRevertFileContentStreamDelegate, new object[] {
                        fileUrl}, this.onEndRevertFileContentStreamDelegate, this.onRevertFileContentStreamCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginRevertAllFileContentStreams(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRevertAllFileContentStreams(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void WebsSoap.EndRevertAllFileContentStreams(System.IAsyncResult result) {
            base.Channel.EndRevertAllFileContentStreams(result);
        }
        
        private System.IAsyncResult OnBeginRevertAllFileContentStreams(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((WebsSoap)(this)).BeginRevertAllFileContentStreams(callback, asyncState);
        }
        
        private object[] OnEndRevertAllFileContentStreams(System.IAsyncResult result) {
            ((WebsSoap)(this)).EndRevertAllFileContentStreams(result);
            return null;
        }
        
        private void OnRevertAllFileContentStreamsCompleted(object state) {
            if ((this.RevertAllFileContentStreamsCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RevertAllFileContentStreamsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RevertAllFileContentStreamsAsync() {
            this.RevertAllFileContentStreamsAsync(null);
        }
        
        /// <remarks/>
        public void RevertAllFileContentStreamsAsync(object userState) {
            if ((this.onBeginRevertAllFileContentStreamsDelegate == null)) {
                this.onBeginRevertAllFileContentStreamsDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginRevertAllFileContentStreams);
            }
            if ((this.onEndRevertAllFileContentStreamsDelegate == null)) {
                this.onEndRevertAllFileContentStreamsDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndRevertAllFileContentStreams);
            }
            if ((this.onRevertAllFileContentStreamsCompletedDelegate == null)) {
                this.onRevertAllFileContentStreamsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRevertAllFileContentStreamsCompleted);
            }
            base.InvokeAsync(this.onBeginRevertAllFileContentStreamsDelegate, null, this.onEndRevertAllFileContentStreamsDelegate, this.onRevertAllFileContentStreamsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginCustomizeCss(CustomizeCssRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCustomizeCss(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCustomizeCss(string cssFile, System.AsyncCallback callback, object asyncState) {
            CustomizeCssRequest inValue = new CustomizeCssRequest();
            inValue.Body = new CustomizeCssRequestBody();
            inValue.Body.cssFile = cssFile;
            return ((WebsSoap)(this)).BeginCustomizeCss(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CustomizeCssResponse WebsSoap.EndCustomizeCss(System.IAsyncResult result) {
            return base.Channel.EndCustomizeCss(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndCustomizeCss(System.IAsyncResult result) {
            CustomizeCssResponse retVal = ((WebsSoap)(this)).EndCustomizeCss(result);
        }
        
        private System.IAsyncResult OnBeginCustomizeCss(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string cssFile = ((string)(inValues[0]));
            return this.BeginCustomizeCss(cssFile, callback, asyncState);
        }
        
        private object[] OnEndCustomizeCss(System.IAsyncResult result) {
            this.EndCustomizeCss(result);
            return null;
        }
        
        private void OnCustomizeCssCompleted(object state) {
            if ((this.CustomizeCssCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CustomizeCssCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CustomizeCssAsync(string cssFile) {
            this.CustomizeCssAsync(cssFile, null);
        }
        
        /// <remarks/>
        public void CustomizeCssAsync(string cssFile, object userState) {
            if ((this.onBeginCustomizeCssDelegate == null)) {
                this.onBeginCustomizeCssDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginCustomizeCss);
            }
            if ((this.onEndCustomizeCssDelegate == null)) {
                this.onEndCustomizeCssDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndCustomizeCss);
            }
            if ((this.onCustomizeCssCompletedDelegate == null)) {
                this.onCustomizeCssCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCustomizeCssCompleted);
            }
            base.InvokeAsync(this.onBeginCustomizeCssDelegate, new object[] {
                        cssFile}, this.onEndCustomizeCssDelegate, this.onCustomizeCssCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginRevertCss(RevertCssRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRevertCss(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRevertCss(string cssFile, System.AsyncCallback callback, object asyncState) {
            RevertCssRequest inValue = new RevertCssRequest();
            inValue.Body = new RevertCssRequestBody();
            inValue.Body.cssFile = cssFile;
            return ((WebsSoap)(this)).BeginRevertCss(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RevertCssResponse WebsSoap.EndRevertCss(System.IAsyncResult result) {
            return base.Channel.EndRevertCss(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndRevertCss(System.IAsyncResult result) {
            RevertCssResponse retVal = ((WebsSoap)(this)).EndRevertCss(result);
        }
        
        private System.IAsyncResult OnBeginRevertCss(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string cssFile = ((string)(inValues[0]));
            return this.BeginRevertCss(cssFile, callback, asyncState);
        }
        
        private object[] OnEndRevertCss(System.IAsyncResult result) {
            this.EndRevertCss(result);
            return null;
        }
        
        private void OnRevertCssCompleted(object state) {
            if ((this.RevertCssCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RevertCssCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RevertCssAsync(string cssFile) {
            this.RevertCssAsync(cssFile, null);
        }
        
        /// <remarks/>
        public void RevertCssAsync(string cssFile, object userState) {
            if ((this.onBeginRevertCssDelegate == null)) {
                this.onBeginRevertCssDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginRevertCss);
            }
            if ((this.onEndRevertCssDelegate == null)) {
                this.onEndRevertCssDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndRevertCss);
            }
            if ((this.onRevertCssCompletedDelegate == null)) {
                this.onRevertCssCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRevertCssCompleted);
            }
            base.InvokeAsync(this.onBeginRevertCssDelegate, new object[] {
                        cssFile}, this.onEndRevertCssDelegate, this.onRevertCssCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult WebsSoap.BeginGetActivatedFeatures(GetActivatedFeaturesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetActivatedFeatures(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetActivatedFeatures(System.AsyncCallback callback, object asyncState) {
            GetActivatedFeaturesRequest inValue = new GetActivatedFeaturesRequest();
            inValue.Body = new GetActivatedFeaturesRequestBody();
            return ((WebsSoap)(this)).BeginGetActivatedFeatures(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetActivatedFeaturesResponse WebsSoap.EndGetActivatedFeatures(System.IAsyncResult result) {
            return base.Channel.EndGetActivatedFeatures(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndGetActivatedFeatures(System.IAsyncResult result) {
            GetActivatedFeaturesResponse retVal = ((WebsSoap)(this)).EndGetActivatedFeatures(result);
            return retVal.Body.GetActivatedFeaturesResult;
        }
        
        private System.IAsyncResult OnBeginGetActivatedFeatures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetActivatedFeatures(callback, asyncState);
        }
        
        private object[] OnEndGetActivatedFeatures(System.IAsyncResult result) {
            string retVal = this.EndGetActivatedFeatures(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetActivatedFeaturesCompleted(object state) {
            if ((this.GetActivatedFeaturesCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetActivatedFeaturesCompleted(this, new GetActivatedFeaturesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetActivatedFeaturesAsync() {
            this.GetActivatedFeaturesAsync(null);
        }
        
        /// <remarks/>
        public void GetActivatedFeaturesAsync(object userState) {
            if ((this.onBeginGetActivatedFeaturesDelegate == null)) {
                this.onBeginGetActivatedFeaturesDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginGetActivatedFeatures);
            }
            if ((this.onEndGetActivatedFeaturesDelegate == null)) {
                this.onEndGetActivatedFeaturesDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndGetActivatedFeatures);
            }
            if ((this.onGetActivatedFeaturesCompletedDelegate == null)) {
                this.onGetActivatedFeaturesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetActivatedFeaturesCompleted);
            }
            base.InvokeAsync(this.onBeginGetActivatedFeaturesDelegate, null, this.onEndGetActivatedFeaturesDelegate, this.onGetActivatedFeaturesCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <remarks/>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<WebsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <remarks/>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<WebsSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<WebsSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override WebsSoap CreateChannel() {
            return new WebsSoapClientChannel(this);
        }
        
        private class WebsSoapClientChannel : System.ServiceModel.ClientBase<WebsSoap>.ChannelBase<WebsSoap>, WebsSoap {
            
            public WebsSoapClientChannel(System.ServiceModel.ClientBase<WebsSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetWebCollection(GetWebCollectionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetWebCollection", _args, callback, asyncState);
                return _result;
            }
            
            public GetWebCollectionResponse EndGetWebCollection(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetWebCollectionResponse _result = ((GetWebCollectionResponse)(base.EndInvoke("GetWebCollection", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetWeb(GetWebRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetWeb", _args, callback, asyncState);
                return _result;
            }
            
            public GetWebResponse EndGetWeb(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetWebResponse _result = ((GetWebResponse)(base.EndInvoke("GetWeb", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetListTemplates(GetListTemplatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetListTemplates", _args, callback, asyncState);
                return _result;
            }
            
            public GetListTemplatesResponse EndGetListTemplates(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetListTemplatesResponse _result = ((GetListTemplatesResponse)(base.EndInvoke("GetListTemplates", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetAllSubWebCollection(GetAllSubWebCollectionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetAllSubWebCollection", _args, callback, asyncState);
                return _result;
            }
            
            public GetAllSubWebCollectionResponse EndGetAllSubWebCollection(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetAllSubWebCollectionResponse _result = ((GetAllSubWebCollectionResponse)(base.EndInvoke("GetAllSubWebCollection", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginWebUrlFromPageUrl(WebUrlFromPageUrlRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("WebUrlFromPageUrl", _args, callback, asyncState);
                return _result;
            }
            
            public WebUrlFromPageUrlResponse EndWebUrlFromPageUrl(System.IAsyncResult result) {
                object[] _args = new object[0];
                WebUrlFromPageUrlResponse _result = ((WebUrlFromPageUrlResponse)(base.EndInvoke("WebUrlFromPageUrl", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetContentTypes(GetContentTypesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetContentTypes", _args, callback, asyncState);
                return _result;
            }
            
            public GetContentTypesResponse EndGetContentTypes(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetContentTypesResponse _result = ((GetContentTypesResponse)(base.EndInvoke("GetContentTypes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetContentType(GetContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetContentType", _args, callback, asyncState);
                return _result;
            }
            
            public GetContentTypeResponse EndGetContentType(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetContentTypeResponse _result = ((GetContentTypeResponse)(base.EndInvoke("GetContentType", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateContentType(CreateContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CreateContentType", _args, callback, asyncState);
                return _result;
            }
            
            public CreateContentTypeResponse EndCreateContentType(System.IAsyncResult result) {
                object[] _args = new object[0];
                CreateContentTypeResponse _result = ((CreateContentTypeResponse)(base.EndInvoke("CreateContentType", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateContentType(UpdateContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateContentType", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateContentTypeResponse EndUpdateContentType(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateContentTypeResponse _result = ((UpdateContentTypeResponse)(base.EndInvoke("UpdateContentType", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteContentType(DeleteContentTypeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("DeleteContentType", _args, callback, asyncState);
                return _result;
            }
            
            public DeleteContentTypeResponse EndDeleteContentType(System.IAsyncResult result) {
                object[] _args = new object[0];
                DeleteContentTypeResponse _result = ((DeleteContentTypeResponse)(base.EndInvoke("DeleteContentType", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateContentTypeXmlDocument(UpdateContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateContentTypeXmlDocument", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateContentTypeXmlDocumentResponse EndUpdateContentTypeXmlDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateContentTypeXmlDocumentResponse _result = ((UpdateContentTypeXmlDocumentResponse)(base.EndInvoke("UpdateContentTypeXmlDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRemoveContentTypeXmlDocument(RemoveContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RemoveContentTypeXmlDocument", _args, callback, asyncState);
                return _result;
            }
            
            public RemoveContentTypeXmlDocumentResponse EndRemoveContentTypeXmlDocument(System.IAsyncResult result) {
                object[] _args = new object[0];
                RemoveContentTypeXmlDocumentResponse _result = ((RemoveContentTypeXmlDocumentResponse)(base.EndInvoke("RemoveContentTypeXmlDocument", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetColumns(GetColumnsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetColumns", _args, callback, asyncState);
                return _result;
            }
            
            public GetColumnsResponse EndGetColumns(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetColumnsResponse _result = ((GetColumnsResponse)(base.EndInvoke("GetColumns", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateColumns(UpdateColumnsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("UpdateColumns", _args, callback, asyncState);
                return _result;
            }
            
            public UpdateColumnsResponse EndUpdateColumns(System.IAsyncResult result) {
                object[] _args = new object[0];
                UpdateColumnsResponse _result = ((UpdateColumnsResponse)(base.EndInvoke("UpdateColumns", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetCustomizedPageStatus(GetCustomizedPageStatusRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetCustomizedPageStatus", _args, callback, asyncState);
                return _result;
            }
            
            public GetCustomizedPageStatusResponse EndGetCustomizedPageStatus(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetCustomizedPageStatusResponse _result = ((GetCustomizedPageStatusResponse)(base.EndInvoke("GetCustomizedPageStatus", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRevertFileContentStream(RevertFileContentStreamRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RevertFileContentStream", _args, callback, asyncState);
                return _result;
            }
            
            public RevertFileContentStreamResponse EndRevertFileContentStream(System.IAsyncResult result) {
                object[] _args = new object[0];
                RevertFileContentStreamResponse _result = ((RevertFileContentStreamResponse)(base.EndInvoke("RevertFileContentStream", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRevertAllFileContentStreams(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("RevertAllFileContentStreams", _args, callback, asyncState);
                return _result;
            }
            
            public void EndRevertAllFileContentStreams(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("RevertAllFileContentStreams", _args, result);
            }
            
            public System.IAsyncResult BeginCustomizeCss(CustomizeCssRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CustomizeCss", _args, callback, asyncState);
                return _result;
            }
            
            public CustomizeCssResponse EndCustomizeCss(System.IAsyncResult result) {
                object[] _args = new object[0];
                CustomizeCssResponse _result = ((CustomizeCssResponse)(base.EndInvoke("CustomizeCss", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRevertCss(RevertCssRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RevertCss", _args, callback, asyncState);
                return _result;
            }
            
            public RevertCssResponse EndRevertCss(System.IAsyncResult result) {
                object[] _args = new object[0];
                RevertCssResponse _result = ((RevertCssResponse)(base.EndInvoke("RevertCss", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetActivatedFeatures(GetActivatedFeaturesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetActivatedFeatures", _args, callback, asyncState);
                return _result;
            }
            
            public GetActivatedFeaturesResponse EndGetActivatedFeatures(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetActivatedFeaturesResponse _result = ((GetActivatedFeaturesResponse)(base.EndInvoke("GetActivatedFeatures", _args, result)));
                return _result;
            }
        }
    }
}
