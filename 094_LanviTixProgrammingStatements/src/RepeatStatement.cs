/*
 * Represents a loop scope that repeats its body until a boolean expression holds. OnCreated marks
 * it as a loop and creates the expression plus two comment properties. GetProperties exposes those
 * three properties to the editor and attaches a boolean check to the expression.
 */
using System.Collections.Generic;
using System.Text;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Repeat", "RepeatUntil", "Until")]
    public class RepeatStatement : LanviTixScopeStatement, ProgrammingCore.ICustomIcon, IPropertyProvider
    {
        public string IconName => Icons.IconNames.RepeatStatementIcon;

        public string UntilExpression
        {
            // The fallback "TRUE" matches the created default, so a fresh statement renders as
            // "REPEAT UNTIL TRUE".
            get { return this.GetPropertyValue("UntilExpression", "TRUE"); }
            set { this.SetPropertyValue("UntilExpression", value); }
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("REPEAT UNTIL " + UntilExpression);
            return builder.ToString();
        }

        protected override void OnCreated()
        {
            base.OnCreated();

            this.CreateProperty("UntilExpression", "TRUE");

            this.CreateComment();
            // A second, named comment property holds a comment for the until line, separate from
            // the statement's default comment.
            this.CreateComment("UntilComment");

            this.IsLoop = true;

            this.Name = Resources.RepeatDescription;
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The expression descriptor carries a validation that passes the entered string to
            // ValidateBooleanExpression.
            yield return new SimPropertyDescriptor(GetProperty("UntilExpression"))
                .WithDisplayName(Resources.UntilExpressionDisplayName)
                .AddValidation(value => this.ValidateBooleanExpression((string)value));

            yield return new SimPropertyDescriptor(this.GetCommentProperty()).WithDisplayName(Properties.Resources.CommentDisplayName);
            yield return new SimPropertyDescriptor(this.GetCommentProperty("UntilComment")).WithDisplayName(Properties.Resources.UntilCommentDisplayName);
        }
    }
}
