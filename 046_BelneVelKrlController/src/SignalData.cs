/*
 * Presents the interpreter's global $IN and $OUT arrays as input and output signals. The
 * constructor looks both arrays up in the global memory scope and subscribes to their change
 * events. Each array change is split into one Changed event per affected index. Reads and writes
 * go straight to the arrays, and Dispose detaches the handlers and disposes the arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using SignalType = BelneVel.KrlController.Core.Signals.SignalType;

namespace BelneVel.KrlController
{
    internal sealed class SignalData : ISignals
    {
        private readonly IArray inputs;

        private readonly IArray outputs;

        private bool disposed;

        public SignalData(IMemoryManager memoryManager)
        {
            if (memoryManager is null)
            {
                throw new ArgumentNullException(nameof(memoryManager));
            }

            IMemoryScope globalScope = memoryManager.GetGlobalScope();
            // If a lookup fails, the field keeps its default value and no handler is attached;
            // Dispose checks for null before detaching.
            if (globalScope.TryGetValue("$IN", Requesters.Default, out inputs))
            {
                inputs.ValueChanged += OnInputChanged;
            }

            if (globalScope.TryGetValue("$OUT", Requesters.Default, out outputs))
            {
                outputs.ValueChanged += OnOutputChanged;
            }
        }

        public event EventHandler<SignalChangedEventArgs> Changed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public int GetNumberOfSignals(SignalType type)
        {
            switch (type)
            {
                case SignalType.Input:
                    return inputs.Length;
                case SignalType.Output:
                    return outputs.Length;
                default:
                    // Any other signal type reports zero signals instead of throwing.
                    return 0;
            }
        }

        /// <inheritdoc />
        public object GetValue(SignalType type, int index)
        {
            switch (type)
            {
                case SignalType.Input:
                    // The index goes straight to the array. GetValues reads positions 1 through
                    // Length, so the arrays are treated as 1-based.
                    return inputs.GetValue(index);
                case SignalType.Output:
                    return outputs.GetValue(index);
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public Signal GetSignal(SignalType type, int index)
        {
            switch (type)
            {
                case SignalType.Input:
                    return new Signal(index, SignalType.Input, inputs.GetValue(index));
                case SignalType.Output:
                    return new Signal(index, SignalType.Output, outputs.GetValue(index));
                default:
                    // Unlike GetValue, an unknown type throws here, and the error is reported
                    // against the index parameter.
                    throw new ArgumentOutOfRangeException(nameof(index), index, $"No {type} with index {index} found");
            }
        }

        /// <inheritdoc />
        public IReadOnlyCollection<Signal> GetValues(SignalType type)
        {
            switch (type)
            {
                case SignalType.Input:
                    return GetValues(inputs, SignalType.Input).AsReadOnly();
                case SignalType.Output:
                    return GetValues(outputs, SignalType.Output).AsReadOnly();
                default:
                    // An unknown type gives an empty read-only list.
                    return Enumerable.Empty<Signal>().ToList().AsReadOnly();
            }
        }

        private static List<Signal> GetValues(IArray array, SignalType type)
        {
            List<Signal> signals = new List<Signal>(array.Length);

            // With 4 signals this reads positions 1, 2, 3 and 4 and gives each Signal that same
            // number.
            for (int i = 1; i <= array.Length; i++)
            {
                signals.Add(new Signal(i, type, array.GetValue(i)));
            }

            return signals;
        }

        /// <inheritdoc />
        public void SetValue(SignalType type, int index, object value)
        {
            switch (type)
            {
                case SignalType.Input:
                    // Inputs can be written as well as outputs, which matches CanSetValue
                    // returning true for every type.
                    inputs.SetValue(value, index);
                    break;
                case SignalType.Output:
                    outputs.SetValue(value, index);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "The given signal type is unknown.");
            }
        }

        /// <inheritdoc />
        public bool CanSetValue(SignalType type)
        {
            return true;
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (inputs is not null)
                    {
                        // Detaching first stops the array from calling back into this object. The
                        // array is disposed only if it implements IDisposable.
                        inputs.ValueChanged -= OnInputChanged;
                        (inputs as IDisposable)?.Dispose();
                    }

                    if (outputs is not null)
                    {
                        outputs.ValueChanged -= OnOutputChanged;
                        (outputs as IDisposable)?.Dispose();
                    }
                }
            }

            // The flag is set even when disposing is false, so later calls skip all cleanup.
            disposed = true;
        }

        private void OnInputChanged(object sender, ArrayChangedEventArgs args)
        {
            // One change can cover several indices; each index becomes its own Changed event,
            // carrying the change's shared old and new values.
            foreach (ChangeInfo change in args.Changes)
            {
                foreach (int index in change.Indices)
                {
                    RaiseChanged(SignalType.Input, index, change.NewValue, change.OldValue);
                }
            }
        }

        private void OnOutputChanged(object sender, ArrayChangedEventArgs args)
        {
            foreach (ChangeInfo change in args.Changes)
            {
                foreach (int index in change.Indices)
                {
                    RaiseChanged(SignalType.Output, index, change.NewValue, change.OldValue);
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously, on whichever thread raised the array change.
        /// </summary>
        private void RaiseChanged(SignalType type, int index, object newValue, object oldValue)
        {
            Changed?.Invoke(this, new SignalChangedEventArgs(type, index, newValue, oldValue));
        }
    }
}
