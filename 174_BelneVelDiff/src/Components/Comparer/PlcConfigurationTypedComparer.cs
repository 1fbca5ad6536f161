using Syritia.ObjectStore.DomainObjects;
using Syritia.Components;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.ExtensionMethods;

using System;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.Components.Comparer
{
    /// <summary>
    /// Provides a typed comparer for the <see cref="PlcConfiguration"/> type.
    /// </summary>
    public class PlcConfigurationTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Constant containing the property xml path, used to compare Controller PropertiesNode.
        /// </summary>
        private const string propertiesNodePath = "ProConOs";

        /// <summary>
        /// Internal reference to the compare service logic to break circular
        /// inheritance dependencies by the dependency injection framework.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcConfigurationTypedComparer"/> class.
        /// </summary>
        /// <param name="compareServiceLogic">The instance of the compare service.</param>
        public PlcConfigurationTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
        }

        /// <inheritdoc/>
        public override Type Type
        {
            get
            {
                return typeof(PlcConfiguration);
            }
        }

        /// <inheritdoc/>
        protected override ComparisonResult CompareObjects(
            object actual,
            object compare,
            IComparisonResult parentResult,
            string displayName,
            CompareOptions compareOptions)
        {
            PlcConfiguration actualObj = (PlcConfiguration)actual;
            PlcConfiguration compareObj = (PlcConfiguration)compare;
            // The display text is loaded through the actual controller's services, so the actual
            // configuration and its controller must not be null.
            var resourceService = actualObj.Controller.GetService<ICommonResourceService2>();
            var text = resourceService.GetString("ProConOsEditor.Open@BelneVel.SignalConnection.KrcIoAdapter.Common");
            // A controller without a properties root or without the "ProConOs" node gives null
            // here, which makes the node show up as added or deleted.
            IPropertiesNode actualNode = GetNode(actualObj.Controller);
            IPropertiesNode compareNode = GetNode(compareObj.Controller);
            // The result of the node comparison is returned in place of a result for the
            // configuration itself, so the node's differences appear under the localized editor
            // title.
            return this.compareServiceLogic.Compare(actualNode, compareNode, parentResult, text);
        }

        private IPropertiesNode GetNode(IDeviceController controller)
        {
            return controller.PropertiesRoot != null && controller.PropertiesRoot.ContainsNode(propertiesNodePath)
                ? controller.PropertiesRoot.GetPropertiesNode(propertiesNodePath)
                : null;
        }
    }
}
