using System;
using System.Linq;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.AtomsServices.Commands.Implementation
{
    /// <summary>
    /// Adds a geometric frame to a physical object, optionally with a frame reference to it in the
    /// object's first geometric state.
    /// </summary>
    public class AddGeometricFrameCommand : CommandBase, IAddGeometricFrameCommand
    {
        public AddGeometricFrameCommand(IObjectStore objectStore)
            : base(objectStore)
        {
        }

        /// <summary>
        /// Gets the name of the command. It is unique.
        /// </summary>
        public override string CommandName => "BelneVel.AddGeometricFrameCommand";

        /// <summary>
        /// Gets the created geometric frame.
        /// </summary>
        public IGeometricFrame CreatedGeometricFrame { get; private set; }

        /// <summary>
        /// Gets the frame (the local geometry).
        /// </summary>
        public Frame Frame { get; private set; }

        /// <summary>
        /// Gets the name of the frame to create.
        /// </summary>
        public string FrameName { get; private set; }

        /// <summary>
        /// Gets the physical object containing missing geometric frame.
        /// </summary>
        public IPhysicalObject PhysicalObject { get; private set; }
        
        /// <summary>
        /// Gets the physical object containing missing geometric frame.
        /// </summary>
        protected IGeometricFrame GeometricFrame { get; private set; }

        /// <summary>
        /// Executes the specified machine.
        /// </summary>
        /// <param name="physicalObject">The device.</param>
        /// <param name="frameName">Name of the frame to create.</param>
        /// <param name="frame">The frame (the local geometry).</param>
        public IGeometricFrame Execute(IPhysicalObject physicalObject, string frameName, Frame frame)
        {
            // Defaults to no frame reference.
            return Execute(physicalObject, frameName, frame, false);
        }

        public IGeometricFrame Execute(IPhysicalObject physicalObject, string frameName, Frame frame, bool createFrameReference)
        {
            PhysicalObject = physicalObject;
            FrameName = frameName;
            Frame = frame;
            CreateFrameReference = createFrameReference;
            Execute();
            return CreatedGeometricFrame;
        }

        /// <summary>
        /// If true the command will also create a Frame Reference in the physical object
        /// </summary>
        public bool CreateFrameReference { get; set; }

        protected override void DoExecute()
        {
            if (PhysicalObject == null)
            {
                throw new InvalidOperationException("Provide a valid physical object");
            }

            GeometricFrame = string.IsNullOrEmpty(FrameName) ? 
                ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IGeometricFrame)) as IGeometricFrame :
                ObjectStore.CreateDomainObject<IGeometricFrame>(FrameName);
            
            GeometricFrame.Offset = Frame;

            var actualName = FrameName;
            if (string.IsNullOrEmpty(FrameName))
            {
                // For example, with frames "Frame 1" and "Frame 2" present, the new frame gets the
                // next free name with the "Frame " prefix.
                actualName = PhysicalObject.GeometricFrames.Select(f => f.DisplayName).GetUniqueName("Frame "); // Name pattern is "Frame {NumberIdentifier}"
            }
            GeometricFrame.SetDefaultName(actualName);
          
            // The collection returns the stored frame; the reference is linked to that instance,
            // not to the one just built.
            CreatedGeometricFrame = PhysicalObject.GeometricFrames.Add(GeometricFrame);

            if (CreateFrameReference)
            {
                var frameReference = (IFrameReference)ObjectStore.DomainObjectManager.CreateDomainObject(typeof(IFrameReference));
                frameReference.SetDefaultName(actualName);
                frameReference.GeometricFrame = CreatedGeometricFrame;
                // Needs at least one geometric state; the index throws when the object has none,
                // after the frame has already been added.
                PhysicalObject.GeometricStates[0].FrameReferences.Add(frameReference);
            }
        }
    }
}
