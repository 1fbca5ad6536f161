namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;

    using BelneVel.Controls.TreeList;

    /// <summary>
    /// The DynamicTemplateSelector selects an appropriate DataTemplate based on the type of the item being displayed.
    /// </summary>
    [ComVisible(false)]
    public class DynamicTemplateSelector : DataTemplateSelector, IDisposable
    {
        #region IDisposable Members

        /// <summary>
        /// Releases all managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region ITemplateSelector Members

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only UI elements get a custom template; any other container falls back to the base
            // selector, which returns null by default.
            if (!(container is UIElement))
            {
                return base.SelectTemplate(item, container);
            }

            // The collection is null after Dispose or when a caller sets it to null, and it may
            // simply be empty; both fall back to the base selector.
            if (this.templates == null || this.templates.Count == 0)
            {
                return base.SelectTemplate(item, container);
            }

            // For tree rows, the wrapped Tag object is matched first, so a template registered for
            // the tag's type wins over one registered for TreeNode itself.
            var node = item as TreeNode;
            if (node != null)
            {
                // The first matching entry wins, and IsInstanceOfType also matches subclasses, so
                // more specific types must be listed before their base types.
                foreach (var template in this.templates)
                {
                    if (template.Type.IsInstanceOfType(node.Tag))
                    {
                        return template.DataTemplate;
                    }
                }
            }

            // This second pass matches the item itself; for a TreeNode whose Tag matched nothing,
            // this is where a template for the node type can still apply.
            foreach (var template in this.templates)
            {
                if (template.Type.IsInstanceOfType(item))
                {
                    return template.DataTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
        #endregion

        #region Dispose Pattern
        /// <summary>
        /// Releases unmanaged resources and optionally releases managed resources
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The finally marks the instance disposed even on the early return, so repeated calls
            // are harmless.
            try
            {
                if (this.isDisposed)
                {
                    return;
                }

                if (disposing)
                {
                    // Only the reference is dropped; the templates themselves are left untouched
                    // and may still be used elsewhere.
                    this.templates = null;
                }
            }
            finally
            {
                this.isDisposed = true;
            }
        }
        #endregion

        #region Privates
        private TemplateCollection templates = new TemplateCollection();

        private bool isDisposed;
        #endregion

        /// <summary>
        /// Gets or sets the templates.
        /// </summary>
        /// <value>The templates.</value>
        public TemplateCollection Templates
        {
            get
            {
                return this.templates;
            }

            set
            {
                this.templates = value;
            }
        }
    }
}
