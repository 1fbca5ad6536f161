using System;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Specifies the result state of a single assignment operation <see cref="Action"/>.
    /// </summary>
    /// <seealso cref="HandlingStates" />
    internal enum ResultType
    {
        /// <summary>
        /// The operation made no assignment; this is also the default value.
        /// </summary>
        Ignored,
        
        /// <summary>
        /// Specifies the result state that the operation has assignment to a target.
        /// </summary>
        Handled
    }
}
