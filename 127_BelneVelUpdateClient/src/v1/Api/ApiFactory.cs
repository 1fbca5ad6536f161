/*
 * Builds v1 REST API wrappers for a service root URI. Each public method rejects a null URI,
 * creates a fresh ApiClient and Configuration through the private helpers, and installs
 * RestUpdateClientExceptionFactory.Resolve as the wrapper's exception factory. Only the
 * UpdateJobApi overload that takes an ICredentialsProvider passes a user name and password; every
 * other path leaves both null. Nothing is cached, so every call yields independent client objects.
 */
using System;
using BelneVel.Update.Client.Api;
using BelneVel.Update.Client.Client;

namespace BelneVel.Update.Client.v1.Api
{
    internal static class ApiFactory
    {
        public static GeneralApi CreateGeneralApi(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            return new GeneralApi(CreateApiClient(uri))
                   {
                       ExceptionFactory = RestUpdateClientExceptionFactory.Resolve
                   };
        }

        public static InstalledPackagesApi CreateInstalledPackagesApi(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            return new InstalledPackagesApi(CreateApiClient(uri))
                   {
                       ExceptionFactory = RestUpdateClientExceptionFactory.Resolve
                   };
        }

        public static UpdateJobApi CreateUpdateJobApi(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            return new UpdateJobApi(CreateApiClient(uri))
                   {
                       ExceptionFactory = RestUpdateClientExceptionFactory.Resolve
                   };
        }

        /// <summary>
        /// The provider's Username and Password are read once here, so later changes to them do not
        /// reach the created client.
        /// </summary>
        public static UpdateJobApi CreateUpdateJobApi(Uri uri, ICredentialsProvider credentialsProvider)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            if (credentialsProvider == null)
            {
                throw new ArgumentNullException(nameof(credentialsProvider));
            }

            return new UpdateJobApi(CreateApiClient(uri, credentialsProvider.Username, credentialsProvider.Password))
                   {
                       ExceptionFactory = RestUpdateClientExceptionFactory.Resolve
                   };
        }

        private static ApiClient CreateApiClient(Uri uri, string userName = null, string password = null)
        {
            return new ApiClient($"{uri.AbsoluteUri.TrimEnd('/')}/v1", CreateConfiguration(userName, password));
        }

        private static Configuration CreateConfiguration(string userName = null, string password = null)
        {
            return new Configuration(
                null,
                userName,
                password,
                null,
                null,
                null,
                null,
                null,
                100000,
                "Swagger-Codegen/1.0.0/csharp");
        }
    }
}
