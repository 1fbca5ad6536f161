/*
 * Represents a pulse on a numbered output, with a pulse value and a duration, all stored in the
 * statement's property store. OnCreated also creates a default comment.
 */
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Pulse")]
    public class PulseStatement : ProgrammingCore.Statements.LanviTixStatement, ProgrammingCore.ICustomIcon
    {
        public string IconName => Icons.IconNames.PulseStatementIcon;

        public int OutNumber
        {
            get => this.GetPropertyValue("OutNumber", 1);
            set => this.SetPropertyValue("OutNumber", value);
        }

        public bool PulseValue
        {
            get => this.GetPropertyValue("PulseValue", false);
            set => this.SetPropertyValue("PulseValue", value);
        }

        /// <summary>
        /// The duration is kept as text, "1.0" by default, and is not parsed or checked here.
        /// </summary>
        public string PulseTime
        {
            get => this.GetPropertyValue("PulseTime", "1.0");
            set => this.SetPropertyValue("PulseTime", value);
        }

        public override string ToString()
        {
            // The getter fallbacks equal the created defaults, so a fresh statement renders as
            // "PULSE 1 VALUE = False PulseTime = 1.0 sec".
            return $"PULSE {OutNumber} VALUE = {PulseValue} PulseTime = {PulseTime} sec";
        }

        protected override void OnCreated()
        {
            this.CreateProperty("OutNumber", 1);
            this.CreateProperty("PulseValue", false);
            this.CreateProperty("PulseTime", "1.0");
            this.CreateComment();

            Name = Resources.Pulse;
            base.OnCreated();
        }
    }
}
