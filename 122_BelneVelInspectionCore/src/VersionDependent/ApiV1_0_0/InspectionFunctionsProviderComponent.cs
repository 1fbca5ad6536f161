/*
 * Exposes an API 1.0.0 inspection function provider as a framework component. The provider is
 * created on the first read of InspectionFunctionProvider, from the component's framework and the
 * current InspectionFunctionDirectory, and then kept. The directory must therefore be set before
 * that first read, and changing it later does not affect the cached provider.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_0_0
{
    public class InspectionFunctionsProviderComponent : SyritiaComponent, IInspectionFunctionsProviderComponent
    {
        #region Constructors

        public InspectionFunctionsProviderComponent()
        {
        }

        #endregion Constructors

        #region IInspectionFunctionsProvider Interface members

        public IInspectionFunctionProvider InspectionFunctionProvider
        {
            [CanBeNull]
            [Pure]
            get
            {
                // While the component has no framework, null is returned and creation is tried
                // again on the next read. A null or nonexistent directory makes the provider
                // constructor throw out of this getter.
                if(inspectionFunctionProvider == null && ComponentFramework != null)
                {
                    inspectionFunctionProvider = new InspectionFunctionProvider(ComponentFramework, InspectionFunctionDirectory);
                }
                return inspectionFunctionProvider;
            }
        }

        public string InspectionFunctionDirectory { get; set; }

        #endregion IInspectionFunctionsProvider Interface members

        #region Non-public members

        private IInspectionFunctionProvider inspectionFunctionProvider = null;

        private bool disposed = false;

        /// <summary>
        /// The disposed flag lets the cleanup run only once. The finally block hands every call on
        /// to the base class, even if the cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(!disposed)
                {
                    if(disposing)
                    {
                        this.inspectionFunctionProvider = null;
                    }

                    this.disposed = true;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion Non-public members
    }
}
