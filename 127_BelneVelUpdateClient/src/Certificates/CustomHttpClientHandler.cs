/*
 * HttpClientHandler that, from construction on, accepts a server certificate only when
 * CertificateValidation's thumbprint check passes.
 */
using System.Net.Http;

namespace BelneVel.Update.Client.Certificates
{
    /// <seealso cref="HttpClientHandler" />
    internal class CustomHttpClientHandler : HttpClientHandler
    {
        public CustomHttpClientHandler()
        {
            this.ServerCertificateCustomValidationCallback += CertificateValidation.ValidateServerCertificate;
        }
    }
}
