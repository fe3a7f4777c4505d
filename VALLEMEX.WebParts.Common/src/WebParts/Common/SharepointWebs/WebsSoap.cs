namespace VALLEMEX.WebParts.Common.SharepointWebs {
    
    
    /// <summary>
    /// ServiceContract for SharepointWebs
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/sharepoint/soap/", ConfigurationName="SharepointWebs.WebsSoap")]
    public interface WebsSoap {
        
        // CODEGEN: Generating message contract since the operation GetWebCollection is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetWebCollection", ReplyAction="*")]
        System.IAsyncResult BeginGetWebCollection(GetWebCollectionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetWebCollectionResponse EndGetWebCollection(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetWeb is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetWeb", ReplyAction="*")]
        System.IAsyncResult BeginGetWeb(GetWebRequest request, System.AsyncCallback callback, object asyncState);
        
        GetWebResponse EndGetWeb(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetListTemplates is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetListTemplates", ReplyAction="*")]
        System.IAsyncResult BeginGetListTemplates(GetListTemplatesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetListTemplatesResponse EndGetListTemplates(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetAllSubWebCollection is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetAllSubWebCollection", ReplyAction="*")]
        System.IAsyncResult BeginGetAllSubWebCollection(GetAllSubWebCollectionRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAllSubWebCollectionResponse EndGetAllSubWebCollection(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation WebUrlFromPageUrl is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/WebUrlFromPageUrl", ReplyAction="*")]
        System.IAsyncResult BeginWebUrlFromPageUrl(WebUrlFromPageUrlRequest request, System.AsyncCallback callback, object asyncState);
        
        WebUrlFromPageUrlResponse EndWebUrlFromPageUrl(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetContentTypes is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetContentTypes", ReplyAction="*")]
        System.IAsyncResult BeginGetContentTypes(GetContentTypesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetContentTypesResponse EndGetContentTypes(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetContentType is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetContentType", ReplyAction="*")]
        System.IAsyncResult BeginGetContentType(GetContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        GetContentTypeResponse EndGetContentType(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation CreateContentType is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/CreateContentType", ReplyAction="*")]
        System.IAsyncResult BeginCreateContentType(CreateContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateContentTypeResponse EndCreateContentType(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation UpdateContentType is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateContentType", ReplyAction="*")]
        System.IAsyncResult BeginUpdateContentType(UpdateContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentTypeResponse EndUpdateContentType(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation DeleteContentType is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/DeleteContentType", ReplyAction="*")]
        System.IAsyncResult BeginDeleteContentType(DeleteContentTypeRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteContentTypeResponse EndDeleteContentType(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation UpdateContentTypeXmlDocument is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateContentTypeXmlDocument", ReplyAction="*")]
        System.IAsyncResult BeginUpdateContentTypeXmlDocument(UpdateContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateContentTypeXmlDocumentResponse EndUpdateContentTypeXmlDocument(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation RemoveContentTypeXmlDocument is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/RemoveContentTypeXmlDocument", ReplyAction="*")]
        System.IAsyncResult BeginRemoveContentTypeXmlDocument(RemoveContentTypeXmlDocumentRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveContentTypeXmlDocumentResponse EndRemoveContentTypeXmlDocument(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetColumns is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetColumns", ReplyAction="*")]
        System.IAsyncResult BeginGetColumns(GetColumnsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetColumnsResponse EndGetColumns(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation UpdateColumns is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/UpdateColumns", ReplyAction="*")]
        System.IAsyncResult BeginUpdateColumns(UpdateColumnsRequest request, System.AsyncCallback callback, object asyncState);
        
        UpdateColumnsResponse EndUpdateColumns(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetCustomizedPageStatus is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetCustomizedPageStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetCustomizedPageStatus(GetCustomizedPageStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCustomizedPageStatusResponse EndGetCustomizedPageStatus(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation RevertFileContentStream is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/RevertFileContentStream", ReplyAction="*")]
        System.IAsyncResult BeginRevertFileContentStream(RevertFileContentStreamRequest request, System.AsyncCallback callback, object asyncState);
        
        RevertFileContentStreamResponse EndRevertFileContentStream(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/RevertAllFileContentStreams", ReplyAction="*")]
        System.IAsyncResult BeginRevertAllFileContentStreams(System.AsyncCallback callback, object asyncState);
        
        void EndRevertAllFileContentStreams(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation CustomizeCss is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/CustomizeCss", ReplyAction="*")]
        System.IAsyncResult BeginCustomizeCss(CustomizeCssRequest request, System.AsyncCallback callback, object asyncState);
        
        CustomizeCssResponse EndCustomizeCss(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation RevertCss is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/RevertCss", ReplyAction="*")]
        System.IAsyncResult BeginRevertCss(RevertCssRequest request, System.AsyncCallback callback, object asyncState);
        
        RevertCssResponse EndRevertCss(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the operation GetActivatedFeatures is neither RPC nor document wrapped.
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://schemas.microsoft.com/sharepoint/soap/GetActivatedFeatures", ReplyAction="*")]
        System.IAsyncResult BeginGetActivatedFeatures(GetActivatedFeaturesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetActivatedFeaturesResponse EndGetActivatedFeatures(System.IAsyncResult result);
    }
}
