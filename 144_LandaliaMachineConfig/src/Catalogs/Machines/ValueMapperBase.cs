namespace Landalia.MachineConfig.Catalogs.Machines
{
    using ModelProcessing;

    /// <summary>
    /// Base for value mappers. MapValue tries shared default mappings first, then a per-subclass
    /// registry keyed by field descriptor.
    /// </summary>
    public abstract class ValueMapperBase : IValueMapper
    {
        /// <summary>
        /// When a default mapping handles the field, it takes precedence over any registered
        /// function.
        /// </summary>
        public virtual MappingResult MapValue(IProcessorContext context)
        {
            MappingResult result = DefaultMappings.MapValue(context);
            if (result.IsHandled())
            {
                return result;
            }

            if (this.Mappings.TryGetValue(context.FieldDescriptor, out var mapperFunction))
            {
                return mapperFunction(context);
            }

            return MappingResult.NotHandled();
        }

        /// <summary>
        /// Subclasses fill this registry so that MapValue can find them.
        /// </summary>
        protected MappingRegistry Mappings { get; } = new MappingRegistry();
    }
}
