using System;

using BelneVel.SignalConnection.XmlGeneration.Configuration;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the interface of the build instance of a configuration provider.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Builds a configuration and returns the build result.
        /// </summary>
        /// <returns>The content of the build result.</returns>
        byte[] Build(IXmlGenerationContext context, Type documentObjectModel, 
            object configurationFile, SerializableDictionary configuredParameters, object target);
    }
}
