/*
 * Adapts a SetSimulationSpeedStatement for the property editor. GetProperties yields two
 * descriptors whose getter and setter lambdas read and write the wrapped statement's
 * SpeedExpression and MotionRelated on each access. As a result, editor changes go straight into
 * the statement and no copy is kept here. The motion flag is offered as a choice of two labelled
 * values from GetAllowedValues.
 */
using System;
using System.Collections.Generic;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using Properties = LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
    public class SetSimulationSpeedStatementProperties : IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable
    {
        private readonly SetSimulationSpeedStatement setSimulationSpeedStatement;
        private bool disposed;

        #region Constructors

        public SetSimulationSpeedStatementProperties(SetSimulationSpeedStatement setSimulationSpeedStatement)
        {
            // A null statement is rejected here, so every later lambda can dereference the field.
            this.setSimulationSpeedStatement = setSimulationSpeedStatement ?? throw new ArgumentNullException(nameof(setSimulationSpeedStatement));
        }

        #endregion

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return PropertySetup
                .For("Speed", () => setSimulationSpeedStatement.SpeedExpression, value => { setSimulationSpeedStatement.SpeedExpression = value; })
                .WithDisplayName(Properties.Resources.SimulationSpeed);

            // Limiting this entry to the allowed values presents the bool as an
            // interpreter-related or motion-related choice instead of free input.
            yield return PropertySetup.For("MotionRelated", () => setSimulationSpeedStatement.MotionRelated, v => { setSimulationSpeedStatement.MotionRelated = v; })
                .SetAllowedValues(GetAllowedValues())
                .WithDisplayName(Properties.Resources.MotionRelatedDisplayName);
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Releases resources held by the object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases resources held by the object
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed objects should be disposed; otherwise <c>false</c></param>
        protected virtual void Dispose(bool disposing)
        {
            // This only records disposal and releases nothing, so the disposing argument makes no
            // difference.
            this.disposed = true;
        }

        #endregion

        #region Implementation of INotifyPropertyCollectionChanged

        /// <see cref="INotifyPropertyCollectionChanged.PropertyCollectionChanged"/>
        public event EventHandler PropertyCollectionChanged;

        protected virtual void RaisePropertyCollectionChanged()
        {
            this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        private IEnumerable<AllowedValue> GetAllowedValues()
        {
            // false maps to interpreter-related and true to motion-related, matching the flag
            // TryParse sets for the plain and _C prefixes.
            yield return new AllowedValue(false, Resources.InterpreterRelated, Resources.InterpreterRelatedDescription);
            yield return new AllowedValue(true, Resources.MotionRelated, Resources.MotionRelatedDescription);
        }
    }
}
