namespace BelneVel.DraraNor.InlineForms.Logic
{
    using BelneVel.DraraNor.InlineForms.Interfaces;

    /// <summary>
    /// The logic ilffieldbase accessor intercasted to the mehtod underneat.
    /// </summary>
	public interface ILogicIlfFieldBaseAccessor
    {
		#region Methods

		/// <summary>
		/// Gets the visibility of the field.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <returns>The visibility of the field.</returns>
		bool GetFieldBaseVisibility(IInlineFormLogicField field);
		#endregion
	}
    }
