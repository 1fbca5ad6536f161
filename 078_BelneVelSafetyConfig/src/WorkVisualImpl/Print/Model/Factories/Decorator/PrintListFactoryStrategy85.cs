/*
 * Extends a wrapped print-list strategy with extra hardware and mastering items. It also adds the
 * braking-before-restricted-areas section that IPrintListFactoryStrategy85 requires. The hardware
 * and mastering overrides let the wrapped strategy write first and then append, so the extra items
 * follow the base ones.
 */
using System;
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Common.ResourceAccess;


namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories.Decorator
{
    public class PrintListFactoryStrategy85 : PrintListFactoryStrategyDecorator, IPrintListFactoryStrategy85
    {
        private readonly IIndexedResourceAccessor resources;

        public PrintListFactoryStrategy85(IPrintListFactoryStrategy strategy, IIndexedResourceAccessor resources)
            : base(strategy)
        {
            if (resources == null)
            {
                throw new ArgumentNullException("resources");
            }
            this.resources = resources;
        }

        public override void AddHardwareOptions(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            base.AddHardwareOptions(commonData, ref printList);
            // The second-brake and rescue-system items are added only when IsNotCibSr is true.
            if (commonData.IsNotCibSr)
            {
                printList.Add(new PrintItem(commonData.SecondBrakeEnabled));
                printList.Add(new PrintItem(commonData.RescueSystemEnabled));
            }
        }

        public override void AddMasteringParameter(ICommonSafetyData commonData, ref List<PrintItem> printList)
        {
            base.AddMasteringParameter(commonData, ref printList);
            // The mastering type is appended after whatever the wrapped strategy printed.
            printList.Add(new PrintItem(commonData.MasteringType));
        }

        /// <summary>
        /// With Enabled null, the section is left out completely. With Enabled off, only the
        /// caption and the flag appear. With it on, each axis in AxesView follows.
        /// </summary>
        public void AddBrakingBeforeParameter(ISafetyBrakeBeforeRestrictedAreasData brakeBeforeRestrictedAreasData,
            ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            if (brakeBeforeRestrictedAreasData.Enabled == null)
            {
                return;
            }
            // Caption immer einfügen
            printList.Add(new PrintItem(resources.Strings["BrakingBeforeCaption"]));
            // Die enabled Flag, immer eintragen
            printList.Add(new PrintItem(resources.Strings["BrakingBeforeCaption"],
                brakeBeforeRestrictedAreasData.Enabled));
            if (!brakeBeforeRestrictedAreasData.Enabled.CurrentBoolValue)
            {
                return;
            }
            foreach (ISafetyAxis axis in axisData.AxesView)
            {
                AddAxisBrakingBeforeData(axis, ref printList);
            }
        }

        /// <summary>
        /// Prints the axis name, then the ramp stop group and the brake ramp gradient. Simulated
        /// axes show "-" for both values, so every axis gets the same rows.
        /// </summary>
        private void AddAxisBrakingBeforeData(ISafetyAxis axis, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(axis.Name, false));
            if (axis.IsSimulatedAxis)
            {
                printList.Add(new PrintItem(resources.Strings["RampStopGroup"], "-"));
                printList.Add(new PrintItem(resources.Strings["BrakeRampGradient"], "-"));
            }
            else
            {
                printList.Add(new PrintItem(resources.Strings["RampStopGroup"],
                    axis.RampStopGroup));
                printList.Add(
                    new PrintItem(resources.Strings["BrakeRampGradient"], axis.BrakeRampGradient));
            }
        }
    }
}
