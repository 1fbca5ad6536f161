using System.Collections.Generic;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.KrcOnline.CellDefinitionEditor.ViewModel
{
    /// <summary>
	/// The view model used for an <see cref="AskDialog"/>
	/// </summary>
	public class AskDialogViewModel : NotifyPropertyChanged
	{
		#region fields

		private string header;
		private bool hideMessage;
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
		public AskDialogViewModel(string header, string message, IEnumerable<string> selectionList)
		{
			this.Header = header;
			this.Message = message;
			// Selection may be null; UserRequest passes null for every dialog except moving
			// controllers.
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
				// Header and Message always notify, even when the value is unchanged.
				this.header = value;
				this.FirePropertyChanged(() => this.Header);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="HideMessage"/>-property.
		/// </summary>
		/// <value>
		/// The "hide message" check box.
		/// </value>
		public bool HideMessage
		{
			get { return this.hideMessage; }
			set
			{
				// Only a real change notifies; UserRequest.ShowDialog reads this value once, after
				// the dialog has closed.
				if( this.hideMessage == value )
				{
					return;
				}
				this.hideMessage = value;
				this.FirePropertyChanged(() => this.HideMessage);
			}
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
				// Reference comparison, as in the input dialog: an equal list in a new instance
				// still notifies.
				if (this.selectionList == value)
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
