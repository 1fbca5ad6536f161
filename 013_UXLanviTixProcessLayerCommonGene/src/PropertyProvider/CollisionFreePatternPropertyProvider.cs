using Caliburn.Micro;
using LanviTix.Properties;
using LanviTix.Utils.Utilities;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore.Statements;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using UX.LanviTix.ProcessLayer.Common.General.Properties;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements;
using UX.LanviTix.ProcessLayer.Common.General.Utilities;
using UX.LanviTix.ProcessLayer.kLibModules.Extensions;
using UX.LanviTix.ProcessLayer.kLibModules.Planner;
using UX.LanviTix.ProcessLayer.kLibModules.Planner.SettingsUi;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;

namespace UX.LanviTix.ProcessLayer.Common.General.PropertyProvider
{
    /// <summary>
    /// Exported through MEF as an IPropertyProvider. It replans the motion between the first and
    /// last statement of ActiveObject and inserts the intermediate planned poses as PTP statements
    /// before the last one.
    /// </summary>
    [Export(typeof(IPropertyProvider))]
    public class CollisionFreePatternPropertyProvider : IPropertyProvider
    {
        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once CognitiveComplexity
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // User button for restarting planning
            yield return PropertyDescriptorMetadata.UseButton(PropertySetup.For(Resources.RestartPlanning, false), () =>
            {
                // fill the statements with new planned positions
                var plannedPositions = FillWithPlannedPositions(true);

                // This is to allow a redraw of the response progress button in the ActionControlView
                Execute.OnUIThreadAsync(() =>
                {
                    // Insertion is posted back to the UI thread so the progress button can redraw
                    // first. The planned positions are captured before this point, so a later
                    // replan does not change this batch.
                    InsertPtpForPlannedPositions(plannedPositions);
                });
            });

            // User button for editing planner settings
            yield return PropertyDescriptorMetadata.UseButton(PropertySetup.For(Resources.EditPlanner, false), EditPlanner);

            // Runs only once the caller enumerates past the second button, so the planner settings
            // are synced with ActiveObject after the descriptors have been handed out.
            SavePropertiesToActiveObject();
        }

        /// <summary>
        /// Gets or sets the active object.
        /// </summary>
        /// <value>The active object.</value>
        public ApproachDepartStatementBase ActiveObject { get; set; }

        protected IMessageService _messageService;

        private IMessageService MessageService
        {
            // Resolved lazily through IoC on first use and cached for the lifetime of this
            // provider.
            get { return _messageService = _messageService ?? IoC.Get<IMessageService>(); }
        }

        private IKLibPlannerSettings _settings;

        protected IKLibPlannerSettingsViewModel _viewModel;

        private IKLibPlannerSettings Settings
        {
            get { return _settings = _settings ?? IoC.Get<IKLibPlannerSettings>(); }
        }

        private IKLibPlannerSettingsViewModel ViewModel
        {
            get { return _viewModel = _viewModel ?? IoC.Get<IKLibPlannerSettingsViewModel>(); }
        }

        /// <summary>
        /// Edits the planner.
        /// </summary>
        protected void EditPlanner()
        {
            ViewModel.Open();
        }

        /// <summary>
        /// Fill the ActiveObject with planned positions
        /// </summary>
        protected virtual IList<IKLibPlannerJoint> FillWithPlannedPositions(bool refill)
        {
            // ShouldFill is only raised around Fill, so other fills of the pattern stay
            // unaffected. The retry path passes false and replans without refilling.
            if (refill)
            {
                ActiveObject.Pattern.ShouldFill = true;
                ActiveObject.Fill();
                ActiveObject.Pattern.ShouldFill = false;
            }

            // Ensures settings are correcty passed to ViewModel - preventing a NRE for GetSelectedSimComponentName()
            IoC.Get<IDetectorManager>().SelectionDetector.SetPropertyValue("SelectedSimComponent", IoC.Get<IRobotSelectionService>().ActiveExecutor.Node.Component.GetRobot().Component?.Name);
            // The start and end poses are the first positions of the first and last statements.
            // Both must be InlineFormMotionStatement, or the cast yields null and the position
            // access below throws.
            var planner = IoC.Get<IKLibPlanner>();
            var start = ActiveObject.Statements.First() as InlineFormMotionStatement;
            var end = ActiveObject.Statements.Last() as InlineFormMotionStatement;

            // The start and end position of the motion are added to the pattern as fixedcollisionfree positions
            List<IKLibPlannerJoint> startPositions = new List<IKLibPlannerJoint>();
            List<IKLibPlannerJoint> endPositions = new List<IKLibPlannerJoint>();
            var startJoints = start.Positions.First().InternalJointValues;
            var endJoints = end.Positions.First().InternalJointValues;
            // Indexing endJoints with the start joint count assumes both poses come from
            // controllers with the same number of joints. A shorter end pose throws here.
            for (int i = 0; i < startJoints.Count; i++)
            {
                startPositions.Add(new KLibPlannerJoint
                {
                    JointComponentID = start.Positions.First().Controller.RootNode.ToGNodeID(),
                    JointIndex = i,
                    JointValue = startJoints[i],
                });
                endPositions.Add(new KLibPlannerJoint
                {
                    JointComponentID = end.Positions.First().Controller.RootNode.ToGNodeID(),
                    JointIndex = i,
                    JointValue = endJoints[i],
                });
            }

            // Start is added before end, because the planner receives via positions in the order
            // they are added.
            planner.AddViaPositionJoints(startPositions);
            planner.AddViaPositionJoints(endPositions);

            // Planning runs inside a change batch, so edits made to ActiveObject during planning
            // are grouped together.
            ActiveObject.BeginChangeBatch();
            planner.StartPlanning(IoC.Get<IKLibPlannerSettings>(), null);
            ActiveObject.EndChangeBatch();
            var plannedPositions = planner.PlannedPositions;

            // check for error case, if case show error dialo
            var planningError = planner.PlannedPositions.FirstOrDefault(x => x.ResultCode is not (LANDALIA.klib.kplan.PlannerBase.PLANNER_RESULT_CODE.OK or (LANDALIA.klib.kplan.PlannerBase.PLANNER_RESULT_CODE)(-19)));

            // Any result code other than OK or the explicitly tolerated code -19 counts as a
            // failure. Each Yes answer replans recursively, so the user can retry indefinitely,
            // and the final attempt's positions are returned.
            if (planningError != null && VcMessageBox.Show(string.Format(Resources.CollFreePatternPropertyProviderFillingFailed, planningError.ResultCode),
                    Resources.CollFreePatternPropertyProviderPlanningFailed,
                    MessageBoxButton.YesNo,
                    true) ==
                MessageBoxResult.Yes
               )
            {
                // refill the statements once again, if the user wants
                plannedPositions = FillWithPlannedPositions(false);
            }

            return plannedPositions;
        }

        /// <summary>
        /// Static, so it is shared across all instances. The handlers are attached at most once per
        /// process unless the branch above resets the settings properties.
        /// </summary>
        private static bool _propertyChangedAttached;

        /// <summary>
        /// Initializes the ptp statement to classic- or spline motion.
        /// </summary>
        /// <param name="motionKind">Kind of the motion.</param>
        /// <param name="statement">The InlineFormMotionStatement.</param>
        protected void InitializePlannedPositionToClassicOrSplinePtp(MotionKind motionKind, InlineFormMotionStatement statement)
        {
            // A null statement is ignored silently. Motion kinds other than Ptp and SplinePtp
            // leave the statement unchanged and only log a message.
            if (statement == null)
            {
                return;
            }
            switch (motionKind)
            {
                case MotionKind.Ptp: statement.InitializeToClassicPtp(); break;
                case MotionKind.Spline: statement.InitializeToSplinePtp(); break;
                // any other motion kind should not be possible here
                default:
                    MessageService.AppendMessage($"The MotionKind {motionKind} of the collision free pattern planned positions is not supported.");
                    break;
            }
        }

        /// <summary>
        /// Saves the properties of the planner settings to the ActiveObject and keeps both in sync.
        /// </summary>
        // ReSharper disable once CognitiveComplexity
        protected virtual void SavePropertiesToActiveObject()
        {
            // attach to change event to propagate changes to ActiveObject
            if (Settings.UxProperties.Select(x => x.Name).Intersect(ActiveObject.PropertyNames).IsNullOrEmpty())
            {
                // When no settings property name matches ActiveObject, the settings properties are
                // reset and fresh handlers are attached to the new set.
                Settings.UxProperties = null;
                foreach (var property in Settings.UxProperties)
                {
                    property.PropertyChanged += Settings_OnUxPropertyChanged;
                }
                _propertyChangedAttached = true;
            }
            // attach to change event to propagate changes to ActiveObject
            if (!_propertyChangedAttached)
            {
                foreach (var property in Settings.UxProperties)
                {
                    property.PropertyChanged += Settings_OnUxPropertyChanged;
                }
                _propertyChangedAttached = true;
            }

            foreach (var property in Settings.UxProperties)
            {
                if (!ActiveObject.PropertyNames.Contains(property.Name))
                {
                    // A settings property missing on ActiveObject is added as persistent, keeping
                    // its current settings type and value. UInt32 values are stored as strings.
                    var isUInt32 = property.Value.GetType().Name == "UInt32";
                    ActiveObject.AddProp(isUInt32 ? typeof(string) : property.Value.GetType(), property.Name, isUInt32 ? property.Value.ToString() : property.Value).IsPersistent = true;
                }
                else
                {
                    var activeObjectProperty = ActiveObject.GetProperty(property.Name);
                    var settingsProperty = Settings.UxProperties.First(x => x.Name == property.Name);  // needed for the types accordings to Settings
                    // UInt32 settings values are stored on ActiveObject as strings, so they are
                    // parsed back. The handler below writes them back out as ToString.
                    if (settingsProperty.Value.GetType().Name == "UInt32")
                    {
                        settingsProperty.Value = uint.Parse((string)activeObjectProperty.Value);
                        continue;
                    }

                    settingsProperty.Value = activeObjectProperty.Value;
                }
            }
        }

        /// <summary>
        /// This method inserts for each position index a ptp statement into the pattern. The planned position indexes are positive integer values though the first and last one are ignored because
        /// they are the start and target positions of the motion. The last position is always saved at the end of the statement list.
        /// </summary>
        /// <param name="plannedPositions">The planned positions.</param>
        private void InsertPtpForPlannedPositions(IList<IKLibPlannerJoint> plannedPositions)
        {
            // The distinct position indexes are kept in first-seen order. For example, indexes
            // {0,1,2,3} reduce to {1,2}. Two or fewer indexes means there is only start and end,
            // so nothing is inserted.
            var plannedPositionIndexes = plannedPositions.Select(x => x.PositionIndex).ToHashSet().ToList();
            if (plannedPositionIndexes.Count <= 2)
            {
                // no intermediate positions to pass, abort.
                return;
            }

            // remove the start and the target pos - the start pos is replaced by the first pos but not inserted again, and the target pos is the last statement
            // therefore it is removed and reinserted at the end of the method
            plannedPositionIndexes.RemoveAt(0);
            plannedPositionIndexes.RemoveAt(plannedPositionIndexes.Count - 1);

            var targetPosition = ActiveObject.Statements.Last() as InlineFormMotionStatement;
            var controller = targetPosition.Positions.First().Controller;

            // Insert planned intermediate positions.
            foreach (var positionIndex in plannedPositionIndexes)
            {
                // Only joints of the target statement's controller are applied. Values for other
                // components that share the same index are skipped.
                var joints = plannedPositions.Where(x => x.PositionIndex == positionIndex && x.JointComponentID == controller.RootNode.ToGNodeID()).ToList();
                // The controller is posed first, because the new statement takes its position from
                // the current joint values.
                controller.SetJointValues(joints.Select(x => x.JointValue));
                // AddStatement appends the new statement after the target. Moving the target down
                // by one afterwards keeps the target last.
                var statement = ActiveObject.AddStatement<InlineFormMotionStatement>();

                // We want take away the option to make a linear move inside this pattern. The motion kind
                // of the reference position will be taken and converted to either a classic or a spline ptp.
                var motionKind = ((LanviTixPositionStatement)ActiveObject.ReferencePosition.Statements.First()).MotionKind;
                InitializePlannedPositionToClassicOrSplinePtp(motionKind, statement);

                // Set the velocity to the corresponding velocity of the start pos, because a velocity of zero is not viable.
                // This is only truly relevant for the very start, the target positions velocity is of irrelevant, since
                // there is no further motion statement after the planned positions that could be affected.
                statement.SetPropertyValue("PtpVelocity", ActiveObject?.Pattern.FirstOrDefault(x => x.Name == "Start").Velocity);
                ActiveObject.MoveStatement(targetPosition, -1);
            }
        }

        /// <summary>
        /// Propagates PropertyChanged events down to ActiveObject.
        /// </summary>
        /// <param name="sender">Object where the event handler is attached to.</param>
        /// <param name="e">The PropertyChangedEventArgs.</param>
        private void Settings_OnUxPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IProperty property = (IProperty)sender;
            var activeObjectProperty = ActiveObject.GetProperty(property.Name);
            // The values are compared by reference. Boxed values that are equal but different
            // objects are still written, so a write may happen even when nothing changed.
            if (activeObjectProperty != null && activeObjectProperty.Value != property.Value)
            {
                activeObjectProperty.Value = property.Value.GetType().Name == "UInt32" ? property.Value.ToString() : property.Value;
            }
        }
    }
}
