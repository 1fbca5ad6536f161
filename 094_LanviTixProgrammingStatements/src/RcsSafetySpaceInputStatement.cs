/*
 * Represents a statement that sets a safety space input of a named component to true or false,
 * optionally motion-related. CreateKrlCode writes the values as one slash-separated line, and
 * TryParse reads such a line back through ParseCommand. Both therefore depend on the same prefix,
 * the "_ML" marker, the separator and the "SPACE" tag. The editor's descriptors come from
 * RcsSafetySpaceInputStatementProperties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(PropertyEditor.StatementDefaultPropertyTranslator))]
    [PythonIdentifier("RcsSafetySpaceInput")]
    public sealed class RcsSafetySpaceInputStatement : LanviTixStatement, IPropertyProvider, ProgrammingCore.ICustomIcon
    {
        internal const string StatementIdPrefix = "@RCS_SAFETY_SPACE";
        private const string CommandIdPrefix = "SPACE";
        private const string MotionRelatedIndicator = "_ML";
        private const string Separator = "/";

        public string IconName => Icons.IconNames.RcsSafetySpaceInput;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            var propertyProvider = new PropertyEditor.RcsSafetySpaceInputStatementProperties(this);
            return propertyProvider.GetProperties();
        }

        public String ComponentName
        {
            get => this.GetPropertyValue("ComponentName", String.Empty);
            set => this.SetPropertyValue("ComponentName", value);
        }

        public Boolean InputValue
        {
            get => this.GetPropertyValue("InputValue", false);
            set => this.SetPropertyValue("InputValue", value);
        }

        public Boolean MotionRelated
        {
            get => this.GetPropertyValue("MotionRelated", true);
            set => this.SetPropertyValue("MotionRelated", value);
        }

        public Int32 SpaceNumber
        {
            get => this.GetPropertyValue("SpaceNumber", 1);
            set => this.SetPropertyValue("SpaceNumber", value);
        }

        public static Boolean TryParse(String comment, out String component, out Int32 spaceNumber, out Boolean inputValue, out Boolean motionRelated)
        {
            // The comment must not be null. The plain prefix needs a slash right after "SPACE", so
            // it never matches an "_ML" line. Removing 17 + 3 + 1 = 21 characters turns
            // "@RCS_SAFETY_SPACE_ML/Robot/SPACE3/True" into "Robot/SPACE3/True"; the plain form
            // removes 18.
            if (comment.StartsWith($"{StatementIdPrefix}{MotionRelatedIndicator}{Separator}", StringComparison.OrdinalIgnoreCase))
            {
                motionRelated = true;
                return ParseCommand(comment.Remove(0, StatementIdPrefix.Length + MotionRelatedIndicator.Length + Separator.Length), out component, out spaceNumber, out inputValue);
            }

            if (comment.StartsWith($"{StatementIdPrefix}{Separator}", StringComparison.OrdinalIgnoreCase))
            {
                motionRelated = false;
                return ParseCommand(comment.Remove(0, StatementIdPrefix.Length + Separator.Length), out component, out spaceNumber, out inputValue);
            }

            component = null;
            spaceNumber = -1;
            inputValue = false;
            motionRelated = false;
            return false;
        }

        public override String ToString()
        {
            // The component and the motion flag are not shown, so a statement for space 3 with
            // input true reads as its name followed by "3 - True".
            return $"{Name} {SpaceNumber} - {InputValue}";
        }

        internal String CreateKrlCode()
        {
            var sb = new StringBuilder();
            sb.Append(StatementIdPrefix);
            if (MotionRelated)
            {
                sb.Append(MotionRelatedIndicator);
            }

            sb.Append(Separator);
            sb.Append(ComponentName);
            sb.Append(Separator);
            sb.Append(CommandIdPrefix);
            sb.Append(SpaceNumber);
            sb.Append(Separator);
            sb.Append(InputValue);

            return sb.ToString();
        }

        protected override void OnCreated()
        {
            base.OnCreated();
            this.CreateProperty("ComponentName", String.Empty);
            // New statements start with SpaceNumber -1. The getter's fallback of 1 is used only
            // when the property does not exist.
            this.CreateProperty("SpaceNumber", -1);
            this.CreateProperty("InputValue", false);
            this.CreateProperty("MotionRelated", true);

            Name = Resources.RcsSafetySpaceInputDisplayName;
        }

        /// <summary>
        /// Splits "Robot/SPACE3/True" into the component and "SPACE3/True", then strips "SPACE" to
        /// leave "3" and "True". Only the part after the component is upper-cased, so the component
        /// name keeps its case; Boolean.TryParse still accepts "TRUE".
        /// </summary>
        private static Boolean ParseCommand(String text, out String component, out Int32 spaceNumber, out Boolean inputValue)
        {
            component = String.Empty;
            spaceNumber = -1;
            inputValue = false;

            if (String.IsNullOrEmpty(text))
            {
                return false;
            }

            // Splitting into at most two parts keeps everything after the first slash together as
            // the parameter list.
            var split = text.Split(Separator.ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length < 2)
            {
                return false;
            }

            component = split[0].Trim();
            var parameters = split[1].ToUpperInvariant().Replace(CommandIdPrefix, "").Split(Separator.ToCharArray());
            // The checks short-circuit. With fewer than two parameters, spaceNumber stays -1. A
            // failed Int32.TryParse sets it to 0 and leaves inputValue false.
            return parameters.Length >= 2 && Int32.TryParse(parameters[0], out spaceNumber) && Boolean.TryParse(parameters[1], out inputValue);
        }
    }
}
