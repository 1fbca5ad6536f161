using BelneVel.Common.ViewModel;

namespace BelneVel.Vrp.KcpControl
{
    /// <summary>
    /// State of one program interpreter (robot or submit) of a controller.
    /// </summary>
    public class InterpreterInfo : PropertyChangedNotifier
    {
        private KrcEnumTypes.ProState state;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterpreterInfo"/> class.
        /// </summary>
        /// <param name="name">The interpreter's name ("Submit", "Robot").</param>
        public InterpreterInfo(string name)
        {
            this.Name = name;
        }

        /// <summary>
        /// Gets the interpreter's name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets or sets the interpreter's state.
        /// </summary>
        public KrcEnumTypes.ProState State
        {
            get { return this.state; }
            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.FirePropertyChanged(nameof(this.State));
                }
            }
        }
    }
}
