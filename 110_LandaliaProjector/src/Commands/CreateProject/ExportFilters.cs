using System;

namespace Landalia.Projector.Commands.CreateProject
{
    /// <summary>
    /// Sets what projects are included when creating rcs-packages.
    /// </summary>
    [Flags]
    public enum ExportFilters
    {
        /// <summary>
        /// Only internal and external configurations will be exported.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Static RCS simulation of Safety securing device configurations will be included in the export.
        /// </summary>
        Rcs = 1,
    }
}
