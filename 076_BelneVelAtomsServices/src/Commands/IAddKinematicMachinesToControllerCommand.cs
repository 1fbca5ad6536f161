using System.Collections.Generic;

using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Add kinematic machines to controler command
    /// </summary>
    public interface IAddKinematicMachinesToControllerCommand : ICommand
    {
        /// <summary>
        /// List of all <see cref="IKinematicMachine"/>s just added to <see cref="IDeviceController"/>
        /// </summary>
        IList<IKinematicMachine> AddedMachines { get; }

        /// <summary>
        /// Machines which should be added to <see cref="IDeviceController"/>
        /// </summary>
        IList<IKinematicMachine> Machines { get; }

        /// <summary>
        /// The <see cref="IDeviceController"/> to which <see cref="Machines"/> should be added
        /// </summary>
        IDeviceController ParentController { get; }
        
        /// <summary>
        /// Adds given <see cref="IKinematicMachine"/> <paramref name="machine"/> to the given <see cref="IDeviceController"/> <paramref name="parentController"/>
        /// </summary>
        /// <param name="parentController">
        /// The controller the machines should be added to.
        /// </param>
        /// <param name="machine">
        /// The machine to be added to the controller.
        /// </param>
        /// <param name="createGeometricConnections">
        /// Flag if geometrical connections like TCPs and Base should be created a the inital machine creation.
        /// </param>
        void Execute(IDeviceController parentController, IKinematicMachine machine, bool createGeometricConnections);

        /// <summary>
        /// Adds given <see cref="IKinematicMachine"/> <paramref name="machine"/> to the given <see cref="IDeviceController"/> <paramref name="parentController"/>
        /// Also creates geometrical connections like TCPs and Base
        /// </summary>
        /// <param name="parentController">
        /// The controller the machine should be added to.
        /// </param>
        /// <param name="machine">
        /// The machine to be added to the controller.
        /// </param>
        void Execute(IDeviceController parentController, IKinematicMachine machine);

        /// <summary>
        /// Adds given <see cref="IKinematicMachine"/> <paramref name="machine"/> or one of <paramref name="machines"/> to the given <see cref="IDeviceController"/> <paramref name="parentController"/>.
        /// Also creates geometrical connections like TCPs and Base.
        /// </summary>
        /// <param name="parentController">
        /// The controller the machine should be added to.
        /// </param>
        /// <param name="machine">
        /// A machine which should be added to the given controller first.
        /// </param>
        /// <param name="machines">
        /// Optional list of addtional machines to be added.
        /// </param>
        void Execute(IDeviceController parentController, IKinematicMachine machine, params IKinematicMachine[] machines);

        /// <summary>
        /// Adds given list of <see cref="IKinematicMachine"/>s <paramref name="machines"/> to the given <see cref="IDeviceController"/> <paramref name="parentController"/>
        /// Creates also geometrical connections like TCPs and Base.
        /// </summary>
        /// <param name="parentController">
        /// The controller the machines should be added to.
        /// </param>
        /// <param name="machines">
        /// The list of addtional machines to be added.
        /// </param>
        void Execute(IDeviceController parentController, IEnumerable<IKinematicMachine> machines);
    }
}
