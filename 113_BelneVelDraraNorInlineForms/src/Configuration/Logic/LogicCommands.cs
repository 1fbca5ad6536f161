namespace BelneVel.DraraNor.InlineForms.Configuration.Logic
{
    using System.Globalization;
    using BelneVel.VWCodeGenerator.Plc;
    using BRAVIDOR.KRC.VW.Design;

    /// <summary>
    /// Collects the nodes of one logic command of a logic form's type: the statement text first
    /// (the form generator drops it), then the values its fields take in order. A macro step gives
    /// its keyword, step number and comment (without the "--" marks).
    /// </summary>
    public class LogicCommands : PlcCommands
    {
        public LogicCommands(LogicTypes logicType)
        {
            this.LogicType = logicType;
        }

        /// <summary>
        /// Gets the logic type whose command is read.
        /// </summary>
        public LogicTypes LogicType { get; }

        public override void ProcessMacroStep(TreeNode thisStatement)
        {
            base.ProcessMacroStep(thisStatement);
            var step = (MacroStep)thisStatement;
            this.Nodes.Add("SCHRITT");
            this.Nodes.Add(step.StepNumber.ToString(CultureInfo.InvariantCulture));
            this.Nodes.Add((step.CommentText ?? string.Empty).Trim().Trim('-').Trim());
        }
    }
}
