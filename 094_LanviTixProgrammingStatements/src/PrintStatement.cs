/*
 * Represents a print statement whose text and motion-related flag are kept in the statement's
 * named property store rather than in fields. GetProperties gives the editor a
 * PrintStatementProperties box bound to this instance. TryParse turns a "@PRINT" or "@PRINT_C"
 * comment line into a message and a flag, and ToString renders the display line from the same two
 * properties.
 */
using System;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Print")]
    public class PrintStatement
        : ProgrammingCore.Statements.LanviTixStatement, ProgrammingCore.ICustomIcon, IPropertyBoxProvider
    {
        public String IconName => Icons.IconNames.PrintStatementIcon;

        public IPropertyBox GetProperties()
        {
            return new PrintStatementProperties(this);
        }

        public String Text
        {
            get => this.GetPropertyValue<String>("Text", String.Empty);
            set => this.SetPropertyValue("Text", value);
        }

        public Boolean MotionRelated
        {
            get => this.GetPropertyValue("MotionRelated", true);
            set => this.SetPropertyValue("MotionRelated", value);
        }

        public static Boolean TryParse(String comment, out String message, out Boolean motionRelated)
        {
            if (comment.StartsWith("@PRINT ", StringComparison.OrdinalIgnoreCase))
            {
                message = comment.Remove(0, 7);
                motionRelated = false;
                return true;
            }

            if (comment.StartsWith("@PRINT_C ", StringComparison.OrdinalIgnoreCase))
            {
                message = comment.Remove(0, 9);
                motionRelated = true;
                return true;
            }

            message = null;
            motionRelated = false;
            return false;
        }

        public override String ToString()
        {
            var cont = GetCont();

            // Text "Hi" renders as "PRINT_C Hi" when motion-related and as "PRINT Hi" otherwise.
            // Null, empty or whitespace-only text shows the unset hint instead.
            if (!String.IsNullOrWhiteSpace(Text))
            {
                return $"PRINT{cont}{Text}";
            }

            return $"PRINT{cont}{Properties.Resources.UnsetHint}";

            String GetCont()
            {
                if (!MotionRelated)
                {
                    return " ";
                }

                return "_C ";
            }
        }

        protected override void OnCreated()
        {
            this.CreateProperty("Text", String.Empty);
            // A new statement starts with MotionRelated false. The getter's fallback of true
            // applies only when the property does not exist.
            this.CreateProperty("MotionRelated", false);

            Name = Resources.PrintDisplayName;
            base.OnCreated();
        }
    }
}
