/*
 * Supplies the property editor with the descriptors of a simulation-view statement, choosing one
 * of two sets from the statement's UsePredefinedView flag. A PropertyMonitor on the statement
 * reports its property changes. When UsePredefinedView changes, PropertyCollectionChanged is
 * raised so the editor calls GetProperties again and receives the other set. Two button actions
 * write into the statement: CreateView adds a view to the world and selects it, and RecordView
 * copies the active window's camera into the camera fields. Dispose detaches from the monitor and
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Programming.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Provides properties for <see cref="SetSimulationViewStatement"/>.
    /// </summary>
    public class SetSimulationViewStatementProperties : IPropertyBox, INotifyPropertyCollectionChanged
    {
        /// <summary>
        /// The statement whose properties are exposed; every descriptor and both button actions
        /// read or write it.
        /// </summary>
        private readonly SetSimulationViewStatement setSimulationViewStatement;
        /// <summary>
        /// Created and subscribed in the constructor, then unsubscribed and disposed in Dispose, so
        /// this object owns it for its whole lifetime.
        /// </summary>
        private readonly PropertyMonitor monitor;
        /// <summary>
        /// Set by Dispose(bool) so the monitor is released at most once, even if Dispose is called
        /// repeatedly.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetSimulationViewStatementProperties"/> class.
        /// </summary>
        /// <param name="setSimulationViewStatement">The <see cref="SetSimulationViewStatement"/> this object provides properties for.</param>
        public SetSimulationViewStatementProperties(SetSimulationViewStatement setSimulationViewStatement)
        {
            // Null is rejected before Environment is dereferenced below; Application is read once
            // here and the get-only property keeps that value afterwards.
            this.setSimulationViewStatement = setSimulationViewStatement ?? throw new ArgumentNullException(nameof(setSimulationViewStatement));
            this.Application = setSimulationViewStatement.Environment.Application;
            monitor = new PropertyMonitor(setSimulationViewStatement);
            // With this subscription the editor is told to rebuild its list whenever the view mode
            // flips.
            monitor.PropertyChanged += this.OnStatementPropertyChanged;
        }

        /// <inheritdoc/>
        public event EventHandler PropertyCollectionChanged;

        /// <summary>
        /// Gets the <see cref="TelveVo.Create3D.IApplication"/> this <see cref="SetSimulationViewStatementProperties"/> belongs to.
        /// </summary>
        public IApplication Application { get; }

        /// <inheritdoc/>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The method is an iterator, so the flag is read when the caller starts enumerating,
            // not when GetProperties is called; after the flag changes the caller must enumerate
            // again to see the other set.
            if (this.setSimulationViewStatement.UsePredefinedView)
            {
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.UsePredefinedView))).WithDisplayName(Properties.Resources.UsePredefinedView);
                // The combo box choices are the names of the world's views at the moment of
                // enumeration; a view added later appears only once the list is rebuilt, which
                // CreateView triggers.
                yield return PropertySetup
                    .For(this.setSimulationViewStatement.GetProperty(nameof(SetSimulationViewStatement.ViewExpression)))
                    .WithDisplayName(Properties.Resources.SimulationView)
                    .UseEditableComboBox(Application.World.Views.Select(v => v.Name));
                yield return PropertySetup.Button("Create", Properties.Resources.CreateSimulationView, CreateView);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.Animate))).WithDisplayName(Properties.Resources.SimulationViewAnimate);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.MotionRelated)))
                    .SetAllowedValues(GetAllowedValues())
                    .WithDisplayName(Properties.Resources.MotionRelatedDisplayName);
            }
            else
            {
                // In custom camera mode the flag still comes first so the user can switch back,
                // followed by the four camera fields that RecordView fills.
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.UsePredefinedView))).WithDisplayName(Properties.Resources.UsePredefinedView);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.CameraPosition))).WithDisplayName(Properties.Resources.CameraPosition);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.CameraNearPlane))).WithDisplayName(Properties.Resources.CameraNearPlane);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.CameraFarPlane))).WithDisplayName(Properties.Resources.CameraFarPlane);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.CameraFieldOfViewY))).WithDisplayName(Properties.Resources.CameraFieldOfViewY);
                yield return PropertySetup.Button("Record", Properties.Resources.RecordCurrentView, RecordView);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.Animate))).WithDisplayName(Properties.Resources.SimulationViewAnimate);
                yield return PropertySetup.For(this.setSimulationViewStatement.GetProperty(nameof(this.setSimulationViewStatement.MotionRelated)))
                    .SetAllowedValues(GetAllowedValues())
                    .WithDisplayName(Properties.Resources.MotionRelatedDisplayName);
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Invokes <see cref="INotifyPropertyCollectionChanged"/> event.
        /// </summary>
        protected virtual void RaisePropertyCollectionChanged()
        {
            // The null-conditional call skips invocation when no handler is subscribed.
            this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Implementation of the <see cref="IDisposable"/> pattern.
        /// </summary>
        /// <param name="disposing">If the object is being disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed cleanup runs only on the first call with disposing true; the flag is set
            // even when disposing is false, so any later call does nothing.
            if (!this.disposed && disposing)
            {
                this.monitor.PropertyChanged -= this.OnStatementPropertyChanged;
                this.monitor.Dispose();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Maps the boolean MotionRelated value to two named choices: false is shown as interpreter
        /// related and true as motion related.
        /// </summary>
        private static IEnumerable<AllowedValue> GetAllowedValues()
        {
            yield return new AllowedValue(false, Properties.Resources.InterpreterRelated, Properties.Resources.InterpreterRelatedDescription);
            yield return new AllowedValue(true, Properties.Resources.MotionRelated, Properties.Resources.MotionRelatedDescription);
        }

        private void RecordView()
        {
            var camera = this.setSimulationViewStatement.Environment.Application.ActiveWindow.Camera;
            // The view matrix becomes a frame string, and Trim strips braces and spaces only from
            // both ends, so text such as "{X 1, Y 2}" is stored as "X 1, Y 2".
            this.setSimulationViewStatement.CameraPosition = camera.ViewMatrix.ToKrlFrame().ToString().Trim('{', '}', ' ');
            // Invariant culture keeps '.' as the decimal separator whatever the user's locale, so
            // 0.5 is never written as "0,5".
            this.setSimulationViewStatement.CameraFarPlane = camera.FarZ.ToString(CultureInfo.InvariantCulture);
            this.setSimulationViewStatement.CameraNearPlane = camera.NearZ.ToString(CultureInfo.InvariantCulture);
            this.setSimulationViewStatement.CameraFieldOfViewY = camera.FieldOfViewY.ToString(CultureInfo.InvariantCulture);
        }

        private void OnStatementPropertyChanged(object sender, PropertyEventArgs e)
        {
            // Only the mode flag changes which descriptors exist; edits to other properties keep
            // the same list and need no rebuild.
            if (e.Property.Name == nameof(SetSimulationViewStatement.UsePredefinedView))
            {
                this.RaisePropertyCollectionChanged();
            }
        }

        private void CreateView()
        {
            // The view is requested with the base name "View", and the Name the returned view
            // reports is what gets stored, so the statement refers to that view.
            IView3D view = this.Application.World.CreateView("View");
            this.setSimulationViewStatement.ViewExpression = view.Name;
            // Raised so the editor enumerates again and the combo box list includes the new view.
            RaisePropertyCollectionChanged();
        }
    }
}
