/*
 * Models an assignment statement that keeps a Variable and an Expression as named properties, plus
 * a comment. OnCreated creates these properties and names the statement. GetProperties describes
 * them for an editor with display names, and offers Variable auto-completion from the routine's
 * variables through a provider taken from the IoC container. ToString joins the two values as
 * "Variable=Expression".
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    [PythonIdentifier("Assignment")]
    public class AssignmentStatement : LanviTixStatement, ICustomIcon, IPropertyProvider
    {
        public AssignmentStatement()
        {
        }

        public string IconName => IconNames.AssignmentStatementIcon;

        /// <summary>
        /// Because this is an iterator, the GetProperty lookups run only when the caller enumerates
        /// the result, which must happen after OnCreated has created the properties.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The completion task is passed on without being awaited, so the variable suggestions
            // can arrive after the descriptor is built.
            yield return PropertySetup
                .For(this.GetProperty("Variable"))
                .WithDisplayName(Resources.VariableDisplayName)
                .SetAutoCompletionItems(this.GetVariableAutoCompletionItems());

            yield return PropertySetup
                .For(this.GetProperty("Expression"))
                .WithDisplayName(Resources.ExpressionDisplayName);

            yield return PropertySetup
                .For(this.GetProperty("Comment"))
                .WithDisplayName(Resources.CommentDisplayName);
        }

        /// <summary>
        /// Gets and sets the expression.
        /// </summary>
        public string Expression
        {
            get => this.GetPropertyValue("Expression", string.Empty);
            set => this.SetPropertyValue("Expression", value);
        }

        /// <summary>
        /// Gets and sets the variable.
        /// </summary>
        public string Variable
        {
            get => this.GetPropertyValue("Variable", string.Empty);
            set => this.SetPropertyValue("Variable", value);
        }

        //// Method overrides

        public override string ToString()
        {
            // Example: Variable "x" and Expression "y+1" give "x=y+1"; the comment is not
            // included, and two empty values give "=".
            return this.Variable + "=" + this.Expression;
        }

        protected override void OnCreated()
        {
            this.CreateProperty<string>("Variable");
            this.CreateProperty<string>("Expression");
            this.CreateComment();

            this.Name = Resources.Assignment;
            base.OnCreated();
        }

        private Task<IEnumerable<AutoCompletionItem>> GetVariableAutoCompletionItems()
        {
            // The null-conditional yields a null task when the container returns no provider.
            return IoC.Get<IProgramAutoCompletionProvider>()?.GetVariablesAsync(this.Routine);
        }
    }
}
