/*
 * Fills a protobuf message by asking the registered value mappers for each field while
 * ContextFactory walks the tree. For each context the mappers are tried in registration order, and
 * the first one that reports the field handled wins. Its value is stored, and a partial result
 * with a non-null value queues that field's children to be mapped later in the same pass. At least
 * one mapper must be registered before Process, or it throws on the first field. A field that no
 * mapper handles throws unless IgnoreUnhandledFields is set.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Landalia.Logging;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    internal class ModelProcessor : IModelProcessor
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(ModelProcessor));
        private readonly List<IValueMapper> mappers = new List<IValueMapper>();

        /// <summary>
        /// Gets or sets a value indicating whether to ignore unhandled fields.
        /// </summary>
        public bool IgnoreUnhandledFields { get; set; }


        /// <summary>
        /// Registers the specified value mapper.
        /// </summary>
        /// <param name="mapper">The handler.</param>
        public void RegisterMapper(IValueMapper mapper)
        {
            if (mapper == null)
            {
                throw new ArgumentNullException(nameof(mapper));
            }

            mappers.Add(mapper);
        }


        /// <summary>
        /// Processes the machine variant protobuf message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <exception cref="ModelProcessorException">
        /// No mappers were registered - Please register at least one Mapper with
        /// <see
        ///     cref="ModelProcessor.RegisterMapper"
        /// />
        /// </exception>
        public void Process(IMessage message)
        {
            var contextFactory = new ContextFactory(message);
            foreach (var context in contextFactory.EnumerateContexts())
            {
                // The check runs per field, so with no mappers registered Process throws only when
                // the message has at least one field.
                if (!TryGetMapper(out var handlers))
                {
                    throw new ModelProcessorException("Could not find a value mapper for field " + context.FieldDescriptor.Name);
                }

                ProcessFieldDescriptor(context, handlers);
            }
        }


        /// <summary>
        /// Merges a value into a repeated field instead of replacing it. Map entries are written by
        /// key, which overwrites existing keys, and list items are appended after any items already
        /// present. For example, a list holding [1] given [2, 3] ends as [1, 2, 3].
        /// </summary>
        private static void AddMembers<T>(FieldDescriptor fieldDescriptor, T message, object value) where T : IMessage
        {
            if (fieldDescriptor.IsMap)
            {
                var originalDictionary = (IDictionary)fieldDescriptor.Accessor.GetValue(message);
                // A value of the wrong shape throws ArgumentOutOfRangeException, not
                // InvalidCastException.
                if (!(value is IDictionary newEntries))
                {
                    throw new ArgumentOutOfRangeException(paramName: nameof(value), message: $"The given {nameof(value)} does not implement {nameof(IDictionary)}");
                }

                foreach (var keyValue in newEntries.Keys)
                {
                    originalDictionary[keyValue] = newEntries[keyValue];
                }
            }
            else
            {
                var originalList = (IList)fieldDescriptor.Accessor.GetValue(message);
                if (!(value is IEnumerable newValues))
                {
                    throw new ArgumentOutOfRangeException(paramName: nameof(value), message: $"The given {nameof(value)} does not implement {nameof(IEnumerable)}");
                }

                foreach (var newValue in newValues)
                {
                    originalList.Add(newValue);
                }
            }
        }


        private void ProcessFieldDescriptor(ProcessorContext context, IList<IValueMapper> handlers)
        {
            var fieldDescriptor = context.FieldDescriptor;
            foreach (var handler in handlers)
            {
                var result = handler.MapValue(context: context);
                if (result.IsHandled())
                {
                    Logger.Trace(() => "Field '" + fieldDescriptor.Name + "' was handled by '" + handler.GetType().Name + "'");
                    if (result.HasValue())
                    {
                        var value = result.GetValue();
                        Logger.Trace(() => $"Field '{fieldDescriptor.Name}' was set to value '{value}'");
                        SetValue(context.Message, fieldDescriptor, value: value);
                        // A completely handled result or a null value stops the descent. Only a
                        // partial result that carries a value makes the field's children into
                        // contexts of their own.
                        if (value != null && !result.IsHandledCompletely())
                        {
                            context.EnqueueChildren();
                        }
                    }

                    // The first mapper that handles the field ends the search, even when it
                    // supplied no value and so left the field unchanged.
                    return;
                }
            }

            // Reached only when no mapper reported the field handled.
            if (!IgnoreUnhandledFields)
            {
                throw new ModelProcessorException("The field " + fieldDescriptor.Name + " was not mapped by any value mapper.");
            }
        }


        /// <summary>
        /// Repeated fields, maps included, are merged through AddMembers; singular fields are
        /// overwritten through the reflection accessor.
        /// </summary>
        private void SetValue<T>(T message, FieldDescriptor fieldDescriptor, object value) where T : IMessage
        {
            if (fieldDescriptor.IsRepeated)
            {
                AddMembers(fieldDescriptor, message, value);
            }
            else
            {
                fieldDescriptor.Accessor.SetValue(message, value);
            }
        }


        /// <summary>
        /// Tries to get some mappers.
        /// </summary>
        /// <param name="handlers">The handlers.</param>
        /// <returns>
        /// true- if some mappers exist; otherwise- false.
        /// </returns>
        private bool TryGetMapper(out IList<IValueMapper> handlers)
        {
            // Returns the shared list itself; the flag only reports whether it is empty.
            handlers = mappers;
            return mappers.Count > 0;
        }
    }
}
