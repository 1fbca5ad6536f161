using BelneVel.CoreUtil.Windows;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.CellDefinitionEditor.ViewModel
{
	using System.Collections.Generic;

	/// <summary>
	/// The view model used for an <see cref="InputDialog"/>
	/// </summary>
	public class InputDialogViewModel : NotifyPropertyChanged
	{
		#region fields

		private string header;
		private string input;
		private string message;
		private IEnumerable<string> selectionList;

		#endregion fields

		#region constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="header">Descriptive header</param>
		/// <param name="message">Message</param>
		/// <param name="selectionList">Pre-existing selection to avoid duplicate names</param>
		public InputDialogViewModel(string header,
			string message,
			IEnumerable<string> selectionList)
		{
			this.Header = header;
			this.Message = message;
			// A null selection list is accepted here; RenameCell passes null.
			this.SelectionList = selectionList;
		}

		#endregion constructors

		#region properties

		/// <summary>
		/// Gets or sets the <see cref="Header"/>-property.
		/// </summary>
		/// <value>
		/// The header.
		/// </value>
		public string Header
		{
			get { return this.header; }
			set
			{
				this.header = value;
				this.FirePropertyChanged( () => this.Header );
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Input"/>-property.
		/// </summary>
		/// <value>
		/// The input.
		/// </value>
		public string Input
		{
			get { return this.input; }
			set
			{
				// Unlike SelectionList, this setter raises its notifications even when the value
				// is unchanged.
				this.input = value;
				this.FirePropertyChanged( () => Input );
				// InputNotEmpty, InputEmpty and InputCanNotBeEmptyTooltip are computed from Input
				// and have no setters, so bindings to them only update through these
				// notifications.
				this.FirePropertyChanged( () => InputNotEmpty );
				this.FirePropertyChanged( () => InputEmpty );
				this.FirePropertyChanged( () => InputCanNotBeEmptyTooltip );
			}
		}

		/// <summary>
		/// Tooltip to show if the input field is empty.
		/// </summary>
		public string InputCanNotBeEmptyTooltip
		{
			get
			{
				// An empty string, not null, means no tooltip for a non-empty input.
				var returnValue = string.Empty;

				// Null and empty both count as empty; whitespace-only input such as " " does not,
				// so it gets no tooltip.
				if( string.IsNullOrEmpty( this.Input ) )
				{
					returnValue = Resources.InputCanNotBeEmptyTooltip;
				}
				
				return returnValue;
			}
		}

		/// <summary>
		/// Indicates whether the <see cref="Input"/>-property is not empty.
		/// </summary>
		public bool InputNotEmpty
		{
			get { return !string.IsNullOrEmpty( this.Input ); }
		}
		/// <summary>
		/// Indicates whether the <see cref="Input"/>-property is empty.
		/// </summary>
		public bool InputEmpty
		{
			get { return string.IsNullOrEmpty( this.Input ); }
		}

		/// <summary>
		/// Gets or sets the <see cref="Message"/>-property.
		/// </summary>
		/// <value>
		/// The message.
		/// </value>
		public string Message
		{
			get { return this.message; }
			set
			{
				this.message = value;
				this.FirePropertyChanged(() => this.Message);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SelectionList"/>-property.
		/// </summary>
		/// <value>
		/// The selection list.
		/// </value>
		public IEnumerable<string> SelectionList
		{
			get { return this.selectionList; }
			set
			{
				// Reference comparison: a new list with the same items still raises a change.
				if( this.selectionList == value )
				{
					return;
				}
				this.selectionList = value;
				this.FirePropertyChanged(() => this.SelectionList);
			}
		}

		#endregion properties
	}
}
