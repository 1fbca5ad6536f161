/*
 * Exposes an inline form statement's editable values to a property view. It gives one descriptor
 * per parameter of the statement's inline form, followed by raw descriptors for all statement
 * properties when the statement's robot is named DevRobot. A PropertyMonitor on the statement
 * raises PropertyCollectionChanged when InlineFormIdentifier changes, because a different form
 * brings a different parameter set. Dispose detaches from that monitor.
 */
using System.Collections.Generic;
using System;
using LanviTix.Programming.TechnologyCore.Properties;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using TelveVo.Create3D;


using Landalia.TechnologyCore;
using LanviTix.Utils.Utilities;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Provides property descriptors for inline forms statements.    
    /// </summary>
    internal class InlineFormStatementProperties : IPropertyBox
    {
        public InlineFormStatementProperties(InlineFormStatement statement)
        {
            this.statement = statement;

            this.propertyMonitor = new PropertyMonitor(statement);
            this.propertyMonitor.PropertyChanged += OnPropertyChanged;
        }

        public event EventHandler PropertyCollectionChanged;

        /// <summary>
        /// Lazy iterator: the form is fetched, and possibly loaded, only when enumeration starts.
        /// With no form, only the debug descriptors, if enabled, are produced.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            IInlineForm ilf = statement.GetInlineForm();
            if (ilf != null)
            {
                foreach (ICommandParameter commandParameter in ilf.Parameters)
                {
                    yield return new InlineFormPropertyDescriptor(commandParameter);
                }
            }

            if (IsDebugEnabled())
            {
                foreach (IPropertyDescriptor propertyDescriptor in GetDebugProperties())
                {
                    yield return propertyDescriptor;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose does nothing. A call with disposing false only marks the box
            // disposed.
            if (!this.disposed && disposing)
            {
                this.propertyMonitor.PropertyChanged -= OnPropertyChanged;
                this.propertyMonitor.Dispose();
            }

            this.disposed = true;
        }

        private void OnPropertyChanged(object sender, PropertyEventArgs e)
        {
            if (e.Property.Name == "InlineFormIdentifier")
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool IsDebugEnabled()
        {
            // A missing robot gives null, which does not match and so disables the debug group.
            return statement.GetRobot()?.Name == "DevRobot";
        }

        private IEnumerable<IPropertyDescriptor> GetDebugProperties()
        {
            foreach (IProperty prop in ((IPropertyContainer)statement).Properties)
            {
                // Non-persistent properties get a suffix, so a temporary property named Foo is
                // shown as Foo (Temp).
                yield return new SimPropertyDescriptor(prop)
                    .WithGroup("DEBUG")
                    .WithCategory("Statement Properties")
                    .WithDisplayName(prop.IsPersistent ? prop.Name : $"{prop.Name} (Temp)")
                    .SetVisible();
            }
        }

        private readonly InlineFormStatement statement;
        private readonly PropertyMonitor propertyMonitor;
        private bool disposed;
    }
}
