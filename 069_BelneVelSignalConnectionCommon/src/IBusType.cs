using System.Collections.ObjectModel;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Represents a single bus type connected to the fieldbus master device.
    /// </summary>
    public interface IBusType
    {
        /// <summary>
        /// Gets the fieldbus type of the bus.
        /// </summary>
        Fieldbus Fieldbus { get; }

        /// <summary>
        /// Gets the list of instances on this bus.
        /// </summary>
        ReadOnlyCollection<IBusInstance> Instances { get; }

        /// <summary>
        /// Gets the name of the bus.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the context containing the signals mapped to this type.
        /// </summary>
        IXmlGenerationContext Context { get; }
    }
}
