using System;
using System.Diagnostics;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Represents a result of an attempt to handle a specified <see cref="Google.Protobuf.Reflection.FieldDescriptor"/> to the model.
    /// </summary>
    [DebuggerDisplay("Handled: {State}, Value: {value}")]
    public struct MappingResult
    {
        /// <summary>
        /// Stores the Value.
        /// </summary>
        private readonly object value;

        /// <summary>
        /// Partially or Completely, optionally combined with HasValue. default(MappingResult) has
        /// None, which is the same as NotHandled.
        /// </summary>
        private HandlingStates State;


        /// <summary>
        /// Initializes a new instance of the <see cref="MappingResult"/> struct.
        /// </summary>
        /// <param name="state">A <see cref="HandlingStates"/> that describes the current state of a mapping attempt.</param>
        /// <param name="value">A value that is extracted from the given mapping target, or <see langword="null"/> when there is no value.</param>
        private MappingResult(HandlingStates state, object value)
        {
            State = state;
            this.value = value;
        }


        /// <summary>
        /// Counts as handled, so no further mapper is asked. Nothing is set, and no children are
        /// walked.
        /// </summary>
        public static MappingResult PartiallyHandled()
        {
            return new MappingResult(HandlingStates.Partially, null);
        }


        /// <summary>
        /// The processor sets the value. If the value is not null, its child fields are walked as
        /// well.
        /// </summary>
        public static MappingResult PartiallyHandled(object value)
        {
            return new MappingResult(HandlingStates.Partially | HandlingStates.HasValue, value);
        }


        /// <summary>
        /// Initializes a new <see cref="MappingResult"/> struct that marks a target as completely handled and sets the specified value.
        /// </summary>
        /// <param name="value">The extracted value from the current target definition.</param>
        /// <returns>A <see cref="MappingResult"/> instance.</returns>
        public static MappingResult HandledCompletely(object value)
        {
            // Completely stops the walk at this field: its children are never enqueued, even when
            // the value is a message.
            return new MappingResult(HandlingStates.Completely | HandlingStates.HasValue, value);
        }


        /// <summary>
        /// Initializes a new <see cref="MappingResult"/> struct that marks a target as completely handled.
        /// </summary>
        /// <returns>A <see cref="MappingResult"/> instance.</returns>
        public static MappingResult HandledCompletely()
        {
            // Handled, but the field in the message is left unchanged.
            return new MappingResult(HandlingStates.Completely, null);
        }


        /// <summary>
        /// Initializes a new <see cref="MappingResult"/> struct that marks a target as not handled.
        /// </summary>
        /// <returns>A <see cref="MappingResult"/> instance.</returns>
        public static MappingResult NotHandled()
        {
            return new MappingResult(HandlingStates.None, null);
        }


        /// <summary>
        /// Gets the value of this mapping result.
        /// </summary>
        /// <returns>A value instance or <see langword="null"/>, if the specified target is handled completely.</returns>
        /// <exception cref="InvalidOperationException">The mapping result does not contain a valid value.</exception>
        public object GetValue()
        {
            // Only the flag is checked; a null value with HasValue set is returned as null.
            if (!this.HasValue())
            {
                throw new InvalidOperationException("The result was not handled correctly. Therefore using the value is not allowed.");
            }

            return value;
        }


        /// <summary>
        /// Gets the value of this mapping result as specified <typeparamref name="T"/> instance.
        /// </summary>
        /// <typeparam name="T">The type to cast the <see cref="GetValue()"/>.</typeparam>
        /// <returns>The result as specific <typeparamref name="T"/>.</returns>
        /// <exception cref="InvalidCastException">Cannot cast value instance.</exception>
        public T GetValue<T>()
        {
            var tempValue = GetValue();

            // Unboxing a null value to a non-nullable value type throws NullReferenceException
            // rather than InvalidCastException.
            return (T)tempValue;
        }


        /// <summary>
        /// Returns a boolean value that identifies whether the current target is handled.
        /// </summary>
        /// <returns><see langword="true"/>, if the value is handled; otherwise <see langword="false"/>.</returns>
        public bool IsHandled()
        {
            // True when Partially or Completely is set, whether or not a value is present.
            return (State & HandlingStates.Completely) == HandlingStates.Completely
                            || (State & HandlingStates.Partially) == HandlingStates.Partially;
        }


        public bool HasValue()
        {
            return (State & HandlingStates.HasValue) == HandlingStates.HasValue;
        }


        public bool IsHandledCompletely()
        {
            return (State & HandlingStates.Completely) == HandlingStates.Completely;
        }


        public bool IsHandledPartially()
        {
            return (State & HandlingStates.Partially) == HandlingStates.Partially;
        }
    }
}
