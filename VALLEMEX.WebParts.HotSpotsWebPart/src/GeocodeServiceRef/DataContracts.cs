// The geocode service's data contracts and completion arguments that the generated client
// (GeocodeServiceClient.cs, Reference.cs) uses, in the generated form: the members the code reads
// and sets.
#pragma warning disable 1591

namespace VALLEMEX.WebParts.HotSpotsWebPart.GeocodeServiceRef {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Credentials", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class Credentials {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApplicationId { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GeocodeRequest", Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class GeocodeRequest {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Credentials Credentials { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Query { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ReverseGeocodeRequest", Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class ReverseGeocodeRequest {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Credentials Credentials { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Microsoft.Maps.MapControl.Location Location { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ResponseSummary", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class ResponseSummary {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ResponseStatusCode StatusCode { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GeocodeResponse", Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class GeocodeResponse {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<GeocodeResult> Results { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GeocodeResult", Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class GeocodeResult {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Address Address { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<GeocodeLocation> Locations { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="GeocodeLocation", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class GeocodeLocation {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Latitude { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double Longitude { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="Address", Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public partial class Address {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AdminDistrict { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CountryRegion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Locality { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PostalCode { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GeocodeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GeocodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GeocodeResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GeocodeResponse)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ReverseGeocodeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public ReverseGeocodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public GeocodeResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((GeocodeResponse)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
