/*
 * Exposes a lazily created InspectionFunctionProvider as a framework component. The provider is
 * built on the first read of InspectionFunctionProvider, using the framework and whatever
 * InspectionFunctionDirectory holds at that moment. The directory must therefore be set before
 * that first read, and changing it afterwards does not affect the cached provider. Dispose drops
 * the reference and still runs the base disposal.
 */
using Syritia.Components;
using BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts;

namespace BelneVel.InspectionCore.VersionDependent.ApiV0_2_0
{
    public class InspectionFunctionsProviderComponent : SyritiaComponent, IInspectionFunctionsProviderComponent
    {
        private IInspectionFunctionProvider inspectionFunctionProvider;
        private bool disposed;

        public InspectionFunctionsProviderComponent()
        {
        }

        /// <summary>
        /// Delivers the inspection functions known by this component.
        /// </summary>
        /// <value>The inspection functions.</value>
        public IInspectionFunctionProvider InspectionFunctionProvider
        {
            get
            {
                // While ComponentFramework is null the getter returns null and tries again on the
                // next read. A null or nonexistent directory makes the provider constructor throw
                // from inside this getter.
                if (inspectionFunctionProvider == null && ComponentFramework != null)
                {
                    inspectionFunctionProvider = new InspectionFunctionProvider(ComponentFramework, InspectionFunctionDirectory);
                }

                return inspectionFunctionProvider;
            }
        }

        /// <summary>
        /// The directory containing the inspection functions.
        /// </summary>
        /// <value>The inspection function directory.</value>
        public string InspectionFunctionDirectory { get; set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!disposed)
                {
                    if (disposing)
                    {
                        // Only the reference is cleared. If the framework is still set, a later
                        // read of the getter would build a new provider.
                        inspectionFunctionProvider = null;
                    }

                    disposed = true;
                }
            }
            finally
            {
                // The finally block makes the base disposal run even if the code above throws.
                base.Dispose(disposing);
            }
        }
    }
}
