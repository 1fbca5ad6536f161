using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    /// Basic Description of an ethernetIp Action
    /// </summary>
    public class SetEthernetIpComDtmParametersAction : ActionDescription
    {
        /// <summary>
        /// Runs in the same SetComDTMParameters stage as the Profinet variant.
        /// </summary>
        public SetEthernetIpComDtmParametersAction(EIpComDtmMapping mapping, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetComDTMParameters)
            : base(mapping, executionOrder)
        {
        }

        /// <summary>
        ///     Get the name of the bus
        /// </summary>
        public string BusName => DtmMapping == null ? string.Empty : DtmMapping.BusName;

        /// <summary>
        /// Name of the creator
        /// </summary>
        public override string Name => BusName;

        /// <summary>
        ///     Get Mapping in derived type
        /// </summary>
        public EIpComDtmMapping DtmMapping => Mapping as EIpComDtmMapping;

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $@"Sets Parameters for DTM ""{Name}""";
        }
    }
}
