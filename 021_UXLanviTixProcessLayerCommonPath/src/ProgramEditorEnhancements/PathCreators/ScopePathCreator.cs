/*
 * Converts a snapped path into motion statements inside a custom scope statement. CreatePath runs
 * the conversion as a Task handed to a busy-scope dialog. CreatePathPreview runs it synchronously
 * against a separate preview statement. CreatePathInTask validates the input and opens a batch
 * update. It then copies path properties, builds the statements position by position, runs the
 * subclass hook and any registered extensions, closes the batch, applies the best configuration
 * and marks the first and last positions as references. The fields isPreview, positionsCount and
 * task are shared by all of these steps, so one instance's generations interfere if they overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Programming.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using Landalia.TechnologyCore;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using StatementExtensions = UX.LanviTix.ProcessLayer.Shared.Extensions.StatementExtensions;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.OriginalPathData;
using UX.LanviTix.ProcessLayer.Common.Path.PropertyExtender;

namespace UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators
{
    public class ScopePathCreator : IPathCreator, IPreviewPathCreator, System.IDisposable
    {
        private static readonly ILogger Logger =
            LoggerFactory.GetLogger<ScopePathCreator>();


        /// <summary>
        /// Instance of the busy scope with the 3D view.
        /// </summary>
        private readonly BusyScope busyScope;


        /// <summary>
        /// Resolved from IoC when the instance is built and used for error messages; every call on
        /// it is null-conditional.
        /// </summary>
        protected readonly TelveVo.Create3D.IMessageService console =
            Caliburn.Micro.IoC.Get<TelveVo.Create3D.IMessageService>();

        /// <summary>
        /// The path statement.
        /// </summary>
        private readonly IEnhancedCustomScopeStatement pathStatement;

        /// <summary>
        /// Makes Dispose(bool) release resources once, even if Dispose is called repeatedly.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        ///   Flag that sets if a preview is generated or not.
        /// </summary>
        private bool isPreview;

        /// <summary>
        /// Number of computed positions in path.
        /// </summary>
        private int positionsCount;

        /// <summary>
        /// Task for path generation.
        /// </summary>
        private System.Threading.Tasks.Task task;

        /// <summary>
        /// Maps the snapper names for velocity and approximation to the statement properties
        /// PathVelocity and ApproximationDistance; the per-position transfer moves these two onto
        /// the motion statement instead of the position.
        /// </summary>
        public ScopePathCreator(IEnhancedCustomScopeStatement path)
        {
            this.pathStatement = path;
            this.PropertiesToBeAddedToMotionStatements = new Dictionary<string, string>
            {
                { SnapperPropertyNames.VELOCITY, "PathVelocity" },
                { SnapperPropertyNames.APPROXIMATION, "ApproximationDistance" }
            };

            // Any failure to build the busy scope is swallowed, leaving busyScope null; CreatePath
            // then skips ShowDialog, and nothing in this class starts the task.
            try
            {
                this.busyScope = new BusyScope(true, Resources.PathGenerationProgressTitle, IoC.Get<IApplication>());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The search statement to the main statement.
        /// </summary>
        public IStatement SearchStatement { get; private set; }

        /// <summary>
        /// Created per instance by default and settable; ApplyBestConfig uses it after each
        /// generation.
        /// </summary>
        public IPathConfigFinder PathConfigFinder { get; set; } = new PathConfigFinder();


        /// <summary>
        /// Gets the main path progress statement.
        /// </summary>
        public IEnhancedCustomScopeStatement PathStatement => isPreview ? PreviewPathStatement : pathStatement;

        /// <summary>
        /// Gets the preview path progress statement.
        /// </summary>
        private IEnhancedCustomScopeStatement PreviewPathStatement { get; set; }

        /// <summary>
        /// Dictionary for properies, which will be added to generated statement
        /// </summary>
        public Dictionary<string, string> PropertiesToBeAddedToMotionStatements { get; private set; }

        /// <summary>
        /// A Circ needs two positions, a help point and an end point, written into one statement.
        /// Trace: P1 (Circ) makes the loop add a new statement, and this method initializes it and
        /// sets circHelpSet, so P1 goes to the help point. For P2 (Circ) the loop keeps the
        /// statement because circHelpSet was true. The caller resets the flag, this test fails
        /// because the statement is already Circ with a help point, and P2 becomes the main point.
        /// P3 then gets a new statement.
        /// </summary>
        private static void GeneratePositionStatementCirc(
            InlineFormMotionStatement generatedStatement,
            IRobotFrame baseFrame,
            IRobotFrame toolFrame,
            bool externalTcp,
            ref bool circHelpSet,
            MotionKind motionKind)
        {
            if (generatedStatement.MotionType != MotionStatementType.Circ
                || generatedStatement.GetHelpPoint() == null)
            {
                // Spline motion kind gives a spline Circ; anything else gives a classic Circ.
                if (motionKind == MotionKind.Spline)
                {
                    generatedStatement.InitializeToSplineCirc();
                }
                else
                {
                    generatedStatement.InitializeToClassicCirc();
                }

                generatedStatement.Tool = toolFrame;
                generatedStatement.Base = baseFrame;
                generatedStatement.ExternalTcp = externalTcp;
                generatedStatement.SetPropertyValue("IsBlendingEnabled", true);
                circHelpSet = true;
            }
        }

        /// <summary>
        /// Standard dispose pattern; the finalizer call is suppressed because managed resources
        /// were already released.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Executes the CreatePath command.
        /// </summary>
        /// <param name="path">The path.</param>
        public void CreatePath(ISnapperPath path)
        {
            // Any earlier generation task that has completed is disposed before a new one replaces it.
            if (task?.IsCompleted == true) task.Dispose();

            // The task is only created here with the path captured; it is not started in this
            // method.
            task = new System.Threading.Tasks.Task(() => { this.CreatePathInTask(path); });

            busyScope?.ShowDialog(task);
        }

        /// <summary>
        /// Runs on the caller's thread with no progress dialog. It returns without doing anything
        /// if a preview is already running or either argument is null.
        /// </summary>
        public void CreatePathPreview(ISnapperPath path, IEnhancedCustomScopeStatement previewPathStatement)
        {
            if (isPreview || path == null || previewPathStatement == null)
            {
                return;
            }

            try
            {
                // While isPreview is true, PathStatement resolves to the preview statement.
                // Original-path extraction, progress updates and the error message box are
                // skipped.
                isPreview = true;
                this.PreviewPathStatement = previewPathStatement;
                this.CreatePathInTask(path);
            }
            finally
            {
                // The flag is reset even when a preview error is rethrown, so the next call uses
                // the main statement again.
                isPreview = false;
            }
        }

        protected void CreatePathInTask(ISnapperPath path)
        {
            try
            {
                // The path, the target statement and the filtered segment list must all be present
                // and valid before any statement is changed.
                if (!Utils.IsNotNullAndIsValid(path)
                    || !Utils.IsNotNullAndIsValid(PathStatement)
                    || !Utils.IsNotNullAndIsValid(path.FilteredSegments))
                {
                    this.WriteErrorOnConsole("PathGeneratorInvalidInputData");
                    return;
                }


                // From here each exit must close the batch: the normal end, the zero-position
                // exit, and errors through HandlePathGenerationError.
                this.PathStatement.BeginBatchUpdate();

                if (PathStatement is ILandaliaPathStatement landaliaPathStatement && !this.isPreview)
                {
                    // Created lazily and reused on later runs; it is filled from the path only for
                    // real generations, never for previews.
                    landaliaPathStatement.OriginalPath = landaliaPathStatement.OriginalPath ?? new OriginalPath(landaliaPathStatement);
                    landaliaPathStatement.OriginalPath.Extract(path);
                }

                var positions = this.GetPositions(path);
                // Stored so ShowBusyScope can compute the percentage while statements are
                // generated.
                this.positionsCount = positions.Count;

                if (this.positionsCount == 0)
                {
                    this.WriteErrorOnConsole("LanviTix.ProcessLayer.Common.Path.PathGeneratorNoInputData");
                    this.PathStatement.EndBatchUpdate();
                    return;
                }

                // Path-level, non-temporary properties are copied onto the scope statement itself
                // before its children are rebuilt.
                this.TranferSnapperProperties(path, this.PathStatement);


                this.CreatePositions(path);

                // The subclass hook runs after all positions exist and before extensions, still
                // inside the batch update.
                this.ManipulateGeneratedStatements();

                this.ExecuteScopePathCreatorExtensions(path);

                this.PathStatement.EndBatchUpdate();


                // Runs after the batch is closed, so configuration is chosen on the finished
                // statement tree.
                ApplyBestConfig();

                // First() and Last() throw on an empty position list; that exception is handled
                // like any other generation error.
                this.PathStatement.FirstPositionStatement.Positions.First().IsReference = true;
                this.PathStatement.LastPositionStatement.Positions.Last().IsReference = true;

                // Notifies subscribers that reference flags changed after the two positions were
                // marked.
                IoC.Get<Caliburn.Micro.IEventAggregator>()
                    .Publish(new IsReferencePropertyChangedMessage());
            }
            catch (Exception e)
            {
                // Closes the batch and reports the error; in preview mode the exception is
                // rethrown to the caller.
                this.HandlePathGenerationError(e);
            }
        }

        /// <summary>
        /// A task is disposed only once it has completed, because Task.Dispose throws for a task
        /// that is still running or waiting.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.busyScope?.Dispose();
                    if (this.task?.IsCompleted == true) this.task.Dispose();
                }

                this.disposedValue = true;
            }
        }


        /// <summary>
        /// Empties the target statement and returns the scope that new motion statements go into.
        /// Preview mode deletes children one at a time; a real run calls ClearStatements.
        /// </summary>
        protected virtual ILanviTixScopeStatement GetClearedPathStatementOrSplineBlock(
            ISnapperPath path,
            IRobotFrame baseFrame,
            IRobotFrame toolFrame)
        {
            ILanviTixScopeStatement statement;
            if (this.isPreview)
            {
                foreach (var statem in this.PathStatement.Statements)
                {
                    this.PathStatement.DeleteStatement(statem);
                }
            }
            else
            {
                this.PathStatement.ClearStatements();
            }

            // Tests bit 4 of the detection mode. For example, mode 5 (4 + 1) creates a spline
            // block, while mode 3 leaves statements directly in the path statement.
            if ((path.GetPropertyValueOrDefault<int>(SnapperPropertyNames.DETECTION_MODE) & 4) == 4)
            {
                var spline =
                    this.PathStatement.AddStatement<SplineBlockStatement>();

                spline.Initialize(SplineBlockStatementType.SplineKeyword);
                spline.Clear();
                spline.CurrentTool = toolFrame;
                spline.CurrentBase = baseFrame;

                // The path's motion speed becomes the block's PathVelocity; per-position
                // approximation is later skipped for statements inside such a block.
                spline.SetPropertyValue("PathVelocity",
                    path.GetPropertyValue(SnapperPropertyNames.MOTIONSPEED));


                statement = spline;
            }
            else
            {
                statement = this.PathStatement;
            }

            return statement;
        }

        /// <summary>
        /// Empty hook that subclasses can override to adjust the generated statements before
        /// extensions run.
        /// </summary>
        protected virtual void ManipulateGeneratedStatements()
        {
        }

        /// <summary>
        /// Limits the allowed initial configurations to the controller's values, which may be null
        /// if no executor is found. It applies the best configuration to the enclosing process
        /// scope if there is one, otherwise to the path statement itself.
        /// </summary>
        private void ApplyBestConfig()
        {
            var controller = this.PathStatement.GetRobotExecutor()?.Controller;
            this.PathConfigFinder.SetAllowedInitialConfigValuesFromController(controller);
            IStatement statement = this.PathStatement;
            IStatement processScope = statement.ParentScope as IProcessScopeStatement;
            this.PathConfigFinder.ApplyBestConfig(processScope ?? statement);
        }

        /// <summary>
        /// Reads the base, tool and external TCP settings from the path. It then fetches the world
        /// transformation of the reference frame: the tool frame with external TCP, else the base
        /// frame. The inverse of that transformation is passed on so world positions can be
        /// expressed in that frame.
        /// </summary>
        private void CreatePositions(ISnapperPath path)
        {
            var baseFrame = path.GetPropertyValueOrDefault<IRobotFrame>("Base");
            var toolFrame = path.GetPropertyValueOrDefault<IRobotFrame>("Tool");
            var externalTcp = path.GetPropertyValueOrDefault<bool>(SnapperPropertyNames.EXTERNALTCP);

            this.GetTransformationAndExternalJointValues(
                path.GetPropertyValueOrDefault<bool>(SnapperPropertyNames.EXTERNALTCP) ? toolFrame : baseFrame,
                out var transformation, out var jVals);
            var inversedTransformation = transformation.Inverse();

            this.GeneratePositionStatements(path, inversedTransformation, baseFrame, toolFrame, externalTcp, jVals);
        }

        /// <summary>
        /// Executes the scope path creator extensions.
        /// </summary>
        /// <param name="path">The path.</param>
        private void ExecuteScopePathCreatorExtensions(ISnapperPath path)
        {
            // Resolution failures are logged and skip all extensions. Each resolved extension that
            // accepts the path and statement runs in resolution order. Exceptions from Execute
            // reach the catch in CreatePathInTask.
            IEnumerable<IScopePathCreatorExtension> scopePathCreatorExtensions;

            try
            {
                scopePathCreatorExtensions = IoC.GetAll<IScopePathCreatorExtension>();
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.Error, "No IScopePathCreatorExtension are available ", e);
                return;
            }

            if (scopePathCreatorExtensions == null)
            {
                return;
            }

            foreach (var scopePathCreatorExtension in scopePathCreatorExtensions.Where(
                scopePathCreatorExtension =>
                    scopePathCreatorExtension.CanHandle(path, this.PathStatement)))
            {
                scopePathCreatorExtension.Execute(path, this.PathStatement);
            }
        }

        /// <summary>
        /// Resets circHelpSet for every position, so it is true only when this position was just
        /// written as a Circ help point. Positions marked as Circ go to the Circ branch; all others
        /// become Lin or spline motions.
        /// </summary>
        private void GeneratePositionStatement(
            ref InlineFormMotionStatement generatedStatement,
            ISnapperPropertyContainer snapperPosition,
            IRobotFrame baseFrame,
            IRobotFrame toolFrame,
            bool externalTcp, ref bool circHelpSet,
            MotionKind motionKind)
        {
            circHelpSet = false;
            var snapperPositionHasDetectedSegmentTypeProperty =
                snapperPosition.HasContainerPropertyValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE,
                    out DetectedSegmentType segmentType);
            if (snapperPositionHasDetectedSegmentTypeProperty
                && segmentType == DetectedSegmentType.Circ)
            {
                GeneratePositionStatementCirc(generatedStatement, baseFrame, toolFrame, externalTcp, ref circHelpSet,
                    motionKind);
                return;
            }


            this.GeneratePositionStatementLinOrSpl(generatedStatement, baseFrame, toolFrame, externalTcp, motionKind,
                snapperPositionHasDetectedSegmentTypeProperty, segmentType);
        }


        /// <summary>
        /// The loop in GeneratePositionStatements keeps the previous statement after a Circ help
        /// point. A reused statement that already has an inline form is rejected as an unexpected
        /// Circ count, and the thrown exception ends generation.
        /// </summary>
        private void GeneratePositionStatementLinOrSpl(InlineFormMotionStatement generatedStatement,
            IRobotFrame baseFrame, IRobotFrame toolFrame, bool externalTcp, MotionKind motionKind,
            bool snapperPositionHasDetectedSegmentTypeProperty, DetectedSegmentType segmentType)
        {
            if (generatedStatement.InlineForm != null)
            {
                this.console?.AppendMessage("Invalid Data for PathGeneration", MessageLevel.Error);
                throw new ParameterException("Unexpected number of Circ Positions");
            }

            // With spline motion, positions marked Lin become spline Lin and unmarked or other
            // positions become Spl. With classic motion every non-Circ position becomes a classic
            // Lin.
            if (motionKind == MotionKind.Spline)
            {
                if (snapperPositionHasDetectedSegmentTypeProperty && segmentType == DetectedSegmentType.Lin)
                {
                    generatedStatement.InitializeToSplineLin();
                }
                else
                {
                    generatedStatement.InitializeToSpl();
                }
            }
            else
            {
                generatedStatement.InitializeToClassicLin();
            }


            generatedStatement.Tool = toolFrame;
            generatedStatement.Base = baseFrame;
            generatedStatement.ExternalTcp = externalTcp;
            // Blending is switched on for every generated statement; GeneratePositionStatements
            // turns it off again at both ends.
            generatedStatement.SetPropertyValue("IsBlendingEnabled", true);
        }


        /// <summary>
        /// Generates the position statements.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="transformation">The inversed transformation.</param>
        private void GeneratePositionStatements(ISnapperPath path, Matrix transformation, IRobotFrame baseFrame, IRobotFrame toolFrame,
            bool externalTcp, IEnumerable<double> jointValue)
        {
            // Paths without a motion kind property are treated as classic motion.
            var motionKind = path.GetPropertyValueOrDefaultValue(SnapperPropertyNames.MotionKind, MotionKind.Classic);

            // Either the cleared path statement or a new spline block inside it, depending on the
            // detection mode.
            ILanviTixScopeStatement statement = this.GetClearedPathStatementOrSplineBlock(path, baseFrame, toolFrame);


            // The Circ flag and the current statement carry over between positions. The counter
            // starts at 1 so the first progress update reports position 1.
            var circHelpSet = false;
            InlineFormMotionStatement generatedStatement = null;
            var counter = 1;

            foreach (var segment in path.FilteredSegments)
            {
                foreach (var snapperPosition in segment.Positions)
                {
                    // A new statement is added first, after a Lin, after a completed Circ, or
                    // after a CIRCH. After a Circ help point the same statement is kept for the
                    // end point.
                    if (generatedStatement == null || generatedStatement.MotionType == MotionStatementType.Lin
                                                   || (generatedStatement.MotionType == MotionStatementType.Circ &&
                                                       !circHelpSet)
                                                   || generatedStatement.MotionType == MotionStatementType.CIRCH)
                    {
                        generatedStatement =
                            statement.AddStatement<InlineFormMotionStatement>();
                    }


                    this.GeneratePositionStatement(ref generatedStatement, snapperPosition, baseFrame, toolFrame,
                        externalTcp, ref circHelpSet, motionKind);

                    // A position written as a Circ help point goes to the help frame; every other
                    // position goes to the main point.
                    IPositionFrame positionFrame = circHelpSet
                        ? generatedStatement.GetHelpPoint()
                        : generatedStatement.GetPoint();

                    // Velocity and approximation go to the statement only for main points, so a
                    // Circ takes them from its end position.
                    this.TranferSnapperProperties(snapperPosition, generatedStatement, positionFrame, !circHelpSet);

                    // The inverse reference transformation times the world position gives the
                    // position relative to the chosen base or tool frame.
                    positionFrame.TransformationInReference =
                        Matrix.Multiply(transformation, snapperPosition.Position);

                    // All positions receive the same external joint values, read once from the
                    // controller before the loop.
                    positionFrame.SetExternalJoints(jointValue);

                    var posFrame = circHelpSet
                        ? generatedStatement.GetHelpPoint()
                        : generatedStatement.GetPoint();

                    // Both surface normals stored on the position are converted with the same
                    // inverse transformation, so they match the position's reference frame.
                    this.TransformPropertyVector(posFrame, SnapperPropertyNames.SurfaceNormalLPropertyName,
                        transformation);
                    this.TransformPropertyVector(posFrame, SnapperPropertyNames.SurfaceNormalRPropertyName,
                        transformation);

                    counter = this.ShowBusyScope(counter);
                }
            }

            // The first and last inline motion statements in the path statement's position list
            // have blending switched off.
            this.PathStatement.PositionStatments.FirstOrDefault(pos => pos is InlineFormMotionStatement)
                ?.SetPropertyValue(
                    "IsBlendingEnabled", false);
            this.PathStatement.PositionStatments.LastOrDefault(pos => pos is InlineFormMotionStatement)
                ?.SetPropertyValue(
                    "IsBlendingEnabled", false);
        }


        /// <summary>
        /// Gets the positions of the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private IList<ISnapperPosition> GetPositions(ISnapperPath path)
        {
            // Flattens all segment positions into one list used only for counting. A null segment
            // or position list reports an error, ends the batch update, and returns the positions
            // collected up to that point.
            IList<ISnapperPosition> snapperPositions = new List<ISnapperPosition>();
            foreach (var segment in path.FilteredSegments)
            {
                if (segment == null || segment.Positions == null)
                {
                    this.WriteErrorOnConsole("LanviTix.ProcessLayer.Common.Path.PathGeneratorInvalidInputData");
                    this.PathStatement.EndBatchUpdate();
                    return snapperPositions;
                }

                foreach (var snapperPosition in segment.Positions)
                {
                    snapperPositions.Add(snapperPosition);
                }
            }

            return snapperPositions;
        }


        /// <summary>
        /// Handles the path generation error.
        /// </summary>
        /// <param name="e">The exception.</param>
        private void HandlePathGenerationError(Exception e)
        {
            // Writes to the console and the log, then closes the open batch so the statement is
            // not left in batch mode.
            this.console?.AppendMessage(Resources.PathGenerationFailed, MessageLevel.Error);
            Logger.Error("Pathgeneration failed.", e);

            this.PathStatement.EndBatchUpdate();

            // Real runs show a message box; previews rethrow so CreatePathPreview's caller sees
            // the failure.
            if (!this.isPreview)
            {
                var service = IoC.Get<IMessageBoxService>();

                service?.Show(Resources.PathGenerationFailed, Resources.UnexpectedError, MessageBoxResult.OK);
            }
            else
            {
                throw e;
            }
        }


        /// <summary>
        /// Without a frame, the controller's null base in world is used. External joint values are
        /// a snapshot of the controller's current values; the list is empty when there is no
        /// controller or no external joints.
        /// </summary>
        private void GetTransformationAndExternalJointValues(IVisualObject baseFrame, out Matrix transformation,
            out IList<double> jointValue)
        {
            var controller = this.PathStatement.GetRobotController();

            transformation = baseFrame == null
                ? RobotHelper.Instance.GetNullBaseInWorld(controller)
                : baseFrame.TransformationInWorld;
            var externalJoints = controller?.ExternalJoints;

            jointValue = new List<double>();

            if (externalJoints != null)
            {
                foreach (var joint in externalJoints)
                {
                    jointValue.Add(joint.Value);
                }
            }
        }

        /// <summary>
        /// Shows the busy scope.
        /// </summary>
        /// <param name="positionCounter">The position counter.</param>
        private int ShowBusyScope(int positionCounter)
        {
            // Example: counter 3 with 12 positions reports progress 3 / 12 * 100 = 25. In preview
            // mode nothing is shown and the counter does not advance.
            if (!this.isPreview)
            {
                this.busyScope?.UpdateProgress(
                    string.Format(
                        Resources.PathGenerationProgressStatus2,
                        positionCounter,
                        this.positionsCount), ((double) positionCounter / this.positionsCount) * 100);


                ++positionCounter;
            }

            return positionCounter;
        }

        /// <summary>
        /// Transfer snapper properties to statement properties.
        /// </summary>
        /// <param name="snapperPropertyContainer">The snapper property container.</param>
        /// <param name="propertyContainer">The statement.</param>
        private void TranferSnapperProperties(ISnapperPropertyContainer snapperPropertyContainer,
            IPropertyContainer propertyContainer)
        {
            // Copies every non-temporary property under its own name into the container.
            foreach (var snapperProperty in snapperPropertyContainer.Properties)
            {
                if (snapperProperty.IsTemporary)
                {
                    continue;
                }

                this.TransferSnapperProperty(snapperProperty, propertyContainer);
            }
        }


        /// <summary>
        /// Non-temporary properties not in the mapping go to the position container. Mapped ones
        /// are held back and, only when transferToStatementProperties is true, written to the
        /// statement under the mapped name. A Circ help point therefore drops its velocity and
        /// approximation.
        /// </summary>
        private void TranferSnapperProperties(ISnapperPropertyContainer snapperPropertyContainer,
            IPropertyContainer statementPropertyContainer,
            IPropertyContainer positionPropertyContainer, bool transferToStatementProperties)
        {
            // props from Snapper to statements, either statement or position depending on the value of transferToStatementProperties
            var snapperPropsToBeMoved = new Dictionary<string, ISnapperProperty>();
            foreach (var snapperProperty in snapperPropertyContainer.Properties)
            {
                if (snapperProperty.IsTemporary)
                {
                    continue;
                }

                if (this.PropertiesToBeAddedToMotionStatements.ContainsKey(snapperProperty.Name))
                {
                    snapperPropsToBeMoved.Add(snapperProperty.Name, snapperProperty);
                }
                else
                {
                    this.TransferSnapperProperty(snapperProperty, positionPropertyContainer);
                }
            }


            if (transferToStatementProperties)
            {
                foreach (var snapperPropToStatProp in this.PropertiesToBeAddedToMotionStatements)
                {
                    if (snapperPropsToBeMoved.ContainsKey(snapperPropToStatProp.Key))
                    {
                        // Approximation is not written to statements whose parent scope is a
                        // spline block.
                        if (snapperPropToStatProp.Key == SnapperPropertyNames.APPROXIMATION)
                        {
                            var prop = (statementPropertyContainer as IStatement)?.ParentScope is ISplineBlockStatement;
                            if (prop)
                            {
                                continue;
                            }
                        }

                        this.TransferSnapperProperty(snapperPropsToBeMoved[snapperPropToStatProp.Key],
                            statementPropertyContainer,
                            snapperPropToStatProp.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reuses an existing property of that name, or creates one typed by the value's runtime
        /// type. A null value with no existing property therefore fails at GetType. Visibility and
        /// value are overwritten either way.
        /// </summary>
        private void TransferSnapperProperty(ISnapperProperty snapperProperty, IPropertyContainer propertyContainer,
            string propertyName = null)
        {
            var name = propertyName ?? snapperProperty.Name;
            var oldProp = propertyContainer.GetProperty(name);
            var property = oldProp
                           ?? propertyContainer.CreateProperty(snapperProperty.Value.GetType(),
                               PropertyConstraintType.List,
                               name);

            property.IsVisible = snapperProperty.IsVisible;
            property.Value = snapperProperty.Value;
        }


        /// <summary>
        /// A missing property is left as is. A present one must hold a Vector3, or the cast throws.
        /// </summary>
        private void TransformPropertyVector(IPropertyContainer position, string name, Matrix transformation)
        {
            var prop = position.GetProperty(name);

            if (prop != null)
            {
                prop.Value = Vector3.TransformDirection((Vector3) prop.Value, transformation);
            }
        }


        /// <summary>
        /// The text is a resource key, not a message; ResourceManager.GetString returns null for an
        /// unknown key.
        /// </summary>
        private void WriteErrorOnConsole(string text)
        {
            this.console?.AppendMessage(Resources.ResourceManager.GetString(text),
                MessageLevel.Error);
        }
    }
}
