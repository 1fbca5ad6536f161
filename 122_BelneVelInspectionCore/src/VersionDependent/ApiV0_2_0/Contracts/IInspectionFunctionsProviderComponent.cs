using BelneVel.InspectionFunctionApi.V0_2_0.Contracts;
using System;
using System.ComponentModel;

namespace BelneVel.InspectionCore.VersionDependent.ApiV0_2_0.Contracts
{
    /// <summary>
    /// Component contract for API 0.2.0; the directory is expected to be set before
    /// InspectionFunctionProvider is read.
    /// </summary>
    public interface IInspectionFunctionsProviderComponent : IComponent, IDisposable
    {
        #region Properties

        /// <summary>
        ///     Gets the inspection function provider.
        /// </summary>
        IInspectionFunctionProvider InspectionFunctionProvider { get; }

        /// <summary>
        ///     Gets or sets the directory where inspection functions are located.
        ///     Functions located in the mentioned directory will be provided by the InspectionFunctionProvider.
        /// </summary>
        /// <value>The Directory path.</value>
        string InspectionFunctionDirectory { get; set; }

        #endregion Properties
    }
}
