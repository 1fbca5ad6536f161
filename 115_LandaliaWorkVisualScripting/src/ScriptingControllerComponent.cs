using System;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

namespace Landalia.WorkVisual.Scripting
{
    /// <summary>
    /// Surrogate of a <see cref="IControllerComponent" />
    /// </summary>
    public class ScriptingControllerComponent : IScriptingControllerComponent
    {
        private readonly IControllerComponent controllerComponent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptingControllerComponent"/> class.
        /// </summary>
        /// <param name="controllerComponent">The controller component.</param>
        /// <param name="domainObjectService"></param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="domainObjectService"/> or <paramref name="controllerComponent"/>
        /// </exception>
        public ScriptingControllerComponent([NotNull] IControllerComponent controllerComponent, [NotNull] IDomainObjectService domainObjectService)
        {
            // The service is checked and stored before the component is checked, so a null
            // component throws after DomainObjectService is already set.
            if (domainObjectService == null)
            {
                throw new ArgumentNullException(nameof(domainObjectService));
            }

            this.DomainObjectService = domainObjectService;

            if (controllerComponent == null)
            {
                throw new ArgumentNullException(nameof(controllerComponent));
            }

            this.controllerComponent = controllerComponent;
        }

        public string DisplayName
        {
            get => this.controllerComponent.DisplayName;
            set
            {
                // Assigning an unchanged name is skipped, so the underlying component is not
                // written to.
                if (this.controllerComponent.DisplayName == value)
                {
                    return;
                }

                this.controllerComponent.DisplayName = value;
            }
        }

        /// <summary>
        /// Both names are read from the component on every access and are not cached.
        /// </summary>
        public string OriginalCatalogName => this.controllerComponent.GetOriginalCatalogName();

        public string OriginalName => this.controllerComponent.GetOriginalName();

        /// <summary>
        /// Gets the domain object service.
        /// </summary>
        /// <value>
        /// The domain object service.
        /// </value>
        public IDomainObjectService DomainObjectService { get; }

        /// <inheritdoc />
        public bool Remove()
        {
            // Removal goes through the domain object service, not through the component itself.
            return this.DomainObjectService.Remove(this.controllerComponent);
        }
    }
}
