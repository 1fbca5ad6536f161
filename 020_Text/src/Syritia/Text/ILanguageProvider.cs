using System;

namespace Syritia.Text
{
    /// <summary>
    /// Defines the interface of a language provider
    /// </summary>
    public interface ILanguageProvider
    {
        /// <summary>
        /// Creates a new instance of the language provider implementing
        /// the IServiceProvider interface.
        /// </summary>
        /// <param name="documentType"></param>
        /// <remarks>
        /// The parameter is optional and provides additional information to 
        /// create/initialize the language provider. If a language provider supports
        /// more than one language, the parameter can be used to determine
        /// which language services to return.
        /// </remarks>
        /// <returns>A language provider implmentation that supports the IServiceProvider interface.</returns>
        IServiceProvider CreateLanguageProvider(string documentType);
    }
}
