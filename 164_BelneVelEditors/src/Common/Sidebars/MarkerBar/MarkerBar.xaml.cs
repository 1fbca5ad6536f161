/*
 * A strip of 100 MarkerControl slots stands for the whole document, top to bottom. Each marker the
 * text marker service adds is placed, by its start line, into one slot. The file indicator shows
 * the colour of the highest-priority marker, or a no-problems brush when none remain. The editor
 * constructor pushes the Ctrl+PageUp/PageDown handler and subscribes to marker events. Dispose
 * undoes both and disposes the slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Contracts;
using System.Windows.Media;

namespace BelneVel.Editors.Common.Sidebars.MarkerBar
{
	public partial class MarkerBar : IDisposable
	{
		/// <summary>
		/// Each slot covers about one hundredth of the document's lines.
		/// </summary>
		private const int Parts = 100;
		private readonly GoToNextMarkerInputHandler inputHandler;
		private bool disposed;
		private ITextMarkerService markerService;
		/// <summary>
		/// Holds the slot each marker was placed in, so removal finds the same control even after
		/// edits have moved the marker to another line.
		/// </summary>
		private readonly Dictionary<TextMarker, int> allMarkers = new Dictionary<TextMarker, int>();

		public MarkerBar()
		{
			InitializeComponent();
		}

		public MarkerBar(LandaliaTextEditor editor) : this()
		{
			this.Editor = editor;
			this.markerService = editor.GetService<ITextMarkerService>();
			this.inputHandler = new GoToNextMarkerInputHandler(Editor.TextArea);
			Editor.TextArea.PushStackedInputHandler(this.inputHandler);

			if (this.markerService != null)
			{
				markerService.MarkerAdded += OnMarkerAdded;
				markerService.MarkerRemoved += OnMarkerRemoved;
			}

			// Slots are created in order, so a child's index in MainGrid.Children is the slot
			// number that OnMarkerAdded and OnMarkerRemoved use.
			for (int i = 0; i < MarkerBar.Parts; i++)
			{
				var markerControl = new MarkerControl(this.Editor);
				MainGrid.Children.Add(markerControl);
			}
		}

		private LandaliaTextEditor Editor { get; set; }

		/// <summary>
		/// The disposed flag makes repeat calls no-ops. Editor is cleared last because the log
		/// message and PopStackedInputHandler still read it.
		/// </summary>
		public void Dispose()
		{
			if (this.disposed) {
				return;
			}

			this.disposed = true;
			TraceLog.Debug("Disposing MarkerBar of editor: {0}", this.Editor.FilePath);

			foreach (MarkerControl control in this.MainGrid.Children.OfType<MarkerControl>())
			{
				control.Dispose();
			}

			if (this.markerService != null)
			{
				this.markerService.MarkerAdded -= OnMarkerAdded;
				this.markerService.MarkerRemoved -= OnMarkerRemoved;
			}

			this.Editor.TextArea.PopStackedInputHandler(this.inputHandler);

			this.allMarkers.Clear();
			this.markerService = null;
			this.Editor = null;
		}

		/// <summary>
		/// Sorting ascending by Priority puts the highest priority last. For priorities 1 and 5,
		/// the priority-5 colour is shown. List.Sort is not stable, so among equal top priorities
		/// any one may supply the colour.
		/// </summary>
		private void CalculateEntireState()
		{
			if (allMarkers.Count == 0)
			{
				FileInicator.Background = KnownMarkerColors.NoMoreProblemsBrush;
				return;
			}

			var allMarkersList = allMarkers.Keys.ToList();
			allMarkersList.Sort((l, r) => l.Priority.CompareTo(r.Priority));
			TextMarker lastMarker = allMarkersList.Last();
			FileInicator.Background = new SolidColorBrush(lastMarker.Color);
		}

		private int CalculateNeededControlIndex(int lineNumber)
		{
			int totalLines = this.Editor.LineCount;
			int controlIndex = (int)((lineNumber / (double)totalLines) * MarkerBar.Parts) - 1;
			return Math.Max(0, controlIndex);
		}

		/// <summary>
		/// The index is already clamped to at least 0, so the check passes for every marker.
		/// Dictionary.Add throws if the same marker is reported twice.
		/// </summary>
		private void OnMarkerAdded(object sender, TextMarkerEventArgs e)
		{
			foreach (TextMarker marker in e.AddedMarkers)
			{
				DocumentLine line = this.Editor.Document.GetLineByOffset(marker.StartOffset);
				int controlIndex = CalculateNeededControlIndex(line.LineNumber);
				if (controlIndex >= 0)
				{
					allMarkers.Add(marker, controlIndex);
					var markerControl = this.MainGrid.Children[controlIndex] as MarkerControl;
					if (markerControl != null)
					{
						markerControl.Add(marker);
					}
				}
			}

			CalculateEntireState();
		}

		/// <summary>
		/// Markers this bar never recorded are skipped. The indicator is recalculated even when
		/// nothing was removed.
		/// </summary>
		private void OnMarkerRemoved(object sender, TextMarkerEventArgs e)
		{
			foreach (TextMarker marker in e.RemovedMarkers) {
				if (allMarkers.ContainsKey(marker)) {
					int controlIndex = allMarkers[marker];
					allMarkers.Remove(marker);
					if (controlIndex >= 0) {
						var markerControl = this.MainGrid.Children[controlIndex] as MarkerControl;
						if (markerControl != null) {
							markerControl.Remove(marker);
						}
					}
				}
			}

			CalculateEntireState();
		}
	}
}
