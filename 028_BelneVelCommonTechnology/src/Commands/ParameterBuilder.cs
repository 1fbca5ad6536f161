/*
 * Builds the parameter descriptions a command works from, as a fluent chain in which each adder
 * returns the same builder. Top-level descriptions are kept in a dictionary keyed by name. Many
 * adders instead attach a child to an existing top-level entry (FrameDataName, MovementDataName or
 * CollisonDetection), so that parent must be added earlier in the chain. The static For factories
 * fix the chains for circular, spline-circular, path, PTP and trace commands. Default point and
 * movement-data names come from two static counters shared by every builder, so each new builder
 * gets fresh numbers.
 */
namespace BelneVel.Common.Technology.Commands
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    using BelneVel.Common.Technology.Commands.Contracts;

    public class ParameterBuilder : IEnumerable<ICommandParameterDescription>
    {
        /// <summary>
        /// Next number for default point names XPn. It is shared by all instances and read by
        /// AddFrameDataName after AddPointName has advanced it.
        /// </summary>
        private static long pointNameIndex = 1;

        /// <summary>
        /// Next number for default movement-data names PPDATn or LCPDATn, shared by all instances.
        /// </summary>
        private static long movementDataIndex = 1;

        /// <summary>
        /// Top-level descriptions by name; adding a name twice throws, as Dictionary.Add does.
        /// Children are not stored here, only in their parent's Children.
        /// </summary>
        private readonly IDictionary<string, ICommandParameterDescription> parameters =
            new Dictionary<string, ICommandParameterDescription>();

        /// <summary>
        /// Enumerates only top-level descriptions; children are reached through each parent's
        /// Children.
        /// </summary>
        public IEnumerator<ICommandParameterDescription> GetEnumerator()
        {
            return this.parameters.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public static ParameterBuilder ForCircMovement()
        {
            // Calls AddMovementParameters first, because the child adder below looks up
            // MovementDataName and would throw KeyNotFoundException without it. IsGlobal is a
            // child of FrameDataName, so this top-level Remove finds no entry.
            return new ParameterBuilder().AddHelpPointName()
                .AddMovementParameters(false, false)
                .AddCircType()
                .Remove("IsGlobal");
        }

        /// <summary>
        /// Same as ForCircMovement, except the movement parameters are built with the spline
        /// option, so AxisVelocity and AxisAcceleration replace Acceleration.
        /// </summary>
        public static ParameterBuilder ForScircMovement()
        {
            return new ParameterBuilder().AddHelpPointName()
                .AddMovementParameters(false, true)
                .AddCircType()
                .Remove("IsGlobal");
        }

        /// <summary>
        /// Trace commands have no frame or movement data, only TraceType (required), TraceName,
        /// TraceDefinition and Iterations.
        /// </summary>
        public static ParameterBuilder ForTrace()
        {
            return new ParameterBuilder().AddTraceType().AddTraceName().AddTraceDefinition().AddIterations();
        }

        /// <summary>
        /// Path motions use the real m/s velocity; isSpline swaps Acceleration for the AxisVelocity
        /// and AxisAcceleration pair.
        /// </summary>
        public static ParameterBuilder ForPathMovement(bool isSpline)
        {
            return new ParameterBuilder().AddMovementParameters(false, isSpline);
        }

        /// <summary>
        /// PTP uses the integer percent velocity and the PPDAT default movement-data name.
        /// </summary>
        public static ParameterBuilder ForPtpMovement()
        {
            return new ParameterBuilder().AddMovementParameters(true, false);
        }

        /// <summary>
        /// The shorter overloads default to not required and an empty unit.
        /// </summary>
        public ParameterBuilder Add(string name, Type type)
        {
            return this.Add(name, type, false, string.Empty);
        }

        public ParameterBuilder AddChild(ICommandParameterDescription parent, string name, Type type)
        {
            return this.AddChild(parent, name, type, false, string.Empty);
        }

        public ParameterBuilder Add(string name, Type type, bool isRequired)
        {
            return this.Add(name, type, isRequired, string.Empty);
        }

        public ParameterBuilder Add(string name, Type type, bool isRequired, string unit)
        {
            this.parameters.Add(name, new CommandParameterDescription(name, type) { IsRequired = isRequired, Unit = unit });

            return this;
        }

        /// <summary>
        /// Child adders write only into parent.Children and never into the top-level dictionary, so
        /// Remove cannot reach a child.
        /// </summary>
        public ParameterBuilder AddChild(ICommandParameterDescription parent, string name, Type type, bool isRequired, string unit)
        {
            parent.Children.Add(new CommandParameterDescription(name, type) { IsRequired = isRequired, Unit = unit });

            return this;
        }

        /// <summary>
        /// Integer description with editor metadata; label, default, bounds, step and unit are
        /// stored as given.
        /// </summary>
        public ParameterBuilder AddInt(
            string name,
            string label,
            bool isRequired,
            int defaultValue,
            int minimum,
            int maximum,
            int step,
            string unit)
        {
            this.parameters.Add(
                name,
                new CommandParameterDescription(name, typeof(int))
                    {
                        Label = label,
                        IsRequired = isRequired,
                        DefaultValue = defaultValue,
                        Minimum = minimum,
                        Maximum = maximum,
                        Step = step,
                        Unit = unit
                    });

            return this;
        }

        public ParameterBuilder AddIntChild(
            ICommandParameterDescription parent,
            string name,
            string label,
            bool isRequired,
            int defaultValue,
            int minimum,
            int maximum,
            int step,
            string unit)
        {
            parent.Children.Add(
                new CommandParameterDescription(name, typeof(int))
                    {
                        Label = label,
                        IsRequired = isRequired,
                        DefaultValue = defaultValue,
                        Minimum = minimum,
                        Maximum = maximum,
                        Step = step,
                        Unit = unit
                    });

            return this;
        }

        public ParameterBuilder AddReal(
            string name,
            string label,
            bool isRequired,
            double defaultValue,
            double minimum,
            double maximum,
            double step,
            string unit)
        {
            this.parameters.Add(
                name,
                new CommandParameterDescription(name, typeof(double))
                    {
                        Label = label,
                        IsRequired = isRequired,
                        DefaultValue = defaultValue,
                        Minimum = minimum,
                        Maximum = maximum,
                        Step = step,
                        Unit = unit
                    });

            return this;
        }

        public ParameterBuilder AddRealChild(
            ICommandParameterDescription parent,
            string name,
            string label,
            bool isRequired,
            double defaultValue,
            double minimum,
            double maximum,
            double step,
            string unit)
        {
            parent.Children.Add(
                new CommandParameterDescription(name, typeof(double))
                    {
                        Label = label,
                        IsRequired = isRequired,
                        DefaultValue = defaultValue,
                        Minimum = minimum,
                        Maximum = maximum,
                        Step = step,
                        Unit = unit
                    });

            return this;
        }

        /// <summary>
        /// listValues maps stored keys to display texts; defaultValue is stored alongside as given.
        /// </summary>
        public ParameterBuilder AddList(
            string name,
            string label,
            bool isRequired,
            string defaultValue,
            Dictionary<string, string> listValues)
        {
            this.parameters.Add(
                name,
                new CommandParameterDescription(name, typeof(string))
                    {
                        Label = label,
                        IsRequired = isRequired,
                        DefaultValue = defaultValue,
                        ListDictionary = listValues
                    });

            return this;
        }

        public ParameterBuilder AddListChild(
            ICommandParameterDescription parent,
            string name,
            string label,
            bool isRequired,
            string defaultValue,
            Dictionary<string, string> listValues)
        {
            parent.Children.Add(
                new CommandParameterDescription(name, typeof(string))
                    {
                        Label = label,
                        IsRequired = isRequired,
                        DefaultValue = defaultValue,
                        ListDictionary = listValues
                    });
            return this;
        }

        /// <summary>
        /// Child of MovementDataName, so AddMovementDataName must run first or the dictionary
        /// indexer throws KeyNotFoundException. Range 0 to 100 % in steps of 1, default 100.
        /// </summary>
        public ParameterBuilder AddAxisAcceleration()
        {
            return this.AddRealChild(
                this.parameters[nameof(AxisCommandParameters.MovementDataName)],
                "AxisAcceleration",
                "Axis acceleration",
                false,
                100,
                0,
                100,
                1,
                "%");
        }

        /// <summary>
        /// CircType child of MovementDataName with two options keyed #BASE and #PATH; the default
        /// is the key #BASE.
        /// </summary>
        private ParameterBuilder AddCircType()
        {
            const string BASE = "#BASE";
            const string PATH = "#PATH";
            var circValues = new Dictionary<string, string>
            {
                { BASE, "BaseOriented" },
                { PATH, "PathOriented" }
            };

            return this.AddListChild(
                this.parameters[nameof(AxisCommandParameters.MovementDataName)],
                "CircType",
                "Circ type",
                false,
                BASE,
                circValues);
        }

        /// <summary>
        /// OriType child of MovementDataName with four options keyed #VAR, #JOINT, #IGNORE and
        /// #CONSTANT; its default is the text Default.
        /// </summary>
        private ParameterBuilder AddOriType()
        {
            const string VAR = "#VAR";
            const string JOINT = "#JOINT";
            const string IGNORE = "#IGNORE";
            const string CONSTANT = "#CONSTANT";
            var oriValues = new Dictionary<string, string>
                                {
                                    { VAR, "Default" },
                                    { JOINT, "WristPTP" },
                                    { IGNORE, "Ingore Orientation (only usable inside SplineBlock)" },
                                    { CONSTANT, "Constant Orientation" }
                                };

            return this.AddListChild(
                this.parameters[nameof(AxisCommandParameters.MovementDataName)],
                "OriType",
                "Orientation type",
                false,
                "Default",
                oriValues);
        }

        /// <summary>
        /// Real child of MovementDataName, 0 to 500 mm in steps of 1, default 500.
        /// </summary>
        private ParameterBuilder AddApproximationDistance()
        {
            return this.AddRealChild(
                this.parameters[nameof(AxisCommandParameters.MovementDataName)],
                "ApproximationDistance",
                "Approximation distance",
                false,
                500,
                0,
                500.0,
                1,
                "mm");
        }

        /// <summary>
        /// Integer percent child for non-spline motions; spline motions get AddAxisVelocity and
        /// AddAxisAcceleration instead.
        /// </summary>
        private ParameterBuilder AddAcceleration()
        {
            return this.AddIntChild(
                this.parameters[nameof(AxisCommandParameters.MovementDataName)],
                "Acceleration",
                "Acceleration",
                false,
                100,
                0,
                100,
                1,
                "%");
        }

        public ParameterBuilder AddAxisVelocity()
        {
            return this.AddRealChild(
                this.parameters[nameof(AxisCommandParameters.MovementDataName)],
                "AxisVelocity",
                "Axis velocity",
                false,
                100,
                0,
                100,
                1,
                "%");
        }

        /// <summary>
        /// Among the trace parameters only TraceType is marked required.
        /// </summary>
        public ParameterBuilder AddTraceType()
        {
            return this.Add(nameof(TraceCommandParameters.TraceType), typeof(string), true);
        }

        public ParameterBuilder AddTraceName()
        {
            return this.Add(nameof(TraceCommandParameters.TraceName), typeof(string));
        }

        public ParameterBuilder AddTraceDefinition()
        {
            return this.Add(nameof(TraceCommandParameters.TraceDefinition), typeof(string));
        }

        /// <summary>
        /// Offers 33 choices, keys 0 to 32 with texts BASE[0] to BASE[32], default text BASE[0].
        /// FrameDataName must be added first.
        /// </summary>
        public ParameterBuilder AddBaseIndex()
        {
            var baseValues = new Dictionary<string, string>();
            for (var i = 0; i < 33; i++)
            {
                baseValues.Add(i.ToString(), $"BASE[{i}]");
            }

            return this.AddListChild(
                this.parameters[nameof(AxisCommandParameters.FrameDataName)],
                "BaseIndex",
                "BaseNo",
                true,
                "BASE[0]",
                baseValues);
        }

        public ParameterBuilder AddBaseName()
        {
            return this.AddChild(this.parameters[nameof(AxisCommandParameters.FrameDataName)], "BaseName", typeof(string));
        }

        /// <summary>
        /// Adds a disabled top-level string entry that serves as parent for
        /// CollisionDetectionSetNumber. Add returns this builder, so param.parameters is this same
        /// dictionary.
        /// </summary>
        public ParameterBuilder AddCollisonDetectionGroup()
        {
            var param = this.Add(nameof(AxisCommandParameters.CollisonDetection), typeof(string));
            param.parameters[nameof(AxisCommandParameters.CollisonDetection)].IsEnabled = false;
            return param;
        }

        /// <summary>
        /// Added at top level, unlike the set number, which is a child of the CollisonDetection
        /// group.
        /// </summary>
        public ParameterBuilder AddCollisionDetectionSetName()
        {
            return this.Add(nameof(AxisCommandParameters.CollisionDetectionSetName), typeof(string));
        }

        /// <summary>
        /// Child of the CollisonDetection group, so AddCollisonDetectionGroup must run first. Range
        /// 0 to 30, default 0, which GenerateFold treats as no set.
        /// </summary>
        public ParameterBuilder AddCollisionDetectionSetNumber()
        {
            return this.AddIntChild(
                this.parameters[nameof(AxisCommandParameters.CollisonDetection)],
                "CollisionDetectionSetNumber",
                "CDSet",
                false,
                0,
                0,
                30,
                1,
                string.Empty);
        }

        /// <summary>
        /// Defaults to FP plus the number of the point added just before, because AddPointName has
        /// already advanced the counter: after XP5 the counter is 6 and the default is FP5. The
        /// entry is marked disabled.
        /// </summary>
        public ParameterBuilder AddFrameDataName()
        {
            var param = this.Add(nameof(AxisCommandParameters.FrameDataName), typeof(string), true);
            var item = this.parameters[nameof(AxisCommandParameters.FrameDataName)];
            item.DefaultValue = $"FP{pointNameIndex - 1}";
            item.IsEnabled = false;
            return param;
        }

        /// <summary>
        /// Takes a number from the shared point counter. In the circular factories the help point
        /// therefore gets XPn, and the main point, added next by AddMovementParameters, gets XPn+1.
        /// </summary>
        public ParameterBuilder AddHelpPointName()
        {
            var param = this.Add(nameof(AxisCommandParameters.HelpPointName), typeof(string), true);
            this.parameters[nameof(AxisCommandParameters.HelpPointName)].DefaultValue = $"XP{pointNameIndex}";
            Interlocked.Increment(ref pointNameIndex);
            return param;
        }

        public ParameterBuilder AddIsBlendingEnabled()
        {
            return this.Add(nameof(AxisCommandParameters.IsBlendingEnabled), typeof(bool));
        }

        public ParameterBuilder AddIsExternalTcp()
        {
            return this.AddChild(this.parameters[nameof(AxisCommandParameters.FrameDataName)], "IsExternalTcp", typeof(bool));
        }

        public ParameterBuilder AddIsGlobal()
        {
            return this.AddChild(this.parameters[nameof(AxisCommandParameters.FrameDataName)], "IsGlobal", typeof(bool));
        }

        /// <summary>
        /// PTP motions default to PPDATn and all others to LCPDATn, with n taken from the shared
        /// counter, which is then advanced.
        /// </summary>
        public ParameterBuilder AddMovementDataName(bool axisMovement)
        {
            var param = this.Add(nameof(AxisCommandParameters.MovementDataName), typeof(string), true);
            this.parameters[nameof(AxisCommandParameters.MovementDataName)].DefaultValue = axisMovement
                                                                                               ? $"PPDAT{movementDataIndex}"
                                                                                               : $"LCPDAT{movementDataIndex}";
            Interlocked.Increment(ref movementDataIndex);
            return param;
        }

        /// <summary>
        /// Default XPn, e.g. XP7, after which the counter is 8 for the next point in any builder.
        /// </summary>
        public ParameterBuilder AddPointName()
        {
            var param = this.Add(nameof(AxisCommandParameters.PointName), typeof(string), true);
            this.parameters[nameof(AxisCommandParameters.PointName)].DefaultValue = $"XP{pointNameIndex}";
            Interlocked.Increment(ref pointNameIndex);
            return param;
        }

        /// <summary>
        /// Same 33 keys as AddBaseIndex, with texts TOOL[0] to TOOL[32] and default text TOOL[1].
        /// </summary>
        public ParameterBuilder AddToolIndex()
        {
            var toolValues = new Dictionary<string, string>();
            for (var i = 0; i < 33; i++)
            {
                toolValues.Add(i.ToString(), $"TOOL[{i}]");
            }

            return this.AddListChild(
                this.parameters[nameof(AxisCommandParameters.FrameDataName)],
                "ToolIndex",
                "ToolNo",
                true,
                "TOOL[1]",
                toolValues);
        }

        public ParameterBuilder AddIterations()
        {
            return this.Add(nameof(TraceCommandParameters.Iterations), typeof(int));
        }

        public ParameterBuilder AddToolName()
        {
            return this.AddChild(this.parameters[nameof(AxisCommandParameters.FrameDataName)], "ToolName", typeof(string));
        }

        /// <summary>
        /// Integer percent velocity, 1 to 100 in steps of 1, default 100. It is stored under the
        /// name Velocity like the path version, so a builder can hold only one of the two.
        /// </summary>
        public ParameterBuilder AddPtpVelocity()
        {
            return this.AddInt(nameof(AxisCommandParameters.Velocity), "Vel=", false, 100, 1, 100, 1, "%");
        }

        /// <summary>
        /// Real velocity in m/s from 0.001 to 2.0 in steps of 0.01, default 2.0.
        /// </summary>
        public ParameterBuilder AddPathVelocity()
        {
            return this.AddReal(nameof(AxisCommandParameters.Velocity), "Vel=", false, 2.0, 0.001, 2.0, 0.01, "m/s");
        }

        /// <summary>
        /// Removes only a top-level entry; a missing name is ignored, since Dictionary.Remove just
        /// returns false.
        /// </summary>
        public ParameterBuilder Remove(string name)
        {
            this.parameters.Remove(name);
            return this;
        }

        /// <summary>
        /// Order matters. FrameDataName precedes its children IsGlobal, IsExternalTcp, ToolIndex
        /// and BaseIndex. MovementDataName precedes the acceleration, orientation and approximation
        /// children, and the CollisonDetection group precedes its set number. Each child adder
        /// looks up its parent by indexer and would throw otherwise.
        /// </summary>
        private ParameterBuilder AddMovementParameters(bool axisMovement, bool splineMovement)
        {
            // The point is added before FrameDataName so that the frame default picks up this
            // point's number.
            var param = this.AddPointName();
            if (axisMovement)
            {
                param = param.AddPtpVelocity();
            }
            else
            {
                param = param.AddPathVelocity();
            }

            param = param.AddFrameDataName()
                .AddIsGlobal()
                .AddIsExternalTcp()
                .AddToolIndex()
                .AddBaseIndex()
                .AddIsBlendingEnabled()
                .AddMovementDataName(axisMovement);

            if (splineMovement)
            {
                param = param.AddAxisVelocity().AddAxisAcceleration();
            }
            else
            {
                param = param.AddAcceleration();
            }

            param = param.AddOriType().AddApproximationDistance();

            return param.AddCollisonDetectionGroup().AddCollisionDetectionSetNumber();
        }
    }
}
