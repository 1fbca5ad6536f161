using BelneVel.InspectionCore.VersionDependent.ApiV1_0_0;
using System;
using System.ComponentModel;

namespace BelneVel.InspectionCore.VersionDependent.ApiV1_0_0.Contracts
{
    /// <summary>
    /// Component contract for API 1.0.0; set the directory before reading the provider, which may
    /// be null until the component is sited.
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
        string InspectionFunctionDirectory { get; set; }

        #endregion Properties
    }
}
