/*
 * Decides whether a server's TLS certificate is accepted by comparing its thumbprint with one
 * fixed value, for two callback shapes: the HttpClientHandler form taking the request and an
 * X509Certificate2, and the RemoteCertificateValidationCallback form taking a sender and an
 * X509Certificate.
 */
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace BelneVel.Update.Client.Certificates
{
    internal static class CertificateValidation
    {
        /// <summary>
        /// Hex thumbprint matched against the certificate's Thumbprint property, ignoring letter
        /// case.
        /// </summary>
        private const string CertificateThumbprint = "ce31a31bcd9438ebbbbf7c0512baefda095babff";

        public static bool ValidateServerCertificate(
            HttpRequestMessage httpRequestMessage,
            X509Certificate2 x509Certificate2, 
            X509Chain chain, 
            SslPolicyErrors errors)
        {
            X509Certificate2 certificate = x509Certificate2;

            // Only the thumbprint decides the result; the chain and the policy errors play no
            // part, and a null certificate gives false.
            return certificate != null && string.Equals(certificate.Thumbprint, CertificateThumbprint, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool ValidateServerCertificate(
            object sender, 
            X509Certificate certificate, 
            X509Chain chain,
            SslPolicyErrors errors)
        {
            // A certificate that is not an X509Certificate2 makes the cast yield null and is
            // rejected.
            X509Certificate2 certificate2 = certificate as X509Certificate2;

            return certificate2 != null && string.Equals(certificate2.Thumbprint, CertificateThumbprint, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
