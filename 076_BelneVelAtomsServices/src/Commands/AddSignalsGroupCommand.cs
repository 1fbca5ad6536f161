using System;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to create a new signal group
    /// </summary>
    public class AddSignalsGroupCommand : CommandBase
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the AddSignalsGroupCommand class.
        /// </summary>
        /// <param name="objectStore">Reference to object store</param>
        public AddSignalsGroupCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #endregion Constructors 

        #region Properties (7) 

        /// <summary>
        /// Gets a name for this command
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.AddSignalsGroupCommand"; }
        }

        /// <summary>
        /// Gets the created signals group.
        /// </summary>
        /// <value>
        /// The created signals group.
        /// </value>
        public ISignalsGroup CreatedSignalsGroup { get; private set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the device controller.
        /// </summary>
        /// <value>
        /// The device controller.
        /// </value>
        public IDeviceController DeviceController { get; set; }

        /// <summary>
        /// Gets or sets a IDomainObjectList&lt;ISignalsGroup&gt; as the container of a new SignalsGroup.
        /// </summary>
        /// <value>
        /// The Signals Group.
        /// </value>
        public IDomainObjectList<ISignalsGroup> SignalsGroupList { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the parent signals group.
        /// </summary>
        /// <value>
        /// The parent signals group.
        /// </value>
        public ISignalsGroup ParentSignalsGroup { get; set; }
        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>
        /// The name of the system.
        /// </value>
        public string SystemName { get; set; }

        #endregion Properties 

        #region Methods (1) 

        /// <summary>
        /// Does the execute.
        /// </summary>
        protected override void DoExecute()
        {
            // One container is required; the explicit list wins, then the parent group, then the
            // controller.
            if (ParentSignalsGroup == null && DeviceController == null && SignalsGroupList == null)
            {
                throw new InvalidOperationException("You have to provide either a ParentSignalGorup or a DeviceController or a SignalsGroupList to define a new SignalGroup.");
            }

            ISignalsGroup signalsGroup;

            // Null and empty system names both lead to the plain creation overload.
            if (String.IsNullOrEmpty(SystemName))
            {
                signalsGroup =
                    ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalsGroup)) as ISignalsGroup;
            }
            else
            {
                signalsGroup =
                    ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalsGroup), SystemName) as
                    ISignalsGroup;
            }

            // An empty display name leaves the name that object creation assigned.
            if (!String.IsNullOrEmpty(DisplayName))
            {
                signalsGroup.DisplayName = DisplayName;
            }

            signalsGroup.Description = Description;
            (SignalsGroupList ?? (ParentSignalsGroup != null ? ParentSignalsGroup.SignalGroups : DeviceController.SignalGroups)).Add(signalsGroup);
            CreatedSignalsGroup = signalsGroup;
        }
        #endregion Methods 
    }
}
