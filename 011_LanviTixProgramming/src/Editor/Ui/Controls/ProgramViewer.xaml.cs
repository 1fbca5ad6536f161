/*
 * Hosts one view of a managed program and switches among a statements tree, a data tree, KRL
 * source and data editors, and a conflict viewer. Every load call goes through one private
 * LoadProgram, which sets the conflict, the ShowKrl and ShowData flags and the program, then fills
 * either the two trees or the two editors, and finally recomputes which child is visible. Setting
 * Program moves a PropertyChanged subscription, so that replaced KRL files reload the editors on
 * the UI thread. Typing DEBUGMODEON or DEBUGMODEOFF toggles DebugMode, which spreads every child
 * over a three-row, two-column grid with gridlines and outlines the child that would normally be
 * shown.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using LanviTix.ProgrammingCore.Programs;

namespace LanviTix.Programming.Editor.Ui.Controls
{
	/// <summary>
	/// Interaction logic for ProgramViewer.xaml
	/// </summary>
	public partial class ProgramViewer
	{
		#region Private debug adorner
		/// <summary>
		/// Draws an outline around one element. Because the constructor is private, instances come
		/// only from UpdateVisibility, which first looks for an existing instance, so each element
		/// has at most one.
		/// </summary>
		private class DebugAdorner : Adorner
		{
			#region Private constructor

			private DebugAdorner(UIElement adornedElement) : base(adornedElement)
			{
				// Not hit-testable, so mouse input passes through the outline to the adorned
				// control.
				IsHitTestVisible = false;
			}

			#endregion

			#region Public static methods

			/// <summary>
			/// Creates the adorner on the first call and afterwards only toggles its visibility.
			/// Does nothing when no adorner layer is found above the element.
			/// </summary>
			public static void UpdateVisibility(UIElement uiElement, bool visible)
			{
				var adornerLayer = AdornerLayer.GetAdornerLayer(uiElement);
				if (adornerLayer == null) return;

				var adorners = adornerLayer.GetAdorners(uiElement);
				var adorner = adorners?.OfType<DebugAdorner>().FirstOrDefault();
				if (adorner == null)
				{
					adorner = new DebugAdorner(uiElement);
					adornerLayer.Add(adorner);
				}

				adorner.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
			}

			/// <summary>
			/// Removes only the first DebugAdorner found, which is enough because UpdateVisibility
			/// never adds a second one.
			/// </summary>
			public static void Remove(UIElement uiElement)
			{
				var adornerLayer = AdornerLayer.GetAdornerLayer(uiElement);
				if (adornerLayer == null) return;

				var adorners = adornerLayer.GetAdorners(uiElement);
				var adorner = adorners?.OfType<DebugAdorner>().FirstOrDefault();
				if (adorner == null) return;
				adornerLayer.Remove(adorner);
			}
			#endregion

			#region Overrides
			protected override void OnRender(DrawingContext drawingContext)
			{
				base.OnRender(drawingContext);
				// The outline follows the element's current render size and is drawn with a
				// 1-pixel pen and no fill.
				var rect = new Rect(AdornedElement.RenderSize);
				var brush = new SolidColorBrush(Colors.MediumPurple) { Opacity = 1 };
				drawingContext.DrawRectangle(null, new Pen(brush, 1), rect);
			}
			#endregion
		}
		#endregion

		/// <summary>
		/// Both key sequences share the prefix DEBUGMODEO, so the buffer stays alive until the last
		/// letter decides between them.
		/// </summary>
		private const string DebugModeOnText = "DEBUGMODEON";
		private const string DebugModeOffText = "DEBUGMODEOFF";
		/// <summary>
		/// Holds the keys typed so far while they still form a prefix of one of the two texts; 20
		/// is only the initial capacity.
		/// </summary>
		private readonly StringBuilder capturedText;

		public static readonly DependencyProperty ProgramEditorContextProperty =
		   DependencyProperty.Register("ProgramEditorContext", typeof(IProgramEditorContext), typeof(ProgramViewer), new PropertyMetadata(null));

        /// <summary>
        /// Read-only properties can only be changed through their keys in the private setters, so
        /// outside code changes them only through the Load and Clear methods.
        /// </summary>
        private static readonly DependencyPropertyKey SynchronizeConflictPropertyKey = DependencyProperty.RegisterReadOnly(
            "SynchronizeConflict", typeof(SynchronizeConflict), typeof(ProgramViewer), new PropertyMetadata(null));

        public static DependencyProperty SynchronizeConflictProperty = SynchronizeConflictPropertyKey.DependencyProperty;

        /// <summary>
        /// The change callback moves the PropertyChanged subscription from the old program to the
        /// new one.
        /// </summary>
        private static readonly DependencyPropertyKey ProgramPropertyKey = DependencyProperty.RegisterReadOnly(
           "Program", typeof(IManagedProgram), typeof(ProgramViewer), new PropertyMetadata(null, (d, e) =>
             ((ProgramViewer)d).OnProgramChanged((IManagedProgram)e.OldValue, (IManagedProgram)e.NewValue)));

        public static DependencyProperty ProgramProperty = ProgramPropertyKey.DependencyProperty;

        private static readonly DependencyPropertyKey ShowKrlPropertyKey = DependencyProperty.RegisterReadOnly(
            "ShowKrl", typeof(bool), typeof(ProgramViewer), new PropertyMetadata(false));

        public static DependencyProperty ShowKrlProperty = ShowKrlPropertyKey.DependencyProperty;

        /// <summary>
        /// A change of ShowData recomputes visibility at once. LoadProgram also calls
        /// UpdateVisibility itself, which covers loads where the value stays the same and no
        /// callback fires.
        /// </summary>
        public static readonly DependencyProperty ShowDataProperty =
	        DependencyProperty.Register("ShowData", typeof(bool), typeof(ProgramViewer), new PropertyMetadata(false,
		        (d, e) => ((ProgramViewer)d).UpdateVisibility()));

        /// <summary>
        /// Toggling rebuilds the grid layout and then refreshes visibility and outlines.
        /// </summary>
        public static readonly DependencyProperty DebugModeProperty =
	        DependencyProperty.Register("DebugMode", typeof(bool), typeof(ProgramViewer), new PropertyMetadata(false,
		        (d, e) => ((ProgramViewer)d).UpdateDebugMode()));

        public ProgramViewer()
        {
	        InitializeComponent();
	        capturedText = new StringBuilder(20);
        }

        /// <summary>
        /// Clear(true) starts the viewer empty in KRL mode, with both editors closed.
        /// </summary>
        public ProgramViewer(IProgramEditorContext programEditorContext)
		{
			InitializeComponent();
			capturedText = new StringBuilder(20);
			ProgramEditorContext = programEditorContext;
			Clear(true);
		}

		public IProgramEditorContext ProgramEditorContext
		{
			get { return (IProgramEditorContext)GetValue(ProgramEditorContextProperty); }
			set { SetValue(ProgramEditorContextProperty, value); }
		}

        public IManagedProgram Program
        {
            get { return (IManagedProgram)GetValue(ProgramProperty); }
            private set { SetValue(ProgramPropertyKey, value); }
        }

        public SynchronizeConflict SynchronizeConflict
        {
            get { return (SynchronizeConflict)GetValue(SynchronizeConflictProperty); }
            private set { SetValue(SynchronizeConflictPropertyKey, value); }
        }

        public bool ShowKrl
        {
            get { return (bool)GetValue(ShowKrlProperty); }
            private set { SetValue(ShowKrlPropertyKey, value); }
        }

        public bool ShowData
        {
	        get { return (bool)GetValue(ShowDataProperty); }
	        set { SetValue(ShowDataProperty, value); }
        }

        public bool DebugMode
        {
	        get { return (bool)GetValue(DebugModeProperty); }
	        set { SetValue(DebugModeProperty, value); }
        }

        public KrlFileEditor KrlSourceEditor => krlSourceEditor;

        public KrlFileEditor KrlDatEditor => krlDatEditor;

        /// <summary>
        /// Dispatcher.Invoke runs the save synchronously on the UI thread, whatever thread calls
        /// it. Files are saved only for a valid program shown in KRL mode with no conflict, and the
        /// data file is saved before the source file.
        /// </summary>
        public void SaveKrlFiles()
        {
            Dispatcher.Invoke(() =>
            {
                if (Program == null || !Program.IsValid || SynchronizeConflict != null || !ShowKrl)
                {
                    return;
                }

                krlDatEditor.Save();
                krlSourceEditor.Save();
            });
        }

        /// <summary>
        /// A conflict is loaded with no program and ShowKrl false. Only the conflict viewer becomes
        /// visible, and ReloadKrl ignores file changes while the conflict is shown.
        /// </summary>
        public void LoadConflict(SynchronizeConflict conflict)
        {
            LoadProgram(conflict, null, false, false);
        }

        public void LoadProgram(IManagedProgram program, bool showKrl, bool showData)
        {
            LoadProgram(null, program, showKrl, showData);
        }

        /// <summary>
        /// Empties every view; the flag chooses whether the editors or the trees are the active,
        /// empty pair.
        /// </summary>
        public void Clear(bool showKrl)
        {
            LoadProgram(null, null, showKrl, false);
        }

		private static Visibility GetVisibility(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Program is assigned after the conflict and both flags. In KRL mode, both trees are
        /// cleared and each editor loads its file, or closes when that file is null. Otherwise both
        /// editors close and both trees load; the statements tree gets no editor context when there
        /// is no program, while the data tree always gets it.
        /// </summary>
        private void LoadProgram(SynchronizeConflict synchronizeConflict, IManagedProgram program, bool showKrl, bool showData)
        {
            SynchronizeConflict = synchronizeConflict;
            ShowKrl = showKrl;
            ShowData = showData;
            Program = program;

	        if (ShowKrl)
	        {
                programStatementsTree.Clear();
                programDataTree.Clear();

                if (Program?.KrlSourceFile != null)
                {
                    // The null-conditional passes a null environment when no editor context is
                    // set.
                    krlSourceEditor.Load(Program, Program.KrlSourceFile, ProgramEditorContext?.Environment.EditorEnvironment);
                }
                else
                {
                    krlSourceEditor.Close();
                }

                if (Program?.KrlDatFile != null)
                {
                    krlDatEditor.Load(Program, Program.KrlDatFile, ProgramEditorContext?.Environment.EditorEnvironment);
                }
                else
                {
                    krlDatEditor.Close();
                }
            }
	        else
	        {
                krlSourceEditor.Close();
                krlDatEditor.Close();

                programStatementsTree.LoadProgram(Program, Program != null ? ProgramEditorContext : null, false);
                programDataTree.LoadProgram(Program, ProgramEditorContext, true);
            }

	        UpdateVisibility();
        }

        /// <summary>
        /// Keeps the viewer subscribed to at most one program at a time; setting Program to null
        /// only detaches from the old one.
        /// </summary>
        private void OnProgramChanged(IManagedProgram oldValue, IManagedProgram newValue)
        {
	        if (oldValue != null)
	        {
		        oldValue.PropertyChanged -= OnProgramPropertyChanged;
	        }

	        if (newValue != null)
	        {
		        newValue.PropertyChanged += OnProgramPropertyChanged;
	        }
        }

        /// <summary>
        /// Only changes to the two KRL file properties trigger a reload; every other property name
        /// is ignored.
        /// </summary>
        private void OnProgramPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
	        switch (e.PropertyName)
	        {
                case nameof(IManagedProgram.KrlDatFile):
                case nameof(IManagedProgram.KrlSourceFile):
					ReloadKrl();
	                return;
	        }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the reload on the UI thread, whichever thread raised the change.
        /// It does nothing outside KRL mode or without a program. Otherwise it reloads with the
        /// current flags through the public overload, which also resets SynchronizeConflict to
        /// null.
        /// </summary>
        private void ReloadKrl()
        {
            Dispatcher.Invoke(() =>
            {
                if (!ShowKrl || Program == null)
                {
                    return;
                }
                LoadProgram(Program, ShowKrl, ShowData);
            });
        }

        private void UpdateDebugMode()
        {
	        if (DebugMode)
	        {
		        ActivateDebugMode();
            }
	        else
	        {
		        DeactivateDebugMode();
            }

            UpdateVisibility();
        }

        /// <summary>
        /// Starts from the cleared layout, so repeated activation does not stack extra rows and
        /// columns. It then builds three equal rows and two equal columns: the trees in row 0, the
        /// editors in row 1, and the debug and conflict viewers in row 2.
        /// </summary>
        private void ActivateDebugMode()
        {
	        DeactivateDebugMode();

	        mainGrid.RowDefinitions.Add(new RowDefinition
	        {
		        Height = new GridLength(1, GridUnitType.Star)
	        });
	        mainGrid.RowDefinitions.Add(new RowDefinition
	        {
		        Height = new GridLength(1, GridUnitType.Star)
	        });
	        mainGrid.RowDefinitions.Add(new RowDefinition
	        {
		        Height = new GridLength(1, GridUnitType.Star)
            });

	        mainGrid.ColumnDefinitions.Add(new ColumnDefinition
	        {
		        Width = new GridLength(1, GridUnitType.Star)
	        });
	        mainGrid.ColumnDefinitions.Add(new ColumnDefinition
	        {
		        Width = new GridLength(1, GridUnitType.Star)
            });


	        Grid.SetRow(programStatementsTree, 0);
	        Grid.SetColumn(programDataTree, 0);

	        Grid.SetRow(programDataTree, 0);
	        Grid.SetColumn(programDataTree, 1);

	        Grid.SetRow(krlSourceEditor, 1);
	        Grid.SetColumn(krlSourceEditor, 0);

	        Grid.SetRow(krlDatEditor, 1);
	        Grid.SetColumn(krlDatEditor, 1);

	        Grid.SetRow(debugViewer, 2);
	        Grid.SetColumn(debugViewer, 0);

	        Grid.SetRow(conflictViewer, 2);
	        Grid.SetColumn(conflictViewer, 1);

	        mainGrid.ShowGridLines = true;
        }

        /// <summary>
        /// Removing every row and column leaves the grid with a single cell, so all children
        /// overlap there and only their visibility decides which one shows. Outlines are removed
        /// from five children; debugViewer never receives one.
        /// </summary>
        private void DeactivateDebugMode()
        {
	        mainGrid.ColumnDefinitions.Clear();
	        mainGrid.RowDefinitions.Clear();

	        Grid.SetRow(programStatementsTree, 0);
	        Grid.SetColumn(programDataTree, 0);

	        Grid.SetRow(programDataTree, 0);
	        Grid.SetColumn(programDataTree, 0);

	        Grid.SetRow(krlSourceEditor, 0);
	        Grid.SetColumn(krlSourceEditor, 0);

	        Grid.SetRow(krlDatEditor, 0);
	        Grid.SetColumn(krlDatEditor, 0);

	        Grid.SetRow(debugViewer, 0);
	        Grid.SetColumn(debugViewer, 0);

	        Grid.SetRow(conflictViewer, 0);
	        Grid.SetColumn(conflictViewer, 0);

            mainGrid.ShowGridLines = false;

            DebugAdorner.Remove(programStatementsTree);
            DebugAdorner.Remove(programDataTree);
            DebugAdorner.Remove(krlSourceEditor);
            DebugAdorner.Remove(krlDatEditor);
            DebugAdorner.Remove(conflictViewer);
        }

        /// <summary>
        /// Both editors are made visible and laid out before the final visibility is applied, so
        /// each gets a layout pass even when it ends up collapsed.
        /// </summary>
        private void UpdateVisibility()
        {
	        krlSourceEditor.Visibility = Visibility.Visible;
	        krlSourceEditor.UpdateLayout();

	        krlDatEditor.Visibility = Visibility.Visible;
            krlDatEditor.UpdateLayout();

            // Outside debug mode and with no conflict, the two flags select exactly one view: no
            // flag shows the statements tree, ShowData alone the data tree, ShowKrl alone the
            // source editor, and both flags the data editor. A conflict hides all four and shows
            // only the conflict viewer.
            programStatementsTree.Visibility = GetVisibility(DebugMode ||
                                                             (SynchronizeConflict == null && !ShowKrl && !ShowData));
	        programDataTree.Visibility = GetVisibility(DebugMode || (SynchronizeConflict == null && !ShowKrl && ShowData));
	        krlSourceEditor.Visibility =
		        GetVisibility(DebugMode || (SynchronizeConflict == null && ShowKrl && !ShowData));
	        krlDatEditor.Visibility = GetVisibility(DebugMode || (SynchronizeConflict == null && ShowKrl && ShowData));
	        debugViewer.Visibility = GetVisibility(DebugMode);
	        conflictViewer.Visibility = GetVisibility(DebugMode || SynchronizeConflict != null);

	        // In debug mode every child is visible, so the outline marks the one child that the
	        // flags would show outside debug mode.
	        if (DebugMode)
	        {
				DebugAdorner.UpdateVisibility(programStatementsTree, SynchronizeConflict == null && !ShowKrl && !ShowData);
				DebugAdorner.UpdateVisibility(programDataTree, SynchronizeConflict == null && !ShowKrl && ShowData);
				DebugAdorner.UpdateVisibility(krlSourceEditor, SynchronizeConflict == null && ShowKrl && !ShowData);
				DebugAdorner.UpdateVisibility(krlDatEditor, SynchronizeConflict == null && ShowKrl && ShowData);
				DebugAdorner.UpdateVisibility(conflictViewer, SynchronizeConflict != null);
            }
        }

		private void OnProgramEditorPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// For letter keys the virtual-key code equals the upper-case ASCII letter, so pressing
			// d appends 'D' whether or not Shift is held.
			capturedText.Append((char)KeyInterop.VirtualKeyFromKey(e.Key));

			// A key that breaks both prefixes clears the buffer and is itself discarded. For
			// example, D, E, X empties the buffer, and the X does not start a new match.
			if (!(DebugModeOnText.StartsWith(capturedText.ToString()) ||
			      DebugModeOffText.StartsWith(capturedText.ToString())))
			{
				capturedText.Clear();
				return;
			}

			// After DEBUGMODEO both texts still match; N then completes the on text, while F, F
			// completes the off text.
			if (DebugModeOnText == capturedText.ToString())
			{
				capturedText.Clear();
				DebugMode = true;
				return;
			}

			if (DebugModeOffText == capturedText.ToString())
			{
				capturedText.Clear();
				DebugMode = false;
			}
		}
	}
}
