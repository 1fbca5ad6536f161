using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Describes an action which needs to be done for adding an EtherCAT device with DTM
    /// </summary>
    public class AddEthercatDeviceDTMAction : AddElementMappingAction
    {
        /// <summary>
        /// The bus action is kept so that the device can be matched to its master bus.
        /// </summary>
        private readonly AddEthercatComDTMAction comDtmParentAction;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="comDtmParentAction">Parent ethercat bus</param>
        /// <param name="item">Topologie item for add it to the bus</param>
        /// <param name="parentElement">Name of the parent element</param>
        public AddEthercatDeviceDTMAction(AddEthercatComDTMAction comDtmParentAction, TopologieElement item, string parentElement)
            : this(comDtmParentAction, item, parentElement, ActionExecutionOrder.AddEthercatDeviceDTM)
        {
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="comDtmParentAction">Parent ethercat bus</param>
        /// <param name="item">Topologie item for add it to the bus</param>
        /// <param name="parentElement">Name of the parent element</param>
        /// <param name="executionOrder">Execution order</param>
        public AddEthercatDeviceDTMAction(AddEthercatComDTMAction comDtmParentAction, TopologieElement item, string parentElement, ActionExecutionOrder executionOrder)
            : base(item.Mapping, parentElement, executionOrder)
        {
            this.comDtmParentAction = comDtmParentAction;
            TopologieItem = item;
            // The bus name is copied once here, so later changes to the parent action are not
            // seen; comDtmParentAction must not be null.
            BusName = comDtmParentAction.BusName;
        }

        /// <summary>
        /// The DTM name of the EtherCAT Master
        /// </summary>
        public string BusName { get; set; }

        /// <summary>
        /// The Ethercat bus action
        /// </summary>
        public AddEthercatComDTMAction ComDtmParentAction => this.comDtmParentAction;

        /// <summary>
        /// IO Connections
        /// </summary>
        public string IoConnections => GetParameter("IOConnections", false);

        /// <summary>
        /// Name of the DTM
        /// </summary>
        public override string Name
        {
            get
            {
                // The topology item name wins; without it the catalog element identifies the
                // device.
                if (!string.IsNullOrEmpty(TopologieItem.Name))
                {
                    return TopologieItem.Name;
                }
                return TopologieItem.Mapping.CatalogElement;
            }
        }

        /// <summary>
        /// Product code
        /// </summary>
        public string ProductCode => GetParameter("productCode", true);

        /// <summary>
        /// Revision number
        /// </summary>
        public string RevisionNo => GetParameter("revisionNo", true);

        /// <summary>
        /// Topologie item associated to the DTM
        /// </summary>
        public TopologieElement TopologieItem { get; }

        /// <summary>
        /// VendorId
        /// </summary>
        public string VendorId => GetParameter("vendorId", true);

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            string topologyInfo = string.Empty;

            // Parent port details are only added when the parent is a real device, not the
            // topology root.
            TopologieElement parent = TopologieItem.GetParent();

            if (parent != null && !parent.IsRootElement())
            {
                // For example, a parent with MappingId "X" on port "B" adds "-X Port: B".
                topologyInfo = "-" + parent.MappingId + " Port: " + parent.ParentPort;
            }

            if (Mapping != null && !string.IsNullOrEmpty(Mapping.Description))
            {
                return $@"Add EtherCAT DTM ""{Name}, {Mapping.Description}"" below ""{ParentElement}-{BusName}{topologyInfo}""";
            }

            return $@"Add EtherCAT DTM ""{Name}"" below ""{ParentElement}-{BusName}{topologyInfo}""";
        }
    }
}
