/*
 * Makes an API 1.1.0 inspection function provider available as a framework component. The first
 * read of InspectionFunctionProvider creates the provider from the component's framework and the
 * directory set at that moment, and every later read returns that same object. Set
 * InspectionFunctionDirectory before the first read, since a later change leaves the existing
 * provider untouched.
 */
using Syritia.Components;
using JetBrains.Annotations;
using BelneVel.InspectionCore.VersionDependent.ApiV1_1_0.Contracts;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_1_0
{
    public class InspectionFunctionsProviderComponent : SyritiaComponent, IInspectionFunctionsProviderComponent
    {
        #region Constructors

        public InspectionFunctionsProviderComponent()
        {
        }

        #endregion Constructors

        #region IInspectionFunctionsProviderComponent Interface members

        public IInspectionFunctionProvider InspectionFunctionProvider
        {
            [CanBeNull]
            [Pure]
            get
            {
                // Without a framework the getter returns null and tries again next time. With a
                // framework, a null or nonexistent directory makes the provider constructor throw
                // here.
                if(inspectionFunctionProvider == null && ComponentFramework != null)
                {
                    inspectionFunctionProvider = new InspectionFunctionProvider(ComponentFramework, InspectionFunctionDirectory);
                }
                return inspectionFunctionProvider;
            }
        }

        public string InspectionFunctionDirectory { get; set; }

        #endregion IInspectionFunctionsProviderComponent Interface members

        #region Non-public members

        private IInspectionFunctionProvider inspectionFunctionProvider = null;

        private bool disposed = false;

        /// <summary>
        /// The flag keeps the cleanup from running twice, and base.Dispose is always called from
        /// the finally block.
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
