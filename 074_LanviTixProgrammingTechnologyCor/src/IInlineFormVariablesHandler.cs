/*
 * Declares how an inline form's variables are ensured through a variables provider, optionally
 * with an InlineFormVariableSyncBehavior.
 */
using BelneVel.Krl2.DataModel;
using Landalia.TechnologyCore;
using LanviTix.Programming.TechnologyCore.Statements;
using System.Collections.Generic;

namespace LanviTix.Programming.TechnologyCore
{
	public interface IInlineFormVariablesHandler
	{
		void EnsureVariables(IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider);
		void EnsureVariables(IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider, InlineFormVariableSyncBehavior syncBehavior);

		/// <summary>
		/// Each SetUniqueName overload checks names against either a provider or a caller-supplied
		/// HashSet of names already in use, for one parameter or many.
		/// </summary>
		void SetUniqueName(ICommandParameter parameter, IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider);
		void SetUniqueName(ICommandParameter parameter, IInlineForm inlineForm, HashSet<string> existingNames);

		void SetUniqueName(IEnumerable<ICommandParameter> parameters, IInlineForm inlineForm, IInlineFormVariablesProvider variablesProvider);
		void SetUniqueName(IEnumerable<ICommandParameter> parameters, IInlineForm inlineForm, HashSet<string> existingNames);
	}
}
