/*
 * Builds the root statement menu items for a programming context. The returned IStatementMenuItems
 * is disposable, so callers should dispose it when done.
 */
using System.Collections.Generic;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Grouping.Interfaces
{
	public interface IStatementMenuProvider
	{
		IStatementMenuItems GetRootMenuItems(IProgrammingContext programmingContext);
	}

	public interface IStatementMenuItems : System.IDisposable
	{
		IReadOnlyList<IStatementMenuItem> RootItems { get; }
	}
}
