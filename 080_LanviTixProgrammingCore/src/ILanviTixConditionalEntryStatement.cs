using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
	/// <summary>
	/// A scope that is entered only when its condition holds (e.g. a case of an if or switch); the
	/// statement walker does not assume that its statements run.
	/// </summary>
	public interface ILanviTixConditionalEntryStatement : ILanviTixScopeStatement
	{
	}
}
