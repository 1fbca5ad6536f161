/*
 * Wraps one configuration build result as a build target that serves as its own Target. Build
 * writes the result's Content into its TargetPath temporary file, or logs a warning through Owner
 * when the build produced no content. In both cases the same result object is returned.
 */
using System;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration
{
    [CLSCompliantAttribute(false)]
    public class TargetProvider : ITargetProvider, ITarget, INeedUIThread
    {
        private IConfigurationBuildResult buildResult;

        public TargetProvider()
        {
        }

        public TargetProvider(XmlGenerationComponent owner, IDeviceController deviceController, IConfigurationBuildResult result)
        {
            Owner = owner;
            DeviceController = deviceController;
            BuildResult = result;
        }

        public XmlGenerationComponent Owner { get; set; }

        #region Implementation of ITargetProvider

        public ITarget Target
        {
            get { return this; }
        }

        /// <summary>
        /// Set-once: null is rejected, and a second assignment throws XmlGenerationException. Build
        /// reads this value, so it must be assigned before Build runs.
        /// </summary>
        internal IConfigurationBuildResult BuildResult
        {
            get { return buildResult; }
            set
            {
                if (value == null)
                    throw new System.ArgumentNullException("value");
                if (buildResult != null)
                    throw new XmlGenerationException("Value already set");
                buildResult = value;
            }
        }

        internal IDeviceController DeviceController { get; set; }

        public IBuildResult Build(object item, IPlatformModel model, string outputDirectory)
        {
            // A failed result is still returned after the warning, so callers receive it alongside
            // the successful ones.
            if (!buildResult.BuildSucceeded)
            {
                Owner.Log(DeviceController, "XmlGeneration.CreateConfigFileFailed", Syritia.Components.MessageSeverity.Warning, buildResult.FileName);
                return buildResult;
            }
            // FileMode.Create truncates the empty temporary file that the build result created,
            // rather than making a new path.
            var outputStream = new FileStream(buildResult.TargetPath,FileMode.Create);
            outputStream.Write(buildResult.Content, 0, buildResult.Content.Length);
            outputStream.Close();
            return buildResult;
        }

        #endregion
    }
}
