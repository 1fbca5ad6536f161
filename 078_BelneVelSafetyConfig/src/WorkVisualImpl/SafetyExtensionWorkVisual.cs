/*
 * Supplies safety configuration to the code-generation plug-in framework. It offers no platform
 * model and no post-processors. For a type T assignable to IDeviceController it returns one
 * SafetyConfigTransformer bound to the handling component given at construction; for every other
 * type it returns an empty list.
 */
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.CodeGeneration.PlugIn;
using System;
using System.Collections.Generic;

namespace BelneVel.SafetyConfig.WorkVisualImpl
{
	public class SafetyExtensionWorkVisual : IPlugInSource
	{
        #region Ã..ctor

        public SafetyExtensionWorkVisual(SafetyConfigHandlingComponent component)
        {
            workVisualComponent = component ?? throw new ArgumentNullException(nameof(component));
        }

        #endregion Ã..ctor

        public IPlatformModel Model => null;

		/// <summary>
		/// Each access returns a new empty list.
		/// </summary>
		public IList<IPostProcessor<IPlatformModel>> PostProcessors => new List<IPostProcessor<IPlatformModel>>();

		public ITransformationProfile Profile { get; set; }

		public IList<ITransformer<T, IPlatformModel>> GetTransformer<T>()
        {
            var type = typeof(T);
            if (typeof(IDeviceController).IsAssignableFrom(type))
            {
                var transformer = new List<ITransformer<T, IPlatformModel>>(1)
                {
                    (ITransformer<T, IPlatformModel>) new SafetyConfigTransformer(workVisualComponent)
                };
                return transformer;
            }
            return new List<ITransformer<T, IPlatformModel>>();
        }

        private readonly SafetyConfigHandlingComponent workVisualComponent;
    }
}
