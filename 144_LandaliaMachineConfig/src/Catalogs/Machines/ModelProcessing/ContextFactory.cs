/*
 * Walks a protobuf message tree breadth-first and turns each field of each message into a
 * processor context held in a single queue. The root message's fields are queued at construction.
 * EnumerateContexts then dequeues lazily, while EnqueueChild appends the fields of a child
 * message, or of each message in a child list, to the same queue. The enumeration therefore goes
 * on until nothing more is added. Each child context keeps the context of the field that held it,
 * and the resulting parent chain is what the axis and drive lookups climb.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.MachineConfig.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    internal class ContextFactory
    {
        private readonly Queue<ProcessorContext> contextQueue;


        public ContextFactory(IMessage rootMessage)
        {
            if (rootMessage == null)
            {
                throw new ArgumentNullException(nameof(rootMessage));
            }

            var rootMessageContexts = CreateContextList(rootMessage);
            contextQueue = new Queue<ProcessorContext>(rootMessageContexts);
        }


        /// <summary>
        /// Count is rechecked on every step, so contexts enqueued during the iteration are also
        /// yielded. The enumeration must be consumed while processing adds children, and a second
        /// enumeration finds the queue already drained.
        /// </summary>
        public IEnumerable<ProcessorContext> EnumerateContexts()
        {
            while (contextQueue.Count > 0)
            {
                var context = contextQueue.Dequeue();
                yield return context;
            }
        }


        internal void EnqueueChild(ProcessorContext context)
        {
            // Reads the value that the processor has just stored in this field, so the children
            // come from the mapped result.
            var child = context.FieldDescriptor.Accessor.GetValue(context.Message);
            switch (child)
            {
                case IMessage message:
                    var newContexts = CreateContextList(message, context);
                    foreach (var newContext in newContexts)
                    {
                        contextQueue.Enqueue(newContext);
                    }

                    break;
                case IEnumerable<IMessage> messageList:
                    CreateList(context, messageList);
                    break;
                // Map fields add no contexts, so their entries are not walked.
                case IDictionary dict:
                    break;
                default:
                    throw new NotSupportedException($"Children of type {child.GetType().FullName} are not supported");
            }
        }


        /// <summary>
        /// Creates a <see cref="ProcessorContext"/> for every <see cref="FieldDescriptor"/> in the specified message.
        /// </summary>
        private IEnumerable<ProcessorContext> CreateContextList(IMessage message, ProcessorContext parentContext = null)
        {
            var descriptors = GetDescriptorsIncorrectOrder(message);
            foreach (var descriptor in descriptors)
            {
                var context = new ProcessorContext(this, message: message, fieldDescriptor: descriptor, parentContext: parentContext);
                yield return context;
            }
        }


        private static IEnumerable<FieldDescriptor> GetDescriptorsIncorrectOrder(IMessage message)
        {
            // Special handling of MachineVariant, as the Axes need to be mapped before the kinematic dependent members.
            if (message is MachineVariant)
            {
                return GetMachineVariantDescriptors();
            }

            return message.Descriptor.Fields.InDeclarationOrder();
        }


        private static IEnumerable<FieldDescriptor> GetMachineVariantDescriptors()
        {
            var descriptors = MachineVariant.Descriptor.Fields.InDeclarationOrder().ToList();
            // Removing field 20 and reinserting it at Count moves it to the last position. Its
            // context is therefore queued after every other MachineVariant field of the same
            // message.
            descriptors.Remove(MachineVariant.Descriptor.FindFieldByNumber(20));
            descriptors.Insert(descriptors.Count, MachineVariant.Descriptor.FindFieldByNumber(20));

            return descriptors;
        }


        private void CreateList(ProcessorContext context, IEnumerable<IMessage> childMessages)
        {
            foreach (var child in childMessages)
            {
                var childContexts = CreateContextList(child, context);
                foreach (var childContext in childContexts)
                {
                    contextQueue.Enqueue(childContext);
                }
            }
        }
    }
}
