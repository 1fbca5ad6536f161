using System.Collections.Generic;

namespace BelneVel.Interfaces.ImportExportWizard
{
    /// <summary>
    /// Implemented by exports that can also run without their wizard pages.
    /// </summary>
    public interface ICanRunSilent
    {
        /// <summary>
        /// Executes the configured export in silent mode. A returned dictionary contains additional information.
        /// </summary>
        IDictionary<object, object> RunSilent();
    }
}
