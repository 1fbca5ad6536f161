/*
 * Shows a reference marker on a position statement's tree node when the statement sits inside a
 * Landalia path statement and at least one of its positions is flagged as a reference. The
 * description is computed on construction. It is recomputed when an
 * IsReferencePropertyChangedMessage arrives through the event aggregator, or when the programs
 * observer reports that this statement moved, and each recompute raises PropertyChanged for
 * Description. Dispose drops both subscriptions.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Tree;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.Path.PropertyExtender
{
	public partial class AdditionalReferencePointNodeDescription :
		IAdditionalNodeDescription, INotifyPropertyChanged, IDisposable,
		IHandle<IsReferencePropertyChangedMessage>
	{
		// ReSharper disable once InconsistentNaming
		private const string refMarkerString = "***REF***";

		private readonly ILanviTixPositionStatement _positionStatement;
		private IEventAggregator _eventAggregator;
		private readonly IDisposable _statementMovedObservable;

		public AdditionalReferencePointNodeDescription(ILanviTixPositionStatement positionStatement)
		{
			EventAggregator.Unsubscribe(this);
			EventAggregator.Subscribe(this);

			var programsObserver = IoC.Get<IProgramsObserver>();
			// Matching by reference identity means only moves of this exact statement trigger a
			// refresh. The field stays null when no observer is registered, and Dispose handles
			// that with a null check.
			_statementMovedObservable = programsObserver?.StatementMovedObservable
				.Where(e => ReferenceEquals(e.Statement, positionStatement))
				.Subscribe(StatementMoved);

			_positionStatement = positionStatement;
			UpdateDescription();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		
		public string Description { get; set; }

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		public void Handle(IsReferencePropertyChangedMessage message)
		{
			UpdateDescription();
			// Raises PropertyChanged so the tree picks up the refreshed Description.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
		}

		private IEventAggregator EventAggregator
		{
			get
			{
				// Resolves the aggregator from IoC once and caches it, so Subscribe and
				// Unsubscribe act on the same instance.
				_eventAggregator = _eventAggregator ?? IoC.Get<IEventAggregator>();
				return _eventAggregator;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			EventAggregator.Unsubscribe(this);
			_statementMovedObservable?.Dispose();
		}

		private void StatementMoved(StatementMovedEventArgs e)
		{
			UpdateDescription();
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
		}

		private void UpdateDescription()
		{
			// The scope check runs on every update, so a statement moved out of a path statement
			// loses its marker.
			if (_positionStatement == null || !(_positionStatement.ParentScope is ILandaliaPathStatement))
			{
				Description = string.Empty;
				return;
			}

			var result = false;
			// Flags false, true give the marker; all false, or no positions, give an empty string.
			foreach (IPositionFrame position in _positionStatement.Positions)
			{
				if (position.IsReference)
				{
					result = true;
				}
			}

			Description = result ? refMarkerString : string.Empty;
		}
	}
}
