using System;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;

namespace BelneVel.MadaConfig.CodeGeneration.FileBuilders
{
    /// <summary>
    /// Base for builders that write one XML file of the controller from its file model.
    /// </summary>
    public abstract class XmlFileBuilder : XmlFileHandler, IFileBuilder, IPlausibilityCheckable
    {
        protected XmlFileBuilder(IDeviceController deviceController, IExternalFileProvider externalFileProvider, IServiceProvider serviceProvider)
            : base(deviceController, externalFileProvider, serviceProvider)
        {
        }

        public abstract void Build(IPlatformModel model);

        public abstract void DoPreBuildActions(IPlatformModel model);

        public abstract IPlausibilityCheckResult CheckPlausibility();

        /// <summary>
        /// Checks that TargetFile exists and can be read as <typeparamref name="T"/>; a missing or
        /// unreadable file is an error, unresolved when the file is required.
        /// </summary>
        protected IPlausibilityCheckResult CheckFilePresence<T>(bool required) where T : class
        {
            var result = new PlausibilityCheckResult { ResultName = typeof(T).Name + "FileCheck" };
            if (!this.ExternalFileProvider.FileExists(this.TargetFile) || this.GetFileModel<T>() == null)
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = required;
                result.SetMessage("ExternalFileNotFound", this.TargetFile);
            }

            return result;
        }
    }
}
