/*
 * Defines a statement that changes the simulation speed, storing a speed expression (default
 * "1.0") and a flag for whether the change is tied to motion or to the interpreter. The editor
 * reaches these through SetSimulationSpeedStatementProperties. TryParse recovers the same two
 * values from a comment that starts with one of two command prefixes.
 */
using System;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Properties = LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// LanviTixStatement that represents a LANDALIA.SIM instruction of changing 
    /// the simulation speed.
    /// </summary>
    [PythonIdentifier("SetSimulationSpeed")]
    public class SetSimulationSpeedStatement : LanviTixStatement, ICustomIcon, IPropertyBoxProvider
    {
        #region Implementation of ICustomIcon

        /// <see cref="ICustomIcon.IconName" />
        public string IconName => IconNames.SetSimulationSpeedStatementIcon;

        #endregion

        #region Implementation of IPropertyBoxProvider

        public IPropertyBox GetProperties()
        {
            // A new wrapper is made on every call, and it reads and writes this statement's
            // properties directly.
            return new SetSimulationSpeedStatementProperties(this);
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating how the simulation speed is changed.
        /// </summary>
        public string SpeedExpression
        {
            get => this.GetPropertyValue("SpeedExpression", "1.0");
            set => this.SetPropertyValue("SpeedExpression", value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the change of the simulation speed is motion-related or interpreter-related.
        /// </summary>
        public bool MotionRelated
        {
            get => this.GetPropertyValue("MotionRelated", true);
            set => this.SetPropertyValue("MotionRelated", value);
        }

        /// <summary>
        /// Returns true and fills both outputs only when the comment begins with a recognised
        /// prefix; otherwise it returns false with a null expression and motionRelated false.
        /// </summary>
        public static bool TryParse(string comment, out string speedExpression, out bool motionRelated)
        {
            const string setSimulationSpeed = "@SETSIMULATIONSPEED ";
            const string setSimulationSpeedC = "@SETSIMULATIONSPEED_C ";

            // Case is ignored, and the prefix must start at the first character, so leading
            // whitespace fails. Because of the trailing space, "_C" text never matches this
            // branch.
            if (comment.StartsWith(setSimulationSpeed, StringComparison.OrdinalIgnoreCase))
            {
                // The rest of the comment is trimmed of spaces and tabs at both ends; for example,
                // "@SetSimulationSpeed \t2.5 " gives "2.5" with motionRelated false.
                speedExpression = comment.Substring(setSimulationSpeed.Length).Trim(' ', '\t');
                motionRelated = false;
                return true;
            }
            else if (comment.StartsWith(setSimulationSpeedC, StringComparison.OrdinalIgnoreCase))
            {
                // The _C form marks the change as motion-related: "@SETSIMULATIONSPEED_C 0.5"
                // gives "0.5" and true.
                speedExpression = comment.Substring(setSimulationSpeedC.Length).Trim(' ', '\t');
                motionRelated = true;
                return true;
            }

            speedExpression = null;
            motionRelated = false;
            return false;
        }

        /// <see cref="Statement.ToString" />
        public override string ToString() =>
            $"{Properties.Resources.SetSimulationSpeedDisplayName} {SpeedExpression}" +
            $"{(MotionRelated ? $" ({Properties.Resources.MotionRelated})" : "")}";

        /// <see cref="Statement.OnCreated" />
        protected override void OnCreated()
        {
            this.CreateProperty("SpeedExpression", "1.0");
            this.CreateProperty("MotionRelated", true);
            Name = Properties.Resources.SetSimulationSpeedDisplayName;
        }

        /// <see cref="Statement.OnLoaded" />
        protected override void OnLoaded()
        {
            // Name is set from the resource again on load, not only on creation.
            Name = Properties.Resources.SetSimulationSpeedDisplayName;
        }
    }
}
