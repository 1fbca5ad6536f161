using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
	/// <summary>
	/// A sidebar element.
	/// </summary>
	public class SidebarElement : ISidebarElement, ISidebarElementInputHandler, IEditorDependant, IDisposable
	{
		#region Static Fields
		/// <summary>
		/// The default image.
		/// </summary>
		public static readonly BitmapImage DefaultImage
			= new BitmapImage (new Uri ("pack://application:,,,/BelneVel.Editors;component/Resources/WorkVisualBasicLogo.png"));
		#endregion
		#region Fields
		/// <summary>
		/// The text anchor.
		/// </summary>
		ITextAnchor anchor;
		/// <summary>
		/// The attached document.
		/// </summary>
		TextDocument attachedDocument;
		/// <summary>
		/// Value indicating whether the sidebar element has been disposed.
		/// </summary>
		bool disposed;
		/// <summary>
		/// The unique identifier of the sidebar element.
		/// </summary>
		string id;
		/// <summary>
		/// The location.
		/// </summary>
		Location location;
		/// <summary>
		/// The sidebar.
		/// </summary>
		ISidebar sidebar;
		#endregion
		#region Events
		/// <summary>
		/// Occurs when the <see cref="Document"/> property changed.
		/// </summary>
		public event EventHandler DocumentChanged;
		#endregion
		#region Public
		/// <summary>
		/// Releases all resources used by the sidebar element.
		/// </summary>
		public void Dispose () {
			// Runs DisposeOverride and detaches the anchor's Deleted handler; suppressing
			// finalization is fine because the class declares no finalizer.
			Dispose (true);
			GC.SuppressFinalize (this);
		}
        #endregion
        public virtual void AttachEditor(LandaliaTextEditor editor)
        {
            // Goes through the Document setter, so the anchor is rebuilt in the new document from
            // the current location.
            Document = editor.Document;
        }

		/// <summary>
		/// Gets whether the sidebar element is visible when its line is hidden.
		/// </summary>
		public virtual bool RenderWhenHiddenByFold
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the rendering at bottom value.
		/// </summary>
		public virtual bool RenderAtBottom
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the rendering at top value.
		/// </summary>
		public virtual bool RenderAtTop
		{
			get { return false; }
		}

		/// <summary>
		/// Occurs when the sidebar element changed.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Gets whether it is allowed to drag the element.
		/// </summary>
		public virtual bool AllowDrag
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the column offset within the line.
		/// </summary>
		public int Column
		{
			get {
				// Column and Line track the live anchor while attached, and fall back to the
				// stored location when no document is attached.
				return anchor != null ? anchor.Column : location.Column;
			}
		}

		/// <summary>
		/// Gets/sets the name of the file that the element is associated with.
		/// </summary>
		public string File {
			get;
			set;
		}

		/// <summary>
		/// Gets the unique identifier of the sidebar element.
		/// </summary>
		public virtual string Id {
			get { return id; }
			internal set {
				id = value;
			}
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		public virtual ImageSource Image
		{
			get { return DefaultImage; }
		}

		/// <summary>
		/// Gets the line in the document.
		/// </summary>
		public int Line
		{
			get {
				return anchor != null ? anchor.Line : location.Line;
			}
		}

		/// <summary>
		/// Gets the z order.
		/// </summary>
		public virtual int ZOrder
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets whether the sidebar element has an context menu.
		/// </summary>
		public bool HasContextMenu {
			get { return false; }
		}

		/// <summary>
		/// Drops the sidebar element to a line.
		/// </summary>
		/// <param name="lineNumber">
		/// A line number.
		/// </param>
		public virtual void Drop (int lineNumber)
		{
			// Keeps the current column and changes only the line; the Location setter rebuilds the
			// anchor, so the marker follows the text from its new line onward.
			Location = new Location (lineNumber, Location.Column);
		}

		/// <summary>
		/// Handles a mouse down event.
		/// </summary>
		/// <param name="e">
		/// Event arguments.
		/// </param>
		public virtual void MouseDown(MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// Handles a mouse up event.
		/// </summary>
		/// <param name="e">
		/// Event arguments.
		/// </param>
		public virtual void MouseUp(MouseButtonEventArgs e)
		{
			// Left click removes the element only when the subclass allows toggling; the base
			// class never does, so it ignores clicks.
			if (e.ChangedButton == MouseButton.Left && CanToggle) {
				Remove ();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Shows the context menu.
		/// </summary>
		/// <param name="e">
		/// Event arguments.
		/// </param>
		public virtual void ShowContextMenu (MouseButtonEventArgs e) {
		}

		/// <summary>
		/// Gets/sets the sidebar.
		/// </summary>
		public ISidebar Sidebar {
			get { return sidebar; }
			set {
				// Assigning the same sidebar again is a no-op, so the anchor is not rebuilt for
				// nothing.
				if (sidebar == value)
                {
					return;
                }

				sidebar = value;
				if (sidebar != null) {
					// Attaching to a sidebar also attaches the element to that editor's document
					// and anchors it there.
					Document = sidebar.Editor.Document;
				}
			}
		}

		/// <summary>
		/// Removes the sidebar element.
		/// </summary>
		public virtual void Remove () {
			if (Sidebar != null) {
				Sidebar.Remove (this);
			}
		}

        #region IContextMenuService
        /// <summary>
        /// Gets the text anchor.
        /// </summary>
        public ITextAnchor Anchor
        {
            get { return anchor; }
        }


        /// <summary>
        /// Gets whether the sidebar element can toggle (add or remove).
        /// </summary>
        public virtual bool CanToggle
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the column number.
		/// </summary>
		public int ColumnNumber
		{
			get {
				return anchor != null ? anchor.Column : location.Column;
			}
		}

        /// <summary>
        /// Gets/sets the attached document.
        /// </summary>
        public TextDocument Document
        {
            get
            {
                return attachedDocument;
            }
            set
            {
                // Setting the same document again keeps the existing anchor.
                if (attachedDocument != value)
                {
                    if (anchor != null)
                    {
                        // The anchor's current position is saved before the anchor is dropped, so
                        // the element keeps its place in the new document. The old anchor's
                        // Deleted handler is detached.
                        location = anchor.Location;
                        anchor.Deleted -= AnchorDeleted;
                        anchor = null;
                    }

                    attachedDocument = value;
                    // With a null document this clears the anchor, and the element keeps only the
                    // saved location.
                    CreateAnchor();
                    OnDocumentChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets/sets the location.
        /// </summary>
        public Location Location
        {
            get
            {
                return anchor != null ? anchor.Location : location;
            }
            set {
                // A location outside the document is clamped when the anchor is created; reading
                // Location back then gives the clamped position, not the value assigned.
                location = value;
                if (anchor != null)
                {
                    anchor.Deleted -= AnchorDeleted;
                }
                CreateAnchor();
            }
        }

        /// <summary>
        /// Converts a position to an offset.
        /// </summary>
        /// <param name="line">
        /// The line in the document.
        /// </param>
        /// <param name="column">
        /// The column offset within the line.
        /// </param>
        public int PositionToOffset(int line, int column)
        {
            try
            {
                return attachedDocument.GetOffset(new TextLocation(line, column));
            }
            catch (ArgumentOutOfRangeException exc)
            {
                // Rethrows with the same parameter name, value and message but drops the original
                // stack trace; callers still catch ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException(exc.ParamName, exc.ActualValue, exc.Message);
            }
        }
        #endregion

        /// <summary>
        /// Releases all resources used by the sidebar element.
        /// </summary>
        /// <param name="disposing">
        /// Value indicating whether the method is called by the <see cref="Dispose()"/> method.
        /// </param>
        protected void Dispose(Boolean disposing)
        {
            // A second call does nothing; disposed is set even when called with disposing false.
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeOverride();
                    if (anchor != null)
                    {
                        anchor.Deleted -= AnchorDeleted;
                    }

                    attachedDocument = null;
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Releases all resources used by the sidebar element.
        /// </summary>
        protected virtual void DisposeOverride()
        {
        }

        /// <summary>
        /// Indicates whether this instance and a specified other are equal.
        /// </summary>
        /// <param name="other">
        /// Another sidebar element.
        /// </param>
        protected Boolean Equals(SidebarElement other)
        {
            // Equality is by id only; two elements with a null id compare equal. The method throws
            // when other is null.
            return String.Equals(id, other.id);
        }

        /// <summary>
        /// Raises the <see cref="DocumentChanged"/> event.
        /// </summary>
        protected virtual void OnDocumentChanged(EventArgs e)
        {
            var documentChanged = DocumentChanged;
            if (documentChanged != null)
            {
                documentChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        protected virtual void RaiseChanged()
        {
            var changed = Changed;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Redraws the sidebar element.
        /// </summary>
        protected virtual void Redraw()
        {
            // Nothing is redrawn while the element is detached from a document or sidebar.
            if (attachedDocument != null && Sidebar != null)
            {
                Sidebar.Redraw();
            }
        }

        /// <summary>
        /// Shows the context menu.
        /// </summary>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        protected virtual Boolean ShowContextMenuOverride(MouseButtonEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Handles a <see cref="ITextAnchor.Deleted"/> event.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        private void AnchorDeleted(Object sender, EventArgs e)
        {
            // The anchor's text was deleted, so the stored position is cleared and the element
            // removes itself from its sidebar.
            location = Location.Empty;
            anchor = null;
            Remove();
        }

        /// <summary>
        /// Creates a text anchor.
        /// </summary>
        private void CreateAnchor()
        {
            if (attachedDocument != null)
            {
                // Clamps the line to 1..LineCount. Example: line 50 in a 20-line document gives
                // line 20, and line 0 gives line 1.
                Int32 line = Math.Max(1, Math.Min(location.Line, attachedDocument.LineCount));
                Int32 lineLength = attachedDocument.GetLineByNumber(line).Length;
                // Clamps the column to 1..length+1, so the anchor may sit just after the last
                // character. Example: column 30 on a 10-character line gives column 11.
                Int32 offset = attachedDocument.GetOffset(line, Math.Max(1, Math.Min(location.Column, lineLength + 1)));
                anchor = new AnchorAdapter(attachedDocument.CreateAnchor(offset));
                // AfterInsertion keeps text typed at the anchor offset in front of the marker.
                anchor.MovementType = AnchorMovementType.AfterInsertion;
                anchor.Deleted += AnchorDeleted;
            }
            else
            {
                anchor = null;
            }
        }
    }
}
