/*
 * Provides the shared pipeline for motion commands. The constructor registers callbacks for
 * variables, fold text and content, and subclasses shape the output by overriding Movement and the
 * virtual steps. Content is built in a fixed order: assignments from GetAssignments; then a calls
 * scope with BAS, SET_CD_PARAMS and an optional motion sync command; then the motion statement.
 * Fold text is built from the same parameters: movement and point, blending, velocity, hop or
 * movement data, motion sync, tool and base, external TCP and collision detection. "HOP" switches
 * the fold layout, and a Movement containing "PTP" selects PTP velocity and units.
 */
using Landalia.TechnologyCore.ParameterAttributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public abstract class MotionCodeGenerator
          : ExtendableInlineFormCodeGenerator
          , IMotionCodeGenerator
    {
        /// <summary>
        /// EnsureRequiredParameters runs before the base constructor receives the dictionary, so it
        /// has to be static: instance methods can't be called from a constructor initializer.
        /// </summary>
        protected MotionCodeGenerator(IDictionary<string, ICommandParameter> parameters)
            : base(EnsureRequiredParameters(parameters))
        {
            this.RegisterVariableCreationCallback(this.CreateVariables);
            this.RegisterFoldTextCallback(this.AppendFoldText);
            this.RegisterContentCallback(this.CreateContent);
        }

        /// <summary>
        /// Read by the fold text, the motion statement, variable creation and IsCartesian. "HOP"
        /// and names containing "PTP" change the output.
        /// </summary>
        public abstract string Movement { get; }

        protected virtual void AppendPoints(ICodeGenerationContext context)
        {
            using (var point = context.CreateScope("point"))
            {
                point.AppendInScope("separator", " ");
                var name = context.Parameters.GetPointName();
                // Global points are wrapped in angle brackets, e.g. P1 shows as <P1>. Otherwise a
                // null name becomes empty text.
                if (point.Parameters.IsGlobal())
                {
                    point.AppendInScope("name", "<" + name + ">");
                } 
                else
                {
                    point.AppendInScope("name", name ?? "");
                }
            }
        }

        protected virtual void CreateAssignments(ICodeGenerationContext context)
        {
            // Each pair gets its own child scope named after its key, producing lines such as
            // $BWDSTART = FALSE in the order GetAssignments yields them.
            using (var assignments = context.CreateScope("assignments"))
            {
                foreach (var assignment in this.GetAssignments(context))
                {
                    using (var scope = assignments.CreateScope(assignment.Key))
                    {
                        scope.AppendInScope("name", assignment.Key);
                        scope.AppendInScope("equal", " = ");
                        scope.AppendInScope("value", assignment.Value);
                        scope.AppendLine();
                    }
                }
            }
        }

        protected virtual void CreateBasStatement(ICodeGenerationContext context, ICodeGenerationContext callsScope)
        {
            using (var basScope = callsScope.CreateScope("bas"))
            {
                basScope.AppendInScope("name", "BAS");
                basScope.AppendInScope("braceOpen", "(");
                using (var parameters = basScope.CreateScope("parameters"))
                {
                    parameters.AppendInScope("command", "#CP_PARAMS");
                    parameters.AppendInScope("separator", ", ");
                    // Format 1 is passed here, while the fold text calls GetVelocityAsString
                    // without a format.
                    parameters.AppendInScope("parameter", this.GetVelocityAsString(context, 1));
                }
                basScope.AppendInScope("braceClose", ")");
                basScope.AppendLine();
            }
        }

        protected virtual void CreateCalls(ICodeGenerationContext context)
        {
            using (var calls = context.CreateScope("calls"))
            {
                // The order inside calls is BAS, then SET_CD_PARAMS, then the motion sync command
                // when one is set.
                this.CreateBasStatement(context, calls);
                CreateCollisionDetectionCall(context, calls);
                this.AppendMotionSyncCommand(calls);
            }
        }

        protected virtual void AppendMotionSyncCommand(ICodeGenerationContext callsScope)
        {
            // Falls back to null, so commands without a MotionSync value emit no sync command.
            MotionSync motionSync = this.GetParameterValue("MotionSync", p => (MotionSync)null);
            if(motionSync is not null)
            {
                motionSync.AppendSyncCommand(callsScope);
            }
        }

        protected virtual void CreateMotionStatement(ICodeGenerationContext context)
        {
            using (var motionScope = context.CreateScope("motion"))
            {
                motionScope.AppendInScope("type", this.Movement);
                this.CreatePoints(motionScope);
                // Blending parameters follow the points only when blending is enabled; the newline
                // closes the motion line in both cases.
                if (context.Parameters.IsBlendingEnabled())
                {
                    using (var blending = motionScope.CreateScope("blending"))
                    {
                        GenerateBlendingParameters(blending);
                    }
                }
                motionScope.AppendInScope("newline", Environment.NewLine);
            }
        }

        protected virtual void CreatePoints(ICodeGenerationContext motionScope)
        {
            using (var point = motionScope.CreateScope("point"))
            {
                point.AppendInScope("separator", " ");
                point.AppendInScope("variable", motionScope.GetPointVariableName());
            }
        }

        protected virtual void CreateVariables(IVariableGenerationContext context)
        {
            // Marks the context as outside a spline block before creating the variables for this
            // movement type.
            context.SetValue("InsideSplineBlock", false);
            context.CreateVariablesFor(this.Movement);
        }

        protected virtual void GenerateBlendingParameters(ICodeGenerationContext blendingScope)
        {
            using (var accuracy = blendingScope.CreateScope("firstBlendingParameter"))
            {
                accuracy.AppendInScope("separator", " ");
                // The first parameter is C_Apx when approximation is enabled and C_Dis otherwise;
                // the second is always C_Dis.
                accuracy.AppendInScope("value", blendingScope.Parameters.IsApxEnabled() ? "C_Apx" : "C_Dis");
            }
            using (var blending = blendingScope.CreateScope("secondBlendingParameter"))
            {
                blending.AppendInScope("separator", " ");
                blending.AppendInScope("value", "C_Dis");
            }
        }

        /// <summary>
        /// Subclasses override this to change or drop assignments; HopCodeGenerator keeps FDAT_ACT
        /// but not LDAT_ACT.
        /// </summary>
        protected virtual IEnumerable<KeyValuePair<string, string>> GetAssignments(ICodeGenerationContext context)
        {
            yield return new KeyValuePair<string, string>("$BWDSTART", "FALSE");
            yield return new KeyValuePair<string, string>("LDAT_ACT", context.GetMovementDataName());
            yield return new KeyValuePair<string, string>("FDAT_ACT", context.GetFrameDataName());
        }

        protected bool IsCartesian()
        {
            // A Movement containing "PTP" in any letter case counts as non-Cartesian, e.g. "LIN"
            // gives true and "PTP" gives false.
            return this.Movement.IndexOf("PTP", StringComparison.OrdinalIgnoreCase) < 0;
        }

        /// <summary>
        /// A parameter is enabled exactly when it has a value; null counts as disabled.
        /// </summary>
        protected override bool IsParameterEnabled(ICommandParameter parameter)
        {
            return parameter.Value is not null;
        }

        private static void CreateCollisionDetectionCall(ICodeGenerationContext context, ICodeGenerationContext callsScope)
        {
            // SET_CD_PARAMS is emitted for every set number, including 0, whereas the fold text
            // shows ColDetect only when the number is above 0.
            var setNumber = context.Parameters.GetCollisionDetectionSetNumber();
            using (var setCdParams = callsScope.CreateScope("setCdParams"))
            {
                setCdParams.AppendInScope("name", "SET_CD_PARAMS");
                setCdParams.Append(" (");
                setCdParams.AppendInScope("parameter", setNumber.ToString());
                setCdParams.Append(")");
                setCdParams.AppendLine();
            }
        }

        private static IDictionary<string, ICommandParameter> EnsureRequiredParameters(IDictionary<string, ICommandParameter> parameters)
        {
            return parameters.EnsurePointName();
        }

        private void AppendFoldText(ICodeGenerationContext foldTextScope)
        {
            var parameters = foldTextScope.Parameters;
            this.AppendMovementPart(foldTextScope);
            if (parameters.IsBlendingEnabled())
            {
                using (var blending = foldTextScope.CreateScope("blending"))
                {
                    blending.AppendInScope("separator", " ");
                    // Shows NEAR when approximation is enabled and CONT otherwise; without
                    // blending the whole scope is skipped.
                    blending.AppendInScope("name", parameters.IsApxEnabled() ? "NEAR" : "CONT");
                }
            }

            using (var vel = foldTextScope.CreateScope("velocity"))
            {
                if (this.Movement == "HOP")
                {
                    vel.AppendInScope("separator", " ");
                    vel.AppendInScope("label", "Vel_Transfer");
                    vel.AppendInScope("equal", "=");
                    vel.AppendInScope("value", foldTextScope.Parameters.GetTransferVelocityAsString());
                    // The indexer throws KeyNotFoundException when "HopTransferVelocity" is
                    // missing, so HOP parameter sets must include it.
                    vel.AppendInScope("unit", " " + parameters["HopTransferVelocity"].GetUnit());
                }
                else
                {
                    vel.AppendInScope("separator", " ");
                    vel.AppendInScope("label", "Vel");
                    vel.AppendInScope("equal", "=");
                    vel.AppendInScope("value", this.GetVelocityAsString(foldTextScope));
                    vel.AppendInScope("unit", " " + GetUnit(parameters));
                }
            }

            // Same "HOP" test as the velocity block; other movements show the movement data name
            // instead of the hop data name.
            if (this.Movement == "HOP")
            {
                using (var hopData = foldTextScope.CreateScope("hopData"))
                {
                    hopData.AppendInScope("separator", " ");
                    hopData.AppendInScope("name", parameters.GetHopDataName());
                    if (parameters.GetHopMoveIndirect() == true)
                    {
                        hopData.AppendInScope("separator", " ");
                        hopData.AppendInScope("label", "Move_Indirect");
                    }
                }
            }
            else
            {
                using (var movementData = foldTextScope.CreateScope("movementData"))
                {
                    movementData.AppendInScope("separator", " ");
                    movementData.AppendInScope("name", parameters.GetMovementDataName());
                }
            }

            // A MotionSync, when set, appends itself to the fold with runsInsideBlock set to true.
            this.GenerateFoldMotionSyncPart(foldTextScope);

            GenerateFoldToolBasePart(parameters, foldTextScope);

            if (parameters.IsExternalTcp())
            {
                using (var externalTcp = foldTextScope.CreateScope("externalTcp"))
                {
                    externalTcp.AppendInScope("separator", " ");
                    externalTcp.AppendInScope("label", "extTCP");
                }
            }

            var collisionDetectionSetNumber = parameters.GetCollisionDetectionSetNumber();
            // Zero or negative set numbers hide this part. A name follows after a colon only when
            // it is non-blank, e.g. ColDetect[2]:Heavy.
            if (collisionDetectionSetNumber > 0)
            {
                using (var av = foldTextScope.CreateScope("collisionDetection"))
                {
                    av.AppendInScope("separator", " ");
                    av.AppendInScope("index", string.Format("ColDetect[{0}]", collisionDetectionSetNumber));
                    var setName = parameters.GetCollisionDetectionSetName();
                    if (!string.IsNullOrWhiteSpace(setName))
                    {
                        av.AppendInScope("colon", ":");
                        av.AppendInScope("name", setName);
                    }
                }
            }

            foldTextScope.Append(" ");
        }

        private void AppendMovementPart(ICodeGenerationContext context)
        {
            context.AppendInScope("motion", this.Movement);
            this.AppendPoints(context);
        }

        /// <summary>
        /// Content order is fixed: assignments, then calls, then the motion statement.
        /// </summary>
        private void CreateContent(ICodeGenerationContext context)
        {
            this.CreateAssignments(context);
            this.CreateCalls(context);
            this.CreateMotionStatement(context);
        }

        /// <summary>
        /// The tool part starts with its own separator but the base part does not, so this explicit
        /// space keeps them apart, e.g. " Tool[1]:Gripper Base[0]".
        /// </summary>
        private void GenerateFoldToolBasePart(IDictionary<string, ICommandParameter> parameters, ICodeGenerationContext context)
        {
            GenerateFoldToolPart(parameters, context);
            context.Append(" ");
            GenerateFoldBasePart(parameters, context);
        }

        protected virtual void GenerateFoldMotionSyncPart(ICodeGenerationContext context)
        {
            MotionSync motionSync = this.GetParameterValue("MotionSync", p => (MotionSync)null);
            if(motionSync is not null)
            {
                motionSync.AppendToFold(context, runsInsideBlock: true);
            }
        }

        private static void GenerateFoldBasePart(IDictionary<string, ICommandParameter> parameters, ICodeGenerationContext context)
        {
            using (var baseScope = context.CreateScope("base"))
            {
                using (var baseIndex = baseScope.CreateScope("label"))
                {
                    baseIndex.AppendInScope("name", "Base");
                    baseIndex.AppendInScope("braceOpen", "[");
                    baseIndex.AppendInScope("index", string.Format("{0}", parameters.GetBaseIndex()));
                    baseIndex.AppendInScope("braceClose", "]");
                }
                var baseName = parameters.GetBaseName();
                // Base names that are null, empty or whitespace are left out together with their
                // colon; GenerateFoldToolPart handles tool names the same way.
                if (!string.IsNullOrWhiteSpace(baseName))
                {
                    baseScope.AppendInScope("colon", ":");
                    baseScope.AppendInScope("name", baseName);
                }
            }
        }

        private static void GenerateFoldToolPart(IDictionary<string, ICommandParameter> parameters, ICodeGenerationContext context)
        {
            using (var toolScope = context.CreateScope("tool"))
            {
                toolScope.AppendInScope("separator", " ");
                using (var toolIndex = toolScope.CreateScope("label"))
                {
                    toolIndex.AppendInScope("name", "Tool");
                    toolIndex.AppendInScope("braceOpen", "[");
                    toolIndex.AppendInScope("index", string.Format("{0}", parameters.GetToolIndex()));
                    toolIndex.AppendInScope("braceClose", "]");
                }
                var toolName = parameters.GetToolName();
                if (!string.IsNullOrWhiteSpace(toolName))
                {
                    toolScope.AppendInScope("colon", ":");
                    toolScope.AppendInScope("name", toolName);
                }
            }
        }

        /// <summary>
        /// A "Velocity" parameter decides the unit when present; otherwise PTP movements use % and
        /// all others m/s.
        /// </summary>
        private string GetUnit(IDictionary<string, ICommandParameter> parameters)
        {
            if (parameters.TryGetValue("Velocity", out var velocity))
            {
                return velocity.GetUnit();
            }

            if (!this.IsCartesian())
            {
                return "%";
            }

            return "m/s";
        }

        /// <summary>
        /// Cartesian movements read the path velocity with 2 as the fallback value, and PTP
        /// movements read the PTP velocity with 100. The format argument is forwarded unchanged and
        /// is null when called for the fold text.
        /// </summary>
        private string GetVelocityAsString(ICodeGenerationContext context, int? format = null)
        {
            if (this.IsCartesian())
            {
                return context.Parameters.GetPathVelocityAsString(format, () => 2);
            }

            return context.Parameters.GetPtpVelocityAsString(format, () => 100);
        }
    }
}
