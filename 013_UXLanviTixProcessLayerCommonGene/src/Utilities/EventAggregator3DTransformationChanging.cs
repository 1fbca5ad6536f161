/*
 * Turns change notifications from the program observer into three keyed event sets, for position
 * frames, position statements and statement scopes, so listeners can subscribe to the
 * transformation changes of a single object. A frame's value or coordinate change fans out from
 * the frame to every statement that uses it and to their scopes. A Base or Tool change on a
 * position statement fans out to its frames and its scope. Both input streams are throttled, so a
 * burst of edits produces one round of events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Programs.Observer;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using TelveVo.Create3D;
using ObservableExtensions = System.ObservableExtensions;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    [Export(typeof(IEventAggregator3DTransformationChanging))]
    [PartCreationPolicy(CreationPolicy.Any)]
    public class EventAggregator3DTransformationChanging : IEventAggregator3DTransformationChanging
    {
        /// <summary>
        /// MEF calls this private constructor. If IoC yields no observer or an observable is null,
        /// the ?. chain skips that subscription, and the event sets are still created.
        /// </summary>
        [ImportingConstructor]
        private EventAggregator3DTransformationChanging()
        {

            // Matches names that are E followed only by digits, such as E, E1 or E12, but not E1a
            // or Ex.
            var regex = new Regex("^E\\d*$");
            IoC.Get<IProgramsObserver>()
                ?.PositionChangedObservable
                ?.Where(e => e.ChangeType == PositionChangeType.Value ||
                            e.ChangeType == PositionChangeType.Coordinates &&
                            regex.IsMatch(e.Property.Name))
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Subscribe(OnPositionChanged);

            IoC.Get<IProgramsObserver>()
                ?.StatementPropertyChangedObservable
                ?.Where(e => e.Statement is IPositionStatement && (e.Property.Name == "Base" ||
                                                                  e.Property.Name == "Tool"))
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Subscribe(OnPositionStatementBaseOrToolChanged);

            PositionTransformationHasChanged = new EventSet<IPositionFrame>();
            StatementTransformationHasChanged = new EventSet<IPositionStatement>();
            ScopeTransformationHasChanged = new EventSet<IStatementScope>();
        }

        public IEventSet<IPositionFrame> PositionTransformationHasChanged { get; private set; }
        public IEventSet<IStatementScope> ScopeTransformationHasChanged { get; private set; }
        public IEventSet<IPositionStatement> StatementTransformationHasChanged { get; private set; }

        private void OnPositionChanged(PositionChangedEventArgs e)
        {
            RaiseTransformationHasChangedEvent(e.PositionFrame);
        }

        private void OnPositionStatementBaseOrToolChanged(StatementPropertyChangedEventArgs e)
        {
            // The filter above admits only IPositionStatement, and the validity check in the
            // called method handles a null.
            RaiseTransformationHasChangedEvent(e.Statement as IPositionStatement);
        }

        /// <summary>
        /// Raises the frame event for every position of the statement, then the statement event,
        /// then one event for its parent scope.
        /// </summary>
        private void RaiseTransformationHasChangedEvent(IPositionStatement positionStatement)
        {
            if (!Utils.IsNotNullAndIsValid(positionStatement))
            {
                return;
            }

            foreach (var positionFrame in positionStatement.Positions)
            {
                PositionTransformationHasChanged.Raise(positionFrame, this, new EventArgs());
            }

            StatementTransformationHasChanged.Raise(positionStatement, this, new EventArgs());
            ScopeTransformationHasChanged.Raise(positionStatement.ParentScope, this, new EventArgs());
        }

        private void RaiseTransformationHasChangedEvent(IPositionFrame positionFrame)
        {
            if (!Utils.IsNotNullAndIsValid(positionFrame))
            {
                return;
            }

            PositionTransformationHasChanged.Raise(positionFrame, this, new EventArgs());

            // The set merges shared parents: a frame used by three statements in two scopes raises
            // one frame event, three statement events and two scope events.
            var scopes = new HashSet<IStatementScope>();
            foreach (var statement in positionFrame.Statements)
            {
                StatementTransformationHasChanged.Raise(statement, this, new EventArgs());
                scopes.Add(statement.ParentScope);
            }

            foreach (var scope in scopes)
            {
                ScopeTransformationHasChanged.Raise(scope, this, new EventArgs());
            }
        }
    }
}
