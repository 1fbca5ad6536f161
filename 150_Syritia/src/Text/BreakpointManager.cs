using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Syritia.Internal.Text;
using Syritia.Online;
using Syritia.Online.Services;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Utils;

namespace Syritia.Text
{
	/// <summary>
	/// Keeps the editor's view of debugger breakpoints and call stack frame markers in step with
	/// the debug service, colouring the covered text and drawing one margin bookmark per line that
	/// carries either kind of marker.
	/// </summary>
	internal class BreakpointManager
	{
        private TextEditorControl editor;
        private Collection<EditorBreakpoint> breakpoints = new Collection<EditorBreakpoint>();
        private Collection<TextRange> callStackFrameIndicatorPositions = new Collection<TextRange>();
        private bool hasTopLevelCallStackFrame;
		/// <summary>
		/// Maps a line number to how many breakpoints and frame markers currently claim it; the
		/// margin bookmark exists exactly while the count is above zero.
		/// </summary>
		private Dictionary<Int32, Int32> onlineStateInfos =	new Dictionary<Int32, Int32>();
        private string instancePath;
        private IBindingList onlineBreakpoints;

        private System.Drawing.Color breakpointBackgroundColor = System.Drawing.Color.FromArgb(0xFF, 0xAA, 0xAA);
		private System.Drawing.Color disabledBreakpointBackgroundColor = System.Drawing.Color.FromArgb(0xD5, 0xD5, 0xD5);
		private System.Drawing.Color framePointerBackgroundColor = System.Drawing.Color.FromArgb(0xFF, 0xEE, 0x62);

        #region Public Methods

        public BreakpointManager( TextEditorControl editor )
        {
            this.editor = editor;
        }

        #region Breakpoint Management

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the ToggleBreakpoint command.
        /// </summary>
        public bool CanToggleBreakpoint
        {
            get { return this.IsBreakpointHandlingEnabled; }
        }

        /// <summary>
        /// Toggles the breakpoint state for the specified position.
        /// </summary>
        /// <param name="line">Line where to toggle the breakpoint.</param>
        /// <param name="column">Column where to toggle the breakpoint.</param>
        public void ToggleBreakpoint( Int32 line, Int32 column )
        {
            EditorBreakpoint breakpoint = this.GetBreakpoint( line, column );

            if ( breakpoint != null )
            {
                this.RemoveBreakpoint( breakpoint, false );
            }
            else
            {
                this.SetBreakpoint( line, column );
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the EnableDisableBreakpoint command at the specified position.
        /// </summary>
        /// <param name="line">Line to check.</param>
        /// <param name="column">Column to check.</param>
        /// <returns><b>True</b> if the user can perform the EnableDisableBreakpoint command.</returns>
        public Boolean CanEnableDisableBreakpoint( Int32 line, Int32 column )
        {
            return this.IsBreakpointHandlingEnabled && this.IsBreakpoint( line, column );
        }
        
        /// <summary>
        /// Enables or disables a breakpoint at the specified position.
        /// </summary>
        /// <param name="line">Line to check.</param>
        /// <param name="column">Column to check.</param>
        public void EnableDisableBreakpoint( Int32 line, Int32 column )
        {
            EditorBreakpoint breakpoint = this.GetBreakpoint( line, column );

            if ( breakpoint != null )
            {
                ToggleEnableBreakpoint( breakpoint );
            }
        }

        /// <summary>
        /// Disables all breakpoints.
        /// </summary>
        public void DisableAllBreakpoints()
        {
            // Only enabled breakpoints are toggled, so breakpoints that were already disabled
            // stay disabled.
            foreach ( EditorBreakpoint breakpoint in this.breakpoints )
            {
                if ( breakpoint.Enabled )
                {
                    ToggleEnableBreakpoint( breakpoint );
                }
            }
        }

		#endregion

		#region Code Execution

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the StepInto command.
        /// </summary>
        public bool CanStepInto
        {
			get { return this.IsPlcOnHalt; }
        }

        /// <summary>
        /// Performs a step into.
        /// </summary>
        public void StepInto()
        {

            // Communication failures are swallowed so that a lost connection leaves the editor
            // usable; the step simply does not happen.
            try
            {
                this.editor.DebugService.Step( StepKind.Into );
            }
            catch( SyritiaCommunicationException )
            { }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the StepOut command.
        /// </summary>
        public bool CanStepOut
        {
			get { return this.IsPlcOnHalt; }
        }

        /// <summary>
        /// Performs a step out.
        /// </summary>
        public void StepOut()
        {
            try
            {
                this.editor.DebugService.Step( StepKind.Out );
            }
            catch( SyritiaCommunicationException )
            { }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the StepOver command.
        /// </summary>
        public bool CanStepOver
        {
			get { return this.IsPlcOnHalt; }
        }

        /// <summary>
        /// Performs a step over.
        /// </summary>
        public void StepOver()
        {
            try
            {
                this.editor.DebugService.Step( StepKind.Over );
            }
            catch( SyritiaCommunicationException )
            { }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the RunToCursor command.
        /// </summary>
        /// <param name="line">Line were to set the cursor.</param>
        /// <returns>True if the user can perform the RunToCursor command.</returns>
        public Boolean CanRunToCursor( Int32 line )
        {
            return IsPlcOnHalt;
        }

        /// <summary>
        /// Runs the execution to the specified statement. (Better name would be RunUpTo...).
        /// </summary>
        /// <param name="line">Line the execution should run to (inclusive).</param>
        public static void RunToCursor( int line )
        {
        }
        
        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the SetNextStatement command.
        /// </summary>
        /// <param name="line">Line were execution should continue.</param>
        /// <returns>True if the user can perform the SetNextStatement command.</returns>
        public bool CanSetNextStatement( int line )
        {
			return this.IsPlcOnHalt;
        }

        /// <summary>
        /// Sets the next statement to be the one indicated by <paramref name="line"/>. 
        /// </summary>
        /// <param name="line">Line of the next statement (the statement which will be evaluated after normal execution resumed).</param>
        public static void SetNextStatement( int line )
        {
        }

        /// <summary>
        /// Gets a boolean value indicating whether the user can perform the ShowCurrentStatement command.
        /// </summary>
        public bool CanShowCurrentStatement
        {
            get { return this.IsPlcOnHalt; }
        }

		/// <summary>
		/// Returns the current statement to be evaluated next. 
		/// </summary>
		public static void ShowCurrentStatement()
		{
		}

		#endregion

        /// <summary>
        /// Resets the breakpoint list
        /// </summary>
        public void ResetBreakpointList()
        {
            // Remove old binding
            if ( onlineBreakpoints != null )
            {
                // Unhooking before dropping the reference stops an old list from raising changes
                // into this editor after a rebind.
                this.onlineBreakpoints.ListChanged -= new ListChangedEventHandler( this.onlineBreakpoints_ListChanged );
                onlineBreakpoints = null;
            }

            // Clear current breakpoints
            for ( int i = this.breakpoints.Count - 1; i >= 0; i-- )
            {
                // Only the editor copy is removed here; the breakpoint itself stays set on the
                // controller.
                this.RemoveBreakpoint( this.breakpoints[i], true );
            }
        }

		/// <summary>
		/// Updates breakpoint list for editor with info from online.
		/// </summary>
		public void UpdateBreakpointList()
		{
            // Clearing first avoids duplicate entries and doubled line counts when the list is
            // rebuilt.
            ResetBreakpointList();

            if ( string.IsNullOrEmpty( editor.InstancePathPrefix ) == true )
            {
               instancePath = string.Empty;
            }
            else
            {
				// The InstancePath prefix is always ended with a dot
                instancePath = editor.InstancePathPrefix.Substring( 0, editor.InstancePathPrefix.Length - 1 );
            }

            try
            {
                if ( this.editor.DebugService != null )
                {
                    // Add breakpoints for this worksheet
                    this.onlineBreakpoints = this.editor.DebugService.Breakpoints as IBindingList;
                    // The handler is only attached when the service exposes a binding list;
                    // otherwise later changes on the controller are not mirrored until the next
                    // full update.
                    if ( this.onlineBreakpoints != null )
                    {
                        this.onlineBreakpoints.ListChanged += new ListChangedEventHandler( onlineBreakpoints_ListChanged );
                    }

					if ( IsBreakpointHandlingEnabled == true )
					{
						foreach ( Breakpoint breakpoint in GetBreakpointsForCurrentWorksheet( editor.DebugService.Breakpoints ) )
						{
							AddBreakpoint( new EditorBreakpoint( breakpoint ) );
						}
					}
				}
            }
            catch( InvalidOperationException )
            { }
			catch( SyritiaCommunicationException )
			{ }
		}

        /// <summary>
        /// Updates the breakpoint visualization.
        /// </summary>
        public void UpdateCallStackFrameIndicators()
        {
            try
            {
                // Remove previous position information
                ResetCallStackFrameIndicators();

                // Call stack might be empty e.g. in STOP/OP or without connection
                ICallStack2 callStack = null;
                if ( this.editor.DebugService != null )
                {
                    callStack = this.editor.DebugService.GetCallStack();
                }

                if ( callStack == null )
                {
                    return;
                }

                foreach ( ICallStackFrame2 callStackFrame in callStack.CallStackFrames )
                {
                    // A frame only counts when both the worksheet and the instance match, so the
                    // same source shown for another instance gets no marker.
                    if ( ( callStackFrame.SourceFile == this.editor.OnlineProvider.WorksheetName ) && ( callStackFrame.IecInstancePath == this.instancePath ) )
                    {
                        TextRange position = new TextRange( callStackFrame.StartLine, callStackFrame.StartColumn, callStackFrame.EndLine, callStackFrame.EndColumn );
                        if ( position.IsValid == true )
                        {
                            // Frame positions come in text coordinates without online items and
                            // are shifted to match the displayed text.
                            this.AdjustTextPosition( position );
                            this.callStackFrameIndicatorPositions.Add( position );
                        }
                    }
                }

                // Only the first frame is the current execution point; it is drawn with a
                // different arrow colour than callers further down the stack.
                if ( ( callStack.CallStackFrames.Count > 0 ) && ( callStack.CallStackFrames[ 0 ].SourceFile == this.editor.OnlineProvider.WorksheetName ) && ( callStack.CallStackFrames[ 0 ].IecInstancePath == this.instancePath ) )
                {
                    this.hasTopLevelCallStackFrame = true;
                }
                if ( callStackFrameIndicatorPositions.Count > 0 )
                {
                    foreach ( TextRange frameIndicatorPosition in callStackFrameIndicatorPositions )
                    {
                        AddOnlineStateInfo( frameIndicatorPosition.StartLine );
                        CoordinatePoint startPoint = this.editor.Parser.GetCoordinatePoint( frameIndicatorPosition.StartLine, frameIndicatorPosition.StartColumn );
                        CoordinatePoint endPoint = this.editor.Parser.GetCoordinatePoint( frameIndicatorPosition.EndLine, frameIndicatorPosition.EndColumn );
                        this.editor.SetBackgroundColor( startPoint, endPoint, this.framePointerBackgroundColor );
                    }
                }
            }
            catch ( InvalidOperationException )
            { }
			catch( SyritiaCommunicationException )
			{ }
		}

        /// <summary>
        /// Removes the call stack frame indicators and restores the background of breakpoints beneath them.
        /// </summary>
        public void ResetCallStackFrameIndicators()
        {
            if ( this.callStackFrameIndicatorPositions.Count > 0 )
            {
                foreach ( TextRange frameIndicatorPosition in this.callStackFrameIndicatorPositions )
                {
                    RemoveOnlineStateInfo( frameIndicatorPosition.StartLine );
                    // Clearing a line's back colour also wipes breakpoint colouring on it, so
                    // every breakpoint touching the line is repainted afterwards.
                    for ( int line = frameIndicatorPosition.StartLine; line <= frameIndicatorPosition.EndLine; line++ )
                    {
                        this.editor.RemoveLineBackColor( line );
                        foreach ( EditorBreakpoint breakpoint in this.breakpoints )
                        {
                            if ( breakpoint.StartLine <= line && breakpoint.EndLine >= line )
                            {
                                CoordinatePoint startPoint = this.editor.Parser.GetCoordinatePoint( breakpoint.StartLine, breakpoint.StartColumn );
                                CoordinatePoint endPoint = this.editor.Parser.GetCoordinatePoint( breakpoint.EndLine, breakpoint.EndColumn );
                                // Repaints with the enabled colour even for disabled breakpoints.
                                this.editor.SetBackgroundColor( startPoint, endPoint, this.breakpointBackgroundColor );
                            }
                        }
                    }
                }
            }

            this.callStackFrameIndicatorPositions.Clear();
            this.hasTopLevelCallStackFrame = false;
        }

        private bool IsBreakpointHandlingEnabled
        {
            get
            {
				try
				{
					return
						this.editor.IsOnline &&
						this.editor.DebugService != null &&
						this.editor.DebugService.BreakpointsSupported;
				}
				catch( SyritiaCommunicationException )
				{
					return false;
				}
            }
        }

        //
        // Function:	IsPlcOnHalt
        // Description:	Returns true if PLC present, is accessible and is in state halted.
        //
        private bool IsPlcOnHalt
        {
            get
            {
				try
				{
					return
						this.editor.IsOnline &&
						this.editor.PlcInfoService != null &&
						this.editor.PlcInfoService.DeviceState == DeviceState.Halt;
				}
				catch( SyritiaCommunicationException )
				{
					return false;
				}
            }
        }

		#endregion

		#region Helpers

		/// <summary>
		/// Gets the breakpoint at the specified line.
		/// </summary>
		/// <param name="line">Line which has the breakpoint.</param>
		/// <returns>A breakpoint which is located at the specified line or <b>null</b> if there is no breakpoint.</returns>
		private EditorBreakpoint GetBreakpoint( Int32 line, Int32 column )
		{
			foreach ( EditorBreakpoint breakpoint in this.breakpoints )
			{
				if ( IsPositionInsideBreakpoint( line, column, breakpoint ) )
				{
					return breakpoint;
				}
			}

			return null;
		}

        private static bool IsPositionInsideBreakpoint( int line, int column, EditorBreakpoint breakpoint )
        {
            if (	breakpoint.StartLine == breakpoint.EndLine &&
                    line == breakpoint.StartLine &&
                    column >= breakpoint.StartColumn &&
                    column <= breakpoint.EndColumn )
			{
				return true;
			}

			// These checks only hold for multi-line spans; single-line spans are fully decided by
			// the first test but can still match here when column is past EndColumn.
			if (	line == breakpoint.StartLine &&
					column >= breakpoint.StartColumn )
			{
				return true;
			}

			if (	line > breakpoint.StartLine &&
					line < breakpoint.EndLine )
			{
				return true;
			}

			if (	line == breakpoint.EndLine &&
					column <= breakpoint.EndColumn )
			{
				return true;
			}

			return false;
		}

        private bool IsBreakpoint( int line, int column )
        {
            return this.GetBreakpoint( line, column ) != null;
        }

		/// <summary>
		/// Gets the breakpoint at the specified line.
		/// </summary>
		/// <param name="line">Line which has the breakpoint.</param>
		/// <returns>A breakpoint which is located at the specified line or <b>null</b> if there is no breakpoint.</returns>
		private EditorBreakpoint GetBreakpoint( Int32 line )
		{
			foreach ( EditorBreakpoint breakpoint in this.breakpoints )
			{
				if ( line == breakpoint.StartLine )
				{
					return breakpoint;
				}
			}

			return null; 
		}
        
        /// <summary>
        /// Sets a breakpoint
        /// </summary>
        /// <param name="line">The line the breakpoint should be set</param>
        /// <param name="column">The column the breakpoint should be set</param>
        private void SetBreakpoint( Int32 line, Int32 column )
		{
            try
            {
                // The debug service is addressed by the assembly file name of the online context
                // plus the worksheet name.
                string systemFile = this.editor.OnlineContext.AssemblyName + ".dll";
                string sourceFile = this.editor.OnlineProvider.WorksheetName;
                EditorBreakpoint editorBreakpoint = new EditorBreakpoint( this.editor.DebugService.SetBreakpoint( systemFile, sourceFile, line, column ) );
                this.AddBreakpoint( editorBreakpoint );
            }
            catch ( BreakpointException )
            { }
            catch ( SyritiaCommunicationException )
            { }
        }

        /// <summary>
        /// Adds a breakpoint
        /// </summary>
        /// <param name="breakpoint">The breakpoint to add</param>
        private void AddBreakpoint( EditorBreakpoint breakpoint )
        {
            // Position must be adjusted before registering the line count and colouring, since
            // both use the adjusted coordinates.
            this.AdjustTextPosition( breakpoint );
            this.breakpoints.Add( breakpoint );
            AddOnlineStateInfo( breakpoint.StartLine );
			CoordinatePoint startPoint = this.editor.Parser.GetCoordinatePoint( breakpoint.StartLine, breakpoint.StartColumn );
            CoordinatePoint endPoint = this.editor.Parser.GetCoordinatePoint( breakpoint.EndLine, breakpoint.EndColumn );
			this.editor.SetBackgroundColor( startPoint, endPoint, this.breakpointBackgroundColor );
        }

        /// <summary>
        /// Removes a breakpoint
        /// </summary>
        /// <param name="breakpoint">The breakpoint to remove</param>
        /// <param name="removeOnlyInEditor">True if the breakpoint should only be removed in the editor</param>
        private void RemoveBreakpoint( EditorBreakpoint breakpoint, Boolean removeOnlyInEditor )
        {
            // With removeOnlyInEditor false the breakpoint is also reset on the controller;
            // communication errors then leave the editor and the controller out of step.
            this.breakpoints.Remove( breakpoint );
            if ( ! removeOnlyInEditor )
            {
                try
                {
                    this.editor.DebugService.ResetBreakpoint( breakpoint.OnlineBreakpoint );
                }
				catch ( SyritiaCommunicationException )
				{ }
			}
            RemoveOnlineStateInfo( breakpoint.StartLine );
            // Remove backcolor from all lines which have the backcolor of the breakpoint
            for ( int i = breakpoint.StartLine; i <= breakpoint.EndLine; i++ )
            {
                this.editor.RemoveLineBackColor( i );
            }
        }

        /// <summary>
        /// Toggles the state of a breakpoint
        /// </summary>
        /// <param name="breakpoint">The breakpoint which shoud be toggled</param>
        private static void ToggleEnableBreakpoint( EditorBreakpoint breakpoint )
        {
            // Writes through to the online breakpoint object; the editor's colouring is repainted
            // only when the online list reports the change.
            breakpoint.Enabled = !breakpoint.Enabled;
        }

		/// <summary>
		/// Updates the breakpoint indicator visualization for the specified breakpoint.
		/// </summary>
		/// <param name="breakpoint">Breakpoint we want to update the visualization.</param>
		private void UpdateBreakpointIndicator( EditorBreakpoint breakpoint )
		{
			CoordinatePoint startPoint = this.editor.Parser.GetCoordinatePoint( breakpoint.StartLine, breakpoint.StartColumn );
			CoordinatePoint endPoint = this.editor.Parser.GetCoordinatePoint( breakpoint.EndLine, breakpoint.EndColumn );

			this.editor.SetBackgroundColor( startPoint, endPoint, breakpoint.Enabled ? this.breakpointBackgroundColor : this.disabledBreakpointBackgroundColor );
			// Re-registering the bookmark forces the margin to repaint with the new enabled state.
			this.UpdateOnlineStateInfo( breakpoint.StartLine );
		}
        
        /// <summary>
        /// Adjust position of breakpoint or call stack frame
        /// </summary>        
        /// <param name="textSpan">The text position which needs adjustment</param>
		private void AdjustTextPosition( TextRange textSpan )
        {
            // Online items inserted into the displayed text widen it; every item to the left of a
            // start or end column on that line pushes the column right by its width. Example:
            // start column 10 with a 4-wide item at column 3 becomes 14.
            foreach ( OnlineItem onlineItem in this.editor.OnlineItems )
            {
                // The break below assumes OnlineItems are ordered by line, so items past the
                // span's end line cannot affect it.
                if ( onlineItem.BoundingBox.Line >= textSpan.StartLine )
                {
                    if ((	onlineItem.BoundingBox.Line == textSpan.StartLine &&
                            onlineItem.BoundingBox.StartColumn < textSpan.StartColumn ))
                    {
                    	// online item insertion within segment
                    	textSpan.StartColumn += onlineItem.BoundingBox.Width;
                    }
                    if ( onlineItem.BoundingBox.Line == textSpan.EndLine &&
                        onlineItem.BoundingBox.StartColumn < textSpan.EndColumn )
                    {
                        textSpan.EndColumn += onlineItem.BoundingBox.Width;
                    }

                    if (
                        onlineItem.BoundingBox.Line > textSpan.EndLine
                        )
                    {
                        break;
                    }
                }
            }
        }

        private IList<Breakpoint> GetBreakpointsForCurrentWorksheet( IList< Breakpoint > allBreakpoints )
        {
            IList<Breakpoint> breakpoints = allBreakpoints;

            // Without a worksheet name no filtering is done and every breakpoint is shown.
            if (( this.editor.OnlineProvider != null ) && ( !String.IsNullOrEmpty( this.editor.OnlineProvider.WorksheetName )))
            {
                breakpoints = new List<Breakpoint>();

                // Add matching entries only. This filters out breakpoints which are not located
                // in the current tool side resource.
                foreach ( Breakpoint breakpoint in allBreakpoints )
                {
                    if ( breakpoint.SourceFile == this.editor.OnlineProvider.WorksheetName )
                    {
						breakpoints.Add( breakpoint );
                    }
                }
            }

            return breakpoints;
        }

		#region Event Handling

        private void onlineBreakpoints_ListChanged(object sender, ListChangedEventArgs e)
        {
			if ( e.ListChangedType == ListChangedType.ItemAdded )
			{
				Breakpoint onlineBreakpoint = (Breakpoint)this.onlineBreakpoints[ e.NewIndex ];
				if ( onlineBreakpoint.SourceFile == this.editor.OnlineProvider.WorksheetName )
				{
					EditorBreakpoint editorBreakpoint = new EditorBreakpoint( onlineBreakpoint );

					// Equality is by the wrapped online breakpoint, so a breakpoint this editor
					// set itself is not added twice when the list reports it.
					if ( ! this.breakpoints.Contains( editorBreakpoint ) )
					{
						this.AddBreakpoint( editorBreakpoint );
					}
				}
			}
			else if ( e.ListChangedType == ListChangedType.ItemDeleted )
			{
				// Deletion events give no item, so every editor breakpoint is checked against the
				// online list; a copy is iterated because removal changes the collection.
				foreach ( EditorBreakpoint editorBreakpoint in new List< EditorBreakpoint >( this.breakpoints ) )
				{
					if ( ! this.onlineBreakpoints.Contains( editorBreakpoint.OnlineBreakpoint ) )
					{
						this.RemoveBreakpoint( editorBreakpoint, true );
					}
				}
			}
			else if ( e.ListChangedType == ListChangedType.ItemChanged )
			{
				Breakpoint onlineBreakpoint = (Breakpoint)this.onlineBreakpoints[ e.NewIndex ];
				if ( onlineBreakpoint.SourceFile == this.editor.OnlineProvider.WorksheetName )
				{
					EditorBreakpoint editorBreakpoint = new EditorBreakpoint( onlineBreakpoint );

					// A fresh wrapper compares equal to the stored one, and both share the same
					// online breakpoint, so repainting it shows the current state.
					if ( this.breakpoints.Contains( editorBreakpoint ) )
					{
						this.UpdateBreakpointIndicator( editorBreakpoint );
					}
				}
			}
			else if ( e.ListChangedType == ListChangedType.Reset )
			{
				foreach ( EditorBreakpoint editorBreakpoint in new List< EditorBreakpoint >( this.breakpoints ) )
				{
					this.RemoveBreakpoint( editorBreakpoint, true );
				}
			}
        }

		#endregion

        private void AddOnlineStateInfo(Int32 line)
		{
			// Lines outside 1..LineCount are ignored, so a marker that has moved outside the
			// document gets no bookmark and no count.
			if ( line > 0 && line <= this.editor.LineCount )
			{
				if ( onlineStateInfos.ContainsKey( line ) )
				{
					// A line that already has a bookmark is repainted so the new marker shows, and
					// its count goes up.
					UpdateOnlineStateInfo( line );
				}
				else
				{
					onlineStateInfos.Add( line, 0 );
					editor.SetCustomBookmark( line, OnlineStateInfoPainter );
				}
				onlineStateInfos[ line ]++;
            }
        }

        private void RemoveOnlineStateInfo(Int32 line)
        {
            if ( onlineStateInfos.ContainsKey( line ) )
            {
                // Unknown lines are ignored, so extra removals cannot drive a count below zero.
                onlineStateInfos[ line ]--;

                if ( onlineStateInfos[ line ] == 0 )
                {
					editor.RemoveCustomBookmark( line, OnlineStateInfoPainter );
            		onlineStateInfos.Remove( line );
                }
            }
        }

        private void UpdateOnlineStateInfo(Int32 line)
        {
            if ( onlineStateInfos.ContainsKey( line ) )
            {
				editor.RemoveCustomBookmark( line, OnlineStateInfoPainter );
				editor.SetCustomBookmark( line, OnlineStateInfoPainter );
            }
        }
        
        /// <summary>
        /// One painter serves both marker kinds; the arrow is drawn after the circle so it appears
        /// on top when a breakpoint and a frame share a line.
        /// </summary>
        public void OnlineStateInfoPainter( object sender, BookmarkPaintEventArgs  e )
		{
			DrawBreakpoint( e );
			DrawCallStackFrameIndicator( e );
		}

        private void DrawBreakpoint(BookmarkPaintEventArgs  e)
        {
            EditorBreakpoint breakpoint = GetBreakpoint( e.LineNumber );
            if ( breakpoint == null )
            {
                return;
            }

            bool breakpointIsEnabled = breakpoint.Enabled;

            // Uses the largest square that fits the bookmark area, shrunk by one pixel on each
            // side so the outline stays inside the clip.
            Int32 breakpointDimension = Math.Min( e.ClipRectangle.Height, e.ClipRectangle.Width );
            Rectangle breakpointRectangle = e.ClipRectangle;
            breakpointRectangle.Width = breakpointDimension;
            breakpointRectangle.Height = breakpointDimension;
            breakpointRectangle.Inflate( -1, -1 );

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            // Disabled breakpoints get only the outline, without a fill.
            if ( breakpointIsEnabled )
            {
                // Draw ellipse with a soft white shade in the upper left part of the circle.
                using ( GraphicsPath path = new GraphicsPath() )
                {
                    path.AddEllipse( breakpointRectangle );
                    using ( PathGradientBrush whiteShadeBrush = new PathGradientBrush( path ) )
                    {
                        whiteShadeBrush.CenterPoint = new PointF( breakpointRectangle.Width / 3, breakpointRectangle.Top + breakpointRectangle.Height / 3 );
                        whiteShadeBrush.CenterColor = Color.White;
                        whiteShadeBrush.SurroundColors = new Color[] { Color.DarkRed };

                        e.Graphics.FillEllipse( whiteShadeBrush, breakpointRectangle );
                    }
                }
            }
    
            e.Graphics.DrawEllipse( Pens.DarkRed, breakpointRectangle );
        }

        private void DrawCallStackFrameIndicator( BookmarkPaintEventArgs e )
        {
            if ( this.callStackFrameIndicatorPositions.Where( pos => pos.StartLine == e.LineNumber ).FirstOrDefault() != null )
            {
                // The top frame's arrow is drawn in yellow; calling frames below it are drawn in
                // green.
                if ( hasTopLevelCallStackFrame && this.callStackFrameIndicatorPositions.First().StartLine == e.LineNumber )
                {
                    DrawFramePointerArrow( e, Color.FromArgb( 255, 255, 128 ), Color.Gold );
                }
                else
                {
                    DrawFramePointerArrow( e, Color.FromArgb( 128, 233, 85 ), Color.FromArgb( 60, 161, 16 ) );
                }
            }
        }

        private static void DrawFramePointerArrow( BookmarkPaintEventArgs e, Color startColor, Color endColor )
        {
            // The Framepointer arrow drawing algorithm draws a hollow arrow with a filled body.
            // The drawing algorithm divides the available drawing area a square region
            // which is aligned horizontally and vertically in the total drawing area.
            // The square region vertices (approximately) lie at the middle of their respective
            // edges. As the origin is at the left, top corner, we have to use the equalities:
            // x_2 = width - 1 - x1, y_2 = height - 1 - y1
            // This is:
            // 
            //                       h
            //                       -
            //                       0           
            //           (top) x1    x2 
            //           6 - (mid) - 5 - (left) y1 = area.Width / 2, x1 = 1
            //           |           |
            // 
            // (right) - 4           
            //          /|
            //         / | mid-y = area.Height / 2 (=y1)
            //        /  |
            //       /   |
            //      3    |
            //      |    |
            //      2    |
            //      |    |
            //      1 -- 0

            Int32 squareDimension = Math.Min( e.ClipRectangle.Height, e.ClipRectangle.Width );
			
			// Annotating the odd dimension makes the shadow look good
			// (Shadow algorithm always draws points with an offsets from the square's left, top corner...).
			if ( squareDimension % 2 == 0 )
			{
				squareDimension++;
			}

			Rectangle squareRegion = e.ClipRectangle;
            squareRegion.Width = squareDimension;
            squareRegion.Height = squareDimension;

            Point[] arrowPoints = new Point[ 7 ];
            Int32 offset = 1;
			Int32 x1 = offset;
			Int32 x2 = squareRegion.Width - 1 - offset;
			Int32 y1 = offset;
			Int32 y2 = squareRegion.Height - 1 - offset;
            Int32 middleY = squareRegion.Height / 2;
            Int32 middleX = squareRegion.Width / 2;
            // Example: for a 15 pixel square the arrow body runs from 7-2 to 7+2, a 5 pixel band.
            Int32 halfArrowHeight = squareRegion.Height / 6;

            arrowPoints[ 0 ].X = x1;
			arrowPoints[ 0 ].Y = middleY - halfArrowHeight;
			arrowPoints[ 1 ].X = x1;
			arrowPoints[ 1 ].Y = middleY + halfArrowHeight;
			arrowPoints[ 2 ].X = middleX;
			arrowPoints[ 2 ].Y = middleY + halfArrowHeight;
			arrowPoints[ 3 ].X = middleX;
			arrowPoints[ 3 ].Y = y2;
			arrowPoints[ 4 ].X = x2;
			arrowPoints[ 4 ].Y = middleY;
			arrowPoints[ 5 ].X = middleX;
			arrowPoints[ 5 ].Y = y1;
			arrowPoints[ 6 ].X = middleX;
            arrowPoints[ 6 ].Y = middleY - halfArrowHeight;
            for ( var i = 0; i < arrowPoints.Length; i++ )
            {
                // Points are built relative to the square's corner, then moved into the clip
                // rectangle's position.
                arrowPoints[ i ].Offset( squareRegion.Location );
            }

			using ( LinearGradientBrush arrowGraphicsPathBrush = new LinearGradientBrush( new Point( squareRegion.Left, squareRegion.Top ), new Point( squareRegion.Right, squareRegion.Bottom ), startColor, endColor ) )
            {
				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
				e.Graphics.FillPolygon( arrowGraphicsPathBrush, arrowPoints );
				e.Graphics.DrawPolygon( Pens.Gray, arrowPoints );
            }
        }

		#endregion
    }
}
