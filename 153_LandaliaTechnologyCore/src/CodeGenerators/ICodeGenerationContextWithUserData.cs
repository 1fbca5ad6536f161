using System;

namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Describes the context that is passed to a <see cref="IInlineFormCodeGenerator" />.
	/// </summary>
	public interface ICodeGenerationContextWithUserData
	{
		/// <summary>
		/// Gets the user data object with the specified name.
		/// </summary>
		/// <typeparam name="T">The type of the user data.</typeparam>
		/// <param name="name">The name of the property.</param>
		/// <returns>The user data object.</returns>
		/// <exception cref="InvalidOperationException">
		/// Thrown if this instance does not contain user data with the given name and type.
		/// </exception>
		/// <requirements>
		/// <r isRequired="false">UR_MV_CODEGENERATIONCONTEXT_GET_VALUE_WITH_NAME</r>
		/// </requirements>
		T GetValue<T> (string name);

		/// <summary>Gets the value of the user data converted to a user data type for this instance.</summary>
		/// <typeparam name="T">The target user data type.</typeparam>
		/// <returns>The value of the user data converted to a user data type for this instance.</returns>
		/// <exception cref="InvalidOperationException">
		/// Thrown if this instance does not contain user data with the given type.
		/// </exception>
		/// <requirements>
		/// <r isRequired="false">UR_MV_CODEGENERATIONCONTEXT_GET_VALUE_WITH_TYPE</r>
		/// </requirements>
		T GetValue<T> ();

		/// <summary>Sets the value of the user data converted to a user data type for this instance.</summary>
		/// <typeparam name="T">The target user data type.</typeparam>
		/// <param name="value">The value for the user data converted to a user data type for this instance.</param>
		/// <returns>The instance.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_CODEGENERATIONCONTEXT_SET_VALUE_WITH_ONLY_VALUE</r>
		/// </requirements>
		ICodeGenerationContextWithUserData SetValue<T> (T value);

		/// <summary>Sets a value of the user data with name for this instance.</summary>
		/// <typeparam name="T">The target user data type.</typeparam>
		/// <param name="name">The name of the user data property.</param>
		/// <param name="value">The value for the user data.</param>
		/// <returns>The instance.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_CODEGENERATIONCONTEXT_SET_VALUE_WITH_VALUE_AND_NAME</r>
		/// </requirements>
		ICodeGenerationContextWithUserData SetValue<T> (string name, T value);

		/// <summary>
		/// Tries to get the value of the user data with the specified name.
		/// </summary>
		/// <typeparam name="T">The type of the user data.</typeparam>
		/// <param name="name">The name of the user data.</param>
		/// <param name="value">
		/// When this method returns, contains the user data value associated with the specified name, if the name is found; otherwise,
		/// the default value for the <typeparamref name="T"/> type.
		/// </param>
		/// <returns><c>true</c> if the user data was found; otherwise <c>false</c>.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_CODEGENERATIONCONTEXT_TRY_GET_VALUE_WITH_VALUE_AND_NAME</r>
		/// </requirements>
		bool TryGetValue<T> (string name, out T value);

		/// <summary>
		/// Tries to get the value of the user data with the specified type.
		/// </summary>
		/// <typeparam name="T">The type of the user data.</typeparam>
		/// <param name="value">
		/// When this method returns, contains the user data value associated with the specified type, if the type is found; otherwise,
		/// the default value for the <typeparamref name="T"/> type.
		/// </param>
		/// <returns><c>true</c> if the user data was found; otherwise <c>false</c>.</returns>
		/// <requirements>
		/// <r isRequired="false">UR_MV_CODEGENERATIONCONTEXT_TRY_GET_VALUE_ONLY</r>
		/// </requirements>
		bool TryGetValue<T> (out T value);
	}
}
