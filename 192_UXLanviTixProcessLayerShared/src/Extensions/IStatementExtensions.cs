/*
 * Contract for resolving a statement's robot component and executor; both may be null.
 */
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Shared.Extensions
{
	public interface IStatementExtensions
	{
		ISimComponent? GetRobot(IStatement statement);
		IRobotExecutor? GetRobotExecutor(IStatement statement);
	}
}
