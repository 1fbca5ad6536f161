using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Basic Description of an DTM Action
    /// </summary>
    public class AddComDTMAction : ActionDescription
    {
        /// <summary>
        ///     Basic constructor
        /// </summary>
        /// <param name="tm">The DTM DeviceMapping of the DTM</param>
        /// <param name="parentElement">The parent element where to place the given DTM</param>
        public AddComDTMAction(DtmMapping tm, string parentElement)
            : this(tm, parentElement, ActionExecutionOrder.AddComDTM)
        {
        }

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="tm">The DTM DeviceMapping of the DTM</param>
        /// <param name="parentElement">The parent element where to place the given DTM</param>
        /// <param name="executionOrder">Execution Order</param>
        public AddComDTMAction(DtmMapping tm, string parentElement, ActionExecutionOrder executionOrder) : base(tm,
                                                                                                            executionOrder)
        {
            // The parent element is kept only for placement and for ToString.
            ParentElement = parentElement;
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
        public DtmMapping DtmMapping => Mapping as DtmMapping;

        /// <summary>
        /// Interpret action as string
        /// </summary>
        /// <returns>String-based description of the action</returns>
        public override string ToString()
        {
            return $@"Add Communication DTM ""{Name}"" below ""{ParentElement}""";
        }
    }
}
