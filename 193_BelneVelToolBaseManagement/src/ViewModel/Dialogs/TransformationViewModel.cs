using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
    /// <summary>
    ///     ViewModel for Transformation of a multi trafo kinematic
    /// </summary>
    public class TransformationViewModel
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TransformationViewModel" /> class.
        /// </summary>
        /// <param name="endNode">The end node of this Transformation.</param>
        public TransformationViewModel(IKinematicNode endNode)
        {
            EndNode = endNode;
            // Display text is the transformation name and the node identifier joined by a space.
            // endNode must not be null.
            DisplayName = endNode.GetTransformationName() + " " + endNode.GetIdentifier();
        }

        /// <summary>
        /// Gets the end node.
        /// </summary>
        /// <value>
        /// The end node.
        /// </value>
        public IKinematicNode EndNode { get; }

        public string DisplayName { get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
