using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// An if statement whose then scope is always present, while the else scope exists only after
	/// EnsureElseScope and is gone again after RemoveElseScope.
	/// </summary>
	public interface ILanviTixIfStatement : ILanviTixScopeStatement
	{
		/// <summary>
		/// Gets or sets the then-condition
		/// </summary>
		string Condition { get; set; }

		/// <summary>
		/// Gets the then-Section of the if statement
		/// </summary>
		ILanviTixCaseScopeStatement ThenScope { get; }

		/// <summary>
		/// Gets the else-Section of the if statement. This property may be <c>null</c>.
		/// </summary>
		ILanviTixCaseScopeStatement ElseScope { get; }

		/// <summary>
		/// Ensures that the <see cref="ElseScope"/> is available.
		/// </summary>
		void EnsureElseScope();

		/// <summary>
		/// Removes the <see cref="ElseScope"/>.
		/// </summary>
		void RemoveElseScope();
	}
}
