using BelneVel.Krl2.DataModel;
using System;
using System.Runtime.CompilerServices;

namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface for a command parameter that defines a variable declaration.
	/// </summary>
	public interface IVariableCommandParameter : ICommandParameter
	{
		/// <summary>
		/// Occurs when a variable has changed.
		/// </summary>
		event EventHandler<VariableChangedEventArgs> VariableChanged;

		/// <summary>
		/// Gets the current transaction.
		/// </summary>
		/// <value>The current transaction.</value>
		IVariableTransaction CurrentTransaction { get; }

		/// <summary>
		/// Gets or sets the module path.
		/// </summary>
		/// <value>The module path.</value>
		string ModulePath { get; set; }

		/// <summary>
		/// Gets or sets the variable modifiers.
		/// </summary>
		/// <value>The variable modifiers.</value>
		VariableModifiers VariableModifiers { get; set; }

		/// <summary>
		/// Gets or sets the name of the variable.
		/// </summary>
		/// <value>The name of the variable.</value>
		string VariableName { get; set; }

		/// <summary>
		/// is a read only property, which specify if the pointing variable was set
		/// when the command is selected from the Quik menu.
		/// </summary>
		bool VariableRequired { get; }

		/// <summary>
		/// Begins the edit.
		/// </summary>
		/// <returns>ITransaction.</returns>
		IVariableTransaction BeginEdit([CallerMemberName] string transactionId = null);
	}
}
