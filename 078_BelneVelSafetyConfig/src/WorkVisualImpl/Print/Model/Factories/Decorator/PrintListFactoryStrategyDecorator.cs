/*
 * Base class for print-list decorators. It holds one wrapped IPrintListFactoryStrategy and
 * forwards every interface method to it unchanged. Subclasses override only the sections they
 * change. An override that calls base keeps the wrapped output and adds to it, while one that does
 * not replaces that section. Decorators can be stacked, each wrapping the next, and a call reaches
 * the innermost strategy only if every layer forwards it. All methods add to the list passed by
 * ref.
 */
using System;
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.SafeGridParameters;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories.Decorator
{
    public class PrintListFactoryStrategyDecorator : IPrintListFactoryStrategy
    {
        /// <summary>
        /// Next strategy in the chain; it is set once and is never null after construction.
        /// </summary>
        private readonly IPrintListFactoryStrategy strategy;

        /// <summary>
        /// Protected, so only derived decorators create instances. A null strategy is rejected
        /// here, so every forwarding call can use the field without checks.
        /// </summary>
        protected PrintListFactoryStrategyDecorator(IPrintListFactoryStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentNullException("strategy");
            }
            this.strategy = strategy;
        }

        /// <summary>
        /// The axis data is forwarded as it is, including null; handling null is left to the
        /// wrapped strategy or to an override.
        /// </summary>
        public virtual void AddAxisMonitoringData(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            strategy.AddAxisMonitoringData(axisData, ref printList);
        }

        /// <summary>
        /// Derived classes also call this from their own methods, as the monitoring-space override
        /// does. Overriding it therefore changes how Cartesian spaces print there too.
        /// </summary>
        public virtual void AddCartesianSpaceData(ISafetyMonitoringSpace space, ref List<PrintItem> printList)
        {
            strategy.AddCartesianSpaceData(space, ref printList);
        }

        /// <summary>
        /// Subclasses that add a null guard before calling this keep the wrapped strategy from ever
        /// seeing null axis data.
        /// </summary>
        public virtual void AddAxisMonitoring(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            strategy.AddAxisMonitoring(axisData, ref printList);
        }

        public virtual void AddCartesianVelocityMonitoring(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            strategy.AddCartesianVelocityMonitoring(commonData, ref printList);
        }

        public virtual void AddCellConfiguration(ISafetySpaceData spaceData, ref List<PrintItem> printList)
        {
            strategy.AddCellConfiguration(spaceData, ref printList);
        }

        public virtual void AddDocumentFinals(ISafetyConfigData projectData, ref List<PrintItem> printList)
        {
            strategy.AddDocumentFinals(projectData, ref printList);
        }

        public virtual void AddGeneralProjectInformation(IServiceProvider objectStoreProvider, ISafetyConfigBaseVM productData, ref List<PrintItem> printList)
        {
            strategy.AddGeneralProjectInformation(objectStoreProvider, productData, ref printList);
        }

        public virtual void AddGlobalParameters(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            strategy.AddGlobalParameters(commonData, ref printList);
        }

        public virtual void AddHardwareOptions(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            strategy.AddHardwareOptions(commonData, ref printList);
        }

        public virtual void AddMachineData(ISafetyMachineData machineData, ref List<PrintItem> printList)
        {
            strategy.AddMachineData(machineData, ref printList);
        }

        public virtual void AddMasteringParameter(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            strategy.AddMasteringParameter(commonData, ref printList);
        }

        public virtual void AddMonitoringSpaces(ISafetySpaceData spaceData, RangeMonitoringParameter rangeMonitoringParameter, ref List<PrintItem> printList)
        {
            strategy.AddMonitoringSpaces(spaceData, rangeMonitoringParameter, ref printList);
        }

        public virtual void AddReferencePosition(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            strategy.AddReferencePosition(axisData, ref printList);
        }

        public virtual void AddSafetyConfigData(ISafetyConfigData projectData, ref List<PrintItem> printList)
        {
            strategy.AddSafetyConfigData(projectData, ref printList);
        }

        public virtual void AddSafetyStop(ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            strategy.AddSafetyStop(axisData, ref printList);
        }

        public virtual void AddTools(ISafetyToolData toolData, ref List<PrintItem> printList)
        {
            strategy.AddTools(toolData, ref printList);
        }

        /// <summary>
        /// An override that does not call this hides the wrapped strategy's polygon output
        /// completely.
        /// </summary>
        public virtual void AddCellSpacePolygon(ISafetySpaceData spaceData, ref List<PrintItem> printList)
        {
            strategy.AddCellSpacePolygon(spaceData, ref printList);
        }
    }
}
