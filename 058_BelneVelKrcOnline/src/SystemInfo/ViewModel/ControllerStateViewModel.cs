namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;

    using Contracts.DataAccess;
    using KrcOnline.ViewModel;

    /// <summary>
    /// View model for aggregated information about the controller's runtime state.
    /// Contains: the currently running program; the mode of operation (T1, T2, AUT etc.);
    /// the operational state of the interpreters; the Online flag.
    /// </summary>
    public class ControllerStateViewModel : ViewModelBase
    {
        private string currentProgram;

        private bool isOnline;

        private KrcEnumTypes.OperationMode operationMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerStateViewModel"/> class.
        /// </summary>
        /// <param name="owner">The owner of this object.</param>
        public ControllerStateViewModel(ControllerSystemInfoLine owner)
            : base(owner)
        {
            // The field starts false, so this raises a change. The reset is called explicitly
            // because the IsOnline setter only resets values when going offline, not when coming
            // online.
            this.IsOnline = true;
            this.SetUnknownState();
        }

        /// <summary>
        /// Gets the interpreter info for a robot program.
        /// </summary>
        public InterpreterInfo RobotInterpreterInfo { get; } = new InterpreterInfo("Robot");

        /// <summary>
        /// Gets the interpreter info for a submit program.
        /// </summary>
        public InterpreterInfo SubmitInterpreterInfo { get; } = new InterpreterInfo("Submit");

        /// <summary>
        /// Gets or sets the name of the currently running program.
        /// </summary>
        public string CurrentProgram
        {
            get
            {
                return this.currentProgram;
            }

            set
            {
                // Update may deliver the same values on every poll. The equality check keeps
                // repeated values from raising PropertyChanged.
                if (this.currentProgram == value) return;

                this.currentProgram = value;
                this.OnPropertyChanged(nameof(this.CurrentProgram));
            }
        }

        /// <summary>
        /// Gets or sets a flag that represents the online state.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return this.isOnline;
            }

            set
            {
                if (this.isOnline == value) return;

                this.isOnline = value;
                // Going offline clears mode, interpreter states and program before IsOnline is
                // announced, so bindings that react to IsOnline already see the unknown values.
                if (!this.IsOnline)
                {
                    this.SetUnknownState();
                }

                this.OnPropertyChanged(nameof(this.IsOnline));
            }
        }

        /// <summary>
        /// Gets or sets the operation mode.
        /// </summary>
        public KrcEnumTypes.OperationMode OperationMode
        {
            get
            {
                return this.operationMode;
            }

            set
            {
                if (this.operationMode == value) return;

                this.operationMode = value;
                this.OnPropertyChanged(nameof(this.OperationMode));
                // OperationModeString is derived from OperationMode and has no setter of its own,
                // so its change must be raised here too.
                this.OnPropertyChanged(nameof(this.OperationModeString));
            }
        }

        /// <summary>
        /// Gets the <see cref="OperationMode"/> as string.
        /// Returns "Unknown" as "?".
        /// </summary>
        public string OperationModeString
        {
            get
            {
                // For example, Unknown is shown as "?" and T1 is shown as "T1". Any other value
                // shows its enum name.
                return this.OperationMode == KrcEnumTypes.OperationMode.Unknown
                           ? "?"
                           : this.OperationMode.ToString();
            }
        }

        /// <summary>
        /// Updates the operational state from a list of kernel service data values.
        /// </summary>
        /// <param name="newValues">The list of kernel service data values.</param>
        public void Update(List<DataValue> newValues)
        {
            // Entries without a CurrentValue are skipped and keep their previous value. A present
            // CurrentValue whose Value is null maps to Unknown, or to an empty program name.
            foreach (DataValue dataValue in newValues.Where(x => x.CurrentValue != null))
            {
                // Identifiers are compared in lower case, so "$MODE_OP" also matches. Identifiers
                // not listed here are ignored.
                switch (dataValue.Identifier.FullName.ToLowerInvariant())
                {
                    case "$mode_op":
                        this.OperationMode = dataValue.CurrentValue.Value != null ? KrcEnumTypes.ParseOperationMode(dataValue.CurrentValue.Value.ToString()) : KrcEnumTypes.OperationMode.Unknown;
                        break;
                    // Index 0 belongs to the submit interpreter and index 1 to the robot
                    // interpreter.
                    case "$pro_state0":
                        this.SubmitInterpreterInfo.State = dataValue.CurrentValue.Value != null ? KrcEnumTypes.ParseProgramState(dataValue.CurrentValue.Value.ToString()) : KrcEnumTypes.ProgramState.Unknown;
                        break;
                    case "$pro_state1":
                        this.RobotInterpreterInfo.State = dataValue.CurrentValue.Value != null ? KrcEnumTypes.ParseProgramState(dataValue.CurrentValue.Value.ToString()) : KrcEnumTypes.ProgramState.Unknown;
                        break;
                    case "$pro_name1[]":
                        this.CurrentProgram = dataValue.CurrentValue.Value != null ? dataValue.CurrentValue.Value.ToString() : string.Empty;
                        break;
                }
            }

            // Any call to Update marks the controller online, even with an empty list or one that
            // has only unknown identifiers.
            this.IsOnline = true;
        }

        /// <summary>
        /// Used when controller is not accessible, to set all properties
        /// (such as OperationMode) to an 'unknown' state.
        /// </summary>
        private void SetUnknownState()
        {
            // Each setter raises a change only if the value differs, so calling this repeatedly
            // while offline stays quiet.
            this.OperationMode = KrcEnumTypes.OperationMode.Unknown;
            this.RobotInterpreterInfo.State = KrcEnumTypes.ProgramState.Unknown;
            this.SubmitInterpreterInfo.State = KrcEnumTypes.ProgramState.Unknown;

            this.CurrentProgram = string.Empty;
        }
    }
}
