/*
 * Model statement that keeps a block of inline form code as one editable multi-line string and
 * shows a shortened form of it as its text.
 */
using System;
using System.Collections.Generic;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Represents an unknown inline form statement.
    /// </summary>
    [PythonIdentifier("UnknownInlineForm", new string[] { })]
    public class UnknownInlineFormStatement 
        : LanviTixStatement, ICustomIcon, IPropertyProvider
    {
        /// <inheritdoc />
        public string IconName => IconNames.UnknownInlineFormStatementIcon;

        /// <inheritdoc />
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return GetProperty(nameof(InlineFormCode))
                .For()
                .WithDisplayName(Resources.InlineFormCodeDisplayName)
                .UseMultiLineTextBox();
        }

        /// <summary>
        /// Get or set the inline form code of this statement.
        /// </summary>
        public string InlineFormCode
        {
            get => this.GetPropertyValue(nameof(InlineFormCode), string.Empty);
            set => this.SetPropertyValue(nameof(InlineFormCode), value);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Every ";FOLD " is removed first, and then only the text before the first remaining
            // semicolon is kept. For example, ";FOLD PTP P1 ;rest" becomes "PTP P1 ".
            var inlineFormCode = this.InlineFormCode.Replace(";FOLD ", string.Empty);
            var startOfComment = inlineFormCode.IndexOf(";", StringComparison.Ordinal);
            // A semicolon at index 0, or no semicolon at all (-1), falls through to the next line.
            // That line gives up to 20 characters plus "...", so "abc" gives "abc..." and empty
            // code gives just "...".
            if (startOfComment > 0)
                return inlineFormCode.Substring(0, startOfComment);

            return $"{inlineFormCode.Substring(0, Math.Min(20, inlineFormCode.Length))}...";
        }


        /// <inheritdoc />
        protected override void OnCreated()
        {
            // The property must exist before the getter, the setter and GetProperties look it up
            // by name.
            this.CreateProperty<string>(nameof(InlineFormCode));
            Name = Resources.UnknownInlineFormStatement;
            base.OnCreated();
        }
    }
}
