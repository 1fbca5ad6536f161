using System;
using Syritia.Atom;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to create a new signal declaration
    /// </summary>
    public class AddSignalDeclarationCommand : CommandBase
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the AddSignalDeclarationCommand class.
        /// </summary>
        /// <param name="objectStore">Reference to object store</param>
        public AddSignalDeclarationCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        #endregion Constructors 

        #region Properties (11) 

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address { get; set; }

        /// <summary>
        /// Gets a name for this command
        /// </summary>
        public override string CommandName
        {
            get { return "BelneVel.AddSignalDeclarationCommand"; }
        }

        /// <summary>
        /// Gets the created signal declaration.
        /// </summary>
        /// <value>
        /// The created signal declaration.
        /// </value>
        public ISignalDeclaration CreatedSignalDeclaration { get; private set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the type of the iec.
        /// </summary>
        /// <value>
        /// The type of the iec.
        /// </value>
        public IecType IecType { get; set; }

        /// <summary>
        /// Gets or sets the type of the io.
        /// </summary>
        /// <value>
        /// The type of the io.
        /// </value>
        public IOType IOType { get; set; }

        /// <summary>
        /// Gets or sets the parameter description.
        /// </summary>
        /// <value>
        /// The parameter description.
        /// </value>
        public IParameterDescription ParameterDescription { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="AddSignalDeclarationCommand"/> is predefined.
        /// </summary>
        /// <value>
        ///   <c>true</c> if predefined; otherwise, <c>false</c>.
        /// </value>
        public bool Predefined { get; set; }

        /// <summary>
        /// Gets or sets the signals group.
        /// </summary>
        /// <value>
        /// The signals group.
        /// </value>
        public ISignalsGroup SignalsGroup { get; set; }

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
            // At least one target is required; when both are given, the signals group takes
            // precedence.
            if (SignalsGroup == null && ParameterDescription == null)
            {
                throw new InvalidOperationException("You have to provide a valid SignalGroup or a ParameterDescription where a new signal should be created.");
            }

            ISignalDeclaration declaration;

            // A system name, when given, is passed to object creation; an empty one is treated as
            // absent.
            if (!String.IsNullOrEmpty(SystemName))
            {
                declaration =
                    (ISignalDeclaration)
                    ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalDeclaration), SystemName);
            }
            else
            {
                declaration =
                    (ISignalDeclaration)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ISignalDeclaration));
            }

            declaration.Description = Description;
            // An empty display name leaves the name that object creation assigned.
            if (!String.IsNullOrEmpty(DisplayName))
            {
                declaration.DisplayName = DisplayName;
            }

            declaration.IecType = IecType;
            declaration.IOType = IOType;
            declaration.Predefined = Predefined;
            declaration.Address = Address;
            if (SignalsGroup != null)
            {
                CreatedSignalDeclaration = SignalsGroup.Signals.Add(declaration);
            }
            else if (ParameterDescription != null)
            {
                // The stored value is read back from the description rather than using the local
                // object.
                ParameterDescription.Signal = declaration;
                CreatedSignalDeclaration = ParameterDescription.Signal;
            }
            else
            {
                // This branch cannot be reached, because the check at the start requires one of
                // the two targets.
                CreatedSignalDeclaration = declaration;
            }

        }
        #endregion Methods 
    }
}
