using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Calls ValueChangedHandler with the converted value on attach, on value replacement, and on
    /// changes inside a container value.
    /// </summary>
    public class ValueDependencyAttribute<T> : ParameterAttribute, IDisposable
    {
        private bool disposed;
        private Action<ICommandParameter, T> valueChangedHandler;
        private Func<object, T> valueConverter;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValueDependencyAttribute{T}" /> class.
        /// </summary>
        public ValueDependencyAttribute()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValueDependencyAttribute{T}" /> class.
        /// </summary>
        /// <param name="onValueChanged">The new ValueChangedHandler.</param>
        public ValueDependencyAttribute(Action<ICommandParameter, T> onValueChanged)
        {
            ValueChangedHandler = onValueChanged;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Gets or sets the value converter that will be used to compute the input for the ValueChangedHandler. Defaults to a
        ///     simple cast.
        /// </summary>
        public Func<object, T> ValueConverter
        {
            // The default cast throws InvalidCastException if the value is not a T, and on value
            // types a null value throws too.
            get => valueConverter ?? ConvertValue;
            set => valueConverter = value;
        }

        /// <summary>
        ///     Gets or sets the ValueChangedHandler.
        /// </summary>
        public Action<ICommandParameter, T> ValueChangedHandler
        {
            get => valueChangedHandler;
            set
            {
                if (valueChangedHandler == value)
                {
                    return;
                }

                valueChangedHandler = value;
                // Invoking right away hands a newly assigned handler the current value; this does
                // nothing while detached.
                InvokeHandler();
                RaisePropertyChanged(nameof(ValueChangedHandler));
            }
        }

        /// <inheritdoc />
        public override void BeforeRemovingFromParameter()
        {
            AttachEvents(false);
        }

        /// <inheritdoc />
        protected override void AfterAddedToParameter()
        {
            // Subscriptions come first so changes made by the handler call are observed.
            AttachEvents(true);
            InvokeHandler();
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only
        ///     unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag is never checked by other members, so the attribute keeps reacting
            // if it is reattached after Dispose.
            if (!disposed && disposing && Parameter != null)
            {
                AttachEvents(false);
            }

            disposed = true;
        }

        private T ConvertValue(object value)
        {
            return (T)value;
        }

        private void AttachEvents(bool attach)
        {
            if (attach)
            {
                Parameter.ParameterChanged += OnValueChanged;
                AttachValueEvents(Parameter.Value, true);
                return;
            }

            Parameter.ParameterChanged -= OnValueChanged;
            AttachValueEvents(Parameter.Value, false);
        }

        private void AttachValueEvents(object value, bool attach)
        {
            if (value is IParameterContainer parameterContainer)
            {
                if (attach)
                {
                    parameterContainer.ParameterChanged += OnParameterChanged;
                }
                else
                {
                    parameterContainer.ParameterChanged -= OnParameterChanged;
                }
            }
        }

        private void InvokeHandler()
        {
            if(Parameter == null)
            {
                return;
            }

            ValueChangedHandler?.Invoke(Parameter, ValueConverter(Parameter.Value));
        }

        private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            InvokeHandler();
        }

        private void OnValueChanged(object sender, ParameterChangedEventArgs e)
        {
            // Moves the container subscription from the old value to the new one, so a replaced
            // container does not keep triggering the handler.
            AttachValueEvents(e.OldValue, false);
            AttachValueEvents(e.NewValue, true);

            InvokeHandler();
        }
    }
}
