using Google.Protobuf.Reflection;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Represents a model for a field mapper that is able to interpret a <see cref="FieldDescriptor"/> or <see cref="FieldMappingDefinition"/>.
    /// </summary>
    public interface IValueMapper
    {
        /// <summary>
        /// Gets a value according to the specified field descriptor and mapping definition.
        /// </summary>
        /// <param name="context">The processor context.</param>
        /// <returns>A <see cref="MappingResult"/> instance.</returns>
        MappingResult MapValue(IProcessorContext context);
    }
}
