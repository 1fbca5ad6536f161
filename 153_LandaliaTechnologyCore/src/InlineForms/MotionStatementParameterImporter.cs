/*
 * Reads a motion's KRL statements back into the parameters of an inline form. FromKrl copies the
 * statements into an array once, then runs four steps in order: the motion sync import, the base
 * importer, an empty hook for subclasses, and the variable import. The variable import resolves
 * point references and assigned variables to their declarations, then copies positions, movement
 * data (LDAT/PDAT) and frame data (FDAT) into parameters looked up by name. Subclasses can
 * override the virtual steps to change what is read.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.ObjectModel;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <summary>
    /// Imports the movement parameters from the given <see cref="IKrlStatement"/>s.
    /// </summary>
    public class MotionStatementParameterImporter : DefaultKrlParameterImporter
    {
        #region Construction and Destruction

        public MotionStatementParameterImporter(
            [NotNull] IParameterContainer inlineForm)
            : base(inlineForm)
        {
        }

        #endregion

        #region Import

        public override void FromKrl(IEnumerable<IKrlStatement> statements)
        {
            // The array lets each later step walk the statements again without enumerating the
            // caller's sequence more than once.
            var krlStatements = statements.ToArray();
            BeforeParameterImport(krlStatements);
            base.FromKrl(krlStatements);
            AfterParameterImport(krlStatements);
            ImportVariables(krlStatements);
        }

        /// <summary>
        /// Runs after the base import and before the variables are read; it does nothing here.
        /// </summary>
        protected virtual void AfterParameterImport(IKrlStatement[] statements)
        {
        }

        protected virtual void BeforeParameterImport(IKrlStatement[] statements)
        {
            // Motion sync is handled only when the form defines a "MotionSync" parameter.
            var syncParameter = this.InlineForm.GetParameter("MotionSync");
            if (syncParameter != null)
            {
                ImportMotionSync(syncParameter, statements);
            }
        }

        private void ImportMotionSync(ICommandParameter motionSyncParameter, IKrlStatement[] statements)
        {
            IKrlExpression syncIdExpression;
            IKrlExpression syncListExpression;

            // Each field of the new MotionSync is set only when its argument is a constant of the
            // matching type; otherwise the field keeps whatever MotionSync starts with.
            if (ShouldCreateMotionSync(statements, out syncIdExpression, out syncListExpression))
            {
                var motionSync = new MotionSync();

                string syncId;
                if (syncIdExpression != null &&
                    syncIdExpression.TryGetConstantString(out syncId))
                { motionSync.SyncId = syncId; }

                int syncNumberList;
                if (syncListExpression != null &&
                    syncListExpression.TryGetConstantInteger(out syncNumberList))
                { motionSync.SyncList = syncNumberList; }

                motionSyncParameter.Value = motionSync;
            }
            else
            {
                // Clearing the value keeps a sync from earlier content on the form when the
                // statements carry none.
                motionSyncParameter.Value = null;
            }
        }

        private bool ShouldCreateMotionSync(IKrlStatement[] statements, out IKrlExpression syncIdExpression, out IKrlExpression syncListExpression)
        {
            // Only the first SYNCCMD call counts, and its name is matched case-insensitively.
            var syncCmd = statements
                .OfType<IKrlCall>()
                .FirstOrDefault(call => string.Equals(call.FunctionName, "SYNCCMD", System.StringComparison.OrdinalIgnoreCase));

            if (syncCmd == null)
            {
                syncIdExpression = null;
                syncListExpression = null;

                // Without a SYNCCMD call, the first empty-line comment starting with "Params "
                // (case-sensitive) decides. A mention of "SyncLabel" or "CoopRobots" returns true
                // with both expressions null, so the MotionSync gets no values from the
                // statements.
                var emptyLineWithParams = statements
                    .OfType<IKrlEmptyLine>()
                    .Select(x => x.Comment)
                    .FirstOrDefault(x => x.StartsWith("Params "));
                return emptyLineWithParams != null && (emptyLineWithParams.Contains("SyncLabel") || emptyLineWithParams.Contains("CoopRobots"));
            }

            // Argument 0 is not read; index 1 holds the id and index 2 the list. A call with two
            // arguments gives an id expression and a null list, and still returns true.
            syncIdExpression = syncCmd.Arguments.Count > 1 ? syncCmd.Arguments[1] : null;
            syncListExpression = syncCmd.Arguments.Count > 2 ? syncCmd.Arguments[2] : null;

            return syncIdExpression != null || syncListExpression != null;
        }

        /// <summary>
        /// Lazily yields at most two points. When a movement statement exists, its target yields
        /// "Point" and, for help-point (CIRC) movements, its help point yields "HelpPoint".
        /// Otherwise the names stored in the PointName and HelpPointName parameters are looked up
        /// instead.
        /// </summary>
        protected virtual IEnumerable<PointInfo> ComputeUsedPoints(IKrlStatement[] krlStatements)
        {
            var movementStatement = krlStatements.OfType<IKrlMovementStatement>().FirstOrDefault();
            if (movementStatement != null)
            {
                // Standard anonymous point variable
                IKrlIdentifierReference pointVarRef;
                if (movementStatement.Point.TryGetIdentifierReference(out pointVarRef))
                {
                    yield return new PointInfo { ParameterName = "Point", PointVariableReference = pointVarRef };
                }

                // Help point for CIRC-movements
                var helpPointMovement = movementStatement as IKrlHelpPointMovement;
                if (helpPointMovement != null &&
                    helpPointMovement.HelpPoint.TryGetIdentifierReference(out pointVarRef))
                {
                    yield return new PointInfo { ParameterName = "HelpPoint", PointVariableReference = pointVarRef };
                }
            }
            else
            {
                // Point variable name
                PointInfo info;
                if (this.TryGetPointInfo(krlStatements, "PointName", "Point", out info))
                {
                    yield return info;
                }
                // Help point variable name
                if (this.TryGetPointInfo(krlStatements, "HelpPointName", "HelpPoint", out info))
                {
                    yield return info;
                }
            }
        }

        private bool TryGetPointInfo(IKrlStatement[] krlStatements, string pointNameIdentifier,
            string pointValueIdentifier, out PointInfo pointInfo)
        {
            // A missing parameter or a non-string value produces no point.
            var pointName = this.InlineForm.GetParameter(pointNameIdentifier)?.Value as string;
            if (pointName != null)
            {
                // The reference name is "X" followed by the point name, compared
                // case-insensitively, so PointName "P1" matches a reference named "xp1".
                var pointVarRef = ModelWalker
                    .GetIdReferences(krlStatements, true)
                    .FirstOrDefault(x => string.Equals(x.Name, $"X{pointName}", System.StringComparison.OrdinalIgnoreCase));
                if (pointVarRef != null)
                {
                    pointInfo = new PointInfo { ParameterName = pointValueIdentifier, PointVariableReference = pointVarRef };
                    return true;
                }
            }

            pointInfo = null;
            return false;
        }

        protected virtual void ImportMovementData(IVariableDeclaration movementData)
        {
            // Only declarations initialized with an aggregate constant are read.
            var movementDataAggregate = movementData.Constant as IKrlConstantAggregate;

            //We do not take global DATs into account
            if (movementDataAggregate == null)
            {
                return;
            }

            //Retrieve motion parameters depending on movement data type
            string movementDataType = movementData.Type.GetName();
            // The type name is compared case-insensitively. LDAT supplies orientation type along
            // with acceleration and approximation distance; PDAT supplies only the latter two.
            if (string.Equals(movementDataType, "LDAT", System.StringComparison.OrdinalIgnoreCase))
            {
                var kLDat = movementDataAggregate.Value.GetStructDataValue<IKrlLDat>();

                SetParameter("Acceleration", kLDat, x => x.Acceleration);
                // A null orientation type becomes "#0"; any other value is written after "#" and
                // upper-cased.
                SetParameter("OriType", kLDat, x => $"#{x.OrientationType ?? 0}".ToUpperInvariant());
                SetParameter("ApproximationDistance", kLDat, x => x.ApproximationDistance);
            }

            if (string.Equals(movementDataType, "PDAT", System.StringComparison.OrdinalIgnoreCase))
            {
                var kPDat = movementDataAggregate.Value.GetStructDataValue<IKrlPDat>();

                SetParameter("Acceleration", kPDat, x => x.Acceleration);
                SetParameter("ApproximationDistance", kPDat, x => x.ApproximationDistance);
            }
        }

        /// <summary>
        /// Points whose reference does not resolve to a variable declaration are skipped.
        /// </summary>
        protected virtual void ImportPositions(IKrlStatement[] krlStatements)
        {
            foreach (PointInfo pointInfo in this.ComputeUsedPoints(krlStatements))
            {
                var pointVar = pointInfo.PointVariableReference.GetDeclaration() as IVariableDeclaration;
                if (pointVar != null)
                { this.ImportPointValue(pointVar, pointInfo.ParameterName); }
            }
        }

        /// <summary>
        /// Positions are imported first. Then each assignment whose right-hand side is a plain
        /// identifier reference has that variable resolved and imported.
        /// </summary>
        protected virtual void ImportVariables(IKrlStatement[] krlStatements)
        {
            this.ImportPositions(krlStatements);

            var assignments = krlStatements.OfType<IKrlAssignment>();
            foreach (var assignment in assignments)
            {
                IKrlIdentifierReference variableReference;
                if (assignment.Expression.TryGetIdentifierReference(out variableReference))
                {
                    this.ImportVariableValues(variableReference);
                }
            }
        }

        /// <summary>
        /// Finds the initialization of the named config array whose first index equals arrayIndex,
        /// e.g. TOOL_NAME[3] for index 3. Returns an empty string when there is no config DAT, no
        /// matching element or no value.
        /// </summary>
        private string GetConfigDatName(IKrlModel model, int arrayIndex, string arrayName)
        {
            var configDat = model.GetConfigDat();
            return configDat?.DeclarationList.GetArrayInitializations(arrayName).FirstOrDefault(x => x.Indices.FirstOrDefault() == arrayIndex)?.Constant?.GetDataValue<string>()
                   ?? string.Empty;
        }

        private void ImportPointValue(IVariableDeclaration variableDeclaration, string parameterName)
        {
            var parameter = this.InlineForm.GetParameter(parameterName);
            if (parameter == null)
            {
                return;
            }

            // Only E6POS and E6AXIS declarations set the parameter; any other type leaves it
            // unchanged.
            if (Equals(variableDeclaration.Type, BaseDataType.E6Pos))
            {
                var e6Pos = variableDeclaration.GetDataValue<IKrlE6Pos>();
                parameter.Value = e6Pos;
            }
            else if (Equals(variableDeclaration.Type, BaseDataType.E6Axis))
            {
                var e6Axis = variableDeclaration.GetDataValue<IKrlE6Axis>();
                parameter.Value = e6Axis;
            }
        }

        private void ImportVariableValues(IKrlIdentifierReference variableReference)
        {
            var variableDeclaration = variableReference.GetDeclaration() as IVariableDeclaration;
            if (variableDeclaration == null)
            {
                return;
            }

            var variableCommandParameter = this.ImportVariableValues(variableDeclaration, variableReference.Name);
            // The module path is set only when the variable is declared in a different module from
            // where it is referenced.
            if (variableCommandParameter != null && variableReference.Module != variableDeclaration.Module)
            {
                ImporterLogic.SetModulePath(variableCommandParameter, variableDeclaration);
            }
        }

        private IVariableCommandParameter ImportVariableValues(IVariableDeclaration variableDeclaration, string variableName)
        {
            // A variable whose name ends with the MovementDataName value (case-insensitive) counts
            // as movement data. The MovementData parameter is returned even if ImportMovementData
            // found no aggregate to read.
            if (this.InlineForm.GetParameter("MovementDataName")?.GetValue<string>() is string identifierName)
            {
                if (variableName.EndsWith(identifierName, System.StringComparison.OrdinalIgnoreCase))
                {
                    this.ImportMovementData(variableDeclaration);
                    return this.InlineForm.GetParameter("MovementData") as IVariableCommandParameter;
                }
            }

            // Any other variable is read only when it is an FDAT initialized with an aggregate,
            // which fills the tool, base and external-TCP parameters.
            if (variableDeclaration.Constant is IKrlConstantAggregate variableDeclarationAggregate && string.Equals(variableDeclaration.Type.GetName(), "FDAT", System.StringComparison.InvariantCultureIgnoreCase))
            {
                var fDat = variableDeclarationAggregate.Value.GetStructDataValue<IKrlFDat>();

                // A missing tool or base number becomes 0, and 0 is also the index used for the
                // name lookup.
                int toolIndex = fDat.ToolNumber ?? 0;
                this.InlineForm.GetParameter("ToolIndex").Value = toolIndex;
                this.InlineForm.GetParameter("ToolName").Value = GetConfigDatName(variableDeclaration.Module.Model, toolIndex, "TOOL_NAME");

                int baseIndex = fDat.BaseNumber ?? 0;
                this.InlineForm.GetParameter("BaseIndex").Value = baseIndex;
                this.InlineForm.GetParameter("BaseName").Value = GetConfigDatName(variableDeclaration.Module.Model, baseIndex, "BASE_NAME");

                // True only when the interpolation frame is Tcp.
                this.InlineForm.GetParameter("IsExternalTcp").Value = fDat.IpoFrame == KrlIpoMode.Tcp;

                return this.InlineForm.GetParameter("FrameData") as IVariableCommandParameter;
            }

            // With null returned, the caller sets no module path.
            return null;
        }

        private void SetParameter<TStruct, TValue>(string parameterIdentifier, TStruct krlStruct, System.Func<TStruct, TValue> valueSelector)
            where TStruct : IKrlStruct
        {
            var parameter = this.InlineForm.GetParameter(parameterIdentifier);
            if (parameter == null)
            {
                return;
            }

            // A null value leaves the parameter as it was, so unset struct fields do not erase
            // existing values.
            var value = valueSelector(krlStruct);
            if (value == null)
            {
                return;
            }

            parameter.Value = value;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Pairs the form parameter to fill with the identifier reference whose declaration
        /// supplies the value.
        /// </summary>
        protected class PointInfo
        {
            public string ParameterName { get; set; }

            public IKrlIdentifierReference PointVariableReference { get; set; }
        }

        #endregion
    }
}
