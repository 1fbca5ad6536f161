using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to add a reference of a geometric TCP to a <see cref="IKinematicMachine"/>
    /// </summary>
    public interface IAddTcpReferenceToMachineCommand : ICommand
    {
        /// <summary>
        /// Adds a tcp reference to a kinematic machine
        /// </summary>
        /// <param name="machine">The kinematic machine</param>
        /// <param name="name">Name of the reference</param>
        /// <param name="index">Index of the reference</param>
        /// <param name="frame">Frame of the tcp (wrist TCP).</param>
        /// <param name="loadData">The <see cref="LoadData"/> of the TCP</param>
        /// <param name="ldc">The <see cref="LdcReaction"/> of the TCP</param>
        /// <returns>The newly created <see cref="ITcpReference"/> on the kinematic machine</returns>
        ITcpReference Execute(IKinematicMachine machine, string name, int index, Frame frame, LoadData loadData, LdcReaction ldc);

        /// <summary>
        /// Adds a tcp reference to a kinematic machine
        /// </summary>
        /// <param name="machine">The kinematic machine</param>
        /// <param name="name">Name of the reference</param>
        /// <param name="index">Index of the reference</param>
        /// <param name="frame">Frame of the tcp (wrist TCP).</param>
        /// <param name="loadData">The <see cref="LoadData"/> of the TCP</param>
        /// <param name="ldc">The <see cref="LdcReaction"/> of the TCP</param>
        /// <param name="loadMode">The <see cref="LoadDataMode"/> of the load</param>
        /// <returns>The newly created <see cref="ITcpReference"/> on the kinematic machine</returns>
        ITcpReference Execute(IKinematicMachine machine, string name, int index, Frame frame, LoadData loadData, LdcReaction ldc, LoadDataMode loadMode);

        /// <summary>
        /// Adds a tcp reference to a kinematic machine
        /// </summary>
        /// <param name="machine">The kinematic machine</param>
        /// <param name="name">Name of the reference</param>
        /// <param name="index">Index of the reference</param>
        /// <param name="frame">Frame of the tcp (wrist TCP).</param>
        /// <param name="loadData">The <see cref="LoadData"/> of the TCP</param>
        /// <param name="ldc">The <see cref="LdcReaction"/> of the TCP</param>
        /// <param name="loadMode">The <see cref="LoadDataMode"/> of the load</param>
        /// <param name="loadResult">The <see cref="LoadDataResult"/> of the load</param>
        /// <param name="loadName">Name of the load</param>
        /// <returns>The newly created <see cref="ITcpReference"/> on the kinematic machine</returns>
        ITcpReference Execute(IKinematicMachine machine, string name, int index, Frame frame, LoadData loadData, LdcReaction ldc, LoadDataMode loadMode, LoadDataResult loadResult, string loadName);
    }
}
