/*
 * Represents a statement that runs a named script of a named component, with a flag that selects
 * the motion-related variant. Its values live in the statement's property store and are edited
 * through a PythonStatementProperties box. TryParse reads them back from a "@PYTHON" or
 * "@PYTHON_C" comment line, and ToString renders them as a RUN or RUN_C line.
 */
using System;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Python")]
    public class PythonStatement
        : ProgrammingCore.Statements.LanviTixStatement, ProgrammingCore.ICustomIcon, IPropertyBoxProvider
    {
        public String IconName => Icons.IconNames.PythonStatementIcon;

        public IPropertyBox GetProperties()
        {
            return new PropertyEditor.PythonStatementProperties(this);
        }

        public String ComponentName
        {
            get => this.GetPropertyValue("ComponentName", String.Empty);
            set => this.SetPropertyValue("ComponentName", value);
        }

        public Boolean MotionRelated
        {
            get => this.GetPropertyValue("MotionRelated", true);
            set => this.SetPropertyValue("MotionRelated", value);
        }

        public String ScriptName
        {
            get => this.GetPropertyValue("ScriptName", String.Empty);
            set => this.SetPropertyValue("ScriptName", value);
        }

        public static Boolean TryParse(String comment, out String component, out String script, out Boolean motionRelated)
        {
            if (comment.StartsWith("@PYTHON ", StringComparison.OrdinalIgnoreCase))
            {
                Parse(comment.Remove(0, 8), out component, out script);
                motionRelated = false;
                return true;
            }

            if (comment.StartsWith("@PYTHON_C ", StringComparison.OrdinalIgnoreCase))
            {
                Parse(comment.Remove(0, 10), out component, out script);
                motionRelated = true;
                return true;
            }

            component = null;
            script = null;
            motionRelated = false;
            return false;
        }

        public override string ToString()
        {
            // Without a component name only the unset hint is shown, even when a script name is
            // set. Otherwise the result is "RUN_C Grip/open" or "RUN Grip/open".
            if (!string.IsNullOrWhiteSpace(ComponentName))
            {
                return $"RUN{GetCont()} {ComponentName}/{ScriptName}";
            }

            return $"{Properties.Resources.UnsetHint}";
        }

        protected override void OnCreated()
        {
            this.CreateProperty("ComponentName", string.Empty);
            this.CreateProperty("ScriptName", string.Empty);
            this.CreateProperty("MotionRelated", true);

            this.Name = "Python";
            base.OnCreated();
        }

        private static void Parse(string text, out string component, out string script)
        {
            // Text without a slash yields a null script, and anything after a second slash is
            // dropped, so "a/b/c" gives "a" and "b".
            var split = text.Split('/');

            component = split[0].Trim();
            script = split.Length > 1 ? split[1].Trim() : null;
        }

        private string GetCont()
        {
            if (!MotionRelated)
            {
                return string.Empty;
            }

            return "_C";
        }
    }
}
