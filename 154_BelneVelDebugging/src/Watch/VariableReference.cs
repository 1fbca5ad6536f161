using System;

namespace BelneVel.Debugging.Watch
{
    /// <summary>
    /// A watched variable of a variable service: its description, and the type, state and value last read.
    /// </summary>
    public class VariableReference
    {
        private VariableState state;
        private VariableType type;
        private object value;

        public VariableReference(VariableDescription description, IVariableService variableService)
        {
            this.Description = description ?? throw new ArgumentNullException(nameof(description));
            this.VariableService = variableService;
        }

        /// <summary>
        /// Occurs when the state changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Occurs when the type changed.
        /// </summary>
        public event EventHandler TypeChanged;

        /// <summary>
        /// Occurs when the value changed.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the description of the variable.
        /// </summary>
        public VariableDescription Description { get; set; }

        /// <summary>
        /// Gets the service reading the variable.
        /// </summary>
        public IVariableService VariableService { get; private set; }

        /// <summary>
        /// Gets or sets the message of the last failed read.
        /// </summary>
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets the state of the last read.
        /// </summary>
        public VariableState State
        {
            get => this.state;
            set
            {
                if (this.state == value)
                {
                    return;
                }

                this.state = value;
                this.StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets what the name stands for.
        /// </summary>
        public VariableType Type
        {
            get => this.type;
            set
            {
                if (this.type == value)
                {
                    return;
                }

                this.type = value;
                this.TypeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the value last read.
        /// </summary>
        public object Value
        {
            get => this.value;
            set
            {
                if (Equals(this.value, value))
                {
                    return;
                }

                object oldValue = this.value;
                this.value = value;
                this.ValueChanged?.Invoke(this, new ValueChangedEventArgs(value, oldValue));
            }
        }
    }
}
