using System.Windows;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Validation
{
    /// <summary>
    /// Makes data context available even during initialization.
    /// WPF Binding to DataContext always iterates over the visual tree.
    /// This is because the data context is not inherited to its children (which are possibly loaded during initialization).
    /// It is not accessible with {Binding} syntax. Use StaticResource or {x:Reference Name=BindingProxy}.
    /// </summary>
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        /// <summary>
        /// Freezable requires this factory for cloning; returning the same type keeps the clone
        /// usable as a proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        /// <summary>
        /// Get or set the context data object.
        /// </summary>
        public object Context
        {
            // Being a Freezable, the proxy can receive the inherited data context when declared as
            // a resource and pass it to elements outside the tree.
            get
            {
                return GetValue(ContextProperty);
            }
            set
            {
                SetValue(ContextProperty, value);
            }
        }

        /// <summary>
        /// The context dependency object property.
        /// </summary>
        public static readonly DependencyProperty ContextProperty = DependencyProperty.Register(
            "Context", typeof(object), typeof(BindingProxy), new PropertyMetadata(null));

    }
}
