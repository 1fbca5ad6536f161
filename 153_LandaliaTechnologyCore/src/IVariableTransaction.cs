using BelneVel.Krl2.DataModel;
using System;

namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface that can be used to edit a variable.
	/// </summary>
	public interface IVariableTransaction : IDisposable
	{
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
		/// Gets or sets a value which specifies if the pointing variable was set
		/// when the command is selected from the Quik menu. 
		/// </summary>
		bool VariableRequired { get; set; }

		/// <summary>
		/// Commits the changes in the transaction.
		/// </summary>
		void Commit();

		/// <summary>
		/// Reverts the changes that are made in the transaction.
		/// </summary>
		void Revert();
	}
}
