/*
 * A pipeline of boolean comparison steps. RegisterAll uses reflection to find every type in the
 * executing assembly assignable to ITransform<bool>. It constructs each one with the source
 * config, the target config and the transfer pipeline, then registers it. Process folds a boolean
 * through those steps, and the steps may queue transfers as a side effect.
 */
using System;
using System.Linq;
using System.Reflection;

using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines
{
    internal class EtherCatConfigComparison : Pipeline<bool>
    {
        private readonly IEtherCatConfig sourceEtherCatConfig;
        private readonly IEtherCatConfig targetEtherCatConfig;
        private readonly IPipeline<IEtherCatConfig> transferPipe;

        internal EtherCatConfigComparison(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> pipelineConfigTransfer)
        {
            sourceEtherCatConfig = source;
            targetEtherCatConfig = target;
            transferPipe = pipelineConfigTransfer;
        }

        /// <summary>
        /// Each filter receives the previous result. With steps like VendorSpecificComparer,
        /// starting from true yields true only if every step finds its part equal.
        /// </summary>
        public override bool Process(bool input)
        {
            foreach (var t in Filters)
                input = t.Execute(input);

            return input;
        }
        internal void RegisterAll()
        {
            var typeTransform = typeof(ITransform<bool>);
            // Type.GetTypes has no documented order, so the order of comparison steps, and of the
            // transfers they queue, is not fixed.
            foreach (var type in Assembly.GetExecutingAssembly().GetTypes().Where(p => typeTransform.IsAssignableFrom(p)))
            {
                // ReSharper disable once PossibleNullReferenceException
                this.GetType().GetMethod("RegisterInstance", BindingFlags.Instance | BindingFlags.NonPublic)
                    .MakeGenericMethod(type).Invoke(this, null);
            }
        }
        /// <summary>
        /// This method is found by name through reflection, so renaming it or changing its binding
        /// flags makes GetMethod return null at runtime.
        /// </summary>
        private bool RegisterInstance<T>() where T : ITransform<bool>
        {
            // Every discovered type needs a constructor taking (IEtherCatConfig, IEtherCatConfig,
            // IPipeline<IEtherCatConfig>). Otherwise Activator throws, and Invoke reports it
            // wrapped in a TargetInvocationException.
            var instance = (T) Activator.CreateInstance(typeof(T), sourceEtherCatConfig, targetEtherCatConfig, transferPipe);
            return Register(instance);
        }
    }
}
