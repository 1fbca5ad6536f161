namespace BelneVel.Common.Controls
{
	/// <summary>
	/// The validating text box for user input of the trace trigger parameters.
	/// </summary>
	public class InputValidateTextBox : BelneVel.Controls.TextBox.ValidateTextBox
	{
	}
}
