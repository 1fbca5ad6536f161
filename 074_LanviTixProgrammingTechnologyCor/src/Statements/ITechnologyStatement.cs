/*
 * Declares an ILanviTixStatement that exposes a technology manager and environment and can return
 * its inline form.
 */
using TelveVo.Create3D;
using LanviTix.ProgrammingCore;
using Landalia.TechnologyCore;

namespace LanviTix.Programming.TechnologyCore.Statements
{
	public interface ITechnologyStatement : ILanviTixStatement
	{
		ITechnologyManager TechnologyManager { get; }

		ITechnologyStatementEnvironment TechnologyEnvironment { get; }

		IInlineForm GetInlineForm();
	}
}
