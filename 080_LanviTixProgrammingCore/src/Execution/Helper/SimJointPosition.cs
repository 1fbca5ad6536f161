/*
 * Shows a snapshot of robot and external joint values as a read-only joint-space structure with
 * A1–A6 and E1–E6. Each component indexes one of the two arrays given to the constructor, and
 * reads 0 when the array is too short. Nothing is computed or cached, so every read goes straight
 * to the arrays. SimMotionPosition handles structure access by name and calls GetComponentValue
 * here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
    internal class SimJointPosition : SimMotionPosition, IE6Axis
    {
        /// <summary>
        /// An empty E6Axis that the base class uses only for component types and type info.
        /// </summary>
        private static readonly E6Axis Default = new E6Axis();

        private readonly double[] robotJoints;
        private readonly double[] externalRobotJoints;

        /// <summary>
        /// Keeps the arrays as given, without copying; PositionWatcher builds new arrays for each
        /// snapshot.
        /// </summary>
        public SimJointPosition( double[] robotJoints, double[] externalRobotJoints ) : base(Default)
        {
            this.robotJoints = robotJoints;
            this.externalRobotJoints = externalRobotJoints;
        }

        /// <summary>
        /// Each axis property reads one array slot and returns 0 when that slot does not exist. For
        /// a four-axis robot with joints [10, 20, 30, 40], A4 reads 40 and A5 and A6 read 0. Values
        /// after the sixth entry are never shown.
        /// </summary>
        public double? A1
        {
            get
            {
                return this.robotJoints.Length >= 1 ? this.robotJoints[ 0 ] : 0;
            }
        }

        public double? A2
        {
            get
            {
                return this.robotJoints.Length >= 2 ? this.robotJoints[ 1 ] : 0;
            }
        }

        public double? A3
        {
            get
            {
                return this.robotJoints.Length >= 3 ? this.robotJoints[ 2 ] : 0;
            }
        }

        public double? A4
        {
            get
            {
                return this.robotJoints.Length >= 4 ? this.robotJoints[ 3 ] : 0;
            }
        }

        public double? A5
        {
            get
            {
                return this.robotJoints.Length >= 5 ? this.robotJoints[ 4 ] : 0;
            }
        }

        public double? A6
        {
            get
            {
                return this.robotJoints.Length >= 6 ? this.robotJoints[ 5 ] : 0;
            }
        }

        /// <summary>
        /// External axes follow the same rule on the second array. With no external joints, all of
        /// E1–E6 read 0.
        /// </summary>
        public double? E1
        {
            get
            {
                return this.externalRobotJoints.Length >= 1 ? this.externalRobotJoints[ 0 ] : 0;
            }
        }

        public double? E2
        {
            get
            {
                return this.externalRobotJoints.Length >= 2 ? this.externalRobotJoints[ 1 ] : 0;
            }
        }

        public double? E3
        {
            get
            {
                return this.externalRobotJoints.Length >= 3 ? this.externalRobotJoints[ 2 ] : 0;
            }
        }

        public double? E4
        {
            get
            {
                return this.externalRobotJoints.Length >= 4 ? this.externalRobotJoints[ 3 ] : 0;
            }
        }

        public double? E5
        {
            get
            {
                return this.externalRobotJoints.Length >= 5 ? this.externalRobotJoints[ 4 ] : 0;
            }
        }

        public double? E6
        {
            get
            {
                return this.externalRobotJoints.Length >= 6 ? this.externalRobotJoints[ 5 ] : 0;
            }
        }

        /// <summary>
        /// Always yields twelve entries in axis order, and none of them is null.
        /// </summary>
        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            yield return new KeyValuePair<string, object>("A1", A1);
            yield return new KeyValuePair<string, object>("A2", A2);
            yield return new KeyValuePair<string, object>("A3", A3);
            yield return new KeyValuePair<string, object>("A4", A4);
            yield return new KeyValuePair<string, object>("A5", A5);
            yield return new KeyValuePair<string, object>("A6", A6);
            yield return new KeyValuePair<string, object>("E1", E1);
            yield return new KeyValuePair<string, object>("E2", E2);
            yield return new KeyValuePair<string, object>("E3", E3);
            yield return new KeyValuePair<string, object>("E4", E4);
            yield return new KeyValuePair<string, object>("E5", E5);
            yield return new KeyValuePair<string, object>("E6", E6);
        }

        /// <summary>
        /// The clone shares the same two arrays.
        /// </summary>
        public override object Clone()
        {
            return new SimJointPosition(this.robotJoints, this.externalRobotJoints );
        }

        /// <summary>
        /// Every value is non-null, so the filter keeps all twelve entries, for example "{ A1 10,
        /// A2 20, ..., E6 0 }".
        /// </summary>
        public override string ToString()
        {
            return "{ " +
                   string.Join(", ", this.Where(p => p.Value != null).Select(p => $"{p.Key} {FormatJointComponent(p.Value)}")) +
                   " }";
        }

        /// <summary>
        /// Names are matched without regard to case. Anything other than A1–A6 or E1–E6 returns
        /// null.
        /// </summary>
        protected override object GetComponentValue(string name)
        {
            if (name == null)
            {
                return null;
            }

            switch (name.ToUpperInvariant())
            {
                case "A1":
                    return A1;
                case "A2":
                    return A2;
                case "A3":
                    return A3;
                case "A4":
                    return A4;
                case "A5":
                    return A5;
                case "A6":
                    return A6;
                case "E1":
                    return E1;
                case "E2":
                    return E2;
                case "E3":
                    return E3;
                case "E4":
                    return E4;
                case "E5":
                    return E5;
                case "E6":
                    return E6;
            }

            return null;
        }
        /// <summary>
        /// Uses the invariant culture so that decimal points do not depend on the system locale.
        /// </summary>
        internal static string FormatJointComponent(object v)
        {
            IConvertible conv = v as IConvertible;
            if (conv == null)
                return v.ToString();
            return conv.ToString(CultureInfo.InvariantCulture);
        }

    }
}
