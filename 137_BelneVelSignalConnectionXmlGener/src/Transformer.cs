/*
 * Runs XML generation for the device controller its owner component is bound to. Process asks
 * Owner to build all configuration files, writes each one through its own TargetProvider, and
 * passes every result to the platform model in a single AddBuildResults call. For any other
 * controller it logs an error and adds nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.SignalConnection.Common;

namespace BelneVel.SignalConnection.XmlGeneration
{
    [CLSCompliantAttribute(false)]
    public class Transformer : ITransformer<IDeviceController, IPlatformModel>
    {
        public Transformer(XmlGenerationComponent owner)
        {
            if(owner==null)
                throw new ArgumentNullException("owner");
            Owner = owner;
        }

        private XmlGenerationComponent Owner { get; set;}

        #region Implementation of ITransformer<in IDeviceController,in IPlatformModel>

        public void Process(IDeviceController item, IPlatformModel model)
        {
            // The static Equals handles a null on either side without throwing.
            if (Equals(Owner.DeviceController, item))
            {
                IList<IConfigurationBuildResult> results = Owner.Build();
                var buildResults = new List<IBuildResult>();
                foreach (IConfigurationBuildResult result in results)
                {

                    // A fresh TargetProvider is needed for each result because its BuildResult can
                    // be set only once.
                    IBuildResult targetResult = new TargetProvider(Owner, item, result).Build(item,
                        model, Path.GetTempPath());
                    buildResults.Add(targetResult);
                }
                // Failed results are included too, since TargetProvider.Build returns them
                // unchanged.
                model.AddBuildResults(buildResults);
                return;
            }
            Owner.Log(item, "XmlGeneration.NoConfigFilesAvailable", Syritia.Components.MessageSeverity.Error);
        }

        #endregion
    }
}
