/*
 * Returns the context action providers that apply to a given file extension.
 */
using System.Collections.Generic;
using BelneVel.Editors.Common.ContextActions;

namespace LanviTix.Programming.Editor
{
	public interface IContextActionsManager
	{
		IEnumerable<IContextActionsProvider> GetContextActionProviders(string extension);
	}
}
