/*
 * Presents a PrintStatement's Text and MotionRelated values to a property editor. GetProperties
 * yields descriptors whose getter and setter lambdas read and write the bound statement each time
 * they are called, so edits go straight into the statement's property store.
 */
using System;
using System.Collections.Generic;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;

namespace LanviTix.Programming.Statements
{
    public class PrintStatementProperties : IPropertyBox
    {
        private readonly PrintStatement printStatement;
        private Boolean disposed;

        public PrintStatementProperties(PrintStatement printStatement)
        {
            this.printStatement = printStatement ?? throw new ArgumentNullException(nameof(printStatement));
        }

        public event EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return PropertySetup
                .For("Text", () => this.printStatement.Text, value => this.printStatement.Text = value)
                .WithDisplayName(Resources.TextDisplayName);

            // MotionRelated is offered as a choice between two values: false is labelled
            // interpreter-related and true motion-related, each with a resource name and
            // description.
            yield return PropertySetup
                .For("MotionRelated", () => this.printStatement.MotionRelated, v => this.printStatement.MotionRelated = v)
                .SetAllowedValues(GetAllowedValues())
                .WithDisplayName(Resources.MotionRelatedDisplayName);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing only records the disposed state and leaves the bound statement untouched.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            this.disposed = true;
        }

        protected virtual void RaisePropertyCollectionChanged()
        {
            this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private IEnumerable<AllowedValue> GetAllowedValues()
        {
            yield return new AllowedValue(false, Resources.InterpreterRelated, Resources.InterpreterRelatedDescription);
            yield return new AllowedValue(true, Resources.MotionRelated, Resources.MotionRelatedDescription);
        }
    }
}
