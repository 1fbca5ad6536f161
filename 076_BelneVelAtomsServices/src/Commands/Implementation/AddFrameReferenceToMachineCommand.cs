/*
 * Creates a frame reference and attaches it to the first geometric state of a kinematic machine's
 * default end node. Execute stores the machine, name, frame and index in properties, runs the
 * command and returns CreatedFrameReference. That property is set only after the reference has
 * been added.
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
    public class AddFrameReferenceToMachineCommand : CommandBase,IAddFrameReferenceToMachineCommand
    {
        public AddFrameReferenceToMachineCommand(IObjectStore objectStore) : base(objectStore)
        {
        }

        public override string CommandName => "BelneVel.AddFrameReferenceToMachineCommand";

        public IFrameReference CreatedFrameReference { get; private set; }

        public Frame Frame { get; private set; }

        public int Index { get; private set; }

        public IKinematicMachine Machine { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// When no index is passed, it defaults to 0.
        /// </summary>
        public IFrameReference Execute(IKinematicMachine machine, string name, Frame frame, int index=0)
        {
            Machine = machine;
            Name = name;
            Frame = frame;
            Index = index;
            Execute();

            return CreatedFrameReference;
        }

        protected override void DoExecute()
        {
            if (Machine == null)
            {
                throw new InvalidOperationException("Provide a valid machine");
            }

            // A missing end node or one with no geometric states throws before any domain object
            // is created.
            var endNode = Machine.GetDefaultEndnode();

            if (endNode == null)
            {
                throw new InvalidOperationException("No kinematic nodes on machine to add Frame reference");
            }

            if (endNode.GeometricStates.Count == 0)
            {
                throw new InvalidOperationException(string.Format("At least one kinematic node is missing a geometric state to add Frame reference"));
            }

            // A null or empty Name creates an unnamed domain object; otherwise the store creates
            // it with that name. In both cases SetDefaultName then receives Name as given.
            IFrameReference frameReference = string.IsNullOrEmpty(Name) ? (IFrameReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IFrameReference)) : ObjectStore.CreateDomainObject<IFrameReference>(Name);
            frameReference.SetDefaultName(Name);

            frameReference.Frame = Frame;
            frameReference.Index = Index;

            // Only the end node's first geometric state receives the reference.
            endNode.GeometricStates[0].FrameReferences.Add(frameReference);

            CreatedFrameReference = frameReference;
        }
    }
}
