/*
 * Registers the signal code generation as a plug-in source. When asked for IDeviceController
 * transformers, it returns one DeviceControllerTransformer built with the signal manager from the
 * component's service lookup. For every other type it returns an empty list.
 */
using System.Collections.Generic;

using Syritia.Components;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.KrlSignalManager;
using BelneVel.CodeGeneration.PlugIn;

namespace BelneVel.CodeGeneration.KrlSignalManager
{
    public class KrlSignalMangerCodeGenerationComponent : SyritiaComponent, IPlugInSource
    {
        public virtual IPlatformModel Model { get; set; }

        public virtual IList<IPostProcessor<IPlatformModel>> PostProcessors => new List<IPostProcessor<IPlatformModel>>();

        public virtual ITransformationProfile Profile { get; set; }

        private IKrlSignalManager signalManager;

        /// <summary>
        /// Resolved on first use and cached. A null lookup result is not cached, and it makes the
        /// transformer constructor throw ArgumentNullException.
        /// </summary>
        public IKrlSignalManager SignalManager => signalManager ?? (signalManager = this.GetService(typeof(IKrlSignalManager)) as IKrlSignalManager);

        public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            var result = new List<ITransformer<T, IPlatformModel>>();

            if (typeof(T) == typeof(IDeviceController))
            {
                result.Add((ITransformer<T, IPlatformModel>)(object)new DeviceControllerTransformer(this.SignalManager));
            }

            return result;
        }
    }
}
