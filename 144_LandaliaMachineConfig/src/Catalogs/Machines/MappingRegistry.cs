/*
 * Maps protobuf message fields to functions that build their values from a processor context. Each
 * registration resolves a message type and field number to that field's descriptor and stores the
 * function under it. The message descriptor is looked up once per type and kept in a static cache
 * that every registry shares. TryGetValue later finds the function by descriptor; the Complete and
 * Partial variants wrap the returned value in the matching MappingResult.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
	using System;
	using System.Collections.Generic;
	using ModelProcessing;

	public class MappingRegistry
	{
		private static readonly Dictionary<Type, Google.Protobuf.Reflection.MessageDescriptor> messageDescriptorCache =
			new Dictionary<Type, Google.Protobuf.Reflection.MessageDescriptor>();

		protected Dictionary<Google.Protobuf.Reflection.FieldDescriptor, Func<IProcessorContext, MappingResult>>
			descriptorMappings;

		public MappingRegistry()
		{
			this.descriptorMappings =
				new Dictionary<Google.Protobuf.Reflection.FieldDescriptor, Func<IProcessorContext, MappingResult>>();
		}

		/// <summary>
		/// The field number must be a field of T. Registering the same field again replaces the
		/// earlier function, so the last registration wins.
		/// </summary>
		public void Register<T>(int fieldNumber, Func<IProcessorContext, MappingResult> func)
			where T : class, Google.Protobuf.IMessage<T>, new()
		{
			Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor =
				GetMessageDescriptor<T>().FindFieldByNumber(fieldNumber);

			this.descriptorMappings[fieldDescriptor] = func;
		}

		public void RegisterComplete<T, VT>(int fieldNumber, Func<IProcessorContext, VT> mappingFunction)
			where T : class, Google.Protobuf.IMessage<T>, new()
		{
			Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor =
				GetMessageDescriptor<T>().FindFieldByNumber(fieldNumber);

			this.descriptorMappings[fieldDescriptor] =
				c => MappingResult.HandledCompletely(mappingFunction(c));
		}

		public void RegisterPartial<T, VT>(int fieldNumber, Func<IProcessorContext, VT> mappingFunction)
			where T : class, Google.Protobuf.IMessage<T>, new()
		{
			Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor =
				GetMessageDescriptor<T>().FindFieldByNumber(fieldNumber);
			this.descriptorMappings[fieldDescriptor] =
				c => MappingResult.PartiallyHandled(mappingFunction(c));
		}

		private static Google.Protobuf.Reflection.MessageDescriptor GetMessageDescriptor<T>()
			where T : class, Google.Protobuf.IMessage<T>, new()
		{
			Type type = typeof(T);

			if (!MappingRegistry.messageDescriptorCache.TryGetValue(type,
				out Google.Protobuf.Reflection.MessageDescriptor descriptor))
			{
				// Generated protobuf message classes carry a static Descriptor property; a generic
				// type parameter cannot reach it directly, so it is read through reflection.
				descriptor = (Google.Protobuf.Reflection.MessageDescriptor)type
					.GetProperty("Descriptor")?
					.GetValue(null);

				MappingRegistry.messageDescriptorCache[type] = descriptor;
			}

			return descriptor;
		}

		public bool TryGetValue(Google.Protobuf.Reflection.FieldDescriptor fieldDescriptor,
		                        out Func<IProcessorContext, MappingResult> mapperFunction)
		{
			return this.descriptorMappings.TryGetValue(fieldDescriptor, out mapperFunction);
		}
	}
}
