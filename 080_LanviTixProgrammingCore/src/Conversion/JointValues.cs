/*
 * Holds a robot's joint values split into main-robot joints and external joints. An instance can
 * be built from explicit lists, from a flat sequence cut at a joint count, from a controller's
 * current joints, from a motion target or from a position frame. Every other constructor chains to
 * one of the first two, and both of those build new lists from their input. ToString prints the
 * values in an A/E-labelled form, and Clone gives an instance with its own lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
    public class JointValues : ICloneable
    {
        public JointValues(IEnumerable<double> robotJoints, IEnumerable<double> externalJoints)
        {
            // ToList copies the sequences, so later changes to the caller's collections do not
            // reach this instance.
            RobotJoints = robotJoints.ToList();
            ExternalJoints = externalJoints.ToList();
        }

        /// <summary>
        /// The first robotJointCount values become robot joints and the rest become external
        /// joints. For example, eight values with a count of 6 give six robot joints and two
        /// external joints. A count of 0 makes every value external, so ExternalOnly is true.
        /// </summary>
        public JointValues(IEnumerable<double> allJoints, int robotJointCount)
        {
            int i = 0;
            var robotJoints = new List<double>(6);
            var externalJoints = new List<double>(6);
            foreach (var jointValue in allJoints)
            {
                if (i < robotJointCount)
                {
                    robotJoints.Add(jointValue);
                }
                else
                {
                    externalJoints.Add(jointValue);
                }

                i++;
            }

            RobotJoints = robotJoints;
            ExternalJoints = externalJoints;
        }

        public JointValues(IEnumerable<double> allJoints, IRobotController robotController)
            : this(allJoints, robotController.Joints.Count)
        {
        }

        public JointValues(IRobotController robotController)
            : this(robotController.Joints.Select(j => j.Value), robotController.ExternalJoints.Select(j => j.Value))
        {
        }

        public JointValues(IMotionTarget target)
            : this(target.GetAllJointValues(), target.InternalJointCount)
        {
        }

        /// <summary>
        /// The number of external joints follows the controller's external joint count, filled from
        /// the position wherever it has values.
        /// </summary>
        public JointValues(IPositionFrame position, IRobotController robotController)
            : this(position.InternalJointValues, AdjustExternalJoints(position, robotController))
        {
        }

        public JointValues(IPositionFrame position)
            : this(position.InternalJointValues, position.ExternalJointValues)
        {
        }

        public bool ExternalOnly => RobotJoints.Count == 0;

        public IList<double> RobotJoints { get; }

        public IList<double> ExternalJoints { get; }

        public IEnumerable<double> AllJoints => RobotJoints.Concat(ExternalJoints);

        /// <summary>
        /// Goes through the copying constructor, so the clone's lists are independent of this
        /// instance's lists.
        /// </summary>
        public JointValues Clone()
        {
            return new JointValues(RobotJoints, ExternalJoints);
        }

        /// <summary>
        /// Output looks like "{A1 0, A2 90, E1 1.5}": each group is numbered from 1, and values use
        /// the invariant culture.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            if (!ExternalOnly)
            {
                for (int i = 0; i < RobotJoints.Count; i++)
                {
                    double jointValue = RobotJoints[i];
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }

                    sb.AppendFormat("A{0} {1}", i + 1, jointValue.ToString(CultureInfo.InvariantCulture));
                }
            }

            for (int i = 0; i < ExternalJoints.Count; i++)
            {
                double jointValue = ExternalJoints[i];
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }

                sb.AppendFormat("E{0} {1}", i + 1, jointValue.ToString(CultureInfo.InvariantCulture));
            }

            return $"{{{sb}}}";
        }

        /// <summary>
        /// Yields one value per controller external joint, using the position's value where it has
        /// one and the controller's current value otherwise. For example, with three controller
        /// joints and one position value the result is position[0], controller[1], controller[2].
        /// Position values beyond the controller's count are dropped.
        /// </summary>
        private static IEnumerable<double> AdjustExternalJoints(IPositionFrame position, IRobotController robotController)
        {
            var positionExternalJointValues = position.ExternalJointValues;

            for (int i = 0; i < robotController.ExternalJoints.Count; i++)
            {
                yield return i <= positionExternalJointValues.Count - 1
                    ? positionExternalJointValues[i]
                    : robotController.ExternalJoints[i].Value;
            }
        }

        /// <summary>
        /// The explicit ICloneable version returns the typed Clone result as an object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
