using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// A LanviTix statement that holds statements of its own (if, loop, path scopes).
	/// </summary>
	public interface ILanviTixScopeStatement : ILanviTixStatement, IStatementScope
	{
	}
}
