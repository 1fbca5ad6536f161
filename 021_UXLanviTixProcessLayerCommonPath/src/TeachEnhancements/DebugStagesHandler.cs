/*
 * Exposes debug properties for a snapper pipeline in the teach UI and lets the user wrap its
 * stages to time them. Teach and snapper messages from the event aggregator, and the action bar's
 * Update button, all lead to RefreshUi, which refreshes the teach debug view model. The Activate
 * button toggles which teach snapper action is inspected. While one is held, GetProperties lists
 * its name, type, stage count and an entry per stage. The time-debugging toggle swaps the
 * pipeline's stage list for wrapped or unwrapped stages, then raises PropertyCollectionChanged on
 * the dispatcher so the property list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.Properties;
using LanviTix.Properties.Editors.ActionBar.Data;
using UX.LanviTix.ProcessLayer.Common.Path.ViewModels;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.Extensions;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    [Export(typeof(IPropertyProvider))]
    [Export(typeof(DebugStagesHandler))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DebugStagesHandler :
        IPropertyProvider,
        IHandle<SnapperChangedMessage>,
        IHandle<CommandPanelShowMessage>,
        IHandle<RequestActionAbortMessage>,
        IHandle<TeachingStoppedMessage>,
        IHandle<TeachingStartedMessage>
    {
        /// <summary>
        /// Null until Activate picks a snapper. Every pipeline method checks it first, and
        /// GetProperties shows either the snapper details or the "Not activated" line depending on
        /// it.
        /// </summary>
        private ITeachActionSnapperHandler currentPathSnapperAction;
        /// <summary>
        /// True while a refresh from a SnapperChangedMessage is queued on the UI thread. Messages
        /// that arrive during that time are dropped instead of queuing more refreshes.
        /// </summary>
        private bool isUpdating;
        /// <summary>
        /// Backing value for the "Debug Duration Time" toggle. It keeps the requested state even
        /// when no snapper is selected and the stages were left untouched.
        /// </summary>
        private bool isWrapp;

        /// <summary>
        /// MEF uses this constructor. Subscribing here lets the Handle methods receive aggregator
        /// messages for the life of the shared instance.
        /// </summary>
        [ImportingConstructor]
        public DebugStagesHandler([Import] IEventAggregator aggregator)
        {
            EventAggregator = aggregator;
            EventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Leaves EventAggregator null and subscribes to nothing, so an instance built this way
        /// reacts only through GetProperties and its action bar.
        /// </summary>
        public DebugStagesHandler()
        {
        }

        public event EventHandler PropertyCollectionChanged;

        public void Handle(CommandPanelShowMessage message)
        {
            // Only path-ray teach actions trigger a refresh; a null message or any other action is
            // ignored.
            if (message?.Action is IPathRayTeachAction)
            {
                RefreshUi();
            }
        }

        public void Handle(RequestActionAbortMessage message)
        {
            RefreshUi();
        }

        public void Handle(SnapperChangedMessage message)
        {
            if (isUpdating)
            {
                return;
            }

            // Set before dispatching so a burst of messages collapses into one refresh. For
            // example, three messages in a row before the UI thread runs produce a single
            // RefreshUi call.
            isUpdating = true;
            Execute.OnUIThreadAsync(async () =>
            {
                try
                {
                    RefreshUi();
                }
                finally
                {
                    // Cleared in finally so that an exception in RefreshUi does not leave later
                    // messages ignored.
                    isUpdating = false;
                }
            });
        }

        public void Handle(TeachingStartedMessage message)
        {
            RefreshUi();
        }

        public void Handle(TeachingStoppedMessage message)
        {
            RefreshUi();
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // Update calls RefreshUi directly, and Activate toggles the inspected snapper.
            var actionbarData = new ActionBarData
            {
                Actions = new List<IActionItem>
                {
                    new ActionItem("Update", "Update UI", null, RefreshUi),
                    new ActionItem("Activate", "Activate", null, ChangeActivatedDebug)
                }
            };

            var actionItem = PropertySetup.For(new UxProperty<ActionBarData>
                {
                    Value = actionbarData,
                    Name = "bar"
                }
            ).UseActionBar();

            yield return actionItem;

            yield return PropertySetup.For("TimeDebugging", IsTimeDebugging, SetTimeDebugging)
                .WithDisplayName("Debug Duration Time")
                .WithDescription("Wraps all stages to measure duration time. It can be buggy.");

            if (currentPathSnapperAction != null)
            {
                // Shows the name of the snapper being inspected, even after the active snapper changes.
                yield return PropertySetup
                    .For("pathSnapperName", () => currentPathSnapperAction.SnapperName)
                    .WithDisplayName("Snapper Name")
                    .WithGroup("DEBUG")
                    .WithCategory("Snapper Pipeline");

                yield return PropertySetup
                    .For("pathSnapperType", () => currentPathSnapperAction.Snapper.GetType().FullName)
                    .WithDisplayName("Snapper Type")
                    .WithGroup("DEBUG")
                    .WithCategory("Snapper Pipeline");

                yield return PropertySetup
                    .For("pathSnapperStageCount", () => currentPathSnapperAction.Snapper.Pipeline.Stages.Count)
                    .WithDisplayName("Stage Count")
                    .WithGroup("DEBUG")
                    .WithCategory("Snapper Pipeline");

                yield return PropertySetup
                    .For("pathSnapperStageCount", () => true)
                    .WithDisplayName("Separator")
                    .WithGroup("DEBUG")
                    .WithCategory("Snapper Pipeline")
                    .UseSeparator();

                foreach (var iPropertyDescriptor in PropertyDescriptors())
                {
                    yield return iPropertyDescriptor;
                }
            }
            else
            {
                yield return
                    PropertySetup.For("Info", () => "Not activated")
                    .WithDisplayName("Snapper Name")
                    .WithGroup("DEBUG")
                    .WithCategory("Snapper Pipeline");
            }
        }

        public IEventAggregator EventAggregator { get; }

        /// <summary>
        /// True only for a wrapped stage whose inner filter is one of the four listed spline or
        /// movement filters. A bare, unwrapped filter of those types returns false.
        /// </summary>
        internal bool HasStageToBeDeleted(IPathSnapperStage stage)
        {
            return stage is DebugFilterWrapper wrapper && (wrapper.MyFilter is ProgramEditorEnhancements.EditorsAndOptimizers.SplineRegression || wrapper.MyFilter is SplineInsertSpl || wrapper.MyFilter is SplineLinStartDoublePosition || wrapper.MyFilter is MovementRegression);
        }

        protected virtual void RefreshUi()
        {
            // Resolved from the container on each call rather than held in a field, so whichever
            // view model is registered at that moment is refreshed.
            var teachDebugViewModel = IoC.Get<ITeachDebugViewModel>();
            teachDebugViewModel.Refresh();
        }

        private IEnumerable<IPropertyDescriptor> PropertyDescriptors()
        {
            // Counts only unwrapped stages, because wrapped stages emit their own descriptors and
            // do not advance it. For example, stages A, wrapped B and C give "1. Stage" for A,
            // then B's descriptors, then "2. Stage" for C. With time debugging on, every stage is
            // wrapped and no numbered lines appear.
            var index = 1;
            foreach (var pathSnapperStage in currentPathSnapperAction.Snapper.Pipeline.Stages)
            {
                switch (pathSnapperStage)
                {
                    case DebugFilterWrapper debug:
                        var iPropertyDescriptors = debug.GetProperties();

                        foreach (var descriptor in iPropertyDescriptors)
                        {
                            yield return descriptor;
                        }

                        break;
                    default:
                        // The key and the display name carry the same number because the key reads
                        // index before the post-increment in the display name.
                        yield return PropertySetup
                            .For($"{index}_pathSnapperStage", () => pathSnapperStage.GetType().Name)
                            .WithDisplayName($"{index++}. Stage")
                            .WithGroup("DEBUG")
                            .WithCategory("Snapper Pipeline");
                        break;
                }
            }
        }

        private void ResetDebugStages()
        {
            if (currentPathSnapperAction == null)
            {
                return;
            }

            // Builds the new list from a copy of the stages, taken before SetStages replaces the
            // pipeline's contents.
            var stages = currentPathSnapperAction.Snapper.Pipeline.Stages.ToList();

            var updatedStages = new List<IPathSnapperStage>();
            foreach (var stage in stages)
            {
                // Unwraps one level only and puts the inner filter back in the same position, so
                // stage order is kept.
                updatedStages.Add(stage is DebugFilterWrapper wrapper ? wrapper.MyFilter : stage);
            }

            currentPathSnapperAction.Snapper.Pipeline.SetStages(updatedStages);

            // Queued on the WPF dispatcher instead of raised inline, so listeners rebuild the
            // property list on the UI thread after this method returns.
            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        private void UpdateDebugStages()
        {
            if (currentPathSnapperAction == null)
            {
                return;
            }

            var stages = currentPathSnapperAction.Snapper.Pipeline.Stages.ToList();

            var updatedStages = new List<IPathSnapperStage>();
            foreach (var stage in stages)
            {
                // Stages that are already wrapped are kept as they are, so calling this twice does
                // not nest wrappers.
                updatedStages.Add(stage is DebugFilterWrapper ? stage : new DebugFilterWrapper
                {
                    MyFilter = stage
                });
            }

            currentPathSnapperAction.Snapper.Pipeline.SetStages(updatedStages);

            Application.Current.Dispatcher.BeginInvoke(() =>
            {
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            });
        }

        private void ChangeActivatedDebug()
        {
            if (currentPathSnapperAction == null)
            {
                // Picks the teach snapper whose name equals the active snapper setting. If none
                // matches, the field stays null and the next press tries again.
                currentPathSnapperAction = TeachActionSnapperSelectionHelper.TeachSnappers.FirstOrDefault(x => x.SnapperName == TeachProperties.Instance.ActiveSnapper);
            }
            else
            {
                // A second press deactivates inspection, so GetProperties goes back to the "Not
                // activated" entry.
                currentPathSnapperAction = null;
            }

            RefreshUi();
        }

        private bool IsTimeDebugging()
        {
            return isWrapp;
        }

        private void SetTimeDebugging(bool value)
        {
            isWrapp = value;

            if (isWrapp)
            {
                // Wraps or unwraps only the stages of the selected snapper. With none selected,
                // both calls return early and only the flag changes.
                UpdateDebugStages();
            }
            else
            {
                ResetDebugStages();
            }

            // Refreshes the view model after the stage list has been swapped, so it reads the new
            // stages.
            var teachDebugViewModel = IoC.Get<ITeachDebugViewModel>();
            teachDebugViewModel.Refresh();
        }
    }
}
