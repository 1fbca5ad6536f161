using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    /// Basic Description of an Profinet Action
    /// </summary>
    public class SetProfinetComDtmParametersAction : ActionDescription
    {
        public SetProfinetComDtmParametersAction(PNetComDtmMapping mapping, ActionExecutionOrder executionOrder = ActionExecutionOrder.SetComDTMParameters)
            : base(mapping, executionOrder)
        {
        }

        /// <summary>
        ///     Get the name of the bus
        /// </summary>
        public string BusName => DtmMapping == null ? string.Empty : DtmMapping.BusName;

        /// <summary>
        ///     Get the bus type of the bus
        /// </summary>
        public string BusType => DtmMapping == null ? string.Empty : DtmMapping.BusType;

        /// <summary>
        /// Name of the creator
        /// </summary>
        public override string Name => BusName;

        /// <summary>
        ///     Get Mapping in derived type
        /// </summary>
        public PNetComDtmMapping DtmMapping => Mapping as PNetComDtmMapping;

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $@"Sets Parameters for DTM ""{Name}"" below ""{ParentElement}""";
        }
    }
}
