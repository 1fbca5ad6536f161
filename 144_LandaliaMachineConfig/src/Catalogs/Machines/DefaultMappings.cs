/*
 * Keeps a fixed table from protobuf field descriptors to mapping functions. For a field in the
 * table, each function returns a new, empty message of the registered type as a partial result.
 * Any other field gets NotHandled.
 */
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public static class DefaultMappings
    {
        private static readonly Dictionary<FieldDescriptor, Func<IProcessorContext, MappingResult>> defaultMappings = new Dictionary<FieldDescriptor, Func<IProcessorContext, MappingResult>>
        {
            { Axis.Descriptor.FindFieldByNumber(5), Create<AxisProperties>() },
            { Drive.Descriptor.FindFieldByNumber(3), Create<DriveProperties>() }
        };

        public static MappingResult MapValue(IProcessorContext context)
        {
            if (defaultMappings.TryGetValue(context.FieldDescriptor, out Func<IProcessorContext, MappingResult> mapping))
            {
                // The context is passed in but ignored by every function registered through
                // Create.
                return mapping(context);
            }
            return MappingResult.NotHandled();
        }

        private static Func<IProcessorContext, MappingResult> Create<T>()
            where T : Google.Protobuf.IMessage, new()
        {
            // The new T() sits inside the lambda, so each call produces its own fresh instance
            // rather than one shared object.
            return _ => MappingResult.PartiallyHandled(new T());
        }
    }
}
