/*
 * Builds the fold text and the motion code for a family of spline motions. Subclasses supply the
 * motion keyword, the Cartesian flag and optionally their own variable creation. The constructor
 * registers callbacks with the base generator for initialization, variable creation, fold text,
 * content and two path-addressed parts, so output depends on when that generator invokes them.
 * Most choices branch on RunsInsideBlock: a standalone motion carries its own tool, base, blending
 * and frame data, while a motion inside a spline block emits only what its enabled fields require.
 * Motion lines get their WITH clause from the nested AssignmentBuilder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// The flags below are stored as named parameters through GetParameterValue and
    /// SetParameterValue rather than in fields, so they travel with the parameter dictionary.
    /// </summary>
    public abstract class SplineCodeGenerator : ExtendableInlineFormCodeGenerator, ISplineElementCodeGenerator
    {
        /// <summary>
        /// Keyword written at the start of both the fold text and the motion line. Its suffix (PTP
        /// or CIRC) also steers the velocity, movement-data and variable choices below.
        /// </summary>
        [NotNull]
        public abstract string Movement { get; }

        /// <summary>
        /// Chooses between path velocity and PTP velocity when the fold shows the velocity value
        /// and its unit.
        /// </summary>
        protected abstract bool IsCartesian();

        /// <summary>
        /// True when this motion is part of a spline block. Initialization copies it into the
        /// context and nearly every append step checks it, so it must be set before generation
        /// starts.
        /// </summary>
        public virtual bool RunsInsideBlock { get; set; }

        /// <summary>
        /// When set, the fold gets a collision-detection entry, a $COLLMON_TOL_PRO[1] assignment is
        /// written, and assignments become required even inside a block.
        /// </summary>
        public bool CollisionDetectionFieldEnabled
        {
            get => GetParameterValue("CollisionDetectionFieldEnabled", p => false);
            set => SetParameterValue("CollisionDetectionFieldEnabled", value);
        }

        /// <summary>
        /// Gates movement data in the fold, orientation type and, inside a block, the only route to
        /// movement-data assignments.
        /// </summary>
        public bool MovementParameterFieldEnabled
        {
            get => GetParameterValue("MovementParameterFieldEnabled", p => false);
            set => SetParameterValue("MovementParameterFieldEnabled", value);
        }

        /// <summary>
        /// Inside a block, the fold shows velocity only when this is set. Outside a block the fold
        /// always shows it, but the velocity assignment still depends on this flag.
        /// </summary>
        public bool VelocityFieldEnabled
        {
            get => GetParameterValue("VelocityFieldEnabled", p => false);
            set => SetParameterValue("VelocityFieldEnabled", value);
        }

        /// <summary>
        /// Spline-logic settings; the fold shows the logic name only when this is non-null and
        /// Enabled.
        /// </summary>
        public SplineActions SplineActions
        {
            get => GetParameterValue("SplineActions", p => null as SplineActions);
            set => SetParameterValue("SplineActions", value);
        }

        protected SplineCodeGenerator([NotNull] IDictionary<string, ICommandParameter> parameters)
            : base(parameters)
        {
            // Wires the private steps into the base generator's pipeline. The two string-keyed
            // callbacks target the fold parameters and the blending comment inside the content
            // parameters.
            RegisterInitializationCallback(Initialize);
            RegisterVariableCreationCallback(CreateVariables);
            RegisterFoldTextCallback(AppendFoldText);
            RegisterContentCallback(CreateContent);
            RegisterCallback("fold|parameters", AppendFoldParameters);
            RegisterCallback("content|parameters|comment|landalia.blendingenabled", HideBlendingParameter);
        }

        /// <summary>
        /// Outside a block with blending enabled, appends NEAR when APX is enabled and CONT
        /// otherwise. Inside a block, blending is never shown in the fold.
        /// </summary>
        private void AppendBlendingToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
            if (RunsInsideBlock)
            {
                return;
            }

            if (!ParameterDictionary.IsBlendingEnabled())
            {
                return;
            }

            using (var scope = foldTextScope.CreateScope("blending"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("name", ParameterDictionary.IsApxEnabled() ? "NEAR" : "CONT");
            }
        }

        private void AppendSplineActionsToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
            // Without spline actions, or with them disabled, no spline-logic name appears.
            if (SplineActions == null || !SplineActions.Enabled)
            {
                return;
            }

            using (var scope = foldTextScope.CreateScope("splineLogic"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("name", SplineActions.SplineLogicName);
            }
        }

        /// <summary>
        /// Three outcomes: a set number above zero gives ColDetect[n] with an optional name; inside
        /// a block, zero or a negative number gives ColDetect=OFF; outside a block that case adds
        /// nothing.
        /// </summary>
        private void AppendCollisionDetectionToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
            if (!CollisionDetectionFieldEnabled)
            {
                return;
            }

            int collisionDetectionSetNumber = foldTextScope.Parameters.GetCollisionDetectionSetNumber();

            if (collisionDetectionSetNumber > 0)
            {
                AppendCollisionDetection(foldTextScope, collisionDetectionSetNumber);
            }
            else if (RunsInsideBlock)
            {
                AppendCollisionDetection(foldTextScope);
            }
        }

        /// <summary>
        /// Appends extTCP only for a standalone motion that uses an external TCP.
        /// </summary>
        private void AppendExternalTcpToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
            if (RunsInsideBlock)
            {
                return;
            }

            if (!ParameterDictionary.IsExternalTcp())
            {
                return;
            }

            using (var scope = foldTextScope.CreateScope("externalTcp"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("label", "extTCP");
            }
        }

        /// <summary>
        /// The call order is the fragment order in the fold. For example, a standalone SPTP to P1
        /// with blending on and APX off begins 'SPTP P1 CONT Vel=…', followed by tool and base. The
        /// final space ends the fold text.
        /// </summary>
        private void AppendFoldText([NotNull] ICodeGenerationContext foldTextScope)
        {
            IDictionary<string, ICommandParameter> parameters = foldTextScope.Parameters;
            AppendMovementPartToFold(foldTextScope);
            AppendBlendingToFold(foldTextScope);
            AppendVelocityToFold(foldTextScope);
            AppendFoldMovementData(foldTextScope);
            AppendAngleToFold(foldTextScope);
            AppendSyncDataToFold(foldTextScope);
            AppendToolToFold(parameters, foldTextScope);
            AppendBaseToFold(parameters, foldTextScope);
            AppendExternalTcpToFold(foldTextScope);
            AppendOrientationTypeToFold(foldTextScope, parameters);
            AppendCollisionDetectionToFold(foldTextScope);
            AppendSplineActionsToFold(foldTextScope);
            foldTextScope.Append(" ");
        }

        /// <summary>
        /// True when any field adds an assignment, when motion sync is set, or for any standalone
        /// motion. A true result can still leave the assignments scope empty if no builder step
        /// writes anything.
        /// </summary>
        private bool AssignmentsRequired()
        {
            if (VelocityFieldEnabled)
            {
                return true;
            }

            if (MovementParameterFieldEnabled)
            {
                return true;
            }

            if (CollisionDetectionFieldEnabled)
            {
                return true;
            }

            if (GetParameterValue("MotionSync", p => null as MotionSync) != null)
            {
                return true;
            }

            return !RunsInsideBlock;
        }

        /// <summary>
        /// Drives the visibility of CollisionDetectionSetNumber in IsParameterEnabled.
        /// </summary>
        private bool CollisionDetectionRequired()
        {
            return CollisionDetectionFieldEnabled || !RunsInsideBlock;
        }

        /// <summary>
        /// Optional statements each end with their own line break, so triggers, then the
        /// conditional stop, then constant velocity all come before the motion line.
        /// </summary>
        private void CreateContent([NotNull] ICodeGenerationContext context)
        {
            CreateSplineTriggers(context);
            CreateConditionalStop(context);
            CreateConstantVelocity(context);

            using (var scope = context.CreateScope("motion"))
            {
                CreateMovement(scope);
            }
        }

        /// <summary>
        /// Writes 'CONST_VEL &lt;type&gt; = &lt;path&gt;' plus an optional ' ONSTART', and only
        /// when the context supplies a constant velocity.
        /// </summary>
        private void CreateConstantVelocity([NotNull] ICodeGenerationContext context)
        {
            ConstantVelocity constantVelocity = context.GetConstantVelocity();

            if (constantVelocity == null)
            {
                return;
            }

            using (var scope = context.CreateScope("constantVelocity"))
            {
                scope.AppendInScope("keyword", "CONST_VEL");

                using (var typeScope = scope.CreateScope("type"))
                {
                    typeScope.AppendInScope("separator", " ");
                    typeScope.AppendInScope("keyword", constantVelocity.ConstantVelocityType);
                }

                using (var pathScope = scope.CreateScope("path"))
                {
                    pathScope.AppendInScope("equal", " = ");
                    pathScope.AppendInScope("value", constantVelocity.Path.ToString());
                }

                if (constantVelocity.OnStart)
                {
                    using (var onStartScope = scope.CreateScope("onStart"))
                    {
                        onStartScope.AppendInScope("separator", " ");
                        onStartScope.AppendInScope("keyword", "ONSTART");
                    }
                }

                scope.AppendLine();
            }
        }

        private void CreateSplineTriggers([NotNull] ICodeGenerationContext context)
        {
            // Materialised so the count can be checked and the sequence is enumerated only once.
            SplineTrigger[] splineTriggers = context.GetSplineTriggers().ToArray();

            if (splineTriggers.Length == 0)
            {
                return;
            }

            using (var scope = context.CreateScope("triggers"))
            {
                // Trigger scopes are numbered from 1, so the first trigger is trigger1 and the
                // second is trigger2.
                int i = 1;

                foreach (SplineTrigger splineTrigger in splineTriggers)
                {
                    using (var triggerScope = scope.CreateScope($"trigger{i}"))
                    {
                        splineTrigger.AppendTrigger(triggerScope);
                    }

                    i++;
                }
            }
        }

        /// <summary>
        /// Writes 'STOP WHEN PATH=&lt;path&gt;[ ONSTART] IF &lt;condition&gt;' on one line. Unlike
        /// the constant-velocity path, the equals sign here has no surrounding spaces.
        /// </summary>
        private void CreateConditionalStop([NotNull] ICodeGenerationContext context)
        {
            ConditionalStop conditionalStop = context.GetConditionalStop();

            if (conditionalStop == null)
            {
                return;
            }

            using (var scope = context.CreateScope("conditionalStop"))
            {
                scope.AppendInScope("keyword", "STOP WHEN");

                using (var pathScope = scope.CreateScope("path"))
                {
                    pathScope.AppendInScope("separator", " ");
                    pathScope.AppendInScope("keyword", "PATH");
                    pathScope.AppendInScope("equal", "=");
                    pathScope.AppendInScope("value", conditionalStop.Path.ToString());
                }

                if (conditionalStop.OnStart)
                {
                    using (var onStartScope = scope.CreateScope("onStart"))
                    {
                        onStartScope.AppendInScope("separator", " ");
                        onStartScope.AppendInScope("keyword", "ONSTART");
                    }
                }

                using (var conditionScope = scope.CreateScope("condition"))
                {
                    conditionScope.AppendInScope("separator", " ");
                    conditionScope.AppendInScope("if", "IF ");
                    conditionScope.AppendInScope("expression", conditionalStop.Condition);
                }

                scope.AppendLine();
            }
        }

        /// <summary>
        /// Empty hook that lets subclasses add an angle fragment after the movement data.
        /// </summary>
        protected virtual void AppendAngleToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
        }

        /// <summary>
        /// The MotionSync object writes its own fold text, and it is told whether the motion runs
        /// inside a block.
        /// </summary>
        protected virtual void AppendSyncDataToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
            var syncData = GetParameterValue("MotionSync", p => null as MotionSync);

            if (syncData == null)
            {
                return;
            }

            syncData.AppendToFold(foldTextScope, RunsInsideBlock);
        }

        /// <summary>
        /// Provides the velocity as string.
        /// </summary>
        /// <returns>The velocity as string.</returns>
        [NotNull]
        private string GetVelocityAsString()
        {
            if (IsCartesian())
            {
                // Cartesian motions read the path velocity and pass 2 as the default supplier;
                // joint motions below read the PTP velocity with 100.
                return ParameterDictionary.GetPathVelocityAsString(() => 2d);
            }

            return ParameterDictionary.GetPtpVelocityAsString(() => 100d);
        }

        [CanBeNull]
        private string GetVelocityUnit()
        {
            // Reads the unit from the same parameter that supplied the value, so a PTP velocity is
            // always paired with the PTP unit.
            return IsCartesian()
                ? ParameterDictionary["PathVelocity"].GetUnit()
                : ParameterDictionary["PtpVelocity"].GetUnit();
        }

        /// <summary>
        /// Convenience overload that always writes the leading ', ' separator.
        /// </summary>
        protected void AppendAssignment(
            IDictionary<string, ICommandParameter> parameters,
            ICodeGenerationContext context,
            string name,
            string value)
        {
            AppendAssignment(parameters, context, name, value, false);
        }

        protected virtual void AppendAssignment(
            IDictionary<string, ICommandParameter> parameters,
            ICodeGenerationContext context,
            string name,
            string value,
            bool isFirst)
        {
            // Each assignment gets its own scope named after the variable. Every assignment except
            // the first is preceded by ', ', for example ' WITH $VEL_AXIS[1] = SVEL_JOINT(…),
            // $TOOL = STOOL2(…)'.
            using (var assignmentScope = context.CreateScope(name))
            {
                if (!isFirst)
                {
                    assignmentScope.AppendInScope("separator", ", ");
                }

                assignmentScope.AppendInScope("name", name);
                assignmentScope.AppendInScope("equals", " = ");
                assignmentScope.AppendInScope("value", value);
            }
        }

        /// <summary>
        ///     Appends assignment for additional parameters.
        /// </summary>
        /// <param name="motionScope">The context to write into.</param>
        protected virtual void AppendAssignments([NotNull] ICodeGenerationContext motionScope)
        {
            // When no assignment is required, nothing is written, not even the assignments scope.
            if (!AssignmentsRequired())
            {
                return;
            }

            using (var additionalParameterScope = motionScope.CreateScope("assignments"))
            {
                // The builder call order fixes the output order: velocity, frame data, movement
                // data, collision detection, then motion sync.
                var builder = new AssignmentBuilder(this, additionalParameterScope);
                builder.AppendVelocity();
                builder.AppendFrameData();
                builder.AppendMovementData();
                builder.AppendCollisionDetection();
                builder.AppendMotionSync();
            }
        }

        /// <summary>
        /// Creates a base fold string.
        /// </summary>
        /// <param name="parameters">The parameters to build the base fold string from.</param>
        /// <param name="context">The code generation context.</param>
        protected virtual void AppendBaseToFold(
            [NotNull] IDictionary<string, ICommandParameter> parameters,
            [NotNull] ICodeGenerationContext context)
        {
            // Only standalone motions show the base. For example, index 2 with the name 'Table'
            // gives ' Base[2]:Table'.
            if (RunsInsideBlock)
            {
                return;
            }

            context.Append(" ");

            using (var scope = context.CreateScope("base"))
            {
                scope.AppendInScope("index", $"Base[{parameters.GetBaseIndex()}]");

                string baseName = parameters.GetBaseName();

                if (!string.IsNullOrWhiteSpace(baseName))
                {
                    // The base name is appended directly rather than in its own scope as the tool
                    // name is.
                    scope.Append(":" + baseName);
                }
            }
        }

        /// <summary>
        /// Adds ' C_Spl' to the motion line under the same conditions that show CONT or NEAR in the
        /// fold.
        /// </summary>
        protected virtual void AppendBlending([NotNull] ICodeGenerationContext context)
        {
            if (RunsInsideBlock)
            {
                return;
            }

            if (!ParameterDictionary.IsBlendingEnabled())
            {
                return;
            }

            using (var scope = context.CreateScope("blending"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("keyword", "C_Spl");
            }
        }

        /// <summary>
        /// A null set number writes ColDetect=OFF. A number writes ColDetect[n], plus ':name' when
        /// the parameter dictionary holds a non-blank set name; for example, 2 and 'Light' give '
        /// ColDetect[2]:Light'.
        /// </summary>
        protected virtual void AppendCollisionDetection(
            [NotNull] ICodeGenerationContext foldTextScope,
            int? collisionDetectionSetNumber = null)
        {
            using (var scope = foldTextScope.CreateScope("collisionDetection"))
            {
                scope.AppendInScope("separator", " ");

                if (collisionDetectionSetNumber != null)
                {
                    scope.AppendInScope("index", $"ColDetect[{collisionDetectionSetNumber}]");

                    string collisionDetectionSetName = ParameterDictionary.GetCollisionDetectionSetName();

                    if (!string.IsNullOrWhiteSpace(collisionDetectionSetName))
                    {
                        scope.AppendInScope("colon", ":");
                        scope.AppendInScope("name", collisionDetectionSetName);
                    }
                }
                else
                {
                    scope.AppendInScope("index", "ColDetect=OFF");
                }
            }
        }

        protected virtual void AppendFoldMovementData([NotNull] ICodeGenerationContext foldTextScope)
        {
            // The movement-data name appears in the fold only when the movement-parameter field is
            // enabled.
            if (!MovementParameterFieldEnabled)
            {
                return;
            }

            using (var scope = foldTextScope.CreateScope("movementData"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("name", foldTextScope.Parameters.GetMovementDataName());
            }
        }

        protected virtual void AppendFoldParameters([NotNull] ICodeGenerationContext foldParametersContext)
        {
            // Inside a block, the whole fold-parameters part is replaced by ';%{E}'. Standalone
            // motions keep it as generated.
            if (RunsInsideBlock)
            {
                foldParametersContext.Replace(";%{E}");
            }
        }

        /// <summary>
        /// The motion line starts with the keyword and the generated point variable name, not the
        /// point name shown in the fold.
        /// </summary>
        protected virtual void AppendMovementPart([NotNull] ICodeGenerationContext context)
        {
            context.AppendInScope("keyword", Movement);

            using (var scope = context.CreateScope("point"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("name", context.GetPointVariableName());
            }
        }

        protected virtual void AppendMovementPartToFold([NotNull] ICodeGenerationContext context)
        {
            context.AppendInScope("motion", Movement);
            context.Append(" ");

            string point = context.Parameters.GetPointName();

            // A global point is wrapped in angle brackets, so P1 becomes <P1>. A null name becomes
            // an empty fragment only for a non-global point.
            if (context.Parameters.IsGlobal())
            {
                context.AppendInScope("point", "<" + point + ">");
            }
            else
            {
                context.AppendInScope("point", point ?? string.Empty);
            }
        }

        protected virtual void AppendOrientationTypeToFold(
            [NotNull] ICodeGenerationContext foldTextScope,
            [NotNull] IDictionary<string, ICommandParameter> parameters)
        {
            // Only shown with the movement-parameter field enabled; without it, no ORI fragment is
            // written.
            if (!MovementParameterFieldEnabled)
            {
                return;
            }

            // #VAR is also the default supplied to GetValue, and for #VAR nothing is written.
            string oriType = parameters["OriType"].GetValue(() => "#VAR");

            // Matches case-insensitively: #CONSTANT becomes CONSTANT, #JOINT becomes WRIST_PTP,
            // and any other value is shown as stored, for example ' ORI=CONSTANT'.
            string GetFoldName(string value)
            {
                if (string.Equals(value, "#CONSTANT", StringComparison.OrdinalIgnoreCase))
                {
                    return "CONSTANT";
                }

                if (string.Equals(value, "#JOINT", StringComparison.OrdinalIgnoreCase))
                {
                    return "WRIST_PTP";
                }

                return value;
            }

            if (string.Equals(oriType, "#VAR", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            using (var scope = foldTextScope.CreateScope("oritype"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("label", "ORI");
                scope.AppendInScope("equals", "=");
                scope.AppendInScope("value", GetFoldName(oriType));
            }
        }

        /// <summary>
        /// Writes '; name=value' straight into the builder without a scope.
        /// </summary>
        protected virtual void AppendParameter(
            [NotNull] ICodeGenerationContext codeBuilder,
            [NotNull] IDictionary<string, ICommandParameter> parameters,
            string name,
            string value)
        {
            codeBuilder.Append($"; {name}={value}");
        }

        /// <summary>
        /// Standalone only: writes ' Tool[n]', plus ':name' in its own scope when the tool name is
        /// not blank.
        /// </summary>
        protected virtual void AppendToolToFold(
            [NotNull] IDictionary<string, ICommandParameter> parameters,
            [NotNull] ICodeGenerationContext context)
        {
            if (RunsInsideBlock)
            {
                return;
            }

            context.Append(" ");

            using (var scope = context.CreateScope("tool"))
            {
                scope.AppendInScope("index", $"Tool[{parameters.GetToolIndex()}]");

                string toolName = parameters.GetToolName();

                if (!string.IsNullOrWhiteSpace(toolName))
                {
                    scope.AppendInScope("name", ":" + toolName);
                }
            }
        }

        /// <summary>
        /// Shown for every standalone motion, and inside a block only with the velocity field
        /// enabled; the output is ' Vel=&lt;value&gt; &lt;unit&gt;'.
        /// </summary>
        protected virtual void AppendVelocityToFold([NotNull] ICodeGenerationContext foldTextScope)
        {
            if (!VelocityRequired())
            {
                return;
            }

            using (var velocityScope = foldTextScope.CreateScope("velocity"))
            {
                velocityScope.AppendInScope("separator", " ");
                velocityScope.AppendInScope("label", "Vel");
                velocityScope.AppendInScope("equal", "=");
                velocityScope.AppendInScope("value", GetVelocityAsString());
                velocityScope.AppendInScope("unit", " " + GetVelocityUnit());
            }
        }

        /// <summary>
        /// Chooses the $BASE expression from BaseType. EK and LK, matched case-insensitively, give
        /// nested calls on the frame's BASE_NO; anything else, including the NORMAL default, gives
        /// SBASE. For example, frame data FDAT1 yields SBASE(FDAT1.BASE_NO).
        /// </summary>
        protected virtual string ComputeBaseValue([NotNull] string frameDataName)
        {
            string baseType = GetParameterValue("BaseType", p => "NORMAL");

            if (string.Equals(baseType, "EK", StringComparison.OrdinalIgnoreCase))
            {
                return
                    $"EK(K_ROOT({frameDataName}.BASE_NO), K_TYPE({frameDataName}.BASE_NO), K_OFFS({frameDataName}.BASE_NO))";
            }

            if (string.Equals(baseType, "LK", StringComparison.OrdinalIgnoreCase))
            {
                return
                    $"LK(K_ROOT({frameDataName}.BASE_NO), K_ADDR({frameDataName}.BASE_NO), K_OFFS({frameDataName}.BASE_NO), K_TYPE({frameDataName}.BASE_NO))";
            }

            return $"SBASE({frameDataName}.BASE_NO)";
        }

        /// <summary>
        /// Default variable set for the motion keyword. Subclasses may replace it, as SPTP does.
        /// </summary>
        protected virtual void CreateVariables(IVariableGenerationContext context)
        {
            context.CreateVariablesFor(Movement);

            // Motions ending in CIRC with movement parameters enabled also initialise circular
            // mode on the '@movementData' variable. This happens only if that variable's value is
            // an IKrlLDat; otherwise the step is skipped.
            if (Movement.EndsWith("CIRC", StringComparison.OrdinalIgnoreCase) &&
                MovementParameterFieldEnabled)
            {
                if (context.GetValue<IVariable>("@movementData").Value is IKrlLDat movementData)
                {
                    movementData.InitCircMode();
                }
            }
        }

        /// <summary>
        /// Motion line order is keyword and point, then the WITH assignments, then ' C_Spl', then
        /// the line break, for example 'SPTP &lt;point&gt; WITH $VEL_AXIS[1] = … C_Spl'.
        /// </summary>
        protected virtual void CreateMovement([NotNull] ICodeGenerationContext motionScope)
        {
            AppendMovementPart(motionScope);
            AppendAssignments(motionScope);
            AppendBlending(motionScope);
            motionScope.AppendLine();
        }

        /// <summary>
        /// Provides the point name.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="isGlobal">
        /// Defines if the point name is global (encapsulated in spec brackets).
        /// </param>
        /// <returns>The point name.</returns>
        [NotNull]
        protected virtual string GetPointName([NotNull] string pointName, bool isGlobal)
        {
            // A null name throws instead of producing '<>'. A global P1 becomes <P1>; a non-global
            // name is returned unchanged.
            if (pointName == null)
            {
                throw new ArgumentNullException(nameof(pointName));
            }

            if (!isGlobal)
            {
                return pointName;
            }

            return "<" + pointName + ">";
        }

        /// <summary>
        /// Defines if a parameter is visible in an external UI.
        /// </summary>
        /// <param name="parameter">The parameter to check.</param>
        protected override bool IsParameterEnabled(ICommandParameter parameter)
        {
            // Visibility of each named parameter is tied to its rule: both velocities follow
            // VelocityRequired, movement data follows MovementDataRequired, and the collision set
            // follows CollisionDetectionRequired.
            if (string.Equals(parameter.Name, "PathVelocity"))
            {
                return VelocityRequired();
            }

            if (string.Equals(parameter.Name, "PtpVelocity"))
            {
                return VelocityRequired();
            }

            if (string.Equals(parameter.Name, "MovementDataName"))
            {
                return MovementDataRequired();
            }

            if (string.Equals(parameter.Name, "CollisionDetectionSetNumber"))
            {
                return CollisionDetectionRequired();
            }

            if (string.Equals(parameter.Name, "SplineLogicName"))
            {
                // The spline-logic name is visible only when some spline action is active.
                return AnySplineActionsActive();
            }

            if (string.Equals(parameter.Name, "SyncList"))
            {
                // SyncList is hidden inside a block, matching AppendMotionSync, which writes
                // $Sync_List only for standalone motions.
                return !RunsInsideBlock;
            }

            // Parameters owned by a spline trigger let that trigger decide their visibility.
            if (parameter.Container is SplineTrigger splineTrigger)
            {
                return splineTrigger.IsParameterEnabled(parameter);
            }

            // Any other parameter is visible exactly when it has a value.
            return parameter.Value != null;
        }

        /// <summary>
        /// True when spline actions exist and have a conditional stop, a constant velocity, or
        /// enabled triggers. Null triggers count as not enabled.
        /// </summary>
        private bool AnySplineActionsActive()
        {
            SplineActions splineActions = ParameterDictionary.GetSplineActions();

            if (splineActions == null)
            {
                return false;
            }

            return splineActions.ConditionalStop != null ||
                splineActions.ConstantVelocity != null ||
                splineActions.SplineTriggers?.Enabled == true;
        }

        /// <summary>
        /// Movement data always matters for a standalone motion; inside a block, only when the
        /// field is enabled.
        /// </summary>
        private bool MovementDataRequired()
        {
            return MovementParameterFieldEnabled || !RunsInsideBlock;
        }

        /// <summary>
        /// Inside a block, the blending comment is emptied, just as no blending keyword is written
        /// there.
        /// </summary>
        private void HideBlendingParameter([NotNull] ICodeGenerationContext scope)
        {
            if (RunsInsideBlock)
            {
                scope.Replace(string.Empty);
            }
        }

        private void Initialize([NotNull] ICodeGenerationInitializationContext context)
        {
            // Publishes RunsInsideBlock to the generation context under the key
            // 'InsideSplineBlock'.
            context.SetValue("InsideSplineBlock", RunsInsideBlock);
        }

        /// <summary>
        /// Velocity is always needed for a standalone motion; inside a block, only when the field
        /// is enabled.
        /// </summary>
        private bool VelocityRequired()
        {
            return !RunsInsideBlock || VelocityFieldEnabled;
        }

        /// <summary>
        /// Builds the WITH clause for one motion line. A fresh instance is made per
        /// AppendAssignments call, because WithAppended and IsFirstParameter track state for that
        /// line only.
        /// </summary>
        private class AssignmentBuilder
        {
            private readonly ICodeGenerationContext scope;
            private readonly SplineCodeGenerator codeGenerator;

            /// <summary>
            /// Becomes true once ' WITH ' is written, so the keyword appears at most once per line.
            /// </summary>
            private bool WithAppended { get; set; }

            /// <summary>
            /// True until the first assignment, which is written without the ', ' separator.
            /// </summary>
            private bool IsFirstParameter { get; set; }

            private bool FrameDataAvailable { get; }

            private bool MovementDataAvailable { get; }

            private string FrameDataName { get; }

            private string MovementDataName { get; }

            public AssignmentBuilder(SplineCodeGenerator codeGenerator, ICodeGenerationContext scope)
            {
                this.codeGenerator = codeGenerator ?? throw new ArgumentNullException(nameof(codeGenerator));
                this.scope = scope ?? throw new ArgumentNullException(nameof(scope));
                // Both names are looked up once here. The Available flags gate AppendFrameData and
                // the standalone branch of AppendMovementData.
                FrameDataAvailable = scope.TryGetFrameDataName(out string frameDataName);
                FrameDataName = frameDataName;
                MovementDataAvailable = scope.TryGetMovementDataName(out string movementDataName);
                MovementDataName = movementDataName;
                IsFirstParameter = true;
            }

            public void AppendCollisionDetection()
            {
                // With the collision-detection field off, no collision assignment is written, even
                // for a standalone motion.
                if (!codeGenerator.CollisionDetectionFieldEnabled)
                {
                    return;
                }

                int colDetNumber = scope.Parameters.GetCollisionDetectionSetNumber();

                if (codeGenerator.RunsInsideBlock)
                {
                    // Inside a block, zero or negative set numbers become -1, so 0 gives
                    // USE_CM_PRO_VALUES(-1) while 3 stays 3. Outside a block, the number is used
                    // exactly as read.
                    colDetNumber = colDetNumber <= 0 ? -1 : colDetNumber;
                }

                AppendAssignment("$COLLMON_TOL_PRO[1]",
                    $"USE_CM_PRO_VALUES({colDetNumber})");
            }

            public void AppendMotionSync()
            {
                var syncData = codeGenerator.GetParameterValue("MotionSync", p => null as MotionSync);

                if (syncData != null)
                {
                    // SyncId is wrapped in double quotes to form a string literal.
                    AppendAssignment("$Sync_Id[]", "\"" + syncData.SyncId + "\"");

                    // Inside a block, only the sync id is assigned. Standalone motions also get
                    // $Sync_List, built as a KrlBitMask over SyncList.
                    if (codeGenerator.RunsInsideBlock)
                    {
                        return;
                    }

                    AppendAssignment("$Sync_List", new KrlBitMask(syncData.SyncList).ToString());
                }
            }

            public void AppendFrameData()
            {
                // Writes four frame assignments from the same frame-data name; only $BASE varies,
                // by base type.
                if (FrameDataAvailable)
                {
                    AppendAssignment("$TOOL", $"STOOL2({FrameDataName})");
                    AppendAssignment("$BASE", codeGenerator.ComputeBaseValue(FrameDataName));
                    AppendAssignment("$IPO_MODE", $"SIPO_MODE({FrameDataName}.IPO_FRAME)");
                    AppendAssignment("$LOAD", $"SLOAD({FrameDataName}.TOOL_NO)");
                }
            }

            public void AppendMovementData()
            {
                // Inside a block, movement data is assigned only with the movement-parameter field
                // enabled. These sets use $EX_AX_IGNORE where the standalone sets use $APO.
                if (codeGenerator.RunsInsideBlock)
                {
                    if (codeGenerator.MovementParameterFieldEnabled)
                    {
                        // Cartesian here means the keyword does not end in PTP, so SPTP takes the
                        // joint branch.
                        if (IsCartesianMovement())
                        {
                            AppendAssignment("$ACC", $"SACC_CP({MovementDataName})");
                            AppendAssignment("$ORI_TYPE", $"SORI_TYP({MovementDataName})");
                            AppendAssignment("$EX_AX_IGNORE", $"S_EXAX_IGN({MovementDataName})");
                            AppendAssignment("$JERK", $"SJERK({MovementDataName})");
                        }
                        else
                        {
                            AppendAssignment("$ACC_AXIS[1]", $"SACC_JOINT({MovementDataName})");
                            AppendAssignment("$GEAR_JERK[1]", $"SGEAR_JERK({MovementDataName})");
                            AppendAssignment("$EX_AX_IGNORE", $"S_EXAX_IGN2({MovementDataName})");
                        }
                    }
                }
                else if (MovementDataAvailable)
                {
                    if (IsCartesianMovement())
                    {
                        AppendAssignment("$ACC", $"SACC_CP({MovementDataName})");
                        AppendAssignment("$ORI_TYPE", $"SORI_TYP({MovementDataName})");
                        AppendAssignment("$APO", $"SAPO({MovementDataName})");
                        AppendAssignment("$JERK", $"SJERK({MovementDataName})");
                    }
                    else
                    {
                        AppendAssignment("$ACC_AXIS[1]", $"SACC_JOINT({MovementDataName})");
                        AppendAssignment("$APO", $"SAPO_PTP({MovementDataName})");
                        AppendAssignment("$GEAR_JERK[1]", $"SGEAR_JERK({MovementDataName})");
                    }
                }
            }

            public void AppendVelocity()
            {
                // A velocity assignment is written only with the field enabled. Keywords ending in
                // PTP assign $VEL_AXIS[1]; all others assign $VEL.
                if (codeGenerator.VelocityFieldEnabled)
                {
                    // With movement parameters, the path form also passes the movement-data name
                    // as a third argument and leaves the second empty, as in SVEL_CP(<vel>, ,
                    // <ldat>); the PTP form is the same in both branches.
                    if (codeGenerator.MovementParameterFieldEnabled)
                    {
                        if (codeGenerator.Movement.EndsWith("PTP", StringComparison.OrdinalIgnoreCase))
                        {
                            AppendAssignment(
                                "$VEL_AXIS[1]",
                                $"SVEL_JOINT({scope.Parameters.GetPtpVelocityAsString(1, () => 100d)})");
                        }
                        else
                        {
                            AppendAssignment(
                                "$VEL",
                                $"SVEL_CP({scope.Parameters.GetPathVelocityAsString(1, () => 2d)}, , {MovementDataName})");
                        }
                    }
                    else
                    {
                        if (codeGenerator.Movement.EndsWith("PTP", StringComparison.OrdinalIgnoreCase))
                        {
                            AppendAssignment(
                                "$VEL_AXIS[1]",
                                $"SVEL_JOINT({scope.Parameters.GetPtpVelocityAsString(1, () => 100d)})");
                        }
                        else
                        {
                            AppendAssignment(
                                "$VEL",
                                $"SVEL_CP({scope.Parameters.GetPathVelocityAsString(1, () => 2d)})");
                        }
                    }
                }
            }

            private void AppendAssignment(string name, string value)
            {
                // ' WITH ' is written only before the first assignment of the line.
                if (!WithAppended)
                {
                    scope.AppendInScope("with", " WITH ");
                    WithAppended = true;
                }

                // Delegates to the generator's overridable AppendAssignment, passing the
                // first-parameter flag so subclass overrides shape each item.
                codeGenerator.AppendAssignment(scope.Parameters, scope, name, value, IsFirstParameter);
                IsFirstParameter = false;
            }

            private bool IsCartesianMovement()
            {
                // Decided by keyword suffix, not by IsCartesian: any keyword that does not end in
                // PTP counts as Cartesian.
                return !codeGenerator.Movement.EndsWith("PTP", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
