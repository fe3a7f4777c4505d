namespace VALLEMEX.WebParts.Common.SharepointLists {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/", ConfigurationName="SharepointLists.ListsSoap")]
    public interface ListsSoap {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetList", ReplyAction="*")]
        System.IAsyncResult BeginGetList(GetListRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListResponse EndGetList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListAndView", ReplyAction="*")]
        System.IAsyncResult BeginGetListAndView(GetListAndViewRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListAndViewResponse EndGetListAndView(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/DeleteList", ReplyAction="*")]
        System.IAsyncResult BeginDeleteList(DeleteListRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteListResponse EndDeleteList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/AddList", ReplyAction="*")]
        System.IAsyncResult BeginAddList(AddListRequest request, System.AsyncCallback callback, object asyncState);
        
        AddListResponse EndAddList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/AddListFromFeature", ReplyAction="*")]
        System.IAsyncResult BeginAddListFromFeature(AddListFromFeatureRequest request, System.AsyncCallback callback, object asyncState);
        
        AddListFromFeatureResponse EndAddListFromFeature(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateList", ReplyAction="*")]
        System.IAsyncResult BeginUpdateList(UpdateListRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateListResponse EndUpdateList(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListCollection", ReplyAction="*")]
        System.IAsyncResult BeginGetListCollection(GetListCollectionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListCollectionResponse EndGetListCollection(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListItems", ReplyAction="*")]
        System.IAsyncResult BeginGetListItems(GetListItemsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListItemsResponse EndGetListItems(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListItemChanges", ReplyAction="*")]
        System.IAsyncResult BeginGetListItemChanges(GetListItemChangesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListItemChangesResponse EndGetListItemChanges(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListItemChangesSinceToken", ReplyAction="*")]
        System.IAsyncResult BeginGetListItemChangesSinceToken(GetListItemChangesSinceTokenRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListItemChangesSinceTokenResponse EndGetListItemChangesSinceToken(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateListItems", ReplyAction="*")]
        System.IAsyncResult BeginUpdateListItems(UpdateListItemsRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateListItemsResponse EndUpdateListItems(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/AddDiscussionBoardItem", ReplyAction="*")]
        System.IAsyncResult BeginAddDiscussionBoardItem(AddDiscussionBoardItemRequest request, System.AsyncCallback callback, object asyncState);
        
        AddDiscussionBoardItemResponse EndAddDiscussionBoardItem(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetVersionCollection", ReplyAction="*")]
        System.IAsyncResult BeginGetVersionCollection(GetVersionCollectionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVersionCollectionResponse EndGetVersionCollection(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/AddAttachment", ReplyAction="*")]
        System.IAsyncResult BeginAddAttachment(AddAttachmentRequest request, System.AsyncCallback callback, object asyncState);
        
        AddAttachmentResponse EndAddAttachment(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetAttachmentCollection", ReplyAction="*")]
        System.IAsyncResult BeginGetAttachmentCollection(GetAttachmentCollectionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAttachmentCollectionResponse EndGetAttachmentCollection(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/DeleteAttachment", ReplyAction="*")]
        System.IAsyncResult BeginDeleteAttachment(DeleteAttachmentRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteAttachmentResponse EndDeleteAttachment(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/CheckOutFile", ReplyAction="*")]
        System.IAsyncResult BeginCheckOutFile(CheckOutFileRequest request, System.AsyncCallback callback, object asyncState);
        
        CheckOutFileResponse EndCheckOutFile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UndoCheckOut", ReplyAction="*")]
        System.IAsyncResult BeginUndoCheckOut(UndoCheckOutRequest request, System.AsyncCallback callback, object asyncState);
        
        UndoCheckOutResponse EndUndoCheckOut(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/CheckInFile", ReplyAction="*")]
        System.IAsyncResult BeginCheckInFile(CheckInFileRequest request, System.AsyncCallback callback, object asyncState);
        
        CheckInFileResponse EndCheckInFile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListContentTypes", ReplyAction="*")]
        System.IAsyncResult BeginGetListContentTypes(GetListContentTypesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListContentTypesResponse EndGetListContentTypes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListContentType", ReplyAction="*")]
        System.IAsyncResult BeginGetListContentType(GetListContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListContentTypeResponse EndGetListContentType(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/CreateContentType", ReplyAction="*")]
        System.IAsyncResult BeginCreateContentType(CreateContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateContentTypeResponse EndCreateContentType(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateContentType", ReplyAction="*")]
        System.IAsyncResult BeginUpdateContentType(UpdateContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentTypeResponse EndUpdateContentType(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/DeleteContentType", ReplyAction="*")]
        System.IAsyncResult BeginDeleteContentType(DeleteContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteContentTypeResponse EndDeleteContentType(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateContentTypeXmlDocument", ReplyAction="*")]
        System.IAsyncResult BeginUpdateContentTypeXmlDocument(UpdateContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentTypeXmlDocumentResponse EndUpdateContentTypeXmlDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateContentTypesXmlDocument", ReplyAction="*")]
        System.IAsyncResult BeginUpdateContentTypesXmlDocument(UpdateContentTypesXmlDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentTypesXmlDocumentResponse EndUpdateContentTypesXmlDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/DeleteContentTypeXmlDocument", ReplyAction="*")]
        System.IAsyncResult BeginDeleteContentTypeXmlDocument(DeleteContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteContentTypeXmlDocumentResponse EndDeleteContentTypeXmlDocument(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/ApplyContentTypeToList", ReplyAction="*")]
        System.IAsyncResult BeginApplyContentTypeToList(ApplyContentTypeToListRequest request, System.AsyncCallback callback, object asyncState);
        
        ApplyContentTypeToListResponse EndApplyContentTypeToList(System.IAsyncResult result);
    }

}
