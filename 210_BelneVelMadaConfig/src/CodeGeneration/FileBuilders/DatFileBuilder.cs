using System;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.Krl.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Factories;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Represents the base class for all KRL file builders
    /// </summary>
    public abstract class DatFileBuilder : DatFileHandler, IFileBuilder
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatFileBuilder"/> class.
        /// </summary>
        /// <param name="deviceController">The device controller</param>
        /// <param name="serviceProvider">The service provider</param>
        protected DatFileBuilder(IDeviceController deviceController, IServiceProvider serviceProvider) : base(deviceController, serviceProvider)
        {
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// Builds the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public abstract void Build(IPlatformModel model);

        /// <summary>
        /// Resets the values.
        /// </summary>
        protected abstract void ResetValues();

        #endregion

        #region IFileBuilder Members

        /// <summary>
        /// Runs any actions before the build enters. If there is any error, the method will throw an exception.
        /// </summary>
        /// <param name="model">The platform model</param>
        public virtual void DoPreBuildActions(IPlatformModel model)
        {
            // A DAT model already loaded by CheckPlausibility is reused instead of being read
            // again.
            if (this.DatFile == null)
            {
                this.DatFile = this.FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(this.DeviceController, this.TargetFile, true) as KrlModuleModelWrapper;
            }

            // Variables are read before ResetValues so derived classes reset values on the loaded
            // model.
            this.GetVariables();
            this.ResetValues();
        }

        /// <summary>
        /// Checks the plausibility.
        /// </summary>
        /// <returns>An <see cref="IPlausibilityCheckResult"/> showing the result</returns>
        public virtual IPlausibilityCheckResult CheckPlausibility()
        {
            var result = new PlausibilityCheckResult();

            // A missing service provider or file model provider is reported as an unresolved error
            // instead of throwing later.
            if (this.ServiceProvider == null)
            {
                result.HasUnresolvedErrors = true;
                return result;
            }

            if (this.FileModelWrapperProvider == null)
            {
                result.HasUnresolvedErrors = true;
                return result;
            }

            // The result has no errors even if the file model comes back null, since only the
            // providers are checked.
            this.DatFile = this.FileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(this.DeviceController, this.TargetFile, true) as IKrlDatModel;

            return result;
        }

        #endregion
    }
}
