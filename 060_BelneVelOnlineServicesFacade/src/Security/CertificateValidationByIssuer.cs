/*
 * Accepts a client certificate only when its issuer name exactly matches the issuer string given
 * at construction. Validate reads the issuer's distinguished name and returns normally on a match.
 * Otherwise it logs a warning that names the issuer and thumbprint, then throws a
 * SecurityTokenValidationException, which rejects the certificate.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.OnlineServicesFacade.Security
{
    /// <summary>
    /// Validates a client certificate: it checks for a specified certificate issuer.
    /// </summary>
    public class CertificateValidationByIssuer : X509CertificateValidator
    {
        private static readonly string ServicesSecurityCategory = @"BelneVel.Services.Security";
        private readonly string issuer;

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateValidationByIssuer"/> class.
        /// </summary>
        /// <param name="issuer">The certificate issuer to check against.</param>
        public CertificateValidationByIssuer(string issuer)
        {
            this.issuer = issuer;
        }


        /// <summary>
        /// Validate the certificate. A SecurityTokenException is thrown if the isser is not equal to the expected one ot the
        /// validation fails.
        /// </summary>
        /// <param name="certificate">The certificate to check.</param>
        public override void Validate(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            string certificateIssuer;
            try
            {
                // Reading the issuer name can fail on a malformed certificate; that
                // CryptographicException is rethrown as a token validation failure, so callers see
                // one exception type for every rejection.
                certificateIssuer = certificate.IssuerName.Name;
            }
            catch (CryptographicException ce)
            {
                throw new SecurityTokenValidationException("Client certificate is not valid!", ce);
            }

            // String == compares ordinally and is case-sensitive, so an issuer that differs only
            // in case, spacing or component order is rejected.
            if (certificateIssuer == issuer)
                return;

            // The log holds the rejected issuer and thumbprint, while the thrown message stays
            // generic.
            DebugLogger.WriteWarning(
                ServicesSecurityCategory,
                "Client certificate (issuer '" + certificateIssuer + "' thumbprint '" +
                certificate.Thumbprint + "') is not valid.");

            throw new SecurityTokenValidationException("Client certificate is not valid.");
        }
    }
}
