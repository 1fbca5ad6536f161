/*
 * Renders a KRL SIGNAL declaration from statement properties. The declaration maps a name either
 * to one I/O port or a range of ports or, for the Manual type, to a constant value. OnCreated
 * builds the properties and takes the allowed port range from the executor's digital input
 * signals. RefreshUi shows only the fields that matter for the chosen signal type, and
 * AttachEvents reruns it whenever SignalType changes, after both creation and loading. Port
 * numbers are stored in simulator numbering and converted with GetStartIndex, which itself depends
 * on the current SignalType.
 */
using System;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using LanviTix.Properties;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Signal declaration for DigitalIn and DigitalOut
    /// </summary>
    [PropertyTranslator(typeof(LanviTix.Programming.Statements.PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("SignalDeclaration", "Signal")]
    public partial class SignalDeclarationStatement : LanviTixStatement, ICustomIcon
    {
        /// <summary>
        /// Gets the icon name.
        /// </summary>
        public string IconName
        {
            get
            {
                return IconNames.SignalDeclarationStatementIcon;
            }
        }

        /// <summary>
        /// Gets or sets the from.
        /// </summary>
        public int From
        {
            // The default TransformToSimIndex(1) equals GetStartIndex, which matches the value
            // OnCreated assigns; the setter treats its input as a KRL number and converts it to
            // simulator numbering before storing it.
            get { return this.GetPropertyValue(TransformToSimIndex(1)); }
            set
            {
                this.SetPropertyValue(TransformToSimIndex(value));
            }
        }

        /// <summary>
        /// Gets or sets the signal name.
        /// </summary>
        public string SignalName
        {
            get { return this.GetPropertyValue(string.Empty); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets the signal type.
        /// </summary>
        public SignalType SignalType
        {
            get { return this.GetEnumPropertyValue(SignalType.Boolean); }
            set { this.SetEnumPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets the to.
        /// </summary>
        public int To
        {
            // The default is one past the start index, the same value OnCreated assigns, so a new
            // declaration spans two ports.
            get { return this.GetPropertyValue(TransformToSimIndex(2)); }
            set { this.SetPropertyValue(TransformToSimIndex(value)); }
        }

        /// <summary>
        /// Gets or sets the signal value, for example TRUE for a boolean signal.
        /// </summary>
        public string ConstantValue
        {
            // The fallback is the text of bool false, the same string that OnCreated offers as an
            // allowed value and assigns at creation.
            get { return this.GetPropertyValue(false.ToString()); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the signal is global or not.
        /// </summary>
        public bool Global
        {
            get { return this.GetPropertyValue(false); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the signal refers to the target point (_C) variant of the I/O.
        /// </summary>
        public bool InTargetPoint
        {
            get { return this.GetPropertyValue(false); }
            set { this.SetPropertyValue(value); }
        }

        /// <summary>
        /// Returns the KRL representation of this statement.
        /// </summary>
        /// <returns>KRL representation of this statement.</returns>
        public override string ToString()
        {
            var builder = new StringBuilder();
            // Example: Global true, name "MySignal", type Boolean, start index 1, From 1 and To 2
            // give "GLOBAL SIGNAL MySignal $IN[1] TO $IN[2]".
            if (this.Global)
            {
                builder.Append("GLOBAL ");
            }

            builder.Append("SIGNAL ");
            switch (this.SignalType)
            {
                case SignalType.Boolean:
                case SignalType.Bool16:
                case SignalType.AnalogInput:
                case SignalType.AnalogOutput:
                    // When From equals To, the declaration names a single port and the TO part is
                    // omitted.
                    var hasRange = !this.From.Equals(this.To);
                    builder.Append($"{this.SignalName} {this.GetKrlIo(this.SignalType, this.InTargetPoint)}[{this.TransformToKrlIndex(this.From)}]");
                    if (hasRange)
                    {
                        builder.Append($" TO {this.GetKrlIo(this.SignalType, this.InTargetPoint)}[{this.TransformToKrlIndex(this.To)}]");
                    }

                    break;
                case SignalType.Manual:
                    // Manual declarations write the constant directly after the name, for example
                    // "SIGNAL MySignal False".
                    builder.Append($"{this.SignalName} {this.ConstantValue}");
                    break;
                default:
                    // Any type value not handled by the cases above throws.
                    throw new ArgumentOutOfRangeException(nameof(this.SignalType));
            }

            // A non-empty comment is appended after a semicolon, as in "SIGNAL MySignal $IN[1]
            // ;door".
            if (!string.IsNullOrEmpty(this.GetComment()))
            {
                builder.Append($" ;{this.GetComment()}");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Called when the statement was created on a Program.
        /// </summary>
        protected override void OnCreated()
        {
            // The name gets a starting value so a new statement renders with a signal name.
            var nameProperty = this.CreateProperty<string>(nameof(this.SignalName));
            nameProperty.Value = "MySignal";

            this.CreateProperty(typeof(bool), PropertyConstraintType.Boolean, nameof(this.Global));
            // SignalType is stored as text, with one option for each enum member name; the
            // accessor reads it back as the enum through GetEnumPropertyValue.
            var signalTypeProperty = this.CreateProperty(typeof(string), PropertyConstraintType.Option, nameof(this.SignalType));
            var names = System.Enum.GetValues(typeof(SignalType)).GetEnumerator();
            while (names.MoveNext())
            {
                var constant = names.Current.ToString();
                signalTypeProperty.AllowedValues.Add(new PropertyAllowedValue(constant, constant, constant));
            }

            // The type is set before the ranges below because GetStartIndex and GetSignalCount
            // both read SignalType.
            signalTypeProperty.Value = SignalType.Boolean.ToString();

            this.CreateProperty(typeof(bool), PropertyConstraintType.Boolean, nameof(this.InTargetPoint));

            var fromProperty = this.CreateProperty(typeof(int), PropertyConstraintType.Range, nameof(this.From));
            // These bounds follow from the Boolean type set just above: from the digital input
            // start index up to that set's last port.
            fromProperty.AllowedMinimum = this.GetStartIndex();
            fromProperty.AllowedMaximum = this.GetSignalCount();
            fromProperty.Value = this.GetStartIndex();

            var toProperty = this.CreateProperty(typeof(int), PropertyConstraintType.Range, nameof(this.To));
            toProperty.AllowedMinimum = this.GetStartIndex();
            toProperty.AllowedMaximum = this.GetSignalCount();
            // To starts one above From, so a new declaration shows a two-port range.
            toProperty.Value = this.GetStartIndex() + 1;

            var constantValueProperty = this.CreateProperty(typeof(string), PropertyConstraintType.Option, nameof(this.ConstantValue));
            constantValueProperty.AllowedValues.Add(new PropertyAllowedValue(true.ToString(), true.ToString(), true.ToString()));
            constantValueProperty.AllowedValues.Add(new PropertyAllowedValue(false.ToString(), false.ToString(), false.ToString()));
            constantValueProperty.Value = false.ToString();

            this.CreateComment();

            Name = Properties.Resources.SignalDeclarationDisplayName;

            // RefreshUi reads and toggles the From, To, ConstantValue and InTargetPoint
            // properties, so it runs after all of them are created.
            this.RefreshUi();
            this.AttachEvents();

            base.OnCreated();
        }

        /// <summary>
        /// Called when the statement was loaded from a Program file.
        /// </summary>
        protected override void OnLoaded()
        {
            // OnCreated is not part of the load path, so the SignalType change handler is attached
            // here as well.
            this.AttachEvents();

            base.OnLoaded();
        }

        /// <summary>
        /// Builds the I/O prefix for a port type and appends "_C" for the target-point variant, so
        /// AnalogOutput with inTargetPoint set gives "$ANOUT_C".
        /// </summary>
        private string GetKrlIo(SignalType signalType, bool inTargetPoint)
        {
            var builder = new StringBuilder();
            switch (signalType)
            {
                case SignalType.Boolean:
                    builder.Append("$IN");
                    break;
                case SignalType.Bool16:
                    builder.Append("$OUT");
                    break;
                case SignalType.AnalogInput:
                    builder.Append("$ANIN");
                    break;
                case SignalType.AnalogOutput:
                    builder.Append("$ANOUT");
                    break;
                default:
                    // Manual has no port prefix; ToString handles Manual in its own case and never
                    // calls this method for it.
                    throw new ArgumentOutOfRangeException(nameof(signalType), signalType, null);
            }

            if (inTargetPoint)
            {
                builder.Append("_C");
            }

            return builder.ToString();
        }

        private void AttachEvents()
        {
            this.GetProperty(nameof(this.SignalType)).PropertyChanged += (s, e) => this.RefreshUi();
        }

        private void RefreshUi()
        {
            // The stored text is parsed ignoring case; if it does not parse, visibility stays as
            // it was.
            if (Enum.TryParse(this.GetProperty(nameof(this.SignalType)).Value.ToString(), true, out SignalType signalType))
            {
                switch (signalType)
                {
                    // Manual signals need only ConstantValue, so the port fields and the
                    // target-point flag are hidden.
                    case SignalType.Manual:
                        this.GetProperty(nameof(this.From)).IsVisible = false;
                        this.GetProperty(nameof(this.To)).IsVisible = false;
                        this.GetProperty(nameof(this.ConstantValue)).IsVisible = true;
                        this.GetProperty(nameof(this.InTargetPoint)).IsVisible = false;
                        break;
                    case SignalType.Boolean:
                    case SignalType.Bool16:
                    case SignalType.AnalogInput:
                    case SignalType.AnalogOutput:
                        this.GetProperty(nameof(this.From)).IsVisible = true;
                        this.GetProperty(nameof(this.To)).IsVisible = true;
                        this.GetProperty(nameof(this.ConstantValue)).IsVisible = false;
                        this.GetProperty(nameof(this.InTargetPoint)).IsVisible = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        private int GetSignalCount()
        {
            // Each digital type returns the last port number of its executor signal set; the
            // analog types are capped at 32.
            switch (this.SignalType)
            {
                case SignalType.Boolean:
                    // The last port from the start index, e.g. port count 4096 with start index 1
                    // gives 4096.
                    return this.Statement.Routine.Program.Executor.DigitalInputSignals.PortCount + this.Statement.Routine.Program.Executor.DigitalInputSignals.StartIndex - 1;
                case SignalType.Bool16:
                    return this.Statement.Routine.Program.Executor.DigitalOutputSignals.PortCount + this.Statement.Routine.Program.Executor.DigitalOutputSignals.StartIndex - 1;
                case SignalType.AnalogInput:
                case SignalType.AnalogOutput:
                    return 32;
            }

            // Any other type, Manual included, gets 8192.
            return 8192;
        }

        private int GetStartIndex()
        {
            // The digital types use the first port number of their executor signal set; every
            // other type starts at 1.
            switch (this.SignalType)
            {
                case SignalType.Boolean:
                    return this.Statement.Routine.Program.Executor.DigitalInputSignals.StartIndex;
                case SignalType.Bool16:
                    return this.Statement.Routine.Program.Executor.DigitalOutputSignals.StartIndex;
            }

            return 1;
        }

        private int TransformToKrlIndex(int value)
        {
            // Converts a simulator port number to the number written in KRL: with start index 0,
            // port 5 becomes 6; with start index 1 the number is unchanged.
            return value - this.GetStartIndex() + 1;
        }

        private int TransformToSimIndex(int value)
        {
            // The inverse of TransformToKrlIndex: with start index 0, KRL port 6 becomes simulator
            // port 5.
            return (value + this.GetStartIndex()) - 1;
        }
    }
}
