/*
 * Looks up a technology's inline forms either by name or by provider, command and variant, and
 * hands out an import handler for a given KRL context.
 */
using BelneVel.Krl2.Annotations;
using Landalia.TechnologyCore.ExpertTechnologies;
using System.Collections.Generic;

namespace Landalia.TechnologyCore
{
	public interface ITechnology
	{
		[NotNull]
		string Name { get; }
		bool ContainsInlineForm(string name);

		[NotNull]
		IInlineForm GetInlineForm(string name);

		/// <summary>
		/// Annotated CanBeNull, unlike the NotNull name lookup, so callers must check the result.
		/// </summary>
		[CanBeNull]
		IInlineForm GetInlineForm(string provider, string command, string variant);

		IEnumerable<string> GetInlineFormNames();
		IEnumerable<IInlineForm> GetInlineForms();
		bool TryGetInlineForm(string name, out IInlineForm inlineForm);

		IKrlImportHandler GetImportHandler(IKrlContext context);
	}
}
