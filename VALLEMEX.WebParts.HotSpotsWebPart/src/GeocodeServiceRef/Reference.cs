#pragma warning disable 1591

namespace VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef {
    
    
    /// <summary>
    /// The AuthenticationResultCode type specifies the result of an authentication attempt.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AuthenticationResultCode", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum AuthenticationResultCode : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoCredentials = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ValidCredentials = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCredentials = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CredentialsExpired = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotAuthorized = 7,
    }
    
    /// <summary>
    /// The Confidence type specifies the level of confidence in the result.
    /// For Find and Find By Address methods, this specifies the level of confidence that the geocode result is a correct match for the query that was given.
    /// For Reverse Geocoding, this specifies the level of confidence needed for the result to be included in the address group.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Confidence", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum Confidence : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        High = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Medium = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Low = 2,
    }
    
    /// <summary>
    /// The DeviceType type defines the device from which a tile was served
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceType", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum DeviceType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Desktop = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Mobile = 1,
    }
    
    /// <summary>
    /// The MajorRoutesMapUnit type specifies the map units to display along a route calculation.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="DistanceUnit", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum DistanceUnit : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Kilometer = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Mile = 1,
    }
    

    /// <summary>
    /// The ResponseStatusCode type specifies status codes for a service response.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ResponseStatusCode", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ResponseStatusCode : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BadRequest = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServerError = 2,
    }
}

#pragma warning restore 1591

namespace VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef {
    
    
    /// <summary>
    /// Defines methods that can be called on a GeocodeService.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://dev.virtualearth.net/webservices/v1/geocode/contracts", ConfigurationName="GeocodeServiceRef.IGeocodeService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IGeocodeService {
        
        /// <summary>
        /// Returns latitude and longitude pairs for a query that is passed in.
        /// </summary>
        /// <param name="request">
        /// A GeocodeRequest object that contains the request parameters.
        /// </param>
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://dev.virtualearth.net/webservices/v1/geocode/contracts/IGeocodeService" +
            "/Geocode", ReplyAction="http://dev.virtualearth.net/webservices/v1/geocode/contracts/IGeocodeService" +
            "/GeocodeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef.ResponseSummary), Action="http://dev.virtualearth.net/webservices/v1/geocode/contracts/IGeocodeService" +
            "/GeocodeResponseSummaryFault", Name="ResponseSummary", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
        System.IAsyncResult BeginGeocode(VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef.GeocodeRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns latitude and longitude pairs for a query that is passed in.
        /// </summary>
        /// <param name="result">
        /// Geocode response object.
        /// </param>
        VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef.GeocodeResponse EndGeocode(System.IAsyncResult result);
        
        /// <summary>
        /// Returns locations and address information based on latitude and longitude coordinates.
        /// </summary>
        /// <param name="request">
        /// A ReverseGeocodeRequest object that contains the request parameters.
        /// </param>
        [System.ServiceModel.FaultContractAttribute(typeof(VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef.ResponseSummary), Action="http://dev.virtualearth.net/webservices/v1/geocode/contracts/IGeocodeService" +
            "/ReverseGeocodeResponseSummaryFault", Name="ResponseSummary", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://dev.virtualearth.net/webservices/v1/geocode/contracts/IGeocodeService" +
            "/ReverseGeocode", ReplyAction="http://dev.virtualearth.net/webservices/v1/geocode/contracts/IGeocodeService" +
            "/ReverseGeocodeResponse")]
        System.IAsyncResult BeginReverseGeocode(VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef.ReverseGeocodeRequest request, System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Returns locations and address information based on latitude and longitude coordinates.
        /// </summary>
        /// <param name="result">
        /// Geocode response object.
        /// </param>
        VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef.GeocodeResponse EndReverseGeocode(System.IAsyncResult result);
    }
}

#pragma warning restore 1591
