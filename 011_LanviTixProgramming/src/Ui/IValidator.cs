/*
 * Checks a value and reports an error message through an out parameter.
 */
namespace LanviTix.Programming.Ui
{
	public interface IValidator
	{
		/// <summary>
		/// The out errorMessage must be assigned even when the method returns true.
		/// </summary>
		bool IsValid(object value, out string errorMessage);
	}
}
