/*
 * Reads the KRL statements of one spline element back into the parameters of an inline form.
 * FromKrl works in a fixed order: BeforeParameterImport fills base type, spline actions and motion
 * sync, the base importer handles the generic parameters, AfterParameterImport is a hook, and
 * ImportVariables resolves point, frame and movement data variables and then recomputes
 * visibility. Import with block data sets SplineBlockData for that one call and clears it
 * afterwards. While it is set, frame data comes from the block and field visibility follows the
 * block's enable flags. Most setters skip, without error, any parameter the form does not define.
 */
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BelneVel.Krl2.DataModel;

    public class SingleSplineParameterImporter : DefaultKrlParameterImporter, ISplineElementImporter {
        /// <summary>
        /// Pairs the first movement statement with the point name used to find the element's frame
        /// variable. IsValid needs both a movement and a non-empty name.
        /// </summary>
        private class SplineInfo {
            public SplineInfo(IKrlMovementStatement movement) {
                Movement = movement;
            }

            public bool IsValid => Movement != null && !string.IsNullOrEmpty(PointName);
            public IKrlMovementStatement Movement { get; }
            public string PointName { get; set; }
        }

        public SingleSplineParameterImporter([NotNull] IParameterContainer inlineForm) : base(inlineForm) {
        }

        /// <summary>
        /// Block data is visible to the import steps only during this call; a plain FromKrl call
        /// runs with SplineBlockData null, as a standalone element.
        /// </summary>
        public void Import(IEnumerable<IKrlStatement> krlStatements, ISplineBlockData splineBlockData) {
            SplineBlockData = splineBlockData;
            Import(krlStatements);
            SplineBlockData = null;
        }

        protected ISplineBlockData SplineBlockData { get; private set; }

        public override void FromKrl(IEnumerable<IKrlStatement> statements) {
            // Materialised once so every later pass works on the same array and a lazy source is
            // not enumerated repeatedly.
            var krlStatements = statements.ToArray();
            BeforeParameterImport(krlStatements);
            base.FromKrl(krlStatements);
            AfterParameterImport(krlStatements);
            // Runs last because it ends by updating visibility from flags such as
            // VelocityFieldEnabled, which must already hold their imported values.
            ImportVariables(krlStatements);
        }

        /// <summary>
        ///     Called after importing all spline element parameters from KRL.
        /// </summary>
        /// <param name="statements"> The statements belonging to the spline element. </param>
        protected virtual void AfterParameterImport(IKrlStatement[] statements) { }

        /// <summary>
        ///     Called before importing all spline element parameters from KRL.
        /// </summary>
        /// <param name="statements"> The statements belonging to the spline element. </param>
        protected virtual void BeforeParameterImport([NotNull] IKrlStatement[] statements) {
            // The base type is read from the spline segment itself, so it comes before the
            // parameter-specific imports.
            ImportBaseType(statements);

            // Not every form defines SplineActions or MotionSync; a missing parameter simply skips
            // that part.
            ICommandParameter splineActionParameter = InlineForm.GetParameter("SplineActions");
            if (splineActionParameter != null) {
                ImportSplineActions(splineActionParameter, statements);
            }

            ICommandParameter motionSyncParameter = InlineForm.GetParameter("MotionSync");
            if (motionSyncParameter != null) {
                MotionSync.ImportMotionSync(motionSyncParameter, statements);
            }
        }

        /// <summary>
        ///     Imports the specified <see cref="IKrlLDat" /> structure.
        /// </summary>
        /// <param name="lDat">The l dat.</param>
        protected virtual void ImportLDat([CanBeNull] IKrlLDat lDat) {
            // A declaration without a data value leaves every movement parameter unchanged.
            if (lDat == null) {
                return;
            }
            // SetParameter writes a selector result only when it is not null, so fields absent
            // from the LDAT keep the form's current value.
            SetParameter("Acceleration", lDat, x => x.Acceleration);
            // Stored as a KRL enum literal: the orientation type, or its default when unset, gets
            // a leading '#' and is upper-cased, so a value printing as Constant becomes #CONSTANT.
            // The string is never null, so this parameter is always overwritten.
            SetParameter("OriType", lDat, x => string.Format("#{0}", x.OrientationType.GetValueOrDefault()).ToUpperInvariant());
            SetParameter("ApproximationDistance", lDat, x => x.ApproximationDistance);
            SetParameter("AxisVelocity", lDat, x => x.AxisVelocity);
            SetParameter("AxisAcceleration", lDat, x => x.AxisAcceleration);
        }

        /// <summary>
        ///     Imports the specified <see cref="IKrlPDat" /> structure.
        /// </summary>
        /// <param name="pDat">The p dat.</param>
        protected virtual void ImportPDat([CanBeNull] IKrlPDat pDat) {
            if (pDat == null) {
                return;
            }
            // A PDAT supplies only acceleration and approximation distance; the other LDAT fields
            // are not touched.
            SetParameter("Acceleration", pDat, x => x.Acceleration);
            SetParameter("ApproximationDistance", pDat, x => x.ApproximationDistance);
        }

        protected virtual void ImportPositions([NotNull] IKrlStatement[] krlStatements) {
            // Only the first movement statement is used; without one, neither Point nor HelpPoint
            // changes.
            IKrlMovementStatement krlMovementStatement = krlStatements.OfType<IKrlMovementStatement>().FirstOrDefault();
            if (krlMovementStatement == null) {
                return;
            }
            IKrlIdentifierReference point;
            // The point is imported only when it is a plain identifier whose declaration is a
            // variable; any other point expression leaves Point unchanged.
            if (krlMovementStatement.Point.TryGetIdentifierReference(out point)) {
                var variable = point.GetDeclaration() as IVariableDeclaration;
                if (variable != null) {
                    ImportPointValue(variable, "Point");
                }
            }
            // Only movements implementing IKrlHelpPointMovement have a second point; it is written
            // to HelpPoint by the same rules.
            IKrlHelpPointMovement helpPointMovement = krlMovementStatement as IKrlHelpPointMovement;
            if (helpPointMovement != null && helpPointMovement.HelpPoint.TryGetIdentifierReference(out point)) {
                var variable = point.GetDeclaration() as IVariableDeclaration;
                if (variable != null) {
                    ImportPointValue(variable, "HelpPoint");
                }
            }
        }

        protected virtual void ImportSplineActions([NotNull] ICommandParameter splineActionsParameter, IKrlStatement[] statements) {
            // A fresh SplineActions object replaces the old value, so actions from an earlier
            // import do not survive. Triggers, conditional stop and constant velocity are then
            // filled into it.
            SplineActions splineActions = ResetSplineActions(splineActionsParameter);

            ImportSplineTriggers(splineActions, statements);
            ImportConditionalStop(splineActions, statements);
            ImportConstantVelocity(splineActions, statements);
        }

        protected virtual void ImportVariables(IKrlStatement[] krlStatements) {
            // The spline info is built before positions are imported, and frame data is read
            // before movement data. The visibility update comes last because it depends on
            // SplineBlockData and the flags set above.
            SplineInfo splineInfo = ComputeSplineInfo(krlStatements);
            ImportPositions(krlStatements);
            ImportFrameData(splineInfo);
            ImportMovementData(splineInfo);

            UpdateParameterVisibility();
        }

        /// <summary>
        /// Assignment is checked before call, so a trigger carrying both is classified by its
        /// assignment. $OUT (case-insensitive) gives OUT, e.g. $OUT[5]=TRUE, and other targets give
        /// ASSIGNMENT. PULSE gives PULSE and other functions give CALL. A trigger with neither
        /// throws NotSupportedException, which propagates out of ImportSplineTriggers.
        /// </summary>
        private static string ComputeTriggerType([NotNull] IKrlTrigger krlTrigger) {
            if (krlTrigger.Assignment?.IdReference?.Name != null) {
                if (string.Equals(krlTrigger.Assignment.IdReference.Name, "$OUT", StringComparison.OrdinalIgnoreCase)) {
                    return "OUT";
                }
                return "ASSIGNMENT";
            }
            if (krlTrigger.Call?.FunctionName != null) {
                if (string.Equals(krlTrigger.Call?.FunctionName, "PULSE", StringComparison.OrdinalIgnoreCase)) {
                    return "PULSE";
                }
                return "CALL";
            }
            throw new NotSupportedException("This type of trigger is not supported yet");
        }

        private static void ImportAssignmentParameters([NotNull] SplineTrigger trigger, [NotNull] IKrlTrigger krlTrigger) {
            // Both the target and the assigned expression are stored as KRL text, e.g. "flag" and
            // "TRUE" for flag=TRUE.
            trigger.AssignmentVariable = krlTrigger.Assignment.IdReference.ToKrl();
            trigger.AssignmentValue = krlTrigger.Assignment.Expression.ToKrl();
        }

        private static void ImportCallParameters([NotNull] SplineTrigger trigger, [NotNull] IKrlTrigger krlTrigger) {
            trigger.Call = krlTrigger.Call.ToKrl();
        }

        private static void ImportConditionalStop([NotNull] SplineActions splineActions, [NotNull] IKrlStatement[] statements) {
            // Only the first STOP WHEN statement is used; without one, ConditionalStop keeps the
            // fresh SplineActions default.
            var krlStopWhen = statements.OfType<IKrlStopWhen>().FirstOrDefault();
            if (krlStopWhen != null) {
                splineActions.ConditionalStop = ImportConditionalStop(krlStopWhen);
            }
        }

        [NotNull]
        private static ConditionalStop ImportConditionalStop([NotNull] IKrlStopWhen krlStopWhen) {
            int path;
            // A path that is not a constant integer, such as a variable or an expression, is
            // imported as 0.
            path = krlStopWhen.PathExpression.TryGetConstantInteger(out var value) ? value : 0;
            return new ConditionalStop {
                OnStart = krlStopWhen.OnStart,
                Path = path,
                Condition = krlStopWhen.Condition.ToKrl()
            };
        }

        private static void ImportConstantVelocity([NotNull] SplineActions splineActions, [NotNull] IKrlStatement[] statements) {
            // Only the first constant-velocity statement is used; without one, the default from
            // the fresh SplineActions remains.
            var krlConstVelStatement = statements.OfType<IKrlConstVelStatement>().FirstOrDefault();
            if (krlConstVelStatement != null) {
                splineActions.ConstantVelocity = ImportConstantVelocity(krlConstVelStatement);
            }
        }

        [NotNull]
        private static ConstantVelocity ImportConstantVelocity([NotNull] IKrlConstVelStatement krlConstVel) {
            int path;
            // As with the conditional stop, a non-constant path becomes 0. The type is stored as
            // upper-case invariant text.
            path = krlConstVel.PathExpression.TryGetConstantInteger(out var value) ? value : 0;
            return new ConstantVelocity {
                Path = path,
                OnStart = krlConstVel.OnStart,
                ConstantVelocityType = krlConstVel.Type.ToInvariantString().ToUpperInvariant()
            };
        }

        private static void ImportOutParameters([NotNull] SplineTrigger trigger, [NotNull] IKrlTrigger krlTrigger) {
            // The channel is the first index of the $OUT reference and the state is the constant
            // boolean. For $OUT[12]=TRUE this gives channel 12 and state true; a missing index
            // gives 0, and a non-constant value gives false.
            trigger.Channel = krlTrigger.Assignment.IdReference.GetIndex(0) ?? 0;
            trigger.State = krlTrigger.Assignment.Expression.TryGetConstantBoolean(out var state) && state;
        }

        private static void ImportPulseParameters([NotNull] SplineTrigger trigger, [NotNull] IKrlTrigger krlTrigger) {
            // Arguments are read by position. PULSE($OUT[3], TRUE, 0.5) gives Channel 3, State
            // true and PulseTime 500. Any argument that is missing or not of the expected constant
            // form leaves that field at its default.
            IKrlExpression channelExpression = krlTrigger.Call.Arguments.FirstOrDefault();
            IKrlIdentifierReference idReference;
            if (channelExpression != null && channelExpression.TryGetIdentifierReference(out idReference)) {
                trigger.Channel = idReference.GetIndex(0) ?? 0;
            }
            var constValue = false;
            if (krlTrigger.Call.Arguments.Count >= 2 && krlTrigger.Call.Arguments[1].TryGetConstantBoolean(out constValue)) {
                trigger.State = constValue;
            }
            double pulseTime;
            if (krlTrigger.Call.Arguments.Count >= 3 && krlTrigger.Call.Arguments[2].TryGetConstantDouble(out pulseTime)) {
                // Seconds become milliseconds and the cast truncates, so 0.0015 s becomes 1 ms.
                trigger.PulseTime = (int) (pulseTime * 1000);
            }
        }

        [NotNull]
        private static SplineTrigger ImportTrigger([NotNull] IKrlTrigger krlTrigger) {
            // Path and Delay fall back to 0 when they are not constant integers. Priority is set
            // only when a prio expression exists and is a constant integer; otherwise it keeps its
            // default.
            var trigger = new SplineTrigger {
                Type = ComputeTriggerType(krlTrigger),
                Path = krlTrigger.PathExpression.TryGetConstantInteger(out var path) ? path : 0,
                Delay = krlTrigger.DelayExpression.TryGetConstantInteger(out var delay) ? delay : 0,
                OnStart = krlTrigger.OnStart
            };
            if (krlTrigger.PrioExpression != null && krlTrigger.PrioExpression.TryGetConstantInteger(out var priority)) {
                trigger.Priority = priority;
            }
            return ImportTypeRelevantParameters(trigger, krlTrigger);
        }

        [NotNull]
        private static SplineTrigger ImportTypeRelevantParameters([NotNull] SplineTrigger trigger, [NotNull] IKrlTrigger krlTrigger) {
            // ComputeTriggerType returns exactly one upper-case type, so at most one branch runs.
            // That is also why the ordinal PULSE comparison still matches.
            if (string.Equals(trigger.Type, "OUT", StringComparison.OrdinalIgnoreCase)) {
                ImportOutParameters(trigger, krlTrigger);
            }
            if (string.Equals(trigger.Type, "ASSIGNMENT", StringComparison.OrdinalIgnoreCase)) {
                ImportAssignmentParameters(trigger, krlTrigger);
            }
            if (string.Equals(trigger.Type, "CALL", StringComparison.OrdinalIgnoreCase)) {
                ImportCallParameters(trigger, krlTrigger);
            }
            if (string.Equals(trigger.Type, "PULSE", StringComparison.Ordinal)) {
                ImportPulseParameters(trigger, krlTrigger);
            }
            return trigger;
        }

        [NotNull]
        private string ComputeMovementDataVariableName() {
            // The name of a MovementData variable parameter is used when the form has one.
            // Otherwise it is built from MovementDataName with prefix P for SPtpInlineForm and L
            // for other forms, so CP1 gives LCP1. A missing name yields just the prefix.
            var data = InlineForm.GetParameter("MovementData") as VariableCommandParameter;
            if (data != null) {
                return data.VariableName;
            }
            string movementDataName = InlineForm.GetParameter("MovementDataName")?.GetValue<string>();
            return (InlineForm is SPtpInlineForm ? "P" : "L") + movementDataName;
        }

        [NotNull]
        private SplineInfo ComputeSplineInfo([NotNull][ItemNotNull] IKrlStatement[] krlStatements) {
            IKrlMovementStatement movement = krlStatements.OfType<IKrlMovementStatement>().FirstOrDefault();
            return new SplineInfo(movement) { PointName = GetPointName(movement) };
        }

        private string GetPointName([CanBeNull] IKrlMovementStatement movementStatement) {
            // An explicit PointName value takes precedence, and a non-string value yields null.
            // Otherwise the point identifier loses its first character, so XP1 gives P1, and the
            // frame variable looked up later is then FP1.
            ICommandParameter pointName = InlineForm.GetParameter("PointName");
            if (pointName?.Value != null) {
                return pointName.Value as string;
            }

            IKrlIdentifierReference identifierReference;
            if (movementStatement != null && movementStatement.Point.TryGetIdentifierReference(out identifierReference)) {
                //remove the prefix
                return identifierReference.Name.Substring(1);
            }

            return null;
        }

        private bool GetVisibility(string parameterName) {
            // Outside a block every dependent field is visible. Inside one, the named boolean
            // parameter decides, with false as the fallback.
            if (SplineBlockData == null) {
                return true;
            }
            return InlineForm.GetParameter(parameterName).GetValue(() => false);
        }

        private void ImportBaseType([NotNull] IKrlStatement[] statements) {
            // Only $BASE assignments in the first spline segment statement count. BaseType becomes
            // EK or LK when the assigned value is a call to that function; any other value leaves
            // it unchanged.
            IKrlAssignment assignment = statements.OfType<IKrlSplineSegment>().FirstOrDefault()
                                                  ?.Assignments.FirstOrDefault(x => string.Equals(x.IdReference.Name, "$BASE", StringComparison.OrdinalIgnoreCase));
            IKrlCall krlCall;
            if (assignment != null && assignment.Expression.TryGetCall(out krlCall)) {
                if (string.Equals(krlCall.FunctionName, "EK", StringComparison.OrdinalIgnoreCase)) {
                    InlineForm.SetParameterValue("BaseType", "EK", true);
                }
                if (string.Equals(krlCall.FunctionName, "LK", StringComparison.OrdinalIgnoreCase)) {
                    InlineForm.SetParameterValue("BaseType", "LK", true);
                }
            }
        }

        private void ImportFrameData([NotNull] SplineInfo splineInfo) {
            // Inside a block, per-element frame variables are not consulted at all.
            if (SplineBlockData != null) {
                //the frame data came from spline block
                ImportFrameData(SplineBlockData.FrameData);
                return;
            }

            if (!splineInfo.IsValid) {
                //can happen when the element is incomplete
                return;
            }
            ImportFrameDataFromSplineStatement(splineInfo);
        }

        /// <summary>
        ///     Imports the specified <see cref="IKrlFDat" /> structure.
        /// </summary>
        /// <param name="frameData">The frame data.</param>
        protected virtual void ImportFrameData([CanBeNull] IKrlFDat frameData) {
            if (frameData == null) {
                return;
            }
            // Missing tool or base numbers become 0. IsExternalTcp is true only when the IPO
            // frame, or its default when unset, equals KrlIpoMode.Tcp.
            SetParameterWhenAvailable("ToolIndex", frameData.ToolNumber ?? 0);
            SetParameterWhenAvailable("BaseIndex", frameData.BaseNumber ?? 0);
            SetParameterWhenAvailable("IsExternalTcp", frameData.IpoFrame.GetValueOrDefault() == KrlIpoMode.Tcp);
        }

        private void ImportFrameDataFromSplineStatement(SplineInfo splineInfo) {
            // The frame variable is named F plus the point name and is looked up from the movement
            // statement, e.g. FP1 for point P1.
            IVariableDeclaration frameVariable = splineInfo.Movement.FindVariableDeclaration($"F{splineInfo.PointName}");
            ImporterLogic.ImportFrameData(InlineForm, frameVariable);
        }

        /// <summary>
        ///     Imports the movement data.
        /// </summary>
        /// <param name="splineInfo">The spline info.</param>
        private void ImportMovementData(SplineInfo splineInfo) {
            ImportMovementDataInternal(splineInfo);
        }

        private void ImportMovementDataInternal(SplineInfo splineInfo) {
            string movementDataName = ComputeMovementDataVariableName();
            // A blank name or a missing movement means the element is incomplete, so movement data
            // is left as it is.
            if (string.IsNullOrWhiteSpace(movementDataName) || splineInfo.Movement == null) {
                //can happen when the element is incomplete
                return;
            }
            IVariableDeclaration variableDeclaration = splineInfo.Movement.FindVariableDeclaration(movementDataName);
            if (variableDeclaration == null) {
                return;
            }
            // The declared type chooses the reader, compared case-insensitively. Types other than
            // LDAT and PDAT are ignored.
            string typeName = variableDeclaration.Type.GetName();

            if (string.Equals(typeName, "LDAT", StringComparison.InvariantCultureIgnoreCase)) {
                //import LDAT
                ImportLDat(variableDeclaration.GetDataValue<IKrlLDat>());
                SetModulePathWhenRequired(variableDeclaration, splineInfo.Movement);
                return;
            }

            if (string.Equals(typeName, "PDAT", StringComparison.InvariantCultureIgnoreCase)) {
                //import PDAT
                ImportPDat(variableDeclaration.GetDataValue<IKrlPDat>());
                SetModulePathWhenRequired(variableDeclaration, splineInfo.Movement);
            }
        }

        private void SetModulePathWhenRequired([NotNull] IVariableDeclaration variableDeclaration, [NotNull] IKrlNode movement) {
            // Data declared in the movement's own module needs no module path. Otherwise the
            // declaration is passed to ImporterLogic.SetModulePath for the MovementData parameter.
            if (ReferenceEquals(movement.Module, variableDeclaration.Module)) {
                return;
            }
            IVariableCommandParameter parameter = InlineForm.GetParameter("MovementData") as IVariableCommandParameter;
            if (parameter != null) {
                ImporterLogic.SetModulePath(parameter, variableDeclaration);
            }
        }

        private void ImportPointValue([NotNull] IVariableDeclaration variableDeclaration, string parameterName) {
            ICommandParameter point = InlineForm.GetParameter(parameterName);
            if (point == null) {
                return;
            }

            // Only E6POS and E6AXIS variables are imported; any other type leaves the parameter
            // unchanged.
            if (Equals(variableDeclaration.Type, BaseDataType.E6Pos)) {
                IKrlE6Pos e6Pos = variableDeclaration.GetDataValue<IKrlE6Pos>();
                point.Value = e6Pos;
            } else if (Equals(variableDeclaration.Type, BaseDataType.E6Axis)) {
                IKrlE6Axis e6Axis = variableDeclaration.GetDataValue<IKrlE6Axis>();
                point.Value = e6Axis;
            }
        }

        private void ImportSplineTriggers([NotNull] SplineActions splineActions, [NotNull] IKrlStatement[] statements) {
            SplineTriggers splineTriggers = splineActions.SplineTriggers;
            // Each trigger statement is imported in statement order and appended to the new
            // trigger list.
            foreach (IKrlTrigger item in statements.OfType<IKrlTrigger>()) {
                SplineTrigger trigger = ImportTrigger(item);
                if (trigger != null) {
                    splineTriggers.AddTrigger(trigger);
                }
            }
        }

        [NotNull]
        private SplineActions ResetSplineActions([NotNull] ICommandParameter splineActionsParameter) {
            var splineActions = new SplineActions();
            splineActionsParameter.Value = splineActions;
            return splineActions;
        }

        private void SetParameter<TStruct, TValue>([NotNull] string parameterIdentifier, [NotNull] TStruct krlStruct, [NotNull] Func<TStruct, TValue> valueSelector)
            where TStruct : IKrlStruct {
            // Forms without this parameter are skipped, and null selector results never overwrite
            // an existing value.
            ICommandParameter parameter = InlineForm.GetParameter(parameterIdentifier);
            if (parameter == null) {
                return;
            }
            var value = valueSelector(krlStruct);
            if (value != null) {
                parameter.Value = value;
            }
        }

        private void SetVisibility(string parameterName, bool visibility) {
            ICommandParameter parameter = InlineForm.GetParameter(parameterName);
            if (parameter == null) {
                return;
            }
            parameter.SetIsVisible(visibility);
        }

        protected virtual void UpdateCollisionDetectionVisibility() {
            // The enable flag is shown only inside a block, and the set number follows that flag.
            // Outside a block GetVisibility returns true, so there the set number is shown.
            SetVisibility("CollisionDetectionFieldEnabled", SplineBlockData != null);
            var visibility = GetVisibility("CollisionDetectionFieldEnabled");
            SetVisibility("CollisionDetectionSetNumber", visibility);
        }

        protected virtual void UpdateFrameDataVisibility() {
            // Inside a block the frame comes from the block, so these per-element frame fields are
            // hidden.
            SetVisibility("ToolIndex", SplineBlockData == null);
            SetVisibility("BaseIndex", SplineBlockData == null);
            SetVisibility("ToolName", SplineBlockData == null);
            SetVisibility("BaseName", SplineBlockData == null);
            SetVisibility("IsExternalTcp", SplineBlockData == null);
        }

        protected virtual void UpdateMovementDataVisibility() {
            // Same pattern as the collision fields: the flag appears only in a block, and
            // MovementDataName follows it.
            SetVisibility("MovementParameterFieldEnabled", SplineBlockData != null);
            var visibility = GetVisibility("MovementParameterFieldEnabled");
            SetVisibility("MovementDataName", visibility);
        }

        protected virtual void UpdateParameterVisibility() {
            // Each group is independent; overriding one of these hooks changes only its own
            // fields.
            UpdateFrameDataVisibility();
            UpdateVelocityVisibility();
            UpdateMovementDataVisibility();
            UpdateCollisionDetectionVisibility();
        }
        protected virtual void UpdateVelocityVisibility() {
            // Both velocity kinds share one flag, so both appear or hide together.
            SetVisibility("VelocityFieldEnabled", SplineBlockData != null);
            var visibility = GetVisibility("VelocityFieldEnabled");
            SetVisibility("PtpVelocity", visibility);
            SetVisibility("PathVelocity", visibility);
        }
    }
}
