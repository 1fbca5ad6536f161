/*
 * Creates a TCP reference and attaches it to the first geometric state of a kinematic machine's
 * default end node. The three Execute overloads differ only in how many fields they set before
 * running the base command. Fields an overload doesn't set keep their current values on the
 * instance. LoadMode starts at LoadDataMode.Xyz, and LoadResult and LoadName start at their
 * defaults. DoExecute first validates the machine and end node. It then creates the reference,
 * named or unnamed, copies every field onto it, adds it, and publishes it as CreatedTcpReference.
 */
using System;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    public class AddTcpReferenceToMachineCommand : CommandBase, IAddTcpReferenceToMachineCommand
    {
        public AddTcpReferenceToMachineCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Only the second and third overloads assign LoadMode, so the first one uses Xyz unless
        /// the property was set beforehand.
        /// </summary>
        public LoadDataMode LoadMode { get; set; } = LoadDataMode.Xyz;

        public override string CommandName => "BelneVel.AddTcpReferenceToMachineCommand";

        public ITcpReference CreatedTcpReference { get; private set; }

        public Frame Frame { get; set; }

        public int Index { get; set; }

        public LoadData LoadData { get; set; }

        public LdcReaction Ldc { get; set; }

        public IKinematicMachine Machine { get; set; }

        public string Name { get; set; }

        public LoadDataResult LoadResult { get; set; }

        public string LoadName { get; set; }

        public ITcpReference Execute(IKinematicMachine machine, string name, int index, Frame frame, LoadData loadData, LdcReaction ldc)
        {
            Machine = machine;
            Name = name;
            Index = index;
            Frame = frame;
            LoadData = loadData;
            Ldc = ldc;

            Execute();
            return CreatedTcpReference;
        }

        public ITcpReference Execute(IKinematicMachine machine, string name, int index, Frame frame, LoadData loadData, LdcReaction ldc, LoadDataMode loadMode)
        {
            Machine = machine;
            Name = name;
            Index = index;
            Frame = frame;
            LoadData = loadData;
            Ldc = ldc;
            LoadMode = loadMode;

            Execute();
            return CreatedTcpReference;
        }

        /// <summary>
        /// The only overload that sets LoadResult and LoadName. The other two leave whatever the
        /// instance already holds.
        /// </summary>
        public ITcpReference Execute(IKinematicMachine machine, string name, int index, Frame frame, LoadData loadData, LdcReaction ldc, LoadDataMode loadMode, LoadDataResult loadResult, string loadName)
        {
            Machine = machine;
            Name = name;
            Index = index;
            Frame = frame;
            LoadData = loadData;
            Ldc = ldc;
            LoadMode = loadMode;
            LoadResult = loadResult;
            LoadName = loadName;

            Execute();
            return CreatedTcpReference;
        }

        protected override void DoExecute()
        {
            // Validate
            if (Machine == null)
            {
                throw new InvalidOperationException("Provide a valid machine");
            }

            // Each validation failure throws InvalidOperationException before any object is
            // created, so a failed call leaves the machine unchanged.
            IKinematicNode endNode = Machine.GetDefaultEndnode();
            if (endNode == null)
            {
                throw new InvalidOperationException("No kinematic nodes on machine to add TCP reference");
            }

            if (endNode.GeometricStates.Count == 0)
            {
                throw new InvalidOperationException("At least one kinematic node is missing a geometric state to add TCP reference");
            }

            // The unnamed path uses a hard cast, so a wrong object type throws
            // InvalidCastException instead of producing null.
            ITcpReference newTcpReference = string.IsNullOrEmpty(Name)
                ? (ITcpReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(ITcpReference))
                : ObjectStore.CreateDomainObject<ITcpReference>(Name);

            // SetDefaultName receives Name even when it is empty, which is the same input that
            // chose the unnamed creation path.
            newTcpReference.SetDefaultName(Name);
            newTcpReference.Frame = Frame;
            newTcpReference.Index = Index;
            newTcpReference.LoadData = LoadData;
            newTcpReference.Ldc = Ldc;
            newTcpReference.LoadMode = LoadMode;
            newTcpReference.LoadResult = LoadResult;
            newTcpReference.LoadName = LoadName;

            // Only GeometricStates[0] receives the reference; the count check above guarantees
            // that index exists.
            endNode.GeometricStates[0].TcpReferences.Add(newTcpReference);
            CreatedTcpReference = newTcpReference;
        }
    }
}
