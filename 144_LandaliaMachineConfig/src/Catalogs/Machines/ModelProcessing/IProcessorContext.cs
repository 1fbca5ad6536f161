using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Represents a state for a specific processing step.
    /// </summary>
    public interface IProcessorContext
    {
        /// <summary>
        /// Gets the descriptor for the current field.
        /// </summary>
        /// <value>
        /// The field descriptor.
        /// </value>
        FieldDescriptor FieldDescriptor { get; }

        /// <summary>
        /// Gets the message that contains the field. 
        /// </summary>
        IMessage Message { get; }

        /// <summary>
        /// Null for fields of the root message; otherwise the context of the field holding this
        /// message.
        /// </summary>
        IProcessorContext ParentContext { get; }

        /// <summary>
        /// Gets the message that contains the field.
        /// </summary>
        /// <returns>A <typeparamref name="T"/> message instance or <see langword="null" /> when the message is of another type.</returns>
        T GetMessage<T>() where T : class, IMessage;

        /// <summary>
        /// Zero-based index of Message in the parent field's list, or -1 when it is not in a list.
        /// </summary>
        int GetListIndex();

        /// <summary>
        /// Gets the value of the current field.
        /// </summary>
        /// <returns>A value of the current field.</returns>
        object GetValue();
    }
}
