/*
 * Represents a statement that selects a safety tool number for a named component, optionally
 * motion-related. CreateKrlCode writes the component and number as one slash-separated line, and
 * TryParse reads such a line back through ParseCommand. Both therefore depend on the same prefix,
 * "_ML" marker, separator and "TOOL" tag. Values live in the statement's property store and are
 * edited through RcsSafetyToolNumberStatementProperties.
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
    [PythonIdentifier("RcsSafetyToolNumber")]
    public sealed class RcsSafetyToolNumberStatement : LanviTixStatement, IPropertyProvider, ProgrammingCore.ICustomIcon
    {
        internal const string StatementIdPrefix = "@RCS_SAFETY_TOOL";
        private const string CommandIdPrefix = "TOOL";
        private const string MotionRelatedIndicator = "_ML";
        private const string Separator = "/";

        public string IconName => Icons.IconNames.RcsSafetyTool;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            var propertyProvider = new PropertyEditor.RcsSafetyToolNumberStatementProperties(this);
            return propertyProvider.GetProperties();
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

        public Int32 ToolNumber
        {
            get => this.GetPropertyValue("ToolNumber", 1);
            set => this.SetPropertyValue("ToolNumber", value);
        }

        public static Boolean TryParse(String comment, out String component, out Int32 toolNumber, out Boolean motionRelated)
        {
            if (comment.StartsWith($"{StatementIdPrefix}{MotionRelatedIndicator}{Separator}", StringComparison.OrdinalIgnoreCase))
            {
                motionRelated = true;
                return ParseCommand(comment.Remove(0, StatementIdPrefix.Length + MotionRelatedIndicator.Length + Separator.Length), out component, out toolNumber);
            }

            if (comment.StartsWith($"{StatementIdPrefix}{Separator}", StringComparison.OrdinalIgnoreCase))
            {
                motionRelated = false;
                return ParseCommand(comment.Remove(0, StatementIdPrefix.Length + Separator.Length), out component, out toolNumber);
            }

            component = null;
            toolNumber = -1;
            motionRelated = false;
            return false;
        }

        public override String ToString()
        {
            return $"{Name} {ToolNumber}";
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
            sb.Append(ToolNumber);

            return sb.ToString();
        }

        protected override void OnCreated()
        {
            base.OnCreated();
            this.CreateProperty("ComponentName", String.Empty);
            // New statements start at ToolNumber -1. The getter's fallback of 1 applies only when
            // the property is absent.
            this.CreateProperty("ToolNumber", -1);
            this.CreateProperty("MotionRelated", true);

            Name = Resources.RcsSafetyToolDisplayName;
        }

        private static Boolean ParseCommand(String text, out String component, out Int32 toolNumber)
        {
            component = String.Empty;
            toolNumber = -1;

            // Empty text, or text with no second part, returns false with component empty and
            // toolNumber -1.
            if (String.IsNullOrEmpty(text))
            {
                return false;
            }

            var split = text.Split(Separator.ToCharArray(), 2, StringSplitOptions.RemoveEmptyEntries);
            if (split.Length < 2)
            {
                return false;
            }

            component = split[0].Trim();
            // Upper-casing lets "tool2" match the tag, so "TOOL2" becomes "2" and parses to 2.
            // Text that is not a plain integer after the removal, such as "TOOL2/X", fails, and
            // Int32.TryParse then leaves toolNumber 0.
            return Int32.TryParse(split[1].ToUpperInvariant().Replace(CommandIdPrefix, ""), out toolNumber);
        }
    }
}
