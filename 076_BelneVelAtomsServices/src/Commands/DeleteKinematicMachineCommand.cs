using System.Linq;

using Syritia.Archive;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Product;
using BelneVel.AtomsServices.Commands.Implementation;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// <see cref="DeleteKinematicMachineCommand"/> implementation
    /// </summary>
    public class DeleteKinematicMachineCommand : CommandBase, IDeleteKinematicMachineCommand
    {
        #region CTOR

        /// <summary>
        /// <see cref="CommandBase"/>
        /// </summary>
        /// <param name="objStore"></param>
        public DeleteKinematicMachineCommand(IObjectStore objStore)
            : base(objStore)
        {
        }

        #endregion CTOR

        #region properties
        /// <summary>
        /// Gets or sets the <see cref="AtomsServicesInterfaces.IAtomsServices"/> reference.
        /// </summary>
        /// <value>
        /// reference.
        /// </value>
        public IAtomsServices AtomsServices { get; set; }

        #endregion properties

        #region ICommand Interface Implementation


        /// <summary>
        /// <see cref="ICommand.CommandName" />
        /// </summary>
        public override string CommandName
        {
            get { return "DeleteKinematicMachineCommand"; }
        }

        /// <summary>
        /// <see cref="IDeleteKinematicMachineCommand.Machine"/>
        /// </summary>
        public IKinematicMachine Machine { get; set; }

        /// <summary>
        /// <see cref="IDeleteKinematicMachineCommand.Execute(IKinematicMachine)"/>
        /// </summary>
        public void Execute(IKinematicMachine kinematicMachine)
        {
            Machine = kinematicMachine;
            this.Execute();
        }

        #endregion ICommand Interface Implementation

        #region CommandBase overrides

        /// <summary>
        /// <see cref="CommandBase" />
        /// </summary>
        protected override void DoExecute()
        {
            // A null machine is a silent no-op rather than an error, as is a missing cell or cell
            // paths below.
            if (Machine == null)
            {
                return;
            }

            if (this.AtomsServices == null)
            {
                // Falls back to the store's service when none was injected, so the property may be
                // left unset by callers.
                this.AtomsServices = this.ObjectStore.GetService<IAtomsServices>();
            }

            // Ensure to have a cell
            var cell = this.AtomsServices.TheCell;

            if (cell == null)
            {
                return;
            }

            if (cell.Paths == null)
            {
                return;
            }

            // Delete area of external files in IExternalFiles in the Cell directory.
            var rootArchiveFolder = ExternalFilesUtilities.GetExternalFilesRepository(this.ObjectStore, Machine);

            // Stored files are removed before the model objects, while the machine still exists to
            // locate its repository.
            if (rootArchiveFolder.Exists)
            {
                rootArchiveFolder.Remove();
            }

            // The MADA root is a separate folder and is removed only when a path is set.
            if (!string.IsNullOrEmpty(Machine.MadaRootPath))
            {
                rootArchiveFolder = (this.ObjectStore as IArchiveFolder).GetFolder(Machine.MadaRootPath);
                if (rootArchiveFolder.Exists)
                {
                    rootArchiveFolder.Remove();
                }
            }

            // Delete all jobs from products running on the KinematicMachine.
            foreach (var a in cell.Products.SelectMany(product => product.Jobs, (product, job) => new { product, job }).Where(a => a.job.ExecutionResource == Machine).Select(a => a.job).ToList())
            {
                a.Remove();
            }

            foreach (var kinematicNode in Machine.KinematicNodes)
            {
                foreach (var kinematicNodePosition in kinematicNode.GetCustomers().OfType<BelneVel.Atoms.Kinematic.IKinematicNodePosition>())
                {
                    // Test if this node position is a child of the deleted machine. If so do not remove it as it gets deleted as model element of the machine.
                    if (!this.ObjectStore.DomainObjectManager.IsDescendant(Machine, kinematicNodePosition))
                    {
                        kinematicNodePosition.Remove();
                    }
                }

                // Offset drivers are deleted through the command provider so their connections are
                // cleaned up by that command.
                foreach (var externalOffsetDriver in kinematicNode.ExternalOffsetDrivers)
                {
                    this.DeleteExternalOffsetDriverConnections(externalOffsetDriver);
                }
            }

            // Team references are cleared before the machine is removed, while the machine can
            // still be matched against the team.
            new RemoveRoboTeamReferencesCommand(this.ObjectStore) {Cell = cell, Machine = Machine}.Execute();

            var deleteCommand = new RemovePhysicalObjectCommand(this.ObjectStore);
            // Removing the physical object comes last, after every outside reference to the
            // machine has been dropped.
            deleteCommand.Execute(Machine);
        }

        private void DeleteExternalOffsetDriverConnections(BelneVel.Atoms.KinematicMachine.IExternalOffsetDriver externalOffsetDriver)
        {
            var cm = this.ObjectStore.GetService<Interfaces.ICommandProvider>();
            var deleteCmd = cm.GetCommand<IDeleteExternalOffsetDriver>();
            deleteCmd.Execute(externalOffsetDriver);
        }

        #endregion CommandBase overrides
    }
}
