using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    /// Description of an Ethercat master DTM Action
    /// </summary>
    public class AddEthercatComDTMAction : AddComDTMAction
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="tm">The DTM DeviceMapping of the DTM</param>
        /// <param name="parentElement">Parent element to add the EtherCAT DTM</param>
        public AddEthercatComDTMAction(DtmMapping tm, string parentElement)
            : this(tm, parentElement, ActionExecutionOrder.AddEthercatComDTM)
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="tm">The DTM DeviceMapping of the DTM</param>
        /// <param name="parentElement">Parent element to add the EtherCAT DTM</param>
        public AddEthercatComDTMAction(DtmMapping tm, string parentElement, ActionExecutionOrder executionOrder) : base(
            tm, parentElement, executionOrder)
        {
            // Repeats what the base constructor already sets; removing it changes nothing.
            ParentElement = parentElement;
        }

        /// <summary>
        /// Default Constructor, is used as token
        /// </summary>
        internal AddEthercatComDTMAction() : base(null, null, ActionExecutionOrder.AddEthercatComDTM)
        {
        }

        /// <summary>
        /// Access to the Topology Mapping
        /// </summary>
        public TopologyMapping TopologyMapping => Mapping as TopologyMapping;

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            return $@"Add EtherCAT Communication DTM ""{Name}"" below ""{ParentElement}""";
        }
    }
}
