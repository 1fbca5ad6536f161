/*
 * Text editor control that hosts an editor frame, keeps two status bar panels in step with insert
 * mode and caret position, and moves to positions given as strings. Init must run before use: it
 * hands the frame to the base control, stores it, and only then creates the panels, which needs
 * the stored frame. SetDocument loads text and resets caret and undo state.
 */
using System;
using System.Globalization;
using Syritia.Components.Internal;
using Syritia.UIFramework;

namespace Syritia.Text
{
    [ SyritiaSuppressMessage( "Syritia.Localization", "SYRITIA1000:NotLocalizable" ) ]
    public class TextEditor : TextEditorControl, IJumpable
    {
        private IEditorFrame2 editor;

        private ISyritiaStatusBarPanel2 insertModePanel;
        private ISyritiaStatusBarPanel2 caretPositionPanel;

		#region Constructors

        public TextEditor()
        {
        }
        
		public void Init( string documentType, IServiceProvider languageProvider, IEditorFrame2 editor )
		{
			if ( editor == null )
			{
				throw new ArgumentNullException("editor");
			}

			base.Init( documentType, languageProvider, editor );

			this.editor = editor;

            CreateStatusBarPanels();

            this.editor.IconName = "TextFileIcon";
        }

        #endregion

        #region Public methods

        public void SetDocument( string document )
        {
            LoadText( document );
            CurrentColumn = 1;
            CurrentLine = 1;
            ResetUndoInfo();
            OnDocumentSet();
        }

        #endregion
        
		#region StatusBarPanels

        private void CreateStatusBarPanels()
        {
            insertModePanel = editor.StatusBarPanels.CreatePanel();
            insertModePanel.Text = InsertMode ? Syritia.Text.Properties.Resources.InsertMode : Syritia.Text.Properties.Resources.OverwriteMode;
            caretPositionPanel = editor.StatusBarPanels.CreatePanel();
            caretPositionPanel.Text = String.Format( CultureInfo.CurrentCulture, Syritia.Text.Properties.Resources.CaretPositionPanelText, 0, 0 );

            // The handlers are attached after both panels exist, since each handler writes to one
            // of them.
            CursorPositionChanged += new EventHandler( TextEditor_CursorPositionChanged );
            InsertModeChanged += new EventHandler( TextEditor_InsertModeChanged );
        }

        private void TextEditor_InsertModeChanged( object sender, EventArgs e )
        {
            insertModePanel.Text = InsertMode ? Syritia.Text.Properties.Resources.InsertMode : Syritia.Text.Properties.Resources.OverwriteMode;
        }

        private void TextEditor_CursorPositionChanged( object sender, EventArgs e )
        {
            caretPositionPanel.Text = String.Format( CultureInfo.CurrentCulture, Syritia.Text.Properties.Resources.CaretPositionPanelText, CurrentLine, VisualColumn );
        }
        
        #endregion

		#region IJumpable Members

		public bool Jump( string position, object tag )
		{
			if( !string.IsNullOrEmpty( position ) )
			{
				if( position.StartsWith( "#", StringComparison.Ordinal ) )
				{
					// Removes every '#' in the string, not only the leading one.
					position = position.Replace( "#", "" );
				}

				string[] delimiter = new []
				{
					","
				};

				var myPos = position.Split( delimiter, StringSplitOptions.None );

				if( myPos.Length >= 2 )
				{
					try
					{
						Int32 line = Convert.ToInt32( myPos[ 0 ], CultureInfo.InvariantCulture );
						Int32 col = Convert.ToInt32( myPos[ 1 ], CultureInfo.InvariantCulture );
						Int32 lineEnd = 0;
						Int32 colEnd = 0;
						if( myPos.Length >= 4 )
						{
							lineEnd = Convert.ToInt32( myPos[ 2 ], CultureInfo.InvariantCulture );
							colEnd = Convert.ToInt32( myPos[ 3 ], CultureInfo.InvariantCulture );
						}

						GoTo( line );
						CurrentColumn = col;

						// A zero end line or end column, which includes the two-field form, leaves
						// no selection.
						if( lineEnd != 0 && colEnd != 0 )
						{
							SetSelection( col, line, colEnd, lineEnd );
						}

						return true;
					}
					catch( FormatException )
					{
						return false;
					}
					catch( OverflowException )
					{
						return false;
					}
					catch( ArgumentOutOfRangeException )
					{
						return false;
					}
				}
			}

			return false;
		}

		#endregion
	}
}
