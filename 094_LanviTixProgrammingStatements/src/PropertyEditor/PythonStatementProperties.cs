/*
 * Exposes a Python statement's settings to the property editor as three rows: component name,
 * script name and whether the statement is motion-related. The two name rows offer auto-completion
 * lists. Component names come from every component in the application's world. Script names come
 * from the Python script behaviors of the component the statement currently names. Changing either
 * name raises PropertyCollectionChanged, so the editor can rebuild its rows and fetch a script
 * list that matches the new component. The application is resolved from the IoC container on first
 * use and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    public class PythonStatementProperties : IPropertyBox
    {
        private readonly PythonStatement pythonStatement;
        private bool disposed;
        /// <summary>
        /// Filled lazily by the Application property; it stays null until a name list is first
        /// produced.
        /// </summary>
        private IApplication application;

        public PythonStatementProperties(PythonStatement pythonStatement)
        {
            this.pythonStatement = pythonStatement;
        }

        /// <summary>
        /// Raised only by the two name setters; changing MotionRelated does not raise it.
        /// </summary>
        public event EventHandler PropertyCollectionChanged;

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The completion task is created here, while the rows are being enumerated, and is
            // attached to the row through its metadata.
            yield return PropertyDescriptorMetadata
                         .SetAutoCompletionItems(
                                                 PropertySetup.For(
                                                                   nameof(pythonStatement.ComponentName),
                                                                   () => pythonStatement.ComponentName,
                                                                   SetFunctionName)
                                                              .WithDisplayName(Resources.ComponentNameDisplayName),
                                                 GetComponentNamesAsync());
            // The script list depends on ComponentName, so it is correct only for the component
            // named when this row was produced.
            yield return PropertyDescriptorMetadata
                         .SetAutoCompletionItems(
                                                 PropertySetup.For(
                                                                   nameof(pythonStatement.ScriptName),
                                                                   () => pythonStatement.ScriptName,
                                                                   SetScriptName)
                                                              .WithDisplayName(Resources.ScriptNameDisplayName),
                                                 GetScriptNamesAsync());
            // Restricts the bool to two labelled choices instead of a plain checkbox value.
            yield return PropertyDescriptorMetadata
                         .SetAllowedValues(
                                           PropertySetup.For(
                                                             nameof(pythonStatement.MotionRelated),
                                                             () => pythonStatement.MotionRelated,
                                                             (bool v) => pythonStatement.MotionRelated = v),
                                           GetAllowedValues())
                         .WithDisplayName(Resources.MotionRelatedDisplayName);
        }

        private IEnumerable<AllowedValue> GetAllowedValues()
        {
            // false is shown as interpreter-related and true as motion-related, each with a
            // description text.
            yield return new AllowedValue(
                                          false,
                                          Resources.InterpreterRelated,
                                          Resources.InterpreterRelatedDescription);
            yield return new AllowedValue(true, Resources.MotionRelated, Resources.MotionRelatedDescription);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Task<IEnumerable<AutoCompletionItem>> GetComponentNamesAsync()
        {
            // GetComponentNames is an iterator, so the task only creates it; the loop over
            // components runs when the caller enumerates the result.
            return Task.Run(GetComponentNames);
        }

        public Task<IEnumerable<AutoCompletionItem>> GetScriptNamesAsync()
        {
            return Task.Run(GetScriptNames);
        }

        protected virtual void Dispose(bool disposing)
        {
            disposed = true;
        }

        /// <summary>
        /// Resolves IApplication once and caches it; later calls reuse the stored instance.
        /// </summary>
        public IApplication Application => application ?? (application = Caliburn.Micro.IoC.Get<IApplication>());

        private IEnumerable<AutoCompletionItem> GetComponentNames()
        {
            foreach (var component in Application.World.Components)
            {
                yield return new AutoCompletionItem(component.Name);
            }
        }

        private IEnumerable<AutoCompletionItem> GetScriptNames()
        {
            // The lookup uses the component name at the moment enumeration starts.
            var component = Application.World.FindComponent(pythonStatement.ComponentName);
            if (component is null)
            {
                // An unknown or unset component name yields an empty list instead of failing.
                yield break;
            }

            // Only behaviors implementing IPythonScript are offered; all other behaviors are
            // skipped.
            foreach (var pythonScript in component.Behaviors.OfType<IPythonScript>())
            {
                yield return new AutoCompletionItem(pythonScript.Name);
            }
        }

        /// <summary>
        /// Sets ComponentName despite the method's name, then notifies listeners so the dependent
        /// script list can be refreshed.
        /// </summary>
        private void SetFunctionName(string newName)
        {
            pythonStatement.ComponentName = newName;
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SetScriptName(string newName)
        {
            pythonStatement.ScriptName = newName;
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
