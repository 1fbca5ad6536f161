using System.Collections.Generic;
using JetBrains.Annotations;

namespace Landalia.WorkVisual.Scripting.FieldbusConfiguration
{
    /// <summary>
    /// Script access to IO connections, covering XML import and export and lookup of signal
    /// providers.
    /// </summary>
    public interface IIoConnections : IScriptingObject
    {
        /// <summary>
        /// Imports a IO-Connection xml file to the WorkVisual Project.
        /// An exception will be thrown if the connectors system could not be found.
        /// </summary>
        /// <param name="filePath">the path to the xml file to load.</param>
        /// <param name="clearExistingConnections">if this is true all existing io connections will be cleared.</param>
        void ImportXml([NotNull] string filePath, bool clearExistingConnections);

        /// <summary>
        /// Imports a IO-Connection xml file to the WorkVisual Project.
        /// An exception will be thrown if the connectors system could not be found.
        /// </summary>
        /// <param name="filePath">the path to the xml file to load.</param>
        /// <param name="clearExistingConnections">if this is true all existing io connections will be cleared.</param>
        /// <param name="errors">output-parameter for a list of connection errors.</param>
        void ImportXml([NotNull] string filePath, bool clearExistingConnections, 
            [CanBeNull] out IList<string> errors);

        /// <summary>
        /// Tries to export all existing signal connections to an xml file.
        /// </summary>
        /// <param name="filePath">the target path to export to.</param>
        void ExportXml([NotNull] string filePath);

        /// <summary>
        /// KRC Signal Provider in the ioConnections tree
        /// </summary>
        [NotNull]
        IScriptingKrcSignalProvider KrcSignals { get; }

        /// <summary>
        /// Profinet Signal Provider in the ioConnections tree
        /// </summary>
        [NotNull]
        IScriptingFieldbusProvider FieldbusSignals { get; }

        /// <summary>
        /// Returns all signal providers in the current project.
        /// </summary>
        /// <returns>An IEnumerable containing all signal providers.</returns>
        [NotNull]
        IEnumerable<IScriptingSignalProvider> GetProviders();

        /// <summary>
        /// Returns a <see cref="IScriptingSignalProvider"/> by its given name
        /// </summary>
        [NotNull]
        IScriptingSignalProvider GetProvider([NotNull] string name);
    }
}
