using System;

using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    /// Sets FSoE safety parameters on one topology element's DTM; it defaults to the EtherCAT DTM
    /// parameter stage.
    /// </summary>
    public class SetFsoeSafetyParametersAction : ActionDescription
    {
        public SetFsoeSafetyParametersAction(TopologieElement element, uint numberOfSafeIoS, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetEthercatDTMParameters)
            : base(element.Mapping, executionOrder)
        {
            TopologieItem = element;
            NumberOfSafeIoS = numberOfSafeIoS;
        }

        public ElementMapping ElementMapping => Mapping as ElementMapping;

        /// <summary>
        /// Mapping must not be null: Id is read without a check.
        /// </summary>
        public override string Name => Mapping.Id;

        /// <summary>
        ///     The number of safeIos to be set on the DTM
        /// </summary>
        public uint NumberOfSafeIoS { get; private set; }

        /// <summary>
        ///     Product code
        /// </summary>
        public string ProductCode => GetParameter("productCode");

        /// <summary>
        ///     Revision no
        /// </summary>
        public string RevisionNo => GetParameter("revisionNo");

        /// <summary>
        ///     The topology item mapping, which needs to be updated
        /// </summary>
        public TopologieElement TopologieItem { get; private set; }

        /// <summary>
        ///     Vendor ID
        /// </summary>
        public string VendorId => GetParameter("vendorId");

        /// <summary>
        /// The FDT system tag is the Guid of the topology element, so the DTM is addressed by that
        /// element and not by its name.
        /// </summary>
        public Guid FdtSystemTag => TopologieItem.Guid;

        /// <summary>
        /// The ToString Method
        /// </summary>
        /// <returns>Personalized ToString.</returns>
        public override string ToString()
        {
            return string.Format(@"Sets Safety Parameters for DTM ""{0}""", Name);
        }
    }
}
