using System.Collections.Generic;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Interface to implement for plugins executed on startup using the PythonInitializePlugins
    /// property on the StartupArguments object.
    /// </summary>
    public interface IPythonInitialize
    {
        /// <summary>
        /// Perform an action or startup on the calling Python process
        /// </summary>
        /// <param name="arguments">A list of key/value pairs provided by the StartupArguments object.</param>
        void Initialize( IDictionary<string, string> arguments );
    }
}
