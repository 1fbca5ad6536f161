using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// The start settings of the KRL executor, kept as executor properties (see
    /// <see cref="KrlExecutor"/>'s property defaults) so that they are stored with the layout.
    /// </summary>
    public partial class KrlExecutor
    {
        /// <inheritdoc />
        public string ProgramModuleName
        {
            get => this.GetPropertyValue(nameof(ProgramModuleName), "Main");
            set => this.SetPropertyValue(nameof(ProgramModuleName), value);
        }

        /// <inheritdoc />
        public StepMode ProgramStepMode
        {
            get => this.GetEnumPropertyValue(nameof(ProgramStepMode), StepMode.Null);
            set => this.SetEnumPropertyValue(nameof(ProgramStepMode), value);
        }

        /// <inheritdoc />
        public bool MotionExecutionLog
        {
            get => this.GetPropertyValue(nameof(MotionExecutionLog), false);
            set => this.SetPropertyValue(nameof(MotionExecutionLog), value);
        }

        /// <inheritdoc />
        public bool TraceDataRecording
        {
            get => this.GetPropertyValue(nameof(TraceDataRecording), true);
            set => this.SetPropertyValue(nameof(TraceDataRecording), value);
        }
    }
}
