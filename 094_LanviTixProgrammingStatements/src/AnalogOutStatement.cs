/*
 * Models an analog-output statement backed by named properties: Mode, SignalName, Expression,
 * Delay, Minimum, Maximum and a comment. OnCreated creates them with Mode set to On and wires a
 * Mode-change handler, and OnLoaded adds one for loaded statements. ToString writes the On form
 * with signal, expression and any non-empty optional clauses, or the Off form with just the
 * signal, and then any comment. UpdateUiProperties hides the fields that only the On form uses
 * whenever Mode is Off.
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
    /// Represents the ANOUT statement.
    /// </summary>
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("AnalogOut", "AnOut", "AnalogOutput")]
    public class AnalogOutStatement : LanviTixStatement, ICustomIcon
    {
        //// Constructors & Destructors
        public AnalogOutStatement()
        {
        }

        //// Public properties
        public string IconName => IconNames.AnalogOutStatementIcon;

        /// <summary>
        /// Gets and sets the Delay.
        /// </summary>
        public string Delay
        {
            // Delay, Minimum and Maximum fall back to empty, and ToString treats an empty value as
            // leaving that clause out.
            get => this.GetPropertyValue("Delay", string.Empty);
            set => this.SetPropertyValue("Delay", value);
        }

        /// <summary>
        /// Gets and sets the Expression.
        /// </summary>
        public string Expression
        {
            get => this.GetPropertyValue("Expression", string.Empty);
            set => this.SetPropertyValue("Expression", value);
        }

        /// <summary>
        /// Gets and sets the Maximum.
        /// </summary>
        public string Maximum
        {
            get => this.GetPropertyValue("Maximum", string.Empty);
            set => this.SetPropertyValue("Maximum", value);
        }

        /// <summary>
        /// Gets and sets the Minimum.
        /// </summary>
        public string Minimum
        {
            get => this.GetPropertyValue("Minimum", string.Empty);
            set => this.SetPropertyValue("Minimum", value);
        }

        /// <summary>
        /// Gets or sets the IO mode.
        /// </summary>
        public IoMode Mode
        {
            // Mode is a string property limited to "On" and "Off" and read back as the IoMode
            // enum; On is the fallback.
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

            // Example: On with SignalName "a", Expression "b", Delay "0.1", Minimum empty and
            // Maximum "1" gives "ANOUT ON a = b DELAY = 0.1 MAXIMUM = 1".
            switch (this.Mode)
            {
                case IoMode.On:
                    stringBuilder.Append($"{this.GetKrlCommand()} {this.SignalName} = {this.Expression}");
                    // The optional clauses are appended in a fixed order, DELAY then MINIMUM then
                    // MAXIMUM, and each appears only when its value is non-empty.
                    if (!string.IsNullOrEmpty(this.Delay))
                    {
                        stringBuilder.Append($" DELAY = {this.Delay}");
                    }

                    if (!string.IsNullOrEmpty(this.Minimum))
                    {
                        stringBuilder.Append($" MINIMUM = {this.Minimum}");
                    }

                    if (!string.IsNullOrEmpty(this.Maximum))
                    {
                        stringBuilder.Append($" MAXIMUM = {this.Maximum}");
                    }

                    break;
                // The Off form writes only the signal and ignores Expression, Delay, Minimum and
                // Maximum even when they hold values.
                case IoMode.Off:
                    stringBuilder.Append($"{this.GetKrlCommand()} {this.SignalName}");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A non-empty comment is appended after " ;" in either mode.
            if (!string.IsNullOrEmpty(this.GetComment()))
            {
                stringBuilder.Append($" ;{this.GetComment()}");
            }

            return stringBuilder.ToString();
        }

        protected override void OnCreated()
        {
            // The allowed values are the two enum names, so the stored string always maps back to
            // an IoMode value.
            var mode = this.CreateProperty(typeof(string), PropertyConstraintType.AllowedValueList, "Mode");
            var onValue = IoMode.On.ToString();
            mode.AllowedValues.Add(new PropertyAllowedValue(onValue, onValue, onValue));
            var offValue = IoMode.Off.ToString();
            mode.AllowedValues.Add(new PropertyAllowedValue(offValue, offValue, offValue));
            // The initial value matches the getter's fallback of IoMode.On.
            mode.Value = onValue;
            this.CreateProperty<string>("SignalName");
            this.CreateProperty<string>("Expression");
            this.CreateProperty<string>("Delay");
            this.CreateProperty<string>("Minimum");
            this.CreateProperty<string>("Maximum");
            this.CreateComment();
            // The handler is attached after all properties exist, because UpdateUiProperties looks
            // up four of them by name.
            mode.PropertyChanged += OnModePropertyChanged;
            this.UpdateUiProperties();
            // Name is set once here from the On-mode display text; this class does not change it
            // when Mode changes.
            this.Name = Resources.AnoutOnDisplayName;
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
        /// Supplies the command word for ToString and throws for any mode other than On or Off.
        /// </summary>
        private string GetKrlCommand()
        {
            switch (this.Mode)
            {
                case IoMode.On:
                    return "ANOUT ON";
                case IoMode.Off:
                    return "ANOUT OFF";
                default:
                    throw new ArgumentOutOfRangeException(nameof(this.Mode), this.Mode, null);
            }
        }

        private void UpdateUiProperties()
        {
            var isOnMode = this.Mode.Equals(IoMode.On);

            var expression = this.GetProperty("Expression");
            var delay = this.GetProperty("Delay");
            // The chained assignment gives all four On-only fields the same visibility; SignalName
            // is left alone because both output forms use it.
            expression.IsVisible = delay.IsVisible = this.GetProperty("Maximum").IsVisible = this.GetProperty("Minimum").IsVisible = isOnMode;
        }

        private void OnModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateUiProperties();
        }
    }
}
