/*
 * Turns managed programs into KRL source and .dat results within one session, which shares
 * SessionVariables built from the initial programs. For each program, TransformToCode builds a new
 * ProgramData and opens an update. It records position properties and syncs the position
 * variables. Unless the program is data-only, it generates source code routine by routine. It then
 * drops an empty position store and ends the update to get the result, and the ProgramData is
 * disposed whether or not this succeeds. Disposing the session disposes the shared session
 * variables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Transformation.ModelToKrl
{
    internal class ProgramTransformerSession : IProgramTransformerSession
    {
        /// <summary>
        /// Position property names left out of the persisted position data, compared
        /// case-insensitively. They cover the name, the axis values and turn flags, and flags such
        /// as IsPublic.
        /// </summary>
        private static readonly HashSet<string> PositionPropertiesToIgnore = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            "Name",
            "ReferencePoint",
            "Configuration",
            "IsHelpPoint",
            "A1",
            "A1Turn",
            "A2",
            "A2Turn",
            "A3",
            "A3Turn",
            "A4",
            "A4Turn",
            "A5",
            "A5Turn",
            "A6",
            "A6Turn",
            "E1",
            "E1Turn",
            "E2",
            "E2Turn",
            "E3",
            "E3Turn",
            "E4",
            "E4Turn",
            "E5",
            "E5Turn",
            "E6",
            "E6Turn",
            "IsPublic",
            "IsJointsPosition",
            "FrameDataInfo",
            "IsHelpPoint",
            "NamePrefix",
            "IlfPositionType",
            "IsFrameDataPersisted",
            "PositionParts"
        };

        private readonly IEnumerable<ILanviTixStatementToKrlTransformer> transformers;        
        private readonly ITransformationSettings settings;
        private readonly SessionVariables sessionVariables;
        private bool disposed;

        public ProgramTransformerSession(
            IEnumerable<IManagedProgram> initialPrograms,
            ICollection<ILanviTixStatementToKrlTransformer> transformers, ITransformationSettings settings)
        {
            this.transformers = transformers ?? throw new ArgumentNullException(nameof(transformers));
            this.settings = settings;
            sessionVariables = new SessionVariables(initialPrograms);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public ProgramDataResult TransformToCode(IManagedProgram program)
        {
            if (program == null) 
                throw new ArgumentNullException(nameof(program));
            
            return ConvertToKrl(program);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    sessionVariables.Dispose();
                }
            }

            disposed = true;
        }

        private static void SavePositionProperties(IStatementDataStore dataStore, IPositionFrame position)
        {
            var store = new DataStore { Id = position.Name };
            // Each position gets its own store keyed by its name, holding only persistent,
            // non-button properties that are not in the ignore list. A position with no such
            // properties adds nothing to the shared store.
            DataStoreExtensions.PersistProperties(store, position, p => !PositionPropertiesToIgnore.Contains(p.Name) && p.IsPersistent && !(p is IButtonProperty));
            if (store.Values.Count > 0)
                dataStore.SetValue(position.Name, store);
        }

        private static bool IsPositionVariable(IVariable variable)
        {
            // Only variables whose managed type is IKrlE6Pos or IKrlE6Axis count as position
            // variables, so UpdatePositionData never deletes any other module variable.
            return variable.Type.ManagedType == typeof(IKrlE6Pos) || variable.Type.ManagedType == typeof(IKrlE6Axis);
        }

        private ProgramDataResult ConvertToKrl(IManagedProgram program)
        {
            var programData = new ProgramData(program, sessionVariables);

            programData.BeginUpdate();
            try
            {

                // Store all position information in an automatically created data store in globals (Modeling 2793)
                // This means that we don't need to parse the code for these later, but we do it now instead.
                var positionProperties = programData.GetOrCreateDataStore(ProgramData.PositionPropertiesDataStoreIdentifier);
                // Cleared so the store reflects only the positions present now; otherwise entries
                // left by earlier runs for removed positions would remain.
                positionProperties.Clear();

                // Save positions and removed unused position variables from .dat file
                UpdatePositionData(program, positionProperties, programData);

                // Data-only programs produce no source text, so their result's SourceCode is null.
                string sourceCode = program.ProgramType != ProgramType.DataOnly ? CreateSourceCode(program, programData) : null;

                // Looked up again by id after source generation and removed if it holds no names,
                // so a program whose positions had no persistable properties leaves no empty store
                // behind.
                positionProperties = programData.GetDataStore(ProgramData.PositionPropertiesDataStoreIdentifier);
                if (positionProperties != null && !positionProperties.GetNames().Any())
                {
                    programData.RemoveDataStore(ProgramData.PositionPropertiesDataStoreIdentifier);
                }

                return CreateResult(sourceCode, programData);
            }
            finally
            {
                programData.Dispose();
            }
        }

        private ProgramDataResult CreateResult(string sourceCode, ProgramData programData)
        {
            // EndUpdate supplies the result object, and the text from CreateSourceCode is attached
            // to it afterwards.
            var result = programData.EndUpdate();
            result.SourceCode = sourceCode;
            return result;
        }

        private void UpdatePositionData(IManagedProgram program, IStatementDataStore positionProperties, IProgramData programData)
        {
            // The set is case-insensitive, so a module variable whose casing differs from the
            // prefix plus position name still counts as handled and is kept.
            var handled = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            
            // Update position variables
            foreach (var position in program.OriginalProgram.Positions)
            {
                // The variable name is the position's prefix followed by its name, in the same
                // form later matched against module variable names.
                string varName = position.GetPrefix() + position.Name;

                programData.ModuleVariables.EnsurePositionVariables(position);

                SavePositionProperties(positionProperties, position);
                handled.Add(varName);
            }

            // Positions may be removed from the model. We would like to remove the variables as well
            // (when not used elsewhere in the program).

            var moduleVariables = programData.ModuleVariables;
            // The list is built before anything is removed, so the deletions below do not change
            // moduleVariables.Variables while it is being enumerated.
            var variablesToDelete = moduleVariables.Variables
                .Where(v => IsPositionVariable(v) && !handled.Contains(v.Name))
                .ToList();

            foreach (var variable in variablesToDelete)
            {
                DeleteVariable(variable, moduleVariables);
            }

            // FDAT kan be left, their "parents" in the .dat file are removed here though.
        }

        private void DeleteVariable(IVariable variable, IModuleVariables moduleVariables)
        {
            // The FDAT variable is looked up before the position variable is removed, and both are
            // removed, so dropping position X1 also drops an FDAT variable named F1.
            var fDat = FindFrameVariable(variable, moduleVariables);

            // Remove the FDAT variable as well
            if (fDat != null)
            {
                moduleVariables.RemoveVariable(fDat.Name);
            }

            moduleVariables.RemoveVariable(variable.Name);
        }

        private IVariable FindFrameVariable(IVariable variable, IModuleVariables moduleVariables)
        {
            IVariable fDatVariable = null;
            var name = variable.Name;
            // XP3 maps to FP3 and gXP3 maps to gFP3, case-insensitively. A match counts only if
            // its KRL type is FDAT, otherwise the result is null. The length checks skip names
            // that are just X or gX.
            if (name.StartsWith("X", StringComparison.InvariantCultureIgnoreCase) && name.Length > 1)
            {
                fDatVariable = moduleVariables.GetVariable("F" + name.Substring(1));
            }
            else if (name.StartsWith("gX", StringComparison.InvariantCultureIgnoreCase) && name.Length > 2)
            {
                fDatVariable = moduleVariables.GetVariable("gF" + name.Substring(2));
            }

            if (fDatVariable != null && "FDAT".Equals(fDatVariable.Type.KrlName, StringComparison.InvariantCultureIgnoreCase))
                return fDatVariable;

            return null;
        }

        private string CreateSourceCode(IManagedProgram program, IProgramData programData)
        {
            var code = new CodeBuilder();
            var routineTransformer = new RoutineToKrlTransformer(transformers, programData, code)
            {
                Settings = settings
            };

            // Each routine gets its own child builder, named after the routine, which is put into
            // its context before the transform. Between routines, but not after the last one, a
            // newline and the settings' function separator are appended to the parent builder.
            var routines = program.OriginalProgram.GetRoutines(programData).ToList();
            var lastRoutine = routines[routines.Count - 1];

            foreach (var routineContext in routines)
            {
                using (var routineCodeBuilder = code.CreateChildBuilder(routineContext.Routine.Name))
                {
                    routineContext.CodeBuilder = routineCodeBuilder;
                    routineTransformer.Transform(routineContext);
                }

                if (routineContext != lastRoutine)
                {
                    code.AppendLine();
                    code.Append(settings.GetFunctionSeparator());
                }
            }

            return code.ToString();
        }
    }
}
