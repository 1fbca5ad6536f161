using Syritia.Components;
using BelneVel.Common.ResourceAccess;


namespace BelneVel.Common.ApplicationServices.Base.Implementation
{
    /// <summary>
    /// Provides a default implementation of a component that supports dynamic culture changes at runtime.
    /// </summary>
    /// <remarks>
    /// To support dynamic culture changes, a component has to handle the resource change event
    /// of a resource accessor that has been retrieved by using items or the method <see cref="IIndexedResourceAccessor.GetAccessor"/>.
    /// </remarks>
    public abstract class ResourceAwareComponent : SyritiaComponent
    {
        private string defaultModuleName;
        private FrameworkResourceAccessor resourceResolver;


        /// <summary>
        /// Creates a new component.
        /// </summary>
        /// <param name="defaultModuleName">Name of the resource module used by the items of the <see cref="Resources"/> member.</param>
        protected ResourceAwareComponent( string defaultModuleName )
        {
            // Stored as given and used only when Resources first creates the accessor.
            this.defaultModuleName = defaultModuleName;
        }


        /// <summary>
        /// Gets a resource accessor that can be used to get resources for all modules and cultures.
        /// </summary>
        /// <remarks>
        /// To support dynamic culture changes, a component has to handle the resource change event
        /// of a resource accessor that has been retrieved by using items or the method <see cref="IIndexedResourceAccessor.GetAccessor"/>.
        /// </remarks>
        public IIndexedResourceAccessor Resources
        {
            get
            {
                // Created on first access, which may come before startup completes. It is disposed
                // and cleared on termination, so a later read creates a new one.
                if ( resourceResolver == null )
                {
                    resourceResolver = new FrameworkResourceAccessor( this, defaultModuleName );
                }

                return resourceResolver;
            }
        }


        /// <summary>
        /// Called by the host when culture changes.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        protected abstract void OnCultureChanged( object sender, CultureChangedEventArgs e );


        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Culture changes are followed only after startup completes. Changes before that reach
            // no handler here.
            ComponentFramework.StartupCompleted += new System.EventHandler( ComponentFramework_StartupCompleted );
            ComponentFramework.Terminating += new System.ComponentModel.CancelEventHandler( ComponentFramework_Terminating );
        }


        private void ComponentFramework_StartupCompleted( object sender, System.EventArgs e )
        {
            // Removed again in ComponentFramework_Terminating through an equal delegate, which
            // matches by target and method.
            CultureSwitch.CultureChanged += new System.EventHandler<CultureChangedEventArgs>( OnCultureChanged );
        }


        private void ComponentFramework_Terminating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // The handler is detached before the accessor is disposed, so a culture change cannot
            // reach the disposed accessor.
            CultureSwitch.CultureChanged -= new System.EventHandler<CultureChangedEventArgs>( OnCultureChanged );

            if ( resourceResolver != null )
            {
                resourceResolver.Dispose();
                resourceResolver = null;
            }
        }
    }
}
