/*
 * Models an analog-input statement whose settings live as named properties in the base statement's
 * property store: Mode, SignalName, Value, Expression and a comment. OnCreated creates those
 * properties with Mode set to On, and the typed accessors read and write them by name with
 * fallbacks. ToString takes the command word from GetKrlCommand, adds the fields that the current
 * mode uses, then adds any comment. UpdateUiProperties shows only those same fields, and runs on
 * every Mode change through handlers wired in OnCreated and OnLoaded.
 */
using System;
using System.ComponentModel;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Represents the ANIN statement.
    /// </summary>
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("AnalogIn", "AnIn", "AnalogInput")]
    public class AnalogInStatement : LanviTixStatement, ICustomIcon
    {
        //// Constructors & Destructors
        public AnalogInStatement()
        {
        }

        //// Public properties

        public string IconName => IconNames.AnalogInStatementIcon;

        /// <summary>
        /// Gets and sets the Expression.
        /// </summary>
        public string Expression
        {
            // string.Empty is the fallback when the property holds no value, so ToString never
            // gets null here.
            get => this.GetPropertyValue("Expression", string.Empty);
            set => this.SetPropertyValue("Expression", value);
        }

        /// <summary>
        /// Gets or sets the IO mode.
        /// </summary>
        public IoMode Mode
        {
            // Mode is stored as a string property limited to "On" and "Off" and read back as the
            // IoMode enum, with On as the fallback.
            get => this.GetEnumPropertyValue("Mode", IoMode.On);
            set => this.SetEnumPropertyValue("Mode", value);
        }

        /// <summary>
        /// Gets the signal.
        /// </summary>
        public string SignalName
        {
            get => this.GetPropertyValue("SignalName", string.Empty);
            set => this.SetPropertyValue("SignalName", value);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
        {
            get => this.GetPropertyValue("Value", string.Empty);
            set => this.SetPropertyValue("Value", value);
        }

        //// Public methods

        /// <summary>
        /// Implements ToString.
        /// </summary>
        /// <returns>The string representation of the statement.</returns>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();

            // Example: On with Value "x" and Expression "y" gives "ANIN ON x = y"; Off with
            // SignalName "s" gives "ANIN OFF s". Any other IoMode value throws.
            switch (this.Mode)
            {
                case IoMode.On:
                    stringBuilder.Append($"{this.GetKrlCommand()} {this.Value} = {this.Expression}");
                    break;
                case IoMode.Off:
                    stringBuilder.Append($"{this.GetKrlCommand()} {this.SignalName}");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.Mode), this.Mode, null);
            }

            // A non-empty comment follows a space and semicolon, e.g. "ANIN OFF s ;note".
            if (!string.IsNullOrEmpty(this.GetComment()))
            {
                stringBuilder.Append($" ;{this.GetComment()}");
            }

            return stringBuilder.ToString();
        }

        protected override void OnCreated()
        {
            // The allowed values are the two enum names, so the stored string always maps back to
            // On or Off.
            var mode = this.CreateProperty(typeof(string), PropertyConstraintType.AllowedValueList, "Mode");
            var onValue = IoMode.On.ToString();
            mode.AllowedValues.Add(new PropertyAllowedValue(onValue, onValue, onValue));
            var offValue = IoMode.Off.ToString();
            mode.AllowedValues.Add(new PropertyAllowedValue(offValue, offValue, offValue));
            // The initial value matches the getter's fallback of IoMode.On.
            mode.Value = onValue;
            this.CreateProperty<string>("SignalName");
            this.CreateProperty<string>("Value");
            this.CreateProperty<string>("Expression");
            this.CreateComment();
            // The handler is attached only after every property exists, because UpdateUiProperties
            // looks up Expression, Value and SignalName by name.
            mode.PropertyChanged += OnModePropertyChanged;
            // Sets the initial visibility for On mode before the statement is used.
            this.UpdateUiProperties();
            this.Name = Resources.AninDisplayName;
            base.OnCreated();
        }

        protected override void OnLoaded()
        {
            // Subscribes a handler on a loaded statement so that Mode changes keep updating field
            // visibility.
            var modeProperty = this.GetProperty("Mode");
            modeProperty.PropertyChanged += (s, e) =>
            {
                this.UpdateUiProperties();
            };
            base.OnLoaded();
        }

        /// <summary>
        /// Keeps the same mode cases as ToString, and throws for any other mode in the same way.
        /// </summary>
        private string GetKrlCommand()
        {
            switch (this.Mode)
            {
                case IoMode.On:
                    return "ANIN ON";
                case IoMode.Off:
                    return "ANIN OFF";
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.Mode), this.Mode, null);
            }
        }

        private void UpdateUiProperties()
        {
            // On shows Value and Expression and Off shows only SignalName, matching the fields
            // that ToString writes for each mode.
            var isOnMode = this.Mode.Equals(IoMode.On);

            var expression = this.GetProperty("Expression");
            expression.IsVisible = isOnMode;

            var value = this.GetProperty("Value");
            value.IsVisible = isOnMode;

            var signalName = this.GetProperty("SignalName");
            signalName.IsVisible = this.Mode.Equals(IoMode.Off);
        }

        private void OnModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateUiProperties();
        }
    }
}
