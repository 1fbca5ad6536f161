using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     This IDisplayNameResolver will change the display name of the attached parameter whenever the value of the parameter changes.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ValueDependentDisplayNameResolver<T>  : IDisplayNameResolver, IDisposable
    {
        private readonly Func<T, string> computeDisplayName;
        private readonly ICommandParameter parameter;
        private string displayName;
        private bool disposed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValueDependentDisplayNameResolver{T}" /> class.
        /// </summary>
        public ValueDependentDisplayNameResolver(ICommandParameter parameter, Func<T,string> computeDisplayName)
        {
            this.parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
            this.computeDisplayName = computeDisplayName ?? throw new ArgumentNullException(nameof(computeDisplayName));

            // Subscribing before the first computation means no value change is missed; the
            // parameter's ParameterChanged event keeps a reference to this resolver until Dispose.
            AttachEvents(true);

            // Initial name; DisplayNameChanged has no subscribers yet during construction.
            UpdateDisplayName();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Gets the actual name to use.
        /// </summary>
        public string DisplayName
        {
            get => displayName;
            set
            {
                if (IsReadonly)
                {
                    throw new InvalidOperationException("This display name resolver is readonly.");
                }

                // Not reachable, because IsReadonly is always true.
                ChangeDisplayName(value);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether changing the display name is prohibited.
        /// </summary>
        public bool IsReadonly => true;

        /// <summary>
        ///     This event is raised when the display name has changed.
        /// </summary>
        public event EventHandler DisplayNameChanged;

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only
        ///     unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                // Unsubscribes from whatever value is current now; a container set earlier was
                // already released by OnValueChanged.
                AttachEvents(false);
            }

            disposed = true;
        }

        private void AttachEvents(bool attach)
        {
            if (attach)
            {
                parameter.ParameterChanged += OnValueChanged;
                AttachValueEvents(parameter.Value, true);
            }
            else
            {
                parameter.ParameterChanged -= OnValueChanged;
                AttachValueEvents(parameter.Value, false);
            }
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

        private void ChangeDisplayName(string value)
        {
            // Equal names raise no event, so recomputing after an unrelated change is cheap for
            // listeners.
            if (displayName == value)
            {
                return;
            }            

            displayName = value;
            DisplayNameChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnParameterChanged(object sender, ParameterChangedEventArgs e)
        {
            UpdateDisplayName();
        }

        private void OnValueChanged(object sender, ParameterChangedEventArgs e)
        {
            // Detach from the old container before attaching to the new one, so events are never
            // counted twice.
            AttachValueEvents(e.OldValue, false);
            AttachValueEvents(e.NewValue, true);

            UpdateDisplayName();
        }

        private void UpdateDisplayName()
        {
            var value = parameter.GetValue<T>();
            ChangeDisplayName(computeDisplayName(value));
        }
    }
}
