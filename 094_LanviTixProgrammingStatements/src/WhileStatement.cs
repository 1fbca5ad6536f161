/*
 * Loop scope statement whose condition string is rendered as "WHILE" followed by the expression,
 * with separate comments for the opening line and the end of the loop.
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
    /// Represents a while statement.
    /// </summary>
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("While", new string[] { "WhileLoop" })]
    public class WhileStatement
        : LanviTixScopeStatement, ICustomIcon, ILanviTixConditionalEntryStatement, IPropertyProvider
    {
        /// <inheritdoc />
        public string IconName => IconNames.WhileStatementIcon;

        /// <inheritdoc />
        public string Expression
        {
            // The fallback is bool.TrueString, which is "True", while OnCreated stores "TRUE". The
            // casing therefore differs depending on which of the two supplies the value.
            get => this.GetPropertyValue(nameof(Expression), bool.TrueString);
            set => this.SetPropertyValue(nameof(Expression), value);
        }


        /// <inheritdoc />
        public override string ToString() => $"WHILE {Expression}";

        /// <inheritdoc />
        protected override void OnCreated()
        {
            this.CreateProperty<string>(nameof(Expression), "TRUE");
            this.CreateComment();
            this.CreateComment("EndWhileComment");
            // Marks the scope as a loop before base.OnCreated runs.
            IsLoop = true;
            Name = Resources.WhileDescription;
            base.OnCreated();
        }

        /// <inheritdoc />
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // Edits are checked with ValidateBooleanExpression, as in WaitForStatement.
            yield return new SimPropertyDescriptor(GetProperty(nameof(Expression)))
                .WithDisplayName(Resources.ExpressionDisplayName)
                .AddValidation(s => this.ValidateBooleanExpression((string)s));

            yield return new SimPropertyDescriptor(this.GetCommentProperty()).WithDisplayName(Resources.CommentDisplayName);
            // The end comment gets the same display name as the opening comment, so the two appear
            // in the editor with identical labels.
            yield return new SimPropertyDescriptor(this.GetCommentProperty("EndWhileComment")).WithDisplayName(Resources.CommentDisplayName);
        }
    }
}
