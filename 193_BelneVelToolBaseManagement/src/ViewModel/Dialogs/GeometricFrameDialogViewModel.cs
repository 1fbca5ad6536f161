using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    /// <summary>
    ///     Used to configure a <see cref="IGeometricFrame" />
    /// </summary>
    public class GeometricFrameDialogViewModel : FrameDialogViewModel
    {
        public GeometricFrameDialogViewModel([NotNull] string header)
            : base(header)
        {
        }

        public GeometricFrameDialogViewModel([NotNull] string header, [NotNull] IPhysicalObject physicalObject)
            : base(header, physicalObject)
        {
        }

        /// <summary>
        /// Generate frame name according to the frame type
        /// </summary>
        /// <returns>A possible frame name.</returns>
        protected override string GetFrameDefaultName()
        {
            return @"Frame 1";
        }

        /// <summary>
        /// Generate frame name according to the frame type
        /// </summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>A possible frame name.</returns>
        protected override string GetFrameUniqueName(IPhysicalObject physicalObject)
        {
            var frames = new List<IGeometricFrame>();

            var machine = physicalObject as IKinematicMachine;
            if(machine != null)
            {
                foreach (var kinematicNode in machine.KinematicNodes)
                {
                    // Collects frame names from every kinematic node and from the object itself,
                    // so the new name is unique across all of them.
                    frames.AddRange(kinematicNode.GeometricFrames);
                }
            }

            frames.AddRange(physicalObject.GeometricFrames);

            // Produces a unique name with the prefix "Frame ". Non-machines only check their own
            // frames.
            return frames.Select(f => f.DisplayName).GetUniqueName(@"Frame ");
        }

        /// <summary>
        /// Overrides Apply with an empty body, so the dialog does not raise RequestClose here.
        /// </summary>
        protected override void Apply()
        {
        }
    }
}
