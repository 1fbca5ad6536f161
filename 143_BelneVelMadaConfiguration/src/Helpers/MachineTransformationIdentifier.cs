using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration.Helpers
{
	/// <summary>
    /// Represents a unique identifier of a machine transformation.
    /// </summary>
    public class MachineTransformationIdentifier : IEquatable<MachineTransformationIdentifier>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Multi-transformation machines take their name, description and number from an end node.
        /// Other machines ignore the endNode argument, leave EndNode null and always use number 1
        /// with the machine's display name.
        /// </summary>
        private MachineTransformationIdentifier(bool isMultiTransformationMachine, [NotNull] IKinematicMachine machine, [CanBeNull] IKinematicNode endNode)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            Machine = machine;
            IsMultiTransformationMachine = isMultiTransformationMachine;
            
            if (IsMultiTransformationMachine)
            {
                var endNodes = machine.EndNodes();
                // A null end node stands for the machine's default end node.
                EndNode = endNode != null ? endNode : machine.DefaultEndNode();
                TransformationName = EndNode.GetTransformationName();
                TransformationDescription = TransformationName + " " + EndNode.GetIdentifier();
                // The number is 1-based: the end node at index 2 of EndNodes gets number 3.
                TransformationNumber = endNodes.IndexOf(EndNode) + 1;
            }
            else
            {
                // With EndNode null, two identifiers of such a machine are equal exactly when
                // their machines are equal.
                EndNode = null;               
                TransformationName = machine.DisplayName;
                TransformationDescription = TransformationName;
                TransformationNumber = 1;
            }
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the kinematic machine associated with this transformation.
        /// </summary>
        [NotNull]
        public IKinematicMachine Machine { get; }

        /// <summary>
        /// Gets the end node associated with this transformation.
        /// </summary>
        [CanBeNull]
        public IKinematicNode EndNode { get; }

        /// <summary>
        /// Gets a bool value indicating whether associated machine is multi transformation kinematic (robot or positioner with C2).
        /// </summary>
        public bool IsMultiTransformationMachine { get; }

        /// <summary>
        /// Gets the transformation name.
        /// </summary>
        public string TransformationName { get; }

        /// <summary>
        /// Gets the transformation description (contain transformation name and topology identifier).
        /// </summary>
        public string TransformationDescription { get; }

        /// <summary>
        /// Gets the transformation number that depends on end node position in the list of
        /// all end nodes defined in kinetic machine.
        /// </summary>
        public int TransformationNumber { get; }

        /// <summary>
        /// Gets a boolean value that indicates whether the transformation is 
        /// part of a robot.
        /// </summary>
        public bool IsRobot => Machine.IsRobot;

        /// <summary>
        /// Gets the control-cabinet, to which the transformation belongs to.
        /// </summary>
        public IDeviceController Controller => Machine.Controller;

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Returns identifier of a transformation number for the provided machine.
        /// </summary>
        [NotNull]
        public static MachineTransformationIdentifier For([NotNull] IKinematicMachine machine, int transformationNumber)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            // Valid numbers run from 1 to the count of EndNodes. The node is looked up at number -
            // 1.
            if (transformationNumber < 1)
            {
                throw new ArgumentException("Transformation number must be greater or equal to 1.", "transformationNumber");
            }

            var endNodes = machine.EndNodes();

            if (transformationNumber > endNodes.Count)
            {
                throw new InvalidOperationException($"Transformation with number {transformationNumber} not found in machine {machine.DisplayName}.");
            }

            // On a machine that is not multi-transformation, the selected end node is dropped, so
            // any valid number yields the single identifier with number 1.
            return new MachineTransformationIdentifier(machine.IsMultiTrafoKinematic(), machine, 
                endNodes[transformationNumber - 1]);
        }

        /// <summary>
        /// Returns identifier for the provided machine.
        /// </summary>
        [NotNull]
        public static MachineTransformationIdentifier For([NotNull] IKinematicMachine machine)
        {
            if (machine == null)
            {
                throw new ArgumentNullException("machine");
            }

            // The null end node resolves to the default end node on multi-transformation machines.
            return new MachineTransformationIdentifier(machine.IsMultiTrafoKinematic(), machine, null);
        }

        /// <summary>
        /// Returns identifier of a specific end node.
        /// </summary>
        [NotNull]
        public static MachineTransformationIdentifier For([NotNull] IKinematicNode endNode)
        {
            if (endNode == null)
            {
                throw new ArgumentNullException("endNode");
            }

            return new MachineTransformationIdentifier(endNode.KinematicMachine.IsMultiTrafoKinematic(),
                endNode.KinematicMachine, endNode);
        }

        /// <summary>
        /// Returns array containing identifier of all transformations provided for machine.
        /// </summary>
        [NotNull]
        public static MachineTransformationIdentifier[] All(IKinematicMachine machine)
        {
            // One identifier for a single-transformation machine; otherwise one per end node from
            // GetEndNodes, in that order.
            return !machine.IsMultiTrafoKinematic()
                ? new[] { For(machine) }
                : machine.GetEndNodes().Select(For).ToArray();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Only Machine and EndNode are compared. Name, description and number are derived from
        /// these two and are left out.
        /// </summary>
        public bool Equals(MachineTransformationIdentifier other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Equals(Machine, other.Machine) && Equals(EndNode, other.EndNode);
        }

        /// <summary>
        /// Overriden operator equals.
        /// </summary>
        public static bool operator ==(MachineTransformationIdentifier left, MachineTransformationIdentifier right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Override operator not equals.
        /// </summary>
        public static bool operator !=(MachineTransformationIdentifier left, MachineTransformationIdentifier right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived type is never equal to
            // a base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((MachineTransformationIdentifier)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Built from the same two fields Equals compares, so equal identifiers hash alike.
                // The product is allowed to overflow under unchecked.
                return ((Machine != null ? Machine.GetHashCode() : 0) * 397) ^ (EndNode != null ? EndNode.GetHashCode() : 0);
            }
        }

        #endregion

        public override string ToString()
        {
            return TransformationDescription;
        }
    }

    internal class LinearUnitViewHelper
    {
        /// <summary>
        /// Adds 360 to a negative angle once: -90 gives 270, but -450 gives -90. Zero and positive
        /// values pass through unchanged.
        /// </summary>
        public static double ConvertAngleTo360(double candidate)
        {
            if(candidate < 0)
            {
                return (360 - (candidate * -1));
            }

            return candidate;
        }

        /// <summary>
        /// Maps the open range 180 to 360 onto -180 to 0: 270 gives -90. Exactly 180, exactly 360
        /// and values above 360 are returned unchanged.
        /// </summary>
        public static double ConvertAngleTo180(double candidate)
        {
            if(candidate > 180 && candidate < 360)
            {
                return (candidate - 360);
            }

            return candidate;
        }
    }
}
