/*
 * Models an interrupt declaration whose settings (global flag, priority, condition, called
 * routine, brake flag and brake mode) live in named properties and are rendered into one line of
 * text by ToString. OnCreated creates these properties with defaults and limits BrakeMode to None,
 * F and FF. OnCreated and OnLoaded both hook the Brake property so that the BrakeMode property is
 * visible only while Brake is true.
 */
using System;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("InterruptDeclaration")]
    public class InterruptDeclarationStatement : LanviTixStatement, ICustomIcon
    {
        public string IconName
        {
            get { return IconNames.InterruptDeclarationStatementIcon; }
        }

        public string Call
        {
            // The fallback "Call" is used only if the property is missing; OnCreated stores
            // "Call()" as the default.
            get { return this.GetPropertyValue("Call", "Call"); }
            set { this.SetPropertyValue("Call", value); }
        }

        public string Condition
        {
            get { return this.GetPropertyValue("Condition", "Condition"); }
            set { this.SetPropertyValue("Condition", value); }
        }

        public bool IsGlobal
        {
            get { return this.GetPropertyValue("Global", false); }
            set { this.SetPropertyValue("Global", value); }
        }

        public string Priority
        {
            // The priority is kept as an expression string under the key PriorityExpression, not
            // as a number.
            get { return this.GetPropertyValue("PriorityExpression", "1"); }
            set { this.SetPropertyValue("PriorityExpression", value); }
        }

        public bool Brake
        {
            get { return this.GetPropertyValue("Brake", false); }
            set { this.SetPropertyValue("Brake", value); }
        }

        public BrakeMode BrakeMode
        {
            get { return this.GetEnumPropertyValue("BrakeMode", BrakeMode.None); }
            set { this.SetEnumPropertyValue("BrakeMode", value); }
        }

        public override string ToString()
        {
            // With the defaults from OnCreated this gives "INTERRUPT DECL 1 WHEN Condition DO
            // Call()". With Global and Brake set and mode FF it gives "GLOBAL INTERRUPT WITH BRAKE
            // FF DECL 1 WHEN Condition DO Call()".
            return IsGlobal
                ? $"GLOBAL INTERRUPT{GetBrakeIdentifier()} DECL {Priority} WHEN {Condition} DO {Call}"
                : $"INTERRUPT{GetBrakeIdentifier()} DECL {Priority} WHEN {Condition} DO {Call}";
        }

        protected override void OnCreated()
        {
            CreateProperty("Global", false).Description = Properties.Resources.CommentDisplayName;
            CreateProperty("PriorityExpression", "1");
            CreateProperty("Condition", "Condition");
            CreateProperty("Call", "Call()");
            CreateProperty("Brake", false);
            var brakemode = CreateProperty<string>("BrakeMode");
            brakemode.AllowedValues.Add(new PropertyAllowedValue("None", "None", BrakeMode.None.ToString()));
            brakemode.AllowedValues.Add(new PropertyAllowedValue("F", "F", BrakeMode.F.ToString()));
            brakemode.AllowedValues.Add(new PropertyAllowedValue("FF", "FF", BrakeMode.FF.ToString()));
            // Starts at None, which matches the getter's fallback.
            brakemode.Value = BrakeMode.None.ToString();
            // Runs after both Brake and BrakeMode exist, because it reads both to set the initial
            // visibility.
            RegisterForBrakeChanges();

            Name = Properties.Resources.InterruptDeclaration;
            base.OnCreated();
        }

        protected override void OnLoaded()
        {
            // Attaches the visibility handler for statements that are loaded rather than created.
            RegisterForBrakeChanges();
        }

        private string GetBrakeIdentifier()
        {
            // Without a brake the clause is empty. BrakeMode None still prints " WITH BRAKE", just
            // with no suffix.
            if (!Brake)
            {
                return string.Empty;
            }
            switch (BrakeMode)
            {
                case BrakeMode.None:
                    return " WITH BRAKE";
                case BrakeMode.F:
                    return " WITH BRAKE F";
                case BrakeMode.FF:
                    return " WITH BRAKE FF";
            }
            // Reached only for a BrakeMode value outside the three handled cases.
            throw new ArgumentOutOfRangeException();
        }

        private void RegisterForBrakeChanges()
        {
            var brake = GetProperty("Brake");
            // If there is no Brake property, no handler is attached and visibility is left
            // unchanged.
            if (brake == null)
            {
                return;
            }
            // The handler ignores the event details and re-reads the current Brake value each
            // time.
            brake.PropertyChanged += (s, e) =>
            {
                UpdateBrakeModeVisibility();
            };
            // Applies visibility once right away so the editor's initial state matches Brake
            // before any change.
            UpdateBrakeModeVisibility();
        }

        private void UpdateBrakeModeVisibility()
        {
            var brakemode = GetProperty("BrakeMode");
            if (brakemode == null)
            {
                return;
            }
            brakemode.IsVisible = Brake;
        }
    }
}
