/*
 * Models a brake statement whose one setting, BrakeMode, is a string property limited to "None",
 * "F" and "FF" and read back as the BrakeMode enum. OnCreated creates that property and a comment,
 * and ToString maps each mode to its text form.
 */
using System;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("Brake")]
    public class BrakeStatement : LanviTixStatement, ICustomIcon
    {
        //// Constructors & Destructors
        public BrakeStatement()
        {
        }

        //// Public properties
        public BrakeMode BrakeMode
        {
            // None is the fallback and also the initial value set in CreateBrakeModeProperty.
            get => this.GetEnumPropertyValue("BrakeMode", BrakeMode.None);
            set => this.SetEnumPropertyValue("BrakeMode", value);
        }

        public string IconName => IconNames.BrakeStatementIcon;

        public override string ToString()
        {
            // None gives a bare "BRAKE", F and FF are appended after a space, and any other enum
            // value throws; the comment is never included.
            switch (this.BrakeMode)
            {
                case BrakeMode.None:
                    return "BRAKE";
                case BrakeMode.F:
                    return "BRAKE F";
                case BrakeMode.FF:
                    return "BRAKE FF";
                default:
                    throw new InvalidOperationException("Not supported brake mode");
            }
        }

        //// Protected methods
        protected override void OnCreated()
        {
            this.CreateBrakeModeProperty();
            this.CreateComment();
            this.Name = Resources.Brake;
            base.OnCreated();
        }

        private void CreateBrakeModeProperty()
        {
            // The allowed values match the enum member names, so each choice maps to a BrakeMode.
            var property = this.CreateProperty(typeof(string), PropertyConstraintType.AllowedValueList, "BrakeMode");
            property.AllowedValues.Add(new PropertyAllowedValue("None", "None", "None"));
            property.AllowedValues.Add(new PropertyAllowedValue("F", "F", "F"));
            property.AllowedValues.Add(new PropertyAllowedValue("FF", "FF", "FF"));
            property.Value = "None";
        }
    }
}
