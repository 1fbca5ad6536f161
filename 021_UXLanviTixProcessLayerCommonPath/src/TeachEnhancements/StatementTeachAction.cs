/*
 * Base for a teach action that edits a statement of type T through an interactive
 * PathSnapperAction. SetStatement must come first, because StartAction rejects an invalid
 * statement. StartAction then copies the statement's values into ActionProperties, picks and runs
 * a snapper, and calls RefreshAction. RefreshAction pushes the current property values to the
 * snappers and visualizers and re-runs the pipeline. It swaps the pipeline when the Spline
 * detection bit changes. ApplyAction and CancelAction finish the snapper, and EndOperation tears
 * everything down once, guarded by ActionFinished. Subclasses supply the pipeline setup, the
 * statement display and the steps after apply and after execution.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.UX.Shared;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public abstract partial class StatementTeachAction<T> : IStatementTeachAction<T> where T : IStatement
    {
        /// <summary>
        /// Set by SetStatement. StartAction throws if it is null or invalid.
        /// </summary>
        protected T _selectedStatement;
        public string ErrorMessage { get; private set; }
        private readonly IEventAggregator _eventAggregator = IoC.Get<IEventAggregator>();
        /// <summary>
        /// Detection mode from the previous refresh, compared by SwapPipelineIfNecessary. Until the
        /// first refresh it holds the enum's default value.
        /// </summary>
        private DetectionMode previousDetectionMode;
        protected PathSnapperAction _currentPathSnapperAction;
        protected abstract TeachProperties TeachProperties { get; }
        public List<IProperty> ActionProperties { get; private set; }
        public bool ActionFinished { get; set; }
        public string CallingCommandName { get; private set; }
        public abstract string AssociatedModelId { get; }
        public abstract string AssociatedSiteId { get; }
        private IRobotSelectionService robotSelectionService;

        /// <summary>
        /// Reads the abstract TeachProperties from the base constructor. The override therefore
        /// runs before the derived constructor body and must not rely on fields set there. The list
        /// holds the same property objects as TeachProperties.Properties.Keys, so
        /// GetDetectionModeValue sees values changed through ActionProperties.
        /// </summary>
        protected StatementTeachAction()
        {
            ActionProperties = new List<IProperty>(TeachProperties.Properties.Keys);
            VisualizerHelper = new VisualizerHelper(ActionProperties);
        }

        /// <summary>
        /// The order matters: validate the statement, load its values, create and run the snapper,
        /// then refresh. Any SystemException, including the ArgumentException from the reference
        /// checks, shows a message box, logs the error and ends the action as cancelled.
        /// </summary>
        public void StartAction(EventHandler<ResultCompletionEventArgs> completed = null)
        {
            try
            {
                CheckSelectedStatementReference();
                Init();
                ConfigurateAndExcecutePathSnapperAction();
                RefreshAction();
            }
            catch (SystemException ex)
            {
                IoC.Get<IMessageBoxService>()
                   .Show(Resources.TeachAction_MessageBoxTextUnkownError, Resources.TeachAction_MessageBoxCaptionUnkownError, System.Windows.MessageBoxButton.OK);
                IoC.Get<IMessageService>()?.AppendMessage(ex.Message, MessageLevel.Error);
                EndOperation(true);
                return;
            }

            // Reached only when startup succeeded, so the command panel is shown only for a
            // running action.
            _eventAggregator?.Publish(new CommandPanelShowMessage(this));
        }

        /// <summary>
        /// Called by StartAction and again whenever properties change. Failures here are only
        /// logged and the action stays open.
        /// </summary>
        public void RefreshAction()
        {
            try
            {
                CheckCurrentPathSnapperActionReference();

                // First throws if the SnappingEnabled property is missing. The catch below then
                // logs it.
                _currentPathSnapperAction.IsSnappingEnabled = (bool)ActionProperties
                    .First(p => p.Name == SnapperPropertyNames.SnappingEnabled).Value;

                // The helper may replace the current snapper, for example when property changes
                // call for another one. If it does, the action switches to the replacement.
                if (TeachActionSnapperSelectionHelper.HotSwapSnapperIfNecessary(_currentPathSnapperAction.Snapper, out var hotSwapedSnapper))
                {
                    _currentPathSnapperAction.SetSnapper(hotSwapedSnapper);
                }

                SwapPipelineIfNecessary();

                // Snapper updates and visualizer updates run before the pipeline executes, so the
                // run uses the current property values.
                TeachActionSnapperSelectionHelper.TeachSnappers.ForEach(x => x.UpdateSnapper(ActionProperties));
                UpdateAllVisualizersProperties();

                _currentPathSnapperAction.Snapper.SnapperFocus?.Restore();
                _currentPathSnapperAction.Snapper.Pipeline.Execute(_currentPathSnapperAction.Snapper.Path,
                    _currentPathSnapperAction.Snapper.SnapperFocus);

                ShowCurrentStatement((bool) ActionProperties.FirstOrDefault(x => x.Name == TeachProperties.ShowOldPath).Value);
            }
            catch (SystemException ex)
            {
                IoC.Get<IMessageService>()?.AppendMessage(ex.Message, MessageLevel.Error);
            }
        }

        /// <summary>
        /// Only stores the statement when it is null or invalid. For a valid one, the controller of
        /// its robot executor, or null, is written to the RobotControllerTag property, matched
        /// case-insensitively.
        /// </summary>
        public void SetStatement(T statement)
        {
            _selectedStatement = statement;

            if (statement.IsNotNullAndIsValid())
            {
                ActionProperties.FirstOrDefault(x =>
                {
                    return x.Name.Equals(TeachProperties.RobotControllerTag, StringComparison.InvariantCultureIgnoreCase);
                }).Value = statement.GetRobotExecutor()?.Controller;
            }
        }

        public IRobotFrame SelectedBase => (IRobotFrame)ActionProperties.First(item => item.Name == TeachProperties.Base).Value;
        public IRobotFrame SelectedTool => (IRobotFrame)ActionProperties.First(item => item.Name == TeachProperties.Tool).Value;


        protected IDictionary<string, string> PositionPropertiesMap => TeachProperties.PositionPropertiesMap;

        /// <summary>
        /// ShowCurrentStatement(true) runs on every call. The teardown runs once, because
        /// ActionFinished is set first. The action unsubscribes before publishing
        /// RequestActionAbortMessage, so its own Handle is not re-entered by that message.
        /// </summary>
        public void EndOperation(bool cancelled)
        {
            ShowCurrentStatement(true);
            if (!ActionFinished)
            {
                ActionFinished = true;
                VisualizerHelper.Dispose();
                VisualizerHelper = null;

                _eventAggregator.Unsubscribe(this);
                _eventAggregator.Publish(new RequestActionAbortMessage { RequestedBy = Constants.TeachActionId });
                _eventAggregator.Publish(new TeachingStoppedMessage());
            }
        }

        /// <summary>
        /// An abort request from elsewhere ends the action as cancelled.
        /// </summary>
        public void Handle(RequestActionAbortMessage message)
        {
            EndOperation(true);
        }

        protected void CheckCurrentPathSnapperActionReference()
        {
            if (!_currentPathSnapperAction.IsNotNullAndIsValid())
            {
                throw new ArgumentException(
                    Resources.TeachAction_InvalidPathSnapperActionReference);
            }
        }
        protected void CheckSelectedStatementReference()
        {
            if (!_selectedStatement.IsNotNullAndIsValid())
            {
                throw new ArgumentException(
                    Resources.TeachAction_InvalidPathStatementReference);
            }
        }

        /// <summary>
        /// Reuses an existing snapper action or creates one. The teach snappers are updated before
        /// one is chosen by TeachProperties.ActiveSnapper. If no handler has that name, the raycast
        /// snapper is used.
        /// </summary>
        protected virtual void ConfigurateAndExcecutePathSnapperAction()
        {
            _currentPathSnapperAction = _currentPathSnapperAction ?? CreatePathSnapperAction();

            CheckCurrentPathSnapperActionReference();

            TeachActionSnapperSelectionHelper.TeachSnappers.ForEach(x => x.UpdateSnapper(ActionProperties));

            var snapperName = TeachProperties.ActiveSnapper;
            var teachActionSnapperHandler =
                TeachActionSnapperSelectionHelper.TeachSnappers.FirstOrDefault(x => x.SnapperName == snapperName);
            if (teachActionSnapperHandler != null)
            {
                _currentPathSnapperAction.SetSnapper(teachActionSnapperHandler.Snapper);
            }
            else // Default snapper
            {
                _currentPathSnapperAction.SetSnapper(IoC.Get<SnapperAccess>().RaycastSnapper);
            }

            // The pipeline must be configured before execution, and PostExecuteSnapper runs after
            // it.
            ConfiguratePathSnapperActionPipeline();
            ExecutePathSnapperAction();
            PostExecuteSnapper();
        }

        /// <summary>
        /// Continuous mode is set here. Subclasses may override to change the action's setup.
        /// </summary>
        protected virtual PathSnapperAction CreatePathSnapperAction()
        {
            return new PathSnapperAction {IsContinuous = true};
        }

        /// <summary>
        /// Without an application the snapper is never executed. The node list includes the whole
        /// world hierarchy, then excludes each component whose Category property is "Robots" (any
        /// case) together with its children, and any StoppingDistanceGeometries node.
        /// </summary>
        protected virtual void ExecutePathSnapperAction()
        {
            var application = IoC.Get<IApplication>();
            if (application == null)
            {
                return;
            }

            // Add Forbidden geometries
            // Right now ProgramEditor is a robot based plugin, so it is okay to search for the robots components
            IList<NodeListEntry> nodeEntryList = new List<NodeListEntry>();
            nodeEntryList.Add(new NodeListEntry(application.World.WorldRoot, NodeEntryScope.Hierarchy, NodeEntryType.Included));

            foreach (var component in application.World.Components)
            {
                var catergory = component.Properties
                    .FirstOrDefault(x => x.Name.Equals("Category", StringComparison.CurrentCultureIgnoreCase))?.Value as string;
                if (!string.IsNullOrEmpty(catergory) &&
                    catergory.Equals("Robots", StringComparison.CurrentCultureIgnoreCase))
                {
                    nodeEntryList.Add(new NodeListEntry(component.RootNode, NodeEntryScope.SelfAndChildren,
                        NodeEntryType.Excluded));
                }

                ExcludeStoppingDistanceGeometries(component, nodeEntryList);
            }

            _currentPathSnapperAction?.SetNodeList(nodeEntryList.AsEnumerable());
            _currentPathSnapperAction?.Execute();
        }

        /// <summary>
        /// Normalises the DetectionMode property and writes the result back into it. If either
        /// property is missing it returns Lin and changes nothing. Under Ptp the Spline flag is
        /// cleared. A value of exactly Circ or None gets Lin added, so Circ becomes Circ|Lin.
        /// </summary>
        protected DetectionMode GetDetectionModeValue()
        {
            var detectionMode = TeachProperties.Properties.Keys.ToList().Where(property => property.Name == SnapperPropertyNames.DETECTION_MODE).FirstOrDefault();
            var motionKind = TeachProperties.Properties.Keys.ToList().Where(property => property.Name == SnapperPropertyNames.MotionKind).FirstOrDefault();

            if (detectionMode == null || motionKind == null)
            {
                return DetectionMode.Lin;
            }

            if ((MotionKind)motionKind.Value == MotionKind.Ptp)
            {
                detectionMode.Value = (DetectionMode)detectionMode.Value & ~DetectionMode.Spline;
            }

            if ((DetectionMode)detectionMode.Value == DetectionMode.Circ ||
                (DetectionMode)detectionMode.Value == DetectionMode.None)
            {
                detectionMode.Value = (DetectionMode)detectionMode.Value | DetectionMode.Lin;
            }

            return (DetectionMode)detectionMode.Value;
        }

        /// <summary>
        /// Checks only the component's Nodes collection by exact name. Each match is excluded alone
        /// (scope Self).
        /// </summary>
        private static void ExcludeStoppingDistanceGeometries(ISimComponent component, IList<NodeListEntry> entryList)
        {
            if (component?.Nodes != null)
            {
                foreach (var node in component.Nodes)
                {
                    if(node.Name == "StoppingDistanceGeometries")
                    {
                        entryList.Add(new NodeListEntry(node, NodeEntryScope.Self, NodeEntryType.Excluded));
                    }
                }
            }
        }

        /// <summary>
        /// Motion kind is set first, so a statement property named MotionKind still overwrites it
        /// in the copy loop. Properties whose statement value is null keep their defaults.
        /// </summary>
        private void Init()
        {
            UpdateMotionKind();

            for (var i = 0; i < ActionProperties.Count; i++)
            {
                var property = ActionProperties[i];
                var propName = property.Name;
                var statementProperty = _selectedStatement?.GetProperty(propName);
                if (statementProperty?.Value != null)
                {
                    try
                    {
                        // If a later assignment throws, the earlier ones in this block stay in
                        // effect. Minimum and maximum fall back to the current limits when the
                        // statement has none.
                        property.SetValueTypeSafe(statementProperty.Value);
                        property.AllowedMaximum = statementProperty.AllowedMaximum ?? property.AllowedMaximum;
                        property.AllowedMinimum = statementProperty.AllowedMinimum ?? property.AllowedMinimum;
                    }
                    catch (ArgumentException)
                    {
                        // Both methods above could through an exception if for some reason the value or min/max values types are wrong.
                        // In case an exception is raised we can ignore and not set a value.
                    }
                }
            }

            UpdateBaseAndTool();

            _eventAggregator.Publish(new TeachingStartedMessage());
        }

        /// <summary>
        /// Matches the name exactly (ordinal). An unknown name is ignored silently.
        /// </summary>
        private void SetProperty(string propName, object value)
        {
            var stringProperty = ActionProperties.FirstOrDefault(x =>
                x.Name.Equals(propName, StringComparison.Ordinal));
            if (stringProperty != null)
            {
                stringProperty.Value = value;
            }
        }

        /// <summary>
        /// Reconfigures only when the mode changed and the Spline bit differs between the old and
        /// new mode. Lin to Lin|Spline swaps the pipeline. Lin to Circ|Lin does not.
        /// </summary>
        private void SwapPipelineIfNecessary()
        {
            var detectionMode = GetDetectionModeValue();
            if (detectionMode != previousDetectionMode
                && (((detectionMode & DetectionMode.Spline) == DetectionMode.Spline) ^ (((previousDetectionMode & DetectionMode.Spline) == DetectionMode.Spline))))
            {
                ReConfiguratePathSnapperActionPipeline();
            }

            previousDetectionMode = detectionMode;
        }
        /// <summary>
        /// Only EnhancedCustomScopeStatement is handled. Base, tool and external TCP come from its
        /// first position statement when there is one, otherwise from the robot controller. With no
        /// controller, ExternalTcp is false.
        /// </summary>
        private void UpdateBaseAndTool()
        {
            if (Equals(_selectedStatement, default(T)))
            {
                return;
            }

            var robotController = _selectedStatement.GetRobotController();
            if (_selectedStatement is EnhancedCustomScopeStatement)
            {
                var scopeStatement = _selectedStatement as EnhancedCustomScopeStatement;
                SetProperty(TeachProperties.Base, scopeStatement.FirstPositionStatement != null ? scopeStatement.Base : robotController?.CurrentBase);
                SetProperty(TeachProperties.Tool, scopeStatement.FirstPositionStatement != null ? scopeStatement.Tool : robotController?.CurrentTool);
                SetProperty(SnapperPropertyNames.EXTERNALTCP, scopeStatement.FirstPositionStatement != null ? scopeStatement.FirstPositionStatement.ExternalTcp : robotController?.ExternalTcp ?? false);
            }
        }

        /// <summary>
        /// Any missing link in the chain, or any exception, gives MotionKind.Classic. The result is
        /// always written to the MotionKind property.
        /// </summary>
        private void UpdateMotionKind()
        {
            var motionKind = MotionKind.Classic;
            try
            {
                robotSelectionService = robotSelectionService ?? IoC.Get<IRobotSelectionService>();
                var activeMotionKind = robotSelectionService?.ActiveExecutor?.Node?.Component?.GetRobot()?.Component.Behaviors
                    ?.OfType<IKrlRobotExecutor>()?.FirstOrDefault();
                motionKind = activeMotionKind?.ActiveMotionKind ?? MotionKind.Classic;
            }
            catch
            {
                motionKind = MotionKind.Classic;
            }

            ActionProperties.FirstOrDefault(x => x.Name == SnapperPropertyNames.MotionKind).Value = motionKind;
        }

        public string Description => null;
        public string ApplyButtonText => Resources.cmnBtnGenerate;
        public string CancelButtonText => Resources.cmnBtnCancel;

        /// <summary>
        /// Finishes the snapper with false, clears its pipeline and drops the reference before the
        /// shared teardown. PostApplyAction then runs after EndOperation. It always returns true.
        /// </summary>
        public bool ApplyAction()
        {
            if (_currentPathSnapperAction != null)
            {
                _currentPathSnapperAction.Finish(false);
                _currentPathSnapperAction.Snapper?.Pipeline?.Clear();
                _currentPathSnapperAction = null;
            }

            EndOperation(false);
            PostApplyAction();

            return true;
        }

        /// <summary>
        /// Same cleanup as ApplyAction, but finishes with true and skips PostApplyAction.
        /// </summary>
        public void CancelAction()
        {
            if (_currentPathSnapperAction != null)
            {
                _currentPathSnapperAction.Finish(true);
                _currentPathSnapperAction.Snapper?.Pipeline?.Clear();
                _currentPathSnapperAction = null;
            }

            EndOperation(true);
        }

        /// <summary>
        /// Called once during StartAction. ReConfiguratePathSnapperActionPipeline runs later when
        /// the Spline bit toggles.
        /// </summary>
        protected abstract void ConfiguratePathSnapperActionPipeline();

        protected abstract void ReConfiguratePathSnapperActionPipeline();

        protected virtual void UpdateAllVisualizersProperties()
        {
            VisualizerHelper.UpdateAllVisualizersProperties();
        }

        protected abstract void ShowCurrentStatement(bool isVisible);

        protected VisualizerHelper VisualizerHelper { get; set; }

        protected abstract void PostApplyAction();

        protected abstract void PostExecuteSnapper();

        /// <summary>
        /// Compares identity, not equality, so an equal but separate statement object returns
        /// false.
        /// </summary>
        public bool HasStatement(T otherStatement)
        {
            return ReferenceEquals(_selectedStatement, otherStatement);
        }
    }
}
