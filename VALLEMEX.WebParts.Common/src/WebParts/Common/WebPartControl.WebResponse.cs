using System;
using System.IO;
using System.Net;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace VALLEMEX.WebParts.Common
{
    public abstract partial class WebPartControl
    {
        /// <summary>
        /// Posts this part's registration (the page URI and the part's name, encrypted as the
        /// response comes back encrypted) to the registration handler at url, and gives its response.
        /// </summary>
        IObservable<WebResponse> GetObservableWebResponse(string url)
        {
            var registration = new XElement(AuthorizationConstants.RegistrationElement,
                new XElement(AuthorizationConstants.UriElement, _pageUri),
                new XElement(AuthorizationConstants.NameElement, _webPartName));
            var body = Encoding.UTF8.GetBytes(SymmetricEncryption.Encrypt(registration.ToString(SaveOptions.DisableFormatting)));

            return Observable.FromAsync(async () =>
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";

                using (var stream = await Task.Factory.FromAsync<Stream>(request.BeginGetRequestStream, request.EndGetRequestStream, null))
                {
                    stream.Write(body, 0, body.Length);
                }

                return await Task.Factory.FromAsync<WebResponse>(request.BeginGetResponse, request.EndGetResponse, null);
            });
        }
    }
}
