/*
 * Wait statement whose condition is kept in the Expression property and rendered as "WAIT FOR"
 * followed by that text. The editor exposes the condition under the name "Condition" and validates
 * it as a boolean expression. It also offers completions built from the executor's digital input
 * and output ranges plus fixed flag ranges.
 */
using System.Collections.Generic;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Represents a WAITFOR statement.
    /// </summary>
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("WaitFor", new string[] { "WaitBin" })]
    public class WaitForStatement
        : LanviTixStatement, ICustomIcon, IPropertyProvider
    {
        /// <inheritdoc />
        public string IconName => IconNames.WaitForStatementIcon;

        /// <summary>
        /// Gets the statement identifier.
        /// </summary>
        public static string StatementId => "WAITFOR";

        /// <summary>
        /// Gets or sets the expression of this statement.
        /// </summary>
        public string Expression
        {
            get => this.GetPropertyValue(nameof(Expression), string.Empty);
            set => this.SetPropertyValue(nameof(Expression), value);
        }
        
        /// <inheritdoc />
        public override string ToString() => $"WAIT FOR {Expression}";

        /// <inheritdoc />
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The getter and setter lambdas map the editor's "Condition" onto Expression.
            // GetAutoCompletionItems is an iterator, so its body, including the
            // Routine.Program.Executor lookups, runs only when the completions are enumerated.
            yield return PropertySetup.For<string>("Condition", () => Expression, value => Expression = value)
                .WithDisplayName(Resources.ConditionDisplayName)
                .SetAutoCompletionItems(GetAutoCompletionItems())
                .AddValidation(s => this.ValidateBooleanExpression((string)s));

            yield return new SimPropertyDescriptor(this.GetCommentProperty())
                .WithDisplayName(Resources.CommentDisplayName);
            
        }

        private IEnumerable<string> GetAutoCompletionItems()
        {
            var firstDigitalInput = Routine.Program.Executor.DigitalInputSignals.StartIndex;
            // The upper bound is StartIndex plus PortCount minus one, e.g. StartIndex 1 and
            // PortCount 16 give $IN[1] to $IN[16].
            var lastDigitalInput = firstDigitalInput + Routine.Program.Executor.DigitalInputSignals.PortCount - 1;
            // A PortCount of 0 puts the upper bound one below StartIndex, so no $IN entries are
            // produced.
            for (var i = firstDigitalInput; i <= lastDigitalInput; i++)
                yield return $"$IN[{i}]";
            
            var firstDigitalOutput = Routine.Program.Executor.DigitalOutputSignals.StartIndex;
            // Uses the same inclusive range rule as the inputs, applied to the output signal
            // settings.
            var lastDigitalOutput = firstDigitalOutput + Routine.Program.Executor.DigitalOutputSignals.PortCount - 1;
            for (var i = firstDigitalOutput; i <= lastDigitalOutput; i++)
                yield return $"$OUT[{i}]";
            
            // These three ranges are fixed and do not depend on the executor's settings. Together
            // they add 1024, 256 and 64 entries.
            for (var i = 1; i <= 1024; i++)
                yield return $"$FLAG[{i}]";
            
            for (var i = 1; i <= 256; i++)
                yield return $"$CYCFLAG[{i}]";
            
            for (var i = 1; i <= 64; i++)
                yield return $"$TIMER_FLAG[{i}]";
        }

        /// <inheritdoc />
        protected override void OnCreated()
        {
            // The Free constraint accepts any string here; the boolean check is attached only in
            // the editor descriptor.
            CreateProperty(typeof(string), PropertyConstraintType.Free, nameof(Expression));
            this.CreateComment();
            Name = Resources.WaitFor;
            base.OnCreated();
        }
    }
}
