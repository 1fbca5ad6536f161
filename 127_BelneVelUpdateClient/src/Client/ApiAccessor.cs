using System;
using RestSharp;

namespace BelneVel.Update.Client.Client
{
    /// <summary>
    /// Delegate for creating an exception based on responses.
    /// </summary>
    /// <param name="methodName">Method name</param>
    /// <param name="response">Response instance</param>
    /// <returns>An <see cref="Exception"/> or an instance derived from it.</returns>
    internal delegate Exception ExceptionFactory(string methodName, IRestResponse response);

    /// <summary>
    /// An interface for API accessors that contains the Api Client
    /// </summary>
    internal interface IApiAccessor
    {
        /// <summary>
        /// Provides the configuration.
        /// </summary>
        Configuration Configuration { get; set; }

        /// <summary>
        /// Gets the base path.
        /// </summary>
        string GetBasePath();

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        ExceptionFactory ExceptionFactory { get; set; }
    }
}
