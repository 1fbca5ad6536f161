using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Factory that creates <see cref="OnDemandOptionPackage"/> based on <see cref="IOptionDescription"/>.
    /// </summary>
    public class OnDemandPackageCollectionFactory : IOnDemandPackageCollectionFactory
    {
        #region Fields

        private readonly IOnDemandPackageFactory onDemandPackageFactory;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OnDemandPackageCollectionFactory"/> class.
        /// </summary>
        /// <param name="onDemandPackageFactory"> The on Demand Package Factory. </param>
        /// <exception cref="System.ArgumentNullException"> If any object is null. </exception>
        public OnDemandPackageCollectionFactory([JetBrains.Annotations.NotNull] IOnDemandPackageFactory onDemandPackageFactory)
        {
            if (onDemandPackageFactory == null)
            {
                throw new ArgumentNullException(nameof(onDemandPackageFactory));
            }

            this.onDemandPackageFactory = onDemandPackageFactory;
        }
        #endregion

        #region Implementation of IOnDemandPackageCollectionFactory

        /// <summary>
        /// Creates a collection of on demand packages for options in project.
        /// </summary>
        /// <param name="optionsInProject"> All options in project. </param>
        /// <returns>
        /// The <see cref="IEnumerable{T}"/>.
        /// </returns>
        public IEnumerable<OnDemandOptionPackage> Create(
            [NotNull] IEnumerable<IOptionDescription> optionsInProject)
        {
            // Argument check lives outside the iterator so a null input fails immediately at the
            // call instead of at first enumeration.
            if (optionsInProject == null)
            {
                throw new ArgumentNullException(nameof(optionsInProject));
            }

            return this.CreatePackages(optionsInProject);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Iterator: packages are created on each enumeration, so iterating twice calls the package
        /// factory twice and yields distinct instances.
        /// </summary>
        private IEnumerable<OnDemandOptionPackage> CreatePackages(IEnumerable<IOptionDescription> optionsInProject)
        {
            foreach (var optionInProject in optionsInProject)
            {
                // Each option becomes a package keyed by its identifier and its minimum version,
                // the same pair that controller matching compares exactly; duplicates in the input
                // produce duplicate packages.
                yield return
                    this.onDemandPackageFactory.Create(
                        new OptionPackageInfo(
                            new LandaliaOptionPackageName(optionInProject.Identifier),
                            optionInProject.MinVersion));
            }
        }

        #endregion
    }
}
