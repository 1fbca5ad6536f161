/*
 * Reads the either-option dependency groups of an option package from its catalog, as the cache
 * returns it for the package's path, name and version. The cache is required at construction. A
 * null option yields an empty sequence without any catalog lookup, so callers can pass unchecked
 * packages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual;
using BelneVel.Contracts.OptionPackage;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    public class EitherOptionDependenciesAccessor : IEitherOptionDependenciesAccessor
    {
        #region Private Fields

        private readonly IWorkVisualCatalogStoreCache catalogStoreCache;

        #endregion

        #region Constructor

        public EitherOptionDependenciesAccessor(IWorkVisualCatalogStoreCache catalogStoreCache)
        {
            this.catalogStoreCache = catalogStoreCache ?? throw new ArgumentNullException(nameof(catalogStoreCache));
        }

        #endregion

        #region Public Methods and Operators

        public IEnumerable<EitherOptionDependency> GetEitherOptionDependencies(LandaliaOptionPackage option)
        {
            // The catalog is requested on every call; the cache decides whether this loads
            // anything.
            return option != null ?
                catalogStoreCache.LoadCatalogFromCache(option.Path, option.Name, option.Version)
                                 .OptionDescription.GetEitherOptionDependencies() :
                Enumerable.Empty<EitherOptionDependency>();
        }

        #endregion
    }
}
