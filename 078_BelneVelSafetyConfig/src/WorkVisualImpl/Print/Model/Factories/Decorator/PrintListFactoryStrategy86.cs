/*
 * Decorates a strategy that also supports the braking-before section. It replaces the project-data
 * and closing sections and passes the braking-before call straight through. Both replaced sections
 * print the activation code through GetActivationCodeItem.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.Common;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.Common.ResourceAccess;

namespace BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories.Decorator
{
    public class PrintListFactoryStrategy86 : PrintListFactoryStrategyDecorator, IPrintListFactoryStrategy85
    {
        private readonly IIndexedResourceAccessor resources;
        /// <summary>
        /// Kept in its own field because the base class field is private and typed as
        /// IPrintListFactoryStrategy, which lacks AddBrakingBeforeParameter.
        /// </summary>
        private readonly IPrintListFactoryStrategy85 strategy;

        /// <summary>
        /// The base constructor runs first, so a null strategy throws for "strategy" before
        /// resources is checked.
        /// </summary>
        public PrintListFactoryStrategy86(IPrintListFactoryStrategy85 strategy, IIndexedResourceAccessor resources) : base(strategy)
        {
            if (resources == null)
            {
                throw new ArgumentNullException("resources");
            }
            this.strategy = strategy;
            this.resources = resources;
        }
        /// <summary>
        /// Replaces the wrapped output with the declaration caption, a dotted serial-number field
        /// to be filled in by hand, an empty spacer row and the activation code.
        /// </summary>
        public override void AddDocumentFinals(ISafetyConfigData projectData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(resources.Strings["DeclarationCaption"], true, true));
            printList.Add(new PrintItem(resources.Strings["SerialNumber"], "..............................."));
            printList.Add(new PrintItem(string.Empty, string.Empty));
            printList.Add(GetActivationCodeItem(projectData));
        }

        /// <summary>
        /// Replaces the wrapped output with the heading, project name, activation code, last-change
        /// text and version; the version is formatted with the invariant culture.
        /// </summary>
        public override void AddSafetyConfigData(ISafetyConfigData projectData, ref List<PrintItem> printList)
        {
            printList.Add(new PrintItem(resources.Strings["SafetyConfigurationCaption"]));
            printList.AddRange(new List<PrintItem>
            {
                new PrintItem(resources.Strings["DescriptionCaption"], projectData.ProjectName),
                GetActivationCodeItem(projectData),
                new PrintItem(resources.Strings["LastChanged"], projectData.LastModifiedFormatted),
                new PrintItem(resources.Strings["Version"], projectData.Version.ToString(CultureInfo.InvariantCulture))
            });
        }

        public void AddBrakingBeforeParameter(ISafetyBrakeBeforeRestrictedAreasData brakeBeforeRestrictedAreasData, ISafetyAxisData axisData, ref List<PrintItem> printList)
        {
            strategy.AddBrakingBeforeParameter(brakeBeforeRestrictedAreasData, axisData, ref printList);
        }

        /// <summary>
        /// BitConverter lays the code out in the machine's byte order, so the hex text follows that
        /// order; the result is uppercased invariantly.
        /// </summary>
        private PrintItem GetActivationCodeItem(ISafetyConfigData projectData)
        {
            return new PrintItem(resources.Strings["ActivationCode"],
                SCHelpers.ConvertToHexString(BitConverter.GetBytes(projectData.ActivationCode)).ToUpperInvariant());
        }
    }
}
