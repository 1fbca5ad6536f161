/*
 * SignalR HTTP client whose message handler runs CertificateValidation's thumbprint check on each
 * server certificate it is asked to validate.
 */
using Microsoft.AspNet.SignalR.Client.Http;

namespace BelneVel.Update.Client.Certificates
{
    /// <seealso cref="DefaultHttpClient" />
    internal class CustomHttpClient : DefaultHttpClient 
    {
        protected override System.Net.Http.HttpMessageHandler CreateHandler() {
            // The cast requires the base to return a DefaultHttpHandler; any other type throws
            // InvalidCastException.
            var handler = (DefaultHttpHandler) base.CreateHandler();

            handler.ServerCertificateCustomValidationCallback += CertificateValidation.ValidateServerCertificate;

            return handler;
        }
    }
}
