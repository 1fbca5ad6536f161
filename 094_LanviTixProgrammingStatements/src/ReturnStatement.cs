/*
 * Represents a return statement with an optional expression held in the property store. OnCreated
 * also creates a default comment for it.
 */
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Return")]
    public class ReturnStatement : ProgrammingCore.Statements.LanviTixStatement, ProgrammingCore.ICustomIcon
    {
        public string IconName => Icons.IconNames.ReturnStatementIcon;

        public string Expression
        {
            get => this.GetPropertyValue("Expression", string.Empty);
            set => this.SetPropertyValue("Expression", value);
        }

        public override string ToString()
        {
            // A null, empty or whitespace-only expression gives a bare "RETURN", while "x + 1"
            // gives "RETURN x + 1".
            if (!string.IsNullOrWhiteSpace(Expression))
            {
                return $"RETURN {Expression}";
            }

            return "RETURN";
        }

        protected override void OnCreated()
        {
            this.CreateProperty("Expression", string.Empty);
            this.CreateComment();

            // The display name is the fixed text "RETURN", not a resource string.
            Name = "RETURN";
            base.OnCreated();
        }
    }
}
