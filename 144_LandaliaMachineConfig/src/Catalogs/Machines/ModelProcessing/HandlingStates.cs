using System;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Represents a set of values that determines how to handle a specified <see cref="Google.Protobuf.Reflection.FieldDescriptor"/>.
    /// </summary>
    [Flags]
    public enum HandlingStates
    {
        /// <summary>
        /// Specifies that the value will not be interpreted.
        /// </summary>
        None = 0,
        /// <summary>
        /// Specifies that the value is handled and the children will be processed on the next iteration.
        /// </summary>
        Partially = 1 << 0,
        /// <summary>
        /// Specifies that a value is handled.
        /// </summary>
        Completely = 1 << 1,
        /// <summary>
        /// Specifies whether the mapping result has a value or not.
        /// </summary>
        HasValue = 1 << 2
    }
}
