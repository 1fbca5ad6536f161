namespace BelneVel.Editors.Krl.CompletionData
{
    using System.Linq;
    using System.Windows.Media;

    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Editors.Properties;
    using BelneVel.Krl2.Contracts;

    using CoreUtil;

    using CompletionData = BelneVel.Editors.Common.CodeCompletion.CompletionData;

    /// <summary>
    /// Completion item for a routine that can be called from the current routine, inserted by name;
    /// its description shows the name with the parameter names.
    /// </summary>
    public sealed class FunctionCompletionData : CompletionData
    {
        private readonly IKrlFunction function;

        public FunctionCompletionData(IKrlFunction function, IKrlFunction currentFunction)
        {
            this.function = function;
            this.CurrentFunction = currentFunction;
            this.UsageName = $"Function.{function?.Name}";
            this.Priority = CodeCompletionDataUsageCache.GetPriority(this.UsageName, false);
        }

        /// <summary>
        /// The routine the completion was requested in.
        /// </summary>
        public IKrlFunction CurrentFunction { get; }

        public override object Description =>
            this.function == null
                ? string.Empty
                : this.function.Name + "(" + string.Join(", ", this.function.ParameterDefinitions.Select(p => p.Id?.Name)) + ")";

        public override ImageSource Image => Resources.Method.ToBitmapSource();

        public override string Text => this.function?.Name ?? string.Empty;
    }
}
