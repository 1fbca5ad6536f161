/*
 * Holds KRL text that has no dedicated statement type and returns it unchanged from ToString. The
 * editor shows the text in a read-only multi-line box.
 */
using System.Collections.Generic;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Represents a unknown statement of any kind;
    /// </summary>
    [PythonIdentifier("UnknownKrl", new string[] { "Krl" })]
    public class UnknownKrlStatement
        : LanviTixStatement, ICustomIcon, IPropertyProvider
    {
        /// <inheritdoc />
        public string IconName => IconNames.UnknownKrlStatementIcon;

        /// <inheritdoc />
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return GetProperty(nameof(Krl))
                .For()
                .WithDisplayName("KRL")
                .SetReadOnly()
                .UseMultiLineTextBox();
        }
        
        /// <summary>
        /// Get or set the KRL code of this statement.
        /// </summary>
        public string Krl
        {
            // Falls back to an empty string, which matches the starting value given when the
            // property is created in OnCreated.
            get => this.GetPropertyValue(nameof(Krl), string.Empty);
            set => this.SetPropertyValue(nameof(Krl), value);
        }

        /// <inheritdoc />
        public override string ToString() => Krl;


        /// <inheritdoc />
        protected override void OnCreated()
        {
            // Marked read-only both here and in the editor descriptor, with an empty starting
            // value. The property is created before base.OnCreated so that later lookups by name
            // find it.
            this.CreateReadonlyProperty<string>(nameof(Krl), string.Empty);
            base.OnCreated();
        }
    }
}
