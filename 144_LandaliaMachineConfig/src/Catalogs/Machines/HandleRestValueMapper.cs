using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    /// <summary>
    /// Implementation of <see cref="IValueMapper"/> that handles all values where unhandled, but which can be ignored.
    /// </summary>
    /// <remarks>
    /// This mapper must be added last to the mapper chain.
    /// </remarks>
    public class HandleRestValueMapper : IValueMapper
    {
        /// <summary>
        /// Four fields are reported as completely handled without setting a value, so they keep
        /// their protobuf defaults. Every other field stays unhandled. Descriptors are compared by
        /// reference.
        /// </summary>
        public MappingResult MapValue(IProcessorContext context)
        {
            if (context.FieldDescriptor == Drive.Descriptor.FindFieldByNumber(9))
            {
                return MappingResult.HandledCompletely();
            }
            if (context.FieldDescriptor == Drive.Descriptor.FindFieldByNumber(4))
            {
                return MappingResult.HandledCompletely();
            }
            if (context.FieldDescriptor == Drive.Descriptor.FindFieldByNumber(6))
            {
                return MappingResult.HandledCompletely();
            }
            if (context.FieldDescriptor == AxisProperties.Descriptor.FindFieldByNumber(42))
            {
                return MappingResult.HandledCompletely();
            }
            return MappingResult.NotHandled();
        }
    }
}
