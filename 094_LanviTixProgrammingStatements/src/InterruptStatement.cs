/*
 * Models an INTERRUPT statement that sets a numbered interrupt to ON, OFF, ENABLE or DISABLE. The
 * mode is stored as a string property restricted to those four enum names, and the number as an
 * expression string. ToString renders both, so the defaults give "INTERRUPT OFF 1".
 */
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Interrupt")]
    public class InterruptStatement : LanviTixStatement, ICustomIcon
    {
        public string IconName
        {
            get { return IconNames.InterruptStatementIcon; }
        }

        public InterruptMode InterruptMode
        {
            // The mode is stored as its enum name and converted back here, with OFF as the
            // fallback.
            get { return this.GetEnumPropertyValue("InterruptMode", InterruptMode.OFF); }
            set { this.SetEnumPropertyValue("InterruptMode", value); }
        }

        public string Number
        {
            // The number is an expression string, not an integer, so any text entered is kept as
            // is.
            get { return this.GetPropertyValue("NumberExpression", "1"); }
            set { this.SetPropertyValue("NumberExpression", value); }
        }

        public override string ToString()
        {
            return $"INTERRUPT {InterruptMode} {Number}";
        }

        protected override void OnCreated()
        {
            CreateProperty("NumberExpression", "1");
            var prop = CreateProperty<string>("InterruptMode");
            // Each allowed value uses the enum name for all three arguments, so the stored string
            // matches the InterruptMode name.
            prop.AllowedValues.Add(new PropertyAllowedValue(InterruptMode.ON.ToString(), InterruptMode.ON.ToString(), InterruptMode.ON.ToString()));
            prop.AllowedValues.Add(new PropertyAllowedValue(InterruptMode.OFF.ToString(), InterruptMode.OFF.ToString(), InterruptMode.OFF.ToString()));
            prop.AllowedValues.Add(new PropertyAllowedValue(InterruptMode.ENABLE.ToString(), InterruptMode.ENABLE.ToString(), InterruptMode.ENABLE.ToString()));
            prop.AllowedValues.Add(new PropertyAllowedValue(InterruptMode.DISABLE.ToString(), InterruptMode.DISABLE.ToString(), InterruptMode.DISABLE.ToString()));
            // Starting at OFF matches the getter's fallback.
            prop.Value = InterruptMode.OFF.ToString();
            
            Name = Properties.Resources.Interrupt;
            base.OnCreated();
        }
    }

}
