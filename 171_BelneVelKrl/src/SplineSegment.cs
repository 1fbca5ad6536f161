namespace BelneVel.Krl
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Serialization;

    using Interfaces;

    /// <summary>
    /// Base class for all spline segments.
    /// <br/>
    /// </summary>
    public abstract class SplineSegment : SplineEntry, IAssignmentHolder
    {
        /// <summary>
        /// Every list starts empty, so the serializers can read Count without null checks.
        /// </summary>
        protected SplineSegment()
        {
            AccelerationAxis = new List<double>();
            VelocityAxis = new List<double>();
            AccelerationExternalAxis = new List<double>();
            VelocityExternalAxis = new List<double>();
            Assignments = new List<Assignment>();
        }

        /// <summary>
        /// Axis specific acceleration
        /// </summary>
        public IList<double> AccelerationAxis { get; set; }

        /// <summary>
        /// External axis specifiac acceleration
        /// </summary>
        public IList<double> AccelerationExternalAxis { get; set; }

        public List<Assignment> Assignments { get; set; }

        ///<summary>
        /// Optional parameter to ignore an external axis E1.
        /// Depends on the robot type. An exception is raised, if the axis E1
        /// does not exist.
        ///</summary>
        public bool IgnoreE1 { get; set; }

        /// <summary>
        /// Optional parameter to ignore an external axis E2.
        /// Depends on the robot type. An exception is raised, if the axis E2
        /// does not exist.
        /// </summary>
        public bool IgnoreE2 { get; set; }

        /// <summary>
        /// Optional parameter to ignore an external axis E3.
        /// Depends on the robot type. An exception is raised, if the axis E3
        /// does not exist.
        /// </summary>
        public bool IgnoreE3 { get; set; }

        /// <summary>
        /// Optional parameter to ignore an external axis E4.
        /// Depends on the robot type. An exception is raised, if the axis E4
        /// does not exist.
        /// </summary>
        public bool IgnoreE4 { get; set; }

        /// <summary>
        /// Optional parameter to ignore an external axis E5.<br/>
        /// Depends on the robot type. An exception is raised, if the axis E5
        /// does not exist.
        /// </summary>
        public bool IgnoreE5 { get; set; }

        /// <summary>
        /// Optional parameter to ignore an external axis E6.<br/>
        /// Depends on the robot type. An exception is raised, if the axis E6
        /// does not exist.
        /// </summary>
        public bool IgnoreE6 { get; set; }

        /// <summary>
        /// Optional parameter to specify the maximum Jerk that should be used for the movement. 
        /// If the Jerk value specified with Knoten is greater than the machine's limit value 
        /// (ICO $JERK_MAX), an error is output.
        /// </summary>
        public double Jerk { get; set; }
        
        /// <summary>
        /// The point to move to.
        /// </summary>
        public ExpressionGeometric Point { get; set; }

        /// <summary>
        /// Velocity axis specific 
        /// </summary>
        public IList<double> VelocityAxis { get; set; }

        /// <summary>
        /// External velocity axis specific
        /// </summary>
        public IList<double> VelocityExternalAxis { get; set; }
        /// <summary>
        /// Optional tag object that can be used to assign an
        /// arbitrary object to this spline segment.
        /// </summary>
        public object Tag { get; set; }
        /// <summary>
        /// Gets<br/>
        /// blending parameter<br/>
        /// </summary>
        public BlendingParameters BlendingParameter { get; set; }

        /// <summary>
        /// Returns the defined and static E6 Pos.
        /// </summary>
        /// <returns></returns>
        public Aggregate GetE6Pos(Module module)
        {
            // Only a plain identifier with no surrounding expression can be resolved to a static
            // declaration. Anything computed yields null.
            if (this.Point.Expression != null)
                return null;
            if (!(this.Point.Value is ExpressionGeometricSimpleId))
                return null;

            var idRef = (ExpressionGeometricSimpleId)this.Point.Value;
            var def = module.GetDeclaration(idRef.IdReference.Name);
            if (!(def is DeclarationWithPreset))
                return null;

            var defAsPreset = (DeclarationWithPreset)def;
            // This assumes a preset declaration always holds an aggregate constant. Any other
            // constant kind makes this cast throw.
            Aggregate e6Pos = ((ConstantAggregate)defAsPreset.Constant).Value;

            // All twelve components, X through C and E1 through E6, must be present. A partial
            // aggregate such as a frame without external axes yields null.
            bool containsRequiredFields = e6Pos != null && e6Pos.ContainsComponent("X")
                                           && e6Pos.ContainsComponent("Y")
                                           && e6Pos.ContainsComponent("Z")
                                           && e6Pos.ContainsComponent("A")
                                           && e6Pos.ContainsComponent("B")
                                           && e6Pos.ContainsComponent("C")
                                           && e6Pos.ContainsComponent("E1")
                                           && e6Pos.ContainsComponent("E2")
                                           && e6Pos.ContainsComponent("E3")
                                           && e6Pos.ContainsComponent("E4")
                                           && e6Pos.ContainsComponent("E5")
                                           && e6Pos.ContainsComponent("E6");

            if (!containsRequiredFields)
                return null;

            return e6Pos;
        }

        /// <summary>
        /// Shared writer for SPL, SLIN and SPTP. Output order is type, point, WITH assignments,
        /// ignore mask, blending, then comment.
        /// </summary>
        protected string ToKrl(String splineType, Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            sb.Append(splineType);
            sb.Append(" ");
            sb.Append( Point.ToKrl(version, indentationCounter));

            bool assignments = false;
            if (Assignments.Count > 0)
            {
                sb.Append(" WITH ");
                assignments = true;
                bool firstRun = true;
                foreach (Assignment assignment in Assignments)
                {
                    if (firstRun)
                        firstRun = false;
                    else
                        sb.Append(", ");

                    sb.Append(assignment.ToKrl(version, indentationCounter));
                }
            }

            if (IgnoreE1 || IgnoreE2 || IgnoreE3 || IgnoreE4 || IgnoreE5 || IgnoreE6)
            {
                // A single WITH keyword covers both the assignments and the ignore mask.
                if (!assignments)
                    sb.Append(" WITH");
                else
                    sb.Append(" ,");

                sb.Append(" $EX_AX_IGNORE=");
                sb.Append("'B");
                // The bits run from E6 down to E1. For example, IgnoreE2 alone gives 'B000010'.
                sb.Append(IgnoreE6 ? "1" : "0");
                sb.Append(IgnoreE5 ? "1" : "0");
                sb.Append(IgnoreE4 ? "1" : "0");
                sb.Append(IgnoreE3 ? "1" : "0");
                sb.Append(IgnoreE2 ? "1" : "0");
                sb.Append(IgnoreE1 ? "1" : "0");
                sb.Append("'");
            }

            if (BlendingParameter != BlendingParameters.None)
            {
                sb.Append(" ");
                sb.Append(BlendingParameter.ToString());
            }
            AppendCommentIfExisting(sb);
            return sb.ToString();
        }
    }
}
