namespace VALLEMEX.WebParts.Common.SharepointLists {
    using System;
    
    
    /// <summary>
    /// The generated client of ListsSoap, for the operations SharepointClient calls. It calls the
    /// channel directly, so it does not implement all of ListsSoap.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class ListsSoapClient : System.ServiceModel.ClientBase<ListsSoap> {
        
        private System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate onBeginGetListAndViewDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate onEndGetListAndViewDelegate;
        
        private System.Threading.SendOrPostCallback onGetListAndViewCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate onBeginGetListItemsDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate onEndGetListItemsDelegate;
        
        private System.Threading.SendOrPostCallback onGetListItemsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate onBeginUpdateListItemsDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate onEndUpdateListItemsDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateListItemsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate onBeginGetAttachmentCollectionDelegate;
        
        private System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate onEndGetAttachmentCollectionDelegate;
        
        private System.Threading.SendOrPostCallback onGetAttachmentCollectionCompletedDelegate;
        
        public ListsSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Raises the completion on the caller's SynchronizationContext (the UI thread), as
        /// ClientBase does in Silverlight; Mono's ClientBase raises it on the network thread. The
        /// context is told the operation started, and completed when its completion runs.
        /// </summary>
        private static System.Threading.SendOrPostCallback OnCallerContext(System.Threading.SendOrPostCallback callback) {
            System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
            if ((context == null)) {
                return callback;
            }
            context.OperationStarted();
            return state => context.Post(s => { context.OperationCompleted(); callback(s); }, state);
        }
        
        /// <remarks/>
        public event System.EventHandler<GetListAndViewCompletedEventArgs> GetListAndViewCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetListItemsCompletedEventArgs> GetListItemsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<UpdateListItemsCompletedEventArgs> UpdateListItemsCompleted;
        
        /// <remarks/>
        public event System.EventHandler<GetAttachmentCollectionCompletedEventArgs> GetAttachmentCollectionCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetListAndView(string listName, string viewName, System.AsyncCallback callback, object asyncState) {
            GetListAndViewRequest inValue = new GetListAndViewRequest();
            inValue.Body = new GetListAndViewRequestBody();
            inValue.Body.listName = listName;
            inValue.Body.viewName = viewName;
            return base.Channel.BeginGetListAndView(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetListAndView(System.IAsyncResult result) {
            GetListAndViewResponse retVal = base.Channel.EndGetListAndView(result);
            return retVal.Body.GetListAndViewResult;
        }
        
        private System.IAsyncResult OnBeginGetListAndView(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string listName = ((string)(inValues[0]));
            string viewName = ((string)(inValues[1]));
            return this.BeginGetListAndView(listName, viewName, callback, asyncState);
        }
        
        private object[] OnEndGetListAndView(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetListAndView(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListAndViewCompleted(object state) {
            if ((this.GetListAndViewCompleted != null)) {
                System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListAndViewCompleted(this, new GetListAndViewCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetListAndViewAsync(string listName, string viewName) {
            this.GetListAndViewAsync(listName, viewName, null);
        }
        
        /// <remarks/>
        public void GetListAndViewAsync(string listName, string viewName, object userState) {
            if ((this.onBeginGetListAndViewDelegate == null)) {
                this.onBeginGetListAndViewDelegate = new System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate(this.OnBeginGetListAndView);
            }
            if ((this.onEndGetListAndViewDelegate == null)) {
                this.onEndGetListAndViewDelegate = new System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate(this.OnEndGetListAndView);
            }
            if ((this.onGetListAndViewCompletedDelegate == null)) {
                this.onGetListAndViewCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListAndViewCompleted);
            }
            base.InvokeAsync(this.onBeginGetListAndViewDelegate, new object[] {
                        listName,
                        viewName}, this.onEndGetListAndViewDelegate, OnCallerContext(this.onGetListAndViewCompletedDelegate), userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetListItems(string listName, string viewName, System.Xml.Linq.XElement query, System.Xml.Linq.XElement viewFields, string rowLimit, System.Xml.Linq.XElement queryOptions, string webID, System.AsyncCallback callback, object asyncState) {
            GetListItemsRequest inValue = new GetListItemsRequest();
            inValue.Body = new GetListItemsRequestBody();
            inValue.Body.listName = listName;
            inValue.Body.viewName = viewName;
            inValue.Body.query = query;
            inValue.Body.viewFields = viewFields;
            inValue.Body.rowLimit = rowLimit;
            inValue.Body.queryOptions = queryOptions;
            inValue.Body.webID = webID;
            return base.Channel.BeginGetListItems(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetListItems(System.IAsyncResult result) {
            GetListItemsResponse retVal = base.Channel.EndGetListItems(result);
            return retVal.Body.GetListItemsResult;
        }
        
        private System.IAsyncResult OnBeginGetListItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string listName = ((string)(inValues[0]));
            string viewName = ((string)(inValues[1]));
            System.Xml.Linq.XElement query = ((System.Xml.Linq.XElement)(inValues[2]));
            System.Xml.Linq.XElement viewFields = ((System.Xml.Linq.XElement)(inValues[3]));
            string rowLimit = ((string)(inValues[4]));
            System.Xml.Linq.XElement queryOptions = ((System.Xml.Linq.XElement)(inValues[5]));
            string webID = ((string)(inValues[6]));
            return this.BeginGetListItems(listName, viewName, query, viewFields, rowLimit, queryOptions, webID, callback, asyncState);
        }
        
        private object[] OnEndGetListItems(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetListItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetListItemsCompleted(object state) {
            if ((this.GetListItemsCompleted != null)) {
                System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetListItemsCompleted(this, new GetListItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetListItemsAsync(string listName, string viewName, System.Xml.Linq.XElement query, System.Xml.Linq.XElement viewFields, string rowLimit, System.Xml.Linq.XElement queryOptions, string webID) {
            this.GetListItemsAsync(listName, viewName, query, viewFields, rowLimit, queryOptions, webID, null);
        }
        
        /// <remarks/>
        public void GetListItemsAsync(string listName, string viewName, System.Xml.Linq.XElement query, System.Xml.Linq.XElement viewFields, string rowLimit, System.Xml.Linq.XElement queryOptions, string webID, object userState) {
            if ((this.onBeginGetListItemsDelegate == null)) {
                this.onBeginGetListItemsDelegate = new System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate(this.OnBeginGetListItems);
            }
            if ((this.onEndGetListItemsDelegate == null)) {
                this.onEndGetListItemsDelegate = new System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate(this.OnEndGetListItems);
            }
            if ((this.onGetListItemsCompletedDelegate == null)) {
                this.onGetListItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetListItemsCompleted);
            }
            base.InvokeAsync(this.onBeginGetListItemsDelegate, new object[] {
                        listName,
                        viewName,
                        query,
                        viewFields,
                        rowLimit,
                        queryOptions,
                        webID}, this.onEndGetListItemsDelegate, OnCallerContext(this.onGetListItemsCompletedDelegate), userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginUpdateListItems(string listName, System.Xml.Linq.XElement updates, System.AsyncCallback callback, object asyncState) {
            UpdateListItemsRequest inValue = new UpdateListItemsRequest();
            inValue.Body = new UpdateListItemsRequestBody();
            inValue.Body.listName = listName;
            inValue.Body.updates = updates;
            return base.Channel.BeginUpdateListItems(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndUpdateListItems(System.IAsyncResult result) {
            UpdateListItemsResponse retVal = base.Channel.EndUpdateListItems(result);
            return retVal.Body.UpdateListItemsResult;
        }
        
        private System.IAsyncResult OnBeginUpdateListItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string listName = ((string)(inValues[0]));
            System.Xml.Linq.XElement updates = ((System.Xml.Linq.XElement)(inValues[1]));
            return this.BeginUpdateListItems(listName, updates, callback, asyncState);
        }
        
        private object[] OnEndUpdateListItems(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndUpdateListItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUpdateListItemsCompleted(object state) {
            if ((this.UpdateListItemsCompleted != null)) {
                System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateListItemsCompleted(this, new UpdateListItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UpdateListItemsAsync(string listName, System.Xml.Linq.XElement updates) {
            this.UpdateListItemsAsync(listName, updates, null);
        }
        
        /// <remarks/>
        public void UpdateListItemsAsync(string listName, System.Xml.Linq.XElement updates, object userState) {
            if ((this.onBeginUpdateListItemsDelegate == null)) {
                this.onBeginUpdateListItemsDelegate = new System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate(this.OnBeginUpdateListItems);
            }
            if ((this.onEndUpdateListItemsDelegate == null)) {
                this.onEndUpdateListItemsDelegate = new System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate(this.OnEndUpdateListItems);
            }
            if ((this.onUpdateListItemsCompletedDelegate == null)) {
                this.onUpdateListItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateListItemsCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateListItemsDelegate, new object[] {
                        listName,
                        updates}, this.onEndUpdateListItemsDelegate, OnCallerContext(this.onUpdateListItemsCompletedDelegate), userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetAttachmentCollection(string listName, string listItemID, System.AsyncCallback callback, object asyncState) {
            GetAttachmentCollectionRequest inValue = new GetAttachmentCollectionRequest();
            inValue.Body = new GetAttachmentCollectionRequestBody();
            inValue.Body.listName = listName;
            inValue.Body.listItemID = listItemID;
            // Under Mono, calls in flight at once on one channel can wait on each other's
            // results for ever: each attachment request (a part asks one per record, at once)
            // gets its own channel, which its End uses.
            ListsSoap channel = base.ChannelFactory.CreateChannel();
            return channel.BeginGetAttachmentCollection(inValue, callback, channel);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetAttachmentCollection(System.IAsyncResult result) {
            GetAttachmentCollectionResponse retVal = ((ListsSoap)result.AsyncState).EndGetAttachmentCollection(result);
            return retVal.Body.GetAttachmentCollectionResult;
        }
        
        private System.IAsyncResult OnBeginGetAttachmentCollection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string listName = ((string)(inValues[0]));
            string listItemID = ((string)(inValues[1]));
            return this.BeginGetAttachmentCollection(listName, listItemID, callback, asyncState);
        }
        
        private object[] OnEndGetAttachmentCollection(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetAttachmentCollection(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAttachmentCollectionCompleted(object state) {
            if ((this.GetAttachmentCollectionCompleted != null)) {
                System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ListsSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAttachmentCollectionCompleted(this, new GetAttachmentCollectionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAttachmentCollectionAsync(string listName, string listItemID) {
            this.GetAttachmentCollectionAsync(listName, listItemID, null);
        }
        
        /// <remarks/>
        public void GetAttachmentCollectionAsync(string listName, string listItemID, object userState) {
            if ((this.onBeginGetAttachmentCollectionDelegate == null)) {
                this.onBeginGetAttachmentCollectionDelegate = new System.ServiceModel.ClientBase<ListsSoap>.BeginOperationDelegate(this.OnBeginGetAttachmentCollection);
            }
            if ((this.onEndGetAttachmentCollectionDelegate == null)) {
                this.onEndGetAttachmentCollectionDelegate = new System.ServiceModel.ClientBase<ListsSoap>.EndOperationDelegate(this.OnEndGetAttachmentCollection);
            }
            if ((this.onGetAttachmentCollectionCompletedDelegate == null)) {
                this.onGetAttachmentCollectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAttachmentCollectionCompleted);
            }
            base.InvokeAsync(this.onBeginGetAttachmentCollectionDelegate, new object[] {
                        listName,
                        listItemID}, this.onEndGetAttachmentCollectionDelegate, OnCallerContext(this.onGetAttachmentCollectionCompletedDelegate), userState);
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class GetListAndViewCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetListAndViewCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.Linq.XElement Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Xml.Linq.XElement)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class GetListItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetListItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.Linq.XElement Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Xml.Linq.XElement)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class UpdateListItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public UpdateListItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.Linq.XElement Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Xml.Linq.XElement)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class GetAttachmentCollectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetAttachmentCollectionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.Linq.XElement Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Xml.Linq.XElement)(this.results[0]));
            }
        }
    }
}
