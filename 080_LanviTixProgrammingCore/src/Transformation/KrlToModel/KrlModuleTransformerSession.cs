/*
 * Converts a parsed KRL module into the managed program's model. It stops on the module's first
 * reported error before touching the program. Otherwise the transform mode selects which steps
 * run, in a fixed order: empty the existing routines, copy program data and sync positions from
 * the declarations, then rebuild routines from the source functions. E6POS and E6AXIS declarations
 * become position frames named without their X or gX prefix. Each frame's coordinate frame comes
 * from a companion F or gF declaration, else from a spline block that uses the position, else
 * world. Positions, and routines, with no matching declaration or function are removed.
 */
namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TelveVo.Create3D;
    using LanviTix.ProgrammingCore.Conversion;
    using LanviTix.ProgrammingCore.Programs;
    using LanviTix.ProgrammingCore.Statements;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.DataModel;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Holds only the injected function transformer and a disposed flag, so each Transform call
    /// works only on the module and program it is given.
    /// </summary>
    internal class KrlModuleTransformerSession : IKrlModuleTransformerSession
    {
        private readonly IKrlFunctionToRoutineTransformer functionTransformer;
        private bool disposed;

        public KrlModuleTransformerSession(IKrlFunctionToRoutineTransformer functionTransformer)
        {
            this.functionTransformer = functionTransformer ?? throw new ArgumentNullException(nameof(functionTransformer));
        }

        public void Transform(IKrlModule module, IManagedProgram program, TransformMode mode)
        {
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module));
            }

            if (program == null)
            {
                throw new ArgumentNullException(nameof(program));
            }

            // Any parser error aborts before the program is changed; only the first error is
            // reported, with its file, text, line and column.
            var firstError = module.GetErrors().FirstOrDefault();
            if (firstError != null)
            {
                throw new BelneVel.Krl2.ErrorHandling.KrlException(firstError.File, firstError.Text, firstError.Line, firstError.Column);
            }

            // Statements are cleared only when the source is rebuilt, so a DataOnly transform
            // keeps the routines intact.
            if (mode == TransformMode.All || mode == TransformMode.SourceOnly)
            {
                ClearStatements(program.OriginalProgram);
            }

            // The data access is built in every mode because SynchronizeSource also hands it to
            // the function transformer when only the source is rebuilt.
            var krlDataAccess = new KrlDataAccess(module.HasDatFile() ? module.DeclarationList : null);
            if (mode == TransformMode.All || mode == TransformMode.DataOnly)
            {
                // Publicity and program data are set before positions are synchronized, within the
                // same DataOnly or All pass.
                program.OriginalProgram.IsPublic = krlDataAccess.IsDataPublic();
                program.OriginalProgram.SetProgramData(krlDataAccess.ToKrl());

                SynchronizePositions(krlDataAccess, program);
            }

            if (mode == TransformMode.All || mode == TransformMode.SourceOnly)
            {
                SynchronizeSource(module, program, krlDataAccess);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }

        /// <summary>
        /// A declaration whose type is not a BaseDataType yields false, so only plain E6POS
        /// variables count as Cartesian positions.
        /// </summary>
        private static bool IsE6Pos(IVariableDeclaration variableDeclaration)
        {
            return variableDeclaration.Type is BaseDataType baseDataType && baseDataType.Type == BaseTypeEnum.E6Pos;
        }

        private static bool IsE6Axis(IVariableDeclaration variableDeclaration)
        {
            return variableDeclaration.Type is BaseDataType baseDataType && baseDataType.Type == BaseTypeEnum.E6Axis;
        }

        /// <summary>
        /// Strips a leading X or gX, ignoring case, and reports the stripped prefix in its
        /// canonical spelling, e.g. "xP1" gives "P1" with prefix "X" and "gXHome" gives "Home" with
        /// prefix "gX". A bare "X" or "gX" is kept whole with an empty prefix.
        /// </summary>
        private static string GetXCleanedPositionName(string name, out string prefix)
        {
            if (name.StartsWith("X", StringComparison.InvariantCultureIgnoreCase) && name.Length > 1)
            {
                prefix = "X";
                return name.Substring(1);
            }

            if (name.StartsWith("gX", StringComparison.InvariantCultureIgnoreCase) && name.Length > 2)
            {
                prefix = "gX";
                return name.Substring(2);
            }

            prefix = string.Empty;
            return name;
        }

        /// <summary>
        /// Looks for the companion frame declaration named F or gF plus the position part, e.g.
        /// "XP1" looks up "FP1" and "gXHome" looks up "gFHome". On any miss it returns false,
        /// leaving frameData as World.
        /// </summary>
        private static bool TryFindFrameData(IVariableDeclaration variableDeclaration, IKrlDataAccess dataAccess, out FrameData frameData)
        {
            frameData = FrameData.World;
            var name = variableDeclaration.GetIdentifier().Name;

            if (name.StartsWith("X", StringComparison.InvariantCultureIgnoreCase) && name.Length > 1)
            {
                var positionName = name.Substring(1);
                var frameName = $"F{positionName}";
                var krlVariable = dataAccess.GetDeclaration<IVariableDeclaration>(frameName);
                if (krlVariable == null)
                {
                    return false;
                }

                frameData = krlVariable.GetDataValue<IKrlFDat>().ToFrameData();
                return true;
            }

            if (name.StartsWith("gX", StringComparison.InvariantCultureIgnoreCase) && name.Length > 2)
            {
                var positionName = name.Substring(2);
                var frameName = $"gF{positionName}";
                var krlVariable = dataAccess.GetDeclaration<IVariableDeclaration>(frameName);
                if (krlVariable == null)
                {
                    return false;
                }

                frameData = krlVariable.GetDataValue<IKrlFDat>().ToFrameData();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only X-prefixed names qualify; a gX name fails the first test because it starts with g.
        /// Each reference to the declaration is checked for an enclosing spline block, and the
        /// first block that yields frame data wins.
        /// </summary>
        private static bool TryFindFrameDataFromSplineBlock(IVariableDeclaration variableDeclaration, IKrlDataAccess dataAccess, out FrameData frameData)
        {
            frameData = FrameData.World;
            var name = variableDeclaration.GetIdentifier().Name;

            if (!name.StartsWith("X", StringComparison.InvariantCultureIgnoreCase) || name.Length <= 1)
            {
                return false;
            }

            foreach (var identifierReference in variableDeclaration.GetReferences())
            {
                var splineBlockNode = identifierReference.GetParentNode<IKrlSplineBlock>();
                if (splineBlockNode != null && TryFindFrameDataForSplineBlock(splineBlockNode, dataAccess, out frameData))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The frame name found in the spline assignments must resolve to a declaration whose data
        /// type name is FDAT, ignoring case; any other type returns false with World.
        /// </summary>
        private static bool TryFindFrameDataForSplineBlock(IKrlSplineBlock splineBlock, IKrlDataAccess dataAccess, out FrameData frameData)
        {
            frameData = FrameData.World;
            var frameDataName = SplineAssignments.FindFrameDataNameInSplineAssignments(splineBlock.Assignments);
            if (string.IsNullOrEmpty(frameDataName))
            {
                return false;
            }

            var krlVariable = dataAccess.GetDeclaration<IVariableDeclaration>(frameDataName);
            if (krlVariable == null || !"FDAT".Equals(krlVariable.GetDataType(krlVariable.Identifier)?.GetName(), StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            frameData = krlVariable.GetDataValue<IKrlFDat>().ToFrameData();
            return true;
        }

        /// <summary>
        /// Reads a per-position sub-store keyed by the frame's cleaned name from the
        /// "PositionProperties" store; a missing store or entry leaves the frame unchanged.
        /// </summary>
        private static void RestorePositionProperties(IPositionFrame positionFrame, IKrlDataAccess krlDataAccess)
        {
            var store = krlDataAccess.GetDataStore("PositionProperties");
            if (store == null)
            {
                return;
            }

            var properties = store.GetValue<DataStore>(positionFrame.Name, () => null);
            if (properties == null)
            {
                return;
            }

            properties.RestoreProperties(positionFrame);
        }

        /// <summary>
        /// Iterates over an array copy because routines are removed during the loop. The membership
        /// test uses keep's own comparer, so the case-insensitive set from SynchronizeSource
        /// matches names regardless of case, and an empty list removes every routine.
        /// </summary>
        private static void ClearRoutines(IProgram program, ICollection<string> keep)
        {
            foreach (var routine in program.Routines.ToArray())
            {
                if (!keep.Contains(routine.Name))
                {
                    program.RemoveRoutine(routine);
                }
            }
        }

        /// <summary>
        /// Position statements detach their points first, then the main routine and every routine
        /// are emptied. The routines themselves stay, so GetOrCreateRoutine can reuse them by name.
        /// </summary>
        private void ClearStatements(IProgram program)
        {
            var allStatements = StatementWalker.GetAllStatements(program).OfType<ILanviTixPositionStatement>();
            foreach (var positionStatement in allStatements)
            {
                positionStatement.RemovePoint(false);
                positionStatement.RemoveHelpPoint(false);
                positionStatement.RemoveCustomPoints(false);
            }

            program.MainRoutine.Clear();
            foreach (var routine in program.Routines.ToList())
            {
                routine.Clear();
            }
        }

        /// <summary>
        /// With no declarations, all positions are cleared. Otherwise each E6POS and E6AXIS
        /// declaration updates or creates its frame, and every frame whose name was not handled is
        /// deleted. For example, declarations XP1 and XP2 against existing frames P1 and P3 update
        /// P1, create P2 and delete P3.
        /// </summary>
        private void SynchronizePositions(IKrlDataAccess krlDataAccess, IManagedProgram program)
        {
            if (krlDataAccess.AllDeclarations == null)
            {
                program.OriginalProgram.ClearPositions();
                return;
            }

            var handledPositionNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var declaration in krlDataAccess.AllDeclarations.OfType<IVariableDeclaration>())
            {
                if (IsE6Pos(declaration))
                {
                    var position = this.SynchronizePosition(declaration, krlDataAccess, program.OriginalProgram);
                    RestorePositionProperties(position, krlDataAccess);
                    handledPositionNames.Add(position.Name);
                }
                else if (IsE6Axis(declaration))
                {
                    var position = this.SynchronizeJointsPosition(declaration, krlDataAccess, program.OriginalProgram);
                    RestorePositionProperties(position, krlDataAccess);
                    handledPositionNames.Add(position.Name);
                }
            }

            // ToList snapshots the stale frames before DeletePosition changes the collection;
            // names compare case-insensitively as in handledPositionNames.
            foreach (var positionFrame in program.OriginalProgram.Positions.Where(positionFrame => !handledPositionNames.Contains(positionFrame.Name)).ToList())
            {
                program.OriginalProgram.DeletePosition(positionFrame);
            }
        }

        /// <summary>
        /// Gets or creates the frame under its cleaned name and marks it hidden, public when the
        /// declaration is global. Frame data is taken first from a companion F/gF declaration, then
        /// from a spline block, else world. The Cartesian values are filled relative to whichever
        /// frame was found.
        /// </summary>
        private IPositionFrame SynchronizePosition(IVariableDeclaration variableDeclaration, IKrlDataAccess krlDataAccess, IProgram program)
        {
            var name = GetXCleanedPositionName(variableDeclaration.GetIdentifier().Name, out var prefix);
            var positionFrame = program.GetOrCreatePosition(name);
            positionFrame.Name = name;
            positionFrame.SetPrefix(prefix);
            positionFrame.IsVisible = false;
            positionFrame.SetIsPublicPosition(variableDeclaration.Global);

            // Frame data from its own F/gF declaration is marked persisted, and the method returns
            // early so the spline lookup is skipped.
            if (TryFindFrameData(variableDeclaration, krlDataAccess, out var frameData))
            {
                variableDeclaration.GetDataValue<IKrlE6Pos>().FillPosition(positionFrame, frameData);
                positionFrame.SetFrameDataInfo(frameData);
                positionFrame.SetFrameDataPersisted(true);
                return positionFrame;
            }

            // Frame data inferred from a spline block is attached but marked not persisted.
            if (TryFindFrameDataFromSplineBlock(variableDeclaration, krlDataAccess, out frameData))
            {
                variableDeclaration.GetDataValue<IKrlE6Pos>().FillPosition(positionFrame, frameData);
                positionFrame.SetFrameDataInfo(frameData);
                positionFrame.SetFrameDataPersisted(false);
            }
            else
            {
                // Without any frame data the values are read as world coordinates and any earlier
                // frame info on a reused frame is removed.
                variableDeclaration.GetDataValue<IKrlE6Pos>().FillPosition(positionFrame, FrameData.World);
                positionFrame.RemoveFrameDataInfo();
            }

            return positionFrame;
        }

        /// <summary>
        /// Axis values are filled once, before the frame lookup, and do not use the frame data. The
        /// frame info is still attached with the same lookup order and persisted flags as for
        /// E6POS.
        /// </summary>
        private IPositionFrame SynchronizeJointsPosition(IVariableDeclaration variableDeclaration, IKrlDataAccess krlDataAccess, IProgram program)
        {
            var name = GetXCleanedPositionName(variableDeclaration.GetIdentifier().Name, out var prefix);
            var positionFrame = program.GetOrCreatePosition(name);
            positionFrame.Name = name;
            positionFrame.SetPrefix(prefix);
            positionFrame.IsVisible = false;
            positionFrame.SetIsPublicPosition(variableDeclaration.Global);
            variableDeclaration.GetDataValue<IKrlE6Axis>().FillPosition(positionFrame);

            if (TryFindFrameData(variableDeclaration, krlDataAccess, out var frameData))
            {
                positionFrame.SetFrameDataInfo(frameData);
                positionFrame.SetFrameDataPersisted(true);
            }
            else if (TryFindFrameDataFromSplineBlock(variableDeclaration, krlDataAccess, out frameData))
            {
                positionFrame.SetFrameDataInfo(frameData);
                positionFrame.SetFrameDataPersisted(false);
            }
            else
            {
                positionFrame.RemoveFrameDataInfo();
            }

            return positionFrame;
        }

        /// <summary>
        /// Without a source file, every routine is removed. Otherwise each function fills either
        /// the main routine (for the module function) or a routine fetched or created by name.
        /// Routines whose names match no function are then removed, e.g. functions Main and Sub1
        /// against routines Sub1 and Old remove Old.
        /// </summary>
        private void SynchronizeSource(IKrlModule module, IManagedProgram program, IKrlDataAccess dataAccess)
        {
            if (!module.HasSourceFile())
            {
                ClearRoutines(program.OriginalProgram, new List<string>());
                return;
            }

            var functionNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var function in module.SourceFile.GetFunctions())
            {
                functionNames.Add(function.Name);
                var routine = function.IsModuleFunction ? program.OriginalProgram.MainRoutine : program.OriginalProgram.GetOrCreateRoutine(function.Name);
                // The routine takes the function's name, so the main routine is renamed to the
                // module function.
                routine.Name = function.Name;

                functionTransformer.Transform(function, routine, dataAccess);
            }

            ClearRoutines(program.OriginalProgram, functionNames);
        }
    }
}
