using System;
using System.ComponentModel.Design;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.IconBarMargin
{
    /// <summary>
    /// Defines a temporary context for a <see cref="IFrameworkWindow2" />, e.g. for showing context
    /// menus.
    /// Usage:
    /// using (new TeporaryWindowContext( .. )){..}
    /// </summary>
    public class TeporaryWindowContext : IFrameworkWindow2, IServiceContainer, IDisposable
    {
        #region Private Members

        private IContext context;
        private IFrameworkWindow2 originalContext;

        #endregion

        /// <summary>
        /// Creates an instance of the class <see cref="TeporaryWindowContext" />.
        /// </summary>
        /// <param name="uiFramework">The framework</param>
        /// <param name="windowContext">The window context (name of context, e.g. "Editor")</param>
        /// <param name="control">The control belongs to the context</param>
        public TeporaryWindowContext(IUIFramework2 uiFramework, string windowContext, object control)
        {
            // Replaces the framework's focused-window value with this instance until Dispose.
            // Anything reading that context in the meantime sees the WindowContext and Control set
            // below.
            context = uiFramework.GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
            // Null if the previous value was not an IFrameworkWindow2; Dispose then writes null
            // back.
            originalContext = context.Value as IFrameworkWindow2;
            context.Value = this; // set context to this
            this.WindowContext = windowContext; // new windowContext
            this.Control = control; // new control
        }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public object Control { get; set; }

        /// <summary>
        /// Gets/sets the name of the window context
        /// </summary>
        /// <value>The window context.</value>
        public string WindowContext { get; set; }

        #region Dispose Pattern

        /// <summary>
        /// Restores the saved value. Nested instances must be disposed innermost first, or a
        /// disposed instance stays set as the focused window. Call this only once, because context
        /// is cleared afterwards.
        /// </summary>
        public void Dispose()
        {
            context.Value = originalContext;
            context = null;
            originalContext = null;
        }

        #endregion

        #region IServiceContainer

        /// <summary>
        /// Only the window members are usable; every service container member throws
        /// NotSupportedException.
        /// </summary>
        public object GetService(Type serviceType)
        {
            throw new System.NotSupportedException();
        }

        public void AddService(Type serviceType, object serviceInstance)
        {
            throw new System.NotSupportedException();
        }

        public void AddService(Type serviceType, object serviceInstance, bool promote)
        {
            throw new System.NotSupportedException();
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            throw new System.NotSupportedException();
        }

        public void AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveService(Type serviceType)
        {
            throw new System.NotSupportedException();
        }

        public void RemoveService(Type serviceType, bool promote)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
