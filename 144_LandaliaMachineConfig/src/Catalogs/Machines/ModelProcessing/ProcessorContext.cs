/*
 * Represents one field of one message during model processing. It holds the message, the field
 * descriptor and the context of the field that contained the message. It also keeps the factory
 * that created it, so it can queue its own child fields. Values are read live from the message, so
 * they reflect whatever a mapper has stored.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;
using System.Diagnostics;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    [DebuggerDisplay("{FieldDescriptor.Name} in {GetName()}")]
    internal class ProcessorContext : IProcessorContext
    {
        private readonly ContextFactory contextFactory;


        private string GetName()
        {
            if (ParentContext != null
             && ParentContext.FieldDescriptor.IsRepeated)
            {
                return $"{Message.Descriptor.Name}[{GetListIndex()}]";
            }

            return Message.Descriptor.Name;
        }


        public ProcessorContext(ContextFactory contextFactory, IMessage message, FieldDescriptor fieldDescriptor, ProcessorContext parentContext)
        {
            this.contextFactory = contextFactory;
            Message = message ?? throw new System.ArgumentNullException(nameof(message));
            FieldDescriptor = fieldDescriptor ?? throw new System.ArgumentNullException(nameof(fieldDescriptor));
            ParentContext = parentContext;
        }


        public IMessage Message { get; }

        public IProcessorContext ParentContext { get; }

        public T GetMessage<T>() where T : class, IMessage
        {
            return Message as T;
        }


        /// <summary>
        /// Finds this message's position by reference in the parent field's list; for example, the
        /// third Axis in a repeated field gives 2. Returns -1 when there is no parent, when the
        /// parent value is not a list, or when the list does not hold this exact instance. The scan
        /// is linear on each call.
        /// </summary>
        public int GetListIndex()
        {
            if (ParentContext?.GetValue() is System.Collections.IList list)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    if (ReferenceEquals(list[i], Message))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }


        public FieldDescriptor FieldDescriptor { get; }

        public object GetValue()
        {
            return FieldDescriptor.Accessor.GetValue(Message);
        }


        internal void EnqueueChildren()
        {
            if (FieldDescriptor.IsMessage())
            {
                contextFactory.EnqueueChild(this);
            }
        }
    }
}
