namespace BelneVel.MergeComponent.Contracts
{
	/// <summary>
	/// Represents an interface to override the button text of the
	/// corresponding merge dialog.
	/// </summary>
	internal interface IMergeDialogButtonTextOverride
	{
		#region Properties

		/// <summary>
		/// Gets the text for the next button.
		/// </summary>
		/// <value>The text for the next button.</value>
		string NextButtonText { get; }

		/// <summary>
		/// Gets the text for the previous button.
		/// </summary>
		/// <value>The text for the previous button.</value>
		string PreviousButtonText { get; }

		#endregion
	}
}
